using UnityEngine;

public class RichDead : MonoBehaviourEx
{
	private Animation	m_UnityAnimation;

	// 生成直後の処理
	private void Awake()
	{
		m_UnityAnimation = GetComponent< Animation >();
	}

	// ポーズ
	private void onPause( bool is_pase )
	{
		if( m_UnityAnimation != null ){
			foreach( AnimationState state in m_UnityAnimation ){
				// Pausing rewinds every clip to time 0 and resuming jumps it to time 1; the
				// playback position is not kept.
				state.time = is_pase ? 0 : 1;
			}
		}
	}

	// アニメーション開始
	private void onStartAnimation()
	{
		m_UnityAnimation.Play();
	}
}
