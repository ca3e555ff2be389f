/*
 * Sends account and notification setting changes to the server and relays the replies to GameCtrl.
 * Each public request method shows the connect panel and builds a JSON body with the device type
 * and app version. It then creates a RequestCommon, attaches a matched pair of success and failure
 * handlers, and hands the request to NetworkCtrl. On success, a handler stores the reply's
 * session_id in GameCtrl, passes the reply date to checkDateChanged, hides the panel and, for most
 * calls, notifies GameCtrl by message name. On failure, session errors go to onSessionFailed, and
 * other errors open a connection-error dialog chosen by NetworkCtrl's failure count.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;

public class OptionManager : MonoBehaviourEx {
	/// <summary>
	/// Endpoint names: each request URL is the fixed base path, then one of these names, then
	/// ".php".
	/// </summary>
	const string c_SetAnnounceAPIName = "gate_24";
	const string c_SetSearchAPIName = "gate_25";
	const string c_ChangeMailRequestAPIName = "gate_13";
	const string c_ChangePasswordAPIName = "user_change_password";
	const string c_ResetPasswordAPIName = "gate_23";
	const string c_EnablePushNotiticationAPIName = "gate_15";
	const string c_UnRegistPushNotificationAPIName = "gate_26";
	/// <summary>
	/// Recipient passed to Mailer.sendMail once the server accepts an address-change request.
	/// </summary>
	const string c_AddressChangeMailAddress = "registration@dragondefense.example";
	
	/// <summary>
	/// Holds the value from the latest setAnnounce call until its reply arrives. SetAnnounceSuccess
	/// reports this field rather than anything in the reply, so the value reported is the one from
	/// the most recent call.
	/// </summary>
	bool new_announce_flag = false;
	/// <summary>
	/// Set by setPushNotification and read back by the success handler instead of any value in the
	/// reply. The latest call's value is what gets reported.
	/// </summary>
	bool new_push_notification_flag = false;

	public void setAnnounce(bool is_on)
	{
		new_announce_flag = is_on;
		GameCtrl gameCtrl = GameCtrl.Instance;
		// Shown before the request is queued; every handler below hides it again on both success
		// and failure.
		gameCtrl.showConnectPanel(true);
		
		string url = string.Format("{0}{1}.php", "http://dragondefense.example/php/", c_SetAnnounceAPIName);
		RequestJson send_json = new RequestJson();
		// The switch goes out as the integer 1 or 0, not as a JSON boolean.
		send_json.AddField("is_on", is_on? 1 : 0);
		send_json.AddField("mstype", GameCtrl.GetMsType());
		// Formatted with the invariant culture, so the version text is the same whatever the
		// device's regional settings.
		send_json.AddField("app_ver", GameCtrl.APPLICATION_VERSION.ToString(CultureInfo.InvariantCulture));
		RequestCommon request = RequestCommon.create(url, send_json);
		request.callbackSuccess += SetAnnounceSuccess;
		request.callbackFailed += SetAnnounceFailed;
		// The request is queued here, not sent; the outcome arrives later through one of the two
		// handlers attached above.
		NetworkCtrl.Instance.registRequest(request);
	}

	/// <summary>
	/// Same body as setAnnounce, but the on/off value is not kept in a field. SetSearchSuccess
	/// sends no message to GameCtrl, so the only sign of completion is the panel closing.
	/// </summary>
	public void setSearch(bool is_on)
	{
		GameCtrl gameCtrl = GameCtrl.Instance;
		gameCtrl.showConnectPanel(true);
		
		string url = string.Format("{0}{1}.php", "http://dragondefense.example/php/", c_SetSearchAPIName);
		RequestJson send_json = new RequestJson();
		send_json.AddField("is_on", is_on? 1 : 0);
		send_json.AddField("mstype", GameCtrl.GetMsType());
		send_json.AddField("app_ver", GameCtrl.APPLICATION_VERSION.ToString(CultureInfo.InvariantCulture));
		RequestCommon request = RequestCommon.create(url, send_json);
		request.callbackSuccess += SetSearchSuccess;
		request.callbackFailed += SetSearchFailed;
		NetworkCtrl.Instance.registRequest(request);
	}

	/// <summary>
	/// Sends no user input; the server's reply supplies the mail_id that
	/// ChangeMailAddressRequestSuccess puts into an outgoing mail.
	/// </summary>
	public void changeMailAddressRequest()
	{
		GameCtrl gameCtrl = GameCtrl.Instance;
		gameCtrl.showConnectPanel(true);
		
		string url = string.Format("{0}{1}.php", "http://dragondefense.example/php/", c_ChangeMailRequestAPIName);
		RequestJson send_json = new RequestJson();
		send_json.AddField("mstype", GameCtrl.GetMsType());
		send_json.AddField("app_ver", GameCtrl.APPLICATION_VERSION.ToString(CultureInfo.InvariantCulture));
		RequestCommon request = RequestCommon.create(url, send_json);
		request.callbackSuccess += ChangeMailAddressRequestSuccess;
		request.callbackFailed += ChangeMailAddressRequestFailed;
		NetworkCtrl.Instance.registRequest(request);
	}

	/// <summary>
	/// Note the parameter order: new_password comes first, old_password second. Both go into the
	/// body, and this URL uses the https scheme while the other requests here use http.
	/// </summary>
	public void changePassword(string new_password, string old_password)
	{
		GameCtrl gameCtrl = GameCtrl.Instance;
		gameCtrl.showConnectPanel(true);

		string url = string.Format("{0}{1}.php", "https://dragondefense.example/php/", c_ChangePasswordAPIName);
		RequestJson send_json = new RequestJson();
		send_json.AddField("old_password", old_password);
		send_json.AddField("new_password", new_password);
		send_json.AddField("mstype", GameCtrl.GetMsType());
		send_json.AddField("app_ver", GameCtrl.APPLICATION_VERSION.ToString(CultureInfo.InvariantCulture));
		RequestCommon request = RequestCommon.create(url, send_json);
		request.callbackSuccess += ChangePasswordSuccess;
		request.callbackFailed += ChangePasswordFailed;
		NetworkCtrl.Instance.registRequest(request);
	}
	
	/// <summary>
	/// Carries only the device type and version; the account is identified through the session
	/// state NetworkCtrl sends with the request.
	/// </summary>
	public void resetPassword()
	{
		GameCtrl gameCtrl = GameCtrl.Instance;
		gameCtrl.showConnectPanel(true);
		
		string url = string.Format("{0}{1}.php", "http://dragondefense.example/php/", c_ResetPasswordAPIName);
		RequestJson send_json = new RequestJson();
		send_json.AddField("mstype", GameCtrl.GetMsType());
		send_json.AddField("app_ver", GameCtrl.APPLICATION_VERSION.ToString(CultureInfo.InvariantCulture));
		RequestCommon request = RequestCommon.create(url, send_json);
		request.callbackSuccess += ResetPasswordSuccess;
		request.callbackFailed += ResetPasswordFailed;
		NetworkCtrl.Instance.registRequest(request);
	}
	
	public void setPushNotification(bool is_on)
	{
		new_push_notification_flag = is_on;
		GameCtrl gameCtrl = GameCtrl.Instance;
		gameCtrl.showConnectPanel(true);

		// The on/off choice is carried by which endpoint is called, not by a body field. For
		// example, true picks c_EnablePushNotiticationAPIName, and false picks
		// c_UnRegistPushNotificationAPIName.
		string url = string.Format("{0}{1}.php", "http://dragondefense.example/php/", is_on? c_EnablePushNotiticationAPIName : c_UnRegistPushNotificationAPIName);
		RequestJson send_json = new RequestJson();
		send_json.AddField("mstype", GameCtrl.GetMsType());
		send_json.AddField("app_ver", GameCtrl.APPLICATION_VERSION.ToString(CultureInfo.InvariantCulture));
		RequestCommon request = RequestCommon.create(url, send_json);
		request.callbackSuccess += SetPushNotificationSuccess;
		request.callbackFailed += SetPushNotificationFailed;

		Logger.log("*** notification: " + url);
		NetworkCtrl.Instance.registRequest(request);
	}

	public void setAccessAddressBook(bool is_on)
	{
	}

	/// <summary>
	/// Detaches both handlers first, so later firings of this request's events no longer reach this
	/// manager.
	/// </summary>
	public void SetAnnounceSuccess(RequestCommon nobj, WWW www, Dictionary<string, object> json)
	{
		nobj.callbackSuccess -= SetAnnounceSuccess;
		nobj.callbackFailed -= SetAnnounceFailed;
		GameCtrl gameCtrl = GameCtrl.Instance;
		// Every success handler here replaces GameCtrl's session id with the one in the reply. A
		// reply without session_id or date makes the dictionary indexer throw
		// KeyNotFoundException.
		gameCtrl.m_SessionID = json["session_id"].ToString();						// session_id の更新
		Logger.log("** new session_id received", Logger.TYPE.WARN);
		
		string now_date = json["date"].ToString();
		gameCtrl.checkDateChanged(now_date);
		
		gameCtrl.showConnectPanel(false);
		// Unity looks up onSetAnnounceSuccess by name at run time on GameCtrl's GameObject, so
		// renaming the receiver breaks this without a compile error. The argument is the flag
		// saved by setAnnounce.
		gameCtrl.SendMessage("onSetAnnounceSuccess", new_announce_flag);
	}
	public void SetAnnounceFailed(RequestCommon nobj, WWW www, Dictionary<string, object> json)
	{
		nobj.callbackSuccess -= SetAnnounceSuccess;
		nobj.callbackFailed -= SetAnnounceFailed;
		GameCtrl gameCtrl = GameCtrl.Instance;
		gameCtrl.showConnectPanel(false);

		// Unauthorized or expired sessions are passed to GameCtrl's onSessionFailed. In this
		// handler, any other err_code, ERROR_ID_NONE included, opens a connection-error dialog.
		if(nobj.head.err_code == NetworkCtrl.ERROR_ID_SESSION_UNAUTHORIZED || nobj.head.err_code == NetworkCtrl.ERROR_ID_SESSION_EXPIRED){
			gameCtrl.SendMessage("onSessionFailed");
		}else if(NetworkCtrl.Instance.m_ConnectFailedCount <= 1){
			gameCtrl.showDialog(DIALOG.CONNECT_ERROR, GameCtrl.DIALOG_PHASE.CONNECT_ERROR_AGAIN);
		}else{
			gameCtrl.showDialog(DIALOG.CONNECT_ERROR_TITLE_BACK, GameCtrl.DIALOG_PHASE.CONNECT_ERROR_TITLE);
		}
	}

	public void SetSearchSuccess(RequestCommon nobj, WWW www, Dictionary<string, object> json)
	{
		nobj.callbackSuccess -= SetSearchSuccess;
		nobj.callbackFailed -= SetSearchFailed;
		GameCtrl gameCtrl = GameCtrl.Instance;
		gameCtrl.m_SessionID = json["session_id"].ToString();						// session_id の更新
		Logger.log("** new session_id received", Logger.TYPE.WARN);
		
		string now_date = json["date"].ToString();
		gameCtrl.checkDateChanged(now_date);
		
		gameCtrl.showConnectPanel(false);
	}
	public void SetSearchFailed(RequestCommon nobj, WWW www, Dictionary<string, object> json)
	{
		nobj.callbackSuccess -= SetSearchSuccess;
		nobj.callbackFailed -= SetSearchFailed;
		GameCtrl gameCtrl = GameCtrl.Instance;
		gameCtrl.showConnectPanel(false);
		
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

	public void ChangeMailAddressRequestSuccess(RequestCommon nobj, WWW www, Dictionary<string, object> json)
	{
		nobj.callbackSuccess -= ChangeMailAddressRequestSuccess;
		nobj.callbackFailed -= ChangeMailAddressRequestFailed;
		GameCtrl gameCtrl = GameCtrl.Instance;
		// The panel is hidden before the reply is read, whereas the other success handlers hide it
		// after checkDateChanged.
		gameCtrl.showConnectPanel(false);

		//ここでメーラーアプリを立ち上げる
		gameCtrl.m_SessionID = json["session_id"].ToString();						// session_id の更新
		Logger.log("** new session_id received", Logger.TYPE.WARN);

		string now_date = json["date"].ToString();
		gameCtrl.checkDateChanged(now_date);
		
		// The mail_id from the reply goes to Mailer.sendMail together with the fixed recipient and
		// the subject from GameCtrl's string table. onChangeMailAddressSuccess is sent once that
		// call returns.
		string mailId = json["mail_id"].ToString();
		string subject = gameCtrl.getString(STRING.ADDRESS_CHANGE_MAIL_SSBJECT);
		Mailer.sendMail(c_AddressChangeMailAddress, subject, mailId);
		gameCtrl.SendMessage("onChangeMailAddressSuccess");
	}
	public void ChangeMailAddressRequestFailed(RequestCommon nobj, WWW www, Dictionary<string, object> json)
	{
		nobj.callbackSuccess -= ChangeMailAddressRequestSuccess;
		nobj.callbackFailed -= ChangeMailAddressRequestFailed;
		GameCtrl gameCtrl = GameCtrl.Instance;
		gameCtrl.showConnectPanel(false);
		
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


	public void ChangePasswordSuccess(RequestCommon nobj, WWW www, Dictionary<string, object> json)
	{
		nobj.callbackSuccess -= ChangePasswordSuccess;
		nobj.callbackFailed -= ChangePasswordFailed;
		GameCtrl gameCtrl = GameCtrl.Instance;

		gameCtrl.m_SessionID = json["session_id"].ToString();						// session_id の更新
		Logger.log("** new session_id received", Logger.TYPE.WARN);

		string now_date = json["date"].ToString();
		gameCtrl.checkDateChanged(now_date);

		gameCtrl.showConnectPanel(false);
		gameCtrl.SendMessage("onChangePasswordSuccess");
	}
	public void ChangePasswordFailed(RequestCommon nobj, WWW www, Dictionary<string, object> json)
	{
		nobj.callbackSuccess -= ChangePasswordSuccess;
		nobj.callbackFailed -= ChangePasswordFailed;
		GameCtrl gameCtrl = GameCtrl.Instance;
		gameCtrl.showConnectPanel(false);

		if(nobj.head.err_code == NetworkCtrl.ERROR_ID_SESSION_UNAUTHORIZED || nobj.head.err_code == NetworkCtrl.ERROR_ID_SESSION_EXPIRED){
			gameCtrl.SendMessage("onSessionFailed");
		}else if(nobj.head.err_code == NetworkCtrl.ERROR_ID_USER_INVALID_PASSWORD){
			gameCtrl.showDialog(DIALOG.INPUT_ERROR, GameCtrl.DIALOG_PHASE.CONNECT_ERROR);
		}else if(nobj.head.err_code != NetworkCtrl.ERROR_ID_NONE){
			if(NetworkCtrl.Instance.m_ConnectFailedCount <= 1){
				gameCtrl.showDialog(DIALOG.CONNECT_ERROR, GameCtrl.DIALOG_PHASE.CONNECT_ERROR_AGAIN);
			}else{
				gameCtrl.showDialog(DIALOG.CONNECT_ERROR_TITLE_BACK, GameCtrl.DIALOG_PHASE.CONNECT_ERROR_TITLE);
			}
		}
	}


	public void ResetPasswordSuccess(RequestCommon nobj, WWW www, Dictionary<string, object> json)
	{
		nobj.callbackSuccess -= ResetPasswordSuccess;
		nobj.callbackFailed -= ResetPasswordFailed;
		GameCtrl gameCtrl = GameCtrl.Instance;
		gameCtrl.m_SessionID = json["session_id"].ToString();						// session_id の更新
		Logger.log("** new session_id received", Logger.TYPE.WARN);
		
		string now_date = json["date"].ToString();
		gameCtrl.checkDateChanged(now_date);
		
		gameCtrl.showConnectPanel(false);
		gameCtrl.SendMessage("onResetPasswordSuccess");
	}
	public void ResetPasswordFailed(RequestCommon nobj, WWW www, Dictionary<string, object> json)
	{
		nobj.callbackSuccess -= ResetPasswordSuccess;
		nobj.callbackFailed -= ResetPasswordFailed;
		GameCtrl gameCtrl = GameCtrl.Instance;
		gameCtrl.showConnectPanel(false);
		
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

	public void SetPushNotificationSuccess(RequestCommon nobj, WWW www, Dictionary<string, object> json)
	{
		nobj.callbackSuccess -= SetPushNotificationSuccess;
		nobj.callbackFailed -= SetPushNotificationFailed;
		GameCtrl gameCtrl = GameCtrl.Instance;
		gameCtrl.m_SessionID = json["session_id"].ToString();						// session_id の更新
		Logger.log("** new session_id received", Logger.TYPE.WARN);
		
		string now_date = json["date"].ToString();
		gameCtrl.checkDateChanged(now_date);
		
		gameCtrl.showConnectPanel(false);
		// Reports the flag saved by setPushNotification, not a value taken from the reply.
		gameCtrl.SendMessage("onSetNotificationSuccess", new_push_notification_flag);
	}
	public void SetPushNotificationFailed(RequestCommon nobj, WWW www, Dictionary<string, object> json)
	{
		nobj.callbackSuccess -= SetPushNotificationSuccess;
		nobj.callbackFailed -= SetPushNotificationFailed;
		GameCtrl gameCtrl = GameCtrl.Instance;
		gameCtrl.showConnectPanel(false);
		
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

	public void SetAccessAddressBookSuccess(RequestCommon nobj, WWW www, Dictionary<string, object> json)
	{
		nobj.callbackSuccess -= SetAccessAddressBookSuccess;
		nobj.callbackFailed -= SetAccessAddressBookFailed;
		GameCtrl gameCtrl = GameCtrl.Instance;
		gameCtrl.m_SessionID = json["session_id"].ToString();						// session_id の更新
		Logger.log("** new session_id received", Logger.TYPE.WARN);
		
		string now_date = json["date"].ToString();
		gameCtrl.checkDateChanged(now_date);
		
		gameCtrl.showConnectPanel(false);
		gameCtrl.SendMessage("onSetAccessAddressBookSuccess", new_push_notification_flag);
	}
	public void SetAccessAddressBookFailed(RequestCommon nobj, WWW www, Dictionary<string, object> json)
	{
		nobj.callbackSuccess -= SetAccessAddressBookSuccess;
		nobj.callbackFailed -= SetAccessAddressBookFailed;
		GameCtrl gameCtrl = GameCtrl.Instance;
		gameCtrl.showConnectPanel(false);
		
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

}
