using UnityEngine;


//!	ステージの残り時間を知らせるメーター
/*! @ingroup Common
 */
public class StageTimer : MonoBehaviourEx
{
	//-----------------------------
	//	非公開パラメータ
	//-----------------------------
  private float   m_MoveValue;
  private bool    m_IsPlay;
  private bool    m_IsPause;
  private Vector3 m_MyPos;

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
    m_IsPlay          = false;
    m_IsPause         = false;
    m_MoveValue       = 0.0f;
    // Only x is ever changed; y and z keep the position captured here.
    m_MyPos           = base.gameObject.transform.localPosition;
	}

	//=============================
	/*!	更新処理
	
		@param		な し
	
		@retval		な し
	*/
	//=============================
	void Update()
	{
    // 同期して、残り時間が動くように処理
    if( m_IsPlay == true && m_IsPause == false ){
      // 位置の減算更新
      m_MyPos.x     -= m_MoveValue;

      // 終了座標値を通過していたら
      if( m_MyPos.x <= m_EndPos ){
        // Movement is always toward smaller x, so m_EndPos must be left of m_StartPos, or the
        // meter snaps to it on the first frame.
        m_MyPos.x   = m_EndPos;
        m_IsPlay    = false;
      }
      
      base.gameObject.transform.localPosition = m_MyPos;
    }
	}

  //=============================
	/*!	初期化
	
		@param		サーバから受け取った制限時間の最大値
	
		@retval		な し
	*/
	//=============================
	public  void  init( float max_time )
  {
    // 1フレーム間のメーターの移動値の計算
    m_MoveValue     = Mathf.Abs( m_StartPos - m_EndPos ) / max_time;

    // メーターの位置を初期化
    m_MyPos.x       = m_StartPos;
    base.gameObject.transform.localPosition = m_MyPos;

    // ポーズ中フラグ
    m_IsPause       = false;
    // Starts moving right away. For example, a span of 300 with max_time 600 moves 0.5 per frame
    // and ends after 600 frames. With max_time 0 the meter jumps to the end on the first frame.
    m_IsPlay        = true;
  }
  
  //=============================
	/*!	メーターの位置を止める
	
		@param		true  ：再開する
              false ：止める
	
		@retval		な し
	*/
	//=============================
	public  void  stopPlay( bool is_on )
  {
    // true resumes from the current position. Only init goes back to m_StartPos.
    m_IsPlay        = is_on;
  }
  
  //=============================
	/*!	ポーズ時の処理
	
		@param		な し
	
		@retval		な し
	*/
	//=============================
	public  void  onPause( bool is_pause )
  {
    // ポーズ中フラグ
    m_IsPause       = is_pause;
  }

	//-----------------------------
	//	公開変数
	//-----------------------------
  public  float   m_StartPos;
  public  float   m_EndPos;
}
