/// <summary>
/// Repeats GROWTH's 17 growth item numbers, 0 to 16 with the same names. A number taken from one
/// class picks the same item in the other only while both lists stay identical.
/// </summary>
public class GROWTH_RATE
{
	public	const	int	PLAYER_HP	=0 ;		//　メインキャラの最大ＨＰ
	public	const	int	PLAYER_MP	=1 ;		//　メインキャラの最大ＭＰ
	public	const	int	PLAYER_ATK	=2 ;		//　メインキャラの攻撃力
	public	const	int	PLAYER_SPEED	=3 ;		//　メインキャラの攻撃スピード

	public	const	int	PLAYER_NOCK_BACK	=4 ;		//　ノックバック力
	public	const	int	PLAYER_CRITICAL	=5 ;		//　クリティカル率
	public	const	int	PLAYER_MULTI	=6 ;		//　複数打ち率
	public	const	int	PLAYER_EXP_BONUS	=7 ;
	public	const	int	MAGIC_ALL	=8 ;
	public	const	int	MAGIC_SHORT	=9 ;
	public	const	int	MAGIC_MIDDLE	=10 ;
	public	const	int	MAGIC_LARGE	=11 ;
	public	const	int	TOWER_STATUS	=12 ;
	public	const	int	TOWER_ATTACK_1	=13 ;
	public	const	int	TOWER_ATTACK_2	=14 ;
	public	const	int	TRAP_ATK	=15 ;
	public	const	int	TRAP_DECREASE_SPEED	=16 ;
}
