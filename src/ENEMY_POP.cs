/// <summary>
/// Eight slot numbers without gaps, from LEVEL at 0 through BOSS_BGM at 7.
/// </summary>
public class ENEMY_POP
{
	public	const	int	LEVEL	=0 ;
	public	const	int	RATE	=1 ;
	public	const	int	FORMATION	=2 ;
	public	const	int	SINGLE	=3 ;
	public	const	int	ENEMY	=4 ;
	public	const	int	BOSS	=5 ;
	public	const	int	EXTRA	=6 ;
	public	const	int	BOSS_BGM	=7 ;
}
