using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Xunit;
using static Game.Tests.GameRun;

namespace Game.Tests
{
	// Save, continue, delete, new game over a save, autosave, settings, how to play, quit and the crash path,
	// each over two runs with the same save folder as a user restarts the game.
	public class SaveTests
	{
		// title, 最初から, はい, 決定 on the new-game form, then taps that close the secretary's talks
		private static readonly string[] NewGame = [
			.. GameRun.NewGame,
			"--touch", "130:40,60", "--touch", "150:40,60", "--touch", "170:40,60", "--touch", "190:40,60",
			"--touch", "210:40,60", "--touch", "230:40,60", "--touch", "250:40,60", "--touch", "270:40,60", "--touch", "300:40,60",
		];

		// title, 続きから: the game screen is up by frame 82
		private static readonly string[] Continue = { "--touch", "60:120,140", "--touch", "70:192,161" };

		// a field with cabbages (GameRun.CabbageField), then the system menu, セーブ on month 1
		private static readonly Lazy<string> Saved = new Lazy<string>(() => {
			string dir = GameRun.NewSaveDir();
			string output = GameRun.Run(dir, Args([.. NewGame, .. CabbageField], "--frames", "730", "--touch", "660:40,60",
				"--touch", "700:222,49", "--touch", "720:120,101"));
			Assert.Contains("forms: GameForm SubForm\n50,3: 1\n81,3: 1\n", output);
			Assert.Contains("112,124: ゲームセーブ完了\n", output);
			SavedMoney = LastMoney(output);
			Assert.True(SavedMoney < 50000, "the field was not built");
			return dir;
		});

		// the money shown when the game was saved
		private static long SavedMoney;

		// a copy of the saved game's folder
		private static string SavedCopy()
		{
			string dir = GameRun.NewSaveDir();
			foreach (string file in Directory.GetFiles(Path.Combine(Saved.Value, "0"))) {
				Directory.CreateDirectory(Path.Combine(dir, "0"));
				File.Copy(file, Path.Combine(dir, "0", Path.GetFileName(file)));
			}
			return dir;
		}

		// the money shown in the top bar on the last frame printed
		private static long LastMoney(string output)
		{
			return MoneyShown(output).Last();
		}

		private static string Yen(long money)
		{
			return money.ToString("N0", System.Globalization.CultureInfo.InvariantCulture);
		}

		private static string Record(string dir, int record)
		{
			return Path.Combine(dir, "0", record.ToString());
		}

		private static kairo.unity.util.Property Load(string file)
		{
			var p = new kairo.unity.util.Property(null, null, null, null, null);
			p.Load(File.ReadAllBytes(file));
			return p;
		}

		[Fact]
		public void ContinueBringsTheSavedGameBackAndItGoesOn()
		{
			string dir = SavedCopy();
			// continue, save again at once, close the result, then play on to the month's end
			string output = GameRun.Run(dir, Args(Continue, "--frames", "1500", "--dump", "82",
				"--touch", "83:222,49", "--touch", "95:120,101", "--touch", "110:75,145",
				"--touch", "400:40,60", "--touch", "800:40,60"));
			int end = output.IndexOf("frame 1500\n");
			string continued = output.Substring(0, end);
			Assert.Contains("forms: GameForm\n20,264: すこやか牧場\n", continued);
			Assert.Contains("50,3: 1\n81,3: 1\n239,5: " + Yen(SavedMoney) + "円\n", continued);
			// the month ends on time and its salaries and upkeep go
			Assert.Contains("50,3: 1\n81,3: 2\n", output.Substring(end));
			Assert.True(LastMoney(output) < SavedMoney, "no month-end payment");
			// the game saved right after the continue is the game saved before, but for the clock and the people's
			// steps of the frames run in between
			var before = Load(Record(Saved.Value, 1));
			var after = Load(Record(dir, 1));
			Assert.Equal(before.lngs, after.lngs);
			Assert.Equal(before.strs, after.strs);
			Assert.Equal(before.pros[0].ints, after.pros[0].ints);
			for (int i = 0; i < before.ints.Length; i++) {
				if (i != 3) {
					Assert.True(before.ints[i] == after.ints[i], "ints[" + i + "]");
				}
			}
			for (int i = 0; i < before.bins.Length; i++) {
				if (i != 11) {
					Assert.True(before.bins[i].AsSpan().SequenceEqual(after.bins[i]), "bins[" + i + "]");
				}
			}
		}

		[Fact]
		public void TheMiddayAutosaveOfALaterDayIsWhatContinueLoads()
		{
			// saved on the first week; autosaved at the middays up to month 2, after the month's payment (taps close
			// the talks, which hold the autosave back while they are up)
			string dir = GameRun.NewSaveDir();
			var args = new List<string>(Args(NewGame, "--frames", "2400", "--dump", "430",
				"--touch", "400:222,49", "--touch", "420:120,101", "--touch", "440:75,145"));
			for (int f = 1000; f <= 2300; f += 50) {
				args.Add("--touch");
				args.Add(f + ":40,60");
			}
			string first = GameRun.Run(dir, args.ToArray());
			Assert.Contains("81,3: 1\n239,5: 50,000円\n", first);
			Assert.Contains("112,124: ゲームセーブ完了\n", first);
			Assert.Contains("81,3: 2\n239,5: " + Yen(LastMoney(first)) + "円\n", first);
			Assert.True(LastMoney(first) < 50000, "no month-end payment");
			string output = GameRun.Run(dir, Args(Continue, "--frames", "84"));
			Assert.Contains("forms: GameForm\n", output);
			Assert.Contains("81,3: 2\n239,5: " + Yen(LastMoney(first)) + "円\n", output);
		}

		[Fact]
		public void AnAutosaveAfterASaveOfTheSameWeekIsWhatContinueLoads()
		{
			// saved in the morning of the second week; a field (50円) is then laid out, and that week's midday autosave keeps it
			// (taps every 10 frames close the talks, so the first week ends by frame 600)
			var args = NewGameTalksClosed();
			string dir = GameRun.NewSaveDir();
			string first = GameRun.Run(dir, Args(args.ToArray(), "--frames", "1000", "--dump", "650",
				"--touch", "620:222,49", "--touch", "640:120,101", "--touch", "660:75,145",
				"--touch", "680:222,193", "--touch", "690:120,200", "--touch", "700:120,200", "--touch", "710:120,200",
				"--touch", "730:120,86", "--touch", "760:120,200", "--touch", "770:120,200", "--touch", "780:120,230",
				"--touch", "800:96,147", "--touch", "820:96,147", "--key", "840:4194304"));
			string saved = first.Substring(first.IndexOf("frame 650\n"));
			Assert.Contains("239,5: 50,000円\n", saved);
			Assert.Contains("112,124: ゲームセーブ完了\n", saved);
			Assert.Equal(49950, LastMoney(first));
			var save = Load(Record(dir, 1));
			var auto = Load(Record(dir, 3));
			Assert.Equal(save.ints[2], auto.ints[2]);
			Assert.True(auto.ints[3] > save.ints[3], "the autosave is not the later one");
			string output = GameRun.Run(dir, Args(Continue, "--frames", "84"));
			Assert.Contains("forms: GameForm\n", output);
			Assert.Contains("81,3: 1\n239,5: 49,950円\n", output);
		}

		[Fact]
		public void DeleteAsksFirstThenEmptiesTheSlot()
		{
			string dir = SavedCopy();
			// 削除する, いいえ: the menu stays; 削除する, はい; then 続きから opens the new-game form
			string output = GameRun.Run(dir, "--frames", "160", "--touch", "60:120,140",
				"--touch", "70:192,214", "--dump", "85", "--touch", "90:130,153", "--dump", "95",
				"--touch", "100:192,214", "--touch", "115:40,153", "--touch", "125:120,140", "--touch", "135:192,161");
			int no = output.IndexOf("frame 95\n");
			Assert.Contains("112,132: 今のセーブデータは\\n消えてしまいます\n", output.Substring(0, no));
			Assert.Contains("forms: TitleForm SubForm\n", output.Substring(no));
			Assert.Contains("forms: TitleForm SubForm\n120,93: 開園ピクセル牧場\n120,60: 新しく始める\n", output);
			Assert.Equal(0, new FileInfo(Record(dir, 1)).Length);
			Assert.Equal(0, new FileInfo(Record(dir, 3)).Length);
			// a later start has no game to continue either
			Assert.Contains("120,60: 新しく始める\n", GameRun.Run(dir, Args(Continue, "--frames", "90")));
		}

		[Fact]
		public void NewGameOverASavedGameAsksFirstAndTakesItsPlace()
		{
			string dir = SavedCopy();
			// 最初から, いいえ: the menu stays; 最初から, はい, the park named ひだまり牧場, 決定; the new game runs to
			// its first autosaves
			var args = new List<string> { "--frames", "450", "--touch", "60:120,140",
				"--touch", "70:192,188", "--dump", "85", "--touch", "90:130,153", "--dump", "95",
				"--touch", "100:192,188", "--touch", "115:40,153", "--input", "125:ひだまり牧場", "--touch", "125:60,92",
				"--touch", "140:75,222" };
			for (int f = 160; f <= 340; f += 10) {
				args.Add("--touch");
				args.Add(f + ":40,60");
			}
			string output = GameRun.Run(dir, args.ToArray());
			int no = output.IndexOf("frame 95\n");
			Assert.Contains("112,132: 今のセーブデータに\\n上書きされます\n", output.Substring(0, no));
			Assert.Contains("forms: TitleForm SubForm\n", output.Substring(no));
			Assert.Contains(": 続きから\n", output.Substring(no));
			Assert.Contains("forms: GameForm\n20,264: ひだまり牧場\n", output);
			// the next start continues the new game, not the one saved before it
			string next = GameRun.Run(dir, Args(Continue, "--frames", "84"));
			Assert.Contains("forms: GameForm\n20,264: ひだまり牧場\n", next);
		}

		[Fact]
		public void SettingsAreKeptAcrossARestart()
		{
			string dir = SavedCopy();
			// system menu, 設定変更; BGM + twice, 効果音 - once; 戻る keeps them in the system save
			string output = GameRun.Run(dir, Args(Continue, "--frames", "140",
				"--touch", "90:222,49", "--touch", "100:120,131", "--touch", "110:200,133", "--touch", "115:200,133",
				"--touch", "120:60,161", "--dump", "125", "--touch", "130:183,235"));
			Assert.Contains("26,133: BGM\n79,133: 5\n26,161: 効果音\n79,161: 2\n", output);
			Assert.Contains("frame 140\nforms: GameForm\n", output);
			string next = GameRun.Run(dir, Args(Continue, "--frames", "105", "--touch", "90:222,49", "--touch", "100:120,131"));
			Assert.Contains("120,52: 設定\n", next);
			Assert.Contains("26,133: BGM\n79,133: 5\n26,161: 効果音\n79,161: 2\n", next);
		}

		[Fact]
		public void HowToPlayPagesToTheAboutPageAndQuitAsksFirst()
		{
			string dir = SavedCopy();
			// 遊び方, the right arrow twice, 戻る; ｹﾞｰﾑ終了, いいえ; ｹﾞｰﾑ終了, はい: the program ends
			string output = GameRun.Run(dir, Args(Continue, "--frames", "300",
				"--touch", "90:222,49", "--touch", "100:120,161", "--dump", "105", "--touch", "110:234,140", "--touch", "120:234,140",
				"--dump", "121", "--touch", "130:183,235", "--touch", "140:222,49", "--touch", "150:120,191", "--dump", "155",
				"--touch", "160:130,150", "--dump", "165", "--touch", "170:120,191", "--touch", "180:40,150"));
			int about = output.IndexOf("frame 121\n");
			int quit = output.IndexOf("frame 155\n");
			int no = output.IndexOf("frame 165\n");
			Assert.Contains("232,62: 1/3\n24,79: 畑を作って", output.Substring(0, about));
			Assert.Contains("232,62: 3/3\n120,73: このゲームについて\n120,173: 開園ピクセル牧場 \n120,189: (C)カイロソフト\n", output.Substring(about, quit - about));
			Assert.Contains("112,124: ゲームを終了します\n", output.Substring(quit, no - quit));
			Assert.Contains("forms: GameForm SubForm\n", output.Substring(no));
			Assert.DoesNotContain("frame 300\n", output);
			Assert.EndsWith("\nforms:\n", output);
		}

		[Fact]
		public void AnErrorInAFrameSavesTheGameKeepsTheErrorAndShowsIt()
		{
			string dir = SavedCopy();
			// a damaged save (its string table cut short): its loading throws in the frame of 続きから
			var save = Load(Record(dir, 1));
			save.bins[1] = save.bins[1][..2];
			File.WriteAllBytes(Record(dir, 1), save.ToByteArray());
			byte[] auto = File.ReadAllBytes(Record(dir, 3));
			string output = GameRun.Run(dir, Args(Continue, "--frames", "200"));
			Assert.Contains(": ｴﾗｰ: エラーが発生しました。\n", output);
			Assert.DoesNotContain("frame 200\n", output);
			Assert.EndsWith("\nforms:\n", output);
			Assert.False(auto.AsSpan().SequenceEqual(File.ReadAllBytes(Record(dir, 3))), "the autosave was not written");
			string system = Encoding.UTF8.GetString(File.ReadAllBytes(Record(dir, 0)));
			Assert.Contains("ver:110,System.IO.EndOfStreamException", system);
			Assert.Contains(":TitleForm:-1\n", system);
		}
	}
}
