using System.Collections.Generic;
using Xunit;
using static Game.Tests.GameRun;

namespace Game.Tests
{
	// Building and land as a user works them: the build menu (shop menu, 建築する), a facility and a house, the price
	// and the count checks, roads, fields and pens, a child item, demolishing and moving.
	// At a new game the camera shows lot cell (x, y) (map cell (x+4, y): the lot starts at map column 4) centred at
	// screen (24(x-y)+264, 12(x+y)-9): the house is at (5,10), the vegetable stand at (8,10), the road runs along row 11
	// to the gate on the map's right edge. In a build mode a tap on the map moves the
	// cursor there and acts (builds, starts or ends a run); the mode's buttons lie just below the cursor.
	public class BuildTests
	{
		// entries of the build list (環境 tab: 道, 撤去, 配置換え, 畑, 牧場の柵; in a tab what is not standing anywhere comes
		// first, then by the list order: a new game's お店 has レストラン, 野菜直売所), its tabs, 建てる on the confirmation
		private const string Road = "60,80", Demolish = "167,80", Move = "60,150", Field = "167,150", Pen = "60,210";
		private const string First = "60,80", Second = "167,80";
		private const string Shops = "200,30", Facilities = "120,30";
		private const string Build = "120,230", Close = "75,145";
		// soft key 2: leaves a build mode (or first drops a run's start)
		private const int Leave = 4194304;

		private static string Cell(int x, int y)
		{
			return (24 * (x - y) + 264) + "," + (12 * (x + y) - 9);
		}

		// a later opening of the build menu (no talks; OpenBuildFirst for the first): the list is up at f+40
		private static void OpenBuild(List<string> args, int f)
		{
			Tap(args, f, "222,193");
			Tap(args, f + 20, "120,86");
		}

		[Fact]
		public void AFacilityIsBuiltForItsPriceFinishedAndVisited()
		{
			// the vegetable stand is demolished so that the restaurant (then 2nd in お店) is the only shop; the
			// restaurant by the road; a field of cabbages by the house brings visitors; the park overview shows the
			// year's sales
			var args = NewGameTalksClosed();
			OpenBuildFirst(args, 400);
			Tap(args, 510, Demolish);
			Tap(args, 530, Cell(8, 10));
			Key(args, 550, Leave);
			OpenBuild(args, 600);
			Tap(args, 640, Shops);
			Tap(args, 650, Second);
			Tap(args, 660, Build);
			Tap(args, 680, Cell(6, 12));
			Key(args, 700, Leave);
			OpenBuild(args, 720);
			Tap(args, 760, Field);
			Tap(args, 770, Build);
			Tap(args, 790, Cell(3, 10));
			Tap(args, 800, Cell(3, 10));
			Key(args, 820, Leave);
			Tap(args, 850, Cell(3, 10));
			Tap(args, 870, "50,82");
			Tap(args, 890, Build);
			Dump(args, 655, 665, 685);
			for (int f = 900; f <= 1300; f += 50) {
				Dump(args, f);
			}
			// taps on the top bar (no map there) close the talks and pop-ups of the months that follow
			for (int f = 1000; f < 10000; f += f < 9900 ? 50 : 10) {
				Tap(args, f, "120,8");
			}
			// park menu, 全体情報 (twice, in case the first tap came while the camera was moving)
			foreach (int f in new[] { 10000, 10050 }) {
				Tap(args, f, "222,85");
				Tap(args, f + 10, "8,150");
			}
			Dump(args, 10090);
			string output = Run(args, 10100);

			string confirm = Frame(output, 655);
			Assert.Contains("63,241: <co=0,0,255>レストラン</co>\\n牧場の食材で料理を出すお店です\n", confirm);
			Assert.Contains("218,71: 2,500円\n", confirm);
			Assert.Contains("4,264: レストラン  住所(12,10)\n231,266: 2,500円\n", Frame(output, 665));
			Assert.Contains("4,264: レストランを建築中です\n", Frame(output, 685));
			Assert.Equal(47500, Money(Frame(output, 685)));
			Assert.Contains("<si=10>レストランが完成しました</si>", output);
			Assert.Matches(@"\n154,150: 今年\n113,174: [0-9,]+円\n194,174: [1-9][0-9,]*円\n", Frame(output, 10090));
		}

		[Fact]
		public void AHouseIsBuiltAndTheStaffMovesIntoIt()
		{
			// 施設: 家 by the road; when it stands, 野山かける moves there from the first house (information menu,
			// スタッフ一覧, the staff member, その他, 引っ越し, the new house, はい); the old house is then free for hiring
			var args = NewGameTalksClosed();
			OpenBuildFirst(args, 400);
			Tap(args, 510, Facilities);
			Tap(args, 520, First);
			Tap(args, 530, Build);
			Tap(args, 550, Cell(6, 12));
			Tap(args, 960, "222,121");
			Tap(args, 980, "60,97");
			Tap(args, 1000, "100,88");
			Tap(args, 1020, "140,240");
			Tap(args, 1040, "100,100");
			Tap(args, 1080, Cell(6, 12));
			Tap(args, 1100, "75,214");
			Tap(args, 1300, Cell(5, 10));
			Dump(args, 525, 555, 1005, 1060, 1085, 1305);
			string output = Run(args, 1310);

			Assert.Contains("120,52: 建築しますか？\n", Frame(output, 525));
			Assert.Contains("218,71: 800円\n", Frame(output, 525));
			Assert.Equal(49200, Money(Frame(output, 555)));
			Assert.Contains("120,52: 野山かける\n", Frame(output, 1005));
			Assert.Contains("<si=10>引っ越し先の住居をタッチしてください</si>", Frame(output, 1060));
			Assert.Contains("120,52: 引っ越しますか？\n62,71: 野山かける\n", Frame(output, 1085));
			string old = Frame(output, 1305);
			Assert.Contains("120,52: 家\n", old);
			Assert.Contains("75,214: 雇う\n", old);
			Assert.DoesNotContain("dialog", output);
		}

		[Fact]
		public void ABuildWithTooLittleMoneyIsRefused()
		{
			// お店: レストラン (2,500円); the first one, then the restaurant's rotate button (3rd beside the cursor; it
			// turns the next one and builds nothing), then 19 more spend the 50,000円; the 21st is refused on the
			// map, and with no money the build menu's confirmation refuses the restaurant (now 2nd) too
			var args = NewGameTalksClosed();
			OpenBuildFirst(args, 400);
			Tap(args, 510, Shops);
			Tap(args, 520, First);
			Tap(args, 530, Build);
			Tap(args, 550, Cell(4, 8));
			Tap(args, 570, "200,160");
			int f = 590;
			// from the bottom of the screen up, so that no tap falls on the buttons below the last cursor
			int[][] cells = {
				new[] { 7, 10 }, new[] { 5, 12 }, new[] { 4, 13 }, new[] { 6, 10 }, new[] { 4, 12 }, new[] { 3, 13 },
				new[] { 6, 9 }, new[] { 3, 12 }, new[] { 5, 9 }, new[] { 4, 10 }, new[] { 2, 12 }, new[] { 5, 8 },
				new[] { 4, 9 }, new[] { 3, 10 }, new[] { 3, 9 }, new[] { 2, 10 }, new[] { 4, 7 }, new[] { 3, 8 },
				new[] { 2, 9 },
			};
			foreach (int[] c in cells) {
				Tap(args, f, Cell(c[0], c[1]));
				f += 10;
			}
			Tap(args, 780, Cell(1, 10));
			Tap(args, 800, Close);
			Key(args, 810, Leave);
			OpenBuild(args, 830);
			Tap(args, 870, Shops);
			Tap(args, 880, Second);
			Tap(args, 890, Build);
			Dump(args, 555, 575, 775, 785, 885, 895);
			string output = Run(args, 900);

			Assert.Equal(47500, Money(Frame(output, 555)));
			Assert.Equal(47500, Money(Frame(output, 575)));
			Assert.Equal(0, Money(Frame(output, 775)));
			Assert.Contains("112,124: お金が足りません。\n", Frame(output, 785));
			Assert.Contains("63,241: <co=0,0,255>レストラン</co>", Frame(output, 885));
			Assert.Contains("112,124: 資金が足りません\n", Frame(output, 895));
		}

		[Fact]
		public void ARoadIsLaidFromTapToTapForItsCellsPrice()
		{
			// 道 (10円 a cell): a tap left of the lot is ignored; from (2,12) to (5,12), four cells
			var args = NewGameTalksClosed();
			OpenBuildFirst(args, 400);
			Tap(args, 510, Road);
			Tap(args, 520, Build);
			Tap(args, 530, Cell(-1, 8));
			Tap(args, 540, Cell(2, 12));
			Tap(args, 560, Cell(5, 12));
			Dump(args, 525, 535, 545, 565);
			string output = Run(args, 570);

			Assert.Contains("4,264: どこから 道 を敷きますか？\n", Frame(output, 525));
			Assert.Contains("4,264: どこから 道 を敷きますか？\n", Frame(output, 535));
			Assert.Contains("4,264: どこまで敷きますか？\n228,266: 10円\n", Frame(output, 545));
			Assert.Equal(50000, Money(Frame(output, 545)));
			Assert.Equal(49960, Money(Frame(output, 565)));
		}

		[Fact]
		public void FieldsAndPensAreLaidOutWithinTheirCountsAndJoinANeighbour()
		{
			// 畑 (50円, 9 may be placed): a 2x2 field from (4,13) to (3,12); a cell at (5,12) next to it asks which
			// field to join, (3,13) is chosen; a run of 8 more from (3,9) is over the count, to (2,8) it takes the 4
			// left and build mode ends; the build menu then has no field to give. 牧場の柵 (80円, 4): 2x2.
			var args = NewGameTalksClosed();
			OpenBuildFirst(args, 400);
			Tap(args, 510, Field);
			Tap(args, 520, Build);
			Tap(args, 540, Cell(4, 13));
			Tap(args, 560, Cell(3, 12));
			Tap(args, 580, Cell(5, 12));
			Tap(args, 600, Cell(5, 12));
			Tap(args, 620, Cell(3, 13));
			Tap(args, 640, Cell(3, 9));
			Tap(args, 660, Cell(0, 10));
			Tap(args, 680, Close);
			Tap(args, 700, Cell(2, 8));
			OpenBuild(args, 730);
			Tap(args, 770, Field);
			Tap(args, 780, Build);
			Tap(args, 800, Close);
			Tap(args, 820, Pen);
			Tap(args, 830, Build);
			Tap(args, 850, Cell(5, 8));
			Tap(args, 870, Cell(4, 7));
			Dump(args, 515, 565, 605, 625, 665, 705, 785, 825, 875);
			string output = Run(args, 880);

			string confirm = Frame(output, 515);
			Assert.Contains("218,71: 50円\n", confirm);
			Assert.Contains("22,173: 設置できる数\n218,173: 9\n", confirm);
			Assert.Equal(49800, Money(Frame(output, 565)));
			Assert.Contains("4,264: くっつけたい場所を選択してください\n", Frame(output, 605));
			Assert.Contains("75,210: 周囲と\\nくっつけない\n", Frame(output, 605));
			Assert.Equal(49750, Money(Frame(output, 625)));
			Assert.Contains("112,124: 設置できる上限数を超えています\n", Frame(output, 665));
			Assert.Equal(49750, Money(Frame(output, 665)));
			Assert.Equal(49550, Money(Frame(output, 705)));
			Assert.Contains("20,264: すこやか牧場\n", Frame(output, 705));
			Assert.Contains("112,124: 数が足りません\\n既存の設置物を撤去して下さい\n", Frame(output, 785));
			Assert.Contains("22,173: 設置できる数\n218,173: 4\n", Frame(output, 825));
			Assert.Equal(49230, Money(Frame(output, 875)));
		}

		[Fact]
		public void DemolishingRemovesABuildingAndARoadRunButNotAnInhabitedHouse()
		{
			// 撤去: the house (its staff lives there) is refused; the vegetable stand goes; the road from (7,11) to
			// (9,11) goes (the house has no road to the gate then); restaurants then stand where the stand and the road were
			var args = NewGameTalksClosed();
			OpenBuildFirst(args, 400);
			Tap(args, 510, Demolish);
			Tap(args, 530, Cell(5, 10));
			Tap(args, 550, Close);
			Tap(args, 570, Cell(8, 10));
			Tap(args, 590, Cell(7, 11));
			Tap(args, 610, Cell(9, 11));
			Key(args, 630, Leave);
			OpenBuild(args, 650);
			Tap(args, 690, Shops);
			Tap(args, 700, Second);
			Tap(args, 710, Build);
			Tap(args, 730, Cell(8, 10));
			Tap(args, 750, Cell(7, 11));
			Dump(args, 535, 575, 595, 615, 735, 755);
			string output = Run(args, 760);

			Assert.Contains("112,124: スタッフが住んでいるので\\n破壊できません\n", Frame(output, 535));
			Assert.DoesNotContain("破壊できません", Frame(output, 575));
			Assert.Contains("4,264: どこまで撤去しますか？\n", Frame(output, 595));
			Assert.Contains(": 道がない!\n", Frame(output, 615));
			Assert.Equal(50000, Money(Frame(output, 615)));
			Assert.Equal(47500, Money(Frame(output, 735)));
			Assert.Equal(45000, Money(Frame(output, 755)));
			Assert.DoesNotContain("そこには設置できません", output);
		}

		[Fact]
		public void AFacilityAndAFieldMoveForTheirCost()
		{
			// a one-cell field at (3,12); 配置換え: the vegetable stand to (6,12) for its removal cost (100円), the
			// field to (2,10) for a field's price (50円); each is then found at its new place
			var args = NewGameTalksClosed();
			OpenBuildFirst(args, 400);
			Tap(args, 510, Field);
			Tap(args, 520, Build);
			Tap(args, 540, Cell(3, 12));
			Tap(args, 560, Cell(3, 12));
			Key(args, 580, Leave);
			OpenBuild(args, 600);
			Tap(args, 640, Move);
			Tap(args, 660, Cell(8, 10));
			Tap(args, 680, Cell(6, 12));
			Tap(args, 700, Cell(8, 10));
			Tap(args, 720, Cell(3, 12));
			Tap(args, 740, Cell(2, 10));
			Key(args, 760, Leave);
			Tap(args, 780, Cell(2, 10));
			Tap(args, 800, "200,240");
			Tap(args, 820, Cell(6, 12));
			Dump(args, 645, 665, 685, 705, 725, 745, 785, 825);
			string output = Run(args, 830);

			Assert.Contains("4,265: どの施設を移動しますか\n", Frame(output, 645));
			Assert.Contains("228,266: 100円\n163,265: 費用\n4,265: 移動先を選択してください\n", Frame(output, 665));
			Assert.Equal(49850, Money(Frame(output, 685)));
			Assert.DoesNotContain("費用", Frame(output, 705));
			Assert.Contains("4,265: 移動先を選択してください\n", Frame(output, 725));
			Assert.Equal(49800, Money(Frame(output, 745)));
			Assert.Contains("120,31: 育てるモノを選んでください\n", Frame(output, 785));
			Assert.Contains("120,52: 野菜直売所\n", Frame(output, 825));
		}

		[Fact]
		public void BoughtLandWidensTheLotToTheLeftForARoad()
		{
			// the land (土地を広げる, 30,000円) is sold in ふれあいショップ, which opens with the first achievement at the
			// year's end (as in EventTests): bought, the shop closes, the camera pans to the lot's top-left corner (map
			// cell (x, y) at screen (24(x-y)+24, 12(x+y)+104)) and the lot takes the map's four columns left of it; a road
			// then runs over four of their cells (a tap outside the lot is ignored: ARoadIsLaid...)
			var args = NewGameTalksClosed();
			for (int f = 310; f <= 18980; f += 20) {
				Tap(args, f, "40,60");
			}
			// お店 menu (its first talk paged by two taps), ふれあいショップ, 土地を広げる, はい
			Tap(args, 19090, "222,193");
			Tap(args, 19105, "40,60");
			Tap(args, 19115, "40,60");
			Tap(args, 19140, "96,170");
			Tap(args, 19165, "167,125");
			Tap(args, 19175, "40,150");
			OpenBuildFirst(args, 19300);
			Tap(args, 19410, Road);
			Tap(args, 19420, Build);
			Tap(args, 19440, "24,104");
			Tap(args, 19460, "96,140");
			Dump(args, 19170, 19180, 19445, 19465);
			string output = Run(args, 19465);

			string shop = Frame(output, 19170);
			Assert.Contains("63,241: <co=0,0,255>土地を広げる</co>\\n牧場の土地を広げます\n", shop);
			Assert.Contains("112,124: 『土地を広げる』と\\n交換しますか？\n", shop);
			long money = Money(shop);
			Assert.Contains("forms: GameForm\n", Frame(output, 19180));
			Assert.Equal(money - 30000, Money(Frame(output, 19180)));
			Assert.Contains("4,264: どこまで敷きますか？\n", Frame(output, 19445));
			Assert.Equal(money - 30040, Money(Frame(output, 19465)));
		}
	}
}
