using kairo.unity.ui;
using main;
using data;

namespace form
{
	// 大会(大食い・生け花・えさやり): 畑の能力値で勝敗を決める
	public class TaikaiPazzleForm : MyFormBase
	{
		private const int RESULT_FRAME = 20;

		public TaikaiData data_;
		private int power_;
		private int rival_;
		private bool win_;
		private int frame_;

		public TaikaiPazzleForm() : base(AppData.FORMID_TAIKAI_PAZZLE)
		{
		}

		public override string ToString()
		{
			return "TaikaiPazzleForm:" + frame_;
		}

		public override bool Init()
		{
			base.Init();
			canvas_.DecideKeyState();
			power_ = data_.GetTaisyouHatakeParam(0);
			rival_ = data_.GetParam(data_.GetParamIndex0());
			if (data_.GetParamIndex1() != -1) {
				power_ += data_.GetTaisyouHatakeParam(1);
				rival_ += data_.GetParam(data_.GetParamIndex1());
			}
			win_ = power_ >= rival_;
			frame_ = 0;
			SetSoftLabel(AppData.softLabels_[AppData.SOFT_NONE], AppData.softLabels_[AppData.SOFT_MODORU]);
			return true;
		}

		public override bool Update()
		{
			base.Update();
			frame_ = (frame_ + 1) % int.MaxValue;
			if (frame_ >= RESULT_FRAME && (canvas_.CheckKeyPulse(Canvas.key_FIRE) || apdat_.IsPushSoftLabel(AppData.SOFT_MODORU))) {
				return Pop();
			}
			return true;
		}

		public override void Draw(Graphics g)
		{
			base.Draw(g);
			int w = view_.GetGameWidth();
			int h = view_.GetGameHeight();
			g.SetColor(AppData.COLOR_BLACK);
			g.DrawString(data_.name_, w / 2, h / 4, 2);
			g.DrawString(apdat_.save_.strs[0] + " " + power_, w / 2, h / 2 - 16, 2);
			g.DrawString(LT("ライバル") + " " + rival_, w / 2, h / 2, 2);
			if (frame_ >= RESULT_FRAME) {
				g.DrawStringBold(win_ ? LT("優勝") : LT("敗退"), w / 2, h / 2 + 32, AppData.COLOR_WHITE, 2);
				surface.GameView.AddTouch(2);
			}
			apdat_.DrawSoftMenu(g, canvas_.GetSoftLabelL(), canvas_.GetSoftLabelR());
		}

		public override bool Finish()
		{
			base.Finish();
			if (win_) {
				data_.ChangeState(2);
				apdat_.ExecuteScript(data_.execScript_, false, null, null, 0);
			} else if (data_.haibokuScript_.Length > 0) {
				apdat_.ExecuteScript(data_.haibokuScript_, false, null, null, 0);
			}
			return true;
		}
	}
}
