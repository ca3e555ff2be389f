/*
 * Sends one encoded HTTP request through Unity's WWW class and reports the outcome through success
 * and failure callbacks. A request is built with create, and setupRequest turns its RequestJson,
 * optionally stamped with the player and session IDs, into a form. The form's bin field carries
 * the JSON as Base64 with each pair of characters swapped. The request coroutine sends it and
 * polls until it finishes, times out or is disconnected. It then reads the response head and
 * decodes any bin payload back into a dictionary. Failures go through procRequestFailed, which
 * handles maintenance and account-stop codes globally before calling the failure handlers.
 */
using UnityEngine;
using System.Collections.Generic;

//============================================================================
/**
 *	汎用リクエストクラス
 */
//============================================================================
public class RequestCommon : RequestBase
{
	//------------------------------------------------
	// デリゲート定義
	//------------------------------------------------
	//------------------------------------------------
	// 成功時
	public delegate void requestSuccess( RequestCommon nobj, WWW www, Dictionary<string,object> json );
	/// <summary>
	/// Handlers start as an empty delegate, so m_callbackSuccess can be invoked without a null
	/// check; += and -= on the event only add or remove the caller's own handlers.
	/// </summary>
	static requestSuccess	_dummySuccess = delegate(RequestCommon nobj, WWW www, Dictionary<string,object> json) {};
	private	requestSuccess	m_callbackSuccess = _dummySuccess;
	public event requestSuccess callbackSuccess
	{
		add    { m_callbackSuccess += value; }
		remove { m_callbackSuccess -= value; }
	}
	//------------------------------------------------
	// 失敗時
	public delegate void requestFailed(RequestCommon nobj, WWW www, Dictionary<string,object> json );
	static requestFailed	_dummyFailed = delegate(RequestCommon nobj, WWW www, Dictionary<string,object> json) {};
	private	requestFailed	m_callbackFailed = _dummyFailed;
	public event requestFailed callbackFailed
	{
		add    { m_callbackFailed += value; }
		remove { m_callbackFailed -= value; }
	}
	//------------------------------------------------
	// 個々のリクエスト毎のデータ
	//------------------------------------------------
	private	RequestJson	json = null;					// リクエスト固有のJSONデータ
	/// <summary>
	/// When true and a JSON body exists, setupRequest adds the player ID and session ID to the
	/// body.
	/// </summary>
	private	bool		isNeedSessionId = true;			// ドラゴンID・セッションIDを使用するか
	//------------------------------------------------
	//------------------------------------------------
	
		
	//============================================================================
	/**
	 * 作成
	 */
	public static RequestCommon create(string url)
	{
		// With no JSON, setupRequest builds no form, so form stays as the base class left it.
		RequestCommon netRequest = new RequestCommon();
		netRequest.init( url );
		netRequest.isNeedSessionId = true;
		return netRequest;
	}
	
	//============================================================================
	/**
	 * 作成
	 */
	public static RequestCommon create( string url, bool _isNeedSessionId )
	{
		RequestCommon netRequest = new RequestCommon();
		netRequest.init( url );
		netRequest.isNeedSessionId = _isNeedSessionId;
		return netRequest;
	}
	
	//============================================================================
	/**
	 * 作成
	 */
	public static RequestCommon create( string url,  RequestJson _json )
	{
		RequestCommon netRequest = new RequestCommon();
		netRequest.init( url );
		// Stores a RequestJson built from _json rather than _json itself.
		netRequest.json = new RequestJson( _json );	// JSONデータを取得
		netRequest.isNeedSessionId = true;
		return netRequest;
	}
	
	//============================================================================
	/**
	 * 作成
	 */
	public static RequestCommon create( string url,  RequestJson _json, bool _isNeedSessionId )
	{
		RequestCommon netRequest = new RequestCommon();
		netRequest.init( url );
		netRequest.json = new RequestJson( _json );	// JSONデータを取得
		netRequest.isNeedSessionId = _isNeedSessionId;
		return netRequest;
	}
	
	//============================================================================
	/**
	 * リクエストのクローン作成
	 *
	 * DialyBonusCheckのように複数同時に連続して送るためにクローン作成が必要です
	 */
	public override RequestBase Clone()
	{
		RequestCommon netRequest = new RequestCommon();
		netRequest.init( url );
		netRequest.isNeedSessionId = isNeedSessionId;
		// Delegates are immutable, so the clone starts with the same handlers, but a later += or
		// -= on either instance does not affect the other.
		netRequest.m_callbackSuccess = m_callbackSuccess;
		netRequest.m_callbackFailed = m_callbackFailed;
		if( json != null )
		{
			netRequest.json = new RequestJson( json );	// JSONデータを取得
		}
		return netRequest;
	}
	
	//============================================================================
	/**
	 * リクエスト実行
	 */
	public override System.Collections.IEnumerator request()
	{
		// A second call on the same instance returns at once, and this method never resets
		// is_request, so sending again needs a Clone.
		if( is_request ){ yield break; }
		is_request = true;
		// The timeout uses real time, so Time.timeScale does not affect it.
		float	stime = Time.realtimeSinceStartup;
		using (WWW www = new WWW(url, form))
		{
			is_timeout	= false;				// タイムアウト
			progress	= 0.0f;
			head.state		= string.Empty;		// ステータス
			head.err_msg	= string.Empty;		// エラーメッセージ
			head.err_code	= 0;				// エラーコード
			bool	is_success = true;			// サーバ通信の成功判定(WWWのisDoneは通信エラー等でもtrueになるので注意)
			// Polls once per frame until the transfer finishes or reports an error. m_Disconnect,
			// or NETWORK_TIMEOUT seconds elapsing, ends the loop early as a failure; is_timeout
			// records which of the two it was.
			while (!www.isDone && www.error == null)
			{
				if( m_Disconnect || Time.realtimeSinceStartup >= stime + NetworkCtrl.NETWORK_TIMEOUT )
				{
					// タイムアウトかもしくはDisconnectが呼ばれている
					is_timeout	= (Time.realtimeSinceStartup >= stime + NetworkCtrl.NETWORK_TIMEOUT);
					is_success = false;
					break;
				}
				progress = www.progress;
				yield return null;
			}
			
			// is_finish is set on every path, before any callback runs.
			is_finish = true;
			if( is_success )
			{
				Dictionary<string,object> json = null;
				try
				{
					// The head is read from the outer envelope before a bin payload replaces json,
					// so callbacks receive the decoded payload rather than the envelope.
					json = MiniJSON.Json.Deserialize( www.text ) as Dictionary<string,object>;
					if( json != null )
					{
						// responseデータ解析
						if( json.ContainsKey( "head" ) )
						{
							Dictionary<string,object>	response_head = (Dictionary<string,object>)json["head"];
							head.state		= string.Format( "{0}", response_head["state"] );					// ステータス
							// A missing key or a non-numeric err_code throws; the exception is
							// caught below, leaving json null.
							head.err_code	= int.Parse( string.Format( "{0}", response_head["err_code"] ) );	// エラーコード
						}
						if( json.ContainsKey( "bin" ) )
						{
							// 復号化
							string bin = json["bin"].ToString();
							json = Decode( bin );
						}
					}
				}
				catch
				{
					json = null;
				}
				// A body that does not parse, or a head without its fields, fails as a broken
				// connection does.
				if( json == null ){ head.state = "NG"; head.err_code = NetworkCtrl.ERROR_ID_KILLED; }
				
				// Even with a parsed body, a transfer error or an NG state goes to the failure
				// path. Any state without NG counts as success, including an empty state when no
				// head was sent.
				if( www.isDone && www.error == null )
				{
					//1.0.8対応 
					//Json解析がうまくいかず、サーバーからエラーが来てても通っていた
					if(!head.state.Contains("NG"))
					{
						// This sets the field is_success, not the local of the same name that
						// tracks the transfer.
						this.is_success = true;
						m_callbackSuccess( this, www, json );
					}
					else
					{
						procRequestFailed( this, www, json );
					}
				}
				else
				{
					procRequestFailed( this, www, json );
				}
			}
			else if( is_timeout )
			{
				// Timeouts and disconnects reach the failure path with no WWW and no body.
				head.state		= "NG";											// ステータス
				head.err_msg	= GameCtrl.Instance.getString( STRING.REQUEST_TIMEOUT );			// エラーメッセージ
				head.err_code	= NetworkCtrl.ERROR_ID_TIMEOUT;											// エラーコード
				procRequestFailed( this, null, null );
			}
			else
			{
				head.state		= "NG";											// ステータス
				head.err_msg	= GameCtrl.Instance.getString( STRING.REQUEST_KILLED );			// エラーメッセージ
				head.err_code	= NetworkCtrl.ERROR_ID_KILLED;											// エラーコード
				procRequestFailed( this, null, null );
			}
		}
		yield break;
	}
	
	
	//============================================================================
	/**
	 * リクエストセットアップ
	 */
	public override void setupRequest()
	{
		GameCtrl	gctrl = GameCtrl.Instance;
		if( isNeedSessionId && json != null )
		{
			json.AddField( "dragon_id",  gctrl.m_DragonID );
			json.AddField( "session_id", gctrl.m_SessionID );
		}
		
		if( json != null )
		{
			// jsonデータを作る
			string json_str = json.ToJsonString();
			
			// jsonデータを暗号して、form dataに詰める
			string bin = Code( json_str );
			// The form carries the encoded body under bin, together with a fixed key field.
			WWWForm	_form = new WWWForm();
			_form.AddField("bin",bin);
			_form.AddField("key","DragonDefense");
			form = _form;
		}
	}
	
	//============================================================================
	/**
	 * リクエスト失敗
	 */
	//================================================
	public void procRequestFailed( RequestCommon nobj, WWW www, Dictionary<string,object> json )
	{
		GameCtrl	gctrl = GameCtrl.Instance;
		
		// 再起動が必要な通信エラーが発生した場合
		if( nobj.head.err_code == NetworkCtrl.ERROR_ID_MAINTENANCE )
		{
			// エラーによる接続の停止は、メンテナンス中断に置き換える。
			NetworkCtrl.Instance.againCurrentRequest( NetworkCtrl.CONNECT_FAILED.QUIT );
			gctrl.procMaintenanceStarted();
			// err_code is reset to 0 after maintenance or account-stop handling, so the failure
			// handlers see 0 for errors already handled globally.
			nobj.head.err_code = 0;
		}
		// アカウントBan処理
		else if( nobj.head.err_code == NetworkCtrl.ERROR_ID_ACCOUNT_STOP )
		{
			NetworkCtrl.Instance.againCurrentRequest( NetworkCtrl.CONNECT_FAILED.QUIT );
			gctrl.procAccountBan( NetworkCtrl.ERROR_ID_ACCOUNT_STOP );
			nobj.head.err_code = 0;
		}
		// アカウントBanIP処理
		else if( nobj.head.err_code == NetworkCtrl.ERROR_ID_ACCOUNT_INVALID )
		{
			NetworkCtrl.Instance.againCurrentRequest( NetworkCtrl.CONNECT_FAILED.QUIT );
			gctrl.procAccountBan( NetworkCtrl.ERROR_ID_ACCOUNT_INVALID );
			nobj.head.err_code = 0;
		}
		else
		{
			// Any other code only increments the shared failure counter; the failure handlers run
			// in every case.
			NetworkCtrl.Instance.m_ConnectFailedCount++;
		}
		m_callbackFailed( nobj, www, json );
	}
	
	
	//============================================================================
	/**
	 * セッションキック デバッグ発動の検知
	 */
	//================================================
	public override bool debugSessionKill()
	{
		// Simulates an expired session only for requests that send a session ID, and returns
		// whether it did; the global debug flag is cleared either way.
		bool	isDebug = true;
		GameCtrl.Instance._isDebugSessionKill = false;
		if( isNeedSessionId )
		{
			is_finish = true;
			head.state		= "NG";		// ステータス
			head.err_code	= NetworkCtrl.ERROR_ID_SESSION_EXPIRED;		// エラーコード
			procRequestFailed( this, null, null );
		}
		else
		{
			isDebug = false;
		}
		return isDebug;
	}
	
	//============================================================================
	/**
	 * 通信カット デバッグ発動の検知
	 */
	//================================================
	public override bool debugConnectKill()
	{
		// Always simulates a dropped connection with error code 1 and returns true.
		GameCtrl.Instance._isDebugConnectKill = false;
		is_finish = true;
		head.state		= "NG";		// ステータス
		head.err_code	= 1;		// エラーコード
		procRequestFailed( this, null, null );
		return true;
	}
	
	//============================================================================
	/**
	 * データ暗号化
	 */
	//================================================
    static protected string Code(string json_data)
	{
		// 文字列型をbyte配列に変換
        System.Text.Encoding	enc = System.Text.Encoding.GetEncoding( "utf-8" );
        // Encoding turns the UTF-8 bytes into Base64, then swaps each adjacent pair of characters;
        // e.g. abcd becomes badc. Base64 text length is a multiple of four, so every character
        // falls in a pair.
        json_data = System.Convert.ToBase64String( enc.GetBytes( json_data ) );
		
		// スクランブル
        string bin = string.Empty;
        for( int i=0; i<json_data.Length; i+=2 )
		{
            bin += json_data.Substring( i+1, 1 );
            bin += json_data.Substring( i, 1 );
        }
        if( 0 < (json_data.Length&1) )
		{
            bin += json_data.Substring( json_data.Length-1, 1 );
        }
		
        return bin;
    }
	
	//============================================================================
	/**
	 * データ復号化
	 */
	//================================================
    static protected Dictionary<string,object> Decode(string bin)
	{
        // Applies the same pair swap, which undoes itself, then decodes Base64 and UTF-8 and
        // parses the JSON. A result that is not a JSON object comes back null, and malformed
        // Base64 throws to the caller.
        string base64_json_data = string.Empty;
        for( int i=0; i<bin.Length; i+=2 )
		{
            base64_json_data += bin.Substring( i+1, 1 );
            base64_json_data += bin.Substring( i, 1 );
        }
        if( 0 < (bin.Length&1) )
		{
            base64_json_data += bin.Substring( bin.Length-1, 1 );
        }
        System.Text.Encoding	enc = System.Text.Encoding.GetEncoding("utf-8");
        string json_data = enc.GetString( System.Convert.FromBase64String( base64_json_data ) );
		Dictionary<string,object>	json = MiniJSON.Json.Deserialize( json_data ) as Dictionary<string,object>;
		return json;
    }
}
