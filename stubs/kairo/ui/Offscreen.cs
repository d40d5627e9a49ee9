// Stand-in for the kairo framework's offscreen render targets (Offscreen) and MeshManager: the render callbacks run each frame on their own Graphics.
using System;
using System.Collections.Generic;
using kairo.unity.ui;
using kairo.unity.util;

namespace kairo.unity.graphics
{
	public class Offscreen
	{
		public delegate bool RenderMethod(Graphics g, Offscreen offscreen);
		public delegate void GetLayoutMethod(out int width, out int height, out Image.Format format, out Image.Filter filterMode);

		private static readonly List<Offscreen> live_ = new List<Offscreen>();
		private static float lowDepthScaling_;

		private readonly RenderMethod render_, renderStatics_;
		private readonly GetLayoutMethod layout_;
		private readonly int flags_;
		private readonly Graphics g_ = new Graphics();
		private Image image_;
		private bool empty_ = true;
		private float[] staticsTransform_, dynamicsTransform_;

		private Offscreen(RenderMethod render, RenderMethod renderStatics, GetLayoutMethod layout, int flags)
		{
			render_ = render;
			renderStatics_ = renderStatics;
			layout_ = layout;
			flags_ = flags;
		}

		public static Offscreen CreateOffscreen(RenderMethod render, RenderMethod renderStatics, GetLayoutMethod layout, int flags)
		{
			Offscreen o = new Offscreen(render, renderStatics, layout, flags);
			live_.Add(o);
			return o;
		}

		public static void SetLowDepthScaling(float scaling) { lowDepthScaling_ = scaling; }

		public Image Image { get { return image_; } }
		public bool IsEmpty { get { return empty_; } }

		public void SetStaticsTransform(float x, float y, float z, float sx, float sy) { staticsTransform_ = new float[] { x, y, z, sx, sy }; }
		public void SetDynamicsTransform(float x, float y, float z, float sx, float sy) { dynamicsTransform_ = new float[] { x, y, z, sx, sy }; }

		// redraw the static layer (called from inside the render callback)
		public void RenderStatics() { renderStatics_(g_, this); }

		public void Dispose() { live_.Remove(this); }

		// one frame: lay out the target, then run the render callback (false = nothing new, keep the old image)
		private void Render()
		{
			int w, h;
			Image.Format format;
			Image.Filter filter;
			layout_(out w, out h, out format, out filter);
			if (image_ == null || image_.GetWidth() != w || image_.GetHeight() != h)
			{
				image_ = new Image(w, h);
				empty_ = true;
			}
			g_.Reset();
			if (render_(g_, this)) empty_ = false;
		}

		// renders every live offscreen; the application runs it once a frame before drawing (a failing render is logged)
		public static void RenderAll()
		{
			foreach (Offscreen o in live_.ToArray())
			{
				try
				{
					o.Render();
				}
				catch (Exception e)
				{
					Log.Info(e);
				}
			}
		}
	}

	public class MeshManager
	{
		private int depthLayer_;
		private int depth_;

		public void SetDepthLayer(int layer) { depthLayer_ = layer; }
		public void SetDepth(int depth, bool relative) { depth_ = relative ? depth_ + depth : depth; }
	}
}
