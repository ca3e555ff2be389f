/// <summary>
/// WebViewのURLを管理するクラス
/// </summary>
public class WebViewData
{
    /// <summary>
    /// 特定商取引法に基づく表記
    /// </summary>
    public const string TOKUSYOUHOU_URL_SMALL = "http://game.example/web/specialized_commercial_code_s.php";

    /// <summary>
    /// 特定商取引法に基づく表記
    /// </summary>
    public const string TOKUSYOUHOU_URL_LARGE = "http://game.example/web/specialized_commercial_code_l.php";

    /// <summary>
    /// 資金決済法に基づく表示
    /// </summary>
    public const string SIKINKESSAIHOU_URL_SMALL = "http://game.example/web/fund_settlement_law_s.php";

    /// <summary>
    /// 資金決済法に基づく表示
    /// </summary>
    public const string SIKINKESSAIHOU_URL_LARGE = "http://game.example/web/fund_settlement_law_l.php";

    /// <summary>
    /// 使用許諾書 Android
    /// </summary>
    public const string EULA_URL_ANDROID = "http://game.example/web/eula_a.php";

    /// <summary>
    /// 使用許諾書 iOS
    /// </summary>
    public const string EULA_URL_IOS = "http://game.example/web/eula_i.php";

    /// <summary>
    /// メンテナンス中のURL
    /// </summary>
    public const string MAINTENANCE_URL = "http://game.example/web/maintenance.php";

    /// <summary>
    /// アカウントが利用停止中のURL
    /// </summary>
    public const string ACCOUNT_STOP_URL = "http://game.example/web/account_stop.php";

    /// <summary>
    /// アカウントが無効時のURL
    /// </summary>
    public const string ACCOUNT_INVALID_URL = "http://game.example/web/account_invalid.php";

    /// <summary>
    /// ゲームバージョンの更新確認をWEBページで行う
    /// </summary>
    public const string GAME_UPDATE_VERSION = "http://game.example/web/check_game_version.php";
    
    /// <summary>
    /// ゲームお知らせ機能
    /// </summary>
    public const string NEWS_INFORMATION = "http://game.example/web/news.php";
}
