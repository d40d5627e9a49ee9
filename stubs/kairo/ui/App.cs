// Stand-in for the kairo framework's application shell (IApplication, SaveRecorder, Dialog, InputPanel), driven by the host through Host* methods.
using System;
using System.Collections.Generic;
using kairo.unity.form;
using kairo.unity.graphics;

namespace kairo.unity.ui
{
	public class IApplication : UnityEngine.MonoBehaviour
	{
		private static IApplication current_;

		private int[] viewport_ = { 240, 320 };
		// -1: follow the device
		private int orientation_ = -1, defaultOrientation_ = -1;
		// UnityEngine.ScreenOrientation.Portrait
		private const int DEVICE_ORIENTATION = 1;
		private bool terminated_;
		private string packageName_ = "net.kairosoft.android.app";

		public static IApplication GetCurrentApp() { return current_; }

		protected void Init(IApplication app) { current_ = app; }

		protected virtual void OnCreate() { }
		protected virtual void OnUpdate() { }
		protected virtual void OnDraw() { }
		protected virtual void OnSuspend() { }
		protected virtual void OnResume() { }
		protected virtual void OnDestroy() { }

		public virtual FormManagerBase GetFormManager() { return null; }

		// the logical screen; the stand-in screen is exactly the viewport (scale 100%, portrait)
		public void SetViewport(int width, int height) { viewport_ = new int[] { width, height }; }
		public int[] GetViewport() { return viewport_; }
		public int GetWidth() { return viewport_[0]; }
		public int GetHeight() { return viewport_[1]; }
		public float GetScaleRatio(bool fit) { return 100f; }
		public bool IsSide() { return false; }
		public void SetOrientation(int orientation) { orientation_ = orientation; }
		// the orientation fixed, else the one the device shows now (the stand-in device stands portrait)
		public int GetOrientation() { return orientation_ != -1 ? orientation_ : DEVICE_ORIENTATION; }
		public void ResetOrientation() { orientation_ = defaultOrientation_; }
		public string GetPackageName() { return packageName_; }

		public void Terminate() { terminated_ = true; }
		public bool IsTerminated() { return terminated_; }

		// there is a single thread: the call runs at once
		public object RunOnUiThread(Func<object> func) { return func(); }
		public void RunOnUiThread(Action action) { action(); }

		// host: life cycle
		public void HostCreate() { OnCreate(); }

		// host: one frame: update, coroutines, offscreens, draw (a capture asked for by then takes the offscreens and the draw)
		public void HostFrame()
		{
			OnUpdate();
			StepCoroutines();
			FormManagerBase forms = FormManagerBase.current_;
			forms?.BeginCaptureFrame();
			Offscreen.RenderAll();
			OnDraw();
			forms?.EndCaptureFrame();
		}

		public void HostSuspend() { OnSuspend(); }
		public void HostResume() { OnResume(); }
		public void HostDestroy() { OnDestroy(); }
	}

	// base of the game's data: saving goes through the virtual hooks the game implements
	public class SaveRecorder
	{
		public void SaveGame(bool auto) { OnSaveGame(auto); }
		public virtual void OnSaveGame(bool auto) { }
	}

	// native message box: nothing to show, the host prints the messages
	public class Dialog
	{
		public static List<string> Messages = new List<string>();

		private readonly int type_;
		private readonly string title_;
		private string text_ = "";

		public Dialog(int type, string title)
		{
			type_ = type;
			title_ = title;
		}

		public void SetText(string text) { text_ = text; }
		public void Show() { Messages.Add(title_ + ": " + text_); }
	}

	// native text input: the host/test presets what the user "types"; null = cancelled
	public class InputPanel
	{
		public static string NextText;

		private readonly string title_;
		private readonly string text_;
		private readonly int maxLength_, mode_;
		private string itemName_;

		public InputPanel(string title, string text, int maxLength, int mode, object filter)
		{
			title_ = title;
			text_ = text;
			maxLength_ = maxLength;
			mode_ = mode;
		}

		public void SetItemName(string name) { itemName_ = name; }

		public void Show(Canvas canvas, Action<string> onResult)
		{
			string typed = NextText;
			NextText = null;
			// maxLength counts half-width units (a full-width character is 2)
			if (typed != null)
			{
				int units = 0, n = 0;
				while (n < typed.Length && (units += Font.CharWidth(typed[n], 2)) <= maxLength_) n++;
				typed = typed.Substring(0, n);
			}
			onResult(typed);
		}
	}
}
