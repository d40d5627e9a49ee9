// Stand-in for the kairo framework's surfaces (SurfaceBase, SurfaceManagerBase, TouchComponent, TouchOption).
using System;
using System.Collections.Generic;
using kairo.unity.ui;

namespace kairo.unity.surface
{
	// a rectangle of the screen the game draws into (GameView, GamePad, banner)
	public class SurfaceBase
	{
		protected int x_, y_, width_, height_;
		protected float scaleRatio_ = 100f;

		public int GetX() { return x_; }
		public int GetY() { return y_; }
		public int GetWidth() { return width_; }
		public int GetHeight() { return height_; }
		public void SetLocation(int x, int y) { x_ = x; y_ = y; }
		public void SetSize(int width, int height) { width_ = width; height_ = height; }
		public void SetHeight(int height) { height_ = height; }
		// percent
		public void SetScaleRatio(float ratio) { scaleRatio_ = ratio; }
		public float GetScaleRatio() { return scaleRatio_; }
		public virtual bool IsTouch() { return false; }
		public virtual void Draw(Graphics g) { }
		public virtual void DrawComponents(Graphics g) { }
	}

	public class SurfaceManagerBase
	{
		protected List<SurfaceBase> surfaceList_ = new List<SurfaceBase>();

		public virtual void AdjustSurfaceLayout() { }

		public virtual void Draw(Graphics g)
		{
			foreach (SurfaceBase s in surfaceList_) s.Draw(g);
		}

		public virtual void DrawComponents(Graphics g)
		{
			foreach (SurfaceBase s in surfaceList_) s.DrawComponents(g);
		}
	}

	// a touchable rectangle registered while drawing; its key is (id << 32) | value
	public class TouchComponent
	{
		public readonly int id_, x_, y_, width_, height_, value_;
		public readonly TouchOption option_;

		public TouchComponent(int id, int x, int y, int width, int height, int value, TouchOption option)
		{
			id_ = id;
			x_ = x;
			y_ = y;
			width_ = width;
			height_ = height;
			value_ = value;
			option_ = option ?? TouchOption.Create();
		}

		public long GetKey() { return (long)id_ << 32 | (uint)value_; }
		public static int GetId(long key) { return (int)(key >> 32); }

		// hit test, the option's margins widen the rectangle
		public bool Contains(int x, int y)
		{
			int[] m = option_.margin_;
			return x >= x_ - m[0] && y >= y_ - m[1] && x < x_ + width_ + m[2] && y < y_ + height_ + m[3];
		}
	}

	// how a touch component reacts: Create(type), Drag(...), then Flag/Margin/ExtendValues chained
	public class TouchOption
	{
		public int type_;
		public bool drag_;
		public int[] dragArgs_ = new int[0];
		public int flag_;
		public int[] margin_ = { 0, 0, 0, 0 };
		public int extendValues_;

		public static TouchOption Create() { return new TouchOption(); }
		public static TouchOption Create(int type) { return new TouchOption { type_ = type }; }
		public static TouchOption Drag(int stepX, int stepY) { return new TouchOption { drag_ = true, dragArgs_ = new int[] { stepX, stepY } }; }
		public static TouchOption Drag(int x, int y, int w, int h, int a, int b) { return new TouchOption { drag_ = true, dragArgs_ = new int[] { x, y, w, h, a, b } }; }

		public TouchOption Flag(int flag) { flag_ |= flag; return this; }
		// the margins are given left, right, top, bottom (the tournaments widen their wide bottom button 40 to each side, 5 up, 10 down,
		// and their skill boxes in a row 10 up, 5 down); margin_ keeps them left, top, right, bottom
		public TouchOption Margin(int left, int right, int top, int bottom) { margin_ = new int[] { left, top, right, bottom }; return this; }
		public TouchOption ExtendValues(int values) { extendValues_ = values; return this; }
	}
}
