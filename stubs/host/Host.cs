// Stand-in for the Unity host loop: creates main.Main (the game's IApplication), calls OnCreate once, then one
// OnUpdate/OnDraw per frame (no waiting between frames; Time.deltaTime is the real time since the last frame), sends the app
// to the background and back when asked (OnSuspend/OnResume), and prints the form stack, the strings drawn and the captures.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using kairo.unity.ui;
using kairo.unity.io;

namespace host
{
	public static class Program
	{
		public const string USAGE = "options: --frames N  --save DIR  --res DIR  --key FRAME:KEYBITS  --touch FRAME:X,Y  --dump FRAME  --log on|off  --surfaces on|off  --wait FRAME:MS  --input FRAME:TEXT  --debug-commands on|off  --seed N  --suspend FRAME";

		public static int Main(string[] args)
		{
			try {
				Console.Out.Write(Run(args));
				return 0;
			} catch (ArgumentException e) {
				Console.Error.WriteLine(e.Message);
				Console.Error.WriteLine(USAGE);
				return 2;
			}
		}

		// Runs one session of the game and returns what it printed.
		public static string Run(params string[] args)
		{
			int frames = 100;
			var keys = new Dictionary<int, int>();
			var touches = new Dictionary<int, List<int[]>>();
			var dumps = new HashSet<int>();
			var waits = new Dictionary<int, int>();
			var inputs = new Dictionary<int, string>();
			var suspends = new HashSet<int>();
			bool surfaces = false;
			string res = null;
			RecordStore.SaveDir = "save";
			for (int i = 0; i < args.Length; i++) {
				string v = i + 1 < args.Length ? args[i + 1] : throw new ArgumentException("missing value after " + args[i]);
				switch (args[i]) {
					case "--frames": frames = int.Parse(v); break;
					case "--save": RecordStore.SaveDir = v; break;
					case "--res": res = v; break;
					case "--dump": dumps.Add(int.Parse(v)); break;
					// after that frame the app goes to the background (OnSuspend) and comes back (OnResume) before the next
					case "--suspend": suspends.Add(int.Parse(v)); break;
					case "--log": kairo.common.cfg.Config.PRINT = UnityEngine.AndroidJNIHelper.debug = v == "on"; break;
					case "--surfaces": surfaces = v == "on"; break;
					// the maker's development build settings: the debug menu on the game screen's debug key (key mask 1)
					case "--debug-commands": kairo.common.cfg.Config.DEBUG_CMD_DEV = v == "on"; break;
					case "--seed": main.AppData.random_ = new Random(int.Parse(v)); break;
					case "--wait": {
						string[] p = v.Split(':');
						waits[int.Parse(p[0])] = int.Parse(p[1]);
						break;
					}
					case "--input": {
						string[] p = v.Split(':', 2);
						inputs[int.Parse(p[0])] = p[1];
						break;
					}
					case "--key": {
						string[] p = v.Split(':');
						int f = int.Parse(p[0]);
						keys[f] = (keys.TryGetValue(f, out int k) ? k : 0) | int.Parse(p[1]);
						break;
					}
					case "--touch": {
						string[] p = v.Split(':', ',');
						int f = int.Parse(p[0]);
						if (!touches.ContainsKey(f)) touches[f] = new List<int[]>();
						touches[f].Add(new int[] { int.Parse(p[1]), int.Parse(p[2]) });
						break;
					}
					default: throw new ArgumentException("unknown option " + args[i]);
				}
				i++;
			}
			RecordStore.ResDir = res ?? FindRes();

			var output = new StringBuilder();
			var app = new main.Main();
			app.HostCreate();
			var clock = System.Diagnostics.Stopwatch.StartNew();
			double last = 0;
			for (int frame = 1; frame <= frames && !app.IsTerminated(); frame++) {
				// as Unity: the real time since the last frame began
				double now = clock.Elapsed.TotalSeconds;
				UnityEngine.Time.deltaTime = (float)(now - last);
				last = now;
				Canvas.GetInstance().SetKeys(keys.TryGetValue(frame, out int k) ? k : 0);
				if (touches.TryGetValue(frame, out var list)) {
					foreach (int[] t in list) {
						Canvas.GetInstance().Touch(t[0], t[1]);
					}
				}
				if (inputs.TryGetValue(frame, out string typed)) {
					InputPanel.NextText = typed;
				}
				Graphics.DrawnStrings.Clear();
				app.HostFrame();
				foreach (string message in Dialog.Messages) {
					output.Append("dialog ").Append(frame).Append(": ").Append(message.Replace("\n", "\\n")).Append('\n');
				}
				Dialog.Messages.Clear();
				foreach (string file in kairo.unity.form.FormManagerBase.Captures) {
					output.Append("capture ").Append(frame).Append(": ").Append(file).Append('\n');
				}
				kairo.unity.form.FormManagerBase.Captures.Clear();
				if (dumps.Contains(frame) || frame == frames || app.IsTerminated()) {
					Dump(output, frame);
					if (surfaces) {
						DumpSurfaces(output);
					}
				}
				// a wait on a suspend frame passes in the background
				bool away = suspends.Contains(frame) && !app.IsTerminated();
				if (away) {
					output.Append("suspend ").Append(frame).Append('\n');
					app.HostSuspend();
				}
				if (waits.TryGetValue(frame, out int wait)) {
					System.Threading.Thread.Sleep(wait);
				}
				if (away) {
					app.HostResume();
					output.Append("resume ").Append(frame).Append('\n');
				}
			}
			app.HostDestroy();
			return output.ToString();
		}

		private static void Dump(StringBuilder output, int frame)
		{
			output.Append("frame ").Append(frame).Append('\n');
			var manager = form.FormManager.GetInstance();
			output.Append("forms:");
			for (int i = 0; i < manager.GetFormsNum(); i++) {
				output.Append(' ').Append(manager.GetForm(i).GetType().Name);
			}
			output.Append('\n');
			foreach (var s in Graphics.DrawnStrings) {
				output.Append(s.x).Append(',').Append(s.y).Append(": ").Append(s.text.Replace("\n", "\\n")).Append('\n');
			}
		}

		// the surfaces' layout (x,y wxh on the screen) and the touch effects alive (kind, where, age in ms)
		private static void DumpSurfaces(StringBuilder output)
		{
			var surfaces = new kairo.unity.surface.SurfaceBase[] { surface.SurfaceManager.view_, surface.SurfaceManager.gpad_, surface.SurfaceManager.gban_ };
			foreach (var s in surfaces) {
				if (s != null) {
					output.Append("surface ").Append(s.GetType().Name).Append(' ').Append(s.GetX()).Append(',').Append(s.GetY())
						.Append(' ').Append(s.GetWidth()).Append('x').Append(s.GetHeight()).Append('\n');
				}
			}
			var effects = surface.TouchEffectManager.GetInstance().effects;
			for (int i = 0; i < effects.Size(); i++) {
				surface.TouchEffect e = effects.ElementAt(i);
				output.Append("touch effect ").Append(e.id_).Append(" on ").Append(e.surface_.GetType().Name).Append(' ').Append((int)e.x_).Append(',').Append((int)e.y_)
					.Append(" age ").Append(java.lang.JSystem.CurrentTimeMillis() - e.time_).Append(" ms\n");
			}
		}

		// res/ beside the working folder, or beside the project the program was built from.
		private static string FindRes()
		{
			foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory }) {
				for (var dir = new DirectoryInfo(start); dir != null; dir = dir.Parent) {
					string path = Path.Combine(dir.FullName, "res");
					if (Directory.Exists(Path.Combine(path, "1"))) {
						return path;
					}
				}
			}
			return "res";
		}
	}
}
