/*
 * Runs the option screen through a phase machine in Update and a set of button handlers that share
 * GameCtrl.Instance for sound, save data, dialogs and the web view. Setup in start fills the
 * labels and crystal counts and subscribes the radio buttons, and onResume repeats it. Sub-panels
 * open one at a time, tracked in openFrontWindow, and the EULA web view is tracked by
 * isLicenceWebViewOpen; the main-screen handlers return early while either is set. Opening the
 * licence sets LICENCE_LOAD, and Update shows the licence panel once the page has loaded.
 */
using UnityEngine;

public class OptionSceneManager : BaseSceneManager {
    public enum PHASE {
        NONE = 0,
        SHOW_AD,
        MAIN,
        LICENCE_LOAD,
        LICENCE_SHOW,

        MAX
    };

    public GameObject panelGUI;
    public GameObject panelShowCrystal;
    public GameObject panelInquiry;
    public GameObject panelAccountSetting;

    public GameObject guiScrollBar;

    public RadioButton buttonBgm;
    public RadioButton buttonSe;
    public RadioButton buttonNotification;
    public RadioButton buttonAnnounce;

    /// <summary>
    /// The one sub-panel currently shown, or null for the main list; procBack hides it, and the
    /// open handlers refuse to open another while it is set.
    /// </summary>
    GameObject openFrontWindow;

    // EULAを開いているか
    bool isLicenceWebViewOpen;

    // 問い合わせマネージャー
    OptionInquiryManager inquiryManager;

    void Awake() {
        base.onAwake();

        init(false);
    }

    void Start() {
        GameCtrl lGameCtrl = GameCtrl.Instance;

        lGameCtrl.createCacheScene(GameCtrl.SCENE.OPTION, gameObject, false);

        start();
    }

    // Update is called once per frame
    protected override void Update() {
        base.Update();

        GameCtrl gameCtrl = GameCtrl.Instance;

        switch ( (PHASE)m_CurrentPhase ) {
        case PHASE.NONE:            // 初期化
            changePhase((int)PHASE.SHOW_AD);
            break;
        case PHASE.SHOW_AD:         // 広告表示
            // シーン切り替え中ではない場合
            if ( gameCtrl.isSceneChanging() == false ) {
                gameCtrl.showFamilyAd(FamilyAdData.FADE_TYPE.FADE_TYPE_BANNER, true);
                // The first entry and every return from the licence view both pass through
                // SHOW_AD, so the banner is shown again each time.
                changePhase((int)PHASE.MAIN);
            }
            break;
        case PHASE.LICENCE_LOAD:    // EULA読込
            // All four must hold: the web view is open for the licence, its page has finished
            // loading and the licence panel is not yet active, so the panel is activated only
            // once.
            if ( gameCtrl.m_IsWebViewOpen == true && gameCtrl.getWebViewState() == GameCtrl.WEB_VIEW_STATE.END_USER_LICENSE_AGREEMENT
                && gameCtrl.m_IsWebViewLoading == false && gameCtrl.m_LicensePanel.activeSelf == false ) {
                NGUITools.SetActiveSelf(gameCtrl.m_LicensePanel, true);

                // Agree and disagree are hidden here, so on this screen the licence panel shows
                // the text without asking for a choice.
                GameObject lAgreeCheck = gameCtrl.m_LicensePanel.transform.FindChild("ButtonAgree").gameObject;
                lAgreeCheck.SetActive(false);
                GameObject lDisagreeCheck = gameCtrl.m_LicensePanel.transform.FindChild("ButtonDisagree").gameObject;
                lDisagreeCheck.SetActive(false);
                changePhase((int)PHASE.LICENCE_SHOW);
            }
            break;
        case PHASE.LICENCE_SHOW:    // EULA表示
            // Covers the web view being closed by something other than procBack, which already
            // clears the flag and changes the phase itself.
            if ( gameCtrl.m_IsWebViewOpen == false ) {
                isLicenceWebViewOpen = false;
                changePhase((int)PHASE.SHOW_AD);
            }
            break;
        // MAIN does nothing per frame; the screen is driven by the button handlers.
        case PHASE.MAIN:            // メイン処理

            break;
        }	// switch ( (PHASE)m_CurrentPhase )
    }	// protected override void Update()

    // ユーザー登録チェック成功通知
    void onUserRegistCheckSuccess() {
        // start only activates one of these two entries and never hides the other, so this swap is
        // what removes the registration entry after registration succeeds.
        GameObject lOptionOtherInfo = panelGUI.transform.FindChild("OptionOtherInfo").gameObject;

        GameObject lUserRegistCheck = lOptionOtherInfo.transform.FindChild("01_UserRegist").gameObject;
        GameObject lAccountSettingCheck = lOptionOtherInfo.transform.FindChild("01_AccountSetting").gameObject;

        lUserRegistCheck.SetActive(false);
        lAccountSettingCheck.SetActive(true);
    }

    void OnApplicationPause(bool pauseStatus) {
        if ( pauseStatus == true ) {	// アプリケーションが止められた時
            return;
        }

        GameCtrl gameCtrl = GameCtrl.Instance;

        // Runs only when the app comes back from a pause: a pending registration request is
        // checked again.
        if ( gameCtrl.m_IsUserRegistRequest == true ) {
            gameCtrl.startCheckUserRegist();
        }

        // inquiryManager is set only in start(); before that no mail can have been sent.
        if ( inquiryManager != null && inquiryManager._isSendMail ) {
            GameCtrl.Instance.changeScene(GameCtrl.SCENE.TITLE);
        }
    }

    void OnDestroy() {
        // Removes the four handlers added in start and onAccountSettingButton, so the radio
        // buttons keep no reference to this destroyed component.
        buttonBgm._onSelect -= onSelectBgmButton;
        buttonSe._onSelect -= onSelectSeButton;
        buttonNotification._onSelect -= onSelectNotificationButton;
        buttonAnnounce ._onSelect -= onSelectAnnounceButton;
    }

    /// <summary>
    /// On resume, start() runs again, and adds each button handler once more after removing it.
    /// </summary>
    void init(bool is_resume) {
        // ステートの初期化
        changePhase((int)PHASE.NONE);

        // Clearing these makes procBack and the button guards treat the screen as showing the main
        // list.
        openFrontWindow = null;
        // EULAを開いているかどうか
        isLicenceWebViewOpen = false;

        if ( is_resume == true ) {
            start();
        }
    }

    void start() {
        Transform lTransform;
        UILabel lLabel;
        GameCtrl lGameCtrl = GameCtrl.Instance;

        // 最大表示数の取得
        int lMaxNum = GameCtrl.Instance.getNumDefine(GAME_DEFINE.CRYSTAL_MAX);
        // 個数の表示
        int lNum = 0;
        lTransform = panelShowCrystal.transform.FindChild("CrystalBuy");
        lLabel = lTransform.FindChild("Num").GetComponent<UILabel>();
        // ゲーム内データから取得
        lNum = lGameCtrl.m_GameSaveData.getCrystal(GameSaveData.MONEY_TYPE.PAY);
        // Both counts are capped for display only: with a maximum of 999 and 1500 stored paid
        // crystals, the label shows 999 and the saved value is left as it is.
        if ( lNum > lMaxNum ) {     // 最大表示数を超えている場合
            lNum = lMaxNum;
        }
        lLabel.text = lNum.ToString();

        lTransform = panelShowCrystal.transform.FindChild("CrystalPresent");
        lLabel = lTransform.FindChild("Num").GetComponent<UILabel>();
        // ゲーム内データから取得
        lNum = lGameCtrl.m_GameSaveData.getCrystal(GameSaveData.MONEY_TYPE.FREE);
        if ( lNum > lMaxNum ) {     // 最大表示数を超えている場合
            lNum = lMaxNum;
        }
        lLabel.text = lNum.ToString();

        // ユーザー登録確認と表示切り替え
        lTransform = panelGUI.transform.FindChild("OptionOtherInfo");
        // Only one entry is activated, chosen by registration state; onUserRegistCheckSuccess and
        // onResumeGameData switch to the account setting entry later.
        if ( lGameCtrl.m_GameSaveData.m_IsUserRegist == false ) {
            lTransform = lTransform.FindChild("01_UserRegist");
            lTransform.gameObject.SetActive(true);
        }
        else {
            lTransform = lTransform.FindChild("01_AccountSetting");
            lTransform.gameObject.SetActive(true);
        }

        // 各種文言GUIの設定
        lTransform =  panelGUI.transform.FindChild("OptionContextLabel");
        lLabel = lTransform.FindChild("03_NotificationLabel").GetComponent<UILabel>();
        lLabel.text = lGameCtrl.getString(STRING.OPTION_NOTFICATION);

        // アカウント設定
        Transform lAccountSettingTransform = panelAccountSetting.transform.FindChild("OptionContextLabel");
        lLabel = lAccountSettingTransform.FindChild("01_ChangeMailLabel").GetComponent<UILabel>();
        lLabel.text = lGameCtrl.getString(STRING.OPTION_CHANGE_MAIL);
        lLabel = lAccountSettingTransform.FindChild("02_PasswordResetLabel").GetComponent<UILabel>();
        lLabel.text = lGameCtrl.getString(STRING.OPTION_RESET_PASSWORD);
        lLabel = lAccountSettingTransform.FindChild("03_AnnounceLabel").GetComponent<UILabel>();
        lLabel.text = lGameCtrl.getString(STRING.OPTION_ANNOUNCE);

        lAccountSettingTransform = panelAccountSetting.transform.FindChild("OptionContextButton");
        lTransform = lAccountSettingTransform.FindChild("01_ChangeMail");
        lLabel = lTransform.FindChild("Label").GetComponent<UILabel>();
        lLabel.text = lGameCtrl.getString(STRING.OPTION_BUTTON_CHANGE);
        lTransform = lAccountSettingTransform.FindChild("02_PasswordReset");
        lLabel = lTransform.FindChild("Label").GetComponent<UILabel>();
        lLabel.text = lGameCtrl.getString(STRING.OPTION_BUTTON_RESET);

        // 購入お持ちクリスタル残高を見るの各種文言設定
        lTransform = panelShowCrystal.transform.FindChild("CrystalBuy");
        lLabel = lTransform.FindChild("NameLabel").GetComponent<UILabel>();
        lLabel.text = lGameCtrl.getString(STRING.OPTION_CRYSTAL_BUY);
        lLabel = lTransform.FindChild("Unit").GetComponent<UILabel>();
        lLabel.text = lGameCtrl.getString(STRING.UNIT);
        lTransform = panelShowCrystal.transform.FindChild("CrystalPresent");
        lLabel = lTransform.FindChild("NameLabel").GetComponent<UILabel>();
        lLabel.text = lGameCtrl.getString(STRING.OPTION_CRYSTAL_FREE);
        lLabel = lTransform.FindChild("Unit").GetComponent<UILabel>();
        lLabel.text = lGameCtrl.getString(STRING.UNIT);

        buttonBgm.setEnable(lGameCtrl.m_IsBgm);
        // Removing before adding keeps exactly one subscription; removing a handler that is not
        // subscribed does nothing, so the first call works as well.
        buttonBgm._onSelect -= onSelectBgmButton;
        buttonBgm._onSelect += onSelectBgmButton;
        buttonSe.setEnable(lGameCtrl.m_IsSound);
        buttonSe._onSelect -= onSelectSeButton;
        buttonSe._onSelect += onSelectSeButton;
        buttonNotification.setEnable(lGameCtrl.m_GameSaveData.m_PushNotification);
        buttonNotification._onSelect -= onSelectNotificationButton;
        buttonNotification._onSelect += onSelectNotificationButton;

        // procBack calls into this once a sub-panel is open, which requires start to have run
        // first.
        inquiryManager = panelInquiry.GetComponent<OptionInquiryManager>();

        m_Init = true;
    }

    public override void onSuspend() {
        base.onSuspend();
    }
    
    public override void onResume() {
        base.onResume();
        init(true);
    }

    /// <summary>
    /// 戻るボタンが押下された際のイベント
    /// </summary>
    void onBackButton() {
        // 効果音再生
        GameCtrl.Instance.playSe(SOUND.SE_CANCEL);

        procBack();
    }

    void procBack() {
        // EULA開いているか
        if ( isLicenceWebViewOpen == true ) {
            GameCtrl lGameCtrl = GameCtrl.Instance;
            
            isLicenceWebViewOpen = false;
            
            lGameCtrl.closeWebView();
            NGUITools.SetActiveSelf(lGameCtrl.m_LicensePanel, false);
            // Also while the page is still loading, the screen goes back to showing the banner.
            changePhase((int)PHASE.SHOW_AD);
        }
        else if ( openFrontWindow == null ) {
            GameCtrl.Instance.changeScene(GameCtrl.SCENE.TITLE);
        }
        else if ( !inquiryManager.isOpenInputView() ) {
            // Resetting and re-enabling the TweenScale before deactivation leaves it ready to
            // replay from its start the next time the window is activated.
            TweenScale lTween = openFrontWindow.GetComponent("TweenScale") as TweenScale;
            lTween.Reset();
            lTween.enabled = true;

            openFrontWindow.SetActive(false);
            openFrontWindow = null;

            // The scroll bar is hidden whenever a sub-panel opens and is restored only here.
            guiScrollBar.SetActive(true);
        }
    }

    void onResumeGameData() {
        GameCtrl lGameCtrl = GameCtrl.Instance;

        // ユーザー登録確認＆表示切り替え
        GameObject lOptionOtherInfo = panelGUI.transform.FindChild("OptionOtherInfo").gameObject;

        GameObject lUserRegistCheck = lOptionOtherInfo.transform.FindChild("01_UserRegist").gameObject;
        GameObject lAccountSettingCheck = lOptionOtherInfo.transform.FindChild("01_AccountSetting").gameObject;

        lUserRegistCheck.SetActive(false);
        lAccountSettingCheck.SetActive(true);

        // Besides the registration swap, the notification toggle is re-read from save data.
        buttonNotification.setEnable(lGameCtrl.m_GameSaveData.m_PushNotification);
    }

    void onUserRegistButton() {
        GameCtrl lGameCtrl = GameCtrl.Instance;

        // Same guard as the other main-screen buttons: while a sub-panel or the licence view is
        // open, the press is ignored without a sound.
        if ( openFrontWindow != null || isLicenceWebViewOpen == true ) return;

        lGameCtrl.playSe(SOUND.SE_OK);
        lGameCtrl.openUserRegistDialog();
    }

    void onAccountSettingButton() {
        GameCtrl lGameCtrl = GameCtrl.Instance;

        if ( openFrontWindow != null || isLicenceWebViewOpen == true ) return;

        lGameCtrl.playSe(SOUND.SE_OK);

        panelAccountSetting.SetActive(true);
        openFrontWindow = panelAccountSetting;
        // The announce toggle is read and subscribed here rather than in start, each time the
        // panel opens; the remove-then-add pair keeps a single subscription.
        buttonAnnounce.setEnable(lGameCtrl.m_IsAnnounce);
        buttonAnnounce._onSelect -= onSelectAnnounceButton;
        buttonAnnounce._onSelect += onSelectAnnounceButton;

        guiScrollBar.SetActive(false);
    }

    void onPossessionCrystalButton() {
        GameCtrl lGameCtrl = GameCtrl.Instance;

        if ( openFrontWindow != null || isLicenceWebViewOpen == true ) return;

        lGameCtrl.playSe(SOUND.SE_OK);

        panelShowCrystal.SetActive(true);
        openFrontWindow = panelShowCrystal;

        guiScrollBar.SetActive(false);
    }

    /// <summary>
    /// データ引継ぎボタンが押下された際のイベント
    /// </summary>
    void onDataResumeButton() {
        GameCtrl lGameCtrl = GameCtrl.Instance;

        if ( openFrontWindow != null || isLicenceWebViewOpen == true ) return;

        lGameCtrl.playSe(SOUND.SE_OK);

        lGameCtrl.showDialog(DIALOG.RESUME_DATA, GameCtrl.DIALOG_PHASE.RESUMEDATA_CAUTION);
    }
    
    void onInquiryButton() {
        GameCtrl lGameCtrl = GameCtrl.Instance;

        if ( openFrontWindow != null || isLicenceWebViewOpen == true ) return;

        lGameCtrl.playSe(SOUND.SE_OK);

        panelInquiry.SetActive(true);
        openFrontWindow = panelInquiry;

        guiScrollBar.SetActive(false);
    }

    void onShowIdButton() {
        GameCtrl lGameCtrl = GameCtrl.Instance;

        if ( openFrontWindow != null || isLicenceWebViewOpen == true ) return;

        lGameCtrl.playSe(SOUND.SE_OK);

        lGameCtrl.setDialogText(lGameCtrl.m_DragonID);
        lGameCtrl.showDialog(DIALOG.SHOW_ID, GameCtrl.DIALOG_PHASE.NONE);
    }
    
    void onShowLicenceButton() {
        GameCtrl lGameCtrl = GameCtrl.Instance;

        if ( openFrontWindow != null || isLicenceWebViewOpen == true ) return;

        lGameCtrl.playSe(SOUND.SE_OK);

        openLicenseWebView();
    }
    
    void onSelectBgmButton(RadioButton in_radioButton, bool in_isOn) {
        GameCtrl lGameCtrl = GameCtrl.Instance;

        if ( openFrontWindow != null || isLicenceWebViewOpen == true ) return;

        // The toggle sound follows the new state: OK when switched on, cancel when switched off.
        if ( in_isOn ) {
            lGameCtrl.playSe(SOUND.SE_OK);
        }
        else {
            lGameCtrl.playSe(SOUND.SE_CANCEL);
        }
        
        // changeSoundVolume takes the SE flag first and the BGM flag second, as onSelectSeButton
        // shows; only the BGM value changes here.
        lGameCtrl.changeSoundVolume(lGameCtrl.m_IsSound, in_isOn);
        in_radioButton.setEnable(in_isOn);
    }

    void onSelectSeButton(RadioButton in_radioButton, bool in_isOn) {
        GameCtrl lGameCtrl = GameCtrl.Instance;

        if ( openFrontWindow != null || isLicenceWebViewOpen == true ) return;

        if ( in_isOn ) {
            lGameCtrl.playSe(SOUND.SE_OK);
        }
        else {
            lGameCtrl.playSe(SOUND.SE_CANCEL);
        }
        
        lGameCtrl.changeSoundVolume(in_isOn, lGameCtrl.m_IsBgm);
        in_radioButton.setEnable(in_isOn);
    }
    
    void onSelectNotificationButton(RadioButton in_radioButton, bool in_isOn) {
        GameCtrl lGameCtrl = GameCtrl.Instance;

        if ( openFrontWindow != null || isLicenceWebViewOpen == true ) return;

        if ( in_isOn ) {
            lGameCtrl.playSe(SOUND.SE_OK);
        }
        else {
            lGameCtrl.playSe(SOUND.SE_CANCEL);
        }
        
        // Unlike the sound toggles, the button state is not set here; onChangeNotification updates
        // it from the stored flag.
        lGameCtrl.GetComponent<OptionManager>().setPushNotification(in_isOn);
    }

    void onChangeNotification() {
        GameCtrl lGameCtrl = GameCtrl.Instance;

        buttonNotification.setEnable(lGameCtrl.m_GameSaveData.m_PushNotification);
    }

    void onChangeMailButton() {
        GameCtrl lGameCtrl = GameCtrl.Instance;

        // These account actions have no open-window guard: onAccountSettingButton sets
        // openFrontWindow to the account panel, so the guard used elsewhere would block every
        // press while that panel is shown.
        lGameCtrl.playSe(SOUND.SE_OK);
        lGameCtrl.showDialog(DIALOG.CHANGE_MAIL, GameCtrl.DIALOG_PHASE.CHANGE_MAIL);
    }
    
    void onPasswordResetButton() {
        GameCtrl lGameCtrl = GameCtrl.Instance;

        lGameCtrl.playSe(SOUND.SE_OK);
        lGameCtrl.showDialog(DIALOG.RESET_PASSWORD, GameCtrl.DIALOG_PHASE.RESET_PASS);
    }
    
    void onSelectAnnounceButton(RadioButton in_radioButton, bool in_isOn) {
        GameCtrl lGameCtrl = GameCtrl.Instance;

        // Always plays the OK sound whichever way the toggle goes, and leaves the button state to
        // onChangeAnnounce.
        lGameCtrl.playSe(SOUND.SE_OK);
        lGameCtrl.GetComponent<OptionManager>().setAnnounce(in_isOn);
    }
    
    void onChangeAnnounce() {
        GameCtrl lGameCtrl = GameCtrl.Instance;

        buttonAnnounce.setEnable(lGameCtrl.m_IsAnnounce);
    }

    void onAccountSettingCloseButton() {
        GameCtrl lGameCtrl = GameCtrl.Instance;

        lGameCtrl.playSe(SOUND.SE_CANCEL);
        // The close buttons share the back key's path, so closing a sub-panel follows the same
        // rules as procBack.
        procBack();
    }

    void onInquiryCloseButton() {
        GameCtrl lGameCtrl = GameCtrl.Instance;

        lGameCtrl.playSe(SOUND.SE_CANCEL);
        procBack();
    }

    void onPossessionCrystalCloseButton() {
        GameCtrl lGameCtrl = GameCtrl.Instance;

        lGameCtrl.playSe(SOUND.SE_CANCEL);
        procBack();
    }

    void openLicenseWebView() {
        // Flag and phase are set before the page opens, so the guards take effect at once and
        // Update waits in LICENCE_LOAD for the page.
        isLicenceWebViewOpen = true;
        changePhase((int)PHASE.LICENCE_LOAD);

        GameCtrl lGameCtrl = GameCtrl.Instance;

        float lWidth = 800;     // 画像横幅
        float lHeight = 300;    // 画像縦幅
        float lOffsetX = 0;         // px
        float lOffsetY = -10;       // px

        float lDeviceWidth = Screen.width;      // pixel
        float lDeviceHeight = Screen.height;    // pixel
        float lOriginalWidth = lGameCtrl.SCREEN_WIDTH;      // pixel
        float lOriginalHeight = lGameCtrl.SCREEN_HEIGHT;    // pixel

        // When the reference aspect is wider than the device's, height and Y offset shrink by the
        // device aspect over the reference aspect; otherwise width and X offset grow by the
        // inverse ratio. For a reference of 1136x640 on a 1024x768 screen: 1.333/1.775 ≈ 0.751, so
        // height 300 becomes 225 and the Y offset −10 becomes −7.5.
        if ( lOriginalWidth / lOriginalHeight > lDeviceWidth / lDeviceHeight ) {
            // 表示デバイスが基準画面サイズより横に長い
            float lRatio = (lDeviceWidth / lDeviceHeight) * (lOriginalHeight / lOriginalWidth);
            lHeight *= lRatio;
            lOffsetY *= lRatio;
        }
        else {
            // 表示デバイスが基準画面は基準画面サイズより縦に長い
            float lRatio = (lDeviceHeight / lDeviceWidth) * (lOriginalWidth / lOriginalHeight);
            lWidth *= lRatio;
            lOffsetX *= lRatio;
        }

        // Reference units are converted to device pixels on each axis, and half the leftover space
        // becomes each margin. Continuing the example: left (1024 − 800×0.901)/2 ≈ 151, top (768 −
        // 225×1.2)/2 = 249, and the Y offset becomes −7.5×1.2 = −9.
        int lMarginLeft = (int)((lDeviceWidth - lWidth * (lDeviceWidth / lOriginalWidth)) * 0.5f);
        int lMarginTop = (int)((lDeviceHeight - lHeight * (lDeviceHeight / lOriginalHeight)) * 0.5f);

        float lOffsetXRevised = lOffsetX * (lDeviceWidth / lOriginalWidth);
        float lOffsetYRevised = lOffsetY * (lDeviceHeight / lOriginalHeight);

        // The offset is added to the first pair of margins and subtracted from the second, which
        // moves the box without changing its size; in the example this gives 151, 240, 151 and
        // 258.
        lGameCtrl.setWebViewMargins((int)(lMarginLeft + lOffsetXRevised), (int)(lMarginTop + lOffsetYRevised), (int)(lMarginLeft - lOffsetXRevised), (int)(lMarginTop - lOffsetYRevised));
        lGameCtrl.setWebViewBackgroundColor(0xff, 0xff, 0xff, 0xff);
        lGameCtrl.openWebView("http://dragondefense.example/web/eula_a.php", GameCtrl.WEB_VIEW_STATE.END_USER_LICENSE_AGREEMENT);
        lGameCtrl.showConnectPanel(false);
    }
}
