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
	public static readonly GameServer Server = StartServer();
	public readonly string Device;

	static GameServer StartServer()
	{
		GameServer server = new GameServer();
		Environment.SetEnvironmentVariable("GAME_SERVER_URL", server.Start());
		return server;
	}

	public TestGame(string first_scene = "Load")
	{
		Device = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
		Start(first_scene);
	}

	/// <summary>Starts the game again on the same phone, as after the app was closed.</summary>
	public void Start(string first_scene = "Load")
	{
		Engine.Quiet = true;
		Engine.Reset(Device);
		Engine.LoadFirstScene(first_scene);
	}

	public static GameCtrl Ctrl { get { return GameCtrl.Instance; } }

	public void Until(Func<bool> cond, int frames = 3000)
	{
		Assert.True(Engine.RunUntil(cond, frames), "timed out; log:\n" + string.Join("\n", Engine.Log.Skip(Math.Max(0, Engine.Log.Count - 40))));
	}

	public void Frames(int n) { for (int i = 0; i < n; i++) Engine.Step(); }

	/// <summary>Sends a button's message to the active object of that name, as the start program does.</summary>
	public void Send(string obj, string message, string arg = null)
	{
		GameObject go = Engine.Find(obj);
		Assert.True(go != null, "no active object " + obj);
		Engine.SendTyped(go, message, arg);
	}

	public void Dispose()
	{
		try { Directory.Delete(Device, true); } catch (IOException) { }
	}
}
