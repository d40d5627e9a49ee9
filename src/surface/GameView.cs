using System;
using System.Collections.Generic;
using kairo.unity.form;
using kairo.unity.surface;
using kairo.unity.ui;
using kairo.unity.util;

namespace surface
{
	// The surface the game is drawn in. While drawing, the forms register the rectangles that react to touch
	// (AddTouch: component id, rectangle, touch value, option). Each frame FrameTouch hit-tests the host's tap
	// (Canvas.Touch) against the areas of the last drawn frame, the one registered last lying on top, and applies the
	// value of the area hit:
	//   0                   the decide key (fire)
	//   1..31               a key code: presses key bit 1 << code (21/22 are the soft keys)
	//   65536 | code        presses key bit 1 << code as well
	//   type | index        top form's SetTouchValue(type, index), index a signed 16-bit value; select (131072) and
	//                       button (786432) values then press fire too, as a tap on a list row or a button decides it
	// A slider area (TouchOption.Drag(x, y, w, h, steps, _)) sets the index from where it is touched along it, and the
	// option's ExtendValues are applied after the value. Before that the top form gets OnTouchEvent(ACTION_UP at the
	// tap) and can read the tap through CheckFirstTouch / CheckTouch / lastTouchX / lastTouchY / IsTouch.
	public class GameView : SurfaceBase
	{
		// TouchEvent action of a tap (the touch released)
		public const int ACTION_UP = 1;

		private const int SIDE_SOFT_WIDTH = 40;
		private const int TYPE_KEY = 65536;
		private const int TYPE_SELECT = 131072;
		private const int TYPE_BUTTON = 786432;

		private static GameView instance_;

		// areas with a rectangle, in the order registered
		private readonly List<TouchComponent> components_ = new List<TouchComponent>();
		// areas covering the whole view: hit where no rectangle is
		private readonly List<TouchComponent> screenComponents_ = new List<TouchComponent>();

		private bool touching_;
		private TouchComponent touched_;
		// where the last tap was, in game coordinates
		public int lastTouchX;
		public int lastTouchY;

		public static GameView GetInstance()
		{
			if (instance_ == null) {
				instance_ = new GameView();
			}
			return instance_;
		}

		// system.dat carries the surface art (touch marks); this stand-in draws no art, so nothing is read from it
		public static void Load(JarInflater jar)
		{
		}

		// size in game pixels (the view is scaled by the scale ratio, in percent)
		public int GetGameWidth()
		{
			return (int)(GetWidth() * 100f / GetScaleRatio() + 0.01f);
		}

		public int GetGameHeight()
		{
			return (int)(GetHeight() * 100f / GetScaleRatio() + 0.01f);
		}

		public static void AddTouch(Graphics g, int id, int x, int y, int w, int h)
		{
			AddTouch(g, id, x, y, w, h, 0, null);
		}

		public static void AddTouch(Graphics g, int id, int x, int y, int w, int h, int value)
		{
			AddTouch(g, id, x, y, w, h, value, null);
		}

		// x, y are relative to the graphics origin
		public static void AddTouch(Graphics g, int id, int x, int y, int w, int h, int value, TouchOption option)
		{
			GetInstance().components_.Add(new TouchComponent(id, x + g.GetOriginX(), y + g.GetOriginY(), w, h, value, option));
		}

		// the area the sprite frame covers when drawn at (x, y)
		public static void AddTouch(Graphics g, int id, int x, int y, Seb seb, int frame, int value)
		{
			AddTouch(g, id, x, y, seb, frame, value, null);
		}

		public static void AddTouch(Graphics g, int id, int x, int y, Seb seb, int frame, int value, TouchOption option)
		{
			short[] r = seb.GetBoundingRect(frame);
			AddTouch(g, id, x + r[0], y + r[1], r[2], r[3], value, option);
		}

		// the whole view ("touch anywhere")
		public static void AddTouch(int id)
		{
			AddTouch(id, 0, null);
		}

		public static void AddTouch(int id, TouchOption option)
		{
			AddTouch(id, 0, option);
		}

		public static void AddTouch(int id, int value, TouchOption option)
		{
			GameView view = GetInstance();
			view.screenComponents_.Add(new TouchComponent(id, 0, 0, view.GetGameWidth(), view.GetGameHeight(), value, option));
		}

		public void ClearTouchComponent()
		{
			components_.Clear();
			screenComponents_.Clear();
		}

		// width of the soft-key column at each side: the soft keys stand beside the game in landscape
		public int GetSideSoftWidth()
		{
			return GetGameWidth() > GetGameHeight() ? SIDE_SOFT_WIDTH : 0;
		}

		public override bool IsTouch()
		{
			return touching_;
		}

		// the tap of this frame began on an area of component id
		public bool CheckFirstTouch(int id)
		{
			return touching_ && touched_ != null && touched_.id_ == id;
		}

		// ... on the area (id, value)
		public bool CheckTouch(int id, int value)
		{
			return CheckFirstTouch(id) && touched_.value_ == value;
		}

		// a touch effect (TouchEffect.ID_*) on this surface; key: the touch component's key it belongs to, -1 none
		public TouchEffect AddEffect(int id, float x, float y, long key, object arg)
		{
			TouchEffect effect = TouchEffectManager.GetInstance().AddEffect(this, id, x, y, null, arg);
			effect.key_ = key;
			return effect;
		}

		// called once a frame before the top form's update
		public void FrameTouch()
		{
			Canvas canvas = Canvas.GetInstance();
			touching_ = false;
			touched_ = null;
			if (!canvas.HasTouch()) {
				return;
			}
			int x = (int)((canvas.GetTouchX() - GetX()) * 100f / GetScaleRatio());
			int y = (int)((canvas.GetTouchY() - GetY()) * 100f / GetScaleRatio());
			touching_ = true;
			lastTouchX = x;
			lastTouchY = y;
			touched_ = HitTest(x, y);
			FormBase top = form.FormManager.GetInstance().GetTopForm();
			if (top == null) {
				return;
			}
			top.OnTouchEvent(new TouchEvent(ACTION_UP, x, y));
			if (touched_ == null) {
				return;
			}
			// the tapped area lights up (a box that grows and fades); a touch of the whole view has no area to light
			if (components_.Contains(touched_)) {
				AddEffect(TouchEffect.ID_GRADATION_BOX, x, y, touched_.GetKey(), new int[] { touched_.x_, touched_.y_, touched_.width_, touched_.height_ });
			}
			int value = touched_.value_;
			TouchOption option = touched_.option_;
			int[] slider = option.dragArgs_;
			if (option.drag_ && slider.Length >= 6 && (value & unchecked((int)0xFFFF0000)) != 0 && slider[2] > 0) {
				int steps = slider[4];
				int index = (int)Math.Round((x - slider[0]) * (steps - 1) / (double)slider[2]);
				value = (value & unchecked((int)0xFFFF0000)) | Math.Max(0, Math.Min(steps - 1, index));
			}
			ApplyValue(top, value);
			if (option.extendValues_ != 0) {
				ApplyValue(top, option.extendValues_);
			}
		}

		private TouchComponent HitTest(int x, int y)
		{
			for (int i = components_.Count - 1; i >= 0; i--) {
				if (components_[i].Contains(x, y)) {
					return components_[i];
				}
			}
			for (int i = screenComponents_.Count - 1; i >= 0; i--) {
				if (screenComponents_[i].Contains(x, y)) {
					return screenComponents_[i];
				}
			}
			return null;
		}

		private static void ApplyValue(FormBase form, int value)
		{
			int type = value & unchecked((int)0xFFFF0000);
			// the index is a signed 16-bit value (-1: e.g. the orientation "auto")
			int index = (short)(value & 0xFFFF);
			if (type == 0) {
				PressKeys(value == 0 ? Canvas.key_FIRE : KeyBit(value));
				return;
			}
			if (type == TYPE_KEY) {
				PressKeys(KeyBit(form is global::form.MyFormBase f ? f.GetTouchKey(index) : index));
				return;
			}
			form.SetTouchValue(type, index);
			if (type == TYPE_SELECT || type == TYPE_BUTTON) {
				PressKeys(Canvas.key_FIRE);
			}
		}

		private static int KeyBit(int code)
		{
			return code >= 0 && code < 32 ? 1 << code : 0;
		}

		// adds key presses to this input frame: the keys the host holds stay held and their new presses stay new
		private static void PressKeys(int mask)
		{
			Canvas canvas = Canvas.GetInstance();
			int state = canvas.GetKeypadState();
			int pulse = 0;
			for (int i = 0; i < 32; i++) {
				if (canvas.CheckKeyPulse(1 << i)) {
					pulse |= 1 << i;
				}
			}
			canvas.SetKeys(state & ~pulse);
			canvas.SetKeys(state | mask);
		}
	}
}
