using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

namespace Game.Tests
{
	// Starts the program (the host stand-in around main.Main) as a user would, in its own process and save folder;
	// builds the run's options (taps, keys, dumps) and reads its dumps.
	public static class GameRun
	{
		// title, 最初から, はい, then 決定 on the new-game form (park すこやか牧場, first staff 野山かける)
		public static readonly string[] NewGame = {
			"--touch", "60:120,140", "--touch", "70:192,188", "--touch", "95:40,153", "--touch", "110:75,222",
		};

		// build menu, 建築する, 畑, 建てる (taps between close the secretary's talks); a one-cell field by the road next to
		// the house; leave build mode (soft key 2); tap the field, キャベツ, 育てる
		public static readonly string[] CabbageField = {
			"--touch", "400:222,193", "--touch", "410:120,200", "--touch", "420:120,200", "--touch", "430:120,200",
			"--touch", "450:120,86", "--touch", "480:120,200", "--touch", "490:120,200", "--touch", "500:120,230",
			"--touch", "520:96,147", "--touch", "540:96,147", "--key", "560:4194304",
			"--touch", "600:96,147", "--touch", "620:50,82", "--touch", "640:120,230",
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

		// args run for that many frames in a new save folder
		public static string Run(List<string> args, int frames)
		{
			args.Add("--frames");
			args.Add(frames.ToString());
			return Run(NewSaveDir(), args.ToArray());
		}

		// title, 最初から, はい, 決定 (NewGame), then taps off the map up to frame 300 close the secretary's talks
		public static List<string> NewGameTalksClosed()
		{
			var args = new List<string>(NewGame);
			TapsOffTheMap(args, 130, 300, 10);
			return args;
		}

		public static string[] Args(string[] first, params string[] more)
		{
			var args = new List<string>(first);
			args.AddRange(more);
			return args.ToArray();
		}

		public static void Add(List<string> args, params string[] more)
		{
			args.AddRange(more);
		}

		public static void Tap(List<string> args, int frame, string xy)
		{
			args.Add("--touch");
			args.Add(frame + ":" + xy);
		}

		// taps off the map (40,60) every step frames: they page and close talks, cut-ins and pop-ups and do nothing on
		// the plain map
		public static void TapsOffTheMap(List<string> args, int from, int to, int step)
		{
			for (int f = from; f <= to; f += step) {
				Tap(args, f, "40,60");
			}
		}

		public static void Key(List<string> args, int frame, int mask)
		{
			args.Add("--key");
			args.Add(frame + ":" + mask);
		}

		public static void Dump(List<string> args, params int[] frames)
		{
			foreach (int f in frames) {
				args.Add("--dump");
				args.Add(f.ToString());
			}
		}

		// the first opening of the build menu at frame f: shop menu, 建築する; taps left of the lists close the
		// secretary's talks that come with them. The list is up at f+110.
		public static void OpenBuildFirst(List<string> args, int f)
		{
			Tap(args, f, "222,193");
			foreach (int d in new[] { 10, 20, 30, 60, 70, 80, 90, 100 }) {
				Tap(args, f + d, "8,150");
			}
			Tap(args, f + 50, "120,86");
		}

		// build menu, 建築する (OpenBuildFirst at 400), the environment list; the item at item, 建てる; the run from cell to
		// cell; soft key 2 leaves build mode at frame 570
		public static void Build(List<string> args, string item, string cell)
		{
			OpenBuildFirst(args, 400);
			Tap(args, 510, item);
			Tap(args, 520, "120,230");
			Tap(args, 540, cell);
			Tap(args, 550, cell);
			Key(args, 570, 4194304);
		}

		// the dump of that frame (up to the next one)
		public static string Frame(string output, int frame)
		{
			int start = output.IndexOf("frame " + frame + "\n");
			Assert.True(start >= 0, "no dump of frame " + frame);
			int end = output.IndexOf("\nframe ", start + 1);
			return end < 0 ? output.Substring(start) : output.Substring(start, end - start + 1);
		}

		// an amount of money drawn at x,y (e.g. "218,137: 3,380円")
		private static string YenAt(string at)
		{
			return "\n" + at + ": ([0-9,]+)円\n";
		}

		public static long Yen(string dump, string at)
		{
			Match m = Regex.Match(dump, YenAt(at));
			Assert.True(m.Success, "no amount at " + at + " in\n" + dump);
			return long.Parse(m.Groups[1].Value.Replace(",", ""));
		}

		// the money in the top bar
		public static long Money(string dump)
		{
			return Yen(dump, "239,5");
		}

		// the money in the top bar on each dump, in order
		public static List<long> MoneyShown(string output)
		{
			var money = new List<long>();
			foreach (Match m in Regex.Matches(output, YenAt("239,5"))) {
				money.Add(long.Parse(m.Groups[1].Value.Replace(",", "")));
			}
			return money;
		}
	}
}
