/*
 * Flip-book animation for the loading icon: each frame a counter rises, and when it passes 3 the
 * sprite advances to the next name in m_SpriteAnimationName, wrapping to the first after the last.
 */
using UnityEngine;


//!	Loadingのアイコン制御
/*! @ingroup Common
 */
public class LoadingIconManager : MonoBehaviourEx
{
  //-----------------------------
	//	公開変数
	//-----------------------------
  public string[] m_SpriteAnimationName;

	//-----------------------------
	//	非公開パラメータ
	//-----------------------------

  private UISprite        m_UiSprite;
  private int             m_WaitCount;
  private int             m_AnimationIdx;

	//-----------------------------
	//	公開メソッド
	//-----------------------------
	//=============================
	/*!	初期化処理
	
		@param		な し
	
		@retval		な し
	*/
	//=============================
	void Awake()
	{
    m_UiSprite    = GetComponent<UISprite>();
    m_WaitCount   = 0;
    m_AnimationIdx = 0;
	}

	//=============================
	/*!	更新
	
		@param		な し
	
		@retval		な し
	*/
	//=============================
	void Update()
	{
    m_WaitCount++;
    
    // The counter reaches 4 on every fourth frame, so each sprite shows for four frames; the array
    // needs at least one name.
    if( m_WaitCount > 3 ){
      m_WaitCount = 0;
      m_AnimationIdx = (m_AnimationIdx + 1 < m_SpriteAnimationName.Length) ? m_AnimationIdx + 1 : 0;
      m_UiSprite.spriteName = m_SpriteAnimationName[ m_AnimationIdx ];
      m_UiSprite.MakePixelPerfect();
    }
	}

	//-----------------------------
	//	非公開メソッド
	//-----------------------------
}
