using System.Collections.Generic;
using System.Text.RegularExpressions;
using Xunit;
using static Game.Tests.GameRun;

namespace Game.Tests
{
	// Events (term scripts, cut-ins, talks, waits), achievements and their shop, the information and park menus and
	// the year-end ranking, as a user meets them in a new game.
	public class EventTests
	{
		// title, 最初から, はい, 決定 on the new-game form
		private static List<string> NewGame()
		{
			return new List<string>(GameRun.NewGame);
		}

		// runs, and no dialog or exception came up
		private static string Run(List<string> args, int frames)
		{
			string output = GameRun.Run(args, frames);
			Assert.DoesNotContain("dialog", output);
			Assert.DoesNotContain("Exception", output);
			return output;
		}

		// every dump, in order
		private static List<string> Frames(string output)
		{
			var frames = new List<string>();
			foreach (string part in output.Split("\nframe ")) {
				frames.Add("frame " + part + "\n");
			}
			return frames;
		}

		[Fact]
		public void TheOpeningCutInAndTheSecretarysTalkShowWholeLinesAndPageOn()
		{
			var args = NewGame();
			Dump(args, 125);
			Tap(args, 130, "40,60");
			Tap(args, 140, "40,60");
			Dump(args, 145);
			Tap(args, 150, "40,60");
			Dump(args, 155);
			Tap(args, 160, "40,60");
			Dump(args, 175);
			string output = Run(args, 180);

			// the full-screen cut-in of the park's start, then the talk window: whole lines, the speaker's name
			Assert.Contains("forms: GameForm SubForm\n", Frame(output, 125));
			Assert.Contains("16,18: すこやか牧場の牧場づくりが始まります！\n", Frame(output, 125));
			Assert.Contains("80,112: ようこそすこやか牧場へ！\n138,172: ミドリ\n", Frame(output, 145));
			Assert.Contains("80,112: 私は秘書のミドリです。\n", Frame(output, 155));
			// a longer page wraps to a second line of the text box
			Assert.Contains("80,112: まずは畑を作って野菜を育\n80,128: てましょう。\n", Frame(output, 175));
		}

		[Fact]
		public void TheMenusListTheParkAndAnEmptyListAreaIsSafe()
		{
			var args = NewGameTalksClosed();
			// 情報 menu, スタッフ一覧; 戻る; お客さん一覧; 育てるモノ一覧 (野菜 tab)
			Tap(args, 380, "222,121");
			Dump(args, 395);
			Tap(args, 400, "50,96");
			Dump(args, 415);
			Tap(args, 420, "183,235");
			Tap(args, 430, "222,121");
			Tap(args, 440, "168,96");
			Dump(args, 455);
			Tap(args, 460, "183,235");
			Tap(args, 470, "222,121");
			Tap(args, 480, "50,148");
			Tap(args, 495, "70,55");
			Dump(args, 500);
			// 施設一覧: a tap where its first tab lists nothing, the 施設 tab, the first facility (key down), its notes (# key)
			Tap(args, 505, "183,235");
			Tap(args, 510, "222,121");
			Tap(args, 520, "168,148");
			Tap(args, 535, "120,150");
			Dump(args, 538);
			Tap(args, 540, "100,25");
			Key(args, 545, 1 << 19);
			Key(args, 550, 1 << 11);
			Dump(args, 555);
			Tap(args, 560, "120,150");
			Tap(args, 570, "183,235");
			// スポット辞典, 商品一覧
			Tap(args, 580, "222,121");
			Tap(args, 590, "50,200");
			Dump(args, 605);
			Tap(args, 610, "183,235");
			Tap(args, 620, "222,121");
			Tap(args, 630, "180,200");
			Dump(args, 645);
			// 牧場 menu: only 全体情報 is open; its first and second pages
			Tap(args, 650, "183,235");
			Tap(args, 660, "222,85");
			Dump(args, 675);
			Tap(args, 680, "120,80");
			Dump(args, 695);
			Key(args, 700, 1 << 18);
			Dump(args, 705);
			string output = Run(args, 710);

			string info = Frame(output, 395);
			foreach (string item in new[] { "スタッフ一覧", "お客さん一覧", "育てるモノ一覧", "施設一覧", "スポット辞典", "商品一覧" }) {
				Assert.Contains(": " + item + "\n", info);
			}
			Assert.Contains("120,31: スタッフ一覧\n16,65: 名前\n225,65: 給料/月\n37,83: 野山かける\n", Frame(output, 415));
			Assert.Contains("120,31: お客さん一覧\n38,89: 家族連れ\n220,89: Lv1 1人\n38,113: 動物好き\n", Frame(output, 455));
			Assert.Contains("120,31: 育てるモノ一覧\n2,53: 花\n62,53: 野菜\n122,53: 果物\n182,53: 動物\n", Frame(output, 500));
			// the tap on the empty tab did nothing; the tabs with facilities count them
			string facilities = Frame(output, 538);
			Assert.Contains("forms: GameForm SubForm\n172,20: お店\n240,17: 1\n92,20: 施設\n160,17: 1\n12,20: ？？？\n", facilities);
			string notes = Frame(output, 555);
			Assert.Contains("forms: GameForm SubForm SubForm\n", notes);
			Assert.Contains("120,52: 家\n14,69: スタッフが住む家です\n", notes);
			Assert.Contains("120,31: スポット辞典\n16,65: 名前\n", Frame(output, 605));
			Assert.Contains("120,31: 商品一覧\n68,109: 野菜直売所\n", Frame(output, 645));
			string park = Frame(output, 675);
			Assert.Contains("6,74: 全体情報\n", park);
			Assert.Contains("40,126: ？？？？？\n", park);
			Assert.DoesNotContain("実績", park);
			string overview = Frame(output, 695);
			Assert.Contains("120,52: 全体情報\n232,62: 1/3\n120,65: すこやか牧場\n", overview);
			Assert.Matches(new Regex("\n80,218: 累計来場者数\n160,219: 0人\n80,233: 維持費/月\n160,234: [1-9][0-9,]*円\n"), overview);
			Assert.Contains("232,62: 2/3\n", Frame(output, 705));
			Assert.Contains("施設の数\n", Frame(output, 705));
		}

		[Fact]
		public void AYearEndsWithTheRankingAGiftEventAndAnAchievementWhosePointsBuyInTheShop()
		{
			// taps off the map close every window up to frame 18980; the year ends about 1,000 frames before (the clock
			// stands while a window is up, so the menus come late enough for the talks other events may open)
			var args = NewGame();
			TapsOffTheMap(args, 130, 18980, 20);
			for (int f = 15900; f <= 18990; f += 10) {
				Dump(args, f);
			}
			// 牧場 menu, 実績: the cleared one, 受け取る; its GET window closes, 戻る
			Tap(args, 19000, "222,85");
			Dump(args, 19015);
			Tap(args, 19020, "60,130");
			Dump(args, 19040);
			Tap(args, 19050, "120,100");
			Dump(args, 19055);
			Tap(args, 19060, "120,100");
			Tap(args, 19070, "120,100");
			Dump(args, 19075);
			Tap(args, 19080, "183,235");
			// お店 menu (its first talk paged by two taps), ふれあいショップ: エサ箱 (野菜5), はい; then 大型トラクター (野菜20, after 土地を広げる), はい
			Tap(args, 19090, "222,193");
			Tap(args, 19105, "40,60");
			Tap(args, 19115, "40,60");
			Tap(args, 19140, "96,170");
			Dump(args, 19160);
			Tap(args, 19165, "70,125");
			Tap(args, 19175, "40,150");
			Tap(args, 19190, "120,120");
			Tap(args, 19200, "120,120");
			Dump(args, 19205);
			Tap(args, 19210, "70,194");
			Tap(args, 19220, "40,150");
			Dump(args, 19225);
			Tap(args, 19240, "120,120");
			Tap(args, 19250, "120,120");
			Dump(args, 19255);
			// 戻る, the item list (menu button アイテム)
			Tap(args, 19260, "183,235");
			Tap(args, 19270, "222,157");
			Dump(args, 19285);
			string output = Run(args, 19290);

			// the year-end ranking: the four rankings, then the prizes are paid
			List<string> frames = Frames(output);
			int ranking = frames.FindIndex(d => d.Contains("120,52: 年末ランキング発表\n"));
			Assert.True(ranking >= 0, "no ranking");
			foreach (string name in new[] { "売上ランキング", "来場者ランキング", "満足度ランキング", "スタッフランキング" }) {
				Assert.Contains(": " + name + "\n", frames[ranking]);
			}
			int prize = frames.FindIndex(ranking, d => d.Contains("75,214: 閉じる\n"));
			Assert.True(prize > ranking, "no prize page");
			Assert.True(Money(frames[prize]) > Money(frames[ranking]), "no prize money");
			// the second year began: its term ran event 172, a cut-in of two pages; closing it gave 5,000円, and 60 frames of
			// the park's clock later (it stands while a window is up) the rest of the script brought the item
			int gift = frames.FindLastIndex(d => d.Contains("12,184: 開園1周年のお祝いに、近くの農家さんから5,000円が届きました！\n"));
			Assert.True(gift >= 0, "no anniversary cut-in");
			Assert.Contains("120,52: イベント\n", frames[gift]);
			int page2 = frames.FindLastIndex(d => d.Contains("12,184: エサ箱も後で届けてくれるそうです。\n"));
			Assert.True(page2 > gift, "no second page");
			Assert.Equal(Money(frames[gift]) + 5000, Money(frames[page2 + 1]));
			int item = frames.FindIndex(page2, d => d.Contains("112,124: アイテムGET!!\n112,124: エサ箱\n112,124: 1個手に入れました!!\n"));
			Assert.True(item > page2, "no item");
			// (dumps every 10 frames: about 6 of them show the park on top in between, windows of other events aside)
			int parkTop = 0;
			for (int i = page2 + 1; i < item; i++) {
				parkTop += frames[i].Contains("forms: GameForm\n") ? 1 : 0;
			}
			Assert.InRange(parkTop, 5, 9);

			// the achievements were opened in the last month; the year's one is cleared, its talk says so
			Assert.Contains("80,112: 実績が解放されました！\n", output);
			Assert.Contains("80,112: 実績を達成しました！\n", output);
			// the menu item opened with them (event 10), and the ticker's hint to look at it
			Assert.Contains("20,246: <si=10>実績を確かめてみましょう</si>\n", output);

			Assert.Contains("6,126: 実績\n", Frame(output, 19015));
			string list = Frame(output, 19040);
			Assert.Contains("120,31: 実績\n2,53: 全て\n62,53: 経営\n122,53: 牧場\n182,53: その他\n", list);
			Assert.Contains("24,85: 牧場をオープンして1年たつ <co=0,0,255></co>\n216,100: 受け取る\n", list);
			Assert.Contains("24,118: お客さんを100人よぶ <co=0,0,255>100人</co>\n216,133: 現在 0人\n", list);
			string got = Frame(output, 19055);
			Assert.Contains("216,100: 受取済\n", got);
			Assert.Contains("120,52: GET!!\n14,186: <co=003CFF>野菜</co>を\\n30個手に入れました!!\n", got);
			// back on the list when the window closes, with its soft key
			Assert.Contains("forms: GameForm SubForm\n", Frame(output, 19075));
			Assert.Contains("183,235: 戻る\n", Frame(output, 19075));

			string shop = Frame(output, 19160);
			Assert.Contains("120,31: ふれあいショップ\n", shop);
			Assert.Contains("70,157: 野菜5\n167,157: 30,000円\n70,226: 野菜20\n", shop);
			// エサ箱 bought for 5 of the 30 vegetables: it costs 5 more now
			Assert.Contains("70,157: 野菜10\n167,157: 30,000円\n70,226: 野菜20\n", Frame(output, 19205));
			Assert.Contains("114,83: <co=003CFF>『大型トラクター』</co>が\\n設置可能になりました!!\n", Frame(output, 19225));
			// sold once only: gone from the shop
			string after = Frame(output, 19255);
			Assert.Contains("70,157: 野菜10\n", after);
			Assert.DoesNotContain("野菜20", after);
			// the gift's エサ箱 and the one bought
			Assert.Contains("120,31: アイテム\n28,95: エサ箱\n114,113: x2\n", Frame(output, 19285));
		}

		[Fact]
		public void VisitorsSatisfactionCountsInTheOverviewAndTheYearEndRanking()
		{
			// a cabbage field by the house brings visitors (build menu, 建築する, 畑, 建てる, the cell; the field, キャベツ,
			// 育てる; taps left of the list close the talks); in month 11 the 牧場 menu's 全体情報, closed by 戻る twice
			var args = NewGameTalksClosed();
			Build(args, "166,134", "96,147");
			Tap(args, 600, "96,147");
			Tap(args, 620, "50,82");
			Tap(args, 640, "120,230");
			TapsOffTheMap(args, 660, 15980, 20);
			Tap(args, 16000, "222,85");
			Tap(args, 16020, "60,80");
			Dump(args, 16035);
			Tap(args, 16040, "183,235");
			Tap(args, 16050, "183,235");
			TapsOffTheMap(args, 16080, 17990, 20);
			for (int f = 17600; f <= 17990; f += 10) {
				Dump(args, f);
			}
			string output = Run(args, 18000);

			// 満足 of this month and of this year
			string overview = Frame(output, 16035);
			Assert.Contains("120,52: 全体情報\n", overview);
			Assert.Contains("7,198: 満足\n", overview);
			Match month = Regex.Match(overview, @"\n113,206: (\d+)\n194,206: (\d+)\n");
			Assert.True(month.Success, overview);
			Assert.True(int.Parse(month.Groups[1].Value) > 0, "no satisfaction this month");
			Assert.True(int.Parse(month.Groups[2].Value) >= int.Parse(month.Groups[1].Value), "the year holds less than its month");
			// the year-end ranking scores the year's satisfaction and ranks it above the last place (100)
			Match ranking = Regex.Match(output, @"\n14,143: 満足度ランキング\n114,158: (\d+)\n45,194: (\d+)\n");
			Assert.True(ranking.Success, "no satisfaction ranking");
			Assert.True(int.Parse(ranking.Groups[1].Value) > 0, "no satisfaction in the ranking");
			Assert.True(int.Parse(ranking.Groups[2].Value) < 100, "the satisfaction ranking is the last place");
		}
	}
}
