/// <summary>
/// Gathers the string keys of the data tables as constants, each value a lower-case table name with
/// a db_ prefix. Twenty-three keys are listed, and no value is repeated.
/// </summary>
public class DataBaseNames
{

	public const string _db_Define					= "db_define";
	public const string _db_String					= "db_string";
	public const string _db_Dialog					= "db_dialog";
	public const string _db_Tutorial				= "db_tutorial";
	public const string _db_Prologue				= "db_prologue";
	public const string _db_GameObj					= "db_gameobj";
	public const string _db_Sound					= "db_sound";
	public const string _db_Stage					= "db_stage";
	public const string _db_EnemyPop				= "db_enemy_pop";
	public const string _db_Enemy					= "db_enemy";
	public const string _db_EnemyCopy				= "db_enemy_copy";
	public const string _db_EnemyFormation			= "db_enemy_formation";
	public const string _db_EnemySummon				= "db_enemy_summon";
	/// <summary>
	/// Here the name and the value put their words in a different order: _db_EnemyGrowHp holds
	/// "db_enemy_hp_grow", so search by value when matching a table name.
	/// </summary>
	public const string _db_EnemyGrowHp				= "db_enemy_hp_grow";
	public const string _db_EnemyGrowAtk			= "db_enemy_atk_grow";
	public const string _db_EnemyGrowSpd			= "db_enemy_speed_grow";
	public const string _db_Data					= "db_data";
	public const string _db_Growth					= "db_growth";
	public const string _db_GrowthRate				= "db_growth_rate";
	public const string _db_Arrow					= "db_arrow";
	public const string _db_Castle					= "db_castle";
	public const string _db_SysSaveData				= "db_sys_save";
	public const string _db_SaveData				= "db_save";

}
