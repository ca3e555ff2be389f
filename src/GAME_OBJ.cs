/// <summary>
/// FNAME is slot 0. The other constants are object type codes 0 to 54 with no gaps, grouped as
/// field pieces 1 to 6, magic 7 to 11, enemies 12 to 33, BULLET through GDG_FIRE at 34 to 53, and
/// FATAL_MESSAGE at 54.
/// </summary>
public class GAME_OBJ
{

	public	const	int	FNAME		=0 ;		//　ゲームオブジェクトファイル名

	public	const	int	NONE 		=0 ;		//　ゲームオブジェクトタイプＮＯＮＥ
	public	const	int	PLAYER		=1 ;		//　ゲームオブジェクトタイプＰＬＡＹＥＲ
	public	const	int	WALL		=2 ;		//　ゲームオブジェクトタイプＷＡＬＬ
	public	const	int	TOWER_BOTTOM=3 ;		//　ゲームオブジェクトタイプＴＯＷＥＲ＿ＢＯＴＴＯＭ
	public	const	int	TOWER_TOP	=4 ;		//　ゲームオブジェクトタイプＴＯＷＥＲ＿ＴＯＰ
	public	const	int	BACKGROUND	=5 ;		//　ゲームオブジェクトタイプＢＡＣＫＧＲＯＵＮＤ
	public	const	int	TRAP		=6 ;		//　ゲームオブジェクトタイプＴＲＡＰ

	public	const	int	MAGICTARGET	=7 ;
	public	const	int	FIREBALL	=8 ;
	public	const	int	ICE			=9 ;
	public	const	int	WIND		=10 ;
	public	const	int	MAGIC_BOMB		=11 ;

	/// <summary>
	/// Enemy codes here do not follow ENEMY's order, because SKELETON_TANK comes before SUCCUBUS.
	/// ENEMY.GOBLINE 1 maps to 12 (plus 11), but ENEMY.SUCCUBUS 7 maps to 19 (plus 12), so no
	/// single offset converts between the two.
	/// </summary>
	public	const	int	GOBLINE	=12 ;
	public	const	int	OGRE	=13 ;
	public	const	int	HARPY	=14 ;
	public	const	int	SKELETON	=15 ;
	public	const	int	GOST	=16 ;
	public	const	int	DRAGON_PUPPY	=17 ;
	public	const	int	SKELETON_TANK	=18 ;
	public	const	int	SUCCUBUS	=19 ;
	public	const	int	GARGOYLE	=20 ;
	public	const	int	ARACHNE	=21 ;
	public	const	int	GOBLINE_R	=22 ;
	public	const	int	MINOTAUR	=23 ;
	public	const	int	GRIFFON	=24 ;
	public	const	int	ECHIDNA	=25 ;
	public	const	int	GOLEM	=26 ;
	public	const	int	SHIVA	=27 ;
	public	const	int	RICH	=28 ;
	public	const	int	SKELETON_DRAGON	=29 ;
	public	const	int	DRAGON_GIRL	=30 ;
	public	const	int	DRAGON	=31 ;
	public	const	int	DRAGON_PERSON	=32 ;
	public	const	int	DGORBIT	=33 ;

	public	const	int	BULLET	=34 ;
	public	const	int	TOWER_BULLET_RED	=35 ;
	public	const	int	TOWER_BULLET_BLUE	=36 ;
	public	const	int	TOWER_BULLET_GREEN	=37 ;
	public	const	int	FEATHER	=38 ;
	public	const	int	BLUE_FIRE	=39 ;
	public	const	int	RED_FIRE	=40 ;
	public	const	int	SPIDER_LINE	=41 ;
	public	const	int	HEART	=42 ;
	public	const	int	SKELETON_HEAD	=43 ;
	public	const	int	SOUL	=44 ;
	public	const	int	BLADE	=45 ;
	public	const	int	SHIVA_ICE	 =46 ;
	public	const	int	GRIFFON_BREATH	 =47 ;
	public	const	int	FIREBREATH	 =48 ;
	public	const	int	FLAMEBALL	 =49 ;
	public	const	int	DG_LASER	 =50 ;
	public	const	int	DG_BLAST	 =51 ;

	public	const	int	DG_FIRE	 =52 ;
	public	const	int	GDG_FIRE	 =53 ;


	/// <summary>
	/// This is the last code, so a new type would take 55.
	/// </summary>
	public	const	int	FATAL_MESSAGE	 =54 ;
}
