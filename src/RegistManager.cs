/*
 * Sends two kinds of registration request to the game server and routes each result to GameCtrl.
 * startRegist posts a mail address and password. startRegistRequest posts the announce and
 * address-search flags and marks GameCtrl as having a registration request. On success it stores
 * the session and mail IDs the server returns, checks the date and sends a mail carrying the mail
 * ID. Every request subscribes a success handler and a failed handler, and whichever runs detaches
 * both. Both failed handlers use the same dispatch on the server error code.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;

public class RegistManager : MonoBehaviourEx {


	//################################################
	// define.
	//################################################
	private const string	c_APIName = "user_regist";														// ユーザー登録 API

	/// <summary>
	/// Used by startRegistRequest, while c_APIName is used by startRegist.
	/// </summary>
	private const string	c_UserRegistRequestName = "gate_21";											// 初回起動時のユーザー登録リクエスト API
	/// <summary>
	/// Recipient of the mail sent by UserRegistRequestSuccess, whose body is the mail ID returned
	/// by the server.
	/// </summary>
	private const string	c_UserRegistMailAddress = "registration@dragondefense.example" ;		// 送信処


	//################################################
	// functions.
	//################################################
	/// <summary>
	/// Starts the regist.
	/// </summary>
	/// <param name="mail_address">Mail address.</param>
	/// <param name="password">Password.</param>
	public void startRegist(string mail_address, string password) {

		// The failed handler hides this panel again.
		GameCtrl.Instance.showConnectPanel(true);

		//フルURL作成
		string url = "https://dragondefense.example/php/" + c_APIName + ".php";
		
		// API パラメータ
		RequestJson request = new RequestJson ();
		request.AddField ("mail_address", mail_address);
		request.AddField ("password", password);
		request.AddField ("mstype", GameCtrl.GetMsType());
		// Invariant culture keeps the decimal separator a period on every device locale, so 1.08
		// is never sent as 1,08.
		request.AddField ("app_ver", GameCtrl.APPLICATION_VERSION.ToString(CultureInfo.InvariantCulture));

		// RequestCommon生成
		RequestCommon nobj = RequestCommon.create (url, request);
		
		// Both handlers remove themselves and each other, so a reused RequestCommon does not call
		// back into this manager again.
		nobj.callbackSuccess += UserRegistSuccess;
		nobj.callbackFailed += UserRegistFailed;
		
		// リクエスト開始
		NetworkCtrl.Instance.registRequest (nobj);
		
	}
	
	/// <summary>
	/// Only signals GameCtrl, because this request's response is not read.
	/// </summary>
	public void UserRegistSuccess(RequestCommon nobj, WWW www, Dictionary<string, object> json) {
		
		// イベント削除
		nobj.callbackSuccess -= UserRegistSuccess;
		nobj.callbackFailed -= UserRegistFailed;
		
		// 仮登録成功
		GameCtrl.Instance.SendMessage("onUserRegistSuccess");
	}
	
	public void UserRegistFailed(RequestCommon nobj, WWW www, Dictionary<string, object> json) {

		// イベント削除
		nobj.callbackSuccess -= UserRegistSuccess;
		nobj.callbackFailed -= UserRegistFailed;
		
		GameCtrl game_instance = GameCtrl.Instance;
		
		//--------
		// エラー表示
		//--------
		game_instance.showConnectPanel(false);

		Logger.log("*** RegistFailed: " + nobj.head.state.ToString());

		// Unauthorized or expired sessions go to GameCtrl's onSessionFailed and show no dialog
		// here.
		if (nobj.head.err_code == NetworkCtrl.ERROR_ID_SESSION_UNAUTHORIZED || nobj.head.err_code == NetworkCtrl.ERROR_ID_SESSION_EXPIRED) {
			game_instance.SendMessage("onSessionFailed");
		} else if (nobj.head.err_code == NetworkCtrl.ERROR_ID_USER_EXIST) {
			
			// 追加分
			game_instance.showDialog(DIALOG.NOW_REGISTED, GameCtrl.DIALOG_PHASE.NONE);			
			// After the already-registered dialog is shown, NetworkCtrl is asked to finish the
			// current request with QUIT.
			NetworkCtrl.Instance.againCurrentRequest(NetworkCtrl.CONNECT_FAILED.QUIT);
		} else if (nobj.head.err_code != 0) {

			// At a failure count of 1 or less the retry phase is used, and at 2 or more the phase
			// that leads back to the title.
			if (NetworkCtrl.Instance.m_ConnectFailedCount <= 1) {
				game_instance.showDialog(DIALOG.CONNECT_ERROR, GameCtrl.DIALOG_PHASE.CONNECT_ERROR_AGAIN);
			} else {
				game_instance.showDialog(DIALOG.CONNECT_ERROR_TITLE_BACK, GameCtrl.DIALOG_PHASE.CONNECT_ERROR_TITLE);
			}
		}
	}


	/// <summary>
	/// Starts the regist request.
	/// </summary>
	public void startRegistRequest() {

		GameCtrl.Instance.showConnectPanel(true);

		//フルURL作成
		string url = "https://dragondefense.example/php/" + c_UserRegistRequestName + ".php";
		
		// API パラメータ
		RequestJson request = new RequestJson ();
		// The flags are sent as 1 or 0 rather than as booleans.
		request.AddField ("is_announce", (GameCtrl.Instance.m_IsAnnounce) ? 1 : 0);
		request.AddField ("is_search", (GameCtrl.Instance.m_IsEnableAddressSearch) ? 1 : 0);
		request.AddField ("mstype", GameCtrl.GetMsType());
		request.AddField ("app_ver", GameCtrl.APPLICATION_VERSION.ToString(CultureInfo.InvariantCulture));

		// RequestCommon生成
		RequestCommon nobj = RequestCommon.create (url, request);
		
		nobj.callbackSuccess += UserRegistRequestSuccess;
		nobj.callbackFailed += UserRegistRequestFailed;
		
		// リクエスト開始
		NetworkCtrl.Instance.registRequest (nobj);

		// Set as soon as the request is queued, before any response arrives; neither handler here
		// changes it.
		GameCtrl.Instance.m_IsUserRegistRequest = true;
	}

	public void UserRegistRequestSuccess(RequestCommon nobj, WWW www, Dictionary<string, object> json) {
		
		// イベント削除
		nobj.callbackSuccess -= UserRegistRequestSuccess;
		nobj.callbackFailed -= UserRegistRequestFailed;

		GameCtrl ctrl = GameCtrl.Instance;

		// session
		ctrl.m_SessionID = json["session_id"].ToString ();
		Logger.log ("** new session_id received", Logger.TYPE.WARN);		

		// メールのID
		ctrl.m_UserRegistMailID = json["mail_id"].ToString ();

		Logger.log ("** mail_id: " + ctrl.m_UserRegistMailID);		

		// 日付情報
		string date = json["date"].ToString();

		// 日付変更チェック
		ctrl.checkDateChanged (date);

		// メール送信
		string subject = ctrl.getString (STRING.USER_REGIST_MAIL_SUBJECT);
		// The subject comes from GameCtrl's string table and the body is the mail ID stored just
		// above.
		Mailer.sendMail (c_UserRegistMailAddress, subject, ctrl.m_UserRegistMailID);

		// 仮登録成功
		GameCtrl.Instance.SendMessage("onUserRegistSuccess");

	}
	
	public void UserRegistRequestFailed(RequestCommon nobj, WWW www, Dictionary<string, object> json) {
		
		// イベント削除
		nobj.callbackSuccess -= UserRegistRequestSuccess;
		nobj.callbackFailed -= UserRegistRequestFailed;
		
		GameCtrl game_instance = GameCtrl.Instance;

		// エラーのためIDを記録しない
		game_instance.m_UserRegistMailID = string.Empty;

		//--------
		// エラー表示
		//--------
		game_instance.showConnectPanel(false);

		Logger.log("*** RegistFailed: " + nobj.head.state.ToString());

		// Same error dispatch as UserRegistFailed, after the mail ID was reset so no ID from a
		// failed attempt remains.
		if (nobj.head.err_code == NetworkCtrl.ERROR_ID_SESSION_UNAUTHORIZED || nobj.head.err_code == NetworkCtrl.ERROR_ID_SESSION_EXPIRED) {

			game_instance.SendMessage("onSessionFailed");
		} else if (nobj.head.err_code == NetworkCtrl.ERROR_ID_USER_EXIST) {
			
			// 追加分
			game_instance.showDialog(DIALOG.NOW_REGISTED, GameCtrl.DIALOG_PHASE.NONE);
			NetworkCtrl.Instance.againCurrentRequest(NetworkCtrl.CONNECT_FAILED.QUIT);
		} else if (nobj.head.err_code != 0) {

			if (NetworkCtrl.Instance.m_ConnectFailedCount <= 1) {
				game_instance.showDialog(DIALOG.CONNECT_ERROR, GameCtrl.DIALOG_PHASE.CONNECT_ERROR_AGAIN);
			} else {
				game_instance.showDialog(DIALOG.CONNECT_ERROR_TITLE_BACK, GameCtrl.DIALOG_PHASE.CONNECT_ERROR_TITLE);
			}
		}
	}	

}
