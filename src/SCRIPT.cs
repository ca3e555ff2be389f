/// <summary>
/// Columns of a script line: the command, up to two arguments, and Japanese and English text.
/// </summary>
public class SCRIPT
{
	//	スロット定義
	public	const	int	COM	=0 ;			//　スクリプトコマンド名
	public	const	int	ARG_1	=1 ;			//　引数１
	public	const	int	ARG_2	=2 ;			//　引数２
	public	const	int	TEXT	=3 ;			//　本文
	public	const	int	TEXT_ENG	=4 ;			//　本文（ＥＮＧ）
}
