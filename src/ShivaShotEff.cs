/*
 * Shot effect sprite that plays its default animation on request, follows pause messages and
 * deactivates itself at the end.
 */
using UnityEngine;

public class ShivaShotEff : MonoBehaviourEx
{
	private exSpriteAnimation	m_SpriteAnimation;		// スプライトアニメーションクラス
	public	GameObject			m_Parent;				// 親オブジェクト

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
		// Relies on Awake having found an exSpriteAnimation; unlike onPause, there is no null
		// check here.
		m_SpriteAnimation.PlayDefault();
	}
	// アニメーション終了
	private void onFinishAnimation()
	{
		NGUITools.SetActive( gameObject, false );
	}
}
