/*
 * Plays the stage-start banner. The black background and two labels fade in while the labels slide
 * to a resting x, wait, then fade and slide out before the scene manager is told the banner is
 * over. m_EffectState moves FADE_IN, WAIT, FADE_OUT, FIINISH, and only the alpha tween has a
 * completion callback, so it alone drives each step while the slide tweens run alongside for the
 * same time. onStartAnimation is ignored unless the state is FIINISH.
 */
using UnityEngine;
using System.Collections;


//!	ステージ開始演出を制御するクラス
/*! @ingroup Common
 */
public class StageStartEffectManager : MonoBehaviourEx
{
	//-----------------------------
	//	非公開パラメータ
	//-----------------------------
  //=============================
  //! 演出状態
  //=============================
	private enum EFFECT_STATE {
    FADE_IN,
    WAIT,
    FADE_OUT,
    FIINISH,
	};

  //=============================
  //! テクスチャの描画を開始するx位置
  //=============================
  private int[]       c_StageLabelPos = { 0, 108, 75, 50, 15 };           // ステージ名称
  /// <summary>
  /// Both arrays are indexed by the digit count from getDigit, 1 to 4, so index 0 is not read; only
  /// the stage name shifts with the count, while the number keeps x 144.
  /// </summary>
  private int[]       c_StageNumLabelPos = { 0, 144, 144, 144, 144 };    // ステージ数値

  //=============================
  //! テクスチャのフェードイン/アウト時間
  //=============================
  private const float c_FadeInOutTime = 1.0f / 3.0f;

  //-----------------------------
	//	非公開パラメータ
	//-----------------------------

  private EFFECT_STATE    m_EffectState       = EFFECT_STATE.FIINISH;
  /// <summary>
  /// These widgets are looked up on the first onStartAnimation and reused afterwards.
  /// </summary>
  private UIWidget   m_BlackBgColor;
  private UIWidget   m_StageLabelColor;
  private UIWidget   m_StageNumLabelColor;
  private int             m_StageNumDigits;
  private float           m_StageLabelWaitPosX;
  private int             m_StageNumLabelWaitPosX;
  
	//-----------------------------
	//	公開メソッド
	//-----------------------------
  //=============================
	/*!	Tweenスタート
	
		@param		な し
	
		@retval		な し
	*/
	//=============================
	void setTween( float from, float to, float time, string onUpdate, string onComplete )
  {
    Hashtable   ht = new Hashtable();
    ht.Add( "from", from );
    ht.Add( "to", to );
    ht.Add( "time", time );
    ht.Add("easetype", iTween.EaseType.linear );
    ht.Add( "ignoretimescale", true );
    ht.Add( "onupdate", onUpdate );

    // A null or empty onComplete adds no completion callback, which is how the slide tweens are
    // started.
    if( false == string.IsNullOrEmpty( onComplete ) ){
      ht.Add( "oncompletetarget", this.gameObject );
      ht.Add( "oncomplete", onComplete ) ;
    }

    iTween.ValueTo( this.gameObject, ht );
  }

  //=============================
	/*!	ステージ数の桁数を取得
	
		@param		な し
	
		@retval		ステージ数の桁数
	*/
	//=============================
  private int getDigit( int num )
  {
    int   digit = 1;
    
    // Counts digits by finding the first power of ten that floors num to 0, capped at 4. 7 gives
    // 1, 45 gives 2 (4.5, then 0.45), and 1234 or more runs the loop out and returns 4.
    for( digit = 1; digit < 4; ++digit ){
      // 引数（整数）が 10 ^ n で割り切れるかどうか
      if( Mathf.FloorToInt( num / Mathf.Pow( 10.0f, digit ) ) == 0 ){
        break;
      }
    }

    return  digit;
  }

	//-----------------------------
	//	公開メソッド
	//-----------------------------
  //=============================
	/*!	演出アニメの開始
	
		@param		な し
	
		@retval		な し
	*/
	//=============================
	public void onStartAnimation( int stage_num )
  {
    // A call while the banner is running is dropped, so it cannot restart halfway.
    if( m_EffectState != EFFECT_STATE.FIINISH ){
      return;
    }

    // エフェクト開始初期化
    if( m_BlackBgColor == null ){
      m_BlackBgColor = m_BlackBg.GetComponent<UIWidget>();
    }
    if( m_StageLabelColor == null ){
      m_StageLabelColor = m_StageLabel.GetComponent<UIWidget>();
    }
    if( m_StageNumLabelColor == null ){
      m_StageNumLabelColor = m_StageNumLabel.GetComponent<UIWidget>();
    }
    // The state is set before the tweens so onFadeTweenComplete sees FADE_IN when the fade ends.
    m_EffectState     = EFFECT_STATE.FADE_IN;
    int stage_num_digits  = getDigit( stage_num );
    m_StageLabelWaitPosX = c_StageLabelPos[ stage_num_digits ];
    m_StageNumLabelWaitPosX = c_StageNumLabelPos[ stage_num_digits ];

    // 背景と各種テクスチャのアルファ値のフェードイン演出
    setTween(   0.0f, 0.5f, c_FadeInOutTime, "onFadeTweenUpdate",      "onFadeTweenComplete" );
    // The labels slide from their start x to the resting x for this digit count in the same time
    // as the fade.
    setTween(   m_StageLabelStartPosX, m_StageLabelWaitPosX,    c_FadeInOutTime, "onStageLabelPosTweenUpdate",    null );
    setTween(   m_StageNumLabelStartPosX, m_StageNumLabelWaitPosX, c_FadeInOutTime, "onStageNumLabelPosTweenUpdate",    null );
  }
  
  //=============================
	/*!	演出状態がWAITに遷移していたら、m_WaitTimeの時間を待機して、
      フェードアウト演出を開始する
	
		@param		な し
	
		@retval		な し
	*/
	//=============================
	private IEnumerator waitForFadeOut()
  {
    // When started from onFadeTweenComplete the state is WAIT, so it waits m_WaitTime seconds of
    // scaled game time before fading out, unlike the unscaled tweens.
    if( m_EffectState == EFFECT_STATE.WAIT )
    {
      yield return new WaitForSeconds( m_WaitTime );
    }
    
    // Fade-out reverses the alpha from 0.5 to 0 and slides each label from its resting x to its
    // finish x.
    m_EffectState   = EFFECT_STATE.FADE_OUT;
    
    // フェードアウト演出へ
    setTween(   0.5f, 0.0f, c_FadeInOutTime, "onFadeTweenUpdate",      "onFadeTweenComplete" );
    setTween(   m_StageLabelWaitPosX, m_StageLabelFinishPosX,    c_FadeInOutTime, "onStageLabelPosTweenUpdate",    null );
    setTween(   m_StageNumLabelWaitPosX, m_StageNumLabelFinishPosX, c_FadeInOutTime, "onStageNumLabelPosTweenUpdate",    null );
  }

	//-----------------------------
	//	非公開メソッド
	//-----------------------------
  //=============================
	/*!	コールバック
	
		@param		な し
	
		@retval		な し
	*/
	//=============================
  //! 文字フェードのアップデート処理
  private void onFadeTweenUpdate( float val )
  {
    m_BlackBgColor.alpha      = val;
    // The background peaks at 0.5 while the labels use double the value, so they reach full alpha
    // 1.0 at the same moment.
    m_StageLabelColor.alpha   = val * 2.0f;
    m_StageNumLabelColor.alpha    = val * 2.0f;
  }
  
  //! 文字フェードのフェイン・フェードアウトどちらの演出が
  //! 完了したかで次の演出を決め、
  //! フェードアウト完了時はシーン終了を通知する
  private void onFadeTweenComplete()
  {
    // Only the alpha tween calls this, so each finished fade advances the state by one step.
    if( m_EffectState == EFFECT_STATE.FADE_IN )
    {
      m_EffectState   = EFFECT_STATE.WAIT;
      
      // StageStartEffectManager.csを使うシーンによってはWaitが不要なので
      StartCoroutine( "waitForFadeOut" );
    }
    else if( m_EffectState == EFFECT_STATE.FADE_OUT )
    {
      // FIINISH is set before the scene manager is notified, so the banner can be started again
      // from that callback.
      m_EffectState   = EFFECT_STATE.FIINISH;
      
      // 演出終了
      m_SceneManager.SendMessage( "onFinishStageStartEffect" );
    }
  }

  //! ステージラベルのX位置アップデート処理
  private void onStageLabelPosTweenUpdate( float val )
  {
    Vector3 pos   = m_StageLabel.transform.localPosition;
    pos.x         = val;
    m_StageLabel.transform.localPosition  = pos;
  }

  //! ステージ数ラベルのX位置アップデート処理
  private void onStageNumLabelPosTweenUpdate( float val )
  {
    Vector3 pos   = m_StageNumLabel.transform.localPosition;
    pos.x         = val;
    m_StageNumLabel.transform.localPosition  = pos;
  }

  //=============================
	/*!	インスペクタ
	
		@param		な し
	
		@retval		な し
	*/
	//=============================
  public  GameObject  m_SceneManager;
  public  GameObject  m_BlackBg;
  public  GameObject  m_StageLabel;
  public  GameObject  m_StageNumLabel;
  public  int         m_StageLabelStartPosX;
  public  int         m_StageLabelFinishPosX;
  public  int         m_StageNumLabelStartPosX;
  public  int         m_StageNumLabelFinishPosX;
  /// <summary>
  /// The inspector slider limits the pause between fade-in and fade-out to 1 to 5 seconds.
  /// </summary>
  [Range( 1.0f, 5.0f )]
  public  float       m_WaitTime = 1.0f;
}
