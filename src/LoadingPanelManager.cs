/*
 * Fades the loading screen background with an iTween value tween and reports the end of each fade
 * to GameCtrl. onStartFadeIn and onStartFadeOut set m_NeedDisable and start the tween, and
 * onUpdateTween writes the value into the background alpha. onFinishFade then shows the label and
 * icon, or leaves them hidden, and passes m_NeedDisable to GameCtrl.
 */
using UnityEngine;
using System.Collections;


//!	ローディング画面
/*! @ingroup Common
 */
public class LoadingPanelManager : MonoBehaviourEx
{
  //-----------------------------
	//	公開変数
	//-----------------------------
  public GameObject   m_LoadingBg;
  public GameObject   m_LoadingLabel;
  public GameObject   m_LoadingIcon;
  
	//-----------------------------
	//	非公開パラメータ
	//-----------------------------
  private const float c_FadeTime = 0.5f;
  private bool        m_NeedDisable;
  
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
    m_NeedDisable = false;
	}
  
  //=============================
	/*!	Tween開始
	
		@param		な し
	
		@retval		な し
	*/
	//=============================
	void setTween( float from, float to, float time )
  {
    Hashtable   ht  = new Hashtable();
    ht.Add( "from", from );
    ht.Add( "to", to );
    ht.Add( "time", time );
    ht.Add("easetype", iTween.EaseType.linear );
    ht.Add( "onupdate", "onUpdateTween"  );
    ht.Add( "oncompletetarget", this.gameObject );
    ht.Add( "oncomplete", "onFinishFade") ;
    // Unscaled time keeps the fade running while timeScale is 0.
    ht.Add( "ignoretimescale", true );
    
    iTween.ValueTo( gameObject, ht );
  }
  
  //=============================
	/*!	Tween更新
	
		@param		な し
	
		@retval		な し
	*/
	//=============================
	private void onUpdateTween( float value )
  {
    m_LoadingBg.GetComponent<UIWidget>().alpha  = value;
  }
  
  //=============================
	/*!	Fadeコールバック
	
		@param		な し
	
		@retval		な し
	*/
	//=============================
  private void onStartFadeIn( bool is_show_icon )
  {
    // A fade-in without the icon sets m_NeedDisable, so onFinishFade leaves the label and icon
    // hidden.
    m_NeedDisable = !is_show_icon;
    setTween( 0.0f, 1.0f, c_FadeTime );  
  }
  
  private void onStartFadeOut()
  {
    m_NeedDisable = true;
    // Label and icon vanish at once, before the background fades from 1 to 0.
    m_LoadingLabel.GetComponent<UIWidget>().alpha = 0.0f;
    m_LoadingIcon.GetComponent<UIWidget>().alpha = 0.0f;
    setTween( 1.0f, 0.0f, c_FadeTime );
  }
  
  private void onFinishFade()
  {
    if( !m_NeedDisable ){
      m_LoadingLabel.GetComponent<UIWidget>().alpha = 1.0f;
      m_LoadingIcon.GetComponent<UIWidget>().alpha = 1.0f;
    }
    
    // callback to GameCtrl
    GameCtrl.Instance.SendMessage( "onFinishLoadingPanelFade", m_NeedDisable );
  }
}
