// Stand-in for the kairo framework's java.io emulation (InputStream, OutputStream and the byte-array streams).
using System;
using System.IO;

namespace java.io
{
	public abstract class InputStream
	{
		// one byte 0..255, or -1 at the end
		public abstract int Read();

		public virtual int Read(byte[] b, int off, int len)
		{
			int n = 0;
			while (n < len)
			{
				int c = Read();
				if (c < 0) break;
				b[off + n++] = (byte)c;
			}
			return n == 0 && len > 0 ? -1 : n;
		}

		public virtual long Skip(long n)
		{
			long i = 0;
			while (i < n && Read() >= 0) i++;
			return i;
		}

		public virtual int Available() { return 0; }
		public virtual void Close() {}
	}

	public abstract class OutputStream
	{
		public abstract void Write(int b);

		public virtual void Write(byte[] b, int off, int len)
		{
			for (int i = 0; i < len; i++) Write(b[off + i]);
		}

		public void Write(byte[] b) { Write(b, 0, b.Length); }
		public virtual void Flush() {}
		public virtual void Close() {}
	}

	public class ByteArrayInputStream : InputStream
	{
		private byte[] buf_;
		private int pos_;
		private int count_;

		public ByteArrayInputStream(byte[] buf)
		{
			buf_ = buf;
			count_ = buf.Length;
		}

		public override int Read() { return pos_ < count_ ? buf_[pos_++] : -1; }

		public override int Read(byte[] b, int off, int len)
		{
			if (pos_ >= count_) return -1;
			int n = Math.Min(len, count_ - pos_);
			Array.Copy(buf_, pos_, b, off, n);
			pos_ += n;
			return n;
		}

		public override long Skip(long n)
		{
			long k = Math.Max(0, Math.Min(n, count_ - pos_));
			pos_ += (int)k;
			return k;
		}

		public override int Available() { return count_ - pos_; }
	}

	public class ByteArrayOutputStream : OutputStream
	{
		private MemoryStream buf_ = new MemoryStream();

		public override void Write(int b) { buf_.WriteByte((byte)b); }
		public override void Write(byte[] b, int off, int len) { buf_.Write(b, off, len); }
		public byte[] ToByteArray() { return buf_.ToArray(); }
	}
}
