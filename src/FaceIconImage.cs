/*
 * Loads an image from a URL into the attached UITexture. setUrl stores the address and can start
 * the load at once, and startLoadImage runs the loadImageFromWWW coroutine. m_IsStartLoad is set
 * on the first run and never cleared, so each component loads only once and later calls return
 * immediately.
 */
using UnityEngine;
using System.Collections;


//!	顔アイコン画像
/*! @ingroup Stage
 */
public class FaceIconImage : MonoBehaviourEx
{
	//-----------------------------
	//	非公開パラメータ
	//-----------------------------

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
    m_UITexture       = GetComponent<UITexture>();
    m_IsStartLoad     = false;
    m_Url             = string.Empty;
	}

	//=============================
	/*!	スタート処理
	
		@param		な し
	
		@retval		な し
	*/
	//=============================
	void Start()
	{
	}

  public  void  setUrl( string url, bool is_start_load )
  {
    m_Url = url; 
    if( is_start_load == true ){
      startLoadImage(); 
    }
  }

  public  void  startLoadImage()
  {
    // Started by name, so only StopCoroutine with the same string could stop it.
    StartCoroutine( "loadImageFromWWW" );
  }

  //-----------------------------
	//	非公開メソッド
	//-----------------------------

	//-----------------------------
	//	公開変数
	//-----------------------------
  private IEnumerator loadImageFromWWW()
  {
    if( m_IsStartLoad == true ){
      yield break;
    }
    
    m_IsStartLoad = true;
    
    // realtimeSinceStartup keeps the timeout running even when timeScale is 0.
    float stime = Time.realtimeSinceStartup;
    
    using( WWW www = new WWW( m_Url ) )
    {
      bool is_success = true;

      // Waits a frame at a time until the download finishes, reports an error, or exceeds
      // GameCtrl.NETWORK_TIMEOUT seconds; after a timeout or an error the texture is left
      // unchanged.
      while( !(www.isDone) && www.error == null )
      {
          // タイムアウト
          if( (Time.realtimeSinceStartup - stime) > GameCtrl.NETWORK_TIMEOUT )
          {
              is_success = false;
              break;
          }

          yield return null;
      }

      if( is_success == true )
      {
        if( www.isDone == true && www.error == null )
        {
          // An exception while assigning the texture is caught and ignored, leaving the previous
          // texture in place.
          try
          {
            m_UITexture.mainTexture = www.texture;
            if( m_UseMakePxelPerfect == true ){
              m_UITexture.MakePixelPerfect();
            }
          }
          catch
          {
          }
      }
      }
    }

    yield break;
  }

	//-----------------------------
	//	非公開変数
	//-----------------------------
  private UITexture   m_UITexture;
  private bool        m_IsStartLoad;
  private string      m_Url;
  public  bool        m_UseMakePxelPerfect;
}
