/// <summary>
/// Repeats the 0 to 23 enemy numbering of ENEMY_ATK_GROW, with the same names and values, so the
/// three growth lists stay interchangeable only while they are edited together. ENEMY's extra NONE,
/// GOBLINE_R_EX and DGORBIT shift its numbers, and its RICH_R_EX onward have no entry here.
/// </summary>
public class ENEMY_HP_GROW {
	public	const	int	GOBLINE	= 0 ;
	public	const	int	OGRE	= 1 ;
	public	const	int	HARPY	= 2 ;
	public	const	int	SKELETON	= 3 ;
	public	const	int	GOST	= 4 ;
	public	const	int	DRAGON_PUPPY	= 5 ;
	public	const	int	SUCCUBUS	= 6 ;
	public	const	int	GARGOYLE	= 7 ;
	public	const	int	ARACHNE	= 8 ;
	public	const	int	SKELETON_TANK	= 9 ;
	public	const	int	GOBLINE_R	= 10 ;
	public	const	int	MINOTAUR	= 11 ;
	public	const	int	GRIFFON	= 12 ;
	public	const	int	ECHIDNA	= 13 ;
	public	const	int	SHIVA	= 14 ;
	public	const	int	RICH	= 15;
	public	const	int	GOLEM	= 16;
	public	const	int	DRAGON	= 17 ;
	public	const	int	SKELETON_DRAGON	= 18 ;
	public	const	int	DRAGON_GIRL	= 19 ;
	public	const	int	DRAGON_PERSON	= 20 ;
	public	const	int	MINOTAUR_PT	= 21 ;
	public	const	int	MINOTAUR_R_EX	= 22 ;
	public	const	int	GRIFFON_R_EX	= 23 ;
}
