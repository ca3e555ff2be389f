/*
 * Fetches the player's pending presents from the server and keeps them, with their message texts,
 * for the UI. startUpdatePresent sends the optional entries to remove and queues the request.
 * UpdatePresentSuccess refreshes the session and parses the comma-separated present list into
 * PresentData records. It then collects one message per distinct message index and loads the game
 * parameters from the reply. Callers poll isUpdatePresentSuccess, which is cleared at each start
 * and set only at the end of a successful reply.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;

public class PresentData
{
	/// <summary>
	/// Built from six string fields. The four numeric ones go through Convert.ToInt32, which throws
	/// FormatException on non-numeric text and yields 0 for null; Date stays as text.
	/// </summary>
	public PresentData(string id, string type, string value, string messageIndex, string date, string life)
	{
		Id = id;
		Type = System.Convert.ToInt32(type);
		Value = System.Convert.ToInt32(value);
		MessageIndex = System.Convert.ToInt32(messageIndex);
		Date = date;
		TimeLimit = System.Convert.ToInt32(life);
		IsReceive = false;
	}
	
	public string Id;
	public int Type;
	public int Value;
	public int MessageIndex;
	public string Date;
	public bool IsReceive;
	public int TimeLimit;         //プレゼントの期限
}

public class PresentMessage
{
	public int Index;
	public string Message;
}

public class PresentManager: MonoBehaviourEx
{
	const string c_UpdatePresent = "gate_8";				// プレゼントを更新する
	
	/// <summary>
	/// Replaced on each successful update; null until the first one.
	/// </summary>
	private List<PresentData> presentList;					// プレゼントリスト
	private List<PresentMessage> messageList;
	private bool isSuccess = false;

	// プレゼントリストを取得
	public List<PresentData> getPresentList()
	{
	
		// Returns null whenever GameCtrl's _numPresents is 0 or below, even if a list was parsed,
		// so callers must handle null rather than an empty list.
		if(0 < GameCtrl.Instance._numPresents)
		{
			return presentList;
		}
		return null;
	}

	// メッセージを返す
	public string getMessage(int in_index)
	{
		string ret_message = string.Empty;
		if(null!=messageList)
		{
			// There is no break, so the last matching entry would win; UpdatePresentSuccess adds
			// each index only once. An unknown index, or no list yet, gives an empty string.
			foreach(PresentMessage mes in messageList)
			{
				if(in_index == mes.Index)
				{
					ret_message = mes.Message;
				}
			}
		}
		return ret_message;
	}
	
	private void	Awake ()
	{
		messageList = null;
	}

	public bool isUpdatePresentSuccess()
	{
		return isSuccess;
	}
	
	// ロード時
	public void startUpdatePresent(byte[] save_data, string update_json_data, List<string> remove_present)
	{
		isSuccess = false;
		string removeStr = null;

		// Builds a comma-joined list starting from null, since null + "12" is "12". For example,
		// ["12","15"] becomes "12,15," and then "12,15". A null or empty list leaves removeStr
		// null, and the field is then left out of the request.
		if(null != remove_present && 0 < remove_present.Count)
		{
			foreach(string rm in remove_present)
			{
				removeStr = removeStr + rm + ",";
			}
			removeStr = removeStr.Remove(removeStr.Length-1);	//endの","を削除
		}
		GameCtrl.Instance.showConnectPanel(true);
		string url = string.Format("{0}{1}.php", "http://dragondefense.example/php/", c_UpdatePresent);
		RequestJson send_json = new RequestJson();	
		send_json.AddField("mstype", GameCtrl.GetMsType());
		send_json.AddField("app_ver", GameCtrl.APPLICATION_VERSION.ToString(CultureInfo.InvariantCulture));
		if ( removeStr != null )
			send_json.AddField("remove_present", removeStr);
		send_json.AddField("language", "0");
		RequestCommon request = RequestCommon.create(url, send_json);
		request.callbackSuccess += UpdatePresentSuccess;
		request.callbackFailed += UpdatePresentFailed;
		NetworkCtrl.Instance.registRequest(request);
	}

	public void UpdatePresentSuccess(RequestCommon nobj, WWW www, Dictionary<string, object> json)
	{
		nobj.callbackSuccess -= UpdatePresentSuccess;
		nobj.callbackFailed -= UpdatePresentFailed;
		GameCtrl gameCtrl = GameCtrl.Instance;
		gameCtrl.showConnectPanel(false);

		GameCtrl.Instance.m_SessionID = json[ "session_id" ].ToString();// session_id の更新
		Logger.log( "** new session_id received", Logger.TYPE.WARN );

		string now_date = json["date"].ToString();
		gameCtrl.checkDateChanged(now_date);

		string present_strings = null;
		object presentValue;
		// present is optional; without it, present_strings stays null, ParsePresentData returns an
		// empty list, and numPresents is 0.
		if ( json.TryGetValue("present", out presentValue) )
		{
			present_strings = presentValue.ToString();
		}
		
		// ここでリストを作る
		Logger.log("** present: " + present_strings);
		presentList = ParsePresentData(present_strings);
		int numPresents = presentList.Count;
		Logger.log("** num_presents: " + numPresents);
		gameCtrl.checkNewPresents(numPresents);

		//プレゼントのメッセージを設定
		messageList = new List<PresentMessage>();
		// Adds one PresentMessage per distinct MessageIndex, taking its text from the reply key
		// "mes" plus the index; index 3, for example, reads "mes3". That key must exist for every
		// index in use, or the indexer throws.
		foreach(PresentData prd in presentList)
		{
			bool exist_flag = false;
			foreach(PresentMessage tmp in messageList)
			{
				if(prd.MessageIndex == tmp.Index){
					exist_flag = true;
					break;
				}
			}
			if(false == exist_flag){
				PresentMessage mes = new PresentMessage();
				mes.Index = prd.MessageIndex;
				mes.Message = json["mes"+mes.Index].ToString();
				messageList.Add(mes);
			}
		}
		
		// ロード時
		Dictionary<string, object> data = (Dictionary<string, object>)json["game_param"];
		if (data != null)
			gameCtrl.LoadParam(data);

		// Set last, so isUpdatePresentSuccess turns true only after the list, messages and
		// parameters are all in place; an exception above leaves it false.
		isSuccess = true;
	}
	
	public void UpdatePresentFailed(RequestCommon nobj, WWW www, Dictionary<string, object> json)
	{
		nobj.callbackSuccess -= UpdatePresentSuccess;
		nobj.callbackFailed -= UpdatePresentFailed;
		GameCtrl gameCtrl = GameCtrl.Instance;
		gameCtrl.showConnectPanel(false);
		Logger.log("*** RegistFailed: " + nobj.head.state.ToString());

		if(nobj.head.err_code == NetworkCtrl.ERROR_ID_SESSION_UNAUTHORIZED || nobj.head.err_code == NetworkCtrl.ERROR_ID_SESSION_EXPIRED){
			gameCtrl.SendMessage("onSessionFailed");
		}else if(nobj.head.err_code != NetworkCtrl.ERROR_ID_NONE){
			if(NetworkCtrl.Instance.m_ConnectFailedCount <= 1){
				gameCtrl.showDialog(DIALOG.CONNECT_ERROR, GameCtrl.DIALOG_PHASE.CONNECT_ERROR_AGAIN);
			}else{
				gameCtrl.showDialog(DIALOG.CONNECT_ERROR_TITLE_BACK, GameCtrl.DIALOG_PHASE.CONNECT_ERROR_TITLE);
			}
		}
	}
	
	protected List<PresentData> ParsePresentData (string presentString)
	{
		List<PresentData> result = new List<PresentData>();
		if(null == presentString) return result;
		if(presentString.Length == 0) return result;

		string[] fields = presentString.Split(',');
		if (fields.Length == 0) return result;
		
		// Each present takes six consecutive fields: id, type, value, message index, date and time
		// limit. For example, "a,1,100,3,d,7,b,2,50,3,e,7" yields two presents. The field count is
		// expected to be a multiple of six.
		for (int i = 0; i < fields.Length; i += 6)
		{
			result.Add (new PresentData(fields[i], fields[i + 1], fields[i + 2], fields[i + 3], fields[i + 4], fields[i + 5]));
		}
		
		return result;
	}
}
