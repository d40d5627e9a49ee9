using System.Collections.Generic;
using System.IO;
using Xunit;
using static Game.Tests.GameRun;

namespace Game.Tests
{
	// A new game and the park running, as a user starts and plays it.
	public class NewGameTests
	{
		// the new game, then a tap off the map every 10 frames up to frame 300 closes the secretary's talks
		private static string[] Play(params string[] more)
		{
			var args = NewGameTalksClosed();
			args.AddRange(more);
			return args.ToArray();
		}

		[Fact]
		public void NewGameOpensTheGameScreen()
		{
			string output = GameRun.Run(GameRun.NewSaveDir(), Play("--frames", "400"));
			Assert.Contains("forms: GameForm\n", output);
			Assert.Contains("20,264: すこやか牧場\n", output);
			Assert.Contains("50,3: 1\n81,3: 1\n239,5: 50,000円\n", output);
			Assert.DoesNotContain("dialog", output);
		}

		[Fact]
		public void APhotoFromTheMenuLeavesItsFile()
		{
			// the menu button, its 撮影 (after the menu's half-second touch guard): photo mode; there 撮影 takes the picture
			string save = GameRun.NewSaveDir();
			string output = GameRun.Run(save, Play("--frames", "332", "--touch", "310:220,49", "--wait", "315:600",
				"--touch", "320:200,25", "--dump", "321", "--touch", "330:120,255"));
			string file = Path.Combine(save, "capture1.txt");
			Assert.Contains("forms: GameForm\n120,23: 撮影モード\n", output);
			Assert.Contains("capture 331: " + file + "\n", output);
			// the picture has the park without the photo mode's title and button or the bottom bar
			string picture = File.ReadAllText(file);
			Assert.Contains("239,5: 50,000円\n", picture);
			Assert.DoesNotContain("撮影", picture);
			Assert.DoesNotContain("すこやか牧場", picture);
		}

		[Fact]
		public void MonthsGoByAndTheMonthEndPaymentShows()
		{
			// a week is 360 frames, a month 4 weeks; the month's salaries and upkeep are paid at its end
			string output = GameRun.Run(GameRun.NewSaveDir(), Play("--frames", "1700", "--dump", "1000"));
			int second = output.IndexOf("frame 1700\n");
			Assert.Contains("81,3: 1\n239,5: 50,000円\n", output.Substring(0, second));
			Assert.Contains("81,3: 2\n239,5: 48,970円\n", output.Substring(second));
			Assert.Contains("維持費が引かれました。", output.Substring(second));
		}

		[Fact]
		public void VisitorsComeToTheGrownFieldAndMoneyComesIn()
		{
			// a cabbage field by the house (GameRun.CabbageField): the staff grows it, then visitors come and pay.
			var args = new List<string>(Play([.. CabbageField, "--frames", "9000"]));
			for (int f = 700; f < 9000; f += 100) {
				args.Add("--touch");
				args.Add(f + ":40,60");
				args.Add("--dump");
				args.Add((f + 50).ToString());
			}
			string output = GameRun.Run(GameRun.NewSaveDir(), args.ToArray());
			Assert.Contains("『キャベツ』</co>が\\n完成しました!!", output);
			Assert.Contains("28,264: お父さん\n", output);
			List<long> money = MoneyShown(output);
			bool rose = false;
			for (int i = 1; i < money.Count; i++) {
				rose |= money[i] > money[i - 1];
			}
			Assert.True(rose, "money never rose: " + string.Join(" ", money));
			Assert.DoesNotContain("dialog", output);
		}

		[Fact]
		public void EmptyOrBlankParkNameIsRefused()
		{
			string output = GameRun.Run(GameRun.NewSaveDir(), "--frames", "140",
				"--touch", "60:120,140", "--touch", "70:192,188", "--touch", "95:40,153",
				"--input", "110:", "--touch", "110:60,92", "--dump", "115",
				"--input", "130:   ", "--touch", "130:60,92");
			int blank = output.IndexOf("frame 140\n");
			Assert.Contains("198,92: すこやか牧場\n", output.Substring(0, blank));
			Assert.DoesNotContain("空白以外で入力してください", output.Substring(0, blank));
			Assert.Contains("112,132: 空白以外で入力してください\n", output.Substring(blank));
			Assert.Contains("198,92: すこやか牧場\n", output.Substring(blank));
		}
	}
}
