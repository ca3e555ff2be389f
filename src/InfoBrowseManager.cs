/*
 * Sends an info-browse update request and exposes the outcome through isInfoBrowseUpdateSuccess
 * for callers to poll. The start method clears the flag and shows the connect panel. The success
 * handler stores the session id and checks the server date before setting the flag. The failure
 * handler leaves the flag false, sends session errors to onSessionFailed, and gives other nonzero
 * codes a retry dialog first and a back-to-title dialog afterwards.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Globalization;

public class InfoBrowseManager : MonoBehaviourEx
{
	private const string c_APIName = "gate_18";

	private bool isSuccess = false;
	
	public bool isInfoBrowseUpdateSuccess()
	{
		return isSuccess;
	}
	
	public void startInfoBrowseUpdateRequest()
	{
		// Reset so a poller cannot read a true left over from an earlier request.
		isSuccess = false;
		
		GameCtrl gameCtrl = GameCtrl.Instance;
		gameCtrl.showConnectPanel(true);
			
		string url = GameCtrl.PROTOCOL_URL + c_APIName + ".php";
		RequestJson jsonClass = new RequestJson();
		jsonClass.AddField("mstype", GameCtrl.GetMsType());
		jsonClass.AddField("app_ver", GameCtrl.m_AppVersion.ToString(CultureInfo.InvariantCulture));
		
		RequestCommon		requestCommon = RequestCommon.create(url, jsonClass);
		
		requestCommon.callbackSuccess	+= InfoBrowseUpdateSuccess;
		requestCommon.callbackFailed	+= InfoBrowseUpdateFailed;
		
		NetworkCtrl.Instance.registRequest(requestCommon);
	}

	//! - POSTデータの準備成功時のイベント
	public void InfoBrowseUpdateSuccess(RequestCommon nobj, WWW www, Dictionary<string, System.Object> json)
	{
		nobj.callbackSuccess	-= InfoBrowseUpdateSuccess;
		nobj.callbackFailed		-= InfoBrowseUpdateFailed;
		
		GameCtrl gameCtrl = GameCtrl.Instance;
		gameCtrl.showConnectPanel(false);

		gameCtrl.m_SessionID = json["session_id"].ToString();
		Logger.log("** new session_id: ***", Logger.TYPE.WARN);
		
		string jsonDate = json["date"].ToString();
		gameCtrl.checkDateChanged(jsonDate);
		
		// Set last, so once the flag reads true the session id and the date check are already
		// done.
		isSuccess = true;
	}

	//! - POSTデータの準備失敗時のイベント
	public void InfoBrowseUpdateFailed(RequestCommon nobj, WWW www, Dictionary<string, System.Object> json)
	{
		nobj.callbackSuccess	-= InfoBrowseUpdateSuccess;
		nobj.callbackFailed		-= InfoBrowseUpdateFailed;
		
		GameCtrl gameCtrl = GameCtrl.Instance;
		gameCtrl.showConnectPanel(false);

		Logger.log("*** RegistFailed: " + 
					nobj.head.state.ToString());

		if( (nobj.head.err_code == NetworkCtrl.ERROR_ID_SESSION_UNAUTHORIZED) ||
			(nobj.head.err_code == NetworkCtrl.ERROR_ID_SESSION_EXPIRED) )
		{	// セッションIDが無効の場合は新しくセッションを発行
			gameCtrl.SendMessage("onSessionFailed");
		}
		else if(nobj.head.err_code != 0)
		{
			// A failure count of 0 or 1 shows a retry dialog; higher counts send the player back
			// to the title.
			if(NetworkCtrl.Instance.m_ConnectFailedCount <= 1)
			{
				gameCtrl.showDialog(DIALOG.CONNECT_ERROR, 
									GameCtrl.DIALOG_PHASE.CONNECT_ERROR_AGAIN);
			}
			else
			{
				gameCtrl.showDialog(DIALOG.CONNECT_ERROR_TITLE_BACK, 
									GameCtrl.DIALOG_PHASE.CONNECT_ERROR_TITLE);
			}
		}
	}

}
