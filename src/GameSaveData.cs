/*
 * Holds the player's save state in memory and moves it between three stores: CDb databases for
 * settings and progress, PlayerPrefs for the encoded unique id, and string-keyed dictionaries for
 * game parameters. The constructor sizes the level arrays, opens the databases, then loads the
 * system flags and the game data, so stored values replace the field defaults before it returns.
 * During play, earned gold and spent crystals collect in separate pending fields until
 * reflectionInGameData folds them into the balances. Crystals are split into one free balance and
 * a paid balance per platform, and spending draws on the paid balance first. doSaveSystemData and
 * doSaveGameData write the fields back.
 */
using System.Collections.Generic;
using UnityEngine;


public class GameSaveData
{
    // ==============================================
    // 役割：ルート直下にある PlayerPrefs を利用した各セーブファイル内容をメモリ上で管理
    // ----------------------------------------------
    // GameParam(GameCtrl)が管理する内容は、
    // サーバーから送られてくるのでセーブできない仕様にしているが
    // ここのセーブファイルは自由に作成可
    // バグの温床になるデータ管理はしないように
    // ==============================================

    //武器最大値
    public const int WEAPON_NUM_MAX = 32;

    /// <summary>
    /// These level defaults of 1, like the flag defaults below, are overwritten by the
    /// constructor's initData and initSysData calls, so callers see stored values rather than
    /// these.
    /// </summary>
    public int m_StageLevel = 1;
    public int m_PlayerLevel = 1;
    public int m_ShotPowLevel = 1;
    public int m_ShotSpeedLevel = 1;
    public int m_MagicLevel = 1;
    public int m_WallLevel = 1;

    // ユニークコード
    public const string SAVE_KEY_UNIQUE_ID = "bin";
    /// <summary>
    /// Kept here in plain form; PlayerPrefs holds it under SAVE_KEY_UNIQUE_ID only as the
    /// CodeUniqueId encoding, which initSysData reverses.
    /// </summary>
    public string m_unique_id = string.Empty;

    public bool m_SoundVolume = true;
    public bool m_BgmVolume = true;
    public bool m_PushNotification = true;

    public bool m_IsFinishPrologue = false;

    public bool m_EULAgreement = false;

    public bool m_IsUserRegist = false;

    public bool m_IsGuardianAgree = false;

    public bool m_IsRegistCaution = true;

    /// <summary>
    /// Signed change to the paid crystal balance made by the latest addCrystal call, reset by
    /// clearAddedPoints; spending 5 paid crystals leaves -5 here.
    /// </summary>
    public int m_AddCrystalBuy = 0;

    /// <summary>
    /// Signed change to the free balance made by the latest addCrystal call; in a split spend it is
    /// the negative share the paid balance could not cover.
    /// </summary>
    public int m_AddCrystalFree = 0;

    /// <summary>
    /// Selects the balance getCrystal reports: the free balance, the current platform's paid
    /// balance, or their sum.
    /// </summary>
    public enum MONEY_TYPE
    {
        FREE,
        PAY,
        ALL
    }

    /// <summary>
    /// MAX in this and the following enums counts the real entries and sizes the matching arrays in
    /// the constructor; a member added before MAX grows those arrays and shifts the save-key
    /// offsets computed from them.
    /// </summary>
    public enum MAGIC_ATTACK_RANGE
    {
        SHORT,
        MIDDLE,
        LARGE,
        MAX
    }

    public enum MAGIC_TYPE
    {
        TYPE_1,
        TYPE_2,
        TYPE_3,
        MAX
    }

    public enum TOWER_ATTACK_TYPE
    {
        TYPE_1,
        TYPE_2,
        MAX
    }

    public enum GROUND_TRAP_TYPE
    {
        TYPE_1,
        TYPE_2,
        MAX
    }

    /// <summary>
    /// Settings database: initSysData reads it, and doSaveSystemData writes and saves it.
    /// </summary>
    private CDb m_SysSaveData;

    /// <summary>
    /// Progress database: initData reads it, doSaveGameData writes it, resumeGameSaveData loads raw
    /// bytes into it and getGameData returns its data.
    /// </summary>
    private CDb m_SaveData;
    /// <summary>
    /// Opened on the same database name as m_SaveData but with the extra true argument; initData
    /// reads from this one instead when is_new is true.
    /// </summary>
    private CDb m_DefSaveData;
    
    /// <summary>
    /// Per-session kill counts keyed by enemy id, filled by addDestroyEnemyID and emptied by
    /// initInGameData.
    /// </summary>
    public Dictionary<int, int> m_DestroyEnemyIDList { get; private set; }
    
    public int m_TutorialNo = 0;
    
    [SerializeField]
    private int m_Gold = 0;
    [SerializeField]
    private int m_CrystalFree = 0;
    /// <summary>
    /// Paid crystals are kept per platform; getMsCrystal, addMsCrystal and setMsCrystal choose
    /// among these three by GameCtrl.GetMsType, so only the running platform's balance is ever
    /// used.
    /// </summary>
    public int m_CrystalAndroid = 0;
    public int m_CrystaliOS = 0;
    public int m_CrystalOther = 0;
    
    public int m_WeaponIdx = 0;
    /// <summary>
    /// One entry per weapon, WEAPON_NUM_MAX long; getGameDataDic and LoadGameParam both treat each
    /// entry as a single decimal digit.
    /// </summary>
    public int[] m_GetWeapon = null;
    
    /// <summary>
    /// Equipped value for each of the three magic slots; checkUseMagic uses it as the second index
    /// into m_AttackMagicLevel.
    /// </summary>
    public int m_MagicType_1 = 0;
    public int m_MagicType_2 = 0;
    public int m_MagicType_3 = 0;
    
    //Lvは派生変数(m_PlayerLevel)
    public int m_Exp = 0;
    public int m_knockBackLevel = 0;
    public int m_CriticalLevel = 0;
    public int m_MultiAttackLevel = 0;
    public int m_ExpIncreaseLevel = 0;

    /// <summary>
    /// Indexed [MAGIC_TYPE][MAGIC_ATTACK_RANGE], which gives 3 by 3 after construction.
    /// </summary>
    public int[][] m_AttackMagicLevel = null;
    public int m_AllAttackMagicLevel = 0;
    
    //タワー
    public int m_TowerLevel = 0;
    /// <summary>
    /// Indexed by TOWER_ATTACK_TYPE and stored at consecutive SAVE keys starting at
    /// TOWER_BLAST_LEVEL.
    /// </summary>
    public int[] m_TowerAttackLevel = null;
    
    //地上罠
    public int[] m_GroundTrapLevel = null;
    

    //====================================================================
    // InGameParam
    
    public int m_FinishHp = 0;        // 終了時の抜けＨｐ
    public bool m_IsBossStage = false;
    
    /// <summary>
    /// Gold earned this session, kept apart from m_Gold until reflectionInGameData adds it; getGold
    /// includes it only when asked.
    /// </summary>
    private int m_AddedGold = 0;
    /// <summary>
    /// Crystals spent this session; getInGameCrystal subtracts it at once, while the stored
    /// balances change only in reflectionInGameData.
    /// </summary>
    private int m_UseCrystal = 0;

    //====================================================================
    public Dictionary<string, string> getGameDataDic()
    {
        // Builds a string map of the progress values, with the magic keys taking fire, ice and
        // wind as types 0, 1 and 2 of m_AttackMagicLevel. Only some keys match the ones
        // LoadGameParam reads: stage, level and the fire/ice/wind keys do, but power_level here is
        // shot_power_level there.
        Dictionary<string,string> data = new Dictionary<string,string>();
        data.Add("stage",m_StageLevel.ToString());
        data.Add("tutorial_no",m_TutorialNo.ToString());
        data.Add("level",m_PlayerLevel.ToString());
        data.Add("power_level",m_ShotPowLevel.ToString());
        data.Add("delay_level",m_ShotSpeedLevel.ToString());
        data.Add("knockback_level", m_knockBackLevel.ToString());
        data.Add("critical_level", m_CriticalLevel.ToString());
        data.Add("multi_level", m_MultiAttackLevel.ToString());
        data.Add("exp_bonus_level", m_ExpIncreaseLevel.ToString());
        data.Add("hp_level", m_WallLevel.ToString());
        data.Add("mp_level", m_MagicLevel.ToString());
        data.Add("tower_level", m_TowerLevel.ToString());
        data.Add("fire_short_level", m_AttackMagicLevel[0][0].ToString());
        data.Add("ice_short_level", m_AttackMagicLevel[1][0].ToString());
        data.Add("wind_short_level", m_AttackMagicLevel[2][0].ToString());
        data.Add("fire_middle_level", m_AttackMagicLevel[0][1].ToString());
        data.Add("ice_middle_level", m_AttackMagicLevel[1][1].ToString());
        data.Add("wind_middle_level", m_AttackMagicLevel[2][1].ToString());
        data.Add("fire_large_level", m_AttackMagicLevel[0][2].ToString());
        data.Add("ice_large_level", m_AttackMagicLevel[1][2].ToString());
        data.Add("wind_large_level", m_AttackMagicLevel[2][2].ToString());
        data.Add("special_magic_level", m_AllAttackMagicLevel.ToString());
        data.Add("tower_power_level", m_TowerAttackLevel[0].ToString());
        data.Add("tower_num_level", m_TowerAttackLevel[1].ToString());
        data.Add("trap_level", m_GroundTrapLevel[0].ToString());
        data.Add("trap_addon_level", m_GroundTrapLevel[1].ToString());
        // add_crystal_buy is sent only when the last paid change was a spend (negative), and
        // add_crystal_free for any nonzero change; both describe the latest addCrystal call.
        if(m_AddCrystalBuy < 0)data.Add("add_crystal_buy", m_AddCrystalBuy.ToString());
        if(m_AddCrystalFree != 0)data.Add("add_crystal_free", m_AddCrystalFree.ToString());
        data.Add("equip",m_WeaponIdx.ToString());
        // Joins the weapon entries with no separator, so 32 entries of 0 or 1 give a 32-character
        // string. LoadGameParam reads it back one character per slot, so each entry must stay
        // within 0 to 9.
        string boughtWeapons = string.Empty;
        foreach(int val in m_GetWeapon){
            boughtWeapons += val.ToString();
        }
        data.Add("buy_wepon",boughtWeapons);
        return data;
    }

    // ユニークコード整形
    public static string CodeUniqueId(string uniqueId)
    {
        // １文字ずつ交換
        char[] code = uniqueId.ToCharArray();
        // Swaps each adjacent pair, so ab12 becomes ba21; the id length must be even, because on
        // an odd length code[i + 1] throws IndexOutOfRangeException on the last pass.
        for (int i = 0; i < code.Length; i += 2)
        {
            char buf = code[i];
            code[i] = code[i + 1];
            code[i + 1] = buf;
        }

        // 16進数テキストに変換
        string str16 = string.Empty;
        // Writes each character as lowercase hex padded to two digits, so ba21 becomes 62613231;
        // DecodeUniqueId reads exactly two digits per character, which holds only for character
        // codes below 256.
        foreach (char c in code)
        {
            string chars = System.Convert.ToString((int)c, 16);
            if (chars.Length == 1)
            {
                chars = "0" + chars;
            }

            str16 += chars;
        }

        return str16;
    }

    // ユニークコード逆整形
    public static string DecodeUniqueId(string code)
    {
        // Reverses CodeUniqueId by parsing two hex digits per character and then swapping the
        // pairs back, so 62613231 gives b,a,2,1 and then ab12. Both loops stay in range only when
        // the input length is a multiple of four.
        List<char> buffer = new List<char>();
        for (int i = 0; i < code.Length; i += 2)
        {
            // 16進数文字を数字に変換
            string hex = code.Substring(i, 2);
            char c = (char)( int.Parse(hex, System.Globalization.NumberStyles.AllowHexSpecifier | System.Globalization.NumberStyles.HexNumber));
            
            // 登録
            buffer.Add(c);
        }

        // １文字ずつ交換
        for (int i = 0; i < buffer.Count; i += 2)
        {
            char buf = buffer[i];
            buffer[i] = buffer[i + 1];
            buffer[i + 1] = buf;
        }

        // 文字列にして返却
        char[] value = buffer.ToArray();
        return new string(value);
    }
    
    /// <summary>
    /// Allocates every level array at its enum-derived size before any loading, because initData
    /// writes into these arrays by index and their initial values are null. It then opens the
    /// databases and loads the system flags and the game data.
    /// </summary>
    public GameSaveData()
    {
        m_DestroyEnemyIDList = new Dictionary<int, int>();
        
        m_AttackMagicLevel = new int[(int)MAGIC_TYPE.MAX][];
        for (int i = 0; i < (int)MAGIC_TYPE.MAX; ++i)
        {
            m_AttackMagicLevel[i] = new int[(int)MAGIC_ATTACK_RANGE.MAX];
            for (int j = 0; j < (int)MAGIC_ATTACK_RANGE.MAX; ++j)
            {
                m_AttackMagicLevel[i][j] = 0;
            }
        }
        
        m_TowerAttackLevel = new int[(int)TOWER_ATTACK_TYPE.MAX];
        for (int i = 0; i < (int)TOWER_ATTACK_TYPE.MAX; ++i)
        {
            m_TowerAttackLevel[i] = 0;
        }

        m_GroundTrapLevel = new int[(int)GROUND_TRAP_TYPE.MAX];
        for (int i = 0; i < (int)GROUND_TRAP_TYPE.MAX; ++i)
        {
            m_GroundTrapLevel[i] = 0;
        }
        
        m_GetWeapon = new int[WEAPON_NUM_MAX];
        for (int i = 0; i < WEAPON_NUM_MAX; ++i)
        {
            m_GetWeapon[i] = 0;
        }
        
        // Both progress databases use the same name; only the true argument on m_DefSaveData tells
        // apart the source that initData(true) reads.
        this.m_SysSaveData = new CDb(DataBaseNames._db_SysSaveData);
        this.m_SaveData = new CDb(DataBaseNames._db_SaveData);
        this.m_DefSaveData = new CDb(DataBaseNames._db_SaveData, true);

        initSysData();
        initData(false);
    }
    
    /// <summary>
    /// Each flag is true only when its stored value is exactly 1, so any other stored number reads
    /// as false; the unique id is decoded from its PlayerPrefs form.
    /// </summary>
    public void initSysData()
    {
        m_unique_id = DecodeUniqueId(PlayerPrefs.GetString(SAVE_KEY_UNIQUE_ID)); 
        
        this.m_SoundVolume = (this.m_SysSaveData.getInt(SYS_SAVE.SOUND, 0) == 1);
        this.m_BgmVolume = (this.m_SysSaveData.getInt(SYS_SAVE.BGM, 0) == 1);
        this.m_PushNotification = (this.m_SysSaveData.getInt(SYS_SAVE.NOTIFICATION, 0) == 1);
        this.m_EULAgreement = (this.m_SysSaveData.getInt(SYS_SAVE.TERMS, 0) == 1);
        this.m_IsUserRegist = (this.m_SysSaveData.getInt(SYS_SAVE.IS_USER_REGIST, 0) == 1);
        this.m_IsRegistCaution = (this.m_SysSaveData.getInt(SYS_SAVE.SHOW_REGIST_CAUTION, 0) == 1);
        this.m_IsGuardianAgree = (this.m_SysSaveData.getInt(SYS_SAVE.GUARDIAN_AGREE, 0) == 1);
    }
    
    /// <summary>
    /// Fills every progress field from m_SaveData, or from m_DefSaveData when is_new is true.
    /// Tower, trap and weapon entries are read from consecutive SAVE keys after each group's first
    /// key, in the same order doSaveGameData writes them.
    /// </summary>
    public void initData(bool is_new)
    {
        CDb db = this.m_SaveData;
        if (is_new == true)
        {
            db = this.m_DefSaveData;
        }


        m_StageLevel = db.getInt(SAVE.STAGE_LEVEL, 0);
        m_IsFinishPrologue = (db.getInt(SAVE.PROLOGUE, 0) == 1);

        m_TutorialNo = db.getInt(SAVE.TUTORIAL_NO, 0);

        m_Gold = db.getInt(SAVE.GOLD, 0);
        m_CrystalFree = db.getInt(SAVE.CRYSTAL_FREE, 0);
        m_CrystalAndroid = db.getInt(SAVE.CRYSTAL_ANDROID, 0);
        m_CrystaliOS = db.getInt(SAVE.CRYSTAL_IOS, 0);
        m_CrystalOther = db.getInt(SAVE.CRYSTAL_OTHER, 0);

        m_WeaponIdx = db.getInt(SAVE.EQUIP_WEAPON, 0);
        m_MagicType_1 = db.getInt(SAVE.EQUIP_MAGIC_1, 0);
        m_MagicType_2 = db.getInt(SAVE.EQUIP_MAGIC_2, 0);
        m_MagicType_3 = db.getInt(SAVE.EQUIP_MAGIC_3, 0);

        m_PlayerLevel = db.getInt(SAVE.LEVEL, 0);
        m_Exp = db.getInt(SAVE.EXP, 0);
        m_ShotPowLevel = db.getInt(SAVE.SHOT_POW_LEVEL, 0);
        m_ShotSpeedLevel = db.getInt(SAVE.SHOT_SPEED_LEVEL, 0);
        m_knockBackLevel = db.getInt(SAVE.SHOT_KNOCKBACK_LEVEL, 0);
        m_CriticalLevel = db.getInt(SAVE.SHOT_CRITICAL_LEVEL, 0);
        m_MultiAttackLevel = db.getInt(SAVE.SHOT_MULTI_LEVEL, 0);
        m_ExpIncreaseLevel = db.getInt(SAVE.EXP_BONUS_LEVEL, 0);
        m_MagicLevel = db.getInt(SAVE.MAGIC_LEVEL, 0);
        m_AllAttackMagicLevel = db.getInt(SAVE.ALL_ATTACK_MAGIC_LEVEL, 0);
        m_WallLevel = db.getInt(SAVE.WALL_LEVEL, 0);
        m_TowerLevel = db.getInt(SAVE.TOWER_LEVEL, 0);

        int typeOffset = 0;
        for (int i = 0; i < (int)MAGIC_TYPE.MAX; ++i)
        {
            // The nine magic entries follow SAVE.FIRE_SHORT_LEVEL in type-major order, three per
            // type. For example, type 1, range 2 is offset 5. SAVE must keep this
            // order.
            typeOffset = i * (int)MAGIC_ATTACK_RANGE.MAX;
            for (int j = 0; j < (int)MAGIC_ATTACK_RANGE.MAX; ++j)
            {
                m_AttackMagicLevel[i][j] = db.getInt(SAVE.FIRE_SHORT_LEVEL + (typeOffset + j), 0);
            }
        }
        
        for (int i = 0; i < (int)TOWER_ATTACK_TYPE.MAX; ++i)
        {
            m_TowerAttackLevel[i] = db.getInt(SAVE.TOWER_BLAST_LEVEL + i, 0);
        }
        
        for (int i = 0; i < (int)GROUND_TRAP_TYPE.MAX; ++i)
        {
            m_GroundTrapLevel[i] = db.getInt(SAVE.TRAP_POWER_LEVEL + i, 0);
        }
        
        for (int i = 0; i < WEAPON_NUM_MAX; ++i)
        {
            m_GetWeapon[i] = db.getInt(SAVE.WEAPON_1 + i, 0);
        }
        
        // Session values are reset on every load, so pending gold or crystal spends never carry
        // over onto the freshly loaded balances.
        initInGameData();
        
        Logger.log("GameSaveData::initData( " + is_new + " )");
    }
    
    /// <summary>
    /// ゲーム内データを初期化.
    /// </summary>
    public void initInGameData()
    {
        // Resets session state only and leaves stored balances and levels as they are; any
        // m_AddedGold or m_UseCrystal that reflectionInGameData has not yet applied is dropped
        // here.
        m_DestroyEnemyIDList.Clear();
        m_FinishHp = 0;
        m_IsBossStage = false;

        m_AddedGold = 0;
        m_UseCrystal = 0;
    }

    public void addDestroyEnemyID(int enemy_id)
    {
        // Counts kills per enemy id: the first call for an id stores 1 and each later call adds 1,
        // so an id reported three times holds 3.
        if(this.m_DestroyEnemyIDList.ContainsKey(enemy_id) == true)
        {
            this.m_DestroyEnemyIDList[enemy_id]++;
        }
        else
        {
            this.m_DestroyEnemyIDList[enemy_id] = 1;
        }
    }
    
    /// <summary>
    /// 魔法が使用可能かどうか.
    /// </summary>
    /// <returns><c>true</c>, if use magic was checked, <c>false</c> otherwise.</returns>
    /// <param name="slot_no">Slot no.</param>
    public bool checkUseMagic(int slot_no)
    {
        // slot_no 0, 1 or 2 picks the equipped value of slot 1, 2 or 3, and any other slot_no
        // leaves it at 0. The level is then read at row slot_no and the column given by that
        // value, so slot 1 with m_MagicType_2 = 2 checks m_AttackMagicLevel[1][2]; both indexes
        // must be 0 to 2, or the lookup throws.
        int magic_type = 0;
        
        if(slot_no == 0)magic_type = this.m_MagicType_1;
        if(slot_no == 1)magic_type = this.m_MagicType_2;
        if(slot_no == 2)magic_type = this.m_MagicType_3;
        
        return (this.m_AttackMagicLevel[slot_no][magic_type] > 0);
    }

    public bool checkUseUltimateMagic()
    {
        // True once the level shared by all attack magic is above 0.
        return (this.m_AllAttackMagicLevel > 0);
    }
    

    /// <summary>
    /// コイン取得.
    /// </summary>
    public int getGold(MONEY_TYPE type, bool is_add_ingame)
    {
        // Stored gold, plus this session's m_AddedGold when is_add_ingame is true; the type
        // argument does not change the result.
        return this.m_Gold + (is_add_ingame == true ? this.m_AddedGold : 0);
    }
    
    public void addGold(int gold, bool is_ingame)
    {
        // In-game gold goes to m_AddedGold and stays separate until reflectionInGameData;
        // otherwise m_Gold changes at once. Negative amounts subtract the same way.
        if(is_ingame == true)
        {
            this.m_AddedGold += gold;
        }
        else
        {
            this.m_Gold += gold;
        }
    }
    
    protected int getMsCrystal()
    {
        // Android uses m_CrystalAndroid, iPhone and iPad share m_CrystaliOS, and every other type
        // falls through to m_CrystalOther; addMsCrystal and setMsCrystal use the same mapping, so
        // all three always touch the same field.
        int ms_type = GameCtrl.GetMsType();
        switch((GameCtrl.MS_TYPE)ms_type)
        {
        case GameCtrl.MS_TYPE.MS_TYPE_ANDROID:
            return this.m_CrystalAndroid;
        case GameCtrl.MS_TYPE.MS_TYPE_IPHONE:
        case GameCtrl.MS_TYPE.MS_TYPE_IPAD:
            return this.m_CrystaliOS;
        default:
            break;
        }
        
        return this.m_CrystalOther;
    }
    
    protected void addMsCrystal(int addCrystal)
    {
        int ms_type = GameCtrl.GetMsType();
        switch((GameCtrl.MS_TYPE)ms_type)
        {
        case GameCtrl.MS_TYPE.MS_TYPE_ANDROID:
            this.m_CrystalAndroid += addCrystal;
            break;
        case GameCtrl.MS_TYPE.MS_TYPE_IPHONE:
        case GameCtrl.MS_TYPE.MS_TYPE_IPAD:
            this.m_CrystaliOS += addCrystal;
            break;
        default:
            this.m_CrystalOther += addCrystal;
            break;
        }
    }

    protected void setMsCrystal(int crystal)
    {
        int ms_type = GameCtrl.GetMsType();
        switch((GameCtrl.MS_TYPE)ms_type)
        {
        case GameCtrl.MS_TYPE.MS_TYPE_ANDROID:
            this.m_CrystalAndroid = crystal;
            break;
        case GameCtrl.MS_TYPE.MS_TYPE_IPHONE:
        case GameCtrl.MS_TYPE.MS_TYPE_IPAD:
            this.m_CrystaliOS = crystal;
            break;
        default:
            this.m_CrystalOther = crystal;
            break;
        }
    }
    
    /// <summary>
    /// クリスタル取得.
    /// </summary>
    /// <param name="type">Type.</param>
    public int getCrystal(MONEY_TYPE type)
    {
        int crystal = 0;
        // FREE and PAY each return one balance and ALL returns their sum, so free 10 and paid 3
        // give 13; the paid part is only the current platform's.
        if(type == MONEY_TYPE.FREE)crystal = this.m_CrystalFree;
        if(type == MONEY_TYPE.PAY)crystal = getMsCrystal();
        if(type == MONEY_TYPE.ALL)
        {
            crystal = this.m_CrystalFree + getMsCrystal();
        }
        
        return crystal;
    }

    public void useCrystal(int num)
    {
        // Only records the spend; the balances change when reflectionInGameData applies it.
        this.m_UseCrystal += num;
    }
    
    public int getInGameCrystal()
    {
        // Shows the balance as it will stand after the session: with 13 owned and 5 used this
        // reads 8.
        return getCrystal(MONEY_TYPE.ALL) - this.m_UseCrystal;
    }

    public void reflectionInGameData()
    {
        // Applies pending gold, then the pending crystal spend through addCrystal with a negative
        // amount so paid crystals go first. Both pending values are zeroed only at the end,
        // because clearing them earlier would lose the spend.
        this.m_Gold += m_AddedGold;
        
        // A zero or negative m_UseCrystal is not applied but is still cleared below.
        if(this.m_UseCrystal > 0)
        {
            addCrystal(-this.m_UseCrystal);
        }

        this.m_AddedGold = this.m_UseCrystal = 0;
    }
    
    /// <summary>
    /// Checks the crystal max.
    /// </summary>
    /// <returns><c>true</c>, if crystal max was checked, <c>false</c> otherwise.</returns>
    /// <param name="add">Add.</param>
    public bool checkCrystalMax(int add)
    {
        // True when add plus the free balance plus the current platform's paid balance stays at or
        // under GameCtrl's CRYSTAL_MAX value; with a limit of 100 and 95 owned, add 5 passes and
        // add 6 fails.
        return ((add + this.m_CrystalFree + getMsCrystal()) <= GameCtrl.Instance.getNumDefine(GAME_DEFINE.CRYSTAL_MAX));
    }

    public void addCrystal(int crystal)
    {
        // The one-argument form treats any gain as free crystals.
        addCrystal(crystal, true);
    }
    /// <summary>
    /// クリスタル加減算.減算時は有償分を優先して消費し、不足分を無償分から引く.
    /// </summary>
    /// <param name="crystal">Crystal.</param>
    public void addCrystal(int crystal, bool is_free)
    {
        // Clears the previous change record first, so m_AddCrystalBuy and m_AddCrystalFree
        // describe only this call.
        clearAddedPoints();

        if(crystal < 0)
        {
            // A spend draws on paid crystals first. When the paid balance covers it, only that
            // balance drops; otherwise paid is emptied and the rest comes from free. Example: paid
            // 3, free 10 and crystal -5 give m_AddCrystalBuy = -3 and m_AddCrystalFree = 3 - 5 =
            // -2, so free drops to 8 and paid becomes 0. is_free plays no part in a spend.
            if(this.getMsCrystal() >= (-crystal))
            {
                this.addMsCrystal(crystal);
                m_AddCrystalBuy = crystal;
            }
            else
            {
                m_AddCrystalBuy = - this.getMsCrystal();
                m_AddCrystalFree = this.getMsCrystal() + crystal;
                m_CrystalFree += m_AddCrystalFree;
                // The paid balance is zeroed only after both getMsCrystal reads above, since they
                // need the old value.
                this.setMsCrystal(0);
            }
        }
        else
        {
            // A gain goes wholly to one balance: free when is_free is true, otherwise the current
            // platform's paid balance.
            if (is_free)
            {
                m_CrystalFree += crystal;
                m_AddCrystalFree = crystal;
            }
            else
            {
                this.addMsCrystal(crystal);
                m_AddCrystalBuy = crystal;
            }
        }
    }
    
    //====================================================================
    // save/load
    public bool doSaveSystemData()
    {
        // The unique id is stored in encoded form and PlayerPrefs is flushed at once; the return
        // value reports only the m_SysSaveData save, not this write.
        PlayerPrefs.SetString(SAVE_KEY_UNIQUE_ID, CodeUniqueId(m_unique_id));
        PlayerPrefs.Save();

        // Flags are stored as 1 or 0, which is what the == 1 tests in initSysData expect.
        m_SysSaveData.setInt(SYS_SAVE.SOUND, 0, (this.m_SoundVolume == true ? 1 : 0));
        m_SysSaveData.setInt(SYS_SAVE.BGM, 0, (this.m_BgmVolume == true ? 1 : 0));
        
        m_SysSaveData.setInt(SYS_SAVE.NOTIFICATION, 0, (this.m_PushNotification == true ? 1 : 0));

        m_SysSaveData.setInt(SYS_SAVE.TERMS, 0, (this.m_EULAgreement == true ? 1 : 0));
        m_SysSaveData.setInt(SYS_SAVE.IS_USER_REGIST, 0, (this.m_IsUserRegist == true ? 1 : 0));

        m_SysSaveData.setInt(SYS_SAVE.SHOW_REGIST_CAUTION, 0, (this.m_IsRegistCaution == true ? 1 : 0));
        m_SysSaveData.setInt(SYS_SAVE.GUARDIAN_AGREE, 0, (this.m_IsGuardianAgree == true ? 1 : 0));
        
        Logger.log("GameSaveData::doSaveSystemData(  )", Logger.TYPE.WARN);
        return m_SysSaveData.save(DataBaseNames._db_SysSaveData);
    }
    
    public bool doSaveGameData()
    {
        // Copies every progress field into m_SaveData with the keys and offsets initData reads;
        // unlike doSaveSystemData it calls no save, and it returns true in every case.
        m_SaveData.setInt(SAVE.STAGE_LEVEL, 0, m_StageLevel);
        m_SaveData.setInt(SAVE.TUTORIAL_NO, 0, m_TutorialNo);

        m_SaveData.setInt(SAVE.PROLOGUE, 0, (this.m_IsFinishPrologue == true ? 1 : 0));
        
        m_SaveData.setInt(SAVE.GOLD, 0, m_Gold);
        m_SaveData.setInt(SAVE.CRYSTAL_FREE, 0, m_CrystalFree);
        m_SaveData.setInt(SAVE.CRYSTAL_ANDROID, 0, m_CrystalAndroid);
        m_SaveData.setInt(SAVE.CRYSTAL_IOS, 0, m_CrystaliOS);
        m_SaveData.setInt(SAVE.CRYSTAL_OTHER, 0, m_CrystalOther);
        
        m_SaveData.setInt(SAVE.EQUIP_WEAPON, 0, m_WeaponIdx);
        m_SaveData.setInt(SAVE.EQUIP_MAGIC_1, 0, m_MagicType_1);
        m_SaveData.setInt(SAVE.EQUIP_MAGIC_2, 0, m_MagicType_2);
        m_SaveData.setInt(SAVE.EQUIP_MAGIC_3, 0, m_MagicType_3);
        
        m_SaveData.setInt(SAVE.LEVEL, 0, m_PlayerLevel);
        m_SaveData.setInt(SAVE.EXP, 0, m_Exp);
        
        m_SaveData.setInt(SAVE.SHOT_POW_LEVEL, 0, m_ShotPowLevel);
        m_SaveData.setInt(SAVE.SHOT_SPEED_LEVEL, 0, m_ShotSpeedLevel);
        m_SaveData.setInt(SAVE.SHOT_KNOCKBACK_LEVEL, 0, m_knockBackLevel);
        m_SaveData.setInt(SAVE.SHOT_CRITICAL_LEVEL, 0, m_CriticalLevel);
        m_SaveData.setInt(SAVE.SHOT_MULTI_LEVEL, 0, m_MultiAttackLevel);
        m_SaveData.setInt(SAVE.EXP_BONUS_LEVEL, 0, m_ExpIncreaseLevel);
        m_SaveData.setInt(SAVE.MAGIC_LEVEL, 0, m_MagicLevel);
        m_SaveData.setInt(SAVE.ALL_ATTACK_MAGIC_LEVEL, 0, m_AllAttackMagicLevel);
        m_SaveData.setInt(SAVE.WALL_LEVEL, 0, m_WallLevel);
        m_SaveData.setInt(SAVE.TOWER_LEVEL, 0, m_TowerLevel);

        int typeOffset = 0;
        for (int i = 0; i < (int)MAGIC_TYPE.MAX; ++i)
        {
            typeOffset = i * (int)MAGIC_ATTACK_RANGE.MAX;
            for (int j = 0; j < (int)MAGIC_ATTACK_RANGE.MAX; ++j)
            {
                // Same type-major layout as initData; the read and write loops must stay in step,
                // or levels load into the wrong type or range.
                m_SaveData.setInt(SAVE.FIRE_SHORT_LEVEL + (typeOffset + j), 0, m_AttackMagicLevel[i][j]);
            }
        }
        
        for (int i = 0; i < (int)TOWER_ATTACK_TYPE.MAX; ++i)
        {
            m_SaveData.setInt(SAVE.TOWER_BLAST_LEVEL + i, 0, m_TowerAttackLevel[i]);
        }
        
        for (int i = 0; i < (int)GROUND_TRAP_TYPE.MAX; ++i)
        {
            m_SaveData.setInt(SAVE.TRAP_POWER_LEVEL + i, 0, m_GroundTrapLevel[i]);
        }
        
        for (int i = 0; i < WEAPON_NUM_MAX; ++i)
        {
            m_SaveData.setInt(SAVE.WEAPON_1 + i, 0, m_GetWeapon[i]);
        }
        
        Logger.log("GameSaveData::doSaveGameData(  )", Logger.TYPE.WARN);
        return true;
    }

    /// <summary>
    /// Each key is optional, and a missing key keeps the field's current value. Values are turned
    /// to text and parsed with int.Parse, so a non-numeric value throws FormatException partway
    /// through, and the fields set before it stay changed.
    /// </summary>
    public void LoadGameParam(Dictionary<string,object> game_param)
    {
        if(game_param.ContainsKey("stage"))
        {
            m_StageLevel = int.Parse(game_param["stage"].ToString());
            Logger.log("*** save data stage = " + m_StageLevel);
        }

        if(game_param.ContainsKey("prologue"))
        {
            m_IsFinishPrologue = (int.Parse(game_param["prologue"].ToString()) == 1);
            Logger.log("*** save data prologue = " + m_IsFinishPrologue);
        }

        if(game_param.ContainsKey("tutorial_no"))
        {
            m_TutorialNo = int.Parse(game_param["tutorial_no"].ToString());
            Logger.log("*** save data tutorial_no = " + m_TutorialNo);
        }

        if (game_param.ContainsKey("gold"))
        {
            m_Gold = int.Parse(game_param["gold"].ToString());
            Logger.log("*** save data gold = " + m_Gold);
        }

        if(game_param.ContainsKey("crystal_free"))
        {
            m_CrystalFree = int.Parse(game_param["crystal_free"].ToString());
            Logger.log("*** save data crystal_free = " + m_CrystalFree);
        }
        if (game_param.ContainsKey("crystal_android"))
        {
            m_CrystalAndroid = int.Parse(game_param["crystal_android"].ToString());
            Logger.log("*** save data crystal_android = " + m_CrystalAndroid);
        }
        if (game_param.ContainsKey("crystal_ios"))
        {
            m_CrystaliOS = int.Parse(game_param["crystal_ios"].ToString());
            Logger.log("*** save data crystal_ios = " + m_CrystaliOS);
        }
        
        // The other-platform paid balance is reset to 0 on every call, whatever keys are present.
        m_CrystalOther = 0;
        
        if(game_param.ContainsKey("equip_wepon"))
        {
            m_WeaponIdx = int.Parse(game_param["equip_wepon"].ToString());
            Logger.log("*** save data equip_wepon = " + m_WeaponIdx);
        }
        if(game_param.ContainsKey("equip_magic_1"))
        {
            m_MagicType_1 = int.Parse(game_param["equip_magic_1"].ToString());
            Logger.log("*** save data equip_magic_1 = " + m_MagicType_1);
        }
        if(game_param.ContainsKey("equip_magic_2"))
        {
            m_MagicType_2 = int.Parse(game_param["equip_magic_2"].ToString());
            Logger.log("*** save data equip_magic_2 = " + m_MagicType_2);
        }
        if(game_param.ContainsKey("equip_magic_3"))
        {
            m_MagicType_3 = int.Parse(game_param["equip_magic_3"].ToString());
            Logger.log("*** save data equip_magic_3 = " + m_MagicType_3);
        }
        
        if(game_param.ContainsKey("level"))
        {
            m_PlayerLevel = int.Parse(game_param["level"].ToString());
            Logger.log("*** save data level = " + m_PlayerLevel);
        }
        if(game_param.ContainsKey("exp"))
        {
            m_Exp = int.Parse(game_param["exp"].ToString());
            Logger.log("*** save data exp = " + m_Exp);
        }
        
        if(game_param.ContainsKey("shot_power_level"))
        {
            m_ShotPowLevel = int.Parse(game_param["shot_power_level"].ToString());
            Logger.log("*** save data shot_power_level = " + m_ShotPowLevel);
        }
        if(game_param.ContainsKey("shot_speed_level"))
        {
            m_ShotSpeedLevel = int.Parse(game_param["shot_speed_level"].ToString());
            Logger.log("*** save data shot_speed_level = " + m_ShotSpeedLevel);
        }
        if(game_param.ContainsKey("shot_knockback_level"))
        {
            m_knockBackLevel = int.Parse(game_param["shot_knockback_level"].ToString());
            Logger.log("*** save data shot_knockback_level = " + m_knockBackLevel);
        }
        if(game_param.ContainsKey("shot_critical_level"))
        {
            m_CriticalLevel = int.Parse(game_param["shot_critical_level"].ToString());
            Logger.log("*** save data shot_critical_level = " + m_CriticalLevel);
        }
        if(game_param.ContainsKey("shot_multi_level"))
        {
            m_MultiAttackLevel = int.Parse(game_param["shot_multi_level"].ToString());
            Logger.log("*** save data shot_multi_level = " + m_MultiAttackLevel);
        }
        if(game_param.ContainsKey("exp_bonus_level"))
        {
            m_ExpIncreaseLevel = int.Parse(game_param["exp_bonus_level"].ToString());
            Logger.log("*** save data exp_bonus_level = " + m_ExpIncreaseLevel);
        }
        if(game_param.ContainsKey("magic_level"))
        {
            m_MagicLevel = int.Parse(game_param["magic_level"].ToString());
            Logger.log("*** save data magic_level = " + m_MagicLevel);
        }
        if(game_param.ContainsKey("all_atack_magic_level"))
        {
            m_AllAttackMagicLevel = int.Parse(game_param["all_atack_magic_level"].ToString());
            Logger.log("*** save data all_atack_magic_level = " + m_AllAttackMagicLevel);
        }
        if(game_param.ContainsKey("wall_level"))
        {
            m_WallLevel = int.Parse(game_param["wall_level"].ToString());
            Logger.log("*** save data wall_level = " + m_WallLevel);
        }
        if(game_param.ContainsKey("tower_level"))
        {
            m_TowerLevel = int.Parse(game_param["tower_level"].ToString());
            Logger.log("*** save data tower_level = " + m_TowerLevel);
        }
        // The fire, ice and wind keys map to MAGIC_TYPE TYPE_1, TYPE_2 and TYPE_3, the same order
        // getGameDataDic uses.
        if(game_param.ContainsKey("fire_short_level"))
        {
            m_AttackMagicLevel[(int)MAGIC_TYPE.TYPE_1][(int)MAGIC_ATTACK_RANGE.SHORT] = int.Parse(game_param["fire_short_level"].ToString());
            Logger.log("*** save data fire_short_level = " + m_AttackMagicLevel[(int)MAGIC_TYPE.TYPE_1][(int)MAGIC_ATTACK_RANGE.SHORT]);
        }
        if(game_param.ContainsKey("ice_short_level"))
        {
            m_AttackMagicLevel[(int)MAGIC_TYPE.TYPE_2][(int)MAGIC_ATTACK_RANGE.SHORT] = int.Parse(game_param["ice_short_level"].ToString());
            Logger.log("*** save data ice_short_level = " + m_AttackMagicLevel[(int)MAGIC_TYPE.TYPE_2][(int)MAGIC_ATTACK_RANGE.SHORT]);
        }
        if(game_param.ContainsKey("wind_short_level"))
        {
            m_AttackMagicLevel[(int)MAGIC_TYPE.TYPE_3][(int)MAGIC_ATTACK_RANGE.SHORT] = int.Parse(game_param["wind_short_level"].ToString());
            Logger.log("*** save data wind_short_level = " + m_AttackMagicLevel[(int)MAGIC_TYPE.TYPE_3][(int)MAGIC_ATTACK_RANGE.SHORT]);
        }
        if(game_param.ContainsKey("fire_middle_level"))
        {
            m_AttackMagicLevel[(int)MAGIC_TYPE.TYPE_1][(int)MAGIC_ATTACK_RANGE.MIDDLE] = int.Parse(game_param["fire_middle_level"].ToString());
            Logger.log("*** save data fire_middle_level = " + m_AttackMagicLevel[(int)MAGIC_TYPE.TYPE_1][(int)MAGIC_ATTACK_RANGE.MIDDLE]);
        }
        if(game_param.ContainsKey("ice_middle_level"))
        {
            m_AttackMagicLevel[(int)MAGIC_TYPE.TYPE_2][(int)MAGIC_ATTACK_RANGE.MIDDLE] = int.Parse(game_param["ice_middle_level"].ToString());
            Logger.log("*** save data ice_middle_level = " + m_AttackMagicLevel[(int)MAGIC_TYPE.TYPE_2][(int)MAGIC_ATTACK_RANGE.MIDDLE]);
        }
        if(game_param.ContainsKey("wind_middle_level"))
        {
            m_AttackMagicLevel[(int)MAGIC_TYPE.TYPE_3][(int)MAGIC_ATTACK_RANGE.MIDDLE] = int.Parse(game_param["wind_middle_level"].ToString());
            Logger.log("*** save data wind_middle_level = " + m_AttackMagicLevel[(int)MAGIC_TYPE.TYPE_3][(int)MAGIC_ATTACK_RANGE.MIDDLE]);
        }
        if(game_param.ContainsKey("fire_large_level"))
        {
            m_AttackMagicLevel[(int)MAGIC_TYPE.TYPE_1][(int)MAGIC_ATTACK_RANGE.LARGE] = int.Parse(game_param["fire_large_level"].ToString());
            Logger.log("*** save data fire_large_level = " + m_AttackMagicLevel[(int)MAGIC_TYPE.TYPE_1][(int)MAGIC_ATTACK_RANGE.LARGE]);
        }
        if(game_param.ContainsKey("ice_large_level"))
        {
            m_AttackMagicLevel[(int)MAGIC_TYPE.TYPE_2][(int)MAGIC_ATTACK_RANGE.LARGE] = int.Parse(game_param["ice_large_level"].ToString());
            Logger.log("*** save data ice_large_level = " + m_AttackMagicLevel[(int)MAGIC_TYPE.TYPE_2][(int)MAGIC_ATTACK_RANGE.LARGE]);
        }
        if(game_param.ContainsKey("wind_large_level"))
        {
            m_AttackMagicLevel[(int)MAGIC_TYPE.TYPE_3][(int)MAGIC_ATTACK_RANGE.LARGE] = int.Parse(game_param["wind_large_level"].ToString());
            Logger.log("*** save data wind_large_level = " + m_AttackMagicLevel[(int)MAGIC_TYPE.TYPE_3][(int)MAGIC_ATTACK_RANGE.LARGE]);
        }
        
        if(game_param.ContainsKey("tower_blast_level"))
        {
            m_TowerAttackLevel[(int)TOWER_ATTACK_TYPE.TYPE_1] = int.Parse(game_param["tower_blast_level"].ToString());
            Logger.log("*** save data tower_blast_level = " + m_TowerAttackLevel[(int)TOWER_ATTACK_TYPE.TYPE_1]);
        }
        if(game_param.ContainsKey("tower_shotgun_level"))
        {
            m_TowerAttackLevel[(int)TOWER_ATTACK_TYPE.TYPE_2] = int.Parse(game_param["tower_shotgun_level"].ToString());
            Logger.log("*** save data tower_shotgun_level = " + m_TowerAttackLevel[(int)TOWER_ATTACK_TYPE.TYPE_2]);
        }
        
        if(game_param.ContainsKey("trap_power_level"))
        {
            m_GroundTrapLevel[(int)GROUND_TRAP_TYPE.TYPE_1] = int.Parse(game_param["trap_power_level"].ToString());
            Logger.log("*** save data trap_power_level = " + m_GroundTrapLevel[(int)GROUND_TRAP_TYPE.TYPE_1]);
        }
        if(game_param.ContainsKey("trap_slowly_level"))
        {
            m_GroundTrapLevel[(int)GROUND_TRAP_TYPE.TYPE_2] = int.Parse(game_param["trap_slowly_level"].ToString());
            Logger.log("*** save data trap_slowly_level = " + m_GroundTrapLevel[(int)GROUND_TRAP_TYPE.TYPE_2]);
        }
        
        // Reads one character per weapon from the start of the string, so it needs at least 32
        // characters and ignores any beyond. A shorter string throws ArgumentOutOfRangeException
        // after the earlier slots are already set; a string starting 10 sets slot 0 to 1 and slot
        // 1 to 0.
        if(game_param.ContainsKey("buy_wepon"))
        {
            string boughtWeapons = game_param["buy_wepon"].ToString();
            for(int i = 0;i < WEAPON_NUM_MAX;++i)
            {
                m_GetWeapon[i] = int.Parse(boughtWeapons.Substring(i,1));
            }
            Logger.log("*** save data buy_wepon = "+boughtWeapons);
        }
    }
    
    public void resumeGameSaveData(byte[] data)
    {
        // Loads the raw bytes into m_SaveData, then re-reads every field from it, which also
        // clears session state through initInGameData.
        this.m_SaveData.load(data, 0);
        initData(false);
    }
    
    public byte[] getGameData()
    {
        // Within this class, fields reach m_SaveData only through doSaveGameData, so call that
        // first if the returned data must match the current fields.
        return this.m_SaveData.getData();
    }

    /// <summary>
    /// 追加調達ポイントのクリア.
    /// </summary>
    public void clearAddedPoints()
    {
        // Runs at the start of each addCrystal; once both are 0, getGameDataDic sends neither
        // crystal change key.
        this.m_AddCrystalBuy = 0;
        this.m_AddCrystalFree = 0;
    }
}
