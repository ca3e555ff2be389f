/*
 * Reports a clicked sponsor link to the server by queuing one request through NetworkCtrl and
 * settling two public flags in the callbacks. startAdClickRequest shows the connect panel, sends
 * the platform type, the app version and the link, and raises _isConnecting. The success or
 * failure handler then detaches itself, hides the panel and updates shared GameCtrl state. Callers
 * poll _isConnecting to learn when the exchange has ended.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Globalization;

//  スポンサー広告をクリックした際にログ収集する
public class AdClickManager : MonoBehaviourEx
{
	const string c_APIName = "gate_0";

	/// <summary>
	/// Stays true while the request is in flight and also after a first retryable failure, so a
	/// poller keeps waiting while the retry dialog is up.
	/// </summary>
	public bool _isConnecting {get; private set;}
	public bool _isSuccess {get; private set;}

	public void startAdClickRequest(string in_clickUrl)
	{
		_isConnecting = true;
		_isSuccess = true;

		GameCtrl.Instance.showConnectPanel(true);

		string url = string.Format("{0}{1}.php", "https://game-api.example/php/", c_APIName);

		RequestJson request = new RequestJson();
		request.AddField("mstype", GameCtrl.GetMsType());
		request.AddField("app_ver", GameCtrl.APPLICATION_VERSION.ToString(CultureInfo.InvariantCulture));
		request.AddField("link_url", in_clickUrl);

		RequestCommon registRequest = RequestCommon.create(url, request);
		registRequest.callbackSuccess += AdClickSuccess;
		registRequest.callbackFailed += AdClickFailed;
		NetworkCtrl.Instance.registRequest(registRequest);
	}

	/// <summary>
	/// 通信成功時の処理
	/// </summary>
	public void AdClickSuccess(RequestCommon nobj, WWW www, Dictionary<string, object> json)
	{
		// Detaching both handlers keeps a later callback from the same request object from running
		// this manager's code again.
		nobj.callbackSuccess -= AdClickSuccess;
		nobj.callbackFailed  -= AdClickFailed;
		
		GameCtrl game = GameCtrl.Instance;
		game.showConnectPanel(false);
		
		//  セッションＩＤ更新
		game.m_SessionID = json["session_id"].ToString();
		Logger.log("** new session_id received", Logger.TYPE.WARN);
		
		//  日時更新
		string dateStr = json["date"].ToString();
		game.checkDateChanged(dateStr);

		_isConnecting = false;
	}
	
	/// <summary>
	/// 通信失敗時の処理
	/// </summary>
	public void AdClickFailed(RequestCommon nobj, WWW www, Dictionary<string, object> json)
	{
		nobj.callbackSuccess -= AdClickSuccess;
		nobj.callbackFailed  -= AdClickFailed;
		
		GameCtrl game = GameCtrl.Instance;
		game.showConnectPanel(false);

		Logger.log("*** RegistFailed: " + nobj.head.state.ToString());
		// A session error ends the exchange outright. Any other nonzero code goes through the
		// shared failure counter, and a code of 0 leaves both flags untouched.
		if ( (nobj.head.err_code == NetworkCtrl.ERROR_ID_SESSION_UNAUTHORIZED)  // network.php を叩いてないか、sessionID取得で失敗している
		    || (nobj.head.err_code == NetworkCtrl.ERROR_ID_SESSION_EXPIRED) ) // セッション更新に失敗
		{
			_isConnecting = false;
			_isSuccess = false;
			game.SendMessage("onSessionFailed");
		} else if (nobj.head.err_code != 0){
			if(NetworkCtrl.Instance.m_ConnectFailedCount <= 1)
			{
				game.showDialog(DIALOG.CONNECT_ERROR, GameCtrl.DIALOG_PHASE.CONNECT_ERROR_AGAIN);
			}
			else
			{
				_isConnecting = false;
				_isSuccess = false;
				//エラーで復帰できない旨伝えてタイトルへ
				game.showDialog(DIALOG.CONNECT_ERROR_TITLE_BACK, GameCtrl.DIALOG_PHASE.CONNECT_ERROR_TITLE);
			}
		}
	}
}
