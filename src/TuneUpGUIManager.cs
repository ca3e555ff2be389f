/*
 * Holds the tune-up screen's widget references and fills them from the save data on the GameCtrl
 * singleton. init writes the player level, remaining experience and gauge, stage, money, crystals
 * and the equipped weapon and magic icons, and the other public methods let the caller update
 * single labels, buttons and icons as the selection changes. Each method looks up the UILabel,
 * UISlider or UISprite component on every call instead of caching it. Money and crystal counts are
 * clamped to game-defined maximums for display only, and icon sprite names are built from
 * save-data indices.
 */
using UnityEngine;


public class TuneUpGUIManager : MonoBehaviourEx 
{
	public GameObject m_PlayerLevelText;// プレーヤーのレベル
	public GameObject m_MoneyText;
	public GameObject m_CrystalText;
	
	public GameObject m_ExpText;// 経験値
	
	public GameObject m_LevelText;
	public GameObject m_StageNumText;

	public GameObject m_CaptionText;
	public GameObject m_DescriptionText;
	public GameObject m_UnlockDescriptionText;
	public GameObject m_NowStatusText;
	public GameObject m_NextStatusText;
	public GameObject m_CostText;

	public GameObject m_PurchaseButton;
	public GameObject m_EquipButton;
	public GameObject m_ReinforceButton;

	public GameObject m_PurchaseDisenableIcon;
	public GameObject m_EquipDisenableIcon;
	public GameObject m_ReinforceDisenableIcon;
	/// <summary>
	/// Copies the sprite of the selected item when that item is OPENED; see
	/// changeSelectAbilityIcon.
	/// </summary>
	public GameObject m_SelectAbilityIcon;	// 選択能力のアイコン（武器、魔法、要塞）

	public GameObject m_EquipWeaponIcon;	// 装備武器のアイコン
	public GameObject m_EquipFireMagicIcon;	// 装備魔法アイコン（炎）
	public GameObject m_EquipIceMagicIcon;	// 装備魔法アイコン（氷）
	public GameObject m_EquipWindMagicIcon;	// 装備魔法アイコン（風）
	public GameObject m_EquipAllMagicIcon;	// 装備魔法アイコン（インフェルヘイル）

	public GameObject m_CoinIcon;
	public GameObject m_CrystalIcon;
	public GameObject m_CostWindow;
	public GameObject m_ExpGuage;

	/// <summary>
	/// Reparented under whichever object was last passed to setPosSelectIcon.
	/// </summary>
	public GameObject m_SelectIcon;	// 選択アイコン
	

	// Use this for initialization
	void Awake () {
	
	}
	
	// 初期化
	public void init () 
	{
		// Awake is empty, so nothing is shown until the caller runs init.
		GameCtrl gameCtrl = GameCtrl.Instance;
		GameSaveData saveData = gameCtrl.m_GameSaveData;

		// レベルの表示
		m_PlayerLevelText.GetComponent<UILabel>().text = saveData.m_PlayerLevel.ToString();
		
		// 経験値表示（レベルの上限であるかどうかで表示が異なる）
		if(saveData.m_PlayerLevel >= GameCtrl.Instance.PLAYER_LEVEL_MAX) {
			// 経験値：-----
			m_ExpText.GetComponent<UILabel>().text = "-----";
			// At the level cap the gauge is shown full and the text replaced by dashes.
			m_ExpGuage.GetComponent<UISlider>().sliderValue = 1.0f;
		} else {
			// 残り経験値
			m_ExpText.GetComponent<UILabel>().text = (gameCtrl.m_DBData.getInt(saveData.m_PlayerLevel, DATA.NEXT_EXP) - saveData.m_Exp).ToString();
			// Float casts avoid integer division; m_Exp 30 with NEXT_EXP 120 gives 0.25, while the
			// text shows the remaining 90.
			m_ExpGuage.GetComponent<UISlider>().sliderValue = (float)saveData.m_Exp / (float)gameCtrl.m_DBData.getInt(saveData.m_PlayerLevel, DATA.NEXT_EXP);
		}

		// ステージの表示
		m_StageNumText.GetComponent<UILabel>().text = saveData.m_StageLevel.ToString();
		
		// These only read the save data, so they can be called again after a purchase.
		updateMoneyText();
		updateCrystalText();
		
		changeEquipWeaponIcon();
		changeEquipFireIcon();
		changeEquipIceIcon();
		changeEquipWindIcon();
		changeEquipAllMagicIcon();
	}

	// 購入ボタンのアクティブ
	public void setActivePurchaseButton( bool isActive )
	{
		m_PurchaseButton.SetActive( isActive );
	}

	// 購入無効化アイコンのアクティブ
	public void setActivePurchaseDisenableIcon( bool isActive )
	{
		m_PurchaseDisenableIcon.SetActive( isActive );
	}

	// 装備ボタンのアクティブ
	public void setActiveEquipButton( bool isActive )
	{
		m_EquipButton.SetActive( isActive );
	}

	// 装備無効化アイコンのアクティブ
	public void setActiveEquipDisenableIcon( bool isActive )
	{
		m_EquipDisenableIcon.SetActive( isActive );
	}

	//!< 強化ボタンのアクティブ
	public void setActiveReinforceButton( bool isActive )
	{
		m_ReinforceButton.SetActive( isActive );
	}

	// 強化無効化アイコンのアクティブ
	public void setActiveReinforceDisenableIcon( bool isActive )
	{
		m_ReinforceDisenableIcon.SetActive( isActive );
	}

	// 所持金額テキストの更新
	public void updateMoneyText()
	{
		GameSaveData saveData = GameCtrl.Instance.m_GameSaveData;
		// The clamp changes only the displayed number; when getGold returns more than GOLD_MAX,
		// the maximum is shown and the save data is not written.
		int max = GameCtrl.Instance.getNumDefine(GAME_DEFINE.GOLD_MAX);
		int gold = saveData.getGold(GameSaveData.MONEY_TYPE.ALL, false);
		if(gold > max) {
			gold = max;
		}
		m_MoneyText.GetComponent<UILabel>().text = gold.ToString();
	}
	
	// クリスタル数テキストの更新
	public void updateCrystalText()
	{
		GameSaveData saveData = GameCtrl.Instance.m_GameSaveData;
		// Same display-only clamp as updateMoneyText, against CRYSTAL_MAX.
		int max = GameCtrl.Instance.getNumDefine(GAME_DEFINE.CRYSTAL_MAX);
		int crystal = saveData.getCrystal(GameSaveData.MONEY_TYPE.ALL);
		if(crystal > max) {
			crystal = max;
		}
		m_CrystalText.GetComponent<UILabel>().text = crystal.ToString();
	}
	
	// レベルテキストの設定
	public void setLevelText(int level) 
	{
		// A level of 0 or below blanks the label; 3 gives "Lv:3".
		m_LevelText.GetComponent<UILabel>().text = level > 0 ? "Lv:" + level.ToString() : string.Empty;
	}
	
	// 現在のステータステキストの設定
	public void setNowStatusText(string text) 
	{
		m_NowStatusText.GetComponent<UILabel>().text = text;
	}
	
	// 次のステータスレベルの設定
	public void setNextStatusText(string text) 
	{
		m_NextStatusText.GetComponent<UILabel>().text = text;
	}
	
	// 次のステータスレベルへの強化コストの設定
	public void setCostText(int cost) 
	{
		// A negative cost blanks the label, while 0 still shows "0".
		m_CostText.GetComponent<UILabel>().text = (cost >= 0) ? cost.ToString() : string.Empty;
	}
	
	// キャプションテキストの設定　id : 文字列ID
	public void setCaptionText( int stringId )
	{
		m_CaptionText.GetComponent<UILabel>().text = GameCtrl.Instance.getString(stringId);
	}
	
	// キャプションテキストの設定　text : 表示テキスト
	public void setCaptionText(string text)
	{
		m_CaptionText.GetComponent<UILabel>().text = text;
	}

	// 説明テキストの設定　id : 文字列ID
	public void setDescriptionText( int stringId )
	{
		m_DescriptionText.GetComponent<UILabel>().text = GameCtrl.Instance.getString(stringId);
	}

	// 説明テキストの設定　text : 表示テキスト
	public void setDescriptionText(string text)
	{
		m_DescriptionText.GetComponent<UILabel>().text = text;
	}

	// 説明テキストの設定　id : 文字列ID　text : 表示テキスト
	public void setDescriptionText(int stringId, string text)
	{
		// The looked-up string and text are joined with no separator.
		m_DescriptionText.GetComponent<UILabel>().text = GameCtrl.Instance.getString(stringId) + text;
	}

	// 解禁必須テキストの設定　id : 文字列ID
	public void setUnlockDescriptionText( int stringId )
	{
		m_UnlockDescriptionText.GetComponent<UILabel>().text = GameCtrl.Instance.getString(stringId);
	}

	// 解禁必須テキストの設定　text : 表示テキスト
	public void setUnlockDescriptionText(string text)
	{
		m_UnlockDescriptionText.GetComponent<UILabel>().text = text;
	}

	// 解禁必須テキストの設定　id : 文字列ID　text : 表示テキスト
	public void setUnlockDescriptionText(int stringId, string text)
	{
		// Same joining as setDescriptionText, with no separator between the two parts.
		m_UnlockDescriptionText.GetComponent<UILabel>().text = GameCtrl.Instance.getString(stringId) + text;
	}

	// 装備武器のアイコン変更
	public void changeEquipWeaponIcon()
	{
		GameSaveData saveData = GameCtrl.Instance.m_GameSaveData;
		int weaponIdx = saveData.m_WeaponIdx;
		string path = "iconbow_";	// icon武器のパス
		// Index 0 gives "iconbow_00" and 31 gives "iconbow_11" with no letter suffix.
		if(weaponIdx == 0) {
			// no weapon
			path = string.Format("{0}{1:D2}", path, weaponIdx);
		} else if(weaponIdx == 31) {
			path = string.Format("{0}11", path);
		} else {
			// 通常武器
			int group = Mathf.FloorToInt((weaponIdx-1) / 3) + 1;
			int atype = (weaponIdx-1) % 3;
			string group2 = group.ToString("D02");
			string[] atypeStr = { "a", "b", "c" };
			path = string.Format("{0}{1}_{2}", path, group2, atypeStr[atype]);
		}

		m_EquipWeaponIcon.GetComponent<UISprite>().spriteName = path;
	}

	// 装備魔法（炎）のアイコン変更
	public void changeEquipFireIcon()
	{
		GameSaveData saveData = GameCtrl.Instance.m_GameSaveData;
		// The row for this type is indexed by the equipped variant m_MagicType_1; a level above 0
		// shows the icon, whose name uses the variant plus 1, so variant 0 gives "manna_fire1".
		if(saveData.m_AttackMagicLevel[(int)GameSaveData.MAGIC_TYPE.TYPE_1][saveData.m_MagicType_1] > 0) {
            m_EquipFireMagicIcon.SetActive( true );
            m_EquipFireMagicIcon.GetComponent<UISprite>().spriteName = "manna_fire"+(saveData.m_MagicType_1+1).ToString();
		} else {
            m_EquipFireMagicIcon.SetActive( false );
		}

	}

	// 装備魔法（氷）のアイコン変更
	public void changeEquipIceIcon()
	{
		GameSaveData saveData = GameCtrl.Instance.m_GameSaveData;
		// Same rule as the fire icon, using row TYPE_2, variant m_MagicType_2 and the "manna_ice"
		// prefix.
		if(saveData.m_AttackMagicLevel[(int)GameSaveData.MAGIC_TYPE.TYPE_2][saveData.m_MagicType_2] > 0) {
            m_EquipIceMagicIcon.SetActive( true );
            m_EquipIceMagicIcon.GetComponent<UISprite>().spriteName = "manna_ice"+(saveData.m_MagicType_2+1).ToString();
		} else {
            m_EquipIceMagicIcon.SetActive( false );
		}
	}

	// 装備魔法（風）のアイコン変更
	public void changeEquipWindIcon()
	{
		GameSaveData saveData = GameCtrl.Instance.m_GameSaveData;
		// Same rule again, with row TYPE_3, variant m_MagicType_3 and the "manna_wind" prefix.
		if(saveData.m_AttackMagicLevel[(int)GameSaveData.MAGIC_TYPE.TYPE_3][saveData.m_MagicType_3] > 0) {
            m_EquipWindMagicIcon.SetActive( true );
            m_EquipWindMagicIcon.GetComponent<UISprite>().spriteName = "manna_wind"+(saveData.m_MagicType_3+1).ToString();
		} else {
            m_EquipWindMagicIcon.SetActive( false );
		}

	}

	// 装備魔法（インフェルヘイル）のアイコン変更
	public void changeEquipAllMagicIcon()
	{
		GameSaveData saveData = GameCtrl.Instance.m_GameSaveData;

		// Only visibility changes here; the sprite is never set.
		if(saveData.checkUseUltimateMagic() == true) {
            m_EquipAllMagicIcon.SetActive( true );
		} else {
            m_EquipAllMagicIcon.SetActive( false );
		}
	}

	// コストアイコンの表示操作
	public void setActiveCostIcon( bool isActiveCoin, bool isActiveCrystal )
	{
		m_CoinIcon.SetActive( isActiveCoin );
		m_CrystalIcon.SetActive( isActiveCrystal );
		// The cost window shows whenever either currency icon is shown and hides only when both
		// are off.
		m_CostWindow.SetActive( isActiveCoin || isActiveCrystal );
	}

	// 選択アイコンの変更
	public void changeSelectAbilityIcon( GameObject iconObj, StatusUnlockManager.UNLOCK_STATE unlock_state )
	{
		// Only OPENED shows the icon; a null iconObj hides it, and an iconObj without a UISprite
		// leaves the marker shown with its previous sprite.
		if(unlock_state == StatusUnlockManager.UNLOCK_STATE.OPENED) {
			if(iconObj != null) {
				m_SelectAbilityIcon.SetActive (true);
				UISprite uiSprite = iconObj.GetComponent<UISprite>();
				if(uiSprite != null) {
					m_SelectAbilityIcon.GetComponent<UISprite>().spriteName = uiSprite.spriteName;
					// The source icon is also set fully opaque.
					uiSprite.alpha = 1.0F;
				}
			} else {
				m_SelectAbilityIcon.SetActive (false);
			}
		} else {
			m_SelectAbilityIcon.SetActive (false);
		}
	}
	
	// 選択アイコン（パックの四角）の表示位置を操作
	public void setPosSelectIcon( GameObject obj )
	{
		Transform selectIcon = m_SelectIcon.transform;
		// The marker is activated before obj is read, so a null obj throws with the marker already
		// shown.
		m_SelectIcon.SetActive( true );

		// Reparents the marker under the selected object, puts it on the object and then scales it
		// to 1 relative to the new parent.
		selectIcon.parent = obj.transform;
		selectIcon.position = obj.transform.position;
		selectIcon.localScale = new Vector3( 1.0f, 1.0f, 1.0f );
	}
}
