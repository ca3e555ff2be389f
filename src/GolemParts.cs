using UnityEngine;

/// <summary>
/// golemパーツ用スクリプト
/// </summary>
public class GolemParts : MonoBehaviourEx {
	private exSprite		m_Sprite;					//!< スプライト用オブジェクト
	private Animation		m_UnityAnimation;			//!< UnityAnimation用オブジェクト

	/// <summary>
	/// Awake this instance.
	/// </summary>
	void Awake() {
		m_Sprite			= GetComponent<exSprite>();
		m_UnityAnimation	= GetComponent<Animation>();
	}


	/// <summary>
	/// Raises the pause event.
	/// </summary>
	/// <param name="is_pause">If set to <c>true</c> is pause.</param>
	private void onPause(bool is_pause) {
		if(m_UnityAnimation != null) {
			// Speed 0 freezes every clip in place; unpausing always sets speed 1, so a reversed
			// clip plays forward after pause.
			foreach(AnimationState state in m_UnityAnimation) {
				state.speed = is_pause ? 0 : 1;
			}
		}
	}

	/// <summary> カラー変更</summary>
	protected void onChangeColor(Color next_color) {
		// Sets the exSprite color directly; it is applied to this part only.
		m_Sprite.color = next_color;
	}
}
