/*
 * Base for a network request object. It holds the URL, optional form fields and status flags, and
 * init resets them all for a new request. request is a coroutine that only marks the request as
 * sent, once. kill sets a disconnect flag, and Clone builds a new instance with the same URL and
 * form.
 */
using System;
using System.Collections;
using UnityEngine;

public class RequestBase
{
	/// <summary>
	/// 送信データのフィールドを追加.数値
	/// </summary>
	public void addFormField(string key, System.Int32 value)
	{
		// The form is made on the first added field, so a request with no fields keeps a null
		// form.
		if(form == null){
			form = new WWWForm();
		}
		form.AddField(key, value);
	}
	/// <summary>
	/// 送信データのフィールドを追加.文字列
	/// </summary>
	public void addFormField(string key, string value)
	{
		if(form == null){
			form = new WWWForm();
		}
		form.AddField(key, value);
	}

	/// <summary>
	/// URL文字列
	/// </summary>
	public string url { get; protected set; }
	/// <summary>
	/// 通信進捗状態.通信中は0～1の値.完了したら-1
	/// </summary>
	public float progress { get; protected set; }
	/// <summary>
	/// POST内容
	/// </summary>
	public WWWForm form { get; protected set; }
	/// <summary>
	/// 受信したヘッダ. 通信エラーが発生していたら空.
	/// </summary>
	public Head head { get; protected set; }

	/// <summary>
	/// リクエストのタイムアウトが発生しているかどうか.
	/// タイムアウトもエラーとする。
	/// </summary>
	public bool is_timeout { get; protected set; }
	/// <summary>
	/// リクエストを投げたかどうか
	/// </summary>
	public bool is_request { get; protected set; }
	/// <summary>
	/// 通信が完了したかどうか
	/// </summary>
	public bool is_finish { get; protected set; }

	/// <summary>
	/// 成功・失敗フラグ
	/// </summary>
	public bool is_success { get; protected set; }

	protected void init(string _url)
	{
		url        = _url;
		progress   = 0.0f;

		is_request = false;
		is_timeout = false;
		is_finish  = false;
		is_success = false;

		m_Disconnect  = false;

		// This init overload leaves form as it is, so fields added before it survive.
		head = new Head();
	}
	protected void init(string _url, WWWForm _form)
	{
		url        = _url;
		progress   = 0.0f;

		is_request = false;
		is_timeout = false;
		is_finish  = false;
		is_success = false;

		m_Disconnect  = false;

		head = new Head();

		form = _form;
	}
	public virtual RequestBase Clone()
	{
		// A subclass that does not override this gets back a plain RequestBase. The clone shares
		// the same WWWForm object.
		var req  = new RequestBase();
		req.init(url, form);
		return req;
	}
	public virtual IEnumerator request()
	{
		// Running the coroutine again on the same object ends at once; only init clears
		// is_request.
		if(is_request)
		{
			//　リクエスト済みだったら終了
			yield break;
		}

		//　リクエスト済み
		is_request = true;

		yield break;
	}
	public virtual void	setupRequest(){}
	public virtual bool	debugSessionKill(){ return true; }
	public virtual bool	debugConnectKill(){ return true; }
	public void kill(){ m_Disconnect = true; }
	protected bool m_Disconnect;
}
public class Head
{
	public string state		= string.Empty;
	public int err_code;					// エラーコード
	public string err_msg	= string.Empty;	// エラー文
}
