/// <summary>
/// NUM at 0 and STRING at 1 form one set. The remaining constants are a second set numbered 0 to 37
/// without gaps, so PLAYER_LEVEL_MAX and NUM both take 0.
/// </summary>
public class GAME_DEFINE
{

    public	const	int	NUM					=0;	//	ゲーム内整数
	public	const	int	STRING				=1;	//	ゲーム内文字列
	public	const	int	PLAYER_LEVEL_MAX					=0;	//	プレイヤーレベルＭａｘ
	public	const	int	STAGE_LEVEL_MAX					=1;
	public	const	int	SOUND_VOLUME_MAX					=2;	//	音量最大値
	public	const	int	BGM_VOLUME_MAX					=3;	//	ＢＧＭ音量最大値
	public	const	int	GOLD_MAX					=4;	//	お金最大値
	public	const	int	CRYSTAL_MAX					=5;	//	エナジー最大値
	public	const	int	STAGE_CLEAR_GAIN_CRYSTAL				=6;	//	ステージクリア時クリスタルゲイン
	public	const	int	TOWER_SHOT_SPEED				=7;
	public	const	int	FIRE_BALL_SPEED				=8;
	public	const	int	SHOT_SPEED				=9;
	public	const	int	RATE_MAX				=10;	//	レートの最大値
	public	const	int	TRAP_DAMAGE_RATE				=11;	//	トラップのダメージレート
	public	const	int	POP_INCREASE_RATE				=12;	//	ザコ出現増加レート
	public	const	int	SUMMON_INCREASE_RATE				=13;	//	召喚出現増加レート
	/// <summary>
	/// The field bounds run right, left, top, bottom as 14 to 17.
	/// </summary>
	public	const	int	FIELD_RIGHT				=14;
	public	const	int	FIELD_LEFT				=15;
	public	const	int	FIELD_TOP				=16;
	public	const	int	FIELD_BOTTOM				=17;
	public	const	int	MAGIC_BORDER_TB				=18;
	public	const	int	MAGIC_BORDER_LR				=19;
	public	const	int	USE_MAGIC_POW_ALL					=20;	//	全体魔法の攻撃力
	public	const	int	USE_MAGIC_POW_SHORT					=21;	//	短単魔法の攻撃力
	public	const	int	USE_MAGIC_POW_MIDDLE					=22;	//	短魔法の攻撃力
	public	const	int	USE_MAGIC_POW_LARGE					=23;	//	長魔法の攻撃力
	public	const	int	OBJ_TYPE_NORMAL				=24;	//	自分のオブジェクトタイプ通常
	public	const	int	OBJ_TYPE_ENEMY				=25;	//	自分のオブジェクトタイプ敵
	/// <summary>
	/// Delays 26 to 28 and count rates 29 to 31 both list fire, ice and wind in that order, so an
	/// element's rate number is its delay number plus 3.
	/// </summary>
	public	const	int	FIRE_DROP_DELAY				=26;
	public	const	int	ICE_APPEAR_DELAY				=27;
	public	const	int	WIND_APPEAR_DELAY				=28;
	public	const	int	FIRE_NUM_RATE				=29;
	public	const	int	ICE_NUM_RATE				=30;
	public	const	int	WIND_NUM_RATE				=31;
	public	const	int	MAGIC_GUAGE_INCREASE_RATE	=32;
	public	const	int	GET_MONEY_RATE_IN_FIELD	=33;

	/// <summary>
	/// These continue the run at 34 to 37, so the next free number is 38.
	/// </summary>
	public const int ENEMY_POP_LIMIT = 34;
	public const int ENEMY_POP_LIMIT_RELIEVE = 35;
	public const int ARROW_PRE_CREATE_NUM = 36;
	public const int GAME_TIMELIMIT_SPEED_UP_DIVIDE_SLIDER = 37;
}
