// Stand-in for the kairo framework's kairo.unity.util helpers (StringUtil, BitUtil, Language, Log, JarInflater, Property, SecureInt, SecureLong).
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;
using java.io;

namespace kairo.unity.util
{
	public static class StringUtil
	{
		// Splits at every separator and keeps empty fields (also trailing ones): "a\t\tb" -> {"a","","b"}, "" -> {""}.
		public static string[] Split(string s, string sep)
		{
			return s.Split(new string[] { sep }, StringSplitOptions.None);
		}

		// trim: trims each field; skipEmpty: drops empty fields; once: splits at the first separator only.
		public static string[] Split(string s, string sep, bool trim, bool skipEmpty, bool once)
		{
			string[] parts = once ? s.Split(new string[] { sep }, 2, StringSplitOptions.None) : Split(s, sep);
			List<string> ret = new List<string>();
			foreach (string p in parts)
			{
				string f = trim ? p.Trim() : p;
				if (skipEmpty && f.Length == 0) continue;
				ret.Add(f);
			}
			return ret.ToArray();
		}

		// Replaces <0>, <1>, ... with the tab-separated args; null args (no arguments) leave the text as it is.
		public static string Replace(string text, string args)
		{
			if (args == null) return text;
			string[] a = Split(args, "\t");
			for (int i = 0; i < a.Length; i++)
			{
				text = text.Replace("<" + i + ">", a[i]);
			}
			return text;
		}

		public static string Replace(string text, string from, string to)
		{
			return text.Replace(from, to);
		}

		// Pads str on the left with pad up to len characters ("7", 2, '0' -> "07").
		public static string FormatString(string str, int len, char pad)
		{
			return str.PadLeft(len, pad);
		}

		// The lines of a UTF-8 text file in the archive: empty lines and lines starting with '#' are skipped.
		// null when the archive has no such file.
		public static string[] LoadStringArray(JarInflater jar, string name)
		{
			byte[] data = jar.GetData(name);
			if (data == null) return null;
			string text = Encoding.UTF8.GetString(data);
			if (text.Length > 0 && text[0] == '\uFEFF') text = text.Substring(1);
			List<string> ret = new List<string>();
			foreach (string l in text.Split('\n'))
			{
				string line = l.EndsWith("\r") ? l.Substring(0, l.Length - 1) : l;
				if (line.Length == 0 || line.StartsWith("#")) continue;
				ret.Add(line);
			}
			return ret.ToArray();
		}
	}

	public static class BitUtil
	{
		public static bool Check(int v, int bits) { return (v & bits) != 0; }
		public static bool Check(long v, long bits) { return (v & bits) != 0; }
		public static int On(int v, int bits) { return v | bits; }
		public static long On(long v, long bits) { return v | bits; }
		public static int Off(int v, int bits) { return v & ~bits; }
		public static long Off(long v, long bits) { return v & ~bits; }
	}

	// The text tables: each row is {Japanese source, English, ...}, the column index is the language number.
	public static class Language
	{
		public const int JAPANESE = 0;
		public const int ENGLISH = 1;
		private static readonly string[] CODES = { "ja-JP", "en-US" };
		private static int lang_ = JAPANESE;
		private static Dictionary<string, string[]> text_ = new Dictionary<string, string[]>();
		private static Dictionary<string, string[]> softLabel_ = new Dictionary<string, string[]>();

		// The host picks the language (JAPANESE / ENGLISH).
		public static void Set(int lang) { lang_ = lang; }
		public static int Get() { return lang_; }
		public static string GetLanguageCode() { return CODES[lang_]; }
		public static bool Japanese() { return lang_ == JAPANESE; }
		public static bool English() { return lang_ == ENGLISH; }

		public static void SetTextTable(string[][] table) { text_ = ToMap(table); }
		public static void SetSoftLabelTable(string[][] table) { softLabel_ = ToMap(table); }

		private static Dictionary<string, string[]> ToMap(string[][] table)
		{
			Dictionary<string, string[]> map = new Dictionary<string, string[]>();
			foreach (string[] row in table)
			{
				if (row.Length > 0) map[row[0]] = row;
			}
			return map;
		}

		private static string Find(Dictionary<string, string[]> map, string s)
		{
			string[] row;
			if (s != null && map.TryGetValue(s, out row) && lang_ < row.Length && row[lang_].Length > 0) return row[lang_];
			return null;
		}

		// The translation of s for the current language; with fallback, s itself when the tables have none (else null).
		public static string TranslateText(string s, bool fallback)
		{
			string t = lang_ == JAPANESE ? s : (Find(text_, s) ?? Find(softLabel_, s));
			return t != null || !fallback ? t : s;
		}

		public static string LT(string s) { return TranslateText(s, true); }

		// Translates, then fills <0>,<1>... with the tab-separated args (an empty args string leaves the marks).
		public static string LT(string s, string args)
		{
			string t = LT(s);
			return args == null || args.Length == 0 ? t : StringUtil.Replace(t, args);
		}

		// A single non-string argument (a number) fills <0>.
		public static string LT(string s, object arg)
		{
			return LT(s, System.Convert.ToString(arg, System.Globalization.CultureInfo.InvariantCulture));
		}
	}

	public static class Log
	{
		// the log is the release build's: written only when Config.PRINT is on
		public static void Info(object msg) { Println(msg); }

		public static void Info(object msg, Exception e)
		{
			Println(msg);
			if (e != null) Println(e);
		}

		public static void Println(object msg)
		{
			if (kairo.common.cfg.Config.PRINT) System.Console.Error.WriteLine(msg);
		}
	}

	// A jar (ZIP archive) held in memory.
	public class JarInflater
	{
		private ZipArchive zip_;

		public JarInflater(byte[] data)
		{
			zip_ = new ZipArchive(new MemoryStream(data), ZipArchiveMode.Read);
		}

		// The bytes of the named entry, or null when there is none.
		public byte[] GetData(string name)
		{
			ZipArchiveEntry e = zip_.GetEntry(name);
			if (e == null) return null;
			using (Stream s = e.Open())
			{
				MemoryStream m = new MemoryStream();
				s.CopyTo(m);
				return m.ToArray();
			}
		}

		public InputStream GetInputStream(string name)
		{
			byte[] data = GetData(name);
			return data == null ? null : new ByteArrayInputStream(data);
		}

		public void Close()
		{
			if (zip_ != null) zip_.Dispose();
			zip_ = null;
		}
	}

	// A save object: sub-properties, ints, longs, strings and byte blobs, built from default arrays.
	// ToByteArray/Load is a big-endian binary round trip; fields missing from a loaded blob keep their defaults.
	public class Property
	{
		public Property[] pros;
		public int[] ints;
		public long[] lngs;
		public string[] strs;
		public byte[][] bins;
		private Property[] defP_;
		private int[] defI_;
		private long[] defL_;
		private string[] defS_;
		private byte[][] defB_;

		public Property(Property[] defP, int[] defI, long[] defL, string[] defS, byte[][] defB)
		{
			defP_ = defP ?? new Property[0];
			defI_ = defI ?? new int[0];
			defL_ = defL ?? new long[0];
			defS_ = defS ?? new string[0];
			defB_ = defB ?? new byte[0][];
			Reset();
		}

		private void Reset()
		{
			pros = new Property[defP_.Length];
			for (int i = 0; i < pros.Length; i++)
			{
				Property d = defP_[i];
				pros[i] = d == null ? null : new Property(d.defP_, d.defI_, d.defL_, d.defS_, d.defB_);
			}
			ints = (int[])defI_.Clone();
			lngs = (long[])defL_.Clone();
			strs = (string[])defS_.Clone();
			bins = (byte[][])defB_.Clone();
		}

		public byte[] ToByteArray()
		{
			MemoryStream m = new MemoryStream();
			BinaryWriter w = new BinaryWriter(m);
			WriteInt(w, pros.Length);
			foreach (Property p in pros) WriteBytes(w, p == null ? null : p.ToByteArray());
			WriteInt(w, ints.Length);
			foreach (int v in ints) WriteInt(w, v);
			WriteInt(w, lngs.Length);
			foreach (long v in lngs)
			{
				WriteInt(w, (int)(v >> 32));
				WriteInt(w, (int)v);
			}
			WriteInt(w, strs.Length);
			foreach (string s in strs) WriteBytes(w, s == null ? null : Encoding.UTF8.GetBytes(s));
			WriteInt(w, bins.Length);
			foreach (byte[] b in bins) WriteBytes(w, b);
			w.Flush();
			return m.ToArray();
		}

		public void Load(byte[] data)
		{
			Reset();
			BinaryReader r = new BinaryReader(new MemoryStream(data));
			int n = ReadInt(r);
			Grow(ref pros, n);
			for (int i = 0; i < n; i++)
			{
				byte[] b = ReadBytes(r);
				if (b == null)
				{
					pros[i] = null;
					continue;
				}
				if (pros[i] == null) pros[i] = new Property(null, null, null, null, null);
				pros[i].Load(b);
			}
			n = ReadInt(r);
			Grow(ref ints, n);
			for (int i = 0; i < n; i++) ints[i] = ReadInt(r);
			n = ReadInt(r);
			Grow(ref lngs, n);
			for (int i = 0; i < n; i++) lngs[i] = ((long)ReadInt(r) << 32) | (uint)ReadInt(r);
			n = ReadInt(r);
			Grow(ref strs, n);
			for (int i = 0; i < n; i++)
			{
				byte[] b = ReadBytes(r);
				strs[i] = b == null ? null : Encoding.UTF8.GetString(b);
			}
			n = ReadInt(r);
			Grow(ref bins, n);
			for (int i = 0; i < n; i++) bins[i] = ReadBytes(r);
		}

		private static void Grow<T>(ref T[] a, int n)
		{
			if (n < 0) throw new IOException("broken property");
			if (a.Length < n) Array.Resize(ref a, n);
		}

		private static void WriteInt(BinaryWriter w, int v)
		{
			w.Write((byte)(v >> 24));
			w.Write((byte)(v >> 16));
			w.Write((byte)(v >> 8));
			w.Write((byte)v);
		}

		private static int ReadInt(BinaryReader r)
		{
			byte[] b = r.ReadBytes(4);
			if (b.Length < 4) throw new EndOfStreamException();
			return (b[0] << 24) | (b[1] << 16) | (b[2] << 8) | b[3];
		}

		// length (-1 = null) and the bytes
		private static void WriteBytes(BinaryWriter w, byte[] b)
		{
			WriteInt(w, b == null ? -1 : b.Length);
			if (b != null) w.Write(b);
		}

		private static byte[] ReadBytes(BinaryReader r)
		{
			int len = ReadInt(r);
			if (len < 0) return null;
			byte[] b = r.ReadBytes(len);
			if (b.Length < len) throw new EndOfStreamException();
			return b;
		}
	}

	// Values kept masked in memory (against memory editors); Get() gives the plain value.
	public class SecureInt
	{
		private readonly int mask_ = Environment.TickCount;
		private readonly int value_;

		public SecureInt(int value) { value_ = value ^ mask_; }
		public int Get() { return value_ ^ mask_; }
	}

	public class SecureLong
	{
		private readonly long mask_ = ((long)Environment.TickCount << 32) ^ 0x5A5A5A5A;
		private readonly long value_;

		public SecureLong(long value) { value_ = value ^ mask_; }
		public long Get() { return value_ ^ mask_; }
	}
}
