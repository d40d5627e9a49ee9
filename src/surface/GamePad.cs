using kairo.unity.surface;
using kairo.unity.util;

namespace surface
{
	// パッド(このゲームはタッチのみ: ボタンなし)
	public class GamePad : SurfaceBase
	{
		// パッドの高さ(100%)
		public static int SIZE_FULL = 160;
		public static int SIZE_PLAIN = 65;
		public static int SIZE_PLAIN_MIN = 42;

		public static int debugButtonMode_;

		private static GamePad instance_;

		public bool visibleTouchRange_;

		private int mode_;

		public static GamePad GetInstance()
		{
			if (instance_ == null) {
				instance_ = new GamePad();
			}
			return instance_;
		}

		// 絵は使わないので読まない
		public static void Load(JarInflater jar)
		{
		}

		public int GetMode()
		{
			return mode_;
		}

		public void SetMode(int mode)
		{
			mode_ = mode;
		}
	}
}
