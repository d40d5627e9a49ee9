/*
 * Draws the framed boxes used by this form's lists, menus and item or facility thumbnails, sets up
 * per-list-type scroll geometry, and builds or draws a few specific lists. The box helpers take
 * the array returned by an AppData or apdat_ fill routine and read its four entries as left, top,
 * width and height to place extra shading, clips and sprites. ResetScrollList chooses listViewH_,
 * numMaxViewW_ and numMaxViewH_ from type_ and zeroes the touch-scroll state.
 * DrawBuildingAisyouList then reads those fields, together with numElements_, scrollValue_ and
 * touchScroll_, to cull and place rows. UpdateZissekiShopList rebuilds ary1_ and the list
 * counters, and DrawMonthlySales draws twelve bars scaled to the largest absolute monthly value.
 */
using kairo.unity;
using kairo.unity.graph;
using kairo.unity.surface;
using kairo.unity.util;
using kairo.unity.ui;

using main;
using data;
using surface;

namespace form
{
	public partial class SubForm : MyFormBase
	{
		// リスト1行用四角を描画する
		private int[] DrawListRow(Graphics g, int x, int y, int w, int h)
		{
			// The returned array is indexed as left, top, width and height by the fills below, and
			// it is passed back so callers can lay out content inside the same rectangle.
			int[] ret = AppData.FillRect2(g, x, y, w, h,
											Graphics.GetColorOfRGB(198,115,6),
											Graphics.GetColorOfRGB(130,86,43)) ;

			g.SetColor(198,115,6) ;
			// Puts one edge-coloured pixel at the inner bottom-left corner; for a returned
			// rectangle {10,20,100,24} it lands at (11,42).
			g.FillRect(ret[0] + 1, ret[1] + ret[3] - 2,
						1, 1) ;
			g.SetColor(241,203,136) ;
			// The face is 3 pixels narrower and 2 shorter than the rectangle, so the frame stays
			// visible on the right and bottom; with {10,20,100,24} it covers x 11..107 and y
			// 20..41.
			g.FillRect(ret[0] + 1, ret[1],
						ret[2] - 3, ret[3] - 2) ;

			return ret ;
		}

		// リスト1行用四角を描画する
		private int[] DrawListRow(Graphics g, int x, int y, int w, int h, bool enable)
		{
			int[] ret = AppData.FillRect2(g, x, y, w, h,
											Graphics.GetColorOfRGB(198,115,6),
											Graphics.GetColorOfRGB(130,86,43)) ;

			g.SetColor(198,115,6) ;
			g.FillRect(ret[0] + 1, ret[1] + ret[3] - 2,
						1, 1) ;
			g.SetColor(241,203,136) ;
			// The second SetColor replaces the first, so an enabled row gets the lighter yellow
			// face and a disabled row keeps the default face.
			if (enable) g.SetColor(255,255,162) ;
			g.FillRect(ret[0] + 1, ret[1],
						ret[2] - 3, ret[3] - 2) ;

			return ret ;
		}


		// リストタイトルバフ用四角を描画する
		private int[] DrawListTitleBar(Graphics g, int x, int y, int w, int h)
		{
			// Unlike the row helpers, the title bar adds no corner pixel or inset face; the
			// three-colour fill is the whole look.
			return AppData.FillRect3(g, x, y, w, h,
										Graphics.GetColorOfRGB(198,115,6),
										Graphics.GetColorOfRGB(130,86,43),
										Graphics.GetColorOfRGB(251,218,180)) ;
		}

		private int[] DrawMenuBox(Graphics g, int x, int y, int w, int h)
		{
			// After the green three-colour fill, a lighter line runs along the inner bottom and
			// right edges, and a dark line is drawn just outside them.
			int[] ret = AppData.FillRect3(g, x, y, w, h,
											Graphics.GetColorOfRGB(0x28,0x83,0x01),
											Graphics.GetColorOfRGB(236,246,232),
											Graphics.GetColorOfRGB(189,246,164)) ;

			g.SetColor(113,198,76) ;
			g.FillRect(ret[0] + 1, ret[1] + ret[3] - 2,
						ret[2] - 2, 1) ;
			g.FillRect(ret[0] + ret[2] - 2, ret[1] + 1,
						1, ret[3] - 2) ;

			g.SetColor(32,78,12) ;
			// These shadow lines sit at left+width and top+height, one pixel beyond the returned
			// rectangle, so the box occupies one more pixel to the right and below than ret
			// reports.
			g.FillRect(ret[0] + ret[2], ret[1] + 1,
						1, ret[3]) ;
			g.FillRect(ret[0] + 1, ret[1] + ret[3],
						ret[2], 1) ;

			return ret ;
		}

		// アイテム画像、施設、栽培地の築グラ部分を描画する
		private int[] DrawChipModelPanel(Graphics g, int x, int y, int w, int h, ChipModel model, int frame, bool info)
		{
			// Uses the model's id with build and select off and enable on, so this overload never
			// takes the build background; info picks the gradient background.
			return DrawChipModelPanel(g, x, y, w, h, model.id_, frame, false, true, false, info) ;
		}

		// アイテム画像、施設、栽培地の築グラ部分を描画する
		private int[] DrawChipModelPanel(Graphics g, int x, int y, int w, int h, int modelId, int frame = -1,
											bool build = false, bool enable = true, bool select = false, bool info = false)
		{
			// Background choice comes first: build mode uses the enabled or disabled build back,
			// info uses a three-colour frame with an inner gradient, and all other calls use
			// DrawBuildBackGradation2.
			int[] ret ;
			if (build)
			{
				if (enable)
				{
					ret = apdat_.DrawBuildBack(g, x, y, w, h, select, true) ;
				}
				else
				{
					ret = apdat_.DrawBuildBackDisable(g, x, y, w, h, false) ;
				}

				// The build-mode sprite is clipped to the rectangle inset by 3 pixels on every
				// side; every ClipRect here is matched by a PopClip before the method returns.
				g.ClipRect(ret[0] + 3, ret[1] + 3, ret[2] - 6, ret[3] - 6, true) ;
				apdat_.resCom_.seb[16].Draw(g, x + w / 2, y + h - 3, apdat_.resCom_.img) ;
				g.PopClip() ;
			}
			else if (info)
			{
				ret = AppData.FillRect3(g, x, y, w, h,
											Graphics.GetColorOfRGB(131,89,62),
											Graphics.GetColorOfRGB(255,199,125),
											Graphics.GetColorOfRGB(255,199,125)) ;
				AppData.DrawGradation(g, ret[0] + 3, ret[1] + 3, ret[2] - 6, ret[3] - 6,
											Graphics.GetColorOfRGB(255,241,196),
											Graphics.GetColorOfRGB(239,255,148)) ;
			}
			else
			{
				ret = apdat_.DrawBuildBackGradation2(g, x, y, w, h) ;
			}

			// An id of -1 draws only the background and returns its rectangle.
			if (modelId == -1)
			{
				return ret ;
			}

			ChipModel model = apdat_.chipModels_[modelId] ;

			// The default frame of -1 means the model's own frame_ is drawn.
			if (frame == -1)
				frame = model.frame_ ;

			// For a full-size model the anchor sits 24 pixels left of centre and 27 above the
			// bottom; with x=0, y=0, w=96, h=80 that gives px=24, py=53.
			int d_w = 24, d_h = 12 ;
			int px = x + w / 2 - d_w ;
			int py = y + h - d_h*2 - 3 ;

			int modelSize = 100 ;
			int width = model.GetWidthNum() ;
			int height = model.GetHeightNum() ;

			// michiZidou_ values 0 and 1 count one row fewer here, which affects the size test
			// below; the offsets further down are handled separately.
			if (model.michiZidou_ == 0 || model.michiZidou_ == 1)
			{
				height-- ;
			}

			// Both branches set the same values, so any model at least 3 wide and 3 high is drawn
			// at half scale, anchored 12 pixels left of centre and 15 above the bottom (px=36,
			// py=65 for the box above).
			if (width >= 4 && height >= 4)
			{
				modelSize = 50 ;
				px = x + w / 2 - d_w / 2 ;
				py = y + h - 3 - 12 ;
			}
			else if (width >= 3 && height >= 3)
			{
				modelSize = 50 ;
				px = x + w / 2 - d_w / 2 ;
				py = y + h - 3 - 12 ;
			}

			if (build)
			{
				// In build mode a model that is one tile wide or high is raised by 4 pixels.
				if ((width == 1 || height == 1))
				{
					py -= 4 ;
				}
			}

			if (model.michiZidou_ == 0 || model.michiZidou_ == 1)
			{
				// Moves michiZidou_ 0 and 1 models down by d_h scaled to the model size: 12 pixels
				// at full size, 6 at half size.
				py += d_h * modelSize / 100 ;
			}
			if (model.michiZidou_ == 2 || model.michiZidou_ == 3)
			{
				// michiZidou_ 2 and 3 shift right by half of d_w and down by twice d_h, both
				// scaled: +12/+24 at full size, +6/+12 at half size.
				px += (d_w / 2) * modelSize / 100 ;
				py += d_h * modelSize / 100 * 2 ;
			}

			g.ClipRect(ret[0] + 3, ret[1] + 3, ret[2] - 6, ret[3] - 6, true) ;
			// A disabled build panel switches the render mode for the model only; the mode is
			// restored after drawing and before the clip is popped.
			if (build && !enable) g.SetRenderMode(0, 128, 127) ;

			if (model.type_ == 4)
			{
				HatakeData d = null ;
				// Type 4 models are drawn from HatakeData build data instead of as chip models,
				// with ids 19, 17 and 18 selecting build data 0, 1 and 2.
				if (model.id_ == 19)		d = HatakeData.GetData4Build(0) ;
				if (model.id_ == 17)		d = HatakeData.GetData4Build(1) ;
				if (model.id_ == 18)	d = HatakeData.GetData4Build(2) ;
				d.Draw(g, px, py) ;
			}
			else
			{
				apdat_.DrawChipModel(g, model, px, py, frame, modelSize) ;
			}

			if (build && !enable) g.SetRenderMode(0, 0xff, 0) ;

			g.PopClip() ;

			return ret ;
		}

		/// <summary>
		/// スクロールリストの座標計算の為の値を設定する
		/// </summary>
		public void ResetScrollList()
		{
			// Each branch sets the visible list height, the column count and the row count for one
			// list type, then zeroes every scroll field; a type_ with no branch leaves all of
			// these unchanged, scroll position included.
			if (type_ == 10)
			{
				listViewH_ = VIEW_H - 35 - 42 ;
				// Columns are 103 pixels apart with 8 pixels of slack added back; a view 480 wide
				// would give (480 - 19 + 8) / 103 = 4 columns, and rows are 70 pixels high.
				numMaxViewW_ = (VIEW_W - 4 - 4 - 9 - 2 + 8) / 103 ;
				numMaxViewH_ = listViewH_ / 70 ;

				scrollValue_ = 0 ;
				touchScroll_ = 0 ;
				touchScrollSpeed_ = 0 ;
				touchScrollDecimal_ = 0 ;
				touchDragDistance_ = 0 ;
			}
			else if (type_ == TYPE_BUILD_GROUP_LIST)
			{
				listViewH_ = VIEW_H - 35 - 42 ;
				numMaxViewW_ = (VIEW_W - 4 - 4 - 9 - 2 + 8) / 103 ;
				numMaxViewH_ = listViewH_ / 70 ;

				scrollValue_ = 0 ;
				touchScroll_ = 0 ;
				touchScrollSpeed_ = 0 ;
				touchScrollDecimal_ = 0 ;
				touchDragDistance_ = 0 ;
			}
			else if (type_ == TYPE_RESIDENT_LIST)
			{
				// Single-column lists with 24-pixel rows begin 61 pixels below the top of the view
				// and leave 42 at the bottom.
				listViewH_ = VIEW_H - 61 - 42 ;
				numMaxViewW_ = 1 ;
				numMaxViewH_ = (listViewH_ / 24) ;

				scrollValue_ = 0 ;
				touchScroll_ = 0 ;
				touchScrollSpeed_ = 0 ;
				touchScrollDecimal_ = 0 ;
				touchDragDistance_ = 0 ;
			}
			else if (type_ == TYPE_HIKITSUGI)
			{
				listViewH_ = VIEW_H - 61 - 42 ;
				numMaxViewW_ = 1 ;
				numMaxViewH_ = (listViewH_ / 24) ;

				scrollValue_ = 0 ;
				touchScroll_ = 0 ;
				touchScrollSpeed_ = 0 ;
				touchScrollDecimal_ = 0 ;
				touchDragDistance_ = 0 ;
			}
			else if (type_ == TYPE_CHARA_CATEGORY_LIST)
			{
				listViewH_ = VIEW_H - 61 - 2 - 42 ;
				// Character categories are laid out in 208-pixel columns with 24-pixel rows, under
				// a header 2 pixels taller than the single-column lists.
				numMaxViewW_ = (VIEW_W - 4 - 4 - 9 - 2) / 208 ;
				numMaxViewH_ = (listViewH_ / 24) ;

				scrollValue_ = 0 ;
				touchScroll_ = 0 ;
				touchScrollSpeed_ = 0 ;
				touchScrollDecimal_ = 0 ;
				touchDragDistance_ = 0 ;
			}
			else if (type_ == TYPE_ITEM_SHOP)
			{
				listViewH_ = VIEW_H - 37 - 42 - 22 ;
				numMaxViewW_ = 1 ;
				numMaxViewH_ = listViewH_ / 59 ;

				scrollValue_ = 0 ;
				touchScroll_ = 0 ;
				touchScrollSpeed_ = 0 ;
				touchScrollDecimal_ = 0 ;
				touchDragDistance_ = 0 ;
			}
			else if (type_ == 60)
			{
				listViewH_ = VIEW_H - 67 - 42 - 22 ;
				// These figures must match the ones UpdateZissekiShopList writes, because that
				// method sets the same fields itself.
				numMaxViewW_ = (VIEW_W - 4 - 4 - 9 - 2) / ZISSEKI_SHOP_LIST_STEP_X ;
				numMaxViewH_ = listViewH_ / 69 ;

				scrollValue_ = 0 ;
				touchScroll_ = 0 ;
				touchScrollSpeed_ = 0 ;
				touchScrollDecimal_ = 0 ;
				touchDragDistance_ = 0 ;
			}
			else if (type_ == TYPE_AISYOU_LIST)
			{
				listViewH_ = VIEW_H - 61 - 42 ;
				numMaxViewW_ = 1 ;
				numMaxViewH_ = (listViewH_ / 24) ;

				scrollValue_ = 0 ;
				touchScroll_ = 0 ;
				touchScrollSpeed_ = 0 ;
				touchScrollDecimal_ = 0 ;
				touchDragDistance_ = 0 ;
			}
			else if (type_ == TYPE_AISYOU_DETAIL_LIST)
			{
				listViewH_ = VIEW_H - 37 - 42 ;
				numMaxViewW_ = 1 ;
				numMaxViewH_ = (listViewH_ / 92) ;

				scrollValue_ = 0 ;
				touchScroll_ = 0 ;
				touchScrollSpeed_ = 0 ;
				touchScrollDecimal_ = 0 ;
				touchDragDistance_ = 0 ;
			}
			else if (type_ == 26)
			{
				listViewH_ = VIEW_H - 37 - 42 ;
				numMaxViewW_ = (VIEW_W - 4 - 4 - 9 - 2) / ITEM_LIST_STEP_X ;
				numMaxViewH_ = (listViewH_ / 76) ;

				scrollValue_ = 0 ;
				touchScroll_ = 0 ;
				touchScrollSpeed_ = 0 ;
				touchScrollDecimal_ = 0 ;
				touchDragDistance_ = 0 ;
			}
			else if (type_ == 30)
			{
				listViewH_ = VIEW_H - 67 - 42 ;
				numMaxViewW_ = 1 ;
				numMaxViewH_ = (listViewH_ / 33) ;

				scrollValue_ = 0 ;
				touchScroll_ = 0 ;
				touchScrollSpeed_ = 0 ;
				touchScrollDecimal_ = 0 ;
				touchDragDistance_ = 0 ;
			}
			else if (type_ == 32)
			{
				listViewH_ = VIEW_H - 37 - 42 ;
				numMaxViewW_ = (VIEW_W - 4 - 4 - 9 - 2) / 66 ;
				numMaxViewH_ = listViewH_ / 66 ;

				scrollValue_ = 0 ;
				touchScroll_ = 0 ;
				touchScrollSpeed_ = 0 ;
				touchScrollDecimal_ = 0 ;
				touchDragDistance_ = 0 ;
			}
			else if (type_ == 53)
			{
				listViewH_ = VIEW_H - 67 - 42 ;
				numMaxViewW_ = (VIEW_W - 4 - 4 - 9 - 2) / 66 ;
				numMaxViewH_ = listViewH_ / 66 ;

				scrollValue_ = 0 ;
				touchScroll_ = 0 ;
				touchScrollSpeed_ = 0 ;
				touchScrollDecimal_ = 0 ;
				touchDragDistance_ = 0 ;
			}
			else if (type_ == TYPE_SOUBI_LIST)
			{
				listViewH_ = VIEW_H - 37 - 42 ;
				numMaxViewW_ = 1 ;
				// Rows are 30 pixels plus 6 of spacing, a 36-pixel pitch.
				numMaxViewH_ = (listViewH_ / (30 + 6)) ;

				scrollValue_ = 0 ;
				touchScroll_ = 0 ;
				touchScrollSpeed_ = 0 ;
				touchScrollDecimal_ = 0 ;
				touchDragDistance_ = 0 ;
			}
			else if (type_ == 70)
			{
				// A fixed height of 120 gives 120 / 24 = 5 visible rows whatever the view size.
				listViewH_ = 120 ;
				numMaxViewW_ = 1 ;
				numMaxViewH_ = (listViewH_ / 24) ;

				scrollValue_ = 0 ;
				touchScroll_ = 0 ;
				touchScrollSpeed_ = 0 ;
				touchScrollDecimal_ = 0 ;
				touchDragDistance_ = 0 ;
			}
			else if (type_ == TYPE_CONTEST_LIST)
			{
				listViewH_ = VIEW_H - 61 - 42 ;
				numMaxViewW_ = 1 ;
				numMaxViewH_ = (listViewH_ / 24) ;

				scrollValue_ = 0 ;
				touchScroll_ = 0 ;
				touchScrollSpeed_ = 0 ;
				touchScrollDecimal_ = 0 ;
				touchDragDistance_ = 0 ;
			}
			else if (type_ == 61)
			{
				listViewH_ = VIEW_H - 61 - 42 ;
				numMaxViewW_ = 1 ;
				numMaxViewH_ = (listViewH_ / 24) ;

				scrollValue_ = 0 ;
				touchScroll_ = 0 ;
				touchScrollSpeed_ = 0 ;
				touchScrollDecimal_ = 0 ;
				touchDragDistance_ = 0 ;
			}
			else if (type_ == TYPE_HANBAI_SHISETSU_LIST)
			{
				listViewH_ = VIEW_H - 35 - 42 ;
				numMaxViewW_ = (VIEW_W - 4 - 4 - 9 - 2 + 8) / 103 ;
				numMaxViewH_ = listViewH_ / 70 ;

				scrollValue_ = 0 ;
				touchScroll_ = 0 ;
				touchScrollSpeed_ = 0 ;
				touchScrollDecimal_ = 0 ;
				touchDragDistance_ = 0 ;
			}
			else if (type_ == TYPE_CORNER_LIST_SEASON)
			{
				listViewH_ = VIEW_H - 37 - 42 ;
				// Two fixed columns with 86-pixel rows.
				numMaxViewW_ = 2 ;
				numMaxViewH_ = listViewH_ / 86 ;

				scrollValue_ = 0 ;
				touchScroll_ = 0 ;
				touchScrollSpeed_ = 0 ;
				touchScrollDecimal_ = 0 ;
				touchDragDistance_ = 0 ;
			}
			else if (type_ == TYPE_CORNER_LIST)
			{
				listViewH_ = VIEW_H - 37 - 42 ;
				numMaxViewW_ = 1 ;
				numMaxViewH_ = listViewH_ / 64 ;

				scrollValue_ = 0 ;
				touchScroll_ = 0 ;
				touchScrollSpeed_ = 0 ;
				touchScrollDecimal_ = 0 ;
				touchDragDistance_ = 0 ;
			}
			else if (type_ == TYPE_TAIKAI_LIST)
			{
				listViewH_ = VIEW_H - 35 - 42 ;
				// Two fixed columns with 53-pixel rows.
				numMaxViewW_ = 2 ;
				numMaxViewH_ = listViewH_ / 53 ;

				scrollValue_ = 0 ;
				touchScroll_ = 0 ;
				touchScrollSpeed_ = 0 ;
				touchScrollDecimal_ = 0 ;
				touchDragDistance_ = 0 ;
			}
			else if (type_ == TYPE_BUILD_GROUP_HATAKE_LIST)
			{
				// The top margin comes from BUILD_GROUP_HATAKE_LIST_TOP rather than a literal, so
				// changing that constant also changes the row count here.
				listViewH_ = VIEW_H - BUILD_GROUP_HATAKE_LIST_TOP - 42 ;
				numMaxViewW_ = 1 ;
				numMaxViewH_ = (listViewH_ / 24) ;

				scrollValue_ = 0 ;
				touchScroll_ = 0 ;
				touchScrollSpeed_ = 0 ;
				touchScrollDecimal_ = 0 ;
				touchDragDistance_ = 0 ;
			}
			else if (type_ == TYPE_BUILD_GROUP_BUILDING_LIST)
			{
				listViewH_ = VIEW_H - 61 - 42 ;
				numMaxViewW_ = 1 ;
				numMaxViewH_ = (listViewH_ / 24) ;

				scrollValue_ = 0 ;
				touchScroll_ = 0 ;
				touchScrollSpeed_ = 0 ;
				touchScrollDecimal_ = 0 ;
				touchDragDistance_ = 0 ;
			}
		}

		public void DrawBuildingAisyouList(Graphics g, int[] wnd)
		{
			// The list area sits 20 pixels below the box top, leaving room for the caption drawn
			// next, and is inset by 5 pixels on each side.
			int top = wnd[WNDRET_BOX_TOP] + 20 ;
			int bottom = wnd[WNDRET_BOX_BOTTOM] - 4 ;
			int height = bottom - top ;
			int width = wnd[WNDRET_BOX_WIDTH] - 10 ;
			int left = wnd[WNDRET_BOX_LEFT] + 5 ;

			g.SetColor(AppData.COLOR_BLACK) ;
			g.DrawString(LT("周囲の施設との相性"), wnd[WNDRET_BOX_LEFT] + wnd[WNDRET_BOX_WIDTH] / 2, wnd[WNDRET_BOX_TOP] + 4, 2) ;

			int[] box = apdat_.DrawBoxCaption2(g, left, top, width, height,
								Graphics.GetColorOfRGB(199,221,238),
								Graphics.GetColorOfRGB(233,255,253)) ;

			int y = box[1] + 5 ;
			int x = box[0] + 3 ;

			// ScrollList runs before scrollValue_ and touchScroll_ are read below, so the rows use
			// the values it leaves behind.
			this.ScrollList(16, 0, false, false) ;

			// リスト表示
			int vt = 0 ;
			int vh = listViewH_ ;
			int lines = GetLinesNum() ;
			// The content height passed to the scrollbar is 16 pixels per line, the same pitch
			// used for the rows.
			int total = lines * 16 ;
			// The scrollbar appears only when there are more elements than the numMaxViewW_ by
			// numMaxViewH_ grid can show at once.
			if (numElements_ > numMaxViewW_ * numMaxViewH_)
			{
				apdat_.DrawVerticalScroll00(g, wnd[WNDRET_BOX_LEFT] + wnd[WNDRET_BOX_WIDTH] - 17, y, 8, vh + vt, -touchScroll_, total, vh) ;
			}

			g.ClipRect(0, y, VIEW_W, vh, true) ;

			// While CheckFirstTouch(17) holds, touch 17 covers a 2000-pixel square with flag 32;
			// otherwise it covers only the 198-pixel list column with flag 1.
			if (view_.CheckFirstTouch(17))
			{
				GameView.AddTouch(g, 17, -1000, -1000, 2000, 2000, 0,
					TouchOption.Drag(1, 1).Flag(32)) ;
			}
			else
			{
				GameView.AddTouch(g, 17, x, y, 198, vh, 0,
					TouchOption.Drag(1, 1).Flag(1)) ;
			}

			for (int i = 0 ; i < numElements_ ; i++)
			{
				// Only rows from one above the scroll position to one past the visible count are
				// drawn; with scrollValue_=3 and numMaxViewH_=10, rows 2 to 14 are kept.
				if (i / numMaxViewW_ < scrollValue_ - 1 || i / numMaxViewW_ > scrollValue_ + numMaxViewH_ + 1)
					continue ;
				int px = x + (i % numMaxViewW_) * (198) ;
				// touchScroll_ shifts every row by the current drag offset, and the clip set above
				// hides rows that move outside the list.
				int py = y + (i / numMaxViewW_) * 16 + touchScroll_ ;

				// Each ary2_ entry is an int array whose first value indexes combinationData_ and
				// whose second multiplies chipValue_.
				int[] ep = (int[])(ary2_.ElementAt(i)) ;

				CombinationData comb = apdat_.combinationData_[ep[0]] ;

				int ax = px + 3 ;
				int ay = py ;

				g.SetColor(AppData.COLOR_BLACK) ;
				// English text starts 6 pixels further right so it clears the type icon drawn at
				// ax.
				g.DrawString(comb.name_, ax + 22 + (Language.English() ? 6 : 0), ay + 2 ) ;
				apdat_.resCom_.seb[188].DrawFrame(g, ax, ay + 1, apdat_.resCom_.img, comb.type_) ;

				// The value column is drawn only for a positive chipValue_ whose parameter type is
				// flagged visible.
				if (comb.chipValue_ > 0 && CombinationData.CHIP_PARAM_VALUE_VISIBLE[comb.chipParamType_])
				{
					// For example, chipValue_ 3 with a multiplier of 2 shows +6.
					int num = comb.chipValue_ * ep[1] ;

					// +/-
					int end_x = apdat_.DrawNumImage(g, 21, AppData.NUM_PLUS, num, CombinationData.CHIP_PARAM_FOTTER[comb.chipParamType_], box[0] + box[2] - 15, ay + 3, 0, 4) ;

					// The parameter icon goes 17 pixels left of the x that DrawNumImage returns,
					// so it moves with the width of the printed number.
					apdat_.resCom_.seb[165].DrawFrame(g, end_x - 17, ay, apdat_.resCom_.img, comb.chipParamType_) ;
				}

				// Each drawn row registers its own touch rectangle with its element index, so hit
				// testing follows the same culling and scroll offset.
				AddScrollListTouch(g, px, py, 198, 16, y, vh, i, 5) ;
			}

			g.PopClip() ;
		}

		/// <summary>
		/// 月ごとの売上を棒グラフで表示
		/// </summary>
		public void DrawMonthlySales(Graphics g, int LEFT, int TOP, int month, int page = 0, int frame = int.MaxValue)
		{
			int	color4 = Graphics.GetColorOfRGB(0x8e,204,206) ;
			int	color5 = Graphics.GetColorOfRGB(208,234,235) ;

			int	color11 = Graphics.GetColorOfRGB(255,179,197) ;
			int	color12 = Graphics.GetColorOfRGB(255,212,222) ;

			int	color21 = Graphics.GetColorOfRGB(0xea,0xe8,0xe6) ;
			int	color22 = Graphics.GetColorOfRGB(0xf7,0xf9,0xfb) ;

			int[]	back = { color21, color22 } ;

			int W = MONTHLY_SALES_W ;
			int H = 60 + 7 ;

			// The chart frame and month labels come from the first event resource in eventIds_.
			int id = eventIds_[0] ;
			resEvents_[id].seb[0].DrawFrame(g, LEFT, TOP, resEvents_[id].img, 0, -1) ;

			// Page 1 forces frame 20, which skips the easing applied below to the last bar while
			// frame is under 20.
			if (page == 1)
			{
				frame = 20 ;
			}

			int GRAPH_LEFT = LEFT + 21 ;
			int GRAPH_BOTTOM = TOP + 54 ;
			int BAR_W = 13 ;
			int BAR_H = 9 ;

			g.SetColor(color4) ;
			g.FillRect(LEFT+2, GRAPH_BOTTOM-1, W-4, 1) ;

			// The scale starts at 10000 and grows to the largest absolute monthly value, so small
			// totals give short bars and the division below never uses zero.
			long max = 10000 ;
			for (int i = 0 ; i < apdat_.monthlySales_.Length ; i++)
			{
				long v = apdat_.monthlySales_[i] ;
				if (v < 0)	v *= -1 ;
				if (max < v)
					max = v ;
			}

			int xx = GRAPH_LEFT ;
			int yy = GRAPH_BOTTOM ;
			for (int i = 0 ; i < 12 ; i++)
			{
				g.SetColor(color5) ;
				g.FillRect(xx, yy, BAR_W, BAR_H) ;
				// Bar backgrounds alternate between the two light colours, starting with the
				// second for the first bar.
				g.SetColor(back[(i + 1) % 2]) ;
				g.FillRect(xx+1, yy, BAR_W - 2, BAR_H) ;

				// month advances before each label is drawn, so the first bar is labelled month+1
				// and the twelfth wraps around to the passed month itself.
				month = (month + 1) % 12 ;
				resEvents_[id].seb[1].DrawFrame(g, xx + BAR_W / 2, yy + 1, resEvents_[id].img, month) ;

				long v = apdat_.monthlySales_[i] ;
				bool minus = false ;
				if (v < 0)
				{
					minus = true ;
					v *= -1 ;
				}
				// Bars are at most 48 pixels high; v=5000 with max=10000 gives 5000*1000/10000 =
				// 500, then 500*48/1000 = 24.
				int h = (int)((v * 1000 / max * 48) / 1000) ;
				// Any nonzero value gets at least a 1-pixel bar.
				if (h == 0 && v > 0)
					h = 1 ;

				// Only the most recent month grows over 20 frames through Graph.Easing.
				if (i == 11 && frame < 20)
				{
					h = Graph.Easing(0, h, 20, frame) ;
					v = Graph.Easing(0, v, 20, frame) ;
				}

				int bx = GRAPH_LEFT + i * BAR_W ;
				// The clip shows just the bottom h pixels of the full bar sprite, and negative
				// months use sprite frame 1 instead of 0.
				g.ClipRect(0, GRAPH_BOTTOM - h - 1, GameView.GetInstance().GetGameWidth(), h, true) ;
				if (minus)
					apdat_.resCom_.seb[129].DrawFrame(g, bx + 2, GRAPH_BOTTOM, apdat_.resCom_.img, 1) ;
				else
					apdat_.resCom_.seb[129].DrawFrame(g, bx + 2, GRAPH_BOTTOM, apdat_.resCom_.img, 0) ;
				g.PopClip() ;

				// The last month is outlined with two nested rectangles as the highlight.
				if (i == 11)
				{
					v = apdat_.monthlySales_[i] ;
					if (v < 0)	v *= -1 ;

					g.SetColor(color11) ;
					g.DrawRect(xx - 1, TOP + 4, BAR_W, H - BAR_H + 1) ;
					g.SetColor(color12) ;
					g.DrawRect(xx, TOP + 5, BAR_W - 2, H - BAR_H - 1) ;
				}

				xx += BAR_W ;
			}
		}

		public void UpdateZissekiShopList()
		{
			// The term-script check and the new-flag update run before the lists are built, so
			// filtering and ordering below see current state and new_ flags.
			apdat_.CheckTermScriptZissekiShopData() ;

			apdat_.UpdateZissekiShopNew() ;

			// ary1_ is rebuilt from scratch: entry 0 is a combined list of every category, and
			// entry c holds category c for c from 1.
			ary1_ = new java.util.Vector() ;

			java.util.Vector ary_new = new java.util.Vector() ;
			ary1_.AddElement(ary_new) ;

			for (int c = 1 ; c < ZissekiShopData.CATEGORY_NAME.Length ; c++)
			{
				java.util.Vector ary_sort = new java.util.Vector() ;
				ary1_.AddElement(ary_sort) ;

				for (int i = 0 ; i < apdat_.zissekiShopData_.Length ; i++)
				{
					if (apdat_.zissekiShopData_[i] == null)	continue ;
					// An entry is listed only when it is non-null and its state_ is 1; if Check(2)
					// is true it is also dropped once buyNum_ is above zero.
					if (apdat_.zissekiShopData_[i].state_ != 1)	continue ;

					if (apdat_.zissekiShopData_[i].Check(2))
					{
						if (apdat_.zissekiShopData_[i].buyNum_ > 0)
							continue ;
					}

					if (apdat_.zissekiShopData_[i].category_ == c)
					{
						{
							// Insertion sort into the combined list: existing entries with a null
							// or type 4 model are stepped over, a null or type 4 newcomer goes
							// before the first ordinary entry, and otherwise new_ items go before
							// non-new ones and then lower sort_ comes first; an entry that finds
							// no place is appended.
							ChipModel cm1 = apdat_.zissekiShopData_[i].GetChipModel() ;
							bool isAdd = false ;

							for (int j = 0 ; j < ary_new.Size() ; j++)
							{
								ZissekiShopData zd = (ZissekiShopData)ary_new.ElementAt(j) ;

								ChipModel cm2 = zd.GetChipModel() ;
								if (cm2 == null || (cm2 != null && cm2.type_ == 4))
									continue ;

								if (cm1 == null || (cm1 != null && cm1.type_ == 4))
								{
									ary_new.InsertElementAt(apdat_.zissekiShopData_[i], j) ;
									isAdd = true ;
									break ;
								}

								// For example, a newcomer with new_ set and sort_ 5 goes ahead of
								// an existing entry with new_ clear and sort_ 1, while equal sort_
								// values keep insertion order.
								if (!apdat_.zissekiShopData_[i].new_ && zd.new_)
									continue ;

								if (apdat_.zissekiShopData_[i].new_ && !zd.new_)
								{
									ary_new.InsertElementAt(apdat_.zissekiShopData_[i], j) ;
									isAdd = true ;
									break ;
								}
								if (apdat_.zissekiShopData_[i].sort_ < zd.sort_)
								{
									ary_new.InsertElementAt(apdat_.zissekiShopData_[i], j) ;
									isAdd = true ;
									break ;
								}
							}
							if (!isAdd)
							{
								ary_new.AddElement(apdat_.zissekiShopData_[i]) ;
							}

							// The category list uses the same ordering rule as the combined list.
							isAdd = false ;
							for (int j = 0 ; j < ary_sort.Size() ; j++)
							{
								ZissekiShopData zd = (ZissekiShopData)ary_sort.ElementAt(j) ;

								ChipModel cm2 = zd.GetChipModel() ;
								if (cm2 == null || (cm2 != null && cm2.type_ == 4))
									continue ;

								if (cm1 == null || (cm1 != null && cm1.type_ == 4))
								{
									ary_sort.InsertElementAt(apdat_.zissekiShopData_[i], j) ;
									isAdd = true ;
									break ;
								}

								if (!apdat_.zissekiShopData_[i].new_ && zd.new_)
									continue ;

								if (apdat_.zissekiShopData_[i].new_ && !zd.new_)
								{
									ary_sort.InsertElementAt(apdat_.zissekiShopData_[i], j) ;
									isAdd = true ;
									break ;
								}
								if (apdat_.zissekiShopData_[i].sort_ < zd.sort_)
								{
									ary_sort.InsertElementAt(apdat_.zissekiShopData_[i], j) ;
									isAdd = true ;
									break ;
								}
							}
							if (!isAdd)
							{
								ary_sort.AddElement(apdat_.zissekiShopData_[i]) ;
							}
						}
					}
				}
			}

			// These figures match the type 60 branch of ResetScrollList, so the layout stays
			// consistent whichever of the two last set it.
			listViewH_ = VIEW_H - 67 - 42 - 22 ;

			touchScroll_ = 0 ;
			// The counts come from the combined list, so the first page shows every category.
			numElements_ = ary_new.Size() ;
			numMaxElements_ = numElements_ ;
			numMaxViewW_ = (VIEW_W - 4 - 4 - 9 - 2) / ZISSEKI_SHOP_LIST_STEP_X ;
			numMaxViewH_ = listViewH_ / 69 ;

			// A 66-pixel box plus 3 pixels of space gives the 69-pixel row pitch used for
			// numMaxViewH_.
			listBoxHeight_ = 66 ;
			space_ = 3 ;
			// select_ -1 clears any previous selection, because the rebuilt list can reorder or
			// drop items.
			select_ = -1 ;

			page_ = 0 ;
		}


		public static SubForm CreateLobi(int type, int number)
		{
			// The object initializer runs after the constructor, so value1_ and value2_ overwrite
			// whatever the constructor gives them.
			return new SubForm(TYPE_LOBI) { value1_ = type, value2_ = number } ;
		}
	}
}
