using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;
using static Game.Tests.GameRun;

namespace Game.Tests
{
	// Staff as a user manages them: hiring into a new house, the staff menu, the outfit and the name, the rank-up exam,
	// equipment and the item shop.
	public class StaffTests
	{
		// The frames a run is given: taps, dumps, typed texts.
		private sealed class Play
		{
			// title, 最初から, はい, 決定; taps off the map up to frame 300 close the secretary's talks
			public readonly List<string> Args = NewGameTalksClosed();

			public Play Touch(int frame, int x, int y)
			{
				Tap(Args, frame, x + "," + y);
				return this;
			}

			// taps off the map (40,60): they close talks and pop-ups and do nothing on the plain map
			public Play Taps(int from, int to, int step)
			{
				TapsOffTheMap(Args, from, to, step);
				return this;
			}

			public Play Dump(params int[] frames)
			{
				GameRun.Dump(Args, frames);
				return this;
			}

			public Play Dumps(int from, int to, int step)
			{
				for (int f = from; f <= to; f += step) {
					Dump(f);
				}
				return this;
			}

			public Play Input(int frame, string text)
			{
				Args.Add("--input");
				Args.Add(frame + ":" + text);
				return this;
			}

			public string Run(int frames)
			{
				return GameRun.Run(Args, frames);
			}
		}

		// Build menu (購入), 建築する, the 施設 tab, 家, 建てる, placed by the road at frame 540: it is built in a week.
		// The house, 雇う: the hiring form comes with its first-time talk, closed by taps on the top bar (they touch nothing
		// on the form); back (戻る); taps off the map close what it left. Then the house and 雇う again: the hiring form
		// is up at frame 1280, its first applicant shown.
		private static Play HiringForm()
		{
			var play = new Play();
			play.Touch(400, 222, 193).Touch(410, 120, 200).Touch(420, 120, 200).Touch(430, 120, 200).Touch(450, 120, 86)
				.Touch(480, 120, 200).Touch(500, 100, 20).Touch(510, 60, 80).Touch(520, 100, 220).Touch(540, 96, 147);
			play.Touch(960, 96, 147).Touch(980, 100, 220);
			for (int f = 990; f <= 1020; f += 10) {
				play.Touch(f, 120, 10);
			}
			play.Touch(1030, 200, 250).Taps(1040, 1240, 10);
			return play.Touch(1250, 96, 147).Touch(1270, 100, 220).Dump(1280);
		}

		// the hiring form at 1280; 雇う at 1285: the camera follows the new staff member, so a tap on the middle of the
		// screen at 1320 opens their info (12)
		private static Play Hired()
		{
			return HiringForm().Touch(1285, 60, 225).Touch(1320, 120, 130).Dump(1325);
		}

		// the text drawn at x,y
		private static string Text(string frame, string at)
		{
			Match m = Regex.Match(frame, "\n" + at + ": ([^\n]*)\n");
			Assert.True(m.Success, "nothing at " + at + " in\n" + frame);
			return m.Groups[1].Value;
		}

		// a staff parameter drawn at x,y as "value/limit"
		private static int Param(string frame, string at)
		{
			Match m = Regex.Match(frame, "\n" + at + ": ([0-9]+)/[0-9]+\n");
			Assert.True(m.Success, "no parameter at " + at + " in\n" + frame);
			return int.Parse(m.Groups[1].Value);
		}

		[Fact]
		public void HouseTabOfTheBuildMenuTakesATapBesideItsItems()
		{
			// build menu, 建築する, the 施設 tab (nothing chosen in it yet), a tap on the list below its one item (家)
			var play = new Play();
			play.Touch(400, 222, 193).Touch(410, 120, 200).Touch(420, 120, 200).Touch(430, 120, 200).Touch(450, 120, 86)
				.Touch(480, 120, 200).Touch(500, 100, 20).Dump(505).Touch(540, 75, 214).Dump(545);
			string output = play.Run(560);
			Assert.Contains("114,49: 800円\n", Frame(output, 505));
			Assert.Contains("forms: GameForm SubForm\n", Frame(output, 545));
			Assert.Contains("114,49: 800円\n", Frame(output, 545));
			Assert.DoesNotContain("dialog", output);
		}

		[Fact]
		public void HiredStaffPaysTheContractFeeAndIsPaidAtTheMonthEnd()
		{
			// the info closed (戻る): the game runs on
			string output = Hired().Touch(1330, 200, 250).Dumps(1340, 2200, 20).Run(2200);
			string form = Frame(output, 1280);
			Assert.Contains("120,52: スタッフ募集\n", form);
			long fee = Yen(form, "218,137");
			long salary = Yen(form, "218,151");
			long funds = Yen(form, "218,171");
			Assert.Equal(funds, Money(form));
			// the new staff member's info: the second of two staff
			Assert.Contains("232,62: 2/2\n", Frame(output, 1325));
			Assert.Equal(funds - fee, Money(Frame(output, 1325)));
			// at the month end the salaries and the upkeep go: the first staff's 1,000円, the first buildings' 30円,
			// the house's 10円 and the new salary
			var money = new List<long>();
			for (int f = 1340; f <= 2200; f += 20) {
				money.Add(Money(Frame(output, f)));
			}
			long paid = 1000 + 30 + 10 + salary;
			Assert.True(money.Zip(money.Skip(1), (a, b) => a - b).Contains(paid), "no payment of " + paid + ": " + string.Join(" ", money));
			Assert.Contains("維持費が引かれました。", output);
			Assert.DoesNotContain("dialog", output);
		}

		[Fact]
		public void DismissedStaffLeavesButTheFirstStaffStays()
		{
			// その他 (the staff menu), お別れ: the staff member's talk, then the question; はい
			var play = Hired().Touch(1330, 150, 250).Touch(1345, 100, 170).Dump(1362).Taps(1370, 1380, 10).Dump(1390)
				.Touch(1395, 60, 160).Dump(1700);
			// 情報, スタッフ一覧; the first staff's info, その他, お別れ
			play.Touch(1710, 220, 120).Touch(1725, 60, 90).Dump(1740).Touch(1745, 60, 90).Touch(1760, 150, 250).Touch(1775, 100, 170).Dump(1790);
			string output = play.Run(1790);
			string name = Text(Frame(output, 1280), "62,71");
			Assert.Contains("120,52: " + name + "\n", Frame(output, 1325));
			Assert.Contains("えっ、お別れですか…？", Frame(output, 1362));
			Assert.Contains("112,124: " + name + "さんと\\nお別れしますか？\n", Frame(output, 1390));
			Assert.Contains("220,265: 1人\n", Frame(output, 1700));
			string list = Frame(output, 1740);
			Assert.Contains("120,31: スタッフ一覧\n", list);
			Assert.Contains("\n37,83: 野山かける\n", list);
			Assert.DoesNotContain("\n37,107: ", list);
			Assert.DoesNotContain(name, list);
			Assert.Contains("最初のスタッフとは\\nお別れできません。", Frame(output, 1790));
		}

		[Fact]
		public void MovingIntoAnOccupiedHouseSwapsTheTwoResidentsHouses()
		{
			// 山田太郎 hired into the new house (at 140,150 once the camera has followed him; the first house at 170,180);
			// 情報, スタッフ一覧, 野山かける, その他, 引っ越し; the new house, はい; then each house opens its resident's info
			string output = HiringForm().Touch(1285, 60, 225).Touch(1330, 183, 235)
				.Touch(1345, 220, 120).Touch(1360, 60, 90).Touch(1375, 60, 90).Touch(1390, 150, 250).Touch(1405, 100, 120)
				.Touch(1425, 140, 150).Dump(1440).Touch(1445, 60, 225)
				.Touch(1500, 140, 150).Dump(1515).Touch(1520, 183, 235).Touch(1540, 170, 180).Dump(1555)
				.Run(1555);
			Assert.Contains("120,52: 引っ越しますか？\n62,71: 野山かける\n", Frame(output, 1440));
			Assert.Contains("120,52: 野山かける\n", Frame(output, 1515));
			string old = Frame(output, 1555);
			Assert.Contains("120,52: 山田太郎\n", old);
			Assert.DoesNotContain("雇う", old);
		}

		[Fact]
		public void RenameTakesANewNameAndKeepsTheOldOneForAnEmptyOrBlankName()
		{
			// 服装, 名前を変更する with a name typed, then with nothing, then with spaces; the dialog closed; 見た目を変更する
			string output = Hired().Touch(1330, 90, 250)
				.Input(1340, "はなこ").Touch(1340, 100, 90).Dump(1360)
				.Input(1365, "").Touch(1365, 100, 90).Dump(1385)
				.Input(1390, "   ").Touch(1390, 100, 90).Dump(1410)
				.Touch(1415, 100, 160).Touch(1425, 100, 140).Dump(1440)
				.Run(1440);
			Assert.Contains("120,52: はなこ\n", Frame(output, 1360));
			Assert.Contains("120,52: はなこ\n", Frame(output, 1385));
			Assert.DoesNotContain("空白以外で入力してください", Frame(output, 1385));
			Assert.Contains("112,124: 空白以外で入力してください\n", Frame(output, 1410));
			Assert.Contains("120,52: はなこ\n", Frame(output, 1410));
			// the looks: the visitor kinds, each with its one staff look
			string looks = Frame(output, 1440);
			Assert.Contains("120,31: 見た目を選んでください\n38,89: 家族連れ\n220,89: 1人\n38,113: 動物好き\n220,113: 1人\n", looks);
		}

		[Fact]
		public void RankupExamRaisesTheRankOnlyWithThePassingScoreAndOneRunsAtATime()
		{
			// the new staff member's ランクアップ, 受ける (fee 100円); while it runs, 情報, スタッフ一覧, the first staff, ランクアップ,
			// 受ける is refused; the dialog and the forms closed (閉じる, 戻る)
			var play = Hired().Touch(1330, 150, 225).Dump(1340).Touch(1345, 60, 225).Dump(1350)
				.Touch(1380, 220, 120).Touch(1395, 60, 90).Touch(1410, 60, 90).Touch(1425, 150, 225).Touch(1440, 60, 225).Dump(1450)
				.Touch(1460, 100, 160).Touch(1470, 200, 250).Touch(1480, 200, 250).Touch(1490, 200, 250);
			// the exam and its result (talks and the rank-up window closed by taps); then the first staff's exam
			play.Taps(1500, 2990, 10).Dumps(1505, 2995, 10);
			play.Touch(3000, 220, 120).Touch(3015, 60, 90).Touch(3030, 60, 90).Touch(3045, 150, 225).Touch(3060, 60, 225).Dump(3070);
			play.Taps(3100, 4790, 10).Dumps(3105, 4795, 10);
			play.Touch(4810, 220, 120).Touch(4825, 60, 90).Dump(4840);
			string output = play.Run(4840);
			string name = Text(Frame(output, 1280), "62,71");
			string confirm = Frame(output, 1340);
			Assert.Contains("120,52: ランクアップ\n", confirm);
			Assert.Contains("ランク1→2\n", confirm);
			Assert.Equal(100, Yen(confirm, "218,119"));
			Assert.Equal(Money(confirm) - 100, Money(Frame(output, 1350)));
			string refused = Frame(output, 1450);
			Assert.Contains("ランクアップ試験の最中です。", refused);
			Assert.Equal(Money(Frame(output, 1350)), Money(refused));

			// the three checkpoints' scores (drawn at their places on the exam strip); 120 passes rank 1
			string first = output.Substring(0, output.IndexOf("frame 3070\n"));
			int total = 0;
			foreach (string x in new[] { "81", "133", "185" }) {
				MatchCollection scores = Regex.Matches(first, "\n" + x + ",25[0-9]: ([0-9]+)点\n");
				Assert.True(scores.Count > 0, "no score at " + x);
				total += int.Parse(scores[scores.Count - 1].Groups[1].Value);
			}
			bool passed = first.Contains(name + "</co>の職業ランクUP!!");
			Assert.Equal(total >= 120, passed);
			Assert.Equal(!passed, first.Contains("残念、ランク"));

			// the first staff (10 in each parameter: 41 to 59 a checkpoint) passes
			Assert.Contains("野山かける</co>の職業ランクUP!!", output.Substring(output.IndexOf("frame 3070\n")));
			string list = Frame(output, 4840);
			Assert.Matches("\n37,83: 野山かける\n37,94: [^\n]* 2\n", list);
			Assert.Matches("\n37,107: " + name + "\n37,118: [^\n]* " + (passed ? 2 : 1) + "\n", list);
		}

		[Fact]
		public void EquipmentIsMadeFromTheHarvestAndWornWithItsParameters()
		{
			// a field by the road, キャベツ (GameRun.CabbageField); the staff grows it and harvests vegetables (visitors buy some)
			var play = new Play();
			play.Args.AddRange(CabbageField);
			for (int f = 700; f <= 10300; f += 100) {
				play.Touch(f, 40, 60);
			}
			play.Taps(10310, 10450, 10).Dump(750, 10455);
			// 情報, スタッフ一覧, the first staff, 装備, ｱｸｾｻﾘ, 麦わらのブローチ, 作る; they make it at home, then wear it
			play.Touch(10460, 220, 120).Touch(10475, 60, 90).Touch(10490, 60, 90).Dump(10500).Touch(10505, 60, 225).Touch(10520, 60, 85).Dump(10530)
				.Touch(10535, 60, 65).Dump(10545).Touch(10550, 60, 225).Dump(10550, 10555);
			for (int f = 10600; f <= 12800; f += 20) {
				play.Touch(f, 40, 60).Dump(f + 5);
			}
			play.Touch(12810, 220, 120).Touch(12825, 60, 90).Touch(12840, 60, 90).Dump(12860);
			string output = play.Run(12860);
			string info = Frame(output, 10500);
			Assert.Contains("22,149: ｱｸｾｻﾘ\n218,149: なし\n", info);
			Assert.Contains("120,31: ｱｸｾｻﾘ\n32,57: 麦わらのブローチ\n32,71: 野菜2\n", Frame(output, 10530));
			string confirm = Frame(output, 10545);
			Assert.Contains("120,52: 装備を作りますか？\n", confirm);
			Match stock = Regex.Match(confirm, "\n218,107: 2/([0-9]+)\n");
			Assert.True(stock.Success, confirm);
			int vegetables = int.Parse(stock.Groups[1].Value);
			// the stock (top bar, 2nd counter) was empty while the field grew; the harvest filled it
			Assert.Contains("\n152,17: 0\n", Frame(output, 750));
			Assert.True(vegetables >= 2, "the harvest left " + vegetables + " vegetables in stock");
			Assert.Contains("\n152,17: " + vegetables + "\n", Frame(output, 10455));
			Assert.DoesNotContain("材料が足りません", output);
			Assert.Contains("\n152,17: " + (vegetables - 2) + "\n", Frame(output, 10550));
			Assert.Contains("<co=003CFF>『麦わらのブローチ』</co>が\\n完成しました!!", output);
			string worn = Frame(output, 12860);
			Assert.Contains("22,149: ｱｸｾｻﾘ\n218,149: 麦わらのブローチ\n", worn);
			// the brooch adds 1 to work, passion and stamina (which field work may have raised too)
			foreach (string at in new[] { "218,103", "218,117", "218,131" }) {
				Assert.True(Param(worn, at) >= Param(info, at) + 1, at + ": " + Param(info, at) + " -> " + Param(worn, at));
			}
		}

		[Fact]
		public void ItemShopOpensInTheSecondMonthAndSellsItsItems()
		{
			// the shop menu (購入) in the first month: the item shop is still closed; back
			var play = new Play();
			play.Touch(400, 222, 193).Touch(410, 120, 200).Touch(420, 120, 200).Touch(430, 120, 200).Dump(440).Touch(450, 200, 250);
			play.Taps(500, 2600, 10).Dumps(1505, 2605, 10);
			// 購入, アイテムショップ, エサ箱, はい; back, アイテム, エサ箱: the item is placed on the map
			play.Touch(2620, 222, 193).Touch(2640, 100, 130).Dump(2660).Touch(2670, 100, 90).Dump(2680).Touch(2690, 60, 160).Dump(2700)
				.Touch(2710, 200, 250).Touch(2725, 220, 155).Dump(2740).Touch(2745, 60, 80).Dump(2755);
			string output = play.Run(2755);
			Assert.Contains("42,64: 建築する\n96,116: ？？？？？\n", Frame(output, 440));
			string opening = output.Substring(output.IndexOf("frame 1505\n"), output.IndexOf("frame 2660\n") - output.IndexOf("frame 1505\n"));
			Assert.Contains("お店メニューの「アイテム", opening);
			Assert.Contains("<co=003CFF>『エサ箱』</co>が\\n購入できるようになりました!!", opening);
			string shop = Frame(output, 2660);
			Assert.Contains("120,31: アイテムショップ\n", shop);
			Assert.Contains("75,81: エサ箱\n215,81: 200円\n215,111: 所持数 0/9\n", shop);
			Assert.Contains("112,124: 『エサ箱』を\\n200円で購入しますか？\n", Frame(output, 2680));
			string bought = Frame(output, 2700);
			Assert.Contains("215,111: 所持数 1/9\n", bought);
			Assert.Equal(Money(shop) - 200, Money(bought));
			Assert.Contains("120,31: アイテム\n28,95: エサ箱\n114,113: x1\n", Frame(output, 2740));
			Assert.Contains("4,264: エサ箱\n", Frame(output, 2755));
		}

		[Fact]
		public void ItemPlacedByTheHouseRaisesTheStaffAndReportsItWhenItsMonthIsOver()
		{
			// a field by the road with キャベツ (the staff works it); in the second month 購入, アイテムショップ,
			// やる気の鉢植え, はい; back, アイテム, the pot, placed beside the house: its combination with the house
			// adds to the staff's gains, which the item keeps; when its month is over the report (70) lists them
			var play = new Play();
			play.Args.AddRange(CabbageField);
			play.Taps(700, 2600, 10);
			play.Touch(2620, 222, 193).Touch(2640, 100, 130).Dump(2660).Touch(2670, 100, 150).Touch(2690, 60, 160).Dump(2700)
				.Touch(2710, 200, 250).Touch(2725, 220, 155).Touch(2745, 60, 80).Touch(2760, 204, 196).Dump(2765);
			play.Taps(2800, 4300, 100).Dumps(4305, 4400, 5);
			string output = play.Run(4400);
			Assert.Contains("75,140: やる気の鉢植え\n215,140: 200円\n", Frame(output, 2660));
			Assert.Contains("215,170: 所持数 1/9\n", Frame(output, 2700));
			Assert.Contains("やる気の鉢植えが完成しました", Frame(output, 2765));
			Assert.Contains("120,52: アイテムの効果\n14,69: <co=003CFF>『やる気の鉢植え』</co>の効果で\\nみんなが元気になりました!!\n", output);
			Assert.Matches("\n20,117: 野山かける\n220,117: (仕事|情熱|ｽﾀﾐﾅ) \\+[0-9]+\n", output);
		}
	}
}
