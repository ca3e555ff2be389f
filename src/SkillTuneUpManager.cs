/*
 * Supplies the magic upgrades to BaseTuneUpManager: magic points, a three-by-three grid of attack
 * magics (element by type) and the all-magic attack. An attack magic's index, counted from
 * FIRE_TYPE_A, splits into an element (remainder by 3) and a type (quotient by 3). Those two
 * numbers pick its saved level in m_AttackMagicLevel and are compared with the type equipped for
 * that element. Buying and equipping both refresh the equip icons. setupProductInfo then lets the
 * player equip only an attack magic that is owned and not already equipped.
 */
using UnityEngine;


	/// <summary>
	/// スキル（魔法）強化画面.
	/// </summary>
	public class SkillTuneUpManager : BaseTuneUpManager
	{
		/// <summary>
		/// The attack magics run fire, ice, wind for type A, then B, then C, as the buy and equip
		/// commands do.
		/// </summary>
		public enum PRODUCT_ID
		{
			/// <summary>
			/// The members index PRODUCT_TABLE's rows and are offsets onto STATUS_MAGIC_BUY_POWER.
			/// The nine attack magics must stay contiguous with the element varying fastest,
			/// because getElement, getType, isAttackMagic and the equip command all work from that
			/// order.
			/// </summary>
			MAGIC_POINT,
			FIRE_TYPE_A,
			ICE_TYPE_A,
			WIND_TYPE_A,
			FIRE_TYPE_B,
			ICE_TYPE_B,
			WIND_TYPE_B,
			FIRE_TYPE_C,
			ICE_TYPE_C,
			WIND_TYPE_C,
			ALL_MAGIC,
		}

		// 防衛塔の攻撃の種類（m_TowerAttackLevel は値-1で引く）
		public enum WEAPON_CHANGE_ID
		{
			EXPLOSION = 1,
			SHOT,
		}

		// 罠の種類（m_GroundTrapLevel は値-1で引く）
		public enum TRAP_CHANGE_ID
		{
			DAMAGE = 1,
			SLOW,
		}

		// 商品ごとに db_growth の行, db_data の列, 名前, 説明, 解放条件（-1 は条件なし）
		private static readonly int[,] PRODUCT_TABLE = {
			{ GROWTH.PLAYER_MP,		DATA.MP,			STRING.MAGIC_POW_LABEL,		STRING.MAGIC_POW_DESCRIPTION,	-1 },
			{ GROWTH.MAGIC_SHORT,	DATA.FIRE_ATK,		STRING.FIRE_SHORT_LABEL,	STRING.FIRE_SHORT_DESCRIPTION,	-1 },
			{ GROWTH.MAGIC_SHORT,	DATA.ICE_ATK,		STRING.ICE_SHORT_LABEL,		STRING.ICE_SHORT__DESCRIPTION,	-1 },
			{ GROWTH.MAGIC_SHORT,	DATA.WIND_ATK,		STRING.WIND_SHORT_LABEL,	STRING.WIND_SHORT_DESCRIPTION,	-1 },
			{ GROWTH.MAGIC_MIDDLE,	DATA.FIRE_ATK,		STRING.FIRE_MIDDLE_LABEL,	STRING.FIRE_MIDDLE_DESCRIPTION,	STRING.FIRE_MIDDLE_CLOSED },
			{ GROWTH.MAGIC_MIDDLE,	DATA.ICE_ATK,		STRING.ICE_MIDDLE_LABEL,	STRING.ICE_MIDDLE__DESCRIPTION,	STRING.ICE_MIDDLE__CLOSED },
			{ GROWTH.MAGIC_MIDDLE,	DATA.WIND_ATK,		STRING.WIND_MIDDLE_LABEL,	STRING.WIND_MIDDLE_DESCRIPTION,	STRING.WIND_MIDDLE_CLOSED },
			{ GROWTH.MAGIC_LARGE,	DATA.FIRE_ATK,		STRING.FIRE_LARGE_LABEL,	STRING.FIRE_LARGE_DESCRIPTION,	STRING.FIRE_LARGE_CLOSED },
			{ GROWTH.MAGIC_LARGE,	DATA.ICE_ATK,		STRING.ICE_LARGE_LABEL,		STRING.ICE_LARGE__DESCRIPTION,	STRING.ICE_LARGE__CLOSED },
			{ GROWTH.MAGIC_LARGE,	DATA.WIND_ATK,		STRING.WIND_LARGE_LABEL,	STRING.WIND_LARGE_DESCRIPTION,	STRING.WIND_LARGE_CLOSED },
			{ GROWTH.MAGIC_ALL,		DATA.MAGIC_ALL_ATK,	STRING.ALL_LABEL,			STRING.ALL_DESCRIPTION,			STRING.ALL_CLOSED },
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
			// MAGIC_POINT (0) gives STATUS_MAGIC_BUY_POWER itself, and ALL_MAGIC (10) gives that
			// command + 10.
			return CommandManager.Command.STATUS_MAGIC_BUY_POWER + m_SelectProduct;
		}

		/// <summary>
		/// Gets the equip command: only the attack magics are equipped, in PRODUCT_ID's order.
		/// </summary>
		override public CommandManager.Command GetEquipCommand()
		{
			// MAGIC_POINT and ALL_MAGIC cannot be equipped and give NONE.
			if (!isAttackMagic((PRODUCT_ID)m_SelectProduct)) {
				return CommandManager.Command.NONE;
			}
			// For example, ICE_TYPE_B (5) gives 5 - 1 = 4, so STATUS_MAGIC_EQUIP_FIRE_1 + 4.
			return CommandManager.Command.STATUS_MAGIC_EQUIP_FIRE_1 + (m_SelectProduct - (int)PRODUCT_ID.FIRE_TYPE_A);
		}

		/// <summary>
		/// Purchase this instance.
		/// </summary>
		override public void purchase()
		{
			// 初めて買った魔法が装備中なら装備アイコンが出る
			updateEquipIcon();

			// The icons are refreshed before the base class updates the bought product.
			updatePurchasedProduct();
		}

		/// <summary>
		/// Equip this instance.
		/// </summary>
		override public void equip()
		{
			updateEquipIcon();

			// The product info is rebuilt so the equip button and the disabled icon show the new
			// equip state.
			setupProductInfo(m_SelectProduct);
		}

		private void updateEquipIcon()
		{
			// The icons of all three elements and of the all-magic product are refreshed,
			// whichever product changed.
			m_TuneUpGuiManager.changeEquipFireIcon();
			m_TuneUpGuiManager.changeEquipIceIcon();
			m_TuneUpGuiManager.changeEquipWindIcon();
			m_TuneUpGuiManager.changeEquipAllMagicIcon();
		}

		private static bool isAttackMagic(PRODUCT_ID id)
		{
			// This range check holds only while the attack magics sit contiguously between
			// FIRE_TYPE_A and WIND_TYPE_C.
			return id >= PRODUCT_ID.FIRE_TYPE_A && id <= PRODUCT_ID.WIND_TYPE_C;
		}

		// 属性（炎 0, 氷 1, 風 2）と種類（A 0, B 1, C 2）
		private static int getElement(PRODUCT_ID id)	{ return (id - PRODUCT_ID.FIRE_TYPE_A) % 3; }
		/// <summary>
		/// For example, WIND_TYPE_B (6): 6 - 1 = 5, so the element is 5 % 3 = 2 (wind) and the type
		/// is 5 / 3 = 1 (B). Both are meaningful only for attack magics.
		/// </summary>
		private static int getType(PRODUCT_ID id)		{ return (id - PRODUCT_ID.FIRE_TYPE_A) / 3; }

		override protected int[,] getProductTable()
		{
			return PRODUCT_TABLE;
		}

		override protected StatusUnlockManager.UNLOCK_STATE getProductUnlock(int product)
		{
			return m_UnlockManager.checkUnlockSkill((PRODUCT_ID)product);
		}

		override protected int getProductLevel(int product)
		{
			PRODUCT_ID id = (PRODUCT_ID)product;
			// These two products are handled first because getElement on MAGIC_POINT would give
			// -1, an invalid array index.
			if (id == PRODUCT_ID.MAGIC_POINT) {
				return m_SaveData.m_MagicLevel;
			}
			if (id == PRODUCT_ID.ALL_MAGIC) {
				return m_SaveData.m_AllAttackMagicLevel;
			}
			// For example, ICE_TYPE_C (8) reads m_AttackMagicLevel[1][2].
			return m_SaveData.m_AttackMagicLevel[getElement(id)][getType(id)];
		}

		// 属性ごとに装備中の種類
		private int getEquipType(int element)
		{
			// Elements 0 to 2 map to m_MagicType_1 to m_MagicType_3; any other element throws
			// IndexOutOfRangeException.
			int[] equipType = { m_SaveData.m_MagicType_1, m_SaveData.m_MagicType_2, m_SaveData.m_MagicType_3 };
			return equipType[element];
		}

		override protected void setupProductInfo(int product)
		{
			// The base class fills in the common info first; the equip controls are set after it.
			base.setupProductInfo(product);

			// 持っている攻撃魔法は装備できる、装備中のものは無効アイコン
			PRODUCT_ID id = (PRODUCT_ID)product;
			// A product counts as owned once its saved level is above zero.
			bool isOwned = isAttackMagic(id) && getProductLevel(product) > 0;
			// Because isOwned is checked first, getElement is never reached for MAGIC_POINT or
			// ALL_MAGIC.
			bool isEquipped = isOwned && getEquipType(getElement(id)) == getType(id);
			// For example, an owned FIRE_TYPE_C while fire's equipped type is 2: the equip button
			// is hidden and the disabled icon is shown.
			m_TuneUpGuiManager.setActiveEquipButton(isOwned && !isEquipped);
			m_TuneUpGuiManager.setActiveEquipDisenableIcon(isEquipped);
		}

		/// タップ対応
		private void onMagicPointButton()	{ selectProduct((int)PRODUCT_ID.MAGIC_POINT); }
		private void onFireTypeAButton()	{ selectProduct((int)PRODUCT_ID.FIRE_TYPE_A); }
		private void onIceTypeAButton()		{ selectProduct((int)PRODUCT_ID.ICE_TYPE_A); }
		private void onWindTypeAButton()	{ selectProduct((int)PRODUCT_ID.WIND_TYPE_A); }
		private void onFireTypeBButton()	{ selectProduct((int)PRODUCT_ID.FIRE_TYPE_B); }
		private void onIceTypeBButton()		{ selectProduct((int)PRODUCT_ID.ICE_TYPE_B); }
		private void onWindTypeBButton()	{ selectProduct((int)PRODUCT_ID.WIND_TYPE_B); }
		private void onFireTypeCButton()	{ selectProduct((int)PRODUCT_ID.FIRE_TYPE_C); }
		private void onIceTypeCButton()		{ selectProduct((int)PRODUCT_ID.ICE_TYPE_C); }
		private void onWindTypeCButton()	{ selectProduct((int)PRODUCT_ID.WIND_TYPE_C); }
		private void onAllMagicButton()		{ selectProduct((int)PRODUCT_ID.ALL_MAGIC); }
	}
