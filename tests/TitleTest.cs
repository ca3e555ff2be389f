using System;
using UnityEngine;
using Xunit;

/// <summary>The title's jobs, driven as the start program drives them: typed button messages.</summary>
public class TitleTest
{
	static GameCtrl Ctrl { get { return TestGame.Ctrl; } }

	internal static bool At(TitleSceneManager.PHASE phase)
	{
		return TestGame.Phase("TitleSceneManager") == (int)phase;
	}

	/// <summary>
	/// A stale id counts only while the panel is shown.
	/// </summary>
	internal static bool Dialog(int id) { return Ctrl.m_DialogPanel.activeSelf && Ctrl.m_DialogID == id; }

	/// <summary>Waits for the title's menu, answering its new-day and new-presents dialogs.</summary>
	internal static void ToMenu(TestGame game)
	{
		// Polled: each poll answers a new-day (32) or new-presents (33) dialog. The wait ends at
		// MAIN with no scene change and no dialog.
		game.Until(() =>
		{
			if (Dialog(32) || Dialog(33)) game.Send("TitleSceneManager", "onDialogOK");
			return !Ctrl.isSceneChanging() && At(TitleSceneManager.PHASE.MAIN) && !Ctrl.m_DialogPanel.activeSelf;
		});
	}

	/// <summary>The title's registration: its dialog, the request (gate_21) and the mail it opens.</summary>
	internal static void SendRegistration(TestGame game)
	{
		game.Send("TitleSceneManager", "onUserRegistButton");
		game.Send("UserRegistDialog", "onUserRegistButton");
		// The confirmation (12) shows at once, without a request.
		Assert.True(Dialog(12));
		game.Send("YesButton", "OnClick");
		game.Until(() => Application.OpenedURLs.Count > 0);
	}

	[Fact]
	public void TheLicenceMustBeAgreedBeforeLoginAndStaysAgreed()
	{
		using (TestGame game = new TestGame())
		{
			game.Until(() => At(TitleSceneManager.PHASE.LICENSE));
			game.Send("TitleSceneManager", "onStartButton");
			game.Until(() => Ctrl.m_LicensePanel.activeSelf);
			game.Send("GameCtrl", "onLicenseDisagreeButton");
			// 120 frames show that disagreeing neither logs in nor leaves the licence phase.
			game.Frames(120);
			Assert.False(Ctrl.m_LicensePanel.activeSelf);
			Assert.Equal(string.Empty, Ctrl.m_SessionID);
			Assert.True(At(TitleSceneManager.PHASE.LICENSE));

			game.LogIn();
			// The next start logs in at once: the agreement is in db_sys_save.
			game.Start();
			Assert.True(Ctrl.m_GameSaveData.m_EULAgreement);
			ToMenu(game);
			Assert.False(Ctrl.m_LicensePanel.activeSelf);
		}
	}

	[Fact]
	public void ANewInstallGetsAnIdAndLogsInAndLaterStartsReuseIt()
	{
		using (TestGame game = new TestGame())
		{
			// A fresh install has no unique id until its first login.
			Assert.Equal(string.Empty, Ctrl.m_GameSaveData.m_unique_id);
			game.LogIn();
			string unique = Ctrl.m_GameSaveData.m_unique_id;
			GameServerStandIn.Account account = TestGame.Server.GetAccount(unique);
			Assert.Equal(account.DragonId, Ctrl.m_DragonID);
			Assert.Equal(account.Session, Ctrl.m_SessionID);
			foreach (string button in new[] { "StartButton", "OptionButton", "EndButton", "AdButton", "UserRegistButton", "AnnounceBox", "PresentBox" })
			{
				Assert.True(Engine.Find(button) != null, button);
			}

			// The account earns gold on the server (as a battle's result books it); the next login
			// brings it in game_param.
			Ctrl.getCommandManager().startCommandRequest(CommandManager.Command.GAMEOVER, new System.Collections.Generic.Dictionary<string, string> {
				{ "is_level_up", "0" }, { "exp", "0" }, { "use_crystal", "0" }, { "add_gold", "500" }, { "bonus_crystal", "0" } });
			game.Until(() => Ctrl.getCommandManager()._isSuccess);

			game.Start();
			Assert.Equal(0, Ctrl.m_GameSaveData.getGold(GameSaveData.MONEY_TYPE.ALL, false));
			ToMenu(game);
			Assert.Equal(unique, Ctrl.m_GameSaveData.m_unique_id);
			Assert.Equal(account.DragonId, Ctrl.m_DragonID);
			Assert.Equal(500, Ctrl.m_GameSaveData.getGold(GameSaveData.MONEY_TYPE.ALL, false));
		}
	}

	[Fact]
	public void TheMenuButtonsLeadToTheirPlaces()
	{
		using (TestGame game = new TestGame())
		{
			game.LogIn();
			game.Send("TitleSceneManager", "onEndButton");
			Assert.True(Dialog(0) && Ctrl.m_DialogPhase == GameCtrl.DIALOG_PHASE.APP_EXIT);
			game.Send("NoButton", "OnClick");
			Assert.False(Ctrl.m_DialogPanel.activeSelf);

			game.Send("TitleSceneManager", "onAdButton");
			Assert.True(Ctrl.m_FreeAdPanel.activeInHierarchy);
			game.Send("FreeAdPanel", "onFreeAdCloseButton");

			game.Send("TitleSceneManager", "onUserRegistButton");
			Assert.True(Ctrl.m_UserRegistPanel.activeInHierarchy);
			// The title's register button is hidden while its panel is open.
			Assert.Null(Engine.Find("UserRegistButton"));
			game.Send("UserRegistDialog", "onUserRegistCancelButton");
			Assert.False(Ctrl.m_UserRegistPanel.activeInHierarchy);
			Assert.NotNull(Engine.Find("UserRegistButton"));

			game.Send("TitleSceneManager", "onOptionButton");
			game.Reach(GameCtrl.SCENE.OPTION);
			Ctrl.changeScene(GameCtrl.SCENE.TITLE);
			ToMenu(game);
			game.Send("PresentBox", "onButton");
			game.Reach(GameCtrl.SCENE.PRESENT);
			Ctrl.changeScene(GameCtrl.SCENE.TITLE);
			ToMenu(game);
			game.Send("TitleSceneManager", "onStartButton");
			// The first start plays the prologue (after it, TutorialTest's restart goes to Status).
			game.Reach(GameCtrl.SCENE.PROLOGUE);
		}
	}

	[Fact]
	public void TheAnnounceBoxMarksTheNewsReadAndShowsThem()
	{
		using (TestGame game = new TestGame())
		{
			game.LogIn();
			Assert.True(Ctrl.m_isNewInfomation);
			GameObject mark = Engine.Find("AnnounceBox").transform.FindChild("Button/newMark").gameObject;
			Assert.True(mark.activeSelf);
			string before = Ctrl.m_SessionID;
			game.Send("AnnounceBox", "onButton");
			// The request shows the connect panel and takes the server's new session.
			game.Until(() => NetworkCtrl.Instance.m_IsConnecting);
			Assert.True(Ctrl.m_ConnectPanel.activeInHierarchy);
			WebViewObject view = Ctrl.GetComponent<WebViewObject>();
			game.Until(() => view.isVisible);
			Assert.EndsWith("/web/news.php", view.url);
			// Every request hands the game a new session.
			Assert.NotEqual(before, Ctrl.m_SessionID);
			Assert.Equal(TestGame.Account.Session, Ctrl.m_SessionID);
			game.Until(() => !Ctrl.m_ConnectPanel.activeInHierarchy);
			// Opening the news clears the server's InfoCheck and the client's new mark.
			Assert.Equal(0, TestGame.Account.InfoCheck);
			Assert.False(Ctrl.m_isNewInfomation);
			Assert.False(mark.activeSelf);

			game.Send("TitleNewsManager", "onNewsInfoCloseButton");
			Assert.False(view.isVisible);
			Assert.Null(Engine.Find("TitleNewsManager"));
			Assert.True(Engine.Find("EndButton").GetComponent<UIButton>().isEnabled);
		}
	}

	[Fact]
	public void RegistrationSendsItsMailAndIsConfirmedOnReturnToTheGame()
	{
		using (TestGame game = new TestGame())
		{
			game.LogIn();
			SendRegistration(game);
			string code = TestGame.Account.Password;
			// The mail goes to the registration address with the code as its body.
			Assert.StartsWith("mailto:registration@", Application.OpenedURLs[0]);
			Assert.EndsWith("&body=" + code, Application.OpenedURLs[0]);

			// Returning to the game sends the check that confirms the registration (13).
			Engine.ApplicationPause(true);
			Engine.ApplicationPause(false);
			game.Until(() => Dialog(13));
			Assert.True(Ctrl.m_GameSaveData.m_IsUserRegist);
			game.Send("GameCtrl", "onDialogOK");
			Assert.Null(Engine.Find("UserRegistButton"));

			// Registering again is refused (29), and the refused request frees the queue.
			game.Start();
			ToMenu(game);
			game.Send("TitleSceneManager", "onUserRegistButton");
			game.Send("UserRegistDialog", "onUserRegistButton");
			game.Send("YesButton", "OnClick");
			game.Until(() => Dialog(29));
			game.Send("GameCtrl", "onDialogOK");
			game.Send("AnnounceBox", "onButton");
			// The news opening proves that the refused request left the queue free.
			game.Until(() => Ctrl.getWebViewState() == GameCtrl.WEB_VIEW_STATE.NEWS);
		}
	}

	/// <summary>Options' data transfer: caution (16), then the code (17).</summary>
	static void EnterTransferCode(TestGame game, string code)
	{
		game.Send("OptionSceneManager", "onDataResumeButton");
		game.Send("YesButton", "OnClick");
		Assert.True(Dialog(17));
		game.Send("GameCtrl", "onInput1", code);
		game.Send("YesButton", "OnClick");
	}

	[Fact]
	public void ATransferCodeRestoresItsAccountOnAnotherPhone()
	{
		string code, dragon;
		using (TestGame game = new TestGame())
		{
			game.LogIn();
			SendRegistration(game);
			dragon = Ctrl.m_DragonID;
			code = TestGame.Server.GetAccount(dragon).Password;
		}
		using (TestGame game = new TestGame())
		{
			game.LogIn();
			Assert.NotEqual(dragon, Ctrl.m_DragonID);
			OptionTest.OpenOptions(game);
			// A lowercased code is answered with 7 and an unknown code with 19. Only the exact
			// code restores the account (18).
			EnterTransferCode(game, code.ToLowerInvariant());
			Assert.True(Dialog(7));
			game.Send("GameCtrl", "onDialogOK");
			EnterTransferCode(game, "NOSUCHCODE1");
			game.Until(() => Dialog(19));
			game.Send("GameCtrl", "onDialogOK");

			EnterTransferCode(game, code);
			game.Until(() => Dialog(18));
			Assert.Equal(dragon, Ctrl.m_DragonID);
			// The restored account's unique id replaces this install's, so the next start logs in
			// as it.
			Assert.Equal(TestGame.Server.GetAccount(dragon).UniqueId, Ctrl.m_GameSaveData.m_unique_id);
			game.Send("GameCtrl", "onDialogOK");
			OptionTest.Back(game);
			ToMenu(game);
			game.Start();
			ToMenu(game);
			Assert.Equal(dragon, Ctrl.m_DragonID);
		}
	}

	[Fact]
	public void DialogsAreFilledFromTheirTableRowAndAnsweredByTheirTarget()
	{
		using (TestGame game = new TestGame())
		{
			game.LogIn();
			Transform d = Ctrl.m_DialogPanel.transform.FindChild("Dialog");
			Func<string, string> text = path => d.FindChild(path).GetComponent<UILabel>().text;
			Func<string, bool> shown = path => d.FindChild(path).gameObject.activeInHierarchy;

			game.Send("TitleSceneManager", "onEndButton");
			// Dialog 0 fills its title, message and both button labels from its row and shows
			// neither OK nor the input box.
			Assert.Equal(new[] { "Quit", "Quit the game?", "Yes", "No" },
				new[] { text("TitleLabel"), text("MessageLabel"), text("YESNOButton/YesButton/Label"), text("YESNOButton/NoButton/Label") });
			Assert.False(shown("OKButton") || shown("InputBox"));
			game.Send("NoButton", "OnClick");
			Assert.False(Ctrl.m_DialogPanel.activeSelf);

			// A dialog the title answers itself: its OK goes to the title, not to GameCtrl.
			Ctrl.showDialog(32, GameCtrl.DIALOG_PHASE.DATE_CHANGED, Engine.Find("TitleSceneManager"));
			Assert.True(shown("OKButton") && !shown("YESNOButton"));
			Assert.Equal("A new day", text("TitleLabel"));
			d.FindChild("OKButton/Button").GetComponent<UIButtonMessage>().OnClick();
			game.Frames(1);
			// OK on the new-day dialog moves the title on to its new presents.
			Assert.True(At(TitleSceneManager.PHASE.NEW_PRESENTS));

			Ctrl.showDialog(17, GameCtrl.DIALOG_PHASE.RESUMEDATA_INPUT);
			// Dialog 17 shows one input and puts its message at the top.
			Assert.True(shown("InputBox/Input1") && !shown("InputBox/Input2"));
			Assert.Equal(UIWidget.Pivot.Top, d.FindChild("MessageLabel").GetComponent<UILabel>().pivot);
		}
	}

	[Fact]
	public void TheBackKeyFollowsTheScenesRules()
	{
		using (TestGame game = new TestGame())
		{
			game.LogIn();
			Action back = () => { Input.PressKey(KeyCode.Escape); game.Frames(2); };
			// At the menu, back opens the exit dialog (0).
			back();
			Assert.True(Dialog(0));
			// Refused while a dialog is open.
			Ctrl.showDialog(33, GameCtrl.DIALOG_PHASE.NEW_PRESENTS, Engine.Find("TitleSceneManager"));
			back();
			Assert.True(Dialog(33));
			game.Send("TitleSceneManager", "onDialogOK");

			game.Send("AnnounceBox", "onButton");
			game.Until(() => Ctrl.GetComponent<WebViewObject>().isVisible);
			// Back closes the news view and its manager.
			back();
			Assert.Null(Engine.Find("TitleNewsManager"));
			Assert.False(Ctrl.m_IsWebViewOpen);

			game.Send("TitleSceneManager", "onStartButton");
			game.Reach(GameCtrl.SCENE.PROLOGUE);
			back();
			// During the tutorial, back in the prologue is ignored, even after 30 frames.
			game.Frames(30);
			Assert.Equal(GameCtrl.SCENE.PROLOGUE, Ctrl.getCurrentSceneID());
			// Once the tutorial is done (it ends with -1) the prologue goes back to the title.
			Ctrl.m_GameSaveData.m_TutorialNo = -1;
			back();
			game.Reach(GameCtrl.SCENE.TITLE);
		}
	}

	[Fact]
	public void ANewDayTakesTheGameBackToTheTitleAndNewPresentsAreAnnounced()
	{
		// Ten minutes before midnight. Later the clock moves to ten past, so the next start
		// crosses into a new day.
		TestGame.Server.SetClock(new DateTime(2030, 1, 1, 23, 50, 0));
		try
		{
			using (TestGame game = new TestGame())
			{
				game.Until(() => At(TitleSceneManager.PHASE.LICENSE));
				game.Send("TitleSceneManager", "onStartButton");
				game.Until(() => Ctrl.m_LicensePanel.activeSelf);
				game.Send("GameCtrl", "onLicenseAgreeButton");
				// A new account has its starting presents: more than none.
				game.Until(() => Dialog(33));
				Assert.True(At(TitleSceneManager.PHASE.NEW_PRESENTS));
				ToMenu(game);

				TestGame.Server.SetClock(new DateTime(2030, 1, 2, 0, 10, 0));
				game.Send("AnnounceBox", "onButton");
				game.Until(() => Ctrl.GetComponent<WebViewObject>().isVisible);
				game.Send("TitleNewsManager", "onNewsInfoCloseButton");
				game.Send("TitleSceneManager", "onStartButton");
				game.Until(() => Dialog(32));
				// The new day keeps the game at the title: the current and previous scenes are
				// both TITLE.
				Assert.Equal(GameCtrl.SCENE.TITLE, Ctrl.getCurrentSceneID());
				Assert.Equal(GameCtrl.SCENE.TITLE, Ctrl.getPrevSceneID());
				ToMenu(game);
			}
		}
		finally
		{
			// The clock is shared by every test, so it is restored in finally.
			TestGame.Server.SetClock(null);
		}
	}
}
