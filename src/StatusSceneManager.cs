/*
 * Runs the status screen, where the player upgrades and equips items across five tabs and then
 * starts a game. A per-frame phase machine in Update plays the opening steps once: a tutorial
 * hand-off, an ad, then any new-presents dialog, before settling in MAIN. The tab panels share one
 * index, m_TuneUpShop, which changeTuneUpShop sets and which decides the panel that purchase,
 * equip and CONECTING act on. Purchase and equip send a command, record its kind in
 * m_StatusUpdateType and wait in CONECTING until the command manager reports success. gameObject
 * is passed as receiver to showDialog and setTutorialMessageReceiver, and the on* handlers here
 * have no caller in this class.
 */
using UnityEngine;

public class StatusSceneManager : BaseSceneManager	// 必ず継承しなければならない
{
	/// <summary>
	/// Cast to int for changePhase and back from m_CurrentPhase in Update; MAX has no case of its
	/// own and falls to default.
	/// </summary>
	public enum PHASE
	{
		NONE			,
		TUTORIAL		,
		SHOW_AD			,
		NEW_PRESENTS	,
		CONECTING		,
		MAIN			,
		MAX				
	};

	/// <summary>
	/// Tells CONECTING what to apply to the selected panel when the request succeeds; NONE applies
	/// nothing but still returns to MAIN.
	/// </summary>
	private enum STATUS_UPDATE_TYPE
	{
		NONE		,
		PURCHASE	,
		EQUIP
	};

	/// <summary>
	/// Each ordinal indexes the array {m_PlayerGUI, m_SkillGUI, m_CastleGUI, m_WeaponGUI,
	/// m_ShopGUI} that several methods build, so the two orders must stay in step; for example
	/// CASTLE = 2 selects m_CastleGUI.
	/// </summary>
	public enum TUNE_UP_SHOP
	{
		PLAYER		,
		SKILL		,
		CASTLE		,
		WEAPON		,
		SHOP		
	};

	private STATUS_UPDATE_TYPE	m_StatusUpdateType;
	public	 GameObject			m_PlayerGUI;
	public   GameObject			m_SkillGUI;
	public   GameObject			m_CastleGUI;
	public   GameObject			m_WeaponGUI;
	public   GameObject			m_ShopGUI;
	public   GameObject			m_StartButton;
	/// <summary>
	/// Its TweenPosition is switched off while the status tutorial runs and switched back on in
	/// onStatusTutorialEnd.
	/// </summary>
	public	 GameObject			m_PanIcon = null;
	public	 PresentBox			m_PresentBox;
	public   UIButton			m_UserRegistButton;
	/// <summary>
	/// Currently shown tab; written only by changeTuneUpShop.
	/// </summary>
	private  TUNE_UP_SHOP		m_TuneUpShop;

//=========================================================================

	void Awake()
	{
		onAwake();

		// With false, init only resets the phase; start() runs from Start, after the scene has
		// been registered with createCacheScene.
		init( false );
	}

	// Use this for initialization
	void Start()	// 遷移するごとにやってくる！はず。
	{
		// Registers this object as the cached STATUS scene before start() builds the screen.
		GameCtrl.Instance.createCacheScene( GameCtrl.SCENE.STATUS, gameObject );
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
			// The opening sequence starts on the first Update after init, and it replays each time
			// init resets the phase to NONE.
			changePhase( (int)PHASE.TUTORIAL );
			break;
		case PHASE.TUTORIAL:	// ここからだよ
			// When the tutorial is due, the ad and the presents check are skipped and the phase
			// jumps straight to MAIN; the start-button tweens stay off until onStatusTutorialEnd.
			if( gameCtrl.checkNeedTutorial( TUTORIAL.STATUS_END ) == true )
			{
				// パンアイコンから開始するため、非表示
				TweenPosition tweenPos = m_PanIcon.GetComponent("TweenPosition") as TweenPosition;
				tweenPos.enabled = false;

				gameCtrl.setTutorialMessageReceiver( gameObject );
				gameCtrl.showTutorial();
				changePhase( (int)PHASE.MAIN );
			}
			else
			{
				// スタートボタンPlay;
				TweenScale tweenScale = m_StartButton.GetComponent("TweenScale") as TweenScale;
				tweenScale.enabled = true;
				TweenAlpha tweenAlpha = m_StartButton.GetComponent("TweenAlpha") as TweenAlpha;
				tweenAlpha.enabled = true;

				changePhase( (int)PHASE.SHOW_AD );
			}
			break;
		case PHASE.SHOW_AD:
			// The ad is held back until the scene transition has finished, then it is shown once
			// and the phase moves on.
			if( gameCtrl.isSceneChanging() == false )
			{
				gameCtrl.showFamilyAd( FamilyAdData.FADE_TYPE.FADE_TYPE_SLIDE, 
									   false );
				changePhase( (int)PHASE.NEW_PRESENTS );
			}
			break;
		case PHASE.NEW_PRESENTS:
			if( gameCtrl._isNewPresents == true )
			{
				// The flag is cleared before the dialog opens so it appears once; the phase moves
				// to MAIN whether or not a dialog was shown.
				gameCtrl._isNewPresents = false;
				gameCtrl.showDialog( DIALOG.NEW_PRESENTS, 
									 GameCtrl.DIALOG_PHASE.NEW_PRESENTS, 
									 gameObject );
			}
			changePhase( (int)PHASE.MAIN );
			break;
		case PHASE.CONECTING:
			// No other exit is taken from here, so the phase stays in CONECTING until _isSuccess
			// becomes true.
			if( gameCtrl.getCommandManager()._isSuccess == true )
			{
				GameObject [] obj = new GameObject[] { m_PlayerGUI, m_SkillGUI, m_CastleGUI, m_WeaponGUI, m_ShopGUI };
			
				// 状態を書き換える
				if( m_StatusUpdateType == STATUS_UPDATE_TYPE.PURCHASE )
				{
					// purchase() runs before updateLineUp() so the refreshed line-up already
					// reflects the bought item.
					obj[(int)m_TuneUpShop].GetComponent<BaseTuneUpManager>().purchase();
					obj[(int)m_TuneUpShop].GetComponent<BaseTuneUpManager>().updateLineUp(); 
				}
				else if( m_StatusUpdateType == STATUS_UPDATE_TYPE.EQUIP )
				{
					obj[(int)m_TuneUpShop].GetComponent<BaseTuneUpManager>().equip();
				}

				changePhase( (int)PHASE.MAIN );
			}
			break;
		case PHASE.MAIN:
			break;
		default:
			break;
		}
	}

	void onUserRegistCheckSuccess()
	{
		// Ignored outside MAIN. Otherwise it refreshes the present box, re-enters NEW_PRESENTS so
		// a pending new-presents dialog can show, and tells the shop panel to disable its
		// registration button.
		if( m_CurrentPhase == (int)PHASE.MAIN )
		{
			m_PresentBox.checkNewMessage();

			if( GameCtrl.Instance._numPresents > 0 )
			{
				m_PresentBox.setEnable(true);
			}
			else
			{
				m_PresentBox.setEnable(false);
			}

			changePhase( (int)PHASE.NEW_PRESENTS );
			m_ShopGUI.SendMessage("onUserRegistButtonDisable");
		}
	}	

	void OnApplicationPause( bool pauseStatus )
	{
		// pauseStatus is false when the app comes back to the foreground; only then is a pending
		// registration check started.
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
		// Resetting to NONE makes Update run the tutorial, ad and presents steps again.
		changePhase( (int)PHASE.NONE );

		if( is_resume == true )
		{
			// Unity calls Start only once per object, so a resumed cached scene gets its setup
			// from this call.
			start();
		}
	}

	/// <summary>
	/// Rebuilds the screen: it initialises TuneUpGUIManager, enables the present box only when
	/// _numPresents is above zero, selects the PLAYER tab, starts the BGM and sets m_Init.
	/// </summary>
	private void start()
	{
		GameCtrl gameCtrl = GameCtrl.Instance;

		// コンポーネントを参照
		gameObject.GetComponent<TuneUpGUIManager>().init();
		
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
		
		// プレイヤーを表示
		changeTuneUpShop( TUNE_UP_SHOP.PLAYER );

		// BGM
		gameCtrl.playBgm( SOUND.BGM_TITLE, true );

		m_UserRegistButton.isEnabled = true;

		// 初期化完了
		m_Init = true;

		// Clears any PURCHASE or EQUIP left from before, so a later success in CONECTING cannot
		// apply a stale action.
		m_StatusUpdateType = STATUS_UPDATE_TYPE.NONE;
	}

	/**
	 *	@brief	アップグレードするショップを変更
	 */
	private void changeTuneUpShop( TUNE_UP_SHOP shopId )
	{
		// Activates only the panel whose index equals shopId and then initialises and refreshes
		// that one; for example SKILL (1) leaves only m_SkillGUI active.
		m_TuneUpShop = shopId;
		GameObject [] obj = new GameObject[] { m_PlayerGUI, m_SkillGUI, m_CastleGUI, m_WeaponGUI, m_ShopGUI };

		for( int i=0; i<obj.Length; ++i )
		{
			obj[i].SetActive(i == (int)shopId);
		}

		obj[(int)shopId].GetComponent<BaseTuneUpManager>().init();
		obj[(int)shopId].GetComponent<BaseTuneUpManager>().updateLineUp();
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
		gameCtrl.playSe( SOUND.SE_CANCEL );

		// On the SHOP tab, back closes the shop's own dialog and the scene stays; from the other
		// tabs it shows an interstitial and returns to TITLE.
		if( m_TuneUpShop == TUNE_UP_SHOP.SHOP )
		{
			m_ShopGUI.SendMessage( "closeDialog" );
		}
		else
		{
			gameCtrl.showSmaadInterstitial( 2500 );	// インターステシャル
			gameCtrl.changeScene( GameCtrl.SCENE.TITLE );
		}
	}

	void onPlayButton()
	{
		// 音
		GameCtrl.Instance.playSe( SOUND.SE_OK );
			
		// シーン移行
		GameCtrl.Instance.changeScene( GameCtrl.SCENE.GAME );
	}

	void onTitleButton()
	{
		procBack();
	}
	
	/// <summary>
	/// The tab handlers differ only in the tab chosen; every one except the SHOP handler also
	/// restarts the start-button animation.
	/// </summary>
	void onPlayerTagButton()
	{
		// 音
		GameCtrl.Instance.playSe( SOUND.SE_OK );
			
		changeTuneUpShop( TUNE_UP_SHOP.PLAYER );
		playStartButton();
	}

	void onSkillTagButton()
	{
		// 音
		GameCtrl.Instance.playSe( SOUND.SE_OK );
			
		changeTuneUpShop( TUNE_UP_SHOP.SKILL );
		playStartButton();
	}

	void onCastleTagButton()
	{
		// 音
		GameCtrl.Instance.playSe( SOUND.SE_OK );
			
		changeTuneUpShop( TUNE_UP_SHOP.CASTLE );
		playStartButton();
	}

	void onWeaponTagButton()
	{
		// 音
		GameCtrl.Instance.playSe( SOUND.SE_OK );
			
		changeTuneUpShop( TUNE_UP_SHOP.WEAPON );
		playStartButton();
	}

	void onShopTagButton()
	{
		// 音
		GameCtrl.Instance.playSe( SOUND.SE_OK );
			
		changeTuneUpShop( TUNE_UP_SHOP.SHOP );
	}

	void onPurchaseButton()
	{
		GameObject [] obj = new GameObject[] { m_PlayerGUI, m_SkillGUI, m_CastleGUI, m_WeaponGUI, m_ShopGUI };
		GameCtrl	 gameCtrl = GameCtrl.Instance; 

		// Presses are ignored while a command is in flight, so a second purchase cannot overwrite
		// m_StatusUpdateType mid-request.
		if( gameCtrl.getCommandManager()._isConnecting == false )
		{
			gameCtrl.playSe( SOUND.SE_OK );

			if( m_TuneUpShop == TUNE_UP_SHOP.SHOP )
			{
				// 表示できるかチェック
				{
					int productId = (int)m_ShopGUI.GetComponent<ShopTuneUpManager>().m_SelectProductId;
					// The selected product id is used directly as an index into the goods list,
					// and its type picks one of three dialogs.
					string type = gameCtrl.getGoodsListData()[ productId ].type;
					if( type.CompareTo( GameCtrl.NOT_READY_PURCHASE_ITEM ) == 0 )
					{
						gameCtrl.showDialog( 30, GameCtrl.DIALOG_PHASE.NONE );
					}
					else if( type.CompareTo( GameCtrl.NOT_SUPPORTED_PURCHASE_ITEM ) == 0 )
					{
						gameCtrl.showDialog( 22, GameCtrl.DIALOG_PHASE.NONE );
					}
					else
					{
						// Only this dialog passes gameObject with PURCHASE_CAUTION, so only its
						// Yes starts the purchase in onDialogYes.
						gameCtrl.showDialog( 20, GameCtrl.DIALOG_PHASE.PURCHASE_CAUTION, gameObject );
					}
				}
			}
			else
			{
				// Non-shop tabs go through a server command; the result is applied later in the
				// CONECTING phase.
				CommandManager.Command cmd = obj[(int)m_TuneUpShop].GetComponent<BaseTuneUpManager>().GetPurchaseCommand();
				gameCtrl.getCommandManager().startCommandRequest( cmd );
				m_StatusUpdateType = STATUS_UPDATE_TYPE.PURCHASE;
				changePhase( (int)PHASE.CONECTING );
			}
		}
	}

	void onEquipButton()
	{
		GameObject [] obj = new GameObject[] { m_PlayerGUI, m_SkillGUI, m_CastleGUI, m_WeaponGUI, m_ShopGUI };
		GameCtrl	 gameCtrl = GameCtrl.Instance; 

		if( gameCtrl.getCommandManager()._isConnecting == false )
		{
			gameCtrl.playSe( SOUND.SE_OK );

			// Uses whichever tab is selected, with the same in-flight guard and CONECTING wait as
			// the purchase path.
			CommandManager.Command cmd = obj[(int)m_TuneUpShop].GetComponent<BaseTuneUpManager>().GetEquipCommand();
			gameCtrl.getCommandManager().startCommandRequest( cmd );
			m_StatusUpdateType = STATUS_UPDATE_TYPE.EQUIP;
			changePhase( (int)PHASE.CONECTING );
		}
	}

	// Unityっぽくない
	void onDialogYes()
	{
		// 消す
		GameCtrl gameCtrl = GameCtrl.Instance;
		gameCtrl.closeDialogPanel();
		gameCtrl.playSe( SOUND.SE_OK );

		// Only the purchase-caution dialog acts on Yes, buying the product currently selected in
		// the shop panel.
		if( gameCtrl.m_DialogPhase == GameCtrl.DIALOG_PHASE.PURCHASE_CAUTION )
		{
			gameCtrl.startPurchase( (int)m_ShopGUI.GetComponent<ShopTuneUpManager>().m_SelectProductId );
			Logger.log("*** Purchase Start: " + m_ShopGUI.GetComponent<ShopTuneUpManager>().m_SelectProductId );
		}
	}

	void onDialogNo()
	{
		// 消す
		GameCtrl gameCtrl = GameCtrl.Instance;
		gameCtrl.closeDialogPanel();
		gameCtrl.playSe( SOUND.SE_CANCEL );

		// Closing with No restarts the start-button tweens, which stopStartButton may have halted.
		playStartButton();
	}

	void onDialogOK()
	{
		GameCtrl gameCtrl = GameCtrl.Instance;
		gameCtrl.playSe( SOUND.SE_OK );
		gameCtrl.closeDialogPanel();

		// After a completed purchase the present box is refreshed and NEW_PRESENTS is re-entered,
		// so presents granted by the purchase can be announced.
		if( gameCtrl.m_DialogPhase == GameCtrl.DIALOG_PHASE.PURCHASE_COMPLETE )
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

			changePhase( (int)PHASE.NEW_PRESENTS );
		}

		playStartButton();
	}

	// 購入完了通知
	void onPaymentSuccess()
	{
		// Applies the purchase to the shop panel first, then opens the completion dialog with
		// PURCHASE_COMPLETE so that its OK leads into the refresh in onDialogOK.
		GameCtrl gameCtrl = GameCtrl.Instance;
		m_ShopGUI.GetComponent<BaseTuneUpManager>().purchase();
		m_ShopGUI.GetComponent<BaseTuneUpManager>().updateLineUp(); 
		gameCtrl.showDialog( 21, GameCtrl.DIALOG_PHASE.PURCHASE_COMPLETE, gameObject );
	}

	void onReturnFirstTuneUpManger()
	{
		onPlayerTagButton();
	}

	private void playStartButton()
	{
		TweenScale tweenScale = m_StartButton.GetComponent("TweenScale") as TweenScale;
		tweenScale.enabled = true;
		TweenAlpha tweenAlpha = m_StartButton.GetComponent("TweenAlpha") as TweenAlpha;
		tweenAlpha.enabled = true;
	}

	private void stopStartButton()
	{
		TweenScale tweenScale = m_StartButton.GetComponent("TweenScale") as TweenScale;
		// Snaps each tween to its end value before disabling it, so the button is not left
		// part-way through the animation.
		tweenScale.scale = tweenScale.to;
		tweenScale.enabled = false;
		TweenAlpha tweenAlpha = m_StartButton.GetComponent("TweenAlpha") as TweenAlpha;
		tweenAlpha.alpha = tweenAlpha.to;
		tweenAlpha.enabled = false;
	}

	private void onStartButtonPlay()
	{
		playStartButton();
		// Both start-button handlers change the animation and then move the tutorial on to its
		// next step.
		GameCtrl.Instance.showTutorial();
	}

	private void onStartButtonStop()
	{
		stopStartButton();
		GameCtrl.Instance.showTutorial();
	}

	private void onStatusTutorialEnd()
	{
		// パンアイコン表示開始
		TweenPosition tweenPos = m_PanIcon.GetComponent("TweenPosition") as TweenPosition;
		// Starts the pan-icon and start-button animations that were held back while the tutorial
		// ran.
		tweenPos.enabled = true;

		// スタートボタン開始
		TweenScale tweenScale = m_StartButton.GetComponent("TweenScale") as TweenScale;
		tweenScale.enabled = true;
		TweenAlpha tweenAlpha = m_StartButton.GetComponent("TweenAlpha") as TweenAlpha;
		tweenAlpha.enabled = true;
	}
}
