/// <summary>
/// Names two slots: RATE at 0 and NUM at 1.
/// </summary>
public class ENEMY_COPY {
	public	const	int	RATE	=0 ;
	public	const	int	NUM	=1 ;

}
