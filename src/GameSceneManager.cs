/*
 * Runs one battle as a phase machine on top of BaseSceneManager. Start registers the scene with
 * GameCtrl's cache and builds the field from the save and the tables; m_Init is set only at its
 * end. Update then advances the phases. NONE waits for the scene change to finish. START_EFFECT
 * and TIME_UP leave the battle to messages: onFinishStageStartEffect moves it on to MAIN, and
 * onFinishTimeLimit ends it. MAIN runs procMain each unpaused frame, and FINISH waits before
 * handing over to Result. The battle's objects report kills, summons, wall damage and magic
 * targets by message. A user pause flag and a tutorial pause flag combine in setPause, and
 * finishStage is the single exit, guarded by m_IsFinish.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The battle. Start sets the stage up from the save and the battle tables; Update walks the stage
/// start effect, the main phase (stage time, enemy pops paced by GameDirector, magic gauge,
/// tutorial wait), the time-up slider and the finish, which hands over to Result.
/// The battle's objects send their messages here through ObjectManager.m_ParentSceneManager.
/// </summary>
public class GameSceneManager : BaseSceneManager	// 必ず継承しなければならない
{
	/// <summary>
	/// Phases are stored as ints through changePhase. START_EFFECT and END have no case in Update,
	/// so nothing runs in them until a message or a scene change moves things on.
	/// </summary>
	public enum PHASE
	{
		NONE			,
		START_EFFECT	,
		MAIN			,
		TIME_UP			,
		FINISH			,
		END				,
	};

	private const int	c_MagicSlotNum			= 3;		// 魔法スロット（炎・氷・風）
	private const int	c_WallLevelStep			= 5;		// 壁の見た目が変わるレベル幅
	private const int	c_TrapLevelStep			= 4;		// トラップの幅が広がるレベル幅
	private const int	c_TrapWidthMax			= 3;		// トラップの中間パーツ数の最大
	private const int	c_TrapDamageFrame		= 30;		// トラップのダメージ間隔（フレーム）
	private const int	c_CopySpaceX			= 60;		// コピーされた敵の間隔
	private const float	c_MagicSpread			= 60.0f;	// 2発目以降の魔法の散らばり
	private const int	c_FinishWait			= 120;		// クリア・ゲームオーバー表示の時間（フレーム）
	private const int	c_PopMarginY			= 80;		// 出現位置の上下の余白

	// 編隊・召喚の各グループの開始行（次のグループの開始行までが1グループ）
	private static readonly int[] c_FormationTop = {
		ENEMY_FORMATION.SINGLE_00, ENEMY_FORMATION.TWO_ROW_00, ENEMY_FORMATION.TWO_ROW_01, ENEMY_FORMATION.TWO_ROW_02,
		ENEMY_FORMATION.THREE_ROW_00, ENEMY_FORMATION.THREE_ROW_01, ENEMY_FORMATION.THREE_ROW_02,
		ENEMY_FORMATION.FIVE_ROW_00, ENEMY_FORMATION.FIVE_ROW_01, ENEMY_FORMATION.FIVE_ROW_02, ENEMY_FORMATION.FIVE_ROW_03,
		ENEMY_FORMATION.FIVE_ROW_04, ENEMY_FORMATION.FIVE_ROW_05, ENEMY_FORMATION.EXTRA_SINGLE, ENEMY_FORMATION.EXTRA_TWOROW,
		ENEMY_FORMATION.EXTRA_THREE_ROW, ENEMY_FORMATION.BOSS_SINGLE, ENEMY_FORMATION.BOSS_GOLEM, ENEMY_FORMATION.BOSS_TWO_ROW,
		ENEMY_FORMATION.BOSS_THREE_ROW,
	};
	/// <summary>
	/// getGroupEnd treats each listed row as the start of a group that ends at the next larger
	/// listed row. The list need not be sorted, but every group start must be in it.
	/// </summary>
	private static readonly int[] c_SummonTop = {
		ENEMY_SUMMON.NONE, ENEMY_SUMMON.GOBLINE_R, ENEMY_SUMMON.GOBLINE_R_EX, ENEMY_SUMMON.MINOTAUR_R_EX, ENEMY_SUMMON.MINOTAUR_PT,
		ENEMY_SUMMON.MINOTAUR_00, ENEMY_SUMMON.GRIFFON_00, ENEMY_SUMMON.RICH_00, ENEMY_SUMMON.DRAGON_00,
		ENEMY_SUMMON.SKELETON_DRAGON_00, ENEMY_SUMMON.ECHIDNA_00,
	};

	public	ObjectManager				m_ObjectManager;		// バトルのオブジェクト
	public	EnemyManager				m_EnemyManager;			// 敵の問い合わせ
	public	GameDirector				m_GameDirector;			// 出現間隔の調整
	public	StageTimer					m_StageTimer;			// 残り時間メーター
	public	SliderUpdater				m_TimeLimitSlider;		// 時間切れスライダー
	public	StageStartEffectManager		m_StageStartEffect;		// ステージ開始演出
	public	WarningEffectManager		m_WarningEffect;		// ボス出現の警告
	public	GoSignEffectArrow			m_GoSignArrow;			// 魔法が使える合図（矢印）
	public	GoSignEffectShine			m_GoSignShine;			// 魔法が使える合図（光）
	public	UISlider					m_HpGauge;				// 城のHP
	public	UISlider					m_MagicGauge;			// 魔法ゲージ
	public	UILabel						m_GoldLabel;			// 獲得コイン
	public	GameObject					m_PausePanel;			// ポーズ画面
	public	GameObject					m_StageClearObj;		// ステージクリア表示
	public	GameObject					m_GameOverObj;			// ゲームオーバー表示

	private GameCtrl					m_Ctrl;
	private GameSaveData				m_Save;
	private CDb							m_DBEnemy;
	private CDb							m_DBFormation;
	private CDb							m_DBSummon;
	private EnemyGrowData				m_GrowData;
	private StageData					m_StageData;
	/// <summary>
	/// This value is clamped in start to 1 through the HP grow table's count minus 1.
	/// </summary>
	private int							m_GrowLevel;			// 敵の成長テーブルの行
	private int							m_BossTime;				// ボス出現時間
	private int							m_ExtraTime;			// エクストラ出現間隔
	/// <summary>
	/// A chance out of GameCtrl.m_RateMax, rolled once per copyable pop.
	/// </summary>
	private int							m_CopyRate;				// コピーされる確率
	private int							m_CopyNum;				// コピーの数
	/// <summary>
	/// Each pop row of the stage overwrites this, so the last row's value is the one used.
	/// </summary>
	private int							m_BossBgm;

	private Player						m_Player;
	private Wall						m_Wall;
	private Background					m_Background;
	private Trap						m_Trap;
	private List<FatalMessage>			m_FatalList = new List<FatalMessage>();
	private MagicTarget					m_MagicTarget;

	/// <summary>
	/// These are frame counters. Each is compared with the director's current interval and reset to
	/// 0 when it fires.
	/// </summary>
	private int							m_SingleTimer;
	private int							m_FormationTimer;
	/// <summary>
	/// Holds its value between the two limits in procPop, so popping stays stopped until the field
	/// thins out well below the limit.
	/// </summary>
	private bool						m_IsPopLimit;
	private bool						m_IsBossAppeared;
	/// <summary>
	/// Stored scaled by FIXED_DECIMAL, so spell costs read as whole points are multiplied by
	/// FIXED_DECIMAL before they are compared or subtracted.
	/// </summary>
	private int							m_MagicPoint;			// 魔法ゲージ（FIXED_DECIMAL 倍）
	private int							m_MagicPointMax;
	private int							m_Gold;
	private int							m_KillCount;
	private bool						m_IsUserPause;
	private bool						m_IsTutorialPause;
	private bool						m_IsFinish;
	private int							m_FinishCounter;

//=========================================================================

	void Awake()
	{
		onAwake();
		// Queued like every phase change, so NONE becomes current on the first Update.
		changePhase( (int)PHASE.NONE );
	}

	void Start()
	{
		// The scene object is handed to GameCtrl's scene cache before the set-up runs.
		GameCtrl.Instance.createCacheScene( GameCtrl.SCENE.GAME, gameObject, false );
		start();
	}

	protected override void Update()
	{
		// This must come first so that a phase queued during the last frame is applied, and
		// m_IsBeginPhase is set, before the switch reads m_CurrentPhase.
		base.Update();

		switch( (PHASE)m_CurrentPhase )
		{
		case PHASE.NONE:
			// ロード画面が消えてから開始演出
			if( !m_Ctrl.isSceneChanging() )
			{
				m_Ctrl.playJg( SOUND.JG_START );
				// After this the scene idles in START_EFFECT until onFinishStageStartEffect
				// arrives.
				m_StageStartEffect.onStartAnimation( m_StageData.m_StageLevel );
				changePhase( (int)PHASE.START_EFFECT );
			}
			break;
		case PHASE.MAIN:
			if( !isPause() )
			{
				procMain();
			}
			// Called every MAIN frame even while paused, unlike procMain.
			m_Ctrl.m_TutorialPanel.GetComponent<TutorialCtrl>().waitCount();
			break;
		case PHASE.TIME_UP:
			m_Ctrl.m_TutorialPanel.GetComponent<TutorialCtrl>().waitCount();
			break;
		case PHASE.FINISH:
			m_FinishCounter++;
			// Result waits on all three conditions. At least c_FinishWait (120) frames must have
			// passed, the jingle must have ended, and no scene change may be in progress.
			if( m_FinishCounter >= c_FinishWait && !m_Ctrl.isPlayJg() && !m_Ctrl.isSceneChanging() )
			{
				m_Ctrl.changeScene( GameCtrl.SCENE.RESULT );
				// END has no case in Update, so the change to Result is requested only once.
				changePhase( (int)PHASE.END );
			}
			break;
		}
	}

	//---------------------------------------------------------------------
	// set-up
	//---------------------------------------------------------------------

	private void start()
	{
		m_Ctrl = GameCtrl.Instance;
		m_Save = m_Ctrl.m_GameSaveData;
		// Called before any save field is read. m_IsBossStage is later only ORed in, never
		// cleared, in this method.
		m_Save.initInGameData();

		// Set before setupCastle creates any object, so the objects' messages find this scene.
		m_ObjectManager.m_ParentSceneManager = gameObject;
		// The towers built in setupCastle are given m_EnemyManager, so it must be wired to the
		// ObjectManager first.
		m_EnemyManager.m_ObjectManager = m_ObjectManager;

		m_DBEnemy = new CDb( DataBaseNames._db_Enemy );
		m_DBFormation = new CDb( DataBaseNames._db_EnemyFormation );
		m_DBSummon = new CDb( DataBaseNames._db_EnemySummon );
		CDb hp_grow = new CDb( DataBaseNames._db_EnemyGrowHp );
		m_GrowData = new EnemyGrowData( hp_grow, new CDb( DataBaseNames._db_EnemyGrowAtk ), new CDb( DataBaseNames._db_EnemyGrowSpd ) );

		// ステージ（通常ステージも、デバッグのボス戦 10001～ もレベルで引く）
		int stage_level = m_Save.m_StageLevel;
		CDb db_stage = new CDb( DataBaseNames._db_Stage );
		// A negative lookup result falls back to row 0, the first stage row.
		int stage_row = Mathf.Max( 0, db_stage.strInt( 0, STAGE.LEVEL, stage_level ) );
		int stage_time = db_stage.getInt( stage_row, STAGE.FULL_TIME );
		int field_idx = db_stage.getInt( stage_row, STAGE.FIELD_IDX );
		int copy_idx = db_stage.getInt( stage_row, STAGE.COPY );
		m_BossTime = db_stage.getInt( stage_row, STAGE.BOSS_INTERVAL );
		m_ExtraTime = db_stage.getInt( stage_row, STAGE.EXTRA_INTERVAL );
		// For example, stage level 0 grows as level 1, and a level past the table uses its last
		// row.
		m_GrowLevel = Mathf.Clamp( stage_level, 1, hp_grow.count - 1 );

		CDb db_copy = new CDb( DataBaseNames._db_EnemyCopy );
		m_CopyRate = db_copy.getInt( copy_idx, ENEMY_COPY.RATE );
		m_CopyNum = db_copy.getInt( copy_idx, ENEMY_COPY.NUM );

		CDb db_pop = new CDb( DataBaseNames._db_EnemyPop );
		List<StageDataDetail> details = new List<StageDataDetail>();
		// Reads consecutive rows from the one strInt returns, for as long as LEVEL still equals
		// the stage level. A stage's pop rows must therefore be contiguous, and a negative start
		// adds none.
		for( int row = db_pop.strInt( 0, ENEMY_POP.LEVEL, stage_level ); row >= 0 && row < db_pop.count && db_pop.getInt( row, ENEMY_POP.LEVEL ) == stage_level; row++ )
		{
			details.Add( new StageDataDetail( db_pop.getInt( row, ENEMY_POP.RATE ), db_pop.getInt( row, ENEMY_POP.FORMATION ),
				db_pop.getInt( row, ENEMY_POP.ENEMY ), db_pop.getInt( row, ENEMY_POP.BOSS ), db_pop.getInt( row, ENEMY_POP.EXTRA ),
				db_pop.getInt( row, ENEMY_POP.SINGLE ) ) );
			m_BossBgm = db_pop.getInt( row, ENEMY_POP.BOSS_BGM );
			// Any row with a nonzero BOSS marks the stage as a boss stage.
			m_Save.m_IsBossStage |= db_pop.getInt( row, ENEMY_POP.BOSS ) != 0;
		}
		m_StageData = new StageData();
		m_StageData.init();
		m_StageData.setParam( stage_level, stage_time, copy_idx, details );

		setupCastle( field_idx );

		// This uses m_Wall.m_MaxHp, so it has to follow setupCastle, which creates the wall.
		m_GameDirector.initDirector( db_stage.getInt( stage_row, STAGE.ZAKO_SINGLE_INTERVAL ), db_stage.getInt( stage_row, STAGE.ZAKO_INTERVAL ),
			m_CopyNum, stage_time, details, m_Wall.m_MaxHp );

		// UI
		m_StageTimer.init( stage_time );
		m_TimeLimitSlider.init();
		bool is_empty = m_TimeLimitSlider.isEmpty;	// スライダーを取得させておく
		m_TimeLimitSlider.setEnable( false );
		m_WarningEffect.onInit();
		m_GoSignArrow.Stop();
		m_GoSignShine.Stop();
		m_HpGauge.sliderValue = 1.0f;
		// The DATA row is the magic level. A table MP of 50 gives a maximum of 50 × FIXED_DECIMAL.
		m_MagicPointMax = m_Ctrl.m_DBData.getInt( m_Save.m_MagicLevel, DATA.MP ) * GameCtrl.FIXED_DECIMAL;
		m_MagicPoint = 0;
		updateMagicGauge();
		m_GoldLabel.text = "0";
		NGUITools.SetActive( m_PausePanel, false );
		NGUITools.SetActive( m_StageClearObj, false );
		NGUITools.SetActive( m_GameOverObj, false );

		Logger.log( string.Format( "[Game] stage {0}: {1} frames, wall {2}, boss {3}", stage_level, stage_time, m_Wall.m_MaxHp, m_Save.m_IsBossStage ) );

		// 初期化完了
		m_Init = true;
	}

	/// <summary>
	/// The field, the wall, the player with its arrows, the towers, the trap and the pool of
	/// critical-hit messages, at the save's levels.
	/// </summary>
	private void setupCastle( int field_idx )
	{
		CDb db_data = m_Ctrl.m_DBData;
		CDb db_arrow = m_Ctrl.m_DBArrow;
		CDb db_castle = new CDb( DataBaseNames._db_Castle );

		m_Background = createObject( GAME_OBJ.BACKGROUND ).GetComponent<Background>();
		m_Background.setParam( field_idx );

		// 壁：最大HPはリザルトと同じく壁レベルの HP
		m_Wall = createObject( GAME_OBJ.WALL ).GetComponent<Wall>();
		// The look index is (level − 1) / 5 clamped to 0..2. Levels 1–5 give 0, 6–10 give 1, and
		// 11 and above give 2; level 0 gives 0 through integer truncation.
		m_Wall.setData( Mathf.Clamp( ( m_Save.m_WallLevel - 1 ) / c_WallLevelStep, 0, 2 ), db_data.getInt( m_Save.m_WallLevel, DATA.HP ), db_castle );

		// プレイヤー：武器と各レベルの合算
		int weapon = m_Save.m_WeaponIdx;
		int shot_num = db_arrow.getInt( weapon, ARROW.MULTI_NUM ) + db_data.getInt( m_Save.m_MultiAttackLevel, DATA.MULTI_NUM );
		int pow = db_arrow.getInt( weapon, ARROW.ATK ) + db_data.getInt( m_Save.m_ShotPowLevel, DATA.ATK );
		// With multi-shot, each arrow carries MULTI_ATK percent of the power. For example, power
		// 40 at 70 percent gives 28, with integer division dropping any fraction.
		if( m_Save.m_MultiAttackLevel > 0 )
		{
			// 複数発射は1本あたりの威力が MULTI_ATK ％
			pow = pow * db_data.getInt( m_Save.m_MultiAttackLevel, DATA.MULTI_ATK ) / 100;
		}
		// Knockback is scaled by FIXED_DECIMAL, the fixed-point scale the enemies read.
		int knockback = ( db_arrow.getInt( weapon, ARROW.KNOCK_BACK ) + db_data.getInt( m_Save.m_knockBackLevel, DATA.KNOCK_BACK ) ) * GameCtrl.FIXED_DECIMAL;
		int critical = db_arrow.getInt( weapon, ARROW.CRITICAL ) + db_data.getInt( m_Save.m_CriticalLevel, DATA.CRITICAL );
		List<Bullet> shot_list = new List<Bullet>();
		// The pool is the larger of the defined pre-create count and one more than the arrows per
		// volley. For example, a define of 8 with 10 arrows gives 11 bullets.
		int pool_num = Mathf.Max( m_Ctrl.getNumDefine( GAME_DEFINE.ARROW_PRE_CREATE_NUM ), shot_num + 1 );
		for( int i = 0; i < pool_num; i++ )
		{
			Bullet bullet = createObject( GAME_OBJ.BULLET ).GetComponent<Bullet>();
			// Each pooled object starts out of the field until it is used.
			bullet.setOutField();
			shot_list.Add( bullet );
		}
		m_Player = createObject( GAME_OBJ.PLAYER ).GetComponent<Player>();
		m_Player.setData( weapon, pow, db_arrow.getInt( weapon, ARROW.SPEED ), db_data.getInt( m_Save.m_ShotSpeedLevel, DATA.DELAY ),
			shot_num, knockback, critical, shot_list );

		// タワー：台座と本体を CASTLE の位置に
		if( m_Save.m_TowerLevel >= 1 )
		{
			// Capped at 3 because CASTLE has three bottom/top row pairs. Tower i uses rows
			// BOTTOM_0 + 2i and TOP_0 + 2i.
			int tower_num = Mathf.Min( db_data.getInt( m_Save.m_TowerLevel, DATA.TOWER_NUM ), 3 );
			for( int i = 0; i < tower_num; i++ )
			{
				int bottom_row = CASTLE.CASTLE_TOWER_BOTTOM_0 + i * 2;
				int top_row = CASTLE.CASTLE_TOWER_TOP_0 + i * 2;
				GameObject bottom = m_ObjectManager.createGameObject( m_Ctrl.m_DBGameObj.getStr( GAME_OBJ.TOWER_BOTTOM, GAME_OBJ.FNAME ) );
				setPosition( bottom, db_castle.getInt( bottom_row, CASTLE.POS_X ), db_castle.getInt( bottom_row, CASTLE.POS_Y ) );
				GameObject top = createObject( GAME_OBJ.TOWER_TOP );
				setPosition( top, db_castle.getInt( top_row, CASTLE.POS_X ), db_castle.getInt( top_row, CASTLE.POS_Y ) );
				string shot_prefab = m_Ctrl.m_DBGameObj.getStr( db_castle.getInt( top_row, CASTLE.TOWER_BULLET ), GAME_OBJ.FNAME );
				// Multi-shot is at least 1. Range and multi come from the two tower attack levels,
				// elements 0 and 1, while attack and speed come from the tower level.
				top.GetComponent<Tower>().setData( i, db_data.getInt( m_Save.m_TowerLevel, DATA.TOWER_ATK ), m_Ctrl.getNumDefine( GAME_DEFINE.TOWER_SHOT_SPEED ),
					Mathf.Max( 1, db_data.getInt( m_Save.m_TowerAttackLevel[1], DATA.TOWER_MULTI ) ), db_data.getInt( m_Save.m_TowerLevel, DATA.TOWER_SPEED ),
					db_data.getInt( m_Save.m_TowerAttackLevel[0], DATA.TOWER_RANGE ), shot_prefab, db_castle.getInt( top_row, CASTLE.TOWER_OPTION ) == 1,
					m_EnemyManager );
			}
		}

		// トラップ：1段目が攻撃力と幅、2段目が減速
		int trap_level = m_Save.m_GroundTrapLevel[0];
		// Below level 1 there is no trap and m_Trap stays null; onStartShake checks for that.
		if( trap_level >= 1 )
		{
			m_Trap = createObject( GAME_OBJ.TRAP ).GetComponent<Trap>();
			// The width is 1 + (level − 1) / 4 clamped to 1..3. Levels 1–4 give 1, 5–8 give 2, and
			// 9 and above give 3.
			m_Trap.setData( Mathf.Clamp( 1 + ( trap_level - 1 ) / c_TrapLevelStep, 1, c_TrapWidthMax ), field_idx, db_data.getInt( trap_level, DATA.TRAP_ATK ),
				db_data.getInt( m_Save.m_GroundTrapLevel[1], DATA.TRAP_DECREASE_SPEED ), c_TrapDamageFrame, false );
		}

		// クリティカル表示（全ての敵で共有）
		for( int i = 0; i < 10; i++ )
		{
			// Ten messages pooled once. Every enemy gets the same list through setFatalObjList.
			FatalMessage fatal = createObject( GAME_OBJ.FATAL_MESSAGE ).GetComponent<FatalMessage>();
			fatal.setOutField();
			m_FatalList.Add( fatal );
		}
	}

	private GameObject createObject( int game_obj )
	{
		// The GAME_OBJ row supplies the prefab file name that the ObjectManager instantiates.
		return m_ObjectManager.createGameObject( m_Ctrl.m_DBGameObj.getStr( game_obj, GAME_OBJ.FNAME ) );
	}

	private void setPosition( GameObject obj, float x, float y )
	{
		// Only x and y change; z keeps the prefab's value.
		Vector3 pos = obj.transform.localPosition;
		pos.x = x;
		pos.y = y;
		obj.transform.localPosition = pos;
	}

	//---------------------------------------------------------------------
	// main
	//---------------------------------------------------------------------

	private void procMain()
	{
		// Stage time advances one per unpaused MAIN frame, so every stage, boss and extra time is
		// counted in frames.
		int now = m_StageData.increaseStageTime( 1 );
		m_GameDirector.checkStrength( now );

		// 魔法ゲージ
		m_MagicPoint = Mathf.Min( m_MagicPointMax, m_MagicPoint + m_Ctrl.getNumDefine( GAME_DEFINE.MAGIC_GUAGE_INCREASE_RATE ) );
		updateMagicGauge();

		procPop( now );

		// 時間切れ：出現を止めて、スライダーが空になったらクリア
		if( now >= m_StageData.m_StageTime )
		{
			// Entering TIME_UP stops procMain, so the gauge and pops stop while the enemies
			// already on the field keep fighting. The clear comes later from onFinishTimeLimit,
			// unless the wall falls first.
			m_StageTimer.stopPlay( false );
			m_TimeLimitSlider.setEnable( true );
			Logger.log( "[Game] time up" );
			changePhase( (int)PHASE.TIME_UP );
		}
	}

	/// <summary>
	/// Singles and formations come at the director's intervals while the field is not full; the
	/// boss comes once at its time after a warning; extras come at their interval.
	/// </summary>
	private void procPop( int now )
	{
		// This works as hysteresis. With a limit of 30 and a relieve of 20, popping stops at 30
		// live enemies, stays stopped at 25, and resumes at 20.
		int live_num = m_EnemyManager.getLiveEnemyList().Count;
		if( live_num >= m_Ctrl.getNumDefine( GAME_DEFINE.ENEMY_POP_LIMIT ) )
		{
			m_IsPopLimit = true;
		}
		else if( live_num <= m_Ctrl.getNumDefine( GAME_DEFINE.ENEMY_POP_LIMIT_RELIEVE ) )
		{
			m_IsPopLimit = false;
		}

		if( !m_IsPopLimit )
		{
			// The timers advance only while popping is allowed, so a full field also delays the
			// next pop.
			if( ++m_SingleTimer >= m_GameDirector.getNextPopTime( GameDirector.POPTIME_TYPE.SINGLE ) )
			{
				m_SingleTimer = 0;
				// Singles always use the SINGLE_00 formation group.
				StageDataDetail detail = pickDetail( d => d.m_SingleIdx != 0 );
				if( detail != null )
				{
					popFormation( detail.m_SingleIdx, ENEMY_FORMATION.SINGLE_00, true, false, false );
				}
			}
			if( ++m_FormationTimer >= m_GameDirector.getNextPopTime( GameDirector.POPTIME_TYPE.FORMAION ) )
			{
				m_FormationTimer = 0;
				StageDataDetail detail = pickDetail( d => d.m_EnemyIdx != 0 );
				if( detail != null )
				{
					popFormation( detail.m_EnemyIdx, detail.m_FormationIdx, true, false, false );
				}
			}
		}

		if( !m_IsBossAppeared && now >= m_BossTime )
		{
			StageDataDetail detail = pickDetail( d => d.m_BossIdx != 0 );
			// The flag is set even when no boss row matches, so the boss check runs once per
			// battle.
			m_IsBossAppeared = true;
			if( detail != null )
			{
				m_WarningEffect.onStartAnimation();
				m_Ctrl.playBgm( m_BossBgm, true );
				popFormation( detail.m_BossIdx, ENEMY_FORMATION.BOSS_SINGLE, false, true, false );
			}
		}

		// An interval of 0 disables extras. An interval of 600 pops at frames 600, 1200 and so on.
		if( m_ExtraTime > 0 && now % m_ExtraTime == 0 )
		{
			StageDataDetail detail = pickDetail( d => d.m_ExtraIdx != 0 );
			if( detail != null )
			{
				popFormation( detail.m_ExtraIdx, ENEMY_FORMATION.EXTRA_SINGLE, false, false, true );
			}
		}
	}

	/// <summary>
	/// One of the stage's pop rows that match, chosen by their rates; null if none match.
	/// </summary>
	private StageDataDetail pickDetail( System.Predicate<StageDataDetail> match )
	{
		// This is a weighted pick. With rates 30 and 70, the roll runs 0–99: 0–29 picks the first
		// row and 30–99 the second. With no matches the loops do nothing and null is returned.
		List<StageDataDetail> list = m_StageData.m_Data.FindAll( match );
		int total = 0;
		foreach( StageDataDetail detail in list )
		{
			total += detail.m_Rate;
		}
		int rand = Random.Range( 0, total );
		foreach( StageDataDetail detail in list )
		{
			rand -= detail.m_Rate;
			if( rand < 0 )
			{
				return detail;
			}
		}
		return null;
	}

	/// <summary>
	/// Enemies of one type at the positions of a formation group, from a point at the right edge
	/// of the field. A pop may be copied (the stage's copy type), each copy further right.
	/// </summary>
	private void popFormation( int enemy_id, int formation, bool can_copy, bool is_boss, bool is_extra )
	{
		// The pop y is one random integer between the field's bottom and top, each pulled 80
		// inward. x starts at the field's right edge.
		int top = Mathf.RoundToInt( m_Ctrl.getNumDefine( GAME_DEFINE.FIELD_TOP ) ) - c_PopMarginY;
		int bottom = Mathf.RoundToInt( m_Ctrl.getNumDefine( GAME_DEFINE.FIELD_BOTTOM ) ) + c_PopMarginY;
		Vector3 pop_pos = new Vector3( m_Ctrl.getNumDefine( GAME_DEFINE.FIELD_RIGHT ), Random.Range( bottom, top ), 0 );
		// On a successful roll the whole formation is popped m_CopyNum times in total, not
		// m_CopyNum extra times.
		int copy_num = ( can_copy && Random.Range( 0, GameCtrl.m_RateMax ) < m_CopyRate ) ? m_CopyNum : 1;

		// The group's end is found once and reused for every copy.
		int end = getGroupEnd( c_FormationTop, formation, m_DBFormation.count );
		for( int copy = 0; copy < copy_num; copy++ )
		{
			for( int row = formation; row < end; row++ )
			{
				Vector3 pos = pop_pos;
				// Each copy sits 60 further right, so the third copy (copy 2) is shifted 120.
				pos.x += m_DBFormation.getInt( row, ENEMY_FORMATION.POS_X ) + copy * c_CopySpaceX;
				pos.y += m_DBFormation.getInt( row, ENEMY_FORMATION.POS_Y );
				createEnemy( enemy_id, pos, is_boss, is_extra );
			}
		}
	}

	/// <summary>
	/// The row after the group that starts at start: the next group's top row, or the table's end.
	/// </summary>
	private static int getGroupEnd( int[] group_tops, int start, int count )
	{
		int end = count;
		foreach( int group_top in group_tops )
		{
			if( group_top > start && group_top < end )
			{
				end = group_top;
			}
		}
		return end;
	}

	/// <summary>
	/// One enemy of db_enemy row enemy_id: its prefab, its values grown to the stage level, and
	/// the shared critical-message pool; it starts walking at once.
	/// </summary>
	private Enemy createEnemy( int enemy_id, Vector3 pos, bool is_boss, bool is_extra )
	{
		// The enemy row names a GAME_OBJ row, which in turn names the prefab. A null object
		// returns null before any set-up.
		GameObject obj = m_ObjectManager.createGameObject( m_Ctrl.m_DBGameObj.getStr( m_DBEnemy.getInt( enemy_id, ENEMY.GAME_OBJ ), GAME_OBJ.FNAME ) );
		if( obj == null )
		{
			return null;
		}
		setPosition( obj, pos.x, pos.y );
		Enemy enemy = obj.GetComponent<Enemy>();
		int grow_idx = m_DBEnemy.getInt( enemy_id, ENEMY.GROW_IDX );
		int hp = getGrowValue( enemy_id, ENEMY.HP, ENEMY.HP_UP, m_GrowData.getData( EnemyGrowData.TYPE.HP, grow_idx, m_GrowLevel ) );
		int speed = getGrowValue( enemy_id, ENEMY.SPEED, ENEMY.SPEED_UP, m_GrowData.getData( EnemyGrowData.TYPE.SPEED, grow_idx, m_GrowLevel ) );
		int atk = getGrowValue( enemy_id, ENEMY.ATK, ENEMY.ATK_UP, m_GrowData.getData( EnemyGrowData.TYPE.ATK, grow_idx, m_GrowLevel ) );
		// Attack speed uses a flat 100 percent, so only its base and per-level rise apply.
		int atk_speed = getGrowValue( enemy_id, ENEMY.ATK_SPD, ENEMY.ATK_SPD_UP, 100 );
		// ノックバック耐性はテーブルでは RATE_MAX 分率、敵は FIXED_DECIMAL 分率で読む
		int knockback_regist = m_DBEnemy.getInt( enemy_id, ENEMY.REGIST_KNOCKBACK ) * GameCtrl.FIXED_DECIMAL / GameCtrl.m_RateMax;
		enemy.setData( enemy_id, m_DBEnemy.getInt( enemy_id, ENEMY.TYPE ), hp, speed, atk, atk_speed, m_DBEnemy.getInt( enemy_id, ENEMY.BULLET_OBJ ),
			m_DBEnemy.getInt( enemy_id, ENEMY.SUMMON ), m_DBEnemy.getInt( enemy_id, ENEMY.IS_FLIGHT ) == 1, knockback_regist, is_boss, is_extra );
		enemy.setFatalObjList( m_FatalList );
		// The enemy starts moving immediately, at the position it was just given.
		enemy.moveStart();
		Logger.log( string.Format( "[Game] pop {0} (enemy {1}, hp {2}) at {3}", obj.name, enemy_id, hp, pos ) );
		return enemy;
	}

	/// <summary>
	/// (base + rise per level above the first) times the grow table's percent at the level.
	/// </summary>
	private int getGrowValue( int enemy_id, int base_col, int up_col, int grow_percent )
	{
		// For example, base 100, a rise of 10, grow level 5 and 120 percent give (100 + 40) × 120
		// / 100 = 168. Integer division drops any remainder.
		return ( m_DBEnemy.getInt( enemy_id, base_col ) + m_DBEnemy.getInt( enemy_id, up_col ) * ( m_GrowLevel - 1 ) ) * grow_percent / 100;
	}

	//---------------------------------------------------------------------
	// magic
	//---------------------------------------------------------------------

	/// <summary>
	/// The gauge a slot's spell costs: its equipped size (short, middle, large).
	/// </summary>
	private int getMagicCost( int slot )
	{
		// The three size costs must be consecutive defines starting at USE_MAGIC_POW_SHORT,
		// indexed by the slot's equipped size.
		return m_Ctrl.getNumDefine( GAME_DEFINE.USE_MAGIC_POW_SHORT + getMagicRange( slot ) );
	}

	private int getMagicRange( int slot )
	{
		// Only slots 0 to 2 exist. Any other value indexes outside the array.
		int[] range = { m_Save.m_MagicType_1, m_Save.m_MagicType_2, m_Save.m_MagicType_3 };
		return range[slot];
	}

	private bool canUseMagic( int slot )
	{
		// Costs are in whole points and are scaled to the gauge's FIXED_DECIMAL units before the
		// comparison.
		return m_Save.checkUseMagic( slot ) && m_MagicPoint >= getMagicCost( slot ) * GameCtrl.FIXED_DECIMAL;
	}

	private bool canUseAllMagic()
	{
		return m_Save.checkUseUltimateMagic() && m_MagicPoint >= m_Ctrl.getNumDefine( GAME_DEFINE.USE_MAGIC_POW_ALL ) * GameCtrl.FIXED_DECIMAL;
	}

	private void updateMagicGauge()
	{
		// The zero check keeps a maximum of 0 from dividing.
		m_MagicGauge.sliderValue = ( m_MagicPointMax > 0 ) ? (float)m_MagicPoint / m_MagicPointMax : 0;

		// 使える魔法があれば合図を出す
		bool can_use = canUseAllMagic();
		for( int slot = 0; slot < c_MagicSlotNum; slot++ )
		{
			can_use |= canUseMagic( slot );
		}
		// The arrow's active state stands for whether the sign is shown, so Play and Stop are
		// called only when the wanted state changes, not every frame.
		if( can_use != m_GoSignArrow.gameObject.activeSelf )
		{
			if( can_use )
			{
				m_GoSignArrow.reset();
				m_GoSignShine.reset();
				m_GoSignArrow.Play();
				m_GoSignShine.Play();
			}
			else
			{
				m_GoSignArrow.Stop();
				m_GoSignShine.Stop();
			}
		}
	}

	/// <summary>
	/// A magic slot was tapped: a target follows the next touch, and the player holds fire until
	/// it is placed.
	/// </summary>
	private void onMagicSlot( int slot )
	{
		// Only one target may exist at a time. Nothing is charged here; the cost is taken when the
		// target is placed.
		if( m_CurrentPhase != (int)PHASE.MAIN || isPause() || m_MagicTarget != null || !canUseMagic( slot ) )
		{
			return;
		}
		m_MagicTarget = createObject( GAME_OBJ.MAGICTARGET ).GetComponent<MagicTarget>();
		m_MagicTarget.setParam( slot, getMagicCost( slot ) );
		// The player stops making shots until onSetMagicTarget turns them back on.
		m_Player.onSwitchCreateShot( false );
	}

	void onFireMagicButton()	{ onMagicSlot( (int)GameSaveData.MAGIC_TYPE.TYPE_1 ); }
	void onIceMagicButton()		{ onMagicSlot( (int)GameSaveData.MAGIC_TYPE.TYPE_2 ); }
	void onWindMagicButton()	{ onMagicSlot( (int)GameSaveData.MAGIC_TYPE.TYPE_3 ); }

	/// <summary>
	/// The all-attack magic needs no target: the bomb covers the field.
	/// </summary>
	void onAllMagicButton()
	{
		if( m_CurrentPhase != (int)PHASE.MAIN || isPause() || m_MagicTarget != null || !canUseAllMagic() )
		{
			return;
		}
		// The all-attack is charged at once, since there is no target to wait for.
		m_MagicPoint -= m_Ctrl.getNumDefine( GAME_DEFINE.USE_MAGIC_POW_ALL ) * GameCtrl.FIXED_DECIMAL;
		createObject( GAME_OBJ.MAGIC_BOMB ).GetComponent<MagicBomb>().setParam( m_Ctrl.m_DBData.getInt( m_Save.m_AllAttackMagicLevel, DATA.MAGIC_ALL_ATK ) );
		updateMagicGauge();
		Logger.log( "[Game] magic all" );
	}

	/// <summary>
	/// The target was placed: the slot's spell falls on it, the bigger the spell the more of them,
	/// each later one a little apart and a little later.
	/// </summary>
	void onSetMagicTarget( MagicTarget target )
	{
		CDb db_data = m_Ctrl.m_DBData;
		int type = target.m_magicType;
		// The spell level depends on both the magic type and its equipped size.
		int level = m_Save.m_AttackMagicLevel[type][getMagicRange( type )];
		float border_x = m_Ctrl.getNumDefine( GAME_DEFINE.MAGIC_BORDER_LR );
		float border_y = m_Ctrl.getNumDefine( GAME_DEFINE.MAGIC_BORDER_TB );
		Vector3 pos = target.transform.localPosition;
		// At least one spell always falls. For example, a cost of 30 with a rate define at a tenth
		// of m_RateMax gives 3.
		int num = Mathf.Max( 1, target.m_magicPow * m_Ctrl.getNumDefine( GAME_DEFINE.FIRE_NUM_RATE + type ) / GameCtrl.m_RateMax );

		// The charge uses the cost the target recorded when it was created.
		m_MagicPoint -= target.m_magicPow * GameCtrl.FIXED_DECIMAL;
		for( int i = 0; i < num; i++ )
		{
			// The first spell lands exactly on the target. Later ones are spread up to 60 each
			// way, then clamped inside the magic borders.
			float x = Mathf.Clamp( pos.x + ( i == 0 ? 0 : Random.Range( -c_MagicSpread, c_MagicSpread ) ), -border_x, border_x );
			float y = Mathf.Clamp( pos.y + ( i == 0 ? 0 : Random.Range( -c_MagicSpread, c_MagicSpread ) ), -border_y, border_y );
			switch( (GameSaveData.MAGIC_TYPE)type )
			{
			case GameSaveData.MAGIC_TYPE.TYPE_1:
				createObject( GAME_OBJ.FIREBALL ).GetComponent<FireBall>().setParam( x, y, m_Ctrl.getNumDefine( GAME_DEFINE.FIRE_BALL_SPEED ),
					db_data.getInt( level, DATA.FIRE_ATK ), db_data.getInt( level, DATA.BURN_TIME ), i * m_Ctrl.getNumDefine( GAME_DEFINE.FIRE_DROP_DELAY ) );
				break;
			case GameSaveData.MAGIC_TYPE.TYPE_2:
				createObject( GAME_OBJ.ICE ).GetComponent<Ice>().setParam( x, y, db_data.getInt( level, DATA.ICE_ATK ), db_data.getInt( level, DATA.FREEZE_TIME ),
					i * m_Ctrl.getNumDefine( GAME_DEFINE.ICE_APPEAR_DELAY ) );
				break;
			// The default covers TYPE_3 and any other type value.
			default:
				createObject( GAME_OBJ.WIND ).GetComponent<Wind>().setParam( x, y, db_data.getInt( level, DATA.WIND_ATK ),
					db_data.getInt( level, DATA.PUSH_RANGE ) * GameCtrl.FIXED_DECIMAL, i * m_Ctrl.getNumDefine( GAME_DEFINE.WIND_APPEAR_DELAY ) );
				break;
			}
		}
		m_MagicTarget = null;
		// Shooting resumes only here, so a target that is never placed keeps the player's fire
		// switched off.
		m_Player.onSwitchCreateShot( true );
		updateMagicGauge();
		Logger.log( string.Format( "[Game] magic {0} x{1} at {2}", (GameSaveData.MAGIC_TYPE)type, num, pos ) );
	}

	void onMagicTargetHidden()
	{
		// Passed on to every object under the ObjectManager. DontRequireReceiver lets objects
		// without a handler ignore it.
		m_ObjectManager.gameObject.BroadcastMessage( "onMagicTargetHidden", SendMessageOptions.DontRequireReceiver );
	}

	//---------------------------------------------------------------------
	// messages from the battle's objects
	//---------------------------------------------------------------------

	/// <summary>
	/// An enemy died (it has put itself on the kill list): its share of gold is paid in the field.
	/// </summary>
	void onAddScore( int enemy_id )
	{
		// The field pays the table gold divided by a define, dropping any remainder. For example,
		// 25 divided by 2 gives 12.
		int gold = m_DBEnemy.getInt( enemy_id, ENEMY.GOLD ) / m_Ctrl.getNumDefine( GAME_DEFINE.GET_MONEY_RATE_IN_FIELD );
		m_Save.addGold( gold, true );
		m_Gold += gold;
		m_KillCount++;
		m_GoldLabel.text = m_Gold.ToString();
		Logger.log( string.Format( "[Game] kill enemy {0}, gold +{1}", enemy_id, gold ) );
	}

	/// <summary>
	/// A boss calls its followers: one row of the summon group, chosen by rate.
	/// </summary>
	void onSummonEnemy( int summon_idx )
	{
		// Summons are ignored after the finish and for indices at or below NONE.
		if( m_IsFinish || summon_idx <= ENEMY_SUMMON.NONE )
		{
			return;
		}
		int end = getGroupEnd( c_SummonTop, summon_idx, m_DBSummon.count );
		// One roll runs against the group's rates in row order. If the rates sum to less than
		// m_RateMax, high rolls pop nothing. A chosen row with TARGET 0 also pops nothing.
		int rand = Random.Range( 0, GameCtrl.m_RateMax );
		for( int row = summon_idx; row < end; row++ )
		{
			rand -= m_DBSummon.getInt( row, ENEMY_SUMMON.RATE );
			if( rand < 0 )
			{
				if( m_DBSummon.getInt( row, ENEMY_SUMMON.TARGET ) != 0 )
				{
					popFormation( m_DBSummon.getInt( row, ENEMY_SUMMON.TARGET ), m_DBSummon.getInt( row, ENEMY_SUMMON.FORMATION ), false, false, false );
				}
				break;
			}
		}
	}

	void onWeakeningPlayer( int weakening_count )
	{
		m_Player.onSetWeakeningCount( weakening_count );
	}

	void onRestrictPlayer()
	{
		m_Player.onStartRestrict();
	}

	void onStartShake()
	{
		m_Background.onStartShake();
		// The trap is optional; see setupCastle.
		if( m_Trap != null )
		{
			m_Trap.SendMessage( "onStartShake" );
		}
	}

	void onChangeWallHp( Wall wall )
	{
		m_HpGauge.sliderValue = (float)wall.m_Hp / wall.m_MaxHp;
		// The director receives the current wall HP; it was initialised with the wall's maximum HP
		// in start.
		m_GameDirector.updateHp( wall.m_Hp );
	}

	void onWallDead( Wall wall )
	{
		// finishStage ignores repeat calls, so a loss after a clear, or the reverse, changes
		// nothing.
		finishStage( false );
	}

	void onFinishStageStartEffect()
	{
		m_Ctrl.playBgm( SOUND.BGM_FIELD, true );
		// MAIN, and with it the stage clock, starts only after the start effect reports its end.
		changePhase( (int)PHASE.MAIN );

		// バトルのチュートリアル（ステータス画面の分が終わっていて、バトルの分が残っていれば）
		if( m_Save.m_TutorialNo > TUTORIAL.STATUS_END && m_Ctrl.checkNeedTutorial( TUTORIAL.GAME_END ) )
		{
			// The tutorial is shown only after this scene object is registered with GameCtrl as
			// the tutorial's message receiver.
			m_Ctrl.setTutorialMessageReceiver( gameObject );
			m_Ctrl.showTutorial();
		}
	}

	/// <summary>
	/// The time-limit slider ran out (its message, set on the slider): with the wall standing the
	/// stage is cleared.
	/// </summary>
	void onFinishTimeLimit()
	{
		finishStage( true );
	}

	//---------------------------------------------------------------------
	// pause, tutorial
	//---------------------------------------------------------------------

	private bool isPause()
	{
		return m_IsUserPause || m_IsTutorialPause;
	}

	private void setPause( bool is_user, bool is_pause )
	{
		// The two flags are separate, and the battle is paused while either is set. For example,
		// if the user pauses and then a tutorial pauses, nothing else changes; when the user
		// resumes, the tutorial still holds the pause.
		bool was_pause = isPause();
		if( is_user )
		{
			m_IsUserPause = is_pause;
			// The pause panel follows the user flag alone.
			NGUITools.SetActive( m_PausePanel, is_pause );
		}
		else
		{
			m_IsTutorialPause = is_pause;
		}
		// Side effects run only when the combined state flips. After the finish, the flags still
		// change but nothing is paused or resumed here.
		if( was_pause == isPause() || m_IsFinish )
		{
			return;
		}
		is_pause = isPause();
		m_ObjectManager.setPause( is_pause );
		m_StageTimer.onPause( is_pause );
		m_TimeLimitSlider.onPause( is_pause );
		m_WarningEffect.onPause( is_pause );
		m_GoSignArrow.pause( is_pause );
		m_GoSignShine.pause( is_pause );
		// The tutorial panel is told only of the user pause, not the combined state.
		m_Ctrl.m_TutorialPanel.GetComponent<TutorialCtrl>().onPause( m_IsUserPause );
	}

	void onPauseButton()
	{
		// Pausing is possible only in MAIN and TIME_UP.
		if( m_CurrentPhase == (int)PHASE.MAIN || m_CurrentPhase == (int)PHASE.TIME_UP )
		{
			setPause( true, true );
		}
	}

	void onResumeButton()
	{
		setPause( true, false );
	}

	void OnApplicationPause( bool is_pause )
	{
		// Going to the background pauses the game. Coming back does not resume it, so the user
		// resumes from the pause panel.
		if( is_pause )
		{
			onPauseButton();
		}
	}

	void onShowTutorial()
	{
		setPause( false, true );
	}

	void onCloseTutorial()
	{
		setPause( false, false );
	}

	//---------------------------------------------------------------------
	// end
	//---------------------------------------------------------------------

	/// <summary>
	/// The end: everything stops, the save gets what Result reads (the wall's HP left, 0 for a
	/// loss), the jingle plays, and after a while Result follows. Only the first call counts.
	/// </summary>
	private void finishStage( bool is_clear )
	{
		if( m_IsFinish )
		{
			return;
		}
		// Both pauses are cleared while m_IsFinish is still false, so their effects are undone.
		// The pause panel hides, and the timer, warning and go signs resume. The objects and the
		// stage timer are then frozen again directly below.
		setPause( true, false );
		setPause( false, false );
		m_ObjectManager.setPause( true );
		m_StageTimer.onPause( true );
		m_TimeLimitSlider.setEnable( false );
		m_IsFinish = true;
		// A loss records 0. Result reads this value.
		m_Save.m_FinishHp = is_clear ? m_Wall.m_Hp : 0;

		m_Ctrl.stopSound( GameCtrl.SOUND_TRACK.BGM );
		m_Ctrl.playJg( is_clear ? SOUND.JG_CLEAR : SOUND.JG_GAMEOVER );
		NGUITools.SetActive( is_clear ? m_StageClearObj : m_GameOverObj, true );
		Logger.log( string.Format( "[Game] {0} at {1}: wall {2}/{3}, kills {4}, gold {5}", is_clear ? "stage clear" : "game over",
			m_StageData.m_NowStageTime, m_Wall.m_Hp, m_Wall.m_MaxHp, m_KillCount, m_Gold ) );
		// FINISH becomes current on the next Update, which starts counting toward c_FinishWait.
		changePhase( (int)PHASE.FINISH );
	}
}
