// Stands in for the game's server: runs GameServer on GAME_SERVER_URL (or the first argument; a free
// loopback port if neither is set) until stdin closes or the process is killed. An optional second
// argument names the folder holding Databases/*.bytes (the game's price tables), a third the file
// that keeps the accounts across restarts.
using System;

namespace GameServerStandIn
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			string url = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("GAME_SERVER_URL");
			using (GameServer server = new GameServer(args.Length > 1 ? args[1] : null, args.Length > 2 ? args[2] : null))
			{
				server.Log = line => Console.WriteLine(DateTime.Now.ToString("HH:mm:ss ") + line);
				Console.WriteLine("game server stand-in on " + server.Start(string.IsNullOrEmpty(url) ? null : url));
				while (Console.In.ReadLine() != null) { }
			}
			return 0;
		}
	}
}
