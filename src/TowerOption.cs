using UnityEngine;

/// <summary>
/// Pause handler for the tower option. It stops each clip by setting its speed to 0, because it has
/// no BaseObject pause support.
/// </summary>
public class TowerOption : MonoBehaviourEx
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
