using System.Collections.Generic;
using System.Reflection;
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

	static int Phase(string scene)
	{
		GameObject go = Engine.Find(scene);
		if (go == null) return -1;
		return (int)typeof(BaseSceneManager).GetField("m_CurrentPhase", BindingFlags.Instance | BindingFlags.NonPublic)
			.GetValue(go.GetComponent<BaseSceneManager>());
	}

	static bool Active(string name) { return Engine.Find(name) != null; }

	static string Label(string name) { return Engine.Find(name).GetComponent<UILabel>().text; }

	/// <summary>A new player: agrees to the licence, logs in, plays the prologue, reaches Status.</summary>
	static void ToStatus(TestGame game)
	{
		Assert.NotNull(TestGame.Server);	// starts the server stand-in (a static field is set on first use)
		game.Until(() => Phase("TitleSceneManager") == (int)TitleSceneManager.PHASE.LICENSE && !NetworkCtrl.Instance.m_IsConnecting);
		game.Send("TitleSceneManager", "onStartButton");
		game.Until(() => Ctrl.m_LicensePanel.activeSelf);
		game.Send("GameCtrl", "onLicenseAgreeButton");
		// The new player's presents are announced in a dialog.
		game.Until(() => Ctrl.m_DialogPanel.activeSelf);
		Answer(game, "onDialogOK");
		game.Until(() => Phase("TitleSceneManager") == (int)TitleSceneManager.PHASE.MAIN);
		game.Send("TitleSceneManager", "onStartButton");
		game.Until(() => Ctrl.getCurrentSceneID() == GameCtrl.SCENE.PROLOGUE);
		game.Until(() =>
		{
			if (Active("m_ScriptSystem")) game.Send("m_ScriptSystem", "onTouch");
			return Ctrl.getCurrentSceneID() == GameCtrl.SCENE.STATUS;
		}, 20000);
		game.Until(() => Phase("StatusSceneManager") == (int)StatusSceneManager.PHASE.MAIN && !Ctrl.isSceneChanging());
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
		game.Until(() => Phase("StatusSceneManager") == (int)StatusSceneManager.PHASE.MAIN && !Ctrl.getCommandManager()._isConnecting);
	}

	[Fact]
	public void TheHubSwitchesTabsAndGoesBackToTheTitle()
	{
		using (TestGame game = new TestGame())
		{
			ToStatus(game);
			Assert.True(Active("m_PlayerGUI"));
			game.Send("StatusSceneManager", "onSkillTagButton");
			Assert.True(Active("m_SkillGUI"));
			Assert.False(Active("m_PlayerGUI"));
			game.Send("StatusSceneManager", "onTitleButton");
			game.Until(() => Ctrl.getCurrentSceneID() == GameCtrl.SCENE.TITLE && !Ctrl.isSceneChanging());
		}
	}
}
