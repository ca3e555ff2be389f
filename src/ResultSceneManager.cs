/*
 * Runs the post-battle result screen. start() reads the save left by the battle, totals experience
 * and coins from the destroyed-enemy table, and works out the clear bonuses. It writes gold,
 * crystals, level and experience back into the save and flags the attack-up and weapon-unlock
 * dialogs. Update() then drives a phase machine: it sends the result command, waits for it to
 * succeed, requests the family ad and waits for its image, plays a frame-by-frame experience gauge
 * animation, then waits for taps. start() must finish and set m_Init before NONE sends the
 * request, because the request reads the totals and the updated save.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ResultSceneManager : BaseSceneManager
{
	/// <summary>
	/// Update's phases in order: NONE waits for start(), SAVE waits for the command, LOAD_AD waits
	/// for the ad image, MAIN animates the gauge, END_WAIT waits for OK; SHOW_AD and END are
	/// entered only from onOkButton.
	/// </summary>
	public enum PHASE
	{
		NONE,
		SAVE,
		LOAD_AD,
		MAIN,
		END_WAIT,
		SHOW_AD,
		END,
		MAX,
	}
	
	/// <summary>
	/// A clear with a lastHpPer of at least this value earns one extra crystal in start().
	/// </summary>
	private const int BONUS_CRYSTAL_HP_RATE = 50;

	private const int ADD_EFFECT_EXP						= 1;					//経験値エフェクトの経験値

	/// <summary>
	/// Sub-states of animateIncreaceExp: INIT checks for gained experience, WAIT pauses some
	/// frames, PROC adds one point per frame, LEVEL_UP shows the icon and moves to the next level,
	/// END reports completion.
	/// </summary>
	private enum EXP_ANIME_STATE
	{
		INIT,
		WAIT,
		PROC,
		LEVEL_UP,
		END,
	}
	
	private const int EFFECT_WAIT_TIMER						= 20;				//経験値エフェクトの間隔
	private const int EFFECT_WAIT_LEVEL_UP_TIMER			= 30;				//経験値エフェクトの間隔
	private const int BONUS_COIN_RATE						= 3;				//ボーナスコインの割合

	private const int SE_EXP_COUNT							= 22;				//経験値加算中のSE
	private const int SE_DECIDE								= 7;				//決定・レベルアップのSE
	private const int TEXT_ATK_UP_NEXT						= 104;				//攻撃力アップ告知の文言
	private const int TEXT_WEAPON_UNLOCK_NEXT				= 105;				//武器解放告知の文言
	private const int TUTORIAL_EVENT_PLAY_RESULT			= 18;				//リザルトのチュートリアル
	private const int TUTORIAL_NO_END						= 19;				//チュートリアル終了番号

	public GameObject			m_StageClearBg						= null;		// ステージクリア画像
	public GameObject			m_GameOverBg						= null;		// ゲームオーバー画像
	public GameObject			m_ExpGuage							= null;		// 表示用:経験値ゲージ
	public GameObject			m_ExpText							= null;		// 表示用:取得経験値
	public GameObject			m_MoneyText							= null;		// 表示用:取得コイン
	public GameObject			m_DestroyEnemyText					= null;		// 表示用:撃破した敵の数
	public GameObject			m_RemainHpPerText					= null;		// 表示用:城の残りHP(%)
	public GameObject			m_BonusMoneyText					= null;		// 表示用:ボーナスコイン
	public GameObject			m_BonusCrystalText					= null;		// 表示用:ボーナスクリスタル
	public GameObject			m_LevelUpIcon						= null;		// 表示用:レベルアップアイコン
	public GameObject			m_TouchNextObj						= null;		// 表示用:大丈夫
	public GameObject			m_AtkUpDialogObj					= null;		// 表示用:攻撃力アップダイアログ
	public List<GameObject>		m_ResultIndex						= null;		// リザルト:経験値
	public GameObject			m_AdData							= null;
	
	/// <summary>
	/// Summed from the enemy table in start(), raised by the experience bonus, then counted down
	/// one point per frame by the animation.
	/// </summary>
	private int					m_GetExp							= 0;		//取得経験値
	private int					m_GetMoney							= 0;
	private int					m_DestroyEnemyNum					= 0;		//撃破した敵の数
	private UISlider			m_ExpSlider							= null;		//経験値のゲージ
	/// <summary>
	/// Set by simulateAdditionExp; read in start() for the level-up crystal and in
	/// sendResultCommondRequest for the is_level_up flag.
	/// </summary>
	private bool				m_IsLevelUp							= false;
	private bool				m_IsClear							= false;	//ステージクリアかどうか
	private int					m_PlayStageNumber					= 0;
	private int					m_BonusCrystal						= 0;		//クリスタルボーナス
	private int					m_BonusCoin							= 0;
	
	private EXP_ANIME_STATE		m_ExpAnimeState						= EXP_ANIME_STATE.INIT;				//経験値の増加アニメーション用ステート変数
	private int					m_ExpAnimateTimer					= 0;								//経験値の増加アニメーション用タイマー 
	/// <summary>
	/// Both start from the save's level and experience captured in start() before the saving
	/// simulation overwrites them.
	/// </summary>
	private int					m_EffectExp							= 0;								//経験値の増加アニメーション中の経験値
	private int					m_EffectPlayerLevel					= 0;								//経験値の増加アニメーション中のプレイヤーレベル
	
	private bool				m_NeedShowAtkUpDialog				= false;	//次レベルで攻撃力アップがある場合にダイアログを表示する
	private bool				m_NeedShowWeaponUnlockDialog		= false;	//次レベルで武器解放がある場合にダイアログを表示する
	/// <summary>
	/// Tells onFinishOpenDialog and the in-place swap whether to hide the level number and attack
	/// icon, which weapon-unlock text does.
	/// </summary>
	private bool				m_IsOpenWeapon						= false;	//武器解放ダイアログを表示中
	/// <summary>
	/// True while the open tween runs; onPushDialog ignores taps until onFinishOpenDialog clears
	/// it.
	/// </summary>
	private bool				m_IsDialogOpening					= false;	//ダイアログオープン中
	
	/// <summary>
	/// Awake処理
	/// </summary>
	private void Awake()
	{
		base.onAwake();
		
		// Only resets counters and the phase; start() runs later from Start(), after the scene has
		// been cached.
		init( false );
	}

	/// <summary>
	/// Start処理
	/// </summary>
	private void Start()
	{
		// シーン作ってなかったら作っとく
		GameCtrl.Instance.createCacheScene( GameCtrl.SCENE.RESULT, this.gameObject );
		
		start();
	}
	
	/// <summary>
	/// Update処理
	/// </summary>
	protected override void Update()
	{
		base.Update();
			
		var ctrl = GameCtrl.Instance;
		
		switch( (PHASE)m_CurrentPhase )
		{
		case PHASE.NONE:
			// The request reads m_GetMoney, m_BonusCoin, m_BonusCrystal, m_IsLevelUp and the
			// updated save, so it waits for start() (m_Init) and for any scene change to end.
			if ( !ctrl.isSceneChanging() && m_Init )
			{
				sendResultCommondRequest();
				changePhase( (int)PHASE.SAVE );
			}
			break;

		case PHASE.SAVE:
			// Polled every frame; the phase only advances once the command manager's _isSuccess is
			// true.
			bool isSuccess = false;
			// コマンドに成功
			if ( ctrl.getCommandManager()._isSuccess )
			{
				isSuccess = true;
			}

			if ( isSuccess )
			{
				// On a clear the centre ad is requested whatever the stage number; on a loss only
				// above stage 1, so a stage-1 loss goes to LOAD_AD without a request.
				if(m_IsClear)
				{
					if(m_PlayStageNumber % 10 == 0)
					{
						ctrl.showFamilyAd(FamilyAdData.FADE_TYPE.FADE_TYPE_CENTER,false);
					}
					else
					{
						ctrl.showFamilyAd(FamilyAdData.FADE_TYPE.FADE_TYPE_CENTER,false);
					}
				}
				else if (m_PlayStageNumber > 1 )
				{
					ctrl.showFamilyAd(FamilyAdData.FADE_TYPE.FADE_TYPE_CENTER,false);
				}
				
				changePhase( (int)PHASE.LOAD_AD );
				return;
			}
			break;
		
		case PHASE.LOAD_AD:
			// The connect panel is shown while the ad image loads and hidden when loading ends,
			// after which the gauge animation starts.
			if( !ctrl.IsFamilyAdImageLoading() )
			{
				ctrl.showConnectPanel( false );
				changePhase( (int)PHASE.MAIN );
			}
			else
			{
				// 表示されてなかったら表示しとく
				if( !NGUITools.GetActive( ctrl.m_ConnectPanel ) )
				{
					ctrl.showConnectPanel( true );
				}
			}
			break;
			
		case PHASE.MAIN:
			if( animateIncreaceExp() )
			{
				changePhase( (int)PHASE.END_WAIT );
			}

			break;
					
		case PHASE.END_WAIT:
			// Reuses m_ExpAnimateTimer to hide the level-up icon; if the timer is already at or
			// below zero the icon hides on the first frame.
			if ( m_LevelUpIcon.activeSelf )
			{
				m_ExpAnimateTimer--;
				if ( m_ExpAnimateTimer <= 0 )
				{
					m_LevelUpIcon.SetActive(false);
				}
			}
			
			break;
		case PHASE.SHOW_AD:
			// Called every frame while in SHOW_AD; only onOkButton leaves this phase.
			ctrl.startAnimationFamilyAdCenter();
			break;
		}
	}
	
	/// <summary>
	/// 初期化処理
	/// </summary>
	/// <param name="is_resume"> 再開ならtrue </param>
	private void init( bool is_resume )
	{
		m_GetExp							= 0;
		m_GetMoney							= 0;
		m_DestroyEnemyNum					= 0;
		m_NeedShowAtkUpDialog				= false;
		m_NeedShowWeaponUnlockDialog		= false;
		m_IsOpenWeapon						= false;
		m_IsDialogOpening					= false;

		changePhase((int)PHASE.NONE);

		if( is_resume )
			start();
	}
	
	/// <summary>
	/// 処理開始
	/// </summary>
	private void start()
	{
		// Opened here and released near the end of start(), after all enemy rows are read.
		var dbEnemy = new CDb( "db_enemy" );
		var ctrl = GameCtrl.Instance;
		var save = ctrl.m_GameSaveData;
		save.reflectionInGameData();

		m_LevelUpIcon.SetActive(false);

		// クリアかゲームオーバーかの判定を作る(上にDB作っとく)
		m_IsClear = save.m_FinishHp > 0;
		m_StageClearBg.SetActive( m_IsClear );
		m_GameOverBg.SetActive( !m_IsClear );

		m_PlayStageNumber = ctrl.m_GameSaveData.m_StageLevel;

		// Under m_IsAppleReview the ad block is hidden; otherwise each m_ResultIndex entry is
		// placed at x 0, z 0, y = 15 × (index + 1), so 15, 30, 45 for three entries.
		if(ctrl.m_IsAppleReview)
		{
			m_AdData.SetActive(false);
		}
		else
		{
			Vector3 pos = new Vector3();
			for( int i = 0; i < m_ResultIndex.Count; i++ ) 
			{
				pos = Vector3.zero;
				pos.y += 15 * (i + 1);
				m_ResultIndex[i].transform.localPosition = pos;
			}
		}

		// データを取る
		foreach( int key in save.m_DestroyEnemyIDList.Keys ) 
		{
			// Each kill count multiplies that enemy's EXP and GOLD; for example GOLD 30 with 4
			// kills adds 120 to m_GetMoney.
			int destroyCount = save.m_DestroyEnemyIDList[ key ];
			m_GetExp += ( dbEnemy.getInt( key, ENEMY.EXP ) * destroyCount );
			m_GetMoney += ( dbEnemy.getInt( key, ENEMY.GOLD ) * destroyCount );
			// Integer division happens before the multiply: GOLD 30 with a rate of 7 gives 4 per
			// kill, so 4 kills remove 16.
			int dropGold	= (dbEnemy.getInt( key, ENEMY.GOLD ) / GameCtrl.Instance.getNumDefine( GAME_DEFINE.GET_MONEY_RATE_IN_FIELD ) ) * destroyCount;
			// The share paid in the field is taken back out of the save gold, so the later addGold
			// of m_GetMoney (all the battle's coins) plus the bonus does not count it twice.
			ctrl.m_GameSaveData.addGold( -dropGold, false );
			m_DestroyEnemyNum += destroyCount;
		}

		// エンチャントの獲得割合を表す配列
		m_GetExp += ( int )( ( float )m_GetExp * ( float )ctrl.m_DBData.getInt( save.m_ExpIncreaseLevel, DATA.EXP_BONUS ) / GameCtrl.FIXED_DECIMAL );

		// データの入力
		setExpText( save.m_PlayerLevel, save.m_Exp );
		// The experience bonus above scales by the table value over GameCtrl.FIXED_DECIMAL and
		// truncates. The slider must be fetched here, before the first setExpGuageLength call uses
		// it.
		m_ExpSlider = m_ExpGuage.GetComponent<UISlider>();
		
		// At max level all gained experience is dropped and setExpGuageLength(0, 0) shows a full
		// gauge.
		if ( save.m_PlayerLevel >= GameCtrl.Instance.PLAYER_LEVEL_MAX )
		{
			m_GetExp = 0;
			setExpGuageLength( 0, 0 );
		}
		else
		{
			setExpGuageLength( save.m_Exp, ctrl.m_DBData.getInt( save.m_PlayerLevel, DATA.NEXT_EXP ) );
		}
		
		m_MoneyText.GetComponent<UILabel>().text			= "+" + m_GetMoney.ToString();
		m_DestroyEnemyText.GetComponent<UILabel>().text		= m_DestroyEnemyNum.ToString();
		
		// 城の残りHP(%)	
		int lastHpPer										= ( int )Mathf.Ceil( ( float )save.m_FinishHp / ( float )ctrl.m_DBData.getInt( save.m_WallLevel, DATA.HP ) * 100 );
		m_RemainHpPerText.GetComponent<UILabel>().text		= lastHpPer.ToString() + "%";

		m_BonusCoin = 0;
		m_BonusCrystal = 0;
		if ( m_IsClear )
		{
			// Integer division: 100 coins give 33 bonus coins.
			m_BonusCoin += m_GetMoney / BONUS_COIN_RATE;
			m_BonusCrystal += GameCtrl.Instance.getNumDefine(GAME_DEFINE.STAGE_CLEAR_GAIN_CRYSTAL);

			// クリアしたからステージを加算しとく
			save.m_StageLevel++;
			// Clamped so a clear on the last stage leaves the stage at STAGE_LEVEL_MAX.
			if ( save.m_StageLevel > GameCtrl.Instance.STAGE_LEVEL_MAX )
			{
				save.m_StageLevel = GameCtrl.Instance.STAGE_LEVEL_MAX;
			}

			// Crystals on a clear: the define value, plus one at 50% HP or more, plus one on a
			// boss stage.
			if ( lastHpPer >= BONUS_CRYSTAL_HP_RATE )
			{
				m_BonusCrystal++;
			}
			
			if ( save.m_IsBossStage )
			{
				m_BonusCrystal++;
			}
		}
		
		// 経験値のシュミレーション
		simulateAdditionExp( save.m_PlayerLevel, save.m_Exp, m_GetExp, false );
		
		// The dry run above (isSave false) only sets m_IsLevelUp, leaving the save at the old
		// level; a level-up adds a crystal, clear or not.
		if ( m_IsLevelUp )
		{
			m_BonusCrystal++;
		}
		
		m_BonusMoneyText.GetComponent<UILabel>().text		= m_BonusCoin.ToString();
		m_BonusCrystalText.GetComponent<UILabel>().text		= m_BonusCrystal.ToString();

		// セーブデータにそのまま入れとく
		save.addGold(m_GetMoney + m_BonusCoin, false);
		save.addCrystal(m_BonusCrystal);
		
		// 二重リリースに強くしとく
		dbEnemy.release();
		dbEnemy = null;

		// The animation starts from the pre-battle values, so they are read before the saving
		// simulation below.
		m_ExpAnimeState		= EXP_ANIME_STATE.INIT;
		m_EffectExp			= save.m_Exp;
		m_EffectPlayerLevel	= save.m_PlayerLevel;
		
		
		// レベルアップ後の攻撃力アップ判定チェック
		int beforeLevel = save.m_PlayerLevel;
		// This run writes the final level and experience into the save; beforeLevel keeps the old
		// level for the dialog checks.
		simulateAdditionExp( save.m_PlayerLevel, save.m_Exp, m_GetExp, true );

		// While the result tutorial is pending, a loss sets the tutorial number to TUTORIAL_NO_END
		// before showing it.
		if( GameCtrl.Instance.checkNeedTutorial( TUTORIAL_EVENT_PLAY_RESULT ) )
		{
			if(!m_IsClear)
			{
				GameCtrl.Instance.m_GameSaveData.m_TutorialNo = TUTORIAL_NO_END;
			}
			GameCtrl.Instance.showTutorial();
		}

		if ( beforeLevel < save.m_PlayerLevel )
		{
			// Shows the number of levels gained, e.g. going from 3 to 5 shows +2.
			m_AtkUpDialogObj.transform.FindChild("Upper_Num").GetComponent<UILabel>().text = string.Format( "+{0}",save.m_PlayerLevel - beforeLevel );
			m_NeedShowAtkUpDialog = true;
			
			// 武器解放チェック
			CDb dbArrow = GameCtrl.Instance.m_DBArrow;
			int maxRow = dbArrow.count;
			int levelOpenWeapon = 0;
			// Flags the weapon dialog if any arrow row's OPEN_LEVEL is above the old level and at
			// or below the new one; the first match is enough.
			for( int i = 0; i < maxRow; ++i )
			{
				levelOpenWeapon = dbArrow.getInt(i, ARROW.OPEN_LEVEL);
				if( save.m_PlayerLevel >= levelOpenWeapon && beforeLevel < levelOpenWeapon ){
					m_NeedShowWeaponUnlockDialog = true;
					break;
				}
			}
		}

		// Lets Update leave NONE and send the result request.
		m_Init = true;
	}

	/// <summary>
	/// 経験値のシュミレーションをする
	/// </summary>
	private void simulateAdditionExp( int level, int exp, int addExp, bool isSave )
	{
		// Walks level by level: each pass either spends what the level still needs, zeroes
		// experience and levels up, or adds the remainder and stops; at PLAYER_LEVEL_MAX any
		// leftover is discarded. Example: level 3 at 40 of 100 with 200 gained spends 60, then 140
		// is below level 4's 150, ending at level 4 with 140. An exact match levels up with 0
		// experience.
		var ctrl = GameCtrl.Instance;

		m_IsLevelUp = false;
		
		do {
			if ( level >= GameCtrl.Instance.PLAYER_LEVEL_MAX )
			{
				break;
			}

			int needExp = ctrl.m_DBData.getInt( level, DATA.NEXT_EXP ) - exp;
			if ( addExp >= needExp )
			{
				level++;
				addExp -= needExp;
				exp = 0;
				m_IsLevelUp = true;
			}
			else
			{
				exp += addExp;
				addExp = 0;
			}

		}
		while ( addExp > 0 );
		
		// 保存する
		if ( isSave )
		{
			// Only this branch changes the save; m_IsLevelUp is set either way.
			GameSaveData save = ctrl.m_GameSaveData;
			save.m_PlayerLevel = level;
			save.m_Exp = exp;
		}
	}
	
	/// <summary>
	/// 経験値が加算されてくアニメーション
	/// trueはアニメーション終わり
	/// </summary>
	private bool animateIncreaceExp()
	{
		// エフェクト中の経験値が0だったらすぐ終わる
		switch ( m_ExpAnimeState )
		{
		case EXP_ANIME_STATE.INIT:
			// No gained experience (including max level, where start() zeroes it) ends the
			// animation at once.
			if ( m_GetExp <= 0 )
			{
				// 経験値の増加アニメーションが無い
				m_ExpAnimeState = EXP_ANIME_STATE.END;
				break;
			}
			else
			{
				m_ExpAnimateTimer = EFFECT_WAIT_TIMER;
				m_ExpAnimeState = EXP_ANIME_STATE.WAIT;
			}
			break;

		case EXP_ANIME_STATE.WAIT:

			// Counts frames: EFFECT_WAIT_TIMER before the first point, EFFECT_WAIT_LEVEL_UP_TIMER
			// after each level-up.
			m_ExpAnimateTimer--;
			if ( m_ExpAnimateTimer <= 0 )
			{
				m_ExpAnimeState = EXP_ANIME_STATE.PROC;
				m_LevelUpIcon.SetActive(false);
			}
			
			break;

		case EXP_ANIME_STATE.PROC:

			// One point and one count SE per frame, so a 100-point gain takes 100 PROC frames plus
			// the waits.
			m_EffectExp++;
			m_GetExp--;
			GameCtrl.Instance.playSe( SE_EXP_COUNT );

			// On reaching the level's NEXT_EXP, any overshoot is handed back to m_GetExp so it
			// carries into the next level.
			if ( m_EffectExp >= GameCtrl.Instance.m_DBData.getInt( m_EffectPlayerLevel, DATA.NEXT_EXP ) )
			{
				// レベルアップ
				if ( m_EffectExp > GameCtrl.Instance.m_DBData.getInt( m_EffectPlayerLevel, DATA.NEXT_EXP ) )
				{
					// 足りない分を戻しとく
					int diff = m_EffectExp - GameCtrl.Instance.m_DBData.getInt( m_EffectPlayerLevel, DATA.NEXT_EXP );
					m_GetExp += diff;
					
					m_EffectExp = GameCtrl.Instance.m_DBData.getInt( m_EffectPlayerLevel, DATA.NEXT_EXP );
				}
				
				// Stops the count SE before LEVEL_UP plays its own sound.
				stopSe();
				m_ExpAnimeState = EXP_ANIME_STATE.LEVEL_UP;
			}
			else if ( m_GetExp <= 0 )
			{
				// 最終表示の補正
				if ( m_GetExp < 0 )
				{
					// Adds the negative remainder so the display never shows more than was gained.
					m_EffectExp += m_GetExp;
					m_GetExp = 0;
				}
				
				m_ExpAnimeState = EXP_ANIME_STATE.END;
			}
			
			// ゲージ変動
			setExpGuageLength( m_EffectExp, GameCtrl.Instance.m_DBData.getInt( m_EffectPlayerLevel, DATA.NEXT_EXP ) );
			// 経験値変動
			setExpText( m_EffectPlayerLevel, m_EffectExp );

			break;

		case EXP_ANIME_STATE.LEVEL_UP:
			// The icon shows here; WAIT hides it when counting resumes.
			GameCtrl.Instance.playSe( SE_DECIDE );
			m_LevelUpIcon.SetActive(true);

			// レベルアップ専用演出
			m_EffectExp = 0;
			m_EffectPlayerLevel++;
			
			// At max level the text reads LEVEL MAX and the gauge is full; leftover m_GetExp is
			// not shown.
			if ( m_EffectPlayerLevel >= GameCtrl.Instance.PLAYER_LEVEL_MAX )
			{
				// 最終表示の補正
				setExpText( m_EffectPlayerLevel, m_EffectExp );
				setExpGuageLength( 0, 0 );
				m_ExpAnimeState = EXP_ANIME_STATE.END;
			}
			else
			{
				m_ExpAnimeState = EXP_ANIME_STATE.WAIT;
				m_ExpAnimateTimer = EFFECT_WAIT_LEVEL_UP_TIMER;
			}
			
			break;
			
		case EXP_ANIME_STATE.END:
			// Keeps returning true on later calls, which moves Update to END_WAIT.
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// 経験値表示を変更する
	/// </summary>
	private void setExpText( int level, int exp )
	{
		// At or above max the label is "LEVEL MAX", otherwise "exp/next", e.g. 40/100.
		if ( level >= GameCtrl.Instance.PLAYER_LEVEL_MAX )
		{
			m_ExpText.GetComponent<UILabel>().text	= "LEVEL MAX";
		}
		else
		{
			m_ExpText.GetComponent<UILabel>().text	= exp.ToString() + "/" + GameCtrl.Instance.m_DBData.getInt( level, DATA.NEXT_EXP ).ToString();			
		}
	}

	/// <summary>
	/// 経験値ゲージ值を変更する
	/// </summary>
	private void setExpGuageLength( float exp, float expMax )
	{
		// 0なら固定する
		if ( expMax > 0 )
		{
			// For example 40 of 100 gives 0.4; a zero or negative max, used for max level, gives a
			// full gauge.
			m_ExpSlider.sliderValue = exp / expMax;
		}
		else
		{
			m_ExpSlider.sliderValue = 1;
		}
	}
	
	public override void changePhase( int next_phase )
	{
		base.changePhase( next_phase );

		// Shows the touch prompt whether END_WAIT is reached by the animation ending or by
		// onOkButton skipping it.
		if ( next_phase == (int)PHASE.END_WAIT )
		{
			m_TouchNextObj.SetActive( true );
		}
	}

	private void setDialogData( string label_text, float pos_y, bool is_weapon_unlock )
	{
		// Sets the label text and its y position, then either opens the dialog with a scale tween
		// or, if it is already open, swaps its contents at once.
		Transform	dialogObjectTransform	= m_AtkUpDialogObj.transform;
		
		Transform	textTransform			= dialogObjectTransform.FindChild( "TextLabel" );
		GameObject	dialogObj				= dialogObjectTransform.FindChild( "AtkUpDialog" ).gameObject;
		Vector3		pos						= textTransform.localPosition;
		pos.y = pos_y;
		textTransform.localPosition			= pos;
		textTransform.GetComponent<UILabel>().text				= label_text;
		m_IsOpenWeapon							= is_weapon_unlock;
		
		if( !m_AtkUpDialogObj.activeSelf )
		{
			m_IsDialogOpening = true;

			NGUITools.SetActiveSelf( textTransform.gameObject,									false );
			NGUITools.SetActiveSelf( dialogObjectTransform.FindChild( "Upper_Num" ).gameObject,	false );
			NGUITools.SetActiveSelf( dialogObjectTransform.FindChild( "AttackIcon" ).gameObject,false );
			
			Vector3		localScale				= dialogObj.transform.localScale;
			localScale.x										= 1.0f;
			localScale.y										= 1.0f;
			dialogObj.transform.localScale						= localScale;
			
			// iTween scales AtkUpDialog from 1 to 640 by 200 over 0.5 s, ignoring time scale, then
			// sends onFinishOpenDialog to this object.
			Hashtable table	= new Hashtable();
			table.Add( "x",							640.0f );
			table.Add( "y",							200.0f );
			
			table.Add( "time",						0.5f );
			table.Add( "easetype",					iTween.EaseType.linear );
			table.Add( "oncompletetarget",			this.gameObject );
			table.Add( "oncomplete",				"onFinishOpenDialog" );
			
			table.Add("ignoretimescale",			true);
			
			NGUITools.SetActive( m_AtkUpDialogObj,	true );
			iTween.ScaleTo( dialogObj, table );
		}else
		{
			//ダイアログ表示処理中でなく武器変更だけの場合

			NGUITools.SetActiveSelf( textTransform.gameObject,									true );
			NGUITools.SetActiveSelf( dialogObjectTransform.FindChild( "Upper_Num" ).gameObject,	!is_weapon_unlock );
			NGUITools.SetActiveSelf( dialogObjectTransform.FindChild( "AttackIcon" ).gameObject,!is_weapon_unlock );
		}
	}
	
	/// <summary>
	///リザルトに送信
	/// </summary>
	private void sendResultCommondRequest()
	{
		var ctrl = GameCtrl.Instance;
		var save = ctrl.m_GameSaveData;

		CommandManager.Command			parameter;
		
		// Sends STAGE_CLEAR or GAMEOVER with the level-up flag, the saved experience already
		// updated by start(), used crystals, total gold and bonus crystals, all as strings.
		Dictionary<string, string>		requestCommand		= new Dictionary<string, string>();

		if ( m_IsClear )
		{
			parameter											= CommandManager.Command.STAGE_CLEAR;
		}
		else
		{
	        parameter											= CommandManager.Command.GAMEOVER;
		}
		
		if ( m_IsLevelUp )
		{
			requestCommand.Add( "is_level_up",									"1" );	// レベル
		}
		else
		{
			requestCommand.Add( "is_level_up",									"0" );	// レベル
		}
		requestCommand.Add( "exp",												save.m_Exp.ToString());			// 経験値
		requestCommand.Add( "use_crystal",										ctrl._useCrystalCount.ToString());	// 使用したクリスタル
		// The used-crystal count is read into the request and then reset to 0.
		ctrl._useCrystalCount = 0;
		
		// The same total start() added to the save: battle coins plus bonus coins.
		int totalGold = m_GetMoney + m_BonusCoin;
		requestCommand.Add( "add_gold",											totalGold.ToString() );		// 所持金
		requestCommand.Add( "bonus_crystal",									m_BonusCrystal.ToString() );// ボーナスクリスタル
		
		ctrl.getCommandManager().startCommandRequest( parameter, requestCommand );
	}
	
	/// <summary>
	/// 一時停止時の処理
	/// </summary>
	public override void onSuspend()
	{
		base.onSuspend();
	}

	/// <summary>
	/// 再開時の処理
	/// </summary>
	public override void onResume()
	{
		base.onResume();
		
		// Resuming restarts at NONE and rebuilds the result from the save.
		init( true );
	}
	
	/// <summary>
	///「OK」の処理
	/// </summary>
	private void onOkButton()
	{
		var ctrl = GameCtrl.Instance;
		ctrl.playSe( SE_DECIDE );

		// In MAIN a tap skips the animation; in END_WAIT it opens the attack-up dialog once, then
		// goes to the ad if one was shown, else to STATUS; in SHOW_AD it goes to STATUS.
		switch( (PHASE)m_CurrentPhase )
		{
		case PHASE.MAIN:
			
			GameSaveData save = ctrl.m_GameSaveData;
			
			// もう終わってるので入力して完了
			setExpText( save.m_PlayerLevel, save.m_Exp );
			if ( save.m_PlayerLevel < GameCtrl.Instance.PLAYER_LEVEL_MAX )
			{
				setExpGuageLength( save.m_Exp, ctrl.m_DBData.getInt( save.m_PlayerLevel, DATA.NEXT_EXP ) );
			}
			else
			{
				setExpGuageLength( 0, 0 );
			}
			// If the skipped animation still had levels to show, the level-up icon stays up for
			// EFFECT_WAIT_LEVEL_UP_TIMER frames of END_WAIT.
			if ( save.m_PlayerLevel > m_EffectPlayerLevel )
			{
				m_ExpAnimateTimer = EFFECT_WAIT_LEVEL_UP_TIMER;
				m_LevelUpIcon.SetActive(true);
			}
			
			// エフェクト終わった
			changePhase( (int)PHASE.END_WAIT );
			break;
		
		case PHASE.END_WAIT:
				// While the result tutorial is still pending, END_WAIT taps do nothing.
				if( GameCtrl.Instance.checkNeedTutorial( TUTORIAL_EVENT_PLAY_RESULT )){
					break;
				}
			if ( m_NeedShowAtkUpDialog )
			{
				setDialogData( ctrl.getString( TEXT_ATK_UP_NEXT ), 184.0f, false );	// 「次のレベルから{0}が上がるよ！」
				m_NeedShowAtkUpDialog = false;
			}
			else if( ctrl.IsFamilyAdShowSuccess() )
			{
				changePhase( (int)PHASE.SHOW_AD );
			}
			else
				{
					// ダイアログ表示が終わったのでSTATUSへ
					ctrl.changeScene( GameCtrl.SCENE.STATUS );
					changePhase( (int)PHASE.END );
				}
			break;
			
		case PHASE.SHOW_AD:
			ctrl.changeScene(GameCtrl.SCENE.STATUS);
			changePhase( (int)PHASE.END );
			break;
		}
	}
	
	/// <summary>
	/// ダイアログ表示完了処理
	/// </summary>
	private void onFinishOpenDialog()
	{
		// Reveals the label, and the level number and attack icon only for the attack-up text,
		// then lets onPushDialog act again.
		Transform	dialogObjectTransform				= m_AtkUpDialogObj.transform;
		NGUITools.SetActiveSelf( dialogObjectTransform.FindChild( "TextLabel" ).gameObject,			true );
		NGUITools.SetActiveSelf( dialogObjectTransform.FindChild( "Upper_Num" ).gameObject,			!m_IsOpenWeapon );
		NGUITools.SetActiveSelf( dialogObjectTransform.FindChild( "AttackIcon" ).gameObject,		!m_IsOpenWeapon );
		m_IsDialogOpening	= false;
	}

	private void onPushDialog()
	{
		// Taps during the open tween are ignored; afterwards a pending weapon-unlock text replaces
		// the attack-up text in place, otherwise the dialog closes.
		if( !m_IsDialogOpening )
		{
			if( m_NeedShowWeaponUnlockDialog )
			{
				var ctrl = GameCtrl.Instance;
				setDialogData( ctrl.getString( TEXT_WEAPON_UNLOCK_NEXT ), 184.0f, true );		// 「次のレベルから武器が解放されるよ！」
				m_NeedShowWeaponUnlockDialog	= false;
			}else
			{
				NGUITools.SetActiveSelf( m_AtkUpDialogObj, false );
			}
		}
	}
	
	/// <summary>
	/// フリー広告ボタンコールバック関数
	/// </summary>
	private void onFreeAdButton()
	{
		GameCtrl.Instance.playSe( SE_DECIDE );
		// Opens the free-ad panel held by GameCtrl.
		NGUITools.SetActive(GameCtrl.Instance.m_FreeAdPanel, true);
	}
	
	private void stopSe()
	{
		// Stops both SE tracks; PROC calls this to cut the count SE at a level-up.
		GameCtrl.Instance.stopSound( GameCtrl.SOUND_TRACK.SE_MAX );
		GameCtrl.Instance.stopSound( GameCtrl.SOUND_TRACK.SE_MIN );
	}
}
