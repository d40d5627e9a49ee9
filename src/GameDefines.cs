// Build-time switches of this edition of the game (a plain Japanese release: site link on, no ads, no review/SDK builds).
public static class GameDefines
{
	// "Kairo Club" / site links open the browser
	public static bool isOpenSite = true;
	public const string URL_SITE = "http://kairopark.jp/";

	// Chinese review build (hides the site/promo buttons)
	public static bool ISForShenHe = false;
	// also copy every game save to the external storage
	public static bool ISSaveOut = false;
	// the quit menu hands over to the channel SDK
	public static bool B_NeedCallSDKQuit = false;

	// banner ads (SurfaceManager turns this off when the ad-removal item is bought or while capturing)
	public static bool ADMOB_ENABLE = false;
	public const int AD_HEIGHT = 50;

	public static int GetAdHeight()
	{
		return ADMOB_ENABLE ? AD_HEIGHT : 0;
	}
}
