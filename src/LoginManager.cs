/*
 * Drives the login sequence: getting a unique id, logging in with it, and registering a device
 * token. requestUniqueId's success handler stores and saves the id, then calls startLogin itself,
 * so those two requests run back to back. LoginSuccess ends maintenance, checks the server
 * version, and copies identifiers, flags, presents, date and payment items into GameCtrl. If game
 * parameters are present it loads them, saves, and sends startLoginPurchase. Failure dialogs
 * depend on m_EULAgreement: false gives a retry-phase dialog, true gives a retry on the first
 * failure and an exit dialog afterwards.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Globalization;


public class LoginManager : MonoBehaviourEx
{
	private const string c_RequestUniqueIdAPIName = "gate_17";
	private const string c_RegistDeviceTokenAPIName = "gate_22";
	private const string c_LoginAPIName = "gate_19";

	public void requestUniqueId()
	{
		GameCtrl gameCtrl = GameCtrl.Instance;
		gameCtrl.showConnectPanel(true);
			
		string url = GameCtrl.PROTOCOL_URL + c_RequestUniqueIdAPIName + ".php";
		RequestJson jsonClass = new RequestJson();
		jsonClass.AddField("mstype", GameCtrl.GetMsType());
		jsonClass.AddField("app_ver", GameCtrl.m_AppVersion.ToString(CultureInfo.InvariantCulture));
		jsonClass.AddField("region", GameCtrl.REGION);
		
		RequestCommon		requestCommon = RequestCommon.create(url, jsonClass, false);
		
		requestCommon.callbackSuccess	+= RequestUniqueIDSuccess;
		requestCommon.callbackFailed	+= RequestUniqueIDFailed;
		
		NetworkCtrl.Instance.registRequest(requestCommon);
		Logger.log("** Connect Get Unique ID.", Logger.TYPE.WARN);
	}

	public void startLogin()
	{
		GameCtrl gameCtrl = GameCtrl.Instance;
		gameCtrl.showConnectPanel(true);
			
		string url = GameCtrl.PROTOCOL_URL + c_LoginAPIName + ".php";
		RequestJson jsonClass = new RequestJson();
		// Relies on m_unique_id already being set, as RequestUniqueIDSuccess does just before
		// calling this method.
		jsonClass.AddField("unique_id", gameCtrl.m_GameSaveData.m_unique_id);
		jsonClass.AddField("mstype", GameCtrl.GetMsType());
		jsonClass.AddField("app_ver", GameCtrl.m_AppVersion.ToString(CultureInfo.InvariantCulture));
		jsonClass.AddField("user_agent", GameCtrl.Instance.m_UserAgent);

		RequestCommon		requestCommon = RequestCommon.create(url, jsonClass, false);
		
		requestCommon.callbackSuccess	+= LoginSuccess;
		requestCommon.callbackFailed	+= LoginFailed;
		
		NetworkCtrl.Instance.registRequest(requestCommon);
		Logger.log("** Connect Login.", Logger.TYPE.WARN);
	}
	
	/// <summary>
	/// The token is sent as given. On success only the session id and date are updated; on a
	/// non-session failure no dialog is shown.
	/// </summary>
	public void registDeviceToken(string token)
	{
		GameCtrl gameCtrl = GameCtrl.Instance;
		gameCtrl.showConnectPanel(true);
			
		string url = GameCtrl.PROTOCOL_URL + c_RegistDeviceTokenAPIName + ".php";
		RequestJson jsonClass = new RequestJson();
		jsonClass.AddField("mstype", GameCtrl.GetMsType());
		jsonClass.AddField("app_ver", GameCtrl.m_AppVersion.ToString(CultureInfo.InvariantCulture));
		jsonClass.AddField("token", token);
		
		RequestCommon		requestCommon = RequestCommon.create(url, jsonClass);
		
		requestCommon.callbackSuccess	+= RegistTokenSuccess;
		requestCommon.callbackFailed	+= RegistTokenFailed;
		
		NetworkCtrl.Instance.registRequest(requestCommon);
		Logger.log("** Regist Device Token.", Logger.TYPE.WARN);
	}

	//! - POSTデータの準備成功時のイベント
	public void RequestUniqueIDSuccess(RequestCommon nobj, WWW www, Dictionary<string, System.Object> json)
	{
		nobj.callbackSuccess	-= RequestUniqueIDSuccess;
		nobj.callbackFailed		-= RequestUniqueIDFailed;
		
		GameCtrl gameCtrl = GameCtrl.Instance;
		gameCtrl.showConnectPanel(false);
		gameCtrl.m_GameSaveData.m_unique_id = json["unique_id"].ToString();
		Logger.log("** unique id: ***", Logger.TYPE.WARN);

		// The id is saved before startLogin, so it is kept even if the login request then fails.
		GameCtrl.Instance.m_GameSaveData.doSaveSystemData();

		startLogin();
	}

	//! - POSTデータの準備失敗時のイベント
	public void RequestUniqueIDFailed(RequestCommon nobj, WWW www, Dictionary<string, System.Object> json)
	{
		nobj.callbackSuccess	-= RequestUniqueIDSuccess;
		nobj.callbackFailed		-= RequestUniqueIDFailed;
		
		GameCtrl gameCtrl = GameCtrl.Instance;
		gameCtrl.showConnectPanel(false);

		if(nobj.head.err_code != 0)
		{
			// While m_EULAgreement is false, the dialog uses the GETUNIQUEID_RETRY phase whatever
			// the failure count.
			if(! gameCtrl.m_GameSaveData.m_EULAgreement)
			{
				gameCtrl.showDialog(DIALOG.CONNECT_ERROR, 
									GameCtrl.DIALOG_PHASE.GETUNIQUEID_RETRY);
			}
			else
			{
				if(NetworkCtrl.Instance.m_ConnectFailedCount <= 1)
				{
					gameCtrl.showDialog(DIALOG.CONNECT_ERROR, 
										GameCtrl.DIALOG_PHASE.CONNECT_ERROR_AGAIN);
				}
				else
				{
					gameCtrl.showDialog(DIALOG.CONNECT_ERROR_EXIT, 
										GameCtrl.DIALOG_PHASE.CONNECT_ERROR_EXIT);
				}
			}
		}
	}

	//! - POSTデータの準備成功時のイベント
	public void LoginSuccess(RequestCommon nobj, WWW www, Dictionary<string, System.Object> json)
	{
		nobj.callbackSuccess	-= LoginSuccess;
		nobj.callbackFailed		-= LoginFailed;
		
		GameCtrl gameCtrl = GameCtrl.Instance;
		gameCtrl.showConnectPanel(false);
		
		// Any successful login reply ends maintenance before the rest of the reply is read.
		gameCtrl.endMaintenance();
		
		// The version is read with a dot whatever the device's locale. An update is triggered only
		// when the server version is strictly greater than the app version.
		gameCtrl._serverVersion = float.Parse(json["version"].ToString(), CultureInfo.InvariantCulture);
		// For example, app 1.2 with server 1.3 calls procGameUpdateVersion, and the handler then
		// carries on reading the rest of the reply.
		if(GameCtrl.m_AppVersion < gameCtrl._serverVersion)
		{
			gameCtrl.procGameUpdateVersion();
		}

		gameCtrl.m_DragonID = json["dragon_id"].ToString();
		Logger.log("** dragon_id: " + gameCtrl.m_DragonID);
		
		gameCtrl.m_SessionID = json["session_id"].ToString();
		Logger.log("** session_id: ***");
		
		// Passes the stored unique id to SmartBeat.setUserId after the session fields are taken.
		SmartBeat.SmartBeat.setUserId(GameCtrl.Instance.m_GameSaveData.m_unique_id);

		// Each flag is 1 for true and any other integer for false. int.Parse throws on non-integer
		// text, which stops the handler partway.
		gameCtrl.m_IsAnnounce = (int.Parse(json["is_announce"].ToString()) == 1);
		Logger.log("** is_announce: " + gameCtrl.m_IsAnnounce);
		
		gameCtrl.m_GameSaveData.m_IsUserRegist = (int.Parse(json["is_registed"].ToString()) == 1);
		Logger.log("** is_registed: " + gameCtrl.m_GameSaveData.m_IsUserRegist);
		
		gameCtrl.m_IsEnableAddressSearch = (int.Parse(json["is_search"].ToString()) == 1);
		Logger.log("** is_search: " + gameCtrl.m_IsEnableAddressSearch);
		gameCtrl.m_IsPreRegistration = (int.Parse(json["is_preregistration"].ToString()) == 1);
		Logger.log("** is_preregistration: " + gameCtrl.m_IsPreRegistration);
		int numPresents = int.Parse(json["num_presents"].ToString());
		Logger.log("** num_presents: " + numPresents);
		gameCtrl.checkNewPresents(numPresents);
		gameCtrl.m_isNewInfomation = (1 == int.Parse(json["info_check"].ToString()));
		gameCtrl.m_GameSaveData.m_PushNotification = (int.Parse(json["push"].ToString()) == 1);
		Logger.log("** push: " + gameCtrl.m_GameSaveData.m_PushNotification);
		string jsonDate = json["date"].ToString();
		gameCtrl.checkDateChanged(jsonDate);
		
		// The payment list is cleared and rebuilt, so it always mirrors the latest login reply.
		List<System.Object> productIds = (List<System.Object>)json["payment_item_list"];
		gameCtrl.m_PaymentItemList.Clear();
		foreach(System.Object item in productIds)
		{
			Dictionary<string, System.Object> paymentItem = item as Dictionary<string, System.Object>;
			gameCtrl.m_PaymentItemList.Add(paymentItem);
			Logger.log("** product_id: " + 
					gameCtrl.m_PaymentItemList[gameCtrl.m_PaymentItemList.Count-1]["product_id"] +
					" / " +
					gameCtrl.m_PaymentItemList[gameCtrl.m_PaymentItemList.Count-1]["num"]);
		}

		// game_param decides the outcome: present loads and saves it, and absent is handled like a
		// failed login.
		Dictionary<string, System.Object> gameParamJson = (Dictionary<string, System.Object>)json["game_param"];
		if(gameParamJson != null)
		{
			gameCtrl.LoadParam(gameParamJson);
			gameCtrl.m_GameSaveData.doSaveSystemData();
			GameCtrl.Instance.SendMessage("startLoginPurchase");
			// Only after parameters are loaded, and only when m_IsFirstGameDateResume is set, is
			// the resume-input dialog shown after startLoginPurchase is sent.
			if(gameCtrl.m_IsFirstGameDateResume)
			{
				gameCtrl.showDialog(DIALOG.RESUME_DATA_INPUT, GameCtrl.DIALOG_PHASE.RESUMEDATA_INPUT);
			}
		}
		else if(! gameCtrl.m_GameSaveData.m_EULAgreement)
		{
			showLoginFailedDialog();
		}
		else
		{
			if(NetworkCtrl.Instance.m_ConnectFailedCount <= 1)
			{
				gameCtrl.showDialog(DIALOG.CONNECT_ERROR, GameCtrl.DIALOG_PHASE.CONNECT_ERROR_AGAIN);
			}
			else
			{
				gameCtrl.showDialog(DIALOG.CONNECT_ERROR_EXIT, GameCtrl.DIALOG_PHASE.CONNECT_ERROR_EXIT);
			}
		}
	}

	//! - POSTデータの準備失敗時のイベント
	public void LoginFailed(RequestCommon nobj, WWW www, Dictionary<string, System.Object> json)
	{
		nobj.callbackSuccess	-= LoginSuccess;
		nobj.callbackFailed		-= LoginFailed;
		
		GameCtrl gameCtrl = GameCtrl.Instance;
		gameCtrl.showConnectPanel(false);

		// Login has no session-error branch, since it starts the session. An err_code of 0 shows
		// nothing.
		if(nobj.head.err_code != 0)
		{
			if(! gameCtrl.m_GameSaveData.m_EULAgreement)
			{
				showLoginFailedDialog();
			}
			else
			{
				if(NetworkCtrl.Instance.m_ConnectFailedCount <= 1)
				{
					gameCtrl.showDialog(DIALOG.CONNECT_ERROR, GameCtrl.DIALOG_PHASE.CONNECT_ERROR_AGAIN);
				}
				else
				{
					gameCtrl.showDialog(DIALOG.CONNECT_ERROR_EXIT, GameCtrl.DIALOG_PHASE.CONNECT_ERROR_EXIT);
				}
			}
		}
	}

	/// <summary>
	/// Retry dialog in the LOGIN_RETRY phase, used on failures while m_EULAgreement is false.
	/// </summary>
	private void showLoginFailedDialog()
	{
		GameCtrl gameCtrl = GameCtrl.Instance;
		gameCtrl.showDialog(DIALOG.CONNECT_ERROR, GameCtrl.DIALOG_PHASE.LOGIN_RETRY);
	}

	//! - POSTデータの準備成功時のイベント
	public void RegistTokenSuccess(RequestCommon nobj, WWW www, Dictionary<string, System.Object> json)
	{
		nobj.callbackSuccess	-= RegistTokenSuccess;
		nobj.callbackFailed		-= RegistTokenFailed;
		
		GameCtrl gameCtrl = GameCtrl.Instance;

		gameCtrl.m_SessionID = json["session_id"].ToString();
		Logger.log("** session_id: ***");
		
		string jsonDate = json["date"].ToString();
		gameCtrl.checkDateChanged(jsonDate);

		gameCtrl.showConnectPanel(false);

		Logger.log("*** RegistToken Success");
	}

	//! - POSTデータの準備失敗時のイベント
	public void RegistTokenFailed(RequestCommon nobj, WWW www, Dictionary<string, System.Object> json)
	{
		nobj.callbackSuccess	-= RegistTokenSuccess;
		nobj.callbackFailed		-= RegistTokenFailed;
		
		GameCtrl gameCtrl = GameCtrl.Instance;
		gameCtrl.showConnectPanel(false);

		if( (nobj.head.err_code == NetworkCtrl.ERROR_ID_SESSION_UNAUTHORIZED) ||
			(nobj.head.err_code == NetworkCtrl.ERROR_ID_SESSION_EXPIRED) )
		{	// セッションIDが無効の場合は新しくセッションを発行
			gameCtrl.SendMessage("onSessionFailed");
		}
		else if(nobj.head.err_code != 0)
		{
			// Other errors are passed to NetworkCtrl.againCurrentRequest with CONNECT_FAILED.QUIT
			// rather than shown as a dialog here.
			NetworkCtrl.Instance.againCurrentRequest(NetworkCtrl.CONNECT_FAILED.QUIT);
			Logger.log("*** RegistToken Failed");
		}
	}
}
