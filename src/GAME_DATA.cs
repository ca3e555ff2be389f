/// <summary>
/// Holds only integer constants, in two classes with no methods or state. ARROW gives positions 0
/// to 9 in an arrow data record and LEVEL_n constants whose value equals n, from 0 to 31. CASTLE
/// gives positions 0 to 3 in a castle data record, then a continuous run from 0 to 17 split into
/// per-castle damage groups and tower bottom/top pairs.
/// </summary>
public class ARROW
{
	// データ指定Index
	public const int IDX = 0;
	public const int OPEN_LEVEL = 1;
	public const int VALUE_TYPE = 2;
	public const int VALUE = 3;
	public const int ATK = 4;
	public const int SPEED = 5;
	public const int CRITICAL = 6;
	public const int KNOCK_BACK = 7;
	public const int MULTI_NUM = 8;
	public const int SPECIAL = 9;
	
	/// <summary>
	/// Each LEVEL_n has the value n, so a level number and its constant are interchangeable; the
	/// run stops at 31.
	/// </summary>
	public const int LEVEL_0 = 0;
	public const int LEVEL_1 = 1;
	public const int LEVEL_2 = 2;
	public const int LEVEL_3 = 3;
	public const int LEVEL_4 = 4;
	public const int LEVEL_5 = 5;
	public const int LEVEL_6 = 6;
	public const int LEVEL_7 = 7;
	public const int LEVEL_8 = 8;
	public const int LEVEL_9 = 9;
	public const int LEVEL_10 = 10;
	public const int LEVEL_11 = 11;
	public const int LEVEL_12 = 12;
	public const int LEVEL_13 = 13;
	public const int LEVEL_14 = 14;
	public const int LEVEL_15 = 15;
	public const int LEVEL_16 = 16;
	public const int LEVEL_17 = 17;
	public const int LEVEL_18 = 18;
	public const int LEVEL_19 = 19;
	public const int LEVEL_20 = 20;
	public const int LEVEL_21 = 21;
	public const int LEVEL_22 = 22;
	public const int LEVEL_23 = 23;
	public const int LEVEL_24 = 24;
	public const int LEVEL_25 = 25;
	public const int LEVEL_26 = 26;
	public const int LEVEL_27 = 27;
	public const int LEVEL_28 = 28;
	public const int LEVEL_29 = 29;
	public const int LEVEL_30 = 30;
	public const int LEVEL_31 = 31;

}

/// <summary>
/// Its two groups of constants reuse the same small numbers, so a value's meaning depends on which
/// group it is read with.
/// </summary>
public class CASTLE
{
	// データ指定Index
	public const int POS_X = 0;
	public const int POS_Y = 1;
	public const int TOWER_BULLET = 2;
	public const int TOWER_OPTION = 3;
	
	// ダメージ
	public const int CASTLE_1_DAMAGE_0 = 0;
	public const int CASTLE_1_DAMAGE_1 = 1;
	public const int CASTLE_1_DAMAGE_2 = 2;
	public const int CASTLE_1_DAMAGE_3 = 3;
	
	public const int CASTLE_2_DAMAGE_0 = 4;
	public const int CASTLE_2_DAMAGE_1 = 5;
	public const int CASTLE_2_DAMAGE_2 = 6;
	public const int CASTLE_2_DAMAGE_3 = 7;
	
	public const int CASTLE_3_DAMAGE_0 = 8;
	public const int CASTLE_3_DAMAGE_1 = 9;
	public const int CASTLE_3_DAMAGE_2 = 10;
	public const int CASTLE_3_DAMAGE_3 = 11;

    // 台座の台
	public const int CASTLE_TOWER_BOTTOM_0 = 12;
	public const int CASTLE_TOWER_TOP_0 = 13;
    public const int CASTLE_TOWER_BOTTOM_1 = 14;
	public const int CASTLE_TOWER_TOP_1 = 15;
    public const int CASTLE_TOWER_BOTTOM_2 = 16;
	public const int CASTLE_TOWER_TOP_2 = 17;

}
