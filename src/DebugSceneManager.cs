/*
 * Runs a debug screen that shows the save data in six tabbed panels and lets a tester edit it with
 * buttons. Awake only resets the phase. Start registers the scene with GameCtrl, takes its
 * save-data object and then opens the parameter panel; that order matters because every panel
 * setup reads m_SaveData. Most edit buttons go through addStatus, which clamps a level, or through
 * the money and weapon helpers; each saves when asked and redraws the panel named by m_NowGUI.
 * Other buttons play or stop sounds, toggle sound settings, start the game at a fixed stage level,
 * or log the save data.
 */
using System;
using UnityEngine;
using MiniJSON;

//デバッグシーン管理クラス
public class DebugSceneManager : BaseSceneManager
{
  //シーンの状態定義
  public enum PHASE
  {
    /// <summary>
    /// NONE is the phase that init sets on both first load and resume.
    /// </summary>
    NONE,
    MAIN,
    MAX
  }

  /// <summary>
  /// Shape of the six panel-redraw methods, used to build the lookup tables that are indexed by GUI
  /// value.
  /// </summary>
  private delegate void setupGUIDelegate();

  //表示GUIの定義
  public enum GUI
  {
    /// <summary>
    /// The order of these values must match the order of gui_list and of every delegate table in
    /// this class, because each is indexed by the enum's integer value. MAX equals the panel count,
    /// six, and is the starting value of m_NowGUI before any panel is shown.
    /// </summary>
    PARAMETER,
    PLAYER,
    SKILL,
    CASTLE,
    WEAPON,
    SOUND,
    MAX
  }

  /// <summary>
  /// These caps apply to display only: setupParameterGUI shows at most this many coins and crystals
  /// and leaves the saved amounts unchanged.
  /// </summary>
  private const int COIN_MAX = 999999;
  private const int CRYSTAL_MAX = 999999;

  //パラメータGUI
  public GameObject m_ParameterGUI = null;
  //プレイヤーGUI
  public GameObject m_PlayerGUI = null;
  //スキルGUI
  public GameObject m_SkillGUI = null;
  //城GUI
  public GameObject m_CastleGUI = null;
  //武器GUI
  public GameObject m_WeaponGUI = null;
  //サウンドGUI
  public GameObject m_SoundGUI = null;

  //プレイヤーレベルのテキスト
  public GameObject m_PlayerLevelText = null;
  //経験値のテキスト
  public GameObject m_ExpText = null;
  //コインのテキスト
  public GameObject m_CoinText = null;
  //クリスタルのテキスト
  public GameObject m_CrystalText = null;
  //有料クリスタルのテキスト
  public GameObject m_PayedCrystalText = null;
  //ステージレベルのテキスト
  public GameObject m_StageLevelTex = null;
  //攻撃力のテキスト
  public GameObject m_PowerText = null;
  //攻撃速度のテキスト
  public GameObject m_SpeedText = null;
  //ノックバックのテキスト
  public GameObject m_KnockBackText = null;
  //クリ率のテキスト
  public GameObject m_CriticalText = null;
  //多段攻撃率のテキスト
  public GameObject m_MultiAttackText = null;
  //経験値増幅のテキスト
  public GameObject m_ExpBonusText = null;

  //総合MPのテキスト
  public GameObject m_MagicPointText = null;
  //炎魔法Aのテキスト
  public GameObject m_FireMagicAText = null;
  //氷魔法Aのテキスト
  public GameObject m_IceMagicAText = null;
  //風魔法Aのテキスト
  public GameObject m_WindMagicAText = null;
  //起こせ魔法Bのテキスト
  public GameObject m_FireMagicBText = null;
  //凍らせAのテキスト
  public GameObject m_IceMagicBText = null;
  //飛ばせAのテキスト
  public GameObject m_WindMagicBText = null;
  //燃やせ魔法Cのテキスト
  public GameObject m_FireMagicCText = null;
  //凍らせ魔法Bのテキスト
  public GameObject m_IceMagicCText = null;
  //飛ばせBのテキスト
  public GameObject m_WindMagicCText = null;
  //全体攻撃魔法のテキスト
  public GameObject m_AllAttackMagicText = null;

  //城壁のテキスト
  public GameObject m_WallText = null;
  //移動狙撃タワーのテキスト
  public GameObject m_SnipingTowerText = null;
  //地面攻撃(罠)のテキスト
  public GameObject m_TrapText = null;
  //爆発タワーのテキスト
  public GameObject m_ExplosiveText = null;
  //ショットタワーのテキスト
  public GameObject m_ShotText = null;
  //地面攻撃(沼地)のテキスト
  public GameObject m_SlowlyText = null;

  //武器取得状態のテキスト
  public GameObject[] m_WeaponGetText = null;
  //武器装備中のテキスト
  public GameObject[] m_WeaponEquipText = null;

  //サウンド(SE)スイッチのテキスト
  public GameObject m_SoundSwitchText = null;
  //BGMスイッチのテキスト
  public GameObject m_BgmSwitchText = null;


  //保存データ
  private GameSaveData m_SaveData = null;

  //現在のGUI
  private GUI m_NowGUI = GUI.MAX;

  /**
   * @brief  アプリ開始時に１回だけ実行される処理
   */
  private void Awake() 
  {
    // init is called with false here, so only the phase is reset. Showing a panel waits for Start,
    // because the panel setups read m_SaveData, which is still null at this point.
    base.onAwake();

    init( false );
  }

  /**
   * @brief  初期化
   */
  private void Start()
  {
    // Registers this scene's game object with GameCtrl under the DEBUG scene id before any panel
    // is built.
    GameCtrl.Instance.createCacheScene( GameCtrl.SCENE.DEBUG, this.gameObject, false );

    // m_SaveData refers to the same object GameCtrl holds, so every edit made on this screen
    // changes the game's save-data object itself rather than a private copy.
    m_SaveData = GameCtrl.Instance.m_GameSaveData;

    // Must come after m_SaveData is assigned, since start opens the parameter panel, which reads
    // from it straight away.
    start();
  }


  protected override void Update()
  {
    // Nothing is added to the base per-frame update; all the work on this screen is driven by
    // button callbacks.
    base.Update();
  }

  private void init( bool is_resume )
  {
    changePhase( (int)PHASE.NONE );

    // Only the resume path redraws here. On first load Start does the redraw once the save data is
    // in hand.
    if ( is_resume == true )
    {
      start();
    }
  }

  private void start()
  {
    // The parameter panel is the one shown after every start, including after a resume, whichever
    // panel was open before.
    changeGUI( GUI.PARAMETER );
    // m_Init is set only after the first panel has been drawn.
    m_Init = true;
  }

  //GUIを変更する
  private void changeGUI( GUI id )
  {
    // The array order must match the GUI enum, since the loop maps each index back to a GUI value.
    // GUI.MAX is six, which is this array's length.
    GameObject[] gui_list = { m_ParameterGUI, m_PlayerGUI, m_SkillGUI, m_CastleGUI, m_WeaponGUI, m_SoundGUI };

    for ( int i = 0; i < (int)GUI.MAX; ++i )
    {
      // Only the panel whose index equals id stays active; for example, id SKILL (2) leaves
      // m_SkillGUI on and turns the other five off.
      gui_list[i].SetActive( ( id == (GUI)i ) );
    }

    // Entry i redraws panel i, in the same order as gui_list. An id of GUI.MAX would index past
    // the end of the table and throw, so callers must pass a real panel.
    setupGUIDelegate[] delegate_list ={ setupParameterGUI, setupPlayerGUI, setupSkillGUI, setupCastleGUI, setupWeaponGUI, setupSoundGUI };
    delegate_list[( (int)id )]();

    // Recorded after drawing. addStatus, addGoldCrystal and the weapon helpers read it to redraw
    // the same panel after an edit.
    m_NowGUI = id;
  }

  //数字テキストを設定する
  private void setNumText( GameObject obj, int num )
  {
    // The object must carry a UILabel component. The number is written in plain ToString form,
    // with no separators.
    obj.GetComponent<UILabel>().text = num.ToString();
  }

  //パラメータGUIのセットアップ
  private void setupParameterGUI()
  {
    setNumText( m_PlayerLevelText, m_SaveData.m_PlayerLevel );
    // At or above the level cap there is no next threshold to show, so the exp label shows a dash
    // instead of a fraction.
    if ( m_SaveData.m_PlayerLevel >= GameCtrl.Instance.PLAYER_LEVEL_MAX )
    {
      m_ExpText.GetComponent<UILabel>().text = "-";
    }
    else
    {
      // Shows current exp over the NEXT_EXP value from the database row indexed by the player
      // level; for example, 340 exp at a level whose NEXT_EXP is 500 reads 340/500.
      m_ExpText.GetComponent<UILabel>().text = m_SaveData.m_Exp + "/" +
                                                GameCtrl.Instance.m_DBData.getInt( m_SaveData.m_PlayerLevel, DATA.NEXT_EXP );
    }
    // Only the displayed number is capped and the stored gold is left alone; for example,
    // 1,250,000 gold shows as 999999.
    int gold_val = m_SaveData.getGold( GameSaveData.MONEY_TYPE.FREE, false );
    gold_val = gold_val > COIN_MAX ? COIN_MAX : gold_val;
    setNumText( m_CoinText, gold_val );
    // Free and paid crystals are read and capped separately. The same local variable is reused
    // below for the paid count.
    int freeCrystal = m_SaveData.getCrystal( GameSaveData.MONEY_TYPE.FREE );
    freeCrystal = freeCrystal > CRYSTAL_MAX ? CRYSTAL_MAX : freeCrystal;
    setNumText( m_CrystalText, freeCrystal );
    freeCrystal = m_SaveData.getCrystal( GameSaveData.MONEY_TYPE.PAY );
    freeCrystal = freeCrystal > CRYSTAL_MAX ? CRYSTAL_MAX : freeCrystal;
    setNumText( m_PayedCrystalText, freeCrystal );
    // Stage level is shown as stored, with no cap.
    setNumText( m_StageLevelTex, m_SaveData.m_StageLevel );
  }

  //プレイヤーGUIのセットアップ
  private void setupPlayerGUI()
  {
    // Each label gets the raw stored level of one stat, with no cap or formatting.
    setNumText( m_PowerText, m_SaveData.m_ShotPowLevel );
    setNumText( m_SpeedText, m_SaveData.m_ShotSpeedLevel );
    setNumText( m_KnockBackText, m_SaveData.m_knockBackLevel );
    setNumText( m_CriticalText, m_SaveData.m_CriticalLevel );
    setNumText( m_MultiAttackText, m_SaveData.m_MultiAttackLevel );
    setNumText( m_ExpBonusText, m_SaveData.m_ExpIncreaseLevel );
  }

  //スキルGUIのセットアップ
  private void setupSkillGUI()
  {
    setNumText( m_MagicPointText, m_SaveData.m_MagicLevel );
    // The first index of m_AttackMagicLevel picks the fire, ice or wind label group (0, 1, 2), and
    // the second index picks the A, B or C label. So [1][2] feeds m_IceMagicCText.
    setNumText( m_FireMagicAText, m_SaveData.m_AttackMagicLevel[0][0] );
    setNumText( m_IceMagicAText, m_SaveData.m_AttackMagicLevel[1][0] );
    setNumText( m_WindMagicAText, m_SaveData.m_AttackMagicLevel[2][0] );
    setNumText( m_FireMagicBText, m_SaveData.m_AttackMagicLevel[0][1] );
    setNumText( m_IceMagicBText, m_SaveData.m_AttackMagicLevel[1][1] );
    setNumText( m_WindMagicBText, m_SaveData.m_AttackMagicLevel[2][1] );
    setNumText( m_FireMagicCText, m_SaveData.m_AttackMagicLevel[0][2] );
    setNumText( m_IceMagicCText, m_SaveData.m_AttackMagicLevel[1][2] );
    setNumText( m_WindMagicCText, m_SaveData.m_AttackMagicLevel[2][2] );
    setNumText( m_AllAttackMagicText, m_SaveData.m_AllAttackMagicLevel );
  }

  //城GUIのセットアップ
  private void setupCastleGUI()
  {
    setNumText( m_WallText, m_SaveData.m_WallLevel );
    setNumText( m_SnipingTowerText, m_SaveData.m_TowerLevel );
    // Trap and slowly labels read entries 0 and 1 of m_GroundTrapLevel, while explosive and shot
    // read entries 0 and 1 of m_TowerAttackLevel. The buttons below edit the same pairings.
    setNumText( m_TrapText, m_SaveData.m_GroundTrapLevel[0] );
    setNumText( m_ExplosiveText, m_SaveData.m_TowerAttackLevel[0] );
    setNumText( m_ShotText, m_SaveData.m_TowerAttackLevel[1] );
    setNumText( m_SlowlyText, m_SaveData.m_GroundTrapLevel[1] );
  }

  //武器GUIのセットアップ
  private void setupWeaponGUI()
  {
    // The loop runs over the label array rather than the flag array, so m_GetWeapon must have at
    // least as many entries as m_WeaponGetText.
    for ( int i = 0; i < m_WeaponGetText.Length; ++i )
    {
      // A flag of exactly 1 gives the acquired text in green. Any other value gives the
      // not-acquired text in red.
      m_WeaponGetText[i].GetComponent<UILabel>().text = m_SaveData.m_GetWeapon[i] == 1 ? "取得済" : "未取得";
      m_WeaponGetText[i].GetComponent<UILabel>().color = m_SaveData.m_GetWeapon[i] == 1 ? Color.green : Color.red;
    }

    for ( int i = 0; i < m_WeaponEquipText.Length; ++i )
    {
      // Only the label at index m_WeaponIdx gets the equipped text and every other label is
      // emptied, so at most one label shows it.
      m_WeaponEquipText[i].GetComponent<UILabel>().text = m_SaveData.m_WeaponIdx == i ? "装備中" : string.Empty;
    }
  }

  //サウンドGUIのセットアップ
  private void setupSoundGUI()
  {
    // The flags are read from GameCtrl rather than from m_SaveData, so this panel reflects
    // whatever changeSoundVolume last set.
    m_SoundSwitchText.GetComponent<UILabel>().text = "サウンド:" + ( ( GameCtrl.Instance.m_IsSound == true ) ? "ON" : "OFF" );
    m_BgmSwitchText.GetComponent<UILabel>().text = "BGM:" + ( ( GameCtrl.Instance.m_IsBgm == true ) ? "ON" : "OFF" );
  }

  //ステータスの値を加算する
  private void addStatus( ref int target, int num, int max, int min, bool isSave )
  {
    // Clamping happens after the add, so large steps land exactly on a bound. A level of 48 plus 5
    // with a ceiling of 50 becomes 50, and 3 minus 5 with a floor of 1 becomes 1.
    int val = target + num;
    // The ceiling is tested first, so when max is below min, a sum above max becomes max.
    if ( val > max )
    {
      val = max;
    }
    else if ( val < min )
    {
      val = min;
    }
    // target is passed by ref, so this writes straight into the save-data field the caller named.
    target = val;

    // Every button handler passes true. setAllStatus passes false for all but its last field, so
    // it saves only once.
    if ( isSave == true )
    {
      m_SaveData.doSaveGameData();
    }

    // Redraws whichever panel is open, which is why m_NowGUI must already name a real panel. A
    // fresh delegate table is built on each call.
    setupGUIDelegate[] delegate_list = { setupParameterGUI, setupPlayerGUI, setupSkillGUI, setupCastleGUI, setupWeaponGUI, setupSoundGUI };
    delegate_list[( (int)m_NowGUI )]();
  }

  //ゴールド・クリスタルを加算する
  private void addGoldCrystal( int add_val, bool is_gold, bool is_save )
  {
    // No clamping is done in this method. Gold goes to addGold with false as its second argument,
    // and crystal goes to addCrystal, which is given no money type.
    if ( is_gold == true )
    {
      m_SaveData.addGold( add_val, false );
    }
    else
    {
      m_SaveData.addCrystal( add_val );
    }

    // Every caller in this class passes true, so each coin or crystal press is saved at once.
    if ( is_save == true )
    {
      m_SaveData.doSaveGameData();
    }

    // Redraws the open panel, so the capped coin and crystal labels update when the parameter
    // panel is showing.
    setupGUIDelegate[] delegate_list = { setupParameterGUI, setupPlayerGUI, setupSkillGUI, setupCastleGUI, setupWeaponGUI, setupSoundGUI };
    delegate_list[( (int)m_NowGUI )]();
  }

  //武器を取得する
  private void getWeapon( int wepId )
  {
    // Setting the flag to 1 matches the value that setupWeaponGUI treats as acquired.
    m_SaveData.m_GetWeapon[wepId] = 1;
    m_SaveData.doSaveGameData();

    setupGUIDelegate[] delegate_list = { setupParameterGUI, setupPlayerGUI, setupSkillGUI, setupCastleGUI, setupWeaponGUI, setupSoundGUI };
    delegate_list[( (int)m_NowGUI )]();
  }
  //武器を取得解除する
  private void releaseWeapon( int wepId )
  {
    // If the weapon being released is the equipped one, the equip index falls back to 0, so
    // m_WeaponIdx does not keep pointing at a weapon whose flag is now 0. Release buttons in this
    // class cover IDs 1 to 31 only, so index 0 is never released here.
    if ( m_SaveData.m_WeaponIdx == wepId )
    {
      m_SaveData.m_WeaponIdx = 0;
    }
    // The flag is cleared to 0 whether or not the weapon was equipped, and the change is saved at
    // once.
    m_SaveData.m_GetWeapon[wepId] = 0;
    m_SaveData.doSaveGameData();

    setupGUIDelegate[] delegate_list = { setupParameterGUI, setupPlayerGUI, setupSkillGUI, setupCastleGUI, setupWeaponGUI, setupSoundGUI };
    delegate_list[( (int)m_NowGUI )]();
  }
  //武器を装着する
  private void equipWeapon( int wepId )
  {
    // Equipping also marks the weapon acquired, so an equip button works even on a weapon that was
    // never obtained.
    m_SaveData.m_GetWeapon[wepId] = 1;
    // Only one index is stored, so equipping one weapon implicitly unequips the previous one.
    m_SaveData.m_WeaponIdx = wepId;
    m_SaveData.doSaveGameData();

    setupGUIDelegate[] delegate_list = { setupParameterGUI, setupPlayerGUI, setupSkillGUI, setupCastleGUI, setupWeaponGUI, setupSoundGUI };
    delegate_list[( (int)m_NowGUI )]();
  }

  //停止時処理
  public override void onSuspend()
  {
    base.onSuspend();
  }
  //再開時処理
  public override void onResume()
  {
    base.onResume();

    // Resume reruns init with true, which resets the phase and reopens the parameter panel from
    // the current m_SaveData.
    init( true );
  }

  //戻るボタンを押した時のコールバック
  private void onReturnButton()
  {
    // The confirm sound is requested before the title scene change starts.
    GameCtrl.Instance.playSe( SOUND.SE_OK );

    GameCtrl.Instance.changeScene( GameCtrl.SCENE.TITLE );
  }

  //パラメータタグを押した時のコールバック
  private void onParameterTagButton() 
  {
    // Tag buttons only switch the visible panel and redraw it; nothing is saved.
    changeGUI( GUI.PARAMETER );
  }
  //プレイヤータグを押した時のコールバック
  private void onPlayerTagButton()
  {
    changeGUI( GUI.PLAYER );
  }
  //スキルタグを押した時のコールバック
  private void onSkillTagButton()
  {
    changeGUI( GUI.SKILL );
  }
  //城タグを押した時のコールバック
  private void onCastleTagButton()
  {
    changeGUI( GUI.CASTLE );
  }
  //武器タグを押した時のコールバック
  private void onWeaponTagButton()
  {
    changeGUI( GUI.WEAPON );
  }
  //サウンドタグを押した時のコールバック
  private void onSaveTagButton()
  {
    changeGUI( GUI.SOUND );
  }

  //プレイヤーレベルを１増加する
  private void onPlayerLevelAdd1Button()
  {
    // Exp is zeroed before the level changes, so it starts at 0 against the new level's threshold,
    // even when clamping leaves the level where it was.
    m_SaveData.m_Exp = 0;
    // The level is kept between 1 and GameCtrl's PLAYER_LEVEL_MAX; for example, at the cap every
    // plus button leaves it unchanged.
    addStatus( ref m_SaveData.m_PlayerLevel, 1, GameCtrl.Instance.PLAYER_LEVEL_MAX, 1, true );
  }
  //プレイヤーレベルを５増加する
  private void onPlayerLevelAdd5Button()
  {
    m_SaveData.m_Exp = 0;
    addStatus( ref m_SaveData.m_PlayerLevel, 5, GameCtrl.Instance.PLAYER_LEVEL_MAX, 1, true );
  }
  //プレイヤーレベルを１０増加する
  private void onPlayerLevelAdd10Button()
  {
    m_SaveData.m_Exp = 0;
    addStatus( ref m_SaveData.m_PlayerLevel, 10, GameCtrl.Instance.PLAYER_LEVEL_MAX, 1, true );
  }
  //プレイヤーレベルを１減少する
  private void onPlayerLevelSub1Button()
  {
    m_SaveData.m_Exp = 0;
    addStatus( ref m_SaveData.m_PlayerLevel, -1, GameCtrl.Instance.PLAYER_LEVEL_MAX, 1, true );
  }
  //プレイヤーレベルを５減少する
  private void onPlayerLevelSub5Button()
  {
    m_SaveData.m_Exp = 0;
    // From level 4, minus 5 gives -1, which is clamped to the floor of 1.
    addStatus( ref m_SaveData.m_PlayerLevel, -5, GameCtrl.Instance.PLAYER_LEVEL_MAX, 1, true );
  }
  //プレイヤーレベルを１０減少する
  private void onPlayerLevelSub10Button()
  {
    m_SaveData.m_Exp = 0;
    addStatus( ref m_SaveData.m_PlayerLevel, -10, GameCtrl.Instance.PLAYER_LEVEL_MAX, 1, true );
  }

  //経験値を１０増加する
  private void onExpAdd10Button()
  {
    //現在のレベルにおけるExp最大値を取得する
    int maxExpVal = GameCtrl.Instance.m_DBData.getInt( m_SaveData.m_PlayerLevel, DATA.NEXT_EXP ) - 10;
    // The ceiling is the current level's NEXT_EXP minus 10 and the floor is 0. With NEXT_EXP 500
    // the cap is 490, so from 480 both the +10 and +100 buttons stop at 490.
    addStatus( ref m_SaveData.m_Exp, 10, maxExpVal, 0, true );
  }
  //経験値を１００増加する
  private void onExpAdd100Button()
  {
    //現在のレベルにおけるExp最大値を取得する
    int maxExpVal = GameCtrl.Instance.m_DBData.getInt( m_SaveData.m_PlayerLevel, DATA.NEXT_EXP ) - 10;
    // The cap is looked up again on each press from the row for the current level, so changing the
    // level first changes how much exp these buttons allow.
    addStatus( ref m_SaveData.m_Exp, 100, maxExpVal, 0, true );
  }
  //経験値を１０００増加する
  private void onExpAdd1000Button()
  {
    //現在のレベルにおけるExp最大値を取得する
    int maxExpVal = GameCtrl.Instance.m_DBData.getInt( m_SaveData.m_PlayerLevel, DATA.NEXT_EXP ) - 10;
    // With NEXT_EXP 500, one press from 0 gives 1000, which is clamped down to 490.
    addStatus( ref m_SaveData.m_Exp, 1000, maxExpVal, 0, true );
  }

  //経験値を１０減少する
  private void onExpSub10Button()
  {
    //現在のレベルにおけるExp最大値を取得する
    int maxExpVal = GameCtrl.Instance.m_DBData.getInt( m_SaveData.m_PlayerLevel, DATA.NEXT_EXP ) - 10;
    // The same ceiling is passed when subtracting. If exp already sits above the cap, the result
    // is pulled down to the cap rather than just reduced by 10; for example, 600 minus 10 with a
    // cap of 490 gives 490.
    addStatus( ref m_SaveData.m_Exp, -10, maxExpVal, 0, true );
  }
  //経験値を１００減少する
  private void onExpSub100Button()
  {
    //現在のレベルにおけるExp最大値を取得する
    int maxExpVal = GameCtrl.Instance.m_DBData.getInt( m_SaveData.m_PlayerLevel, DATA.NEXT_EXP ) - 10;
    addStatus( ref m_SaveData.m_Exp, -100, maxExpVal, 0, true );
  }
  //経験値を１０００減少する
  private void onExpSub1000Button()
  {
    //現在のレベルにおけるExp最大値を取得する
    int maxExpVal = GameCtrl.Instance.m_DBData.getInt( m_SaveData.m_PlayerLevel, DATA.NEXT_EXP ) - 10;
    // From 300 exp, minus 1000 gives -700, which is clamped to 0.
    addStatus( ref m_SaveData.m_Exp, -1000, maxExpVal, 0, true );
  }

  //コインを１０００加算する
  private void onCoinAdd1000Button()
  {
    // Coin amounts take the is_gold true path and are saved at once.
    addGoldCrystal( 1000, true, true );
  }
  //コインを５０００加算する
  private void onCoinAdd5000Button()
  {
    addGoldCrystal( 5000, true, true );
  }
  //コインを１００００加算する
  private void onCoinAdd10000Button()
  {
    addGoldCrystal( 10000, true, true );
  }
  //コインを１０００減算する
  private void onCoinSub1000Button()
  {
    // Subtraction is an add of a negative amount through the same path; no floor is applied in
    // this class.
    addGoldCrystal( -1000, true, true );
  }
  //コインを５０００減算する
  private void onCoinSub5000Button()
  {
    addGoldCrystal( -5000, true, true );
  }
  //コインを１００００減算する
  private void onCoinSub10000Button()
  {
    addGoldCrystal( -10000, true, true );
  }

  //クリスタルを１０加算する
  private void onCrystalAdd10Button()
  {
    // Crystal amounts take the is_gold false path, which calls addCrystal with no money type.
    addGoldCrystal( 10, false, true );
  }
  //クリスタルを５０加算する
  private void onCrystalAdd50Button()
  {
    addGoldCrystal( 50, false, true );
  }
  //クリスタルを１００加算する
  private void onCrystalAdd100Button()
  {
    addGoldCrystal( 100, false, true );
  }
  //クリスタルを１０減算する
  private void onCrystalSub10Button()
  {
    addGoldCrystal( -10, false, true );
  }
  //クリスタルを５０減算する
  private void onCrystalSub50Button()
  {
    addGoldCrystal( -50, false, true );
  }
  //クリスタルを１００減算する
  private void onCrystalSub100Button()
  {
    addGoldCrystal( -100, false, true );
  }

  //ステージレベルを+1する
  private void onStageLevelAdd1Button()
  {
    // Stage level is clamped between 1 and GameCtrl's STAGE_LEVEL_MAX.
    addStatus( ref m_SaveData.m_StageLevel, 1, GameCtrl.Instance.STAGE_LEVEL_MAX, 1, true );
  }
  //ステージレベルを+10する
  private void onStageLevelAdd10Button()
  {
    addStatus( ref m_SaveData.m_StageLevel, 10, GameCtrl.Instance.STAGE_LEVEL_MAX, 1, true );
  }
  //ステージレベルを+100する
  private void onStageLevelAdd100Button()
  {
    addStatus( ref m_SaveData.m_StageLevel, 100, GameCtrl.Instance.STAGE_LEVEL_MAX, 1, true );
  }
  //ステージレベルを+500する
  private void onStageLevelAdd500Button()
  {
    addStatus( ref m_SaveData.m_StageLevel, 500, GameCtrl.Instance.STAGE_LEVEL_MAX, 1, true );
  }
  //ステージレベルを+1000する
  private void onStageLevelAdd1000Button()
  {
    addStatus( ref m_SaveData.m_StageLevel, 1000, GameCtrl.Instance.STAGE_LEVEL_MAX, 1, true );
  }
  //ステージレベルを+5000する
  private void onStageLevelAdd5000Button()
  {
    // A step that goes past the ceiling stops on STAGE_LEVEL_MAX.
    addStatus( ref m_SaveData.m_StageLevel, 5000, GameCtrl.Instance.STAGE_LEVEL_MAX, 1, true );
  }
  //ステージレベルを-1する
  private void onStageLevelSub1Button()
  {
    addStatus( ref m_SaveData.m_StageLevel, -1, GameCtrl.Instance.STAGE_LEVEL_MAX, 1, true );
  }
  //ステージレベルを-10する
  private void onStageLevelSub10Button()
  {
    addStatus( ref m_SaveData.m_StageLevel, -10, GameCtrl.Instance.STAGE_LEVEL_MAX, 1, true );
  }
  //ステージレベルを-100する
  private void onStageLevelSub100Button()
  {
    addStatus( ref m_SaveData.m_StageLevel, -100, GameCtrl.Instance.STAGE_LEVEL_MAX, 1, true );
  }
  //ステージレベルを-500する
  private void onStageLevelSub500Button()
  {
    addStatus( ref m_SaveData.m_StageLevel, -500, GameCtrl.Instance.STAGE_LEVEL_MAX, 1, true );
  }
  //ステージレベルを-1000する
  private void onStageLevelSub1000Button()
  {
    addStatus( ref m_SaveData.m_StageLevel, -1000, GameCtrl.Instance.STAGE_LEVEL_MAX, 1, true );
  }
  //ステージレベルを-5000する
  private void onStageLevelSub5000Button()
  {
    // From stage 120, minus 5000 gives -4880, which is clamped to 1.
    addStatus( ref m_SaveData.m_StageLevel, -5000, GameCtrl.Instance.STAGE_LEVEL_MAX, 1, true );
  }


  //全パラメータをMAX値にする
  private void onStatusMaxButton()
  {
    // With mul and div both 1, each target becomes its ceiling: the getMaxLevel result for that
    // column, or 2 for the two tower levels that are set directly.
    setAllStatus( 1, 1 );
  }
  //全パラメータをリセットする
  private void onStatusResetButton()
  {
    // A target of 0 is clamped up to each level's floor.
    setAllStatus( 0, 1 );
  }
  //全パラメータをMIDDLE値にする
  private void onStatusMiddleButton()
  {
    // Each target becomes half its ceiling, rounded down by integer division, and then the floor
    // applies. A ceiling of 31 gives 15, while a ceiling of 1 gives 0, which a floor of 1 raises
    // back to 1.
    setAllStatus( 1, 2 );
  }
  //全パラメータを上限値の mul / div にする
  private void setAllStatus( int mul, int div )
  {
    // Each level goes through addStatus with the ceiling and floor that its ± buttons pass, so a
    // target below the floor becomes the floor. The tower levels that are set directly use 2 as
    // their ceiling and 0 as their floor.
    void set( ref int target, int max, int min, bool is_save = false )
    {
      // The step is the wanted value minus the current one, so target plus step equals max * mul /
      // div before clamping. For example, a level of 7 with max 20 and mul/div 1/2 gets a step of
      // 3 and lands on 10.
      addStatus( ref target, max * mul / div - target, max, min, is_save );
    }

    set( ref m_SaveData.m_ShotPowLevel, getMaxLevel( DATA.ATK ), 1 );
    set( ref m_SaveData.m_ShotSpeedLevel, getMaxLevel( DATA.DELAY ), 1 );
    set( ref m_SaveData.m_knockBackLevel, getMaxLevel( DATA.KNOCK_BACK ), 0 );
    set( ref m_SaveData.m_CriticalLevel, getMaxLevel( DATA.CRITICAL ), 0 );
    set( ref m_SaveData.m_MultiAttackLevel, getMaxLevel( DATA.MULTI_NUM ), 0 );
    set( ref m_SaveData.m_ExpIncreaseLevel, getMaxLevel( DATA.EXP_BONUS ), 0 );
    set( ref m_SaveData.m_MagicLevel, getMaxLevel( DATA.MP ), 1 );
    set( ref m_SaveData.m_AttackMagicLevel[0][0], getMaxLevel( DATA.FIRE_ATK ), 1 );
    set( ref m_SaveData.m_AttackMagicLevel[1][0], getMaxLevel( DATA.ICE_ATK ), 0 );
    set( ref m_SaveData.m_AttackMagicLevel[2][0], getMaxLevel( DATA.WIND_ATK ), 0 );
    set( ref m_SaveData.m_AttackMagicLevel[0][1], getMaxLevel( DATA.FIRE_ATK ), 0 );
    set( ref m_SaveData.m_AttackMagicLevel[1][1], getMaxLevel( DATA.ICE_ATK ), 0 );
    set( ref m_SaveData.m_AttackMagicLevel[2][1], getMaxLevel( DATA.WIND_ATK ), 0 );
    set( ref m_SaveData.m_AttackMagicLevel[0][2], getMaxLevel( DATA.FIRE_ATK ), 0 );
    set( ref m_SaveData.m_AttackMagicLevel[1][2], getMaxLevel( DATA.ICE_ATK ), 0 );
    set( ref m_SaveData.m_AttackMagicLevel[2][2], getMaxLevel( DATA.WIND_ATK ), 0 );
    set( ref m_SaveData.m_AllAttackMagicLevel, getMaxLevel( DATA.MAGIC_ALL_ATK ), 0 );
    set( ref m_SaveData.m_WallLevel, getMaxLevel( DATA.HP ), 1 );
    set( ref m_SaveData.m_GroundTrapLevel[0], getMaxLevel( DATA.TRAP_ATK ), 0 );
    set( ref m_SaveData.m_TowerAttackLevel[0], getMaxLevel( DATA.TOWER_ATK ), 0 );
    set( ref m_SaveData.m_GroundTrapLevel[1], getMaxLevel( DATA.TRAP_DECREASE_SPEED ), 0 );
    set( ref m_SaveData.m_TowerLevel, 2, 0 );
    // Only the last level saves, once every level is set; addStatus then refreshes the panel.
    set( ref m_SaveData.m_TowerAttackLevel[1], 2, 0, true );
  }
  /// <summary>
  /// Finds the highest level a stat column supports by scanning status database rows from 0 upward
  /// and stopping at the first row whose value in column target is negative. It is public and
  /// static, and it is recomputed on every button press that calls it.
  /// </summary>
  public static int getMaxLevel( int target )
  {
    int maxLevel = 0;
    CDb statusDb = GameCtrl.Instance.m_DBData;

    // With no negative row the whole table counts, so a 50-row table gives 49.
    maxLevel = statusDb.count - 1;
    for ( int i = 0; i < statusDb.count; ++i )
    {
      // Values of 0 and above count as defined levels; the first value of -1 or less ends the run.
      if ( statusDb.getInt( i, target ) > -1)
      {
        continue;
      }

      // The result is the row before the first negative one, so a negative value at row 31 gives
      // 30. A negative value at row 0, or an empty table, gives -1.
      maxLevel = i - 1;

      break;
    }

    return maxLevel;
  }
  //攻撃力を+1する
  private void onPowerAdd1Button()
  {
    // Attack level takes its ceiling from the ATK column and has a floor of 1.
    addStatus( ref m_SaveData.m_ShotPowLevel, 1, getMaxLevel( DATA.ATK ), 1, true );
  }
  //攻撃力を+5する
  private void onPowerAdd5Button()
  {
    addStatus( ref m_SaveData.m_ShotPowLevel, 5, getMaxLevel( DATA.ATK ), 1, true );
  }
  //攻撃力を+10する
  private void onPowerAdd10Button()
  {
    addStatus( ref m_SaveData.m_ShotPowLevel, 10, getMaxLevel( DATA.ATK ), 1, true );
  }
  //攻撃力を-1する
  private void onPowerSub1Button()
  {
    addStatus( ref m_SaveData.m_ShotPowLevel, -1, getMaxLevel( DATA.ATK ), 1, true );
  }
  //攻撃力を-5する
  private void onPowerSub5Button()
  {
    addStatus( ref m_SaveData.m_ShotPowLevel, -5, getMaxLevel( DATA.ATK ), 1, true );
  }
  //攻撃力を-10する
  private void onPowerSub10Button()
  {
    addStatus( ref m_SaveData.m_ShotPowLevel, -10, getMaxLevel( DATA.ATK ), 1, true );
  }
  //攻撃速度を+1する
  private void onSpeedAdd1Button()
  {
    // Speed takes its ceiling from the DELAY column and has a floor of 1.
    addStatus( ref m_SaveData.m_ShotSpeedLevel, 1, getMaxLevel( DATA.DELAY ), 1, true );
  }
  //攻撃速度を+5する
  private void onSpeedAdd5Button()
  {
    addStatus( ref m_SaveData.m_ShotSpeedLevel, 5, getMaxLevel( DATA.DELAY ), 1, true );
  }
  //攻撃速度を+10する
  private void onSpeedAdd10Button()
  {
    addStatus( ref m_SaveData.m_ShotSpeedLevel, 10, getMaxLevel( DATA.DELAY ), 1, true );
  }
  //攻撃速度を-1する
  private void onSpeedSub1Button()
  {
    addStatus( ref m_SaveData.m_ShotSpeedLevel, -1, getMaxLevel( DATA.DELAY ), 1, true );
  }
  //攻撃速度を-5する
  private void onSpeedSub5Button()
  {
    addStatus( ref m_SaveData.m_ShotSpeedLevel, -5, getMaxLevel( DATA.DELAY ), 1, true );
  }
  //攻撃速度を-10する
  private void onSpeedSub10Button()
  {
    addStatus( ref m_SaveData.m_ShotSpeedLevel, -10, getMaxLevel( DATA.DELAY ), 1, true );
  }
  //ノックバックを+1する
  private void onKnockBackAdd1Button()
  {
    // Knock-back, critical, multi-attack and exp-bonus levels use a floor of 0, unlike attack and
    // speed.
    addStatus( ref m_SaveData.m_knockBackLevel, 1, getMaxLevel( DATA.KNOCK_BACK ), 0, true );
  }
  //ノックバックを+5する
  private void onKnockBackAdd5Button()
  {
    addStatus( ref m_SaveData.m_knockBackLevel, 5, getMaxLevel( DATA.KNOCK_BACK ), 0, true );
  }
  //ノックバックを+10する
  private void onKnockBackAdd10Button()
  {
    addStatus( ref m_SaveData.m_knockBackLevel, 10, getMaxLevel( DATA.KNOCK_BACK ), 0, true );
  }
  //ノックバックを-1する
  private void onKnockBackSub1Button()
  {
    addStatus( ref m_SaveData.m_knockBackLevel, -1, getMaxLevel( DATA.KNOCK_BACK ), 0, true );
  }
  //ノックバックを-5する
  private void onKnockBackSub5Button()
  {
    addStatus( ref m_SaveData.m_knockBackLevel, -5, getMaxLevel( DATA.KNOCK_BACK), 0, true );
  }
  //ノックバックを-10する
  private void onKnockBackSub10Button()
  {
    addStatus( ref m_SaveData.m_knockBackLevel, -10, getMaxLevel( DATA.KNOCK_BACK), 0, true );
  }
  //クリティカル率を+1する
  private void onCriticalAdd1Button()
  {
    // Critical takes its ceiling from the CRITICAL column.
    addStatus( ref m_SaveData.m_CriticalLevel, 1, getMaxLevel( DATA.CRITICAL ), 0, true );
  }
  //クリティカル率を+5する
  private void onCriticalAdd5Button()
  {
    addStatus( ref m_SaveData.m_CriticalLevel, 5, getMaxLevel( DATA.CRITICAL ), 0, true );
  }
  //クリティカル率を+10する
  private void onCriticalAdd10Button()
  {
    addStatus( ref m_SaveData.m_CriticalLevel, 10, getMaxLevel( DATA.CRITICAL ), 0, true );
  }
  //クリティカル率を-1する
  private void onCriticalSub1Button()
  {
    addStatus( ref m_SaveData.m_CriticalLevel, -1, getMaxLevel( DATA.CRITICAL ), 0, true );
  }
  //クリティカル率を-5する
  private void onCriticalSub5Button()
  {
    addStatus( ref m_SaveData.m_CriticalLevel, -5, getMaxLevel( DATA.CRITICAL ), 0, true );
  }
  //クリティカル率を-10する
  private void onCriticalSub10Button()
  {
    addStatus( ref m_SaveData.m_CriticalLevel, -10, getMaxLevel( DATA.CRITICAL ), 0, true );
  }
  //多段攻撃率を+1する
  private void onMultiAttackAdd1Button()
  {
    // Multi-attack takes its ceiling from the MULTI_NUM column.
    addStatus( ref m_SaveData.m_MultiAttackLevel, 1, getMaxLevel( DATA.MULTI_NUM ), 0, true );
  }
  //多段攻撃率を+5する
  private void onMultiAttackAdd5Button()
  {
    addStatus( ref m_SaveData.m_MultiAttackLevel, 5, getMaxLevel( DATA.MULTI_NUM ), 0, true );
  }
  //多段攻撃率を+10する
  private void onMultiAttackAdd10Button()
  {
    addStatus( ref m_SaveData.m_MultiAttackLevel, 10, getMaxLevel( DATA.MULTI_NUM ), 0, true );
  }
  //多段攻撃率を-1する
  private void onMultiAttackSub1Button()
  {
    addStatus( ref m_SaveData.m_MultiAttackLevel, -1, getMaxLevel( DATA.MULTI_NUM ), 0, true );
  }
  //多段攻撃率を-5する
  private void onMultiAttackSub5Button()
  {
    addStatus( ref m_SaveData.m_MultiAttackLevel, -5, getMaxLevel( DATA.MULTI_NUM ), 0, true );
  }
  //多段攻撃率を-10する
  private void onMultiAttackSub10Button()
  {
    addStatus( ref m_SaveData.m_MultiAttackLevel, -10, getMaxLevel( DATA.MULTI_NUM ), 0, true );
  }
  //経験値増幅を+1する
  private void onExpBonusAdd1Button()
  {
    // Exp bonus takes its ceiling from the EXP_BONUS column.
    addStatus( ref m_SaveData.m_ExpIncreaseLevel, 1, getMaxLevel( DATA.EXP_BONUS ), 0, true );
  }
  //経験値増幅を+5する
  private void onExpBonusAdd5Button()
  {
    addStatus( ref m_SaveData.m_ExpIncreaseLevel, 5, getMaxLevel( DATA.EXP_BONUS ), 0, true );
  }
  //経験値増幅を+10する
  private void onExpBonusAdd10Button()
  {
    addStatus( ref m_SaveData.m_ExpIncreaseLevel, 10, getMaxLevel( DATA.EXP_BONUS ), 0, true );
  }
  //経験値増幅を-1する
  private void onExpBonusSub1Button()
  {
    addStatus( ref m_SaveData.m_ExpIncreaseLevel, -1, getMaxLevel( DATA.EXP_BONUS ), 0, true );
  }
  //経験値増幅を-5する
  private void onExpBonusSub5Button()
  {
    addStatus( ref m_SaveData.m_ExpIncreaseLevel, -5, getMaxLevel( DATA.EXP_BONUS ), 0, true );
  }
  //経験値増幅を-10する
  private void onExpBonusSub10Button()
  {
    addStatus( ref m_SaveData.m_ExpIncreaseLevel, -10, getMaxLevel( DATA.EXP_BONUS ), 0, true );
  }

  //魔法MPを+1する
  private void onMagicPointAdd1Button()
  {
    // MP level takes its ceiling from the MP column and has a floor of 1.
    addStatus( ref m_SaveData.m_MagicLevel, 1, getMaxLevel( DATA.MP ), 1, true );
  }
  //魔法MPを+5する
  private void onMagicPointAdd5Button()
  {
    addStatus( ref m_SaveData.m_MagicLevel, 5, getMaxLevel( DATA.MP ), 1, true );
  }
  //魔法MPを+10する
  private void onMagicPointAdd10Button()
  {
    addStatus( ref m_SaveData.m_MagicLevel, 10, getMaxLevel( DATA.MP ), 1, true );
  }
  //魔法MPを-1する
  private void onMagicPointSub1Button()
  {
    addStatus( ref m_SaveData.m_MagicLevel, -1, getMaxLevel( DATA.MP ), 1, true );
  }
  //魔法MPを-5する
  private void onMagicPointSub5Button()
  {
    addStatus( ref m_SaveData.m_MagicLevel, -5, getMaxLevel( DATA.MP ), 1, true );
  }
  //魔法MPを-10する
  private void onMagicPointSub10Button()
  {
    addStatus( ref m_SaveData.m_MagicLevel, -10, getMaxLevel( DATA.MP ), 1, true );
  }

  //炎魔法効果値を+1する
  private void onFireMagicAAdd1Button()
  {
    // Fire slot A is the only attack-magic slot with a floor of 1; every other slot floors at 0,
    // matching the floors used in setAllStatus.
    addStatus( ref m_SaveData.m_AttackMagicLevel[0][0], 1, getMaxLevel( DATA.FIRE_ATK ), 1, true );
  }
  //炎魔法効果値を+5する
  private void onFireMagicAAdd5Button()
  {
    addStatus( ref m_SaveData.m_AttackMagicLevel[0][0], 5, getMaxLevel( DATA.FIRE_ATK ), 1, true );
  }
  //炎魔法効果値を+10する
  private void onFireMagicAAdd10Button()
  {
    addStatus( ref m_SaveData.m_AttackMagicLevel[0][0], 10, getMaxLevel( DATA.FIRE_ATK ), 1, true );
  }
  //炎魔法効果値を-1する
  private void onFireMagicASub1Button()
  {
    addStatus( ref m_SaveData.m_AttackMagicLevel[0][0], -1, getMaxLevel( DATA.FIRE_ATK ), 1, true );
  }
  //炎魔法効果値を-5する
  private void onFireMagicASub5Button()
  {
    addStatus( ref m_SaveData.m_AttackMagicLevel[0][0], -5, getMaxLevel( DATA.FIRE_ATK ), 1, true );
  }
  //炎魔法効果値を-10する
  private void onFireMagicASub10Button()
  {
    addStatus( ref m_SaveData.m_AttackMagicLevel[0][0], -10, getMaxLevel( DATA.FIRE_ATK ), 1, true );
  }

  //氷魔法効果値を+1する
  private void onIceMagicAAdd1Button()
  {
    // All three ice slots share the ICE_ATK ceiling and a floor of 0.
    addStatus( ref m_SaveData.m_AttackMagicLevel[1][0], 1, getMaxLevel( DATA.ICE_ATK ), 0, true );
  }
  //氷魔法効果値を+5する
  private void onIceMagicAAdd5Button()
  {
    addStatus( ref m_SaveData.m_AttackMagicLevel[1][0], 5, getMaxLevel( DATA.ICE_ATK ), 0, true );
  }
  //氷魔法効果値を+10する
  private void onIceMagicAAdd10Button()
  {
    addStatus( ref m_SaveData.m_AttackMagicLevel[1][0], 10, getMaxLevel( DATA.ICE_ATK ), 0, true );
  }
  //氷魔法効果値を-1する
  private void onIceMagicASub1Button()
  {
    addStatus( ref m_SaveData.m_AttackMagicLevel[1][0], -1, getMaxLevel( DATA.ICE_ATK ), 0, true );
  }
  //氷魔法効果値を-5する
  private void onIceMagicASub5Button()
  {
    addStatus( ref m_SaveData.m_AttackMagicLevel[1][0], -5, getMaxLevel( DATA.ICE_ATK ), 0, true );
  }
  //氷魔法効果値を-10する
  private void onIceMagicASub10Button()
  {
    addStatus( ref m_SaveData.m_AttackMagicLevel[1][0], -10, getMaxLevel( DATA.ICE_ATK ), 0, true );
  }

  //風魔法効果値を+1する
  private void onWindMagicAAdd1Button()
  {
    // All three wind slots share the WIND_ATK ceiling and a floor of 0.
    addStatus( ref m_SaveData.m_AttackMagicLevel[2][0], 1, getMaxLevel( DATA.WIND_ATK ), 0, true );
  }
  //風魔法効果値を+5する
  private void onWindMagicAAdd5Button()
  {
    addStatus( ref m_SaveData.m_AttackMagicLevel[2][0], 5, getMaxLevel( DATA.WIND_ATK ), 0, true );
  }
  //風魔法効果値を+10する
  private void onWindMagicAAdd10Button()
  {
    addStatus( ref m_SaveData.m_AttackMagicLevel[2][0], 10, getMaxLevel( DATA.WIND_ATK ), 0, true );
  }
  //風魔法効果値を-1する
  private void onWindMagicASub1Button()
  {
    addStatus( ref m_SaveData.m_AttackMagicLevel[2][0], -1, getMaxLevel( DATA.WIND_ATK ), 0, true );
  }
  //風魔法効果値を-5する
  private void onWindMagicASub5Button()
  {
    addStatus( ref m_SaveData.m_AttackMagicLevel[2][0], -5, getMaxLevel( DATA.WIND_ATK ), 0, true );
  }
  //風魔法効果値を-10する
  private void onWindMagicASub10Button()
  {
    addStatus( ref m_SaveData.m_AttackMagicLevel[2][0], -10, getMaxLevel( DATA.WIND_ATK ), 0, true );
  }


  //炎魔法効果値を+1する
  private void onFireMagicBAdd1Button()
  {
    // Fire slots B and C share FIRE_ATK's ceiling with slot A but floor at 0.
    addStatus( ref m_SaveData.m_AttackMagicLevel[0][1], 1, getMaxLevel( DATA.FIRE_ATK ), 0, true );
  }
  //炎魔法効果値を+5する
  private void onFireMagicBAdd5Button()
  {
    addStatus( ref m_SaveData.m_AttackMagicLevel[0][1], 5, getMaxLevel( DATA.FIRE_ATK ), 0, true );
  }
  //炎魔法効果値を+10する
  private void onFireMagicBAdd10Button()
  {
    addStatus( ref m_SaveData.m_AttackMagicLevel[0][1], 10, getMaxLevel( DATA.FIRE_ATK ), 0, true );
  }
  //炎魔法効果値を-1する
  private void onFireMagicBSub1Button()
  {
    addStatus( ref m_SaveData.m_AttackMagicLevel[0][1], -1, getMaxLevel( DATA.FIRE_ATK ), 0, true );
  }
  //炎魔法効果値を-5する
  private void onFireMagicBSub5Button()
  {
    addStatus( ref m_SaveData.m_AttackMagicLevel[0][1], -5, getMaxLevel( DATA.FIRE_ATK ), 0, true );
  }
  //炎魔法効果値を-10する
  private void onFireMagicBSub10Button()
  {
    addStatus( ref m_SaveData.m_AttackMagicLevel[0][1], -10, getMaxLevel( DATA.FIRE_ATK ), 0, true );
  }

  //氷魔法効果値を+1する
  private void onIceMagicBAdd1Button()
  {
    // Edits ice slot B, which is shown on m_IceMagicBText.
    addStatus( ref m_SaveData.m_AttackMagicLevel[1][1], 1, getMaxLevel( DATA.ICE_ATK ), 0, true );
  }
  //氷魔法効果値を+5する
  private void onIceMagicBAdd5Button()
  {
    addStatus( ref m_SaveData.m_AttackMagicLevel[1][1], 5, getMaxLevel( DATA.ICE_ATK ), 0, true );
  }
  //氷魔法効果値を+10する
  private void onIceMagicBAdd10Button()
  {
    addStatus( ref m_SaveData.m_AttackMagicLevel[1][1], 10, getMaxLevel( DATA.ICE_ATK ), 0, true );
  }
  //氷魔法効果値を-1する
  private void onIceMagicBSub1Button()
  {
    addStatus( ref m_SaveData.m_AttackMagicLevel[1][1], -1, getMaxLevel( DATA.ICE_ATK ), 0, true );
  }
  //氷魔法効果値を-5する
  private void onIceMagicBSub5Button()
  {
    addStatus( ref m_SaveData.m_AttackMagicLevel[1][1], -5, getMaxLevel( DATA.ICE_ATK ), 0, true );
  }
  //氷魔法効果値を-10する
  private void onIceMagicBSub10Button()
  {
    addStatus( ref m_SaveData.m_AttackMagicLevel[1][1], -10, getMaxLevel( DATA.ICE_ATK ), 0, true );
  }

  //風魔法効果値を+1する
  private void onWindMagicBAdd1Button()
  {
    // Edits wind slot B, which is shown on m_WindMagicBText.
    addStatus( ref m_SaveData.m_AttackMagicLevel[2][1], 1, getMaxLevel( DATA.WIND_ATK ), 0, true );
  }
  //風魔法効果値を+5する
  private void onWindMagicBAdd5Button()
  {
    addStatus( ref m_SaveData.m_AttackMagicLevel[2][1], 5, getMaxLevel( DATA.WIND_ATK ), 0, true );
  }
  //風魔法効果値を+10する
  private void onWindMagicBAdd10Button()
  {
    addStatus( ref m_SaveData.m_AttackMagicLevel[2][1], 10, getMaxLevel( DATA.WIND_ATK ), 0, true );
  }
  //風魔法効果値を-1する
  private void onWindMagicBSub1Button()
  {
    addStatus( ref m_SaveData.m_AttackMagicLevel[2][1], -1, getMaxLevel( DATA.WIND_ATK ), 0, true );
  }
  //風魔法効果値を-5する
  private void onWindMagicBSub5Button()
  {
    addStatus( ref m_SaveData.m_AttackMagicLevel[2][1], -5, getMaxLevel( DATA.WIND_ATK ), 0, true );
  }
  //風魔法効果値を-10する
  private void onWindMagicBSub10Button()
  {
    addStatus( ref m_SaveData.m_AttackMagicLevel[2][1], -10, getMaxLevel( DATA.WIND_ATK ), 0, true );
  }

  //炎魔法効果値を+1する
  private void onFireMagicCAdd1Button()
  {
    // Edits fire slot C, entry [0][2].
    addStatus( ref m_SaveData.m_AttackMagicLevel[0][2], 1, getMaxLevel( DATA.FIRE_ATK ), 0, true );
  }
  //炎魔法効果値を+5する
  private void onFireMagicCAdd5Button()
  {
    addStatus( ref m_SaveData.m_AttackMagicLevel[0][2], 5, getMaxLevel( DATA.FIRE_ATK ), 0, true );
  }
  //炎魔法効果値を+10する
  private void onFireMagicCAdd10Button()
  {
    addStatus( ref m_SaveData.m_AttackMagicLevel[0][2], 10, getMaxLevel( DATA.FIRE_ATK ), 0, true );
  }
  //炎魔法効果値を-1する
  private void onFireMagicCSub1Button()
  {
    addStatus( ref m_SaveData.m_AttackMagicLevel[0][2], -1, getMaxLevel( DATA.FIRE_ATK ), 0, true );
  }
  //炎魔法効果値を-5する
  private void onFireMagicCSub5Button()
  {
    addStatus( ref m_SaveData.m_AttackMagicLevel[0][2], -5, getMaxLevel( DATA.FIRE_ATK ), 0, true );
  }
  //炎魔法効果値を-10する
  private void onFireMagicCSub10Button()
  {
    addStatus( ref m_SaveData.m_AttackMagicLevel[0][2], -10, getMaxLevel( DATA.FIRE_ATK ), 0, true );
  }

  //氷魔法効果値を+1する
  private void onIceMagicCAdd1Button()
  {
    // Edits ice slot C, entry [1][2].
    addStatus( ref m_SaveData.m_AttackMagicLevel[1][2], 1, getMaxLevel( DATA.ICE_ATK ), 0, true );
  }
  //氷魔法効果値を+5する
  private void onIceMagicCAdd5Button()
  {
    addStatus( ref m_SaveData.m_AttackMagicLevel[1][2], 5, getMaxLevel( DATA.ICE_ATK ), 0, true );
  }
  //氷魔法効果値を+10する
  private void onIceMagicCAdd10Button()
  {
    addStatus( ref m_SaveData.m_AttackMagicLevel[1][2], 10, getMaxLevel( DATA.ICE_ATK ), 0, true );
  }
  //氷魔法効果値を-1する
  private void onIceMagicCSub1Button()
  {
    addStatus( ref m_SaveData.m_AttackMagicLevel[1][2], -1, getMaxLevel( DATA.ICE_ATK ), 0, true );
  }
  //氷魔法効果値を-5する
  private void onIceMagicCSub5Button()
  {
    addStatus( ref m_SaveData.m_AttackMagicLevel[1][2], -5, getMaxLevel( DATA.ICE_ATK ), 0, true );
  }
  //氷魔法効果値を-10する
  private void onIceMagicCSub10Button()
  {
    addStatus( ref m_SaveData.m_AttackMagicLevel[1][2], -10, getMaxLevel( DATA.ICE_ATK ), 0, true );
  }

  //風魔法効果値を+1する
  private void onWindMagicCAdd1Button()
  {
    // Edits wind slot C, entry [2][2].
    addStatus( ref m_SaveData.m_AttackMagicLevel[2][2], 1, getMaxLevel( DATA.WIND_ATK ), 0, true );
  }
  //風魔法効果値を+5する
  private void onWindMagicCAdd5Button()
  {
    addStatus( ref m_SaveData.m_AttackMagicLevel[2][2], 5, getMaxLevel( DATA.WIND_ATK ), 0, true );
  }
  //風魔法効果値を+10する
  private void onWindMagicCAdd10Button()
  {
    addStatus( ref m_SaveData.m_AttackMagicLevel[2][2], 10, getMaxLevel( DATA.WIND_ATK ), 0, true );
  }
  //風魔法効果値を-1する
  private void onWindMagicCSub1Button()
  {
    addStatus( ref m_SaveData.m_AttackMagicLevel[2][2], -1, getMaxLevel( DATA.WIND_ATK ), 0, true );
  }
  //風魔法効果値を-5する
  private void onWindMagicCSub5Button()
  {
    addStatus( ref m_SaveData.m_AttackMagicLevel[2][2], -5, getMaxLevel( DATA.WIND_ATK ), 0, true );
  }
  //風魔法効果値を-10する
  private void onWindMagicCSub10Button()
  {
    addStatus( ref m_SaveData.m_AttackMagicLevel[2][2], -10, getMaxLevel( DATA.WIND_ATK ), 0, true );
  }

  //全体攻撃魔法を+1する
  private void onAllAttackMagicAdd1Button()
  {
    // The all-attack magic level takes its ceiling from the MAGIC_ALL_ATK column.
    addStatus( ref m_SaveData.m_AllAttackMagicLevel, 1, getMaxLevel( DATA.MAGIC_ALL_ATK ), 0, true );
  }
  //全体攻撃魔法を+5する
  private void onAllAttackMagicAdd5Button()
  {
    addStatus( ref m_SaveData.m_AllAttackMagicLevel, 5, getMaxLevel( DATA.MAGIC_ALL_ATK ), 0, true );
  }
  //全体攻撃魔法を+10する
  private void onAllAttackMagicAdd10Button()
  {
    addStatus( ref m_SaveData.m_AllAttackMagicLevel, 10, getMaxLevel( DATA.MAGIC_ALL_ATK ), 0, true );
  }
  //全体攻撃魔法を-1する
  private void onAllAttackMagicSub1Button()
  {
    addStatus( ref m_SaveData.m_AllAttackMagicLevel, -1, getMaxLevel( DATA.MAGIC_ALL_ATK ), 0, true );
  }
  //全体攻撃魔法を-5する
  private void onAllAttackMagicSub5Button()
  {
    addStatus( ref m_SaveData.m_AllAttackMagicLevel, -5, getMaxLevel( DATA.MAGIC_ALL_ATK ), 0, true );
  }
  //全体攻撃魔法を-10する
  private void onAllAttackMagicSub10Button()
  {
    addStatus( ref m_SaveData.m_AllAttackMagicLevel, -10, getMaxLevel( DATA.MAGIC_ALL_ATK ), 0, true );
  }

  //城壁を+1する
  private void onWallAdd1Button()
  {
    // Wall level takes its ceiling from the HP column and has a floor of 1.
    addStatus( ref m_SaveData.m_WallLevel, 1, getMaxLevel( DATA.HP ), 1, true );
  }
  //城壁を+5する
  private void onWallAdd5Button()
  {
    addStatus( ref m_SaveData.m_WallLevel, 5, getMaxLevel( DATA.HP ), 1, true );
  }
  //城壁を+10する
  private void onWallAdd10Button()
  {
    addStatus( ref m_SaveData.m_WallLevel, 10, getMaxLevel( DATA.HP ), 1, true );
  }
  //城壁を-1する
  private void onWallSub1Button()
  {
    addStatus( ref m_SaveData.m_WallLevel, -1, getMaxLevel( DATA.HP ), 1, true );
  }
  //城壁を-5する
  private void onWallSub5Button()
  {
    addStatus( ref m_SaveData.m_WallLevel, -5, getMaxLevel( DATA.HP ), 1, true );
  }
  //城壁を-10する
  private void onWallSub10Button()
  {
    addStatus( ref m_SaveData.m_WallLevel, -10, getMaxLevel( DATA.HP ), 1, true );
  }

  //移動狙撃タワーをLv0にする
  private void onSnipingTowerLv0Button()
  {
    // Set directly without addStatus, so no clamping happens. The castle panel is redrawn directly
    // rather than through m_NowGUI.
    m_SaveData.m_TowerLevel = 0;
    m_SaveData.doSaveGameData();
    setupCastleGUI();
  }
  //移動狙撃タワーをLv1にする
  private void onSnipingTowerLv1Button()
  {
    m_SaveData.m_TowerLevel = 1;
    m_SaveData.doSaveGameData();
    setupCastleGUI();
  }
  //移動狙撃タワーをLv2にする
  private void onSnipingTowerLv2Button()
  {
    // 2 is also the ceiling setAllStatus uses for this level.
    m_SaveData.m_TowerLevel = 2;
    m_SaveData.doSaveGameData();
    setupCastleGUI();
  }

  //トラップを+1する
  private void onTrapAdd1Button()
  {
    // Trap buttons edit entry 0 of m_GroundTrapLevel, which is shown on the trap label.
    addStatus( ref m_SaveData.m_GroundTrapLevel[0], 1, getMaxLevel( DATA.TRAP_ATK ), 0, true );
  }
  //トラップを+5する
  private void onTrapAdd5Button()
  {
    addStatus( ref m_SaveData.m_GroundTrapLevel[0], 5, getMaxLevel( DATA.TRAP_ATK ), 0, true );
  }
  //トラップを+10する
  private void onTrapAdd10Button()
  {
    addStatus( ref m_SaveData.m_GroundTrapLevel[0], 10, getMaxLevel( DATA.TRAP_ATK ), 0, true );
  }
  //トラップを-1する
  private void onTrapSub1Button()
  {
    addStatus( ref m_SaveData.m_GroundTrapLevel[0], -1, getMaxLevel( DATA.TRAP_ATK ), 0, true );
  }
  //トラップを-5する
  private void onTrapSub5Button()
  {
    addStatus( ref m_SaveData.m_GroundTrapLevel[0], -5, getMaxLevel( DATA.TRAP_ATK ), 0, true );
  }
  //トラップを-10する
  private void onTrapSub10Button()
  {
    addStatus( ref m_SaveData.m_GroundTrapLevel[0], -10, getMaxLevel( DATA.TRAP_ATK ), 0, true );
  }

  //爆発タワーを+1する
  private void onExplosiveAdd1Button()
  {
    // Explosive buttons edit entry 0 of m_TowerAttackLevel.
    addStatus( ref m_SaveData.m_TowerAttackLevel[0], 1, getMaxLevel( DATA.TOWER_ATK ), 0, true );
  }
  //爆発タワーを+5する
  private void onExplosiveAdd5Button()
  {
    addStatus( ref m_SaveData.m_TowerAttackLevel[0], 5, getMaxLevel( DATA.TOWER_ATK ), 0, true );
  }
  //爆発タワーを+10する
  private void onExplosiveAdd10Button()
  {
    addStatus( ref m_SaveData.m_TowerAttackLevel[0], 10, getMaxLevel( DATA.TOWER_ATK ), 0, true );
  }
  //爆発タワーを-1する
  private void onExplosiveSub1Button()
  {
    addStatus( ref m_SaveData.m_TowerAttackLevel[0], -1, getMaxLevel( DATA.TOWER_ATK ), 0, true );
  }
  //爆発タワーを-5する
  private void onExplosiveSub5Button()
  {
    addStatus( ref m_SaveData.m_TowerAttackLevel[0], -5, getMaxLevel( DATA.TOWER_ATK ), 0, true );
  }
  //爆発タワーを-10する
  private void onExplosiveSub10Button()
  {
    addStatus( ref m_SaveData.m_TowerAttackLevel[0], -10, getMaxLevel( DATA.TOWER_ATK ), 0, true );
  }

  //ショットタワーをLv0にする
  private void onShotLv0Button()
  {
    // Shot level is entry 1 of m_TowerAttackLevel and is set to a fixed value, like the sniping
    // tower.
    m_SaveData.m_TowerAttackLevel[1] = 0;
    m_SaveData.doSaveGameData();
    setupCastleGUI();
  }
  //ショットタワーをLv1にする
  private void onShotLv1Button()
  {
    m_SaveData.m_TowerAttackLevel[1] = 1;
    m_SaveData.doSaveGameData();
    setupCastleGUI();
  }
  //ショットタワーをLv2にする
  private void onShotLv2Button()
  {
    m_SaveData.m_TowerAttackLevel[1] = 2;
    m_SaveData.doSaveGameData();
    setupCastleGUI();
  }

  //スローリーを+1する
  private void onSlowlyAdd1Button()
  {
    // Slowly buttons edit entry 1 of m_GroundTrapLevel, with the TRAP_DECREASE_SPEED ceiling.
    addStatus( ref m_SaveData.m_GroundTrapLevel[1], 1, getMaxLevel( DATA.TRAP_DECREASE_SPEED ), 0, true );
  }
  //スローリーを+5する
  private void onSlowlyAdd5Button()
  {
    addStatus( ref m_SaveData.m_GroundTrapLevel[1], 5, getMaxLevel( DATA.TRAP_DECREASE_SPEED ), 0, true );
  }
  //スローリーを+10する
  private void onSlowlyAdd10Button()
  {
    addStatus( ref m_SaveData.m_GroundTrapLevel[1], 10, getMaxLevel( DATA.TRAP_DECREASE_SPEED ), 0, true );
  }
  //スローリーを-1する
  private void onSlowlySub1Button()
  {
    addStatus( ref m_SaveData.m_GroundTrapLevel[1], -1, getMaxLevel( DATA.TRAP_DECREASE_SPEED ), 0, true );
  }
  //スローリーを-5する
  private void onSlowlySub5Button()
  {
    addStatus( ref m_SaveData.m_GroundTrapLevel[1], -5, getMaxLevel( DATA.TRAP_DECREASE_SPEED ), 0, true );
  }
  //スローリーを-10する
  private void onSlowlySub10Button()
  {
    addStatus( ref m_SaveData.m_GroundTrapLevel[1], -10, getMaxLevel( DATA.TRAP_DECREASE_SPEED ), 0, true );
  }

  //武器ID１を取得する
  private void onGetWeapon_1Button()
  {
    // Get buttons exist for IDs 1 to 31, and each one just forwards its ID to getWeapon.
    getWeapon( 1 );
  }
  //武器ID２を取得する
  private void onGetWeapon_2Button()
  {
    getWeapon( 2 );
  }
  //武器ID３を取得する
  private void onGetWeapon_3Button()
  {
    getWeapon( 3 );
  }
  //武器ID４を取得する
  private void onGetWeapon_4Button()
  {
    getWeapon( 4 );
  }
  //武器ID５を取得する
  private void onGetWeapon_5Button()
  {
    getWeapon( 5 );
  }
  //武器ID６を取得する
  private void onGetWeapon_6Button()
  {
    getWeapon( 6 );
  }
  //武器ID７を取得する
  private void onGetWeapon_7Button()
  {
    getWeapon( 7 );
  }
  //武器ID８を取得する
  private void onGetWeapon_8Button()
  {
    getWeapon( 8 );
  }
  //武器ID９を取得する
  private void onGetWeapon_9Button()
  {
    getWeapon( 9 );
  }
  //武器ID１０を取得する
  private void onGetWeapon_10Button()
  {
    getWeapon( 10 );
  }
  //武器ID１１を取得する
  private void onGetWeapon_11Button()
  {
    getWeapon( 11 );
  }
  //武器ID１２を取得する
  private void onGetWeapon_12Button()
  {
    getWeapon( 12 );
  }
  //武器ID１３を取得する
  private void onGetWeapon_13Button()
  {
    getWeapon( 13 );
  }
  //武器ID１４を取得する
  private void onGetWeapon_14Button()
  {
    getWeapon( 14 );
  }
  //武器ID１５を取得する
  private void onGetWeapon_15Button()
  {
    getWeapon( 15 );
  }
  //武器ID１６を取得する
  private void onGetWeapon_16Button()
  {
    getWeapon( 16 );
  }
  //武器ID１７を取得する
  private void onGetWeapon_17Button()
  {
    getWeapon( 17 );
  }
  //武器ID１８を取得する
  private void onGetWeapon_18Button()
  {
    getWeapon( 18 );
  }
  //武器ID１９を取得する
  private void onGetWeapon_19Button()
  {
    getWeapon( 19 );
  }
  //武器ID２０を取得する
  private void onGetWeapon_20Button()
  {
    getWeapon( 20 );
  }
  //武器ID２１を取得する
  private void onGetWeapon_21Button()
  {
    getWeapon( 21 );
  }
  //武器ID２２を取得する
  private void onGetWeapon_22Button()
  {
    getWeapon( 22 );
  }
  //武器ID２３を取得する
  private void onGetWeapon_23Button()
  {
    getWeapon( 23 );
  }
  //武器ID２４を取得する
  private void onGetWeapon_24Button()
  {
    getWeapon( 24 );
  }
  //武器ID２５を取得する
  private void onGetWeapon_25Button()
  {
    getWeapon( 25 );
  }
  //武器ID２６を取得する
  private void onGetWeapon_26Button()
  {
    getWeapon( 26 );
  }
  //武器ID２７を取得する
  private void onGetWeapon_27Button()
  {
    getWeapon( 27 );
  }
  //武器ID２８を取得する
  private void onGetWeapon_28Button()
  {
    getWeapon( 28 );
  }
  //武器ID２９を取得する
  private void onGetWeapon_29Button()
  {
    getWeapon( 29 );
  }
  //武器ID３０を取得する
  private void onGetWeapon_30Button()
  {
    getWeapon( 30 );
  }
  //武器ID３１を取得する
  private void onGetWeapon_31Button()
  {
    // The highest ID used here, 31, needs m_GetWeapon to have at least 32 entries.
    getWeapon( 31 );
  }

  //武器ID１を解除する
  private void onReleaseWeapon_1Button()
  {
    // Releasing the equipped weapon also moves the equip index to 0.
    releaseWeapon( 1 );
  }
  //武器ID２を解除する
  private void onReleaseWeapon_2Button()
  {
    releaseWeapon( 2 );
  }
  //武器ID３を解除する
  private void onReleaseWeapon_3Button()
  {
    releaseWeapon( 3 );
  }
  //武器ID４を解除する
  private void onReleaseWeapon_4Button()
  {
    releaseWeapon( 4 );
  }
  //武器ID５を解除する
  private void onReleaseWeapon_5Button()
  {
    releaseWeapon( 5 );
  }
  //武器ID６を解除する
  private void onReleaseWeapon_6Button()
  {
    releaseWeapon( 6 );
  }
  //武器ID７を解除する
  private void onReleaseWeapon_7Button()
  {
    releaseWeapon( 7 );
  }
  //武器ID８を解除する
  private void onReleaseWeapon_8Button()
  {
    releaseWeapon( 8 );
  }
  //武器ID９を解除する
  private void onReleaseWeapon_9Button()
  {
    releaseWeapon( 9 );
  }
  //武器ID１０を解除する
  private void onReleaseWeapon_10Button()
  {
    releaseWeapon( 10 );
  }
  //武器ID１１を解除する
  private void onReleaseWeapon_11Button()
  {
    releaseWeapon( 11 );
  }
  //武器ID１２を解除する
  private void onReleaseWeapon_12Button()
  {
    releaseWeapon( 12 );
  }
  //武器ID１３を解除する
  private void onReleaseWeapon_13Button()
  {
    releaseWeapon( 13 );
  }
  //武器ID１４を解除する
  private void onReleaseWeapon_14Button()
  {
    releaseWeapon( 14 );
  }
  //武器ID１５を解除する
  private void onReleaseWeapon_15Button()
  {
    releaseWeapon( 15 );
  }
  //武器ID１６を解除する
  private void onReleaseWeapon_16Button()
  {
    releaseWeapon( 16 );
  }
  //武器ID１７を解除する
  private void onReleaseWeapon_17Button()
  {
    releaseWeapon( 17 );
  }
  //武器ID１８を解除する
  private void onReleaseWeapon_18Button()
  {
    releaseWeapon( 18 );
  }
  //武器ID１９を解除する
  private void onReleaseWeapon_19Button()
  {
    releaseWeapon( 19 );
  }
  //武器ID２０を解除する
  private void onReleaseWeapon_20Button()
  {
    releaseWeapon( 20 );
  }
  //武器ID２１を解除する
  private void onReleaseWeapon_21Button()
  {
    releaseWeapon( 21 );
  }
  //武器ID２２を解除する
  private void onReleaseWeapon_22Button()
  {
    releaseWeapon( 22 );
  }
  //武器ID２３を解除する
  private void onReleaseWeapon_23Button()
  {
    releaseWeapon( 23 );
  }
  //武器ID２４を解除する
  private void onReleaseWeapon_24Button()
  {
    releaseWeapon( 24 );
  }
  //武器ID２５を解除する
  private void onReleaseWeapon_25Button()
  {
    releaseWeapon( 25 );
  }
  //武器ID２６を解除する
  private void onReleaseWeapon_26Button()
  {
    releaseWeapon( 26 );
  }
  //武器ID２７を解除する
  private void onReleaseWeapon_27Button()
  {
    releaseWeapon( 27 );
  }
  //武器ID２８を解除する
  private void onReleaseWeapon_28Button()
  {
    releaseWeapon( 28 );
  }
  //武器ID２９を解除する
  private void onReleaseWeapon_29Button()
  {
    releaseWeapon( 29 );
  }
  //武器ID３０を解除する
  private void onReleaseWeapon_30Button()
  {
    releaseWeapon( 30 );
  }
  //武器ID３１を解除する
  private void onReleaseWeapon_31Button()
  {
    // Release buttons stop at ID 31, the same range as the get buttons.
    releaseWeapon( 31 );
  }

  //武器ID０を装着する
  private void onEquipWeapon_0Button()
  {
    // ID 0 can only be equipped in this class; equipping it also sets its acquired flag.
    equipWeapon( 0 );
  }
  //武器ID１を装着する
  private void onEquipWeapon_1Button()
  {
    equipWeapon( 1 );
  }
  //武器ID２を装着する
  private void onEquipWeapon_2Button()
  {
    equipWeapon( 2 );
  }
  //武器ID３を装着する
  private void onEquipWeapon_3Button()
  {
    equipWeapon( 3 );
  }
  //武器ID４を装着する
  private void onEquipWeapon_4Button()
  {
    equipWeapon( 4 );
  }
  //武器ID５を装着する
  private void onEquipWeapon_5Button()
  {
    equipWeapon( 5 );
  }
  //武器ID６を装着する
  private void onEquipWeapon_6Button()
  {
    equipWeapon( 6 );
  }
  //武器ID７を装着する
  private void onEquipWeapon_7Button()
  {
    equipWeapon( 7 );
  }
  //武器ID８を装着する
  private void onEquipWeapon_8Button()
  {
    equipWeapon( 8 );
  }
  //武器ID９を装着する
  private void onEquipWeapon_9Button()
  {
    equipWeapon( 9 );
  }
  //武器ID１０を装着する
  private void onEquipWeapon_10Button()
  {
    equipWeapon( 10 );
  }
  //武器ID１１を装着する
  private void onEquipWeapon_11Button()
  {
    equipWeapon( 11 );
  }
  //武器ID１２を装着する
  private void onEquipWeapon_12Button()
  {
    equipWeapon( 12 );
  }
  //武器ID１３を装着する
  private void onEquipWeapon_13Button()
  {
    equipWeapon( 13 );
  }
  //武器ID１４を装着する
  private void onEquipWeapon_14Button()
  {
    equipWeapon( 14 );
  }
  //武器ID１５を装着する
  private void onEquipWeapon_15Button()
  {
    equipWeapon( 15 );
  }
  //武器ID１６を装着する
  private void onEquipWeapon_16Button()
  {
    equipWeapon( 16 );
  }
  //武器ID１７を装着する
  private void onEquipWeapon_17Button()
  {
    equipWeapon( 17 );
  }
  //武器ID１８を装着する
  private void onEquipWeapon_18Button()
  {
    equipWeapon( 18 );
  }
  //武器ID１９を装着する
  private void onEquipWeapon_19Button()
  {
    equipWeapon( 19 );
  }
  //武器ID２０を装着する
  private void onEquipWeapon_20Button()
  {
    equipWeapon( 20 );
  }
  //武器ID２１を装着する
  private void onEquipWeapon_21Button()
  {
    equipWeapon( 21 );
  }
  //武器ID２２を装着する
  private void onEquipWeapon_22Button()
  {
    equipWeapon( 22 );
  }
  //武器ID２３を装着する
  private void onEquipWeapon_23Button()
  {
    equipWeapon( 23 );
  }
  //武器ID２４を装着する
  private void onEquipWeapon_24Button()
  {
    equipWeapon( 24 );
  }
  //武器ID２５を装着する
  private void onEquipWeapon_25Button()
  {
    equipWeapon( 25 );
  }
  //武器ID２６を装着する
  private void onEquipWeapon_26Button()
  {
    equipWeapon( 26 );
  }
  //武器ID２７を装着する
  private void onEquipWeapon_27Button()
  {
    equipWeapon( 27 );
  }
  //武器ID２８を装着する
  private void onEquipWeapon_28Button()
  {
    equipWeapon( 28 );
  }
  //武器ID２９を装着する
  private void onEquipWeapon_29Button()
  {
    equipWeapon( 29 );
  }
  //武器ID３０を装着する
  private void onEquipWeapon_30Button()
  {
    equipWeapon( 30 );
  }
  //武器ID３１を装着する
  private void onEquipWeapon_31Button()
  {
    // Equip buttons cover IDs 0 to 31.
    equipWeapon( 31 );
  }

  //タイトルのBGMを再生する
  private void onBgmTitleButton()
  {
    // The BGM track is stopped before the new track starts. Every BGM button passes true to
    // playBgm.
    onBgmStopButton();
    GameCtrl.Instance.playBgm( SOUND.BGM_TITLE, true );
  }
  //フィールドのBGMを再生する
  private void onBgmFieldButton()
  {
    onBgmStopButton();
    GameCtrl.Instance.playBgm( SOUND.BGM_FIELD, true );
  }
  //ボスのBGMを再生する
  private void onBgmBossButton()
  {
    onBgmStopButton();
    GameCtrl.Instance.playBgm( SOUND.BGM_BOSS, true );
  }
  //BGMを停止する
  private void onBgmStopButton()
  {
    // Stops the BGM track only, leaving the jingle track alone.
    GameCtrl.Instance.stopSound( GameCtrl.SOUND_TRACK.BGM );
  }

  //ステージクリアのジングルを鳴らす
  private void onJingleStageClearButton()
  {
    // Any running jingle is stopped first, as with the BGM buttons.
    onJingleStopButton();
    GameCtrl.Instance.playJg( SOUND.JG_CLEAR );
  }
  //ゲームオーバーのジングルを鳴らす
  private void onJingleGameOverButton()
  {
    onJingleStopButton();
    GameCtrl.Instance.playJg( SOUND.JG_GAMEOVER );
  }
  //プレイ開始のジングルを鳴らす
  private void onJingleGameStartButton()
  {
    onJingleStopButton();
    GameCtrl.Instance.playJg( SOUND.JG_START );
  }
  //ジングルを停止する
  private void onJingleStopButton()
  {
    GameCtrl.Instance.stopSound( GameCtrl.SOUND_TRACK.JG );
  }

  //決定音を再生する
  private void onSeOkButton()
  {
    // Effect buttons play without stopping anything first.
    GameCtrl.Instance.playSe( SOUND.SE_OK );
  }
  //キャンセル音を再生する
  private void onSeCancelButton()
  {
    GameCtrl.Instance.playSe( SOUND.SE_CANCEL );
  }
  //スキル登録時の音を再生する
  private void onSeSkillMaxButton()
  {
    GameCtrl.Instance.playSe( SOUND.SE_SKILL_MAX );
  }
  //炎魔法使用時の音を再生する
  private void onSeFireMagicButton()
  {
    // The fire, ice, wind and all-magic buttons map to skill sounds A, B, C and D, in that order.
    GameCtrl.Instance.playSe( SOUND.SE_USE_SKILL_A );
  }
  //氷魔法使用時の音を再生する
  private void onSeIceMagicButton()
  {
    GameCtrl.Instance.playSe( SOUND.SE_USE_SKILL_B );
  }
  //風魔法使用時の音を再生する
  private void onSeWindMagicButton()
  {
    GameCtrl.Instance.playSe( SOUND.SE_USE_SKILL_C );
  }
  //全体魔法使用時の音を再生する
  private void onSeAllMagicButton()
  {
    GameCtrl.Instance.playSe( SOUND.SE_USE_SKILL_D );
  }
  //プレイヤー攻撃時の音を再生する
  private void onSePlayerAttackButton()
  {
    GameCtrl.Instance.playSe( SOUND.SE_PLAYER_ATTACK );
  }
  //敵攻撃時の音を再生する
  private void onSeEnemyAttackButton()
  {
    GameCtrl.Instance.playSe( SOUND.SE_ENEMY_ATTACK );
  }
  //プレイヤーダメージ時の音を再生する
  private void onSePlayerDamageButton()
  {
    GameCtrl.Instance.playSe( SOUND.SE_PLAYER_DAMAGE );
  }
  //敵ダメージ時の音を再生する
  private void onSeEnemyDamageButton()
  {
    GameCtrl.Instance.playSe( SOUND.SE_ENEMY_DAMAGE );
  }
  //装備買う時の音を再生する
  private void onSeEquipBuy()
  {
    GameCtrl.Instance.playSe( SOUND.SE_EQUIPED_BUY );
  }
  //効果音のON・OFF切り替えボタンを押した時のコールバック
  private void onSoundSwitchButton()
  {
    // Flips only the effect flag and passes the BGM flag through unchanged, then redraws the sound
    // labels directly.
    GameCtrl.Instance.changeSoundVolume( !GameCtrl.Instance.m_IsSound, GameCtrl.Instance.m_IsBgm );
    setupSoundGUI();
  }
  //BGMのON・OFF切り替えボタンを押した時のコールバック
  private void onBgmSwitchButton()
  {
    // Flips only the BGM flag and keeps the effect flag as it is.
    GameCtrl.Instance.changeSoundVolume( GameCtrl.Instance.m_IsSound, !GameCtrl.Instance.m_IsBgm );
    setupSoundGUI();
  }

  //ステージ第１０ボスと戦う
  private void onBossBattle1()
  {
    // Adding 100000 and then clamping pins the stage level to the ceiling for any starting level
    // of 1 or more; from stage 37, 100037 becomes 10001. The level is saved before the scene
    // changes.
    addStatus( ref m_SaveData.m_StageLevel, 100000, 10001, 1, true );
    GameCtrl.Instance.changeScene( GameCtrl.SCENE.GAME );
  }
  //ステージ第２０ボスと戦う
  private void onBossBattle2()
  {
    // The boss buttons differ only in their ceiling, 10001 to 10010, which becomes the saved stage
    // level.
    addStatus( ref m_SaveData.m_StageLevel, 100000, 10002, 1, true );
    GameCtrl.Instance.changeScene( GameCtrl.SCENE.GAME );
  }
  //ステージ第３０ボスと戦う
  private void onBossBattle3()
  {
    addStatus( ref m_SaveData.m_StageLevel, 100000, 10003, 1, true );
    GameCtrl.Instance.changeScene( GameCtrl.SCENE.GAME );
  }
  //ステージ第４０ボスと戦う
  private void onBossBattle4()
  {
    addStatus( ref m_SaveData.m_StageLevel, 100000, 10004, 1, true );
    GameCtrl.Instance.changeScene( GameCtrl.SCENE.GAME );
  }
  //ステージ第５０ボスと戦う
  private void onBossBattle5()
  {
    addStatus( ref m_SaveData.m_StageLevel, 100000, 10005, 1, true );
    GameCtrl.Instance.changeScene( GameCtrl.SCENE.GAME );
  }
  //ステージ第６０ボスと戦う
  private void onBossBattle6()
  {
    addStatus( ref m_SaveData.m_StageLevel, 100000, 10006, 1, true );
    GameCtrl.Instance.changeScene( GameCtrl.SCENE.GAME );
  }
  //ステージ第７０ボスと戦う
  private void onBossBattle7()
  {
    addStatus( ref m_SaveData.m_StageLevel, 100000, 10007, 1, true );
    GameCtrl.Instance.changeScene( GameCtrl.SCENE.GAME );
  }
  //ステージ第８０ボスと戦う
  private void onBossBattle8()
  {
    addStatus( ref m_SaveData.m_StageLevel, 100000, 10008, 1, true );
    GameCtrl.Instance.changeScene( GameCtrl.SCENE.GAME );
  }
  //ステージ第９０ボスと戦う
  private void onBossBattle9()
  {
    addStatus( ref m_SaveData.m_StageLevel, 100000, 10009, 1, true );
    GameCtrl.Instance.changeScene( GameCtrl.SCENE.GAME );
  }
  //ステージ第１００ボスと戦う
  private void onBossBattle10()
  {
    addStatus( ref m_SaveData.m_StageLevel, 100000, 10010, 1, true );
    // addStatus also redraws the open panel before the scene change is requested.
    GameCtrl.Instance.changeScene( GameCtrl.SCENE.GAME );
  }

  //セーブデータをログに出力する
  private void onSaveDataLogButton()
  {
    GameCtrl gctrl = GameCtrl.Instance;

    //セーブ前に１度更新
    gctrl.m_GameSaveData.doSaveGameData();

    // The dictionary from getGameDataDic is turned into JSON text with MiniJSON.
    string json = Json.Serialize( gctrl.m_GameSaveData.getGameDataDic() );

    //  Base64
    byte[] gameDataBuffer = gctrl.m_GameSaveData.getGameData();
    // The raw byte buffer is Base64-encoded so it can be printed as text in a single log line.
    string gameBase64String = System.Convert.ToBase64String( gameDataBuffer );

    //  log
    Debug.Log( "------------- json[ 'game_data' ] ----------------" );
    // The Base64 data is logged under the game_data header and the JSON under the update_data
    // header.
    Debug.Log( gameBase64String );
    Debug.Log( "------------ json[ 'update_data' ] ---------------" );
    Debug.Log( json );
  }
}
