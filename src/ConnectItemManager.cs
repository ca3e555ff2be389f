using UnityEngine;
using System.Collections;

//!	通信中のアニメーションを表示するマネージャークラス
/*! @ingroup Common
 */
public class ConnectItemManager : MonoBehaviourEx {

	//-----------------------------
	//	非公開パラメータ
	//-----------------------------
  private const int   c_StartPos      = 400;
  /// <summary>
  /// The panel slides on y between 400, hidden, and 320, shown.
  /// </summary>
  private const int   c_EndPos        = 320;

	//-----------------------------
	//	公開メソッド
	//-----------------------------
	void Awake()
	{
    // The parent, not this object, is deactivated on hide, so this object must have a parent.
    m_Parent    = transform.parent.gameObject;

    isRunOpen   = false;
    isRunClose  = false;
	}

	//=============================
	/*!	開く処理を行う
		@param	な	し
		@retval	な	し
	*/
	//=============================
	public void onConnectShow()
	{
    if( isRunOpen == false ){
      if( isRunClose == true ){
        isRunClose  = false;
        // Cancels the running close tween so its onFinishHide cannot deactivate the parent after
        // the panel has started opening. Only this panel's tween: a bare Stop() also ended the
        // loading panel's fade, so a request answered during a scene change hung the change.
        iTween.Stop( gameObject );
      }

      Hashtable   ht = new Hashtable();
      ht.Add( "from", c_StartPos );
      ht.Add( "to", c_EndPos );
      // The tween ignores time scale, so it still runs while the game is paused.
      ht.Add( "time", 0.5f );
      ht.Add( "easetype", iTween.EaseType.easeOutCubic );
      ht.Add( "onupdate", "onUpdateTween"  );
      ht.Add( "oncompletetarget", this.gameObject );
      ht.Add( "oncomplete", "onFinishShow") ;
      ht.Add( "ignoretimescale", true ) ;
      iTween.ValueTo( this.gameObject, ht );

      isRunOpen   = true;
    }
	}

	//=============================
	/*!	閉じる処理を行う
		@param	な	し
		@retval	な	し
	*/
	//=============================
	public void onConnectHide()
	{
    if( isRunClose == false ){
      if( isRunOpen == true ){
        isRunOpen   = false;
        // Cancels the open tween so the hide starts straight away from its own start position.
        iTween.Stop( gameObject );
      }

      Hashtable   ht = new Hashtable();
      ht.Add( "from", c_EndPos );
      ht.Add( "to", c_StartPos );
      ht.Add( "time", 0.5f );
      ht.Add( "easetype", iTween.EaseType.easeOutCubic );
      ht.Add( "onupdate", "onUpdateTween"  );
      ht.Add( "oncompletetarget", this.gameObject );
      ht.Add( "oncomplete", "onFinishHide") ;
      ht.Add( "ignoretimescale", true ) ;
      iTween.ValueTo( this.gameObject, ht );

      isRunClose   = true;
    }
	}

	//-----------------------------
	//	非公開メソッド
	//-----------------------------
	//=============================
	/*!	更新処理
		@param	な	し
		@retval	な	し
	*/
	//=============================
	private void onUpdateTween( float val )
  {
    Vector3 pos = transform.localPosition;
    pos.y       = val;
    transform.localPosition = pos;
  }

  void onFinishShow()
  {
    isRunOpen   = false;
  }
    
  void onFinishHide()
  {
    isRunClose   = false;

    // The object stays hidden until something reactivates the parent before the next show.
    NGUITools.SetActive( m_Parent, false );
  }

	//-----------------------------
	//	公開変数
	//-----------------------------
	private GameObject		m_Parent;		//!< 開閉するのは親オブジェクト
  //(アクティブ状態にしておかないと、開く時に自身がNGUITools.SetActive()で
  // アクティブにされる為の対処)
  private bool    isRunOpen;      // 開く処理中かどうか
  private bool    isRunClose;     // 閉じる処理中かどうか
}
