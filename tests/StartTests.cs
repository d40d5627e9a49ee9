using Xunit;

namespace Game.Tests
{
	public class StartTests
	{
		[Fact]
		public void BootLoadsEverythingAndShowsTheTitle()
		{
			string output = GameRun.Run(GameRun.NewSaveDir(), "--frames", "60");
			Assert.Contains("forms: TitleForm\n", output);
			Assert.Contains("開園ピクセル牧場", output);
			Assert.DoesNotContain("dialog", output);
		}

		[Fact]
		public void TapOnTheTitleOpensTheSaveSlotMenu()
		{
			string output = GameRun.Run(GameRun.NewSaveDir(), "--frames", "70", "--touch", "60:120,140");
			Assert.Contains("forms: TitleForm SubForm\n", output);
			Assert.Contains("続きから", output);
			Assert.Contains("最初から", output);
			Assert.Contains("削除する", output);
		}
	}
}
