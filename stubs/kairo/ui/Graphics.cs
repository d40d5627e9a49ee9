// Stand-in for the kairo framework's drawing layer (Graphics, Matrix, Font, Image, TextLayout, Balloon): draws nothing, keeps the strings drawn and the state read back.
using System;
using System.Collections.Generic;
using kairo.unity.graphics;

namespace kairo.unity.ui
{
	public class Graphics
	{
		// every string drawn since the host last cleared the list: (text, x, y) after the origin/matrix translation
		public static List<(string text, int x, int y)> DrawnStrings = new List<(string text, int x, int y)>();

		private static float imageExpand_;
		private static bool autoTextLayout_;
		private static float outlineWidth_;

		private int color_;
		private int renderMode_, renderSrc_ = 255, renderDst_;
		private int flipMode_;
		private bool linearFilter_;
		private int originX_, originY_;
		private readonly List<int[]> originStack_ = new List<int[]>();
		private readonly List<int[]> localCoordStack_ = new List<int[]>();
		private int[] clip_;
		private readonly List<int[]> clipStack_ = new List<int[]>();
		private int[] imageClip_;
		private readonly List<int[]> imageClipStack_ = new List<int[]>();
		private Matrix matrix_ = new Matrix();
		private readonly List<Matrix> localMatrix_ = new List<Matrix>();
		private Font font_ = new Font();
		private readonly List<Font> fontStack_ = new List<Font>();
		private readonly List<int[]> blendStack_ = new List<int[]>();
		private int[] blend_;
		private bool sharpness_;
		private int cameraDepth_;
		private int clearColor_;
		private readonly MeshManager meshManager_ = new MeshManager();

		public Graphics()
		{
		}

		// back to the state of a fresh frame
		public void Reset()
		{
			color_ = 0;
			renderMode_ = 0; renderSrc_ = 255; renderDst_ = 0;
			flipMode_ = 0;
			originX_ = originY_ = 0;
			originStack_.Clear();
			localCoordStack_.Clear();
			clip_ = null; clipStack_.Clear();
			imageClip_ = null; imageClipStack_.Clear();
			matrix_ = new Matrix();
			localMatrix_.Clear();
			font_ = new Font();
			fontStack_.Clear();
			blend_ = null; blendStack_.Clear();
		}

		public static int GetColorOfRGB(int r, int g, int b)
		{
			return unchecked((int)0xFF000000) | (r & 0xFF) << 16 | (g & 0xFF) << 8 | (b & 0xFF);
		}

		public static void SetImageExpand(float expand) { imageExpand_ = expand; }
		public static void SetAutoTextLayout(bool enable) { autoTextLayout_ = enable; }
		public static void SetOutlineWidth(float width) { outlineWidth_ = width; }

		// color / modes
		public void SetColor(int color) { color_ = color; }
		public void SetColor(int r, int g, int b) { color_ = GetColorOfRGB(r, g, b); }
		public void SetRenderMode(int mode, int src, int dst) { renderMode_ = mode; renderSrc_ = src; renderDst_ = dst; }
		public void SetFlipMode(int mode) { flipMode_ = mode; }
		public void LinearFilter(bool enable) { linearFilter_ = enable; }
		public bool IsLinearFilter() { return linearFilter_; }
		public void SetSharpnessEnable(bool enable) { sharpness_ = enable; }
		public void SetSharpnessEnable(bool enable, int a, int b, int c) { sharpness_ = enable; }
		public void SetCameraDepth(int depth) { cameraDepth_ = depth; }
		public void GLClear(bool depth, bool color, bool stencil, int clearColor) { clearColor_ = clearColor; }
		public void PushBlendMode(int mode, int r, int g, int b, int a)
		{
			blendStack_.Add(blend_);
			blend_ = new int[] { mode, r, g, b, a };
		}
		public void PopBlendMode()
		{
			blend_ = blendStack_[blendStack_.Count - 1];
			blendStack_.RemoveAt(blendStack_.Count - 1);
		}
		public MeshManager GetMeshManager() { return meshManager_; }

		// origin
		public int GetOriginX() { return originX_; }
		public int GetOriginY() { return originY_; }
		public void SetOrigin(int x, int y) { originX_ = x; originY_ = y; }
		public void PushOrigin(int x, int y, bool absolute)
		{
			originStack_.Add(new int[] { originX_, originY_ });
			if (absolute) { originX_ = x; originY_ = y; } else { originX_ += x; originY_ += y; }
		}
		public void PopOrigin()
		{
			int[] o = originStack_[originStack_.Count - 1];
			originStack_.RemoveAt(originStack_.Count - 1);
			originX_ = o[0]; originY_ = o[1];
		}
		public void BeginLocalCoordination(ref int x, ref int y)
		{
			localCoordStack_.Add(new int[] { originX_, originY_, originStack_.Count });
		}
		public void EndLocalCoordination()
		{
			int[] s = localCoordStack_[localCoordStack_.Count - 1];
			localCoordStack_.RemoveAt(localCoordStack_.Count - 1);
			originX_ = s[0]; originY_ = s[1];
			originStack_.RemoveRange(s[2], originStack_.Count - s[2]);
		}

		// clip: {x, y, w, h}; null = whole surface
		public int[] GetClip() { return clip_ == null ? null : (int[])clip_.Clone(); }
		public void SetClip(float x, float y, float w, float h) { clip_ = new int[] { (int)x, (int)y, (int)w, (int)h }; }
		public void ClearClip() { clip_ = null; clipStack_.Clear(); }
		public void ClipRect(float x, float y, float w, float h) { ClipRect(x, y, w, h, true); }
		public void ClipRect(float x, float y, float w, float h, bool push)
		{
			if (push) clipStack_.Add(clip_);
			clip_ = Intersect(clip_, new int[] { (int)x, (int)y, (int)w, (int)h });
		}
		public void PopClip()
		{
			if (clipStack_.Count == 0) { clip_ = null; return; }
			clip_ = clipStack_[clipStack_.Count - 1];
			clipStack_.RemoveAt(clipStack_.Count - 1);
		}
		public void SetImageClip(float x, float y, float w, float h) { imageClip_ = new int[] { (int)x, (int)y, (int)w, (int)h }; }
		public void ClearImageClip() { imageClip_ = null; imageClipStack_.Clear(); }
		public void PushImageClip(float x, float y, float w, float h)
		{
			imageClipStack_.Add(imageClip_);
			imageClip_ = Intersect(imageClip_, new int[] { (int)x, (int)y, (int)w, (int)h });
		}
		public void PopImageClip()
		{
			if (imageClipStack_.Count == 0) { imageClip_ = null; return; }
			imageClip_ = imageClipStack_[imageClipStack_.Count - 1];
			imageClipStack_.RemoveAt(imageClipStack_.Count - 1);
		}
		private static int[] Intersect(int[] a, int[] b)
		{
			if (a == null) return b;
			int l = Math.Max(a[0], b[0]), t = Math.Max(a[1], b[1]);
			int r = Math.Min(a[0] + a[2], b[0] + b[2]), bo = Math.Min(a[1] + a[3], b[1] + b[3]);
			return new int[] { l, t, Math.Max(0, r - l), Math.Max(0, bo - t) };
		}

		// matrix: the base matrix (Set/GetMatrix) times the pushed local matrices
		public void SetMatrix(Matrix m) { matrix_ = m == null ? new Matrix() : new Matrix(m); }
		public Matrix GetMatrix(Matrix dst)
		{
			if (dst == null) return new Matrix(matrix_);
			dst.Set(matrix_);
			return dst;
		}
		public void PushMatrix(Matrix m)
		{
			Matrix top = localMatrix_.Count == 0 ? new Matrix() : new Matrix(localMatrix_[localMatrix_.Count - 1]);
			top.Concat(m);
			localMatrix_.Add(top);
		}
		public void PopMatrix() { localMatrix_.RemoveAt(localMatrix_.Count - 1); }
		public void ClearLocalMatrix() { localMatrix_.Clear(); }

		private void Record(string text, float x, float y)
		{
			if (localMatrix_.Count > 0) localMatrix_[localMatrix_.Count - 1].Apply(x, y, out x, out y);
			matrix_.Apply(x, y, out x, out y);
			DrawnStrings.Add((text, (int)Math.Round(x) + originX_, (int)Math.Round(y) + originY_));
		}

		// font
		public Font GetFont() { return font_; }
		public Font GetFont(Font dst)
		{
			if (dst == null) return new Font(font_);
			dst.SetSize(font_.GetSize(), false);
			return dst;
		}
		public void SetFont(Font f) { font_ = f; }
		public void PushFont(int size)
		{
			fontStack_.Add(font_);
			font_ = new Font(size);
		}
		public void PopFont()
		{
			font_ = fontStack_[fontStack_.Count - 1];
			fontStack_.RemoveAt(fontStack_.Count - 1);
		}
		public int StringWidth(string s) { return Font.StringWidth(s, font_.GetSize()); }

		// text
		public void DrawString(string s, float x, float y) { Record(s, x, y); }
		public void DrawString(long value, float x, float y) { Record(value.ToString(), x, y); }
		public void DrawString(long value, float x, float y, int anchor) { Record(value.ToString(), x, y); }
		public void DrawString(string s, float x, float y, int anchor) { Record(s, x, y); }
		public void DrawString(string s, float x, float y, int anchor, int color) { color_ = color; Record(s, x, y); }
		public void DrawString(Font f, string s, float x, float y) { Record(s, x, y); }
		public void DrawString(Font f, string s, float x, float y, int anchor) { Record(s, x, y); }
		public void DrawString(Font f, string s, float x, float y, int anchor, int color) { color_ = color; Record(s, x, y); }
		public void DrawStringBold(string s, float x, float y, int anchor) { Record(s, x, y); }
		public void DrawStringBold(string s, float x, float y, int outlineColor, int anchor) { Record(s, x, y); }

		// shapes and images: nothing to draw
		public void FillRect(float x, float y, float w, float h) { }
		public void DrawRect(float x, float y, float w, float h) { }
		public void DrawRect2(float x, float y, float w, float h) { }
		public void DrawLine(float x1, float y1, float x2, float y2, float width) { }
		public void FillArc(float x, float y, float w, float h, float start, float arc) { }
		public void DrawArc2(float x, float y, float w, float h, float start, float arc) { }
		public void DrawImage(Image img, float x, float y, float sx, float sy, float sw, float sh) { }
		public void DrawScaledImage(Image img, float x, float y, float w, float h, float sx, float sy, float sw, float sh) { }
	}

	// blend modes of SetRenderMode
	public static class RenderMode
	{
		public const int NORMAL = 0;
		public const int SCREEN = 1;
	}

	// 2D affine matrix: x' = a*x + c*y + tx, y' = b*x + d*y + ty
	public class Matrix
	{
		private float a_ = 1, b_, c_, d_ = 1, tx_, ty_;

		public Matrix()
		{
		}

		public Matrix(Matrix m)
		{
			Set(m);
		}

		public void Set(Matrix m)
		{
			a_ = m.a_; b_ = m.b_; c_ = m.c_; d_ = m.d_; tx_ = m.tx_; ty_ = m.ty_;
		}

		private static Matrix Of(float a, float b, float c, float d, float tx, float ty)
		{
			Matrix m = new Matrix();
			m.a_ = a; m.b_ = b; m.c_ = c; m.d_ = d; m.tx_ = tx; m.ty_ = ty;
			return m;
		}

		// this = this * m (m is applied first)
		public void Concat(Matrix m)
		{
			float a = a_ * m.a_ + c_ * m.b_, b = b_ * m.a_ + d_ * m.b_;
			float c = a_ * m.c_ + c_ * m.d_, d = b_ * m.c_ + d_ * m.d_;
			float tx = a_ * m.tx_ + c_ * m.ty_ + tx_, ty = b_ * m.tx_ + d_ * m.ty_ + ty_;
			a_ = a; b_ = b; c_ = c; d_ = d; tx_ = tx; ty_ = ty;
		}

		// this = m * this (m is applied after)
		private Matrix Post(Matrix m)
		{
			Matrix r = new Matrix(m);
			r.Concat(this);
			Set(r);
			return this;
		}

		public void Apply(float x, float y, out float rx, out float ry)
		{
			rx = a_ * x + c_ * y + tx_;
			ry = b_ * x + d_ * y + ty_;
		}

		public Matrix PostScale(float sx, float sy, float px, float py) { return Post(ScaleTemporary(sx, sy, px, py)); }
		public Matrix PostTranslate(float dx, float dy) { return Post(Translate(dx, dy)); }

		public static Matrix Translate(float x, float y) { return Of(1, 0, 0, 1, x, y); }
		public static Matrix TranslateTemporary(float x, float y) { return Translate(x, y); }
		public static Matrix ScaleTemporary(float sx, float sy, float px, float py) { return Of(sx, 0, 0, sy, px - sx * px, py - sy * py); }
		public static Matrix Rotate(float degrees, float px, float py)
		{
			double r = degrees * Math.PI / 180;
			float cos = (float)Math.Cos(r), sin = (float)Math.Sin(r);
			return Of(cos, sin, -sin, cos, px - cos * px + sin * py, py - sin * px - cos * py);
		}
	}

	public class Font
	{
		private int size_ = 12;

		public Font()
		{
		}

		public Font(int size)
		{
			size_ = size;
		}

		public Font(Font f)
		{
			size_ = f.size_;
		}

		public void SetSize(int size, bool scaled) { size_ = size; }
		public int GetSize() { return size_; }
		public int GetHeight() { return size_; }

		// half-width characters (ASCII, half-width kana) take half the font size
		public static int CharWidth(char ch, int size)
		{
			return ch < 0x80 || (ch >= 0xFF61 && ch <= 0xFF9F) ? size / 2 : size;
		}

		public static int StringWidth(string s, int size)
		{
			int w = 0;
			foreach (char ch in s) w += CharWidth(ch, size);
			return w;
		}
	}

	// a blank image of a given size (the art is missing)
	public class Image
	{
		public enum Format { ARGB32, RGB24, RGB565, ARGB4444, Format565 = RGB565 }
		public enum Filter { POINT, NEAREST = POINT, FilterNew }

		private readonly int width_, height_;

		public Image(int width, int height)
		{
			width_ = width;
			height_ = height;
		}

		public int GetWidth() { return width_; }
		public int GetHeight() { return height_; }
	}

	// text box: wraps the text to its width and reveals it character by character (speed/1000 characters a frame)
	public class TextLayout
	{
		private string text_ = "";
		private float width_, height_;
		private int lineSpace_;
		private int fontSize_ = new Font().GetSize();
		private int color_;
		private int anchor_;
		private int speed_ = 1000;
		private int shown_;
		private int checkSize_;
		private readonly bool wrap_ = true, scroll_;

		public TextLayout()
		{
		}

		public TextLayout(bool wrap, bool scroll)
		{
			wrap_ = wrap;
			scroll_ = scroll;
		}

		public void SetSize(float width, float height) { width_ = width; height_ = height; }
		public void SetLineSpace(int space) { lineSpace_ = space; }
		public void SetFontSize(int size) { fontSize_ = size; }
		public void SetColor(int color) { color_ = color; }
		public void SetAnchor(int anchor) { anchor_ = anchor; }
		public void SetSpeed(int speed) { speed_ = speed; }
		public void SetTextCheckSize(int size) { checkSize_ = size; }
		public void SetText(string text)
		{
			text_ = text ?? "";
			shown_ = 0;
		}
		public void Flush() { shown_ = text_.Length; }
		public void Frame() { shown_ = Math.Min(text_.Length, shown_ + Math.Max(1, speed_ / 1000)); }
		public bool IsEnd() { return shown_ >= text_.Length; }
		public int GetHeight() { return Wrap(text_, wrap_ ? width_ : 0, fontSize_).Count * (fontSize_ + lineSpace_); }

		public void Draw(Graphics g, float x, float y) { Draw(g, x, y, 0); }

		public void Draw(Graphics g, float x, float y, int scrollY)
		{
			List<string> lines = Wrap(text_.Substring(0, shown_), wrap_ ? width_ : 0, fontSize_);
			int lineH = fontSize_ + lineSpace_;
			for (int i = 0; i < lines.Count; i++)
			{
				int ly = i * lineH - scrollY;
				if (ly < 0 || (height_ > 0 && ly >= height_)) continue;
				g.DrawString(lines[i], x, y + ly);
			}
		}

		private static List<string> Wrap(string text, float width, int size)
		{
			List<string> lines = new List<string>();
			foreach (string para in text.Split('\n'))
			{
				int start = 0, w = 0;
				for (int i = 0; i < para.Length; i++)
				{
					int cw = Font.CharWidth(para[i], size);
					if (width > 0 && w + cw > width && i > start)
					{
						lines.Add(para.Substring(start, i - start));
						start = i;
						w = 0;
					}
					w += cw;
				}
				lines.Add(para.Substring(start));
			}
			return lines;
		}

		// one-shot drawing of a text (in a box)
		public static void Draw(Graphics g, string text, float x, float y, int color, int anchor)
		{
			g.DrawString(text, x, y, anchor);
		}

		public static void Draw(Graphics g, string text, float x, float y, float w, float h, int color)
		{
			g.DrawString(text, x, y);
		}

		public static void Draw(Graphics g, string text, float x, float y, float w, float h, int color, int lineSpace, int anchor)
		{
			g.DrawString(text, x, y, anchor);
		}

		public static void Draw(Font font, Graphics g, string text, float x, float y, float w, float h, int color, int lineSpace, int anchor)
		{
			g.DrawString(font, text, x, y, anchor);
		}
	}

	// speech balloon with a text
	public class Balloon
	{
		private readonly string text_;
		private readonly int color_;

		public Balloon(string text, int color)
		{
			text_ = text;
			color_ = color;
		}

		public void Draw(Graphics g, float x, float y)
		{
			g.DrawString(text_, x, y);
		}
	}
}
