/*
 * Runs the title screen's news panel as a small state machine driven from Update: it fetches the
 * information only when GameCtrl flags it as new, then opens a web view fitted to the device
 * screen. Start only sets the localized labels and puts the state at READ. Update moves READ to
 * READ_WAIT, or straight to NEWS_OPEN when no fetch is needed, then to NEWS_OPEN and MAIN, where
 * it idles. The title buttons are disabled by message when reading starts and enabled again by the
 * close button, which also hides the panel and resets the state so the sequence repeats on the
 * next opening.
 */
using UnityEngine;

/*
 * 新着情報画面
*/
public class TitleNewsManager : MonoBehaviourEx 
{
    /// <summary>
    /// States run in declaration order; READ_WAIT is skipped when nothing new must be fetched, and
    /// MAIN waits until closeNewsInfo sets READ again.
    /// </summary>
    private enum Progress
    {
        READ = 0,
        READ_WAIT,
        NEWS_OPEN,
        MAIN,
    }
    
    // ニュース表示状態
    private Progress progress;
    

    // インフォメーション書き込みマネージャ
    private InfoBrowseManager infoBrowseManager = null;


    /// <summary>
    /// Asked to refresh its new-message indicator once a fetch succeeds.
    /// </summary>
    public InfomationBoxBase announceBox = null;
    public TitleSceneManager titleSceneManager;



    // 初期処理
    void Start () {
        GameCtrl gameCtrl = GameCtrl.Instance;

        // パネルとその内容をセットアップ
        progress = Progress.READ;

        // 閉じるボタン
        Transform closeButton = transform.FindChild("Close1");
        UILabel label = closeButton.FindChild("Label").GetComponent<UILabel>();
        label.text = gameCtrl.getString(STRING.CLOSE);

        // タイトル
        Transform titleTransform = transform.FindChild("Title");
        UILabel titleLabel = titleTransform.GetComponent<UILabel>();
        titleLabel.text = gameCtrl.getString(STRING.TITLE_NEWS_TITLE);
    }
    
    // Update is called once per frame
    void Update () {
        GameCtrl gameCtrl = GameCtrl.Instance;

        switch(progress) {
        case Progress.READ:
            // infomation読み込み開始
            titleSceneManager.SendMessage("setActiveTitleButton", false);

            infoBrowseManager = GetComponent("InfoBrowseManager") as InfoBrowseManager;
            // m_isNewInfomation is cleared only after a successful load, so later openings skip
            // the fetch and go straight to NEWS_OPEN.
            if(gameCtrl.m_isNewInfomation) {
                // インフォメーションの読み込みが必要なら、開始
                infoBrowseManager.startInfoBrowseUpdateRequest();
                progress = Progress.READ_WAIT;
            } else {
                // インフォメーションの読み込み一度成功しているなら、表示
                progress = Progress.NEWS_OPEN;
            }

            break;
        // Polled every frame; the state changes only when isInfoBrowseUpdateSuccess returns true.
        case Progress.READ_WAIT:
            // infomation読み込み終了待ち
            if(infoBrowseManager.isInfoBrowseUpdateSuccess()) {
                // 読み込み完了
                progress = Progress.NEWS_OPEN;

                gameCtrl.m_isNewInfomation = false;

                // 新着情報のメッセージのON/OFFチェック
                announceBox.checkNewMessage();
            }

            break;
        // Lasts one frame, so the web view is opened once per pass.
        case Progress.NEWS_OPEN:
            // WEBビュー起動
            openNewsWebView();

            progress = Progress.MAIN;
            break;
        case Progress.MAIN:
            break;
        }
    }

    // 新着情報画面起動
    void openNewsWebView() {
        GameCtrl gameCtrl= GameCtrl.Instance;

        // 考え方は、PC版で800×480のスペースを、実機では
        // 縦横比を維持しつつ、可能な限り拡大して表示し、余白に画面が隠れるようにしている
        const float baseWidth = 800.0f;
        const float baseHeight = 320.0f;

        // ずれ補正値
        // NOTE: Unityのマージンはスクリーン、HTMLのマージンはウィジェットを動かすことになるので、ちょっとややこしい計算になる
        const float baseCorrectionX = 0.0f;
        const float baseCorrectionY = -10.0f;

        float realWidth = Screen.width;
        float realHeight = Screen.height;
        float pcWidth = gameCtrl.SCREEN_WIDTH;
        float pcHeight = gameCtrl.SCREEN_HEIGHT;

        // NOTE: UnityGuiもUITextureも擬似ワールド座標で考え、サイズを出す

        // 補正値
        float correctionX = baseCorrectionX;
        float correctionY = baseCorrectionY;
        float width = baseWidth;
        float height = baseHeight;

        // With an 800×480 base and a 1024×768 screen the base is wider, so rate = 1.333 × 0.6 =
        // 0.8, height becomes 256 and correctionY becomes -8; width and correctionX stay
        // unchanged.
        if((pcWidth / pcHeight) > (realWidth / realHeight)) {
            // PCの縦横比が実機より大きく、実機のほうが四角いの拡大縮小率は（realWidth / realHeight）／（pcWidth / pcHeight）になる

            float rate = (realWidth / realHeight) * (pcHeight / pcWidth);

            // ウィジェットの大きさを決める（実機での縦横比を計算して等しくする）
            height *= rate;
            correctionY *= rate;
        } else {
            // PCの縦横比のほうが実機より小さく、実機のほうが横長い

            float rate = (realHeight / realWidth) * (pcWidth / pcHeight);

            // ウィジェットの大きさを決める（実機での縦横比を計算して等しくする）
            width *= rate;
            correctionX *= rate;
        }

        // マージン
        // （縦横比が全く同じなら、マージンは全部０になる）
        int marginLeft = (int)((realWidth - (width * (realWidth / pcWidth))) * 0.5f);
        // Each margin is the screen size minus the widget size scaled from base to screen pixels,
        // halved per side; in the example marginLeft is 0 and marginBottom is (768 − 409.6) × 0.5,
        // truncated to 179.
        int marginBottom = (int)((realHeight - (height * (realHeight / pcHeight))) * 0.5f);

        // ずれ補正
        float marginCorrectionX = correctionX * (realWidth / pcWidth);
        float marginCorrectionY = correctionY * (realHeight / pcHeight);
        int marginLeft2 = (int)(marginLeft + marginCorrectionX);
        // Top and bottom both start from marginBottom, so the vertical margins are equal before
        // correction; correctionY -12.8 gives top 166 and bottom 191, moving the view up.
        int marginTop2 = (int)(marginBottom + marginCorrectionY);
        int marginRight2 = (int)(marginLeft - marginCorrectionX);
        int marginBottom2 = (int)(marginBottom - marginCorrectionY);

        gameCtrl.setWebViewMargins(marginLeft2, marginTop2, marginRight2, marginBottom2);
        gameCtrl.setWebViewBackgroundColor(0, 0, 0, 255);
        gameCtrl.openWebView(WebViewData.NEWS_INFORMATION, GameCtrl.WEB_VIEW_STATE.NEWS);

        // 接続中パネルを消す
        gameCtrl.showConnectPanel(false);
    }

    // 新着情報の終了
    void closeNewsInfo() {

        // Deactivating the object stops Update, and the reset to READ makes the sequence start
        // over when it is shown again.
        NGUITools.SetActiveSelf(gameObject, false);

        progress = Progress.READ;
    }
    
    // 閉じるボタンを押したとき
    void onNewsInfoCloseButton() {
        GameCtrl gameCtrl = GameCtrl.Instance;

        //音
        gameCtrl.playSe(SOUND.SE_CANCEL);

        closeNewsInfo();

        // The panel is hidden first, then the web view is closed and the title buttons are enabled
        // again.
        GameCtrl.Instance.closeWebView();

        // タイトルボタンのアクティブ
        titleSceneManager.SendMessage("setActiveTitleButton", true);


    }
}
