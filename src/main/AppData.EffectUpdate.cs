/*
 * Queues and plays short frame-counted effects stored as int arrays in a Vector: each Add method
 * appends {kind, elapsed frame, wait, ...params}, DrawEffect paints every entry by kind relative
 * to the camera, and UpdateEffect advances them. Index 0 picks the kind, index 1 counts frames
 * shown and index 2 counts down a start delay, so the later indices mean different things for each
 * kind. UpdateEffect is meant to run once per frame on the same list: it first burns down the
 * delay, then steps the counter and removes the entry once it reaches that kind's end frame.
 * DrawEffect can cull against an optional rectangle, which is off when rectLeft is -1.
 */
using System;
using System.Linq;
using data;
using java.lang;
using java.util;
using kairo.unity.graph;
using kairo.unity.math;
using kairo.unity.ui;
using kairo.unity.util;
using main;
using surface;
using Attribute = System.Attribute;
using Environment = System.Environment;
using Thread = java.lang.Thread;

namespace main {
	public partial class AppData : SaveRecorder {

		/// <summary>
		/// Slot 7 is later drawn as the frame of resCom_ sprite 164: the icon rises 16 px, then
		/// flies to (tx,ty), and UpdateEffect drops it after 25 frames.
		/// </summary>
		public void AddEffectAttack(Vector effects,int sx,int sy,int tx,int ty,int paramId,int wait) {
			effects.AddElement(new int[] { 22,0,wait,sx,sy,tx,ty,paramId });
		}

		/// <summary>
		/// Draws num staggered sprites, one starting every 4 frames; UpdateEffect keeps the entry
		/// for (num + 1) * 10 frames, e.g. 40 frames for num 3.
		/// </summary>
		public void AddEffectTouhyou(Vector effects,int x,int y,int num,int wait) {
			effects.AddElement(new int[] { 23,0,wait,x,y,num });
		}

		/// <summary>
		/// Draws value as staggered digits followed by resTaikai_ sprite 26; sebId chooses the
		/// resNum_ digit sprite and so sets the glyph width.
		/// </summary>
		public void AddEFfectTaikaiCombo(Vector effects,int x,int y,int value,int sebId,int wait) {
			effects.AddElement(new int[] { 26,0,wait,x,y,value,sebId });
		}

		/// <summary>
		/// Appends to the shared effect_ list rather than a passed Vector. finish is the last array
		/// element, which UpdateEffect reads as the end frame; add of -1 suppresses the extra plus
		/// number.
		/// </summary>
		public void AddEffectSurplus(int x,int y,int value,int add = -1,int finish = 30,int wait = 0) {
			effect_.AddElement(new int[] { 16,0,wait,x,y,value,add,finish });
		}

		/// <summary>
		/// para becomes the frame of resCom_ sprite 164 and value the plus number drawn beside it;
		/// UpdateEffect ends it after 40 frames.
		/// </summary>
		public void AddEffectHumanParaUp(Vector effects,int x,int y,int para,int value,int wait) {
			effects.AddElement(new int[] { 18,0,wait,x,y,para,value });
		}

		/// <summary>
		/// Index 4 stores the animation's frame count at the time of adding, and UpdateEffect uses
		/// it as the end frame, so the frame index t stays within the animation.
		/// </summary>
		public void AddEffectTaikaiAnimation(Vector effects,int seb,int cx,int cy,int wait) {
			effects.AddElement(new int[] { 25,0,wait,seb,resCom_.seb[seb].GetMaxFrame(),cx,cy });
		}

		public void AddEffectHatakeIcon(Vector effects,int x,int y,int hatakedataid,int wait) {
			effects.AddElement(new int[] { 27,0,wait,x,y,hatakedataid });
		}

		/// <summary>
		/// Each layer of resCom_ sprite 116 trails the previous one by 3 frames while easing from
		/// source to target over 10 frames.
		/// </summary>
		public void AddEffectHatakeCamera(Vector effects,int sx,int sy,int tx,int ty,int hatakedataid,int wait) {
			effects.AddElement(new int[] { 28,0,wait,sx,sy,tx,ty,hatakedataid });
		}

		/// <summary>
		/// hatakedataid is drawn as the frame of resCom_ sprite 177, and num adds a multiplier
		/// number only when above 1.
		/// </summary>
		public void AddEffectGetSyashin(Vector effects,int x,int y,int hatakedataid,int num,int wait) {
			effects.AddElement(new int[] { 29,0,wait,x,y,hatakedataid,num });
		}

		/// <summary>
		/// Entries still in their start delay (index 2 above zero) are skipped by most kinds, but
		/// kinds 1, 3 and 4 draw regardless. Positions are world coordinates minus the camera; when
		/// rectLeft is not -1, a sprite whose box misses the rectangle is skipped with continue.
		/// </summary>
		public void DrawEffect(Graphics g,int camX,int camY,Vector effects,int rectLeft = -1,int rectTop = -1,int rectWidth = -1,int rectHeight = -1) {
			for(int i = 0;i < effects.Size();i++) {
				int[] d = (int[])effects.ElementAt(i);
				if(d[0] == 1) {
					int dx = d[3] - camX;
					int dy = d[4] - 12 - camY;
					int add = 0;
					int t = d[1];
					// Bounce: the offset eases from 0 to 6 over frames 0-4 and back to 0 over
					// frames 5-9, lifting the number by up to 6 px.
					if(t < 5) {
						add -= Graph.Easing(0,6,5,t,2);
					} else {
						add -= Graph.Easing(6,0,5,t - 5,2);
					}
					DrawNumMoneyImage(g,21,NUM_PLUS,d[5],string.Empty,dx,dy + 4 + add,0,2);
				} else if(d[0] == 3) {
					int dx = d[3] - camX;
					// The number drifts upward, its lift easing from 2 to 10 px over the first 4
					// frames.
					int dy = d[4] - Graph.Easing(2,10,4,d[1],100) - 2 - camY;
					DrawNumImagePlusMinus(g,d[6],d[5],string.Empty,dx,dy,0,2);
				} else if(d[0] == 4) {
					int dx = d[3] - camX;
					int dy = d[4] - camY;
					DrawFukidashi(g,dx,dy,d[5]);
				} else if(d[0] == 5) {
					if(d[2] > 0) {
						continue;
					}
					int frame = d[1];
					int seb = d[3];
					int dx = d[5] - camX;
					int dy = d[6] - camY;
					// ＤＬＣが未購入ならモーションを表示しない
					if(save_.ints[10] == 0 && seb == 60) {
						continue;
					}
					// 範囲チェック
					if(rectLeft != -1){
						// GetBRectSeb gives the box as left, top, width, height for the same
						// sprite, position and frame as the draw below, so culling matches what
						// DrawFrame would cover.
						int[] r = GetBRectSeb(resCom_.seb[seb],dx,dy,frame);
						if(!KairoMath.CheckHitRect(rectLeft,rectTop,rectWidth,rectHeight,r[0],r[1],r[2],r[3])) {
							continue;
						}
					}
					resCom_.seb[seb].DrawFrame(g,dx,dy,resCom_.img,frame,-1);
				} else if(d[0] == 6) {
					if(d[2] > 0) {
						continue;
					}
					int frame = d[1];
					int seb = d[3];
					int dx = d[5] - camX;
					int dy = d[6] - camY;
					// ＤＬＣが未購入ならモーションを表示しない
					if(save_.ints[10] == 0 && seb == 48) {
						continue;
					}
					// 範囲チェック
					if(rectLeft != -1){
						int[] r = GetBRectSeb(resGame_.seb[seb],dx,dy,frame);
						if(!KairoMath.CheckHitRect(rectLeft,rectTop,rectWidth,rectHeight,r[0],r[1],r[2],r[3])) {
							continue;
						}
					}
					DrawSebScale2(g,dx,dy,resGame_.seb[seb],frame,d[7],null,null,null);
				} else if(d[0] == 7) {
					if(d[2] > 0) {
						continue;
					}

					int width = 0;
					width += JString.ValueOf(d[4]).Length * 8;
					width += 8;

					int dx = d[3] - camX;
					// Rises with an offset easing from 2 to 20 px over 10 frames.
					int dy = d[4] - Graph.Easing(2,20,10,d[1],80) - 2 - camY;
					int val = d[5];
					int add = d[6];
					int fig = GetFig(val);

					int a = 255;
					if(d[1] < 10) {
						a = Graph.Easing(0,255,10,d[1],80);
					}

					int dy2 = dy;
					// While rankup_ exists, the vertical position comes from the bottom of the
					// game view minus rankup_'s height instead of the entry's own y, keeping the
					// same rising offset.
					if(rankup_ != null) {
						dy2 = GameView.GetInstance().GetGameHeight() - rankup_.GetHeight() + 35 - 4 - Graph.Easing(2,20,10,d[1],80) - 2 - camY;
					}
					// UpdateEffect gives kind 7 an end of int.MaxValue, so in practice
					// UpdateEffect never removes it.
					DrawNumImage(g,add,string.Empty,val,NUM_TEN,dx,dy2,0,34);
					if(a != 255) {
						g.SetRenderMode(RenderMode.NORMAL,255,0);
					}
				} else if(d[0] == 9) {
					if(d[2] > 0) {
						continue;
					}
					int t = d[1];
					int dx = d[3] - camX;
					int dy = d[4] - camY;
					int val = d[5];
					int seb = d[6];
					int fig = GetFig(val);
					int w = resNum_.seb[seb].GetBoundingRect()[2];
					// Centers the row on x: w is one glyph width from the digit sprite's bounding
					// rect, and the extra w shift makes room for the leading glyph.
					int x = dx - w * fig / 2;
					// "x75M"のように表示
					x -= w;
					// pm becomes 10^(fig - 1), the place value of the leading digit; e.g. with fig
					// 2, pm is 10, so 75 yields 7 and then 5 as val is reduced after each digit.
					int pm = 1;
					for(int j = 0;j < fig - 1;j++) {
						pm *= 10;
					}
					// Slots are a prefix glyph (frame 13), the digits, then a suffix glyph (frame
					// 16); slot j appears 2j frames after the effect starts, so glyphs pop in left
					// to right.
					for(int j = 0;j < fig + 2;j++) {
						if(t < ((j + 1) - 1) * 2) {
							continue;
						}
						int y = t - ((j + 1) - 1) * 2;
						int add = 0;
						// For its first 8 frames a glyph sits 1 px higher.
						if(y < 8) {
							add = -1;
						}
						int ext = Graph.Easing(100,100,4,y,0);
						int a = Graph.Easing(128,255,4,y,0);
						// Alpha rises from 128 to 255 over each glyph's first 4 frames; from frame
						// 30 the whole row fades to 0 over 6 frames, matching the end of 36 that
						// UpdateEffect sets for kinds 9 and 26.
						if(t >= 30) {
							a = Graph.Easing(255,0,6,t - 30,0);
						}
						// SCREEN blending is used only while a glyph is partly transparent, and
						// the mode is reset to NORMAL after each glyph so later drawing is
						// unaffected.
						if(a != 255) {
							g.SetRenderMode(RenderMode.SCREEN,a,255 - a);
						}
						if(j == 0) {
							DrawSebScale2(g,x - w * ext / 100 / 2,dy + add - 10 * ext / 100 / 2,resNum_.seb[seb],13,0,ext,null);
						} else if(j == fig + 2 - 1) {
							DrawSebScale2(g,x - w * ext / 100 / 2,dy + add - 10 * ext / 100 / 2,resNum_.seb[seb],16,0,ext,null);
						} else {
							int fg = val / pm;
							val = val - (fg * pm);
							pm /= 10;
							DrawNumImageScale(g,seb,string.Empty,fg,string.Empty,x,dy + add,0,34,ext);
						}
						if(a != 255) {
							g.SetRenderMode(RenderMode.NORMAL,255,0);
						}
						x += w;
					}

					// Frame 1 of resTaikai_ sprite 3 is drawn 16 px above the row's base line at
					// its center.
					resTaikai_.seb[3].DrawFrame(g,dx,dy - 12 - 4,resTaikai_.img,1,-1);
				} else if(d[0] == 12) {
					int t = d[1];
					int chipFrame = d[2];
					int camX2 = d[3] - camX;
					int camY2 = d[4] - camY;
					int touhyoUm = d[5];
					int frame = d[6];
					int sebId = d[7];
					if(chipFrame > 0) {
						continue;
					}
					// Base sprite: resCom_ sprite 166 when index 5 is 4, otherwise 165, drawn 16
					// px to the left with the frame stored at index 6.
					if(touhyoUm == 4) {
						int[] r2;
						bool draw = true;
						if(rectLeft != -1) {
							draw = false;
							r2 = GetBRectSeb(resCom_.seb[166],camX2 - 16,camY2,frame);
							if(KairoMath.CheckHitRect(rectLeft,rectTop,rectWidth,rectHeight,r2[0],r2[1],r2[2],r2[3])) {
								draw = true;
							}
						}
						if(draw) resCom_.seb[166].DrawFrame(g,camX2 - 16,camY2,resCom_.img,frame,-1);
					} else {
						int[] r2;
						bool draw = true;
						if(rectLeft != -1) {
							draw = false;
							r2 = GetBRectSeb(resCom_.seb[165],camX2 - 16,camY2,frame);
							if(KairoMath.CheckHitRect(rectLeft,rectTop,rectWidth,rectHeight,r2[0],r2[1],r2[2],r2[3])) {
								draw = true;
							}
						}
						if(draw) resCom_.seb[165].DrawFrame(g,camX2 - 16,camY2,resCom_.img,frame,-1);
					}
					bool drawA = true;
					if(rectLeft != -1) {
						drawA = false;
						// Sprite 108 loops by taking t modulo its frame count.
						var r2 = GetBRectSeb(resCom_.seb[108],camX2,camY2 + 4,t % resCom_.seb[108].GetMaxFrame());
						if(KairoMath.CheckHitRect(rectLeft,rectTop,rectWidth,rectHeight,r2[0],r2[1],r2[2],r2[3])) {
							drawA = true;
						}
					}
					if(drawA)
						resCom_.seb[108].DrawFrame(g,camX2,camY2 + 4,resCom_.img,t % resCom_.seb[108].GetMaxFrame(),-1);
					// resGame_ sprite 29 plays once: it is drawn only while t is below its frame
					// count and only when save_.ints[10] is non-zero, the same flag that hides
					// kind 5 and 6 sprites.
					if(save_.ints[10] != 0 && t < resGame_.seb[29].GetMaxFrame()) {
						bool draw = true;
						if(rectLeft != -1) {
							draw = false;
							var r2 = GetBRectSeb(resGame_.seb[29],camX2,camY2 + 8,t);
							if(KairoMath.CheckHitRect(rectLeft,rectTop,rectWidth,rectHeight,r2[0],r2[1],r2[2],r2[3])) {
								draw = true;
							}
						}
						if(draw) resGame_.seb[29].DrawFrame(g,camX2,camY2 + 8,resGame_.img,t,-1);
					}
				} else if(d[0] == 24) {
					int t = d[1];
					int chipFrame = d[2];
					int camX2 = d[3] - camX;
					int camY2 = d[4] - camY;
					int touhyoUm = d[5];
					int frame = d[6];
					int sebId = d[7];
					if(chipFrame > 0) {
						continue;
					}
					// The whole group rises, easing from 0 to -40 px over 20 frames; UpdateEffect
					// removes it at frame 40.
					camY2 += Graph.Easing(0,-40,20,t,80);
					if(touhyoUm == 4) {
						int[] r2;
						bool draw = true;
						if(rectLeft != -1) {
							draw = false;
							r2 = GetBRectSeb(resCom_.seb[166],camX2 - 16,camY2,frame);
							if(KairoMath.CheckHitRect(rectLeft,rectTop,rectWidth,rectHeight,r2[0],r2[1],r2[2],r2[3])) {
								draw = true;
							}
						}
						if(draw) resCom_.seb[166].DrawFrame(g,camX2 - 16,camY2,resCom_.img,frame,-1);
					} else {
						int[] r2;
						bool draw = true;
						if(rectLeft != -1) {
							draw = false;
							r2 = GetBRectSeb(resCom_.seb[165],camX2 - 16,camY2,frame);
							if(KairoMath.CheckHitRect(rectLeft,rectTop,rectWidth,rectHeight,r2[0],r2[1],r2[2],r2[3])) {
								draw = true;
							}
						}
						if(draw) resCom_.seb[165].DrawFrame(g,camX2 - 16,camY2,resCom_.img,frame,-1);
					}
					bool drawA = true;
					if(rectLeft != -1) {
						drawA = false;
						var r2 = GetBRectSeb(resCom_.seb[108],camX2,camY2 + 4,t % resCom_.seb[108].GetMaxFrame());
						if(KairoMath.CheckHitRect(rectLeft,rectTop,rectWidth,rectHeight,r2[0],r2[1],r2[2],r2[3])) {
							drawA = true;
						}
					}
					// Sprite 108 is drawn at frame 0 here, while the cull box above uses the
					// looping frame.
					if(drawA)
						resCom_.seb[108].DrawFrame(g,camX2,camY2 + 4,resCom_.img,0,-1);
				} else if(d[0] == 19) {
					int t = d[1];
					int chipFrame = d[2];
					int camX2 = d[3] - camX;
					int camY2 = d[4] - camY;
					int touhyoUm = d[5];
					int frame = d[6];
					int sebId = d[7];
					if(chipFrame > 0) {
						continue;
					}
					// Sprite 108 starts 23 px lower and eases up into place over 10 frames, while
					// the base sprite stays at camY2.
					int fy = camY2 + Graph.Easing(23,0,10,t,80);
					if(touhyoUm == 4) {
						int[] r2;
						bool draw = true;
						if(rectLeft != -1) {
							draw = false;
							r2 = GetBRectSeb(resCom_.seb[166],camX2 - 16,camY2,frame);
							if(KairoMath.CheckHitRect(rectLeft,rectTop,rectWidth,rectHeight,r2[0],r2[1],r2[2],r2[3])) {
								draw = true;
							}
						}
						if(draw) resCom_.seb[166].DrawFrame(g,camX2 - 16,camY2,resCom_.img,frame,-1);
					} else {
						int[] r2;
						bool draw = true;
						if(rectLeft != -1) {
							draw = false;
							r2 = GetBRectSeb(resCom_.seb[165],camX2 - 16,camY2,frame);
							if(KairoMath.CheckHitRect(rectLeft,rectTop,rectWidth,rectHeight,r2[0],r2[1],r2[2],r2[3])) {
								draw = true;
							}
						}
						if(draw) resCom_.seb[165].DrawFrame(g,camX2 - 16,camY2,resCom_.img,frame,-1);
					}
					// Its animation waits for arrival: step stays 0 for the first 10 frames and
					// then loops; e.g. t 15 gives step 5, taken modulo the frame count.
					int step = t - 10;
					if(step < 0) step = 0;
					step %= resCom_.seb[108].GetMaxFrame();
					bool drawA = true;
					if(rectLeft != -1) {
						drawA = false;
						var r2 = GetBRectSeb(resCom_.seb[108],camX2,fy + 4,step);
						if(KairoMath.CheckHitRect(rectLeft,rectTop,rectWidth,rectHeight,r2[0],r2[1],r2[2],r2[3])) {
							drawA = true;
						}
					}
					if(drawA)
						resCom_.seb[108].DrawFrame(g,camX2,fy + 4,resCom_.img,step,-1);
					if(save_.ints[10] != 0 && t < resGame_.seb[29].GetMaxFrame()) {
						bool draw = true;
						if(rectLeft != -1) {
							draw = false;
							var r2 = GetBRectSeb(resGame_.seb[29],camX2,camY2 + 8,t);
							if(KairoMath.CheckHitRect(rectLeft,rectTop,rectWidth,rectHeight,r2[0],r2[1],r2[2],r2[3])) {
								draw = true;
							}
						}
						if(draw) resGame_.seb[29].DrawFrame(g,camX2,camY2 + 8,resGame_.img,t,-1);
					}
				} else if(d[0] == 20) {
					int t = d[1];
					int chipFrame = d[2];
					int camX2 = d[3] - camX;
					int camY2 = d[4] - camY;
					int camX3 = d[5] - camX;
					int camY3 = d[6] - camY;
					int flag = d[7];
					int a = d[8];
					if(chipFrame > 0) {
						continue;
					}
					// Drawn only for t 0-20: the position moves linearly one twentieth of the way
					// per frame (from x 0 to 100 it is at 50 at t 10), truncated to whole pixels,
					// and raised by GetParabolaValue(24, 20, t).
					if(t <= 20) {
						float xadd = (camX3 - camX2) / 20.0f;
						float yadd = (camY3 - camY2) / 20.0f;
						float x = (int)(camX2 + xadd * t);
						float y = (int)(camY2 + yadd * t);
						float add = GetParabolaValue(24.0f,20,t);
						if(rectLeft != -1) {
							var r = GetBRectSeb(resCom_.seb[69],(int)x,(int)(y - add),3);
							if(!KairoMath.CheckHitRect(rectLeft,rectTop,rectWidth,rectHeight,r[0],r[1],r[2],r[3])) {
								continue;
							}
						}
						resCom_.seb[69].DrawFrame(g,x,y - add,resCom_.img,3,-1);
					}
				} else if(d[0] == 21) {
					int t = d[1];
					int chipFrame = d[2];
					int camX2 = d[3] - camX;
					int camY2 = d[4] - camY;
					int camX3 = d[5] - camX;
					int camY3 = d[6] - camY;
					int hatakeDataId = d[7];
					if(chipFrame > 0) {
						continue;
					}
					int dx = camX2;
					int dy = camY2;
					// Three phases: lift 12 px over frames 0-9, hold at 12 px for frames 10-19,
					// then from frame 20 move linearly toward the target by one fifth of the
					// distance per frame.
					if(t < 10) {
						dy = camY2 - Graph.Easing(0,12,10,t,80);
					} else if(t < 20) {
						dy = camY2 - 12;
					} else {
						int a = t - 20;
						// 投げ
						camY2 -= 12;
						float xadd = (camX3 - camX2) / 5.0f;
						float yadd = (camY3 - camY2) / 5.0f;
						dx = (int)(camX2 + xadd * a);
						dy = (int)(camY2 + yadd * a);
					}
					// An id of -1 draws frame 2 of resCom_ sprite 130; any other id draws that
					// hatakeData_ entry's icon, culled with an 18x18 box around its center.
					if(hatakeDataId == -1) {
						int[] r;
						if(rectLeft != -1) {
							r = GetBRectSeb(resCom_.seb[130],dx - 8,dy - 8,2);
							if(!KairoMath.CheckHitRect(rectLeft,rectTop,rectWidth,rectHeight,r[0],r[1],r[2],r[3])) {
								continue;
							}
						}
						resCom_.seb[130].DrawFrame(g,dx - 8,dy - 8,resCom_.img,2,-1);
					} else {
						if(rectLeft != -1 && !KairoMath.CheckHitRect(rectLeft,rectTop,rectWidth,rectHeight,dx - 9,dy - 9,18,18)) {
							continue;
						}
						DrawIconHatake(g,dx - 9,dy - 9,hatakeData_[hatakeDataId]);
					}
				} else if(d[0] == 13) {
					int t = d[1];
					int chipFrame = d[2];
					int camX2 = d[3] - camX;
					int camY2 = d[4] - camY;
					if(chipFrame > 0) {
						continue;
					}

					int add = Graph.Easing(1,18,8,t,80);
					int dy = camY2 + 9 - add / 2;
					if(rectLeft != -1) {
						var r = GetBRectSeb(resGame_.seb[22],camX2,camY2,t % resGame_.seb[22].GetMaxFrame());
						if(!KairoMath.CheckHitRect(rectLeft,rectTop,rectWidth,rectHeight,r[0],r[1],r[2],r[3])) {
							continue;
						}
					}
					// Loops resGame_ sprite 22 via t modulo its frame count; UpdateEffect ends it
					// at the frame stored in index 5.
					resGame_.seb[22].DrawFrame(g,camX2,camY2,resGame_.img,t % resGame_.seb[22].GetMaxFrame(),-1);
				} else if(d[0] == 27) {
					int t = d[1];
					int chipFrame = d[2];
					int camX2 = d[3] - camX;
					// Rises 16 px over the first 10 frames; UpdateEffect removes it at frame 20.
					int camY2 = d[4] - camY - Graph.Easing(0,16,10,t,80);
					int hatakeDataId = d[5];
					if(chipFrame > 0) {
						continue;
					}
					if(rectLeft != -1 && !KairoMath.CheckHitRect(rectLeft,rectTop,rectWidth,rectHeight,camX2 - 9,camY2,18,18)) {
						continue;
					}
					DrawIconHatake(g,camX2 - 9,camY2,hatakeData_[hatakeDataId]);
				} else if(d[0] == 29) {
					int t = d[1];
					int chipFrame = d[2];
					int camX2 = d[3] - camX;
					int camY2 = d[4] - camY - Graph.Easing(0,16,10,t,80);
					int syashinNum = d[5];
					int num = d[6];
					if(chipFrame > 0) {
						continue;
					}
					if(rectLeft != -1 && !KairoMath.CheckHitRect(rectLeft,rectTop,rectWidth,rectHeight,camX2 - 60,camY2 - 16,120,32)) {
						continue;
					}
					// Index 5 picks the frame of sprite 177; sprite 17 follows 19 px to the right,
					// and the multiplier number appears only for counts above 1.
					resCom_.seb[177].DrawFrame(g,camX2 - 23,camY2,resCom_.img,syashinNum,-1);
					resCom_.seb[17].DrawFrame(g,camX2 - 23 + 19,camY2 + 3 + 2,resCom_.img,0,-1);
					if(num > 1) {
						DrawNumImage(g,51,NUM_MUL,num,string.Empty,camX2 - 23 + 19 + 30,camY2 + 10,0,32);
					}
				} else if(d[0] == 28) {
					int t = d[1];
					int chipFrame = d[2];
					int camX2 = d[3] - camX;
					int camY2 = d[4] - camY;
					int camX3 = d[5] - camX;
					int camY3 = d[6] - camY;
					int hatakeDataId = d[7];
					if(chipFrame > 0) {
						continue;
					}
					if(t <= 20) {
						for(int layer = 0;layer < resCom_.seb[116].GetLayersNum();layer++) {
							float xadd = (camX3 - camX2) / 10.0f;
							float yadd = (camY3 - camY2) / 10.0f;
							// Each layer lags 3 frames behind the previous one, with t2 clamped to
							// 0-10; e.g. at t 7 layer 0 is at step 7, layer 1 at 4 and layer 2 at
							// 1.
							int t2 = t - layer * 3;
							if(t2 < 0) t2 = 0;
							if(t2 >= 10) t2 = 10;
							float x = Graph.Easing(camX2,camX3,10,t2,20);
							float y = Graph.Easing(camY2,camY3,10,t2,20);
							if(rectLeft != -1) {
								var r = GetBRectSeb(resCom_.seb[116],(int)x,(int)y,10 + t2,layer);
								if(!KairoMath.CheckHitRect(rectLeft,rectTop,rectWidth,rectHeight,r[0],r[1],r[2],r[3])) {
									// This continue skips only the current layer, not the whole
									// entry.
									continue;
								}
							}
							resCom_.seb[116].DrawFrame(g,x,y,resCom_.img,10 + t2,layer);
						}
					}
				} else if(d[0] == 18) {
					int t = d[1];
					int chipFrame = d[2];
					int camX2 = d[3] - camX;
					int camY2 = d[4] - camY - Graph.Easing(0,10,8,t,80);
					int num = d[5];
					int add = d[6];
					if(chipFrame > 0) {
						continue;
					}
					if(rectLeft != -1 && !KairoMath.CheckHitRect(rectLeft,rectTop,rectWidth,rectHeight,camX2 - 40,camY2 - 16,80,32)) {
						continue;
					}
					resCom_.seb[164].DrawFrame(g,camX2 - 27,camY2,resCom_.img,num,-1);
					DrawNumDotImage(g,21,NUM_PLUS,add,string.Empty,camX2 - 27 + 16,camY2 + 3,0,1);
					// From frame 8 an extra sprite appears, bobbing 1 px every 4 frames through t
					// / 4 % 2.
					if(t >= 8) {
						resCom_.seb[123].DrawFrame(g,camX2 - 27 + 16 + 27,camY2 + 1 - t / 4 % 2,resCom_.img,0,-1);
					}
				} else if(d[0] == 16) {
					if(d[2] > 0) {
						continue;
					}
					int t = d[1];
					int val = d[5];
					int add = d[6];

					int fig = GetFig(val);
					// The width is 12 px for the coin plus 8 px per digit; e.g. 3 digits give 36,
					// and dx moves left by half of that to center the row.
					int width = 12;
					width += fig * 8;

					int dx = d[3] - (width / 2) - camX;
					int dy = d[4] - camY;
					string str = CommaSeparate(val);
					int seb = 20;

					// 調整用
					dx -= 7;
					if(rectLeft != -1 && !KairoMath.CheckHitRect(rectLeft,rectTop,rectWidth,rectHeight,dx - 10,dy - 10,width + 20,20)) {
						continue;
					}

					// かいれつ分表示するための桁数
					int pm = 1;
					for(int j = 0;j < fig - 1;j++) {
						pm *= 10;
					}
					// Slot 0 is the coin animation (14 px step), then one 8 px digit per slot,
					// each slot starting 2 frames after the previous; pm > 0 stops the loop once
					// every place value is used.
					for(int j = 0;j < fig + 1 && pm > 0;j++) {
						int u = t - ((j + 1) - 1) * 2;
						int add2 = 0;
						// Later checks overwrite earlier ones, so any u from 0 to 5 ends at -1 (a
						// 1 px hop), while u below 0 or from 6 on leaves 0.
						if(u < 2) {
							add2 = -1;
						}
						if(u < 4) {
							add2 = -2;
						}
						if(u < 6) {
							add2 = -1;
						}
						if(u < 0) {
							add2 = 0;
						}
						if(j == 0) {
							resCom_.seb[RESCOM_SEB_COIN_ANIM].DrawFrame(g,dx,dy + add2 - 2,resCom_.img,t % resCom_.seb[RESCOM_SEB_COIN_ANIM].GetMaxFrame(),-1);
							dx += 14;
						} else {
							int fg = val / pm;
							val = val - (fg * pm);
							pm /= 10;
							DrawNumImage(g,seb,string.Empty,fg,string.Empty,dx,dy + add2,0,1);
							dx += 8;
						}
					}
					// The plus number goes after the last digit, only when add is not -1 and
					// save_.ints[10] is non-zero; it sits 1 px higher during the first 2 frames.
					if(add != -1 && save_.ints[10] != 0) {
						int addY = 0;
						if(t < 2) addY = -1;
						DrawNumImage(g,37,NUM_PLUS,add,string.Empty,dx,dy + 10 + 1 + addY,0,4);
					}
				} else if(d[0] == 22) {
					int t = d[1];
					int chipFrame = d[2];
					int camX2 = d[3] - camX;
					int camY2 = d[4] - camY;
					int camX3 = d[5] - camX;
					int camY3 = d[6] - camY;
					int num = d[7];
					if(chipFrame > 0) {
						continue;
					}
					int dx = camX2;
					int dy = camY2;
					// Rises 16 px over 10 frames and holds until frame 20, then eases to the
					// target over 5 frames; this kind has no cull check.
					if(t < 20) {
						dy = Graph.Easing(camY2,camY2 - 16,10,t,80);
					} else {
						dx = Graph.Easing(camX2,camX3,5,t - 20,0);
						dy = Graph.Easing(camY2 - 16,camY3,5,t - 20,0);
					}
					resCom_.seb[164].DrawFrame(g,dx,dy,resCom_.img,num,-1);
				} else if(d[0] == 23) {
					int t = d[1];
					int chipFrame = d[2];
					int camX2 = d[3] - camX;
					int camY2 = d[4] - camY;
					int num = d[5];
					if(chipFrame > 0) {
						continue;
					}
					for(int j = 0;j < num;j++) {
						// Sprite j starts 4j frames in and is shown while t2 is 0-20, rising 16 px
						// over 10 frames; its cull box uses the position at camY2.
						int t2 = t - j * 4;
						if(t2 < 0) {
							continue;
						}
						if(t2 > 20) {
							continue;
						}
						int y = Graph.Easing(camY2,camY2 - 16,10,t2,80);
						if(rectLeft != -1) {
							var r = GetBRectSeb(resCom_.seb[111],camX2,camY2,3);
							if(!KairoMath.CheckHitRect(rectLeft,rectTop,rectWidth,rectHeight,r[0],r[1],r[2],r[3])) {
								continue;
							}
						}
						resCom_.seb[111].DrawFrame(g,camX2,y,resCom_.img,3,-1);
					}
				} else if(d[0] == 25) {
					if(d[2] > 0) {
						continue;
					}
					int t = d[1];
					int seb = d[3];
					int camX2 = d[5] - camX;
					int camY2 = d[6] - camY;
					int dx = camX2;
					int dy = camY2;
					// t is the frame index; UpdateEffect ends the entry at the frame count stored
					// in index 4, so t stays in range.
					resTaikai_.seb[seb].DrawFrame(g,dx,dy,resTaikai_.img,t,-1);
				} else if(d[0] == 26) {
					if(d[2] > 0) {
						continue;
					}
					int t = d[1];
					int camX2 = d[3] - camX;
					int camY2 = d[4] - camY;
					int val = d[5];
					int seb = d[6];
					int fig = GetFig(val);
					int w = resNum_.seb[seb].GetBoundingRect()[2];
					// Centers the digits and shifts left by half the trailing glyph; digits fill
					// slots 0 to fig - 1, and slot fig draws resTaikai_ sprite 26 with the same
					// stagger and fade as kind 9.
					int x = camX2 - w * fig / 2;
					// "x75"のように表示
					x -= resTaikai_.seb[26].GetBoundingRect()[2] / 2;
					int pm = 1;
					for(int j = 0;j < fig - 1;j++) {
						pm *= 10;
					}
					for(int j = 0;j < fig + 1;j++) {
						if(t < ((j + 1) - 1) * 2) {
							continue;
						}
						int y = t - ((j + 1) - 1) * 2;
						int add = 0;
						if(y < 8) {
							add = -1;
						}
						int ext = Graph.Easing(100,100,4,y,0);
						int a = Graph.Easing(128,255,4,y,0);
						if(t >= 30) {
							a = Graph.Easing(255,0,6,t - 30,0);
						}
						if(a != 255) {
							g.SetRenderMode(RenderMode.SCREEN,a,255 - a);
						}
						if(j == fig) {
							DrawSebScale2(g,x - w / 2,camY2 + add - 10 * ext / 100 / 2,resTaikai_.seb[26],0,0,ext,null);
						} else {
							int fg = val / pm;
							val = val - (fg * pm);
							pm /= 10;
							DrawNumImageScale(g,seb,string.Empty,fg,string.Empty,x,camY2 + add,0,34,ext);
						}
						if(a != 255) {
							g.SetRenderMode(RenderMode.NORMAL,255,0);
						}
						x += w;
					}
				}
			}
		}

		/// <summary>
		/// Walks the list from the end so RemoveElementAt(i) does not shift entries not yet
		/// visited. flag is a bit mask of kinds: only entries whose kind bit is set advance, e.g.
		/// flag 1 &lt;&lt; 16 steps only kind 16 entries. A null list is ignored.
		/// </summary>
		public void UpdateEffect(int flag,Vector effects) {
			if(effects == null) {
				return;
			}
			for(int i = effects.Size() - 1;i >= 0;i--) {
				int[] d = (int[])effects.ElementAt(i);
				if((flag & (1 << d[0])) == 0) {
					continue;
				}
				// An entry in its start delay only has the delay counted down; its frame counter
				// starts moving on the first update after the delay reaches 0.
				if(d[2] > 0) {
					d[2]--;
				} else {
					// End frame per kind, 30 by default, which kinds 1 and 3 use; kind 16 reads
					// its last element, kind 13 reads index 5, and kind 23 scales with its sprite
					// count.
					int end = 30;
					if(d[0] == 4) {
						end = 30;
					} else if(d[0] == 16) {
						end = d[d.Length - 1];
					} else if(d[0] == 7) {
						end = int.MaxValue;
					} else if(d[0] == 9 || d[0] == 26) {
						end = 36;
					} else if(d[0] == 12) {
						end = 48;
					} else if(d[0] == 24) {
						end = 40;
					} else if(d[0] == 13) {
						end = d[5];
					} else if(d[0] == 27) {
						end = 20;
					} else if(d[0] == 29) {
						end = 30;
					} else if(d[0] == 18) {
						end = 40;
					} else if(d[0] == 19) {
						end = 40;
					} else if(d[0] == 20) {
						end = 20;
					} else if(d[0] == 21) {
						end = 25;
					} else if(d[0] == 22) {
						end = 25;
					} else if(d[0] == 23) {
						end = (d[5] + 1) * 10;
					} else if(d[0] == 28) {
						end = 20;
					}
					// For kinds 5, 6 and 25 the end comes from index 4, whatever the chain above
					// chose.
					if(d[0] == 5 || d[0] == 6 || d[0] == 25) {
						end = d[4];
					}
					d[1]++;
					// The counter increments before the check, so an entry with end 30 stays in
					// the list only while t is 0 to 29.
					if(d[1] >= end) {
						effects.RemoveElementAt(i);
					}
				}
			}
		}

		/// <summary>
		/// Returns GetItemList with argument 32; GetCharacterItemList below uses 16.
		/// </summary>
		public Vector GetMapChipItemList() {
			return GetItemList(32);
		}

		public Vector GetCharacterItemList() {
			return GetItemList(16);
		}
	}
}
