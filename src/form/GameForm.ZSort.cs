/*
 * Fills the two z-sort layers (0 and 2) with draw entries for the current map and its actors, via
 * AppData.InsertGameObject. It first clears both layers and temporarily swaps VIEW_W/VIEW_H for
 * the game area. It then runs several passes in order: humans, the visible cell range, highlight
 * outlines, building balloons, hatake parameter icons, human paint entries, unique items, contest
 * and corner lot borders, and cursor range markers. Each pass computes an on-screen bounding rect,
 * culls it against the view, and inserts an entry whose depth comes from the cell's drawY_ plus
 * small offsets. The human pass at the start must run before the later human pass, because it sets
 * draw_ and refreshes paintInfo_, which the later pass reads. errFunc_/errLine_ track progress
 * through the stages, and zsortMillis_ records how long the call took.
 */
using java.lang;
using java.util;
using kairo.unity;
using kairo.unity.math;
using kairo.unity.ui;
using main;
using surface;
using System;
using UnityEngine;
using Canvas = kairo.unity.ui.Canvas;
using Image = kairo.unity.ui.Image;

namespace form
{
	public partial class GameForm : MyFormBase
	{
		/// <summary>
		/// Takes no arguments and returns nothing. Its effects are the entries inserted into
		/// AppData layers 0 and 2, the draw_ flag and paint info on each human, and zsortMillis_.
		/// VIEW_W and VIEW_H are changed only inside the try, and the finally block puts them back
		/// even when a stage throws.
		/// </summary>
		public void MakeZSortMain()
		{
			// errFunc_ and errLine_ act as progress markers. errLine_ is advanced at each stage,
			// so if an exception escapes, the last value written shows which stage was running.
			// Both are set to -1 only when the method completes normally.
			this.errFunc_ = 5;
			this.errLine_ = 0;
			long startMillis = java.lang.JSystem.CurrentTimeMillis();
			// Non-zero save setting 10 enables the parameter-gain effect entries for
			// addParameterType_ 0 and 1 in the human pass. Other parameter types are inserted
			// whether or not this is set.
			bool showParamEffect = this.apdat_.save_.ints[10] != 0;
			game.Map currentMap = this.apdat_.scene_.GetCurrentMap();
			// Read once and used only by the cursor range markers at the end. Index 0 is the
			// column and index 1 is the row, as in mapchips_[cur[1]][cur[0]].
			int[] curCellLocation = this.GetCurCellLocation();
			// When sceneMode_ is set, the building balloons, hatake parameter icons, human bubbles
			// and cursor markers are all skipped.
			bool normalMode = !this.sceneMode_;
			// Saved because the try block overwrites these statics with the game size, and the
			// finally block must restore exactly these values.
			int savedViewW = VIEW_W;
			int savedViewH = VIEW_H;
			// Converts map draw coordinates to screen coordinates for culling: screen x = map x -
			// camX_, screen y = map y + VIEW_Y - camY_. For example, with camX_ 100 a chip at
			// drawX_ 340 tests at screen x 240. Most InsertGameObject calls still receive the
			// unshifted map coordinates.
			int offsetX = 0 - this.camX_;
			int offsetY = VIEW_Y - this.camY_;
			// Layers 0 and 2 are the only first arguments this method passes to InsertGameObject,
			// and both are reset here before any insert.
			this.apdat_.ClearZSortObjects(0);
			this.apdat_.ClearZSortObjects(2);
			this.errLine_ = 10;
			try
			{
				// All culling tests below compare against this game-sized area instead of the
				// saved view size.
				VIEW_W = this.GetGameWidth();
				VIEW_H = this.GetGameHeight();
				this.errLine_ = 20;
				// First human pass: every human gets draw_ reset to false, and humans on the
				// current map get a scale-based box. With scale 100 the box is 80 wide and 85
				// tall, centred on x_ with its bottom at y_ - z_. With scale 50 and x_ 200 it is
				// 40 wide, starting at x 180, and 42 tall, because 85*50/100 truncates.
				for (int k = 0; k < this.apdat_.humans_.Size(); k++)
				{
					game.Human human = this.apdat_.humans_.ElementAt(k);
					data.Character character = human.GetCharacter();
					human.draw_ = false;
					if (human.map_ == currentMap)
					{
						int rectX = (int)human.x_ - 40 * character.GetScale() / 100;
						int rectY = (int)human.y_ - (int)human.z_ - 85 * character.GetScale() / 100;
						int rectW = 80 * character.GetScale() / 100;
						int rectH = 85 * character.GetScale() / 100;
						// Humans of type 3 use the bounds of their vehicle sprite, chosen by
						// vehicle_.seb_ + dir_, instead of the scaled box. GetBRectSeb results are
						// read throughout as [x, y, width, height].
						if (human.type_ == 3)
						{
							int[] vehicleRect = this.apdat_.GetBRectSeb(this.apdat_.resVehicle_.seb[human.vehicle_.seb_ + human.dir_], (int)human.x_, (int)human.y_, 0);
							rectX = vehicleRect[0];
							rectY = vehicleRect[1];
							rectW = vehicleRect[2];
							rectH = vehicleRect[3];
						}
						// Rect/view overlap test in screen space, with the view spanning x
						// 0..VIEW_W and y VIEW_Y..VIEW_Y+VIEW_H. The comparisons are inclusive, so
						// a rect that only touches an edge counts as visible.
						if (0 <= offsetX + rectX + rectW && VIEW_Y <= offsetY + rectY + rectH && 0 + VIEW_W >= offsetX + rectX && VIEW_Y + VIEW_H >= offsetY + rectY)
						{
							// Only on-screen humans are flagged and have RecordPosition called.
							// Both branches call UpdatePaintInfo, so paint info stays current for
							// off-screen humans on this map too. Humans on other maps keep draw_
							// false and get no update.
							human.draw_ = true;
							human.RecordPosition();
							human.UpdatePaintInfo(0, 0);
						}
						else
						{
							human.UpdatePaintInfo(0, 0);
						}
					}
				}
				this.errLine_ = 30;
				// Stays null outside STATE_CONTEST_SELECT. Its only use, the Contains check in the
				// structure loop, is guarded by that same state.
				Vector<data.ChipModel> contestModels = null;
				if (this.state_ == STATE_CONTEST_SELECT)
				{
					contestModels = this.apdat_.contestData_[this.contestNo_].GetChipModelList();
				}
				// The cell range comes from the four view corners: the top-left gives the first
				// column, the bottom-right the last column, the top-right the first row and the
				// bottom-left the last row. Columns are padded by 4 cells on both sides and rows
				// by 4 only at the bottom. Each bound is then clamped to the map's lot edges.
				this.errLine_ = 40;
				game.MapChip[][] mapChips = currentMap.mapchips_;
				int minXi = AppData.ClampMin(currentMap.GetCellLocation(this.camX_, this.camY_)[0] - 4, currentMap.lotLeft_);
				int maxXi = AppData.ClampMax(currentMap.GetCellLocation(VIEW_W + this.camX_, VIEW_H + this.camY_)[0] + 4, currentMap.lotRight_);
				int minYi = AppData.ClampMin(currentMap.GetCellLocation(VIEW_W + this.camX_, this.camY_)[1], currentMap.lotTop_);
				int maxYi = AppData.ClampMax(currentMap.GetCellLocation(this.camX_, VIEW_H + this.camY_)[1] + 4, currentMap.lotBottom_);
				this.errLine_ = 50;
				// Rows (l) form the outer loop and columns (m) the inner, matching the
				// mapchips_[row][column] indexing used everywhere in this method.
				for (int l = minYi; l <= maxYi; l++)
				{
					for (int m = minXi; m <= maxXi; m++)
					{
						if (m >= minXi && m <= maxXi && l >= minYi && l <= maxYi)
						{
							game.MapChip mapChip = mapChips[l][m];
							int option = 0;
							int alpha = 255;
							// chipY lifts the draw point by the chip's height, so raised cells
							// draw higher while their depth still comes from drawY_.
							int chipX = mapChip.drawX_;
							int chipY = mapChip.drawY_ - mapChip.GetHeight();
							this.errLine_ = 60;
							data.ChipModel model = mapChip.GetModel();
							game.Building building = mapChip.GetBuilding();
							game.ModelObject underStackTop = mapChip.GetUnderStackTop();
							this.errLine_ = 70;
							// An invisible chip is processed only if it has an under-stack top and
							// both xi_ and yi_ are odd. For example, (3,5) continues and (4,5) is
							// skipped.
							if (!mapChip.visible_)
							{
								if (underStackTop == null)
								{
									continue;
								}
								if (mapChip.xi_ % 2 == 0 || mapChip.yi_ % 2 == 0)
								{
									continue;
								}
							}
							this.errLine_ = 80;
							// Selection-style states draw a placement marker on every cell the
							// current permission grid allows. State 5 takes part only while
							// changeChip_ is set.
							if (this.state_ == 1 || this.state_ == STATE_BUILD_CHILD || (this.state_ == 5 && this.changeChip_ != null) || this.state_ == STATE_CHANGE_HATAKE || this.state_ == STATE_CONTEST_SELECT || this.state_ == 6 || this.state_ == 9 || this.state_ == STATE_RESIDENT_HIKKOSHI || this.state_ == STATE_EVENT_CORNER)
							{
								// buildModel stays null when buildNo_ is -1. The branches below
								// pick which grid decides visibility: contest select and resident
								// hikkoshi read buildPermissions_, and every other case reads
								// buildPermissionsDraw_.
								data.ChipModel buildModel = null;
								if (this.buildNo_ != -1)
								{
									buildModel = this.apdat_.chipModels_[this.buildNo_];
								}
								bool hidden = false;
								if (this.state_ == STATE_CONTEST_SELECT)
								{
									hidden = !this.buildPermissions_[l][m];
								}
								else if (this.state_ == STATE_RESIDENT_HIKKOSHI)
								{
									hidden = !this.buildPermissions_[l][m];
								}
								else if (this.state_ == STATE_EVENT_CORNER)
								{
									hidden = !this.buildPermissionsDraw_[l][m];
								}
								else if (buildModel.Check(data.ChipModel.FLAG_CONTINUE) && this.state_ != STATE_CHANGE_HATAKE)
								{
									hidden = !this.buildPermissionsDraw_[l][m];
								}
								else if (this.state_ == STATE_BUILD_CHILD)
								{
									hidden = !this.buildPermissionsDraw_[l][m];
								}
								else if (buildModel.Check(data.ChipModel.FLAG_BUILD_ON_ROAD))
								{
									hidden = !this.buildPermissionsDraw_[l][m];
								}
								else
								{
									hidden = !this.buildPermissionsDraw_[l][m];
								}
								// Cells outside the map's search lot are never marked, whatever
								// the permission grid says.
								if (!currentMap.CheckSearchLot(m, l))
								{
									hidden = true;
								}
								if (!hidden)
								{
									// The marker is culled with frame 8 of game seb 3, but
									// inserted with frame 0 at depth chipY + 60. That depth is
									// based on the height-adjusted y, not on drawY_.
									int[] markRect = this.apdat_.GetBRectSeb(this.apdat_.resGame_.seb[3], offsetX + chipX, offsetY + chipY, 8);
									bool onScreen = 0 <= markRect[0] + markRect[2] && VIEW_Y <= markRect[1] + markRect[3] && 0 + VIEW_W >= markRect[0] && VIEW_Y + VIEW_H >= markRect[1];
									if (onScreen)
									{
										this.apdat_.InsertGameObject(0, 3, 0, chipY + 60, 3, 0, chipX, chipY, option, -1, alpha, 100);
									}
								}
							}
							this.errLine_ = 90;
							// The chip being changed spawns a touch effect on every 20th update
							// (update_ 40 does, 41 does not). arg_ records the cell, model id,
							// frame and map index.
							if (this.state_ == 5 && this.changeChip_ == mapChip)
							{
								if (this.update_ % 20 == 0)
								{
									TouchEffect touchEffect = this.view_.AddEffect(3, 0, 0, -1, null);
									touchEffect.arg_ = new int[]
									{
										mapChip.xi_,
										mapChip.yi_,
										mapChip.GetModelId(),
										mapChip.GetFrame(),
										this.apdat_.scene_.maps_.IndexOf(mapChip.map_)
									};
								}
							}
							else if ((this.state_ == STATE_CHANGE_HATAKE || this.state_ == STATE_CHANGE_HATAKE_AROUND) && this.changeChip_ == mapChip && this.update_ % 20 == 0)
							{
								TouchEffect touchEffect = this.view_.AddEffect(3, 0, 0, -1, null);
								touchEffect.arg_ = new int[]
								{
									mapChip.xi_,
									mapChip.yi_,
									mapChip.GetModelId(),
									mapChip.GetFrame(),
									this.apdat_.scene_.maps_.IndexOf(mapChip.map_)
								};
							}
							this.errLine_ = 100;
							// In STATE_EVENT_CORNER, the corner for seasonNo_ pulses the same way
							// on its anchor cell, provided that corner has data.
							if (this.state_ == STATE_EVENT_CORNER && currentMap.cornerList_[this.seasonNo_].data_ != null)
							{
								game.Corner corner = currentMap.cornerList_[this.seasonNo_];
								if (mapChip.xi_ == corner.xi_ && mapChip.yi_ == corner.yi_ && this.update_ % 20 == 0)
								{
									TouchEffect touchEffect = this.view_.AddEffect(3, 0, 0, -1, null);
									touchEffect.arg_ = new int[]
									{
										mapChip.xi_,
										mapChip.yi_,
										mapChip.GetModelId(),
										mapChip.GetFrame(),
										this.apdat_.scene_.maps_.IndexOf(mapChip.map_)
									};
								}
							}
							this.errLine_ = 100;
							// A chip under construction draws chip model 0 with GetBuildFrame() in
							// place of its own model. The local model is replaced, so the rest of
							// this branch refers to model 0. The key id_*10000 + l*100 + m packs
							// model, row and column: model 0, row 12, column 7 gives 1207. Row and
							// column stay in separate digits only while m is below 100.
							if (mapChip.IsConstructing())
							{
								this.errLine_ = 110;
								int depth = mapChip.drawY_ + 4;
								int buildFrame = mapChip.GetBuildFrame();
								model = this.apdat_.chipModels_[0];
								int[] rect = this.apdat_.GetBRectSeb(this.apdat_.resChip_.seb[model.seb_], offsetX + chipX, offsetY + chipY, buildFrame);
								if (KairoMath.CheckHitRect(0, VIEW_Y, VIEW_W, VIEW_H, rect[0], rect[1], rect[2], rect[3]))
								{
									this.apdat_.InsertGameObject(0, 8, model.id_ * 10000 + l * 100 + m, depth, model.seb_, buildFrame, chipX, chipY, 0);
								}
								// In state 0, a type-16 chip with no resident and no parent cell
								// gets a bobbing icon pair. drawCounter_/10 % 2 moves it down by 1
								// px for alternate 10-count spans, and each sizeHeight_ step
								// raises it by 18. The two entries use consecutive depths so they
								// keep a fixed order relative to each other.
								if (this.state_ == 0 && mapChip.GetModel().type_ == 16 && building.resident_ == null && mapChip.GetParentXi() == -1)
								{
									rect = this.apdat_.GetBRectSeb(this.apdat_.resChip_.seb[model.seb_], offsetX + chipX + 24, offsetY + chipY + this.apdat_.drawCounter_ / 10 % 2, mapChip.GetFrame());
									if (KairoMath.CheckHitRect(0, VIEW_Y, VIEW_W, VIEW_H, rect[0], rect[1], rect[2], rect[3]))
									{
										int iconX = chipX + 24;
										int iconY = chipY - this.apdat_.drawCounter_ / 10 % 2 - 18 * model.sizeHeight_;
										this.apdat_.InsertGameObject(2, 4, 0, depth + 100, 10, 0, iconX, iconY - 35, option, 0, alpha, 100);
										this.apdat_.InsertGameObject(2, 4, 0, depth + 101, 82, 0, iconX, iconY, option, 0, alpha, 100);
									}
								}
							}
							else
							{
								this.errLine_ = 120;
								// A type-3 under-stack top is given a depth of drawY_ + 12 - 960,
								// and a further -479 with FLAG_LOWEST. For drawY_ 300 that is
								// -648, or -1127. This places it far below entries built from
								// nearby drawY_ values. The seb switches to the next index for odd
								// ten-update spans, so update_ 10..19 uses seb + 1.
								data.ChipModel underStackTopModel = mapChip.GetUnderStackTopModel();
								if (underStackTopModel != null && underStackTopModel.type_ == 3)
								{
									int stackSeb = underStackTopModel.seb_;
									int stackDepth = mapChip.drawY_ + 12;
									stackDepth -= 960;
									if (underStackTopModel.Check(data.ChipModel.FLAG_LOWEST))
									{
										stackDepth -= 479;
									}
									int stackFrame = mapChip.GetUnderStackTop().frame_;
									if (this.update_ / 10 % 2 == 1)
									{
										stackSeb++;
									}
									int[] rect = this.apdat_.GetBRectSeb(this.apdat_.resChip_.seb[stackSeb], offsetX + chipX, offsetY + chipY, stackFrame);
									if (KairoMath.CheckHitRect(0, VIEW_Y, VIEW_W, VIEW_H, rect[0], rect[1], rect[2], rect[3]))
									{
										this.apdat_.InsertGameObject(0, 9, underStackTopModel.id_ * 10000 + l * 100 + m, stackDepth, stackSeb, stackFrame, chipX, chipY, option, -1, alpha, 100);
									}
								}
								this.errLine_ = 130;
								// Only the root cell of a building, where GetParentXi() is -1,
								// shows its item. The item entry sits 24 right and 12 down, and
								// above it is an animated mark from game seb 50, raised 12 px for
								// each height row beyond the first.
								if (building != null && building.item_ != null && mapChip.GetParentXi() == -1)
								{
									int itemDepth = mapChip.drawY_ + 12;
									int[] rect = this.apdat_.GetBRectSeb(this.apdat_.resCom_.seb[114], offsetX + chipX + 24, offsetY + chipY + 12, 0);
									if (KairoMath.CheckHitRect(0, VIEW_Y, VIEW_W, VIEW_H, rect[0], rect[1], rect[2], rect[3]))
									{
										this.apdat_.InsertGameObject(0, 23, 0, itemDepth + 4, building.item_.GetMonthFrame(), building.itemFrame_, chipX + 24, chipY + 12, 0);
									}
									// The mark frame cycles through every frame of game seb 50,
									// one per update.
									int markFrame = this.update_ % this.apdat_.resGame_.seb[50].GetMaxFrame();
									rect = this.apdat_.GetBRectSeb(this.apdat_.resGame_.seb[50], offsetX + chipX, offsetY + chipY - (model.GetHeightNum() - 1) * 12, 0);
									if (KairoMath.CheckHitRect(0, VIEW_Y, VIEW_W, VIEW_H, rect[0], rect[1], rect[2], rect[3]))
									{
										this.apdat_.InsertGameObject(2, 3, 0, itemDepth + 5, 50, markFrame, chipX, chipY - (model.GetHeightNum() - 1) * 12, 0);
									}
								}
								this.errLine_ = 140;
								// A child object's item is drawn on whichever cell holds it, with
								// the same offsets and depth as the building item.
								if (mapChip.child_ != null && mapChip.child_.item_ != null)
								{
									int childDepth = mapChip.drawY_ + 12;
									int[] rect = this.apdat_.GetBRectSeb(this.apdat_.resCom_.seb[114], offsetX + chipX + 24, offsetY + chipY + 12, 0);
									if (KairoMath.CheckHitRect(0, VIEW_Y, VIEW_W, VIEW_H, rect[0], rect[1], rect[2], rect[3]))
									{
										this.apdat_.InsertGameObject(0, 23, 0, childDepth + 4, mapChip.child_.item_.GetMonthFrame(), mapChip.child_.itemFrame_, chipX + 24, chipY + 12, 0);
									}
								}
								this.errLine_ = 150;
								// In state 1, an item whose data passes Check(128) marks every
								// cell whose building has a hatake.
								if (this.state_ == 1 && this.itemNo_ != -1 && building != null && this.apdat_.itemData_[this.itemNo_].Check(128) && building.hatake_ != null)
								{
									int markSeb = 3;
									int[] rect = this.apdat_.GetBRectSeb(this.apdat_.resGame_.seb[markSeb], offsetX + mapChip.drawX_, offsetY + mapChip.drawY_, building.GetFrame());
									if (KairoMath.CheckHitRect(0, VIEW_Y, VIEW_W, VIEW_H, rect[0], rect[1], rect[2], rect[3]))
									{
										int markDepth = mapChip.drawY_ - 24 + 60;
										this.apdat_.InsertGameObject(0, 3, 0, markDepth, 3, 4, mapChip.drawX_, mapChip.drawY_, 0);
									}
								}
								this.errLine_ = 160;
								// Cells belonging to a larger footprint stop here. Their structure
								// parts are drawn when the loop reaches the root cell, but the
								// stack, item and mark entries above still apply to them.
								if (mapChip.GetParentXi() != -1)
								{
									continue;
								}
								if (building != null)
								{
									this.errLine_ = 170;
									// A hatake's own combination flag takes precedence over the
									// building's.
									bool hasCombination = false;
									if (building.hatake_ != null)
									{
										hasCombination = building.hatake_.existCombinationItem_;
									}
									else
									{
										hasCombination = building.existCombinationItem_;
									}
									this.errLine_ = 180;
									// structure_ is a grid of part model ids with rows i and
									// columns j. The root cell is its last row and column, so part
									// (i,j) lies at row l-(rows-1)+i and column m-(cols-1)+j. For
									// a 2x2 footprint rooted at (10,20), part (0,0) is cell (9,19)
									// and part (1,1) is (10,20).
									for (int i = 0; i < model.structure_.Length; i++)
									{
										for (int j = 0; j < model.structure_[i].Length; j++)
										{
											this.errLine_ = 160;
											int partModelId = model.structure_[i][j];
											option = 0;
											game.MapChip partChip = currentMap.mapchips_[l - (model.structure_.Length - 1) + i][m - (model.structure_[i].Length - 1) + j];
											int partX = partChip.drawX_;
											int partY = partChip.drawY_ - partChip.GetHeight();
											int partDepth = partChip.drawY_ + 12;
											this.errLine_ = 190;
											// Non-hatake buildings with a combination item get a
											// cycling outline. The seb steps through 62..65 every
											// 8 updates and is blank on every fifth step: update_
											// 32 gives 32/8 = 4, and 4 % 5 == 4, so nothing is
											// drawn; update_ 40 gives step 5 and seb 63. Parts on
											// the left, top, right and bottom edges use frames 3,
											// 0, 1 and 2. The first two sit 13 below partDepth and
											// the last two 7 above it.
											if (hasCombination && building.hatake_ == null)
											{
												int outlineSeb = -1;
												if (this.update_ / 8 % 5 != 4)
												{
													outlineSeb = 62 + this.update_ / 8 % 4;
												}
												if (outlineSeb != -1)
												{
													if (j == 0)
													{
														int[] rect = this.apdat_.GetBRectSeb(this.apdat_.resGame_.seb[outlineSeb], offsetX + partX, offsetY + partY, 3);
														if (KairoMath.CheckHitRect(0, VIEW_Y, VIEW_W, VIEW_H, rect[0], rect[1], rect[2], rect[3]))
														{
															this.apdat_.InsertGameObject(0, 3, 0, partDepth - 1 - 12, outlineSeb, 3, partX, partY, 0);
														}
													}
													if (i == 0)
													{
														int[] rect = this.apdat_.GetBRectSeb(this.apdat_.resGame_.seb[outlineSeb], offsetX + partX, offsetY + partY, 0);
														if (KairoMath.CheckHitRect(0, VIEW_Y, VIEW_W, VIEW_H, rect[0], rect[1], rect[2], rect[3]))
														{
															this.apdat_.InsertGameObject(0, 3, 0, partDepth - 1 - 12, outlineSeb, 0, partX, partY, 0);
														}
													}
													// The last column is taken from row 0's length, both
													// here and in the contest outline below.
													if (j == model.structure_[0].Length - 1)
													{
														int[] rect = this.apdat_.GetBRectSeb(this.apdat_.resGame_.seb[outlineSeb], offsetX + partX, offsetY + partY, 1);
														if (KairoMath.CheckHitRect(0, VIEW_Y, VIEW_W, VIEW_H, rect[0], rect[1], rect[2], rect[3]))
														{
															this.apdat_.InsertGameObject(0, 3, 0, partDepth + 1 + 6, outlineSeb, 1, partX, partY, 0);
														}
													}
													if (i == model.structure_.Length - 1)
													{
														int[] rect = this.apdat_.GetBRectSeb(this.apdat_.resGame_.seb[outlineSeb], offsetX + partX, offsetY + partY, 2);
														if (KairoMath.CheckHitRect(0, VIEW_Y, VIEW_W, VIEW_H, rect[0], rect[1], rect[2], rect[3]))
														{
															this.apdat_.InsertGameObject(0, 3, 0, partDepth + 1 + 6, outlineSeb, 2, partX, partY, 0);
														}
													}
												}
											}
											this.errLine_ = 200;
											// In contest select, non-hatake contests outline
											// buildings whose model is in the contest's list. The
											// outline uses game seb 34 in layer 2 and shows for
											// alternate ten-update spans.
											if (this.state_ == STATE_CONTEST_SELECT && this.update_ / 10 % 2 == 0 && !this.apdat_.contestData_[this.contestNo_].IsHatake() && contestModels.Contains(model))
											{
												int contestSeb = 34;
												if (j == 0)
												{
													int[] rect = this.apdat_.GetBRectSeb(this.apdat_.resGame_.seb[contestSeb], offsetX + partX, offsetY + partY, 3);
													if (KairoMath.CheckHitRect(0, VIEW_Y, VIEW_W, VIEW_H, rect[0], rect[1], rect[2], rect[3]))
													{
														this.apdat_.InsertGameObject(2, 3, 0, partDepth - 1 - 12, contestSeb, 3, partX, partY, 0);
													}
												}
												if (i == 0)
												{
													int[] rect = this.apdat_.GetBRectSeb(this.apdat_.resGame_.seb[contestSeb], offsetX + partX, offsetY + partY, 0);
													if (KairoMath.CheckHitRect(0, VIEW_Y, VIEW_W, VIEW_H, rect[0], rect[1], rect[2], rect[3]))
													{
														this.apdat_.InsertGameObject(2, 3, 0, partDepth - 1 - 12, contestSeb, 0, partX, partY, 0);
													}
												}
												if (j == model.structure_[0].Length - 1)
												{
													int[] rect = this.apdat_.GetBRectSeb(this.apdat_.resGame_.seb[contestSeb], offsetX + partX, offsetY + partY, 1);
													if (KairoMath.CheckHitRect(0, VIEW_Y, VIEW_W, VIEW_H, rect[0], rect[1], rect[2], rect[3]))
													{
														this.apdat_.InsertGameObject(2, 3, 0, partDepth + 1 + 6, contestSeb, 1, partX, partY, 0);
													}
												}
												if (i == model.structure_.Length - 1)
												{
													int[] rect = this.apdat_.GetBRectSeb(this.apdat_.resGame_.seb[contestSeb], offsetX + partX, offsetY + partY, 2);
													if (KairoMath.CheckHitRect(0, VIEW_Y, VIEW_W, VIEW_H, rect[0], rect[1], rect[2], rect[3]))
													{
														this.apdat_.InsertGameObject(2, 3, 0, partDepth + 1 + 6, contestSeb, 2, partX, partY, 0);
													}
												}
											}
											this.errLine_ = 210;
											// In state 1, an item passing Check(512) marks each
											// part of type-16 buildings 60 above the front-edge
											// depth.
											if (this.state_ == 1 && this.itemNo_ != -1 && this.apdat_.itemData_[this.itemNo_].Check(512) && model.type_ == 16)
											{
												int[] rect = this.apdat_.GetBRectSeb(this.apdat_.resGame_.seb[3], offsetX + partX, offsetY + partY, 4);
												if (KairoMath.CheckHitRect(0, VIEW_Y, VIEW_W, VIEW_H, rect[0], rect[1], rect[2], rect[3]))
												{
													this.apdat_.InsertGameObject(0, 3, 0, partDepth + 1 + 6 + 60, 3, 4, partX, partY, 0);
												}
											}
											this.errLine_ = 220;
											// A part id of -1 is an empty slot in the footprint.
											// The outlines above still draw for it, but no sprite
											// or icon does.
											if (partModelId == -1)
											{
												continue;
											}
											this.errLine_ = 230;
											// Hatake combinations animate seb 53..56 with the same
											// 8-update cycle and blank fifth step as the outline.
											// Wider footprints draw four quadrants, taking frames
											// from cells (l-1,m-1), (l-1,m), (l,m-1) and (l,m).
											// Each of sprite parts 1..4 is inserted only where
											// GetSprites has a value other than -1 in column 1 of
											// that part's row. Parts 3 and 4 of the front
											// quadrants get deeper values than parts 1 and 2.
											if (hasCombination && building.hatake_ != null)
											{
												int comboSeb = -1;
												int hatakeFrame = building.GetFrame();
												if (model.GetWidthNum() > 1)
												{
													comboSeb = 53 + this.update_ / 8 % 4;
													if (this.update_ / 8 % 5 == 4)
													{
														comboSeb = -1;
													}
													if (comboSeb != -1)
													{
														int[] rect = this.apdat_.GetBRectSeb(this.apdat_.resGame_.seb[comboSeb], offsetX + partX, offsetY + partY, 0);
														if (KairoMath.CheckHitRect(0, VIEW_Y, VIEW_W, VIEW_H, rect[0], rect[1], rect[2], rect[3]))
														{
															game.MapChip neighbor = currentMap.mapchips_[l - 1][m - 1];
															int frame = neighbor.GetFrame(false);
															int[][] sprites = this.apdat_.resGame_.seb[comboSeb].GetSprites(frame);
															if (sprites[1][1] != -1)
															{
																this.apdat_.InsertGameObject(0, 3, 0, partDepth - 36 + 1, comboSeb, frame, partX, partY - 24, 0, 1);
															}
															if (sprites[2][1] != -1)
															{
																this.apdat_.InsertGameObject(0, 3, 0, partDepth - 36 + 1, comboSeb, frame, partX, partY - 24, 0, 2);
															}
															if (sprites[3][1] != -1)
															{
																this.apdat_.InsertGameObject(0, 3, 0, partDepth - 36 + 1, comboSeb, frame, partX, partY - 24, 0, 3);
															}
															if (sprites[4][1] != -1)
															{
																this.apdat_.InsertGameObject(0, 3, 0, partDepth - 36 + 1, comboSeb, frame, partX, partY - 24, 0, 4);
															}
															neighbor = currentMap.mapchips_[l - 1][m];
															frame = neighbor.GetFrame(false);
															sprites = this.apdat_.resGame_.seb[comboSeb].GetSprites(frame);
															if (sprites[1][1] != -1)
															{
																this.apdat_.InsertGameObject(0, 3, 0, partDepth - 24 + 1, comboSeb, frame, partX + 24, partY - 12, 0, 1);
															}
															if (sprites[2][1] != -1)
															{
																this.apdat_.InsertGameObject(0, 3, 0, partDepth - 24 + 1, comboSeb, frame, partX + 24, partY - 12, 0, 2);
															}
															if (sprites[3][1] != -1)
															{
																this.apdat_.InsertGameObject(0, 3, 0, partDepth - 12 + 1, comboSeb, frame, partX + 24, partY - 12, 0, 3);
															}
															if (sprites[4][1] != -1)
															{
																this.apdat_.InsertGameObject(0, 3, 0, partDepth - 12 + 1, comboSeb, frame, partX + 24, partY - 12, 0, 4);
															}
															neighbor = currentMap.mapchips_[l][m - 1];
															frame = neighbor.GetFrame(false);
															sprites = this.apdat_.resGame_.seb[comboSeb].GetSprites(frame);
															if (sprites[1][1] != -1)
															{
																this.apdat_.InsertGameObject(0, 3, 0, partDepth - 24 + 1, comboSeb, frame, partX - 24, partY - 12, 0, 1);
															}
															if (sprites[2][1] != -1)
															{
																this.apdat_.InsertGameObject(0, 3, 0, partDepth - 24 + 1, comboSeb, frame, partX - 24, partY - 12, 0, 2);
															}
															if (sprites[3][1] != -1)
															{
																this.apdat_.InsertGameObject(0, 3, 0, partDepth - 12 + 1, comboSeb, frame, partX - 24, partY - 12, 0, 3);
															}
															if (sprites[4][1] != -1)
															{
																this.apdat_.InsertGameObject(0, 3, 0, partDepth - 12 + 1, comboSeb, frame, partX - 24, partY - 12, 0, 4);
															}
															neighbor = currentMap.mapchips_[l][m];
															frame = neighbor.GetFrame(false);
															sprites = this.apdat_.resGame_.seb[comboSeb].GetSprites(frame);
															if (sprites[1][1] != -1)
															{
																this.apdat_.InsertGameObject(0, 3, 0, partDepth - 12 + 1, comboSeb, frame, partX, partY, 0, 1);
															}
															if (sprites[2][1] != -1)
															{
																this.apdat_.InsertGameObject(0, 3, 0, partDepth - 12 + 1, comboSeb, frame, partX, partY, 0, 2);
															}
															if (sprites[3][1] != -1)
															{
																this.apdat_.InsertGameObject(0, 3, 0, partDepth + 1, comboSeb, frame, partX, partY, 0, 3);
															}
															if (sprites[4][1] != -1)
															{
																this.apdat_.InsertGameObject(0, 3, 0, partDepth + 1, comboSeb, frame, partX, partY, 0, 4);
															}
														}
													}
												}
												else
												{
													// A one-cell-wide hatake draws all four parts with
													// the hatake frame. Parts 1 and 2 sit 13 below
													// partDepth and parts 3 and 4 sit 13 above it.
													comboSeb = 53 + this.update_ / 8 % 4;
													if (this.update_ / 8 % 5 == 4)
													{
														comboSeb = -1;
													}
													if (comboSeb != -1)
													{
														int[] rect = this.apdat_.GetBRectSeb(this.apdat_.resGame_.seb[comboSeb], offsetX + partX, offsetY + partY, 0);
														if (KairoMath.CheckHitRect(0, VIEW_Y, VIEW_W, VIEW_H, rect[0], rect[1], rect[2], rect[3]))
														{
															this.apdat_.InsertGameObject(0, 3, 0, partDepth - 1 - 12, comboSeb, hatakeFrame, partX, partY, 0, 1);
															this.apdat_.InsertGameObject(0, 3, 0, partDepth + 1 + 12, comboSeb, hatakeFrame, partX, partY, 0, 3);
															this.apdat_.InsertGameObject(0, 3, 0, partDepth + 1 + 12, comboSeb, hatakeFrame, partX, partY, 0, 4);
															this.apdat_.InsertGameObject(0, 3, 0, partDepth - 1 - 12, comboSeb, hatakeFrame, partX, partY, 0, 2);
														}
													}
												}
											}
											this.errLine_ = 240;
											// For hatake contests, a hatake that has data and
											// either has data type 2 or is in state 5 is outlined
											// when IsHatakeTaisyou accepts it. Model 18 outlines
											// four cells, each using its own cell's frame, and
											// other models outline one.
											if (this.state_ == STATE_CONTEST_SELECT && this.update_ / 10 % 2 == 0 && this.apdat_.contestData_[this.contestNo_].IsHatake() && building.hatake_ != null && building.hatake_.data_ != null)
											{
												if (building.hatake_.data_.type_ == 2 || building.hatake_.state_ == 5)
												{
													if (this.apdat_.contestData_[this.contestNo_].IsHatakeTaisyou(building.hatake_.data_))
													{
														int targetSeb = 44;
														int targetFrame = building.GetFrame();
														int[] rect = this.apdat_.GetBRectSeb(this.apdat_.resGame_.seb[targetSeb], offsetX + partX, offsetY + partY, targetFrame);
														if (KairoMath.CheckHitRect(0, VIEW_Y, VIEW_W, VIEW_H, rect[0], rect[1], rect[2], rect[3]))
														{
															int targetDepth = mapChip.drawY_ + 24;
															if (building.GetModelId() == 18)
															{
																game.MapChip neighbor = currentMap.mapchips_[l - 1][m - 1];
																this.apdat_.InsertGameObject(2, 3, 0, targetDepth, targetSeb, neighbor.GetFrame(false), partX, partY - 24, option);
																neighbor = currentMap.mapchips_[l - 1][m];
																this.apdat_.InsertGameObject(2, 3, 0, targetDepth, targetSeb, neighbor.GetFrame(false), partX + 24, partY - 12, option);
																neighbor = currentMap.mapchips_[l][m - 1];
																this.apdat_.InsertGameObject(2, 3, 0, targetDepth, targetSeb, neighbor.GetFrame(false), partX - 24, partY - 12, option);
																neighbor = currentMap.mapchips_[l][m];
																this.apdat_.InsertGameObject(2, 3, 0, targetDepth, targetSeb, neighbor.GetFrame(false), partX, partY, option);
															}
															else
															{
																this.apdat_.InsertGameObject(2, 3, 0, targetDepth, targetSeb, building.GetFrame(), partX, partY, 0);
															}
														}
													}
												}
											}
											this.errLine_ = 250;
											// partDepth is declared inside the part loop, so the
											// FLAG_SEB_Z_SORT offset from the root chip applies
											// only to this part.
											data.ChipModel partModel = this.apdat_.chipModels_[partModelId];
											Seb partSeb = this.apdat_.resChip_.seb[partModel.seb_];
											int partFrame = building.GetFrame();
											if (partModel.Check(data.ChipModel.FLAG_SEB_Z_SORT))
											{
												partDepth += mapChip.GetZSortDepthOffset(partFrame, -1);
											}
											this.errLine_ = 260;
											// Hatakes with data draw either the seb the hatake
											// chooses, on every part, or seb 35 only at structure
											// cell (1,1). The second case requires a valid frame
											// and building frame % 8 in 3..6: frame 11 gives 3 and
											// draws, frame 15 gives 7 and does not.
											if (building.hatake_ != null)
											{
												this.errLine_ = 270;
												if (building.GetHatakeData() != null)
												{
													if (building.hatake_.GetDrawChipSeb() != -1)
													{
														int drawSeb = building.hatake_.GetDrawChipSeb();
														partFrame = building.hatake_.GetDrawChipFrame();
														int[] rect = this.apdat_.GetBRectSeb(this.apdat_.resChip_.seb[drawSeb], offsetX + chipX, offsetY + chipY, partFrame);
														if (KairoMath.CheckHitRect(0, VIEW_Y, VIEW_W, VIEW_H, rect[0], rect[1], rect[2], rect[3]))
														{
															int hatakeDepth = partChip.drawY_ + 6 - 1;
															this.apdat_.InsertGameObject(0, 9, model.id_ * 10000 + l * 100 + m, hatakeDepth, drawSeb, partFrame, partX, partY, option, -1, alpha, 100);
															// The camera overlay cycles seb 116 through frames
															// 0..7 with update_, one depth step above the crop.
															if (building.camera_)
															{
																this.apdat_.InsertGameObject(0, 4, 0, hatakeDepth + 2, 116, this.update_ % 8, partX, partY, 0);
															}
														}
													}
													else if (j == 1 && i == 1)
													{
														partFrame = building.hatake_.GetDrawChipFrame();
														if (partFrame != -1 && building.GetFrame() % 8 >= 3 && building.GetFrame() % 8 <= 6)
														{
															int cropSeb = 35;
															int[] rect = this.apdat_.GetBRectSeb(this.apdat_.resChip_.seb[cropSeb], offsetX + chipX, offsetY + chipY, partFrame);
															if (KairoMath.CheckHitRect(0, VIEW_Y, VIEW_W, VIEW_H, rect[0], rect[1], rect[2], rect[3]))
															{
																int cropDepth = partChip.drawY_ + 12 - 2;
																this.apdat_.InsertGameObject(0, 9, model.id_ * 10000 + l * 100 + m, cropDepth, cropSeb, partFrame, partX, partY, option, -1, alpha, 100);
															}
														}
													}
													// In targeting states, matching hatakes get an icon.
													// Build states match buildNo_ model ids 19, 17 and
													// 18 to categories 0, 1 and 2. Change states match
													// the changed hatake's category, contest select
													// defers to IsHatakeTaisyou, and event corners 4..7
													// match hatake types 0, 1, 3 and 2.
													if (this.state_ == 9 || this.state_ == STATE_BUILD_HATAKE_AROUND || this.state_ == STATE_CHANGE_HATAKE || this.state_ == STATE_CHANGE_HATAKE_AROUND || this.state_ == STATE_CONTEST_SELECT || this.state_ == STATE_EVENT_CORNER)
													{
														bool isTarget = false;
														if (this.state_ == 9 || this.state_ == STATE_BUILD_HATAKE_AROUND)
														{
															if (this.apdat_.chipModels_[this.buildNo_].id_ == 19 && building.hatake_.data_.category_ == 0)
															{
																isTarget = true;
															}
															if (this.apdat_.chipModels_[this.buildNo_].id_ == 17 && building.hatake_.data_.category_ == 1)
															{
																isTarget = true;
															}
															if (this.apdat_.chipModels_[this.buildNo_].id_ == 18 && building.hatake_.data_.category_ == 2)
															{
																isTarget = true;
															}
														}
														else if (this.state_ == STATE_CHANGE_HATAKE || this.state_ == STATE_CHANGE_HATAKE_AROUND)
														{
															if (this.changeChip_ != null && this.changeChip_.GetBuilding() != null && this.changeChip_.GetBuilding().hatake_ != null && this.changeChip_.GetBuilding().hatake_.data_ != null)
															{
																if (this.changeChip_.GetBuilding().hatake_.data_.category_ == building.hatake_.data_.category_)
																{
																	isTarget = true;
																}
																if (this.changeChip_.GetBuilding().hatake_.data_.category_ == building.hatake_.data_.category_)
																{
																	isTarget = true;
																}
																if (this.changeChip_.GetBuilding().hatake_.data_.category_ == building.hatake_.data_.category_)
																{
																	isTarget = true;
																}
															}
														}
														else if (this.state_ == STATE_CONTEST_SELECT)
														{
															isTarget = this.apdat_.contestData_[this.contestNo_].IsHatakeTaisyou(building.hatake_.data_);
														}
														else if (this.state_ == STATE_EVENT_CORNER)
														{
															if (this.cornerNo_ == 4 && building.hatake_.data_.type_ == 0)
															{
																isTarget = true;
															}
															if (this.cornerNo_ == 5 && building.hatake_.data_.type_ == 1)
															{
																isTarget = true;
															}
															if (this.cornerNo_ == 6 && building.hatake_.data_.type_ == 3)
															{
																isTarget = true;
															}
															if (this.cornerNo_ == 7 && building.hatake_.data_.type_ == 2)
															{
																isTarget = true;
															}
														}
														if (isTarget)
														{
															// Every 16 draw_ counts the icon switches between a
															// rank frame, 8 plus GetRank of the sum of the four
															// parameters, and the season frame of seb 65.
															if (this.draw_ / 16 % 2 == 0)
															{
																int paramTotal = building.hatake_.GetParam(0, true) + building.hatake_.GetParam(1, true) + building.hatake_.GetParam(2, true) + building.hatake_.GetParam(3, true);
																this.apdat_.InsertGameObject(2, 4, 0, partDepth + 60 + 24, 30, 8 + data.HatakeData.GetRank(paramTotal), partX + 24, partY - 12);
															}
															else
															{
																int season = building.hatake_.data_.season_;
																this.apdat_.InsertGameObject(2, 4, 0, partDepth + 60 + 24, 65, season, partX + 24 - 8, partY - 12, 0, 1);
															}
														}
													}
												}
												else if (this.state_ == 0 && !building.michiganai_ && partFrame != 15)
												{
													this.apdat_.InsertGameObject(2, 4, 0, partDepth + 60 + 24, 134, 3, partX + 24, partY + 4 + this.update_ / 10 % 2);
												}
												this.errLine_ = 280;
											}
											else if (model.type_ == 16)
											{
												this.errLine_ = 290;
												game.Human homeResident = building.GetHomeResident();
												if (homeResident != null && (homeResident.state_ == 4 || homeResident.state_ == 34))
												{
													int useX = mapChip.GetUsePos(-1)[0];
													int useY = mapChip.GetUsePos(-1)[1] - mapChip.GetHeight() - 20;
													this.apdat_.InsertGameObject(2, 14, 10000 + l * 100 + m, partDepth + 101, 0, 0, useX, useY);
													if (homeResident.state_ == 34)
													{
														int residentFrame = this.apdat_.drawCounter_ % this.apdat_.resGame_.seb[20].GetMaxFrame();
														this.apdat_.InsertGameObject(2, 3, 0, partDepth + 100, 20, residentFrame, useX, useY - 41, option, -1, alpha, 100);
													}
												}
												else if (homeResident == null && this.state_ == 0)
												{
													partDepth = mapChip.drawY_;
													int[] rect = this.apdat_.GetBRectSeb(this.apdat_.resChip_.seb[model.seb_], offsetX + chipX + 24, offsetY + chipY + this.apdat_.drawCounter_ / 10 % 2, mapChip.GetFrame());
													if (KairoMath.CheckHitRect(0, VIEW_Y, VIEW_W, VIEW_H, rect[0], rect[1], rect[2], rect[3]))
													{
														int iconX = chipX + 24;
														int iconY = chipY - this.apdat_.drawCounter_ / 10 % 2 - 18 * model.sizeHeight_;
														this.apdat_.InsertGameObject(2, 4, 0, partDepth + 100, 10, 0, iconX, iconY - 35, option, 0, alpha, 100);
														this.apdat_.InsertGameObject(2, 4, 0, partDepth + 101, 82, 0, iconX, iconY, option, 0, alpha, 100);
													}
												}
												this.errLine_ = 300;
											}
											else if (model.Check(data.ChipModel.FLAG_ANIM))
											{
												this.errLine_ = 310;
												partFrame = building.animFrame_ % partSeb.GetMaxFrame();
												int[] rect = this.apdat_.GetBRectSeb(this.apdat_.resChip_.seb[model.seb_], offsetX + chipX, offsetY + chipY, partFrame);
												if (KairoMath.CheckHitRect(0, VIEW_Y, VIEW_W, VIEW_H, rect[0], rect[1], rect[2], rect[3]))
												{
													this.apdat_.InsertGameObject(0, 9, model.id_ * 10000 + l * 100 + m, partDepth, model.seb_, partFrame, chipX, chipY, option, -1, alpha, 100);
												}
												this.errLine_ = 320;
											}
											else if (model.vehicle_ != -1 && building.vehicleHuman_ == null)
											{
												this.errLine_ = 330;
												data.VehicleData vehicleData = this.apdat_.vehicleData_[model.vehicle_];
												this.apdat_.InsertGameObject(0, 12, 0, partDepth, vehicleData.seb_ + (building.GetFrame() + 2) % 4, 0, chipX + 24, chipY + 12, option, -1, alpha, 100);
												this.errLine_ = 340;
											}
										}
									}
								}
								this.errLine_ = 350;
							}
						}
					}
				}
				this.errLine_ = 360;
				// Hatakes in the around-build/change list are outlined for alternate ten-frame
				// spans at drawY_ + 240. Model 18 draws four quadrants, using frames from its cell
				// and the cells above and to the left.
				if (this.state_ == STATE_BUILD_HATAKE_AROUND || this.state_ == STATE_CHANGE_HATAKE_AROUND)
				{
					if (this.frame_ / 10 % 2 == 0)
					{
						for (int hatakeIndex = 0; hatakeIndex < this.buildHatakeAround_.Size(); hatakeIndex++)
						{
							game.Hatake hatake = this.buildHatakeAround_.ElementAt(hatakeIndex);
							for (int buildingIndex = 0; buildingIndex < hatake.buildings_.Size(); buildingIndex++)
							{
								game.Building hatakeBuilding = hatake.buildings_.ElementAt(buildingIndex);
								game.MapChip hatakeChip = hatakeBuilding.GetMapChip();
								int baseX = hatakeChip.drawX_;
								int baseY = hatakeChip.drawY_;
								int depth = hatakeChip.drawY_ + 240;
								int outlineSeb = 44;
								if (hatakeBuilding.GetModelId() == 18)
								{
									int cellX = hatakeChip.xi_;
									int cellY = hatakeChip.yi_;
									hatakeChip = currentMap.mapchips_[cellY - 1][cellX - 1];
									this.apdat_.InsertGameObject(2, 3, 0, depth, outlineSeb, hatakeChip.GetFrame(false), baseX, baseY - 24, 0);
									hatakeChip = currentMap.mapchips_[cellY - 1][cellX];
									this.apdat_.InsertGameObject(2, 3, 0, depth, outlineSeb, hatakeChip.GetFrame(false), baseX + 24, baseY - 12, 0);
									hatakeChip = currentMap.mapchips_[cellY][cellX - 1];
									this.apdat_.InsertGameObject(2, 3, 0, depth, outlineSeb, hatakeChip.GetFrame(false), baseX - 24, baseY - 12, 0);
									hatakeChip = currentMap.mapchips_[cellY][cellX];
									this.apdat_.InsertGameObject(2, 3, 0, depth, outlineSeb, hatakeChip.GetFrame(false), baseX, baseY, 0);
								}
								else
								{
									this.apdat_.InsertGameObject(0, 3, 0, depth, outlineSeb, hatakeBuilding.GetFrame(), baseX, baseY, 0);
								}
							}
						}
					}
				}
				this.errLine_ = 370;
				// In normal mode, buildings with a balloon number or michiganai_ get a balloon
				// centred over the footprint. A 2x2 structure shifts it by 0 in x (-12 + 12) and
				// by -18 in y (-6 - 12), then by -30 minus the building height.
				if (normalMode)
				{
					this.errLine_ = 380;
					for (int buildingIndex = 0; buildingIndex < currentMap.buildings_.Size(); buildingIndex++)
					{
						game.Building mapBuilding = currentMap.buildings_.ElementAt(buildingIndex);
						game.MapChip buildingChip = currentMap.mapchips_[mapBuilding.yi_][mapBuilding.xi_];
						if (mapBuilding.fukidashiNo_ != -1 || mapBuilding.michiganai_)
						{
							int balloonX = buildingChip.drawX_;
							int balloonY = buildingChip.drawY_;
							int balloonDepth = buildingChip.drawY_ + 12;
							data.ChipModel buildingModel = mapBuilding.GetModel();
							int offsetY_ = -30 - mapBuilding.GetHeight();
							int widthNum = buildingModel.GetWidthNum();
							int heightNum = buildingModel.GetHeightNum();
							if (buildingModel.structure_.Length * buildingModel.structure_[0].Length > 1)
							{
								widthNum = buildingModel.structure_[0].Length;
								heightNum = buildingModel.structure_.Length;
							}
							balloonX += -(widthNum - 1) * 24 / 2 + (heightNum - 1) * 24 / 2;
							balloonY += -(widthNum - 1) * 12 / 2 - heightNum * 12 / 2;
							// Numbered balloons show only in state 0. The michiganai_ balloon uses
							// frame 27 and is skipped for type-4 models at frame 15. The first
							// cull passes map coordinates and shifts the result, while the second
							// passes shifted coordinates.
							if (this.state_ == 0 && mapBuilding.fukidashiNo_ != -1)
							{
								int[] rect = this.apdat_.GetBRectFukidashi(balloonX + 24, balloonY + 23 + offsetY_);
								if (KairoMath.CheckHitRect(0, VIEW_Y, VIEW_W, VIEW_H, rect[0] + offsetX, rect[1] + offsetY, rect[2], rect[3]))
								{
									this.apdat_.InsertGameObject(0, 0, mapBuilding.fukidashiTime_, balloonDepth, 0, mapBuilding.fukidashiNo_, balloonX + 24, balloonY + 23 + offsetY_, 0);
								}
							}
							else if (mapBuilding.michiganai_)
							{
								bool showBalloon = true;
								if (buildingModel.type_ == 4 && mapBuilding.GetFrame() == 15)
								{
									showBalloon = false;
								}
								if (showBalloon)
								{
									int[] rect = this.apdat_.GetBRectFukidashi(offsetX + balloonX + 24, offsetY + balloonY + 23 + offsetY_);
									if (KairoMath.CheckHitRect(0, VIEW_Y, VIEW_W, VIEW_H, rect[0], rect[1], rect[2], rect[3]))
									{
										this.apdat_.InsertGameObject(0, 0, mapBuilding.fukidashiTime_, balloonDepth, 0, 27, balloonX + 24, balloonY + 23 + offsetY_);
									}
								}
							}
						}
					}
					this.errLine_ = 390;
					// Hatake parameter entries whose first value is 0 put an icon at cell
					// (param[5], param[6]), with key row*100 + column and frame param[4].
					for (int hatakeIndex = 0; hatakeIndex < currentMap.hatakeList_.Size(); hatakeIndex++)
					{
						game.Hatake hatake = currentMap.hatakeList_.ElementAt(hatakeIndex);
						for (int paramIndex = 0; paramIndex < hatake.params_.Size(); paramIndex++)
						{
							int[] param = hatake.params_.ElementAt(paramIndex);
							if (param[0] == 0)
							{
								int paramXi = param[5];
								int paramYi = param[6];
								game.MapChip paramChip = currentMap.mapchips_[paramYi][paramXi];
								int depth = paramChip.drawY_ + 12 + 23;
								int iconX = paramChip.drawX_ + 24;
								int iconY = paramChip.drawY_ - 10 - 10;
								this.apdat_.InsertGameObject(0, 22, param[6] * 100 + param[5], depth, 0, param[4], iconX, iconY);
							}
						}
					}
					this.errLine_ = 400;
				}
				this.errLine_ = 410;
				// Second human pass: only humans flagged by the first pass, visible, and with a
				// valid first paint sprite are drawn. A paint owner of -1 is replaced with the
				// list index inside the human's own array, so the value stays for later calls.
				for (int humanIndex = 0; humanIndex < this.apdat_.humans_.Size(); humanIndex++)
				{
					game.Human human = this.apdat_.humans_.ElementAt(humanIndex);
					if (human.map_ == currentMap)
					{
						if (human.draw_)
						{
							if (human.Visible())
							{
								int drawX = human.GetDrawX();
								int drawY = human.GetDrawY();
								int[] rect = null;
								data.VehicleData vehicle = human.GetVehicle();
								if (human.paintInfo_[0][3] != -1)
								{
									if (human.type_ != 3)
									{
										rect = human.GetBoundingRect();
										if (KairoMath.CheckHitRect(0, VIEW_Y, VIEW_W, VIEW_H, offsetX + rect[0], offsetY + rect[1], rect[2], rect[3]))
										{
											for (int paintIndex = 0; paintIndex < human.paintNum_; paintIndex++)
											{
												int[] paint = human.paintInfo_[paintIndex];
												if (paint[1] == -1)
												{
													paint[1] = humanIndex;
												}
												this.apdat_.InsertGameObject(0, paint[0], paint[1], paint[2], paint[3], paint[4], paint[5], paint[6], 0);
												// Humans of type 2 whose home has camera_ get the
												// seb 116 overlay, offset 24 left and 12 up from
												// each paint entry.
												if (human.type_ == 2 && human.home_ != null && human.home_.camera_)
												{
													this.apdat_.InsertGameObject(0, 4, 0, paint[2] + 1, 116, this.update_ % 8, paint[5] - 24, paint[6] - 12, 0);
												}
											}
											// A human who owns a vehicle but is not riding it also
											// draws that vehicle at its last position, with depth
											// from the cell under it.
											if (human.IsHaveVehicle() && !human.IsRideVehicle())
											{
												int vehicleX = (int)human.lastVehicleX_;
												int vehicleY = (int)human.lastVehicleY_;
												int vehicleSeb = human.vehicle_.seb_ + human.lastVehicleDir_;
												game.MapChip vehicleChip = currentMap.GetMapChip(human.lastVehicleX_, human.lastVehicleY_);
												int vehicleDepth = vehicleChip.drawY_ + 12;
												this.apdat_.InsertGameObject(0, 12, humanIndex, vehicleDepth, vehicleSeb, 0, vehicleX, vehicleY, 0);
											}
										}
									}
									else
									{
										// Riding humans (type 3) are culled by their vehicle
										// sprite. Each paint entry becomes a vehicle entry whose
										// frame is frame_ wrapped by that seb's frame count.
										rect = this.apdat_.GetBRectSeb(this.apdat_.resVehicle_.seb[human.vehicle_.seb_ + human.dir_], (int)human.x_, (int)human.y_, 0);
										if (KairoMath.CheckHitRect(0, VIEW_Y, VIEW_W, VIEW_H, offsetX + rect[0], offsetY + rect[1], rect[2], rect[3]))
										{
											for (int paintIndex = 0; paintIndex < human.paintNum_; paintIndex++)
											{
												int[] paint = human.paintInfo_[paintIndex];
												if (paint[1] == -1)
												{
													paint[1] = humanIndex;
												}
												int depthOffset = 0;
												int vehicleSeb = vehicle.seb_ + human.dir_;
												int vehicleFrame = human.frame_ % this.apdat_.resVehicle_.seb[vehicleSeb].GetMaxFrame();
												this.apdat_.InsertGameObject(0, 12, humanIndex, paint[2] + depthOffset, vehicleSeb, vehicleFrame, paint[5], paint[6], 0);
											}
										}
									}
									// Bubbles are added once per paint entry, at that entry's
									// depth plus 4. The speech bubble is suppressed while a
									// parameter frame runs. The parameter cull rect is widened by
									// 10 px on each side.
									if (this.state_ == 0 && normalMode)
									{
										int headX = human.headCenterX_;
										int headY = human.headTopY_;
										if (human.fukidashiNo_ != -1 && human.addParameterFrame_ <= 0)
										{
											rect = this.apdat_.GetBRectFukidashi(offsetX + headX, offsetY + headY);
											if (KairoMath.CheckHitRect(0, VIEW_Y, VIEW_W, VIEW_H, rect[0], rect[1], rect[2], rect[3]))
											{
												for (int paintIndex = 0; paintIndex < human.paintNum_; paintIndex++)
												{
													int[] paint = human.paintInfo_[paintIndex];
													this.apdat_.InsertGameObject(0, 0, human.fukidashiTime_, paint[2] + 4, 0, human.fukidashiNo_, headX, headY);
												}
											}
										}
										if (human.addParameterWait_ <= 0 && human.addParameterFrame_ > 0)
										{
											rect = this.apdat_.GetBRectFukidashi(offsetX + drawX, offsetY + drawY - 10);
											if (KairoMath.CheckHitRect(0, VIEW_Y, VIEW_W, VIEW_H, rect[0] - 10, rect[1], rect[2] + 20, rect[3]))
											{
												for (int paintIndex = 0; paintIndex < human.paintNum_; paintIndex++)
												{
													int[] paint = human.paintInfo_[paintIndex];
													if (human.addParameterType_ == 0)
													{
														if (showParamEffect)
														{
															this.apdat_.InsertGameObject(0, 10, humanIndex, paint[2] + 2, 92, humanIndex, paint[5], paint[6], 0);
														}
													}
													else if (human.addParameterType_ == 1)
													{
														if (showParamEffect)
														{
															this.apdat_.InsertGameObject(0, 10, humanIndex, paint[2] + 2, 92, humanIndex, paint[5], paint[6], 0);
															this.apdat_.InsertGameObject(0, 4, humanIndex, paint[2] + 3, 68, human.addParameterFrame_, headX, headY - 10, 0);
														}
													}
													else
													{
														this.apdat_.InsertGameObject(0, 6, humanIndex, paint[2] + 2, 0, human.addParameterType_, headX, headY - 10, 0);
													}
												}
											}
										}
									}
								}
							}
						}
					}
				}
				this.errLine_ = 420;
				// Unique item positions are [column, row]. Models with FLAG_ANIM cycle their frame
				// with update_, and the rest use the model's fixed frame. Each item also gets an
				// icon 24 right and 12 down.
				for (int itemIndex = 0; itemIndex < currentMap.uniqueItem_.Length; itemIndex++)
				{
					if (currentMap.uniqueItem_[itemIndex] != null)
					{
						int[] uniqueItemPos = currentMap.GetUniqueItemPos(itemIndex);
						game.MapChip itemChip = currentMap.mapchips_[uniqueItemPos[1]][uniqueItemPos[0]];
						int itemDepth = itemChip.drawY_ + 12 + 1;
						int itemX = itemChip.drawX_;
						int itemY = itemChip.drawY_ - itemChip.GetHeight();
						data.ChipModel itemModel = this.apdat_.chipModels_[currentMap.uniqueItem_[itemIndex].chip_];
						int itemFrame = itemModel.frame_;
						if (itemModel.Check(data.ChipModel.FLAG_ANIM))
						{
							itemFrame = this.update_ % this.apdat_.resChip_.seb[itemModel.seb_].GetMaxFrame();
						}
						int[] rect = this.apdat_.GetBRectSeb(this.apdat_.resChip_.seb[itemModel.seb_], offsetX + itemX, offsetY + itemY, 0);
						if (KairoMath.CheckHitRect(0, VIEW_Y, VIEW_W, VIEW_H, rect[0], rect[1], rect[2], rect[3]))
						{
							this.apdat_.InsertGameObject(0, 9, 0, itemDepth, itemModel.seb_, itemFrame, itemX, itemY);
						}
						rect = this.apdat_.GetBRectSeb(this.apdat_.resCom_.seb[114], offsetX + itemX + 24, offsetY + itemY + 12, 0);
						if (KairoMath.CheckHitRect(0, VIEW_Y, VIEW_W, VIEW_H, rect[0], rect[1], rect[2], rect[3]))
						{
							this.apdat_.InsertGameObject(0, 23, 0, itemDepth + 4, currentMap.uniqueItem_[itemIndex].GetMonthFrame(), currentMap.uniqueItemFrame_[itemIndex], itemX + 24, itemY + 12, 0);
						}
					}
				}
				this.errLine_ = 430;
				// An active contest pulses seb 33 on its cell when xi_ is not -1. It then outlines
				// its lot, or the map's whole search lot when its range is -1.
				if (this.apdat_.contest_ != null)
				{
					if (this.apdat_.contest_.xi_ != -1)
					{
						game.MapChip contestChip = currentMap.mapchips_[this.apdat_.contest_.yi_][this.apdat_.contest_.xi_];
						int contestDepth = contestChip.drawY_ + 12;
						int contestFrame = this.update_ % this.apdat_.resGame_.seb[33].GetMaxFrame();
						int contestX = contestChip.drawX_;
						int contestY = contestChip.drawY_ - contestChip.GetHeight();
						int[] rect = this.apdat_.GetBRectSeb(this.apdat_.resGame_.seb[33], offsetX + contestX, offsetY + contestY, 0);
						if (KairoMath.CheckHitRect(0, VIEW_Y, VIEW_W, VIEW_H, rect[0], rect[1], rect[2], rect[3]))
						{
							this.apdat_.InsertGameObject(0, 3, 0, contestDepth, 33, contestFrame, contestX, contestY, 0);
						}
					}
					int left = this.apdat_.contest_.lotLeft_;
					int top = this.apdat_.contest_.lotTop_;
					int right = this.apdat_.contest_.lotRight_;
					int bottom = this.apdat_.contest_.lotBottom_;
					if (this.apdat_.contest_.data_.range_ == -1)
					{
						left = currentMap.lotLeft_;
						top = currentMap.lotTop_;
						right = currentMap.data_.xSearchLot_;
						bottom = currentMap.data_.ySearchLot_;
					}
					// Corners get frames 4..7 (top-left, top-right, bottom-right, bottom-left) and
					// edges get 0..3 (top, right, bottom, left). Interior cells are skipped. In a
					// 3x3 lot, the centre cell is skipped and its left neighbour gets 3. A
					// one-cell lot takes frame 4.
					for (int row = top; row <= bottom; row++)
					{
						for (int col = left; col <= right; col++)
						{
							game.MapChip lotChip = currentMap.mapchips_[row][col];
							int lotX = lotChip.drawX_;
							int lotY = lotChip.drawY_ - lotChip.GetHeight();
							// The depth works out to drawY_ - 47, so borders sort well below
							// entries from the same row.
							int lotDepth = lotChip.drawY_ + 12 - 60 + 1;
							int edgeFrame = 0;
							if (row == top && col == left)
							{
								edgeFrame = 4;
							}
							else if (row == top && col == right)
							{
								edgeFrame = 5;
							}
							else if (row == bottom && col == right)
							{
								edgeFrame = 6;
							}
							else if (row == bottom && col == left)
							{
								edgeFrame = 7;
							}
							else if (row == top)
							{
								edgeFrame = 0;
							}
							else if (col == right)
							{
								edgeFrame = 1;
							}
							else if (row == bottom)
							{
								edgeFrame = 2;
							}
							else
							{
								if (col != left)
								{
									continue;
								}
								edgeFrame = 3;
							}
							int[] rect = this.apdat_.GetBRectSeb(this.apdat_.resGame_.seb[34], offsetX + lotX, offsetY + lotY, edgeFrame);
							if (KairoMath.CheckHitRect(0, VIEW_Y, VIEW_W, VIEW_H, rect[0], rect[1], rect[2], rect[3]))
							{
								this.apdat_.InsertGameObject(0, 3, 0, lotDepth, 34, edgeFrame, lotX, lotY, 0);
							}
						}
					}
				}
				this.errLine_ = 440;
				// Each corner with data draws its border with seb 6 + index. The corner matching
				// GetSeason() is placed 2 deeper, which keeps it ahead of overlapping borders.
				for (int cornerIndex = 0; cornerIndex < currentMap.cornerList_.Length; cornerIndex++)
				{
					if (currentMap.cornerList_[cornerIndex].data_ != null)
					{
						int cornerLeft = currentMap.cornerList_[cornerIndex].lotLeft_;
						int cornerTop = currentMap.cornerList_[cornerIndex].lotTop_;
						int cornerRight = currentMap.cornerList_[cornerIndex].lotRight_;
						int cornerBottom = currentMap.cornerList_[cornerIndex].lotBottom_;
						int cornerSeb = 6 + cornerIndex;
						for (int row = cornerTop; row <= cornerBottom; row++)
						{
							for (int col = cornerLeft; col <= cornerRight; col++)
							{
								game.MapChip lotChip = currentMap.mapchips_[row][col];
								int lotX = lotChip.drawX_;
								int lotY = lotChip.drawY_ - lotChip.GetHeight();
								int lotDepth = lotChip.drawY_ + 12 - 60;
								if (cornerIndex == this.apdat_.GetSeason())
								{
									lotDepth += 2;
								}
								int edgeFrame = 0;
								if (row == cornerTop && col == cornerLeft)
								{
									edgeFrame = 4;
								}
								else if (row == cornerTop && col == cornerRight)
								{
									edgeFrame = 5;
								}
								else if (row == cornerBottom && col == cornerRight)
								{
									edgeFrame = 6;
								}
								else if (row == cornerBottom && col == cornerLeft)
								{
									edgeFrame = 7;
								}
								else if (row == cornerTop)
								{
									edgeFrame = 0;
								}
								else if (col == cornerRight)
								{
									edgeFrame = 1;
								}
								else if (row == cornerBottom)
								{
									edgeFrame = 2;
								}
								else
								{
									if (col != cornerLeft)
									{
										continue;
									}
									edgeFrame = 3;
								}
								int[] rect = this.apdat_.GetBRectSeb(this.apdat_.resGame_.seb[cornerSeb], offsetX + lotX, offsetY + lotY, edgeFrame);
								if (KairoMath.CheckHitRect(0, VIEW_Y, VIEW_W, VIEW_H, rect[0], rect[1], rect[2], rect[3]))
								{
									this.apdat_.InsertGameObject(0, 3, 0, lotDepth, cornerSeb, edgeFrame, lotX, lotY, 0);
								}
							}
						}
					}
				}
				this.errLine_ = 450;
				// In state 0 with the cursor recently shown, a home with a resident marks every
				// search-lot cell in the walk range that the route map reaches, skipping type-4
				// cells. Reached cells are those whose first value is not int.MaxValue.
				if (this.state_ == 0 && this.cursorHideWait_ > 0 && normalMode && currentMap.CheckLot(curCellLocation[0], curCellLocation[1]))
				{
					game.MapChip cursorChip = currentMap.mapchips_[curCellLocation[1]][curCellLocation[0]];
					data.ChipModel cursorModel = cursorChip.GetModel();
					if (cursorModel != null && cursorModel.type_ == 16 && cursorChip.GetBuilding().resident_ != null)
					{
						game.Building home = cursorChip.GetBuilding();
						int[] aroundRect = home.GetAroundRect(home.resident_.GetWalkRange());
						int[][][] routeMapDFS = currentMap.GetRouteMapDFS(home.xi_, home.yi_, true);
						for (int row = aroundRect[1]; row <= aroundRect[3]; row++)
						{
							for (int col = aroundRect[0]; col <= aroundRect[2]; col++)
							{
								if (currentMap.CheckSearchLot(col, row))
								{
									game.MapChip rangeChip = currentMap.mapchips_[row][col];
									if (routeMapDFS[row][col][0] != 2147483647)
									{
										if (rangeChip.GetModel() == null || rangeChip.GetModel().type_ != 4)
										{
											int rangeX = rangeChip.drawX_;
											int rangeY = rangeChip.drawY_ - rangeChip.GetHeight();
											int rangeDepth = rangeChip.drawY_ + 12 - 60 + 2;
											int[] rect = this.apdat_.GetBRectSeb(this.apdat_.resGame_.seb[34], offsetX + rangeX, offsetY + rangeY, 4);
											if (KairoMath.CheckHitRect(0, VIEW_Y, VIEW_W, VIEW_H, rect[0], rect[1], rect[2], rect[3]))
											{
												this.apdat_.InsertGameObject(0, 3, 0, rangeDepth, 3, 4, rangeX, rangeY, 0);
											}
										}
									}
								}
							}
						}
					}
					else if (cursorModel != null && cursorModel.IsItem())
					{
						game.Building itemBuilding = cursorChip.GetBuilding();
						int[] itemRect = itemBuilding.GetAroundRect(2);
						int left = AppData.Clamp(itemRect[0], currentMap.lotLeft_, currentMap.data_.xSearchLot_);
						int top = AppData.Clamp(itemRect[1], currentMap.lotTop_, currentMap.data_.ySearchLot_);
						int right = AppData.Clamp(itemRect[2], currentMap.lotLeft_, currentMap.data_.xSearchLot_);
						int bottom = AppData.Clamp(itemRect[3], currentMap.lotTop_, currentMap.data_.ySearchLot_);
						for (int row = top; row <= bottom; row++)
						{
							for (int col = left; col <= right; col++)
							{
								game.MapChip areaChip = currentMap.mapchips_[row][col];
								int areaX = areaChip.drawX_;
								int areaY = areaChip.drawY_ - areaChip.GetHeight();
								int areaDepth = areaChip.drawY_ + 12 - 60 + 1;
								int edgeFrame = 0;
								if (row == top && col == left)
								{
									edgeFrame = 4;
								}
								else if (row == top && col == right)
								{
									edgeFrame = 5;
								}
								else if (row == bottom && col == right)
								{
									edgeFrame = 6;
								}
								else if (row == bottom && col == left)
								{
									edgeFrame = 7;
								}
								else if (row == top)
								{
									edgeFrame = 0;
								}
								else if (col == right)
								{
									edgeFrame = 1;
								}
								else if (row == bottom)
								{
									edgeFrame = 2;
								}
								else
								{
									if (col != left)
									{
										continue;
									}
									edgeFrame = 3;
								}
								int[] rect = this.apdat_.GetBRectSeb(this.apdat_.resGame_.seb[34], offsetX + areaX, offsetY + areaY, edgeFrame);
								if (KairoMath.CheckHitRect(0, VIEW_Y, VIEW_W, VIEW_H, rect[0], rect[1], rect[2], rect[3]))
								{
									this.apdat_.InsertGameObject(0, 3, 0, areaDepth, 34, edgeFrame, areaX, areaY, 0);
								}
							}
						}
					}
				}
				this.errLine_ = 460;
			}
			finally
			{
				// Runs even when a stage throws, so the static view size never keeps the
				// game-sized values.
				VIEW_W = savedViewW;
				VIEW_H = savedViewH;
			}
			this.errLine_ = 470;
			// Elapsed wall-clock milliseconds for the whole build, including the restore.
			this.zsortMillis_ = java.lang.JSystem.CurrentTimeMillis() - startMillis;
			this.errFunc_ = -1;
			this.errLine_ = -1;
		}
	}
}
