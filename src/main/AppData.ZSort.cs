/*
 * Keeps per-list buffers of draw requests and draws them in depth order. InsertGameObject appends
 * an 11-int row to a list, Zsort orders that list's rows by the sort key in field 2, and
 * DrawZSortObjects walks the sorted rows and sends each one to the drawing routine for its type.
 * The same key is passed to the mesh manager as depth before each draw. Clearing only resets
 * counts, so rows stay allocated and are reused by later inserts. Human removal and the visit
 * animation drawn inside a building's frame live here too.
 */
using java.util;
using kairo.unity.graph;
using kairo.unity.graphics;
using kairo.unity.ui;
using kairo.unity.util;
using System;
using data;
using game;

namespace main {
	public partial class AppData : SaveRecorder {
		/// <summary>
		/// Any game-form reference to the removed human is dropped first, so focus, tracking and
		/// the caught-human slot no longer point at it.
		/// </summary>
		public void RemoveHuman(Human human) {
			if(frmGame_.focus_ == human) {
				frmGame_.focus_ = null;
				frmGame_.trackingFocus_ = false;
			}
			if(frmGame_.catchHuman_ == human) {
				frmGame_.catchHuman_ = null;
				// ChangeState is called only when the form is not already in state 0.
				if(frmGame_.state_ != 0) {
					frmGame_.ChangeState(0);
				}
			}
			humans_.RemoveElement(human);
		}

		/// <summary>
		/// Lists 0 through 3 are reset. Each row array stays allocated and is overwritten by the
		/// next insert.
		/// </summary>
		public void ClearZSortObjects() {
			for(int i = 0;i < 4;i++) {
				gameObjectSize_[i] = 0;
			}
		}

		public void ClearZSortObjects(int listId) {
			gameObjectSize_[listId] = 0;
		}

		/// <summary>
		/// Flag defaults to 0 and layer to -1. The chained overload then adds alpha 255 and scale
		/// 100.
		/// </summary>
		public void InsertGameObject(int zlist, int type, int id, int depth, int seb, int frame, int x, int y) {
			InsertGameObject(zlist, type, id, depth, seb, frame, x, y, 0, -1);
		}

		public void InsertGameObject(int zlist, int type, int id, int depth, int seb, int frame, int x, int y, int flag) {
			InsertGameObject(zlist, type, id, depth, seb, frame, x, y, flag, -1, 255, 100);
		}

		public void InsertGameObject(int zlist, int type, int id, int depth, int seb, int frame, int x, int y, int flag, int layer) {
			InsertGameObject(zlist, type, id, depth, seb, frame, x, y, flag, layer, 255, 100);
		}

		/// <summary>
		/// Row layout: 0 type, 1 id, 2 sort key, 3 seb, 4 frame, 5 x, 6 y, 7 flag, 8 layer, 9
		/// alpha, 10 scale. DrawZSortObjects reads the fields in this order.
		/// </summary>
		public void InsertGameObject(int zlist, int type, int id, int depth, int seb, int frame, int x, int y, int flag, int layer, int alpha, int scale = 100) {
			int[][] objs = gameObjects_[zlist];
			int size = gameObjectSize_[zlist];
			// When the count reaches capacity, the list grows by 100. Existing row references are
			// copied, and each new slot gets a fresh 11-int row; for example, capacity 100 with
			// size 100 becomes 200.
			if(objs.Length <= size) {
				int[][] tmp = new int[objs.Length + 100][];
				for(int i = 0;i < objs.Length;i++) {
					tmp[i] = objs[i];
				}
				for(int i = objs.Length;i < tmp.Length;i++) {
					tmp[i] = new int[11];
				}
				gameObjects_[zlist] = objs = tmp;
			}
			int[] obj = objs[size];
			obj[0] = type;
			obj[1] = id;
			// The sort key is depth times 10, plus 1 for every type except 8, 9 and 12. At depth
			// 3, type 9 gets key 30 and type 1 gets 31, so chips and vehicles sort before other
			// objects at the same depth. A one-step depth difference always outweighs the +1.
			obj[2] = depth * 10;
			if(type != 9 && type != 8 && type != 12) {
				obj[2] += 1;
			}
			obj[3] = seb;
			obj[4] = frame;
			obj[5] = x;
			obj[6] = y;
			obj[7] = flag;
			obj[8] = layer;
			obj[9] = alpha;
			obj[10] = scale;
			// The count is raised only after the row is filled, so the row becomes part of the
			// list only once it is complete.
			gameObjectSize_[zlist]++;
			return;
		}

		public void Zsort(int zlist) {
			Zsort(zlist, true);
		}

		/// <summary>
		/// An empty list returns at once. The non-quick path is a bubble sort that walks from the
		/// end and swaps adjacent rows only when the later key is strictly smaller, so rows with
		/// equal keys keep their insertion order. The quick path gives no such guarantee.
		/// </summary>
		public void Zsort(int zlist, bool quick) {
			if(gameObjectSize_[zlist] <= 0) {
				return;
			}
			if(quick) {
				QuickSort(gameObjects_[zlist], 0, gameObjectSize_[zlist] - 1);
			} else {
				int[][] objs = gameObjects_[zlist];
				int size = gameObjectSize_[zlist];
				for(int i = 0;i < size - 1;i++) {
					for(int j = size - 1;j > i;j--) {
						if(objs[j][2] < objs[j - 1][2]) {
							int[] tmp = objs[j];
							objs[j] = objs[j - 1];
							objs[j - 1] = tmp;
						}
					}
				}
			}
		}

		/// <summary>
		/// int.MaxValue sets every bit from 0 to 30, so every type is drawn.
		/// </summary>
		public void DrawZSortObjects(Graphics g, int zlist) {
			DrawZSortObjects(g, zlist, int.MaxValue);
		}

		/// <summary>
		/// A row is drawn only if the bit for its type is set in typeBits. Each row runs inside its
		/// own try, so a failing row is logged and the loop moves on to the next one.
		/// </summary>
		public void DrawZSortObjects(Graphics g, int zlist, int typeBits) {
			Human h = null;
			Character chara = null;
			int listSize = gameObjectSize_[zlist];
			int[][] list = gameObjects_[zlist];
			MeshManager mm = g.GetMeshManager();
			for(int i = 0;i < listSize;i++) {
				int[] obj = list[i];
				// Flag bit 16 selects render mode 0 with the row's alpha field. This mode is
				// restored to full opacity after the draw.
				bool useLimitRange = (obj[7] & 16) != 0;
				int kind = obj[0];
				if(!BitUtil.Check(typeBits, 1 << kind)) {
					continue;
				}
				mm.SetDepth(obj[2], false);
				try {
					switch(kind) {
						case 0:
							if(!BitUtil.Check(typeBits, 1 << kind)) {
								break;
							}
							DrawFukidashi(g, obj[5], obj[6], obj[4]);
							break;
						case 12:
							if(!BitUtil.Check(typeBits, 1 << kind)) {
								break;
							}
							h = null;
							// The id is bounds-checked here, so an out-of-range index just leaves
							// the vehicle fully opaque.
							if(obj[1] >= 0 && obj[1] < humans_.Size()) {
								h = humans_.ElementAt(obj[1]);
							}
							int alphaVehicle = 255;
							if(h != null) {
								// 393216 is 131072 plus 262144. The fade applies only when
								// save_.ints[10] is nonzero and the first script entry has type 0.
								// Alpha then comes from Graph.Easing over 48, driven by the gap
								// between that entry's param[2] and y: 131072 eases 255 down to 0,
								// and 262144 eases 0 up to 255. A group member with groupType_ 1
								// uses its owner's flags, script and y.
								if(BitUtil.Check(h.flag_, 393216)) {
									if(save_.ints[10] != 0 && ((Vector<object>)h.script_).Size() > 0) {
										int[] param = h.GetFirstScript();
										if(param[0] == 0) {
											if(BitUtil.Check(h.flag_, 131072)) {
												alphaVehicle = Graph.Easing(255, 0, 48, param[2] - (int)h.y_, 0);
											}
											if(BitUtil.Check(h.flag_, 262144)) {
												alphaVehicle = Graph.Easing(0, 255, 48, (int)h.y_ - param[2], 0);
											}
										}
									}
								} else if(h.groupType_ == 1 && h.groupOwner_ != null && save_.ints[10] != 0 && ((Vector<object>)h.groupOwner_.script_).Size() > 0) {
									int[] param = h.groupOwner_.GetFirstScript();
									if(param[0] == 0) {
										if(BitUtil.Check(h.groupOwner_.flag_, 131072)) {
											alphaVehicle = Graph.Easing(255, 0, 48, param[2] - (int)h.groupOwner_.y_, 0);
										}
										if(BitUtil.Check(h.groupOwner_.flag_, 262144)) {
											alphaVehicle = Graph.Easing(0, 255, 48, (int)h.groupOwner_.y_ - param[2], 0);
										}
									}
								}
							}
							// Blending is switched on only for a partial alpha and is reset to
							// mode 0 afterwards, so later rows draw opaque.
							if(alphaVehicle != 255) {
								g.SetRenderMode(1, alphaVehicle, 255 - alphaVehicle);
							}
							DrawVehicle(g, obj[5], obj[6], obj[3], obj[4]);
							if(alphaVehicle != 255) {
								g.SetRenderMode(0, 255, 0);
							}
							break;
						case 19:
							if(!BitUtil.Check(typeBits, 1 << kind)) {
								break;
							}
							Vector<Matrix> matrix = null;
							// A layer field other than -1 or 0 is treated as a rotation. The
							// position moves into a translate matrix, so the row's x and y are
							// zeroed before the draw.
							if(obj[8] != -1 && obj[8] != 0) {
								matrix = new Vector<Matrix>();
								matrix.AddElement(Matrix.Translate(obj[5], obj[6]));
								matrix.AddElement(Matrix.Rotate(obj[8], 0, 0));
								obj[5] = 0;
								obj[6] = 0;
							}
							characters_[obj[1]].Draw(g, obj[5], obj[6], obj[3], obj[4], characters_[obj[1]].height_, characters_[obj[1]].body_, obj[9], -1, -1, 100, matrix);
							// The local matrix is cleared for any layer other than -1, including
							// 0.
							if(obj[8] != -1) {
								g.ClearLocalMatrix();
							}
							break;
						case 1:
							if(!BitUtil.Check(typeBits, 1 << kind)) {
								break;
							}
							h = humans_.ElementAt(obj[1]);
							chara = h.GetCharacter();
							int alpha = 255;
							if(h != null) {
								// A group member takes its fade from the owner's script and flags,
								// with easing over 48. Other humans use their own script, with
								// easing over 12.
								if(h.groupType_ == 1 && h.groupOwner_ != null) {
									if(save_.ints[10] != 0 && ((Vector<object>)h.groupOwner_.script_).Size() > 0) {
										int[] param = h.groupOwner_.GetFirstScript();
										if(param[0] == 0) {
											if(BitUtil.Check(h.groupOwner_.flag_, 131072)) {
												alpha = Graph.Easing(255, 0, 48, param[2] - (int)h.y_, 0);
											}
											if(BitUtil.Check(h.groupOwner_.flag_, 262144)) {
												alpha = Graph.Easing(0, 255, 48, (int)h.y_ - param[2], 0);
											}
										}
									}
								} else {
									if(BitUtil.Check(h.flag_, 393216)) {
										if(save_.ints[10] != 0 && ((Vector<object>)h.script_).Size() > 0) {
											int[] param = h.GetFirstScript();
											if(param[0] == 0) {
												if(BitUtil.Check(h.flag_, 131072)) {
													alpha = Graph.Easing(255, 0, 12, param[2] - (int)h.y_, 0);
												}
												if(BitUtil.Check(h.flag_, 262144)) {
													alpha = Graph.Easing(0, 255, 12, param[2] - (int)h.y_, 0);
												}
											}
										}
									}
								}
							}
							if(useLimitRange) {
								g.SetRenderMode(0, obj[9], 0);
							}
							if(alpha != 255) {
								g.SetRenderMode(1, alpha, 255 - alpha);
							}
							h.DrawHumanScale(g, obj[5], obj[6], obj[3], obj[4]);
							if(alpha != 255) {
								g.SetRenderMode(0, 255, 0);
							}
							if(useLimitRange) {
								g.SetRenderMode(0, 255, 0);
							}
							// While touch ranges are shown, the script path of a human without a
							// group owner is drawn. Type-0 entries are drawn as red segments and
							// type-1 entries as blue ones, chained from the human's position and
							// shifted by the gap between the drawn and actual position. A 32x32
							// box is then drawn with its bottom centre at the drawn point.
							if(surface.GamePad.GetInstance().visibleTouchRange_ && h.groupOwner_ == null) {
								float ox = h.x_;
								float oy = h.y_;
								float dx = obj[5] - h.x_;
								float dy = obj[6] - h.y_;
								for(int j = 0;j < ((Vector<object>)h.script_).Size();j++) {
									int[] param = (int[])((Vector<object>)h.script_).ElementAt(j);
									if(param[0] == 0) {
										g.SetColor(COLOR_RED);
										g.DrawLine(ox + dx, oy + dy, param[1] + dx, param[2] + dy, 1);
										ox = param[1];
										oy = param[2];
									} else if(param[0] == 1) {
										g.SetColor(COLOR_BLUE);
										g.DrawLine(ox + dx, oy + dy, param[1] + dx, param[2] + dy, 1);
										ox = param[1];
										oy = param[2];
									}
								}
								g.SetColor(COLOR_RED);
								g.DrawRect2(obj[5] - 16, obj[6] - 32, 32, 32);
							}
							break;
						case 9:
							if(!BitUtil.Check(typeBits, 1 << kind)) {
								break;
							}
							Seb seb = resChip_.seb[obj[3]];
							// A positive alpha without bit 16 blends with the inverse weight; for
							// example, alpha 100 gives weights 100 and 155.
							if(useLimitRange) {
								g.SetRenderMode(0, obj[9], 0);
							} else if(obj[9] > 0) {
								g.SetRenderMode(1, obj[9], 255 - obj[9]);
							}
							// With layer -1, the frame is drawn one sprite index at a time,
							// skipping sprites whose field 1 is negative. Otherwise only the given
							// layer is drawn.
							if(obj[8] == -1) {
								int[][] sprites = resChip_.seb[obj[3]].GetSprites(obj[4]);
								for(int j = 0;j < sprites.Length;j++) {
									if(sprites[j][1] < 0) {
										continue;
									}
									resChip_.seb[obj[3]].DrawFrame(g, obj[5], obj[6], imgChip_, obj[4], j);
								}
							} else {
								seb.DrawFrame(g, obj[5], obj[6], imgChip_, obj[4], obj[8]);
							}
							if(useLimitRange || obj[9] > 0) {
								g.SetRenderMode(0, 255, 0);
							}
							break;
						case 5:
							if(!BitUtil.Check(typeBits, 1 << kind)) {
								break;
							}
							// An id of -1 suppresses the lantern.
							if(obj[1] != -1) {
								DrawLantern(g, obj[5], obj[6], obj[3], obj[4]);
							}
							break;
						case 3:
							if(!BitUtil.Check(typeBits, 1 << kind)) {
								break;
							}
							if(useLimitRange) {
								g.SetRenderMode(0, obj[9], 0);
							}
							if(obj[8] == -1) {
								resGame_.seb[obj[3]].DrawFrame(g, obj[5], obj[6], resGame_.img, obj[4], -1);
							} else {
								resGame_.seb[obj[3]].DrawFrame(g, obj[5], obj[6], resGame_.img, obj[4], obj[8]);
							}
							if(useLimitRange) {
								g.SetRenderMode(0, 255, 0);
							}
							break;
						case 4:
							if(!BitUtil.Check(typeBits, 1 << kind)) {
								break;
							}
							if(useLimitRange) {
								g.SetRenderMode(0, obj[9], 0);
							}
							// Scale 100 uses the plain frame draw. Any other scale goes through
							// DrawSebScale2, with the layer overload used only when a layer is
							// set.
							if(obj[10] == 100) {
								if(obj[8] == -1) {
									resCom_.seb[obj[3]].DrawFrame(g, obj[5], obj[6], resCom_.img, obj[4], -1);
								} else {
									resCom_.seb[obj[3]].DrawFrame(g, obj[5], obj[6], resCom_.img, obj[4], obj[8]);
								}
							} else {
								if(obj[8] != -1) {
									DrawSebScale2(g, obj[5], obj[6], resCom_.seb[obj[3]], obj[4], obj[8], obj[10], null);
								} else {
									DrawSebScale2(g, obj[5], obj[6], resCom_.seb[obj[3]], obj[4], obj[10], null, null, null);
								}
							}
							if(useLimitRange) {
								g.SetRenderMode(0, 255, 0);
							}
							break;
						case 15:
							if(!BitUtil.Check(typeBits, 1 << kind)) {
								break;
							}
							if(useLimitRange) {
								g.SetRenderMode(0, obj[9], 0);
							}
							// Unlike type 4, this type always uses the scaled draw, even at scale
							// 100.
							if(obj[8] != -1) {
								DrawSebScale2(g, obj[5], obj[6], resCom_.seb[obj[3]], obj[4], obj[8], obj[10], null);
							} else {
								DrawSebScale2(g, obj[5], obj[6], resCom_.seb[obj[3]], obj[4], obj[10], null, null, null);
							}
							if(useLimitRange) {
								g.SetRenderMode(0, 255, 0);
							}
							break;
						case 14:
							if(!BitUtil.Check(typeBits, 1 << kind)) {
								break;
							}
							// The id packs map cell coordinates as y*100 + x. For example, 1207
							// gives x 7 and y 12, which index the current map's chip grid.
							int tmpv = obj[1];
							int x = tmpv % 100;
							tmpv /= 100;
							int y = tmpv % 100;
							Building b = scene_.GetCurrentMap().mapchips_[y][x].GetBuilding();
							DrawVisitAnim(g, obj[5], obj[6], b, true);
							break;
						case 6:
							if(!BitUtil.Check(typeBits, 1 << kind)) {
								break;
							}
							break;
						case 16:
							if(!BitUtil.Check(typeBits, 1 << kind)) {
								break;
							}
							DrawNumImage(g, obj[3], String.Empty, obj[4], String.Empty, obj[5], obj[6], 0, obj[1]);
							break;
						case 8:
							if(!BitUtil.Check(typeBits, 1 << kind)) {
								break;
							}
							resChip_.seb[obj[3]].DrawFrame(g, obj[5], obj[6], imgChip_, obj[4], -1);
							break;
						case 23:
							if(!BitUtil.Check(typeBits, 1 << kind)) {
								break;
							}
							DrawGauge00(g, obj[5], obj[6], obj[4], obj[3], 1);
							break;
						case 10:
							if(!BitUtil.Check(typeBits, 1 << kind)) {
								break;
							}
							// The id packs the added amount times 10000 plus the current amount.
							// For example, 30045 gives exp_add 3 and exp 45. The seb field chooses
							// the gauge style.
							int exp_add = obj[1] / 10000;
							int exp = obj[1] % 10000;
							if(obj[3] == 115) {
								DrawGauge00(g, obj[5], obj[6], exp, exp_add, obj[4]);
							} else if(obj[3] == 55) {
								DrawGauge01(g, obj[5], obj[6], exp, exp_add, obj[4]);
							} else if(obj[3] == 47) {
								DrawGauge01s(g, obj[5], obj[6], exp, exp_add, obj[4]);
							} else if(obj[3] == RESCOM_SEB_GAUGE_MANZOKU00) {
								// For this gauge the frame field holds a human index, and the
								// packed values are replaced by that character's category exp and
								// next exp. addParameterType_ 1 draws a full 100/100 gauge.
								h = humans_.ElementAt(obj[4]);
								chara = h.GetCharacter();
								CharaCategoryData cc = chara.GetCharaCategory();
								exp_add = cc.GetNextExp();
								exp = cc.exp_;
								if(h.addParameterType_ == 1) {
									DrawGaugeManzoku(g, obj[5], obj[6], 100, 100);
								} else {
									DrawGaugeManzoku(g, obj[5], obj[6], exp, exp_add);
									int af = h.addParameterFrame_;
									if(af < 10000) {
										// One icon is drawn per 5 frames elapsed, each starting 5
										// frames after the previous one, and only while its step
										// af1 is between 0 and 12. For example, af 12 gives steps
										// 10 and 5. Each icon moves in 13 steps from the source
										// point to the gauge along a parabola of height 24.
										for(int j = 0;j < (af / 5);j++) {
											int af1 = af - j * 5 - 2;
											if(af1 < 0 || af1 > 12) {
												continue;
											}
											int affx = h.addParameterFromX_;
											int affy = h.addParameterFromY_ - 12;
											int affx1 = obj[5];
											int affy1 = obj[6] - 12;
											float dxf = (affx1 - affx) / 13f;
											float dyf = (affy1 - affy) / 13f;
											float affxf = (int)(affx + dxf * af1);
											float affyf = (int)(affy + dyf * af1);
											float aff_offy = GetParabolaValue(24, 13, af1);
											resCom_.seb[RESCOM_SEB_GAUGE_MANZOKU00 - 1].DrawFrame(g, affxf, affyf - aff_offy, resCom_.img, 0, -1);
										}
									}
								}
								// Frame values of 10000 and above show a rising icon and a plus
								// number, eased from 0 to -10 offset over 8 frames.
								if(h.addParameterFrame_ >= 10000) {
									int yoff = Graph.Easing(0, -10, 8, h.addParameterFrame_ - 10000, 80);
									resCom_.seb[RESCOM_SEB_GAUGE_MANZOKU00 - 1].DrawFrame(g, obj[5] - 5, obj[6] + h.headOffY_ + yoff, resCom_.img, 0, -1);
									DrawNumImage(g, 37, NUM_PLUS, h.addParameterValue2_, String.Empty, obj[5] - 10 + 10, obj[6] + h.headOffY_ + yoff + 1, 0, 1);
								}
							}
							break;
						case 22:
							if(!BitUtil.Check(typeBits, 1 << kind)) {
								break;
							}
							// Uses the same y*100 + x packing. Nothing is drawn unless the cell's
							// building has farm data. The number shifts 5 pixels right when isSC()
							// is true.
							tmpv = obj[1];
							x = tmpv % 100;
							tmpv /= 100;
							y = tmpv % 100;
							Building build = scene_.GetCurrentMap().mapchips_[y][x].GetBuilding();
							if(build != null && build.hatake_ != null) {
								DrawIconHatake(g, obj[5] - 25, obj[6] - 18, build.hatake_.data_);
								resCom_.seb[32].DrawFrame(g, obj[5] - 7, obj[6] - 18, resCom_.img, 0, -1);
								DrawNumImage(g, 38, NUM_PLUS, obj[4], String.Empty, obj[5] - 7 + 18 + 1 + (isSC() ? 5 : 0), obj[6] - 8, 0, 65);
								DrawFillGaugeBar(g, obj[5] - 7, obj[6] - 8, 34, 8, build.GetHatakeData().exp_, build.GetHatakeData().GetNextExp(), COLOR_WHITE, COLOR_BLUE, COLOR_BLACK);
							}
							break;
						case 25:
							if(!BitUtil.Check(typeBits, 1 << kind)) {
								break;
							}
							if(useLimitRange) {
								g.SetRenderMode(0, obj[9], 0);
							} else if(obj[9] > 0) {
								g.SetRenderMode(1, obj[9], 255 - obj[9]);
							}
							DrawIconHatake(g, obj[5], obj[6], hatakeData_[obj[1]]);
							if(useLimitRange || obj[9] > 0) {
								g.SetRenderMode(0, 255, 0);
							}
							break;
						case 24:
							// This case has no bit check of its own and relies on the check at the
							// top of the loop.
							resTaikai_.seb[obj[3]].DrawFrame(g, obj[5], obj[6], resTaikai_.img, obj[4], -1);
							break;
					}
				} catch(Exception et) {
					// The id is decoded as map coordinates only for the log line. That line is
					// printed only when Config.PRINT is set, and lists kind, x, y, seb, frame and
					// layer.
					int tmpv = obj[1];
					int x = tmpv % 100;
					tmpv /= 100;
					int y = tmpv % 100;
					Log.Info(et);
					if(kairo.common.cfg.Config.PRINT) {
						Log.Info("@\t" + kind + "\t\t" + x + "\t" + y + "\t" + obj[3] + "\t" + obj[4] + "\t" + obj[8], null);
					}
				}
			}
		}

		public void DrawVisitAnim(Graphics g, int x, int y, Building building, bool waku) {
			VisitAnimeData visitAnime = null;
			// Which visit animation is used depends on the resident's state: state 4 uses entry 2
			// and state 34 uses entry 3.
			Human owner = building.GetHomeResident();
			if(owner != null) {
				if(owner.state_ == 4) {
					visitAnime = visitAnimeData_[2];
				} else if(owner.state_ == 34) {
					visitAnime = visitAnimeData_[3];
				}
			}
			int sebBack = visitAnime.sebBack_;
			int sebObject = visitAnime.sebObject_;
			int sebHuman = visitAnime.sebHuman_;
			// With waku the whole back frame is drawn. Otherwise only layer 4 of it is drawn.
			if(waku) {
				resGame_.seb[sebBack].DrawFrame(g, x, y, resGame_.img, 0, -1);
			} else {
				resGame_.seb[sebBack].DrawFrame(g, x, y, resGame_.img, 0, 4);
			}
			// Sprite 4 of frame 0 of the back seb supplies the clip window: fields 6 and 7 are the
			// offset, and fields 4 and 5 are the size.
			int[] def = resGame_.seb[sebBack].GetSprite(0, 4);
			int cx = x + def[6];
			int cy = y + def[7];
			int cw = def[4];
			int ch = def[5];
			if(sebObject != -1) {
				int maxFrame = resGame_.seb[sebObject].GetMaxFrame();
				// Both branches draw the same animation. A resident in state 4 also gets a stamina
				// gauge 23 pixels above.
				if(owner != null && owner.state_ == 4) {
					DrawVisitAnim(g, x, y, visitAnime, sebObject, sebHuman, maxFrame, owner, building, -1, cx, cy, cw, ch);
					DrawPowerGauge(g, x, y - 23, owner.GetStamina(), owner.GetStaminaLimit());
				} else {
					DrawVisitAnim(g, x, y, visitAnime, sebObject, sebHuman, maxFrame, owner, building, -1, cx, cy, cw, ch);
				}
			}
		}

		/// <summary>
		/// Object layers 4 to 6 are drawn clipped behind the character. The character is then drawn
		/// with the clip rectangle passed to it as an array. Layers 8 to 11 are drawn in front only
		/// when h is the resident. The character's anchor is sprite 7 for a visitor and sprite 12
		/// for the resident.
		/// </summary>
		public void DrawVisitAnim(Graphics g, int x, int y, VisitAnimeData anime, int sebObject, int sebChara, int maxFrame, Human h, Building building, int overwrite_icon, int cu, int cv, int cw, int ch) {
			ResourceManager ress = GetBodyResource(h.GetCharacter().id_);
			int lay_4 = 4;
			int lay_5 = 5;
			int lay_6 = 6;
			int lay_E = 7;
			int lay_9 = 8;
			int lay_A = 9;
			int lay_B = 10;
			int lay_C = 11;
			int lay_F = 12;
			int lay_Y = lay_E;
			Human owner = building.GetHomeResident();
			if(owner == h || h == null) {
				lay_Y = lay_F;
			}
			int frame = 0;
			if(h != null) {
				// The animation frame follows the human's frame counter, wrapped to the object
				// seb's frame count.
				frame = h.frame_ % maxFrame;
			}
			int[][] ss = resGame_.seb[sebObject].GetSprites(frame);
			g.PushImageClip(cu, cv, cw, ch);
			resGame_.seb[sebObject].DrawFrame(g, x, y, resGame_.img, frame, lay_4);
			resGame_.seb[sebObject].DrawFrame(g, x, y, resGame_.img, frame, lay_5);
			resGame_.seb[sebObject].DrawFrame(g, x, y, resGame_.img, frame, lay_6);
			int[] cpInfo = ss[lay_Y];
			int charaX = cpInfo[6] + x;
			int charaY = cpInfo[7] + y;
			int charaSeb = sebChara;
			// The body seb is chosen as follows: -1 gives 10 for the resident and 9 for a visitor;
			// 88 gives 89; any other value adds 2 for the resident or 1 for a visitor, so 40 for
			// the resident becomes 42. A human whose type_ is nonzero always uses 10 or 9.
			if(charaSeb == -1) {
				charaSeb = owner == h ? 10 : 9;
			} else if(charaSeb == 88) {
				charaSeb += 1;
			} else {
				charaSeb += owner == h ? 2 : 1;
			}
			if(h != null && h.type_ != 0) {
				charaSeb = owner == h ? 10 : 9;
			}
			g.PopImageClip();
			if(h != null) {
				h.Draw(g, charaX, charaY, charaSeb, h.frame_ % ress.seb[charaSeb].GetMaxFrame(),
					anime.useEye_, new int[] { cu, cv, cw, ch });
			}
			g.PushImageClip(cu, cv, cw, ch);
			if(owner == h && h != null) {
				resGame_.seb[sebObject].DrawFrame(g, x, y, resGame_.img, frame, lay_9);
				resGame_.seb[sebObject].DrawFrame(g, x, y, resGame_.img, frame, lay_A);
				resGame_.seb[sebObject].DrawFrame(g, x, y, resGame_.img, frame, lay_B);
				resGame_.seb[sebObject].DrawFrame(g, x, y, resGame_.img, frame, lay_C);
				// The balloon appears after 25% of the model's use time, which defaults to 60. For
				// example, useTime_ 80 gives 20 and the default gives 15. It is placed at the y
				// offset of sprite 14 in the body seb's frame 0.
				int use_t = 60;
				if(building.GetModel().useTime_ > 0) {
					use_t = building.GetModel().useTime_;
				}
				use_t *= 25;
				use_t /= 100;
				if(h.visitTime_ >= use_t && anime.fukidashi_.Length > 0) {
					ResourceManager r = GetBodyResource(h.characterIndex_);
					DrawFukidashi(g, charaX, charaY + r.seb[charaSeb].GetSprite(0, 14)[7],
						anime.fukidashi_[0]);
				}
			}
			int iconIdx = anime.icon_;
			// A value of -1 keeps the animation's own icon. Any other value replaces it.
			if(overwrite_icon != -1) {
				iconIdx = overwrite_icon;
			}
			if(iconIdx != -1) {
				resBody_.seb[206].DrawFrame(g, x - 8, y - 37, resBody_.img, iconIdx, -1);
			}
			// The equipment icon frame is the equipment's type, and it is drawn at the same spot
			// as the visit icon.
			if(h.soubi_kaihtasu_id_ != -1) {
				resCom_.seb[RESCOM_SEB_ICON_SOUBI].DrawFrame(g, x - 8, y - 37, resCom_.img, equipData_[h.soubi_kaihtasu_id_].type_, -1);
			}
			g.PopImageClip();
		}

		/// <summary>
		/// Sorts rows from i to j by field 2. A range whose keys are all equal gets -1 from Pivot
		/// and stops recursing. Otherwise the split point x lies strictly inside the range, so both
		/// halves shrink. For example, keys 31,30 split into 30 | 31.
		/// </summary>
		private void QuickSort(int[][] a, int i, int j) {
			if(i == j) {
				return;
			}
			int p = Pivot(a, i, j);
			if(p != -1) {
				int x = Partition(a, i, j, a[p][2]);
				QuickSort(a, i, x - 1);
				QuickSort(a, x, j);
			}
		}

		/// <summary>
		/// Skips past keys equal to the first one and returns the index of the larger of the first
		/// two distinct keys. At least one row in the range is therefore smaller than the pivot
		/// value.
		/// </summary>
		private int Pivot(int[][] a, int i, int j) {
			int k = i + 1;
			while(k <= j && a[i][2] == a[k][2]) {
				k++;
			}
			if(k > j) {
				return -1;
			}
			if(a[i][2] >= a[k][2]) {
				return i;
			} else {
				return k;
			}
		}

		/// <summary>
		/// The left scan stops at a key of at least x and the right scan stops at a key below x,
		/// and the two rows are swapped. The return value is the first index of the part holding
		/// keys of at least x.
		/// </summary>
		private int Partition(int[][] a, int i, int j, int x) {
			int l = i;
			int r = j;
			while(l <= r) {
				while(l <= j && a[l][2] < x) {
					l++;
				}
				while(r >= i && a[r][2] >= x) {
					r--;
				}
				if(l > r) {
					break;
				}
				int[] tmp = a[l];
				a[l] = a[r];
				a[r] = tmp;
				l++;
				r--;
			}
			return l;
		}

		/// <summary>
		/// Defaults to the model's own frame and height, with layer -1. nightEnable defaults to
		/// true.
		/// </summary>
		public void DrawChipModel(Graphics g, ChipModel model, int x, int y, bool nightEnable = true) {
			DrawChipModel(g, model, x, y, nightEnable, model.frame_, -1, model.height_);
		}

		public void DrawChipModel(Graphics g, ChipModel model, int x, int y, bool nightEnable, int frame) {
			DrawChipModel(g, model, x, y, nightEnable, frame, -1, model.height_);
		}

		public void DrawChipModel(Graphics g, ChipModel model, int x, int y, bool nightEnable, int frame, int layer) {
			DrawChipModel(g, model, x, y, nightEnable, frame, layer, model.height_);
		}
	}
}
