using System.Collections.Generic;
using Xunit;
using static Game.Tests.GameRun;

namespace Game.Tests
{
	// The tournaments as a user reaches and plays them: a pen with a cow opens them (event 104), the park menu's
	// 大会に出場する lists the ones found, the tug-of-war and the ball-rolling race are played with taps and skills (or
	// left to auto-play), a win pays and finds the next level, a loss runs the defeat script.
	public class TournamentTests
	{
		// the list rows: つなひき大会 first, たまころがし大会 second
		private const string FirstRow = "50,70";
		private const string SecondRow = "150,70";

		// a new game (as NewGameTests), a pen (牧場の柵) by the house with a cow (ウシ) at 640; the secretary's talk
		// that tournaments are open is paged through at 700-720; park menu (900), 大会に出場する (920), the row (940),
		// 出場する (960). The first game of a kind opens with a talk on how to play: taps from 1100 to 1170 page it.
		private static List<string> Enter(string row)
		{
			var args = NewGameTalksClosed();
			args.AddRange(new[] {
				"--touch", "400:222,193", "--touch", "410:120,200", "--touch", "420:120,200", "--touch", "430:120,200",
				"--touch", "450:120,86", "--touch", "480:120,200", "--touch", "490:60,200", "--touch", "500:120,230",
				"--touch", "520:96,147", "--touch", "540:96,147", "--key", "560:4194304",
				"--touch", "600:96,147", "--touch", "620:50,82", "--touch", "640:120,230",
				"--touch", "700:40,60", "--touch", "710:40,60", "--touch", "720:40,60", "--dump", "690",
				"--touch", "900:222,86", "--dump", "910", "--touch", "920:180,190", "--dump", "938",
				"--touch", "940:" + row, "--dump", "950", "--touch", "960:60,220",
			});
			for (int f = 1100; f <= 1170; f += 10) {
				Tap(args, f, "120,120");
			}
			return args;
		}

		// park menu, 大会に出場する, the row, 出場する from frame f on (the game starts 90 frames later)
		private static void EnterAgain(List<string> args, int f, string row)
		{
			Tap(args, f, "222,86");
			Tap(args, f + 20, "180,190");
			Tap(args, f + 40, row);
			Dump(args, f + 45);
			Tap(args, f + 60, "60,220");
		}

		// the dumps of frames from..to
		private static string Frames(string output, int from, int to)
		{
			int i = output.IndexOf("frame " + from + "\n");
			int end = output.IndexOf("frame " + to + "\n");
			Assert.True(i >= 0 && end > i, "no dumps " + from + ".." + to);
			return output.Substring(i, end - i);
		}

		[Fact]
		public void TugOfWarIsLostWithoutPullingThenWonWithAStrongPullWhichPaysAndFindsLevel2()
		{
			var args = Enter(FirstRow);
			// no pulls: the rival's team pulls the rope home; a tap after the end leaves, taps page the defeat talk
			Dump(args, 1183);
			Tap(args, 1380, "40,60");
			Dump(args, 1385);
			Tap(args, 1400, "40,60");
			Tap(args, 1410, "40,60");
			Tap(args, 1420, "40,60");
			// again: 強く引っ張る (75% stamina) as the game starts, then 綱を引く; a tap after the end leaves
			EnterAgain(args, 1470, FirstRow);
			Tap(args, 1630, "150,185");
			for (int f = 1640; f <= 1664; f += 8) {
				Tap(args, f, "120,228");
			}
			Dump(args, 1633);
			Tap(args, 1760, "40,60");
			Dump(args, 1765);
			// the list now: the ball race, then the tug-of-war of level 2
			Tap(args, 1800, "222,86");
			Tap(args, 1820, "180,190");
			Dump(args, 1838);
			args.AddRange(new[] { "--frames", "1840" });
			string output = GameRun.Run(GameRun.NewSaveDir(), args.ToArray());

			Assert.Contains("大会に出場できるようにな", Frame(output, 690));
			Assert.Contains("124,178: 大会に出場する\n", Frame(output, 910));
			Assert.Contains("16,53: つなひき大会\n122,53: たまころがし大会\n", Frame(output, 938));
			string info = Frame(output, 950);
			Assert.Contains("120,52: つなひき大会\n22,71: 出場\n218,71: 全ての動物\n30,91: パワー\n", info);
			Assert.Contains("22,155: 優勝賞金\n218,155: 5,000円\n27,214: 出場する\n123,214: やめる\n", info);
			long before = Money(info);

			string game = Frame(output, 1183);
			Assert.Contains("forms: GameForm TaikaiTsunahikiForm\n", game);
			Assert.Contains("30,211: 綱を引く\n", game);
			Assert.Contains("3,235: 自動\n", game);
			string lost = Frame(output, 1385);
			Assert.Contains("forms: GameForm SubForm\n", lost);
			Assert.Contains("残念、負けてしまいました", lost);
			Assert.Equal(before, Money(lost));

			// not cleared: still first in the list
			Assert.Contains("16,53: つなひき大会\n122,53: たまころがし大会\n", Frame(output, 1515));
			Assert.Contains("94,91: 強く引く\n", Frame(output, 1633));
			string won = Frame(output, 1765);
			Assert.Contains("forms: GameForm\n", won);
			Assert.Contains("<co=25,85,255>つなひき大会</co>のLvが<co=25,85,255>2</co>になりました", won);
			Assert.InRange(Money(won) - before, 5000, 5300);
			Assert.Contains("16,53: たまころがし大会\n122,53: つなひき大会\n", Frame(output, 1838));
			Assert.DoesNotContain("Exception", output);
		}

		[Fact]
		public void BallRaceWonWithTheWhipAndATacklePaysAndFindsLevel2WhichIsLostWithoutWhipping()
		{
			var args = Enter(SecondRow);
			// お尻を叩く (2% stamina) every 12 frames, 体当たり once; the race is over by 1750, a tap leaves
			for (int f = 1180; f <= 1400; f += 12) {
				Tap(args, f, "120,228");
			}
			Tap(args, 1246, "40,183");
			Dump(args, 1185);
			Dump(args, 1249);
			Tap(args, 1750, "40,60");
			Dump(args, 1755);
			// level 2 (second row again): no whip; the rival is home before 2800
			EnterAgain(args, 1800, SecondRow);
			for (int f = 1960; f < 2580; f += 20) {
				Dump(args, f);
			}
			Tap(args, 2800, "40,60");
			Dump(args, 2805);
			args.AddRange(new[] { "--frames", "2810" });
			string output = GameRun.Run(GameRun.NewSaveDir(), args.ToArray());

			string info = Frame(output, 950);
			Assert.Contains("120,52: たまころがし大会\n", info);
			Assert.Contains("30,91: 足の速さ\n", info);
			long before = Money(info);

			Assert.Contains("forms: GameForm TaikaiTamakorogashiForm\n", Frame(output, 1185));
			Assert.Contains("30,211: お尻を叩く\n", Frame(output, 1185));
			Assert.Matches(@"\n116,1(09|10): ペチッ!!\n", Frame(output, 1185));
			// the tackle box shows its gauge in place of its cost while the tackle lasts
			Assert.Matches(@"\n116,1(09|10): 体当たり!!\n", Frame(output, 1249));
			Assert.Contains("73,186: 8%\n", Frame(output, 1185));
			Assert.DoesNotContain("73,186: 8%\n", Frame(output, 1249));

			string back = Frame(output, 1755);
			Assert.Contains("forms: GameForm\n", back);
			Assert.Contains("<co=25,85,255>たまころがし大会</co>のLvが<co=25,85,255>2</co>になりました", back);
			Assert.InRange(Money(back) - before, 5000, 5300);

			// without taps the player's team never whips
			string race = Frames(output, 1960, 2560);
			Assert.Contains("TaikaiTamakorogashiForm", race);
			Assert.DoesNotMatch(@"\n116,1(09|10): ペチッ!!\n", race);
			string lost = Frame(output, 2805);
			Assert.Contains("残念、負けてしまいました", lost);
			Assert.DoesNotContain("Exception", output);
		}

		[Fact]
		public void AutoPlayPullsForThePlayerUntilTheEnd()
		{
			var args = Enter(FirstRow);
			// a tap in the info window off its buttons (on the list row under it) does not start the game
			Tap(args, 955, FirstRow);
			Dump(args, 958);
			// soft key 自動 on, off, on again; no pulls
			Tap(args, 1180, "20,240");
			Dump(args, 1183);
			Tap(args, 1186, "20,240");
			Dump(args, 1189);
			Tap(args, 1192, "20,240");
			for (int f = 1150; f <= 1175; f += 5) {
				Dump(args, f);
			}
			for (int f = 1195; f <= 1400; f += 5) {
				Dump(args, f);
			}
			// 60 seconds at most: over by 2360; a tap leaves
			Tap(args, 2400, "40,60");
			Dump(args, 2405);
			args.AddRange(new[] { "--frames", "2410" });
			string output = GameRun.Run(GameRun.NewSaveDir(), args.ToArray());

			Assert.Contains("forms: GameForm SubForm SubForm\n", Frame(output, 958));
			Assert.DoesNotMatch(@"\n94,9[01]: ", Frames(output, 1150, 1183));
			string on = Frame(output, 1183);
			Assert.Contains("自動  設定中\n", on);
			Assert.Contains("3,235: 手動\n", on);
			string off = Frame(output, 1189);
			Assert.DoesNotContain("自動  設定中\n", off);
			Assert.Contains("3,235: 自動\n", off);
			Assert.Contains("自動  設定中\n", Frame(output, 1195));
			Assert.Matches(@"\n94,9[01]: (それ|強く引く|踏ん張る|スピードUP)!*\n", Frames(output, 1195, 1400));
			Assert.DoesNotContain("TaikaiTsunahikiForm", Frame(output, 2405));
			Assert.DoesNotContain("Exception", output);
		}
	}
}
