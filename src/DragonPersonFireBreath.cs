using UnityEngine;

/// <summary>
/// ドラゴンパーソン火炎放射エフェクト用スクリプト
/// </summary>
public class DragonPersonFireBreath : MonoBehaviourEx {
	private exSpriteAnimation	m_SpriteAnimation;						//!< スプライトアニメ用オブジェクト

	/// <summary>
	/// Awake this instance.
	/// </summary>
	void Awake() {
		// Cached once; the null check in onPause covers an object without an exSpriteAnimation.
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
	private void onPlayAnimation() {
		m_SpriteAnimation.PlayDefault();
	}
	
	/// <summary>
	/// Raises the finish animation event.
	/// </summary>
	private void onFinishAnimation() {
		m_SpriteAnimation.Stop();
		// Deactivated after each play; onReadyBreath activates it again before playing.
		gameObject.SetActive(false);
	}
}
