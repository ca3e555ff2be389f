/*
 * Restores a player's account on this device from a mail address and password. startResumeData
 * shows the connect panel and queues a request carrying the credentials. The success handler
 * copies the server's identifiers, flags, present count, date and payment items into GameCtrl. If
 * game parameters came back, it loads them, saves system data and sends onResumeGameDataSuccesss
 * to GameCtrl. The failure handler gives session, unknown-user and wrong-password codes their own
 * handling, and any other nonzero code a generic connection error.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Globalization;


public class GameDataResumeManager : MonoBehaviourEx
{
	private const string c_APIName = "gate_4";

	/// <summary>
	/// The credentials are added to the request as given; nothing here checks them.
	/// </summary>
	public void startResumeData(string mail_address, string password)
	{
		GameCtrl gameCtrl = GameCtrl.Instance;
		gameCtrl.showConnectPanel(true);
			
		string url = GameCtrl.PROTOCOL_URL + c_APIName + ".php";
		RequestJson jsonClass = new RequestJson();
		jsonClass.AddField("mail_address", mail_address);
		jsonClass.AddField("password", password);
		jsonClass.AddField("mstype", GameCtrl.GetMsType());
		jsonClass.AddField("app_ver", GameCtrl.m_AppVersion.ToString(CultureInfo.InvariantCulture));

		RequestCommon		requestCommon = RequestCommon.create(url, jsonClass);
		
		requestCommon.callbackSuccess	+= GameDataResumeSuccess;
		requestCommon.callbackFailed	+= GameDataResumeFailed;
		
		NetworkCtrl.Instance.registRequest(requestCommon);
	}

	/// <summary>
	/// Generic connection error dialog, shared by the missing game_param case and by unlisted
	/// nonzero error codes.
	/// </summary>
	private void showResumeFailedDialog()
	{
		GameCtrl gameCtrl = GameCtrl.Instance;
		gameCtrl.showDialog(DIALOG.CONNECT_ERROR, 
							GameCtrl.DIALOG_PHASE.CONNECT_ERROR);
	}
	
	//! - POSTデータの準備成功時のイベント
	public void GameDataResumeSuccess(RequestCommon nobj, WWW www, Dictionary<string, System.Object> json)
	{
		nobj.callbackSuccess	-= GameDataResumeSuccess;
		nobj.callbackFailed		-= GameDataResumeFailed;
		
		GameCtrl gameCtrl = GameCtrl.Instance;
		gameCtrl.showConnectPanel(false);

		gameCtrl.m_DragonID = json["dragon_id"].ToString();
		Logger.log("** new drawfon_id: " + gameCtrl.m_DragonID, Logger.TYPE.WARN);
		
		gameCtrl.m_SessionID = json["session_id"].ToString();
		Logger.log("** new session_id: ***", Logger.TYPE.WARN);
		
		gameCtrl.m_GameSaveData.m_unique_id = json["unique_id"].ToString();
		Logger.log("** new unique_id: ***", Logger.TYPE.WARN);
		
		SmartBeat.SmartBeat.setUserId(GameCtrl.Instance.m_GameSaveData.m_unique_id);

		// Server flags arrive as integers and only the value 1 counts as true, so 0, 2 or -1 all
		// become false. int.Parse throws on text that is not an integer, and a missing key throws
		// before later fields are read.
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
		
		// The list is cleared before refilling, so the server reply fully replaces any earlier
		// items. An element that is not a string-keyed dictionary becomes null through the
		// as-cast.
		List<System.Object> productIds = (List<System.Object>)json["payment_item_list"];
		gameCtrl.m_PaymentItemList.Clear();
		foreach(System.Object item in productIds)
		{
			Dictionary<string, System.Object> paymentItem = item as Dictionary<string, System.Object>;
			gameCtrl.m_PaymentItemList.Add(paymentItem);
			// The log reads back the entry just added, so each item needs product_id and num keys.
			Logger.log("** product_id: " + 
					gameCtrl.m_PaymentItemList[gameCtrl.m_PaymentItemList.Count-1]["product_id"] +
					" / " +
					gameCtrl.m_PaymentItemList[gameCtrl.m_PaymentItemList.Count-1]["num"]);
		}
		
		// A JSON null casts to a null dictionary. In that case the generic failure dialog is shown
		// and the success message is not sent.
		Dictionary<string, System.Object> gameParamJson = (Dictionary<string, System.Object>)json["game_param"];
		if(gameParamJson != null)
		{
			gameCtrl.LoadParam(gameParamJson);
			// Saving happens after every GameCtrl field above is set and before GameCtrl is told
			// the resume succeeded.
			gameCtrl.m_GameSaveData.doSaveSystemData();
			GameCtrl.Instance.SendMessage("onResumeGameDataSuccesss");
		}
		else
		{
			showResumeFailedDialog();
		}
	}

	//! - POSTデータの準備失敗時のイベント
	public void GameDataResumeFailed(RequestCommon nobj, WWW www, Dictionary<string, System.Object> json)
	{
		nobj.callbackSuccess	-= GameDataResumeSuccess;
		nobj.callbackFailed		-= GameDataResumeFailed;
		
		GameCtrl gameCtrl = GameCtrl.Instance;
		gameCtrl.showConnectPanel(false);

		// Checks run in order: session errors first, then unknown user, then wrong password, then
		// any other nonzero code. An err_code of 0 shows nothing.
		if( (nobj.head.err_code == NetworkCtrl.ERROR_ID_SESSION_UNAUTHORIZED) ||
			(nobj.head.err_code == NetworkCtrl.ERROR_ID_SESSION_EXPIRED) )
		{	// セッションIDが無効の場合は新しくセッションを発行
			gameCtrl.SendMessage("onSessionFailed");
		}
		else if(nobj.head.err_code == NetworkCtrl.ERROR_ID_USER_NOTEXIST)
		{
			gameCtrl.showDialog(DIALOG.RESUME_DATA_NODATA, 
								GameCtrl.DIALOG_PHASE.CONNECT_ERROR);
		}
		else if(nobj.head.err_code == NetworkCtrl.ERROR_ID_USER_INVALID_PASSWORD)
		{
			gameCtrl.showDialog(DIALOG.INPUT_INVALID_PASSWORD, 
								GameCtrl.DIALOG_PHASE.CONNECT_ERROR);
		}
		else if(nobj.head.err_code != 0)
		{
			showResumeFailedDialog();
		}
	}
}
