/*
 * Draws the game screen's information overlays: a stack of sliding history notices, the top bar,
 * simple gauge bars, and the bottom info bar in contest or default mode. DrawMapHistory walks
 * history entries upward from a given line and animates each row from its own frame counter. Each
 * bottom-bar method paints a scaled background strip and then content chosen by state or page.
 * Each returns the y of the strip's top edge so callers can lay out above it. The default bar also
 * registers left and right touch halves whose codes carry the previous or next page index, cycling
 * through six pages.
 */
using System;
using kairo.unity.graph;
using kairo.unity.ui;
using kairo.unity.util;
using kairo.unity.surface;
using data;
using java.util;
using game;
using main;
using surface;

namespace form
{
	public partial class GameForm : MyFormBase
	{
		/// <summary>
		/// Rows stack upward from top: y drops by one step of 13 before each row, so entry 0 spans
		/// top-12 to top and each later entry sits one step higher.
		/// </summary>
		public void DrawMapHistory(Graphics g, Vector<game.Map.MapHistory> histories, int top)
		{
			int width = GameForm.VIEW_W;
			int rowHeight = 12;
			int rowStep = rowHeight + 1;
			int y = top + 1;
			int left = (GameForm.VIEW_W - width) / 2;
			for (int i = 0; i < histories.Size(); i++)
			{
				game.Map.MapHistory mapHistory = histories.ElementAt(i);
				int height = rowHeight;
				y -= rowStep;
				// Past frame 100 an entry is eased out over 80 frames: y moves back down by up to
				// one step and the height shrinks from 12 to 0, so rows above slide down into the
				// gap.
				if (mapHistory.frame_ >= 100)
				{
					y += Graph.Easing(0, rowStep, 16, mapHistory.frame_ - 100, 80);
					height = Graph.Easing(rowHeight, 0, 16, mapHistory.frame_ - 100, 80);
				}
				// A row that has collapsed to zero height is skipped at any index. The limit only
				// stops the loop when a still-visible row is found at list index 4 or later.
				if (height != 0)
				{
					if (i >= 4)
					{
						break;
					}
					// Clipping at y + height cuts off the bottom of a shrinking row. The matching
					// PopClip closes it at the end of this block.
					g.ClipRect(0f, 0f, view_.GetGameWidth(), y + height, true);
					int x = left;
					int rowY = y;
					// The row slides in from two thirds of the view width to the right, reaching
					// its resting x as frame_ runs up to 80.
					x = Graph.Easing(x + GameForm.VIEW_W / 3 * 2, x, 16, mapHistory.frame_, 80);
					// Render mode 1 gives a half-transparent white backdrop, and the mode is set
					// back to 0 before the text is drawn.
					g.SetRenderMode(1, 128, 127);
					g.SetColor(AppData.COLOR_WHITE);
					g.FillRect(x, rowY, width, rowHeight);
					g.SetRenderMode(0, 255, 0);
					int colorOfRGB = Graphics.GetColorOfRGB(76, 76, 76);
					string str = "<si=10>" + GameForm.LT(mapHistory.text_) + "</si>";
					// English text is used raw, without the LT lookup or the size tag.
					if (kairo.unity.util.Language.English())
					{
						str = mapHistory.text_;
					}
					TextLayout.Draw(g, str, x + 20, rowY, width - 20, rowHeight, colorOfRGB, 0, 33);
					int iconOffsetY = 12;
					int iconOffsetX = 0;
					// Entries with a human draw that character's icon. Others use a fixed common
					// sprite drawn 2 pixels lower.
					if (mapHistory.human_ != null)
					{
						mapHistory.human_.Draw(g, x + 9 + iconOffsetX, rowY + 1 + 6 + iconOffsetY, 9, 0, null);
					}
					else
					{
						this.apdat_.resCom_.seb[95].DrawFrame(g, x + 9 + iconOffsetX, rowY + 1 + 8 + iconOffsetY, this.apdat_.resCom_.img, 0, -1);
					}
					if (mapHistory.money_ != 0)
					{
						int numberType = 20;
						int amount = mapHistory.money_;
						// Negative amounts switch to number style 22 and draw the absolute value,
						// so -500 shows as 500 in the other style.
						if (mapHistory.money_ < 0)
						{
							numberType = 22;
							amount *= -1;
						}
						int amountX = x + width - 4;
						// In landscape the amount is pulled 35 pixels left of the row's right
						// edge.
						if (GetGameWidth() > GetGameHeight())
						{
							amountX -= 35;
						}
						this.apdat_.DrawNumMoneyImage(g, numberType, string.Empty, amount, string.Empty, amountX, rowY + rowHeight / 2, 0, 36);
					}
					g.PopClip();
				}
			}
		}
		/// <summary>
		/// The stock count appears only when the current state's second soft label is 0. It gets
		/// draw_ as its frame only while this form is on top, and 0 otherwise.
		/// </summary>
		private void DrawTopInfo(Graphics g)
		{
			this.apdat_.DrawTopInfo(g);
			if (GameForm.softLabels_[this.state_][1] == 0)
			{
				int drawFrame = 0;
				if (this.apdat_.IsTopForm(this))
				{
					drawFrame = this.draw_;
				}
				this.apdat_.DrawZaikoNum(g, drawFrame);
			}
		}
		/// <summary>
		/// The filled width is val * w / max in integer arithmetic, so val 30, max 120, w 40 gives
		/// 10. max must be nonzero, and val is not clamped, so a value above max draws past w.
		/// </summary>
		private void DrawFillGaugeBar(Graphics g, int x, int y, int w, int h, int val, int max, int color, int back_color)
		{
			int fillWidth = val * w / max;
			g.SetColor(back_color);
			g.FillRect(x, y, w, h);
			g.SetColor(color);
			g.FillRect(x, y, fillWidth, h);
		}
		/// <summary>
		/// color1 fills a 1-pixel top line and color2 fills h - 2 rows below it, leaving the bottom
		/// row in the background colour.
		/// </summary>
		private void DrawFillGaugeBar2(Graphics g, int x, int y, int w, int h, int val, int max, int color1, int color2, int back_color)
		{
			int fillWidth = val * w / max;
			g.SetColor(back_color);
			g.FillRect(x, y, w, h);
			g.SetColor(color1);
			g.FillRect(x, y, fillWidth, 1f);
			g.SetColor(color2);
			g.FillRect(x, y + 1, fillWidth, h - 2);
		}
		private int DrawBottomInfoContest(Graphics g, int[] curCelPos, bool outrange, bool noScene)
		{
			// areaX centres a 240-wide area with a 4-pixel inset, so a game width of 320 gives 44.
			int bottom = 19 + GameForm.VIEW_H;
			int gameWidth = view_.GetGameWidth();
			int left = 0;
			int areaX = (gameWidth - 240) / 2 + 4;
			int areaWidth = 232;
			this.apdat_.DrawSebScale(g, left, bottom - GameForm.BTM_BAR_HEIGHT2, this.apdat_.resCom_.seb[39], 1, gameWidth, -1);
			game.Map townMap = this.apdat_.scene_.GetTownMap();
			// Only state 14 draws contest figures. In any other state just the background strip is
			// drawn.
			if (this.state_ == 14)
			{
				g.SetColor(AppData.COLOR_LIGHT_YELLOW);
				data.ContestData contestData = this.apdat_.contestData_[this.contestNo_];
				// range_ is treated as a full width and halved to a radius, so 5 gives 2 cells on
				// each side of the cursor cell.
				int range = (contestData.range_ - 1) / 2;
				int iconSpacing = 60;
				// Field-type contests show four parameters with sprite 166. Other contests show
				// only parameters 2 and 3 with sprite 165.
				if (contestData.IsHatake())
				{
					Log.Info(string.Concat(new object[]
					{
						"#### b",
						curCelPos[0],
						" ",
						curCelPos[1]
					}), null);
					int column = 0;
					for (int i = 0; i < 4; i++)
					{
						// With four icons 60 apart, the offset (232 - 240) / 2 is -4, so the first
						// icon starts 4 pixels left of areaX.
						int iconX = areaX + (areaWidth - 4 * iconSpacing) / 2 + column * iconSpacing;
						int iconY = bottom - 19;
						int index = i;
						// A parameter with a judging value of 0 or less is drawn at half alpha.
						// The mode is reset after its number is drawn.
						if (contestData.GetShinsaParam(index) <= 0)
						{
							g.SetRenderMode(0, 128, 127);
						}
						this.apdat_.resCom_.seb[166].DrawFrame(g, iconX, iconY, this.apdat_.resCom_.img, index, -1);
						int aroundHatakeParam = this.apdat_.GetAroundHatakeParam(i, townMap, curCelPos[0], curCelPos[1], range, contestData);
						this.apdat_.DrawNumImage(g, 24, string.Empty, aroundHatakeParam, string.Empty, iconX + 18 + 16, iconY + 2, 0, 2);
						if (contestData.GetShinsaParam(index) <= 0)
						{
							g.SetRenderMode(0, 255, 0);
						}
						column++;
					}
					int aroundHatakeSyuruiNum = this.apdat_.GetAroundHatakeSyuruiNum(townMap, curCelPos[0], curCelPos[1], range, contestData);
					int aroundHatakeNum = this.apdat_.GetAroundHatakeNum(townMap, curCelPos[0], curCelPos[1], range, contestData);
					// The template's <0> and <1> are filled from the tab-separated pair: the count
					// of kinds, then the count of cells around the cursor.
					string str = StringUtil.Replace(GameForm.LT("<0>種類　　<1>ﾏｽ"), aroundHatakeSyuruiNum + "\t" + aroundHatakeNum);
					g.SetColor(AppData.COLOR_WHITE);
					g.DrawString(str, gameWidth / 2, bottom - GameForm.BTM_BAR_HEIGHT2 + 3, 2);
				}
				else
				{
					int column = 0;
					for (int j = 2; j < 4; j++)
					{
						// With two icons the offset is (232 - 120) / 2 = 56, which centres the
						// pair.
						int iconX = areaX + (areaWidth - 2 * iconSpacing) / 2 + column * iconSpacing;
						int iconY = bottom - 19;
						int index2 = j;
						if (contestData.GetShinsaParam(index2) <= 0)
						{
							g.SetRenderMode(0, 128, 127);
						}
						this.apdat_.resCom_.seb[165].DrawFrame(g, iconX, iconY, this.apdat_.resCom_.img, index2, -1);
						int aroundBuildingParam = this.apdat_.GetAroundBuildingParam(j, townMap, curCelPos[0], curCelPos[1], range);
						this.apdat_.DrawNumImage(g, 24, string.Empty, aroundBuildingParam, string.Empty, iconX + 18 + 16, iconY + 2, 0, 2);
						if (contestData.GetShinsaParam(index2) <= 0)
						{
							g.SetRenderMode(0, 255, 0);
						}
						column++;
					}
					int aroundBuildingSyuruiNum = this.apdat_.GetAroundBuildingSyuruiNum(townMap, curCelPos[0], curCelPos[1], range);
					int aroundBuildingNum = this.apdat_.GetAroundBuildingNum(townMap, curCelPos[0], curCelPos[1], range);
					string str2 = StringUtil.Replace(GameForm.LT("<0>種類　　<1>ﾏｽ"), aroundBuildingSyuruiNum + "\t" + aroundBuildingNum);
					g.SetColor(AppData.COLOR_WHITE);
					g.DrawString(str2, gameWidth / 2, bottom - GameForm.BTM_BAR_HEIGHT2 + 3, 2);
				}
			}
			// Returns the top of the contest strip, which uses BTM_BAR_HEIGHT2 rather than the
			// default height.
			return bottom - GameForm.BTM_BAR_HEIGHT2;
		}
		private int DrawBottomInfoDefault(Graphics g, bool outrange, bool noScene)
		{
			int bottom = 19 + GameForm.VIEW_H;
			int gameWidth = view_.GetGameWidth();
			int left = 0;
			int areaX = (gameWidth - 240) / 2 + 4;
			int areaWidth = 232;
			int barTop = bottom - GameForm.BTM_BAR_HEIGHT;
			// While a rank-up panel exists in states 0, 3 or 4, the whole bar is lifted by its
			// height.
			if (this.apdat_.rankup_ != null && (this.state_ == 0 || this.state_ == 3 || this.state_ == 4))
			{
				bottom -= this.apdat_.rankup_.GetHeight();
				barTop -= this.apdat_.rankup_.GetHeight();
			}
			this.apdat_.DrawSebScale(g, left, bottom - GameForm.BTM_BAR_HEIGHT, this.apdat_.resCom_.seb[39], 0, gameWidth, -1);
			if (this.page_ == 0)
			{
				g.SetColor(AppData.COLOR_WHITE);
				g.DrawString(GameForm.LF("8,,+2"), this.apdat_.save_.strs[0], areaX + 16, bottom - 16);
				// DrawNumImage returns an x that lets the label be right-aligned 4 pixels left of
				// the number.
				int numEndX = this.apdat_.DrawNumImage(g, 20, string.Empty, this.apdat_.GetResidentNum(), AppData.NUM_NIN, areaX + areaWidth - 16, bottom - 16 + 1, 0, 4);
				g.DrawString(GameForm.LF("8,-4,+2"), GameForm.LT("スタッフ"), numEndX - 4, bottom - 16, 4);
			}
			else if (this.page_ == 1)
			{
				g.SetColor(AppData.COLOR_WHITE);
				g.DrawString(GameForm.LF("8,,+2"), GameForm.LT("施設の数"), areaX + 16, bottom - 16);
				this.apdat_.DrawNumImage(g, 20, string.Empty, this.apdat_.GetBuildingNum(), AppData.NUM_KO, areaX + 18 + 64, bottom - 16 + 1, 0, 2);
				int spacing = 49;
				for (int i = 0; i < 2; i++)
				{
					int iconX = areaX + 16 + areaWidth / 2 + i * spacing;
					int iconY = bottom - 18;
					int paramType = i + 2;
					this.apdat_.resCom_.seb[165].DrawFrame(g, iconX, iconY, this.apdat_.resCom_.img, paramType, -1);
					this.apdat_.DrawNumImage(g, 52, string.Empty, this.apdat_.GetTotalBuildingParam(paramType), string.Empty, iconX + 14 + 15, iconY + 4, 0, 2);
				}
			}
			else if (this.page_ == 2)
			{
				int spacing = 49;
				for (int j = 0; j < 4; j++)
				{
					int iconX = areaX + (areaWidth - 4 * spacing) / 2 + j * spacing - 5;
					int iconY = bottom - 18;
					// Slots 0, 1 and 2 show counts for field types 0, 1 and 3. The last slot shows
					// the animal count instead.
					if (j == 0)
					{
						this.apdat_.DrawSebScale2(g, iconX, iconY, this.apdat_.resCom_.seb[24], 10 + data.HatakeData.TYPE_LIST2[j], 0, 50, null);
						this.apdat_.DrawNumImage(g, 20, string.Empty, this.apdat_.GetHatakeTypeNum(0), AppData.NUM_KO, iconX + 15 + 16 + 10, iconY + 4, 0, 2);
					}
					else if (j == 1)
					{
						this.apdat_.DrawSebScale2(g, iconX, iconY, this.apdat_.resCom_.seb[24], 10 + data.HatakeData.TYPE_LIST2[j], 0, 50, null);
						this.apdat_.DrawNumImage(g, 20, string.Empty, this.apdat_.GetHatakeTypeNum(1), AppData.NUM_KO, iconX + 15 + 16 + 10, iconY + 4, 0, 2);
					}
					else if (j == 2)
					{
						this.apdat_.DrawSebScale2(g, iconX, iconY, this.apdat_.resCom_.seb[24], 10 + data.HatakeData.TYPE_LIST2[j], 0, 50, null);
						this.apdat_.DrawNumImage(g, 20, string.Empty, this.apdat_.GetHatakeTypeNum(3), AppData.NUM_KO, iconX + 15 + 16 + 10, iconY + 4, 0, 2);
					}
					else
					{
						this.apdat_.DrawSebScale2(g, iconX, iconY, this.apdat_.resCom_.seb[24], 10 + data.HatakeData.TYPE_LIST2[j], 0, 50, null);
						this.apdat_.DrawNumImage(g, 20, string.Empty, this.apdat_.GetAnimalNum(), AppData.NUM_HIKI, iconX + 15 + 16 + 10, iconY + 4, 0, 2);
					}
				}
			}
			else if (this.page_ == 3)
			{
				int spacing = 49;
				for (int k = 0; k < 4; k++)
				{
					int iconX = areaX + (areaWidth - 4 * spacing) / 2 + k * spacing;
					int iconY = bottom - 18;
					this.apdat_.resCom_.seb[166].DrawFrame(g, iconX, iconY, this.apdat_.resCom_.img, k, -1);
					int totalHatakeParam = this.apdat_.GetTotalHatakeParam(k);
					this.apdat_.DrawNumImage(g, 52, string.Empty, totalHatakeParam, string.Empty, iconX + 14 + 15 + 2, iconY + 4, 0, 2);
				}
			}
			else if (this.page_ == 4)
			{
				g.SetColor(AppData.COLOR_LIGHT_YELLOW);
				g.DrawString(GameForm.LF("8,,+2"), GameForm.LT("今月"), areaX + 16, bottom - 16);
				g.SetColor(AppData.COLOR_WHITE);
				g.DrawString(GameForm.LF("8,,+2"), GameForm.LT("来場"), areaX + 16 + 30, bottom - 16);
				this.apdat_.DrawNumConnmaImage(g, 21, string.Empty, this.apdat_.GetMonthCustomerNum(), AppData.NUM_NIN, areaX + 16 + 36 + 22 + 4, bottom - 16 + 1, 0, 1);
				int salesX = this.apdat_.DrawNumMoneyImage(g, 20, string.Empty, this.apdat_.GetMonthSales(), string.Empty, areaX + areaWidth - 16, bottom - 16 + 1, 0, 4);
				g.DrawString(GameForm.LF("8,-4,+2"), GameForm.LT("売上"), salesX - 4, bottom - 16, 4);
			}
			else if (this.page_ == 5)
			{
				g.SetColor(AppData.COLOR_LIGHT_YELLOW);
				g.DrawString(GameForm.LF("8,,+2"), GameForm.LT("今年"), areaX + 16, bottom - 16);
				g.SetColor(AppData.COLOR_WHITE);
				g.DrawString(GameForm.LF("8,,+2"), GameForm.LT("来場"), areaX + 16 + 30, bottom - 16);
				this.apdat_.DrawNumConnmaImage(g, 21, string.Empty, this.apdat_.GetYearCustomerNum(), AppData.NUM_NIN, areaX + 16 + 36 + 22 + 4, bottom - 16 + 1, 0, 1);
				int salesX = this.apdat_.DrawNumMoneyImage(g, 20, string.Empty, this.apdat_.GetYearSales(), string.Empty, areaX + areaWidth - 16, bottom - 16 + 1, 0, 4);
				g.DrawString(GameForm.LF("8,-4,+2"), GameForm.LT("売上"), salesX - 4, bottom - 16, 4);
			}
			int pageCount = 6;
			// The arrows wobble outward by update_ % 20 / 5, a 0 to 3 pixel cycle every 20
			// updates.
			this.apdat_.resInterface_.seb[79].DrawFrame(g, areaX + 5 - this.update_ % 20 / 5, barTop + GameForm.BTM_BAR_HEIGHT / 2, this.apdat_.resInterface_.img, 0, -1);
			// The left half of the bar sends 917504 ORed with the previous page. Adding pageCount
			// before the modulo wraps page 0 to 5.
			surface.GameView.AddTouch(g, 27, 0, barTop, GameForm.VIEW_W / 2, GameForm.BTM_BAR_HEIGHT, 917504 | (this.page_ - 1 + pageCount) % pageCount, TouchOption.Create(4).Margin(0, 0, 0, 0));
			this.apdat_.resInterface_.seb[79].DrawFrame(g, areaX + areaWidth - 5 + this.update_ % 20 / 5, barTop + GameForm.BTM_BAR_HEIGHT / 2, this.apdat_.resInterface_.img, 1, -1);
			// The right half sends the next page, wrapping 5 to 0.
			surface.GameView.AddTouch(g, 27, GameForm.VIEW_W / 2, barTop, GameForm.VIEW_W / 2, GameForm.BTM_BAR_HEIGHT, 917504 | (this.page_ + 1 + pageCount) % pageCount, TouchOption.Create(4).Margin(0, 0, 0, 0));
			// Returns the bar's top edge, which already includes any rank-up lift.
			return barTop;
		}
	}
}
