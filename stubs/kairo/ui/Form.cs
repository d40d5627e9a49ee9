// Stand-in for the kairo framework's forms (FormBase, FormManagerBase): the form stack the application updates and draws each frame,
// and the screen capture (the picture is kept as the strings drawn in the captured frame, in a file of the save folder).
using System;
using System.Collections.Generic;
using System.IO;
using kairo.unity.io;
using kairo.unity.ui;
using kairo.unity.surface;

namespace kairo.unity.form
{
	public class FormBase
	{
		private readonly int id_;
		internal bool inited_;
		private readonly Dictionary<int, int> touchValues_ = new Dictionary<int, int>();

		public FormBase()
		{
		}

		public FormBase(int id)
		{
			id_ = id;
		}

		public int GetId() { return id_; }

		// life cycle, driven by FormManagerBase
		public virtual bool Init() { return true; }
		public virtual bool Update() { return true; }
		public virtual void Draw(Graphics g) { }
		public virtual bool Resume() { return true; }
		public virtual bool Finish() { return true; }

		// values the touch components change (type = the high 16 bits)
		public virtual int GetTouchValue(int type, int index)
		{
			int v;
			return touchValues_.TryGetValue(type, out v) ? v : 0;
		}

		public virtual void SetTouchValue(int type, int value) { touchValues_[type] = value; }
		public virtual bool OnTouchEvent(TouchEvent e) { return false; }

		// the top form of the stack
		public bool Active() { return FormManagerBase.current_ != null && FormManagerBase.current_.GetTopForm() == this; }
		public bool Push(FormBase form) { return FormManagerBase.current_.Push(form); }
		public bool Pop() { return FormManagerBase.current_.Pop(this); }
		// the form keeps its soft labels: they show again when the form is back on top (FormManagerBase.Pop)
		internal string softLabelL_, softLabelR_;
		internal bool softLabelSet_;

		public void SetSoftLabel(string left, string right)
		{
			softLabelL_ = left;
			softLabelR_ = right;
			softLabelSet_ = true;
			Canvas.GetInstance().SetSoftLabel(left, right);
		}

		public void SetSoftLabel(string left, string right, string left2, string right2) { SetSoftLabel(left, right); }
	}

	// forms_[0] is the bottom, the last one the top. A form is Init-ed by the first Execute that finds it on top,
	// then only the top form is updated each frame; Finish when it leaves the stack, Resume when it is on top again.
	public class FormManagerBase
	{
		internal static FormManagerBase current_;

		private readonly List<FormBase> forms_ = new List<FormBase>();
		private int targetFps_ = 30;
		private bool drawAll_;

		public FormManagerBase()
		{
			current_ = this;
		}

		public int GetFormsNum() { return forms_.Count; }
		public FormBase GetForm(int index) { return forms_[index]; }
		public FormBase GetTopForm() { return forms_.Count == 0 ? null : forms_[forms_.Count - 1]; }
		public int GetFormIndex(FormBase form) { return forms_.IndexOf(form); }

		public bool Push(FormBase form)
		{
			form.inited_ = false;
			forms_.Add(form);
			return true;
		}

		public bool Pop()
		{
			return forms_.Count != 0 && Pop(GetTopForm());
		}

		public bool Pop(FormBase form)
		{
			int index = forms_.IndexOf(form);
			if (index < 0) return false;
			bool top = index == forms_.Count - 1;
			Remove(form);
			FormBase next = GetTopForm();
			if (top && next != null && next.softLabelSet_) Canvas.GetInstance().SetSoftLabel(next.softLabelL_, next.softLabelR_);
			if (top && next != null && next.inited_) next.Resume();
			return true;
		}

		private void Remove(FormBase form)
		{
			forms_.Remove(form);
			if (form.inited_) form.Finish();
			form.inited_ = false;
		}

		public bool RemoveAllForms()
		{
			while (forms_.Count != 0) Remove(GetTopForm());
			return true;
		}

		// makes form the current one: the forms above it leave, or, when it is not on the stack (or reinit), all forms leave and it comes in new
		public bool ChangeCurrentForm(FormBase form, bool reinit)
		{
			if (!reinit && forms_.Contains(form))
			{
				while (GetTopForm() != form) Pop();
				return true;
			}
			RemoveAllForms();
			return Push(form);
		}

		public void SetTargetFps(int fps) { targetFps_ = fps; }
		public int GetTargetFps() { return targetFps_; }

		// screen capture: Capture() takes the next frame drawn (offscreens and forms); IsCapturing() is true while it is drawn
		private bool captureAsked_, capturing_;
		private int captureFrom_;
		// the pictures written (paths of captureN.txt in the save folder), for the host to print
		public static readonly List<string> Captures = new List<string>();

		public void Capture() { captureAsked_ = true; }
		public bool IsCapturing() { return capturing_; }

		internal void BeginCaptureFrame()
		{
			capturing_ = captureAsked_;
			captureAsked_ = false;
			captureFrom_ = Graphics.DrawnStrings.Count;
		}

		// the picture: every string drawn in the captured frame ("x,y: text"), in the first free captureN.txt
		internal void EndCaptureFrame()
		{
			if (!capturing_) return;
			capturing_ = false;
			Directory.CreateDirectory(RecordStore.SaveDir);
			string path;
			for (int n = 1; File.Exists(path = Path.Combine(RecordStore.SaveDir, "capture" + n + ".txt")); n++) { }
			var lines = new List<string>();
			for (int i = captureFrom_; i < Graphics.DrawnStrings.Count; i++)
			{
				var s = Graphics.DrawnStrings[i];
				lines.Add(s.x + "," + s.y + ": " + s.text.Replace("\n", "\\n"));
			}
			File.WriteAllLines(path, lines);
			Captures.Add(path);
		}

		// draw every form (bottom to top) this frame, not only the top one
		public void DrawAllForms() { drawAll_ = true; }

		public virtual void Execute()
		{
			FormBase top = GetTopForm();
			// no form left (the game quit, or gave up after an error): the application ends
			if (top == null)
			{
				IApplication.GetCurrentApp().Terminate();
				return;
			}
			if (!top.inited_)
			{
				top.inited_ = true;
				top.Init();
				return;
			}
			top.Update();
		}

		public virtual void OnDraw()
		{
			Canvas canvas = Canvas.GetInstance();
			Graphics g = canvas.GetGraphics();
			g.Reset();
			int top = forms_.Count - 1;
			while (top >= 0 && !forms_[top].inited_) top--;
			for (int i = drawAll_ ? 0 : top; i >= 0 && i <= top; i++)
			{
				if (forms_[i].inited_) forms_[i].Draw(g);
			}
			drawAll_ = false;
			SurfaceManagerBase surfaces = canvas.GetSurfaceManager();
			if (surfaces != null)
			{
				surfaces.Draw(g);
				surfaces.DrawComponents(g);
			}
		}
	}
}
