using UnityEngine;


	/// <summary>
	/// 城（防壁、防衛塔、罠）強化画面.
	/// </summary>
	public class CastleTuneUpManager : BaseTuneUpManager
	{
		public enum PRODUCT_ID
		{
			WALL,
			SNIPING_TOWER,
			EXPLOSIVE,
			SHOT,
			TRAP,
			SLOWLY,
		}

		// 商品ごとに db_growth の行, db_data の列, 名前, 説明, 解放条件（-1 は条件なし）
		private static readonly int[,] PRODUCT_TABLE = {
			{ GROWTH.PLAYER_HP,				DATA.HP,					STRING.CASTLE_LABEL,		STRING.CASTLE_DESCRIPTION,		-1 },
			{ GROWTH.TOWER_STATUS,			DATA.TOWER_ATK,				STRING.TOWER_LABEL,			STRING.TOWER_DESCRIPTION,		STRING.TOWER_CLOSED },
			{ GROWTH.TOWER_ATTACK_1,		DATA.TOWER_RANGE,			STRING.TOWER_BLAST_LABEL,	STRING.TOWER_BLAST_DESCRIPTION,	STRING.TOWER_BLAST_CLOSED },
			{ GROWTH.TOWER_ATTACK_2,		DATA.TOWER_MULTI,			STRING.TOWER_MULTI_LABEL,	STRING.TOWER_MULTI_DESCRIPTION,	STRING.TOWER_MULTI_CLOSED },
			{ GROWTH.TRAP_ATK,				DATA.TRAP_ATK,				STRING.TRAP_LABEL,			STRING.TRAP_DESCRIPTION,		STRING.TRAP_CLOSED },
			{ GROWTH.TRAP_DECREASE_SPEED,	DATA.TRAP_DECREASE_SPEED,	STRING.TRAP_SLOWLY_LABEL,	STRING.TRAP_SLOWLY_DESCRIPTION,	STRING.TRAP_SLOWLY_CLOSED },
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

			setupInfoWindow(PRODUCT_ID.WALL);
			setSelectButton(m_ProductButton[(int)PRODUCT_ID.WALL]);
		}

		/// <summary>
		/// Updates the line up: locked products hide their icon; each button shows its level.
		/// </summary>
		override public void updateLineUp()
		{
			for (int i = 0; i < m_ProductButton.Length; i++) {
				m_ProductIcon[i].SetActive(m_UnlockManager.checkUnlockCastle((PRODUCT_ID)i) != StatusUnlockManager.UNLOCK_STATE.LOCK);
				updateLevelText(m_ProductLevel[i], getLevel((PRODUCT_ID)i));
			}
		}

		/// <summary>
		/// Gets the purchase command: the buy commands follow PRODUCT_ID's order.
		/// </summary>
		override public CommandManager.Command GetPurchaseCommand()
		{
			return CommandManager.Command.STATUS_CASTLE_BUY_HP + (int)m_SelectProductId;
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
				case PRODUCT_ID.WALL:			return m_SaveData.m_WallLevel;
				case PRODUCT_ID.SNIPING_TOWER:	return m_SaveData.m_TowerLevel;
				case PRODUCT_ID.EXPLOSIVE:		return m_SaveData.m_TowerAttackLevel[(int)SkillTuneUpManager.WEAPON_CHANGE_ID.EXPLOSION - 1];
				case PRODUCT_ID.SHOT:			return m_SaveData.m_TowerAttackLevel[(int)SkillTuneUpManager.WEAPON_CHANGE_ID.SHOT - 1];
				case PRODUCT_ID.TRAP:			return m_SaveData.m_GroundTrapLevel[(int)SkillTuneUpManager.TRAP_CHANGE_ID.DAMAGE - 1];
				default:						return m_SaveData.m_GroundTrapLevel[(int)SkillTuneUpManager.TRAP_CHANGE_ID.SLOW - 1];
			}
		}

		private void setupInfoWindow(PRODUCT_ID id)
		{
			m_SelectProductId = id;
			int i = (int)id;
			setupGrowthInfoWindow(m_ProductIcon[i], m_UnlockManager.checkUnlockCastle(id), getLevel(id),
			                      PRODUCT_TABLE[i, 0], PRODUCT_TABLE[i, 1], PRODUCT_TABLE[i, 2], PRODUCT_TABLE[i, 3], PRODUCT_TABLE[i, 4]);
		}

		private void selectProduct(PRODUCT_ID id)
		{
			GameCtrl.Instance.playSe(7);
			setSelectButton(m_ProductButton[(int)id]);
			setupInfoWindow(id);
		}

		/// タップ対応
		private void onWallButton()			{ selectProduct(PRODUCT_ID.WALL); }
		private void onSnipingTowerButton()	{ selectProduct(PRODUCT_ID.SNIPING_TOWER); }
		private void onExplosiveButton()	{ selectProduct(PRODUCT_ID.EXPLOSIVE); }
		private void onShotButton()			{ selectProduct(PRODUCT_ID.SHOT); }
		private void onTrapButton()			{ selectProduct(PRODUCT_ID.TRAP); }
		private void onSlowlyButton()		{ selectProduct(PRODUCT_ID.SLOWLY); }
	}
