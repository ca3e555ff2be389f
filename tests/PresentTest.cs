/*
 * Opens the present box from the title or from Status and takes presents one at a time or all
 * together. It waits for the Present scene's MAIN phase before each receive and for the receive
 * dialog after it. CheckMoney compares the save's gold and free crystals with the server account's
 * params. A present already taken through a direct gate_8 post must add nothing. ReceiveAll is
 * shared, and OptionTest uses it to give the account crystals.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text.Json;
using GameServerStandIn;
using UnityEngine;
using Xunit;

/// <summary>The Present scene from the title's and Status's present box, typed as in the start program.</summary>
public class PresentTest
{
	/// <summary>
	/// Kept as a number because TestGame.Phase returns an int.
	/// </summary>
	const int MAIN = 5;	// PresentSceneManager.PHASE.MAIN

	static GameSaveData Save { get { return TestGame.Ctrl.m_GameSaveData; } }

	static void OpenPresents(TestGame game)
	{
		game.Send("PresentBox", "onButton");
		// The scene ID changes before the list is built, so the wait also needs the get-all
		// button.
		game.Until(() => TestGame.Ctrl.getCurrentSceneID() == GameCtrl.SCENE.PRESENT && Engine.Find("presentGetAllButton") != null);
	}

	static PresentRecord[] Shown()
	{
		return Engine.Find("presentRecordParent").GetComponentsInChildren<PresentRecord>();
	}

	static void Receive(TestGame game, string obj, string message)
	{
		// A receive is only sent in MAIN, and the wait ends once the receive dialog exists.
		game.Until(() => TestGame.Phase("PresentSceneManager") == MAIN);
		game.Send(obj, message);
		game.Until(() => Engine.Find("receiveDialog") != null);
	}

	static void CheckMoney(Account server)
	{
		Assert.Equal(server.Param["gold"], Save.getGold(GameSaveData.MONEY_TYPE.ALL, false));
		Assert.Equal(server.Param["crystal_free"], Save.getCrystal(GameSaveData.MONEY_TYPE.FREE));
	}

	/// <summary>From the title: opens the presents, receives them all and returns to the title.</summary>
	internal static void ReceiveAll(TestGame game)
	{
		OpenPresents(game);
		Receive(game, "PresentSceneManager", "onPresentGetAllButton");
		game.Send("PresentSceneManager", "onReceiveDialogOkButton");
		game.Reach(GameCtrl.SCENE.TITLE);
	}

	[Fact]
	public void ListsPagesReceivesOneThenAllAndReturnsToStatus()
	{
		using (TestGame game = new TestGame())
		{
			// From the Status scene's present box: a new player's first visit, after the prologue.
			game.LogIn();
			// A new player's start runs the prologue first. ScriptCtrl's presence marks it, and
			// ToStatus moves on from there.
			game.Send("TitleSceneManager", "onStartButton");
			game.Until(() => Engine.Find("ScriptCtrl") != null && !TestGame.Ctrl.isSceneChanging());
			game.ToStatus();
			string id = TestGame.Ctrl.m_DragonID;
			OpenPresents(game);
			// The first page shows 10 presents and the second shows the last 2.
			Assert.Equal(10, Shown().Length);

			game.Send("PresentSceneManager", "onPageSwitchRightButton");
			PresentRecord[] page2 = Shown();
			Assert.Equal(2, page2.Length);

			Receive(game, "PresentRecord", "onGetPresentButton");
			// The received present gives 600 gold, and the save matches the server's params
			// afterwards.
			Assert.Equal(600, Save.getGold(GameSaveData.MONEY_TYPE.ALL, false));
			CheckMoney(TestGame.Server.GetAccount(id));
			Assert.False(page2[0].transform.FindChild("GetButton").GetComponent<UIButton>().isEnabled);
			game.Send("PresentSceneManager", "onReceiveDialogOkButton");
			game.Until(() => Engine.Find("receiveDialog") == null);

			Receive(game, "PresentSceneManager", "onPresentGetAllButton");
			Account server = TestGame.Server.GetAccount(id);
			Assert.Empty(server.Presents);
			// After receiving all, the server holds 2100 gold and no presents, and the save
			// follows it.
			Assert.Equal(2100, server.Param["gold"]);
			CheckMoney(server);
			game.Send("PresentSceneManager", "onReceiveDialogOkButton");
			game.Reach(GameCtrl.SCENE.STATUS);
		}
	}

	[Fact]
	public void APresentTheServerNoLongerHasAddsNothing()
	{
		using (TestGame game = new TestGame())
		{
			game.LogIn();
			OpenPresents(game);
			PresentRecord first = Shown()[0];

			// Another phone of the same account receives the first present.
			string json = JsonSerializer.Serialize(new Dictionary<string, string> {
				{ "dragon_id", TestGame.Ctrl.m_DragonID }, { "session_id", TestGame.Ctrl.m_SessionID }, { "remove_present", first._id } });
			using (HttpClient http = new HttpClient())
				http.PostAsync(Environment.GetEnvironmentVariable("GAME_SERVER_URL") + "/php/gate_8.php",
					new FormUrlEncodedContent(new Dictionary<string, string> { { "bin", GameServer.Encode(json) } })).Result.EnsureSuccessStatusCode();

			Receive(game, "PresentRecord", "onGetPresentButton");
			// The server already holds the 100 gold from the other receipt, and this save gains
			// nothing. The row's button is disabled anyway.
			Assert.Equal(0, Save.getGold(GameSaveData.MONEY_TYPE.ALL, false));
			Assert.Equal(100, TestGame.Account.Param["gold"]);
			Assert.False(first.transform.FindChild("GetButton").GetComponent<UIButton>().isEnabled);

			// Back is refused while the receive dialog is open, then returns to the title.
			OptionTest.Back(game);
			// No scene change starts while the receive dialog is open.
			Assert.False(TestGame.Ctrl.isSceneChanging());
			game.Send("PresentSceneManager", "onReceiveDialogCloseButton");
			game.Until(() => Engine.Find("receiveDialog") == null);
			OptionTest.Back(game);
			game.Reach(GameCtrl.SCENE.TITLE);
		}
	}
}
