// The start program: does the host's part. It loads the first scene ("Load") on the engine
// stand-in and runs the frame loop in real time, with the log on the console. Typed lines stand in
// for touches and keys:
//   <object name> <message> [<argument>]   sends the message to the active object of that name
//                                          (a button's handler, as NGUI's UIButtonMessage would);
//                                          only handlers (on.../On...) and the web page's PageMessage
//   back                                   presses the Escape key
//   tap <x> <y>                            touches the screen at that pixel for one frame
//   pause | resume                         the app goes to the background and comes back
//   server maintenance on|off | server version <v> | server fail <api> <code> | server clock <time>|now
//                                          sets the in-process server stand-in (maintenance, forced
//                                          update, one error answer, its clock for a day change)
// It ends when the game quits or the input ends. Without GAME_SERVER_URL it starts the game-server
// stand-in in-process and points the game at it. The argument "Debug" starts as the plain start does
// and goes on to the debug scene once the title has logged in (behind the licence).
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using GameServerStandIn;
using UnityEngine;

public static class Program
{
	static GameServer server;

	public static int Main(string[] args)
	{
		if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("GAME_SERVER_URL")))
		{
			// The accounts are kept beside the phone storage, e.g. ./device.server.json.
			server = new GameServer(null, Path.GetFullPath(Environment.GetEnvironmentVariable("GAME_DEVICE_DIR") ?? "device").TrimEnd('/', '\\') + ".server.json");
			server.Log = line => Console.WriteLine("[Server] " + line);
			Environment.SetEnvironmentVariable("GAME_SERVER_URL", server.Start());
		}
		ConcurrentQueue<string> lines = new ConcurrentQueue<string>();
		bool ended = false;
		new Thread(() => { string l; while ((l = Console.In.ReadLine()) != null) lines.Enqueue(l); ended = true; }) { IsBackground = true }.Start();

		Engine.Reset();
		bool debug = args.Length > 0 && args[0] == "Debug";
		Engine.LoadFirstScene("Load");
		Stopwatch clock = Stopwatch.StartNew();
		double last = 0;
		while (!(ended && lines.IsEmpty))
		{
			string line;
			while (lines.TryDequeue(out line)) Command(line.Trim());
			if (debug && LoggedIn()) { debug = false; ToDebug(); }
			double now = clock.Elapsed.TotalSeconds;
			Engine.Step((float)Math.Min(now - last, 0.1));
			last = now;
			Thread.Sleep(Math.Max(0, (int)(1000.0 / 60 - (clock.Elapsed.TotalSeconds - now) * 1000)));
		}
		if (server != null) server.Stop();
		return 0;
	}

	static void Command(string line)
	{
		string[] w = line.Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0) return;
		if (w[0] == "back") { Input.PressKey(KeyCode.Escape); return; }
		if (w[0] == "pause" || w[0] == "resume") { Engine.ApplicationPause(w[0] == "pause"); return; }
		if (w[0] == "server" && server != null && w.Length == 3)
		{
			string[] a = w[2].Split(' ');
			if (w[1] == "maintenance") server.SetMaintenance(a[0] == "on");
			else if (w[1] == "version") server.SetVersion(a[0]);
			else if (w[1] == "fail" && a.Length == 2) server.FailNext(a[0], int.Parse(a[1]));
			else if (w[1] == "clock") server.SetClock(a[0] == "now" ? (DateTime?)null : DateTime.Parse(w[2]));
			return;
		}
		if (w[0] == "tap" && w.Length == 3)
		{
			string[] xy = (w[1] + " " + w[2]).Split(' ');
			Input.Tap(new Vector2(float.Parse(xy[0]), float.Parse(xy[1])));
			return;
		}
		string refused = Send(w[0], w.Length > 1 ? w[1] : null, w.Length > 2 ? w[2] : null);
		if (refused != null) Console.WriteLine("[Host] " + refused);
	}

	/// <summary>A typed line's message to an object; null once sent, else why it was refused.</summary>
	public static string Send(string obj, string message, string arg)
	{
		GameObject go = Engine.Find(obj);
		if (go == null || message == null) return "no active object " + obj;
		if (!message.StartsWith("on") && !message.StartsWith("On") && message != "PageMessage") return "refused: " + message + " is not reached by a touch, a key or the web page";
		Engine.SendTyped(go, message, arg);
		return null;
	}

	/// <summary>A scene manager's current phase, as its Update sees it; -1 while its scene is not up.</summary>
	public static int Phase(string scene_manager)
	{
		GameObject go = Engine.Find(scene_manager);
		if (go == null) return -1;
		Component c = go.GetComponent(scene_manager);
		return (int)typeof(BaseSceneManager).GetField("m_CurrentPhase", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(c);
	}

	/// <summary>The title has logged in (behind the licence) and shows its menu.</summary>
	public static bool LoggedIn()
	{
		return Phase("TitleSceneManager") == (int)TitleSceneManager.PHASE.MAIN && !GameCtrl.Instance.isSceneChanging() && !string.IsNullOrEmpty(GameCtrl.Instance.m_SessionID);
	}

	/// <summary>The debug start's change to the debug scene, through the game's own scene change.</summary>
	public static void ToDebug()
	{
		UnityEngine.Debug.Log("[Host] logged in: to the debug scene");
		GameCtrl.Instance.changeScene(GameCtrl.SCENE.DEBUG);
	}
}
