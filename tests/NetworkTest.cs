/*
 * Each test makes the shared server answer gate requests badly through FailNext, SetMaintenance or
 * SetVersion. It then follows the game to the dialog, web page or title phase that answer leads
 * to. Dialogs are checked by id and by GameCtrl's m_DialogPhase, and pages by the WebViewObject's
 * url and the web view state. Server and culture settings changed for a test are restored in
 * finally blocks, so later tests get the defaults.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Xunit;

/// <summary>NetworkCtrl's queue as the game uses it: each error answer, ending in its dialog or page
/// (a good request: TitleTest's news).</summary>
public class NetworkTest
{
	static GameCtrl Ctrl { get { return TestGame.Ctrl; } }
	static GameServerStandIn.GameServer Server { get { return TestGame.Server; } }
	/// <summary>
	/// The web view is a component on GameCtrl's own object.
	/// </summary>
	static WebViewObject View { get { return Ctrl.GetComponent<WebViewObject>(); } }

	/// <summary>
	/// Tests prime gate_18 failures just before calling this, so opening the news is the request
	/// that meets them.
	/// </summary>
	static void OpenNews(TestGame game) { game.Send("AnnounceBox", "onButton"); }

	/// <summary>
	/// Waits until the view shows, then matches the url's tail and GameCtrl's web view state.
	/// </summary>
	static void Page(TestGame game, string page, GameCtrl.WEB_VIEW_STATE state)
	{
		game.Until(() => View.isVisible);
		Assert.EndsWith("/web/" + page, View.url);
		Assert.Equal(state, Ctrl.getWebViewState());
	}

	[Fact]
	public void AFailedRequestIsSentAgainFromItsDialogThenGivesUpToTheTitle()
	{
		using (TestGame game = new TestGame())
		{
			game.LogIn();
			// First a body that is not JSON, then an NG.
			Server.FailNext("gate_18", 0);
			Server.FailNext("gate_18", 1);
			// The first failed answer brings dialog 3, whose OK sends the request again. The
			// second failed answer brings dialog 5, which gives up.
			OpenNews(game);
			game.Until(() => TitleTest.Dialog(3));
			Assert.Equal(GameCtrl.DIALOG_PHASE.CONNECT_ERROR_AGAIN, Ctrl.m_DialogPhase);
			game.Send("GameCtrl", "onDialogOK");
			game.Until(() => TitleTest.Dialog(5));
			Assert.Equal(GameCtrl.DIALOG_PHASE.CONNECT_ERROR_TITLE, Ctrl.m_DialogPhase);
			game.Send("GameCtrl", "onDialogOK");
			// Giving up clears the session. Logging in again and loading the news shows that the
			// queue still works afterwards.
			Assert.Equal(string.Empty, Ctrl.m_SessionID);
			TitleTest.ToMenu(game);
			OpenNews(game);
			Page(game, "news.php", GameCtrl.WEB_VIEW_STATE.NEWS);
		}
	}

	[Fact]
	public void APreLoginFailureOffersToQuitOrTryAgain()
	{
		using (TestGame game = new TestGame())
		{
			Server.FailNext("gate_6", 1, 2);
			game.Until(() => TitleTest.Dialog(3));
			game.Send("GameCtrl", "onDialogOK");
			game.Until(() => TitleTest.Dialog(6));
			Assert.Equal(GameCtrl.DIALOG_PHASE.CONNECT_ERROR_EXIT, Ctrl.m_DialogPhase);
			// No on the exit dialog lands on the licence phase rather than closing the game.
			game.Send("NoButton", "OnClick");
			game.Until(() => TitleTest.At(TitleSceneManager.PHASE.LICENSE));
		}
	}

	[Fact]
	public void ASessionErrorLogsInAgain()
	{
		using (TestGame game = new TestGame())
		{
			game.LogIn();
			string dragon = Ctrl.m_DragonID;
			// Error 102 means the session is gone. After OK, the game logs in again with the same
			// dragon ID and the session the server now holds.
			Server.FailNext("gate_18", 102);
			OpenNews(game);
			game.Until(() => TitleTest.Dialog(1));
			game.Send("GameCtrl", "onDialogOK");
			Assert.Equal(string.Empty, Ctrl.m_SessionID);
			TitleTest.ToMenu(game);
			Assert.Equal(dragon, Ctrl.m_DragonID);
			Assert.Equal(Server.GetAccount(dragon).Session, Ctrl.m_SessionID);
		}
	}

	[Fact]
	public void MaintenanceBlocksTheGameUntilItsPageSaysItIsOver()
	{
		using (TestGame game = new TestGame())
		{
			game.LogIn();
			Server.SetMaintenance(true);
			try
			{
				OpenNews(game);
				Page(game, "maintenance.php", GameCtrl.WEB_VIEW_STATE.MAINTENANCE);
				Assert.Equal(string.Empty, Ctrl.m_SessionID);
				// The end button stays disabled while the maintenance page is up.
				Assert.False(Engine.Find("EndButton").GetComponent<UIButton>().isEnabled);
			}
			finally
			{
				Server.SetMaintenance(false);
			}
			// The page's message closes the view, and the game then logs in again by itself.
			View.PageMessage("maintenance_update");
			Assert.False(View.isVisible);
			game.Until(() => Ctrl.m_SessionID != string.Empty);
			Assert.True(Engine.Find("EndButton").GetComponent<UIButton>().isEnabled);
			Assert.False(Ctrl._isMaintenance);
		}
	}

	[Fact]
	public void ANewerServerVersionForcesTheUpdate()
	{
		// Set before TestGame starts, so the very first version check sees the newer version.
		Server.SetVersion("1.09");
		try
		{
			using (TestGame game = new TestGame())
			{
				Page(game, "check_game_version.php", GameCtrl.WEB_VIEW_STATE.GAME_UPDATE);
				View.PageMessage("game_update");
				Assert.EndsWith("/web/download.php", Application.OpenedURLs[0]);
				game.Frames(60);
				// After the download page opens, the title stays at CHECK_SERVER instead of going
				// on.
				Assert.True(TitleTest.At(TitleSceneManager.PHASE.CHECK_SERVER));
			}
		}
		finally
		{
			Server.SetVersion("1.08");
		}
	}

	[Fact]
	public void ADeviceWithADecimalCommaReadsAndSendsTheVersionWithADot()
	{
		CultureInfo culture = CultureInfo.CurrentCulture;
		List<string> sent = new List<string>();
		// The server may log from another thread, so the list is locked here and where it is read.
		Server.Log = line => { lock (sent) sent.Add(line); };
		// German formats decimals with a comma, so a culture-dependent format would read or send
		// the version as 1,08.
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		try
		{
			using (TestGame game = new TestGame())
			{
				game.LogIn();
				Assert.NotEqual(GameCtrl.WEB_VIEW_STATE.GAME_UPDATE, Ctrl.getWebViewState());
				lock (sent)
				{
					Assert.Contains(sent, l => l.Contains("app_ver=1.08"));
					Assert.DoesNotContain(sent, l => l.Contains("app_ver=1,08"));
				}
			}
		}
		finally
		{
			CultureInfo.CurrentCulture = culture;
			Server.Log = null;
		}
	}

	[Fact]
	public void ABannedAccountGetsItsPage()
	{
		using (TestGame game = new TestGame())
		{
			game.LogIn();
			// A 401 on a running session leads to account_invalid. A 400 on gate_19 at start leads
			// to account_stop, and both clear the session.
			Server.FailNext("gate_18", 401);
			OpenNews(game);
			Page(game, "account_invalid.php", GameCtrl.WEB_VIEW_STATE.ACCOUNT_INVALID);
			Assert.Equal(string.Empty, Ctrl.m_SessionID);

			Server.FailNext("gate_19", 400);
			game.Start();
			Page(game, "account_stop.php", GameCtrl.WEB_VIEW_STATE.ACCOUNT_STOP);
			Assert.Equal(string.Empty, Ctrl.m_SessionID);
		}
	}

	[Fact]
	public void AFailedRegistrationCheckIsAnsweredAndFreesTheQueue()
	{
		using (TestGame game = new TestGame())
		{
			game.LogIn();
			// No gives the check up and frees the queue for the next registration; Yes starts the
			// check again, and its answer is handled as on the first try.
			foreach (string button in new[] { "NoButton", "YesButton" })
			{
				TitleTest.SendRegistration(game);
				Server.FailNext("gate_10", 1);
				// Pausing and resuming the app is what sends the gate_10 check here, so the primed
				// failure meets it.
				Engine.ApplicationPause(true);
				Engine.ApplicationPause(false);
				game.Until(() => TitleTest.Dialog(2));
				game.Send(button, "OnClick");
			}
			// Dialog 13 is where the Yes round's retried check ends.
			game.Until(() => TitleTest.Dialog(13));
		}
	}
}
