/*
 * Effect sprite that plays its default animation on request, follows pause messages, and
 * deactivates its object when the animation finishes, so it can be activated and played again.
 */
using UnityEngine;

public class ShivaAttackEff : MonoBehaviourEx
{
	private exSpriteAnimation	m_SpriteAnimation;		// スプライトアニメーションクラス

	// 生成直後の処理
	private void Awake()
	{
		m_SpriteAnimation = GetComponent< exSpriteAnimation >();
	}
	// ポーズ
	private	void onPause( bool is_pause )
	{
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
		m_SpriteAnimation.PlayDefault();
	}
	// アニメーション終了
	private void onFinishAnimation()
	{
		NGUITools.SetActive( gameObject, false );
	}
}
