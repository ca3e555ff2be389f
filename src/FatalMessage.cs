/*
 * Runs one pooled critical-hit popup. setParam places it at the given point at z -1500, gives it
 * an upward force of 2 and plays its animation. onFinishAnimation stops it, parks it off-screen
 * and marks it hidden so Enemy.procHitBullet can reuse it.
 */
using UnityEngine;

public class FatalMessage : BaseObject {	
	public bool isHide{get; private set;}

	protected override STATE proc() {
		if (m_State != STATE.PAUSE) {
			procPlay();
		}
		return m_State;
	}

	private void procPlay() {
		addForce(m_Force);
	}

	public void setParam(Vector3 pos) {
		isHide = false;
		pos.z = -1500;
		setLocalPos(pos.x, pos.y, pos.z);
		m_Force.y = 2;
		m_UnityAnimation.Play();
	}

	public void setOutField() {
		Vector3 pos = transform.localPosition;
		// Moves the popup two screen widths to the left, out of view.
		setLocalPos(Screen.width * -2, pos.y, pos.z);
		m_Force = Vector3.zero;
		isHide = true;
	}

	override public void onPause(bool is_pause) {
		setPause(is_pause);
		setPauseAnimationClip(is_pause);
		if (m_SpriteAnimation != null) {
			if (is_pause) {
				m_SpriteAnimation.Pause ();	//exSpriteAnim
			} else {
				m_SpriteAnimation.Resume ();	//exSpriteAnim
			}
		}
	}

	public void onFinishAnimation() {
		m_Force = Vector3.zero;
		setOutField();
		m_UnityAnimation.Stop();
	}
}
