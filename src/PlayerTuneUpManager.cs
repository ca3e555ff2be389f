/*
 * Supplies the player's shot upgrades to BaseTuneUpManager. The base class works on plain product
 * indexes, and this class turns them into PRODUCT_ID to pick the unlock check, read the saved
 * level and build the buy command. PRODUCT_TABLE gives each product its db_growth row, db_data
 * column, name, description and unlock text (-1 when there is none). Each tap handler passes its
 * product index to selectProduct.
 */
using UnityEngine;


	/// <summary>
	/// プレイヤー強化画面.
	/// </summary>
	public class PlayerTuneUpManager : BaseTuneUpManager
	{
		/// <summary>
		/// The members are used as indexes into PRODUCT_TABLE's rows and as offsets onto
		/// STATUS_PLAYER_BUY_ATTACK, so the enum, the table rows and the buy commands must stay in
		/// the same order; a new product also needs a case in getProductLevel.
		/// </summary>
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
			// For example, KNOCK_BACK (2) selected gives STATUS_PLAYER_BUY_ATTACK + 2.
			return CommandManager.Command.STATUS_PLAYER_BUY_ATTACK + m_SelectProduct;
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
			// The base class passes a plain int, which is cast back to this class's PRODUCT_ID for
			// the player unlock check.
			return m_UnlockManager.checkUnlockPlayer((PRODUCT_ID)product);
		}

		override protected int getProductLevel(int product)
		{
			switch ((PRODUCT_ID)product) {
				case PRODUCT_ID.POWER:			return m_SaveData.m_ShotPowLevel;
				case PRODUCT_ID.SPEED:			return m_SaveData.m_ShotSpeedLevel;
				case PRODUCT_ID.KNOCK_BACK:		return m_SaveData.m_knockBackLevel;
				case PRODUCT_ID.CRITICAL:		return m_SaveData.m_CriticalLevel;
				case PRODUCT_ID.MULTI_ATTACK:	return m_SaveData.m_MultiAttackLevel;
				// The default catches EXP_BONUS and also any index past the enum, which would read
				// the exp bonus level.
				default:						return m_SaveData.m_ExpIncreaseLevel;
			}
		}

		/// タップ対応
		private void onPowerButton()		{ selectProduct((int)PRODUCT_ID.POWER); }
		private void onSpeedButton()		{ selectProduct((int)PRODUCT_ID.SPEED); }
		private void onKnockBackButton()	{ selectProduct((int)PRODUCT_ID.KNOCK_BACK); }
		private void onCriticalButton()		{ selectProduct((int)PRODUCT_ID.CRITICAL); }
		private void onMultiAttackButton()	{ selectProduct((int)PRODUCT_ID.MULTI_ATTACK); }
		private void onExpBonusButton()		{ selectProduct((int)PRODUCT_ID.EXP_BONUS); }
	}
