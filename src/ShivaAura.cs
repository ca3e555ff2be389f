/*
 * Aura effect that plays its Unity animation on hide and reacts to pause messages; either
 * animation component may be absent when pausing.
 */
using UnityEngine;

public class ShivaAura : MonoBehaviourEx
{
	private exSpriteAnimation	m_SpriteAnimation;		// スプライトアニメーションクラス
	private Animation			m_UnityAnimation;		// アニメーションクラス

	// 生成直後の処理
	private void Awake()
	{
		m_SpriteAnimation = GetComponent< exSpriteAnimation >();
		m_UnityAnimation = GetComponent< Animation >();
	}

	// ポーズ
	private void onPause( bool is_pause )
	{
		if( m_SpriteAnimation != null ){
			if( is_pause == true ){
				m_SpriteAnimation.Pause();
			} else {
				m_SpriteAnimation.Resume();
			}
		}

		if( m_UnityAnimation != null ){
			foreach( AnimationState state in m_UnityAnimation ){
				// Pausing sets every clip's time to 0 and resuming sets it to 1.
				state.time = is_pause ? 0 : 1;
			}
		}
	}

	// アニメーション開始
	private void onStartHide()
	{
		m_UnityAnimation.Play();
	}
}
