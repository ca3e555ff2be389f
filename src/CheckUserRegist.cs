using UnityEngine;
using System;

/// <summary>
/// ユーザー登録確認処理クラス
/// 未登録の場合は規定回数リトライして登録を確認する
/// </summary>
class CheckUserRegist : MonoBehaviourEx
{
	/// 起動時Wait時間
	private const int REGIST_CHECK_REQUEST_START_WAIT = 5 * 60; 

	/// バックエンドにリクエストする数
	private const int REGIST_CHECK_REQUEST_RETRY_NUM = 4;

	/// ユーザー確認処理開始、データの状態
	enum Progress
	{
		WAIT_START  = 0,	/// 開始待ち状態
		WAIT_CONNECT,		/// 通信待ち状態
		SEND_MESSAGE,		/// メッセージ送信中
		NONE,				/// 処理なし
	};
	Progress progress;

	RegistrationCheckManager	manager;

	int registCheckRequestStartTimer;	/// 開始時に待機するタイマー
	int registCheckRequestRetryCount;	/// リトライカウンタ

	//============================================================================
	/**
	 * 初期化
	 */
	//================================================
	private void Awake()
	{
		progress = Progress.NONE;
	}

	//============================================================================
	/**
	 * 更新
	 */
	//================================================
	public void Update()
	{
		switch( progress )
		{
			case Progress.WAIT_START:		//< 開始待ち
				waitStart();
				break;
			case Progress.WAIT_CONNECT:		//< 通信待ち
				waitConnect();
				break;
			case Progress.SEND_MESSAGE:		//< メッセージ送信
				sendMessage();
				break;
			case Progress.NONE:				//< 処理無し
				break;
		}
	}
	
	//============================================================================
	/**
	 * ユーザー登録確認処理開始
	 */
	//================================================
	public void checkStart()
	{
		manager = GetComponent<RegistrationCheckManager>();
		progress = Progress.WAIT_START;
		registCheckRequestStartTimer = REGIST_CHECK_REQUEST_START_WAIT - 150;
		registCheckRequestRetryCount = 0;
	}

	//============================================================================
	/**
	 * 待機している
	 */
	//================================================
	void waitStart()
	{
		GameCtrl	gctrl = GameCtrl.Instance;
		if( gctrl.m_IsUserRegistRequest )
		{
			if( registCheckRequestStartTimer >= REGIST_CHECK_REQUEST_START_WAIT )
			{
				manager.startBackendRequest();
				progress = Progress.WAIT_CONNECT;
			}
			else
			{
				registCheckRequestStartTimer++;
			}
		}
	}
	
	//============================================================================
	/**
	 * リクエスト処理を開始した
	 */
	//================================================
	void waitConnect()
	{
		GameCtrl	gctrl = GameCtrl.Instance;
		if( manager.isBackendRequest() == false )
		{
			// 成功していたら、登録チェックを行う
			if( manager.isConnectionSuccess() == true )
			{
				# if (UNITY_ANDROID || UNITY_IPHONE || UNITY_IOS)
				//実機ビルドのみ
				if( gctrl.m_GameSaveData.m_IsUserRegist == false ) 
				{
					// 規定回数実行した？
					if( registCheckRequestRetryCount < REGIST_CHECK_REQUEST_RETRY_NUM )
					{
						registCheckRequestRetryCount ++;
						registCheckRequestStartTimer = 0;
						progress = Progress.WAIT_START;
					}
					else
					{
						gctrl.m_IsUserRegistRequest = false;
						progress = Progress.NONE;
					}
				}
				else
				{
					gctrl.m_IsUserRegistRequest = false;
					// 既に登録している
					progress = Progress.SEND_MESSAGE;
				}
				#endif
			}
			else
			{
				// 失敗しても今回は、終わる
				gctrl.m_IsUserRegistRequest = false;
				progress = Progress.NONE;
			}
		}
	}

	//============================================================================
	/**
	 * メッセージ送信中
	 */
	//================================================
	void sendMessage()
	{
		if( GameCtrl.Instance.sendUserRegistMessage() == true )
		{
			// 送信終了！
			progress = Progress.NONE;
		}
	}
}
