/*
 * Draws the game's framed boxes, buttons, windows, scroll bars, gauges, speech balloons and
 * image-based number text onto a Graphics context, and reports where they landed. Most methods
 * write the drawn rectangle {x, y, w, h} into the next slot of the static ring buffer _srect,
 * advance _srectIndex with wrap-around, and return that slot. The returned array is therefore
 * shared: after _srect.Length further calls to any of these methods, or to SetSRect, it is
 * overwritten, so callers that keep a rectangle must copy it. Number drawing funnels through
 * DrawNumString, which maps each character to a sprite frame with GetNumFrame and lays the frames
 * out in equal-width cells.
 */
using kairo.unity.ui;

namespace main
{
	public partial class AppData : SaveRecorder
	{
		/// <summary>
		/// Paints a FillRect2 base, then a two-color gradation inset 3 px on every side, so the
		/// base shows only as a 3-pixel border (w=100 gives a 94-px gradation). The returned
		/// rectangle is whatever FillRect2 returned, not one built here.
		/// </summary>
		public int[] DrawBuildBackGradation(Graphics g, int x, int y, int w, int h)
		{
			int[] result = FillRect2(g, x, y, w, h, Graphics.GetColorOfRGB(198, 115, 6), Graphics.GetColorOfRGB(130, 86, 43));
			DrawGradation(g, x + 3, y + 3, w - 6, h - 6, Graphics.GetColorOfRGB(89, 186, 241), Graphics.GetColorOfRGB(163, 255, 252));
			return result;
		}

		/// <summary>
		/// Same layering as DrawBuildBackGradation, but the base comes from the three-color
		/// FillRect3 and the gradation uses a light palette.
		/// </summary>
		public int[] DrawBuildBackGradation2(Graphics g, int x, int y, int w, int h)
		{
			int[] result = FillRect3(g, x, y, w, h, Graphics.GetColorOfRGB(34, 163, 242), Graphics.GetColorOfRGB(232, 247, 255), Graphics.GetColorOfRGB(130, 209, 255));
			DrawGradation(g, x + 3, y + 3, w - 6, h - 6, Graphics.GetColorOfRGB(221, 246, 255), Graphics.GetColorOfRGB(158, 227, 255));
			return result;
		}

		/// <summary>
		/// Draws frame 0 of resInterface_.seb[19] at (x, y) and returns its bounding rectangle
		/// moved into screen space. Bounding-rect elements 0 and 1 are offsets from the draw origin
		/// and 2 and 3 the size. For example, x=10, y=10 with {-4, 2, 50, 20} gives {6, 12, 50,
		/// 20}.
		/// </summary>
		public int[] DrawParamBack(Graphics g, int x, int y)
		{
			resInterface_.seb[19].DrawFrame(g, x, y, resInterface_.img, 0, -1);
			int[] boundingRect = resInterface_.seb[19].GetBoundingRect();
			_srect[_srectIndex][0] = x + boundingRect[0];
			_srect[_srectIndex][1] = y + boundingRect[1];
			_srect[_srectIndex][2] = boundingRect[2];
			_srect[_srectIndex][3] = boundingRect[3];
			int[] result = _srect[_srectIndex];
			// Advancing with modulo wraps the index back to slot 0 after the last one, which is
			// why a returned rectangle stays valid only until the buffer comes round again.
			_srectIndex = (_srectIndex + 1) % _srect.Length;
			return result;
		}

		/// <summary>
		/// Two nested boxes (edge color at the full size, then color inset by 1 px) form the frame,
		/// and the horizontal-named gradation fills the area inset 3 px. The returned rectangle is
		/// the outer one.
		/// </summary>
		public int[] DrawArcBoxGradationH(Graphics g, int x, int y, int w, int h, int edge_color, int color, int color_from, int color_to)
		{
			DrawBox(g, x, y, w, h, edge_color);
			DrawBox(g, x + 1, y + 1, w - 2, h - 2, color);
			DrawGradationH(g, x + 3, y + 3, w - 6, h - 6, color_from, color_to);
			_srect[_srectIndex][0] = x;
			_srect[_srectIndex][1] = y;
			_srect[_srectIndex][2] = w;
			_srect[_srectIndex][3] = h;
			int[] result = _srect[_srectIndex];
			_srectIndex = (_srectIndex + 1) % _srect.Length;
			return result;
		}

		/// <summary>
		/// Same frame as DrawArcBoxGradationH, but the interior inset 3 px is a flat fill of
		/// color_from.
		/// </summary>
		public int[] DrawArcBox(Graphics g, int x, int y, int w, int h, int edge_color, int color, int color_from, int color_to)
		{
			DrawBox(g, x, y, w, h, edge_color);
			DrawBox(g, x + 1, y + 1, w - 2, h - 2, color);
			g.SetColor(color_from);
			g.FillRect(x + 3, y + 3, w - 6, h - 6);
			_srect[_srectIndex][0] = x;
			_srect[_srectIndex][1] = y;
			_srect[_srectIndex][2] = w;
			_srect[_srectIndex][3] = h;
			int[] result = _srect[_srectIndex];
			_srectIndex = (_srectIndex + 1) % _srect.Length;
			return result;
		}

		/// <summary>
		/// A gradation is drawn only when the two colors differ. Equal colors take the single flat
		/// FillRect instead.
		/// </summary>
		public int[] DrawArcBoxGradation(Graphics g, int x, int y, int w, int h, int edge_color, int color, int color_from, int color_to)
		{
			DrawBox(g, x, y, w, h, edge_color);
			DrawBox(g, x + 1, y + 1, w - 2, h - 2, color);
			if (color_from != color_to)
			{
				DrawGradation(g, x + 3, y + 3, w - 6, h - 6, color_from, color_to);
			}
			else
			{
				g.SetColor(color_from);
				g.FillRect(x + 3, y + 3, w - 6, h - 6);
			}
			_srect[_srectIndex][0] = x;
			_srect[_srectIndex][1] = y;
			_srect[_srectIndex][2] = w;
			_srect[_srectIndex][3] = h;
			int[] result = _srect[_srectIndex];
			_srectIndex = (_srectIndex + 1) % _srect.Length;
			return result;
		}

		/// <summary>
		/// Builds a stretchable frame from eight sprites of resInterface_.seb[3]. Corners 0, 2, 5
		/// and 7 are drawn at natural size with DrawFrame, and edges 1 (top), 3 (left), 4 (right)
		/// and 6 (bottom) are stretched with DrawScaledImage between them. Sprite arrays hold the
		/// image index at [1], the source x and y at [2] and [3], and the width and height at [4]
		/// and [5]. For example, with w=100 and 8-px top corners, the top edge starts at left+8,
		/// spans 85 px, and the right corner is drawn at right-7.
		/// </summary>
		public int[] DrawMarker(Graphics g, int x, int y, int w, int h)
		{
			int[] sprite = resInterface_.seb[3].GetSprite(0);
			int topLeftW = sprite[4];
			int topLeftH = sprite[5];
			sprite = resInterface_.seb[3].GetSprite(2);
			int topRightW = sprite[4];
			int topRightH = sprite[5];
			sprite = resInterface_.seb[3].GetSprite(5);
			int bottomLeftH = sprite[5];
			sprite = resInterface_.seb[3].GetSprite(7);
			int bottomRightW = sprite[4];
			int left = x;
			int right = left + w;
			int top = y;
			int bottom = top + h;
			w = right - left;
			h = bottom - top;
			// Image expansion is 0 while the pieces are drawn, and is set to 0.2 at the end
			// unconditionally rather than restored from a saved value.
			Graphics.SetImageExpand(0f);
			resInterface_.seb[3].DrawFrame(g, (float)left, (float)top, resInterface_.img, 0, -1);
			sprite = resInterface_.seb[3].GetSprite(1);
			// The edge length adds 1 px, so the stretched edge overlaps the following corner by
			// one pixel.
			g.DrawScaledImage(resInterface_.img[sprite[1]], (float)left + (float)topLeftW, (float)top, (float)(w - topLeftW - topRightW + 1), (float)sprite[5], sprite[2], sprite[3], sprite[4], sprite[5]);
			resInterface_.seb[3].DrawFrame(g, (float)(right - topRightW + 1), (float)top, resInterface_.img, 2, -1);
			sprite = resInterface_.seb[3].GetSprite(3);
			// Both vertical edges start below the top-left corner's height and are shortened by
			// the two top corner heights, plus the same 1-px overlap.
			g.DrawScaledImage(resInterface_.img[sprite[1]], (float)left, (float)top + (float)topLeftH, (float)sprite[4], (float)(h - topLeftH - topRightH + 1), sprite[2], sprite[3], sprite[4], sprite[5]);
			sprite = resInterface_.seb[3].GetSprite(4);
			g.DrawScaledImage(resInterface_.img[sprite[1]], (float)(right - topRightW + 1), (float)top + (float)topLeftH, (float)sprite[4], (float)(h - topLeftH - topRightH + 1), sprite[2], sprite[3], sprite[4], sprite[5]);
			// Bottom corners and the bottom edge are placed so that their last row sits on bottom
			// (top + h), offset by the same +1 used for the right side.
			resInterface_.seb[3].DrawFrame(g, (float)left, (float)(bottom - bottomLeftH + 1), resInterface_.img, 5, -1);
			sprite = resInterface_.seb[3].GetSprite(6);
			g.DrawScaledImage(resInterface_.img[sprite[1]], (float)left + (float)topLeftW, (float)(bottom - bottomLeftH + 1), (float)(w - topLeftW - bottomRightW + 1), (float)sprite[5], sprite[2], sprite[3], sprite[4], sprite[5]);
			resInterface_.seb[3].DrawFrame(g, (float)(right - bottomRightW + 1), (float)(bottom - bottomLeftH + 1), resInterface_.img, 7, -1);
			Graphics.SetImageExpand(0.2f);
			_srect[_srectIndex][0] = left;
			_srect[_srectIndex][1] = top;
			_srect[_srectIndex][2] = w;
			_srect[_srectIndex][3] = h;
			int[] result = _srect[_srectIndex];
			_srectIndex = (_srectIndex + 1) % _srect.Length;
			return result;
		}

		/// <summary>
		/// Uses a default grey palette with a near-white gradation end.
		/// </summary>
		public int[] DrawCommandButton01(Graphics g, string txt, float x, float y, float w, float h)
		{
			return DrawCommandButton01(g, txt, x, y, w, h, COLOR_BLACK, Graphics.GetColorOfRGB(117, 117, 117), Graphics.GetColorOfRGB(228, 227, 225), Graphics.GetColorOfRGB(170, 170, 169), Graphics.GetColorOfRGB(254, 254, 254));
		}

		/// <summary>
		/// Four nested outlines whose sizes shrink by 2, 1 and 1 px (w-1, w-3, w-4, w-5), then a
		/// gradation from edge_color3 to color over the innermost outline's area. The text flag 34
		/// combines bits 2 and 32, the same bits DrawNumString reads as horizontal and vertical
		/// centering. A null txt draws only the button.
		/// </summary>
		public int[] DrawCommandButton01(Graphics g, string txt, float x, float y, float w, float h, int edge_color1, int edge_color2, int edge_color3, int edge_color4, int color)
		{
			DrawRect(g, x, y, w - 1f, h - 1f, edge_color1);
			DrawRect(g, x + 1f, y + 1f, w - 3f, h - 3f, edge_color2);
			DrawRect(g, x + 1f, y + 1f, w - 4f, h - 4f, edge_color3);
			DrawRect(g, x + 2f, y + 2f, w - 5f, h - 5f, edge_color4);
			DrawGradation(g, x + 2f, y + 2f, w - 5f, h - 5f, edge_color3, color);
			if (txt != null)
			{
				TextLayout.Draw(g, txt, x + 2f, y + 2f, w - 4f, h - 4f, Graphics.GetColorOfRGB(0, 0, 0), 0, 34);
			}
			_srect[_srectIndex][0] = (int)x;
			_srect[_srectIndex][1] = (int)y;
			_srect[_srectIndex][2] = (int)w;
			_srect[_srectIndex][3] = (int)h;
			int[] result = _srect[_srectIndex];
			_srectIndex = (_srectIndex + 1) % _srect.Length;
			return result;
		}

		/// <summary>
		/// Like DrawCommandButton01, but with three outlines, a top_color to bottom_color
		/// gradation, and a text area 2 px larger in each direction.
		/// </summary>
		public int[] DrawCommandButton01a(Graphics g, string txt, float x, float y, float w, float h, int edge_color1, int edge_color2, int edge_color3, int top_color, int bottom_color)
		{
			DrawRect(g, x, y, w - 1f, h - 1f, edge_color1);
			DrawRect(g, x + 1f, y + 1f, w - 3f, h - 3f, edge_color2);
			DrawRect(g, x + 1f, y + 1f, w - 4f, h - 4f, edge_color3);
			DrawGradation(g, x + 2f, y + 2f, w - 5f, h - 5f, top_color, bottom_color);
			if (txt != null)
			{
				TextLayout.Draw(g, txt, x + 2f, y + 2f, w - 2f, h - 2f, Graphics.GetColorOfRGB(0, 0, 0), 0, 34);
			}
			_srect[_srectIndex][0] = (int)x;
			_srect[_srectIndex][1] = (int)y;
			_srect[_srectIndex][2] = (int)w;
			_srect[_srectIndex][3] = (int)h;
			int[] result = _srect[_srectIndex];
			_srectIndex = (_srectIndex + 1) % _srect.Length;
			return result;
		}

		/// <summary>
		/// The interior is split in halves: side_color to center_color in the upper half, then
		/// center_color back to side_color in the lower half. For h=40, the upper band runs from
		/// y+3 for 17 px (to y+20), and the lower band from y+20 for 17 px, leaving the side_color
		/// box visible in the last 3 px.
		/// </summary>
		public int[] DrawCommandButton02(Graphics g, string txt, float x, float y, float w, float h, int edge_color, int side_color, int center_color)
		{
			DrawBox(g, x, y, w, h, edge_color);
			DrawBox(g, x + 1f, y + 1f, w - 2f, h - 2f, side_color);
			DrawGradation(g, x + 1f, y + 3f, w - 2f, h / 2f - 3f, side_color, center_color);
			DrawGradation(g, x + 1f, y + h / 2f, w - 2f, h / 2f - 3f, center_color, side_color);
			if (txt != null)
			{
				TextLayout.Draw(g, txt, x + 2f, y + 2f, w - 4f, h - 4f, Graphics.GetColorOfRGB(0, 0, 0), 0, 34);
			}
			_srect[_srectIndex][0] = (int)x;
			_srect[_srectIndex][1] = (int)y;
			_srect[_srectIndex][2] = (int)w;
			_srect[_srectIndex][3] = (int)h;
			int[] result = _srect[_srectIndex];
			_srectIndex = (_srectIndex + 1) % _srect.Length;
			return result;
		}

		/// <summary>
		/// The inner box is drawn twice under different clips, giving a two-tone background:
		/// top_color in the clip from y+1 for h/2-3 px, and bottom_color from y+h/2 for h/2-1 px. A
		/// full-height gradation then blends them. Each PushImageClip is matched by its
		/// PopImageClip before the next push, so the clip stack is left as found. For h=40, the
		/// clips cover y+1..y+17 and y+20..y+38, and the gradation covers y+3..y+37.
		/// </summary>
		public int[] DrawCommandButton05(Graphics g, string txt, float x, float y, float w, float h, int edge_color, int top_color, int bottom_color)
		{
			DrawBox(g, x, y, w, h, edge_color);
			g.PushImageClip(x + 1f, y + 1f, w - 2f, h / 2f - 3f);
			DrawBox(g, x + 1f, y + 1f, w - 2f, h - 2f, top_color);
			g.PopImageClip();
			g.PushImageClip(x + 1f, y + h / 2f, w - 2f, h / 2f - 1f);
			DrawBox(g, x + 1f, y + 1f, w - 2f, h - 2f, bottom_color);
			g.PopImageClip();
			DrawGradation(g, x + 1f, y + 3f, w - 2f, h - 5f, top_color, bottom_color);
			if (txt != null)
			{
				TextLayout.Draw(g, txt, x + 2f, y + 2f, w - 4f, h - 4f, Graphics.GetColorOfRGB(0, 0, 0), 0, 34);
			}
			_srect[_srectIndex][0] = (int)x;
			_srect[_srectIndex][1] = (int)y;
			_srect[_srectIndex][2] = (int)w;
			_srect[_srectIndex][3] = (int)h;
			int[] result = _srect[_srectIndex];
			_srectIndex = (_srectIndex + 1) % _srect.Length;
			return result;
		}

		/// <summary>
		/// Three outlines, a flat color4 fill inset 3 px, and a color5 to color6 gradation over the
		/// lower half only. For h=40, the fill spans y+3..y+36 and the gradation starts at y+20 for
		/// 17 px, so both end on the same row.
		/// </summary>
		public int[] DrawCommandButton03(Graphics g, string txt, float x, float y, float w, float h, int color1, int color2, int color3, int color4, int color5, int color6)
		{
			DrawRect(g, x, y, w - 1f, h - 1f, color1);
			DrawRect(g, x + 1f, y + 1f, w - 3f, h - 3f, color2);
			DrawRect(g, x + 2f, y + 2f, w - 5f, h - 5f, color3);
			FillRect(g, x + 3f, y + 3f, w - 6f, h - 6f, color4);
			DrawGradation(g, x + 3f, y + h / 2f, w - 6f, h / 2f - 3f, color5, color6);
			if (txt != null)
			{
				TextLayout.Draw(g, txt, x + 2f, y + 2f, w - 4f, h - 4f, Graphics.GetColorOfRGB(0, 0, 0), 0, 34);
			}
			_srect[_srectIndex][0] = (int)x;
			_srect[_srectIndex][1] = (int)y;
			_srect[_srectIndex][2] = (int)w;
			_srect[_srectIndex][3] = (int)h;
			int[] result = _srect[_srectIndex];
			_srectIndex = (_srectIndex + 1) % _srect.Length;
			return result;
		}

		/// <summary>
		/// Same frame and horizontal-named gradation as DrawArcBoxGradationH, with optional
		/// centered text.
		/// </summary>
		public int[] DrawCommandButton04(Graphics g, string txt, float x, float y, float w, float h, int edge_color, int color, int color_from, int color_to)
		{
			DrawBox(g, x, y, w, h, edge_color);
			DrawBox(g, x + 1f, y + 1f, w - 2f, h - 2f, color);
			DrawGradationH(g, x + 3f, y + 3f, w - 6f, h - 6f, color_from, color_to);
			if (txt != null)
			{
				TextLayout.Draw(g, txt, x + 2f, y + 2f, w - 4f, h - 4f, Graphics.GetColorOfRGB(0, 0, 0), 0, 34);
			}
			_srect[_srectIndex][0] = (int)x;
			_srect[_srectIndex][1] = (int)y;
			_srect[_srectIndex][2] = (int)w;
			_srect[_srectIndex][3] = (int)h;
			int[] result = _srect[_srectIndex];
			_srectIndex = (_srectIndex + 1) % _srect.Length;
			return result;
		}

		/// <summary>
		/// maximum is raised to at least largeChange-1 so the thumb never exceeds the track. With
		/// largeChange=5 and maximum=2, maximum becomes 4, and the thumb spans 5*h/5 = h, the whole
		/// track.
		/// </summary>
		public void DrawVerticalScroll00(Graphics g, int x, int y, int w, int h, int value, int maximum, int largeChange)
		{
			if (maximum < largeChange - 1)
			{
				maximum = largeChange - 1;
			}
			// The track is three rounded bars: a dark copy shifted 1 px down and right as a
			// shadow, the frame color, then a dark inner bar 1 px smaller.
			g.SetColor(30, 30, 30);
			FillArcRectH(g, x + 1, y + 1, w, h, w / 2);
			g.SetColor(Graphics.GetColorOfRGB(75, 57, 44));
			FillArcRectH(g, x, y, w, h, w / 2);
			g.SetColor(30, 30, 30);
			FillArcRectH(g, x + 1, y + 1, w - 2, h - 2, w / 2 - 1);
			// Keeps the divisor maximum+1 at least 1.
			if (maximum < 0)
			{
				maximum = 0;
			}
			// The thumb position and length scale value and largeChange by h/(maximum+1). For
			// example, h=100, maximum=19, largeChange=5 and value=10 give a thumb at y+50 that is
			// 25 px long. The products value*h and largeChange*h are computed in int before the
			// division.
			int thumbPos = y + value * h / (maximum + 1);
			int thumbSize = largeChange * h / (maximum + 1);
			// A zero or negative thumb length means largeChange*h is smaller than maximum+1 (or
			// largeChange is not positive). In that case only the empty track is drawn.
			if (thumbSize <= 0)
			{
				return;
			}
			g.SetColor(Graphics.GetColorOfRGB(217, 190, 67));
			FillArcRectH(g, x + 1, thumbPos + 1, w - 2, thumbSize - 2, w / 2 - 1);
			g.SetColor(Graphics.GetColorOfRGB(255, 237, 96));
			FillArcRectH(g, x + 2, thumbPos + 2, w - 4, thumbSize - 4, w / 2 - 2);
			g.SetColor(Graphics.GetColorOfRGB(255, 244, 161));
			// The lightest layer is clipped to the right half of the track, leaving a highlight on
			// that side of the thumb. ClipRect is paired with PopClip.
			g.ClipRect(x + w / 2, y, w / 2, h);
			FillArcRectH(g, x + 2, thumbPos + 2, w - 4, thumbSize - 4, w / 2 - 2);
			g.PopClip();
		}

		/// <summary>
		/// The horizontal counterpart of DrawVerticalScroll00: the same clamping and thumb math,
		/// with w in place of h, rounded ends from FillArcRect, and a highlight clipped to the
		/// lower half.
		/// </summary>
		public void DrawHorizontalScroll00(Graphics g, int x, int y, int w, int h, int value, int maximum, int largeChange)
		{
			if (maximum < largeChange - 1)
			{
				maximum = largeChange - 1;
			}
			g.SetColor(COLOR_BLACK);
			FillArcRect(g, x + 1, y + 1, w, h, h / 2);
			g.SetColor(Graphics.GetColorOfRGB(208, 208, 208));
			FillArcRect(g, x, y, w, h, h / 2);
			g.SetColor(COLOR_BLACK);
			FillArcRect(g, x + 1, y + 1, w - 2, h - 2, h / 2 - 1);
			if (maximum < 0)
			{
				maximum = 0;
			}
			// For w=200, maximum=9, largeChange=2 and value=3, the thumb starts at x+60 and is 40
			// px wide.
			int thumbPos = x + value * w / (maximum + 1);
			int thumbSize = largeChange * w / (maximum + 1);
			if (thumbSize <= 0)
			{
				return;
			}
			g.SetColor(Graphics.GetColorOfRGB(21, 172, 66));
			FillArcRect(g, thumbPos + 1, y + 1, thumbSize - 2, h - 2, h / 2 - 1);
			g.SetColor(Graphics.GetColorOfRGB(61, 187, 86));
			FillArcRect(g, thumbPos + 2, y + 2, thumbSize - 4, h - 4, h / 2 - 2);
			g.SetColor(Graphics.GetColorOfRGB(168, 225, 147));
			g.ClipRect(x, y + h / 2, w, h / 2);
			FillArcRect(g, thumbPos + 2, y + 2, thumbSize - 4, h - 4, h / 2 - 2);
			g.PopClip();
		}

		/// <summary>
		/// Draws maximum dots in a column, step px apart, each w px across, with a black ring. Only
		/// the dot whose index equals value is yellow, and the rest are grey. A value outside
		/// 0..maximum-1 highlights nothing, and maximum&lt;=0 draws nothing.
		/// </summary>
		public void DrawVerticalScroll01(Graphics g, int x, int y, int w, int step, int value, int maximum)
		{
			if (maximum < 0)
			{
				maximum = 0;
			}
			for (int i = 0; i < maximum; i++)
			{
				int dotY = y + step * i;
				g.SetColor(COLOR_BLACK);
				g.FillArc(x, dotY, w, w, 0f, 360f);
				if (i == value)
				{
					g.SetColor(Graphics.GetColorOfRGB(255, 255, 0));
					g.FillArc(x + 1, dotY + 1, w - 2, w - 2, 0f, 360f);
				}
				else
				{
					g.SetColor(Graphics.GetColorOfRGB(96, 96, 96));
					g.FillArc(x + 1, dotY + 1, w - 2, w - 2, 0f, 360f);
				}
			}
		}

		/// <summary>
		/// Delegates to the DrawVerticalScroll00 style.
		/// </summary>
		public void DrawVerticalScroll(Graphics g, int x, int y, int w, int h, int value, int maximum, int largeChange)
		{
			DrawVerticalScroll00(g, x, y, w, h, value, maximum, largeChange);
		}

		// 左右が半径rの丸い矩形(横長のバー)
		public static void FillArcRect(Graphics g, int x, int y, int w, int h, int r)
		{
			// The left cap is the left half (90° to 270°) of an ellipse 2r wide and h tall, the
			// middle is a rectangle w-2r wide, and the right cap is the right half of an ellipse
			// ending at x+w. For w=100, h=20, r=10, the caps sit at x..x+10 and x+90..x+100, and
			// the rectangle covers x+10..x+90. Caps are true semicircles only when r is h/2.
			g.FillArc(x, y, r * 2, h, 90, 180);
			g.FillRect(x + r, y, w - r * 2, h);
			g.FillArc(x + w - r * 2, y, r * 2, h, 270, 180);
		}

		// 上下が半径rの丸い矩形(縦長のバー)
		public static void FillArcRectH(Graphics g, int x, int y, int w, int h, int r)
		{
			// The vertical counterpart: the upper half of an ellipse (0° to 180°) caps the top, a
			// rectangle h-2r tall fills the middle, and the lower half (180° to 360°) closes the
			// bottom.
			g.FillArc(x, y, w, r * 2, 0, 180);
			g.FillRect(x, y + r, w, h - r * 2);
			g.FillArc(x, y + h - r * 2, w, r * 2, 180, 180);
		}

		// left～rightをnum等分(間隔space)したindex番目の範囲 {始まり, 終わり}
		public int[] GetEvenlyDivisionArea(int left, int right, int space, int index, int num)
		{
			// Each slot's width is what remains after num-1 gaps, divided evenly and truncated.
			// For left=0, right=100, space=5, num=3: each=30, and index 1 spans 35..65. A
			// remainder from the division is left unused at the right end. num must be non-zero.
			// Only elements 0 and 1 of the slot are written, so elements 2 and 3 keep whatever an
			// earlier call stored.
			int each = (right - left - space * (num - 1)) / num;
			int start = left + (each + space) * index;
			_srect[_srectIndex][0] = start;
			_srect[_srectIndex][1] = start + each;
			int[] result = _srect[_srectIndex];
			_srectIndex = (_srectIndex + 1) % _srect.Length;
			return result;
		}

		/// <summary>
		/// Draws the notched outline twice, at full size and inset 2 px, with the gradation between
		/// them. Single top_color and bottom_color rows at y+1 and y+h-2 extend the colors under
		/// the outer outline. The inner outline is drawn after the gradation so it sits on top.
		/// </summary>
		public int[] DrawWindow00(Graphics g, float x, float y, float w, float h, int edge_color1, int top_color, int bottom_color)
		{
			_drawWindow00(g, x, y, w, h, edge_color1);
			g.SetColor(top_color);
			g.FillRect(x + 2f, y + 1f, w - 4f, 1f);
			g.SetColor(bottom_color);
			g.FillRect(x + 2f, y + h - 2f, w - 4f, 1f);
			DrawGradation(g, x + 1f, y + 2f, w - 2f, h - 4f, top_color, bottom_color);
			_drawWindow00(g, x + 2f, y + 2f, w - 4f, h - 4f, edge_color1);
			_srect[_srectIndex][0] = (int)x;
			_srect[_srectIndex][1] = (int)y;
			_srect[_srectIndex][2] = (int)w;
			_srect[_srectIndex][3] = (int)h;
			int[] result = _srect[_srectIndex];
			_srectIndex = (_srectIndex + 1) % _srect.Length;
			return result;
		}

		/// <summary>
		/// Builds a one-pixel outline from FillRect calls that leaves the four outermost corner
		/// pixels empty and fills the pixel diagonally inside each corner, giving a notched corner.
		/// </summary>
		private void _drawWindow00(Graphics g, float x, float y, float w, float h, int color)
		{
			g.SetColor(color);
			g.FillRect(x + 1f, y, w - 2f, 1f);
			g.FillRect(x + 1f, y, 1f, 2f);
			g.FillRect(x, y + 1f, 2f, 1f);
			g.FillRect(x, y + 1f, 1f, h - 2f);
			g.FillRect(x, y + h - 2f, 2f, 1f);
			g.FillRect(x + 1f, y + h - 2f, 1f, 1f);
			g.FillRect(x + 1f, y + h - 1f, w - 2f, 1f);
			g.FillRect(x + w - 2f, y + 1f, 1f, 1f);
			g.FillRect(x + w - 1f, y + 1f, 1f, 1f);
			g.FillRect(x + w - 1f, y + 1f, 1f, h - 2f);
			g.FillRect(x + w - 2f, y + h - 2f, 1f, 1f);
		}

		/// <summary>
		/// Render mode (1, 128, 127) applies only to the outermost box. (0, 255, 0) is the mode
		/// this file returns to after every blended step, and it is set before the remaining boxes
		/// are drawn. The interior uses a gradation only when color_top and color_bottom differ.
		/// </summary>
		public int[] DrawWindow01(Graphics g, float x, float y, float w, float h, int edge_color1, int edge_color2, int color_top, int color_bottom)
		{
			g.SetRenderMode(1, 128, 127);
			DrawBox(g, x, y, w, h, edge_color1);
			g.SetRenderMode(0, 255, 0);
			DrawBox(g, x + 1f, y + 1f, w - 2f, h - 2f, edge_color2);
			if (color_top != color_bottom)
			{
				DrawGradation(g, x + 3f, y + 3f, w - 6f, h - 6f, color_top, color_bottom);
			}
			else
			{
				g.SetColor(color_top);
				g.FillRect(x + 3f, y + 3f, w - 6f, h - 6f);
			}
			_srect[_srectIndex][0] = (int)x;
			_srect[_srectIndex][1] = (int)y;
			_srect[_srectIndex][2] = (int)w;
			_srect[_srectIndex][3] = (int)h;
			int[] result = _srect[_srectIndex];
			_srectIndex = (_srectIndex + 1) % _srect.Length;
			return result;
		}

		/// <summary>
		/// Like DrawWindow01, but the interior inset 3 px is a DrawBox in color instead of a
		/// gradation.
		/// </summary>
		public int[] DrawWindow01a(Graphics g, float x, float y, float w, float h, int edge_color1, int edge_color2, int color)
		{
			g.SetRenderMode(1, 128, 127);
			DrawBox(g, x, y, w, h, edge_color1);
			g.SetRenderMode(0, 255, 0);
			DrawBox(g, x + 1f, y + 1f, w - 2f, h - 2f, edge_color2);
			g.SetColor(color);
			DrawBox(g, x + 3f, y + 3f, w - 6f, h - 6f, color);
			_srect[_srectIndex][0] = (int)x;
			_srect[_srectIndex][1] = (int)y;
			_srect[_srectIndex][2] = (int)w;
			_srect[_srectIndex][3] = (int)h;
			int[] result = _srect[_srectIndex];
			_srectIndex = (_srectIndex + 1) % _srect.Length;
			return result;
		}

		/// <summary>
		/// Tiles one frame of seb over a width × height area, stepping by the frame's bounding
		/// size. The clip trims the partial tiles at the right and bottom. A width or height of -1
		/// means exactly one bounding size in that direction. The bounding width and height must be
		/// positive, since they are the loop steps.
		/// </summary>
		public void DrawSebRepeat2(Graphics g, int x, int y, Seb seb, int frame, int width, int height, int imgId)
		{
			short[] boundingRect = seb.GetBoundingRect(frame);
			if (width == -1)
			{
				width = (int)boundingRect[2];
			}
			if (height == -1)
			{
				height = (int)boundingRect[3];
			}
			g.PushImageClip((float)x, (float)y, (float)width, (float)height);
			ResourceManager manager = seb.GetManager();
			for (int i = x; i < x + width; i += (int)boundingRect[2])
			{
				for (int j = y; j < y + height; j += (int)boundingRect[3])
				{
					// Every sprite layer of the frame is drawn at the tile origin plus its offsets
					// [6] and [7], always from manager.img[imgId], whatever image index the sprite
					// itself carries.
					int[][] sprites = seb.GetSprites(frame);
					foreach (int[] sprite in sprites)
					{
						// Flags [8] and [9] select flip modes 1 and 2. When both are set, the
						// second call leaves mode 2 in force. The mode is reset to 0 after each
						// sprite, so flips never leak into the next layer.
						if (sprite[8] != 0)
						{
							g.SetFlipMode(1);
						}
						if (sprite[9] != 0)
						{
							g.SetFlipMode(2);
						}
						int srcX = sprite[2];
						int srcY = sprite[3];
						int srcW = sprite[4];
						int srcH = sprite[5];
						g.DrawImage(manager.img[imgId], (float)i + (float)sprite[6], (float)j + (float)sprite[7], srcX, srcY, srcW, srcH);
						if (sprite[8] != 0)
						{
							g.SetFlipMode(0);
						}
						if (sprite[9] != 0)
						{
							g.SetFlipMode(0);
						}
					}
				}
			}
			g.PopImageClip();
		}

		/// <summary>
		/// After the blended outer box, three boxes all start at (x+1, y+1) and shrink by 1 px
		/// each. Each earlier box therefore survives only as a one-pixel line on the right and
		/// bottom. With w=50, edge_color2 is at column x+48, edge_color3 at x+47, and color_back
		/// fills the rest.
		/// </summary>
		public int[] DrawWindow03(Graphics g, float x, float y, float w, float h, int edge_color1, int edge_color2, int edge_color3, int color_back)
		{
			g.SetRenderMode(1, 128, 127);
			DrawBox(g, x, y, w, h, edge_color1);
			g.SetRenderMode(0, 255, 0);
			DrawBox(g, x + 1f, y + 1f, w - 2f, h - 2f, edge_color2);
			DrawBox(g, x + 1f, y + 1f, w - 3f, h - 3f, edge_color3);
			DrawBox(g, x + 1f, y + 1f, w - 4f, h - 4f, color_back);
			_srect[_srectIndex][0] = (int)x;
			_srect[_srectIndex][1] = (int)y;
			_srect[_srectIndex][2] = (int)w;
			_srect[_srectIndex][3] = (int)h;
			int[] result = _srect[_srectIndex];
			_srectIndex = (_srectIndex + 1) % _srect.Length;
			return result;
		}

		/// <summary>
		/// The background is blended with alpha only when alpha is not 255, and the mode is reset
		/// to (0, 255, 0) before the border, so the edges are drawn in that mode. edge_color1 forms
		/// the outer ring with its inner corner pixels. edge_color2 forms a second ring 1 px
		/// inside, whose straight runs are w-4 or h-4 long (x+2..x+w-3).
		/// </summary>
		public int[] DrawWindow04(Graphics g, float x, float y, float w, float h, int edge_color1, int edge_color2, int color_back, int alpha)
		{
			if (alpha != 255)
			{
				g.SetRenderMode(1, alpha, 255 - alpha);
			}
			g.SetColor(color_back);
			g.FillRect(x + 1f, y + 1f, w - 2f, h - 2f);
			if (alpha != 255)
			{
				g.SetRenderMode(0, 255, 0);
			}
			g.SetColor(edge_color1);
			g.FillRect(x + 1f, y, w - 2f, 1f);
			g.FillRect(x + 1f, y + h - 1f, w - 2f, 1f);
			g.FillRect(x, y + 1f, 1f, h - 2f);
			g.FillRect(x + w - 1f, y + 1f, 1f, h - 2f);
			g.FillRect(x + 1f, y + 1f, 1f, 1f);
			g.FillRect(x + 1f, y + h - 2f, 1f, 1f);
			g.FillRect(x + w - 2f, y + 1f, 1f, 1f);
			g.FillRect(x + w - 2f, y + h - 2f, 1f, 1f);
			g.SetColor(edge_color2);
			g.FillRect(x + 2f, y + 1f, w - 3f - 1f, 1f);
			g.FillRect(x + 2f, y + h - 2f, w - 3f - 1f, 1f);
			g.FillRect(x + 1f, y + 2f, 1f, h - 3f - 1f);
			g.FillRect(x + w - 2f, y + 2f, 1f, h - 3f - 1f);
			g.FillRect(x + 2f, y + 2f, 1f, 1f);
			g.FillRect(x + 2f, y + h - 3f, 1f, 1f);
			g.FillRect(x + w - 3f, y + 2f, 1f, 1f);
			g.FillRect(x + w - 3f, y + h - 3f, 1f, 1f);
			_srect[_srectIndex][0] = (int)x;
			_srect[_srectIndex][1] = (int)y;
			_srect[_srectIndex][2] = (int)w;
			_srect[_srectIndex][3] = (int)h;
			int[] result = _srect[_srectIndex];
			_srectIndex = (_srectIndex + 1) % _srect.Length;
			return result;
		}

		/// <summary>
		/// Same blending rule as DrawWindow04, with a top-to-bottom pair of colors fed to
		/// DrawGradation for the background. The edge_color2 runs here are w-3 or h-3 long.
		/// </summary>
		public int[] DrawWindow04a(Graphics g, float x, float y, float w, float h, int edge_color1, int edge_color2, int color_back_top, int color_back_bottom, int alpha)
		{
			if (alpha != 255)
			{
				g.SetRenderMode(1, alpha, 255 - alpha);
			}
			DrawGradation(g, x + 1f, y + 1f, w - 2f, h - 2f, color_back_top, color_back_bottom);
			if (alpha != 255)
			{
				g.SetRenderMode(0, 255, 0);
			}
			g.SetColor(edge_color1);
			g.FillRect(x + 1f, y, w - 2f, 1f);
			g.FillRect(x + 1f, y + h - 1f, w - 2f, 1f);
			g.FillRect(x, y + 1f, 1f, h - 2f);
			g.FillRect(x + w - 1f, y + 1f, 1f, h - 2f);
			g.FillRect(x + 1f, y + 1f, 1f, 1f);
			g.FillRect(x + 1f, y + h - 2f, 1f, 1f);
			g.FillRect(x + w - 2f, y + 1f, 1f, 1f);
			g.FillRect(x + w - 2f, y + h - 2f, 1f, 1f);
			g.SetColor(edge_color2);
			g.FillRect(x + 2f, y + 1f, w - 3f, 1f);
			g.FillRect(x + 2f, y + h - 2f, w - 3f, 1f);
			g.FillRect(x + 1f, y + 2f, 1f, h - 3f);
			g.FillRect(x + w - 2f, y + 2f, 1f, h - 3f);
			g.FillRect(x + 2f, y + 2f, 1f, 1f);
			g.FillRect(x + 2f, y + h - 3f, 1f, 1f);
			g.FillRect(x + w - 3f, y + 2f, 1f, 1f);
			g.FillRect(x + w - 3f, y + h - 3f, 1f, 1f);
			_srect[_srectIndex][0] = (int)x;
			_srect[_srectIndex][1] = (int)y;
			_srect[_srectIndex][2] = (int)w;
			_srect[_srectIndex][3] = (int)h;
			int[] result = _srect[_srectIndex];
			_srectIndex = (_srectIndex + 1) % _srect.Length;
			return result;
		}

		/// <summary>
		/// Same as DrawWindow04a, but with only the outer edge_color1 ring.
		/// </summary>
		public int[] DrawWindow04b(Graphics g, float x, float y, float w, float h, int edge_color1, int color_back_top, int color_back_bottom, int alpha)
		{
			if (alpha != 255)
			{
				g.SetRenderMode(1, alpha, 255 - alpha);
			}
			DrawGradation(g, x + 1f, y + 1f, w - 2f, h - 2f, color_back_top, color_back_bottom);
			if (alpha != 255)
			{
				g.SetRenderMode(0, 255, 0);
			}
			g.SetColor(edge_color1);
			g.FillRect(x + 1f, y, w - 2f, 1f);
			g.FillRect(x + 1f, y + h - 1f, w - 2f, 1f);
			g.FillRect(x, y + 1f, 1f, h - 2f);
			g.FillRect(x + w - 1f, y + 1f, 1f, h - 2f);
			g.FillRect(x + 1f, y + 1f, 1f, 1f);
			g.FillRect(x + 1f, y + h - 2f, 1f, 1f);
			g.FillRect(x + w - 2f, y + 1f, 1f, 1f);
			g.FillRect(x + w - 2f, y + h - 2f, 1f, 1f);
			_srect[_srectIndex][0] = (int)x;
			_srect[_srectIndex][1] = (int)y;
			_srect[_srectIndex][2] = (int)w;
			_srect[_srectIndex][3] = (int)h;
			int[] result = _srect[_srectIndex];
			_srectIndex = (_srectIndex + 1) % _srect.Length;
			return result;
		}

		/// <summary>
		/// The same four-outline frame as DrawCommandButton01, with a top_color to bottom_color
		/// gradation and no text.
		/// </summary>
		public int[] DrawWindow05(Graphics g, float x, float y, float w, float h, int edge_color1, int edge_color2, int edge_color3, int edge_color4, int top_color, int bottom_color)
		{
			DrawRect(g, x, y, w - 1f, h - 1f, edge_color1);
			DrawRect(g, x + 1f, y + 1f, w - 3f, h - 3f, edge_color2);
			DrawRect(g, x + 1f, y + 1f, w - 4f, h - 4f, edge_color3);
			DrawRect(g, x + 2f, y + 2f, w - 5f, h - 5f, edge_color4);
			DrawGradation(g, x + 2f, y + 2f, w - 5f, h - 5f, top_color, bottom_color);
			_srect[_srectIndex][0] = (int)x;
			_srect[_srectIndex][1] = (int)y;
			_srect[_srectIndex][2] = (int)w;
			_srect[_srectIndex][3] = (int)h;
			int[] result = _srect[_srectIndex];
			_srectIndex = (_srectIndex + 1) % _srect.Length;
			return result;
		}

		// 部分的に塗るゲージ：frameをvalue/maxの幅だけ描画
		public void DrawSeb(Graphics g, int x, int y, Seb seb, Image[] img, int frame, int value, int max)
		{
			// The clip starts at the frame's bounding left edge and is rect[2]*value/max px wide,
			// truncated. A 120-px frame with value 30 and max 100 shows 36 px. max must be
			// non-zero, and a value above max widens the clip past the frame.
			short[] rect = seb.GetBoundingRect(frame);
			g.ClipRect(x + rect[0], y + rect[1], rect[2] * value / max, rect[3]);
			seb.DrawFrame(g, x, y, img, frame, -1);
			g.PopClip();
		}

		// (x,y)にframeを描いたときの矩形
		public int[] GetBRectSeb(Seb seb, int x, int y, int frame)
		{
			// Moves the frame's bounding rectangle, whose offsets are relative to the draw origin,
			// to (x, y).
			short[] rect = seb.GetBoundingRect(frame);
			return SetSRect(x + rect[0], y + rect[1], rect[2], rect[3]);
		}

		public int[] GetBRectSeb(Seb seb, int x, int y, int frame, int layer)
		{
			// Uses a single sprite layer: offsets [6] and [7] from the origin, and size [4] and
			// [5].
			int[] sp = seb.GetSprite(frame, layer);
			return SetSRect(x + sp[6], y + sp[7], sp[4], sp[5]);
		}

		// (x,y)を原点にscale%で描いたときの矩形
		public int[] GetBRectSebScale(Seb seb, int x, int y, int frame, int scale)
		{
			// Scales the offsets and size by scale percent with truncating integer division. {-10,
			// -20, 60, 40} at 50 gives {x-5, y-10, 30, 20}.
			short[] rect = seb.GetBoundingRect(frame);
			return SetSRect(x + rect[0] * scale / 100, y + rect[1] * scale / 100, rect[2] * scale / 100, rect[3] * scale / 100);
		}

		/// <summary>
		/// Being static, it proves _srect and _srectIndex are static, so every AppData instance
		/// shares the same ring of result rectangles.
		/// </summary>
		private static int[] SetSRect(int x, int y, int w, int h)
		{
			_srect[_srectIndex][0] = x;
			_srect[_srectIndex][1] = y;
			_srect[_srectIndex][2] = w;
			_srect[_srectIndex][3] = h;
			int[] result = _srect[_srectIndex];
			_srectIndex = (_srectIndex + 1) % _srect.Length;
			return result;
		}

		// ふきだし[FUKI_*]を(x,y)に描く
		public void DrawFukidashi(Graphics g, float x, float y, int id)
		{
			// The balloons are created on the first call, one per FUKIDASHI_TEXT entry with the
			// shared FUKIDASHI_COLOR, and reused afterwards. id must index that array.
			if (fukidashi_ == null)
			{
				fukidashi_ = new Balloon[FUKIDASHI_TEXT.Length];
				for (int i = 0; i < fukidashi_.Length; i++)
				{
					fukidashi_[i] = new Balloon(FUKIDASHI_TEXT[i], FUKIDASHI_COLOR);
				}
			}
			fukidashi_[id].Draw(g, x, y);
		}

		// (x,y)に描くふきだしが収まる矩形
		public int[] GetBRectFukidashi(int x, int y)
		{
			// A fixed 80×24 box centered horizontally on x, with its bottom edge on y.
			return SetSRect(x - 40, y - 24, 80, 24);
		}

		// 数字画像：resNum_.seb[seb]のフレーム0～9が数字、記号はNUM_FRAME_*
		// anchor 1:左 2:中央 4:右 / 32:上下中央 64:下、戻り値は描いた数字の反対側の端のx
		public int DrawNumImage(Graphics g, int seb, string prefix, long num, string suffix, int x, int y, int space, int anchor)
		{
			// In C#, concatenating a null prefix or suffix yields the same text as an empty
			// string.
			return DrawNumString(g, seb, prefix + java.lang.JString.ValueOf(num) + suffix, x, y, space, anchor, 100);
		}

		public int DrawNumImage(Graphics g, int seb, long num, int x, int y, int space, int anchor)
		{
			return DrawNumString(g, seb, java.lang.JString.ValueOf(num), x, y, space, anchor, 100);
		}

		public int DrawNumImage(Graphics g, int seb, string text, int x, int y, int space, int anchor)
		{
			return DrawNumString(g, seb, text, x, y, space, anchor, 100);
		}

		public int DrawNumImageScale(Graphics g, int seb, string prefix, long num, string suffix, int x, int y, int space, int anchor, int scale)
		{
			return DrawNumString(g, seb, prefix + java.lang.JString.ValueOf(num) + suffix, x, y, space, anchor, scale);
		}

		// ドット(等倍)の数字画像
		public int DrawNumDotImage(Graphics g, int seb, string prefix, long num, string suffix, int x, int y, int space, int anchor)
		{
			// Produces the same result as DrawNumImage with the same arguments.
			return DrawNumImage(g, seb, prefix, num, suffix, x, y, space, anchor);
		}

		// 3桁区切り
		public int DrawNumConnmaImage(Graphics g, int seb, string prefix, long num, string suffix, int x, int y, int space, int anchor)
		{
			return DrawNumString(g, seb, prefix + CommaSeparate(num) + suffix, x, y, space, anchor, 100);
		}

		// 3桁区切り＋円
		public int DrawNumMoneyImage(Graphics g, int seb, string prefix, long num, string suffix, int x, int y, int space, int anchor)
		{
			return DrawNumString(g, seb, prefix + CommaSeparate(num) + NUM_YEN + suffix, x, y, space, anchor, 100);
		}

		// 符号つき(+/-)
		public int DrawNumImagePlusMinus(Graphics g, int seb, long num, string suffix, int x, int y, int space, int anchor)
		{
			// Non-negative numbers get NUM_PLUS in front, and negative ones get NUM_NO_SYMBOL,
			// leaving any sign to the number's own text.
			return DrawNumString(g, seb, (num >= 0 ? NUM_PLUS : NUM_NO_SYMBOL) + java.lang.JString.ValueOf(num) + suffix, x, y, space, anchor, 100);
		}

		// 文字列としても描く
		private int DrawNumString(Graphics g, int seb, string text, int x, int y, int space, int anchor, int scale)
		{
			// The text is first drawn as a plain string at the same anchor, then as images. Every
			// character occupies one cell the size of the seb's bounding rectangle, scaled by
			// scale percent, separated by space. The total width is therefore n*(w+space)-space.
			// For "1,234" with w=10 and space=2, that is 58, and anchor 2 starts it at x-29.
			g.DrawString(text, x, y, anchor);
			Seb s = resNum_.seb[seb];
			int[] rect = s.GetBoundingRect();
			int w = rect[2] * scale / 100;
			int h = rect[3] * scale / 100;
			int width = text.Length * (w + space) - space;
			int left = x;
			if ((anchor & 2) != 0)
			{
				left = x - width / 2;
			}
			else if ((anchor & 4) != 0)
			{
				left = x - width;
			}
			int top = y;
			if ((anchor & 32) != 0)
			{
				top = y - h / 2;
			}
			else if ((anchor & 64) != 0)
			{
				top = y - h;
			}
			int dx = left;
			for (int i = 0; i < text.Length; i++)
			{
				int frame = GetNumFrame(text[i]);
				if (frame != -1 && frame < s.GetMaxFrame())
				{
					if (scale == 100)
					{
						// Subtracting the bounding offsets places each frame's bounding box
						// top-left exactly at (dx, top).
						s.DrawFrame(g, dx - rect[0], top - rect[1], resNum_.img, frame, -1);
					}
					else
					{
						DrawSebScale2(g, dx - rect[0] * scale / 100, top - rect[1] * scale / 100, s, frame, scale);
					}
				}
				// The pen advances even for unmapped characters or frames beyond GetMaxFrame,
				// which leaves a blank cell.
				dx += w + space;
			}
			// A right-anchored call returns the left edge, and the others return the right edge.
			// For example, left anchor x=100 and width 58 return 158. Empty text has width -space.
			return (anchor & 4) != 0 ? left : left + width;
		}

		private static int GetNumFrame(char c)
		{
			// Digits map to frames 0–9 by character arithmetic ('7' gives 7). Listed symbols map
			// to their NUM_FRAME constants, and anything else returns -1 and is not drawn.
			if (c >= '0' && c <= '9')
			{
				return c - '0';
			}
			switch (c)
			{
			case ',': return NUM_FRAME_COMMA;
			case '.': return NUM_FRAME_DOT;
			case '+': return NUM_FRAME_PLUS;
			case '-': return NUM_FRAME_MINUS;
			case '円': return NUM_FRAME_YEN;
			case '人': return NUM_FRAME_NIN;
			case '%': return NUM_FRAME_PERCENT;
			case '個': return NUM_FRAME_KO;
			case '匹': return NUM_FRAME_HIKI;
			case '×': return NUM_FRAME_MUL;
			case '/': return NUM_FRAME_SLUSH;
			case '点': return NUM_FRAME_TEN;
			case '回': return NUM_FRAME_KAI;
			}
			return -1;
		}

		// 話し相手のキャラクター(talk_)を描く
		public void DrawCommonCharacter(Graphics g, int x, int y, int seb, int charaId)
		{
			// Looks up the character record by charaId and passes its stored height, body and two
			// accessories to DrawCharacter, with fixed arguments 0 and 100.
			data.Character chara = characters_[charaId];
			DrawCharacter(g, charaId, x, y, seb, 0, chara.height_, chara.body_, chara.accessory1_, chara.accessory2_, 100);
		}
	}
}
