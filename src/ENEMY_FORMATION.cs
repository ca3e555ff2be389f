/// <summary>
/// Holds position slots POS_X to POS_Z, plus END = 3, which equals their count. It also holds
/// formation numbers.
/// </summary>
public class ENEMY_FORMATION
{
	public	const	int	POS_X	=0;	//　アクション情報：移動Ｘ座標
	public	const	int	POS_Y	=1;	//　アクション情報：移動Ｙ座標
	public	const	int	POS_Z	=2;	//　アクション情報：移動Ｚ座標
	public	const	int	END=3;
	/// <summary>
	/// Where a name carries a count, the next value is that count higher: SINGLE adds 1, TWO 2,
	/// THREE 3 and FIVE 5. For example, THREE_ROW_00 is 7, THREE_ROW_01 is 10, FIVE_ROW_05 is 41
	/// and EXTRA_SINGLE is 46. BOSS_GOLEM steps by 1, and adding a formation shifts all later
	/// values.
	/// </summary>
	public	const	int	SINGLE_00	=0;
	public	const	int	TWO_ROW_00	=1;
	public	const	int	TWO_ROW_01	=3;
	public	const	int	TWO_ROW_02	=5;
	public	const	int	THREE_ROW_00	=7;
	public	const	int	THREE_ROW_01	=10;
	public	const	int	THREE_ROW_02	=13;
	public	const	int	FIVE_ROW_00	=16;
	public	const	int	FIVE_ROW_01	=21;
	public	const	int	FIVE_ROW_02	=26;
	public	const	int	FIVE_ROW_03	=31;
	public	const	int	FIVE_ROW_04	=36;
	public	const	int	FIVE_ROW_05	=41;
	public	const	int	EXTRA_SINGLE	=46;
	public	const	int	EXTRA_TWOROW	=47;
	public	const	int	EXTRA_THREE_ROW	=49;
	public	const	int	BOSS_SINGLE	=52;
	public	const	int	BOSS_GOLEM	=53;
	public	const	int	BOSS_TWO_ROW	=54;
	public	const	int	BOSS_THREE_ROW	=56;
}
