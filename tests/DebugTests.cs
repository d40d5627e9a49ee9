using System.Collections.Generic;
using Xunit;
using static Game.Tests.GameRun;

namespace Game.Tests
{
	// The debug menu (DebugForm), opened from the game screen by its debug key when a run has the debug commands on.
	public class DebugTests
	{
		private const int DEBUG_KEY = 1, RIGHT = 1 << 18, DOWN = 1 << 19, FIRE = 1 << 20;

		// a new game (title, 最初から, はい, 決定), the secretary's talks closed by taps up to frame 300, then the keys
		private static string[] Play(int frames, params string[] more)
		{
			var args = NewGameTalksClosed();
			args.AddRange(more);
			args.Add("--frames");
			args.Add(frames.ToString());
			return args.ToArray();
		}

		private static string[] Keys(params int[] frameAndMask)
		{
			var args = new List<string>();
			for (int i = 0; i < frameAndMask.Length; i += 2) {
				args.Add("--key");
				args.Add(frameAndMask[i] + ":" + frameAndMask[i + 1]);
			}
			return args.ToArray();
		}

		[Fact]
		public void DebugMenuAddsMoneyMovesTheDateAndStartsAMiniGameOnlyWithTheSetting()
		{
			var keys = new List<string>(Keys(
				// open; 資金 +100,000 twice; 月 +1; close with 戻る
				400, DEBUG_KEY, 402, DOWN, 404, RIGHT, 406, RIGHT, 408, DOWN, 410, DOWN, 412, DOWN, 414, RIGHT));
			keys.AddRange(new[] { "--dump", "415", "--touch", "416:183,235", "--dump", "420" });
			// open again; page 6 (five times right on the page row); 綱引き大会 (13 rows down); decide
			var mini = new List<int> { 430, DEBUG_KEY };
			int f = 432;
			for (int i = 0; i < 5; i++, f += 2) {
				mini.Add(f);
				mini.Add(RIGHT);
			}
			for (int i = 0; i < 13; i++, f += 2) {
				mini.Add(f);
				mini.Add(DOWN);
			}
			mini.Add(f);
			mini.Add(FIRE);
			keys.AddRange(Keys(mini.ToArray()));

			string on = GameRun.Run(GameRun.NewSaveDir(), Play(f + 10, new List<string>(keys) { "--debug-commands", "on" }.ToArray()));
			int menu = on.IndexOf("frame 415\n"), back = on.IndexOf("frame 420\n"), last = on.IndexOf("frame " + (f + 10) + "\n");
			Assert.True(menu >= 0 && back > menu && last > back, on);
			string menuDump = on.Substring(menu, back - menu), backDump = on.Substring(back, last - back), lastDump = on.Substring(last);
			Assert.Contains("forms: GameForm DebugForm\n", menuDump);
			Assert.Contains("20,20: 資金\n120,20: 250,000 円\n", menuDump);
			Assert.Contains("20,50: 月\n120,50: 2 月\n", menuDump);
			Assert.Contains("forms: GameForm\n", backDump);
			Assert.Contains("50,3: 1\n81,3: 2\n239,5: 250,000円\n", backDump);
			Assert.Contains("forms: GameForm DebugForm TaikaiTsunahikiForm\n", lastDump);
			Assert.Contains("120,33: つなひき(デバッグ)\n", lastDump);
			Assert.DoesNotContain("dialog", on);
			Assert.DoesNotContain("Exception", on);

			// a release run: the debug key does nothing
			string off = GameRun.Run(GameRun.NewSaveDir(), Play(440, Keys(400, DEBUG_KEY, 430, DEBUG_KEY)));
			Assert.Contains("frame 440\nforms: GameForm\n", off);
			Assert.Contains("50,3: 1\n81,3: 1\n239,5: 50,000円\n", off);
		}

		[Fact]
		public void TheDebugMenusOtherTournamentsEachOpenAndJudgeTheirDebugTournament()
		{
			// open; page 6; ﾊﾟｽﾞﾙ (15 rows down), decide; its result, closed by the fire key; then 大食い, 生け花, エサやり below it
			var keys = new List<int> { 430, DEBUG_KEY };
			int f = 432;
			for (int i = 0; i < 5; i++, f += 2) {
				keys.AddRange(new[] { f, RIGHT });
			}
			for (int i = 0; i < 15; i++, f += 2) {
				keys.AddRange(new[] { f, DOWN });
			}
			var results = new List<int>();
			for (int row = 0; row < 4; row++, f += 42) {
				keys.AddRange(new[] { f, FIRE, f + 32, FIRE, f + 40, DOWN });
				results.Add(f + 30);
			}
			var args = new List<string>(Keys(keys.ToArray())) { "--debug-commands", "on" };
			foreach (int r in results) {
				args.AddRange(new[] { "--dump", r.ToString(), "--dump", (r + 6).ToString() });
			}
			string output = GameRun.Run(GameRun.NewSaveDir(), Play(f, args.ToArray()));

			string[] names = { "パズル(デバッグ)", "大食い(デバッグ)", "生け花(デバッグ)", "エサやり(デバッグ)" };
			for (int i = 0; i < names.Length; i++) {
				int shown = output.IndexOf("frame " + results[i] + "\n"), closed = output.IndexOf("frame " + (results[i] + 6) + "\n");
				Assert.True(shown >= 0 && closed > shown, output);
				string result = output.Substring(shown, closed - shown);
				Assert.Contains("forms: GameForm DebugForm TaikaiPazzleForm\n", result);
				// the park's empty fields against the rival's 200: lost
				Assert.Contains("120,70: " + names[i] + "\n120,124: すこやか牧場 0\n120,140: ライバル 200\n120,172: 敗退\n", result);
				Assert.Contains("forms: GameForm DebugForm\n", output.Substring(closed));
			}
			Assert.DoesNotContain("Exception", output);
		}
	}
}
