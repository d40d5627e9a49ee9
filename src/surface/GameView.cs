using System;
using System.Collections.Generic;
using kairo.unity.form;
using kairo.unity.surface;
using kairo.unity.ui;
using kairo.unity.util;

namespace surface
{
	// ゲーム画面. 描画中にタッチ範囲を登録し(AddTouch)、毎フレーム(FrameTouch)タップした範囲の値を使う
	// 値:
	//   0            決定キー
	//   1～31        キーコード
	//   65536 | code キーコード(フォームのGetTouchKeyで変えられる)
	//   type | index フォームのSetTouchValue. 131072と786432はさらに決定キー
	// スライダー(TouchOption.Drag)は位置で値が決まる. ExtendValuesは値の後に使う
	public class GameView : SurfaceBase
	{
		public const int ACTION_UP = 1;

		private const int SIDE_SOFT_WIDTH = 40;
		private const int TYPE_KEY = 65536;
		private const int TYPE_SELECT = 131072;
		private const int TYPE_BUTTON = 786432;

		private static GameView instance_;

		// 範囲のあるタッチ
		private readonly List<TouchComponent> components_ = new List<TouchComponent>();
		// 画面全体のタッチ
		private readonly List<TouchComponent> screenComponents_ = new List<TouchComponent>();

		private bool touching_;
		private TouchComponent touched_;
		// 最後にタップした位置
		public int lastTouchX;
		public int lastTouchY;

		public static GameView GetInstance()
		{
			if (instance_ == null) {
				instance_ = new GameView();
			}
			return instance_;
		}

		// 絵は使わないので読まない
		public static void Load(JarInflater jar)
		{
		}

		// ゲームの座標での大きさ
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

		// x, yは原点から
		public static void AddTouch(Graphics g, int id, int x, int y, int w, int h, int value, TouchOption option)
		{
			GetInstance().components_.Add(new TouchComponent(id, x + g.GetOriginX(), y + g.GetOriginY(), w, h, value, option));
		}

		public static void AddTouch(Graphics g, int id, int x, int y, Seb seb, int frame, int value)
		{
			AddTouch(g, id, x, y, seb, frame, value, null);
		}

		public static void AddTouch(Graphics g, int id, int x, int y, Seb seb, int frame, int value, TouchOption option)
		{
			short[] r = seb.GetBoundingRect(frame);
			AddTouch(g, id, x + r[0], y + r[1], r[2], r[3], value, option);
		}

		// 画面全体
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

		// 横画面でソフトキーを置く幅
		public int GetSideSoftWidth()
		{
			return GetGameWidth() > GetGameHeight() ? SIDE_SOFT_WIDTH : 0;
		}

		public override bool IsTouch()
		{
			return touching_;
		}

		public bool CheckFirstTouch(int id)
		{
			return touching_ && touched_ != null && touched_.id_ == id;
		}

		public bool CheckTouch(int id, int value)
		{
			return CheckFirstTouch(id) && touched_.value_ == value;
		}

		public TouchEffect AddEffect(int id, float x, float y, long key, object arg)
		{
			TouchEffect effect = TouchEffectManager.GetInstance().AddEffect(this, id, x, y, null, arg);
			effect.key_ = key;
			return effect;
		}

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
			// タップした範囲を光らせる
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
			// indexは符号付き16ビット(-1: 向きの自動など)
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

		// ホストが押しているキーはそのまま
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
