/*
 * Asks the server for the current version and the app download page, and starts GameCtrl's update
 * step when the server version is higher. startVersionCheck clears the success flag, shows the
 * connect panel and queues the request. The success handler stores both values, hides the panel
 * and sets the flag. The failed handler hides the panel, leaves the flag false and picks a dialog
 * from the error code. Callers poll _isSuccess to know when to continue.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Globalization;

public class VersionCheckManager : MonoBehaviourEx {


	//################################################
	// define.
	//################################################
	private	const	string			c_APIName = "gate_27";		// バージョン 

	//################################################
	// params.
	//################################################
	private	bool	isSuccess;	

	/// <summary>
	/// False from startVersionCheck until VersionCheckSuccess finishes; a failure leaves it false.
	/// </summary>
	public bool _isSuccess { 
			get {
			 return this.isSuccess; } 
		private set {
				this.isSuccess = value; } 
	} 
	//################################################
	// functions.
	//################################################
	/// <summary>
	/// Starts the version check.
	/// </summary>
	public void startVersionCheck() {

		_isSuccess = false;

		GameCtrl.Instance.showConnectPanel(true);

		// フル URL作成
		String url = "https://dragondefense.example/php/" + c_APIName + ".php";

		// API リクエスト用のJSON
		RequestJson request = new RequestJson ();

		request.AddField ("mstype", GameCtrl.GetMsType());
		request.AddField ("app_ver", GameCtrl.APPLICATION_VERSION.ToString(CultureInfo.InvariantCulture));

		// Requestパラメータを set
		RequestCommon nobj = RequestCommon.create (url, request,false);

		nobj.callbackSuccess += VersionCheckSuccess;
		nobj.callbackFailed += VersionCheckFailed;

 		// リクエスト開始
		NetworkCtrl.Instance.registRequest (nobj);
	}


	/// <summary>
	/// For example, app 1.08 against server "1.10" gives 1.08 &lt; 1.10, so procGameUpdateVersion
	/// runs, and the panel is still closed and the flag still set afterwards.
	/// </summary>
	public void VersionCheckSuccess(RequestCommon nobj, WWW www, Dictionary<string, object> json) {
		
		// イベント解除
		nobj.callbackSuccess -= VersionCheckSuccess;
		nobj.callbackFailed -= VersionCheckFailed;
		
		GameCtrl ctrl = GameCtrl.Instance;

		// アプリURL 取得
		ctrl._appDownloadPageURL = json["download_page"].ToString ();

		// Server Version 取得
		ctrl._serverVersion = float.Parse (json["version"].ToString(), CultureInfo.InvariantCulture);

		// Version change
		if (GameCtrl.APPLICATION_VERSION < ctrl._serverVersion) {
			
			// Update 
			ctrl.procGameUpdateVersion();
		}

		// 通信パネル閉じる
		ctrl.showConnectPanel(false);

		// wait after van.go to next step
		_isSuccess = true;
	}
	
	public void VersionCheckFailed(RequestCommon nobj, WWW www, Dictionary<string, object> json) {
		
		// イベント解除
		nobj.callbackSuccess -= VersionCheckSuccess;
		nobj.callbackFailed -= VersionCheckFailed;
		
		GameCtrl game_instance = GameCtrl.Instance;
		
		//--------
		// エラー表示
		//--------
		game_instance.showConnectPanel(false);
		
		Logger.log("*** RegistFailed: " + nobj.head.state.ToString());
		
		if (nobj.head.err_code == NetworkCtrl.ERROR_ID_SESSION_UNAUTHORIZED || nobj.head.err_code == NetworkCtrl.ERROR_ID_SESSION_EXPIRED) {
			game_instance.SendMessage("onSessionFailed");
		} else if (nobj.head.err_code != 0) {
			
			if (NetworkCtrl.Instance.m_ConnectFailedCount <= 1) {
				game_instance.showDialog(DIALOG.CONNECT_ERROR, GameCtrl.DIALOG_PHASE.CONNECT_ERROR_AGAIN);
			} else {
				// Repeated failures lead to the exit phase rather than the title phase.
				game_instance.showDialog(DIALOG.CONNECT_ERROR_EXIT, GameCtrl.DIALOG_PHASE.CONNECT_ERROR_EXIT);
			}
		}
	}


}
