using System;
using System.IO;
using System.Linq;
using GameServerStandIn;
using UnityEngine;
using Xunit;

// The engine stand-in and the game keep global state: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the start program does: a phone with empty storage, the first scene and the
/// frame loop, with the game-server stand-in in-process.
/// </summary>
public sealed class TestGame : IDisposable
{
	public static readonly GameServer Server = new GameServer();
	public readonly string Device;

	static TestGame()
	{
		Environment.SetEnvironmentVariable("GAME_SERVER_URL", Server.Start());
	}

	public TestGame()
	{
		Device = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
		Start();
	}

	/// <summary>Starts the game again on the same phone, as after the app was closed.</summary>
	public void Start()
	{
		Engine.Quiet = true;
		Engine.Reset(Device);
		Engine.LoadFirstScene("Load");
	}

	public static GameCtrl Ctrl { get { return GameCtrl.Instance; } }

	public void Until(Func<bool> cond, int frames = 3000)
	{
		Assert.True(Engine.RunUntil(cond, frames), "timed out; log:\n" + string.Join("\n", Engine.Log.Skip(Math.Max(0, Engine.Log.Count - 40))));
	}

	/// <summary>Waits until the scene is up and the loading panel gone.</summary>
	public void Reach(GameCtrl.SCENE scene)
	{
		Until(() => Ctrl.getCurrentSceneID() == scene && !Ctrl.isSceneChanging());
	}

	/// <summary>The logged-in player's account on the server stand-in.</summary>
	public static Account Account { get { return Server.GetAccount(Ctrl.m_DragonID); } }

	public void Frames(int n) { for (int i = 0; i < n; i++) Engine.Step(); }

	/// <summary>Sends a button's message to the active object of that name, as the start program does.</summary>
	public void Send(string obj, string message, string arg = null)
	{
		Assert.Null(Program.Send(obj, message, arg));
	}

	/// <summary>A scene manager's current phase, as its Update sees it; -1 while its scene is not up.</summary>
	public static int Phase(string scene_manager) { return Program.Phase(scene_manager); }

	/// <summary>From the first start to the title's menu: the licence flow, then the login.</summary>
	public void LogIn()
	{
		Until(() => Phase("TitleSceneManager") == (int)TitleSceneManager.PHASE.LICENSE);
		Send("TitleSceneManager", "onStartButton");
		Until(() => Ctrl.m_LicensePanel.activeSelf);
		Send("GameCtrl", "onLicenseAgreeButton");
		Until(() => Phase("TitleSceneManager") == (int)TitleSceneManager.PHASE.MAIN || Ctrl.m_DialogPanel.activeSelf);
		// A new account's presents are announced first.
		if (Ctrl.m_DialogPanel.activeSelf) Send("TitleSceneManager", "onDialogOK");
		Until(() => Phase("TitleSceneManager") == (int)TitleSceneManager.PHASE.MAIN);
	}

	/// <summary>Behind the licence and the login, on to the debug scene as the start program goes there.</summary>
	public void ToDebug()
	{
		LogIn();
		Until(Program.LoggedIn);
		Program.ToDebug();
		Reach(GameCtrl.SCENE.DEBUG);
		Until(() => Engine.Find("DebugSceneManager").GetComponent<BaseSceneManager>().isInit);
	}

	/// <summary>From the title's menu through the prologue to the Status scene.</summary>
	public void ToStatus()
	{
		if (Engine.Find("TitleSceneManager") != null) Send("TitleSceneManager", "onStartButton");
		Until(() =>
		{
			// The loading panel covers the screen while a scene changes.
			GameObject script = Engine.Find("ScriptCtrl");
			if (script != null && !Ctrl.isSceneChanging()) Engine.SendTyped(script, "onTouch", null);
			return Ctrl.getCurrentSceneID() == GameCtrl.SCENE.STATUS && !Ctrl.isSceneChanging();
		});
	}

	public void Dispose()
	{
		foreach (string l in Engine.Log) if (l.StartsWith("Error") || l.StartsWith("Exception")) System.Console.WriteLine("LOGGED " + l.Replace("\n", " | "));
		try { Directory.Delete(Device, true); } catch (IOException) { }
	}
}
