// ビルドの設定(国内版)
public static class GameDefines
{
	// サイトへのリンク
	public static bool isOpenSite = true;
	public const string URL_SITE = "http://kairopark.jp/";

	// 中国審査版(サイト・宣伝を隠す)
	public static bool ISForShenHe = false;
	// セーブを外部ストレージにも保存
	public static bool ISSaveOut = false;
	// 終了時にSDKを呼ぶ
	public static bool B_NeedCallSDKQuit = false;

	// バナー広告
	public static bool ADMOB_ENABLE = false;
	public const int AD_HEIGHT = 50;

	public static int GetAdHeight()
	{
		return ADMOB_ENABLE ? AD_HEIGHT : 0;
	}
}
