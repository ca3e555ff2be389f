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
	private void onPause( bool is_pause )
	{
		if( m_UnityAnimation != null ){
			foreach( AnimationState state in m_UnityAnimation ){
				// Pausing stops every clip where it is, and resuming plays it on from there.
				state.speed = is_pause ? 0 : 1;
			}
		}
	}

	// アニメーション開始
	private void onStartAnimation()
	{
		m_UnityAnimation.Play();
	}
}
