/*
 * Runs the crystal shop screen on top of the shared tune-up info window, and stands in as that
 * window's purchase handler. init resets the window so only the purchase controls remain. It then
 * either shows the registration caution panel, or fetches the goods list and waits for it in a
 * coroutine. Once the caution panel is dismissed, the goods list is fetched. Each crystal button
 * shows one product by casting PRODUCT_ID to an index into the icon list, the button list and the
 * goods list. closeDialog closes one overlay per call, and when none is open it leaves for the
 * title scene.
 */
using UnityEngine;
using System.Collections;

public class ShopTuneUpManager : BaseTuneUpManager
{
	/// <summary>
	/// The numeric value of each entry is used directly as an index into m_CrystalIconList and into
	/// the list from getGoodsListData. Reordering it changes which icon and which goods entry a
	/// button shows: CRYSTAL_L is 2 and so picks the third of each.
	/// </summary>
	public enum PRODUCT_ID
	{
		CRYSTAL_S,
		CRYSTAL_M,
		CRYSTAL_L,
		CRYSTAL_XS,
		CRYSTAL_XM,
	}
	
	/// <summary>
	/// The button handlers index this by fixed positions 0 to 4, in the same order as PRODUCT_ID.
	/// </summary>
	public GameObject[] m_CrystalButtonList;
	public GameObject[] m_CrystalIconList;
	public GameObject m_UserRegistCautionPanel = null;
	public GameObject m_UserRegistButton = null;
	public GameObject m_CommercialLowButton;
	public GameObject m_SettlementLowButton;
	public GameObject m_StartButton = null;
	public GameObject m_AdButton;

	/// <summary>
	/// Set only by setupInfoWindow, to the product whose details are currently shown.
	/// </summary>
	public PRODUCT_ID m_SelectProductId;
	
	/// <summary>
	/// Because base.Awake is not called, the base class's Awake setup never runs here, and all
	/// setup is left to init.
	/// </summary>
	protected override void Awake()
	{
		// 何もしない
	}
	
	public override void init()
	{
		base.init();
		
		GameCtrl gameCtrl = GameCtrl.Instance;
		
		resetScaleAllButton(m_CrystalButtonList);
		
		// The shop borrows the tune-up window, so the equip, reinforce and cost widgets are hidden
		// and the level, status and cost texts are cleared. Only the purchase button stays
		// visible.
		m_TuneUpGuiManager.setUnlockDescriptionText (string.Empty);
		m_TuneUpGuiManager.setActivePurchaseButton (true);
		m_TuneUpGuiManager.setActivePurchaseDisenableIcon (false);
		m_TuneUpGuiManager.setActiveEquipButton (false);
		m_TuneUpGuiManager.setActiveEquipDisenableIcon (false);
		m_TuneUpGuiManager.setActiveReinforceButton (false);
		m_TuneUpGuiManager.setActiveReinforceDisenableIcon (false);
		m_TuneUpGuiManager.setActiveCostIcon (false, false);
		m_TuneUpGuiManager.setLevelText (-1);
		m_TuneUpGuiManager.setNowStatusText (string.Empty);
		m_TuneUpGuiManager.setNextStatusText (string.Empty);
		m_TuneUpGuiManager.setCostText (-1);

		// When this flag is set, the ad button is hidden and the registration button is moved to
		// local x = 43.
		if (gameCtrl.m_IsAppleReview) {
			m_AdButton.SetActive (false);
			Vector3 localPosition = new Vector3 ();
			localPosition = m_UserRegistButton.transform.localPosition;
			localPosition.x = 43f;
			m_UserRegistButton.transform.localPosition = localPosition;
		}
		
		// A user who is already registered sees the registration button greyed out; its handler
		// still works if it is reached by other means.
		if (gameCtrl.m_GameSaveData.m_IsUserRegist) {
			onUserRegistButtonDisable ();
		}
		
		// The caution dialog's texts are looked up by the child paths Dialog/body and
		// Dialog/Checkbox/Label, so renaming those children breaks init.
		Transform tr = m_UserRegistCautionPanel.transform.FindChild ("Dialog");
		UILabel label = tr.FindChild ("body").GetComponent<UILabel> ();
		label.text = gameCtrl.getString (STRING.REGIST_RECOMMENDED_BODY);
		tr = m_UserRegistCautionPanel.transform.FindChild ("Dialog");
		tr = tr.FindChild ("Checkbox");
		label = tr.FindChild ("Label").GetComponent<UILabel> ();
		label.text = gameCtrl.getString (STRING.REGIST_RECOMMENDED_SHOW);
		
		// The caution panel appears only for an unregistered user whose caution flag is still set.
		// The start button's scale and alpha tweens are snapped to their end values and paused
		// behind it. The goods list is then not requested until closeUserRegistCautionDialog runs.
		if (!gameCtrl.m_GameSaveData.m_IsUserRegist && gameCtrl.m_GameSaveData.m_IsRegistCaution) {
			TweenScale tweenScale = m_StartButton.GetComponent ("TweenScale") as TweenScale;
			tweenScale.scale = tweenScale.to;
			tweenScale.enabled = false;
			TweenAlpha tweenAlpha = m_StartButton.GetComponent ("TweenAlpha") as TweenAlpha;
			tweenAlpha.alpha = tweenAlpha.to;
			tweenAlpha.enabled = false;
			NGUITools.SetActiveSelf (m_UserRegistCautionPanel, true);
		} else {
			startGetGoodsList ();
		}
	}
	
	/// <summary>
	/// The coroutine is started by name, so it can be stopped only through the string form of
	/// StopCoroutine.
	/// </summary>
	private void startGetGoodsList ()
	{
		GameCtrl.Instance.getGoodsList ();
		StartCoroutine ("waitGetGoodsList");
	}
	
	private IEnumerator waitGetGoodsList ()
	{
		// Polls once per frame until GameCtrl returns a non-null goods list, then shows the first
		// product, CRYSTAL_S, and highlights button 0.
		while (true) {
			if (GameCtrl.Instance.getGoodsListData () != null) {
				break;
			}
			yield return null;
		}
		
		setupInfoWindow (PRODUCT_ID.CRYSTAL_S);
		setSelectButton (m_CrystalButtonList [0]);
	}
	
	/// <summary>
	/// The shop has no lineup to rebuild, so this override does nothing.
	/// </summary>
	public override void updateLineUp ()
	{
		return;
	}
	
	/// <summary>
	/// A purchase here only refreshes the money and crystal counters shown by the GUI manager.
	/// </summary>
	public override void purchase ()
	{
		m_TuneUpGuiManager.updateMoneyText();
		m_TuneUpGuiManager.updateCrystalText();
	}

	private void setupInfoWindow (PRODUCT_ID id)
	{
		GameObject target = m_CrystalIconList [(int)id];
		GameCtrl gameCtrl = GameCtrl.Instance;
		string name = gameCtrl.getGoodsListData () [(int)id].title;
		string description = gameCtrl.getGoodsListData () [(int)id].description;
		// Appends the price on a new line, tinted by an NGUI colour tag, followed by a fixed
		// suffix.
		description += string.Format ("\n[DD1111]{0}", gameCtrl.getGoodsListData () [(int)id].price);
		description += "（税込）";
		m_TuneUpGuiManager.setCaptionText (name);
		m_TuneUpGuiManager.setDescriptionText (description);
		m_TuneUpGuiManager.changeSelectAbilityIcon (target, StatusUnlockManager.UNLOCK_STATE.OPENED);
		
		m_SelectProductId = id;
	}
	
	private void closeUserRegistCautionDialog ()
	{
		GameCtrl gameCtrl = GameCtrl.Instance;
		
		// If the Checkbox is ticked, the caution flag is cleared and saved, so later calls to init
		// skip the panel. This step then does the setup that init deferred: it starts the goods
		// request and restarts the tweens that init paused.
		GameObject targetPanel = m_UserRegistCautionPanel.transform.FindChild ("Dialog").gameObject;
		targetPanel = targetPanel.transform.FindChild ("Checkbox").gameObject;
		UICheckbox targetCheckbox = targetPanel.GetComponent ("UICheckbox") as UICheckbox;
		if (targetCheckbox.isChecked) {
			gameCtrl.m_GameSaveData.m_IsRegistCaution = false;
			gameCtrl.m_GameSaveData.doSaveSystemData ();
		}
		NGUITools.SetActiveSelf (m_UserRegistCautionPanel, false);
		startGetGoodsList ();
		
		TweenScale tweenScale = m_StartButton.GetComponent ("TweenScale") as TweenScale;
		tweenScale.enabled = true;
		TweenAlpha tweenAlpha = m_StartButton.GetComponent ("TweenAlpha") as TweenAlpha;
		tweenAlpha.enabled = true;
	}
	
	private void onUserRegistButtonDisable ()
	{
		// Disables the UIButton on the child named "Button" rather than on m_UserRegistButton
		// itself.
		GameObject target = m_UserRegistButton.transform.FindChild ("Button").gameObject;
		target.GetComponent<UIButton> ().isEnabled = false;
	}
	
	//=============================================================
	// void onCrystalButton関数
	// 引数　なし
	// 戻り値　なし
	// 説明
	// クリスタルを購入するボタンを押した時に呼ばれる
	//=============================================================
	private void onCrystalSButton ()
	{
		// Each crystal handler plays sound 7, highlights the button whose index matches the enum
		// value, then fills the info window.
		GameCtrl.Instance.playSe (7);
		setSelectButton (m_CrystalButtonList [0]);
		setupInfoWindow (PRODUCT_ID.CRYSTAL_S);
	}
	
	private void onCrystalMButton ()
	{
		GameCtrl.Instance.playSe (7);
		setSelectButton (m_CrystalButtonList [1]);
		setupInfoWindow (PRODUCT_ID.CRYSTAL_M);
	}
	
	private void onCrystalLButton ()
	{
		GameCtrl.Instance.playSe (7);
		setSelectButton (m_CrystalButtonList [2]);
		setupInfoWindow (PRODUCT_ID.CRYSTAL_L);
	}
	
	private void onCrystalXSButton ()
	{
		GameCtrl.Instance.playSe (7);
		setSelectButton (m_CrystalButtonList [3]);
		setupInfoWindow (PRODUCT_ID.CRYSTAL_XS);
	}
	
	private void onCrystalXMButton ()
	{
		GameCtrl.Instance.playSe (7);
		setSelectButton (m_CrystalButtonList [4]);
		setupInfoWindow (PRODUCT_ID.CRYSTAL_XM);
	}
	

	
	//=============================================================
	// onCommercealLawButton関数
	// 引数　なし
	// 戻り値　なし
	// 説明
	// 特定商取引法を見せる
	//=============================================================
	private void onCommercialLawButton ()
	{
		GameCtrl gameCtrl = GameCtrl.Instance;
		gameCtrl.playSe (7);
		gameCtrl.setWebViewBackgroundColor (0, 0, 0, 255);
		gameCtrl.setWebViewMargins (0, 0, 0, 0);
		// Screens wider than 1136 get the _l page, and every other width gets the _s page.
		if (Screen.width > 1136) {
			gameCtrl.openWebView ("http://dragondefense.example/web/specialized_commercial_code_l.php", GameCtrl.WEB_VIEW_STATE.SPECIALIZED_COMMERCIAL_CODE);
		} else {
			gameCtrl.openWebView ("http://dragondefense.example/web/specialized_commercial_code_s.php", GameCtrl.WEB_VIEW_STATE.SPECIALIZED_COMMERCIAL_CODE);
		}
	}
	
	//=============================================================
	// onSettlementLawButton関数
	// 引数　なし
	// 戻り値　なし
	// 説明
	// 決済に関する法律を見せる
	//=============================================================
	private void onSettlementLawButton ()
	{
		GameCtrl gameCtrl = GameCtrl.Instance;
		gameCtrl.playSe (7);
		gameCtrl.setWebViewBackgroundColor (0, 0, 0, 255);
		gameCtrl.setWebViewMargins (0, 0, 0, 0);
		if (Screen.width > 1136) {
			gameCtrl.openWebView ("http://dragondefense.example/web/fund_settlement_law_l.php", GameCtrl.WEB_VIEW_STATE.FUND_SETTILMENT_LAW);
		} else {
			gameCtrl.openWebView ("http://dragondefense.example/web/fund_settlement_law_s.php", GameCtrl.WEB_VIEW_STATE.FUND_SETTILMENT_LAW);
		}
	}
	
	//=============================================================
	// onFreeAdButton関数
	// 引数　なし
	// 戻り値　なし
	// 説明
	// 無料広告を見る画面に行く
	//=============================================================
	private void onFreeAdButton ()
	{
		GameCtrl.Instance.playSe (7);
		NGUITools.SetActive (GameCtrl.Instance.m_FreeAdPanel, true);
	}
	
	//=============================================================
	// onUserRegistButton関数
	// 引数　なし
	// 戻り値　なし
	// 説明
	// ユーザー登録ボタンを押したときに呼ばれる
	//=============================================================
	private void onUserRegistButton ()
	{
		// Ignored while the caution panel is open, so registration cannot start over it.
		if (NGUITools.GetActive (m_UserRegistCautionPanel)) {
			return;
		}
		GameCtrl gameCtrl = GameCtrl.Instance;
		gameCtrl.playSe (7);
		
		// 既にユーザー登録済みダイアログを表示する
		if (gameCtrl.m_GameSaveData.m_IsUserRegist) {
			gameCtrl.showDialog (DIALOG.NOW_REGISTED, GameCtrl.DIALOG_PHASE.NONE);
		} else if (!gameCtrl.m_GameSaveData.m_EULAgreement) {
			// エンドユーザライセンス契約書を確認してくださいダイアログを表示する
			gameCtrl.openWebView ("http://dragondefense.example/web/eula_a.php",
				GameCtrl.WEB_VIEW_STATE.END_USER_LICENSE_AGREEMENT);
		} else {			
			// Reached only when the user is unregistered and the agreement is already accepted.
			gameCtrl.openUserRegistDialog ();
		}
	}
	
	//=============================================================
	// onUserRegistCautionButton関数
	// 引数　なし
	// 戻り値　なし
	// 説明
	// [クラウドでのデータ利用について]ボタンを押したとき
	//=============================================================
	private void onUserRegistCautionButton ()
	{
		// This button only dismisses the caution panel, using the same path as closeDialog.
		GameCtrl.Instance.playSe (7);
		closeUserRegistCautionDialog ();
	}
	
	//=============================================================
	// onActivate関数
	// 引数　
	// 　　　BOOL　in_isCheck: チェックボタンを押したらYES,押してなかったらNO
	// 戻り値　なし
	// 説明
	// チェックボタンのイベント
	//=============================================================
	private void onActivate (bool in_isCheck)
	{
		
	}
	
	//=============================================================
	// closeDialog関数
	// 引数　なし
	// 戻り値　なし
	// 説明
	// ダイアログを閉じる
	//=============================================================
	private void closeDialog ()
	{
		// Each call closes only the first open layer, in this order: caution panel, registration
		// panel, web view. Only when none of them is open does it show an interstitial and change
		// to the title scene.
		GameCtrl gameCtrl = GameCtrl.Instance;
		
		if (NGUITools.GetActive (m_UserRegistCautionPanel)) {
			closeUserRegistCautionDialog ();
		} else if (NGUITools.GetActive (gameCtrl.m_UserRegistPanel)) {
			// The registration panel closes itself through the closeUserRegistDialog message,
			// which is delivered to its components.
			gameCtrl.m_UserRegistPanel.SendMessage ("closeUserRegistDialog");
		} else if (gameCtrl.m_IsWebViewOpen) {
			gameCtrl.closeWebView ();
		} else {
			gameCtrl.showSmaadInterstitial (2500);
			gameCtrl.changeScene (GameCtrl.SCENE.TITLE);
		}
	}
}
