using UnityEngine;


	/// <summary>
	/// 入手一覧画面.
	/// </summary>
	public class WeaponTuneUpManager : BaseTuneUpManager
	{
		[SerializeField] public GameObject[] m_WeaponButton;
		[SerializeField] public GameObject[] m_WeaponIcon;
		[SerializeField] public GameObject m_EquipmentIcon;							//  装備武器アイコン
		private int m_SelectWeaponId;												//  選択武器ID


		/// <summary>
		/// 初期化.
		/// </summary>
		override protected void Awake()
		{

		}

		/// <summary>
		/// Inits this instance.
		/// </summary>
		override public void init()
		{
			base.init();

			initScrollPanel();

			// Button scales are reset before one is marked selected, so no highlight carries over
			// from the last visit.
			resetScaleAllButton(m_WeaponButton);

			// ボタン
			m_TuneUpGuiManager.setActivePurchaseButton(true);
			m_TuneUpGuiManager.setActiveEquipButton(true);
			m_TuneUpGuiManager.setActiveReinforceButton(false);

			// NEW表示
			m_TuneUpGuiManager.setActiveReinforceDisenableIcon(false);

			// レベル
			m_TuneUpGuiManager.setLevelText(-1);

			// ステータス
			m_TuneUpGuiManager.setNowStatusText(string.Empty);
			m_TuneUpGuiManager.setNextStatusText(string.Empty);

			// The screen always opens on weapon 0, whichever weapon is equipped.
			setupInfoWindow(0);
			setSelectButton(m_WeaponButton[0]);

			// 装備アイコン表示
			m_EquipmentIcon.transform.parent = m_WeaponButton[m_SaveData.m_WeaponIdx].transform;
			m_EquipmentIcon.transform.localScale = new Vector3(42f, 42f, 0f);
			m_EquipmentIcon.transform.localPosition = new Vector3(-40f, 40f, 0f);
		}

		/// <summary>
		/// Updates the line up.
		/// </summary>
		override public void updateLineUp()
		{
			// Weapon icon index equals button index, so m_WeaponIcon must be at least as long as
			// m_WeaponButton.
			for (int buttonIdx = 0; buttonIdx < m_WeaponButton.Length; buttonIdx++) {
				StatusUnlockManager.UNLOCK_STATE unlockState = m_UnlockManager.checkUnlockWeapon (buttonIdx);

				if (unlockState == StatusUnlockManager.UNLOCK_STATE.INVALID) {
					m_WeaponIcon [buttonIdx].SetActive (false);
				} else {
					m_WeaponIcon [buttonIdx].SetActive (true);
					if(unlockState == StatusUnlockManager.UNLOCK_STATE.UNLOCK ) {
					}
				}
			}
		}

		/// <summary>
		/// Gets the purchase command.
		/// </summary>
		/// <returns>The purchase command.</returns>
		override public CommandManager.Command GetPurchaseCommand()
		{
			CommandManager.Command command = CommandManager.Command.NONE;
			// Weapon ids map onto the command enum by offset, so STATUS_WEAPON_BUY_TYPE_01 through
			// _32 must stay contiguous and in weapon order; id 0 gives TYPE_01, id 31 gives
			// TYPE_32.
			command = CommandManager.Command.STATUS_WEAPON_BUY_TYPE_01 + m_SelectWeaponId;
			return command;
		}
		
		/// <summary>
		/// Gets the equip command.
		/// </summary>
		/// <returns>The equip command.</returns>
		override public CommandManager.Command GetEquipCommand()
		{
			CommandManager.Command command = CommandManager.Command.NONE;
			// Same offset rule as the buy command: id 5 gives STATUS_WEAPON_EQUIP_TYPE_06, so the
			// equip entries must also stay contiguous.
			command = CommandManager.Command.STATUS_WEAPON_EQUIP_TYPE_01 + m_SelectWeaponId;
			return command;
		}

		/// <summary>
		/// Purchase this instance.
		/// </summary>
		override public void purchase()
		{
			// Balances are refreshed first so that the purchase check in setupInfoWindow uses the
			// amount left after the spend.
			m_TuneUpGuiManager.updateMoneyText();
			m_TuneUpGuiManager.updateCrystalText();

			setupInfoWindow(m_SelectWeaponId);
		}

		/// <summary>
		/// Equip this instance.
		/// </summary>
		override public void equip()
		{
			//  装備アイコン表示
			m_EquipmentIcon.transform.parent = m_WeaponButton[m_SaveData.m_WeaponIdx].transform;
			m_EquipmentIcon.transform.localScale = new Vector3(42f, 42f, 0f);
			m_EquipmentIcon.transform.localPosition = new Vector3(-40f, 40f, 0f);
			
			setupInfoWindow(m_SelectWeaponId);

			m_TuneUpGuiManager.changeEquipWeaponIcon();
		}

		/// <summary>
		/// Setups the info window.
		/// </summary>
		/// <param name="weaponId">Weapon identifier.</param>
		private void setupInfoWindow(int weaponId)
		{
			// This records the current selection first, because the purchase and equip commands
			// read m_SelectWeaponId to pick their enum offset.
			m_SelectWeaponId = weaponId;
			
			// Caption string ids run from 62 onward, one per weapon, so weapon 3 shows string 65.
			m_TuneUpGuiManager.setCaptionText(STRING.BOW_LV1_LABEL + weaponId);
			m_TuneUpGuiManager.setUnlockDescriptionText(string.Empty);

			string statusText = string.Empty;
			
			string typeText = GameCtrl.Instance.getString(STRING.BOW_ATK_DESCRIPTION);
			int power = GameCtrl.Instance.m_DBArrow.getInt(weaponId, ARROW.ATK);
			statusText = typeText + power.ToString() + " ";
			
			// Speed is read as an int but held as a float, so it prints without a decimal
			// point; the text is only added when the value is above zero.
			float speed = GameCtrl.Instance.m_DBArrow.getInt(weaponId, ARROW.SPEED);
			if(speed > 0F)
			{
				statusText = statusText + GameCtrl.Instance.getString(STRING.BOW_SPEED_DESCRIPTION) + speed.ToString() + " ";
			}

			int multiNum = GameCtrl.Instance.m_DBArrow.getInt(weaponId, ARROW.MULTI_NUM);
			statusText = statusText + GameCtrl.Instance.getString(STRING.BOW_MULTI_DESCRIPTION) + multiNum.ToString() +
				" \n";

			// The table stores critical chance in units of 1/10000, so a stored 500 shows as 500 /
			// 10000 * 100 = 5%.
			float critical = GameCtrl.Instance.m_DBArrow.getInt(weaponId, ARROW.CRITICAL) / 10000.0F * 100.0F;
			if(critical > 0F)
			{
				statusText = statusText + GameCtrl.Instance.getString(STRING.BOW_CRITICAL_DESCRIPTION) + critical.ToString() + "% ";
			}

			m_TuneUpGuiManager.setDescriptionText(statusText);

			m_TuneUpGuiManager.changeSelectAbilityIcon(m_WeaponIcon[weaponId], m_UnlockManager.checkUnlockWeapon(weaponId));

			m_TuneUpGuiManager.setCostText(-1);
			m_TuneUpGuiManager.setActiveCostIcon(false, false);

			// The equipped weapon cannot be bought or equipped again, so both buttons are off and
			// the equip disabled icon is shown instead.
			if(m_SaveData.m_WeaponIdx == weaponId)
			{
				m_TuneUpGuiManager.setActiveEquipButton(false);
				m_TuneUpGuiManager.setActiveEquipDisenableIcon(true);
				m_TuneUpGuiManager.setActivePurchaseButton(false);
				m_TuneUpGuiManager.setActivePurchaseDisenableIcon(false);
			}
			else
			{
				// A zero in m_GetWeapon means the weapon is not owned yet; only then is a price
				// offered.
				if(m_SaveData.m_GetWeapon[weaponId] == 0)
				{
					//  装備ボタン無効
					m_TuneUpGuiManager.setActiveEquipButton(false);
					m_TuneUpGuiManager.setActiveEquipDisenableIcon(false);

					//  解除ステータスチェック
					if(m_UnlockManager.checkUnlockWeapon(weaponId) == StatusUnlockManager.UNLOCK_STATE.INVALID)
					{
						//  購入ボタン無効（解放条件のステータスが足りない）
						m_TuneUpGuiManager.setActivePurchaseButton(false);
						m_TuneUpGuiManager.setActivePurchaseDisenableIcon(false);
						// While the unlock condition is unmet, the requirement value is read from
						// column 1 and shown through string 99 instead of a price.
						m_TuneUpGuiManager.setUnlockDescriptionText(STRING.BOW_CLOSED, 
						                                            GameCtrl.Instance.m_DBArrow.getInt(weaponId, ARROW.OPEN_LEVEL).ToString());
					}
					else
					{
						int cost = 0;
						int costType = 0;

						// The price comes from column 3 and the currency type from column 2; type
						// 0 is paid in gold and type 1 in crystal.
						cost = GameCtrl.Instance.m_DBArrow.getInt(m_SelectWeaponId, ARROW.VALUE);
						costType = GameCtrl.Instance.m_DBArrow.getInt(m_SelectWeaponId, ARROW.VALUE_TYPE);
						
						bool isEnablePurchase = false;
						switch (costType) {
							case 0:
								isEnablePurchase = m_SaveData.getGold(GameSaveData.MONEY_TYPE.ALL, false) >= cost;
								break;
							case 1:
								isEnablePurchase = m_SaveData.getCrystal(GameSaveData.MONEY_TYPE.ALL) >= cost;
								break;
							// Any other currency type leaves purchase disabled, and neither cost
							// icon is shown.
							default:
								break;
						}

						//  購入ボタン有効ならば白枠表示
						m_TuneUpGuiManager.setActivePurchaseButton(isEnablePurchase);
						m_TuneUpGuiManager.setActivePurchaseDisenableIcon(!isEnablePurchase);

						m_TuneUpGuiManager.setCostText(cost);
						m_TuneUpGuiManager.setActiveCostIcon(costType == 0, costType == 1);
					}
				}
				else if(m_UnlockManager.checkUnlockWeapon(weaponId) == StatusUnlockManager.UNLOCK_STATE.INVALID)
				{
					//  装備ボタン無効
					m_TuneUpGuiManager.setActiveEquipButton(false);
					m_TuneUpGuiManager.setActiveEquipDisenableIcon(false);
					
					//  解除ステータスチェック
					//  購入ボタン無効（解放条件のステータスが足りない）
					m_TuneUpGuiManager.setActivePurchaseButton(false);
					m_TuneUpGuiManager.setActivePurchaseDisenableIcon(false);
					m_TuneUpGuiManager.setUnlockDescriptionText(STRING.BOW_CLOSED, 
					                                            GameCtrl.Instance.m_DBArrow.getInt(weaponId, ARROW.OPEN_LEVEL).ToString());
				}
				else
				{
					//  装備ボタン有効ならば白枠表示
					m_TuneUpGuiManager.setActiveEquipButton(true);
					m_TuneUpGuiManager.setActiveEquipDisenableIcon(false);
					m_TuneUpGuiManager.setActivePurchaseButton(false);
					m_TuneUpGuiManager.setActivePurchaseDisenableIcon(false);
				}
			}
		}
		
		/// タップ対応
		/// <summary>
		/// Ons the beginning weapon button.
		/// </summary>
		private void onBeginningWeaponButton ()
		{
			// Each tap handler selects the button and weapon with the same index; the index must
			// match the button's position in m_WeaponButton.
			GameCtrl.Instance.playSe(SOUND.SE_OK);
			setSelectButton(m_WeaponButton[0]);				
			setupInfoWindow(0);
		}
		
		/// <summary>
		/// Ons the first weapon button.
		/// </summary>
		private void onFirstWeaponAButton ()
		{
			GameCtrl.Instance.playSe(SOUND.SE_OK);
			setSelectButton(m_WeaponButton[1]);				
			setupInfoWindow(1);
		}
		
		/// <summary>
		/// Ons the first weapon b button.
		/// </summary>
		private void onFirstWeaponBButton ()
		{
			GameCtrl.Instance.playSe(SOUND.SE_OK);
			setSelectButton(m_WeaponButton[2]);				
			setupInfoWindow(2);
		}
		
		/// <summary>
		/// Ons the first weapon c button.
		/// </summary>
		private void onFirstWeaponCButton ()
		{
			GameCtrl.Instance.playSe(SOUND.SE_OK);
			setSelectButton(m_WeaponButton[3]);				
			setupInfoWindow(3);
		}
		
		/// <summary>
		/// Ons the second weapon button.
		/// </summary>
		private void onSecondWeaponAButton ()
		{
			GameCtrl.Instance.playSe(SOUND.SE_OK);
			setSelectButton(m_WeaponButton[4]);				
			setupInfoWindow(4);
		}
		
		/// <summary>
		/// Ons the second weapon b button.
		/// </summary>
		private void onSecondWeaponBButton ()
		{
			GameCtrl.Instance.playSe(SOUND.SE_OK);
			setSelectButton(m_WeaponButton[5]);				
			setupInfoWindow(5);
		}
		
		/// <summary>
		/// Ons the second weapon c button.
		/// </summary>
		private void onSecondWeaponCButton ()
		{
			GameCtrl.Instance.playSe(SOUND.SE_OK);
			setSelectButton(m_WeaponButton[6]);				
			setupInfoWindow(6);
		}
		
		/// <summary>
		/// Ons the third weapon button.
		/// </summary>
		private void onThirdWeaponAButton ()
		{
			GameCtrl.Instance.playSe(SOUND.SE_OK);
			setSelectButton(m_WeaponButton[7]);				
			setupInfoWindow(7);
		}
		
		/// <summary>
		/// Ons the third weapon b button.
		/// </summary>
		private void onThirdWeaponBButton ()
		{
			GameCtrl.Instance.playSe(SOUND.SE_OK);
			setSelectButton(m_WeaponButton[8]);				
			setupInfoWindow(8);
		}
		
		/// <summary>
		/// Ons the third weapon c button.
		/// </summary>
		private void onThirdWeaponCButton ()
		{
			GameCtrl.Instance.playSe(SOUND.SE_OK);
			setSelectButton(m_WeaponButton[9]);				
			setupInfoWindow(9);
		}
		
		/// <summary>
		/// Ons the fourth weapon button.
		/// </summary>
		private void onFourthWeaponAButton ()
		{
			GameCtrl.Instance.playSe(SOUND.SE_OK);
			setSelectButton(m_WeaponButton[10]);				
			setupInfoWindow(10);
		}
		
		/// <summary>
		/// Ons the fourth weapon b button.
		/// </summary>
		private void onFourthWeaponBButton ()
		{
			GameCtrl.Instance.playSe(SOUND.SE_OK);
			setSelectButton(m_WeaponButton[11]);				
			setupInfoWindow(11);
		}
		
		/// <summary>
		/// Ons the fourth weapon c button.
		/// </summary>
		private void onFourthWeaponCButton ()
		{
			GameCtrl.Instance.playSe(SOUND.SE_OK);
			setSelectButton(m_WeaponButton[12]);				
			setupInfoWindow(12);
		}
		
		/// <summary>
		/// Ons the fifth weapon button.
		/// </summary>
		private void onFifthWeaponAButton ()
		{
			GameCtrl.Instance.playSe(SOUND.SE_OK);
			setSelectButton(m_WeaponButton[13]);				
			setupInfoWindow(13);
		}
		
		/// <summary>
		/// Ons the fifth weapon b button.
		/// </summary>
		private void onFifthWeaponBButton ()
		{
			GameCtrl.Instance.playSe(SOUND.SE_OK);
			setSelectButton(m_WeaponButton[14]);				
			setupInfoWindow(14);
		}
		
		/// <summary>
		/// Ons the fifth weapon c button.
		/// </summary>
		private void onFifthWeaponCButton ()
		{
			GameCtrl.Instance.playSe(SOUND.SE_OK);
			setSelectButton(m_WeaponButton[15]);				
			setupInfoWindow(15);
		}
		
		/// <summary>
		/// Ons the sixth weapon button.
		/// </summary>
		private void onSixthWeaponAButton ()
		{
			GameCtrl.Instance.playSe(SOUND.SE_OK);
			setSelectButton(m_WeaponButton[16]);				
			setupInfoWindow(16);
		}
		
		/// <summary>
		/// Ons the sixth weapon b button.
		/// </summary>
		private void onSixthWeaponBButton ()
		{
			GameCtrl.Instance.playSe(SOUND.SE_OK);
			setSelectButton(m_WeaponButton[17]);				
			setupInfoWindow(17);
		}
		
		/// <summary>
		/// Ons the sixth weapon c button.
		/// </summary>
		private void onSixthWeaponCButton ()
		{
			GameCtrl.Instance.playSe(SOUND.SE_OK);
			setSelectButton(m_WeaponButton[18]);				
			setupInfoWindow(18);
		}
		
		/// <summary>
		/// Ons the seventh weapon button.
		/// </summary>
		private void onSeventhWeaponAButton ()
		{
			GameCtrl.Instance.playSe(SOUND.SE_OK);
			setSelectButton(m_WeaponButton[19]);				
			setupInfoWindow(19);
		}
		
		/// <summary>
		/// Ons the seventh weapon b button.
		/// </summary>
		private void onSeventhWeaponBButton ()
		{
			GameCtrl.Instance.playSe(SOUND.SE_OK);
			setSelectButton(m_WeaponButton[20]);				
			setupInfoWindow(20);
		}
		
		/// <summary>
		/// Ons the seventh weapon c button.
		/// </summary>
		private void onSeventhWeaponCButton ()
		{
			GameCtrl.Instance.playSe(SOUND.SE_OK);
			setSelectButton(m_WeaponButton[21]);				
			setupInfoWindow(21);
		}
		
		/// <summary>
		/// Ons the eighth weapon button.
		/// </summary>
		private void onEighthWeaponAButton ()
		{
			GameCtrl.Instance.playSe(SOUND.SE_OK);
			setSelectButton(m_WeaponButton[22]);				
			setupInfoWindow(22);
		}
		
		/// <summary>
		/// Ons the eighth weapon b button.
		/// </summary>
		private void onEighthWeaponBButton ()
		{
			GameCtrl.Instance.playSe(SOUND.SE_OK);
			setSelectButton(m_WeaponButton[23]);				
			setupInfoWindow(23);
		}
		
		/// <summary>
		/// Ons the eighth weapon c button.
		/// </summary>
		private void onEighthWeaponCButton ()
		{
			GameCtrl.Instance.playSe(SOUND.SE_OK);
			setSelectButton(m_WeaponButton[24]);				
			setupInfoWindow(24);
		}
		
		/// <summary>
		/// Ons the ninth weapon button.
		/// </summary>
		private void onNinthWeaponAButton ()
		{
			GameCtrl.Instance.playSe(SOUND.SE_OK);
			setSelectButton(m_WeaponButton[25]);				
			setupInfoWindow(25);
		}
		
		/// <summary>
		/// Ons the ninth weapon b button.
		/// </summary>
		private void onNinthWeaponBButton ()
		{
			GameCtrl.Instance.playSe(SOUND.SE_OK);
			setSelectButton(m_WeaponButton[26]);				
			setupInfoWindow(26);
		}
		
		/// <summary>
		/// Ons the ninth weapon c button.
		/// </summary>
		private void onNinthWeaponCButton ()
		{
			GameCtrl.Instance.playSe(SOUND.SE_OK);
			setSelectButton(m_WeaponButton[27]);				
			setupInfoWindow(27);
		}
		
		/// <summary>
		/// Ons the tenth weapon button.
		/// </summary>
		private void onTenthWeaponAButton ()
		{
			GameCtrl.Instance.playSe(SOUND.SE_OK);
			setSelectButton(m_WeaponButton[28]);				
			setupInfoWindow(28);
		}
		
		/// <summary>
		/// Ons the tenth weapon b button.
		/// </summary>
		private void onTenthWeaponBButton ()
		{
			GameCtrl.Instance.playSe(SOUND.SE_OK);
			setSelectButton(m_WeaponButton[29]);				
			setupInfoWindow(29);
		}
		
		/// <summary>
		/// Ons the tenth weapon c button.
		/// </summary>
		private void onTenthWeaponCButton ()
		{
			GameCtrl.Instance.playSe(SOUND.SE_OK);
			setSelectButton(m_WeaponButton[30]);				
			setupInfoWindow(30);
		}
		
		/// <summary>
		/// Ons the strongest weapon button.
		/// </summary>
		private void onStrongestWeaponButton ()
		{
			GameCtrl.Instance.playSe(SOUND.SE_OK);
			setSelectButton(m_WeaponButton[31]);				
			setupInfoWindow(31);
		}
	}
