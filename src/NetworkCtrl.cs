/*
 * Runs server requests one at a time from a queue, through a single instance that survives scene
 * changes. registRequest enqueues a request. When idle, Update dequeues the next one, keeps a
 * clone of it before setup, and starts its coroutine. When a request finishes unsuccessfully,
 * Update waits until againCurrentRequest chooses RETRY, which reruns a fresh copy of the clone, or
 * QUIT, which drops the request; success clears the slot at once. kill discards queued requests
 * but leaves the one in progress.
 */
using System.Collections.Generic;

using UnityEngine;

// gateway.php のレスポンスコード
public class NetworkCtrl : MonoBehaviourEx {
	public enum CONNECT_FAILED {
		WAIT				= 0,
		RETRY				= 1,
		QUIT				= 2,
	};
	
	public const string HOST_NAME					= "http://game-server.example/php/";
	
	public const int NETWORK_TIMEOUT				= 15;
	
	// php.trait.コード
	public const int ERROR_ID_KILLED				= -2;
	public const int ERROR_ID_TIMEOUT				= -1;
	
	public const int ERROR_ID_NONE					= 0;
	
	public const int ERROR_ID_MAINTENANCE			= 3;		//WEBメンテナンス中
	
	public const int ERROR_ID_SESSION_UNAUTHORIZED	= 100;		//セッションエラー		UNAUTHORIZED
	public const int ERROR_ID_SESSION_EXPIRED		= 102;		//セッション期限切れ	EXPIRED
	
	public const int ERROR_ID_USER_EXIST			= 200;		// 既に登録されたデバイスID
	public const int ERROR_ID_USER_NOTEXIST			= 201;		// ユーザー ID が不正
	public const int ERROR_ID_USER_INVALID_PASSWORD	= 202;		// 他のクライアントから接続された
	
	public const int ERROR_ID_DATA_NOTEXIST			= 500;		// 存在しないID
	public const int ERROR_ID_RELATION				= 501;		// 友達ではない
	
	public const int ERROR_ID_NOT_FOUND				= 300;		// 該当エントリなし
	
	public const int ERROR_ID_ACCOUNT_STOP			= 400;		// アカウント制停止中
	public const int ERROR_ID_ACCOUNT_INVALID		= 401;		// 無効なアカウント
	
	private Queue<RequestBase> m_requestList;
	private RequestBase m_CurrentRequest;
	private RequestBase m_RequestBackup;
	public CONNECT_FAILED m_CurrentAgain;
	public bool m_IsConnecting;
	public int m_ConnectFailedCount;
	
	private static NetworkCtrl _instance = null;
	
	public static NetworkCtrl Instance {
		get {
			return _instance;
		}
	}

	private void Awake() {
		// A second instance destroys its own GameObject, so only the first stays registered.
		if (_instance != null) {
			// may destroy
			Destroy (gameObject);
			return;
		}

		_instance = this;

		// シーンを跨いで利用する
		DontDestroyOnLoad( gameObject );

		// 初期化
		m_requestList		= null;
		m_CurrentRequest	= null;
		m_CurrentAgain		= CONNECT_FAILED.WAIT;
		m_IsConnecting		= false;
		m_ConnectFailedCount= 0;

		Logger.log("*** TARGET HOST: " + NetworkCtrl.HOST_NAME , Logger.TYPE.WARN);
		
		Logger.log("NetworkCtrl::Awake() complete");
	}

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		if (m_CurrentRequest == null) {
			if (m_requestList != null && 0 < m_requestList.Count) {

				m_CurrentRequest = m_requestList.Dequeue();
				// Cloned before setupRequest so that a retry starts from the request as it was
				// queued rather than from its modified state.
				m_RequestBackup = m_CurrentRequest.Clone();
				m_CurrentRequest.setupRequest();
				
				// m_IsConnecting stays true through retries and goes false only on success or
				// QUIT.
				m_IsConnecting = true;
				m_CurrentAgain = CONNECT_FAILED.WAIT;
				
				StartCoroutine (m_CurrentRequest.request ());
			}
			
			return;
		}
		
		// A failed request is held here frame after frame until a RETRY or QUIT decision arrives;
		// until then nothing else is dequeued.
		if( m_CurrentRequest.is_finish ) {
			// リクエストをそのまま再利用すると internal_argas が EXPIRED に変わった古いまま、となるため、backup を保持している
			// EXPIRED エラーの焼き直しのために backup を永続的に保持しがちだが、基本 request.php で死んでくれるはずなので一度で終結させている

			// 成功したら
			if( m_CurrentRequest.is_success ) {
				
				m_IsConnecting		= false;
				m_CurrentRequest	= null;
				m_RequestBackup		= null;
				m_ConnectFailedCount	= 0;
				
				m_CurrentAgain = CONNECT_FAILED.WAIT;
			}
			// 失敗してやり直し許可出たら
			else if( m_CurrentAgain == CONNECT_FAILED.RETRY ) {
				
				// まだ man 返らないだろから backup が毎回必要
				m_CurrentRequest = m_RequestBackup;
				// A new clone is taken so that any further retry still has an untouched copy.
				m_RequestBackup = m_CurrentRequest.Clone();
				
				// clone したとき is_started 等をリセットしないと再リクエスト実行かからない
				m_CurrentRequest.setupRequest();
				
				m_CurrentAgain = CONNECT_FAILED.WAIT;
				
				// again 許可したやつを再リクエスト実行
				StartCoroutine (m_CurrentRequest.request ());
			}
			// 失敗して一回投げたら忘れる系のやつで
			else if( m_CurrentAgain == CONNECT_FAILED.QUIT ) {
				
				m_IsConnecting		= false;
				m_CurrentRequest	= null;
				m_RequestBackup		= null;
				m_ConnectFailedCount	= 0;
				
				m_CurrentAgain = CONNECT_FAILED.WAIT;
			}
		}
		else {
			// A decision set while the request is still running is reset to WAIT, so
			// againCurrentRequest only takes effect after the request has finished.
			m_CurrentAgain = CONNECT_FAILED.WAIT;
		}
	}
	
	public void registRequest(RequestBase nobj) {
		if(m_requestList == null) {
			m_requestList = new Queue<RequestBase>();
		}
		
		m_requestList.Enqueue(nobj);
	}
	
	public void kill() {
		// キューにたまってしまっているリクエストを破棄する
		if(m_requestList != null) {
			while(0 < m_requestList.Count) {
				RequestBase request = m_requestList.Dequeue();
				// Each discarded request is told to stop through its own kill.
				request.kill();
				// SessionError のときは、EXPECTED の RequestBase を queue の先頭にするので問題なし
			}
		}
		
		//注：kill::WWW は、イントディケータが出たままフリーズする問題が起こる
	}
	
	/// <summary>
	/// Callers set RETRY or QUIT here after seeing a failure; leaving the state at WAIT keeps the
	/// failed request blocking the queue.
	/// </summary>
	public void againCurrentRequest(CONNECT_FAILED state) {
		// 現在投げているリクエストの再／終了を決定するメソッド
		m_CurrentAgain = state;
	}
}
