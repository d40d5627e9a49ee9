using kairo.unity.surface;
using kairo.unity.util;

namespace surface
{
	// The on-screen pad surface below/around the view. This game lays it out in mode 2 (no pad: touch only),
	// so it has no buttons and never takes a touch; SurfaceManager still sizes it from these heights.
	public class GamePad : SurfaceBase
	{
		// pad heights at 100% (full pad, plain pad, smallest plain pad)
		public static int SIZE_FULL = 160;
		public static int SIZE_PLAIN = 65;
		public static int SIZE_PLAIN_MIN = 42;

		// debug: 0 = no debug buttons
		public static int debugButtonMode_;

		private static GamePad instance_;

		// debug: draw the touch areas
		public bool visibleTouchRange_;

		private int mode_;

		public static GamePad GetInstance()
		{
			if (instance_ == null) {
				instance_ = new GamePad();
			}
			return instance_;
		}

		// system.dat carries the pad's button art; there is no pad to draw, so nothing is read from it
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
