/// <summary>
/// FNAME is slot 0. The rest are sound codes 0 to 22: NONE at 0, music 1 to 3, jingles 4 to 6 and
/// effects 7 to 22.
/// </summary>
public class SOUND
{
	public	const	int	FNAME		=0 ;		//　ＢＧＭファイル名
	public	const	int	NONE		=0 ;		//　無し
	public	const	int	BGM_TITLE		=1 ;
	public	const	int	BGM_FIELD		=2 ;
	public	const	int	BGM_BOSS		=3 ;
	/// <summary>
	/// This shares the value 1 with BGM_TITLE, so the two cannot be told apart at run time.
	/// </summary>
	public	const	int	BGM_PROLOGUE		=1 ;		//　プロローグ（タイトルと同じ曲）
	public	const	int	JG_CLEAR		=4 ;
	public	const	int	JG_GAMEOVER		=5 ;
	public	const	int	JG_START		=6 ;
	public	const	int	SE_OK		=7 ;
	public	const	int	SE_CANCEL		=8 ;
	public	const	int	SE_SKILL_MAX		=9 ;
	public	const	int	SE_USE_SKILL_A		=10 ;
	public	const	int	SE_USE_SKILL_A2		=11 ;
	public	const	int	SE_USE_SKILL_B		=12 ;
	public	const	int	SE_USE_SKILL_B2		=13 ;
	public	const	int	SE_USE_SKILL_C		=14 ;
	public	const	int	SE_USE_SKILL_C2		=15 ;
	public	const	int	SE_USE_SKILL_D		=16 ;
	public	const	int	SE_PLAYER_ATTACK		=17 ;
	public	const	int	SE_ENEMY_ATTACK		=18 ;
	public	const	int	SE_PLAYER_DAMAGE		=19 ;
	public	const	int	SE_ENEMY_DAMAGE		=20 ;
	public	const	int	SE_EQUIPED_BUY		=21 ;
	public	const	int	SE_EXPUP		=22 ;


}
