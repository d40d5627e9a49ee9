using System.Collections.Generic;
using System.Text.RegularExpressions;
using Xunit;
using static Game.Tests.GameRun;

namespace Game.Tests
{
	// Fields and animals as a user plays them: what a field grows, the growables list, a pen and its animal, a feed box
	// breeding a young one, the staff working a field to harvest (stock, field EXP, the product the stand next to it sells).
	public class FieldTests
	{
		// the field (畑, 50円) and the pen (牧場の柵, 80円) in the list (GameRun.Build)
		private const string Field = "166,134";
		private const string Pen = "60,200";
		// the cell left of the house (as NewGameTests builds the field) and the cell next to the vegetable stand
		private const string ByTheHouse = "96,147";
		private const string ByTheStand = "192,195";

		[Fact]
		public void AFieldGrowsWhatIsChosenForItsPriceAndCanBeReplanted()
		{
			var args = NewGameTalksClosed();
			Build(args, Field, ByTheHouse);
			// tap the field: what to grow; キャベツ; 育てる
			Add(args, "--touch", "600:96,147", "--dump", "605", "--touch", "620:50,82", "--dump", "625", "--touch", "640:120,230", "--dump", "650");
			// tap it again: its info, 作り直す, はい
			Add(args, "--touch", "700:96,147", "--dump", "705", "--touch", "710:120,230", "--dump", "715", "--touch", "730:60,230", "--dump", "740");
			// the growables list (info menu, 育てるモノ一覧), 野菜 tab, キャベツ
			Add(args, "--touch", "760:222,133", "--touch", "770:50,148", "--touch", "800:80,58", "--touch", "810:50,100", "--dump", "815", "--frames", "820");
			string output = GameRun.Run(GameRun.NewSaveDir(), args.ToArray());

			string list = Frame(output, 605);
			Assert.Contains("120,31: 育てるモノを選んでください\n50,99: 100円\n", list);
			string detail = Frame(output, 625);
			Assert.Contains("120,52: キャベツ\n92,71: 野菜 春 Lv1\n92,85: 費用\n218,85: 100円\n", detail);
			Assert.Contains("75,214: 育てる\n", detail);
			// the field cost 50円, the cabbages 100円
			Assert.Contains("239,5: 49,950円\n", list);
			Assert.Contains("forms: GameForm\n", Frame(output, 650));
			Assert.Contains("239,5: 49,850円\n", Frame(output, 650));

			string info = Frame(output, 705);
			Assert.Contains("120,52: キャベツ\n", info);
			Assert.Contains("75,214: 作り直す\n", info);
			string confirm = Frame(output, 715);
			Assert.Contains("120,52: 育てますか？\n", confirm);
			Assert.Contains("22,181: お世話するスタッフ\n30,195: 野山かける\n", confirm);
			Assert.Contains("239,5: 49,750円\n", Frame(output, 740));

			string growables = Frame(output, 815);
			Assert.Contains("120,31: 育てるモノ一覧\n", growables);
			Assert.Contains("50,129: 1個\n", growables);
			Assert.Contains("63,241: キャベツ Lv1\n", growables);
			Assert.DoesNotContain("作り直す", growables);
			Assert.DoesNotContain("dialog", output);
		}

		[Fact]
		public void APenGetsTheAnimalBoughtForIt()
		{
			var args = NewGameTalksClosed();
			Build(args, Pen, ByTheHouse);
			// tap the pen: the animals; ウシ; 育てる; taps close the talk that follows
			Add(args, "--touch", "600:96,147", "--dump", "605", "--touch", "620:50,82", "--dump", "625", "--touch", "640:120,230");
			for (int f = 650; f <= 740; f += 10) {
				Add(args, "--touch", f + ":40,60");
			}
			// 全体情報 (information menu 2), page 2: what grows on the farm
			Add(args, "--touch", "760:222,73", "--touch", "780:40,80", "--key", "800:262144", "--dump", "805", "--frames", "810");
			string output = GameRun.Run(GameRun.NewSaveDir(), args.ToArray());

			Assert.Contains("120,31: 育てるモノを選んでください\n50,99: 500円\n", Frame(output, 605));
			Assert.Contains("120,52: ウシ\n92,71: 動物 春 Lv1\n92,85: 費用\n218,85: 500円\n", Frame(output, 625));
			string farm = Frame(output, 805);
			// the pen cost 80円, the cow 500円
			Assert.Contains("239,5: 49,420円\n", farm);
			Assert.Contains("17,82: 育てるモノの全体情報\n79,125: 0個\n122,125: 0個\n165,125: 0個\n208,125: 1匹\n", farm);
			Assert.DoesNotContain("dialog", output);
		}

		[Fact]
		public void AFeedBoxInThePenBreedsAYoungAnimalWhoseChorusInvitesAVisitorKind()
		{
			// a pen with a cow by the stand; taps on the top bar (no map there) close the talks and pop-ups of the weeks
			// that follow. When the item shop opens (2nd month) a feed box (エサ箱, 200円) is bought there; the facility
			// list's vegetable stand (情報, 施設一覧, お店) brings the camera back over the pen, which is then at 96,147;
			// from the item list the box is refused on grass, then goes into the pen. Three months later a calf is born.
			// The grown pen is the cow's product next to the stand: the stand's product list (商品一覧, 野菜直売所) sells
			// its milk. In month 9 the young animals' chorus invites the visitors of one kind.
			var args = NewGameTalksClosed();
			Build(args, Pen, ByTheStand);
			Add(args, "--touch", "600:192,195", "--touch", "620:50,82", "--touch", "640:120,230");
			for (int f = 650; f < 2600; f += 25) {
				Add(args, "--touch", f + ":120,8");
			}
			Add(args, "--touch", "2600:222,193", "--touch", "2620:120,130", "--touch", "2650:120,95", "--touch", "2670:75,214", "--touch", "2690:200,240");
			Add(args, "--touch", "2700:222,121", "--touch", "2720:170,149", "--touch", "2740:200,30", "--touch", "2760:60,80", "--touch", "2780:100,89");
			// item list, エサ箱, grass, 閉じる, the pen, item list, 戻る
			Add(args, "--touch", "2820:222,157", "--touch", "2840:60,105", "--dump", "2845", "--touch", "2860:120,207", "--dump", "2865",
				"--touch", "2880:75,145", "--touch", "2900:96,147", "--dump", "2905", "--touch", "2920:222,157", "--dump", "2925", "--touch", "2940:183,235");
			for (int f = 2960; f < 8400; f += 25) {
				Add(args, "--touch", f + ":120,8");
			}
			for (int f = 6500; f < 8400; f += 10) {
				Add(args, "--dump", f.ToString());
			}
			// 全体情報, page 2: two animals on the farm
			Add(args, "--touch", "8420:222,73", "--touch", "8440:40,80", "--key", "8460:262144", "--dump", "8465");
			// 戻る; 商品一覧 (info menu), 野菜直売所; 戻る twice
			Add(args, "--touch", "8480:183,235", "--touch", "8500:222,133", "--touch", "8510:180,201", "--touch", "8540:68,95", "--dump", "8545",
				"--touch", "8560:183,235", "--touch", "8580:183,235");
			// the invitation waits for a choice: 家族連れ
			for (int f = 8620; f < 13800; f += 25) {
				Add(args, "--touch", f + ":120,8");
			}
			for (int f = 13300; f < 13800; f += 10) {
				Add(args, "--dump", f.ToString());
			}
			Add(args, "--touch", "13800:100,89", "--dump", "14000", "--frames", "14000");
			string output = GameRun.Run(GameRun.NewSaveDir(), args.ToArray());

			Assert.Contains("4,264: エサ箱\n", Frame(output, 2845));
			Assert.Contains("112,124: そこには設置できません\n", Frame(output, 2865));
			Assert.DoesNotContain("4,264: エサ箱\n", Frame(output, 2905));
			string items = Frame(output, 2925);
			Assert.Contains("120,31: アイテム\n", items);
			Assert.DoesNotContain("エサ箱", items);
			Assert.Contains("14,69: <co=003CFF>『エサ箱』</co>の効果で\\n子ウシが生まれました!!\n", output);
			Assert.Contains("165,125: 0個\n208,125: 2匹\n", Frame(output, 8465));
			string products = Frame(output, 8545);
			Assert.Contains("120,31: 野菜直売所\n", products);
			Assert.Contains("17,137: しぼりたて牛乳\n", products);

			int invitation = output.IndexOf("120,31: 合唱発表会に招待するお客さん\n");
			Assert.True(invitation >= 0, "no invitation");
			string kinds = output.Substring(invitation, output.IndexOf("\nframe ", invitation) - invitation);
			Assert.Contains("\n38,89: 家族連れ\n", kinds);
			Assert.Contains("\n38,113: 動物好き\n", kinds);
			Assert.DoesNotContain("スタッフ", kinds);
			Assert.Contains("人の<co=25,85,255>家族連れ</co>が来場されました!!\n", Frame(output, 14000));
			Assert.DoesNotContain("dialog", output);
		}

		[Fact]
		public void AHarvestedFieldGoesToStockAndIsWorkedAgainMoreThanOnceAYear()
		{
			// a field of cabbages by the stand, played through the first year: the staff works it (EXP and stat gains pop
			// up as +N), it is complete; each harvest waits for a visitor's photo (the stock, top bar 2nd counter, rises),
			// then the staff works the plot to the next harvest. Visitors who come in pairs take no photo; most of them
			// must still come alone after the 10th visitor. Then the stand sells the field's cabbages.
			var args = NewGameTalksClosed();
			Build(args, Field, ByTheStand);
			Add(args, "--touch", "600:192,195", "--touch", "620:50,82", "--touch", "640:120,230");
			for (int f = 700; f <= 19200; f += 100) {
				Add(args, "--touch", f + ":40,60", "--dump", (f + 50).ToString());
			}
			for (int f = 700; f < 3000; f += 10) {
				Add(args, "--dump", f.ToString());
			}
			// taps close the talks of the new year; 商品一覧 (info menu), 野菜直売所
			for (int f = 19210; f <= 19400; f += 10) {
				Add(args, "--touch", f + ":40,60");
			}
			Add(args, "--touch", "19420:222,133", "--touch", "19430:180,201", "--touch", "19460:68,95", "--dump", "19465", "--frames", "19470");
			string output = GameRun.Run(GameRun.NewSaveDir(), args.ToArray());

			Assert.Contains("<co=003CFF>『キャベツ』</co>が\\n完成しました!!", output);
			Assert.Matches(new Regex(@"\n-?\d+,-?\d+: \+[1-9]\d*\n"), output);
			string products = Frame(output, 19465);
			Assert.Contains("120,31: 野菜直売所\n", products);
			Assert.Contains("17,113: 採れたてキャベツ\n", products);

			// the stock counter on the dumps of year 1 (top bar: 50,3 the year)
			var rises = new List<int>();
			int stock = 0;
			for (int f = 750; f <= 19250; f += 100) {
				string dump = Frame(output, f);
				if (!dump.Contains("\n50,3: 1\n")) {
					continue;
				}
				Match m = Regex.Match(dump, @"\n152,17: (\d+)\n");
				if (m.Success && int.Parse(m.Groups[1].Value) > stock) {
					stock = int.Parse(m.Groups[1].Value);
					rises.Add(f);
				}
			}
			// harvested, photographed into stock, worked and harvested again: three times within the year
			Assert.True(rises.Count >= 3, "stock rose at frames " + string.Join(",", rises) + " up to " + stock);
			// the last dump is in year 2: the whole first year was seen
			Assert.Contains("\n50,3: 2\n81,3: 1\n", Frame(output, 19250));
			Assert.DoesNotContain("dialog", output);
		}
	}
}
