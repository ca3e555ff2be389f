/*
 * Uploads the player's save data to the server. startGameSave shows the connect panel and queues a
 * request. On success the handler stores the new session id, checks presents, the server date and
 * the info flag, then sends onGameSaveSuccess to GameCtrl. On failure, session errors go to
 * onSessionFailed, while other nonzero codes clear m_FinishSave and show a retry or back-to-title
 * dialog.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Globalization;


public class GameSaveManager : MonoBehaviourEx
{
	private const string		GAME_SAVE_PROC		= "gate_5";
	private const string		PAYMENT_SAVE_PROC	= "gate_28";

	/// <summary>
	/// update_json_data is passed on unchanged as a string field; only save_data is transformed.
	/// </summary>
	public void startGameSave(byte[] save_data, string update_json_data)
	{
		string url = GameCtrl.PROTOCOL_URL + GAME_SAVE_PROC + ".php";

		GameCtrl gameCtrl = GameCtrl.Instance;
		gameCtrl.showConnectPanel(true);

		// The save goes Base64-encoded, with the update data beside it. A null save_data throws
		// here.
		string sendInfo = Convert.ToBase64String(save_data);
		
		RequestJson jsonClass = new RequestJson();
		jsonClass.AddField("mstype", GameCtrl.GetMsType());
		jsonClass.AddField("app_ver", GameCtrl.m_AppVersion.ToString(CultureInfo.InvariantCulture));
		jsonClass.AddField("save_data", sendInfo);
		jsonClass.AddField("update_data", update_json_data);

		RequestCommon		requestCommon = RequestCommon.create(url, jsonClass);
		
		requestCommon.callbackSuccess	+= GameSaveSuccess;
		requestCommon.callbackFailed	+= GameSaveFailed;
		
		NetworkCtrl.Instance.registRequest(requestCommon);
	}

	public void GameSaveSuccess(RequestCommon nobj, WWW www, Dictionary<string, System.Object> json)
	{
		GameCtrl gameCtrl = GameCtrl.Instance;

		nobj.callbackSuccess	-= GameSaveSuccess;
		nobj.callbackFailed		-= GameSaveFailed;
		
		// Fields are read one after another, so a missing key or non-integer text throws before
		// onGameSaveSuccess is sent.
		gameCtrl.m_SessionID = json["session_id"].ToString();
		Logger.log("** new session_id: ***", Logger.TYPE.WARN);

		int numPresents = int.Parse(json["num_presents"].ToString());
		Logger.log("** num_presents: " + numPresents);
		gameCtrl.checkNewPresents(numPresents);

		string jsonDate = json["date"].ToString();
		gameCtrl.checkDateChanged(jsonDate);
		
		gameCtrl.m_isNewInfomation = (1 == int.Parse(json["info_check"].ToString()));

		GameCtrl.Instance.SendMessage("onGameSaveSuccess");
	}

	public void GameSaveFailed(RequestCommon nobj, WWW www, Dictionary<string, System.Object> json)
	{
		nobj.callbackSuccess	-= GameSaveSuccess;
		nobj.callbackFailed		-= GameSaveFailed;
		
		GameCtrl gameCtrl = GameCtrl.Instance;
		GameCtrl.Instance.showConnectPanel(false);

		if( (nobj.head.err_code == NetworkCtrl.ERROR_ID_SESSION_UNAUTHORIZED) ||
			(nobj.head.err_code == NetworkCtrl.ERROR_ID_SESSION_EXPIRED) )
		{	// セッションIDが無効の場合は新しくセッションを発行
			GameCtrl.Instance.SendMessage("onSessionFailed");
		}
		else if(nobj.head.err_code != 0)
		{
			// Cleared for every nonzero error other than a session error, before the dialog is
			// chosen.
			gameCtrl.m_FinishSave = false;
			// The first failure (count 0 or 1) offers a retry; later failures lead back to the
			// title.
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
