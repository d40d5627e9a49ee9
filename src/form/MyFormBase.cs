using System.Collections.Generic;
using kairo.unity.ui;
using kairo.unity.util;

namespace form
{
	// The game's base of every form: the shared singletons, frame counters, text lookups, and the setting values
	// (quality, speed, volumes, orientation) and menu-button pushes that touches and the settings menu change.
	public class MyFormBase : kairo.unity.form.FormBase
	{
		// touch value types handled here (type = value & 0xFFFF0000)
		public const int TOUCH_QUALITY = 393216;
		public const int TOUCH_SPEED = 458752;
		public const int TOUCH_BGM = 524288;
		public const int TOUCH_SE = 589824;
		public const int TOUCH_ORIENTATION = 720896;
		public const int TOUCH_SOFTLABEL = 851968;

		protected main.AppData apdat_;
		protected Canvas canvas_;
		protected FormManager formMan_;
		protected surface.GameView view_;
		protected IApplication app_;

		// frames this form has been updated / drawn
		protected int update_;
		protected int draw_;

		private static readonly Dictionary<string, Font> fonts_ = new Dictionary<string, Font>();

		public MyFormBase(int id) : base(id)
		{
			apdat_ = main.AppData.GetInstance();
			canvas_ = Canvas.GetInstance();
			formMan_ = FormManager.GetInstance();
			view_ = surface.GameView.GetInstance();
			app_ = IApplication.GetCurrentApp();
		}

		public override bool Update()
		{
			update_ = (update_ + 1) % int.MaxValue;
			return base.Update();
		}

		public override void Draw(Graphics g)
		{
			draw_ = (draw_ + 1) % int.MaxValue;
			base.Draw(g);
		}

		// shows a message dialog over this form
		public bool Push(string text)
		{
			return Push(SubForm.MakeDialog(text));
		}

		// size of the game area in view pixels (forms that zoom override it)
		public virtual int GetGameWidth()
		{
			return view_.GetGameWidth();
		}

		public virtual int GetGameHeight()
		{
			return view_.GetGameHeight();
		}

		public override int GetTouchValue(int type, int index)
		{
			switch (type & unchecked((int)0xFFFF0000)) {
			case TOUCH_QUALITY:
				return apdat_.save_.ints[main.AppData.SAVEI_QUALITY];
			case TOUCH_SPEED:
				return apdat_.save_.ints[main.AppData.SAVEI_GAME_SPEED];
			case TOUCH_BGM:
				return apdat_.sysSave_.ints[main.AppData.SYSSAVEI_BGM_LEVEL];
			case TOUCH_SE:
				return apdat_.sysSave_.ints[main.AppData.SYSSAVEI_SE_LEVEL];
			case TOUCH_ORIENTATION:
				return apdat_.sysSave_.ints[main.AppData.SYSSAVEI_SCREEN_ORIENTATION];
			case TOUCH_SOFTLABEL:
				return apdat_.pushSoftLabel_;
			}
			return base.GetTouchValue(type, index);
		}

		public override void SetTouchValue(int type, int value)
		{
			switch (type & unchecked((int)0xFFFF0000)) {
			case TOUCH_QUALITY:
				// 1: drawing first (alpha effects, lamps), 0: speed first
				apdat_.save_.ints[main.AppData.SAVEI_QUALITY] = value;
				apdat_.alphaRectPossible_ = value != 0;
				return;
			case TOUCH_SPEED:
				// 1: double speed
				apdat_.save_.ints[main.AppData.SAVEI_GAME_SPEED] = value;
				return;
			case TOUCH_BGM:
				// levels 0..5; a jingle keeps the music channel silent until it ends (Main.SetJingle)
				apdat_.sysSave_.ints[main.AppData.SYSSAVEI_BGM_LEVEL] = value;
				if (main.Main.GetJingle() == null) {
					SoundPlayer.GetInstance().SetVolume(0, value * 51);
				}
				return;
			case TOUCH_SE:
				apdat_.sysSave_.ints[main.AppData.SYSSAVEI_SE_LEVEL] = value;
				SoundPlayer.GetInstance().SetVolume(1, value * 51);
				return;
			case TOUCH_ORIENTATION:
				// -1: follows the device, else the orientation fixed
				apdat_.sysSave_.ints[main.AppData.SYSSAVEI_SCREEN_ORIENTATION] = value;
				app_.SetOrientation(value);
				return;
			case TOUCH_SOFTLABEL:
				// a menu button showing soft label `value` was touched (AppData.IsPushSoftLabel reads it)
				apdat_.pushSoftLabel_ = value;
				return;
			}
			base.SetTouchValue(type, value);
		}

		// タッチ値 65536 | code で押すキー
		public virtual int GetTouchKey(int code)
		{
			return code;
		}

		// text in the current language
		public static string LT(string s)
		{
			return Language.LT(s);
		}

		// ... with <0>, <1>... filled from the tab-separated args
		public static string LT(string s, string args)
		{
			return Language.LT(s, args);
		}

		public static string LT(string s, object arg)
		{
			return Language.LT(s, arg);
		}

		// font from a spec "size[,style[,extra]]" ("10", "10,,", "9,,+2")
		public static Font LF(string spec)
		{
			Font font;
			if (!fonts_.TryGetValue(spec, out font)) {
				string[] parts = StringUtil.Split(spec, ",");
				font = new Font(java.lang.JInteger.ParseInt(parts[0]));
				fonts_[spec] = font;
			}
			return font;
		}

		public static bool Jp()
		{
			return Language.Japanese();
		}

		public static bool En()
		{
			return Language.English();
		}
	}
}
