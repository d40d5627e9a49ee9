namespace form
{
	// The game's form stack (the framework's FormManagerBase). Each frame it first turns the host's touch into
	// touch values / keys (GameView), then updates the top form; before drawing it drops the touch areas of the
	// last frame, since the forms register them again while they draw.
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

		// pushes form above current (the form that opens it, which is the top one)
		public bool Push(kairo.unity.form.FormBase current, kairo.unity.form.FormBase form)
		{
			return Push(form);
		}

		public override void Execute()
		{
			surface.GameView.GetInstance().FrameTouch();
			base.Execute();
			// a menu button push counts for this frame's update only
			main.AppData.GetInstance().pushSoftLabel_ = -1;
		}

		public override void OnDraw()
		{
			surface.GameView.GetInstance().ClearTouchComponent();
			base.OnDraw();
		}
	}
}
