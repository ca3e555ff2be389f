/*
 * Shows three kinds of ads (slide, center, banner) fetched through FamilyAdManager. showAd records
 * the kind and starts procShowAd, which throttles slide and center requests, fetches the ad list,
 * sorts it into three lists and calls startShowAd; that advances the rotating index for the kind
 * and starts loadImageFromWWW, which places the texture on the matching NGUI object and starts its
 * slide-in. m_FadeType is shared state: hideAd, onPushAd and the resume handler all act on the
 * kind last passed to showAd. A press goes through onPushAd and procAdPush, which reports the
 * click before opening the link. m_IsAdImageLoading and m_IsAdShowSuccess let callers poll the
 * outcome.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class InGameAd : MonoBehaviourEx
{
	//広告なし
	private const int c_AdNone = -1;
	//アニメーションフレーム数
	private const int c_AdSlideAnimationFrame = 20;
	private const int c_AdCenterAnimationFrame = 20;
	private const int c_AdBannerAnimationFrame = 16;
	//スライド広告の表示秒数
	private const int c_AdSlideShowTime = 5;
	//広告表示の間隔（回数）
	private const int c_AdSlideShowRate = 5;
	private const int c_AdCenterShowRate = 5;

	public GameObject m_AdSlideObj;
	public GameObject m_AdCenterObj;
	public GameObject m_AdBannerObj;
	public GameObject m_AdSlideCloseArea;
	public GameObject m_AdCenterBackBg;

	//必ず表示するかのフラグ
	private bool m_IsCertainty;
	private int m_ShowAdSlideCount;
	private int m_ShowAdCenterCount;

	//通知リスト
	private List<FamilyAdData> m_AdListSlide;
	private List<FamilyAdData> m_AdListCenter;
	private List<FamilyAdData> m_AdListBanner;

	private Texture2D m_AdImage;
	//リンク先URL
	private string m_OpenAdURL;

	/// <summary>
	/// Current position in each list, advanced before each load, so with three ads the first load
	/// after Awake shows index 1 (0 + 1).
	/// </summary>
	private int m_ShowAdIndexSlide;
	private int m_ShowAdIndexCenter;
	private int m_ShowAdIndexBanner;

	private Vector3 m_TempVec3;
	/// <summary>
	/// True while a move loop runs; hideAd uses it to decide whether to stop a coroutine, and
	/// startAdCenterAnimation will not start a second one.
	/// </summary>
	private bool m_IsAdAnimation;
	/// <summary>
	/// Distance left in the current move, set by loadImageFromWWW and counted down by the animation
	/// coroutines.
	/// </summary>
	private float m_Length;
	/// <summary>
	/// Frames the slide ad has been on screen; presses add four seconds' worth to shorten the stay.
	/// </summary>
	private int m_AdSlideShowTimer;
	private FamilyAdData.FADE_TYPE m_FadeType;

	private FamilyAdManager m_FamilyAdManager;
	private AdClickManager m_AdClickManager;

	/// <summary>
	/// Set only after a click was reported and its link opened, so OnApplicationPause reacts only
	/// to a return from that link.
	/// </summary>
	private bool m_IsAdUrlOpen;
	private bool m_IsAdImageLoading;
	private bool m_IsAdShowSuccess;

	/// <summary>
	/// Indices start at 0, not c_AdNone, so the first fetch keeps them and startShowAd advances
	/// from there.
	/// </summary>
	void Awake()
	{
		m_AdListSlide = null;
		m_AdListCenter = null;
		m_AdListBanner = null;
		m_AdImage = null;
		m_TempVec3 = new Vector3();
		m_OpenAdURL = string.Empty;
		m_IsCertainty = false;
		m_IsAdAnimation = false;
		m_ShowAdSlideCount = 0;
		m_ShowAdCenterCount = 0;
		m_AdSlideShowTimer = 0;
		m_ShowAdIndexSlide = 0;
		m_ShowAdIndexCenter = 0;
		m_ShowAdIndexBanner = 0;
		m_IsAdImageLoading = false;
		m_IsAdShowSuccess = false;
		m_FadeType = FamilyAdData.FADE_TYPE.FADE_TYPE_SLIDE;
	}

	void Start()
	{
		// procShowAd and procAdPush use these, so both components must sit on the same GameObject.
		m_FamilyAdManager = GetComponent<FamilyAdManager>();
		m_AdClickManager = GetComponent<AdClickManager>();
	}

	//外部サイトから復帰した時
	void OnApplicationPause(bool pauseStatus)
	{
		// On resume after an opened link, a center ad is closed and a banner moves on to the next
		// ad in the already fetched list; a slide ad is left to its own timer.
		if (!pauseStatus && m_IsAdUrlOpen)
		{
			m_IsAdUrlOpen = false;
			m_OpenAdURL = string.Empty;
			if (m_FadeType == FamilyAdData.FADE_TYPE.FADE_TYPE_CENTER)
			{
				hideAd();
				m_AdImage = null;
			}
			else if (m_FadeType == FamilyAdData.FADE_TYPE.FADE_TYPE_BANNER)
			{
				startShowAd();
			}
		}
	}

	public bool IsAdShowSuccess()
	{
		return m_IsAdShowSuccess;
	}

	public bool IsAdImageLoading()
	{
		return m_IsAdImageLoading;
	}

	//広告を非表示
	public void hideAd()
	{
		if (m_FadeType == FamilyAdData.FADE_TYPE.FADE_TYPE_SLIDE)
		{
			m_AdSlideCloseArea.SetActive(false);
			NGUITools.SetActive(m_AdSlideObj, false);
		}
		else if (m_FadeType == FamilyAdData.FADE_TYPE.FADE_TYPE_CENTER)
		{
			if (m_IsAdAnimation)
			{
				// Stopping by name reaches these coroutines because they are started with the
				// string form of StartCoroutine.
				StopCoroutine("adCenterAnimation");
			}
			// Rewinds and re-enables the background's alpha tween before hiding it, so it plays
			// from the start when the background is shown again.
			TweenAlpha tweenAlpha = m_AdCenterBackBg.GetComponent<TweenAlpha>();
			tweenAlpha.Reset();
			tweenAlpha.enabled = true;
			m_AdCenterBackBg.SetActive(false);
			NGUITools.SetActive(m_AdCenterObj, false);
		}
		else if (m_FadeType == FamilyAdData.FADE_TYPE.FADE_TYPE_BANNER)
		{
			if (m_IsAdAnimation)
			{
				StopCoroutine("adBannerAnimation");
			}
			NGUITools.SetActive(m_AdBannerObj, false);
			// Only the banner branch drops the image here; slide and center callers clear
			// m_AdImage themselves.
			m_AdImage = null;
		}
	}

	//広告を表示
	public void showAd(FamilyAdData.FADE_TYPE type, bool isCertainty)
	{
		m_IsAdAnimation = false;
		m_IsAdUrlOpen = false;
		m_IsAdShowSuccess = false;
		m_OpenAdURL = string.Empty;
		// While GameCtrl's m_IsAppleReview flag is set nothing is fetched, loading ends at once
		// and m_IsAdShowSuccess stays false.
		if (!GameCtrl.Instance.m_IsAppleReview)
		{
			m_FadeType = type;
			m_IsCertainty = isCertainty;
			m_IsAdImageLoading = true;
			StartCoroutine("procShowAd");
		}
		else
		{
			m_IsAdImageLoading = false;
		}
	}

	//センター広告のアニメーション開始
	public void startAdCenterAnimation()
	{
		// A center ad does not move in when its image loads; a caller starts it here, and only
		// once an image exists and no move is running.
		if (m_FadeType == FamilyAdData.FADE_TYPE.FADE_TYPE_CENTER && !m_IsAdAnimation && m_AdImage != null)
		{
			m_AdCenterBackBg.SetActive(true);
			StartCoroutine("adCenterAnimation");
		}
	}

	//広告データ取得
	IEnumerator procShowAd()
	{
		bool isGet = false;
		if (m_FadeType == FamilyAdData.FADE_TYPE.FADE_TYPE_SLIDE)
		{
			// Example: with the rate 5, the first four slide requests return here and the fifth
			// goes on to fetch.
			m_ShowAdSlideCount++;
			if (m_ShowAdSlideCount >= c_AdSlideShowRate || m_IsCertainty)
			{
				m_ShowAdSlideCount = 0;
			}
			else
			{
				m_IsAdImageLoading = false;
				yield break;
			}
		}
		else if (m_FadeType == FamilyAdData.FADE_TYPE.FADE_TYPE_CENTER)
		{
			m_ShowAdCenterCount++;
			if (m_ShowAdCenterCount >= c_AdCenterShowRate || m_IsCertainty)
			{
				m_ShowAdCenterCount = 0;
			}
			else
			{
				m_IsAdImageLoading = false;
				yield break;
			}
		}

		// The flag is cleared first so a stale success from an earlier fetch is not read;
		// _isConnecting is then polled once per frame.
		m_FamilyAdManager._isGetFamilyAd = false;
		m_FamilyAdManager.startFamilyAdRequest();
		isGet = true;
		while (m_FamilyAdManager._isConnecting)
		{
			yield return null;
		}
		if (!m_FamilyAdManager._isGetFamilyAd)
		{
			m_IsAdImageLoading = false;
			yield break;
		}

		if (isGet)
		{
			// Each entry is copied with its kind and two links and filed by kind; entries of any
			// other kind are dropped.
			m_AdListSlide = new List<FamilyAdData>();
			m_AdListCenter = new List<FamilyAdData>();
			m_AdListBanner = new List<FamilyAdData>();
			foreach (FamilyAdData adData in m_FamilyAdManager._familyAdDataList)
			{
				FamilyAdData adObject = new FamilyAdData();
				adObject.FadeType = adData.FadeType;
				adObject.ImageURL = adData.ImageURL;
				adObject.LinkURL = adData.LinkURL;
				if (adObject.FadeType == FamilyAdData.FADE_TYPE.FADE_TYPE_SLIDE)
				{
					m_AdListSlide.Add(adObject);
				}
				else if (adObject.FadeType == FamilyAdData.FADE_TYPE.FADE_TYPE_CENTER)
				{
					m_AdListCenter.Add(adObject);
				}
				else if (adObject.FadeType == FamilyAdData.FADE_TYPE.FADE_TYPE_BANNER)
				{
					m_AdListBanner.Add(adObject);
				}
			}

			// A non-empty list keeps the old index, so rotation carries on across fetches;
			// startShowAd wraps it if the new list is shorter. An empty list sets c_AdNone, and a
			// refilled one restarts at 0.
			if (m_AdListSlide.Count > 0)
			{
				if (m_ShowAdIndexSlide == c_AdNone)
				{
					m_ShowAdIndexSlide = 0;
				}
			}
			else
			{
				m_ShowAdIndexSlide = c_AdNone;
			}

			if (m_AdListCenter.Count > 0)
			{
				if (m_ShowAdIndexCenter == c_AdNone)
				{
					m_ShowAdIndexCenter = 0;
				}
			}
			else
			{
				m_ShowAdIndexCenter = c_AdNone;
			}

			if (m_AdListBanner.Count > 0)
			{
				if (m_ShowAdIndexBanner == c_AdNone)
				{
					m_ShowAdIndexBanner = 0;
				}
			}
			else
			{
				m_ShowAdIndexBanner = c_AdNone;
			}
		}

		startShowAd();
	}

	//次の広告の画像読み込み開始
	private void startShowAd()
	{
		// Advance then wrap: index 2 with three ads becomes 3, which is not below Count, so it
		// restarts at 0.
		if (m_FadeType == FamilyAdData.FADE_TYPE.FADE_TYPE_SLIDE)
		{
			if (m_ShowAdIndexSlide != c_AdNone)
			{
				m_ShowAdIndexSlide++;
			}
			if (m_ShowAdIndexSlide >= m_AdListSlide.Count)
			{
				m_ShowAdIndexSlide = 0;
			}
			if (m_ShowAdIndexSlide != c_AdNone)
			{
				string imageUrl = m_AdListSlide[m_ShowAdIndexSlide].ImageURL;
				StartCoroutine("loadImageFromWWW", imageUrl);
			}
			else
			{
				m_IsAdImageLoading = false;
			}
		}
		else if (m_FadeType == FamilyAdData.FADE_TYPE.FADE_TYPE_CENTER)
		{
			if (m_ShowAdIndexCenter != c_AdNone)
			{
				m_ShowAdIndexCenter++;
			}
			if (m_ShowAdIndexCenter >= m_AdListCenter.Count)
			{
				m_ShowAdIndexCenter = 0;
			}
			if (m_ShowAdIndexCenter != c_AdNone)
			{
				// Drops the previous texture from the widget before the new download starts.
				GameObject imageObj = m_AdCenterObj.transform.FindChild("Center").gameObject;
				imageObj = imageObj.transform.FindChild("Image").gameObject;
				imageObj.GetComponent<UITexture>().mainTexture = null;
				string imageUrl = m_AdListCenter[m_ShowAdIndexCenter].ImageURL;
				StartCoroutine("loadImageFromWWW", imageUrl);
			}
			else
			{
				m_IsAdImageLoading = false;
			}
		}
		else if (m_FadeType == FamilyAdData.FADE_TYPE.FADE_TYPE_BANNER)
		{
			if (m_ShowAdIndexBanner != c_AdNone)
			{
				m_ShowAdIndexBanner++;
			}
			if (m_ShowAdIndexBanner >= m_AdListBanner.Count)
			{
				m_ShowAdIndexBanner = 0;
			}
			if (m_ShowAdIndexBanner != c_AdNone)
			{
				GameObject bannerObj = m_AdBannerObj.transform.FindChild("Banner").gameObject;
				bannerObj.GetComponent<UITexture>().mainTexture = null;
				string imageUrl = m_AdListBanner[m_ShowAdIndexBanner].ImageURL;
				StartCoroutine("loadImageFromWWW", imageUrl);
			}
			else
			{
				m_IsAdImageLoading = false;
			}
		}
	}

	//広告画像 url読み込み
	IEnumerator loadImageFromWWW(string image_url)
	{
		// The 15 second limit uses real time, so it is not affected by Time.timeScale.
		float stime = Time.realtimeSinceStartup;
		using (WWW www = new WWW(image_url))
		{
			bool is_success = true;
			// The loop ends on completion, on an error or at the limit; any of the last two skips
			// placement, leaves m_IsAdShowSuccess false and only clears the loading flag.
			while (!www.isDone && www.error == null)
			{
				if (Time.realtimeSinceStartup > stime + 15.0f)
				{
					is_success = false;
					break;
				}
				yield return null;
			}

			if (is_success && www.isDone && www.error == null)
			{
				try
				{
					m_AdImage = www.texture;
				}
				catch
				{
					m_IsAdImageLoading = false;
				}

				GameObject obj;
				UITexture tex;
				// The image hangs from its top edge just below the close area, and the object
				// starts at the screen's bottom edge, so it must rise by the image height plus the
				// close area height.
				if (m_FadeType == FamilyAdData.FADE_TYPE.FADE_TYPE_SLIDE)
				{
					obj = m_AdSlideObj.transform.FindChild("Slide").gameObject;
					tex = obj.transform.FindChild("Image").gameObject.GetComponent<UITexture>();
					tex.mainTexture = m_AdImage;
					tex.pivot = UIWidget.Pivot.Top;
					obj = obj.transform.FindChild("CloseArea").gameObject;
					UISprite closeArea = obj.GetComponent<UISprite>();
					m_TempVec3 = closeArea.transform.localPosition;
					m_TempVec3.y = -closeArea.transform.localScale.y;
					tex.transform.localPosition = m_TempVec3;
					m_TempVec3 = Vector3.zero;
					m_TempVec3.y = -GameCtrl.Instance.SCREEN_HEIGHT * 0.5f;
					m_TempVec3.z = -5.0f;
					m_AdSlideObj.transform.localPosition = m_TempVec3;
					NGUITools.SetActive(m_AdSlideObj, true);
					m_AdSlideCloseArea.SetActive(true);
					m_Length = tex.transform.localScale.y + closeArea.transform.localScale.y;
					StartCoroutine("adSlideAnimation");
				}
				else if (m_FadeType == FamilyAdData.FADE_TYPE.FADE_TYPE_CENTER)
				{
					NGUITools.SetActive(m_AdCenterObj, true);
					obj = m_AdCenterObj.transform.FindChild("Center").gameObject;
					tex = obj.transform.FindChild("Image").gameObject.GetComponent<UITexture>();
					tex.mainTexture = m_AdImage;
					// Example with SCREEN_WIDTH 640, image width 400 and tag width 40: -320 - 200
					// + 20 = -500, so the object starts at x = -500 and m_Length is 500, the
					// distance adCenterAnimation moves it right to x = 0.
					float startPosX = 0.0f;
					startPosX += -GameCtrl.Instance.SCREEN_WIDTH * 0.5f;
					startPosX += -tex.transform.localScale.x * 0.5f;
					startPosX += obj.transform.FindChild("Tag").localScale.x * 0.5f;
					m_TempVec3 = Vector3.zero;
					m_TempVec3.x = startPosX;
					m_TempVec3.z = -5.0f;
					m_AdCenterObj.transform.localPosition = m_TempVec3;
					m_Length = -startPosX;
				}
				else if (m_FadeType == FamilyAdData.FADE_TYPE.FADE_TYPE_BANNER)
				{
					NGUITools.SetActive(m_AdBannerObj, true);
					obj = m_AdBannerObj.transform.FindChild("Banner").gameObject;
					tex = obj.GetComponent<UITexture>();
					tex.mainTexture = m_AdImage;
					// The banner widget is sized to the image's pixel size and rises by its height
					// from the bottom edge.
					m_TempVec3.x = m_AdImage.width;
					m_TempVec3.y = m_AdImage.height;
					m_TempVec3.z = 1.0f;
					tex.transform.localScale = m_TempVec3;
					tex.pivot = UIWidget.Pivot.Top;
					m_TempVec3 = Vector3.zero;
					tex.transform.localPosition = m_TempVec3;
					m_TempVec3 = Vector3.zero;
					m_TempVec3.y = -GameCtrl.Instance.SCREEN_HEIGHT * 0.5f;
					m_TempVec3.z = -5.0f;
					m_AdBannerObj.transform.localPosition = m_TempVec3;
					m_Length = tex.transform.localScale.y;
					StartCoroutine("adBannerAnimation");
				}
				// Set only after a downloaded image is placed; slide and banner moves have already
				// started by now.
				m_IsAdShowSuccess = true;
			}
			m_IsAdImageLoading = false;
		}
	}

	//スライド広告のアニメーション
	IEnumerator adSlideAnimation()
	{
		// Example: m_Length 199 gives speed 10; after 19 steps 9 remains, the 20th leaves -1 and
		// the loop stops having moved 200.
		float speed = (m_Length + 1.0f) / c_AdSlideAnimationFrame;
		m_IsAdAnimation = true;
		do
		{
			m_TempVec3 = m_AdSlideObj.transform.localPosition;
			m_Length -= speed;
			m_TempVec3.y += speed;
			m_AdSlideObj.transform.localPosition = m_TempVec3;
			m_IsAdAnimation = m_Length > 0.0f;
			if (m_IsAdAnimation)
			{
				yield return null;
			}
		} while (m_IsAdAnimation);

		//表示時間
		m_AdSlideShowTimer = 0;
		// Waits five seconds' worth of frames; a press adding four seconds' worth after one second
		// ends the wait at once.
		while (m_AdSlideShowTimer < GameCtrl.TARGET_FRAME_RATE * c_AdSlideShowTime)
		{
			m_AdSlideShowTimer++;
			yield return null;
		}

		do
		{
			m_TempVec3 = m_AdSlideObj.transform.localPosition;
			m_TempVec3.y -= speed;
			m_Length = m_TempVec3.y;
			m_AdSlideObj.transform.localPosition = m_TempVec3;
			// Moves back down at the same speed, reusing m_Length as the current y, until the
			// object is at or below the bottom edge, then hides it.
			m_IsAdAnimation = m_Length > -GameCtrl.Instance.SCREEN_HEIGHT * 0.5f;
			if (m_IsAdAnimation)
			{
				yield return null;
			}
		} while (m_IsAdAnimation);

		hideAd();
		m_AdImage = null;
	}

	//センター広告のアニメーション
	IEnumerator adCenterAnimation()
	{
		float speed = (m_Length + 1.0f) / c_AdCenterAnimationFrame;
		m_IsAdAnimation = true;
		// The background's UIButtonMessage is kept off while the ad moves in and turned back on
		// once it arrives.
		m_AdCenterBackBg.GetComponent<UIButtonMessage>().enabled = false;
		do
		{
			m_TempVec3 = m_AdCenterObj.transform.localPosition;
			m_Length -= speed;
			m_TempVec3.x += speed;
			m_AdCenterObj.transform.localPosition = m_TempVec3;
			m_IsAdAnimation = m_Length > 0.0f;
			if (m_IsAdAnimation)
			{
				yield return null;
			}
		} while (m_IsAdAnimation);
		m_AdCenterBackBg.GetComponent<UIButtonMessage>().enabled = true;
	}

	//バナー広告のアニメーション
	IEnumerator adBannerAnimation()
	{
		// The banner rises by its height and stays until hideAd removes it.
		float speed = (m_Length + 1.0f) / c_AdBannerAnimationFrame;
		m_IsAdAnimation = true;
		do
		{
			m_TempVec3 = m_AdBannerObj.transform.localPosition;
			m_Length -= speed;
			m_TempVec3.y += speed;
			m_AdBannerObj.transform.localPosition = m_TempVec3;
			m_IsAdAnimation = m_Length > 0.0f;
			if (m_IsAdAnimation)
			{
				yield return null;
			}
		} while (m_IsAdAnimation);
	}

	//クリックを通知してから外部サイトに
	IEnumerator procAdPush()
	{
		// The click is reported first; the link is opened only if the report succeeds and a link
		// is set, and m_IsAdUrlOpen lets the resume handler react.
		m_AdClickManager.startAdClickRequest(m_OpenAdURL);
		while (m_AdClickManager._isConnecting)
		{
			yield return null;
		}
		if (m_AdClickManager._isSuccess && m_OpenAdURL != string.Empty)
		{
			m_IsAdUrlOpen = true;
			Application.OpenURL(m_OpenAdURL);
		}
	}

	//広告が押された
	private void onPushAd()
	{
		// Only one press is handled at a time: a second press while a link is held does nothing.
		if (m_OpenAdURL == string.Empty)
		{
			if (m_FadeType == FamilyAdData.FADE_TYPE.FADE_TYPE_SLIDE)
			{
				m_OpenAdURL = m_AdListSlide[m_ShowAdIndexSlide].LinkURL;
				// A press on a slide ad also shortens its stay like the close area.
				m_AdSlideShowTimer += GameCtrl.TARGET_FRAME_RATE * 4;
			}
			else if (m_FadeType == FamilyAdData.FADE_TYPE.FADE_TYPE_CENTER)
			{
				m_OpenAdURL = m_AdListCenter[m_ShowAdIndexCenter].LinkURL;
			}
			else if (m_FadeType == FamilyAdData.FADE_TYPE.FADE_TYPE_BANNER)
			{
				m_OpenAdURL = m_AdListBanner[m_ShowAdIndexBanner].LinkURL;
			}
			StartCoroutine("procAdPush");
		}
	}

	//センター広告の閉じるボタン
	private void onPushAdCenterCloseButton()
	{
		// Dropping the image also keeps startAdCenterAnimation from running until a new image
		// loads.
		hideAd();
		m_AdImage = null;
	}

	//スライド広告の閉じるエリア
	private void onPushAdSlideCloseArea()
	{
		// The close area does not hide the ad directly; it advances the timer so adSlideAnimation
		// moves it out sooner.
		m_AdSlideShowTimer += GameCtrl.TARGET_FRAME_RATE * 4;
	}
}
