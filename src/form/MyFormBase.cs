using System.Collections.Generic;
using kairo.unity.ui;
using kairo.unity.util;

namespace form
{
	// フォームの基本クラス
	public class MyFormBase : kairo.unity.form.FormBase
	{
		// タッチ値の種類(type = value & 0xFFFF0000)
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

		// 更新・描画したフレーム数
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

		public bool Push(string text)
		{
			return Push(SubForm.MakeDialog(text));
		}

		// ゲーム画面の大きさ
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
				// 1:描画優先 0:速度優先
				apdat_.save_.ints[main.AppData.SAVEI_QUALITY] = value;
				apdat_.alphaRectPossible_ = value != 0;
				return;
			case TOUCH_SPEED:
				// 1:高速
				apdat_.save_.ints[main.AppData.SAVEI_GAME_SPEED] = value;
				return;
			case TOUCH_BGM:
				// 0～5. ジングル中はBGMを鳴らさない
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
				// -1:自動 それ以外:固定
				apdat_.sysSave_.ints[main.AppData.SYSSAVEI_SCREEN_ORIENTATION] = value;
				app_.SetOrientation(value);
				return;
			case TOUCH_SOFTLABEL:
				// メニューボタン(IsPushSoftLabelで読む)
				apdat_.pushSoftLabel_ = value;
				return;
			}
			base.SetTouchValue(type, value);
		}

		// 65536 | code のタッチで押すキー
		public virtual int GetTouchKey(int code)
		{
			return code;
		}

		public static string LT(string s)
		{
			return Language.LT(s);
		}

		// <0>, <1>...をタブ区切りのargsで置き換える
		public static string LT(string s, string args)
		{
			return Language.LT(s, args);
		}

		public static string LT(string s, object arg)
		{
			return Language.LT(s, arg);
		}

		// "サイズ[,スタイル[,追加]]"のフォント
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
