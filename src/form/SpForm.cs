using System;
using kairo.unity.ui;
using kairo.unity.util;
using main;

namespace form
{
	// 例外の表示(エラー後に#キー). 上下でスクロール、決定で終了
	public class SpForm : MyFormBase
	{
		private const int LINE_H = 12;

		private readonly string[] lines_;
		private int top_;

		public SpForm(Exception e) : base(AppData.FORMID_PRINT)
		{
			lines_ = StringUtil.Split(StringUtil.Replace(e.ToString(), "\r", ""), "\n");
		}

		public override string ToString()
		{
			return "SpForm:" + top_;
		}

		public override bool Init()
		{
			base.Init();
			canvas_.DecideKeyState();
			return true;
		}

		public override bool Update()
		{
			base.Update();
			int rows = view_.GetGameHeight() / LINE_H - 1;
			if (canvas_.CheckKeyRepeat(Canvas.key_UP)) {
				top_ = Math.Max(0, top_ - 1);
			}
			if (canvas_.CheckKeyRepeat(Canvas.key_DOWN)) {
				top_ = Math.Max(0, Math.Min(lines_.Length - rows, top_ + 1));
			}
			if (canvas_.CheckKeyPulse(Canvas.key_FIRE)) {
				formMan_.RemoveAllForms();
				app_.Terminate();
			}
			return true;
		}

		public override void Draw(Graphics g)
		{
			base.Draw(g);
			g.SetColor(AppData.COLOR_BLACK);
			g.FillRect(0, 0, view_.GetGameWidth(), view_.GetGameHeight());
			g.SetColor(AppData.COLOR_WHITE);
			g.PushFont(10);
			for (int i = top_, y = 0; i < lines_.Length && y + LINE_H <= view_.GetGameHeight(); i++, y += LINE_H) {
				g.DrawString(lines_[i], 2, y);
			}
			g.PopFont();
			surface.GameView.AddTouch(2);
		}
	}
}
