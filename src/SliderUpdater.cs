using UnityEngine;


//!	スライダーの更新を行う
/*! @ingroup Common
 */
public class SliderUpdater : MonoBehaviourEx
{
	//-----------------------------
	//	非公開パラメータ
	//-----------------------------

  private bool          m_IsPause;
  private UISlider      m_Slider;
  private bool          m_Enable;
  private float         m_AddValue;

	//-----------------------------
	//	公開メソッド
	//-----------------------------
  //=============================
	/*!	初期化処理
	
		@param		な し
	
		@retval		な し
	*/
	//=============================
	void Start()
	{
    GameCtrl  gctrl = GameCtrl.Instance;
    // The slider drops by 1/lp each frame, so it empties in lp frames. For example, lp 300 takes
    // about 5 s at 60 fps.
    int       lp    = gctrl.getNumDefine( GAME_DEFINE.GAME_TIMELIMIT_SPEED_UP_DIVIDE_SLIDER );

    // スライダーの値を減らす値の計算
    m_AddValue      = 1.0f / lp;
	}

	//=============================
	/*!	更新処理
	
		@param		な し
	
		@retval		な し
	*/
	//=============================
	void Update()
	{
    // m_Slider is assigned only inside isEmpty, so isEmpty must be read before the slider is
    // enabled. m_Enable starts false.
    if( m_Enable == true && m_IsPause == false ){
      // スライダーの減算更新
      if( m_Slider.sliderValue > 0 ){
        // The message is sent once, on the frame the value reaches 0. After that the > 0 check
        // skips all further updates.
        m_Slider.sliderValue -= m_AddValue;

        // スライダーの値が0になったら
        if( m_Slider.sliderValue <= 0 ){
          // 受信先にメッセージを送る
          m_MessageReceiver.SendMessage( m_SendMessage );
        }
      }
    }
	}

  //=============================
	/*!	初期化
	
		@param		な し
	
		@retval		な し
	*/
	//=============================
	public  void  init()
  {
    // ポーズ中フラグ
    m_IsPause             = false;
  }
  
  //=============================
	/*!	有効化
	
		@param		な し
	
		@retval		な し
	*/
  //=============================
	public  void  setEnable( bool is_enable )
  {
    // この時間切れスライダー有効フラグ
    m_Enable              = is_enable;
  }
  
  //=============================
	/*!	ポーズ
	
		@param		な し
	
		@retval		な し
	*/
	//=============================
	public  void  onPause( bool is_pause )
  {
    // ポーズ中フラグ
    m_IsPause             = is_pause;
  }
  
  //=============================
	/*!	スライダーの値は空？(0?)
	
		@param		な し
	
		@retval		スライダーの値が0f以下はtrue、他はfalse
	*/
	//=============================
  public  bool  isEmpty
  {
    get
    {
      if( m_Slider == null ){
        m_Slider  = gameObject.GetComponent<UISlider>();
      }
      
      // スライダーの値が0f以下はtrue
      return  ( m_Slider.sliderValue <= 0.0f ) ? true : false;
    }
  }

	//-----------------------------
	//	公開変数
	//-----------------------------
  public GameObject   m_MessageReceiver;
  public string       m_SendMessage;
}
