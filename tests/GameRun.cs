using System;
using System.Diagnostics;
using System.IO;

namespace Game.Tests
{
	// Starts the program (the host stand-in around main.Main) as a user would, in its own process and save folder.
	public static class GameRun
	{
		// title, 最初から, はい, then 決定 on the new-game form (park すこやか牧場, first staff 野山かける)
		public static readonly string[] NewGame = {
			"--touch", "60:120,140", "--touch", "70:192,188", "--touch", "95:40,153", "--touch", "110:75,222",
		};

		public static string NewSaveDir()
		{
			string dir = Path.Combine(Path.GetTempPath(), "farm-test-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			return dir;
		}

		public static string Run(string saveDir, params string[] args)
		{
			var info = new ProcessStartInfo("dotnet") {
				RedirectStandardOutput = true,
				RedirectStandardError = true,
				WorkingDirectory = AppContext.BaseDirectory,
			};
			info.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "Game.dll"));
			// the same random numbers every run, so that a test's frame counts hold
			info.ArgumentList.Add("--seed");
			info.ArgumentList.Add("1");
			info.ArgumentList.Add("--save");
			info.ArgumentList.Add(saveDir);
			foreach (string a in args) {
				info.ArgumentList.Add(a);
			}
			using var process = Process.Start(info);
			var stderr = process.StandardError.ReadToEndAsync();
			string stdout = process.StandardOutput.ReadToEnd();
			process.WaitForExit();
			return stdout + stderr.Result;
		}
	}
}
