/*
 * Drives a soul effect's animations through messages. onStartSoulAppear plays the appear clip.
 * onSoulAppear starts the wait clip and the default sprite animation, then sends
 * onFinishSoulAppear to m_Parent. onStartHide plays the hide clip, and onPause freezes or resumes
 * both animation systems.
 */
using UnityEngine;

public class RitchSoul : MonoBehaviourEx {
	private const string c_SoulWaitAnimationName = "SoulWait";
	private const string c_SoulAppearAnimationName = "SoulAppear";

	/// <summary>
	/// Must be set before onSoulAppear runs, because that method sends a message to it.
	/// </summary>
	public GameObject m_Parent;

	private exSpriteAnimation m_SpriteAnimation;
	private Animation m_UnityAnimation;

	private void Awake() {
		m_SpriteAnimation = GetComponent<exSpriteAnimation>();
		m_UnityAnimation = GetComponent<Animation>();
	}

	private void onPause(bool is_pause) {
		if (m_SpriteAnimation != null) {
			if (is_pause) {
				m_SpriteAnimation.Pause();	//exSpriteAnim
			} else {
				m_SpriteAnimation.Resume();	//exSpriteAnim
			}
		}
		if (m_UnityAnimation != null) {
			foreach (AnimationState state in m_UnityAnimation) {
				// Pausing stops every clip where it is, and resuming plays it on from there.
				state.speed = is_pause ? 0 : 1;
			}
		}
	}

	private void onStartSoulAppear() {
		m_UnityAnimation.Play(c_SoulAppearAnimationName);
	}

	private void onSoulAppear() {
		m_SpriteAnimation.PlayDefault();
		m_UnityAnimation.Play(c_SoulWaitAnimationName);
		m_Parent.SendMessage("onFinishSoulAppear");
	}

	private void onStartHide() {
		m_UnityAnimation.Play("Hide");
	}
}
