/*
 * A shop screen for the castle's six upgrades. PRODUCT_ID is the single index that links each
 * product to several things: a row of PRODUCT_TABLE, an offset from the first castle buy command,
 * an unlock check, and a level read from the save. The tap handlers pass that index to
 * selectProduct. init, updateLineUp and purchase hand off to initProducts, updateProductLineUp and
 * updatePurchasedProduct, which read this class back through getProductTable, getProductUnlock and
 * getProductLevel.
 */
using UnityEngine;


	/// <summary>
	/// 城（防壁、防衛塔、罠）強化画面.
	/// </summary>
	public class CastleTuneUpManager : BaseTuneUpManager
	{
		/// <summary>
		/// The order here is load-bearing. It must match the row order of PRODUCT_TABLE and the
		/// order of the buy commands that start at STATUS_CASTLE_BUY_HP, so inserting or moving a
		/// value shifts both.
		/// </summary>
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


		/// <summary>
		/// Inits this instance.
		/// </summary>
		override public void init()
		{
			base.init();

			initProducts();
		}

		override public void updateLineUp()
		{
			updateProductLineUp();
		}

		/// <summary>
		/// Gets the purchase command: the buy commands follow PRODUCT_ID's order.
		/// </summary>
		override public CommandManager.Command GetPurchaseCommand()
		{
			// The command is an offset from the first castle command. For example, m_SelectProduct
			// 2 (EXPLOSIVE) gives the command two places after STATUS_CASTLE_BUY_HP.
			return CommandManager.Command.STATUS_CASTLE_BUY_HP + m_SelectProduct;
		}

		override public void purchase()
		{
			updatePurchasedProduct();
		}

		override protected int[,] getProductTable()
		{
			return PRODUCT_TABLE;
		}

		override protected StatusUnlockManager.UNLOCK_STATE getProductUnlock(int product)
		{
			return m_UnlockManager.checkUnlockCastle((PRODUCT_ID)product);
		}

		override protected int getProductLevel(int product)
		{
			// Any product past TRAP falls to the default and reads the slow trap's level.
			switch ((PRODUCT_ID)product) {
				case PRODUCT_ID.WALL:			return m_SaveData.m_WallLevel;
				case PRODUCT_ID.SNIPING_TOWER:	return m_SaveData.m_TowerLevel;
				// The array index is the enum value minus one, so a value of 1 reads element 0.
				case PRODUCT_ID.EXPLOSIVE:		return m_SaveData.m_TowerAttackLevel[(int)SkillTuneUpManager.WEAPON_CHANGE_ID.EXPLOSION - 1];
				case PRODUCT_ID.SHOT:			return m_SaveData.m_TowerAttackLevel[(int)SkillTuneUpManager.WEAPON_CHANGE_ID.SHOT - 1];
				case PRODUCT_ID.TRAP:			return m_SaveData.m_GroundTrapLevel[(int)SkillTuneUpManager.TRAP_CHANGE_ID.DAMAGE - 1];
				default:						return m_SaveData.m_GroundTrapLevel[(int)SkillTuneUpManager.TRAP_CHANGE_ID.SLOW - 1];
			}
		}

		/// タップ対応
		private void onWallButton()			{ selectProduct((int)PRODUCT_ID.WALL); }
		private void onSnipingTowerButton()	{ selectProduct((int)PRODUCT_ID.SNIPING_TOWER); }
		private void onExplosiveButton()	{ selectProduct((int)PRODUCT_ID.EXPLOSIVE); }
		private void onShotButton()			{ selectProduct((int)PRODUCT_ID.SHOT); }
		private void onTrapButton()			{ selectProduct((int)PRODUCT_ID.TRAP); }
		private void onSlowlyButton()		{ selectProduct((int)PRODUCT_ID.SLOWLY); }
	}
