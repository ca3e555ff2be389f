/*
 * Queues a background request that refreshes the session ID and the present, date and notice state
 * held in GameCtrl. No connect panel is raised when the request is sent.
 * GameCtrl.m_IsBackendRequest marks the request as pending from registration until either handler
 * clears it.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Globalization;


//  アプリ起動時にセッションIDを収集する
//  セッションIDが取得できなかった場合は強制的にゲームを終了する
public class BackendManager : MonoBehaviourEx
{
	const string c_APIName = "gate_2";

	public void startBackendRequest()
	{
		string url = string.Format("{0}{1}.php", "https://game-api.example/php/", c_APIName);
		
		RequestJson request = new RequestJson();
		request.AddField("mstype", GameCtrl.GetMsType());
		request.AddField("app_ver", GameCtrl.APPLICATION_VERSION.ToString(CultureInfo.InvariantCulture));
		
		RequestCommon registRequest = RequestCommon.create(url, request);
		registRequest.callbackSuccess += BackendSuccess;
		registRequest.callbackFailed  += BackendFailed;
		NetworkCtrl.Instance.registRequest(registRequest);
		
		GameCtrl.Instance.m_IsBackendRequest = true;
	}

	/// <summary>
	/// 通信成功時の処理
	/// </summary>
	public void BackendSuccess(RequestCommon nobj, WWW www, Dictionary<string, object> json)
	{
		nobj.callbackSuccess -= BackendSuccess;
		nobj.callbackFailed  -= BackendFailed;
		
		GameCtrl game = GameCtrl.Instance;
		
		//  セッションＩＤ更新
		game.m_SessionID = json["session_id"].ToString();
		Logger.log("** new session_id received", Logger.TYPE.WARN);
		
		//  プレゼントBox数
		if(game.getCurrentSceneID() != GameCtrl.SCENE.PRESENT)
		{
			int present_count = int.Parse(json["num_presents"].ToString());
			Logger.log("** num_presents: " + present_count);
			game.checkNewPresents(present_count);
		}
		
		//  日時更新
		string dateStr = json["date"].ToString();
		game.checkDateChanged(dateStr);

		//  お知らせ更新
		game.m_isNewInfomation = (1 == int.Parse(json["info_check"].ToString()));

		// Cleared only after every field has been read. A missing key or a non-integer info_check
		// or num_presents value throws before this line and leaves the flag set.
		game.m_IsBackendRequest = false;
	}
	
	/// <summary>
	/// 通信失敗時の処理
	/// </summary>
	public void BackendFailed(RequestCommon nobj, WWW www, Dictionary<string, object> json)
	{
		nobj.callbackSuccess -= BackendSuccess;
		nobj.callbackFailed  -= BackendFailed;
		
		GameCtrl game = GameCtrl.Instance;
		game.showConnectPanel(false);
		
		// Session errors hand off to onSessionFailed via SendMessage. Other nonzero codes show the
		// retry dialog while m_ConnectFailedCount is at most 1, and the title-return dialog after
		// that.
		if ( (nobj.head.err_code == NetworkCtrl.ERROR_ID_SESSION_UNAUTHORIZED)  // network.php を叩いてないか、sessionID取得で失敗している
		    || (nobj.head.err_code == NetworkCtrl.ERROR_ID_SESSION_EXPIRED) ) // セッション更新に失敗
		{
			game.SendMessage("onSessionFailed");
		} else if (nobj.head.err_code != 0){
			if(NetworkCtrl.Instance.m_ConnectFailedCount <= 1)
			{
				game.showDialog(DIALOG.CONNECT_ERROR, GameCtrl.DIALOG_PHASE.CONNECT_ERROR_AGAIN);
			}else{
				game.showDialog(DIALOG.CONNECT_ERROR_TITLE_BACK, GameCtrl.DIALOG_PHASE.CONNECT_ERROR_TITLE);
			}
		}
		
		// Reached for every failure code, including session errors and 0, so the pending flag is
		// cleared whenever the failure handler runs.
		game.m_IsBackendRequest = false;
	}
}
