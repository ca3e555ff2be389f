/// <summary>
/// Slots TARGET, FORMATION and RATE take 0 to 2. Target codes form a separate set starting at NONE
/// = 0, with uneven steps such as 1, 5, 7 and 9.
/// </summary>
public class ENEMY_SUMMON
{
	public	const	int	TARGET	=0;	//　ターゲット
	public	const	int	FORMATION	=1;
	public	const	int	RATE	=2;
	
		
	//	ターゲットＣｏｄｅ
	public	const	int	NONE	=0;
	public	const	int	GOBLINE_R	=1;
	public	const	int	GOBLINE_R_EX	=5;
	public	const	int	MINOTAUR_R_EX	=7;
	public	const	int	MINOTAUR_PT	=9;
	public	const	int	MINOTAUR_00	=13;
	public	const	int	GRIFFON_00	=18;
	public	const	int	RICH_00	=22;
	public	const	int	DRAGON_00	=27;	
	public	const	int	SKELETON_DRAGON_00	=30;	
	public	const	int	ECHIDNA_00	=36;	
}
