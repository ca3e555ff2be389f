/*
 * Effect object that pauses or resumes its sprite animation on a pause message and hides itself
 * when the effect finishes.
 */
using UnityEngine;

// エキドナの攻撃用エフェクトクラス
public class EchidnaAttackEffect : MonoBehaviourEx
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
		// Does nothing when Awake found no exSpriteAnimation.
		if( m_SpriteAnimation != null ){
			if( is_pause == true ){
				m_SpriteAnimation.Pause();
			} else {
				m_SpriteAnimation.Resume();
			}
		}
	}

	// エフェクト消滅
	private void onFinishEffect()
	{
		NGUITools.SetActiveSelf( gameObject, false );
	}
}
