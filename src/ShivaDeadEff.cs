/*
 * Death effect holding an optional Unity animation and an optional sprite animation, each started
 * by its own message and both handled on pause. When its animation reports the end, it forwards
 * onDeadEnd to its parent object.
 */
using UnityEngine;

public class ShivaDeadEff : MonoBehaviourEx
{
	private Animation	m_UnityAnimation;		// 汎用アニメーション
	private exSpriteAnimation	m_SpriteAnimation;		// スプライトアニメーション

	// 生成直後の処理
	private void Awake()
	{
		m_UnityAnimation = GetComponent< Animation >();
		m_SpriteAnimation = GetComponent< exSpriteAnimation >();
	}

	// ポーズ
	private void onPause( bool is_pause )
	{
		if( m_UnityAnimation != null ){
			foreach( AnimationState state in m_UnityAnimation ){
				state.time = is_pause ? 0 : 1;
			}
		}

		if( m_SpriteAnimation != null ){
			if( is_pause == true ){
				m_SpriteAnimation.Pause();
			} else {
				m_SpriteAnimation.Resume();
			}
		}
	}


	// アニメーション開始
	private void onStartAnimation()
	{
		if( m_UnityAnimation != null ){
			m_UnityAnimation.Play();
		}
	}

	private void onStartSpriteAnimation()
	{
		if( m_SpriteAnimation != null ){
			m_SpriteAnimation.PlayDefault();
		}
	}


	// 撃破終了
	private void onDeadEnd()
	{
		// Requires a parent transform; the parent's components receive the onDeadEnd message.
		transform.parent.gameObject.SendMessage( "onDeadEnd" );
	}
}
