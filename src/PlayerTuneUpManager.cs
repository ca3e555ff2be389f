using UnityEngine;


	/// <summary>
	/// プレイヤー強化画面.
	/// </summary>
	public class PlayerTuneUpManager : BaseTuneUpManager
	{
		public enum PRODUCT_ID
		{
			POWER,
			SPEED,
			KNOCK_BACK,
			CRITICAL,
			MULTI_ATTACK,
			EXP_BONUS,
		}

		// 商品ごとに db_growth の行, db_data の列, 名前, 説明, 解放条件（-1 は条件なし）
		private static readonly int[,] PRODUCT_TABLE = {
			{ GROWTH.PLAYER_ATK,		DATA.ATK,			STRING.SHOT_POW_LABEL,			STRING.SHOT_POW_DESCRIPTION,		-1 },
			{ GROWTH.PLAYER_SPEED,		DATA.DELAY,			STRING.SHOT_SPEED_LABEL,		STRING.SHOT_SPEED_DESCRIPTION,		-1 },
			{ GROWTH.PLAYER_NOCK_BACK,	DATA.KNOCK_BACK,	STRING.SHOT_KNOCKBACK_LABEL,	STRING.SHOT_KNOCKBACK_DESCRIPTION,	STRING.SHOT_KNOCKBACK_CLOSED },
			{ GROWTH.PLAYER_CRITICAL,	DATA.CRITICAL,		STRING.SHOT_CRITICAL_LABEL,		STRING.SHOT_CRITICAL_DESCRIPTION,	STRING.SHOT_CRITICAL_CLOSED },
			{ GROWTH.PLAYER_MULTI,		DATA.MULTI_NUM,		STRING.SHOT_MULTI_LABEL,		STRING.SHOT_MULTI__DESCRIPTION,		STRING.SHOT_MULTI_CLOSED },
			{ GROWTH.PLAYER_EXP_BONUS,	DATA.EXP_BONUS,		STRING.EXP_UP_LABEL,			STRING.EXP_UP_DESCRIPTION,			STRING.EXP_UP_CLOSED },
		};

		[SerializeField] public GameObject[] m_ProductButton;
		[SerializeField] public GameObject[] m_ProductIcon;
		[SerializeField] public GameObject[] m_ProductLevel;						//  ボタンごとのレベル表示
		private PRODUCT_ID m_SelectProductId;										//  選択商品ID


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

			resetScaleAllButton(m_ProductButton);

			// 装備はない
			m_TuneUpGuiManager.setActiveEquipButton(false);
			m_TuneUpGuiManager.setActiveEquipDisenableIcon(false);

			setupInfoWindow(PRODUCT_ID.POWER);
			setSelectButton(m_ProductButton[(int)PRODUCT_ID.POWER]);
		}

		/// <summary>
		/// Updates the line up: locked products hide their icon; each button shows its level.
		/// </summary>
		override public void updateLineUp()
		{
			for (int i = 0; i < m_ProductButton.Length; i++) {
				m_ProductIcon[i].SetActive(m_UnlockManager.checkUnlockPlayer((PRODUCT_ID)i) != StatusUnlockManager.UNLOCK_STATE.LOCK);
				updateLevelText(m_ProductLevel[i], getLevel((PRODUCT_ID)i));
			}
		}

		/// <summary>
		/// Gets the purchase command: the buy commands follow PRODUCT_ID's order.
		/// </summary>
		override public CommandManager.Command GetPurchaseCommand()
		{
			return CommandManager.Command.STATUS_PLAYER_BUY_ATTACK + (int)m_SelectProductId;
		}

		/// <summary>
		/// Purchase this instance.
		/// </summary>
		override public void purchase()
		{
			m_TuneUpGuiManager.updateMoneyText();
			m_TuneUpGuiManager.updateCrystalText();

			setupInfoWindow(m_SelectProductId);
		}

		private int getLevel(PRODUCT_ID id)
		{
			switch (id) {
				case PRODUCT_ID.POWER:			return m_SaveData.m_ShotPowLevel;
				case PRODUCT_ID.SPEED:			return m_SaveData.m_ShotSpeedLevel;
				case PRODUCT_ID.KNOCK_BACK:		return m_SaveData.m_knockBackLevel;
				case PRODUCT_ID.CRITICAL:		return m_SaveData.m_CriticalLevel;
				case PRODUCT_ID.MULTI_ATTACK:	return m_SaveData.m_MultiAttackLevel;
				default:						return m_SaveData.m_ExpIncreaseLevel;
			}
		}

		private void setupInfoWindow(PRODUCT_ID id)
		{
			m_SelectProductId = id;
			int i = (int)id;
			setupGrowthInfoWindow(m_ProductIcon[i], m_UnlockManager.checkUnlockPlayer(id), getLevel(id),
			                      PRODUCT_TABLE[i, 0], PRODUCT_TABLE[i, 1], PRODUCT_TABLE[i, 2], PRODUCT_TABLE[i, 3], PRODUCT_TABLE[i, 4]);
		}

		private void selectProduct(PRODUCT_ID id)
		{
			GameCtrl.Instance.playSe(7);
			setSelectButton(m_ProductButton[(int)id]);
			setupInfoWindow(id);
		}

		/// タップ対応
		private void onPowerButton()		{ selectProduct(PRODUCT_ID.POWER); }
		private void onSpeedButton()		{ selectProduct(PRODUCT_ID.SPEED); }
		private void onKnockBackButton()	{ selectProduct(PRODUCT_ID.KNOCK_BACK); }
		private void onCriticalButton()		{ selectProduct(PRODUCT_ID.CRITICAL); }
		private void onMultiAttackButton()	{ selectProduct(PRODUCT_ID.MULTI_ATTACK); }
		private void onExpBonusButton()		{ selectProduct(PRODUCT_ID.EXP_BONUS); }
	}
