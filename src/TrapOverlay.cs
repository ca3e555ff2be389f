using UnityEngine;

/// <summary>
/// Pause handler for the trap overlays. Each clip's speed is set to 0 or 1.
/// </summary>
public class TrapOverlay : MonoBehaviourEx
{
	private Animation m_UnityAnimation;

	

	private void Awake()
	{
		m_UnityAnimation = GetComponent<Animation>();
	}


	/// <summary>
	/// ポーズ中の処理
	/// </summary>
	/// <param name="is_pause">If set to <c>true</c> is_pause.</param>
	private void onPause(bool is_pause)
	{
		if(m_UnityAnimation != null){
			foreach(AnimationState ani_state in m_UnityAnimation){
				ani_state.speed = (is_pause) ? 0 : 1;
			}
		}
	}
}
