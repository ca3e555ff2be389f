/*
 * Asks the server for an inquiry id and keeps it, with a success flag, for callers to read through
 * getInquiryId and isInquiryRequestSuccess. The start method clears both values and shows the
 * connect panel. The success handler stores the session id and the inquiry id and checks the date
 * before raising the flag. The failure handler leaves the id null, routes session errors to
 * onSessionFailed, and gives other nonzero codes a retry or back-to-title dialog depending on the
 * failure count.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Globalization;

public class InquiryManager : MonoBehaviourEx
{
	private const string c_APIName = "gate_16";

	private string inquiryId = null;
	private bool isSuccess = false;
	
	public string getInquiryId()
	{
		return inquiryId;
	}
	public bool isInquiryRequestSuccess()
	{
		return isSuccess;
	}
	
	public void startInquiryRequest()
	{
		isSuccess = false;
		// Cleared so a failed request leaves null rather than the id from an earlier call.
		inquiryId = null;
		
		GameCtrl gameCtrl = GameCtrl.Instance;
		gameCtrl.showConnectPanel(true);
			
		string url = GameCtrl.PROTOCOL_URL + c_APIName + ".php";

		RequestJson jsonClass = new RequestJson();
		jsonClass.AddField("mstype", GameCtrl.GetMsType());
		jsonClass.AddField("app_ver", GameCtrl.m_AppVersion.ToString(CultureInfo.InvariantCulture));
		
		RequestCommon		requestCommon = RequestCommon.create(url, jsonClass);
		
		requestCommon.callbackSuccess	+= InquiryRequestSuccess;
		requestCommon.callbackFailed	+= InquiryRequestFailed;
		
		NetworkCtrl.Instance.registRequest(requestCommon);
	}

	//! - POSTデータの準備成功時のイベント
	public void InquiryRequestSuccess(RequestCommon nobj, WWW www, Dictionary<string, System.Object> json)
	{
		nobj.callbackSuccess	-= InquiryRequestSuccess;
		nobj.callbackFailed		-= InquiryRequestFailed;
		
		GameCtrl gameCtrl = GameCtrl.Instance;
		gameCtrl.showConnectPanel(false);

		gameCtrl.m_SessionID = json["session_id"].ToString();
		Logger.log("** new session_id: ***", Logger.TYPE.WARN);
		
		// Stored before the date check and the flag, so whenever isInquiryRequestSuccess returns
		// true the id is present.
		inquiryId = json["inquiry_id"].ToString();
		
		Logger.log("** inquiry_id: " + inquiryId);
		
		string jsonDate = json["date"].ToString();
		gameCtrl.checkDateChanged(jsonDate);
		
		isSuccess = true;
	}

	//! - POSTデータの準備失敗時のイベント
	public void InquiryRequestFailed(RequestCommon nobj, WWW www, Dictionary<string, System.Object> json)
	{
		nobj.callbackSuccess	-= InquiryRequestSuccess;
		nobj.callbackFailed		-= InquiryRequestFailed;
		
		GameCtrl gameCtrl = GameCtrl.Instance;
		gameCtrl.showConnectPanel(false);

		Logger.log("*** RegistFailed: " + 
					nobj.head.state.ToString());

		// Session errors hand recovery to GameCtrl. An err_code of 0 shows no dialog and leaves
		// isSuccess false.
		if( (nobj.head.err_code == NetworkCtrl.ERROR_ID_SESSION_UNAUTHORIZED) ||
			(nobj.head.err_code == NetworkCtrl.ERROR_ID_SESSION_EXPIRED) )
		{	// セッションIDが無効の場合は新しくセッションを発行
			gameCtrl.SendMessage("onSessionFailed");
		}
		else if(nobj.head.err_code != 0)
		{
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
