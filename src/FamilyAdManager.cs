/*
 * Fetches a list of ads from the server and turns its comma-separated "ad" string into
 * FamilyAdData records. startFamilyAdRequest clears the ready flag, raises the connecting flag,
 * shows the connect panel and queues a request whose success or failure handler runs later. On
 * success the handler stores the new session id, checks the server date and parses the ads, and
 * only then sets _isGetFamilyAd and clears _isConnecting. Callers poll these two flags rather than
 * receiving a callback.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Globalization;



/// <summary>
/// One ad entry: a display style plus image and link strings, built from three consecutive fields
/// of the server reply.
/// </summary>
public class FamilyAdData
{
    public enum FADE_TYPE
    {
        FADE_TYPE_SLIDE,
        FADE_TYPE_CENTER,
        FADE_TYPE_BANNER
    }

	public FADE_TYPE FadeType;
	public string ImageURL;
	public string LinkURL;
	
	public FamilyAdData() {}
	public FamilyAdData(string fadeType, string imageURL, string linkURL)
	{
		// The first field must be decimal integer text, or Convert.ToInt32 throws. A number
		// outside 0 to 2 still casts, giving a FADE_TYPE value with no named member.
		FadeType = (FADE_TYPE)Convert.ToInt32(fadeType);
		ImageURL = imageURL;
		LinkURL = linkURL;
	}
	
}

public class FamilyAdManager : MonoBehaviourEx
{
	private const string c_APIName = "gate_3";

	private List<FamilyAdData> familyAdDataList = null;
	public List<FamilyAdData> _familyAdDataList
	{
		get{ return familyAdDataList;}
		private set{ familyAdDataList = value;}
	}
	
	private bool isConnecting = false;
	public bool _isConnecting
	{
		get{return isConnecting;}
		private set{isConnecting = value;}
	}
	
	private bool isGetFamilyAd = false;
	public bool _isGetFamilyAd
	{
		get{return isGetFamilyAd;}
		// Unlike the setters of the other two flags, this setter is public, so code outside the
		// class can reset the ready flag.
		set{isGetFamilyAd=value;}
	}

	
	public void startFamilyAdRequest()
	{
		// Reset before sending, so a poller does not read a ready flag left over from an earlier
		// request while this one is in flight.
		_isGetFamilyAd = false;
		_isConnecting = true;
		
		GameCtrl gameCtrl = GameCtrl.Instance;
		gameCtrl.showConnectPanel(true);
			
		string url = GameCtrl.PROTOCOL_URL + c_APIName + ".php";
		RequestJson jsonClass = new RequestJson();
		jsonClass.AddField("mstype", GameCtrl.GetMsType());
		jsonClass.AddField("app_ver", GameCtrl.m_AppVersion.ToString(CultureInfo.InvariantCulture));
		
		RequestCommon		requestCommon = RequestCommon.create(url, jsonClass);
		
		requestCommon.callbackSuccess	+= FamilyAdSuccess;
		requestCommon.callbackFailed	+= FamilyAdFailed;
		
		NetworkCtrl.Instance.registRequest(requestCommon);
	}

	//! - POSTデータの準備成功時のイベント
	public void FamilyAdSuccess(RequestCommon nobj, WWW www, Dictionary<string, System.Object> json)
	{
		// Both handlers are detached first, so this request object no longer refers back to the
		// manager.
		nobj.callbackSuccess	-= FamilyAdSuccess;
		nobj.callbackFailed		-= FamilyAdFailed;
		
		GameCtrl gameCtrl = GameCtrl.Instance;
		gameCtrl.showConnectPanel(false);

		gameCtrl.m_SessionID = json["session_id"].ToString();
		Logger.log("** new session_id: ***", Logger.TYPE.WARN);
		
		string jsonDate = json["date"].ToString();
		gameCtrl.checkDateChanged(jsonDate);
		
		string adText = json["ad"].ToString();
		_familyAdDataList = ParseFamilyAdData(adText);
		
		_isGetFamilyAd = true;
		_isConnecting = false;
	}

	//! - POSTデータの準備失敗時のイベント
	public void FamilyAdFailed(RequestCommon nobj, WWW www, Dictionary<string, System.Object> json)
	{
		nobj.callbackSuccess	-= FamilyAdSuccess;
		nobj.callbackFailed		-= FamilyAdFailed;
		
		GameCtrl gameCtrl = GameCtrl.Instance;
		gameCtrl.showConnectPanel(false);

		Logger.log("*** RegistFailed: " + 
					nobj.head.state.ToString());

		// Session errors clear _isConnecting and hand recovery to GameCtrl's onSessionFailed.
		// Other nonzero codes show a retry dialog while the failure count is 0 or 1, and a
		// back-to-title dialog after that. Only the back-to-title branch clears _isConnecting.
		if( (nobj.head.err_code == NetworkCtrl.ERROR_ID_SESSION_UNAUTHORIZED) ||
			(nobj.head.err_code == NetworkCtrl.ERROR_ID_SESSION_EXPIRED) )
		{	// セッションIDが無効の場合は新しくセッションを発行
			_isConnecting = false;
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
				_isConnecting = false;
				gameCtrl.showDialog(DIALOG.CONNECT_ERROR_TITLE_BACK, 
									GameCtrl.DIALOG_PHASE.CONNECT_ERROR_TITLE);
			}
		}
	}

	protected List<FamilyAdData> ParseFamilyAdData(string ad)
	{
		List<FamilyAdData> result = new List<FamilyAdData>();
		if(ad == null)
		{
			return result;
		}
		if(ad.Length == 0)
		{
			return result;
		}
		
		// Fields come in groups of three: style, image, link.
		string[] adSplit = ad.Split(new char[] {','});
		if(adSplit.Length == 0)
		{
			return result;
		}
		
		// The loop runs only while a full group remains, so a trailing partial group is dropped.
		// For example, "1,a.png,x,2,b.png" has five fields: index 0 passes (2 < 5) and adds one
		// entry, then index 3 fails (5 < 5).
		for(int index = 0; index + 2 < adSplit.Length; index += 3)
		{
			result.Add(new FamilyAdData(adSplit[index], adSplit[index+1], adSplit[index+2]));
		}
		
		return result;
	}
}
