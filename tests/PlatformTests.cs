using System.Collections.Generic;
using Xunit;
using static Game.Tests.GameRun;

namespace Game.Tests
{
	// The platform parts as the start joins them: surfaces and touch effects, plugins, ads, registration, ban words.
	public class PlatformTests
	{
		// start, title, 最初から, はい: the new-game form is up by frame 130
		private static readonly string[] NewGame = {
			"--touch", "60:120,140", "--touch", "80:192,188", "--touch", "100:40,155",
		};

		[Fact]
		public void TapOnAMenuBoxAddsATouchEffectThatFades()
		{
			// the save-slot menu's 最初から box is tapped on frame 70; the user then waits half a second
			string output = GameRun.Run(GameRun.NewSaveDir(), "--frames", "71", "--surfaces", "on",
				"--touch", "60:120,140", "--touch", "70:192,188", "--dump", "70", "--wait", "70:450");
			int next = output.IndexOf("frame 71\n");
			Assert.Contains("surface GameView 0,0 240x280\n", output);
			Assert.Contains("touch effect 9 on GameView 192,188 age ", output.Substring(0, next));
			Assert.DoesNotContain("touch effect", output.Substring(next));
		}

		[Fact]
		public void StartRunsThePluginsWithNoLicenceKey()
		{
			string output = GameRun.Run(GameRun.NewSaveDir(), "--frames", "60", "--log", "on");
			Assert.Contains("forms: TitleForm\n", output);
			Assert.DoesNotContain("Exception", output);
			Assert.DoesNotContain("error:", output);
		}

		[Fact]
		public void SuspendAndResumeRunOnSuspendAndOnResume()
		{
			string output = GameRun.Run(GameRun.NewSaveDir(), "--frames", "60", "--suspend", "30", "--log", "on");
			Assert.Contains("suspend 30\nresume 30\n", output);
			// Main.OnSuspend dispatches the analytics page views
			Assert.Contains("analytics: page views dispatched: none\n", output);
			Assert.Contains("forms: TitleForm\n", output);
		}

		[Fact]
		public void AdBannerHasItsPlaceWhileUnpaid()
		{
			string output = GameRun.Run(GameRun.NewSaveDir(), "--frames", "60", "--surfaces", "on");
			Assert.Contains("surface GameBanner 0,280 240x50\n", output);
		}

		[Fact]
		public void BuyingTheAdRemovalTakesTheBannerAway()
		{
			// the purchase is this test's own call on the billing stand-in, so the game runs inside the test process
			// (the only test that does: the game keeps its state in statics)
			system.billing.MyBilling.GetInstance().GetItem(0).SetProvision(true);
			string output = host.Program.Run("--save", GameRun.NewSaveDir(), "--frames", "30", "--surfaces", "on");
			Assert.Contains("surface GameBanner 0,280 240x0\n", output);
		}

		[Fact]
		public void RegistrationOnTheThirtiethLaunchIsRefusedAndTheBootSaysSo()
		{
			string save = GameRun.NewSaveDir();
			for (int launch = 1; launch < 30; launch++) {
				Assert.DoesNotContain("dialog", GameRun.Run(save, "--frames", "5"));
			}
			string output = GameRun.Run(save, "--frames", "10");
			Assert.Contains(": ｴﾗｰ: 通信を許可し電波状況\\nを確認して下さい\n", output);
			// no form is left: the program ends
			Assert.EndsWith("\nforms:\n", output);
		}

		[Fact]
		public void BannedNamesAreRefusedByTheParkNameAndTheRename()
		{
			string output = GameRun.Run(GameRun.NewSaveDir(), Args(NewGame, "--frames", "140",
				"--input", "130:ばか牧場", "--touch", "130:60,90"));
			Assert.Contains("不可使用禁用词，请重试", output);
			Assert.Contains(": すこやか牧場\n", output);
			Assert.DoesNotContain("ばか牧場", output);

			// new park, the intro talk tapped through, then 情報 > スタッフ一覧 > the staff > 服装 > 名前を変更する
			var park = new List<string>(NewGame) { "--touch", "130:75,222" };
			for (int frame = 150; frame < 400; frame += 10) {
				park.AddRange(new[] { "--touch", frame + ":120,120" });
			}
			output = GameRun.Run(GameRun.NewSaveDir(), Args(park.ToArray(), "--frames", "600",
				"--touch", "410:220,119", "--touch", "450:50,96", "--touch", "490:100,88", "--touch", "520:90,250",
				"--input", "550:ばかたろう", "--touch", "550:100,90"));
			Assert.Contains("名前を変更する", output);
			Assert.Contains("不可使用禁用词，请重试", output);
			Assert.Contains(": 野山かける\n", output);
			Assert.DoesNotContain("ばかたろう", output);
		}
	}
}
