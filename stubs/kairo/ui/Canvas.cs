// Stand-in for the kairo framework's Canvas (key/touch input fed by the host, soft labels, screen state) and TouchEvent.
using System;
using kairo.unity.surface;
using kairo.unity.util;

namespace kairo.unity.ui
{
	public class Canvas
	{
		// key masks (1 << key code)
		public const int key_POUND = 1 << 11;
		public const int key_LEFT = 1 << 16;
		public const int key_UP = 1 << 17;
		public const int key_RIGHT = 1 << 18;
		public const int key_DOWN = 1 << 19;
		public const int key_FIRE = 1 << 20;
		public const int LEFT_KEY_MASK = key_LEFT;
		public const int UP_KEY_MASK = key_UP;
		public const int RIGHT_KEY_MASK = key_RIGHT;
		public const int DOWN_KEY_MASK = key_DOWN;
		public const int DECIDE_KEY_MASK = key_FIRE;
		// key codes
		public const int LEFT_KEY = 16;
		public const int UP_KEY = 17;
		public const int RIGHT_KEY = 18;
		public const int DOWN_KEY = 19;

		private static Canvas instance_;

		private int keyState_, keyPulse_, keyRepeat_;
		private readonly int[] keyHold_ = new int[32];
		private int repeatInterval_ = 10, doubleInterval_ = 4;
		private bool touched_;
		private int touchX_, touchY_;
		private string softLabelL_, softLabelR_;
		private SurfaceManagerBase surfaceManager_;
		private IApplication display_;
		private int background_;
		private bool linearFilter_;
		private bool fullscreen_;
		private bool statusBarHeightGot_, statusBarPositionGot_;
		private readonly Graphics graphics_ = new Graphics();

		private Canvas()
		{
		}

		public static Canvas GetInstance()
		{
			if (instance_ == null) instance_ = new Canvas();
			return instance_;
		}

		public Graphics GetGraphics() { return graphics_; }

		// host: starts an input frame with the keys held now; clears the previous frame's touch
		public void SetKeys(int pressedMask)
		{
			keyPulse_ = pressedMask & ~keyState_;
			keyState_ = pressedMask;
			keyRepeat_ = keyPulse_;
			for (int i = 0; i < 32; i++)
			{
				if ((pressedMask & (1 << i)) == 0) { keyHold_[i] = 0; continue; }
				keyHold_[i]++;
				if (keyHold_[i] > repeatInterval_) keyRepeat_ |= 1 << i;
			}
			touched_ = false;
		}

		// host: a tap at (x, y) in this input frame (call after SetKeys)
		public void Touch(int x, int y)
		{
			touched_ = true;
			touchX_ = x;
			touchY_ = y;
		}

		public bool HasTouch() { return touched_; }
		public int GetTouchX() { return touchX_; }
		public int GetTouchY() { return touchY_; }

		public bool CheckKeyState(int mask) { return (keyState_ & mask) != 0; }
		public bool CheckKeyPulse(int mask) { return (keyPulse_ & mask) != 0; }
		public bool CheckKeyRepeat(int mask) { return (keyRepeat_ & mask) != 0; }
		public int GetKeypadState() { return keyState_; }
		// keys already down count as handled (a new form does not see them as pressed)
		public void DecideKeyState() { keyPulse_ = keyRepeat_ = 0; }
		public void ClearKeyBuffer() { keyPulse_ = keyRepeat_ = 0; }
		public void SetKeyRepeatInterval(int frames) { repeatInterval_ = frames; }
		public void SetKeyDoubleInterval(int frames) { doubleInterval_ = frames; }

		public void SetSoftLabel(string left, string right) { softLabelL_ = left; softLabelR_ = right; }
		public string GetSoftLabelL() { return softLabelL_; }
		public string GetSoftLabelR() { return softLabelR_; }

		public static void OpenBrowser(string url) { Log.Info("OpenBrowser: " + url); }

		public void SetBackground(int color) { background_ = color; }
		public void SetDisplayCurrent(IApplication app) { display_ = app; }
		public void SetLinearFilterEnable(bool enable) { linearFilter_ = enable; }
		public void SetSurfaceManager(SurfaceManagerBase manager) { surfaceManager_ = manager; }
		public SurfaceManagerBase GetSurfaceManager() { return surfaceManager_; }

		// screen (no status bar, no ads)
		public int GetWidth2() { return IApplication.GetCurrentApp().GetWidth(); }
		public int GetHeight2() { return IApplication.GetCurrentApp().GetHeight(); }
		public int GetStatusBarHeight() { statusBarHeightGot_ = true; return 0; }
		public bool IsGetStatusBarHeight() { return statusBarHeightGot_; }
		public int GetStatusBarPosition() { statusBarPositionGot_ = true; return 0; }
		public bool IsGetStatusBarPosition() { return statusBarPositionGot_; }
		public void Fullscreen(bool enable) { fullscreen_ = enable; }
		public bool IsFullscreen() { return fullscreen_; }
		public void UpdateAdMobView() { }
	}

	public class TouchEvent
	{
		public readonly int action_, x_, y_;

		public TouchEvent(int action, int x, int y)
		{
			action_ = action;
			x_ = x;
			y_ = y;
		}
	}
}
