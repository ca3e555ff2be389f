// The start program: does the host's part. It loads the first scene (default "Load") on the engine
// stand-in and runs the frame loop in real time, with the log on the console. Typed lines stand in
// for touches and keys:
//   <object name> <message> [<argument>]   sends the message to the active object of that name
//                                          (a button's handler, as NGUI's UIButtonMessage would)
//   back                                   presses the Escape key
//   tap <x> <y>                            touches the screen at that pixel for one frame
//   pause | resume                         the app goes to the background and comes back
// It ends when the game quits or the input ends. Without GAME_SERVER_URL it starts the game-server
// stand-in in-process and points the game at it.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Threading;
using GameServerStandIn;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		GameServer server = null;
		if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("GAME_SERVER_URL")))
		{
			server = new GameServer();
			server.Log = line => Console.WriteLine("[Server] " + line);
			Environment.SetEnvironmentVariable("GAME_SERVER_URL", server.Start());
		}
		ConcurrentQueue<string> lines = new ConcurrentQueue<string>();
		bool ended = false;
		new Thread(() => { string l; while ((l = Console.In.ReadLine()) != null) lines.Enqueue(l); ended = true; }) { IsBackground = true }.Start();

		Engine.Reset();
		Engine.LoadFirstScene(args.Length > 0 ? args[0] : "Load");
		Stopwatch clock = Stopwatch.StartNew();
		double last = 0;
		while (!(ended && lines.IsEmpty))
		{
			string line;
			while (lines.TryDequeue(out line)) Command(line.Trim());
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
		if (w[0] == "tap" && w.Length == 3)
		{
			string[] xy = (w[1] + " " + w[2]).Split(' ');
			Input.Tap(new Vector2(float.Parse(xy[0]), float.Parse(xy[1])));
			return;
		}
		GameObject go = Engine.Find(w[0]);
		if (go == null || w.Length < 2) { Console.WriteLine("[Host] no active object " + w[0]); return; }
		Engine.SendTyped(go, w[1], w.Length > 2 ? w[2] : null);
	}
}
