/*
 * Dead sprite that starts its Unity animation when told to fade out; on pause messages each clip's
 * time is set to 0, and to 1 on resume.
 */
using UnityEngine;

public class ShivaDead : MonoBehaviourEx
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
				state.time = is_pause ? 0 : 1;
			}
		}
	}

	// アニメーション開始
	private void onStartFadeOut()
	{
		m_UnityAnimation.Play();
	}
}
