// Stand-in for the native web view plug-in (WebViewObject component). LoadURL fetches the page with
// the engine's WWW (which sends it to the server stand-in) and calls back "loadFinished" when it has
// arrived; shown pages are logged. A page's own script messages ("accept", "cancel", "close",
// "maintenance_update", "game_update") are delivered through PageMessage, which the start program
// or a test calls in place of the page.
using System;
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
	Action<string> mCallback;
	WWW mWWW;
	bool mVisible;
	bool mLoaded;
	bool mBlank;	// about:blank loads without a request
	string mUrl = string.Empty;
	string mText = string.Empty;

	/// The address and text of the page last loaded, and whether it is on screen.
	public string url { get { return mUrl; } }
	public bool isVisible { get { return mVisible; } }

	public void Init(Action<string> cb)
	{
		mCallback = cb;
	}

	public void LoadURL(string url)
	{
		if (mWWW != null) { mWWW.Dispose(); mWWW = null; }
		mUrl = url;
		mText = string.Empty;
		mLoaded = false;
		mBlank = url == "about:blank";
		if (!mBlank) mWWW = new WWW(url);
	}

	public void SetVisibility(bool v)
	{
		bool show = v && !mVisible;
		mVisible = v;
		if (show && mLoaded) Show();
	}

	// Nothing is drawn: the page's margins and background colour have no effect.
	public void SetMargins(int left, int top, int right, int bottom) { }

	public void setBackgroundColor(int r, int g, int b, int a) { }

	/// A message from the shown page's script, passed to the callback given to Init.
	public void PageMessage(string msg)
	{
		Debug.Log("WebView page message: " + msg);
		Call(msg);
	}

	void Update()
	{
		if (mBlank)
		{
			mBlank = false;
		}
		else
		{
			if (mWWW == null || !mWWW.isDone) return;
			WWW www = mWWW;
			mWWW = null;
			if (www.error != null) Debug.LogWarning("WebView: " + mUrl + " failed: " + www.error);
			else mText = www.text ?? string.Empty;
			www.Dispose();
		}
		mLoaded = true;
		if (mVisible) Show();
		Call("loadFinished");
	}

	void Show()
	{
		Debug.Log("WebView shows " + mUrl + ":\n" + mText);
	}

	void Call(string msg)
	{
		if (mCallback != null) mCallback(msg);
	}
}
