/// <summary>
/// Defines slot numbers 0 to 16 for an enemy's kind, objects, flags and stats. It then defines
/// enemy kind codes 0 to 34, with NONE at 0.
/// </summary>
public class ENEMY {
	public	const	int	TYPE 	=0 ;
	public	const	int	GAME_OBJ	=1 ;
	public	const	int	BULLET_OBJ	=2 ;
	public	const	int	SUMMON	=3 ;
	public	const	int	IS_FLIGHT	=4 ;
	public	const	int	REGIST_KNOCKBACK	=5 ;
	public	const	int	GROW_IDX	=6 ;

	/// <summary>
	/// Stats come in base and _UP pairs from HP at 7 to ATK_SPD_UP at 14, with each _UP slot one
	/// above its base. GOLD and EXP end the slots at 15 and 16.
	/// </summary>
	public	const	int	HP 	=7 ;
	public	const	int	HP_UP	=8 ;
	public	const	int	SPEED	=9 ;
	public	const	int	SPEED_UP	=10 ;
	public	const	int	ATK	=11 ;
	public	const	int	ATK_UP	=12 ;
	public	const	int	ATK_SPD	=13 ;
	public	const	int	ATK_SPD_UP	=14 ;
	public	const	int	GOLD	=15 ;
	public	const	int	EXP	=16 ;
	/// <summary>
	/// Kind codes restart at 0 and share values with the slots; NONE and TYPE are both 0.
	/// </summary>
	public	const	int	NONE	= 0 ;
	public	const	int	GOBLINE	= 1 ;
	public	const	int	OGRE	 = 2 ;
	public	const	int	HARPY	= 3 ;
	public	const	int	SKELETON	= 4 ;
	public	const	int	GOST	 = 5 ;
	public	const	int	DRAGON_PUPPY	= 6 ;
	public	const	int	SUCCUBUS= 7 ;
	public	const	int	GARGOYLE	 = 8 ;
	public	const	int	ARACHNE = 9 ;
	public	const	int	SKELETON_TANK	= 10 ;
	public	const	int	GOBLINE_R = 11 ;
	public	const	int	GOBLINE_R_EX = 12 ;
	public	const	int	DGORBIT = 13 ;
	public	const	int	MINOTAUR = 14 ;
	public	const	int	GRIFFON = 15 ;
	public	const	int	ECHIDNA = 16 ;
	public	const	int	SHIVA = 17 ;
	public	const	int	RICH = 18 ;
	public	const	int	GOLEM = 19 ;
	public	const	int	DRAGON	= 20 ;
	public	const	int	SKELETON_DRAGON = 21 ;
	public	const	int	DRAGON_GIRL = 22 ;
	public	const	int	DRAGON_PERSON = 23 ;
	public	const	int	MINOTAUR_PT = 24 ;
	public	const	int	MINOTAUR_R_EX = 25 ;
	public	const	int	GRIFFON_R_EX = 26 ;
	/// <summary>
	/// RICH_R_EX to MINOTAUR_R_EX2, numbered 27 to 34, have no same-named entry in the growth
	/// lists, which end at GRIFFON_R_EX.
	/// </summary>
	public	const	int	RICH_R_EX = 27 ;
	public	const	int	SKELETON_DRAGON_R_EX = 28 ;
	public	const	int	GOLEM_R_EX = 29 ;
	public	const	int	ECHIDNA_R_EX = 30 ;
	public	const	int	SHIVA_R_EX = 31 ;
	public	const	int	GOBLINE_R_EX2 = 32 ;
	public	const	int	DRAGON_R_EX = 33 ;
	public	const	int	MINOTAUR_R_EX2 = 34 ;
}
