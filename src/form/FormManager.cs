namespace form
{
	// フォーム管理(タッチの処理、更新、描画)
	public class FormManager : kairo.unity.form.FormManagerBase
	{
		private static FormManager instance_;

		public static FormManager GetInstance()
		{
			if (instance_ == null) {
				instance_ = new FormManager();
			}
			return instance_;
		}

		public kairo.unity.form.FormBase GetCurrentForm()
		{
			return GetTopForm();
		}

		public bool Push(kairo.unity.form.FormBase current, kairo.unity.form.FormBase form)
		{
			return Push(form);
		}

		public override void Execute()
		{
			surface.GameView.GetInstance().FrameTouch();
			base.Execute();
			// メニューボタンはこのフレームのみ
			main.AppData.GetInstance().pushSoftLabel_ = -1;
		}

		public override void OnDraw()
		{
			surface.GameView.GetInstance().ClearTouchComponent();
			base.OnDraw();
		}
	}
}
