/*
 * Checks with the server whether maintenance is over and exposes the result through _isSuccess for
 * polling. The start method clears the flag, shows the connect panel and queues the request. The
 * success handler calls endMaintenance and raises the flag without reading the reply. The failure
 * handler leaves the flag false, routes session errors to onSessionFailed, and gives other nonzero
 * codes a retry dialog first and an exit dialog afterwards.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Globalization;

public class MaintenanceCheckManager : MonoBehaviourEx
{
	private const string c_APIName = "gate_6";

	private bool isSuccess = false;
	public bool _isSuccess
	{
		get { return isSuccess;}
		private set { isSuccess = value;}
	}
	
	public void startMaintenanceCheck()
	{
		// Reset before sending, so a poller does not see success from an earlier check.
		_isSuccess = false;
		
		GameCtrl gameCtrl = GameCtrl.Instance;
		gameCtrl.showConnectPanel(true);
			
		string url = GameCtrl.PROTOCOL_URL + c_APIName + ".php";
		RequestJson jsonClass = new RequestJson();
		jsonClass.AddField("mstype", GameCtrl.GetMsType());
		jsonClass.AddField("app_ver", GameCtrl.m_AppVersion.ToString(CultureInfo.InvariantCulture));
		
		RequestCommon		requestCommon = RequestCommon.create(url, jsonClass, false);
		
		requestCommon.callbackSuccess	+= MaintenanceCheckSuccess;
		requestCommon.callbackFailed	+= MaintenanceCheckFailed;
		
		NetworkCtrl.Instance.registRequest(requestCommon);
	}

	//! - POSTデータの準備成功時のイベント
	public void MaintenanceCheckSuccess(RequestCommon nobj, WWW www, Dictionary<string, System.Object> json)
	{
		nobj.callbackSuccess	-= MaintenanceCheckSuccess;
		nobj.callbackFailed		-= MaintenanceCheckFailed;
		
		GameCtrl gameCtrl = GameCtrl.Instance;
		gameCtrl.showConnectPanel(false);
		
		// The reply JSON is not read here, so no session id or date is taken from a maintenance
		// check.
		gameCtrl.endMaintenance();
		
		_isSuccess = true;
	}

	//! - POSTデータの準備失敗時のイベント
	public void MaintenanceCheckFailed(RequestCommon nobj, WWW www, Dictionary<string, System.Object> json)
	{
		nobj.callbackSuccess	-= MaintenanceCheckSuccess;
		nobj.callbackFailed		-= MaintenanceCheckFailed;
		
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
			// After more than one failure this path offers exit rather than a return to the title.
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
