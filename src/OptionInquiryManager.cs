using UnityEngine;
using System.Text;

/// <summary>
/// Inquiry form on the Options scene's panelInquiry. The player picks a topic from a pull-down
/// (InquiryPulldownLabel rows) and writes the question; sending asks the server for an inquiry id
/// (InquiryManager, gate_16) and then opens the mail app with the question, the id and the topic.
/// Once the mail app has been opened, OptionSceneManager returns to the title when the app resumes.
/// </summary>
public class OptionInquiryManager : MonoBehaviourEx {
    const string c_InquiryMailAddress = "inquiry@game.example";

    // 問い合わせ種別（プルダウンの項目）
    static readonly string[] c_TypeList = { "Game play", "Purchases", "Account and data transfer", "Other" };

    public UILabel typeLabel;           // 選択中の種別
    public UIInput bodyInput;           // 問い合わせ本文
    public UILabel cautionLabel;        // メーラー起動の注意書き
    public GameObject pulldownView;     // 種別プルダウン（開いている間は入力中）
    public GameObject pulldownLabel;    // プルダウンの1行（InquiryPulldownLabel）

    int selectType;
    bool isRequest;
    GameObject[] pulldownList;

    // メールを送信したか（アプリ復帰時にタイトルへ戻る）
    bool isSendMail;
    public bool _isSendMail {
        get { return isSendMail; }
    }

    /// <summary>
    /// The form starts empty each time the panel opens.
    /// </summary>
    void OnEnable() {
        GameCtrl lGameCtrl = GameCtrl.Instance;

        selectType = -1;
        isRequest = false;
        closePulldown();

        typeLabel.text = lGameCtrl.getString(STRING.INQUIRY_PULLDOWN_TITLE_TYPE);
        bodyInput.text = lGameCtrl.getString(STRING.INQUIRY_BODY_INIT_TEXT);
        cautionLabel.text = lGameCtrl.getString(STRING.INQUIRY_SEND_MAIL_CAUTION);
    }

    void Update() {
        InquiryManager lInquiryManager = GetComponent<InquiryManager>();

        // 問い合わせIDの取得待ち（失敗時はリトライダイアログが出て、再送の結果をここで待つ）
        if ( isRequest == false || lInquiryManager.isInquiryRequestSuccess() == false ) {
            return;
        }
        isRequest = false;

        sendMail(lInquiryManager.getInquiryId());
        isSendMail = true;
    }

    public bool isOpenInputView() {
        return pulldownView.activeSelf;
    }

    /// <summary>
    /// 種別ボタン：プルダウンを開く
    /// </summary>
    void onTypeButton() {
        if ( isRequest == true || isOpenInputView() == true ) return;

        GameCtrl.Instance.playSe(SOUND.SE_OK);

        pulldownView.SetActive(true);
        // The list is centred on the topic chosen so far (the first one when none is).
        int lInitIndex = (selectType < 0) ? 0 : selectType;
        pulldownList = new GameObject[c_TypeList.Length];
        for ( int i = 0; i < c_TypeList.Length; i++ ) {
            GameObject lObject = Instantiate(pulldownLabel) as GameObject;
            lObject.name = "InquiryType" + i;
            lObject.SetActive(true);

            InquiryPulldownLabel lLabel = lObject.GetComponent<InquiryPulldownLabel>();
            lLabel.init(i, lInitIndex, c_TypeList.Length, pulldownView.transform, c_TypeList[i], i == selectType);
            lLabel.setManager(this);
            pulldownList[i] = lObject;
        }
    }

    /// <summary>
    /// プルダウンの項目が選ばれた
    /// </summary>
    public void onSelect(int index) {
        GameCtrl.Instance.playSe(SOUND.SE_OK);

        selectType = index;
        typeLabel.text = c_TypeList[index];
        closePulldown();
    }

    /// <summary>
    /// 本文入力の確定（UIInputからのメッセージ）
    /// </summary>
    void onInputBody(string in_text) {
        bodyInput.text = in_text;
    }

    /// <summary>
    /// 送信ボタン：種別と本文がそろっていれば問い合わせIDを取りに行く
    /// </summary>
    void onSendButton() {
        GameCtrl lGameCtrl = GameCtrl.Instance;

        if ( isRequest == true || isOpenInputView() == true ) return;

        string lBody = bodyInput.text.Trim();
        if ( selectType < 0 || lBody.Length == 0 || lBody == lGameCtrl.getString(STRING.INQUIRY_BODY_INIT_TEXT) ) {
            lGameCtrl.playSe(SOUND.SE_CANCEL);
            lGameCtrl.showDialog(DIALOG.INPUT_ERROR, GameCtrl.DIALOG_PHASE.NONE);
            return;
        }

        lGameCtrl.playSe(SOUND.SE_OK);
        isRequest = true;
        GetComponent<InquiryManager>().startInquiryRequest();
    }

    void closePulldown() {
        InquiryPulldownLabel.offEmphasis();
        if ( pulldownList != null ) {
            foreach ( GameObject lObject in pulldownList ) {
                Destroy(lObject);
            }
            pulldownList = null;
        }
        pulldownView.SetActive(false);
    }

    void sendMail(string in_inquiryId) {
        GameCtrl lGameCtrl = GameCtrl.Instance;

        // 本文の下に、問い合わせID・日時・種別・端末を付ける
        StringBuilder lBody = new StringBuilder();
        lBody.Append(bodyInput.text.Trim()).Append("\n\n");
        lBody.Append(lGameCtrl.getString(STRING.INQUIRY_MAIL_WORD_CAUTION)).Append("\n");
        lBody.Append("ID: ").Append(in_inquiryId).Append("\n");
        lBody.Append(lGameCtrl.getString(STRING.INQUIRY_MAIL_WORD_DATE)).Append(System.DateTime.Now.ToString("yyyy/MM/dd HH:mm")).Append("\n");
        lBody.Append(lGameCtrl.getString(STRING.INQUIRY_MAIL_WORD_TYPE)).Append(c_TypeList[selectType]).Append("\n");
        lBody.Append(lGameCtrl.getString(STRING.INQUIRY_IS_USER_AGENT)).Append(SystemInfo.deviceModel).Append(" / ").Append(SystemInfo.operatingSystem);

        Mailer.sendMail(c_InquiryMailAddress, c_TypeList[selectType], lBody.ToString());
    }
}
