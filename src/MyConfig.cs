public static class MyConfig
{
	// PTW版(デバッグメニューは1ページ目のみ)
	public const bool PTW = false;
}
