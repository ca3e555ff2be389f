/*
 * Sends one form request through WWW using url, form, head and status flags from RequestBase, and
 * reports the result through two events. request runs once per object, polls each frame until the
 * transfer ends, errors, times out or m_Disconnect is set, then parses the reply with MiniJSON,
 * copies its head fields into head, and calls the success callback unless the state is NG or the
 * transfer failed. create builds and initialises an instance.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class RequestAd : RequestBase
{
	// コールバック用のデリゲート定義
	public delegate void requestSuccess(RequestAd nobj, WWW www, Dictionary<string, object> json);
	public delegate void requestFailed(RequestAd nobj, WWW www, Dictionary<string, object> json);

	// 上記のデリゲートの宣言とイベントリスナーの設定用プロパティ
	public event requestSuccess callbackSuccess
	{
		// The event accessors forward to the private delegate fields, which hold every subscriber.
		add { m_callbackSuccess += value; }
		remove { m_callbackSuccess -= value; }
	}

	// 上記のデリゲートの宣言とイベントリスナーの設定用プロパティ
	public event requestFailed callbackFailed
	{
		add { m_callbackFailed += value; }
		remove { m_callbackFailed -= value; }
	}

	// コールバック用のデリゲート保持子を定義
	private requestSuccess m_callbackSuccess = (RequestAd nobj, WWW www, Dictionary<string, object> json) =>
		{
			return;
		};

	// コールバック用のデリゲート保持子を定義
	private requestFailed m_callbackFailed = (RequestAd nobj, WWW www, Dictionary<string, object> json) =>
		{
			return;
		};

	// WWW通信
	public override IEnumerator request()
	{
		// is_request is set before any work and nothing here clears it, so a second call on the
		// same object returns at once.
		if (is_request == true)
		    yield break;
		
		is_request = true;

		float stime = Time.realtimeSinceStartup;
		using (var www = new WWW(url,form))
		{
			// Status is reset before waiting so callbacks never see values from an earlier state.
			is_timeout = false;
			progress = 0;
			head.state = string.Empty;
			head.err_msg = string.Empty;
			head.err_code = 0;
			
			bool is_success = true;
			while (!www.isDone && www.error == null)
			{
				if ((m_Disconnect == true) || (Time.realtimeSinceStartup >= (stime + NetworkCtrl.NETWORK_TIMEOUT)))
				{
					// is_timeout is recomputed, so an abort through m_Disconnect before the limit
					// is reported as a forced disconnect, not a timeout.
					is_timeout = (Time.realtimeSinceStartup >= (stime + NetworkCtrl.NETWORK_TIMEOUT));
					is_success = false;
					break;
				}
				progress = www.progress;
				yield return null;
			}
			// Set before any callback runs, so handlers see the request as finished.
			is_finish = true;

			// デリゲートを呼び出す
			if (is_success)
			{
				Dictionary<string ,object> json = null;
				try
				{
					// A reply that does not parse, or a head missing a field or holding a
					// non-number err_code, is treated as json = null and fails below.
					json = (Dictionary<string, object>)MiniJSON.Json.Deserialize(www.text);
					if ((json != null) && json.ContainsKey("head"))
					{
						// ステータスチェック
						Dictionary<string ,object> response_head = (Dictionary<string, object>)json["head"];
						head.state = string.Format("{0}",response_head["state"]);
						head.err_msg = string.Format("{0}",response_head["err_msg"]);
						head.err_code = int.Parse(string.Format("{0}",response_head["err_code"]));
					}
				}
				catch
				{
					json = null;
				}
				if (json == null)
				{
					head.state = "NG";
					head.err_code = NetworkCtrl.ERROR_ID_KILLED;
				}
				// If the loop ended on a transfer error, this fails with whatever json the body
				// produced.
				if (www.isDone == true && www.error == null)
				{
					// An "NG" state fails; a reply without a head keeps an empty state and counts
					// as success.
					if (head.state.Equals("NG") == false)
					{
						m_callbackSuccess(this, www, json);
					}
					else
					{
						m_callbackFailed(this, www, json);
					}
				}
				else
				{
					m_callbackFailed(this, www, json);
				}
			}
			else
			{
				// Failures without a finished transfer pass null for both www and json, so
				// handlers must read head instead.
				if (is_timeout)
				{
					head.state = "NG";
					head.err_msg = "タイムアウトしました";
					head.err_code = NetworkCtrl.ERROR_ID_TIMEOUT;
					m_callbackFailed(this, null, null);
				}
				else
				{
					head.state = "NG";
					head.err_msg = "強制切断";
					head.err_code = NetworkCtrl.ERROR_ID_KILLED;
					m_callbackFailed(this, null, null);
				}
			}
		}
	}

	// 生成
	static public RequestAd create(string _url, WWWForm _form)
	{
		// init supplies the url and form that request sends.
		RequestAd r = new RequestAd();
		r.init(_url, _form);
		return r;
	}
}
