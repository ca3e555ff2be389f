using UnityEngine;
using System;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// Runs the first connection request and exposes its progress as polled flags, so callers wait on
/// isBackendRequest and then read isConnectionSuccess.
/// </summary>
public class RegistrationCheckManager : MonoBehaviourEx {


	//################################################
	// define.
	//################################################
	private	const	string			c_APIName = "gate_10";		// 初回接続 API

	//################################################
	// params.
	//################################################
	private	bool	isRequest;
	private	bool	isSuccess;


	//################################################
	// functions.
	//################################################

	//------------
	// public.
	//------------
	/// <summary>
	/// Determines whether this instance is backend request.
	/// </summary>
	/// <returns><c>true</c> if this instance is backend request; otherwise, <c>false</c>.</returns>
	public bool isBackendRequest() {

		return isRequest;

	}

	/// <summary>
	/// Determines whether this instance is connection success.
	/// </summary>
	/// <returns><c>true</c> if this instance is connection success; otherwise, <c>false</c>.</returns>
	public bool isConnectionSuccess() {

		return isSuccess;
	}

	/// <summary>
	/// Starts the backend request.
	/// </summary>
	public void startBackendRequest() {

		// isRequest stays true until either callback runs; isSuccess is reset so a previous
		// success is not read again.
		isRequest = true;
		isSuccess = false;

		// フル URL作成
		String url = "https://dragondefense.example/php/" + c_APIName + ".php";

		// API リクエスト用のJSON
		RequestJson request = new RequestJson ();

		request.AddField ("mstype", GameCtrl.GetMsType());
		request.AddField ("app_ver", GameCtrl.APPLICATION_VERSION.ToString(CultureInfo.InvariantCulture));

		// Requestパラメータを set
		RequestCommon nobj = RequestCommon.create (url, request);

		nobj.callbackSuccess += BackendSuccess;
		nobj.callbackFailed += BackendFailed;

 		// リクエスト開始
		NetworkCtrl.Instance.registRequest (nobj);

	}


	public void BackendSuccess(RequestCommon nobj, WWW www, Dictionary<string, object> json) {
		
		// イベント解除
		nobj.callbackSuccess -= BackendSuccess;
		nobj.callbackFailed -= BackendFailed;
		
		GameCtrl ctrl = GameCtrl.Instance;

		// session
		ctrl.m_SessionID = json["session_id"].ToString ();
		Logger.log ("** new session_id received", Logger.TYPE.WARN);		

		// 新着フラグ
		ctrl.m_isNewInfomation = (1 == int.Parse(json["info_check"].ToString()));

		// 日付情報
		string date = json["date"].ToString();

		// 日付変更チェック
		ctrl.checkDateChanged (date);

		// ローカル保存
		ctrl.m_GameSaveData.m_IsUserRegist = (int.Parse( json["is_registed"].ToString() ) == 1);
		// Registration state is written into the local save data from the server value, where 1
		// means registered.
		Logger.log("** is_registed: " + ctrl.m_GameSaveData.m_IsUserRegist);

		// プレゼントの数
		int num_presents = int.Parse( json["num_presents"].ToString() );
		
		Logger.log("** num_presents: " + num_presents);
		
		// DBにある数と起動時に記憶しておいたローカルの値と異なれば更新する
		ctrl.checkNewPresents (num_presents);
		
		isRequest = false;
		isSuccess = true;
		
	}
	
	public void BackendFailed(RequestCommon nobj, WWW www, Dictionary<string, object> json) {
		
		// イベント解除
		nobj.callbackSuccess -= BackendSuccess;
		nobj.callbackFailed -= BackendFailed;
		
		GameCtrl game_instance = GameCtrl.Instance;
		
		//--------
		// エラー表示
		//--------
		if (nobj.head.err_code == NetworkCtrl.ERROR_ID_SESSION_UNAUTHORIZED || nobj.head.err_code == NetworkCtrl.ERROR_ID_SESSION_EXPIRED) {
			game_instance.SendMessage("onSessionFailed");
		} else if (nobj.head.err_code != 0) {
			game_instance.showDialog(DIALOG.CONNECT_FAILED, GameCtrl.DIALOG_PHASE.CONNECT_ERROR);

		}

		// Flags are cleared even for err_code 0, when no dialog is shown.
		isRequest = false;
		isSuccess = false;

	}

}
