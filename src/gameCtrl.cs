/*
 * Holds the game's global state in one object that survives scene loads, and routes scene changes,
 * dialogs, the web view, sound, saving and purchase callbacks through it. Awake keeps the first
 * instance, gathers sibling components, loads the data tables and builds the save data and sound
 * tracks; any later copy destroys itself. changeScene starts the procChangeScene coroutine, which
 * fades the loading panel, parks or destroys the current scene root under m_CacheScene, then
 * either wakes a cached root or loads the scene additively. showDialog fills the dialog from its
 * table row and records m_DialogPhase, which onDialogOK, onDialogYes and onDialogNo later branch
 * on. Many private methods here have no caller in this class and are reached by SendMessage from
 * sibling components, panels and the web view callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;

using MiniJSON;
using UnityEngine;


public class GameCtrl : MonoBehaviourEx
{
	// アプリケーションバージョン
	public const float APPLICATION_VERSION = 1.08f;
	public static float m_AppVersion = APPLICATION_VERSION;

	// APIのURL（gate_N.phpを付けて使う）と地域
	public const string PROTOCOL_URL = NetworkCtrl.HOST_NAME;
	public const int REGION = 0;

	//画面幅
	public int SCREEN_WIDTH = 1136;

	//画面高さ
	public int SCREEN_HEIGHT = 640;

	// TargetFrame
	public static int TARGET_FRAME_RATE = 60;

	// タイムアウト設定
	public static float NETWORK_TIMEOUT = 30.0f;

	// 最大確率値と端数計算用値
	public static int m_RateMax = 10000;
	/// <summary>
	/// m_RateMax above is only a starting value: Awake replaces it with the RATE_MAX row of the
	/// define table as soon as that table is loaded.
	/// </summary>
	public static int FIXED_DECIMAL = 1000;

	// 商品情報用文字列
	public static string NOT_READY_PURCHASE_ITEM = "ready";						// BaseRequestManager.csで文字列"ready"を判定しているため変更する場合は、そちらも修正すること
	public static string NOT_SUPPORTED_PURCHASE_ITEM = "notsupported";				// BaseRequestManager.csで文字列"notsupported"を判定しているため変更する場合は、そちらも修正すること



	/////////////////////////////////////////
	//! @name		Singleton
	/////////////////////////////////////////

	// singletonのインスタンス
	private static GameCtrl _instance = null;

	/// <summary>
	/// singletonのインスタンス.
	/// </summary>
	public static GameCtrl Instance
	{
		// Stays null until the first GameCtrl has run Awake; after that it keeps pointing at that
		// first object, because any later copy destroys itself before assigning.
		get
		{
			return _instance;
		}
	}

	public static int GetMsType()
	{
		// Returns the Android value (1) on every platform; nothing is read from the running
		// device.
		return (int)MS_TYPE.MS_TYPE_ANDROID;
	}



	/////////////////////////////////////////
	//! @name		コンポーネント
	/////////////////////////////////////////

	[HideInInspector]	public GamePad			m_GamePad = null;			///< GamePad
	/// <summary>
	/// Parent for the cache: createCacheScene adds one empty child per scene name, and
	/// procChangeScene reparents suspended scene roots under that child.
	/// </summary>
	public GameObject       m_CacheScene = null;        ///< シーンのキャッシュ先
	/// <summary>
	/// Although serialized, whatever the inspector holds is replaced in Awake by a fresh
	/// GameSaveData.
	/// </summary>
	[SerializeField] public GameSaveData	m_GameSaveData = null;		///< Save/Load用データ



	/////////////////////////////////////////
	//! @name		データ
	/////////////////////////////////////////

	[HideInInspector]	public bool		m_IsInit = false;				///< 初期化完了


	/// <summary>
	/// Seeded from the save data in Awake and changed by changeSoundVolume; when false,
	/// getSoundVolume returns 0 for the matching tracks.
	/// </summary>
	[HideInInspector]	public bool		m_IsSound = false;				///< Sound ON/OFF
	[HideInInspector]	public bool		m_IsBgm = false;				///< Bgm ON/OFF

	/// <summary>
	/// doSaveGame clears this and only onGameSaveSuccess sets it again, so callers can poll it to
	/// learn that the last save reached the server.
	/// </summary>
	[HideInInspector]	public bool		m_FinishSave = false;			///< セーブ完了


	/// <summary>
	/// Both IDs are cleared on maintenance, account ban, session error and the
	/// connect-error-to-title path; startLogin only begins a login while m_SessionID is empty.
	/// </summary>
	[HideInInspector]	public string	m_DragonID = string.Empty;		///< ユーザ認証ID
	[HideInInspector]	public string 	m_SessionID = string.Empty;		///< セッションID

	[HideInInspector]	public bool		m_IsAnnounce = true;			///< お知らせ通知設定ON/OFF
	[HideInInspector]	public bool		m_IsEnableAddressSearch = true;	///< 現在は未使用
	[HideInInspector]	public bool		m_IsPreRegistration = false;	///< 事前登録フラグ
	[HideInInspector]	public string	m_UserRegistMailID = string.Empty;	///< Redemption

	[HideInInspector]	public bool		m_isNewInfomation = false;		///< お知らせ情報有無(データ表示用)

	/// <summary>
	/// Open is set by openWebView and cleared by closeWebView; Loading is cleared when the page
	/// reports "loadFinished"; Update uses both to decide when to show the view.
	/// </summary>
	[HideInInspector]	public bool		m_IsWebViewLoading = false;		///< WebViewロード中
	/// <summary>
	/// Also blocks the default branch of backScene, so the back key cannot change scenes while a
	/// page is up.
	/// </summary>
	[HideInInspector]	public bool		m_IsWebViewOpen = false;

	/// <summary>
	/// Set when the player picks resume on the first-play dialog; while it holds, OK on an input
	/// error reopens the resume-input dialog instead of doing nothing.
	/// </summary>
	[HideInInspector]	public bool		m_IsFirstGameDateResume = false;

	/// <summary>
	/// Set just before the registration check is restarted from the connect-error Yes answer.
	/// </summary>
	[HideInInspector]	public bool		m_IsUserRegistRequest = false;	///< ユーザ登録クリア確認チェック
	/// <summary>
	/// The scene in which the player chose to register; sendUserRegistMessage compares it with the
	/// current scene, and every scene change resets it to NONE.
	/// </summary>
	[HideInInspector]	public SCENE	m_UserRegistScene = SCENE.NONE;		///< ユーザ登録クリア確認シーン番号

	/// <summary>
	/// Set when a payment starts and cleared on save success or on payment failure, cancel or
	/// consume failure; while set, sendUserRegistMessage does not show the registration success
	/// dialog.
	/// </summary>
	[HideInInspector]	public bool		m_IsPurchase = false;			///< 課金確認チェック

	[HideInInspector]	public bool		m_IsBackendRequest = false;

	/// <summary>
	/// Holds only the date part of the last server timestamp; empty means no timestamp has been
	/// seen yet, so the first call to checkDateChanged can never flag a change.
	/// </summary>
	private string m_ServerDateTime = string.Empty;		///< ログインボーナスの基準日



	private int m_NumPresents;
	/// <summary>
	/// The last present count passed to checkNewPresents; the setter is private so only this class
	/// changes it.
	/// </summary>
	public int _numPresents
	{
		get {	return m_NumPresents;			}
		private set{	m_NumPresents = value;		}
	}

	private bool m_IsDateChanged;
	/// <summary>
	/// Once true it stays true until someone writes false through this setter; while true,
	/// changeScene sends every request other than TITLE and RESULT to TITLE instead.
	/// </summary>
	public bool _isDateChanged
	{
		get {	return m_IsDateChanged;			}
		set{	m_IsDateChanged = value;		}
	}

	private bool m_IsNewPresents;
	/// <summary>
	/// Sticky like _isDateChanged: checkNewPresents only ever sets it to true.
	/// </summary>
	public bool _isNewPresents
	{
		get {	return m_IsNewPresents;			}
		set{	m_IsNewPresents = value;		}
	}

	private bool m_isMaintenance;
	/// <summary>
	/// Set by procMaintenanceStarted and cleared by endMaintenance; a true value makes the next
	/// procMaintenanceStarted open the maintenance page at once.
	/// </summary>
	public bool _isMaintenance
	{
		get {	return m_isMaintenance;			}
		set{	m_isMaintenance = value;		}
	}


	private int m_accountBanState;
	/// <summary>
	/// 0 means no ban; otherwise it holds the error id received, which procAccountBan compares with
	/// the account-stop and account-invalid ids of NetworkCtrl.
	/// </summary>
	public int _accountBanState
	{
		get {	return m_accountBanState;		}
		set{	m_accountBanState = value;		}
	}


	private float m_ServerVersion;
	public float _serverVersion
	{
		get {	return m_ServerVersion;		}
		set{	m_ServerVersion = value;	}
	}

	private string m_AppDownloadPageURL;
	/// <summary>
	/// Opened with Application.OpenURL when procGameUpdateVersion is called while the update page
	/// is already showing.
	/// </summary>
	public string _appDownloadPageURL
	{
		get {	return m_AppDownloadPageURL;		}
		set{	m_AppDownloadPageURL = value;		}
	}

	private bool m_IsDebugSessionKill;
	/// <summary>
	/// Raised by the debug buttons near the end of this class; reading and clearing them is left to
	/// other components.
	/// </summary>
	public bool _isDebugSessionKill
	{
		get {	return m_IsDebugSessionKill;		}
		set{	m_IsDebugSessionKill = value;		}
	}

	private bool m_IsDebugConnectKill;
	public bool _isDebugConnectKill
	{
		get {	return m_IsDebugConnectKill;		}
		set{	m_IsDebugConnectKill = value;		}
	}

	private int m_UseCrystalCount;
	public int _useCrystalCount
	{
		get {	return m_UseCrystalCount;	}
		set{	m_UseCrystalCount = value;	}
	}



	/////////////////////////////////////////
	//! @name		パラメータ定義
	/////////////////////////////////////////

	public int	PLAYER_LEVEL_MAX { get { return this.getNumDefine(GAME_DEFINE.PLAYER_LEVEL_MAX); } }	///< プレイヤレベルの最大値
	/// <summary>
	/// Both level caps read the define table on every access; nothing is cached.
	/// </summary>
	public int	STAGE_LEVEL_MAX { get { return this.getNumDefine(GAME_DEFINE.STAGE_LEVEL_MAX); } }	///< ステージレベルの最大値



	/////////////////////////////////////////
	//! @name		パネル
	/////////////////////////////////////////

	public GameObject m_LoadingPanel = null;
	/// <summary>
	/// backScene refuses to act while this panel is active in the hierarchy, so an open dialog must
	/// be answered before the back key works again.
	/// </summary>
	public GameObject m_DialogPanel = null;
	public GameObject m_TutorialPanel = null;
	/// <summary>
	/// Shown while a request or web page is pending; showConnectPanel(false) only broadcasts a hide
	/// message and does not deactivate it here.
	/// </summary>
	public GameObject m_ConnectPanel = null;
	public GameObject m_LicensePanel = null;
	public GameObject m_UserRegistPanel = null;

	public GameObject m_DebugPanel = null;
	public UILabel m_DebugShowUniqueID = null;

	/// <summary>
	/// While this panel is active, backScene ignores the back key.
	/// </summary>
	public GameObject m_FreeAdPanel = null;	// free ad panel



	/////////////////////////////////////////
	//! @name		データベース
	/////////////////////////////////////////

	public CDb m_DBGameObj;
	/// <summary>
	/// All seven tables are built in Awake from their table names; the private ones are reached
	/// only through helpers such as getNumDefine, getString and getSoundName.
	/// </summary>
	public CDb m_DBData;
	public CDb m_DBArrow;
	private CDb m_DBDefine;
	private CDb m_DBSound;
	private CDb m_DBString;
	private CDb m_DBDialog;



	/////////////////////////////////////////
	//! @name		内部状態
	/////////////////////////////////////////

	private GameObject m_CurrentScene;
	/// <summary>
	/// Root object of the running scene; it is null between the park/destroy step of
	/// procChangeScene and the moment the new scene registers through createCacheScene.
	/// </summary>
	private SCENE m_CurrentSceneID;
	/// <summary>
	/// m_CurrentSceneID is only updated at the very end of procChangeScene, so during a transition
	/// it still names the scene being left.
	/// </summary>
	private SCENE m_PrevSceneID;
	private TutorialCtrl m_TutorialCtrl;
	/// <summary>
	/// Indexed by SOUND_TRACK values; initSoundTrack adds the tracks in enum order so that index
	/// and enum value match.
	/// </summary>
	private List<SoundCtrl> m_SoundTrack;
	/// <summary>
	/// Cache of loaded sound assets keyed by sound id; loadSound fills it and unloadSound drops
	/// entries.
	/// </summary>
	private Dictionary<int, UnityEngine.Object> m_SoundResCacheList;
	/// <summary>
	/// Decides whether procChangeScene parks the outgoing scene under the cache or destroys it; set
	/// by createCacheScene and forced true after a cached scene is resumed.
	/// </summary>
	private bool m_IsCache;
	/// <summary>
	/// True while the loading panel fades; set by showLoadingPanel and hideLoadingPanel, cleared
	/// only by the onFinishLoadingPanelFade message.
	/// </summary>
	private bool m_isFade;
	/// <summary>
	/// Guards against overlapping scene changes: backScene, sendUserRegistMessage and the
	/// maintenance and ban handlers check it.
	/// </summary>
	private bool m_IsSceneChanging;
	/// <summary>
	/// Id of the last dialog shown; onInput1 and onInput2 use it to decide which input field a
	/// typed value belongs to.
	/// </summary>
	[HideInInspector]	public int m_DialogID;
	/// <summary>
	/// Read by the dialog answer handlers; a showDialog call made from inside a handler overwrites
	/// it for the next answer.
	/// </summary>
	[HideInInspector]	public DIALOG_PHASE m_DialogPhase;
	/// <summary>
	/// The four input strings start null; validateInputData trims them, so they must have been set
	/// by clearInputState or the input callbacks first.
	/// </summary>
	private string m_InputMailAdress;
	private string m_InputPassword;
	private string m_InputNewPassword;
	private string m_InputOldPassword;
	/// <summary>
	/// Replaces the table text when a dialog of layout type 3 is shown.
	/// </summary>
	private string m_DialogText;
	public List<Dictionary<string, object>> m_PaymentItemList;
	private AppleReviewManager m_AppleReviewManager;
	public bool m_IsAppleReview;
	private RNManager m_RNManager;
	private MaintenanceCheckManager m_MaintenanceCheckManager;
	private VersionCheckManager m_VersionCheckManager;
	private CommandManager m_CommandManager;
	private WebViewObject m_WebView;
	private WEB_VIEW_STATE m_WebViewState;
	/// <summary>
	/// Stored margins that are applied only at the next openWebView, not to a page already open.
	/// </summary>
	private RectOffset m_WebViewMargins;
	private bool m_IsWebViewDraw;
	/// <summary>
	/// Built once in Awake from the operating system and device model strings.
	/// </summary>
	public string m_UserAgent;

	// シーン名
	private string[] c_ScemeName = new string[]
	{
		string.Empty, "Load", "Title", "Prologue", "Status", "Game", "Result", "Option", "Present", "End", "Debug"
	};

	// backボタン時の遷移先シーン
	private SCENE[] c_BackTargetSceneName = new SCENE[]
	{
		SCENE.END, SCENE.END, SCENE.END, SCENE.TITLE, SCENE.TITLE, SCENE.STATUS, SCENE.STATUS, SCENE.TITLE, SCENE.TITLE, SCENE.END, SCENE.TITLE
	};


	/// <summary>
	/// Order matters here: components and the web view are wired before the tables are loaded, and
	/// the tables must exist before RATE_MAX, the sound flags, the tutorial, the sound tracks and
	/// the language labels are read.
	/// </summary>
	private void Awake()
	{
		m_IsInit = false;
		m_IsCache = false;
		m_isFade = false;

		m_FinishSave = false;

		m_SessionID 					= string.Empty;

		m_PaymentItemList = new List<Dictionary<string, object>>();

		m_IsAnnounce = true;
		m_IsEnableAddressSearch = true;
		m_IsPreRegistration = false;
		m_UserRegistMailID = string.Empty;

		m_IsSceneChanging = false;

		m_IsWebViewOpen = false;
		m_IsWebViewLoading = false;
		m_IsWebViewDraw = false;
		m_WebViewState = WEB_VIEW_STATE.NONE;

		m_PrevSceneID = SCENE.NONE;

		m_isNewInfomation = false;

		m_IsUserRegistRequest = false;
		m_UserRegistScene = SCENE.NONE;

		m_IsFirstGameDateResume = false;

		m_IsPurchase = false;

		m_DialogText = string.Empty;

		m_IsAppleReview = false;

		m_ServerDateTime		= string.Empty;

		_numPresents		= 0;
		_isDateChanged		= false;
		_isNewPresents		= false;
		_useCrystalCount	= 0;
		_isMaintenance		= false;
		_accountBanState	= 0;
		_serverVersion		= 0.0f;
		_isDebugSessionKill = false;
		_isDebugConnectKill = false;

		m_WebViewMargins = new RectOffset();
		m_WebViewMargins.left = 0;
		m_WebViewMargins.right = 0;
		m_WebViewMargins.top = 0;
		m_WebViewMargins.bottom = 0;

	    // Runs on every instance, including a duplicate about to destroy itself.
	    Application.targetFrameRate = TARGET_FRAME_RATE;

		// Only the first GameCtrl survives; a later copy destroys its own GameObject.
		if (_instance != null)
		{
			// 2つめ以降のインスタンス、存在してはいけないのだよ・・・・・・
			Destroy(gameObject);
			// Returning here keeps a duplicate from creating a second set of tables, sound tracks
			// and web view hooks.
			return;
		}
		else
		{
			_instance = this;

			// 以降Sceneを移動しても破棄されなくなる（DontDestroyOnLoadに登録される
			UnityEngine.Object.DontDestroyOnLoad(gameObject);
		}

		// Every GetComponent below expects the component on this same GameObject, and
		// m_TutorialPanel must already be assigned, or later calls hit null.
		this.m_GamePad = this.GetComponent<GamePad>();
		this.m_TutorialCtrl = this.m_TutorialPanel.GetComponent<TutorialCtrl>();
		this.m_RNManager = this.GetComponent<RNManager>();
		this.m_WebView = this.GetComponent<WebViewObject>();
		this.m_AppleReviewManager = this.GetComponent<AppleReviewManager>();
		this.m_MaintenanceCheckManager = this.GetComponent<MaintenanceCheckManager>();
		this.m_VersionCheckManager = this.GetComponent<VersionCheckManager>();
		this.m_CommandManager = this.GetComponent<CommandManager>();

		// Messages from the loaded page come back through callbackWebView, which drives the
		// loading flag and the per-page reactions.
		this.m_WebView.Init(this.callbackWebView);

		// DB読み込み
		this.m_DBDefine = new CDb("db_define");
		// Each table is loaded by name through CDb; later lookups use row and column indexes into
		// these tables.
		this.m_DBGameObj = new CDb("db_gameobj");
		this.m_DBData = new CDb("db_data");
		this.m_DBArrow = new CDb("db_arrow");
		this.m_DBSound = new CDb("db_sound");
		this.m_DBString = new CDb("db_string");
		this.m_DBDialog = new CDb("db_dialog");

		//セーブデータを作っておく
		this.m_GameSaveData = new GameSaveData();

		// Replaces the default rate maximum with the table value, so code that reads m_RateMax
		// before this Awake sees 10000.
		GameCtrl.m_RateMax = getNumDefine(GAME_DEFINE.RATE_MAX);

		// Sound flags come from the saved options so the first playback already uses the player's
		// choice.
		m_IsSound = m_GameSaveData.m_SoundVolume;
		m_IsBgm = m_GameSaveData.m_BgmVolume;

		// チュートリアルを初期化
		this.m_TutorialCtrl.init(m_GameSaveData.m_TutorialNo);

		// Needs m_DBSound, because the sound cache capacity is taken from the table's row count.
		this.initSoundTrack();

		this.startAd();

		// Must follow the string table load, since the license button labels are read from it.
		this.languageSettings();

		this.m_UserAgent = "OS: " + SystemInfo.operatingSystem + "   Model: " + SystemInfo.deviceModel;

		Logger.log("GameCtrl::Awake() complete");
	}


	private void Start()
	{
		// Set in Start, so it only becomes true after this object's Awake and before its first
		// Update; other code can poll it to learn that setup finished.
		this.m_IsInit = true;
	}

	private void Update()
	{
		// Shows the web view once it is open and has finished loading; m_IsWebViewDraw stops
		// SetVisibility being called again every frame.
		if (this.m_IsWebViewOpen && !this.m_IsWebViewLoading && !this.m_IsWebViewDraw)
		{
			this.m_IsWebViewDraw = true;
			this.m_WebView.SetVisibility(true);
		}

		// back button
		if (Input.GetKeyDown( KeyCode.Escape))
		{
			// Unity reports the Android back button as KeyCode.Escape, so both the key and the
			// device button lead to backScene.
			this.backScene();
		}
	}


	void OnApplicationPause(bool pauseStatus)
	{
		// 復帰時
		if( !pauseStatus )
		{
			if(!string.IsNullOrEmpty(m_SessionID) && !string.IsNullOrEmpty(m_DragonID))
			{
			}
		}
	}

	private void languageSettings()
	{
		// ライセンス
		Transform tr_bg;
		UILabel l_label;
		// Label lookups use fixed child names, so renaming a button or its Label child under the
		// license panel leaves a null reference here.
		tr_bg = this.m_LicensePanel.transform.FindChild("ButtonAgree");
		l_label = tr_bg.FindChild("Label").GetComponent<UILabel>();
		l_label.text = getString(145);

		tr_bg = this.m_LicensePanel.transform.FindChild("ButtonDisagree");
		l_label = tr_bg.FindChild("Label").GetComponent<UILabel>();
		l_label.text = getString(146);

		tr_bg = this.m_LicensePanel.transform.FindChild("ButtonCloseUnder");
		l_label = tr_bg.FindChild("Label").GetComponent<UILabel>();
		l_label.text = getString(144);
	}

	// defineデータベースのヘルパーメソッド
	public int getNumDefine(int idx)
	{
		// Returns the NUM column of row idx in the define table; the level caps, rate maximum and
		// volume maxima all come through here.
		return m_DBDefine.getInt(idx, GAME_DEFINE.NUM);
	}
	public string getStrDefine(int idx)
	{
		// Same row lookup as getNumDefine, but reads the STRING column.
		return m_DBDefine.getStr(idx, GAME_DEFINE.STRING);
	}

	// stringデータベースのヘルパーメソッド
	public string getString(int idx)
	{
		// Reads the TEXT column of the string table, for example the license button labels set in
		// languageSettings.
		return m_DBString.getStr(idx, STRING.TEXT);
	}

	public string getSoundName(int sound_id)
	{
		// Ids of 0 or below give null, meaning no sound file; larger ids read the FNAME column of
		// the sound table.
		if (sound_id <= 0)
		{
			return null;
		}
		return m_DBSound.getStr(sound_id, SOUND.FNAME);
	}


	//シーン移行のヘルパーメソッド
	public void createCacheScene(SCENE scene_id, GameObject current_scene)
	{
		// Caching is the default, so a scene registered through this overload is parked rather
		// than destroyed when left.
		this.createCacheScene(scene_id, current_scene, true);
	}



	public void createCacheScene(SCENE scene_id, GameObject current_scene, bool is_cache)
	{
		// The scene id indexes the name array, for example STATUS (4) gives "Status"; NONE (0)
		// gives an empty name, so nothing is recorded, but m_IsCache is still updated below.
		string cache_name = c_ScemeName[(int)scene_id];

		if (string.IsNullOrEmpty(cache_name) == false)
		{
			// The holder child is created only once per scene name; later registrations of the
			// same scene reuse it.
			if (is_cache && m_CacheScene.transform.FindChild(cache_name) == null)
			{
				GameObject obj = new GameObject();
				obj.transform.parent = m_CacheScene.transform;
				obj.name = cache_name;
			}

			// シーンを格納しておく
			this.m_CurrentScene = current_scene;
		}

		// flag for cache
		this.m_IsCache = is_cache;
	}


	/// <summary>
	/// Runs as a coroutine started by changeScene; each wait below yields one frame at a time, so
	/// the fades and the scene load run across several frames.
	/// </summary>
	private IEnumerator procChangeScene(SCENE next_scene)
	{
		// 多重リクエスト禁止
		m_IsSceneChanging = true;

		// Cleared so a registration begun in the scene being left is not matched against the next
		// one.
		m_UserRegistScene = SCENE.NONE;

		string next_scene_name = c_ScemeName[(int)next_scene];
		// For STATUS this gives "Status" and "StatusSceneManager": the cache holder is named after
		// the scene and the parked root after its manager.
		string next_scene_manager_name = string.Format("{0}SceneManager", next_scene_name);

		// Looked up before the outgoing scene is parked; null means the target has never been
		// cached, so it will be loaded from scratch.
		Transform cached_next_scene = this.m_CacheScene.transform.FindChild(next_scene_name);

		// ローディングパネル開幕
		NGUITools.SetActive(m_LoadingPanel,true);
		// The icon is shown for every target except END.
		showLoadingPanel(next_scene != SCENE.END);

		// Waits until the loading panel reports that its fade-in finished through
		// onFinishLoadingPanelFade.
		while (this.m_isFade)
		{
			yield return null;
		}

		// Any in-game ad is closed before the scene is swapped out.
		hideFamilyAd();

		// keep current scene
		if (this.m_IsCache)
		{
			// Scene root names must contain "Scene": IndexOf returns -1 otherwise and Substring
			// then throws.
			string current_scene_base_name = this.m_CurrentScene.name;

			// "Scene" は文字数の不定があるので可
			int str_pos = current_scene_base_name.IndexOf("Scene");
			// "TitleSceneManager" gives "Title", the name of the holder child created by
			// createCacheScene, so the root is parked under the right holder.
			string current_scene_name = current_scene_base_name.Substring(0, str_pos);
			this.m_CurrentScene.transform.parent = this.m_CacheScene.transform.FindChild(current_scene_name).transform;

			// The parked scene gets onSuspend while it is still active under the cache.
			this.m_CurrentScene.SendMessage("onSuspend");

		}
		else
		{
			// A scene registered with is_cache false is destroyed; Unity completes the Destroy at
			// the end of the frame.
			Destroy(this.m_CurrentScene);
		}
		// Cleared so that, for a fresh load, m_CurrentScene stays null until the new scene calls
		// createCacheScene.
		this.m_CurrentScene = null;

		// 必要ないアセットデータの破棄
		unloadUnuseResource();

		// Forced collection runs after unused assets are released, while the loading panel hides
		// the pause.
		GC();

		// change scene
		if (cached_next_scene != null)
		{

			// The parked manager root is detached from the cache, reactivated and sent onResume
			// before the loading panel fades out.
			Transform cached_scene_transform = cached_next_scene.FindChild(next_scene_manager_name);
			this.m_CurrentScene = cached_scene_transform.gameObject;
			this.m_CurrentScene.transform.parent = null;
			this.m_CurrentScene.SetActive(true);

			this.m_CurrentScene.SendMessage("onResume");

			// Marked cached so the next scene change parks this scene again instead of destroying
			// it.
			this.m_IsCache = true;

			// Sceneの初期化が終わるのを待機」
			BaseSceneManager bsm = this.m_CurrentScene.GetComponent<BaseSceneManager>();
			// Waits for the resumed scene's BaseSceneManager to report that it finished its own
			// setup.
			while (bsm.isInit == false)
			{
				yield return null;
			}
		}
		else
		{
			// Additive loading keeps this object, the cache and the loading panel alive alongside
			// the new scene.
			AsyncOperation sync = Application.LoadLevelAdditiveAsync(next_scene_name);
			while (sync.isDone == false)
			{
				yield return null;
			}
		}

		// ローディングパネル消去
		hideLoadingPanel();

		// Waits for the fade-out to finish before the loading panel is deactivated.
		while (this.m_isFade)
		{
			yield return null;
		}

		NGUITools.SetActive(m_LoadingPanel,false);


		// change flag
		m_PrevSceneID = m_CurrentSceneID;
		m_CurrentSceneID = next_scene;

		// 多重リクエスト解除
		m_IsSceneChanging = false;
	}

	public void changeScene(SCENE next_scene)
	{
		// After a date change every target other than TITLE and RESULT is replaced by TITLE, for
		// example STATUS becomes TITLE.
		if (this._isDateChanged && next_scene != SCENE.TITLE && next_scene != SCENE.RESULT)
		{
			// The coroutine is started by name; nothing here checks m_IsSceneChanging, so callers
			// that must not overlap check isSceneChanging first.
			StartCoroutine("procChangeScene", SCENE.TITLE);
		}
		else
		{
			StartCoroutine("procChangeScene", next_scene);
		}
	}

	private void backScene()
	{
		bool is_back = true;
		// is_back becomes false on LOAD, GAME and RESULT, and while tutorial step 18 or an earlier
		// one is still pending.
		is_back &= (this.m_CurrentSceneID != SCENE.LOAD);
		is_back &= (this.m_CurrentSceneID != SCENE.GAME);
		is_back &= (this.m_CurrentSceneID != SCENE.RESULT);
		is_back &= (this.checkNeedTutorial(18) == false);	// バトル前に戻るチュートリアルは戻れる

		// Any pending connection, page load, scene change, open dialog or free ad panel swallows
		// the back key entirely.
		if( NetworkCtrl.Instance.m_IsConnecting || this.m_IsWebViewLoading || this.m_IsSceneChanging ||
			this.m_DialogPanel.activeInHierarchy || NGUITools.GetActive(this.m_FreeAdPanel))
		{
			return;
		}

		// 戻れるか否か
		if (!is_back && this.m_CurrentSceneID != SCENE.TITLE &&
			this.m_CurrentSceneID != SCENE.OPTION && this.m_CurrentSceneID != SCENE.PRESENT)
		{
			return;
		}





		// An open registration panel takes the back key first; on STATUS the start button stopped
		// by openUserRegistDialog is re-enabled before the cancel is sent.
		if (NGUITools.GetActive(this.m_UserRegistPanel) )
		{
			if (this.m_CurrentSceneID == SCENE.STATUS)
			{
				this.m_CurrentScene.SendMessage("playStartButton");
			}
			this.m_UserRegistPanel.SendMessage("onUserRegistCancelButton");
			return;
		}





		// TITLE, STATUS, OPTION and PRESENT handle back themselves through procBack; the default
		// branch serves the remaining scenes that got this far.
		switch( this.m_CurrentSceneID )
		{
			case SCENE.TITLE:
				this.m_CurrentScene.SendMessage("procBack");		// backボタンを殺すタイトルのteamSelectパネルだけ詳細を送る
				break;
			case SCENE.STATUS:
				this.m_CurrentScene.SendMessage("procBack");		// backボタンを殺す詳細を送る
				break;
			case SCENE.OPTION:
			case SCENE.PRESENT:
				this.m_CurrentScene.SendMessage("procBack");
				break;

			default:
				if (!this.m_IsWebViewOpen)
				{
					// 戻り先のシーン
					SCENE next_scene = c_BackTargetSceneName[(int)this.m_CurrentSceneID];

					if (next_scene == SCENE.TITLE)
					{
						// 2500 out of 10000 gives roughly a one-in-four chance of an interstitial
						// when backing out to the title.
						showSmaadInterstitial(2500);
					}

					this.changeScene(next_scene);
				}
				break;
		}
	}

	public SCENE getSceneIDFromName(string scene_name)
	{
		SCENE ret_scene_id = SCENE.NONE;
		// Linear, case-sensitive search over the scene names; "Game" gives GAME (5), and any
		// unknown name, as well as the empty name at index 0, gives NONE.
		for (int scemeNameNo = 0, n = c_ScemeName.Length; scemeNameNo < n; scemeNameNo++)
		{
			if( c_ScemeName[scemeNameNo].Equals(scene_name) == true)
			{
				ret_scene_id = (SCENE)scemeNameNo;
				break;
			}
		}

		return ret_scene_id;
	}

	/// <summary>
	/// デイリープレゼントの日替わり判定
	/// </summary>
	/// <param name="in_date">yyyy-mm-dd hh:mm:ss</param>
	/// <returns></returns>
	public bool checkDateChanged(string in_date)
	{
		// 日にちだけいただく
		string currentDate = in_date.Split(' ')[0];

		// 初回以外の日にちチェック
		if( this.m_ServerDateTime != string.Empty )
		{
			// The first call only records the date; later calls set the flag when the date part
			// differs, for example stored "A" followed by "B".
			if( !(this.m_ServerDateTime.Equals(currentDate)))
			{
				this._isDateChanged = true;
			}
		}

		// The new date is stored even when the flag is already set, and the return value is the
		// sticky flag, not just the result of this call.
		m_ServerDateTime = currentDate;
		return this._isDateChanged;
	}

	/// <summary>
	/// プレゼントの在庫数判定
	/// </summary>
	/// <param name="in_numPresents"></param>
	public bool checkNewPresents(int in_numPresents)
	{
		// Only an increase counts as new: stored 3 and received 5 sets the flag, while received 2
		// just lowers the stored count to 2.
		if( this._numPresents < in_numPresents )
		{
			this._isNewPresents = true;
		}

		this.m_NumPresents = in_numPresents;
		return this._isNewPresents;
	}

	/// <summary>
	/// ユーザ登録ダイアログを開く
	/// </summary>
	public void openUserRegistDialog()
	{
		// 強制的に始めから操作出来なくしておく
		if (this.m_CurrentSceneID == SCENE.STATUS)
		{
			// Only STATUS has its start button stopped; then the parent of the registration panel,
			// not the panel itself, is activated.
			this.m_CurrentScene.SendMessage("stopStartButton");
		}

		// ユーザ登録ダイアログ（復帰ダイアログも含む) 開く
		NGUITools.SetActiveSelf(this.m_UserRegistPanel.transform.parent.gameObject, true);
	}


	/// <summary>
	/// ユーザ登録ダイアログを閉じる
	/// </summary>
	public void closeUserRegistDialog()
	{
		// Does not hide the panel; it only forwards the close to the title scene or re-enables the
		// STATUS start button.
		if (this.m_CurrentSceneID == SCENE.TITLE)
		{
			this.m_CurrentScene.SendMessage("closeUserRegistDialog");
		}
		else if (this.m_CurrentSceneID == SCENE.STATUS)
		{
			// スタートボタン操作を再開する
			this.m_CurrentScene.SendMessage("playStartButton");
		}
	}

	public SCENE getCurrentSceneID()
	{
		return m_CurrentSceneID;
	}


	public SCENE getPrevSceneID()
	{
		return m_PrevSceneID;
	}


	public bool isSceneChanging()
	{
		// True from the first line of procChangeScene until its last line.
		return m_IsSceneChanging;
	}

	/// <summary>
	/// ユーザ登録状態確認リクエスト開始
	/// </summary>
	public void startCheckUserRegist()
	{
		// Needs a CheckUserRegist component on this same GameObject.
		this.GetComponent<CheckUserRegist>().checkStart();
	}


	/// <summary>
	/// ユーザ登録状態確認
	/// </summary>
	/// <returns>True: 活動可能, False: 復帰ダイアログ表示中</returns>
	public bool sendUserRegistMessage()
	{
		bool is_no_active = false;

		// Returns false throughout a scene change, and when a registration started in this scene
		// is held back because a purchase is pending.
		if (!this.m_IsSceneChanging)
		{
			// A registration begun in this scene, with no purchase pending, gets the success
			// dialog; its OK answer later notifies the scene.
			if (!m_IsPurchase && this.m_UserRegistScene == this.m_CurrentSceneID)
			{
				is_no_active = true;
				this.showDialog(DIALOG.USER_REGIST_SUCCESS, DIALOG_PHASE.USER_REGIST_SUCCESS);		// 正常に登録されているので操作可能にする

			}

			// With no registration pending, the check result goes straight to TITLE, STATUS or
			// OPTION; other scenes are not told.
			if (m_UserRegistScene == SCENE.NONE )
			{
				is_no_active = true;
				// CheckUserRegistで現在のシーンが動的に変わるので代わりに条件付きで送る
				if ((this.m_CurrentSceneID == SCENE.TITLE) || (this.m_CurrentSceneID == SCENE.STATUS) ||
					(this.m_CurrentSceneID == SCENE.OPTION))
				{
					this.m_CurrentScene.SendMessage("onUserRegistCheckSuccess");
				}
			}
		}
		return is_no_active;
	}

	/// <summary>
	/// アセットの破棄
	/// </summary>
	public static void unloadUnuseResource()
	{
		// Starts Unity's release of assets with no remaining references; the returned operation is
		// not waited on.
		Resources.UnloadUnusedAssets();
	}


	public static void GC()
	{
		// 強制ガベージコレクション
		System.GC.Collect();
		// The second Collect reclaims objects whose finalizers ran during
		// WaitForPendingFinalizers.
		System.GC.WaitForPendingFinalizers();
		System.GC.Collect();
	}


	public static float getAngleInZ(Vector3 start_pos, Vector3 target_pos)
	{
		float v_x = target_pos.x - start_pos.x;
		float v_y = target_pos.y - start_pos.y;

		// Atan2 yields the angle in radians in the range -π to π; 57.29578 is 180/π, so the result
		// lies between -180 and 180 degrees.
		float radian = Mathf.Atan2(v_y, v_x);
		float degree = 57.29578f * radian;

		// From (0,0) to (0,1) this returns 90; from (1,0) to (0,0) it returns 180.
		return degree;
	}

	public void doSaveGame()
	{
		// Completion is reported by onGameSaveSuccess or onGameSaveFailed, and only the success
		// handler sets this back to true.
		m_FinishSave = false;

		//各データを登録し、
		m_GameSaveData.doSaveGameData();

		//セーブ
		string jsonSaveString = MiniJSON.Json.Serialize( m_GameSaveData.getGameDataDic());
		// The dictionary form is serialized to JSON with MiniJSON and sent together with the raw
		// save data object.
		Logger.log("json: " + jsonSaveString);
		GetComponent<GameSaveManager>().startGameSave(m_GameSaveData.getGameData(), jsonSaveString);
	}


	public void LoadParam(Dictionary<string, object> game_param)
	{
		m_GameSaveData.LoadGameParam(game_param);
	}

	public void doLoadSaveGame(byte[] data)
	{
		m_GameSaveData.resumeGameSaveData(data);
	}

	// メールアドレスとパスワードの入力チェック
	private bool validateInputData()
	{
		// Trimmed values are written back, so the later startRegist call receives them without
		// surrounding spaces.
		this.m_InputMailAdress = this.m_InputMailAdress.Trim();
		this.m_InputPassword = this.m_InputPassword.Trim();

		if (string.IsNullOrEmpty(this.m_InputMailAdress) || string.IsNullOrEmpty(this.m_InputPassword))
		{
			Logger.log("[ERROR] validateInputData: 空白のみ");
			return false;
		}

		// Exactly one '@' is required; "a@b@c" fails here before the character check.
		if (countChar(this.m_InputMailAdress, '@') != 1)
		{
			Logger.log("[ERROR] validateInputData: @が１個未満 or ２個以上");
			return false;
		}

		if (!Regex.Match(this.m_InputMailAdress, @"^[a-zA-Z0-9\@\.\_\-]+$").Success)
		{
			Logger.log("[ERROR] validateInputData: メールアドレスが不正");
			return false;
		}


		// The password may hold only ASCII letters and digits, with no symbols.
		if (!Regex.Match(this.m_InputPassword, @"^[a-zA-Z0-9]+$").Success)
		{
			Logger.log("[ERROR] validateInputData: パスワードが不正");
			return false;
		}

		return true;
	}

	public int countChar(string str, char target)
	{
		// Counts occurrences by the length lost when the character is removed: "a@b@c" is 5 long,
		// 3 after removal, giving 2.
		return str.Length - str.Replace(target.ToString(), string.Empty).Length;
	}


	public void startLogin()
	{
		// UniqueID生成
		if (string.IsNullOrEmpty(this.m_GameSaveData.m_unique_id))
		{
			// Without a saved unique id one is requested first; login is not started in that same
			// call.
			this.GetComponent<LoginManager>().requestUniqueId();
		}

		// Login開始
		else if( string.IsNullOrEmpty(m_SessionID))
		{
			// With both a unique id and a session already present, the method does nothing.
			this.GetComponent<LoginManager>().startLogin();
		}

	}

	public void checkMaintenance()
	{
		// Each check manager is started here and its result polled through the matching
		// isCheck...Success method.
		m_MaintenanceCheckManager.startMaintenanceCheck();
	}

	public bool isCheckMaintenanceSuccess()
	{
		return m_MaintenanceCheckManager._isSuccess;
	}


	public void checkGameVersion()
	{
		m_VersionCheckManager.startVersionCheck();
	}

	public bool isCheckGameVersionSuccess()
	{
		return m_VersionCheckManager._isSuccess;
	}


	public void checkAppleReview()
	{
		this.m_AppleReviewManager.startAppleReview();
	}


	public bool isCheckAppleReviewSuccess()
	{
		return this.m_AppleReviewManager._isSuccess;
	}


	public CommandManager getCommandManager()
	{
		return this.m_CommandManager;
	}


	public void getGoodsList()
	{
		// The connect panel is hidden again by onGetGoodsListSuccess or onGetGoodsListFailed.
		showConnectPanel(true);

		PurchaseManager purchase_manager = this.GetComponent<PurchaseManager>();

		purchase_manager.getProductList();
	}

	public List<InAppPurchase.GoodsData> getGoodsListData()
	{
		PurchaseManager purchase_manager = this.GetComponent<PurchaseManager>();
		return purchase_manager.getGoodsListData();
	}


	/// <summary>
	/// 決済処理を開始する
	/// </summary>
	/// <param name="product_idx"></param>
	/// <returns></returns>
	public void startPurchase(int product_idx)
	{
		PurchaseManager purchase_manager = this.GetComponent<PurchaseManager>();

		// When the store refuses payments, a dialog with phase NONE is shown and no payment
		// starts.
		if ( purchase_manager.checkCanMakePayment() == false )
		{
			this.showDialog(22, DIALOG_PHASE.NONE );
		}
		else
		{
			showConnectPanel(true);
			purchase_manager.startPayment(product_idx);

			// Marks the purchase as pending; save success, payment failure, cancel or consume
			// failure clear it.
			this.m_IsPurchase = true;
		}
	}


	public void startLoginPurchase()
	{
		Debug.Log("**** startLoginPurchase ****");

		// 初回リクエストでストア側を起動しておくとエラーが発生するため、事前に商品情報リクエストを行っておく
		this.getGoodsList();

		// The coroutine only polls until the goods list is non-null and then ends; the code below
		// runs at once without waiting for it.
		this.StartCoroutine("waitGetGoodsList");

		// 購入情報をもらった時点での購入可能判定
		PurchaseManager purchase_manager = GetComponent<PurchaseManager>();
		// The result of this check is only logged.
		if ( purchase_manager.checkCanMakePayment() == true )
		{
			Debug.Log("*** enable purchase ***");
		}

		Debug.Log("**** end startLoginPurchase ****");

		// PUSH通知の有効化　と　Tokenの発行~受け取り
		this.SendMessage("onStartRegistToken");
	}

	// PurchaseManagerからの決済サポートチェック結果（購入時はcheckCanMakePaymentで判定する）
	private void onFinishPaymentSupportCheck(bool is_supported)
	{
		// Only logs; purchase decisions use checkCanMakePayment instead.
		Debug.Log("*** payment supported: " + is_supported + " ***");
	}

	private IEnumerator waitGetGoodsList()
	{
		for (;;)
		{
			// Polls once per frame and has no time limit; it keeps running while the list stays
			// null.
			if (Instance.getGoodsListData() != null)
			{
				break;
			}
			yield return null;
		}
	}

	// loading表示/非表示
	private void showLoadingPanel(bool is_show_icon)
	{
		// The flag is raised before the message so procChangeScene waits even if the panel reacts
		// a frame late.
		this.m_isFade = true;
		this.m_LoadingPanel.SendMessage("onStartFadeIn", is_show_icon);
	}
	private void hideLoadingPanel()
	{
		this.m_isFade = true;
		this.m_LoadingPanel.SendMessage("onStartFadeOut");
	}

	private void onFinishLoadingPanelFade(bool is_disable)
	{
		// Clears the fade flag for both fade-in and fade-out; the argument is not used.
		this.m_isFade = false;
	}




	/// <summary>
	/// connectパネルの表示/非表示
	/// </summary>
	/// <param name="is_on"></param>
	public void showConnectPanel(bool is_on)
	{
		if (is_on)
		{
			NGUITools.SetActive(this.m_ConnectPanel,true);
			// DontRequireReceiver keeps the broadcast from failing when no child handles the
			// message.
			this.m_ConnectPanel.BroadcastMessage("onConnectShow", SendMessageOptions.DontRequireReceiver);	// WEBView時の影部分を殺す為に、子から呼ばれないといけない
		}
		else
		{
			this.m_ConnectPanel.BroadcastMessage("onConnectHide", SendMessageOptions.DontRequireReceiver);	// 通信終了後に呼ばれます
		}
	}


	public void startAd()
	{
		Binder.instance.startSmaad();
	}

	public void showAd()
	{
		Binder.instance.showSmaadView();
	}

	public void showSmaadInterstitial(int rate)
	{
		// Random.Range(0,1) times 10000 and truncated gives a roll of 0 to 10000, so rate is a
		// chance out of 10000: 0 never shows the ad, 2500 shows it when the roll is below 2500.
		if (rate > (int)(UnityEngine.Random.Range(0f, 1.0f) * 10000f))
		{
			this.showAd();
		}
	}


	/// <summary>
	/// Family webviewを表示する
	/// </summary>
	/// <param name="adType"></param>
	/// <param name="isCertainty">booleanであると特定ドメインではアドレスバー表示無し、ではなくどんな場合でも表示されない</param>
	public void showFamilyAd(FamilyAdData.FADE_TYPE adType, bool isCertainty)
	{
		GetComponent<InGameAd>().showAd(adType, isCertainty);
	}


	/// <summary>
	/// 広告のロードが成功したかフラグを返す
	/// </summary>
	/// <returns></returns>
	public bool IsFamilyAdShowSuccess()
	{
		return GetComponent<InGameAd>().IsAdShowSuccess();
	}


	/// <summary>
	/// 画像の読み込みが終わったかどうかのフラグを返す
	/// </summary>
	/// <returns></returns>
	public bool IsFamilyAdImageLoading()
	{
		return GetComponent<InGameAd>().IsAdImageLoading();
	}

	/// <summary>
	/// 画像が全て出揃って表示されたタイミングで時間経過アニメをさせる
	/// </summary>
	public void startAnimationFamilyAdCenter()
	{
		GetComponent<InGameAd>().startAdCenterAnimation();
	}

	/// <summary>
	/// 広告を閉じる
	/// </summary>
	public void hideFamilyAd()
	{
		// Also called at the start of every scene change.
		GetComponent<InGameAd>().hideAd();
	}


	public void showDialog(int dialog_id, DIALOG_PHASE phase)
	{
		// Targets this object by default, so the answer handlers onDialogOK, onDialogYes and
		// onDialogNo here receive the reply.
		this.showDialog(dialog_id, phase, this.gameObject);
	}


	public void showDialog(int dialog_id, DIALOG_PHASE phase, GameObject message_target)
	{
		// An open dialog is closed and its animations reset first, so a new dialog always replaces
		// the old one.
		if (m_DialogPanel.activeSelf)
		{
			this.closeDialogPanel();
		}

		if (NGUITools.GetActive(m_UserRegistPanel))
		{
			m_UserRegistPanel.SendMessage("closeUserRegistDialog");
		}

		// Table Data
		string title	= this.m_DBDialog.getStr(dialog_id, DIALOG.TITLE);
		string message	= this.m_DBDialog.getStr(dialog_id, DIALOG.TEXT);
		// The TYPE column picks layout and inputs: 1 and 2 sit at the top with inputs, 2 having
		// only one, 3 shows m_DialogText without inputs, 0 or below has no inputs.
		int message_pos	= this.m_DBDialog.getInt(dialog_id, DIALOG.TYPE);
		int num_button	= this.m_DBDialog.getInt(dialog_id, DIALOG.BUTTON_NUM);
		string ok_text	= this.m_DBDialog.getStr(dialog_id, DIALOG.BUTTON_1);
		string no_text	= this.m_DBDialog.getStr(dialog_id, DIALOG.BUTTON_2);

		// Objects
		Transform tr_dialog					= this.m_DialogPanel.transform.FindChild("Dialog").transform;
		Transform tr_msg_label				= tr_dialog.FindChild("MessageLabel").transform;
		Vector3 fix_pos = new Vector3();

		tr_dialog.FindChild("TitleLabel").GetComponent<UILabel>().text	= title;
		tr_msg_label.GetComponent<UILabel>().text						= message;

		switch( message_pos )
		{
			// Types 1 and 2 place the label at y 104 with a top pivot; every other type, 3
			// included, centres it at y 16.
			case 1:
			case 2:
				tr_msg_label.GetComponent<UILabel>().pivot = UIWidget.Pivot.Top;
				fix_pos = tr_msg_label.localPosition;
				fix_pos.y = 104;
				tr_msg_label.localPosition = fix_pos;
				break;
			default:
				tr_msg_label.GetComponent<UILabel>().pivot = UIWidget.Pivot.Center;
				fix_pos = tr_msg_label.localPosition;
				fix_pos.y = 16;
				tr_msg_label.localPosition = fix_pos;
				break;
		}


		GameObject obj_ok_button	= tr_dialog.FindChild("OKButton").gameObject;
		GameObject obj_yesno_button	= tr_dialog.FindChild("YESNOButton").gameObject;

		GameObject input_box		= tr_dialog.FindChild("InputBox").gameObject;





		// 入力ボックスの初期化
		if (message_pos == 3)
		{
			// ユーザ登録完了時なので逆に書き換える
			tr_dialog.FindChild("MessageLabel").GetComponent<UILabel>().text	= m_DialogText;
			// 入力ボックスの非表示
			NGUITools.SetActive(input_box, false);
		}
		else if (message_pos > 0)
		{
			// 入力ボックスの表示
			GameObject input1 = input_box.transform.FindChild("Input1").gameObject;
			GameObject input2 = input_box.transform.FindChild("Input2").gameObject;
			UIInput input_obj1 = input1.GetComponent<UIInput>();
			UIInput input_obj2 = input2.GetComponent<UIInput>();

			// Both inputs are cleared and reset to plain text so values or keyboard types from an
			// earlier dialog do not carry over.
			NGUITools.SetActive(input_box, true);

			input_obj1.text = string.Empty;
			input_obj1.selected = false;			// フォーカスを失わせておかないと
			input_obj1.isPassword = false;
			input_obj1.type = UIInput.KeyboardType.Default;

			input_obj2.text = string.Empty;
			input_obj2.selected = false;
			input_obj2.isPassword = false;
			input_obj2.type = UIInput.KeyboardType.Default;

			// 片側のみ/EMAIL分岐
			if( message_pos == 2)
			{
				// Layout type 2 hides the second field, leaving a single input.
				NGUITools.SetActive(input2, false);
			}
			else if( dialog_id == DIALOG.REGIST_INPUT )
			{	//プリレジ登録
				// Only the REGIST_INPUT dialog switches the first field to the e-mail keyboard.
				input_obj1.type = UIInput.KeyboardType.EmailAddress;
			}

		}
		else
		{
			NGUITools.SetActive(input_box, false);
		}

		// 各ボタンの初期化
		GameObject obj_button = null;
		// A button count other than 1 or 2 leaves both button groups in whatever state they were
		// in before.
		switch( num_button )
		{
			case 1:
				NGUITools.SetActive(obj_ok_button,true);

				// OKボタン
				obj_button = obj_ok_button.transform.FindChild("Button").gameObject;
				obj_button.GetComponent<UIButtonMessage>().target = message_target;
				obj_button.transform.FindChild("Label").GetComponent<UILabel>().text = ok_text;

				// YESNOボタンを殺す
				NGUITools.SetActive(obj_yesno_button, false);
				break;

			case 2:
				NGUITools.SetActive(obj_yesno_button,true);

				// Yesボタン
				GameObject obj_yes_button = obj_yesno_button.transform.FindChild("YesButton").gameObject;
				obj_yes_button.GetComponent<UIButtonMessage>().target = message_target;
				obj_yes_button.transform.FindChild("Label").GetComponent<UILabel>().text = ok_text;

				// Noボタン
				GameObject obj_no_button = obj_yesno_button.transform.FindChild("NoButton").gameObject;
				obj_no_button.GetComponent<UIButtonMessage>().target = message_target;
				obj_no_button.transform.FindChild("Label").GetComponent<UILabel>().text = no_text;

				// OKボタンを殺す
				NGUITools.SetActive(obj_ok_button, false);
				break;
		}

		NGUITools.SetActiveSelf(this.m_DialogPanel, true);
		// Id and phase are stored only after the dialog is built, and the next answer handler
		// reads them.
		this.m_DialogID = dialog_id;
		this.m_DialogPhase = phase;

		if (this.m_CurrentSceneID == SCENE.STATUS)
		{
			// スタートボタン操作を止める
			this.m_CurrentScene.SendMessage("stopStartButton");
		}
	}

	public void closeDialogPanel()
	{
		// The scale and alpha tweens are reset and re-enabled so the next dialog plays its opening
		// animation again.
		if (this.m_DialogPanel.activeSelf)
		{
			// アニメを戻しておく初期化
			GameObject tr_dialog = this.m_DialogPanel.transform.FindChild("Dialog").gameObject;
			TweenScale tween_dialog = tr_dialog.GetComponent("TweenScale") as TweenScale;

			GameObject tr_bg = this.m_DialogPanel.transform.FindChild("BlackBg").gameObject;
			TweenAlpha tween_bg = tr_bg.GetComponent("TweenAlpha") as TweenAlpha;

			tween_dialog.Reset();
			tween_dialog.enabled = true;

			tween_bg.Reset();
			tween_bg.enabled = true;

			NGUITools.SetActiveSelf(this.m_DialogPanel, false);
		}
	}

	public void setDialogText(string in_text )
	{
		// Kept until replaced; any later dialog of layout type 3 shows this text instead of its
		// table text.
		this.m_DialogText = in_text;
	}


	private void clearInputState()
	{
		this.m_InputMailAdress		= string.Empty;
		this.m_InputPassword		= string.Empty;
		this.m_InputNewPassword		= string.Empty;
		this.m_InputOldPassword		= string.Empty;
	}


	/// <summary>
	/// メンテナンス中の時のリダイレクト先
	/// </summary>
	public void procMaintenanceStarted()
	{
		// The session is dropped in every case, even when the scene is changing and nothing else
		// happens.
		this.m_DragonID = string.Empty;
		this.m_SessionID = string.Empty;

		// ユーザセッションの無効化
		if( this.m_CurrentSceneID == SCENE.TITLE || this.m_CurrentSceneID == SCENE.NONE )
		{
			this._isMaintenance = true;	// このままデータ送信
		}

		// メンテNowでブラウザを上げる
		if( this._isMaintenance )
		{
			// Tutorial, news, dialog and registration overlays are closed before the page opens so
			// none of them stays above the web view.
			this.m_TutorialCtrl.closeTutorialPanel(false);
			this.m_CurrentScene.SendMessage("closeNewsInfoPanel");		// ブラウザが消えないようにかぶせる奴を尻尾から降ろす
			this.m_CurrentScene.SendMessage("onMaintenance");

			this.closeWebView();	// 開いていたら閉じる
			this.closeDialogPanel();
			this.m_UserRegistPanel.SendMessage("closeUserRegistDialog");
			this.m_CurrentScene.SendMessage("setActiveTitleButton", false);

			this.setWebViewBackgroundColor(0, 0, 0, 192);
			// Margins are set before openWebView because they are applied only when a page is
			// opened.
			this.setWebViewMargins(0, 0, 0, 0);
			this.openWebView(WebViewData.MAINTENANCE_URL, WEB_VIEW_STATE.MAINTENANCE);
		}

		// ゲーム内NOWで登録画面に戻す
		else if( !this.m_IsSceneChanging )
		{
			this.changeScene(SCENE.TITLE);
			this._isMaintenance = true;
		}
	}

	public void endMaintenance()
	{
		// Only the maintenance and account-stop pages are closed here; an open account-invalid
		// page is left as it is.
		if( this.m_WebViewState == WEB_VIEW_STATE.MAINTENANCE ||
			this.m_WebViewState == WEB_VIEW_STATE.ACCOUNT_STOP )	// webViewを開いているなら閉じる（メンテ、アカウントBAN）
		{
			this.closeWebView();
			this.m_CurrentScene.SendMessage("setActiveTitleButton", true);

			// ban_stateを元に戻しておく
			this._isMaintenance = false;
			this._accountBanState = 0;	// BAN前の数値が戻せないので元に数値に戻す
		}
	}




//--- バージョン更新 --------------

	public void procGameUpdateVersion()
	{
		// 更新ページを開いている場合はダウンロードページへ
		if( this.m_WebViewState == WEB_VIEW_STATE.GAME_UPDATE )
		{
			Application.OpenURL(this._appDownloadPageURL);
		}
		else
		{
			this.m_TutorialCtrl.closeTutorialPanel(false);
			this.m_CurrentScene.SendMessage("closeNewsInfoPanel");		// ブラウザが消えないようにかぶせる奴を尻尾から降ろす
			this.m_CurrentScene.SendMessage("onGameUpdate");

			this.closeWebView();	// 開いていたら閉じる
			this.closeDialogPanel();
			this.m_UserRegistPanel.SendMessage("closeUserRegistDialog");
			this.m_CurrentScene.SendMessage("setActiveTitleButton", false);

			this.setWebViewBackgroundColor(0, 0, 0, 192);
			this.setWebViewMargins(0, 0, 0, 0);
			this.openWebView(WebViewData.GAME_UPDATE_VERSION, WEB_VIEW_STATE.GAME_UPDATE);
		}
	}

//--- BAN専用 --------------

	public void procAccountBan(int in_accountBanErrorId)
	{
		// As with maintenance, the session is dropped in every case.
		this.m_DragonID = string.Empty;
		this.m_SessionID = string.Empty;


		// ユーザセッションの無効化
		if( this.m_CurrentSceneID == SCENE.TITLE || this.m_CurrentSceneID == SCENE.NONE )
		{
			this._accountBanState = in_accountBanErrorId;	// このままデータ送信
		}

		// アカウント凍結でブラウザを上げる
		if( this._accountBanState == NetworkCtrl.ERROR_ID_ACCOUNT_STOP || this._accountBanState == NetworkCtrl.ERROR_ID_ACCOUNT_INVALID )
		{
			this.m_TutorialCtrl.closeTutorialPanel(false);
			this.m_CurrentScene.SendMessage("closeNewsInfoPanel");		// ブラウザが消えないようにかぶせる奴を尻尾から降ろす
			this.m_CurrentScene.SendMessage("onAccountBan");

			this.closeWebView();	// 開いていたら閉じる
			this.closeDialogPanel();
			this.m_UserRegistPanel.SendMessage("closeUserRegistDialog");
			this.m_CurrentScene.SendMessage("setActiveTitleButton", false);

			this.setWebViewBackgroundColor(0, 0, 0, 192);
			this.setWebViewMargins(0, 0, 0, 0);
			if( this._accountBanState == NetworkCtrl.ERROR_ID_ACCOUNT_STOP )
			{
				this.openWebView(WebViewData.ACCOUNT_STOP_URL, WEB_VIEW_STATE.ACCOUNT_STOP);
			}
			else if( this._accountBanState == NetworkCtrl.ERROR_ID_ACCOUNT_INVALID )
			{
				this.openWebView(WebViewData.ACCOUNT_INVALID_URL, WEB_VIEW_STATE.ACCOUNT_INVALID);
			}
		}

		// ゲーム内NOWで登録画面に戻す
		else if( !this.m_IsSceneChanging )
		{
			this.changeScene(SCENE.TITLE);
			this._accountBanState = in_accountBanErrorId;
		}
	}



	
	public void openWebView(string url, WEB_VIEW_STATE state)
	{
		// The state set here decides how callbackWebView reacts to this page's messages.
		this.m_WebViewState = state;
		this.m_IsWebViewOpen = true;
		this.m_IsWebViewLoading = true;
		this.m_IsWebViewDraw = false;


		// 間隔を変更
		this.m_WebView.SetMargins(
			m_WebViewMargins.left,
			m_WebViewMargins.top,
			m_WebViewMargins.right,
			m_WebViewMargins.bottom);

		// ローディング中は表示しない（ロードリクエスト投げて即時表示するとシロが見える
		this.m_WebView.LoadURL(url);


		// m_IsWebViewDraw was just cleared, so visibility is left to Update after the page reports
		// loadFinished.
		if (this.m_IsWebViewDraw)
		{
			this.m_WebView.SetVisibility(true);
		}

		// The connect panel stays up while the page is open; closeWebView hides it.
		this.showConnectPanel(true);
	}


	public void closeWebView()
	{
		// m_IsWebViewLoading is left as it is; only the open flag and state are reset.
		this.showConnectPanel(false);
		
		this.m_IsWebViewOpen = false;
		this.m_WebViewState = WEB_VIEW_STATE.NONE;

		this.m_WebView.SetVisibility(false);

		// Loading a blank page clears the previous content so it cannot show briefly when the view
		// is next opened.
		this.m_WebView.LoadURL("about:blank");
	}

	public WEB_VIEW_STATE getWebViewState()
	{
		return this.m_WebViewState;
	}

	public void setWebViewBackgroundColor(int r, int g, int b, int a)
	{
		this.m_WebView.setBackgroundColor(r,g,b,a);
	}


	/// <summary>
	/// Values are only stored; openWebView applies them to the next page.
	/// </summary>
	public void setWebViewMargins(int left, int top, int right, int bottom)
	{
		this.m_WebViewMargins.left = left;
		this.m_WebViewMargins.right = right;
		this.m_WebViewMargins.top = top;
		this.m_WebViewMargins.bottom = bottom;
	}

	private void callbackWebView(string msg)
	{

		//共通処理
		if (msg.Contains("loadFinished"))
		{
			m_IsWebViewLoading = false;
		}



		switch (this.m_WebViewState)
		{
			case WEB_VIEW_STATE.MAINTENANCE:
				// After maintenance ends, a player who has not yet agreed to the license is
				// checked for maintenance again; otherwise login starts at once.
				if (msg.Contains("maintenance_update") == true)
				{
					// メンテナンスが解除された、タイトル画面に戻す
					this.endMaintenance();

					// タイトルシーンにいる時にメンテ開始した場合は 一瞬にして応答が返って来ているので「開始」ボタンが無効化されたままになるため
					// 又、利用規約の表示状態にしておく必要もある（していない場合は誤って利用規約後のセーブデータが上書きされてしまう可能性有り
					if( this.m_GameSaveData.m_EULAgreement == false )
					{
						this.checkMaintenance();
					}
					else
					{
						this.startLogin();
					}
				}
				break;

			case WEB_VIEW_STATE.GAME_UPDATE:
				// Calling procGameUpdateVersion with the update page open leads to the download
				// URL.
				if (msg.Contains("game_update") == true)
				{
					this.procGameUpdateVersion();
				}
				break;


			case WEB_VIEW_STATE.END_USER_LICENSE_AGREEMENT:
				if (msg.Contains("accept") == true)
				{
					// Agreement is saved to the system data before the page closes.
					this.m_GameSaveData.m_EULAgreement = true;
					this.m_GameSaveData.doSaveSystemData();
				}
				// Either answer closes the page and its panel, as the panel's Disagree button does.
				if (msg.Contains("accept") == true || msg.Contains("cancel") == true)
				{
					this.closeWebView();
					NGUITools.SetActiveSelf(m_LicensePanel,false);
					if (m_CurrentSceneID == SCENE.TITLE)
					{
						this.m_CurrentScene.SendMessage("setActiveTitleButton", true);
					}
				}
				break;

			case WEB_VIEW_STATE.SPECIALIZED_COMMERCIAL_CODE:	// 特定電子取引法等で使用する為の特定の文書を表示するようのwebView
			case WEB_VIEW_STATE.FUND_SETTILMENT_LAW:
				// Both legal document pages close on a message containing "close".
				if (msg.Contains("close"))
				{
					this.closeWebView();
				}
				break;
		}

	}

	// サウンド管理
	public void changeSoundVolume(bool is_sound_on, bool is_bgm_on)
	{
		m_IsSound = is_sound_on;
		m_IsBgm = is_bgm_on;

		// 出力チャンネル全てに新ボリュームを代入
		foreach (SoundCtrl track in m_SoundTrack)
		{
			// The BGM track is found by reference to index BGM; it gets the BGM volume and every
			// other track the sound effect volume.
			track.changeVolume(getSoundVolume(track == m_SoundTrack[(int)SOUND_TRACK.BGM]));
		}

		// NGUI用
		NGUITools.soundVolume = getSoundVolume(false);

		//オプション用
		m_GameSaveData.m_SoundVolume = m_IsSound;
		m_GameSaveData.m_BgmVolume = m_IsBgm;
		// The new options are written to the system save data at once.
		m_GameSaveData.doSaveSystemData();
	}

	public float getSoundVolume(bool is_bgm)
	{
		if (is_bgm)
		{
			// Table maxima are percentages: a maximum of 80 gives 0.8, and a switched-off channel
			// gives 0.
			return (m_IsBgm ? getNumDefine(GAME_DEFINE.BGM_VOLUME_MAX) : 0) / 100.0f;
		}

		return (m_IsSound ? getNumDefine(GAME_DEFINE.SOUND_VOLUME_MAX) : 0) / 100.0f;
	}

	private void initSoundTrack()
	{
		// Builds 14 effect tracks (indexes 0 to 13), then JG at 14 and BGM at 15, matching
		// SOUND_TRACK so that the count equals MAX (16).
		this.m_SoundTrack = new List<SoundCtrl>((int)SOUND_TRACK.MAX);

		// 通常SEチャンネル
		int track_idx = (int)SOUND_TRACK.SE_MIN;
		int track_id = 0;
		while (track_idx <= (int)SOUND_TRACK.SE_MAX)
		{
			SoundCtrl track = NGUITools.AddChild<SoundCtrl>(this.gameObject);
			track.gameObject.name = "track_se_" + track_idx;
			track.init(track_id, false, false);//seチャンネル
			this.m_SoundTrack.Add(track);

			track_idx++;
			track_id++;
		}

		// ingameUI用
		{
			SoundCtrl track = NGUITools.AddChild<SoundCtrl>(this.gameObject);
			track.gameObject.name = "track_jg";
			track.init(0, true, true);
			this.m_SoundTrack.Add(track);
		}

		// BGM
		{
			SoundCtrl track = NGUITools.AddChild<SoundCtrl>(this.gameObject);
			track.gameObject.name = "track_bgm";
			track.init(0, true, true);

			// The cache is sized to the number of rows in the sound table.
			this.m_SoundResCacheList = new Dictionary<int, UnityEngine.Object>(this.m_DBSound.count);

			this.m_SoundTrack.Add(track);
		}
	}

	public UnityEngine.Object loadSound(int sound_id)
	{
		UnityEngine.Object	load_object = null;

		// A cached asset is returned as is; a failed Resources.Load is not cached, so the next
		// call tries again.
		if (m_SoundResCacheList.ContainsKey(sound_id) == true)
		{
			load_object = this.m_SoundResCacheList[sound_id];
		}
		else
		{
			load_object = Resources.Load(getSoundName(sound_id));
			if (load_object == null)
			{
				return null;
			}
			this.m_SoundResCacheList.Add(sound_id, load_object);
		}



		return load_object;
	}

	public void unloadSound(int sound_id)
	{
		// Only forgets the cache entry; the asset is not unloaded here.
		if (m_SoundResCacheList.ContainsKey(sound_id) == true)
		{
			this.m_SoundResCacheList.Remove(sound_id);
		}
	}

	private void playSound(int sound_id, bool is_loop, bool is_force, SOUND_TRACK track_idx)
	{
		// Calls with no tracks built or an index outside 0 to MAX-1 are ignored.
		if (this.m_SoundTrack == null || track_idx < 0 || track_idx >= SOUND_TRACK.MAX)
		{
			return;
		}

		SoundCtrl	sound_ctrl = this.m_SoundTrack[(int)track_idx];
		// BGM uses the BGM volume and every other track the sound effect volume.
		sound_ctrl.playSound(sound_id, is_force, getSoundVolume(track_idx == SOUND_TRACK.BGM), is_loop);
	}

	public void playSe(int sound_id)
	{
		// ケアSE　空いているトラックに再生
		int use_track_no = -1;
		// Takes the first idle effect track from 0 to 13; when all 14 are busy, the sound is not
		// played.
		for (int track_no = (int)SOUND_TRACK.SE_MIN; track_no <= (int)SOUND_TRACK.SE_MAX; track_no++)
		{
			if (use_track_no == -1 && !m_SoundTrack[track_no].isPlaying)
			{
				use_track_no = track_no;
				playSound(sound_id, false, true, (SOUND_TRACK)use_track_no);
				break;
			}
		}
	}

	public void playJg(int sound_id)
	{
		// Jingles are forced onto their own track; BGM below is not forced.
		this.playSound(sound_id, false, true, SOUND_TRACK.JG);
	}

	public void playBgm(int sound_id, bool is_loop)
	{
		this.playSound(sound_id, is_loop, false, SOUND_TRACK.BGM);
	}

	public void stopSound(SOUND_TRACK track)
	{
		this.m_SoundTrack[(int)track].stopSound();
	}

	public bool isPlayJg()
	{
		return this.m_SoundTrack[(int)SOUND_TRACK.JG].isPlaying;
	}


	public bool checkNeedTutorial(int tutorial_no)
	{
		bool is_need = false;
		// -1 means every tutorial is done; otherwise a step counts as needed when the saved number
		// is not above it, for example saved 5 and query 18 gives true, saved 20 gives false.
		if (this.m_GameSaveData.m_TutorialNo != -1 && this.m_GameSaveData.m_TutorialNo <= tutorial_no)
		{
			is_need = true;
		}
		return is_need;
	}
	public void setTutorialMessageReceiver(GameObject receiver)
	{
		// SendMessage用の受信元のゲームオブジェクト
		this.m_TutorialCtrl.setTutorialMessageReceiver(receiver);
	}
	private void sendTutorialMessage(string method_name, UnityEngine.Object value)
	{
		this.m_TutorialCtrl.sendTutorialMessage(method_name, value);
	}

	public void showTutorial()
	{
		this.m_TutorialCtrl.showTutorialPanel();
	}


	private void onSessionFailed(){
		//セッションエラー
		this.showDialog(DIALOG.SESSION_ERROR,DIALOG_PHASE.SESSION_ERROR);
	}

	private void onGameSaveSuccess(){
		//セーブ成功
		this.showConnectPanel(false);
		// Added points are cleared only after the server confirms the save.
		this.m_GameSaveData.clearAddedPoints();
		m_FinishSave = true;
		m_IsPurchase = false;
	}

	private void onGameSaveFailed(){
		//セーブ失敗
		this.showConnectPanel(false);
		m_FinishSave = false;
		//やり直しダイアログ表示
		this.showDialog(DIALOG.CONNECT_FAILED_FORCE,DIALOG_PHASE.GAMESAVE_RETRY);
	}


	private void onUserRegistSuccess(){

		this.showConnectPanel(false);
	}

	private void onResumeGameDataSuccesss(){
		this.showConnectPanel(false);

		// The completion dialog comes first; only TITLE and OPTION are also told that resumed data
		// arrived.
		this.showDialog(DIALOG.RESUME_DATA_COMPLETE,DIALOG_PHASE.RESUMEDATA_COMPLETE);

		if (this.m_CurrentSceneID == SCENE.TITLE ||
			this.m_CurrentSceneID == SCENE.OPTION)
		{
			this.m_CurrentScene.SendMessage("onResumeGameData");
		}
	}

	private void onDialogOK(){
		Instance.playSe(SOUND.SE_OK);
		closeDialogPanel();

		if (this.m_CurrentSceneID == SCENE.STATUS)
		{
			// スタートボタン操作を再開する
			this.m_CurrentScene.SendMessage("playStartButton");
		}



		// The dialog is already closed and the STATUS start button resumed before this switch, so
		// each branch only handles the phase-specific follow-up.
		switch(this.m_DialogPhase){

			//ログインリトライ
			case DIALOG_PHASE.GETUNIQUEID_RETRY:
			case DIALOG_PHASE.LOGIN_RETRY:
			//GET_UNIQUE_IDに失敗
				NetworkCtrl.Instance.againCurrentRequest(NetworkCtrl.CONNECT_FAILED.QUIT);

				if (this.m_CurrentSceneID == SCENE.TITLE)
				{
					this.m_CurrentScene.SendMessage("onLoginFailed");
				}
				break;


			//セッション切れ
			case DIALOG_PHASE.SESSION_ERROR:
				NetworkCtrl.Instance.againCurrentRequest(NetworkCtrl.CONNECT_FAILED.QUIT);

				// Session loss closes the tutorial, drops both IDs and returns to TITLE, where
				// login starts again.
				this.m_TutorialCtrl.closeTutorialPanel(false);

				this.m_DragonID = string.Empty;
				this.m_SessionID = string.Empty;
				changeScene(SCENE.TITLE);
				break;

			case DIALOG_PHASE.GAMESAVE_RETRY:
				// The failed save request is dropped before a new save is issued.
				NetworkCtrl.Instance.againCurrentRequest(NetworkCtrl.CONNECT_FAILED.QUIT);
				doSaveGame();
				break;


			case DIALOG_PHASE.RESUMEDATA_COMPLETE:
				this.m_IsFirstGameDateResume = false;
				break;

			case DIALOG_PHASE.INPUT_ERROR:
				// Only during the first-play resume flow does OK reopen the resume input with
				// cleared fields; otherwise the error simply closes.
				if (this.m_IsFirstGameDateResume)
				{
					//引き継ぎパスワード入力のやり直し
					clearInputState();
					showDialog(DIALOG.RESUME_DATA_INPUT, DIALOG_PHASE.RESUMEDATA_INPUT);
				}
				break;


			case DIALOG_PHASE.USER_REGIST_SUCCESS:
				// 正常に登録されているので操作可能にする
				if ((this.m_CurrentSceneID == SCENE.TITLE) || (this.m_CurrentSceneID == SCENE.STATUS) ||
					(this.m_CurrentSceneID == SCENE.OPTION))
				{
					this.m_CurrentScene.SendMessage("onUserRegistCheckSuccess");
				}
				break;


			// OK on a one-button connect error drops the request, while CONNECT_ERROR_AGAIN
			// retries it and CONNECT_ERROR_TITLE drops it and returns to TITLE.
			case DIALOG_PHASE.CONNECT_ERROR:
				// 通信失敗ダイアログのキャンセル
				NetworkCtrl.Instance.againCurrentRequest(NetworkCtrl.CONNECT_FAILED.QUIT);
				break;
			case DIALOG_PHASE.CONNECT_ERROR_AGAIN:
				// リトライ実行
				NetworkCtrl.Instance.againCurrentRequest(NetworkCtrl.CONNECT_FAILED.RETRY);
				break;
			case DIALOG_PHASE.CONNECT_ERROR_TITLE:
				// 通信失敗→タイトルへ
				NetworkCtrl.Instance.againCurrentRequest(NetworkCtrl.CONNECT_FAILED.QUIT);

				this.m_TutorialCtrl.closeTutorialPanel(false);

				this.m_DragonID = string.Empty;
				this.m_SessionID = string.Empty;
				changeScene(SCENE.TITLE);
				break;


			// Only TITLE is told that the purchase-complete dialog was acknowledged.
			case DIALOG_PHASE.PURCHASE_COMPLETE:
				if (this.m_CurrentSceneID == SCENE.TITLE)
				{
					// Iphone版の課金完了は登録完了ダイアログ-> タイトルシーンへ移行
					this.m_CurrentScene.SendMessage("onDialogOkPurchaseComplete");
				}
				break;
		}
	}

	private void onDialogYes(){
		Logger.log("*** Gamectrl::onDialogYes()");

		Instance.playSe(SOUND.SE_OK);
		// 共通
		closeDialogPanel();

		if (this.m_CurrentSceneID == SCENE.STATUS)
		{
			// スタートボタン操作を再開する
			this.m_CurrentScene.SendMessage("playStartButton");
		}

		switch(this.m_DialogPhase){

			//アプリ終了
			case DIALOG_PHASE.APP_EXIT:
				//終了する
				stopSound(SOUND_TRACK.BGM);

				// APP_EXIT stops BGM and moves to END.
				changeScene(SCENE.END);
				break;
			case DIALOG_PHASE.CONNECT_ERROR_EXIT:
				// エラー終了する
				NetworkCtrl.Instance.againCurrentRequest(NetworkCtrl.CONNECT_FAILED.QUIT);

				stopSound(SOUND_TRACK.BGM);

				// Once a scene has started, exit goes through END; before any scene, the
				// application quits and its process is killed.
				if (m_CurrentSceneID != SCENE.NONE)
				{
					changeScene(SCENE.END);
				}
				else
				{
					Application.Quit();

					System.Diagnostics.Process.GetCurrentProcess().Kill();
				}
				break;


			case DIALOG_PHASE.USER_REGIST:
				// ユーザ登録する 現在のシーンを登録（自動取得で動的に変更されるため)
				m_UserRegistScene = this.m_CurrentSceneID;

				RegistManager registManager;
				registManager = GetComponent<RegistManager>();
				registManager.startRegistRequest();
				break;

			case DIALOG_PHASE.NON_REGISTED:
			case DIALOG_PHASE.REGIST_CAUTION:
				RegistManager checkRegistManager;
				checkRegistManager = GetComponent<RegistManager>();
				checkRegistManager.startRegistRequest();
				break;


			//メールアドレスとパスワードを入力して登録する
			case DIALOG_PHASE.REGIST_INPUT:

				// Invalid address or password shows the input error dialog and sends no request.
				if (this.validateInputData())
				{
					RegistManager inputRegistManager;
					inputRegistManager = GetComponent<RegistManager>();
					inputRegistManager.startRegist(this.m_InputMailAdress, this.m_InputPassword);
				}
				else
				{
					showDialog(DIALOG.INPUT_ERROR, DIALOG_PHASE.INPUT_ERROR);
				}
				break;

			case DIALOG_PHASE.FIRST_PLAY:
			{
				//引き継ぎパスワードの入力へ移行
				this.m_IsFirstGameDateResume = true;
				clearInputState();
				this.GetComponent<LoginManager>().requestUniqueId();
				break;
			}

			case DIALOG_PHASE.RESUMEDATA_CAUTION:
				//引き継ぎ入力画面に移行
				clearInputState();
				showDialog(DIALOG.RESUME_DATA_INPUT, DIALOG_PHASE.RESUMEDATA_INPUT);
				break;


			case DIALOG_PHASE.RESUMEDATA_INPUT:
				// The resume password allows only upper-case ASCII letters and digits, stricter
				// than validateInputData.
				if (!( Regex.Match(this.m_InputPassword, @"^[A-Z0-9]+$").Success))
				{
					Logger.log("[ERROR] validateInputData: パスワードが不正");
					showDialog(DIALOG.INPUT_ERROR, DIALOG_PHASE.INPUT_ERROR);
				}
				else
				{
					GameDataResumeManager gdrManager;
					gdrManager = GetComponent<GameDataResumeManager>();
					// The mail address field is passed as is; the resume-input dialog itself only
					// fills the password.
					gdrManager.startResumeData(this.m_InputMailAdress, this.m_InputPassword);
				}
				break;


			case DIALOG_PHASE.GET_GOODSLIST:
				this.getGoodsList();
				break;

			case DIALOG_PHASE.CONNECT_ERROR:
				// The two-button connect-failed dialog (2, from the registration check) answers
				// here and in onDialogNo; unanswered, its failed request blocked the queue. The
				// check has already let go of that request, so Yes starts the check again.
				NetworkCtrl.Instance.againCurrentRequest(NetworkCtrl.CONNECT_FAILED.QUIT);
				this.m_IsUserRegistRequest = true;
				this.startCheckUserRegist();
				break;

			case DIALOG_PHASE.CONSUME_FAILED:
				// 消費失敗はYESを選ばれたら再リクエスト投げてあげる
				showConnectPanel(true);
				// Yes on a failed consume shows the connect panel and retries the consume.
				this.GetComponent<PurchaseManager>().startConsume();
				break;


			case DIALOG_PHASE.ANNOUNCE:
			{
				// お知らせ通知設定
				OptionManager option_manager = this.GetComponent<OptionManager>();
				option_manager.setAnnounce(true);
				break;
			}

			case DIALOG_PHASE.CHANGE_MAIL:
			{
				// メールアドレス設定
				OptionManager option_manager = this.GetComponent<OptionManager>();
				option_manager.changeMailAddressRequest();
				break;
			}

			case DIALOG_PHASE.CHANGE_PASS:
			{
				// パスワード設定
				OptionManager option_manager = this.GetComponent<OptionManager>();
				option_manager.changePassword(this.m_InputNewPassword, this.m_InputOldPassword);
				break;
			}

			case DIALOG_PHASE.RESET_PASS:
			{
				// パスワードリセット
				OptionManager option_manager = this.GetComponent<OptionManager>();
				option_manager.resetPassword();
				break;
			}

			case DIALOG_PHASE.NOTIFICATION:
			{
				// プッシュ通知許可設定
				OptionManager option_manager = this.GetComponent<OptionManager>();
				option_manager.setPushNotification(true);
				break;
			}

			case DIALOG_PHASE.ADDRESS_BOOK:
			{
				// アクセス許可設定
				OptionManager option_manager = this.GetComponent<OptionManager>();
				option_manager.setAccessAddressBook(true);
				break;
			}
		}
	}

	private void onDialogNo(){
		Logger.log("*** Gamectrl::onDialogNo()");

		// Plays the cancel sound, unlike OK and Yes.
		Instance.playSe(SOUND.SE_CANCEL);

		// 共通
		closeDialogPanel();

		if (this.m_CurrentSceneID == SCENE.STATUS)
		{
			// スタートボタン操作を再開する
			this.m_CurrentScene.SendMessage("playStartButton");
		}

		switch(this.m_DialogPhase){

			//アプリ終了
			case DIALOG_PHASE.APP_EXIT:
				break;

			case DIALOG_PHASE.CONNECT_ERROR_EXIT:
				// どちらの場合もEndRequestとかRequestEventがコールされちゃうと、Connecpanelがなくなるが、連打系のタッチイベント等が発生する可能性があるため今はやらない
				// NetworkCtrlのm_IsConnectingフラグで対処してる。

				NetworkCtrl.Instance.m_ConnectFailedCount = 0;
				// No on the exit dialog resets the failure count and retries the request instead
				// of quitting.
				NetworkCtrl.Instance.againCurrentRequest(NetworkCtrl.CONNECT_FAILED.RETRY);
				break;

			case DIALOG_PHASE.FIRST_PLAY:
				// uniqueID発行して続ける
				this.m_IsFirstGameDateResume = false;
				// Continues without resuming: the resume flag is cleared and a unique id is
				// requested directly.
				this.GetComponent<LoginManager>().requestUniqueId();
				break;


			case DIALOG_PHASE.USER_REGIST:
				break;


			case DIALOG_PHASE.NON_REGISTED:
				// ユーザ登録をしない
				if (string.IsNullOrEmpty(m_SessionID) || string.IsNullOrEmpty(m_DragonID))
				{
					this.startLogin();
				}
				else
				{
					// プロローグ未了ならプロローグへ
					if (this.m_GameSaveData.m_IsFinishPrologue == false)
					{
						stopSound(SOUND_TRACK.BGM);
						changeScene(SCENE.PROLOGUE);
					}
					else
					{
						changeScene(SCENE.STATUS);
					}
				}
				break;


			case DIALOG_PHASE.RESUMEDATA_INPUT:
				// 引き継ぎ入力の中止
				this.m_IsFirstGameDateResume = false;
				break;

			case DIALOG_PHASE.CONNECT_ERROR:
				NetworkCtrl.Instance.againCurrentRequest(NetworkCtrl.CONNECT_FAILED.QUIT);
				break;

			case DIALOG_PHASE.CONSUME_FAILED:
			case DIALOG_PHASE.GET_GOODSLIST:
				// チェックの一連の流れを切る
				this.m_CurrentScene.SendMessage("onReturnFirstTuneUpManger");

				break;

			case DIALOG_PHASE.ANNOUNCE:
			{
				// お知らせ通知設定
				OptionManager option_manager = this.GetComponent<OptionManager>();
				option_manager.setAnnounce(false);
				break;
			}

			case DIALOG_PHASE.NOTIFICATION:
			{
				// プッシュ通知許可設定
				OptionManager option_manager = this.GetComponent<OptionManager>();
				option_manager.setPushNotification(false);
				break;
			}

			case DIALOG_PHASE.ADDRESS_BOOK:
			{
				// アクセス許可設定
				OptionManager option_manager = this.GetComponent<OptionManager>();
				option_manager.setAccessAddressBook(false);
				break;
			}
		}
	}


	private void onInput1(string val)
	{
		// The first field means the resume password, the registration mail address or the old
		// password, depending on which dialog is shown.
		if (m_DialogID == DIALOG.RESUME_DATA_INPUT)
		{
			m_InputPassword = val;
		}
		if( this.m_DialogID == DIALOG.REGIST_INPUT )// 事前登録予約ダイアログ
		{
			this.m_InputMailAdress = val;	// メールアドレス
		}
		if( this.m_DialogID == DIALOG.CHANGE_PASSWORD )	//パスワード打ち込み
		{
			m_InputOldPassword = val;
		}

		Logger.log("** Input 1");
	}


	private void onInput2(string val)
	{
		// The second field means the registration password or the new password.
		if (this.m_DialogID == DIALOG.REGIST_INPUT)
		{
			m_InputPassword = val;
		}
		if( this.m_DialogID == DIALOG.CHANGE_PASSWORD )	//パスワード打ち込み
		{
			this.m_InputNewPassword = val;
		}

		Logger.log("** Input 2");
	}


//--------- オプション操作 ---------
	private void onSetAnnounceSuccess(bool is_on)
	{
		// The flag is stored before the OPTION scene is told, so that scene can read the new
		// value.
		this.m_IsAnnounce = is_on;
		if( this.m_CurrentSceneID == SCENE.OPTION )
		{
			this.m_CurrentScene.SendMessage("onChangeAnnounce");
		}
		this.showDialog(DIALOG.ANNOUNCE_COMPLETE, DIALOG_PHASE.NONE);
	}


	private void onChangeMailAddressSuccess()
	{
	}


	private void onChangePasswordSuccess()
	{
		this.showDialog(DIALOG.CHANGE_PASSWORD_COMPLETE, DIALOG_PHASE.NONE);
	}


	private void onResetPasswordSuccess()
	{
		this.showDialog(DIALOG.RESET_PASSWORD_COMPLETE, DIALOG_PHASE.NONE);
	}


	private void onSetNotificationSuccess(bool is_on)
	{
		// The push setting is saved to the system data before the OPTION scene is told.
		this.m_GameSaveData.m_PushNotification = is_on;
		this.m_GameSaveData.doSaveSystemData();

		if( this.m_CurrentSceneID == SCENE.OPTION )
		{
			this.m_CurrentScene.SendMessage("onChangeNotification");
		}
		this.showDialog(DIALOG.PUSH_NOTIFICATION_COMPLETE, DIALOG_PHASE.NONE);
	}


	private void onSetAccessAddressBookSuccess(bool is_on)
	{
		// Stored only in memory; it is not written to the save data here.
		this.m_IsEnableAddressSearch = is_on;
		this.showDialog(DIALOG.ADDRESS_BOOK_COMPLETE, DIALOG_PHASE.NONE);
	}


//--------- 決済操作 ---------
	private void onGetGoodsListSuccess()
	{
		showConnectPanel(false);

	}

	private void onGetGoodsListFailed()
	{
		showConnectPanel(false);

		// The GET_GOODSLIST phase means Yes retries the goods list and No ends the scene's check
		// flow.
		this.showDialog(2,DIALOG_PHASE.GET_GOODSLIST);
	}


	private void onPaymentLogFailed()
	{
		// 通信エラーで処理を仕切る
		NetworkCtrl.Instance.againCurrentRequest(NetworkCtrl.CONNECT_FAILED.QUIT);
	}


	private void onPaymentFailed()
	{
		showConnectPanel(false);

		// Both failure and cancel use the CONNECT_ERROR phase, so Yes restarts the registration
		// check as onDialogYes does.
		this.showDialog(3,DIALOG_PHASE.CONNECT_ERROR);
		m_IsPurchase = false;
	}

	private void onPaymentCanceled()
	{
		showConnectPanel(false);

		this.showDialog(24,DIALOG_PHASE.CONNECT_ERROR);
		m_IsPurchase = false;
	}


	private void onConsumeSuccess()
	{
		showConnectPanel(false);
		// Purchase success is reported to the scene only after the consume step completes.
		m_CurrentScene.SendMessage("onPaymentSuccess");
	}


	private void onConsumeFailed()
	{
		showConnectPanel(false);
		this.showDialog(2, DIALOG_PHASE.CONSUME_FAILED);
		m_IsPurchase = false;
	}

	private void onStartRegistToken()
	{
		// Token registration runs only when push notifications are enabled in the saved data.
		if (m_GameSaveData.m_PushNotification)
		{
			// RN側の反応（コールバック）待ち
			RNManager.onRegistedCallback += onTokenRegistered;
			m_RNManager.startRegistration();
		}
	}

	public void onTokenRegistered(string reg_id)
	{
		// Unsubscribing first keeps a later registration from calling this handler twice; the
		// token sent is taken from m_RNManager, not from the argument.
		RNManager.onRegistedCallback -= onTokenRegistered;

		GetComponent<LoginManager>().registDeviceToken(m_RNManager.m_RegistrationID);
	}


	private void onLicenseCloseButton()
	{
		playSe(SOUND.SE_CANCEL);

		// Presses are ignored while the license page is still loading.
		if (!this.m_IsWebViewLoading)
		{
			closeWebView();

			NGUITools.SetActiveSelf(m_LicensePanel,false);
			

			if (m_CurrentSceneID == SCENE.TITLE)
			{
				this.m_CurrentScene.SendMessage("setActiveTitleButton", true);
			}
		}
	}

//ライセンス同意条件
	private void onLicenseAgreeButton()
	{
		playSe(SOUND.SE_OK);

		if (!this.m_IsWebViewLoading)
		{
			// The license panel is hidden and TITLE is notified before the page is closed.
			NGUITools.SetActiveSelf(m_LicensePanel,false);
			
			if (m_CurrentSceneID == SCENE.TITLE)
			{
				this.m_CurrentScene.SendMessage("onLicenceAgreeButton");
			}

			closeWebView();
		}
	}

//ライセンス不同意条件
	private void onLicenseDisagreeButton()
	{
		// The cancel sound plays only when the press is accepted, whereas the close button plays
		// it always.
		if (!this.m_IsWebViewLoading)
		{
			closeWebView();
			playSe(SOUND.SE_CANCEL);

			NGUITools.SetActiveSelf(m_LicensePanel,false);
			
			if (m_CurrentSceneID == SCENE.TITLE)
			{
				this.m_CurrentScene.SendMessage("setActiveTitleButton", true);
			}
		}
	}

	private void onKillConnectingButton()
	{
		playSe(SOUND.SE_OK);
		// Only raises the flag; acting on it is left to other code.
		this._isDebugConnectKill = true;
	}

	private void onKillSessionButton()
	{
		playSe(SOUND.SE_OK);
		this._isDebugSessionKill = true;
	}



	/////////////////////////////////////////
	//! @name		列挙型
	/////////////////////////////////////////

	public enum DIALOG_PHASE
	{
		/// <summary>
		/// Values stored in m_DialogPhase; the dialog answer handlers switch on them, and a phase
		/// with no case there only closes the dialog.
		/// </summary>
		NONE = 0,
		APP_EXIT = 1,
		SESSION_ERROR = 2,
		FIRST_PLAY = 3,
		NON_REGISTED = 4,
		GETUNIQUEID_RETRY = 5,
		LOGIN_RETRY = 6,
		GAMESAVE_RETRY = 7,
		INPUT_ERROR = 8,
		USER_REGIST = 9,
		USER_REGIST_SUCCESS = 10,
		REGIST_CAUTION = 11,
		REGIST_INPUT = 12,
		REGIST_COMPLETE = 13,
		RESUMEDATA_CAUTION = 14,
		RESUMEDATA_INPUT = 15,
		RESUMEDATA_COMPLETE = 16,
		DATE_CHANGED = 17,
		NEW_PRESENTS = 18,
		PURCHASE_CAUTION = 19,
		PURCHASE_COMPLETE = 20,
		CONSUME_FAILED = 21,
		GET_GOODSLIST = 22,
		ANNOUNCE = 23,
		CHANGE_MAIL = 24,
		CHANGE_PASS = 25,
		RESET_PASS = 26,
		NOTIFICATION = 27,
		ADDRESS_BOOK = 28,
		CONNECT_ERROR = 29,
		CONNECT_ERROR_AGAIN = 30,
		CONNECT_ERROR_TITLE = 31,
		CONNECT_ERROR_EXIT = 32,
	}

	/// <summary>
	/// Only the Android value is returned, by GetMsType.
	/// </summary>
	public enum MS_TYPE
	{
		MS_TYPE_OTHER = 0,
		MS_TYPE_ANDROID = 1,
		MS_TYPE_IPHONE = 2,
		MS_TYPE_IPAD = 3,
	}

	/// <summary>
	/// Values index the scene name and back-target arrays, so adding or reordering a scene needs
	/// matching entries in both arrays.
	/// </summary>
	public enum SCENE
	{
		NONE = 0,
		NOW = 0,	// 今のシーンのまま（これより大きいIDだけ遷移する）
		LOAD = 1,
		TITLE = 2,
		PROLOGUE = 3,
		STATUS = 4,
		GAME = 5,
		RESULT = 6,
		OPTION = 7,
		PRESENT = 8,
		END = 9,
		DEBUG = 10,
	}

	/// <summary>
	/// Indexes into m_SoundTrack: SE_MIN to SE_MAX inclusive gives 14 effect tracks, and MAX (16)
	/// is the total track count.
	/// </summary>
	public enum SOUND_TRACK
	{
		SE_MIN = 0,
		SE_1 = 1,
		SE_2 = 2,
		SE_3 = 3,
		SE_4 = 4,
		SE_5 = 5,
		SE_6 = 6,
		SE_7 = 7,
		SE_8 = 8,
		SE_9 = 9,
		SE_10 = 10,
		SE_11 = 11,
		SE_12 = 12,
		SE_MAX = 13,
		JG = 14,
		BGM = 15,
		MAX = 16,
	}

	/// <summary>
	/// Stored by openWebView and reset to NONE by closeWebView; callbackWebView switches on it.
	/// </summary>
	public enum WEB_VIEW_STATE
	{
		NONE = 0,
		MAINTENANCE = 1,
		ACCOUNT_STOP = 2,
		ACCOUNT_INVALID = 3,
		GAME_UPDATE = 4,
		NEWS = 5,
		END_USER_LICENSE_AGREEMENT = 6,
		SPECIALIZED_COMMERCIAL_CODE = 7,
		FUND_SETTILMENT_LAW = 8,
	}
}
