/*
 * Asks the server once whether the app is under store review and stores the answer in
 * GameCtrl.m_IsAppleReview. The start method resets _isSuccess, shows the connect panel and queues
 * the request. Only the success handler sets _isSuccess, so a caller reads false as either pending
 * or failed.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Globalization;

//  審査中かどうかのフラグを取得する
public class AppleReviewManager : MonoBehaviourEx
{
	const string c_APIName = "gate_1";

	public bool _isSuccess {get; private set;}

	public void startAppleReview()
	{
		_isSuccess = false;

		GameCtrl.Instance.showConnectPanel(true);

		string url = string.Format("{0}{1}.php", "https://game-api.example/php/", c_APIName);
		
		RequestJson request = new RequestJson();
		request.AddField("mstype", GameCtrl.GetMsType());
		request.AddField("app_ver", GameCtrl.APPLICATION_VERSION.ToString(CultureInfo.InvariantCulture));
		
		RequestCommon registRequest = RequestCommon.create(url, request, false);
		registRequest.callbackSuccess += AppleReviewSuccess;
		registRequest.callbackFailed  += AppleReviewFailed;
		NetworkCtrl.Instance.registRequest(registRequest);
	}

	/// <summary>
	/// 通信成功時の処理
	/// </summary>
	public void AppleReviewSuccess(RequestCommon nobj, WWW www, Dictionary<string, object> json)
	{
		nobj.callbackSuccess -= AppleReviewSuccess;
		nobj.callbackFailed  -= AppleReviewFailed;

		GameCtrl game = GameCtrl.Instance;
		game.showConnectPanel(false);

		// Only a reply value that parses to exactly 1 sets the flag, and 0 or any other integer
		// clears it. A non-integer makes int.Parse throw before _isSuccess is set.
		game.m_IsAppleReview = (int.Parse(json["apple_review"].ToString()) == 1);

		_isSuccess = true;
	}
	
	/// <summary>
	/// 通信失敗時の処理
	/// </summary>
	public void AppleReviewFailed(RequestCommon nobj, WWW www, Dictionary<string, object> json)
	{
		nobj.callbackSuccess -= AppleReviewSuccess;
		nobj.callbackFailed  -= AppleReviewFailed;

		GameCtrl game = GameCtrl.Instance;
		game.showConnectPanel(false);

		// Unlike AdClickManager and CommandManager, no flag changes here, so _isSuccess stays
		// false. After more than one failure the exit dialog is shown instead of the title-return
		// one.
		Logger.log("*** RegistFailed: " + nobj.head.state.ToString());
		if ( (nobj.head.err_code == NetworkCtrl.ERROR_ID_SESSION_UNAUTHORIZED)  // network.php を叩いてないか、sessionID取得で失敗している
	        || (nobj.head.err_code == NetworkCtrl.ERROR_ID_SESSION_EXPIRED) ) // セッション更新に失敗
		{
			game.SendMessage("onSessionFailed");
		} else if (nobj.head.err_code != 0){
	        if(NetworkCtrl.Instance.m_ConnectFailedCount <= 1)
			{
				game.showDialog(DIALOG.CONNECT_ERROR, GameCtrl.DIALOG_PHASE.CONNECT_ERROR_AGAIN);
			}
			else
			{
				//エラーで復帰できない旨伝えてタイトルへ
				game.showDialog(DIALOG.CONNECT_ERROR_EXIT, GameCtrl.DIALOG_PHASE.CONNECT_ERROR_EXIT);
			}
		}
	}
}
