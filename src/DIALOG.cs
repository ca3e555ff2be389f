/// <summary>
/// Defines two separate numberings: slot numbers 0 to 9 for a dialog's title, body, type, button
/// count and button labels with English counterparts, and dialog ids 0 to 48. The two sets overlap
/// in value, so APP_EXIT and TITLE are both 0, and only the place a number is used tells them
/// apart.
/// </summary>
public class DIALOG {
	//	スロット指定（日本語）
	public const int	TITLE	     		= 0;
	/// <summary>
	/// Title and body alternate between the plain slot and its English slot, so each English slot
	/// is its plain slot plus one.
	/// </summary>
	public const int	TITLE_EN    		= 1;
	public const int	TEXT      		= 2;
	public const int	TEXT_EN	    		= 3;
	public const int	TYPE       		= 4;
	public const int	BUTTON_NUM		= 5;
	/// <summary>
	/// Button labels are not interleaved because both plain labels come first. The English label of
	/// BUTTON_n therefore sits two slots later: BUTTON_1 at 6 pairs with BUTTON_1_EN at 8.
	/// </summary>
	public const int	BUTTON_1	    		= 6;
	public const int	BUTTON_2	    		= 7;
	public const int	BUTTON_1_EN    	= 8;
	public const int	BUTTON_2_EN    	= 9;
	/// <summary>
	/// Dialog ids restart at 0 and run to ADDRESS_BOOK at 48 with no gaps or repeats, giving 49
	/// ids.
	/// </summary>
	public const int	APP_EXIT	    		= 0;       //終了通知ダイアログ
	public const int	SESSION_ERROR 		= 1;       //エラー表示
	public const int	CONNECT_FAILED		= 2;       //リトライ通知
	public const int	CONNECT_ERROR		= 3;       //タイトル戻し選択
	public const int	CONNECT_FAILED_FORCE	= 4;       //サーバーエラー
	public const int	CONNECT_ERROR_TITLE_BACK= 5;       //エラータイトル戻し選択
	public const int	CONNECT_ERROR_EXIT	= 6;       //アプリ終了選択
	public const int	INPUT_ERROR		= 7;       //入力エラー
	public const int	INPUT_INVALID_PASSWORD	= 8;       //パスワードチェックエラー
	public const int	INPUT_INVALID_MAIL	= 9;       //メールチェックエラー
	public const int	REGIST		       	= 10;      //登録情報入力選択
	public const int	REGIST_INPUT	       	= 11;      //登録情報入力
	public const int	USER_REGIST	       	= 12;      //登録情報チェック
	public const int	USER_REGIST_SUCCESS    	= 13;
	public const int	USER_REGIST_FAILED     	= 14;
	public const int	REGIST_COMPLETE	       	= 15;      //登録完了
	public const int	RESUME_DATA	       	= 16;      //引継ぎ情報入力選択
	public const int	RESUME_DATA_INPUT	= 17;      //引継ぎ情報入力
	public const int	RESUME_DATA_COMPLETE	= 18;      //引継ぎ情報入力完了
	public const int	RESUME_DATA_NODATA	= 19;      //引継ぎ情報なし
	public const int	BUY_CRYSTAL		= 20;      //クリスタル購入
	public const int	BUY_CRYSTAL_SUCCESS	= 21;      //クリスタル購入完了
	public const int	BUY_CRYSTAL_NOSUPPORT	= 22;      //クリスタル購入失敗
	public const int	BUY_CRYSTAL_MAX		= 23;      //クリスタル最大表示
	public const int	BUY_CRYSTAL_CACEL	= 24;      //クリスタルキャンセル
	public const int	FIRST_PLAY		= 25;
	public const int	REGIST_REQUIRE		= 26;
	public const int	NOT_REGISTED		= 27;
	public const int	CANNOT_USE		= 28;
	public const int	NOW_REGISTED		= 29;
	public const int	NOT_READY_ITEM		= 30;
	public const int	NOW_TUTORIAL		= 31;
	public const int	DATE_CHANGED		= 32;
	public const int	NEW_PRESENTS		= 33;
	public const int	GUARDIAN_AGREE		= 34;
	public const int	SHOW_ID			= 35;
	public const int	ANNOUNCE		= 36;
	public const int	ANNOUNCE_COMPLETE	= 37;
	public const int	RESET_PASSWORD	= 38;
	public const int	RESET_PASSWORD_COMPLETE	= 39;
	public const int	CHANGE_MAIL	= 40;
	public const int	CHANGE_MAIL_COMPLETE	= 41;
	public const int	CHANGE_PASSWORD	= 42;
	public const int	CHANGE_PASSWORD_COMPLETE	= 43;
	public const int	PUSH_NOTIFICATION	= 44;
	public const int	PUSH_NOTIFICATION_COMPLETE	= 45;
	public const int	NEED_LOGIN	= 46;
	public const int	ADDRESS_BOOK	= 47;
	public const int	ADDRESS_BOOK_COMPLETE	= 48;

}
