// Stand-in for the kairo framework's stream and collection helpers (kairo.unity.util StreamUtil, JTool, FastVector; kairo.common.util Arrays).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using java.io;

namespace kairo.unity.util
{
	// Big-endian reads and writes, like Java's DataInputStream / DataOutputStream.
	public static class StreamUtil
	{
		private static int ReadU8(InputStream s)
		{
			int c = s.Read();
			if (c < 0) throw new EndOfStreamException();
			return c;
		}

		public static sbyte ReadByte(InputStream s) { return (sbyte)ReadU8(s); }
		public static bool ReadBoolean(InputStream s) { return ReadU8(s) != 0; }
		public static short ReadShort(InputStream s) { return (short)((ReadU8(s) << 8) | ReadU8(s)); }

		public static int ReadInt(InputStream s)
		{
			return (ReadU8(s) << 24) | (ReadU8(s) << 16) | (ReadU8(s) << 8) | ReadU8(s);
		}

		public static long ReadLong(InputStream s)
		{
			long high = ReadInt(s);
			return (high << 32) | (uint)ReadInt(s);
		}

		public static float ReadFloat(InputStream s) { return BitConverter.Int32BitsToSingle(ReadInt(s)); }

		// u16 byte length, then UTF-8 (like writeUTF)
		public static string ReadString(InputStream s)
		{
			int len = (ReadU8(s) << 8) | ReadU8(s);
			byte[] b = new byte[len];
			for (int i = 0; i < len; i++) b[i] = (byte)ReadU8(s);
			return Encoding.UTF8.GetString(b);
		}

		// all the bytes left in the stream
		public static byte[] Read(InputStream s) { return Read(s, false); }

		public static byte[] Read(InputStream s, bool close)
		{
			MemoryStream ms = new MemoryStream();
			byte[] buf = new byte[4096];
			int n;
			while ((n = s.Read(buf, 0, buf.Length)) > 0) ms.Write(buf, 0, n);
			if (close) s.Close();
			return ms.ToArray();
		}

		public static void WriteByte(OutputStream s, int v) { s.Write(v & 0xff); }
		public static void WriteBoolean(OutputStream s, bool v) { s.Write(v ? 1 : 0); }

		public static void WriteShort(OutputStream s, int v)
		{
			s.Write((v >> 8) & 0xff);
			s.Write(v & 0xff);
		}

		public static void WriteInt(OutputStream s, int v)
		{
			s.Write((v >> 24) & 0xff);
			s.Write((v >> 16) & 0xff);
			s.Write((v >> 8) & 0xff);
			s.Write(v & 0xff);
		}

		public static void WriteLong(OutputStream s, long v)
		{
			WriteInt(s, (int)(v >> 32));
			WriteInt(s, (int)v);
		}

		public static void WriteFloat(OutputStream s, float v) { WriteInt(s, BitConverter.SingleToInt32Bits(v)); }

		public static void WriteString(OutputStream s, string v)
		{
			byte[] b = Encoding.UTF8.GetBytes(v);
			WriteShort(s, b.Length);
			s.Write(b, 0, b.Length);
		}
	}

	public static class JTool
	{
		// new int[2][3] in Java: a jagged array of type T with the given sizes
		public static T MakeArray<T>(int[] sizes)
		{
			return (T)(object)Make(typeof(T), sizes, 0);
		}

		private static Array Make(Type type, int[] sizes, int depth)
		{
			Type elem = type.GetElementType();
			Array a = Array.CreateInstance(elem, sizes[depth]);
			if (depth + 1 < sizes.Length && elem.IsArray)
			{
				for (int i = 0; i < sizes[depth]; i++) a.SetValue(Make(elem, sizes, depth + 1), i);
			}
			return a;
		}
	}

	// A list that keeps its storage when cleared (RemoveAllElementsKeep).
	public class FastVector : IEnumerable
	{
		protected List<object> items_ = new List<object>();

		public int Size() { return items_.Count; }
		public bool IsEmpty() { return items_.Count == 0; }
		public void AddElement(object obj) { items_.Add(obj); }
		public object ElementAt(int index) { return items_[index]; }
		public void InsertElementAt(object obj, int index) { items_.Insert(index, obj); }
		public void RemoveElementAt(int index) { items_.RemoveAt(index); }
		public bool RemoveElement(object obj) { return items_.Remove(obj); }
		public void RemoveAllElements() { items_ = new List<object>(); }
		public void RemoveAllElementsKeep() { items_.Clear(); }
		public bool Contains(object obj) { return items_.Contains(obj); }
		public IEnumerator GetEnumerator() { return items_.GetEnumerator(); }
	}

	public class FastVector<T> : FastVector
	{
		public void Add(T obj) { items_.Add(obj); }
		public new T ElementAt(int index) { return (T)items_[index]; }
	}
}

namespace kairo.common.util
{
	// java.util.Arrays counterpart; the game only names it through an alias.
	public static class Arrays
	{
	}
}
