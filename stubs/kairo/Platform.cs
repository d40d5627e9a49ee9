// Stand-in for the kairo framework's network and native bridges (kairo.unity.io.Http, kairo.unity.native.KairoPlugin).
using System.IO;

namespace kairo.unity.io
{
	// Its only user (main/AppData.Events.cs) imports kairo.unity.io, not kairo.unity.net.
	// The registration / high-score server is not reachable: every request is refused with an IOException,
	// which the callers handle as a communication error.
	public static class Http
	{
		private static string errorText_;

		public static byte[] Connect(string url, byte[] data, bool post)
		{
			errorText_ = null;
			throw new IOException("connection refused: " + url);
		}

		// The error message sent by the server, or null (the callers then show their own text).
		public static string GetErrorText()
		{
			return errorText_;
		}
	}
}

// Declared (empty) so the files' `using kairo.unity.net;` resolve.
namespace kairo.unity.net
{
}

namespace kairo.unity.native
{
	// Device preferences, one file per key under <SaveDir>/prefs.
	public static class KairoPlugin
	{
		private static string PrefPath(string key)
		{
			return Path.Combine(kairo.unity.io.RecordStore.SaveDir, "prefs", key);
		}

		public static byte[] GetPreference(string key)
		{
			string path = PrefPath(key);
			return File.Exists(path) ? File.ReadAllBytes(path) : null;
		}

		public static void SetPreference(string key, byte[] value)
		{
			Directory.CreateDirectory(Path.GetDirectoryName(PrefPath(key)));
			File.WriteAllBytes(PrefPath(key), value);
		}

		// The desktop host draws everything at full quality.
		public static bool IsWeakDrawDevice()
		{
			return false;
		}
	}
}
