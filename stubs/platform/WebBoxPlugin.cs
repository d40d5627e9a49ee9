// Stand-in for native.WebBoxPlugin, the embedded web view: it keeps the view's state (rectangle, page, visibility) and draws nothing.
namespace native
{
	public static class WebBoxPlugin
	{
		private static bool created_;
		private static bool visible_;
		private static int[] rect_ = new int[4];
		private static string url_;

		public static bool Create()
		{
			created_ = true;
			visible_ = true;
			return true;
		}

		public static void SetViewRect(int x, int y, int width, int height)
		{
			rect_ = new int[] { x, y, width, height };
		}

		public static void LoadUrl(string url) { url_ = url; }

		public static void Dispose()
		{
			created_ = false;
			visible_ = false;
			url_ = null;
		}

		public static bool Visible() { return created_ && visible_; }
		public static void SetVisible(bool visible) { visible_ = visible; }
	}
}
