// Stand-in for the kairo framework's maths (kairo.unity.graph.Graph, kairo.unity.math.KairoMath, kairo.unity.m3d4.util3d Vector3D/FastMath).
using System;
using kairo.unity.m3d4.util3d;

namespace kairo.unity.graph
{
	public static class Graph
	{
		// Eased value from start to end at time t of duration (t is clamped to 0..duration).
		// ease is -100..100: 0 linear, >0 slows down towards the end (ease-out), <0 starts slowly (ease-in);
		// the curve is r + ease/100 * r * (1 - r) with r = t / duration. Without ease: linear.
		private static double Ease(double start, double end, double duration, double t, double ease)
		{
			if (t <= 0) return start;
			if (t >= duration) return end;
			double r = t / duration;
			r += ease / 100 * r * (1 - r);
			return start + (end - start) * r;
		}

		public static float Easing(float start, float end, float duration, float t, float ease)
		{
			return (float)Ease(start, end, duration, t, ease);
		}

		public static int Easing(int start, int end, int duration, int t, int ease)
		{
			return (int)Ease(start, end, duration, t, ease);
		}

		public static int Easing(int start, int end, int duration, int t)
		{
			return (int)Ease(start, end, duration, t, 0);
		}

		public static long Easing(long start, long end, long duration, long t)
		{
			return (long)Ease(start, end, duration, t, 0);
		}

		// Point of the quadratic Bezier curve p1-p2-p3 at t (0..4096) into result {x, y} (a new int[2] when null).
		public static int[] Bezier(int x1, int y1, int x2, int y2, int x3, int y3, int t, int[] result)
		{
			if (result == null) result = new int[2];
			long u = 4096 - t;
			result[0] = (int)((u * u * x1 + 2 * u * t * x2 + (long)t * t * x3) >> 24);
			result[1] = (int)((u * u * y1 + 2 * u * t * y2 + (long)t * t * y3) >> 24);
			return result;
		}
	}
}

namespace kairo.unity.math
{
	public static class KairoMath
	{
		// Do the rectangles (x, y, width, height) overlap?
		public static bool CheckHitRect(float x1, float y1, float w1, float h1, float x2, float y2, float w2, float h2)
		{
			return x1 < x2 + w2 && x2 < x1 + w1 && y1 < y2 + h2 && y2 < y1 + h1;
		}

		public static bool CheckHitPointRect(float px, float py, float rx, float ry, float rw, float rh)
		{
			return rx <= px && px < rx + rw && ry <= py && py < ry + rh;
		}

		// Do the segments a1-a2 and b1-b2 cross on the ground plane (x, z)?
		public static bool CheckHitLinePlane(Vector3D a1, Vector3D a2, Vector3D b1, Vector3D b2)
		{
			float d1 = Cross(b1, b2, a1);
			float d2 = Cross(b1, b2, a2);
			float d3 = Cross(a1, a2, b1);
			float d4 = Cross(a1, a2, b2);
			return d1 * d2 <= 0 && d3 * d4 <= 0 && !(d1 == 0 && d2 == 0 && d3 == 0 && d4 == 0 && !Overlap(a1, a2, b1, b2));
		}

		private static float Cross(Vector3D o, Vector3D a, Vector3D b)
		{
			return (a.x_ - o.x_) * (b.z_ - o.z_) - (a.z_ - o.z_) * (b.x_ - o.x_);
		}

		// collinear segments: do their extents meet?
		private static bool Overlap(Vector3D a1, Vector3D a2, Vector3D b1, Vector3D b2)
		{
			return Math.Max(Math.Min(a1.x_, a2.x_), Math.Min(b1.x_, b2.x_)) <= Math.Min(Math.Max(a1.x_, a2.x_), Math.Max(b1.x_, b2.x_))
				&& Math.Max(Math.Min(a1.z_, a2.z_), Math.Min(b1.z_, b2.z_)) <= Math.Min(Math.Max(a1.z_, a2.z_), Math.Max(b1.z_, b2.z_));
		}

		// Dot product of the consecutive steps (x1,y1)->(x2,y2) and (x2,y2)->(x3,y3); negative when the path turns back.
		public static int DotProduct(int x1, int y1, int x2, int y2, int x3, int y3)
		{
			return (x2 - x1) * (x3 - x2) + (y2 - y1) * (y3 - y2);
		}
	}
}

namespace kairo.unity.m3d4.util3d
{
	public class Vector3D
	{
		public float x_;
		public float y_;
		public float z_;

		public Vector3D() {}

		public Vector3D(float x, float y, float z)
		{
			Set(x, y, z);
		}

		public void Set(float x, float y, float z)
		{
			x_ = x;
			y_ = y;
			z_ = z;
		}

		public float GetX() { return x_; }
		public float GetY() { return y_; }
		public float GetZ() { return z_; }
		public void SetX(float x) { x_ = x; }
		public void SetZ(float z) { z_ = z; }

		public void Add(Vector3D v) { Add(v.x_, v.y_, v.z_); }

		public void Add(float x, float y, float z)
		{
			x_ += x;
			y_ += y;
			z_ += z;
		}

		public void Normalize()
		{
			float len = FastMath.Sqrt(x_ * x_ + y_ * y_ + z_ * z_);
			if (len == 0) return;
			x_ /= len;
			y_ /= len;
			z_ /= len;
		}
	}

	public static class FastMath
	{
		public static float Sqrt(float v) { return (float)Math.Sqrt(v); }

		// The raw IEEE bits of the float (Java's Float.floatToIntBits): negative exactly when the sign bit is set.
		public static int FloatToInnerInt(float v) { return BitConverter.SingleToInt32Bits(v); }
	}
}
