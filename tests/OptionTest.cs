/*
 * Tests the Options scene, reached from the title, against the game server. The BGM and SE
 * switches must survive a restart. Push and announce switches must reach the server's account and
 * the save. Mail flows (address change, inquiry) are checked through Application.OpenedURLs, and
 * the back key closes each panel before leaving for the title. WaitDialog, OpenOptions and Back
 * are internal because other tests reuse them, for example PresentTest uses Back.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The Options scene's jobs, typed as in the start program, against the server stand-in.</summary>
public class OptionTest
{
	static GameSaveData Save { get { return TestGame.Ctrl.m_GameSaveData; } }

	internal static void WaitDialog(TestGame game, int id)
	{
		game.Until(() => TitleTest.Dialog(id));
	}

	internal static void OpenOptions(TestGame game)
	{
		game.Send("TitleSceneManager", "onOptionButton");
		game.Reach(GameCtrl.SCENE.OPTION);
	}

	/// <summary>The back key, once the game takes it (no request running, no scene change).</summary>
	internal static void Back(TestGame game)
	{
		// A back key pressed during a request or a scene change is not taken, so this waits for
		// both to end. The two frames afterwards let the game act on the key before the caller
		// checks.
		game.Until(() => !NetworkCtrl.Instance.m_IsConnecting && !TestGame.Ctrl.isSceneChanging());
		Input.PressKey(KeyCode.Escape);
		game.Frames(2);
	}

	/// <summary>
	/// The first path part is a root found by Engine.Find, and each later part is a child under the
	/// previous one. For example, "panelShowCrystal/CrystalBuy/Num" walks panelShowCrystal, then
	/// CrystalBuy, then Num. A missing part throws rather than returning null text.
	/// </summary>
	static string Label(string path)
	{
		Transform t = Engine.Find(path.Split('/')[0]).transform;
		foreach (string part in path.Split('/').Skip(1)) t = t.FindChild(part);
		return t.GetComponent<UILabel>().text;
	}

	[Fact]
	public void BgmAndSeSwitchesAreSavedAndKeptAcrossARestart()
	{
		using (TestGame game = new TestGame())
		{
			game.LogIn();
			OpenOptions(game);
			// BGM ends off and SE ends on after being toggled back. The restart must read both
			// from storage, not from memory.
			game.Send("buttonBgm", "onDisableButton");
			game.Send("buttonSe", "onDisableButton");
			game.Send("buttonSe", "onEnableButton");
			Assert.False(TestGame.Ctrl.m_IsBgm);
			Assert.True(TestGame.Ctrl.m_IsSound);

			game.Start();
			game.Reach(GameCtrl.SCENE.TITLE);
			Assert.False(TestGame.Ctrl.m_IsBgm);
			Assert.True(TestGame.Ctrl.m_IsSound);
		}
	}

	[Fact]
	public void PushIsRegisteredAfterLoginAndSwitchedOffAndOn()
	{
		using (TestGame game = new TestGame())
		{
			game.LogIn();
			string id = TestGame.Ctrl.m_DragonID;
			// The push token is registered after login without blocking, so the test waits for it
			// before switching.
			game.Until(() => TestGame.Server.GetAccount(id).PushToken != null);
			OpenOptions(game);

			game.Send("buttonNotification", "onDisableButton");
			// Each switch sends the server a request that ends in dialog 45. By then the server's
			// Push flag, the save and the radio button all agree.
			WaitDialog(game, 45);
			Assert.Equal(0, TestGame.Server.GetAccount(id).Push);
			Assert.False(Save.m_PushNotification);
			Assert.False(Engine.Find("buttonNotification").GetComponent<RadioButton>().getEnable());
			game.Send("GameCtrl", "onDialogOK");

			game.Send("buttonNotification", "onEnableButton");
			WaitDialog(game, 45);
			Assert.Equal(1, TestGame.Server.GetAccount(id).Push);
			Assert.True(Save.m_PushNotification);
		}
	}

	[Fact]
	public void AccountSettingsSwitchAnnounceChangeMailAndResetThePassword()
	{
		using (TestGame game = new TestGame())
		{
			game.LogIn();
			string id = TestGame.Ctrl.m_DragonID;
			OpenOptions(game);
			game.Send("OptionSceneManager", "onAccountSettingButton");

			game.Send("buttonAnnounce", "onDisableButton");
			// Turning announce off ends in dialog 37 and sets the account's Announce to 0 on the
			// server.
			WaitDialog(game, 37);
			Assert.Equal(0, TestGame.Server.GetAccount(id).Announce);
			Assert.False(Engine.Find("buttonAnnounce").GetComponent<RadioButton>().getEnable());
			game.Send("GameCtrl", "onDialogOK");

			game.Send("OptionSceneManager", "onChangeMailButton");
			WaitDialog(game, 40);
			game.Send("GameCtrl", "onDialogYes");
			game.Until(() => Application.OpenedURLs.Any(u => u.StartsWith("mailto:")));
			// The mail opened for changing the address carries the account password as the body's
			// tail.
			Assert.EndsWith("&body=" + TestGame.Server.GetAccount(id).Password, Application.OpenedURLs.Last());

			string before = TestGame.Server.GetAccount(id).Password;
			// Reset asks first (dialog 38), and Yes then ends in dialog 39 with a new password on
			// the server.
			game.Send("OptionSceneManager", "onPasswordResetButton");
			WaitDialog(game, 38);
			game.Send("GameCtrl", "onDialogYes");
			WaitDialog(game, 39);
			Assert.NotEqual(before, TestGame.Server.GetAccount(id).Password);
		}
	}

	[Fact]
	public void ShowsCrystalsIdAndLicenceAndBackClosesEachThenLeaves()
	{
		using (TestGame game = new TestGame())
		{
			game.LogIn();
			// Receiving the presents first gives the account free crystals, so the present count
			// below is not 0. No crystals were bought, so that count reads "0".
			PresentTest.ReceiveAll(game);
			OpenOptions(game);

			game.Send("OptionSceneManager", "onPossessionCrystalButton");
			Assert.Equal("0", Label("panelShowCrystal/CrystalBuy/Num"));
			Assert.Equal(Save.getCrystal(GameSaveData.MONEY_TYPE.FREE).ToString(), Label("panelShowCrystal/CrystalPresent/Num"));
			Assert.NotEqual("0", Label("panelShowCrystal/CrystalPresent/Num"));
			Back(game);
			Assert.Null(Engine.Find("panelShowCrystal"));

			game.Send("OptionSceneManager", "onShowIdButton");
			WaitDialog(game, 35);
			// The ID dialog (35) shows the dragon ID as its message text.
			Assert.Equal(TestGame.Ctrl.m_DragonID, Label("m_DialogPanel/Dialog/MessageLabel"));
			game.Send("GameCtrl", "onDialogOK");

			game.Send("OptionSceneManager", "onShowLicenceButton");
			game.Until(() => TestGame.Ctrl.m_LicensePanel.activeSelf);
			// The licence opened from Options has no agree button, unlike the first-run licence.
			Assert.Null(Engine.Find("ButtonAgree"));
			Back(game);
			game.Until(() => !TestGame.Ctrl.m_IsWebViewOpen && !TestGame.Ctrl.m_LicensePanel.activeSelf);
			Assert.Equal(GameCtrl.SCENE.OPTION, TestGame.Ctrl.getCurrentSceneID());
			// Closing the licence shows the banner ad again: its request must end before the back key
			// starts the scene change (see Back).
			game.Until(() => TestGame.Phase("OptionSceneManager") == (int)OptionSceneManager.PHASE.MAIN);
			game.Frames(2);

			Back(game);
			game.Reach(GameCtrl.SCENE.TITLE);
		}
	}

	[Fact]
	public void AnInquiryIsSentByMailAndTheReturnGoesToTheTitle()
	{
		using (TestGame game = new TestGame())
		{
			game.LogIn();
			OpenOptions(game);
			game.Send("OptionSceneManager", "onInquiryButton");
			game.Send("panelInquiry", "onSendButton");
			// Sending before choosing a type or typing a body gives the input error dialog.
			WaitDialog(game, DIALOG.INPUT_ERROR);
			game.Send("GameCtrl", "onDialogOK");

			game.Send("panelInquiry", "onTypeButton");
			// Back here closes only the type chooser, so the inquiry panel stays open.
			Back(game);
			Assert.NotNull(Engine.Find("panelInquiry"));
			game.Send("InquiryType2", "OnClick");
			// The '&' checks that the body survives the mailto escaping. The test unescapes the
			// url and looks for the text intact.
			game.Send("panelInquiry", "onInputBody", "My data is gone & I need help");
			// The gate_16 request fails, and after the connect error dialog the inquiry still goes
			// out by mail with ID and topic.
			TestGame.Server.FailNext("gate_16", 1);
			game.Send("panelInquiry", "onSendButton");
			WaitDialog(game, DIALOG.CONNECT_ERROR);
			game.Send("GameCtrl", "onDialogOK");
			game.Until(() => Application.OpenedURLs.Any(u => u.StartsWith("mailto:")));
			string mail = Uri.UnescapeDataString(Application.OpenedURLs.Last());
			Assert.Contains("My data is gone & I need help", mail);
			Assert.Matches("ID: Q[0-9]+", mail);
			Assert.Contains("Topic: Account and data transfer", mail);

			// Coming back from the mail app by pause and resume returns the game to the title.
			Engine.ApplicationPause(true);
			Engine.ApplicationPause(false);
			game.Reach(GameCtrl.SCENE.TITLE);
		}
	}
}
