// Stand-in for the kairo framework's java.lang emulation (boxed numbers, JString, JMath, JSystem, JThread, JRuntime, StringEx).
using System;
using System.Globalization;
using System.Text;

namespace java.lang
{
	public interface JRunnable
	{
		void Run();
	}

	public class JInteger
	{
		private int value_;

		public JInteger(int value) { value_ = value; }
		public int IntValue() { return value_; }

		public static int ParseInt(string s)
		{
			return int.Parse(s, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture);
		}

		public override bool Equals(object obj) { return obj is JInteger i && i.value_ == value_; }
		public override int GetHashCode() { return value_; }
		public override string ToString() { return value_.ToString(CultureInfo.InvariantCulture); }
	}

	public static class JLong
	{
		public static long ParseLong(string s)
		{
			return long.Parse(s, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture);
		}
	}

	public static class JShort
	{
		public static short ParseShort(string s)
		{
			return short.Parse(s, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture);
		}
	}

	public static class JFloat
	{
		public static float ParseFloat(string s)
		{
			s = s.Trim();
			if (s.EndsWith("f") || s.EndsWith("F") || s.EndsWith("d") || s.EndsWith("D")) s = s.Substring(0, s.Length - 1);
			return float.Parse(s, NumberStyles.Float, CultureInfo.InvariantCulture);
		}
	}

	public static class JString
	{
		public static string ValueOf(int v) { return v.ToString(CultureInfo.InvariantCulture); }
		public static string ValueOf(long v) { return v.ToString(CultureInfo.InvariantCulture); }
		public static string ValueOf(char v) { return v.ToString(); }
		public static string ValueOf(bool v) { return v ? "true" : "false"; }

		public static string ValueOf(float v)
		{
			string s = v.ToString("R", CultureInfo.InvariantCulture);
			return s.IndexOf('.') < 0 && s.IndexOf('E') < 0 && !float.IsNaN(v) && !float.IsInfinity(v) ? s + ".0" : s;
		}

		public static string ValueOf(object v) { return v == null ? "null" : v.ToString(); }

		// new String(bytes): the kairo data files are UTF-8
		public static string New(byte[] bytes) { return Encoding.UTF8.GetString(bytes); }
	}

	public static class StringEx
	{
		public static int Length(string s) { return s.Length; }

		// Java's substring(begin[, end]): end is an index, not a length
		public static string SubstringJ(string s, int begin) { return s.Substring(begin); }
		public static string SubstringJ(string s, int begin, int end) { return s.Substring(begin, end - begin); }
	}

	public static class JMath
	{
		public static int Abs(int v) { return Math.Abs(v); }
		public static long Abs(long v) { return Math.Abs(v); }
		public static float Abs(float v) { return Math.Abs(v); }
		public static double Abs(double v) { return Math.Abs(v); }
	}

	public static class JSystem
	{
		public static void Arraycopy(Array src, int srcPos, Array dest, int destPos, int length)
		{
			Array.Copy(src, srcPos, dest, destPos, length);
		}

		public static long CurrentTimeMillis() { return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(); }
	}

	public class JThread
	{
		private System.Threading.Thread thread_;

		public JThread(JRunnable runnable)
		{
			thread_ = new System.Threading.Thread(runnable.Run);
			thread_.IsBackground = true;
		}

		public void Start() { thread_.Start(); }
		public static void Sleep(long millis) { System.Threading.Thread.Sleep((int)millis); }
	}

	public class JRuntime
	{
		private static readonly JRuntime runtime_ = new JRuntime();

		public static JRuntime GetRuntime() { return runtime_; }
		public long TotalMemory() { return GC.GetGCMemoryInfo().TotalCommittedBytes; }
		public long FreeMemory() { return Math.Max(0, TotalMemory() - GC.GetTotalMemory(false)); }
	}
}

namespace java.lang
{
	// java.lang.Thread (kairo names it JThread)
	public class Thread : JThread
	{
		public Thread(JRunnable runnable) : base(runnable) {}
	}
}
