/*
 * Starts the game two ways. One test uses the in-process harness and checks that the Load scene
 * hands over to Title. The other launches the Host program under dotnet with its own device
 * directory and an empty server URL, types commands on its standard input, and reads its output to
 * check that a typed call is refused and that the exit dialog ends the program with code zero.
 */
using System;
using System.Diagnostics;
using System.IO;
using UnityEngine;
using Xunit;

public class StartTest
{
	[Fact]
	public void TheLoadSceneStartsTheGameAndReachesTheTitle()
	{
		using (TestGame game = new TestGame())
		{
			game.Reach(GameCtrl.SCENE.TITLE);
			Assert.NotNull(Engine.Find("TitleSceneManager"));
			Assert.Null(Engine.Find("LoadSceneManager"));
		}
	}

	[Fact]
	public void TheTitlesExitDialogEndsTheProgram()
	{
		string host = Path.Combine(AppContext.BaseDirectory, "Host.dll");
		string device = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
		ProcessStartInfo info = new ProcessStartInfo("dotnet", "\"" + host + "\"")
		{
			RedirectStandardInput = true, RedirectStandardOutput = true, UseShellExecute = false,
			WorkingDirectory = AppContext.BaseDirectory
		};
		info.Environment["GAME_DEVICE_DIR"] = device;
		info.Environment["GAME_SERVER_URL"] = string.Empty;
		using (Process p = Process.Start(info))
		{
			string output = string.Empty;
			// Output lines arrive on another thread, so each append holds a lock; wait polls every
			// 100 ms for at most 300 tries, about 30 seconds.
			p.OutputDataReceived += (s, e) => { if (e.Data != null) lock (info) output += e.Data + "\n"; };
			p.BeginOutputReadLine();
			Func<string, bool> wait = text =>
			{
				for (int i = 0; i < 300 && !output.Contains(text); i++) System.Threading.Thread.Sleep(100);
				return output.Contains(text);
			};
			// No command is typed until gate_1.php appears in the output.
			Assert.True(wait("gate_1.php"), output);
			// A typed line reaches only what a touch, a key or the web page reaches.
			p.StandardInput.WriteLine("LoginManager startLogin");
			Assert.True(wait("[Host] refused: startLogin"), output);
			// The back key is refused while the title's checks are still answering.
			for (int i = 0; i < 10 && !p.HasExited; i++)
			{
				p.StandardInput.WriteLine("back");
				System.Threading.Thread.Sleep(300);
				p.StandardInput.WriteLine("GameCtrl onDialogYes");
				p.WaitForExit(2000);
			}
			Assert.True(p.WaitForExit(30000), output);
			p.WaitForExit(); // the timed wait does not wait for the last output lines
			Assert.Equal(0, p.ExitCode);
			Assert.Contains("load scene End", output);
			Assert.Contains("[Application] Quit", output);
			Assert.DoesNotContain("gate_19", output);
		}
		// Removes the device directory and the server file named after it, once the process has
		// ended.
		Directory.Delete(device, true);
		File.Delete(device + ".server.json");
	}
}
