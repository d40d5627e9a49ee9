using System;
using java.lang;
using java.util;
using kairo.unity.io;
using kairo.unity.ui;
using kairo.unity.util;
using kairo.unity.surface;
using kairo.unity.graph;
using main;
using data;
using game;

namespace form
{
	// サブフォーム(ウィンドウ、リスト、メニュー、Update2、_draw3)
	public partial class SubForm : MyFormBase
	{
		// DrawWindowの戻り値の添字
		public const int WNDRET_LEFT = 0;
		public const int WNDRET_TOP = 1;
		public const int WNDRET_WIDTH = 2;
		public const int WNDRET_HEIGHT = 3;
		public const int WNDRET_RIGHT = 4;
		public const int WNDRET_BOTTOM = 5;
		public const int WNDRET_BOX_LEFT = 6;
		public const int WNDRET_BOX_TOP = 7;
		public const int WNDRET_BOX_WIDTH = 8;
		public const int WNDRET_BOX_HEIGHT = 9;
		public const int WNDRET_BOX_RIGHT = 10;
		public const int WNDRET_BOX_BOTTOM = 11;
		// DrawWindowのフラグ
		public const int WNDFLAG_BOX = 1;
		public const int WNDFLAG_LEFT_ARW = 2;
		public const int WNDFLAG_RIGHT_ARW = 4;

		private const int FULL_TITLE_H = 35;
		private const int TOUCH_SELECT = 131072;
		private const int TOUCH_TAB = 327680;
		private const int TOUCH_BUTTON = 786432;
		private const int BTN_OK = 100;
		private const int BTN_CANCEL = 101;

		//----------------------------------------------------------------
		// タッチ値 (種類 << 16) | 値
		//----------------------------------------------------------------
		public override int GetTouchValue(int type, int index)
		{
			switch (type & unchecked((int)0xFFFF0000)) {
			case TOUCH_SELECT:
				return select_;
			case TOUCH_TAB:
				return (type_ == 10 || type_ == TYPE_BUILD_GROUP_LIST) ? buildCategory_ : page_;
			case TOUCH_BUTTON:
				return select2_;
			}
			return base.GetTouchValue(type, index);
		}

		public override void SetTouchValue(int type, int value)
		{
			switch (type & unchecked((int)0xFFFF0000)) {
			case TOUCH_SELECT:
				select_ = value;
				return;
			case TOUCH_TAB:
				ChangeTab(value);
				return;
			case TOUCH_BUTTON:
				select2_ = value;
				return;
			}
			base.SetTouchValue(type, value);
		}

		// 設定: 値の矢印(左右)は上下キー
		public override int GetTouchKey(int code)
		{
			if (type_ == 4) {
				if (code == Canvas.LEFT_KEY) {
					return Canvas.UP_KEY;
				}
				if (code == Canvas.RIGHT_KEY) {
					return Canvas.DOWN_KEY;
				}
			}
			return base.GetTouchKey(code);
		}

		public int Tv(int type, int value)
		{
			return type | (value & 0xFFFF);
		}

		// タブの切替
		private void ChangeTab(int tab)
		{
			if (type_ == 10 || type_ == TYPE_BUILD_GROUP_LIST) {
				if (tab < 0 || tab >= buildList_.Length) {
					return;
				}
				buildCategory_ = tab;
				numElements_ = buildList_[tab].Length;
			} else {
				if (ary1_ == null || tab < 0 || tab >= ary1_.Size() || !(ary1_.ElementAt(tab) is Vector)) {
					return;
				}
				page_ = tab;
				numElements_ = ((Vector)ary1_.ElementAt(tab)).Size();
			}
			numMaxElements_ = numElements_;
			select_ = -1;
			scrollValue_ = 0;
			touchScroll_ = 0;
		}

		//----------------------------------------------------------------
		// イベント
		//----------------------------------------------------------------
		// イベントの絵を読む
		private void SetEvent(int page)
		{
			int id = eventIds_[page];
			if (resEvents_[id] == null) {
				resEvents_[id] = new ResourceManager(null, null, null, null, null, null, null).SetRecordNameBits(0);
				resEvents_[id].Load(RecordStore.ReadRecord(AppData.RS_RESOURCE, AppData.RES_END + id), 3);
			}
			frame_ = 0;
			if (eventAnim_ != null) {
				for (int i = 0; i < eventAnim_.Length; i++) {
					eventAnim_[i] = 0;
				}
			}
		}

		// 段階indexの開始からのフレーム(0以上)
		private int GetAnimationFrame(int frame, int span, int index)
		{
			return AppData.ClampMin(frame - span * index, 0);
		}

		//----------------------------------------------------------------
		// ウィンドウ
		//----------------------------------------------------------------
		// 中央のウィンドウ
		private int[] DrawWindow(Graphics g, int w, int h, string title, int marginX, int boxTop, int boxBottom, int flag, int page = -1, int pages = -1)
		{
			int x = (VIEW_W - w) / 2;
			int y = (VIEW_H - h) / 2;
			apdat_.DrawWindow01(g, x, y, w, h, AppData.COLOR_BLACK, Graphics.GetColorOfRGB(198, 115, 6), Graphics.GetColorOfRGB(255, 249, 230), Graphics.GetColorOfRGB(255, 236, 211));
			AppData.FillRect(g, x + 3, y + 3, w - 6, TITLE_HEIGHT, Graphics.GetColorOfRGB(198, 115, 6));
			if (title != null) {
				g.SetColor(AppData.COLOR_WHITE);
				g.DrawStringBold(title, x + w / 2, y + 3 + TITLE_HEIGHT / 2, AppData.COLOR_BLACK, 34);
			}
			int[] ret = MakeWindowRect(x, y, w, h, x + marginX, y + 3 + TITLE_HEIGHT + boxTop, w - marginX * 2, h - 3 - TITLE_HEIGHT - boxTop - boxBottom);
			if ((flag & WNDFLAG_BOX) != 0) {
				apdat_.DrawBox2UVWH(g, ret[WNDRET_BOX_LEFT], ret[WNDRET_BOX_TOP], ret[WNDRET_BOX_WIDTH], ret[WNDRET_BOX_HEIGHT], 0);
			}
			DrawPageArrows(g, ret, page, pages, flag);
			return ret;
		}

		// リスト用の全画面ウィンドウ
		private int[] DrawWindowFull(Graphics g, string title, int page, int pages)
		{
			int h = VIEW_H;
			AppData.DrawGradation(g, 0, 0, VIEW_W, h, Graphics.GetColorOfRGB(255, 249, 230), Graphics.GetColorOfRGB(255, 225, 174));
			if (title != null) {
				AppData.FillRect(g, 0, 0, VIEW_W, FULL_TITLE_H - 5, Graphics.GetColorOfRGB(198, 115, 6));
				g.SetColor(AppData.COLOR_WHITE);
				g.DrawStringBold(title, VIEW_W / 2, (FULL_TITLE_H - 5) / 2, AppData.COLOR_BLACK, 34);
			}
			int[] ret = MakeWindowRect(0, 0, VIEW_W, h, 4, FULL_TITLE_H, VIEW_W - 8, h - FULL_TITLE_H - SOFTKEY_HEIGHT);
			DrawPageArrows(g, ret, page, pages, 0);
			return ret;
		}

		private static int[] MakeWindowRect(int x, int y, int w, int h, int bx, int by, int bw, int bh)
		{
			return new int[] { x, y, w, h, x + w, y + h, bx, by, bw, bh, bx + bw, by + bh };
		}

		private void DrawPageArrows(Graphics g, int[] wnd, int page, int pages, int flag)
		{
			if (pages > 1) {
				flag |= WNDFLAG_LEFT_ARW | WNDFLAG_RIGHT_ARW;
				g.SetColor(AppData.COLOR_BLACK);
				g.DrawString((page + 1) + "/" + pages, wnd[WNDRET_LEFT] + wnd[WNDRET_WIDTH] - 8, wnd[WNDRET_TOP] + 3 + TITLE_HEIGHT + 2, 4);
			}
			if (!apdat_.IsTopForm(this)) {
				return;
			}
			int y = wnd[WNDRET_TOP] + wnd[WNDRET_HEIGHT] / 2;
			// 矢印は左右キー、マニュアル(5)は上下キー
			if ((flag & WNDFLAG_LEFT_ARW) != 0) {
				surface.GameView.AddTouch(g, 1, wnd[WNDRET_LEFT] + 6 - loopCounter_ % 20 / 5, y, apdat_.resCom_.seb[9], 3, type_ == 5 ? 17 : 16);
			}
			if ((flag & WNDFLAG_RIGHT_ARW) != 0) {
				surface.GameView.AddTouch(g, 1, wnd[WNDRET_RIGHT] - 6 + loopCounter_ % 20 / 5, y, apdat_.resCom_.seb[9], 1, type_ == 5 ? 19 : 18);
			}
		}

		private int GetBoxFooterY(int boxBottom)
		{
			return boxBottom + 4;
		}

		// ボタン(タッチ値はvalue + i)
		private void DrawButtons(Graphics g, int[] wnd, string[] labels, int value)
		{
			int btnW = 90;
			int btnH = 33;
			int margin = btnW + 6;
			int x = wnd[WNDRET_BOX_LEFT] + (wnd[WNDRET_BOX_WIDTH] - margin * labels.Length + (margin - btnW)) / 2;
			int y = wnd[WNDRET_BOTTOM] - 41;
			for (int i = 0; i < labels.Length; i++) {
				apdat_.resInterface_.seb[17].DrawFrame(g, x + margin * i, y, apdat_.resInterface_.img, 0, -1);
				TextLayout.Draw(g, labels[i], x + margin * i, y, btnW, btnH - 3, AppData.COLOR_BLACK, 1, 34);
				surface.GameView.AddTouch(g, 36, x + margin * i, y, btnW, btnH, value + i, TouchOption.Create().Margin(0, 0, 0, 0));
			}
		}

		// タブ
		private void DrawTabs(Graphics g, string[] names, int current, int y)
		{
			int w = VIEW_W / names.Length;
			for (int i = 0; i < names.Length; i++) {
				if (i != current) {
					g.SetRenderMode(0, 128, 127);
				}
				int[] r = AppData.DrawGradationBox(g, i * w, y, w, 28, Graphics.GetColorOfRGB(63, 39, 16), Graphics.GetColorOfRGB(198, 115, 6), Graphics.GetColorOfRGB(207, 136, 47), Graphics.GetColorOfRGB(131, 86, 43), 0f);
				if (i != current) {
					g.SetRenderMode(0, 255, 0);
				}
				TextLayout.Draw(g, names[i], r[0] + 2, r[1] + 2, r[2] - 4, r[3] - 4, AppData.COLOR_WHITE, 0, 34);
				surface.GameView.AddTouch(g, 33, r[0], r[1], r[2], r[3], TOUCH_TAB | i, TouchOption.Create().Margin(0, 0, 0, 0));
			}
		}

		//----------------------------------------------------------------
		// スクロールリスト
		//----------------------------------------------------------------
		private int GetLinesNum()
		{
			int w = AppData.ClampMin(numMaxViewW_, 1);
			return (numElements_ + w - 1) / w;
		}

		// キーでカーソルを動かす(wrap:一周する pageLR:左右でページ送り)
		private void ScrollList(int boxH, int space, bool wrap, bool pageLR)
		{
			int step = boxH + space;
			int w = AppData.ClampMin(numMaxViewW_, 1);
			int old = select_;
			if (apdat_.IsTopForm(this) && numElements_ > 0) {
				int move = 0;
				if (canvas_.CheckKeyRepeat(Canvas.key_UP)) {
					move = -w;
				} else if (canvas_.CheckKeyRepeat(Canvas.key_DOWN)) {
					move = w;
				} else if (canvas_.CheckKeyRepeat(Canvas.key_LEFT)) {
					move = pageLR ? -w * AppData.ClampMin(numMaxViewH_, 1) : (w > 1 ? -1 : 0);
				} else if (canvas_.CheckKeyRepeat(Canvas.key_RIGHT)) {
					move = pageLR ? w * AppData.ClampMin(numMaxViewH_, 1) : (w > 1 ? 1 : 0);
				}
				if (move != 0) {
					if (select_ < 0 || select_ >= numElements_) {
						select_ = 0;
					} else if (wrap) {
						select_ = ((select_ + move) % numElements_ + numElements_) % numElements_;
					} else {
						select_ = AppData.Clamp(select_ + move, 0, numElements_ - 1);
					}
				}
			}
			if (select_ != old && select_ >= 0 && select_ < numElements_) {
				int top = select_ / w * step;
				if (top + touchScroll_ < 0) {
					touchScroll_ = -top;
				} else if (top + step + touchScroll_ > listViewH_) {
					touchScroll_ = listViewH_ - top - step;
				}
			}
			int min = listViewH_ - GetLinesNum() * step;
			touchScroll_ = AppData.Clamp(touchScroll_, AppData.ClampMax(min, 0), 0);
			scrollValue_ = -touchScroll_ / step;
		}

		// 見えている部分だけ
		private void AddScrollListTouch(Graphics g, int x, int y, int w, int h, int top, int viewH, int index, int kind)
		{
			int y0 = AppData.ClampMin(y, top);
			int y1 = AppData.ClampMax(y + h, top + viewH);
			if (y1 <= y0) {
				return;
			}
			surface.GameView.AddTouch(g, kind, x, y0, w, y1 - y0, TOUCH_SELECT | index);
		}

		// スクロールリストの枠. rowで各行を描く
		private void DrawScrollRows(Graphics g, int listX, int listY, int boxW, int boxH, int stepX, int stepY, Action<int, int, int> row)
		{
			ScrollList(boxH, stepY - boxH, false, false);
			int viewH = listViewH_;
			if (numElements_ > numMaxViewW_ * numMaxViewH_) {
				apdat_.DrawVerticalScroll00(g, listX + stepX * (numMaxViewW_ - 1) + boxW + 2, listY, 8, viewH, -touchScroll_, GetLinesNum() * stepY, viewH);
			}
			g.ClipRect(0, listY, VIEW_W, viewH, true);
			if (view_.CheckFirstTouch(17)) {
				surface.GameView.AddTouch(g, 17, -1000, -1000, 2000, 2000, 0, TouchOption.Drag(1, 1).Flag(32));
			} else {
				surface.GameView.AddTouch(g, 17, listX, listY, stepX * numMaxViewW_, viewH, 0, TouchOption.Drag(1, 1).Flag(1));
			}
			for (int i = 0; i < numElements_; i++) {
				int line = i / numMaxViewW_;
				if (line < scrollValue_ - 1 || line > scrollValue_ + numMaxViewH_ + 1) {
					continue;
				}
				int x = listX + i % numMaxViewW_ * stepX;
				int y = listY + line * stepY + touchScroll_;
				row(i, x, y);
				AddScrollListTouch(g, x, y, boxW, boxH, listY, viewH, i, 5);
			}
			g.PopClip();
		}

		private int[] DrawRow(Graphics g, int i, int x, int y, int w, int h)
		{
			return DrawListRow(g, x, y, w, h, i == select_);
		}

		//----------------------------------------------------------------
		// メニュー
		//----------------------------------------------------------------
		private void AddMenu(int id, int enable)
		{
			int n = menus_ == null ? 0 : menus_.Length;
			int[][] menus = new int[n + 1][];
			for (int i = 0; i < n; i++) {
				menus[i] = menus_[i];
			}
			menus[n] = new int[] { id, enable };
			menus_ = menus;
		}

		public bool IsMenu()
		{
			return menus_ != null || submenuParent_ != null;
		}

		// 選んだメニュー{id, enable}、なければnull
		private int[] FrameMenu()
		{
			if (menus_ == null || menus_.Length == 0) {
				return null;
			}
			frame_ = (frame_ + 1) % int.MaxValue;
			if (select_ < 0 || select_ >= menus_.Length) {
				select_ = 0;
			}
			if (canvas_.CheckKeyRepeat(Canvas.key_DOWN)) {
				select_ = (select_ + 1) % menus_.Length;
			} else if (canvas_.CheckKeyRepeat(Canvas.key_UP)) {
				select_ = (select_ + menus_.Length - 1) % menus_.Length;
			} else if (canvas_.CheckKeyPulse(Canvas.key_FIRE) && menus_[select_][1] != 0) {
				return menus_[select_];
			}
			return null;
		}

		private void UpdateMenuLayout()
		{
			menuHeight_ = VIEW_W < VIEW_H ? MENUHEIGHT_L : MENUHEIGHT_M;
			if (menus_ != null) {
				x_ = (VIEW_W - 160) / 2;
				y_ = (VIEW_H - menus_.Length * (menuHeight_ + 4)) / 2;
			}
		}

		private void DrawMenu(Graphics g, int style)
		{
			int w = 160;
			int h = menuHeight_;
			for (int i = 0; i < menus_.Length; i++) {
				int x = x_;
				int y = y_ + i * (h + 4);
				int bw = Graph.Easing(1, w, 5, frame_, 80);
				bool enable = menus_[i][1] != 0;
				if (!enable) {
					g.SetRenderMode(0, 128, 127);
				}
				int[] r = DrawMenuBox(g, x + (w - bw) / 2, y, bw, h);
				if (!enable) {
					g.SetRenderMode(0, 255, 0);
				}
				AppData.DrawStringShadow(g, MENU_STR[menus_[i][0]], x + w / 2, y + h / 2, i == select_ ? AppData.COLOR_BLACK : AppData.COLOR_DARK_GRAY, AppData.COLOR_WHITE, 34);
				if (i == select_) {
					apdat_.resCom_.seb[1].Draw(g, x, y + h / 2, apdat_.resCom_.img, -1);
				}
				if (enable && style == 1) {
					surface.GameView.AddTouch(g, 32, r[0], r[1], r[2], r[3], TOUCH_SELECT | i);
				}
			}
		}

		//----------------------------------------------------------------
		// 説明
		//----------------------------------------------------------------
		// {タイトル, 本文, 対象}、なければnull
		public object[] GetNotes()
		{
			string title = null;
			string text = null;
			object obj = null;
			ChipModel model = null;
			if ((type_ == 10 || type_ == TYPE_BUILD_GROUP_LIST) && buildList_ != null && select_ >= 0 && select_ < buildList_[buildCategory_].Length && buildList_[buildCategory_][select_][0] >= 0) {
				model = apdat_.chipModels_[buildList_[buildCategory_][select_][1]];
			} else if (type_ == TYPE_BUILD_INFO || type_ == TYPE_BUILD_INFO2 || type_ == TYPE_BUILD_CONFIRM) {
				model = chipModel_;
			} else if ((type_ == TYPE_CORNER_LIST) && ary1_ != null && select_ >= 0 && select_ < ary1_.Size()) {
				CornerData corner = (CornerData)ary1_.ElementAt(select_);
				title = corner.name_;
				text = corner.explain_;
				obj = corner;
			}
			if (model != null) {
				title = model.name_;
				text = model.explain_;
				obj = model;
			}
			if (text == null) {
				return null;
			}
			getNotes_result[0] = title;
			getNotes_result[1] = text;
			getNotes_result[2] = obj;
			return getNotes_result;
		}

		public static SubForm MakeNotes(string title, string text)
		{
			SubForm form = new SubForm(TYPE_NOTES);
			form.text2_ = title;
			form.text_ = text;
			return form;
		}

		//----------------------------------------------------------------
		// Update2
		//----------------------------------------------------------------
		private bool Update2()
		{
			bool fire = canvas_.CheckKeyPulse(Canvas.key_FIRE);
			bool back = apdat_.IsPushSoftLabel(3);
			switch (type_) {
			case 11:
			case TYPE_NEW_HATAKE:
			case TYPE_NEW_CUSTOMER:
			case 16:
			case 66:
			case TYPE_MANZOKU_LEVEL_UP:
			case TYPE_NEW_SOUBI:
			case TYPE_ZISSEKI_GET:
			case 36:
			case 20:
			case 70:
			case TYPE_ITEM_KOUKA_KODOMO:
				return UpdatePopup(fire || back, NEW_BUILDING_END_FRAME);
			case TYPE_GET_ITEM:
				return UpdatePopup(fire || back, 20);
			case TYPE_HATAKE_LEVEL_UP:
				return UpdatePopup(fire || back, 100);
			case TYPE_TUUSAN_RAIJYOUSYASUU:
				human_.Update();
				return UpdatePopup(fire || back, 30);
			case TYPE_SOUBI_KAIHATSU:
				if (frame_ >= NEW_BUILDING_END_FRAME && (fire || back)) {
					// 完成した装備: 空きなら装着、あれば入れ替え確認
					EquipData data = apdat_.equipData_[value1_];
					Equip equip = new Equip(data);
					Pop();
					if (human_.equip_[data.type_] == null) {
						human_.equip_[data.type_] = equip;
						return true;
					}
					SubForm form = new SubForm(42);
					form.human_ = human_;
					form.equip_ = equip;
					return Push(form);
				}
				return UpdatePopup(fire || back, NEW_BUILDING_END_FRAME);
			case TYPE_JOB_RANKUP:
				frame_ = (frame_ + 1) % int.MaxValue;
				if (page_ == 1) {
					frame2_ = (frame2_ + 1) % int.MaxValue;
				}
				if (fire || back) {
					if (frame_ < 60) {
						frame_ = 60;
					} else if (page_ == 0) {
						page_ = 1;
						frame2_ = 0;
					} else if (frame2_ < 20) {
						frame2_ = 20;
					} else {
						human_.jobRank_ = AppData.ClampMax(human_.jobRank_ + 1, JobData.MAX_JOB_RANK);
						for (int p = 0; p < 3; p++) {
							human_.AddParam(p, JobData.RANKUP_BONUS);
						}
						return Pop();
					}
				}
				return true;
			case 58:
				// ﾊﾟﾜｰｱｯﾌﾟする項目
				if (canvas_.CheckKeyRepeat(Canvas.key_UP)) {
					select_ = (select_ + CharaCategoryData.CUSTOMER_PARAM_NAME.Length - 1) % CharaCategoryData.CUSTOMER_PARAM_NAME.Length;
				} else if (canvas_.CheckKeyRepeat(Canvas.key_DOWN)) {
					select_ = (select_ + 1) % CharaCategoryData.CUSTOMER_PARAM_NAME.Length;
				} else if (fire && select_ >= 0 && select_ < CharaCategoryData.CUSTOMER_PARAM_NAME.Length) {
					result_ = select_;
					return Pop();
				}
				return true;
			case 51:
				if (canvas_.CheckKeyRepeat(Canvas.key_LEFT)) {
					page_ = (page_ + 2) % 3;
				} else if (canvas_.CheckKeyRepeat(Canvas.key_RIGHT)) {
					page_ = (page_ + 1) % 3;
				}
				if (back) {
					return Pop();
				}
				return true;
			case TYPE_NENMATSU_RANKING:
				return UpdateRanking(fire || back);
			case TYPE_CONTEST_LIST:
				if (back) {
					return Pop();
				}
				if (fire && select_ >= 0 && select_ < ary1_.Size()) {
					SubForm form = new SubForm(TYPE_CONTEST_CONFIRM);
					form.ary1_ = ary1_;
					form.select_ = select_;
					form.contestData_ = (ContestData)ary1_.ElementAt(select_);
					return Push(form);
				}
				return true;
			case TYPE_CONTEST_CONFIRM:
				return UpdateContestConfirm(fire, back);
			case 67:
				if (back || (fire && select_ == BTN_CANCEL)) {
					return Pop();
				}
				if (fire) {
					apdat_.contest_ = new Contest(contestData_, value0_, value1_);
					contestData_.new_ = false;
					return apdat_.RemoveAllSubForms();
				}
				return true;
			case TYPE_CONTEST_RESULT:
				return UpdateContestResult(fire);
			case 86:
				if (fire || back) {
					FinishContest();
					return Pop();
				}
				return true;
			}
			return Update3(fire, back);
		}

		// ジングル付きの窓: 1回目で最後まで進め、2回目で閉じる
		private bool UpdatePopup(bool push, int endFrame)
		{
			frame_ = (frame_ + 1) % int.MaxValue;
			if (push) {
				if (frame_ < endFrame) {
					frame_ = endFrame;
				} else {
					return Pop();
				}
			}
			return true;
		}

		// 年末ランキング: 0:順位 1:賞金(開いた時に払う)
		private bool UpdateRanking(bool push)
		{
			frame_ = (frame_ + 1) % int.MaxValue;
			if (page_ == 1) {
				frame2_ = (frame2_ + 1) % int.MaxValue;
			}
			if (!push) {
				return true;
			}
			int last = RankingData.sRankingEffectFrame[RankingData.sRankingEffectFrame.Length - 1];
			if (page_ == 0) {
				if (frame_ < last) {
					frame_ = last;
					return true;
				}
				page_ = 1;
				frame2_ = 0;
				for (int i = 0; i < ary1_.Size(); i++) {
					RankingData data = (RankingData)ary1_.ElementAt(i);
					long bonus = data.GetBonusValue(RankingData.sRanking[i]);
					if (bonus > 0) {
						apdat_.AddMoney(bonus, 2);
					}
				}
				return true;
			}
			if (frame2_ < 10) {
				frame2_ = 10;
				return true;
			}
			for (int i = 0; i < ary1_.Size(); i++) {
				RankingData data = (RankingData)ary1_.ElementAt(i);
				if (RankingData.sRanking[i] < data.best_) {
					data.best_ = RankingData.sRanking[i];
				}
			}
			return Pop();
		}

		// コンテストの参加: 左右でコンテスト、上下でページ
		private bool UpdateContestConfirm(bool fire, bool back)
		{
			int button = select_;
			select_ = AppData.ClampMin(ary1_.IndexOf(contestData_), 0);
			if (ary1_.Size() > 1) {
				if (canvas_.CheckKeyRepeat(Canvas.key_LEFT)) {
					select_ = (select_ + ary1_.Size() - 1) % ary1_.Size();
					page_ = 0;
				} else if (canvas_.CheckKeyRepeat(Canvas.key_RIGHT)) {
					select_ = (select_ + 1) % ary1_.Size();
					page_ = 0;
				}
				contestData_ = (ContestData)ary1_.ElementAt(select_);
			}
			if (canvas_.CheckKeyRepeat(Canvas.key_UP) || canvas_.CheckKeyRepeat(Canvas.key_DOWN)) {
				page_ = (page_ + 1) % 2;
			}
			if (back || (fire && button == BTN_CANCEL)) {
				return Pop();
			}
			if (fire) {
				if (apdat_.contest_ != null) {
					return Pop();
				}
				if (contestData_.state_ == 2) {
					return true;
				}
				apdat_.RemoveAllSubForms();
				formMan_.ChangeCurrentForm(apdat_.frmGame_, false);
				apdat_.frmGame_.ContestSelectMode(contestData_.id_);
			}
			return true;
		}

		// コンテストの結果: 0:フェードイン 1～2:コメント 3:集計 4:優勝
		private bool UpdateContestResult(bool fire)
		{
			frame_ = (frame_ + 1) % int.MaxValue;
			if (textLay_ != null) {
				textLay_.Frame();
			}
			frame2_ = (textLay_ != null && textLay_.IsEnd()) ? 1 : 0;
			if (step_ == 0) {
				if (frame_ >= 10) {
					step_ = 1;
					textLay_ = (TextLayout)ary2_.ElementAt(0);
				}
			} else if (step_ == 1 || step_ == 2) {
				if (fire) {
					if (!textLay_.IsEnd()) {
						textLay_.Flush();
					} else if (step_ == 1) {
						step_ = 2;
						textLay_ = (TextLayout)ary2_.ElementAt(1);
					} else {
						step_ = 3;
						frame_ = 0;
						textLay_ = null;
					}
				}
			} else if (step_ == 3) {
				int figs = 1;
				for (int i = 0; i < list1_.Length; i++) {
					figs = AppData.ClampMin(figs, AppData.GetFig(list1_[i]));
				}
				if (fire || frame_ >= 20 + 20 * (figs + 1)) {
					step_ = 4;
					frame_ = 0;
					textLay_ = (TextLayout)ary2_.ElementAt(2);
					jingle_ = value2_ == 0 ? 40 : 44;
				}
			} else if (step_ == 4 && fire) {
				if (!textLay_.IsEnd()) {
					textLay_.Flush();
				} else {
					step_ = 5;
					SubForm form = new SubForm(86);
					form.contestData_ = apdat_.contest_.data_;
					form.value2_ = value2_;
					form.list1_ = list1_;
					Pop();
					return Push(form);
				}
			}
			return true;
		}

		// 勝てば賞金とスクリプト、負ければ敗北のスクリプト
		private void FinishContest()
		{
			Contest contest = apdat_.contest_;
			if (contest == null) {
				return;
			}
			ContestData data = contest.data_;
			game.Map map = apdat_.scene_.GetTownMap();
			int range = data.range_ < 0 ? 99 : (data.range_ - 1) / 2;
			int xi = data.range_ < 0 ? 0 : contest.xi_;
			int yi = data.range_ < 0 ? 0 : contest.yi_;
			int[] para = new int[4];
			int kinds;
			int count;
			if (data.IsHatake()) {
				kinds = apdat_.GetAroundHatakeSyuruiNum(map, xi, yi, range, data);
				count = apdat_.GetAroundHatakeNum(map, xi, yi, range, data);
				for (int i = 0; i < 4; i++) {
					para[i] = apdat_.GetAroundHatakeParam(i, map, xi, yi, range, data);
				}
			} else {
				kinds = apdat_.GetAroundBuildingSyuruiNum(map, xi, yi, range);
				count = apdat_.GetAroundBuildingNum(map, xi, yi, range);
				for (int i = 2; i < 4; i++) {
					para[i] = apdat_.GetAroundBuildingParam(i, map, xi, yi, range);
				}
			}
			data.SetBest(contest.point_, kinds, count, para[0], para[1], para[2], para[3]);
			apdat_.contest_ = null;
			if (value2_ == 0) {
				data.ChangeState(2);
				data.ExecBonus();
				if (data.money_ > 0) {
					apdat_.AddMoney(data.money_, 2);
				}
				apdat_.ExecuteScript(data.execScript_, true, null, null, 0);
			} else {
				apdat_.ExecuteScript(data.haibokuScript_, true, null, null, 0);
			}
		}

		private bool Update3(bool fire, bool back)
		{
			bool valid = select_ >= 0 && select_ < numElements_;
			switch (type_) {
			case TYPE_NOTES:
			case TYPE_ZAIKO_LIST:
			case TYPE_SOUBI_KAIHATSU_ZAIKO_LIST:
			case TYPE_AISYOU_DETAIL_LIST:
			case TYPE_CLEARPOINT:
				if (fire || back) {
					return Pop();
				}
				return true;
			case TYPE_LOBI:
				// ランキングサービスは無いので閉じる
				return Pop();
			case TYPE_RESIDENT_INFO:
				return UpdateResidentInfo(fire, back);
			case TYPE_JOB_RANKUP_CONFIRM:
				if (back || (fire && select_ == BTN_CANCEL)) {
					return Pop();
				}
				if (fire) {
					return StartRankup();
				}
				return true;
			case 14:
				return UpdateEmploy(fire, back);
			case TYPE_RESIDENT_LIST:
				if (fire && valid) {
					SubForm form = new SubForm(TYPE_RESIDENT_INFO);
					form.human_ = (Human)ary1_.ElementAt(select_);
					form.ary1_ = ary1_;
					form.page_ = select_;
					return Push(form);
				}
				break;
			case TYPE_CHARA_CATEGORY_LIST:
				if (fire && valid) {
					SubForm form = new SubForm(24);
					form.value1_ = ((CharaCategoryData)ary1_.ElementAt(select_)).id_;
					return Push(form);
				}
				break;
			case 24:
				if (ary1_.Size() > 1) {
					if (canvas_.CheckKeyRepeat(Canvas.key_LEFT)) {
						SetCustomerCategory((page_ + ary1_.Size() - 1) % ary1_.Size());
					} else if (canvas_.CheckKeyRepeat(Canvas.key_RIGHT)) {
						SetCustomerCategory((page_ + 1) % ary1_.Size());
					}
				}
				break;
			case TYPE_AISYOU_LIST:
				if (fire && valid) {
					SubForm form = new SubForm(TYPE_AISYOU_DETAIL_LIST);
					form.value1_ = select_;
					return Push(form);
				}
				break;
			case TYPE_HANBAI_SHISETSU_LIST:
				if (fire && valid) {
					SubForm form = new SubForm(61);
					form.chipModel_ = (ChipModel)ary1_.ElementAt(select_);
					return Push(form);
				}
				break;
			case 61:
				if (fire && valid) {
					SyouhinData data = (SyouhinData)ary1_.ElementAt(select_);
					return Push(MakeDialog(data.name_ + "\n" + data.GetTermText()));
				}
				break;
			case 30:
				if (canvas_.CheckKeyRepeat(Canvas.key_LEFT)) {
					ChangeTab((page_ + ary1_.Size() - 1) % ary1_.Size());
				} else if (canvas_.CheckKeyRepeat(Canvas.key_RIGHT)) {
					ChangeTab((page_ + 1) % ary1_.Size());
				} else if (fire && valid) {
					ZissekiData data = (ZissekiData)CurrentList().ElementAt(select_);
					if (data.state_ == 2) {
						return GetZisseki(data);
					}
				}
				break;
			case 60:
				return UpdateZissekiShop(fire, back, valid);
			case TYPE_ITEM_SHOP:
				return UpdateItemShop(fire, back, valid);
			case 26:
				if (fire && valid) {
					ItemData item = (ItemData)ary1_.ElementAt(select_);
					apdat_.RemoveAllSubForms();
					formMan_.ChangeCurrentForm(apdat_.frmGame_, false);
					if (item.chip_ >= 0) {
						apdat_.frmGame_.BuildMode(item.chip_, item.id_);
					} else {
						// チップのないアイテムはカーソルの位置で使う
						item.SubStock(1, false);
						int[] cell = apdat_.frmGame_.GetCurCellLocation();
						game.Map map = apdat_.scene_.GetCurrentMap();
						apdat_.frmGame_.StartCatch3(map.mapchips_[cell[1]][cell[0]], apdat_.save_.ints[4], apdat_.save_.ints[5], null, item);
					}
					return true;
				}
				break;
			case 32:
			case 53:
				return UpdateHatakeList(fire, back, valid);
			case 33:
				if (back || (fire && select_ == BTN_CANCEL)) {
					return Pop();
				}
				if (fire) {
					return Plant(apdat_.hatakeData_[value1_]);
				}
				return true;
			case TYPE_ZAIKO_KAZU_SENTAKU:
				if (canvas_.CheckKeyRepeat(Canvas.key_UP) || canvas_.CheckKeyRepeat(Canvas.key_RIGHT)) {
					value1_ = AppData.ClampMax(value1_ + 1, apdat_.GetZaikoNum(value0_, true));
				} else if (canvas_.CheckKeyRepeat(Canvas.key_DOWN) || canvas_.CheckKeyRepeat(Canvas.key_LEFT)) {
					value1_ = AppData.ClampMin(value1_ - 1, 0);
				} else if (fire) {
					result_ = value1_;
					return Pop();
				}
				break;
			case TYPE_SOUBI_HENKOU:
				if (canvas_.CheckKeyRepeat(Canvas.key_UP) || canvas_.CheckKeyRepeat(Canvas.key_DOWN)) {
					select_ = (AppData.ClampMin(select_, 0) + 1) % EquipData.TYPE_END;
				} else if (fire && select_ >= 0 && select_ < EquipData.TYPE_END) {
					SubForm form = new SubForm(TYPE_SOUBI_LIST);
					form.page_ = select_;
					form.human_ = human_;
					return Push(form);
				}
				break;
			case TYPE_SOUBI_LIST:
				if (apdat_.IsPushSoftLabel(AppData.SOFT_KIRIKAE)) {
					// 切替: もう一方の種類の装備
					page_ = (page_ + 1) % EquipData.TYPE_END;
					ary1_ = new Vector();
					for (int i = 0; i < apdat_.equipData_.Length; i++) {
						if (apdat_.equipData_[i] != null && apdat_.equipData_[i].state_ == 1 && apdat_.equipData_[i].type_ == page_) {
							ary1_.AddElement(apdat_.equipData_[i]);
						}
					}
					numElements_ = ary1_.Size();
					numMaxElements_ = numElements_;
					select_ = -1;
					scrollValue_ = 0;
					touchScroll_ = 0;
					return true;
				}
				if (fire && valid) {
					SubForm form = new SubForm(TYPE_SOUBI_KAIHATSU_CONFIRM);
					form.value1_ = ((EquipData)ary1_.ElementAt(select_)).id_;
					form.human_ = human_;
					return Push(form);
				}
				break;
			case TYPE_SOUBI_KAIHATSU_CONFIRM:
				if (back || (fire && select_ == BTN_CANCEL)) {
					apdat_.RollbackZaiko();
					return Pop();
				}
				if (fire) {
					EquipData data = apdat_.equipData_[value1_];
					for (int i = 0; i < data.zairyou_.Length; i++) {
						if (apdat_.GetZaikoNum(data.zairyou_[i][0], false) < data.zairyou_[i][1]) {
							return Push(MakeDialog(LT("材料が足りません")));
						}
					}
					for (int i = 0; i < data.zairyou_.Length; i++) {
						apdat_.CommitZaiko(data.zairyou_[i][0]);
					}
					human_.ToSoubiKaihtasu(value1_, qlist1_);
					return apdat_.RemoveAllSubForms();
				}
				return true;
			case 42:
				if (back || (fire && select_ == BTN_CANCEL)) {
					return Pop();
				}
				if (fire) {
					human_.equip_[equip_.equipData_.type_] = equip_;
					return Pop();
				}
				return true;
			case 69:
				if (back || (fire && select_ == BTN_CANCEL)) {
					return Pop();
				}
				if (fire) {
					Building from = (Building)ary1_.ElementAt(0);
					Building to = (Building)ary1_.ElementAt(1);
					// 住人がいれば入れ替える
					Human other = to.GetHomeResident();
					if (from != null) {
						from.SetResident(other);
					}
					if (other != null) {
						other.home_ = from;
					}
					to.SetResident(human_);
					human_.home_ = to;
					return apdat_.RemoveAllSubForms();
				}
				return true;
			case TYPE_CORNER_LIST_SEASON:
				if (fire && valid) {
					SubForm form = new SubForm(TYPE_CORNER_LIST);
					form.value0_ = select_;
					return Push(form);
				}
				break;
			case TYPE_CORNER_LIST:
				if (fire && valid) {
					CornerData data = (CornerData)ary1_.ElementAt(select_);
					if (data.state_ != 1) {
						return true;
					}
					if (data.price_ > apdat_.GetMoney()) {
						return Push(MakeDialog(LT("資金が足りません")));
					}
					apdat_.RemoveAllSubForms();
					formMan_.ChangeCurrentForm(apdat_.frmGame_, false);
					apdat_.frmGame_.EventCornerMode(value0_, data.id_);
					return true;
				}
				break;
			case 74:
				frame_ = (frame_ + 1) % int.MaxValue;
				if (fire || back) {
					if (frame_ < 200) {
						frame_ = 200;
					} else {
						apdat_.AddMoney(value1_, 2);
						return Pop();
					}
				}
				return true;
			case TYPE_TAIKAI_LIST:
				if (fire && valid) {
					SubForm form = new SubForm(76);
					form.ary1_ = ary1_;
					form.value0_ = select_;
					return Push(form);
				}
				break;
			case 76:
				if (back || (fire && select_ == BTN_CANCEL)) {
					return Pop();
				}
				if (fire && select_ == BTN_OK) {
					return StartTaikai((TaikaiData)ary1_.ElementAt(value0_));
				}
				return true;
			case TYPE_BOUSHI_SENTAKU:
				if (fire && valid) {
					result_ = ((BoushiData)ary1_.ElementAt(select_)).id_;
					return Pop();
				}
				break;
			case TYPE_HUKUSOU_SENTAKU1:
				if (dialog_ != null) {
					if (dialog_.result_ != -1) {
						result_ = dialog_.result_;
						return Pop();
					}
					dialog_ = null;
				}
				if (canvas_.CheckKeyRepeat(Canvas.key_UP)) {
					select_ = (AppData.ClampMin(select_, 0) + ary1_.Size() - 1) % ary1_.Size();
				} else if (canvas_.CheckKeyRepeat(Canvas.key_DOWN)) {
					select_ = (AppData.ClampMin(select_, 0) + 1) % ary1_.Size();
				} else if (fire && select_ >= 0 && select_ < ary1_.Size()) {
					dialog_ = new SubForm(TYPE_HUKUSOU_SENTAKU2);
					dialog_.value1_ = ((CharaCategoryData)ary1_.ElementAt(select_)).id_;
					return Push(dialog_);
				}
				break;
			case TYPE_HUKUSOU_SENTAKU2:
				if (fire && valid) {
					result_ = ((Character)ary1_.ElementAt(select_)).id_;
					return Pop();
				}
				break;
			case TYPE_BUILD_GROUP_HATAKE_LIST:
				if (canvas_.CheckKeyRepeat(Canvas.key_LEFT)) {
					ChangeTab((page_ + ary1_.Size() - 1) % ary1_.Size());
				} else if (canvas_.CheckKeyRepeat(Canvas.key_RIGHT)) {
					ChangeTab((page_ + 1) % ary1_.Size());
				} else if (fire && valid) {
					Hatake hatake = (Hatake)CurrentList().ElementAt(select_);
					return ShowOnMap(hatake.buildings_.FirstElement().GetMapChip());
				}
				break;
			case TYPE_BUILD_GROUP_BUILDING_LIST:
				if (fire && valid) {
					return ShowOnMap(((Building)ary1_.ElementAt(select_)).GetMapChip());
				}
				break;
			case 80:
				if (fire && valid) {
					SubForm form = new SubForm(74);
					form.value0_ = ((CharaCategoryData)ary1_.ElementAt(select_)).id_;
					Pop();
					return Push(form);
				}
				break;
			case TYPE_NEW_GAME:
				return UpdateNewGame(fire, back);
			case TYPE_HIKITSUGI:
				if (back) {
					return Pop();
				}
				if (fire && select_ == BTN_OK) {
					result_ = 0;
					return Pop();
				}
				if (fire && valid) {
					list2_[select_] = list2_[select_] != 0 ? 0 : 1;
					if (GetHikitsugiCost() > value0_) {
						list2_[select_] = 0;
						return Push(MakeDialog(LT("予算が足りません")));
					}
				}
				return true;
			default:
				if (fire) {
					return Pop();
				}
				break;
			}
			if (back) {
				return Pop();
			}
			return true;
		}

		private Vector CurrentList()
		{
			return (Vector)ary1_.ElementAt(page_);
		}

		// 住人情報
		private bool UpdateResidentInfo(bool fire, bool back)
		{
			if (back) {
				return Pop();
			}
			if (ary1_ != null && ary1_.Size() > 1) {
				int page = page_;
				if (canvas_.CheckKeyRepeat(Canvas.key_LEFT)) {
					page = (page_ + ary1_.Size() - 1) % ary1_.Size();
				} else if (canvas_.CheckKeyRepeat(Canvas.key_RIGHT)) {
					page = (page_ + 1) % ary1_.Size();
				}
				if (page != page_) {
					page_ = page;
					human_ = (Human)ary1_.ElementAt(page_);
					SetHomeCombinations();
				}
			}
			if (apdat_.IsPushSoftLabel(AppData.SOFT_TSUISEKI)) {
				apdat_.RemoveAllSubForms();
				formMan_.ChangeCurrentForm(apdat_.frmGame_, false);
				apdat_.frmGame_.StartCatch(human_, false);
				return true;
			}
			SubForm form = null;
			if (apdat_.IsPushSoftLabel(AppData.SOFT_HUKUSOU)) {
				form = new SubForm(TYPE_HUKUSOU_MENU);
			} else if (apdat_.IsPushSoftLabel(32)) {
				form = new SubForm(TYPE_RESIDENT_MENU);
			} else if (fire && select2_ == 0) {
				form = new SubForm(TYPE_SOUBI_HENKOU);
			} else if (fire && select2_ == 1) {
				form = new SubForm(TYPE_JOB_RANKUP_CONFIRM);
			}
			select2_ = -1;
			if (form != null) {
				form.human_ = human_;
				return Push(form);
			}
			return true;
		}

		// 家のコンビネーション
		private void SetHomeCombinations()
		{
			ary2_ = new Vector();
			if (human_.home_ != null) {
				for (int i = 0; i < human_.home_.combinations_.Size(); i++) {
					int[] combination = human_.home_.combinations_.ElementAt(i);
					bool find = false;
					for (int j = 0; j < ary2_.Size(); j++) {
						int[] item = (int[])ary2_.ElementAt(j);
						if (item[0] == combination[0]) {
							item[1] += combination[1];
							find = true;
							break;
						}
					}
					if (!find) {
						ary2_.AddElement(AppData.ArrayCopy(combination));
					}
				}
			}
			numElements_ = ary2_.Size();
			numMaxElements_ = numElements_;
			numMaxViewW_ = 1;
			listBoxHeight_ = 16;
			select_ = -1;
			touchScroll_ = 0;
		}

		// ランクアップ試験へ
		private bool StartRankup()
		{
			JobData job = human_.GetJobData();
			if (job == null || human_.jobRank_ >= JobData.MAX_JOB_RANK) {
				return Push(MakeDialog(LT("これ以上ランクアップできません")));
			}
			// 試験は一度に一人
			if (apdat_.rankup_ != null) {
				return Push(MakeDialog(LT("ランクアップ試験の最中です。\n終わるまでお待ちください。")));
			}
			int cost = job.cost_[AppData.Clamp(human_.jobRank_ - 1, 0, job.cost_.Length - 1)];
			if (cost > apdat_.GetMoney()) {
				return Push(MakeDialog(LT("資金が足りません")));
			}
			apdat_.SubMoney(cost);
			human_.ToRankup();
			apdat_.RemoveAllSubForms();
			formMan_.ChangeCurrentForm(apdat_.frmGame_, false);
			apdat_.frmGame_.StartCatch(human_, false);
			return true;
		}

		// 雇用
		private bool UpdateEmploy(bool fire, bool back)
		{
			if (canvas_.CheckKeyRepeat(Canvas.key_LEFT)) {
				page_ = (page_ + ary1_.Size() - 1) % ary1_.Size();
			} else if (canvas_.CheckKeyRepeat(Canvas.key_RIGHT)) {
				page_ = (page_ + 1) % ary1_.Size();
			}
			if (back || (fire && select_ == BTN_CANCEL)) {
				return Pop();
			}
			if (!fire) {
				return true;
			}
			Human human = (Human)ary1_.ElementAt(page_);
			if (list1_[page_] > apdat_.GetMoney()) {
				return Push(MakeDialog(LT("資金が足りません")));
			}
			Building building = mapchip_.GetBuilding();
			apdat_.SubMoney(list1_[page_]);
			apdat_.employHuman_.RemoveElement(human);
			human.flag_ = BitUtil.Off(BitUtil.Off(human.flag_, 1048576), 4194304);
			human.map_ = apdat_.scene_.GetTownMap();
			human.home_ = building;
			building.SetResident(human);
			apdat_.humans_.AddElement(human);
			human.Appear(building.xi_, building.yi_);
			apdat_.RemoveAllSubForms();
			formMan_.ChangeCurrentForm(apdat_.frmGame_, false);
			apdat_.frmGame_.StartCatch(human, false);
			return true;
		}

		// お客さん情報
		private void SetCustomerCategory(int index)
		{
			page_ = index;
			CharaCategoryData category = (CharaCategoryData)ary1_.ElementAt(index);
			value1_ = category.id_;
			Vector found = new Vector();
			Vector unfound = new Vector();
			for (int i = 0; i < apdat_.characters_.Length; i++) {
				Character chara = apdat_.characters_[i];
				if (chara == null || !chara.Check(8) || chara.category_ != value1_) {
					continue;
				}
				(chara.state_ == 1 ? found : unfound).AddElement(chara);
			}
			ary2_ = found;
			for (int i = 0; i < unfound.Size(); i++) {
				ary2_.AddElement(unfound.ElementAt(i));
			}
			numElements_ = ary2_.Size();
			numMaxElements_ = numElements_;
			select_ = -1;
			touchScroll_ = 0;
		}

		// 実績の報酬(4:お金 それ以外:在庫)
		private bool GetZisseki(ZissekiData data)
		{
			data.ChangeState(3);
			SubForm form;
			if (data.pointType_ == 4) {
				apdat_.AddMoney(data.point_, 2);
				form = new SubForm(66);
				form.value1_ = data.point_;
			} else {
				apdat_.AddZaiko(data.pointType_, data.point_);
				form = new SubForm(TYPE_ZISSEKI_GET);
				form.value0_ = data.pointType_;
				form.value1_ = data.point_;
			}
			return Push(form);
		}

		// 価格 {種類, 値} 4:お金 それ以外:在庫
		private bool CanPay(ZissekiShopData data)
		{
			for (int i = 0; i < data.price_.Length; i++) {
				int type = data.price_[i][0];
				int price = data.GetPrice(i);
				if (type == ZissekiShopData.PRICE_TYPE_MONEY ? price > apdat_.GetMoney() : price > apdat_.GetZaikoNum(type, false)) {
					return false;
				}
			}
			return true;
		}

		private bool UpdateZissekiShop(bool fire, bool back, bool valid)
		{
			if (dialog_ != null) {
				int result = dialog_.result_;
				dialog_ = null;
				if (result == 0) {
					ZissekiShopData data = (ZissekiShopData)CurrentList().ElementAt(select_);
					if (!CanPay(data)) {
						return Push(MakeDialog(LT("交換に必要なものが足りません")));
					}
					for (int i = 0; i < data.price_.Length; i++) {
						if (data.price_[i][0] == ZissekiShopData.PRICE_TYPE_MONEY) {
							apdat_.SubMoney(data.GetPrice(i));
						} else {
							apdat_.SubZaiko(data.price_[i][0], data.GetPrice(i), false);
						}
					}
					if (data.Check(ZissekiShopData.FLAG_CLOSE_FORM)) {
						Pop();
						data.Buy();
						return true;
					}
					data.Buy();
					int tab = page_;
					UpdateZissekiShopList();
					ChangeTab(tab);
				}
				return true;
			}
			if (back) {
				return Pop();
			}
			if (fire && valid) {
				ZissekiShopData data = (ZissekiShopData)CurrentList().ElementAt(select_);
				if (data.Check(ZissekiShopData.FLAG_ONE_TIME) && data.buyNum_ > 0) {
					return true;
				}
				dialog_ = MakeDialog(StringUtil.Replace(LT("『<0>』と\n交換しますか？"), data.name_), BUTTONSTR_HAI_IIE, 0);
				return Push(dialog_);
			}
			return true;
		}

		private int GetItemPrice(ItemData item)
		{
			return item.chip_ >= 0 ? apdat_.chipModels_[item.chip_].GetPrice() : 0;
		}

		private bool UpdateItemShop(bool fire, bool back, bool valid)
		{
			if (dialog_ != null) {
				int result = dialog_.result_;
				dialog_ = null;
				if (result == 0) {
					ItemData item = (ItemData)ary1_.ElementAt(select_);
					int price = GetItemPrice(item);
					if (item.GetStock() >= item.haveMax_) {
						return Push(MakeDialog(LT("これ以上持てません")));
					}
					if (price > apdat_.GetMoney()) {
						return Push(MakeDialog(LT("資金が足りません")));
					}
					apdat_.SubMoney(price);
					item.AddStock(1);
					item.purchaseNew_ = false;
				}
				return true;
			}
			if (back) {
				return Pop();
			}
			if (fire && valid) {
				ItemData item = (ItemData)ary1_.ElementAt(select_);
				string text = StringUtil.Replace(LT("『<0>』を\n<1>で購入しますか？"), item.name_ + "\t" + Money(GetItemPrice(item)));
				dialog_ = MakeDialog(text, BUTTONSTR_HAI_IIE, 0);
				return Push(dialog_);
			}
			return true;
		}

		// 32:畑に植える 53:図鑑
		private bool UpdateHatakeList(bool fire, bool back, bool valid)
		{
			if (dialog_ != null) {
				int result = dialog_.result_;
				dialog_ = null;
				if (result != -1) {
					return Plant(apdat_.hatakeData_[result]);
				}
				return true;
			}
			if (back) {
				return Pop();
			}
			if (fire && valid) {
				HatakeData data = (HatakeData)CurrentList().ElementAt(select_);
				dialog_ = new SubForm(type_ == 32 ? 34 : 35);
				dialog_.ary1_ = CurrentList();
				dialog_.select_ = select_;
				// 畑はまだ空なのでmapchip_は渡さない
				dialog_.hatakedata_ = data;
				return Push(dialog_);
			}
			return true;
		}

		// 植える
		private bool Plant(HatakeData data)
		{
			if (mapchip_ == null) {
				return Pop();
			}
			if (data.GetPrice() > apdat_.GetMoney()) {
				return Push(MakeDialog(LT("資金が足りません")));
			}
			apdat_.SubMoney(data.GetPrice());
			mapchip_.GetBuilding().hatake_.SetHatakeData(data);
			data.new_ = false;
			return apdat_.RemoveAllSubForms();
		}

		private bool ShowOnMap(MapChip mc)
		{
			apdat_.RemoveAllSubForms();
			formMan_.ChangeCurrentForm(apdat_.frmGame_, false);
			apdat_.frmGame_.StartCatch(mc, false);
			return true;
		}

		// 大会
		private bool StartTaikai(TaikaiData data)
		{
			apdat_.RemoveAllSubForms();
			if (data.type_ == TaikaiData.TYPE_TSUNAHIKI) {
				TaikaiTsunahikiForm form = new TaikaiTsunahikiForm();
				form.data_ = data;
				return formMan_.Push(form);
			} else if (data.type_ == TaikaiData.TYPE_TAMAKOROGASHI) {
				TaikaiTamakorogashiForm form = new TaikaiTamakorogashiForm();
				form.data_ = data;
				return formMan_.Push(form);
			}
			TaikaiPazzleForm pazzle = new TaikaiPazzleForm();
			pazzle.data_ = data;
			return formMan_.Push(pazzle);
		}

		private int GetHikitsugiCost()
		{
			int cost = 0;
			for (int i = 0; i < list2_.Length; i++) {
				cost += list1_[i] * list2_[i];
			}
			return cost;
		}

		// 新しいゲーム: 0:牧場名 1:名前 2:見た目 3:帽子 4:決定
		private bool UpdateNewGame(bool fire, bool back)
		{
			if (back) {
				return Pop();
			}
			int rows = 5;
			if (canvas_.CheckKeyRepeat(Canvas.key_UP)) {
				select_ = (AppData.ClampMin(select_, 0) + rows - 1) % rows;
			} else if (canvas_.CheckKeyRepeat(Canvas.key_DOWN)) {
				select_ = (AppData.ClampMin(select_, 0) + 1) % rows;
			}
			int add = 0;
			if (canvas_.CheckKeyRepeat(Canvas.key_LEFT)) {
				add = -1;
			} else if (canvas_.CheckKeyRepeat(Canvas.key_RIGHT)) {
				add = 1;
			} else if (fire && select_ >= 200) {
				// 矢印は200 + 行(左)、300 + 行(右)
				add = select_ < 300 ? -1 : 1;
				select_ %= 100;
			}
			if (add != 0 && select_ == 2) {
				value1_ = (value1_ + ary1_.Size() + add) % ary1_.Size();
				human_.characterIndex_ = ((Character)ary1_.ElementAt(value1_)).id_;
				return true;
			}
			if (add != 0 && select_ == 3) {
				value0_ = (value0_ + ary2_.Size() + add) % ary2_.Size();
				human_.accessory_ = ((BoushiData)ary2_.ElementAt(value0_)).id_;
				return true;
			}
			if (!fire) {
				return true;
			}
			if (select_ == BTN_OK || select_ == 4) {
				result_ = 0;
				return Pop();
			}
			if (select_ == 0 || select_ == 1) {
				bool park = select_ == 0;
				string label = park ? Language.LT("牧場名(全角7文字)") : Language.LT("名前(全角7文字)");
				InputPanel input = new InputPanel(label, park ? text2_ : human_.name_, 14, 2, null);
				input.SetItemName(label.Trim());
				// 名前の確認は服装メニューと同じ
				input.Show(canvas_, delegate(string ret) {
					string name = park ? text2_ : human_.name_;
					if (ret != null && StringEx.Length(ret) > 0) {
						if (StreamingData.GetInstance().CheckIfHaveBanWord(ret)) {
							Push(MakeDialog("不可使用禁用词，请重试"));
							return;
						}
						name = ret;
					}
					if (StringEx.Length(name.Trim()) == 0) {
						Push(MakeDialog(Language.LT("空白以外で入力してください")));
						return;
					}
					if (!system.friend.ui.FriendData.IsEffectiveRegistName(name)) {
						Push(MakeDialog(Language.LT("利用できない文字があります")));
						return;
					}
					if (park) {
						text2_ = name;
					} else {
						human_.name_ = name;
					}
				});
			}
			return true;
		}

		//----------------------------------------------------------------
		// _draw3
		//----------------------------------------------------------------
		private void _draw3(Graphics g)
		{
			switch (type_) {
			case TYPE_RESIDENT_INFO:
				DrawResidentInfo(g);
				return;
			case TYPE_JOB_RANKUP_CONFIRM:
				DrawRankupConfirm(g);
				return;
			case TYPE_BUILD_INFO:
			case TYPE_BUILD_INFO2:
				DrawBuildInfo(g);
				return;
			case TYPE_BUILD_CONFIRM:
				DrawBuildConfirm(g);
				return;
			case 14:
				DrawEmploy(g);
				return;
			case 34:
			case 35:
				DrawHatakeInfo(g);
				return;
			case 33:
				DrawPlantConfirm(g);
				return;
			case TYPE_NEW_GAME:
				DrawNewGame(g);
				return;
			case TYPE_NOTES:
				DrawTextWindow(g, text2_, text_, false);
				return;
			case TYPE_ZISSEKI_GET:
				DrawTextWindow(g, LT("GET!!"), StringUtil.Replace(LT("<co=003CFF><0></co>を\n<1>個手に入れました!!"), HatakeData.TYPE_NAME[AppData.Clamp(value0_, 0, 3)] + "\t" + value1_), true);
				return;
			case 36: {
				HatakeData data = mapchip_.GetBuilding().GetHatakeData();
				int[] w = DrawTextWindow(g, LT("完成!!"), StringUtil.Replace(LT("<co=003CFF>『<0>』</co>が\n完成しました!!"), data.name_), true);
				data.Draw(g, w[WNDRET_LEFT] + w[WNDRET_WIDTH] / 2 - 24, w[WNDRET_TOP] + 90);
				return;
			}
			case TYPE_NEW_SOUBI:
				DrawTextWindow(g, LT("新しい装備"), StringUtil.Replace(LT("<co=003CFF>『<0>』</co>が\n作れるようになりました!!"), apdat_.equipData_[value1_].name_), true);
				return;
			case TYPE_SOUBI_KAIHATSU:
				DrawTextWindow(g, LT("装備完成!!"), StringUtil.Replace(LT("<co=003CFF>『<0>』</co>が\n完成しました!!"), apdat_.equipData_[value1_].name_), true);
				return;
			case 70:
			case TYPE_ITEM_KOUKA_KODOMO:
				DrawItemKouka(g);
				return;
			case TYPE_RESIDENT_LIST:
				DrawResidentList(g);
				return;
			case TYPE_CHARA_CATEGORY_LIST:
			case 80:
			case TYPE_HUKUSOU_SENTAKU1:
				DrawCategoryList(g);
				return;
			case 24:
				DrawCustomerInfo(g);
				return;
			case TYPE_AISYOU_LIST:
			case TYPE_AISYOU_DETAIL_LIST:
				DrawAisyouList(g);
				return;
			case TYPE_HANBAI_SHISETSU_LIST:
				DrawHanbaiList(g);
				return;
			case 61:
				DrawSyouhinList(g);
				return;
			case 30:
				DrawZissekiList(g);
				return;
			case 60:
				DrawZissekiShop(g);
				return;
			case TYPE_ITEM_SHOP:
			case 26:
				DrawItemList(g);
				return;
			case 32:
			case 53:
				DrawHatakeList(g);
				return;
			case TYPE_ZAIKO_KAZU_SENTAKU:
			case TYPE_ZAIKO_LIST:
			case TYPE_SOUBI_KAIHATSU_ZAIKO_LIST:
				DrawZaiko(g);
				return;
			case TYPE_SOUBI_HENKOU:
			case TYPE_SOUBI_LIST:
				DrawSoubiList(g);
				return;
			case TYPE_SOUBI_KAIHATSU_CONFIRM:
			case 42:
				DrawSoubiConfirm(g);
				return;
			case 69:
				DrawHikkoshi(g);
				return;
			case TYPE_CORNER_LIST_SEASON:
			case TYPE_CORNER_LIST:
				DrawCornerList(g);
				return;
			case 74:
				DrawGassyou(g);
				return;
			case TYPE_TAIKAI_LIST:
				DrawTaikaiList(g);
				return;
			case 76:
				DrawTaikaiInfo(g);
				return;
			case TYPE_BOUSHI_SENTAKU:
			case TYPE_HUKUSOU_SENTAKU2:
				DrawLookList(g);
				return;
			case TYPE_BUILD_GROUP_HATAKE_LIST:
			case TYPE_BUILD_GROUP_BUILDING_LIST:
				DrawGroupList(g);
				return;
			case TYPE_CLEARPOINT:
				DrawClearPoint(g);
				return;
			case TYPE_HIKITSUGI:
				DrawHikitsugi(g);
				return;
			}
		}

		private void DrawText(Graphics g, string text, int x, int y, int color, int anchor)
		{
			g.SetColor(color);
			g.DrawString(text, x, y, anchor);
		}

		private void DrawLabelValue(Graphics g, string label, string value, int x, int y, int w)
		{
			DrawText(g, label, x, y, AppData.COLOR_BLACK, 1);
			DrawText(g, value, x + w, y, AppData.COLOR_BLUE, 4);
		}

		private string Money(long value)
		{
			return StringUtil.Replace(LT("<0>円"), AppData.CommaSeparate(value));
		}

		// 本文のウィンドウ
		private int[] DrawTextWindow(Graphics g, string title, string text, bool popup)
		{
			int[] w = DrawWindow(g, WINDOW_WIDTH, WINDOW_HEIGHT, title, 10, popup ? 122 : 5, 7, WNDFLAG_BOX);
			TextLayout.Draw(g, text, w[WNDRET_BOX_LEFT] + 4, w[WNDRET_BOX_TOP] + 4, w[WNDRET_BOX_WIDTH] - 8, w[WNDRET_BOX_HEIGHT] - 8, AppData.COLOR_BLACK, 4, popup ? 34 : 17);
			if (!popup || frame_ >= NEW_BUILDING_END_FRAME) {
				apdat_.resCom_.seb[8].Draw(g, w[WNDRET_BOX_RIGHT] - 8, w[WNDRET_BOX_BOTTOM] - 5, apdat_.resCom_.img, -1);
			}
			surface.GameView.AddTouch(2, TouchOption.Create(2));
			return w;
		}

		private int[] DrawInfoWindow(Graphics g, string title, int page, int pages)
		{
			return DrawWindow(g, WINDOW_WIDTH, WINDOW_HEIGHT, title, 16, 5, 43, WNDFLAG_BOX, page, pages);
		}

		// 上(17)下(19)の矢印
		private void DrawUpDownArrows(Graphics g, int[] w)
		{
			if (!apdat_.IsTopForm(this)) {
				return;
			}
			surface.GameView.AddTouch(g, 29, w[WNDRET_BOX_RIGHT] + 7, w[WNDRET_BOX_TOP] + 10 - loopCounter_ % 20 / 5, apdat_.resCom_.seb[83], 2, 17, TouchOption.Create(2).Margin(20, 20, 20, 20));
			surface.GameView.AddTouch(g, 29, w[WNDRET_BOX_RIGHT] + 7, w[WNDRET_BOX_BOTTOM] - 10 + loopCounter_ % 20 / 5, apdat_.resCom_.seb[83], 3, 19, TouchOption.Create(2).Margin(20, 20, 20, 20));
		}

		private void DrawResidentInfo(Graphics g)
		{
			int[] w = DrawInfoWindow(g, human_.GetName(), page_, ary1_ == null ? 0 : ary1_.Size());
			int x = w[WNDRET_BOX_LEFT] + 6;
			int y = w[WNDRET_BOX_TOP] + 6;
			int bw = w[WNDRET_BOX_WIDTH] - 12;
			human_.Draw(g, x + 16, y + 36, 9, update_ / 10 % 2, null);
			JobData job = human_.GetJobData();
			DrawText(g, (job != null ? job.name_ : "") + " " + StringUtil.Replace(LT("ランク<0>"), "" + human_.jobRank_), x + 40, y, AppData.COLOR_BLUE, 1);
			DrawLabelValue(g, LT("給料/月"), Money(human_.GetSalary()), x + 40, y + 16, bw - 40);
			for (int p = 0; p < 3; p++) {
				DrawLabelValue(g, Character.PARAM_NAME[p], human_.GetParam(p) + "/" + human_.GetParamLimit(p), x + 40, y + 32 + p * 14, bw - 40);
			}
			int ey = y + 78;
			for (int i = 0; i < human_.equip_.Length; i++) {
				string name = human_.equip_[i] != null ? human_.equip_[i].GetName() : LT("なし");
				DrawLabelValue(g, EquipData.TYPE_NAME[i], name, x, ey + i * 14, bw);
			}
			int listY = ey + human_.equip_.Length * 14 + 4;
			if (apdat_.IsTopForm(this)) {
				DrawButtons(g, w, new string[] { LT("装備"), LT("ランクアップ") }, TOUCH_BUTTON);
			}
			if (ary2_ == null || human_.home_ == null) {
				return;
			}
			DrawText(g, LT("住居の相性"), x, listY, AppData.COLOR_BLACK, 1);
			listY += 14;
			listViewH_ = AppData.ClampMin(w[WNDRET_BOX_BOTTOM] - 4 - listY, 16);
			numMaxViewH_ = listViewH_ / 16;
			DrawScrollRows(g, x, listY, bw, 16, bw, 16, (i, rx, ry) => {
				int[] ep = (int[])ary2_.ElementAt(i);
				DrawText(g, apdat_.combinationData_[ep[0]].name_, rx + 4, ry + 2, AppData.COLOR_BLACK, 1);
			});
		}

		private void DrawRankupConfirm(Graphics g)
		{
			int[] w = DrawInfoWindow(g, LT("ランクアップ"), -1, -1);
			int x = w[WNDRET_BOX_LEFT] + 6;
			int y = w[WNDRET_BOX_TOP] + 6;
			int bw = w[WNDRET_BOX_WIDTH] - 12;
			JobData job = human_.GetJobData();
			human_.Draw(g, x + 16, y + 36, 9, update_ / 10 % 2, null);
			DrawText(g, human_.GetName(), x + 40, y, AppData.COLOR_BLACK, 1);
			if (job != null) {
				DrawText(g, job.name_ + " " + StringUtil.Replace(LT("ランク<0>→<1>"), human_.jobRank_ + "\t" + (human_.jobRank_ + 1)), x + 40, y + 16, AppData.COLOR_BLUE, 1);
				int cost = job.cost_[AppData.Clamp(human_.jobRank_ - 1, 0, job.cost_.Length - 1)];
				DrawLabelValue(g, LT("受験料"), Money(cost), x, y + 48, bw);
			}
			TextLayout.Draw(g, LT("ランクアップ試験を受けますか？"), x, y + 70, bw, 40, AppData.COLOR_BLACK, 4, 17);
			DrawButtons(g, w, new string[] { LT("受ける"), LT("やめる") }, TOUCH_SELECT | BTN_OK);
		}

		private void DrawBuildInfo(Graphics g)
		{
			Building building = mapchip_ != null ? mapchip_.GetBuilding() : null;
			int pages = building == null ? 0 : (building.IsConstructing() ? 1 : 2);
			int[] w = DrawInfoWindow(g, chipModel_.name_, page_, pages);
			if (page_ == 1 && building != null) {
				DrawBuildingAisyouList(g, w);
				return;
			}
			DrawChipDetail(g, w, chipModel_);
			if (building != null && chipModel_.IsHanbaiShisetsu()) {
				int x = w[WNDRET_BOX_LEFT] + 6;
				int y = w[WNDRET_BOX_TOP] + 110;
				DrawText(g, LT("販売中の商品"), x, y - 14, AppData.COLOR_BLACK, 1);
				listViewH_ = AppData.ClampMin(w[WNDRET_BOX_BOTTOM] - 4 - y, 12);
				numElements_ = building.syouhin_.Size();
				numMaxViewH_ = listViewH_ / 12;
				DrawScrollRows(g, x, y, w[WNDRET_BOX_WIDTH] - 12, 12, w[WNDRET_BOX_WIDTH] - 12, 12, (i, rx, ry) => {
					int[] syouhin = building.syouhin_.ElementAt(i);
					DrawText(g, apdat_.syouhinData_[syouhin[0]].name_, rx + 4, ry, AppData.COLOR_BLACK, 1);
				});
			}
			if (building == null) {
				return;
			}
			if (chipModel_.type_ == 16 && building.GetHomeResident() == null) {
				DrawButtons(g, w, new string[] { LT("雇う") }, TOUCH_SELECT | BTN_OK);
			} else if (building.IsHatake()) {
				DrawButtons(g, w, new string[] { LT("育てる") }, TOUCH_BUTTON);
			} else if (chipModel_.IsHanbaiShisetsu()) {
				DrawButtons(g, w, new string[] { LT("商品一覧") }, TOUCH_SELECT | 1000);
			}
		}

		// モデルの情報
		private void DrawChipDetail(Graphics g, int[] w, ChipModel model)
		{
			int x = w[WNDRET_BOX_LEFT] + 6;
			int y = w[WNDRET_BOX_TOP] + 6;
			int bw = w[WNDRET_BOX_WIDTH] - 12;
			DrawChipModelPanel(g, x, y, 80, 64, model, -1, true);
			int vx = x + 86;
			int vw = bw - 86;
			DrawLabelValue(g, LT("価格"), Money(model.GetPrice()), vx, y, vw);
			DrawLabelValue(g, LT("維持費/月"), Money(model.upkeep_), vx, y + 14, vw);
			DrawLabelValue(g, LT("大きさ"), model.GetWidthNum() + "x" + model.GetHeightNum(), vx, y + 28, vw);
			for (int p = 2; p < ChipModel.PARAM_END; p++) {
				DrawLabelValue(g, ChipModel.PARAM_NAME[p], "" + model.GetParam(p), vx, y + 42 + (p - 2) * 14, vw);
			}
			TextLayout.Draw(g, model.explain_, x, y + 72, bw, 28, AppData.COLOR_BLACK, 2, 17);
		}

		private void DrawBuildConfirm(Graphics g)
		{
			int[] w = DrawInfoWindow(g, LT("建築しますか？"), -1, -1);
			DrawChipDetail(g, w, chipModel_);
			if (ary1_ != null && ary1_.Size() > 1) {
				DrawText(g, (ary1_.IndexOf(chipModel_) + 1) + "/" + ary1_.Size(), w[WNDRET_RIGHT] - 8, w[WNDRET_TOP] + 3 + TITLE_HEIGHT + 2, AppData.COLOR_BLACK, 4);
				DrawUpDownArrows(g, w);
			}
			if (chipModel_.Check(ChipModel.FLAG_UNIQUE)) {
				DrawLabelValue(g, LT("設置できる数"), "" + apdat_.haveChipModels_[chipModel_.id_], w[WNDRET_BOX_LEFT] + 6, w[WNDRET_BOX_TOP] + 108, w[WNDRET_BOX_WIDTH] - 12);
			}
			DrawButtons(g, w, new string[] { LT("建てる") }, TOUCH_SELECT | 1000);
		}

		// スタッフの情報
		private void DrawHumanCard(Graphics g, Human human, int x, int y, int w)
		{
			human.Draw(g, x + 16, y + 36, 9, update_ / 10 % 2, null);
			DrawText(g, human.GetName(), x + 40, y, AppData.COLOR_BLACK, 1);
			JobData job = human.GetJobData();
			DrawText(g, (job != null ? job.name_ : "") + " " + StringUtil.Replace(LT("ランク<0>"), "" + human.jobRank_), x + 40, y + 14, AppData.COLOR_BLUE, 1);
			for (int p = 0; p < 4; p++) {
				DrawLabelValue(g, Character.PARAM_NAME[p], "" + human.GetParam(p, true), x + 40 + p % 2 * ((w - 40) / 2), y + 30 + p / 2 * 14, (w - 40) / 2 - 6);
			}
		}

		private void DrawEmploy(Graphics g)
		{
			int[] w = DrawInfoWindow(g, LT("スタッフ募集"), page_, ary1_.Size());
			int x = w[WNDRET_BOX_LEFT] + 6;
			int y = w[WNDRET_BOX_TOP] + 6;
			int bw = w[WNDRET_BOX_WIDTH] - 12;
			Human human = (Human)ary1_.ElementAt(page_);
			DrawHumanCard(g, human, x, y, bw);
			DrawLabelValue(g, LT("契約金"), Money(list1_[page_]), x, y + 66, bw);
			DrawLabelValue(g, LT("給料/月"), Money(human.GetSalary()), x, y + 80, bw);
			DrawLabelValue(g, LT("資金"), Money(apdat_.GetMoney()), x, y + 100, bw);
			DrawButtons(g, w, new string[] { LT("雇う"), LT("やめる") }, TOUCH_SELECT | BTN_OK);
		}

		// 育てるものの情報
		private void DrawHatakeDetail(Graphics g, int[] w, HatakeData data)
		{
			int x = w[WNDRET_BOX_LEFT] + 6;
			int y = w[WNDRET_BOX_TOP] + 6;
			int bw = w[WNDRET_BOX_WIDTH] - 12;
			apdat_.DrawBuildBackGradation2(g, x, y, 64, 64);
			data.Draw(g, x + 8, y + 40);
			int vx = x + 70;
			int vw = bw - 70;
			DrawText(g, HatakeData.TYPE_NAME[data.type_] + " " + AppData.SEASON_TEXT[AppData.Clamp(data.season_, 0, 3)] + " Lv" + data.level_, vx, y, AppData.COLOR_BLUE, 1);
			DrawLabelValue(g, LT("費用"), Money(data.GetPrice()), vx, y + 14, vw);
			for (int p = 0; p < HatakeData.PARAM_UP_NUM; p++) {
				DrawLabelValue(g, HatakeData.PARAM_NAME[p], "" + data.GetParam(p), x + p % 2 * (bw / 2), y + 70 + p / 2 * 14, bw / 2 - 6);
			}
		}

		private void DrawHatakeInfo(Graphics g)
		{
			int[] w = DrawInfoWindow(g, hatakedata_.name_, type_ == 35 ? page_ : -1, type_ == 35 ? 2 : -1);
			if (ary1_ != null && ary1_.Size() > 1) {
				DrawUpDownArrows(g, w);
			}
			if (type_ == 35 && page_ == 1) {
				int x = w[WNDRET_BOX_LEFT] + 6;
				int y = w[WNDRET_BOX_TOP] + 20;
				DrawText(g, LT("周囲との相性"), w[WNDRET_BOX_LEFT] + w[WNDRET_BOX_WIDTH] / 2, w[WNDRET_BOX_TOP] + 4, AppData.COLOR_BLACK, 2);
				listViewH_ = AppData.ClampMin(w[WNDRET_BOX_BOTTOM] - 4 - y, 16);
				numElements_ = ary2_.Size();
				numMaxViewH_ = listViewH_ / 16;
				DrawScrollRows(g, x, y, w[WNDRET_BOX_WIDTH] - 12, 16, w[WNDRET_BOX_WIDTH] - 12, 16, (i, rx, ry) => {
					int[] ep = (int[])ary2_.ElementAt(i);
					DrawText(g, apdat_.combinationData_[ep[0]].name_, rx + 4, ry + 2, AppData.COLOR_BLACK, 1);
				});
				return;
			}
			DrawHatakeDetail(g, w, hatakedata_);
			if (type_ == 34) {
				DrawButtons(g, w, new string[] { LT("育てる") }, TOUCH_SELECT | 1000);
			} else if (mapchip_ != null) {
				DrawButtons(g, w, new string[] { LT("作り直す") }, TOUCH_SELECT | 1000);
			}
		}

		private void DrawPlantConfirm(Graphics g)
		{
			HatakeData data = apdat_.hatakeData_[value1_];
			int[] w = DrawInfoWindow(g, LT("育てますか？"), -1, -1);
			DrawHatakeDetail(g, w, data);
			int x = w[WNDRET_BOX_LEFT] + 6;
			int y = w[WNDRET_BOX_TOP] + 116;
			DrawText(g, LT("お世話するスタッフ"), x, y, AppData.COLOR_BLACK, 1);
			for (int i = 0; i < ary1_.Size() && i < 3; i++) {
				DrawText(g, ((Human)ary1_.ElementAt(i)).GetName(), x + 8, y + 14 + i * 14, AppData.COLOR_BLUE, 1);
			}
			DrawButtons(g, w, new string[] { LT("はい"), LT("いいえ") }, TOUCH_SELECT | BTN_OK);
		}

		private void DrawNewGame(Graphics g)
		{
			int[] w = DrawInfoWindow(g, LT("新しく始める"), -1, -1);
			int x = w[WNDRET_BOX_LEFT] + 6;
			int y = w[WNDRET_BOX_TOP] + 8;
			int bw = w[WNDRET_BOX_WIDTH] - 12;
			string[] labels = { LT("牧場名"), LT("スタッフ"), LT("見た目"), LT("帽子") };
			string[] values = { text2_, human_.GetName(), ((Character)ary1_.ElementAt(value1_)).GetName(), (value0_ + 1) + "/" + ary2_.Size() };
			for (int i = 0; i < labels.Length; i++) {
				int ry = y + i * 24;
				int[] r = DrawListRow(g, x, ry, bw, 22, i == select_);
				DrawText(g, labels[i], r[0] + 4, r[1] + 11, AppData.COLOR_BLACK, 32);
				DrawText(g, values[i], r[0] + r[2] - 20, r[1] + 11, AppData.COLOR_BLUE, 36);
				surface.GameView.AddTouch(g, 36, r[0], r[1], r[2] - 40, r[3], TOUCH_SELECT | i);
				if (i >= 2) {
					surface.GameView.AddTouch(g, 36, r[0] + r[2] - 40, r[1], 20, r[3], TOUCH_SELECT | (200 + i));
					surface.GameView.AddTouch(g, 36, r[0] + r[2] - 20, r[1], 20, r[3], TOUCH_SELECT | (300 + i));
					apdat_.resCom_.DrawSeb(g, r[0] + r[2] - 34, r[1] + 11, 9, 3);
					apdat_.resCom_.DrawSeb(g, r[0] + r[2] - 6, r[1] + 11, 9, 1);
				}
			}
			human_.Draw(g, w[WNDRET_LEFT] + w[WNDRET_WIDTH] / 2, y + 4 * 24 + 34, 9, update_ / 10 % 2, null);
			DrawButtons(g, w, new string[] { LT("決定") }, TOUCH_SELECT | BTN_OK);
		}

		private void DrawItemKouka(Graphics g)
		{
			string text = StringUtil.Replace(LT("<co=003CFF>『<0>』</co>の効果で\nみんなが元気になりました!!"), apdat_.itemData_[itemKouka_.itemId_].name_);
			if (type_ == TYPE_ITEM_KOUKA_KODOMO) {
				// 子供が生まれた
				text = StringUtil.Replace(LT("<co=003CFF>『<0>』</co>の効果で\n<1>が生まれました!!"), apdat_.itemData_[itemKouka_.itemId_].name_ + "\t" + chara_.name_);
			}
			int[] w = DrawWindow(g, WINDOW_WIDTH, WINDOW_HEIGHT, LT("アイテムの効果"), 10, 5, 7, WNDFLAG_BOX);
			TextLayout.Draw(g, text, w[WNDRET_BOX_LEFT] + 4, w[WNDRET_BOX_TOP] + 4, w[WNDRET_BOX_WIDTH] - 8, 32, AppData.COLOR_BLACK, 4, 34);
			if (type_ == 70) {
				int x = w[WNDRET_BOX_LEFT] + 6;
				int y = w[WNDRET_BOX_TOP] + 40;
				listViewH_ = AppData.ClampMin(w[WNDRET_BOX_BOTTOM] - 8 - y, 24);
				numMaxViewH_ = listViewH_ / 24;
				DrawScrollRows(g, x, y, w[WNDRET_BOX_WIDTH] - 12, 24, w[WNDRET_BOX_WIDTH] - 12, 24, (i, rx, ry) => {
					ItemKouka.ItemKoukaRecord record = itemKouka_.records_.ElementAt(i);
					Human human = apdat_.GetHuman(record.humanId_);
					string name = human != null ? human.GetName() : "";
					DrawText(g, name, rx + 4, ry + 12, AppData.COLOR_BLACK, 32);
					DrawText(g, Character.PARAM_NAME[AppData.Clamp(record.param_, 0, 3)] + " +" + record.value_, rx + w[WNDRET_BOX_WIDTH] - 16, ry + 12, AppData.COLOR_BLUE, 36);
				});
			} else {
				chara_.Draw(g, w[WNDRET_LEFT] + w[WNDRET_WIDTH] / 2, w[WNDRET_BOX_TOP] + 90, 10, 0);
			}
			if (frame_ >= NEW_BUILDING_END_FRAME) {
				apdat_.resCom_.seb[8].Draw(g, w[WNDRET_BOX_RIGHT] - 8, w[WNDRET_BOX_BOTTOM] - 5, apdat_.resCom_.img, -1);
			}
			surface.GameView.AddTouch(2, TouchOption.Create(2));
		}

		// 全画面のリスト
		private int DrawListHeader(Graphics g, string title, string left, string right, int listY)
		{
			DrawWindowFull(g, title, 0, 0);
			int listX = (VIEW_W - 218) / 2;
			if (left != null) {
				int[] bar = DrawListTitleBar(g, listX, listY - 24, 218, 24);
				DrawText(g, left, bar[0] + 5, bar[1] + bar[3] / 2, AppData.COLOR_BLACK, 32);
				DrawText(g, right, bar[0] + bar[2] - 4, bar[1] + bar[3] / 2, AppData.COLOR_BLACK, 36);
			}
			return listX;
		}

		private void DrawResidentList(Graphics g)
		{
			int listY = RESIDENT_LIST_TOP;
			int listX = DrawListHeader(g, LT("スタッフ一覧"), LT("名前"), LT("給料/月"), listY);
			DrawScrollRows(g, listX, listY, 218, 24, 218, 24, (i, x, y) => {
				Human human = (Human)ary1_.ElementAt(i);
				int[] r = DrawRow(g, i, x, y, 218, 24);
				g.ClipRect(r[0], r[1], r[2], r[3], true);
				human.Draw(g, r[0] + 12, r[1] + 22, 9, 0, null);
				g.PopClip();
				JobData job = human.GetJobData();
				DrawText(g, human.GetName(), r[0] + 26, r[1] + 6, AppData.COLOR_BLACK, 32);
				DrawText(g, (job != null ? job.name_ : "") + " " + human.jobRank_, r[0] + 26, r[1] + 17, AppData.COLOR_BLUE, 32);
				DrawText(g, Money(human.GetSalary()), r[0] + r[2] - 4, r[1] + r[3] / 2, AppData.COLOR_BLACK, 36);
				if (human.new_ && loopCounter_ % 20 / 10 == 0) {
					apdat_.resCom_.seb[45].DrawFrame(g, r[0] + 1, r[1] + 1, apdat_.resCom_.img, 0, -1);
				}
			});
		}

		// 81:お客さん 80:合唱 83:見た目
		private void DrawCategoryList(Graphics g)
		{
			string title = type_ == TYPE_CHARA_CATEGORY_LIST ? LT("お客さん一覧") : (type_ == 80 ? LT("合唱発表会に招待するお客さん") : LT("見た目を選んでください"));
			DrawWindowFull(g, title, 0, 0);
			if (type_ != TYPE_CHARA_CATEGORY_LIST) {
				numElements_ = ary1_.Size();
				numMaxViewW_ = 1;
				listViewH_ = VIEW_H - CHARA_CATEGORY_LIST_TOP - SOFTKEY_HEIGHT;
				numMaxViewH_ = listViewH_ / 24;
			}
			int w = CHARA_CATEGORY_LIST_W;
			int listX = (VIEW_W - w * numMaxViewW_) / 2;
			DrawScrollRows(g, listX, CHARA_CATEGORY_LIST_TOP, w, 24, w, 24, (i, x, y) => {
				CharaCategoryData category = (CharaCategoryData)ary1_.ElementAt(i);
				int[] r = DrawRow(g, i, x, y, w, 24);
				apdat_.resCom_.seb[199].DrawFrame(g, r[0] + 4, r[1] + 4, apdat_.resCom_.img, AppData.Clamp(category.gender_, 0, 1), -1);
				DrawText(g, category.name_, r[0] + 22, r[1] + r[3] / 2, AppData.COLOR_BLACK, 32);
				string value = type_ == TYPE_HUKUSOU_SENTAKU1 ? StringUtil.Replace(LT("<0>人"), "" + list1_[i]) : "Lv" + category.level_ + " " + StringUtil.Replace(LT("<0>人"), "" + category.GetCustomerNum());
				DrawText(g, value, r[0] + r[2] - 4, r[1] + r[3] / 2, AppData.COLOR_BLUE, 36);
			});
		}

		private void DrawCustomerInfo(Graphics g)
		{
			CharaCategoryData category = (CharaCategoryData)ary1_.ElementAt(page_);
			int[] w = DrawWindow(g, WINDOW_WIDTH, WINDOW_HEIGHT, category.name_, 16, 5, 9, WNDFLAG_BOX, page_, ary1_.Size());
			int x = w[WNDRET_BOX_LEFT] + 6;
			int y = w[WNDRET_BOX_TOP] + 4;
			int bw = w[WNDRET_BOX_WIDTH] - 12;
			DrawLabelValue(g, LT("満足Lv"), "" + category.level_, x, y, bw / 2 - 6);
			for (int p = 0; p < CharaCategoryData.CUSTOMER_PARAM_NAME.Length; p++) {
				int q = p + 1;
				DrawLabelValue(g, CharaCategoryData.CUSTOMER_PARAM_NAME[p], "" + category.GetCustomerParam(p), x + q % 2 * (bw / 2), y + q / 2 * 14, bw / 2 - 6);
			}
			int listY = y + 46;
			listViewH_ = AppData.ClampMin(w[WNDRET_BOX_BOTTOM] - 4 - listY, 16);
			numMaxViewH_ = listViewH_ / 16;
			DrawScrollRows(g, x, listY, bw, 16, bw, 16, (i, rx, ry) => {
				Character chara = (Character)ary2_.ElementAt(i);
				bool found = chara.state_ == 1;
				DrawText(g, found ? chara.GetName() : LT("？？？？？"), rx + 4, ry + 2, found ? AppData.COLOR_BLACK : AppData.COLOR_DARK_GRAY, 1);
			});
		}

		// コンビネーションに要るもの
		private string GetCombinationChips(CombinationData data)
		{
			string text = "";
			for (int i = 0; i < data.chips_.Length; i++) {
				int[] chip = data.chips_[i];
				string name;
				if (chip[0] == CombinationData.PARAMTYPE_MODEL) {
					name = apdat_.chipModels_[chip[1]].name_;
				} else if (chip[0] == CombinationData.PARAMTYPE_GROUP) {
					name = ChipModel.CMBTYPE_NAME[chip[1]];
				} else {
					name = HatakeData.TYPE_NAME[chip[1]];
				}
				text += (i > 0 ? "＋" : "") + name;
			}
			return text;
		}

		private void DrawAisyouList(Graphics g)
		{
			if (type_ == TYPE_AISYOU_LIST) {
				int listX = DrawListHeader(g, LT("スポット辞典"), LT("名前"), "", AISYOU_LIST_TOP);
				DrawScrollRows(g, listX, AISYOU_LIST_TOP, 218, 24, 218, 24, (i, x, y) => {
					CombinationData data = (CombinationData)ary1_.ElementAt(i);
					int[] r = DrawRow(g, i, x, y, 218, 24);
					apdat_.resCom_.seb[188].DrawFrame(g, r[0] + 3, r[1] + 4, apdat_.resCom_.img, data.type_, -1);
					DrawText(g, data.name_, r[0] + 26, r[1] + r[3] / 2, AppData.COLOR_BLACK, 32);
					if (data.new_ && loopCounter_ % 20 / 10 == 0) {
						apdat_.resCom_.seb[45].DrawFrame(g, r[0] + 1, r[1] + 1, apdat_.resCom_.img, 0, -1);
					}
				});
				return;
			}
			int listX2 = DrawListHeader(g, LT("スポット辞典"), null, null, AISYOU_DETAIL_LIST_TOP);
			DrawScrollRows(g, listX2, AISYOU_DETAIL_LIST_TOP, 218, AISYOU_DETAIL_LIST_H, 218, AISYOU_DETAIL_LIST_STEP_Y, (i, x, y) => {
				CombinationData data = (CombinationData)ary1_.ElementAt(i);
				int[] r = apdat_.DrawBox2UVWH(g, x, y, 218, AISYOU_DETAIL_LIST_H, 0);
				DrawText(g, data.name_, r[0] + 6, r[1] + 6, AppData.COLOR_BLUE, 1);
				TextLayout.Draw(g, GetCombinationChips(data), r[0] + 6, r[1] + 24, r[2] - 12, 40, AppData.COLOR_BLACK, 2, 17);
				if (data.chipValue_ != 0) {
					DrawText(g, "+" + data.chipValue_ + CombinationData.CHIP_PARAM_FOTTER[data.chipParamType_], r[0] + r[2] - 6, r[1] + r[3] - 16, AppData.COLOR_RED, 4);
				}
			});
		}

		private void DrawHanbaiList(Graphics g)
		{
			DrawWindowFull(g, LT("商品一覧"), 0, 0);
			int listX = (VIEW_W - (BUILD_STEP_X * numMaxViewW_ - 8)) / 2;
			DrawScrollRows(g, listX, HANBAI_SHISETSU_LIST_TOP, HANBAI_SHISETSU_LIST_W, HANBAI_SHISETSU_LIST_H, HANBAI_SHISETSU_LIST_STEP_X, HANBAI_SHISETSU_LIST_STEP_Y, (i, x, y) => {
				ChipModel model = (ChipModel)ary1_.ElementAt(i);
				DrawChipModelPanel(g, x, y, HANBAI_SHISETSU_LIST_W, 58, model.id_, -1, true, true, i == select_, false);
				DrawText(g, model.name_, x + HANBAI_SHISETSU_LIST_W / 2, y + 58, AppData.COLOR_BLACK, 2);
				apdat_.DrawNumImage(g, 4, ":" + list1_[i], x + HANBAI_SHISETSU_LIST_W + 3, y + 58 - 3, 0, 68);
			});
		}

		private void DrawSyouhinList(Graphics g)
		{
			int listX = DrawListHeader(g, chipModel_.name_, LT("商品"), LT("条件"), SYOUHIN_LIST_TOP);
			Building building = mapchip_ != null ? mapchip_.GetBuilding() : null;
			DrawScrollRows(g, listX, SYOUHIN_LIST_TOP, 218, 24, 218, 24, (i, x, y) => {
				SyouhinData data = (SyouhinData)ary1_.ElementAt(i);
				int[] r = DrawRow(g, i, x, y, 218, 24);
				bool sold = false;
				for (int j = 0; building != null && j < building.syouhin_.Size(); j++) {
					if (building.syouhin_.ElementAt(j)[0] == data.id_) {
						sold = true;
					}
				}
				bool found = data.state_ == 1;
				DrawText(g, found ? data.name_ : LT("？？？？？"), r[0] + 6, r[1] + r[3] / 2, found ? AppData.COLOR_BLACK : AppData.COLOR_DARK_GRAY, 32);
				if (sold) {
					DrawText(g, LT("販売中"), r[0] + r[2] - 4, r[1] + r[3] / 2, AppData.COLOR_BLUE, 36);
				}
			});
		}

		private void DrawZissekiList(Graphics g)
		{
			DrawWindowFull(g, LT("実績"), 0, 0);
			DrawTabs(g, ZissekiData.CATEGORY_NAME, page_, FULL_TITLE_H);
			Vector list = CurrentList();
			int listX = (VIEW_W - ZISSEKI_LIST_W) / 2;
			DrawScrollRows(g, listX, ZISSEKI_LIST_TOP, ZISSEKI_LIST_W, ZISSEKI_LIST_H, ZISSEKI_LIST_W, ZISSEKI_LIST_STEP_Y, (i, x, y) => {
				ZissekiData data = (ZissekiData)list.ElementAt(i);
				int[] r = DrawRow(g, i, x, y, ZISSEKI_LIST_W, ZISSEKI_LIST_H);
				TextLayout.Draw(g, data.GetTermText(), r[0] + 4, r[1] + 2, r[2] - 60, r[3] - 4, AppData.COLOR_BLACK, 0, 33);
				string state = data.state_ == 2 ? LT("受け取る") : (data.state_ == 3 ? LT("受取済") : data.GetGenzai());
				DrawText(g, state, r[0] + r[2] - 4, r[1] + r[3] / 2, data.state_ == 2 ? AppData.COLOR_RED : AppData.COLOR_BLUE, 36);
			});
		}

		// 交換の価格
		private string GetZissekiShopPrice(ZissekiShopData data)
		{
			string text = "";
			for (int i = 0; i < data.price_.Length; i++) {
				int type = data.price_[i][0];
				string name = type == ZissekiShopData.PRICE_TYPE_MONEY ? Money(data.GetPrice(i)) : HatakeData.TYPE_NAME[AppData.Clamp(type, 0, 3)] + data.GetPrice(i);
				text += (i > 0 ? " " : "") + name;
			}
			return text;
		}

		private void DrawZissekiShop(Graphics g)
		{
			DrawWindowFull(g, LT("ふれあいショップ"), 0, 0);
			apdat_.DrawZaikoNum3(g, (VIEW_W - 240) / 2, FULL_TITLE_H - 5, 240, update_, true);
			DrawTabs(g, ZissekiShopData.CATEGORY_NAME, page_, ZISSEKI_SHOP_LIST_TOP - 6);
			Vector list = CurrentList();
			int listX = (VIEW_W - ZISSEKI_SHOP_LIST_STEP_X * numMaxViewW_) / 2;
			int listY = ZISSEKI_SHOP_LIST_TOP + 22;
			string name = "";
			string explain = "";
			DrawScrollRows(g, listX, listY, ZISSEKI_SHOP_LIST_W, ZISSEKI_SHOP_LIST_H, ZISSEKI_SHOP_LIST_STEP_X, ZISSEKI_SHOP_LIST_STEP_Y, (i, x, y) => {
				ZissekiShopData data = (ZissekiShopData)list.ElementAt(i);
				ChipModel model = data.GetChipModel();
				bool enable = CanPay(data) && !(data.Check(ZissekiShopData.FLAG_ONE_TIME) && data.buyNum_ > 0);
				DrawChipModelPanel(g, x, y, ZISSEKI_SHOP_LIST_W, ZISSEKI_SHOP_LIST_H - 16, model != null ? model.id_ : -1, -1, true, enable, i == select_, false);
				DrawText(g, GetZissekiShopPrice(data), x + ZISSEKI_SHOP_LIST_W / 2, y + ZISSEKI_SHOP_LIST_H - 14, AppData.COLOR_BLACK, 2);
				if (data.new_ && loopCounter_ % 20 / 10 == 0) {
					apdat_.resCom_.seb[45].DrawFrame(g, x - 3, y - 3, apdat_.resCom_.img, 0, -1);
				}
				if (i == select_) {
					name = data.name_;
					explain = data.GetExplain();
				}
			});
			int[] bottom = apdat_.DrawBottomBox(g, (VIEW_W - 240) / 2 + 60, VIEW_H - 42 + 1);
			TextLayout.Draw(g, "<co=0,0,255>" + name + "</co>\n" + explain, bottom[0] + 3, bottom[1] + 2, bottom[2] - 6, bottom[3] - 4, AppData.COLOR_BLACK, 1, 17);
		}

		// 21:アイテムショップ 26:在庫
		private void DrawItemList(Graphics g)
		{
			if (type_ == TYPE_ITEM_SHOP) {
				DrawWindowFull(g, LT("アイテムショップ"), 0, 0);
				DrawLabelValue(g, LT("資金"), Money(apdat_.GetMoney()), 12, FULL_TITLE_H + 2, VIEW_W - 24);
				int listX = (VIEW_W - ITEM_SHOP_LIST_W) / 2;
				DrawScrollRows(g, listX, ITEM_SHOP_LIST_TOP + 22, ITEM_SHOP_LIST_W, ITEM_SHOP_LIST_H, ITEM_SHOP_LIST_W, ITEM_SHOP_LIST_STEP_Y, (i, x, y) => {
					ItemData item = (ItemData)ary1_.ElementAt(i);
					int[] r = DrawRow(g, i, x, y, ITEM_SHOP_LIST_W, ITEM_SHOP_LIST_H);
					item.Draw(g, r[0] + 4, r[1] + 4);
					DrawText(g, item.name_, r[0] + 56, r[1] + 6, AppData.COLOR_BLACK, 1);
					DrawText(g, Money(GetItemPrice(item)), r[0] + r[2] - 6, r[1] + 6, AppData.COLOR_BLUE, 4);
					DrawText(g, StringUtil.Replace(LT("所持数 <0>/<1>"), item.GetStock() + "\t" + item.haveMax_), r[0] + r[2] - 6, r[1] + 36, AppData.COLOR_BLACK, 4);
					if (item.purchaseNew_ && loopCounter_ % 20 / 10 == 0) {
						apdat_.resCom_.seb[45].DrawFrame(g, r[0] + 1, r[1] + 1, apdat_.resCom_.img, 0, -1);
					}
				});
				return;
			}
			DrawWindowFull(g, LT("アイテム"), 0, 0);
			int listX2 = (VIEW_W - ITEM_LIST_STEP_X * numMaxViewW_) / 2;
			DrawScrollRows(g, listX2, ITEM_LIST_TOP, ITEM_LIST_W, ITEM_LIST_H, ITEM_LIST_STEP_X, ITEM_LIST_STEP_Y, (i, x, y) => {
				ItemData item = (ItemData)ary1_.ElementAt(i);
				int[] r = DrawRow(g, i, x, y, ITEM_LIST_W, ITEM_LIST_H);
				item.Draw(g, r[0] + (r[2] - 36) / 2, r[1] + 4);
				TextLayout.Draw(g, item.name_, r[0] + 2, r[1] + 42, r[2] - 4, 16, AppData.COLOR_BLACK, 0, 34);
				DrawText(g, "x" + item.GetStock(), r[0] + r[2] - 4, r[1] + r[3] - 14, AppData.COLOR_BLUE, 4);
			});
		}

		// 32:植えられるもの 53:図鑑
		private void DrawHatakeList(Graphics g)
		{
			DrawWindowFull(g, type_ == 32 ? LT("育てるモノを選んでください") : LT("育てるモノ一覧"), 0, 0);
			int listY = BUILD_HATAKE_LIST_TOP;
			if (type_ == 53) {
				string[] names = new string[ary1_.Size()];
				int[] types = { HatakeData.TYPE_HANA, HatakeData.TYPE_YASAI, HatakeData.TYPE_KUDAMONO, HatakeData.TYPE_DOUBUTSU };
				for (int i = 0; i < names.Length; i++) {
					names[i] = HatakeData.TYPE_NAME[types[i]];
				}
				DrawTabs(g, names, page_, FULL_TITLE_H);
				listY = HATAKE_LIST_TOP;
			}
			Vector list = CurrentList();
			int listX = (VIEW_W - HATAKE_LIST_STEP_X * numMaxViewW_) / 2;
			string explain = "";
			DrawScrollRows(g, listX, listY, HATAKE_LIST_W, HATAKE_LIST_H, HATAKE_LIST_STEP_X, HATAKE_LIST_STEP_Y, (i, x, y) => {
				HatakeData data = (HatakeData)list.ElementAt(i);
				bool enable = type_ == 53 || data.GetPrice() <= apdat_.GetMoney();
				int[] r = apdat_.DrawBuildBack(g, x, y, HATAKE_LIST_W, HATAKE_LIST_H, i == select_, enable);
				g.ClipRect(r[0] + 3, r[1] + 3, r[2] - 6, r[3] - 6, true);
				data.Draw(g, r[0] + 5, r[1] + 36);
				g.PopClip();
				string value = type_ == 53 ? StringUtil.Replace(LT("<0>個"), "" + data.buildNum_) : Money(data.GetPrice());
				DrawText(g, value, r[0] + r[2] / 2, r[1] + r[3] - 12, AppData.COLOR_BLACK, 2);
				if (data.new_ && loopCounter_ % 20 / 10 == 0) {
					apdat_.resCom_.seb[45].DrawFrame(g, r[0] - 3, r[1] - 3, apdat_.resCom_.img, 0, -1);
				}
				if (i == select_) {
					explain = data.name_ + " Lv" + data.level_;
				}
			});
			int[] bottom = apdat_.DrawBottomBox(g, (VIEW_W - 240) / 2 + 60, VIEW_H - 42 + 1);
			TextLayout.Draw(g, explain, bottom[0] + 3, bottom[1] + 2, bottom[2] - 6, bottom[3] - 4, AppData.COLOR_BLACK, 1, 33);
		}

		// 在庫. 37は数も選ぶ
		private void DrawZaiko(Graphics g)
		{
			int[] w = DrawInfoWindow(g, type_ == TYPE_ZAIKO_KAZU_SENTAKU ? LT("数を選んでください") : LT("在庫"), -1, -1);
			int x = w[WNDRET_BOX_LEFT] + 6;
			int y = w[WNDRET_BOX_TOP] + 6;
			int bw = w[WNDRET_BOX_WIDTH] - 12;
			for (int i = 0; i < HatakeData.TYPE_LIST2.Length; i++) {
				int type = HatakeData.TYPE_LIST2[i];
				apdat_.resCom_.seb[177].DrawFrame(g, x, y + i * 20, apdat_.resCom_.img, type, -1);
				DrawLabelValue(g, HatakeData.TYPE_NAME[type], apdat_.GetZaikoNum(type, true) + "/" + apdat_.GetZaikoLimit(type), x + 22, y + i * 20 + 2, bw - 22);
			}
			if (type_ == TYPE_ZAIKO_KAZU_SENTAKU) {
				DrawText(g, HatakeData.TYPE_NAME[AppData.Clamp(value0_, 0, 3)] + " x " + value1_, w[WNDRET_BOX_LEFT] + w[WNDRET_BOX_WIDTH] / 2, y + 96, AppData.COLOR_BLUE, 2);
				DrawUpDownArrows(g, w);
				DrawButtons(g, w, new string[] { LT("決定") }, TOUCH_SELECT | BTN_OK);
			}
		}

		// 38:装備の枠 39:装備の一覧
		private void DrawSoubiList(Graphics g)
		{
			if (type_ == TYPE_SOUBI_HENKOU) {
				int[] w = DrawInfoWindow(g, human_.GetName(), -1, -1);
				int x = w[WNDRET_BOX_LEFT] + 6;
				int y = w[WNDRET_BOX_TOP] + 8;
				int bw = w[WNDRET_BOX_WIDTH] - 12;
				for (int i = 0; i < EquipData.TYPE_END; i++) {
					int[] r = DrawListRow(g, x, y + i * 28, bw, 26, i == select_);
					string name = human_.equip_[i] != null ? human_.equip_[i].GetName() : LT("なし");
					DrawText(g, EquipData.TYPE_NAME[i], r[0] + 4, r[1] + r[3] / 2, AppData.COLOR_BLACK, 32);
					DrawText(g, name, r[0] + r[2] - 4, r[1] + r[3] / 2, AppData.COLOR_BLUE, 36);
					surface.GameView.AddTouch(g, 36, r[0], r[1], r[2], r[3], TOUCH_SELECT | i);
				}
				return;
			}
			DrawWindowFull(g, EquipData.TYPE_NAME[AppData.Clamp(page_, 0, EquipData.TYPE_END - 1)], 0, 0);
			int listX = (VIEW_W - SOUBI_LIST_W) / 2;
			DrawScrollRows(g, listX, SOUBI_LIST_TOP, SOUBI_LIST_W, SOUBI_LIST_H - 2, SOUBI_LIST_W, SOUBI_LIST_STEP_Y, (i, x, y) => {
				EquipData data = (EquipData)ary1_.ElementAt(i);
				int[] r = DrawRow(g, i, x, y, SOUBI_LIST_W, SOUBI_LIST_H - 2);
				DrawText(g, data.name_, r[0] + 6, r[1] + 4, AppData.COLOR_BLACK, 1);
				DrawText(g, GetZairyouText(data), r[0] + 6, r[1] + 18, AppData.COLOR_BLUE, 1);
			});
		}

		// 装備の材料
		private string GetZairyouText(EquipData data)
		{
			string text = "";
			for (int i = 0; i < data.zairyou_.Length; i++) {
				text += (i > 0 ? " " : "") + HatakeData.TYPE_NAME[AppData.Clamp(data.zairyou_[i][0], 0, 3)] + data.zairyou_[i][1];
			}
			return text;
		}

		// 40:装備を作る 42:装備の交換
		private void DrawSoubiConfirm(Graphics g)
		{
			int[] w = DrawInfoWindow(g, type_ == 42 ? LT("装備を交換しますか？") : LT("装備を作りますか？"), -1, -1);
			int x = w[WNDRET_BOX_LEFT] + 6;
			int y = w[WNDRET_BOX_TOP] + 6;
			int bw = w[WNDRET_BOX_WIDTH] - 12;
			if (type_ == 42) {
				for (int i = 0; i < 2; i++) {
					Equip equip = (Equip)ary1_.ElementAt(i);
					DrawText(g, i == 0 ? LT("今の装備") : LT("新しい装備"), x, y + i * 50, AppData.COLOR_BLACK, 1);
					if (equip == null) {
						continue;
					}
					DrawText(g, equip.GetName(), x + 8, y + i * 50 + 14, AppData.COLOR_BLUE, 1);
					for (int p = 0; p < 3; p++) {
						DrawLabelValue(g, Character.PARAM_NAME[p], "+" + equip.GetParam(p), x + 8 + p * (bw / 3), y + i * 50 + 28, bw / 3 - 10);
					}
				}
				DrawButtons(g, w, new string[] { LT("交換する"), LT("やめる") }, TOUCH_SELECT | BTN_OK);
				return;
			}
			EquipData data = apdat_.equipData_[value1_];
			DrawText(g, data.name_, x, y, AppData.COLOR_BLUE, 1);
			DrawText(g, human_.GetName(), x + bw, y, AppData.COLOR_BLACK, 4);
			DrawText(g, LT("材料"), x, y + 20, AppData.COLOR_BLACK, 1);
			for (int i = 0; i < data.zairyou_.Length; i++) {
				int type = data.zairyou_[i][0];
				DrawLabelValue(g, HatakeData.TYPE_NAME[AppData.Clamp(type, 0, 3)], data.zairyou_[i][1] + "/" + apdat_.GetZaikoNum(type, false), x + 8, y + 36 + i * 14, bw - 8);
			}
			DrawButtons(g, w, new string[] { LT("作る"), LT("やめる") }, TOUCH_SELECT | BTN_OK);
		}

		private void DrawHikkoshi(Graphics g)
		{
			int[] w = DrawInfoWindow(g, LT("引っ越しますか？"), -1, -1);
			int x = w[WNDRET_BOX_LEFT] + 6;
			int y = w[WNDRET_BOX_TOP] + 6;
			int bw = w[WNDRET_BOX_WIDTH] - 12;
			DrawHumanCard(g, human_, x, y, bw);
			for (int i = 0; i < 2; i++) {
				Building building = (Building)ary1_.ElementAt(i);
				string name = building != null ? building.GetModel().name_ : LT("なし");
				DrawLabelValue(g, i == 0 ? LT("今の住居") : LT("新しい住居"), name, x, y + 70 + i * 14, bw);
			}
			DrawButtons(g, w, new string[] { LT("はい"), LT("いいえ") }, TOUCH_SELECT | BTN_OK);
		}

		// 72:季節ごとのイベントコーナー 73:開くコーナー
		private void DrawCornerList(Graphics g)
		{
			if (type_ == TYPE_CORNER_LIST_SEASON) {
				DrawWindowFull(g, LT("イベントコーナー"), 0, 0);
				int listX = (VIEW_W - CORNER_LIST_SEASON_STEP_X * 2) / 2;
				DrawScrollRows(g, listX, CORNER_LIST_SEASON_TOP, CORNER_LIST_SEASON_W, CORNER_LIST_SEASON_H, CORNER_LIST_SEASON_STEP_X, CORNER_LIST_SEASON_STEP_Y, (i, x, y) => {
					Corner corner = (Corner)ary1_.ElementAt(i);
					int[] r = DrawRow(g, i, x, y, CORNER_LIST_SEASON_W, CORNER_LIST_SEASON_H);
					DrawText(g, AppData.SEASON_TEXT[i], r[0] + r[2] / 2, r[1] + 6, AppData.COLOR_BLUE, 2);
					TextLayout.Draw(g, corner.data_ != null ? corner.data_.name_ : LT("未開催"), r[0] + 4, r[1] + 24, r[2] - 8, r[3] - 28, AppData.COLOR_BLACK, 2, 34);
				});
				return;
			}
			DrawWindowFull(g, StringUtil.Replace(LT("<0>のイベントコーナー"), AppData.SEASON_TEXT[AppData.Clamp(value0_, 0, 3)]), 0, 0);
			int listX2 = (VIEW_W - CORNER_LIST_W) / 2;
			DrawScrollRows(g, listX2, CORNER_LIST_TOP, CORNER_LIST_W, CORNER_LIST_H, CORNER_LIST_W, CORNER_LIST_STEP_Y, (i, x, y) => {
				CornerData data = (CornerData)ary1_.ElementAt(i);
				bool found = data.state_ == 1;
				int[] r = DrawRow(g, i, x, y, CORNER_LIST_W, CORNER_LIST_H);
				DrawText(g, found ? data.name_ : LT("？？？？？"), r[0] + 6, r[1] + 4, found ? AppData.COLOR_BLACK : AppData.COLOR_DARK_GRAY, 1);
				if (found) {
					DrawText(g, Money(data.price_), r[0] + r[2] - 6, r[1] + 4, AppData.COLOR_BLUE, 4);
					TextLayout.Draw(g, data.explainShort_, r[0] + 6, r[1] + 20, r[2] - 12, r[3] - 24, AppData.COLOR_BLACK, 2, 17);
				}
			});
		}

		// 合唱
		private void DrawGassyou(Graphics g)
		{
			int[] w = DrawWindow(g, WINDOW_WIDTH, WINDOW_HEIGHT, LT("合唱発表会"), 10, 5, 7, WNDFLAG_BOX);
			int x = w[WNDRET_BOX_LEFT] + 6;
			int y = w[WNDRET_BOX_TOP] + 6;
			int bw = w[WNDRET_BOX_WIDTH] - 12;
			for (int i = 0; i < ary1_.Size() && i < 8; i++) {
				((Human)ary1_.ElementAt(i)).Draw(g, x + 12 + i * 24, y + 40, 9, frame_ / 10 % 2, null);
			}
			int lines = AppData.Clamp(frame_ / 40, 0, ary2_.Size());
			for (int i = 0; i < lines; i++) {
				TextLayout.Draw(g, (string)ary2_.ElementAt(i), x, y + 50 + i * 28, bw, 28, AppData.COLOR_BLACK, 2, 17);
			}
			if (frame_ >= 200) {
				DrawLabelValue(g, LT("収入"), Money(value1_), x, w[WNDRET_BOX_BOTTOM] - 20, bw);
				apdat_.resCom_.seb[8].Draw(g, w[WNDRET_BOX_RIGHT] - 8, w[WNDRET_BOX_BOTTOM] - 5, apdat_.resCom_.img, -1);
			}
			surface.GameView.AddTouch(2, TouchOption.Create(2));
		}

		private void DrawTaikaiList(Graphics g)
		{
			DrawWindowFull(g, LT("大会に出場する"), 0, 0);
			int listX = (VIEW_W - TAIKAI_LIST_STEP_X * TAIKAI_LIST_NUM_X) / 2;
			DrawScrollRows(g, listX, TAIKAI_LIST_TOP, TAIKAI_LIST_W, TAIKAI_LIST_H, TAIKAI_LIST_STEP_X, TAIKAI_LIST_STEP_Y, (i, x, y) => {
				TaikaiData data = (TaikaiData)ary1_.ElementAt(i);
				int[] r = DrawRow(g, i, x, y, TAIKAI_LIST_W, TAIKAI_LIST_H);
				TextLayout.Draw(g, data.name_, r[0] + 2, r[1] + 2, r[2] - 4, r[3] - 18, AppData.COLOR_BLACK, 2, 34);
				if (data.state_ == 2) {
					DrawText(g, LT("優勝"), r[0] + r[2] - 4, r[1] + r[3] - 14, AppData.COLOR_RED, 4);
				}
			});
		}

		private void DrawTaikaiInfo(Graphics g)
		{
			TaikaiData data = (TaikaiData)ary1_.ElementAt(value0_);
			int[] w = DrawInfoWindow(g, data.name_, -1, -1);
			int x = w[WNDRET_BOX_LEFT] + 6;
			int y = w[WNDRET_BOX_TOP] + 6;
			int bw = w[WNDRET_BOX_WIDTH] - 12;
			DrawLabelValue(g, LT("出場"), data.GetTaisyouName(), x, y, bw);
			string[] names = TaikaiData.TYPE_NOURYOKU_NAME[AppData.Clamp(data.type_, 0, TaikaiData.TYPE_NOURYOKU_NAME.Length - 1)];
			for (int i = 0; i < names.Length; i++) {
				DrawText(g, names[i], x + 8, y + 20 + i * 14, AppData.COLOR_BLUE, 1);
			}
			DrawLabelValue(g, LT("優勝賞金"), Money(data.bonusValue_), x, y + 84, bw);
			DrawButtons(g, w, new string[] { LT("出場する"), LT("やめる") }, TOUCH_SELECT | BTN_OK);
		}

		// 77:帽子 84:見た目
		private void DrawLookList(Graphics g)
		{
			int[] w = DrawInfoWindow(g, type_ == TYPE_BOUSHI_SENTAKU ? LT("帽子を選んでください") : LT("見た目を選んでください"), -1, -1);
			int listX = w[WNDRET_BOX_LEFT] + (w[WNDRET_BOX_WIDTH] - BOUSHI_LIST_STEP_X * BOUSHI_LIST_NUM_X) / 2;
			int listY = w[WNDRET_BOX_TOP] + 6;
			listViewH_ = AppData.ClampMin(w[WNDRET_BOX_BOTTOM] - 6 - listY, BOUSHI_LIST_STEP_Y);
			numMaxViewH_ = listViewH_ / BOUSHI_LIST_STEP_Y;
			DrawScrollRows(g, listX, listY, BOUSHI_LIST_W, BOUSHI_LIST_H, BOUSHI_LIST_STEP_X, BOUSHI_LIST_STEP_Y, (i, x, y) => {
				int[] r = apdat_.DrawBuildBack(g, x, y, BOUSHI_LIST_W, BOUSHI_LIST_H, i == select_, true);
				if (type_ == TYPE_BOUSHI_SENTAKU) {
					BoushiData hat = (BoushiData)ary1_.ElementAt(i);
					int chara = chara_ != null ? chara_.id_ : human_.characterIndex_;
					apdat_.DrawCharacter(g, chara, r[0] + r[2] / 2, r[1] + r[3] - 2, 9, 0, 0, -1, hat.id_, -1, 100);
				} else {
					((Character)ary1_.ElementAt(i)).Draw(g, r[0] + r[2] / 2, r[1] + r[3] - 2, 9, 0);
				}
			});
		}

		// 78:畑 79:建物
		private void DrawGroupList(Graphics g)
		{
			DrawWindowFull(g, chipModel_.name_, 0, 0);
			int listY = BUILD_GROUP_BUILDING_LIST_TOP;
			Vector list = ary1_;
			if (type_ == TYPE_BUILD_GROUP_HATAKE_LIST) {
				string[] names = { LT("すべて"), AppData.SEASON_TEXT[0], AppData.SEASON_TEXT[1], AppData.SEASON_TEXT[2], AppData.SEASON_TEXT[3] };
				DrawTabs(g, names, page_, FULL_TITLE_H);
				listY = BUILD_GROUP_HATAKE_LIST_TOP;
				list = CurrentList();
			}
			int listX = (VIEW_W - 218) / 2;
			int[] bar = DrawListTitleBar(g, listX, listY - 24, 218, 24);
			DrawText(g, LT("名前"), bar[0] + 5, bar[1] + bar[3] / 2, AppData.COLOR_BLACK, 32);
			DrawText(g, type_ == TYPE_BUILD_GROUP_HATAKE_LIST ? LT("能力") : LT("場所"), bar[0] + bar[2] - 4, bar[1] + bar[3] / 2, AppData.COLOR_BLACK, 36);
			DrawScrollRows(g, listX, listY, 218, 24, 218, 24, (i, x, y) => {
				int[] r = DrawRow(g, i, x, y, 218, 24);
				if (type_ == TYPE_BUILD_GROUP_HATAKE_LIST) {
					Hatake hatake = (Hatake)list.ElementAt(i);
					DrawText(g, hatake.data_ != null ? hatake.data_.name_ : LT("なし"), r[0] + 6, r[1] + r[3] / 2, AppData.COLOR_BLACK, 32);
					int total = hatake.GetParam(0, true) + hatake.GetParam(1, true) + hatake.GetParam(2, true) + hatake.GetParam(3, true);
					DrawText(g, "" + total, r[0] + r[2] - 6, r[1] + r[3] / 2, AppData.COLOR_BLUE, 36);
				} else {
					Building building = (Building)list.ElementAt(i);
					DrawText(g, building.GetModel().name_, r[0] + 6, r[1] + r[3] / 2, AppData.COLOR_BLACK, 32);
					DrawText(g, building.xi_ + "," + building.yi_, r[0] + r[2] - 6, r[1] + r[3] / 2, AppData.COLOR_BLUE, 36);
				}
			});
		}

		private void DrawClearPoint(Graphics g)
		{
			int[] w = DrawInfoWindow(g, LT("クリアポイント"), -1, -1);
			int x = w[WNDRET_BOX_LEFT] + 6;
			int y = w[WNDRET_BOX_TOP] + 8;
			int bw = w[WNDRET_BOX_WIDTH] - 12;
			string[] names = { LT("実績"), LT("コンテスト"), LT("大会") };
			int point = 0;
			for (int i = 0; i < names.Length; i++) {
				DrawLabelValue(g, names[i], qlist1_[i][1] + "/" + qlist1_[i][0], x, y + i * 30, bw / 2);
				DrawText(g, StringUtil.Replace(LT("<0>pt"), "" + qlist1_[i][2]), x + bw, y + i * 30, AppData.COLOR_BLUE, 4);
				point += qlist1_[i][2];
			}
			DrawLabelValue(g, LT("合計"), StringUtil.Replace(LT("<0>pt"), "" + point), x, y + 100, bw);
			apdat_.resCom_.seb[8].Draw(g, w[WNDRET_BOX_RIGHT] - 8, w[WNDRET_BOX_BOTTOM] - 5, apdat_.resCom_.img, -1);
			surface.GameView.AddTouch(2, TouchOption.Create(2));
		}

		// 引き継ぎ(予算value0_)
		private void DrawHikitsugi(Graphics g)
		{
			int listX = DrawListHeader(g, LT("引き継ぎ"), LT("予算"), GetHikitsugiCost() + "/" + value0_, HIKITSUGI_LIST_TOP);
			listViewH_ = VIEW_H - HIKITSUGI_LIST_TOP - SOFTKEY_HEIGHT - 40;
			numMaxViewH_ = listViewH_ / 24;
			DrawScrollRows(g, listX, HIKITSUGI_LIST_TOP, 218, 24, 218, 24, (i, x, y) => {
				int[] r = DrawListRow(g, x, y, 218, 24, list2_[i] != 0);
				DrawText(g, (string)ary1_.ElementAt(i), r[0] + 6, r[1] + r[3] / 2, AppData.COLOR_BLACK, 32);
				DrawText(g, "" + list1_[i], r[0] + r[2] - 6, r[1] + r[3] / 2, AppData.COLOR_BLUE, 36);
			});
			int[] w = MakeWindowRect(0, 0, VIEW_W, VIEW_H - SOFTKEY_HEIGHT + 4, 4, 0, VIEW_W - 8, 0);
			DrawButtons(g, w, new string[] { LT("決定") }, TOUCH_SELECT | BTN_OK);
		}
	}
}
