using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// The Status scene (J12-J17): reached as a new player does (licence, login, prologue), then driven
/// through its buttons and the tabs' selection messages.
/// </summary>
public class StatusTest
{
	static GameCtrl Ctrl { get { return GameCtrl.Instance; } }
	static GameSaveData Save { get { return GameCtrl.Instance.m_GameSaveData; } }

	static bool Active(string name) { return Engine.Find(name) != null; }

	static string Label(string name) { return Engine.Find(name).GetComponent<UILabel>().text; }

	/// <summary>A new player: agrees to the licence, logs in, plays the prologue, reaches Status.</summary>
	internal static void ToStatus(TestGame game)
	{
		game.LogIn();
		game.ToStatus();
		game.Until(() => TestGame.Phase("StatusSceneManager") == (int)StatusSceneManager.PHASE.MAIN);
	}

	/// <summary>Presses a button of the open dialog: it sends its message to the target the dialog
	/// was shown for.</summary>
	static void Answer(TestGame game, string message)
	{
		Assert.True(Ctrl.m_DialogPanel.activeSelf, "no dialog");
		string button = message == "onDialogOK" ? "OKButton/Button" : message == "onDialogYes" ? "YESNOButton/YesButton" : "YESNOButton/NoButton";
		GameObject target = Ctrl.m_DialogPanel.transform.FindChild("Dialog/" + button).GetComponent<UIButtonMessage>().target;
		target.SendMessage(message);
		game.Frames(1);
	}

	/// <summary>Gold and crystals won in a lost battle, as the Result scene books them: locally,
	/// then the GAMEOVER command tells the server.</summary>
	static void Earn(TestGame game, int gold, int crystal)
	{
		Save.addGold(gold, false);
		Save.addCrystal(crystal);
		Dictionary<string, string> result = new Dictionary<string, string> {
			{ "is_level_up", "0" }, { "exp", Save.m_Exp.ToString() }, { "use_crystal", "0" },
			{ "add_gold", gold.ToString() }, { "bonus_crystal", crystal.ToString() } };
		Ctrl.getCommandManager().startCommandRequest(CommandManager.Command.GAMEOVER, result);
		game.Until(() => Ctrl.getCommandManager()._isSuccess);
	}

	/// <summary>Presses a button of the tune-up window (buy, reinforce, equip) and waits for the
	/// server's answer.</summary>
	static void Press(TestGame game, string button)
	{
		game.Send(button, "OnClick");
		game.Until(() => TestGame.Phase("StatusSceneManager") == (int)StatusSceneManager.PHASE.MAIN && !Ctrl.getCommandManager()._isConnecting);
	}

	[Fact]
	public void TheHubSwitchesTabsOpensRegistrationAndLeadsToTheTitleAndTheBattle()
	{
		using (TestGame game = new TestGame())
		{
			ToStatus(game);
			string[] tabs = { "Player", "Skill", "Castle", "Weapon", "Shop" };
			foreach (string tab in tabs)
			{
				game.Send("StatusSceneManager", "on" + tab + "TagButton");
				foreach (string other in tabs) Assert.Equal(other == tab, Active("m_" + other + "GUI"));
			}

			// The registration button (on the Shop tab) opens the registration dialog, as on the title.
			game.Send("ShopTuneUpManager", "onUserRegistCautionButton");
			game.Send("ShopTuneUpManager", "onUserRegistButton");
			Assert.True(Ctrl.m_UserRegistPanel.transform.parent.gameObject.activeSelf);
			// A new player's back key is refused until the tutorial's battle is over: the panel
			// stays open and the scene stays.
			game.Until(() => !NetworkCtrl.Instance.m_IsConnecting);
			Input.PressKey(KeyCode.Escape);
			game.Frames(2);
			Assert.True(Ctrl.m_UserRegistPanel.transform.parent.gameObject.activeSelf);
			Assert.Equal(GameCtrl.SCENE.STATUS, Ctrl.getCurrentSceneID());
			game.Send("m_UserRegistPanel", "onBackButton");
			Assert.False(Ctrl.m_UserRegistPanel.transform.parent.gameObject.activeSelf);

			game.Send("StatusSceneManager", "onTitleButton");
			game.Reach(GameCtrl.SCENE.TITLE);
			game.Send("TitleSceneManager", "onStartButton");
			game.Reach(GameCtrl.SCENE.STATUS);
			game.Send("StatusSceneManager", "onPlayButton");
			game.Reach(GameCtrl.SCENE.GAME);
		}
	}

	static int ServerParam(string key) { return TestGame.Account.Param[key]; }

	[Fact]
	public void PlayerTuneUpBuysLevelsAndOpensKnockBackAtPowerFive()
	{
		using (TestGame game = new TestGame())
		{
			ToStatus(game);
			// Without gold the power level cannot be raised: the price shows, the button does not.
			Assert.Equal("50", Label("m_CostText"));
			Assert.False(Active("m_ReinforceButton"));
			Assert.True(Active("m_ReinforceDisenableIcon"));
			// Knock-back is locked until power level 5: its opening rule shows instead of a price.
			Assert.False(Active("m_ProductIcon2"));
			game.Send("PlayerTuneUpManager", "onKnockBackButton");
			Assert.False(Active("m_PurchaseButton"));
			Assert.Equal(Ctrl.getString(STRING.SHOT_KNOCKBACK_CLOSED), Label("m_UnlockDescriptionText"));

			Earn(game, 800, 0);
			game.Send("PlayerTuneUpManager", "onPowerButton");
			for (int level = 2; level <= 5; level++)
			{
				Press(game, "m_ReinforceButton");
				Assert.Equal(level, Save.m_ShotPowLevel);
				Assert.Equal(level.ToString(), Label("m_ProductLevel0"));
			}
			Assert.True(Active("m_ProductIcon2"));
			game.Send("PlayerTuneUpManager", "onKnockBackButton");
			Assert.Equal("300", Label("m_CostText"));
			Press(game, "m_PurchaseButton");
			Assert.Equal(1, Save.m_knockBackLevel);
			Assert.Equal(0, Save.getGold(GameSaveData.MONEY_TYPE.ALL, false));
			Assert.Equal(1, ServerParam("shot_knockback_level"));
			Assert.Equal(0, ServerParam("gold"));
		}
	}

	[Fact]
	public void SkillTuneUpOpensFireBAndEquipsIt()
	{
		using (TestGame game = new TestGame())
		{
			ToStatus(game);
			Earn(game, 1640, 0);
			game.Send("StatusSceneManager", "onSkillTagButton");
			game.Send("SkillTuneUpManager", "onFireTypeBButton");
			Assert.False(Active("m_PurchaseButton"));
			Assert.Equal(Ctrl.getString(STRING.FIRE_MIDDLE_CLOSED), Label("m_UnlockDescriptionText"));

			// Fire B needs fire A at level 3 and mana at level 5.
			game.Send("SkillTuneUpManager", "onFireTypeAButton");
			Press(game, "m_PurchaseButton");
			Press(game, "m_ReinforceButton");
			Press(game, "m_ReinforceButton");
			// Fire A is the equipped fire magic from the start.
			Assert.True(Active("m_EquipDisenableIcon"));
			Assert.False(Active("m_EquipButton"));
			game.Send("SkillTuneUpManager", "onMagicPointButton");
			for (int i = 0; i < 4; i++) Press(game, "m_ReinforceButton");
			Assert.Equal(5, Save.m_MagicLevel);
			Assert.Equal(3, Save.m_AttackMagicLevel[0][0]);

			game.Send("SkillTuneUpManager", "onFireTypeBButton");
			Press(game, "m_PurchaseButton");
			Assert.Equal(1, Save.m_AttackMagicLevel[0][1]);
			Press(game, "m_EquipButton");
			Assert.Equal(1, Save.m_MagicType_1);
			Assert.Equal(1, ServerParam("equip_magic_1"));
			Assert.Equal("manna_fire2", Engine.Find("m_EquipFireMagicIcon").GetComponent<UISprite>().spriteName);
			Assert.True(Active("m_EquipDisenableIcon"));
		}
	}

	[Fact]
	public void CastleTuneUpRaisesTheWallAndKeepsTheTowerLocked()
	{
		using (TestGame game = new TestGame())
		{
			ToStatus(game);
			Earn(game, 60, 0);
			game.Send("StatusSceneManager", "onCastleTagButton");
			Assert.Equal("60", Label("m_CostText"));
			Press(game, "m_ReinforceButton");
			Assert.Equal(2, Save.m_WallLevel);
			Assert.Equal(2, ServerParam("wall_level"));
			// The sniping tower opens at wall level 10.
			game.Send("CastleTuneUpManager", "onSnipingTowerButton");
			Assert.False(Active("m_PurchaseButton"));
			Assert.Equal(Ctrl.getString(STRING.TOWER_CLOSED), Label("m_UnlockDescriptionText"));
		}
	}

	[Fact]
	public void WeaponTuneUpSellsForCrystalsAndEquipsAndKeepsLevelLockedBows()
	{
		using (TestGame game = new TestGame())
		{
			ToStatus(game);
			game.Send("StatusSceneManager", "onWeaponTagButton");
			// Bow 4 opens at player level 2.
			game.Send("WeaponTuneUpManager", "onSecondWeaponAButton");
			Assert.False(Active("m_PurchaseButton"));
			Assert.Equal(Ctrl.getString(99) + "2", Label("m_UnlockDescriptionText"));
			// Bow 3 costs 6 crystals.
			game.Send("WeaponTuneUpManager", "onFirstWeaponCButton");
			Assert.False(Active("m_PurchaseButton"));
			Assert.True(Active("m_PurchaseDisenableIcon"));
			Earn(game, 0, 6);
			game.Send("WeaponTuneUpManager", "onFirstWeaponCButton");
			Assert.True(Active("m_CrystalIcon"));
			Assert.Equal("6", Label("m_CostText"));
			Press(game, "m_PurchaseButton");
			Assert.Equal(1, Save.m_GetWeapon[3]);
			Assert.Equal(0, Save.getCrystal(GameSaveData.MONEY_TYPE.ALL));
			Press(game, "m_EquipButton");
			Assert.Equal(3, Save.m_WeaponIdx);
			Assert.Equal(3, ServerParam("equip_wepon"));
			Assert.Equal("iconbow_01_c", Engine.Find("m_EquipWeaponIcon").GetComponent<UISprite>().spriteName);
		}
	}

	/// <summary>Buys the selected crystals: the buy button, the purchase caution dialog's Yes, the
	/// store, then (if paid) the server's check and the store's consume.</summary>
	static void BuyCrystals(TestGame game)
	{
		game.Send("m_PurchaseButton", "OnClick");
		game.Until(() => Ctrl.m_DialogPanel.activeSelf);
		Assert.Equal(GameCtrl.DIALOG_PHASE.PURCHASE_CAUTION, Ctrl.m_DialogPhase);
		Answer(game, "onDialogYes");
		game.Until(() => Ctrl.m_DialogPanel.activeSelf);
	}

	[Fact]
	public void TheShopSellsCrystalsOnlyWhenTheStoreIsPaidAndTheServerAgrees()
	{
		using (TestGame game = new TestGame())
		{
			ToStatus(game);
			game.Send("StatusSceneManager", "onShopTagButton");
			// A player who has not registered is told about registration first.
			Assert.True(Active("m_UserRegistCautionPanel"));
			// Unticking "show again" before closing keeps the notice for the next visit.
			game.Send("Checkbox", "OnClick");
			game.Send("ShopTuneUpManager", "onUserRegistCautionButton");
			Assert.True(Save.m_IsRegistCaution);
			game.Until(() => Label("m_DescriptionText").Contains(GoogleIAB.Price));
			game.Send("ShopTuneUpManager", "onCrystalMButton");
			Assert.Equal("crystal_m", Label("m_CaptionText"));

			// Nobody paid: the store refuses, the failure dialog shows, no crystal arrives.
			BuyCrystals(game);
			Assert.Equal(GameCtrl.DIALOG_PHASE.CONNECT_ERROR, Ctrl.m_DialogPhase);
			Answer(game, "onDialogOK");
			Assert.Equal(0, Save.getCrystal(GameSaveData.MONEY_TYPE.ALL));

			// Paid: the server checks the receipt, the crystals arrive and the purchase is consumed.
			GoogleIAB.setPaidForTest("crystal_m");
			TestGame.Server.AddPurchase("crystal_m");
			BuyCrystals(game);
			// The completion dialog comes once the store has consumed the purchase.
			Assert.Equal(GameCtrl.DIALOG_PHASE.PURCHASE_COMPLETE, Ctrl.m_DialogPhase);
			Assert.Equal(20, Save.getCrystal(GameSaveData.MONEY_TYPE.ALL));
			Assert.Equal("20", Label("m_CrystalText"));
			Assert.Equal(20, ServerParam("crystal_android"));
			Answer(game, "onDialogOK");

			// The commercial-law page opens in the web view; the Title button closes it first.
			game.Send("ShopTuneUpManager", "onCommercialLawButton");
			Assert.Equal(GameCtrl.WEB_VIEW_STATE.SPECIALIZED_COMMERCIAL_CODE, Ctrl.getWebViewState());
			game.Until(() => !Ctrl.m_IsWebViewLoading);
			game.Send("StatusSceneManager", "onTitleButton");
			Assert.False(Ctrl.m_IsWebViewOpen);
			game.Send("ShopTuneUpManager", "onSettlementLawButton");
			Assert.Equal(GameCtrl.WEB_VIEW_STATE.FUND_SETTILMENT_LAW, Ctrl.getWebViewState());
		}
	}

	[Fact]
	public void APurchaseTheServerDidNotConfirmIsRecoveredAtTheNextLogin()
	{
		using (TestGame game = new TestGame())
		{
			ToStatus(game);
			game.Send("StatusSceneManager", "onShopTagButton");
			game.Send("ShopTuneUpManager", "onUserRegistCautionButton");
			game.Until(() => Label("m_DescriptionText").Contains(GoogleIAB.Price));
			// The store takes the payment, but the server does not know it yet.
			GoogleIAB.setPaidForTest("crystal_s");
			BuyCrystals(game);
			Assert.Equal(GameCtrl.DIALOG_PHASE.CONNECT_ERROR_AGAIN, Ctrl.m_DialogPhase);
			Answer(game, "onDialogOK");
			game.Until(() => Ctrl.m_DialogPanel.activeSelf);
			Assert.Equal(GameCtrl.DIALOG_PHASE.CONNECT_ERROR_TITLE, Ctrl.m_DialogPhase);
			Answer(game, "onDialogOK");
			game.Reach(GameCtrl.SCENE.TITLE);
			Assert.Equal(0, Save.getCrystal(GameSaveData.MONEY_TYPE.ALL));

			// Once the server has the payment, the login finds the purchase and books it.
			TestGame.Server.AddPurchase("crystal_s");
			game.Until(() => Ctrl.m_DialogPanel.activeSelf && Ctrl.m_DialogPhase == GameCtrl.DIALOG_PHASE.PURCHASE_COMPLETE);
			Assert.Equal(5, Save.getCrystal(GameSaveData.MONEY_TYPE.ALL));
			Assert.Equal(5, ServerParam("crystal_android"));
		}
	}
}
