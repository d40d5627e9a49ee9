using System.Collections.Generic;
using System.Text.RegularExpressions;
using Xunit;
using static Game.Tests.GameRun;

namespace Game.Tests
{
	// Contests and the seasons' event corners, as a user plays them: a cabbage field by the house grows (that opens
	// contests and corners in the park menu), then a contest is held around a venue picked on the map, or a corner is
	// opened by the vegetable stand.
	public class ContestTests
	{
		// frames the park menu opens for a contest, for a corner (still in spring: summer comes at about 8100 frames of
		// running park). The secretary's talks about contests and corners are over by then, and so is, most likely,
		// the first catch of a visitor buying twice (the view follows them 16 frames, without menu buttons).
		// The park's overview is read 300 frames before.
		private const int ContestMenu = 8000;
		private const int CornerMenu = 7400;
		// the cells (x, y) of the venues (on the road below the field, below the vegetable stand) and of the corner
		// (below the stand)
		private static readonly int[] ByTheField = { 4, 11 };
		private static readonly int[] ByTheStand = { 8, 11 };
		private static readonly int[] CornerCell = { 8, 12 };

		// new game (as NewGameTests), a cabbage field left of the house (GameRun.Build, as FieldTests builds it), then
		// taps on the bottom bar close the talks (or turn its page) while the field grows, up to 400 frames before menu
		private static List<string> GrownField(int menu)
		{
			var args = NewGameTalksClosed();
			Build(args, "166,134", "96,147");
			Add(args, "--touch", "600:96,147", "--touch", "620:50,82", "--touch", "640:120,230");
			for (int f = 700; f < menu - 400; f += 50) {
				Add(args, "--touch", f + ":120,262");
			}
			return args;
		}

		// map pixels a direction key held n frames from rest moves the cursor (3, then 6, then 12 a frame)
		private static int KeyDistance(int n)
		{
			return n <= 4 ? 3 * n : (n <= 21 ? 12 + 6 * (n - 4) : 114 + 12 * (n - 21));
		}

		private static int Hold(List<string> args, int frame, int bits, int n)
		{
			for (int i = 0; i < n; i++) {
				Add(args, "--key", (frame + i) + ":" + bits);
			}
			return frame + n + 1;
		}

		// from frame on, with the map cursor up (placing mode): up+left pins the cursor to the map's top left corner,
		// right and down bring it to the middle of cell (xi, yi); fire there. Returns the fire frame.
		private static int PointAt(List<string> args, int frame, int xi, int yi)
		{
			frame = Hold(args, frame, 131072 | 65536, 160);
			int[] d = { 24 * (xi - yi) + 24 + 648, 12 * (xi + yi) + 12 + 92 };
			int[] bits = { 262144, 524288 };
			for (int k = 0; k < 2; k++) {
				while (d[k] > 0) {
					int n = 1;
					while (KeyDistance(n + 1) <= d[k]) {
						n++;
					}
					frame = Hold(args, frame, bits[k], n);
					d[k] -= KeyDistance(n);
				}
			}
			Add(args, "--key", frame + ":" + 1048576);
			return frame;
		}

		// park menu, コンテスト, the contest at row y of the list, 参加する; the venue; 参加する. Returns the frame it starts.
		private static int EnterContest(List<string> args, int rowY, int[] venueCell)
		{
			const int Menu = ContestMenu;
			CloseTalks(args, Menu);
			Add(args, "--touch", Menu + ":222,85", "--touch", (Menu + 20) + ":170,135", "--touch", (Menu + 40) + ":120," + rowY,
				"--touch", (Menu + 60) + ":50,218");
			int venue = PointAt(args, Menu + 70, venueCell[0], venueCell[1]);
			Add(args, "--dump", (venue + 10).ToString(), "--touch", (venue + 20) + ":50,218");
			return venue + 20;
		}

		// every 100 frames up to end: a tap on the bottom bar (goes on with the result, closes talks), then soft key 2
		// (closes the result's details); dumps just before and after the soft key, and 40 frames later
		private static void Watch(List<string> args, int from, int end)
		{
			for (int f = from; f < end; f += 100) {
				Add(args, "--touch", f + ":120,262", "--dump", (f + 40).ToString(), "--dump", (f + 49).ToString(),
					"--key", (f + 50) + ":4194304", "--dump", (f + 50).ToString(), "--dump", (f + 90).ToString());
			}
		}

		// taps on the bottom bar just before frame close a talk that may be up
		private static void CloseTalks(List<string> args, int frame)
		{
			Add(args, "--touch", (frame - 60) + ":120,262", "--touch", (frame - 40) + ":120,262");
		}

		// park menu, 全体情報, its 2nd page (the values of the crops and of the facilities), closed; twice, 100 frames
		// apart (a catch may take the menu buttons away): the frames of the two dumps
		private static int[] Overview(List<string> args, int frame)
		{
			CloseTalks(args, frame);
			var dumps = new int[2];
			for (int i = 0; i < 2; i++) {
				int f = frame + 100 * i;
				Add(args, "--touch", f + ":222,85", "--touch", (f + 20) + ":120,80", "--key", (f + 40) + ":262144",
					"--dump", (f + 45).ToString(), "--key", (f + 50) + ":4194304");
				dumps[i] = f + 45;
			}
			return dumps;
		}

		// a value of the overview's 2nd page (品質, 魅力...) in the first of the dumps that shows it
		private static int Value(SortedDictionary<int, string> dumps, int[] frames, string name)
		{
			foreach (int f in frames) {
				if (dumps[f].Contains("120,52: 全体情報\n232,62: 2/3\n")) {
					Match m = Regex.Match(dumps[f], @"\n(\d+),(\d+): " + name + @"\n\d+,\d+: (\d+)\n");
					Assert.True(m.Success, "no " + name + " in:\n" + dumps[f]);
					return int.Parse(m.Groups[3].Value);
				}
			}
			Assert.Fail("the overview did not open:\n" + dumps[frames[0]]);
			return -1;
		}

		// the month shown in the first of the dumps that shows the overview
		private static int Month(SortedDictionary<int, string> dumps, int[] frames)
		{
			foreach (int f in frames) {
				if (dumps[f].Contains("120,52: 全体情報\n")) {
					return int.Parse(Regex.Match(dumps[f], @"\n81,3: (\d+)\n").Groups[1].Value);
				}
			}
			return -1;
		}

		// the dumps, by frame
		private static SortedDictionary<int, string> Dumps(string output)
		{
			var dumps = new SortedDictionary<int, string>();
			foreach (Match m in Regex.Matches(output, @"frame (\d+)\n(.*?)(?=\nframe \d+\n|$)", RegexOptions.Singleline)) {
				dumps[int.Parse(m.Groups[1].Value)] = m.Groups[2].Value + "\n";
			}
			return dumps;
		}

		// the frame of the first dump (from frame from on) that shows text
		private static int First(SortedDictionary<int, string> dumps, string text, int from = 0)
		{
			foreach (var d in dumps) {
				if (d.Key >= from && d.Value.Contains(text)) {
					return d.Key;
				}
			}
			Assert.Fail("no dump shows " + text);
			return -1;
		}

		// the dumps just before and just after the contest's details (86) close
		private static int[] Closing(SortedDictionary<int, string> dumps, int details)
		{
			int before = details;
			foreach (var d in dumps) {
				if (d.Key <= details) {
					continue;
				}
				if (!d.Value.Contains("120,88: 得票数の内訳\n")) {
					return new[] { before, d.Key };
				}
				before = d.Key;
			}
			Assert.Fail("the details never close");
			return null;
		}

		// the contest's details (86): the votes of each judged value, summed
		private static int Votes(string dump)
		{
			int sum = 0;
			foreach (Match m in Regex.Matches(dump, @"\n\d+,\d+: (\d+)票\n")) {
				sum += int.Parse(m.Groups[1].Value);
			}
			return sum;
		}

		[Fact]
		public void AWonContestPaysItsPrizeAndPowersUpTheCropsJudged()
		{
			// やさいコンテスト (judges the vegetable fields' values against 10 each; prize 1,000円, its script pays 3,000円
			// more, the bonus is 品質 +5 for vegetables)
			var args = GrownField(ContestMenu);
			int[] before = Overview(args, ContestMenu - 300);
			int start = EnterContest(args, 92, ByTheField);
			Watch(args, start + 60, 11600);
			int[] after = Overview(args, 11700);
			Add(args, "--frames", "11850");
			string output = GameRun.Run(GameRun.NewSaveDir(), args.ToArray());
			var dumps = Dumps(output);

			// the venue takes in the field: 1 kind, 1 cell
			Assert.Contains("120,52: コンテストに参加しますか？\n120,67: やさいコンテスト\n120,88: 審査対象の情報\n120,104: 1種類　　1ﾏｽ\n",
				dumps[start - 10]);
			// the judges come and vote; the result, then its details with the votes (5 judges x 10 for each value)
			int details = First(dumps, "120,88: 得票数の内訳\n", start);
			string result = dumps[details];
			Assert.Contains("120,67: やさいコンテスト\n", result);
			Assert.Contains("29,183: 優勝おめでとうございます！！\n", result);
			Assert.Equal(200, Votes(result));
			// closing them pays 1,000円 + 3,000円
			int[] close = Closing(dumps, details);
			Assert.Equal(close[0] + 1, close[1]);
			Assert.Equal(Money(dumps[close[0]]) + 4000, Money(dumps[close[1]]));
			// the vegetables' 品質 was 10 and is now 15
			Assert.Equal(10, Value(dumps, before, "品質"));
			Assert.Equal(15, Value(dumps, after, "品質"));
			Assert.DoesNotContain("dialog", output);
		}

		[Fact]
		public void ALostContestRunsItsDefeatScriptAndKeepsTheBestScore()
		{
			// やさい名人コンテスト (values judged against 100: the park's one field loses); its defeat script is a talk
			var args = GrownField(ContestMenu);
			int start = EnterContest(args, 116, ByTheField);
			Watch(args, start + 60, 11600);
			// park menu, コンテスト: the list with the best scores
			CloseTalks(args, 11700);
			Add(args, "--touch", "11700:222,85", "--touch", "11720:170,135", "--dump", "11740", "--frames", "11740");
			string output = GameRun.Run(GameRun.NewSaveDir(), args.ToArray());
			var dumps = Dumps(output);

			Assert.Contains("120,67: やさい名人コンテスト\n120,88: 審査対象の情報\n120,104: 1種類　　1ﾏｽ\n", dumps[start - 10]);
			int details = First(dumps, "120,88: 得票数の内訳\n", start);
			string result = dumps[details];
			Assert.Contains("29,183: <co=255,0,0>また挑戦しましょう。</co>\n", result);
			int votes = Votes(result);
			Assert.True(votes > 0 && votes < 200, "votes " + votes);
			// no prize; the defeat talk
			int[] close = Closing(dumps, details);
			Assert.Equal(close[0] + 1, close[1]);
			Assert.Equal(Money(dumps[close[0]]), Money(dumps[close[1]]));
			Assert.Contains("80,112: 残念、コンテストでは優勝\n80,128: できませんでした…\n", dumps[close[1] + 40]);
			// the list: both contests, the lost one with its score as the best
			Assert.Contains("225,65: 過去最高\n34,89: やさいコンテスト\n34,113: やさい名人コンテスト\n201,112: " + votes + "\n", dumps[11740]);
			Assert.DoesNotContain("dialog", output);
		}

		[Fact]
		public void AShopContestJudgesTheFacilitiesAroundItsVenue()
		{
			// お店コンテスト (judges the shops' 魅力 against 10 and 景色 against 5; prize 2,000円, bonus 魅力 +5 for shops)
			var args = GrownField(ContestMenu);
			int start = EnterContest(args, 140, ByTheStand);
			Watch(args, start + 60, 11600);
			int[] after = Overview(args, 11700);
			Add(args, "--frames", "11850");
			string output = GameRun.Run(GameRun.NewSaveDir(), args.ToArray());
			var dumps = Dumps(output);

			// the venue takes in the vegetable stand: 1 kind, 1 facility
			Assert.Contains("120,67: お店コンテスト\n120,88: 審査対象の情報\n120,104: 1種類　　1ｺ\n", dumps[start - 10]);
			int details = First(dumps, "120,88: 得票数の内訳\n", start);
			string result = dumps[details];
			Assert.Contains("39,108: 魅力\n", result);
			Assert.Contains("39,127: 景色\n", result);
			Assert.DoesNotContain("品質", result);
			Assert.Contains("29,183: 優勝おめでとうございます！！\n", result);
			int[] close = Closing(dumps, details);
			Assert.Equal(Money(dumps[close[0]]) + 2000, Money(dumps[close[1]]));
			// the stand's 魅力 10 is now 15
			Assert.Equal(15, Value(dumps, after, "魅力"));
			Assert.DoesNotContain("dialog", output);
		}

		// park menu, イベントコーナー, 春, 春の野菜フェア (1,000円); the corner's cell. Returns the frame it is placed.
		private static int OpenCorner(List<string> args, int x, int y)
		{
			const int Menu = CornerMenu;
			CloseTalks(args, Menu);
			Add(args, "--touch", Menu + ":222,85", "--touch", (Menu + 20) + ":60,185", "--dump", (Menu + 38).ToString(),
				"--touch", (Menu + 40) + ":50,80", "--dump", (Menu + 58).ToString(), "--touch", (Menu + 60) + ":100,90");
			int placed = PointAt(args, Menu + 70, x, y);
			Add(args, "--dump", (placed - 1).ToString(), "--dump", placed.ToString());
			return placed;
		}

		[Fact]
		public void AnEventCornerPowersUpTheFacilitiesNearItWhileItsSeasonLasts()
		{
			var args = GrownField(CornerMenu);
			int[] before = Overview(args, CornerMenu - 300);
			int placed = OpenCorner(args, CornerCell[0], CornerCell[1]);
			int[] spring = Overview(args, placed + 100);
			Watch(args, placed + 300, 9900);
			int[] summer = Overview(args, 10000);
			Add(args, "--frames", "10150");
			string output = GameRun.Run(GameRun.NewSaveDir(), args.ToArray());
			var dumps = Dumps(output);

			Assert.Contains("120,31: イベントコーナー\n61,59: 春\n7,77: 未開催\n", dumps[CornerMenu + 38]);
			Assert.Contains("120,31: 春のイベントコーナー\n39,57: 春の野菜フェア\n201,57: 1,000円\n", dumps[CornerMenu + 58]);
			// placing it pays its price
			Assert.Equal(Money(dumps[placed - 1]) - 1000, Money(dumps[placed]));
			// in spring (month 3 to 5) 魅力 +10 for the stand and the house by it, 品質 +5 for the field; none in summer
			Assert.Equal(10, Value(dumps, before, "魅力"));
			Assert.Equal(10, Value(dumps, before, "品質"));
			Assert.Equal(30, Value(dumps, spring, "魅力"));
			Assert.Equal(15, Value(dumps, spring, "品質"));
			Assert.InRange(Month(dumps, spring), 3, 5);
			Assert.Equal(10, Value(dumps, summer, "魅力"));
			Assert.Equal(10, Value(dumps, summer, "品質"));
			Assert.InRange(Month(dumps, summer), 6, 8);
			Assert.DoesNotContain("dialog", output);
		}

		[Fact]
		public void MovingTheEventCornerAwayResetsItsBonus()
		{
			var args = GrownField(CornerMenu);
			int placed = OpenCorner(args, CornerCell[0], CornerCell[1]);
			int[] before = Overview(args, placed + 100);
			// park menu, イベントコーナー: spring's corner is open; 春, 春の野菜フェア: place it again up the road, out of reach
			// of the stand, the house and the field (still in spring)
			int menu = placed + 350;
			CloseTalks(args, menu);
			Add(args, "--touch", menu + ":222,85", "--touch", (menu + 20) + ":60,185", "--dump", (menu + 38).ToString(),
				"--touch", (menu + 40) + ":50,80", "--touch", (menu + 60) + ":100,90");
			int moved = PointAt(args, menu + 70, 13, 8);
			Add(args, "--dump", (moved - 1).ToString(), "--dump", moved.ToString());
			int[] after = Overview(args, moved + 100);
			Add(args, "--frames", (after[1] + 10).ToString());
			string output = GameRun.Run(GameRun.NewSaveDir(), args.ToArray());
			var dumps = Dumps(output);

			Assert.Contains("120,31: イベントコーナー\n61,59: 春\n7,77: 春の野菜フェア\n", dumps[menu + 38]);
			Assert.Equal(30, Value(dumps, before, "魅力"));
			Assert.Equal(15, Value(dumps, before, "品質"));
			Assert.Equal(Money(dumps[moved - 1]) - 1000, Money(dumps[moved]));
			Assert.Equal(10, Value(dumps, after, "魅力"));
			Assert.Equal(10, Value(dumps, after, "品質"));
			Assert.DoesNotContain("dialog", output);
		}
	}
}
