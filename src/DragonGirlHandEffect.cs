using UnityEngine;

/// <summary>
/// ドラゴンガール手エフェクト用スクリプト
/// </summary>
public class DragonGirlHandEffect : MonoBehaviourEx {
	private const string c_AnimationNameBase = "HandEffect";
	
	private exSpriteAnimation	m_SpriteAnimation;						//!< スプライトアニメ用オブジェクト
	/// <summary>
	/// Awake this instance.
	/// </summary>
	void Awake() {
		m_SpriteAnimation = GetComponent<exSpriteAnimation>();			
	}

	/// <summary>
	/// Raises the pause event.
	/// </summary>
	/// <param name="is_pause">If set to <c>true</c> is pause.</param>
	private void onPause(bool is_pause) {
		if(m_SpriteAnimation != null) {
			if(is_pause == true) {
				m_SpriteAnimation.Pause();
			} else {
				m_SpriteAnimation.Resume();
			}
		}
	}
	
	/// <summary>
	/// Raises the play animation event.
	/// </summary>
	/// <param name="idx">Index.</param>
	private void onPlayAnimation(int idx) {
		// Index 1 gives "HandEffect1", index 2 gives "HandEffect2"; DragonGirl sends only these
		// two.
		string animation_name = string.Format("{0}{1}", c_AnimationNameBase, idx);
		m_SpriteAnimation.Play(animation_name);
	}
	
	/// <summary>
	/// Raises the finish animation event.
	/// </summary>
	private void onFinishAnimation() {
		m_SpriteAnimation.Stop();
		// Deactivated after each play; DragonGirl reactivates it before every send.
		gameObject.SetActive(false);
	}
}
