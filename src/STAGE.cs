/// <summary>
/// Eight slot numbers with no gaps, from LEVEL at 0 through COPY at 7.
/// </summary>
public class STAGE
{
	public		const	int	LEVEL 				=0 ;		//　ステージレベル
	public		const	int	FULL_TIME			=1 ;		//　終了までの時間
	public		const	int	ZAKO_SINGLE_INTERVAL=2 ;		//　ザコ出現間隔
	public		const	int	ZAKO_INTERVAL		=3 ;

	public		const	int	BOSS_INTERVAL		=4 ;
	public		const	int	EXTRA_INTERVAL		=5 ;
	public		const	int	FIELD_IDX			=6 ;		//　フィールドインデックス
	public		const	int	COPY				=7 ;		//　コピー
}
