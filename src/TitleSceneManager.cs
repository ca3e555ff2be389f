/*
 * Runs the title screen as a phase machine in Update, driven partly by two coroutines and by
 * message callbacks. The static isTitleOnce marks the first title of a run: then NONE starts
 * procCheckServer, which checks maintenance and version only when no unique id is saved, checks
 * the review flag and moves to LICENSE; later visits go straight to LICENSE. LICENSE waits for the
 * licence agreement and starts login, and LOGIN enables the title buttons once session and dragon
 * ids exist. The flow then passes through CHECK_PURCHASE (first title, not first start), GET_NEWS,
 * DATE_CHANGED and NEW_PRESENTS to MAIN, and each dialog step waits for the dialog panel to close.
 * A payment success that arrives mid-sequence is held in isShowPaymentSuccessDialog and shown
 * through PAYMENT_DIALOG.
 */
using UnityEngine;
using System.Collections;


public class TitleSceneManager : BaseSceneManager	// 必ず継承しなければならない
{
	/// <summary>
	/// CHECK_SERVER and CHECK_PURCHASE do nothing in Update; the coroutines move on from them.
	/// DATA_RESUME is entered only from onResumeGameData.
	/// </summary>
	public enum PHASE
	{
		NONE			,
		CHECK_SERVER	,
		LICENSE			,
		LOGIN			,
		CHECK_PURCHASE	,
		DATA_RESUME		,
		GET_NEWS		,
		PAYMENT_DIALOG	,
		DATE_CHANGED	,
		NEW_PRESENTS	,
		MAIN			,
	}

	public GameObject			m_MainGUI	= null;
	public GameObject 			m_DbgGUI	= null;
	/// <summary>
	/// Shown on the first title visit and hidden by the coroutines or by the maintenance, update
	/// and ban callbacks.
	/// </summary>
	public GameObject			m_WaitGUI	= null;

	// タイトルのフレキシブルなGUIがかさばってるのでGCしたいからクラス化しました。
	private UIButton			m_UserRegistButton	= null;	// ユーザー登録起動ボタン
	/// <summary>
	/// These controls are looked up by child name under m_MainGUI in init, so renaming a child
	/// there breaks init.
	/// </summary>
	private UIImageButton		m_OptionButton		= null;	// オプション起動ボタン
	private UIButton			m_EndButton			= null;	// 終了ボタン
	private UIButton			m_AdButton			= null;	// おすすめ広告になるボタン
	private BoxCollider  		m_StartButton		= null;	// ライセンスボタン
	private AnnounceBox			m_AnnounceBox		= null;
	private PresentBox			m_PresentBox		= null;
	/// <summary>
	/// Static, so it outlives scene reloads: true until MAIN is first reached with m_IsBeginPhase
	/// set. It gates the server checks, the purchase check and the wait GUI.
	/// </summary>
	private static bool			isTitleOnce			= true;
	public TitleNewsManager		m_NewsManager;

	/// <summary>
	/// Set in init when no licence agreement is saved. The first successful login then saves the
	/// agreement, and LOGIN clears this flag.
	/// </summary>
	private bool				isFirstStart;							// 起動後初起動かどうか
	/// <summary>
	/// Set by onPaymentSuccess when another dialog or phase is busy; DATE_CHANGED, NEW_PRESENTS,
	/// MAIN and onDialogOK turn it into a move to PAYMENT_DIALOG.
	/// </summary>
	private bool				isShowPaymentSuccessDialog = false;

//=========================================================================

	void Awake()
	{
		onAwake();

		// init(false) caches the controls and resets the phase; start() waits for Start, after the
		// scene is cached.
		init( false );
	}

	// Use this for initialization
	void Start()	// 遷移するごとにやってくる！はず。
	{
		GameCtrl.Instance.createCacheScene( GameCtrl.SCENE.TITLE, gameObject, false ); //タイトルは起動時に1回だけ呼ぶ
		start();	// 作らないと重メソッドになってしまうので、継承されておら無いといけない。
	}

	// Update is called once per frame
	protected override void Update()
	{
		base.Update();

		GameCtrl gameCtrl = GameCtrl.Instance;
		switch( (PHASE)m_CurrentPhase )
		{
		case PHASE.NONE:
			// Nothing begins while a scene transition is still running.
			if( gameCtrl.isSceneChanging() == false )
			{
				if(isTitleOnce){
					changePhase( (int)PHASE.CHECK_SERVER );				// メンテ中かどうか確認
					// Started by name because onMaintenance and onGameUpdate stop it with
					// StopCoroutine("procCheckServer"), which in Unity only stops string-started
					// coroutines.
					StartCoroutine("procCheckServer");
				}else{
					changePhase( (int)PHASE.LICENSE );
				}
			}
			break;
		case PHASE.CHECK_SERVER:		// 現在メンテナンス中かどうか？これはじめからねー
			break;
		case PHASE.LICENSE:				// ライセンスをonにしてまつよ
			// While the licence web view is open and loaded, the licence panel is shown once with
			// its lower close button hidden; the activeSelf check stops this repeating every
			// frame.
			if( gameCtrl.m_IsWebViewOpen == true && 
				gameCtrl.getWebViewState() == GameCtrl.WEB_VIEW_STATE.END_USER_LICENSE_AGREEMENT )
			{
				if( gameCtrl.m_IsWebViewLoading == false &&
					gameCtrl.m_LicensePanel.activeSelf == false )
				{
					NGUITools.SetActiveSelf( gameCtrl.m_LicensePanel, true );

					GameObject buCloseUnderButton = gameCtrl.m_LicensePanel.transform.FindChild( "ButtonCloseUnder" ).gameObject;
					buCloseUnderButton.SetActive( false );
				}
			}
			else
			{
				// With the web view closed, login starts only once the agreement is saved;
				// otherwise the phase waits here for onStartButton or onLicenceAgreeButton.
				if( gameCtrl.m_GameSaveData.m_EULAgreement == true )
				{
					gameCtrl.startLogin();
					changePhase( (int)PHASE.LOGIN );
				}
			}
			break;
		case PHASE.LOGIN:
			// セッションIDを取得できたらタイトル
			if( string.IsNullOrEmpty(gameCtrl.m_SessionID) == false && 
				string.IsNullOrEmpty(gameCtrl.m_DragonID) == false ){
				
				// On the first start the agreement is saved only now, after login succeeds, and
				// the licence panel's close button is restored.
				if( isFirstStart == true ){
					gameCtrl.m_GameSaveData.m_EULAgreement = true;
					gameCtrl.m_GameSaveData.doSaveSystemData();
				
					GameObject buCloseUnderButton = gameCtrl.m_LicensePanel.transform.FindChild( "ButtonCloseUnder" ).gameObject;
					buCloseUnderButton.SetActive( true );

				}

				m_OptionButton.gameObject.SetActive( true );
				m_PresentBox.setActive( true );
				m_AnnounceBox.setActive( true );
				setActiveTitleButton( true );

				if( gameCtrl.m_GameSaveData.m_IsUserRegist == false ){	// 未登録のみ表示
					m_UserRegistButton.gameObject.SetActive( true );
				}

				if(isTitleOnce){

					// 特典ボタンは仮表示2013.04.22
					if( gameCtrl.m_IsAppleReview == false ){
						m_AdButton.gameObject.SetActive( true );
					}

					// A first start has no user data yet, so the purchase check is skipped.
					if(!isFirstStart){	// 初ログインじゃなかったら購入確認行ける
						gameCtrl.showConnectPanel( true );
						StartCoroutine( "procCheckPurchase" ); // 購入確認（購入リストの確認　購入完了したか）
						changePhase( (int)PHASE.CHECK_PURCHASE );
					}else{
						changePhase( (int)PHASE.GET_NEWS );	// 初ログインの場合、ユーザデータが無い為、表示前に停止させる
					}
				}else{
					changePhase( (int)PHASE.GET_NEWS );
				}

				// Cleared so a later onLoginFailed no longer sends the flow back to LICENSE.
				isFirstStart = false;
			}
			break;
		case PHASE.CHECK_PURCHASE:
			// 購入確認画面が終わったらデータ取ってきていいよ
			// 購入確認時のコルーチンから切り替える
			break;
		case PHASE.DATA_RESUME:		// セーブデータ同期中
			// データ同期
			if( gameCtrl.m_IsFirstGameDateResume == false )
			{
				changePhase( (int)PHASE.GET_NEWS );
			}
			break;
		case PHASE.GET_NEWS:		// お知らせ読み込み中
			// お知らせ
			if( gameCtrl.m_IsWebViewOpen == false )	// お知らせwebview見終わったからにゅうぺけよみにいってくぜ！
			{
				m_AnnounceBox.checkNewMessage();	// ここに持っていくとなぜか遊んだ後登録で帰ってきた時にお知らせが出なくなる

				// プレゼント箱
				m_PresentBox.checkNewMessage();

				if( GameCtrl.Instance._numPresents > 0 )
				{
					m_PresentBox.setEnable(true);
				}
				else
				{
					m_PresentBox.setEnable(false);
				}

				changePhase( (int)PHASE.DATE_CHANGED );
			}
			break;
		case PHASE.PAYMENT_DIALOG:
			// Waits for any other dialog to close, then shows the purchase-complete dialog with no
			// receiver and clears the pending flag.
			if( NGUITools.GetActive(gameCtrl.m_DialogPanel) == false )
			{
				gameCtrl.showDialog( 21, GameCtrl.DIALOG_PHASE.PURCHASE_COMPLETE );
				isShowPaymentSuccessDialog = false;
			}
			break;
		case PHASE.DATE_CHANGED:
			// Each step waits for the dialog panel to close. If the date changed, the flag is
			// cleared and the dialog shown with gameObject as receiver, so onDialogOK can advance;
			// otherwise a pending payment dialog goes before presents.
			if( NGUITools.GetActive(gameCtrl.m_DialogPanel) == false ){
				if( gameCtrl._isDateChanged == false ){

					if(isShowPaymentSuccessDialog){
						changePhase( (int)PHASE.PAYMENT_DIALOG );					// 二重になるから少し落ち着け
					}else{
						changePhase( (int)PHASE.NEW_PRESENTS );	
					}
				}else if( gameCtrl._isDateChanged == true ){
					gameCtrl._isDateChanged = false;
					gameCtrl.showDialog( DIALOG.DATE_CHANGED, GameCtrl.DIALOG_PHASE.DATE_CHANGED, gameObject );
				}
			}
			break;
		case PHASE.NEW_PRESENTS:
			// Same pattern as DATE_CHANGED: show the new-presents dialog once, and on a later
			// frame with no dialog open, move to MAIN.
			if( NGUITools.GetActive(gameCtrl.m_DialogPanel) == false ){
				if( gameCtrl._isNewPresents == false ){
					changePhase( (int)PHASE.MAIN );
				}else if( gameCtrl._isNewPresents == true ){
					gameCtrl._isNewPresents = false;
					gameCtrl.showDialog( DIALOG.NEW_PRESENTS, GameCtrl.DIALOG_PHASE.NEW_PRESENTS, gameObject );
				}
			}
			break;
		case PHASE.MAIN:
			// Acts only when m_IsBeginPhase is set, and then shows a payment dialog that was held
			// back during the sequence.
			if( m_IsBeginPhase == true ) // TitleNewsManagerのUpdateで呼ばれる
			{
				// From here on, later title visits skip the server checks, purchase check and wait
				// GUI.
				isTitleOnce = false;

				if(isShowPaymentSuccessDialog){
					changePhase( (int)PHASE.PAYMENT_DIALOG );					
				}
			}
			break;
		default:
			break;
		}
	}

	// メンテナンス中は全表示を行わないらしい、クラッシュの原因になるらしい
	private IEnumerator procCheckServer()
	{
		// When no unique id is saved, maintenance and version are checked first. The maintenance
		// wait also ends when _isMaintenance is set; the version wait ends only on success.
		GameCtrl	 gameCtrl = GameCtrl.Instance;

		if( string.IsNullOrEmpty( gameCtrl.m_GameSaveData.m_unique_id ) == true ){	// 判別用のIDがないとき（必修項目なため、この項目がデータに無い状態は初回の登録時のみ）
			gameCtrl.checkMaintenance();							// メンテナンス中かどうか

			while( gameCtrl.isCheckMaintenanceSuccess() == false ){
				if( gameCtrl._isMaintenance == true ){
					break;
				}

				yield return null;
			}

			gameCtrl.checkGameVersion();		// バージョンがあってるかどうか

			while( gameCtrl.isCheckGameVersionSuccess() == false ){
				yield return null;
			}
		}

		gameCtrl.checkAppleReview();
		while( gameCtrl.isCheckAppleReviewSuccess() == false ){
			yield return null;
		}	

		changePhase( (int)PHASE.LICENSE );
		
		//2013.6.20 展開遅かったのでメッセージ5種類のうちファイル表示を隠す
		if( gameCtrl.m_GameSaveData.m_EULAgreement == false ){
			m_WaitGUI.GetComponent<TitleWaitGUI>().hide();
		}

		yield break;
	}

	// 購入確認は1秒は待つ
	private IEnumerator procCheckPurchase()
	{
		// Holds the connect panel for one second, hides it and the wait GUI, then lets GET_NEWS
		// run.
		yield return new WaitForSeconds( 1f );

		GameCtrl gameCtrl = GameCtrl.Instance;
		gameCtrl.showConnectPanel( false );

		//2013.6.20 展開遅かったのでメッセージ5種類のうちファイル表示を隠す
		m_WaitGUI.GetComponent<TitleWaitGUI>().hide();

		changePhase( (int)PHASE.GET_NEWS );
	}

	void OnApplicationPause( bool pauseStatus )
	{
		// On return to the foreground, a pending user-registration check is started, as in the
		// status scene.
		if( pauseStatus != true )
		{
			GameCtrl gameCtrl = GameCtrl.Instance;
			if( gameCtrl.m_IsUserRegistRequest == true )
			{
				gameCtrl.startCheckUserRegist();
			}
		}
	}

	private void init( bool is_resume )
	{
		// Resets the per-visit flags. On a first start it hides the controls that need login; on
		// revisits it restores the ad button and present box right away, because the LOGIN branch
		// that would do so runs only for isTitleOnce.
		GameCtrl gameCtrl = GameCtrl.Instance; 

		isFirstStart        = false;
		isShowPaymentSuccessDialog = false;

		// コンポーネントを参照
		GameObject gameObj;

		gameObj = m_MainGUI.transform.FindChild( "AnnounceBox"	 ).gameObject;	m_AnnounceBox	= gameObj.GetComponent("AnnounceBox")		as AnnounceBox;
		gameObj = m_MainGUI.transform.FindChild( "PresentBox"	 ).gameObject;	m_PresentBox	= gameObj.GetComponent("PresentBox")		as PresentBox;
		gameObj = m_MainGUI.transform.FindChild( "UserRegistButton").gameObject;m_UserRegistButton=gameObj.GetComponent("UIButton")			as UIButton;
		gameObj = m_MainGUI.transform.FindChild( "OptionButton"	 ).gameObject;	m_OptionButton	= gameObj.GetComponent("UIImageButton")		as UIImageButton;
		gameObj = m_MainGUI.transform.FindChild( "EndButton"	 ).gameObject;	m_EndButton		= gameObj.GetComponent("UIButton")			as UIButton;
		gameObj = m_MainGUI.transform.FindChild( "AdButton"		 ).gameObject;	m_AdButton		= gameObj.GetComponent("UIButton")			as UIButton;
		gameObj = m_MainGUI.transform.FindChild( "StartButton"   ).gameObject;	m_StartButton	= gameObj.GetComponent("BoxCollider")		as BoxCollider;

		if( gameCtrl.m_GameSaveData.m_EULAgreement == false ){
			m_OptionButton.gameObject.SetActive( false );
			m_AnnounceBox.setActive( false );
			m_PresentBox.setActive( false );
			m_UserRegistButton.gameObject.SetActive( false );
			isFirstStart = true;
		}
		
		if( gameCtrl.m_GameSaveData.m_IsUserRegist == true ){		// 登録完了のみ消す
			m_UserRegistButton.gameObject.SetActive( false );
		}

		// Hidden on every init; it is shown again only when m_IsAppleReview is false.
		m_AdButton.gameObject.SetActive( false );
		
		if(isTitleOnce){
			m_WaitGUI.SetActive(true);
		}else{
			// 特典ボタンは仮表示2013.04.22
			if( gameCtrl.m_IsAppleReview == false ){
				m_AdButton.gameObject.SetActive( true );
			}

			if( gameCtrl._numPresents > 0 ){
				m_PresentBox.setEnable(true);
			}
			else{
				m_PresentBox.setEnable(false);
			}
		}

		changePhase( (int)PHASE.NONE );

		// 遷移してきたとき用の記述
		if( is_resume == true )
		{
			// Start is not called again for a cached scene that is resumed, so start() runs here.
			start();
		}
	}

	/// <summary>
	/// Restarts the title BGM and marks the scene initialised.
	/// </summary>
	private void start()
	{
		// BGM
		GameCtrl.Instance.playBgm( SOUND.BGM_TITLE, true );

		// 初期化完了
		m_Init = true;
	}

	public override void onSuspend()	// 他のシーンに移ったらItem消したり、戻ってきたらItem復活させたりする
	{
		base.onSuspend();
	}

	public override void onResume()
	{
		// 戻ってくる前のシーンを編集するかもしれないので、
		// 戻ってきたら強制的に更新する。
		base.onResume();
		init( true );
	}

	private void procBack()
	{
		GameCtrl gameCtrl = GameCtrl.Instance;

		// スマートフォン用
		// 1.ダイアログを表示している場合
		// 2.ダイアログ以外を表示している場合
		// 3.表示していもいない場合
		if( gameCtrl.m_IsWebViewOpen == false )
		{
			gameCtrl.showDialog( DIALOG.APP_EXIT, GameCtrl.DIALOG_PHASE.APP_EXIT );
		}
		else
		{
			if( gameCtrl.getWebViewState() == GameCtrl.WEB_VIEW_STATE.END_USER_LICENSE_AGREEMENT ) 
			{
				gameCtrl.closeWebView();
				NGUITools.SetActiveSelf( gameCtrl.m_LicensePanel, false );
				setActiveTitleButton( true );
			}
			else if( gameCtrl.getWebViewState() == GameCtrl.WEB_VIEW_STATE.NEWS )
			{
				m_NewsManager.SendMessage( "onNewsInfoCloseButton" );
			}
		}
	}

	public void closeNewsInfoPanel()
	{
		// Lets other objects close the news view through this scene.
		m_NewsManager.SendMessage( "closeNewsInfo" );
	}

	// Unityっぽくない
	void onDialogOK()
	{
		// 共通処理だよ
		GameCtrl gameCtrl = GameCtrl.Instance;
		gameCtrl.playSe( SOUND.SE_OK );
		gameCtrl.closeDialogPanel();

		
		// Only the date-changed and new-presents dialogs advance the phase, and a pending payment
		// dialog takes priority over both; other dialogs just close.
		switch(gameCtrl.m_DialogPhase){
		case GameCtrl.DIALOG_PHASE.DATE_CHANGED:	// 日付変更通知閉じたよ
			if(isShowPaymentSuccessDialog){
				changePhase( (int)PHASE.PAYMENT_DIALOG );					// 二重になるから少し落ち着け
			}else{
				changePhase( (int)PHASE.NEW_PRESENTS );	
			}
			break;
		case GameCtrl.DIALOG_PHASE.NEW_PRESENTS:
			if(isShowPaymentSuccessDialog){
				changePhase( (int)PHASE.PAYMENT_DIALOG );					// 二重になるから少し落ち着け
			}else{
				changePhase( (int)PHASE.MAIN );	
			}
			break;
		}
	}

	/// <summary>
	/// Same present refresh as the status scene's purchase-complete path, then re-enters
	/// NEW_PRESENTS.
	/// </summary>
	void onDialogOkPurchaseComplete()
	{
		// お知らせ
		m_PresentBox.checkNewMessage();

		// プレゼント箱
		if( GameCtrl.Instance._numPresents > 0 )
		{
			m_PresentBox.setEnable(true);
		}
		else
		{
			m_PresentBox.setEnable(false);
		}

		changePhase( (int)PHASE.NEW_PRESENTS );	// 新着プレゼントの確認をしようか
	}

	void onStartButton()
	{
		// UIボタンのため、クールダウン不要

		GameCtrl gameCtrl = GameCtrl.Instance;

		// ユーザー登録を行っているか
		bool isUserRegistCheck = false;	// ユーザー登録はしなくても

		// Checks run in order: open the licence if no agreement is saved, retry login if the ids
		// are missing, play the prologue if unfinished, otherwise go to STATUS. The first branch
		// is taken whenever no agreement is saved.
		if( isUserRegistCheck == false && gameCtrl.m_GameSaveData.m_EULAgreement == false )
		{
			// A second licence view is not opened while one is open or a network request is
			// running.
			if( gameCtrl.m_IsWebViewOpen == false && 
				NetworkCtrl.Instance.m_IsConnecting == false )
			{
				gameCtrl.playSe( SOUND.SE_OK );
				openLicenseWebView();	// 利用規約へ
			}
		}
		else if( string.IsNullOrEmpty(gameCtrl.m_SessionID) == true ||
				 string.IsNullOrEmpty(gameCtrl.m_DragonID)	== true)
		{
			gameCtrl.playSe( SOUND.SE_OK );
			if( gameCtrl.m_GameSaveData.m_EULAgreement == true ){
				gameCtrl.startLogin();
			}
		}
		else if( gameCtrl.m_GameSaveData.m_IsFinishPrologue == false )
		{
			gameCtrl.playSe( SOUND.SE_OK );
			gameCtrl.stopSound( GameCtrl.SOUND_TRACK.BGM );	// BGM消しとくね
			gameCtrl.changeScene( GameCtrl.SCENE.PROLOGUE );	// プロローグ終了前に、操作考え込みすぎて放置されるパターン多そうだからここに移行
		}
		else
		{
			gameCtrl.playSe( SOUND.SE_OK );
			gameCtrl.changeScene( GameCtrl.SCENE.STATUS );
		}
	}

	void onEndButton()
	{
		// 音
		GameCtrl gameCtrl = GameCtrl.Instance;
		gameCtrl.playSe( SOUND.SE_OK );
		// Exit goes through a confirmation dialog rather than quitting at once.
		gameCtrl.showDialog( DIALOG.APP_EXIT, GameCtrl.DIALOG_PHASE.APP_EXIT );
	}

	void onUserRegistCheckSuccess()
	{
		// Hides the registration button, and in MAIN re-enters GET_NEWS so news and presents are
		// reread after registering.
		m_UserRegistButton.gameObject.SetActive( false );

		if( m_CurrentPhase == (int)PHASE.MAIN )
		{
			changePhase( (int)PHASE.GET_NEWS );
		}
	}

	void onLicenceAgreeButton()
	{
		// Re-enables the buttons that openLicenseWebView disabled through
		// setActiveTitleButton(false), then starts login.
		m_StartButton.enabled = true;
		m_EndButton.isEnabled = true;

		// ログインするぞーデータ同期！！
		GameCtrl.Instance.startLogin();
		changePhase( (int)PHASE.LOGIN );
	}

	void onLoginFailed()
	{
		// Only a first start falls back to LICENSE; later failures leave the phase unchanged.
		if( isFirstStart == true ){
			changePhase( (int)PHASE.LICENSE );
		}
	}	

	void onMaintenance()	//先頭メッセージだけそのままあたしゅんしておこうか　まあきもちだ
	{
		if(isTitleOnce){
			m_WaitGUI.GetComponent<TitleWaitGUI>().hide();
			// Stops the server check so it cannot move the phase to LICENSE; onAccountBan does not
			// stop it.
			StopCoroutine("procCheckServer");
		}
	}

	void onGameUpdate()		//先頭メッセージだけそのままあたしゅんしておこうか　まあきもちだ
	{
		if(isTitleOnce){
			m_WaitGUI.GetComponent<TitleWaitGUI>().hide();
			StopCoroutine("procCheckServer");
		}
	}

	void onAccountBan()	//先頭メッセージだけそのままあたしゅんしておこうか　まあきもちだ
	{
		if(isTitleOnce){
			m_WaitGUI.GetComponent<TitleWaitGUI>().hide();
		}
	}

	// データ同期
	void onResumeGameData()
	{
		// The registration button is hidden while the save data syncs in DATA_RESUME.
		m_UserRegistButton.gameObject.SetActive( false );
		changePhase( (int)PHASE.DATA_RESUME );
	}

	// オプション起動
	void onOptionButton()
	{
		GameCtrl gameCtrl = GameCtrl.Instance;
		GameCtrl.Instance.playSe( SOUND.SE_OK );

		// Options need a completed login; otherwise the need-login dialog is shown.
		if( string.IsNullOrEmpty(gameCtrl.m_SessionID) == false && 
			string.IsNullOrEmpty(gameCtrl.m_DragonID)	== false )
		{
			gameCtrl.changeScene( GameCtrl.SCENE.OPTION );
		}
		else
		{
			gameCtrl.showDialog( DIALOG.NEED_LOGIN, GameCtrl.DIALOG_PHASE.NONE );	//本登録できてないよ、回線調子わるい
		}
	}

	// 特典ボタン
	private void onAdButton()
	{
		GameCtrl.Instance.playSe( SOUND.SE_OK );

		NGUITools.SetActive( GameCtrl.Instance.m_FreeAdPanel, true );
	}

	// ユーザー登録起動
	private void onUserRegistButton()
	{
		GameCtrl gameCtrl = GameCtrl.Instance;
		gameCtrl.playSe( SOUND.SE_OK );

		if( string.IsNullOrEmpty(gameCtrl.m_SessionID) == false && 
			string.IsNullOrEmpty(gameCtrl.m_DragonID)	== false )
		{
			// Hidden before the dialog opens; closeUserRegistDialog shows it again if the user
			// backs out.
			m_UserRegistButton.gameObject.SetActive( false );
			gameCtrl.openUserRegistDialog();
		}
		else
		{
			gameCtrl.showDialog( DIALOG.NEED_LOGIN, GameCtrl.DIALOG_PHASE.NONE );	//本登録できてないよ、回線調子わるい
		}
	}

	private void closeUserRegistDialog()
	{
		m_UserRegistButton.gameObject.SetActive( true );	// これはユーザ登録しなかった奴だよ。音とか何も鳴ってない
	}

	// ライセンス画面表示
	private void openLicenseWebView()
	{
		GameCtrl gameCtrl = GameCtrl.Instance;

		float ss_width = gameCtrl.SCREEN_WIDTH;
		float ss_height = gameCtrl.SCREEN_HEIGHT;

		float width_new = Screen.width;
		float height_new = Screen.height;

		// サイズは大きい方に沿わせる、出っ張った側をトリミングするならオフセット入れて
		// 解像度に沿わす
		float margin_lr_ss  = 800;	//サイズ変更する元　ss(スクショ)
		float margin_top_ss = 300;
		float offset_lr_ss  = 0;
		float offset_top_ss = -10;

		// Scales the visible box, 800 by 300 reference units, so both sides use one screen factor.
		// For example, with a 960x640 reference on a 1024x768 screen, 1.5 > 1.333 gives ratio
		// 0.889, margin_lr 85 and margin_top 224.
		if( ss_width / ss_height > width_new / height_new ){	// 新しい解像度の方が正方形に近い
			float ratio = width_new / height_new * ( ss_height / ss_width ); // 1以上なら
			margin_top_ss *= ratio; 

			offset_top_ss *= ratio;
		}else{
			float ratio = height_new / width_new * ( ss_width / ss_height ); // 4/3だって
			margin_lr_ss *= ratio;

			offset_lr_ss *= ratio;
		}

		// 指示した幅で切る
		int margin_lr  = (int) (( width_new  - margin_lr_ss * (width_new / ss_width ) ) * 0.5f);
		int margin_top = (int) (( height_new - margin_top_ss * (height_new/ ss_height) ) * 0.5f);

		// オフセットをかけて微調整
		float offset_lr  = offset_lr_ss * (width_new / ss_width );
		float offset_top = offset_top_ss * (height_new / ss_height );

		// 最終的な位置
		gameCtrl.setWebViewMargins( (int)( margin_lr  + offset_lr ), 
									(int)( margin_top + offset_top ), 
									(int)( margin_lr  - offset_lr ), 
									(int)( margin_top - offset_top ) );

		gameCtrl.setWebViewBackgroundColor( 255, 255, 255, 255 ); 
		gameCtrl.openWebView( "http://game.example/web/eula_a.php", GameCtrl.WEB_VIEW_STATE.END_USER_LICENSE_AGREEMENT );
		gameCtrl.showConnectPanel( false );
		// The title buttons are disabled while the licence view is shown; procBack or
		// onLicenceAgreeButton turns them back on.
		setActiveTitleButton( false );
	}

	// タイトルボタンを操作可能
	private void setActiveTitleButton( bool in_flag )
	{
		// Enabling still leaves the present box disabled when there are no presents, and the
		// registration button is changed only for unregistered users.
		m_StartButton.enabled = in_flag;

		m_EndButton.isEnabled = in_flag;
		m_AdButton.isEnabled  = in_flag;
		m_OptionButton.isEnabled  = in_flag;

		m_AnnounceBox.setEnable( in_flag );
		m_PresentBox.setEnable( in_flag );

		if( in_flag == true ){	// 表示する予定ならプレゼントボタンチカチカ消え失せを行えようね
			if( GameCtrl.Instance._numPresents <= 0 ){
				m_PresentBox.setEnable( false );
			}
		}

		if( GameCtrl.Instance.m_GameSaveData.m_IsUserRegist == false ) {
			m_UserRegistButton.isEnabled = in_flag;
		}
	}

	/**
	 *	@brief	アカウントフラグの取得
	 */
	private AccountBanData.ACCOUNT_STATE GetAccountBanState()
	{
		return AccountBanData.ACCOUNT_STATE.ACCOUNT_STATE_VALID;
	}

	void onPaymentSuccess()
	{
		GameCtrl gameCtrl = GameCtrl.Instance;

		// The dialog is shown at once only in MAIN with no other dialog open; otherwise it is
		// deferred through isShowPaymentSuccessDialog so two dialogs never overlap.
		if( NGUITools.GetActive(gameCtrl.m_DialogPanel) == false &&
			m_CurrentPhase == (int)PHASE.MAIN ){

			changePhase( (int)PHASE.PAYMENT_DIALOG );					// 二重になるから少し落ち着け
		}else{
			isShowPaymentSuccessDialog	= true;
		}
	}
}
