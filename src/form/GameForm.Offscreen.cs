/*
 * Rebuilds the offscreen z-sorted draw list for the current map on each call. The method clears
 * list ZLIST_OFFSCREEN, then queues SEB_SOTOGAWA00 tiles in four passes around the lot, dropping
 * tiles that fall outside the view widened by 240 px horizontally and 120 px vertically. It then
 * walks every cell inside the lot bounds and queues under-stack objects, child models and each
 * cell of a model's structure grid. Each queued object gets a depth key and a handle of model id *
 * ZSD_ID_HANDLE_RATE + row * ZSD_ID_HANDLE_OFFSET + column. errFunc_ and errLine_ mark the stage
 * reached and are reset to -1 only when the method finishes, so an exception leaves the last stage
 * recorded.
 */
using UnityEngine;
using game;
using data;
using main;
using kairo;
using kairo.unity.ui;
using kairo.unity.util;
namespace form
{
	public partial class GameForm : MyFormBase
	{
		//------------------メソッド[CC]--------------

		public void UpdateOffscreen ()
		{
			errFunc_ = 3;
			errLine_ = 0;
			// hatake is true when save slot 10 is non-zero; it is read only at the end, to add a
			// GOBJTYPE_LANTERN object for structure models with flag 8192.
			bool hatake = (apdat_.save_.ints [10] != 0);

			// Both offsets stay zero for the whole method; they are added to every chip draw
			// position.
			int offsetX = 0;
			int offsetY = 0;
			// Every pass below only inserts, so the list must be cleared first or the previous
			// call's objects would remain.
			apdat_.ClearZSortObjects (AppData.ZLIST_OFFSCREEN);
			Map map = apdat_.scene_.GetCurrentMap ();
			errLine_ = 10;
			// Culling rectangle in screen pixels; e.g. viewX_ = 100 and viewW_ = 800 give a
			// horizontal range of -140 to 1140.
			int viewX = map.viewX_ - 240;
			int viewY = map.viewY_ - 120;
			int viewR = map.viewX_ + map.viewW_ + 240;
			int viewB = map.viewY_ + map.viewH_ + 120;
			int lotLeft = map.lotLeft_;
			int lotTop = map.lotTop_;
			int lotRight = map.lotRight_;
			int lotBottom = map.lotBottom_;
			// maxXY is the larger lot span, halved plus one; e.g. a lot 40 cells wide and 30 tall
			// gives 40 / 2 + 1 = 21 steps of 4 cells each.
			int maxXY = (map.lotBottom_ - map.lotTop_ > map.lotRight_ - map.lotLeft_) ? (map.lotBottom_ - map.lotTop_) : (map.lotRight_ - map.lotLeft_);
			maxXY = maxXY / 2 + 1;
			// First pass covers the columns left of the lot, moving outward from x = lotLeft - 1
			// in steps of 4, with rows running up from lotBottom. The row at lotBottom uses frame
			// 8, the row 4 above it uses frame 7, and every other row uses frame 0.
			for (int i = 0; i < maxXY; i++) {
				int x = lotLeft - 1 - 4 * i;
				for (int j = 0; j < maxXY; j++) {
					int y = lotBottom - 4 * j;
					int drawX = map.GetIsometricX (x, y);
					int drawY = map.GetIsometricY (x, y);
					int frame = 0;
					if (y == lotBottom) {
						frame = 8;
					}
					if (y == lotBottom - 4) {
						frame = 7;
					}
					int[] rectInfo = apdat_.GetBRectSeb (apdat_.resChip_.seb [ChipModel.SEB_SOTOGAWA00], drawX, drawY, frame);
					// Axis-aligned overlap test that treats the returned rect as left, top, width,
					// height against the widened view.
					bool inView = viewX <= rectInfo [0] + rectInfo [2] && viewY <= rectInfo [1] + rectInfo [3]
    && viewR >= rectInfo [0] && viewB >= rectInfo [1];
						// break ends this column at its first off-view tile, so farther rows in
						// the same column are never tried; the outer loop still moves on to the
						// next column.
						if (inView == false) {
							break;
						}
						if (inView == true) {
							// Depth is drawY - 84. Frame 7 queues the same sprite a second time
							// with the trailing index 1 and a depth one greater, so the copy sorts
							// just after the first.
							apdat_.InsertGameObject (AppData.ZLIST_OFFSCREEN, AppData.GOBJTYPE_MAPCHIP, 0, drawY - 84, ChipModel.SEB_SOTOGAWA00, frame,
						                      drawX, drawY, 0, 0);
							if (frame == 7) {
								apdat_.InsertGameObject (AppData.ZLIST_OFFSCREEN, AppData.GOBJTYPE_MAPCHIP, 0, drawY - 84 + 1, ChipModel.SEB_SOTOGAWA00, frame,
						                      drawX, drawY, 0,1);
							}
					}
				}
			}

			// maxXY is halved again here, e.g. 21 becomes 11, so this pass takes fewer steps than
			// the first.
			maxXY = maxXY / 2 + 1;
			// Second pass covers the rows above the lot, moving outward from y = lotTop - 1.
			// Columns run leftward from lotRight, and the three nearest columns use frames 6, 5
			// and 4.
			for (int i = 0; i < maxXY; i++) {
				int y = lotTop - 1 - 4 * i;
				for (int j = 0; j < maxXY; j++) {
					int x = lotRight - 4 * j;
					int drawX = map.GetIsometricX (x, y);
					int drawY = map.GetIsometricY (x, y);
					int frame = 0;
					if (x == lotRight) {
						frame = 6;
					} else {
						if (x == lotRight - 4) {
							frame = 5;
						} else if (x == lotRight - 8) {
							frame = 4;
						}
					}
						int[] rectInfo = apdat_.GetBRectSeb (apdat_.resChip_.seb [ChipModel.SEB_SOTOGAWA00], drawX, drawY, frame);
						bool inView = viewX <= rectInfo [0] + rectInfo [2] && viewY <= rectInfo [1] + rectInfo [3]
    && viewR >= rectInfo [0] && viewB >= rectInfo [1];
						if (inView == false) {
							break;
						}
						if (inView == true) {
							apdat_.InsertGameObject (AppData.ZLIST_OFFSCREEN, AppData.GOBJTYPE_MAPCHIP, 0, drawY - 84, ChipModel.SEB_SOTOGAWA00, frame,
		                      drawX, drawY, 0, 0);
							// Only frames 4 and 5 get the extra copy with trailing index 1 at
							// depth + 1.
							if (frame == 4 || frame == 5) {
							apdat_.InsertGameObject (AppData.ZLIST_OFFSCREEN, AppData.GOBJTYPE_MAPCHIP, 0, drawY - 84 + 1, ChipModel.SEB_SOTOGAWA00, frame,
		                      drawX, drawY, 0,1);
							}
						}
				}
			}

			// maxXY goes back to the full unhalved span, 40 in the example above.
			maxXY = (map.lotBottom_ - map.lotTop_ > map.lotRight_ - map.lotLeft_) ? (map.lotBottom_ - map.lotTop_) : (map.lotRight_ - map.lotLeft_);
			// Third pass covers four columns right of the lot at x = lotRight + 3, +7, +11 and
			// +15, since 4 * (i + 1) + 1 - 2 = 4i + 3. Every tile uses frame 0.
			for (int i = 0; i < 4; i++) {
				int x = lotRight + 4 * (i + 1) + 1 - 2;
				for (int j = 0; j < maxXY; j++) {
					int y = lotBottom - 4 * j;
					int drawX = map.GetIsometricX (x, y);
					int drawY = map.GetIsometricY (x, y);
					int[] rectInfo = apdat_.GetBRectSeb (apdat_.resChip_.seb [ChipModel.SEB_SOTOGAWA00], drawX, drawY, 0);
					bool inView = viewX <= rectInfo [0] + rectInfo [2] && viewY <= rectInfo [1] + rectInfo [3]
    && viewR >= rectInfo [0] && viewB >= rectInfo [1];
					// Unlike the first two passes, continue skips only the off-view tile, so the
					// rest of the column is still tested.
					if (inView == false) {
						continue;
					}
					if (inView == true) {
							// Depth is plain drawY, with no -84 offset, and this call uses the
							// shorter InsertGameObject overload.
							apdat_.InsertGameObject (AppData.ZLIST_OFFSCREEN, AppData.GOBJTYPE_MAPCHIP, 0, drawY, ChipModel.SEB_SOTOGAWA00, 0,
					                      drawX, drawY);
					}
				}
			}

			// Fourth pass covers four rows below the lot at y = lotBottom + 3 to +15, with x
			// running leftward from lotRight + 15 in steps of 4.
			for (int i = 0; i < 4; i++) {
				int y = lotBottom + 4 * (i + 1) + 1 - 2;
				for (int j = 0; j < maxXY; j++) {
					int x = (lotRight + 16) - 4 * j - 1;
					int drawX = map.GetIsometricX (x, y);
					int drawY = map.GetIsometricY (x, y);
					int[] rectInfo = apdat_.GetBRectSeb (apdat_.resChip_.seb [ChipModel.SEB_SOTOGAWA00], drawX, drawY, 0);
					bool inView = viewX <= rectInfo [0] + rectInfo [2] && viewY <= rectInfo [1] + rectInfo [3]
    && viewR >= rectInfo [0] && viewB >= rectInfo [1];
					if (inView == false) {
						continue;
					}
					if (inView == true) {
							apdat_.InsertGameObject (AppData.ZLIST_OFFSCREEN, AppData.GOBJTYPE_MAPCHIP, 0, drawY, ChipModel.SEB_SOTOGAWA00, 0,
					                      drawX, drawY);
					}
				}
			}
			errLine_ = 20;
			// mapchips_ is indexed [row][column]; i walks rows and j walks columns, both inclusive
			// of the lot bounds.
			MapChip[][] mapchips = map.mapchips_;
			int minX = map.lotLeft_;
			int maxX = map.lotRight_;
			int minY = map.lotTop_;
			int maxY = map.lotBottom_;
			for (int i = minY; i <= maxY; i++) {
				for (int j = minX; j <= maxX; j++) {
					MapChip mapchip = mapchips[i][j];
					if (mapchip == null) {
						continue;
					}

					// A building's model takes precedence over the chip's own model, and the
					// chosen model gates the later steps.
					Building building = mapchip.GetBuilding ();
					ChipModel model = null;
					if (building != null) {
						model = building.GetModel ();
					} else {
						model = mapchip.GetModel ();
					}

					int drawX = mapchip.drawX_ + offsetX;
					int drawY = mapchip.drawY_ + offsetY;
					int alpha = 0;

					//地中点
					ModelObject tmep = mapchip.GetUnderStackTop ();
					// The under-stack top object is queued before the construction check below, so
					// it is drawn even while a building is being constructed.
					if (tmep != null && tmep.model_ != null) {
						ChipModel temp_model = tmep.model_;
						int tempframe = tmep.frame_;
						int tempidseb = temp_model.seb_;
						Seb tempseb = apdat_.resChip_.seb [tempidseb];
						// When save slot 44 is zero, seb 10 is replaced by 12 and seb 11 by 13
						// before drawing.
						if (apdat_.save_.ints [44] == 0) {
							if (tempidseb == 10) {
								tempidseb = 12;
								tempseb = apdat_.resChip_.seb [tempidseb];
							} else if (tempidseb == 11) {
								tempidseb = 13;
								tempseb = apdat_.resChip_.seb [tempidseb];
							}
						}
						// The object is queued only for models with flag 2048, and only when the
						// cell has no model or a model whose type is not MODEL_TYPE_MODEL.
						if (temp_model.Check (2048) == true && (model == null || model.type_ != ChipModelConst.MODEL_TYPE_MODEL)) {
							int[] rects = apdat_.GetBRectSeb (tempseb, drawX, drawY, tempframe);
							// Depth example: drawY_ + ZORDER_OFFSET_MAP - 3 *
							// ISOMETRIC_TILE_HEIGHT, lowered by another ZORDER_OFFSET_MAP when the
							// model has flag 2.
							int depth = mapchip.drawY_ + AppConst.ZORDER_OFFSET_MAP;
							depth -= AppConst.ISOMETRIC_TILE_HEIGHT * 3;
							if (temp_model.Check (2) == true) {
								depth -= AppConst.ZORDER_OFFSET_MAP;
							}
							apdat_.InsertGameObject (
		                        AppData.ZLIST_OFFSCREEN,
		                        AppData.GOBJTYPE_MAPCHIP,
		                        temp_model.id_ * AppConst.ZSD_ID_HANDLE_RATE + i * AppConst.ZSD_ID_HANDLE_OFFSET + j,
		                        depth, tempidseb, tempframe,
		                        drawX, drawY, alpha, -1, 255, AppConst.ZSD_ID_HANDLE_OFFSET);
						}
					}

					// A building under construction queues nothing beyond the under-stack object
					// above.
					if (building != null && building.IsConstructing () == true) {
						continue;
					}
					
					if (mapchip.child_ != null) {
						ChipModel cmodel = mapchip.child_.GetModel ();
						int type = AppData.GOBJTYPE_MAPCHIP;
						int idseb = cmodel.seb_;
						int depth = (mapchip.drawY_ + AppConst.ZORDER_OFFSET_MAP);

						// The child is lowered by 10 when this cell shares a row or a column with
						// the building's xi_/yi_, and by 2 otherwise; e.g. with xi_ = 5 and yi_ =
						// 7, cell (i = 7, j = 6) gets -10 and cell (8, 6) gets -2.
						if (j != mapchip.GetBuilding ().xi_ && i != mapchip.GetBuilding ().yi_) {
							depth -= 2;
						} else {
							depth -= 10;
						}

						apdat_.InsertGameObject (AppData.ZLIST_OFFSCREEN, type, cmodel.id_ * AppConst.ZSD_ID_HANDLE_RATE + i * AppConst.ZSD_ID_HANDLE_OFFSET + j, depth,
		                       idseb, mapchip.child_.GetFrame (),
		                       drawX, drawY, alpha, -1, 255, AppConst.ZSD_ID_HANDLE_OFFSET);
					}
					// Cells with no model, or whose GetParentXi is not -1, queue nothing further.
					if (model == null || mapchip.GetParentXi () != -1) {
						continue;
					}
					int idSeb = model.seb_;
					Seb seb = apdat_.resChip_.seb [idSeb];

					// frame2 is taken from this cell and reused for every structure cell below,
					// not read per cell.
					int frame2 = mapchip.GetFrame ();
					// Raising drawY by the chip height lifts the sprite above its ground position.
					drawY -= mapchip.GetHeight ();
					int[] rects2 = apdat_.GetBRectSeb (seb, drawX, drawY, frame2);
				//----------------------------------
				//不動チップ描画
				//----------------------------------
				errLine_ = 155;
				// structure_ is a jagged grid of chip model ids in which -1 means empty, and this
				// cell is its last row and last column. For a 2 by 3 grid at i = 10 and j = 20, k
				// = 0, l = 0 maps to cell [9][18] and k = 1, l = 2 maps to [10][20].
				for (int k = 0; k < model.structure_.Length; k++) {
					for (int l = 0; l < model.structure_[k].Length; l++) {
						errLine_ = 160;
						int structureID = model.structure_ [k] [l];
						// alpha is reset for each structure cell because the loops share the
						// variable.
						alpha = 0;
						if (structureID == -1) {
							continue;
						}
						ChipModel structureModel = apdat_.chipModels_ [structureID];
						// Event models and models with flag 268435456 are not drawn.
						if (structureModel.type_ == ChipModelConst.MODEL_TYPE_EVENT || structureModel.Check (268435456) == true) {
							continue;
						}
						seb = apdat_.resChip_.seb [structureModel.seb_];
						MapChip addChip = map.mapchips_ [i - (model.structure_.Length - 1) + k] [j - (model.structure_ [k].Length - 1) + l];
						drawX = (addChip).drawX_ + offsetX;
						// Positions come from the target cell, not the current one, each raised by
						// its own height.
						drawY = (addChip).drawY_ + offsetY - addChip.GetHeight ();
						int type = AppData.GOBJTYPE_MAPCHIP;
						int structureIdSeb = structureModel.seb_;
						int depth = (addChip.drawY_ + AppConst.ZORDER_OFFSET_MAP);
						// AMI and KOUSI models queue three objects with trailing indices layersNum
						// - 5, -6 and -7. Their depths are shifted by GetZSortDepthOffset for
						// layersNum - 2, -3 and -4.
						if (structureModel.type_ == ChipModelConst.MODEL_TYPE_AMI || structureModel.type_ == ChipModelConst.MODEL_TYPE_KOUSI) {
							int layersNum = seb.GetLayersNum ();
							int depthOffset;
							depthOffset = depth + mapchip.GetZSortDepthOffset (frame2, layersNum - 2);
							apdat_.InsertGameObject (AppData.ZLIST_OFFSCREEN, type, structureModel.id_ * AppConst.ZSD_ID_HANDLE_RATE + i * AppConst.ZSD_ID_HANDLE_OFFSET + j, depthOffset, structureIdSeb, frame2,
			                       drawX, drawY, alpha, layersNum - 5, 255, AppConst.ZSD_ID_HANDLE_OFFSET);
							depthOffset = depth + mapchip.GetZSortDepthOffset (frame2, layersNum - 3);
							apdat_.InsertGameObject (AppData.ZLIST_OFFSCREEN, type, structureModel.id_ * AppConst.ZSD_ID_HANDLE_RATE + i * AppConst.ZSD_ID_HANDLE_OFFSET + j, depthOffset, structureIdSeb, frame2,
			                       drawX, drawY, alpha, layersNum - 6, 255, AppConst.ZSD_ID_HANDLE_OFFSET);
							depthOffset = depth + mapchip.GetZSortDepthOffset (frame2, layersNum - 4);
							apdat_.InsertGameObject (AppData.ZLIST_OFFSCREEN, type, structureModel.id_ * AppConst.ZSD_ID_HANDLE_RATE + i * AppConst.ZSD_ID_HANDLE_OFFSET + j, depthOffset, structureIdSeb, frame2,
			                       drawX, drawY, alpha, layersNum - 7, 255, AppConst.ZSD_ID_HANDLE_OFFSET);
						} else if (structureModel.type_ == ChipModelConst.MODEL_TYPE_RESOURCE) {
							apdat_.InsertGameObject (AppData.ZLIST_OFFSCREEN, type, structureModel.id_ * AppConst.ZSD_ID_HANDLE_RATE + i * AppConst.ZSD_ID_HANDLE_OFFSET + j, depth - AppConst.ISOMETRIC_TILE_HEIGHT, structureIdSeb, frame2,
			                       drawX, drawY, alpha, 0, 255, AppConst.ZSD_ID_HANDLE_OFFSET);
							apdat_.InsertGameObject (AppData.ZLIST_OFFSCREEN, type, structureModel.id_ * AppConst.ZSD_ID_HANDLE_RATE + i * AppConst.ZSD_ID_HANDLE_OFFSET + j, depth - 12, structureIdSeb, frame2,
			                       drawX, drawY, alpha, 1, 255, AppConst.ZSD_ID_HANDLE_OFFSET);
						} else {
							// Models with a vehicle_ are lowered by two tile heights.
							if (model.vehicle_ != -1) {
								depth -= AppConst.ISOMETRIC_TILE_HEIGHT * 2;
							}

							// Flag 4194304 adds this cell's depth offset for index -1.
							if (structureModel.Check (4194304) == true) {
								depth += mapchip.GetZSortDepthOffset (frame2, -1);
							}

							//タカサ表示特殊処理
							if (building != null && building.hatake_ != null) {
								if (model.id_ == ChipModel.CHIP_HATAKE_HANA) {
						apdat_.InsertGameObject (AppData.ZLIST_OFFSCREEN, AppData.GOBJTYPE_MAPCHIP, structureModel.id_ * AppConst.ZSD_ID_HANDLE_RATE + i * AppConst.ZSD_ID_HANDLE_OFFSET + j, addChip.drawY_ - 60 - 1, structureIdSeb, frame2,
		                       drawX, drawY, alpha, 0, 255, AppConst.ZSD_ID_HANDLE_OFFSET);
						apdat_.InsertGameObject (AppData.ZLIST_OFFSCREEN, AppData.GOBJTYPE_MAPCHIP, structureModel.id_ * AppConst.ZSD_ID_HANDLE_RATE + i * AppConst.ZSD_ID_HANDLE_OFFSET + j, depth - 12 + 1, structureIdSeb, frame2,
		                       drawX, drawY, alpha, 1, 255, AppConst.ZSD_ID_HANDLE_OFFSET);
						apdat_.InsertGameObject (AppData.ZLIST_OFFSCREEN, AppData.GOBJTYPE_MAPCHIP, structureModel.id_ * AppConst.ZSD_ID_HANDLE_RATE + i * AppConst.ZSD_ID_HANDLE_OFFSET + j,	depth - 12 + 1, structureIdSeb, frame2,
		                       drawX, drawY, alpha, 2, 255, AppConst.ZSD_ID_HANDLE_OFFSET);
						apdat_.InsertGameObject (AppData.ZLIST_OFFSCREEN, AppData.GOBJTYPE_MAPCHIP, structureModel.id_ * AppConst.ZSD_ID_HANDLE_RATE + i * AppConst.ZSD_ID_HANDLE_OFFSET + j, depth, structureIdSeb, frame2,
		                       drawX, drawY, alpha, 3, 255, AppConst.ZSD_ID_HANDLE_OFFSET);
						apdat_.InsertGameObject (AppData.ZLIST_OFFSCREEN, AppData.GOBJTYPE_MAPCHIP, structureModel.id_ * AppConst.ZSD_ID_HANDLE_RATE + i * AppConst.ZSD_ID_HANDLE_OFFSET + j, depth, structureIdSeb, frame2,
		                       drawX, drawY, alpha, 4, 255, AppConst.ZSD_ID_HANDLE_OFFSET);
									continue;
								}
								if (model.id_ == 17) {
									depth = addChip.drawY_ - 60 - 1;
								} else if (model.id_ == ChipModel.CHIP_HATAKE_DOUBUTSU) {
						apdat_.InsertGameObject (AppData.ZLIST_OFFSCREEN, AppData.GOBJTYPE_MAPCHIP, structureModel.id_ * AppConst.ZSD_ID_HANDLE_RATE + i * AppConst.ZSD_ID_HANDLE_OFFSET + j, addChip.drawY_ - 84 - 1, structureIdSeb, frame2,
		                       drawX, drawY, alpha, 0, 255, AppConst.ZSD_ID_HANDLE_OFFSET);
						apdat_.InsertGameObject (AppData.ZLIST_OFFSCREEN, AppData.GOBJTYPE_MAPCHIP, structureModel.id_ * AppConst.ZSD_ID_HANDLE_RATE + i * AppConst.ZSD_ID_HANDLE_OFFSET + j, addChip.drawY_ - AppConst.ISOMETRIC_TILE_HEIGHT * 3 - 1, structureIdSeb, frame2,
		                       drawX, drawY, alpha, 1, 255, AppConst.ZSD_ID_HANDLE_OFFSET);
						apdat_.InsertGameObject (AppData.ZLIST_OFFSCREEN, AppData.GOBJTYPE_MAPCHIP, structureModel.id_ * AppConst.ZSD_ID_HANDLE_RATE + i * AppConst.ZSD_ID_HANDLE_OFFSET + j,	addChip.drawY_ - AppConst.ISOMETRIC_TILE_HEIGHT * 3 - 1, structureIdSeb, frame2,
		                       drawX, drawY, alpha, 2, 255, AppConst.ZSD_ID_HANDLE_OFFSET);
						apdat_.InsertGameObject (AppData.ZLIST_OFFSCREEN, AppData.GOBJTYPE_MAPCHIP, structureModel.id_ * AppConst.ZSD_ID_HANDLE_RATE + i * AppConst.ZSD_ID_HANDLE_OFFSET + j, addChip.drawY_ - 60 - 1, structureIdSeb, frame2,
		                       drawX, drawY, alpha, 3, 255, AppConst.ZSD_ID_HANDLE_OFFSET);

							// The edge sprites use this structure's own seb only when
							// hatake_.state_ is 5; any other state uses seb 17.
							int sideSeb = structureIdSeb;
							if (building.hatake_.state_ != 5) {
								sideSeb = 17;
							}
							// Neighbours are read in the order [i-1][j-1], [i-1][j], [i][j-1] and
							// [i][j], with draw offsets (0, -24), (+24, -12), (-24, -12) and (0,
							// 0). Each neighbour's own frame selects the sprite set, and an index
							// from 4 to 7 is queued only when its entry [1] is not -1.
							MapChip sideChip = map.mapchips_ [i - 1] [j - 1];
							int frame = sideChip.GetFrame (false);
					int[][] atumi = apdat_.resChip_.seb [sideSeb].GetSprites (frame);
					if (atumi [4] [1] != -1) {
						apdat_.InsertGameObject (AppData.ZLIST_OFFSCREEN, AppData.GOBJTYPE_MAPCHIP, structureModel.id_ * AppConst.ZSD_ID_HANDLE_RATE + i * AppConst.ZSD_ID_HANDLE_OFFSET + j, depth - 36 + 1, sideSeb, frame,
			                       drawX, drawY - 24, alpha, 4, 255, AppConst.ZSD_ID_HANDLE_OFFSET);
					}
					if (atumi [5] [1] != -1) {
						apdat_.InsertGameObject (AppData.ZLIST_OFFSCREEN, AppData.GOBJTYPE_MAPCHIP, structureModel.id_ * AppConst.ZSD_ID_HANDLE_RATE + i * AppConst.ZSD_ID_HANDLE_OFFSET + j, depth - 36 + 1, sideSeb, frame,
			                       drawX, drawY - 24, alpha, 5, 255, AppConst.ZSD_ID_HANDLE_OFFSET);
					}
					if (atumi [6] [1] != -1) {
						apdat_.InsertGameObject (AppData.ZLIST_OFFSCREEN, AppData.GOBJTYPE_MAPCHIP, structureModel.id_ * AppConst.ZSD_ID_HANDLE_RATE + i * AppConst.ZSD_ID_HANDLE_OFFSET + j, depth - 36 + 1, sideSeb, frame,
			                       drawX, drawY - 24, alpha, 6, 255, AppConst.ZSD_ID_HANDLE_OFFSET);
					}
					if (atumi [7] [1] != -1) {
						apdat_.InsertGameObject (AppData.ZLIST_OFFSCREEN, AppData.GOBJTYPE_MAPCHIP, structureModel.id_ * AppConst.ZSD_ID_HANDLE_RATE + i * AppConst.ZSD_ID_HANDLE_OFFSET + j, depth - 36 + 1, sideSeb, frame,
			                       drawX, drawY - 24, alpha, 7, 255, AppConst.ZSD_ID_HANDLE_OFFSET);
					}

							sideChip = map.mapchips_ [i - 1] [j];
							frame = sideChip.GetFrame (false);
					atumi = apdat_.resChip_.seb [sideSeb].GetSprites (frame);
					if (atumi [4] [1] != -1) {
						apdat_.InsertGameObject (AppData.ZLIST_OFFSCREEN, AppData.GOBJTYPE_MAPCHIP, structureModel.id_ * AppConst.ZSD_ID_HANDLE_RATE + i * AppConst.ZSD_ID_HANDLE_OFFSET + j, depth - 24 + 1, sideSeb, frame,
			                       drawX + 24, drawY - 12, alpha, 4, 255, AppConst.ZSD_ID_HANDLE_OFFSET);
					}
					if (atumi [5] [1] != -1) {
						apdat_.InsertGameObject (AppData.ZLIST_OFFSCREEN, AppData.GOBJTYPE_MAPCHIP, structureModel.id_ * AppConst.ZSD_ID_HANDLE_RATE + i * AppConst.ZSD_ID_HANDLE_OFFSET + j, depth - 24 + 1, sideSeb, frame,
			                       drawX + 24, drawY - 12, alpha, 5, 255, AppConst.ZSD_ID_HANDLE_OFFSET);
					}
					if (atumi [6] [1] != -1) {
						apdat_.InsertGameObject (AppData.ZLIST_OFFSCREEN, AppData.GOBJTYPE_MAPCHIP, structureModel.id_ * AppConst.ZSD_ID_HANDLE_RATE + i * AppConst.ZSD_ID_HANDLE_OFFSET + j, depth - 12 + 1, sideSeb, frame,
			                       drawX + 24, drawY - 12, alpha, 6, 255, AppConst.ZSD_ID_HANDLE_OFFSET);
					}
					if (atumi [7] [1] != -1) {
						apdat_.InsertGameObject (AppData.ZLIST_OFFSCREEN, AppData.GOBJTYPE_MAPCHIP, structureModel.id_ * AppConst.ZSD_ID_HANDLE_RATE + i * AppConst.ZSD_ID_HANDLE_OFFSET + j, depth - 12 + 1, sideSeb, frame,
			                       drawX + 24, drawY - 12, alpha, 7, 255, AppConst.ZSD_ID_HANDLE_OFFSET);
					}

							sideChip = map.mapchips_ [i] [j - 1];
							frame = sideChip.GetFrame (false);
							atumi = apdat_.resChip_.seb [sideSeb].GetSprites (frame);
							
					if (atumi [4] [1] != -1) {
						apdat_.InsertGameObject (AppData.ZLIST_OFFSCREEN, AppData.GOBJTYPE_MAPCHIP, structureModel.id_ * AppConst.ZSD_ID_HANDLE_RATE + i * AppConst.ZSD_ID_HANDLE_OFFSET + j, depth - 24 + 1, sideSeb, frame,
			                       drawX - 24, drawY - 12, alpha, 4, 255, AppConst.ZSD_ID_HANDLE_OFFSET);
					}
					if (atumi [5] [1] != -1) {
						apdat_.InsertGameObject (AppData.ZLIST_OFFSCREEN, AppData.GOBJTYPE_MAPCHIP, structureModel.id_ * AppConst.ZSD_ID_HANDLE_RATE + i * AppConst.ZSD_ID_HANDLE_OFFSET + j, depth - 24 + 1, sideSeb, frame,
			                       drawX - 24, drawY - 12, alpha, 5, 255, AppConst.ZSD_ID_HANDLE_OFFSET);
					}
					if (atumi [6] [1] != -1) {
						apdat_.InsertGameObject (AppData.ZLIST_OFFSCREEN, AppData.GOBJTYPE_MAPCHIP, structureModel.id_ * AppConst.ZSD_ID_HANDLE_RATE + i * AppConst.ZSD_ID_HANDLE_OFFSET + j, depth - 12 + 1, sideSeb, frame,
			                       drawX - 24, drawY - 12, alpha, 6, 255, AppConst.ZSD_ID_HANDLE_OFFSET);
					}
					if (atumi [7] [1] != -1) {
						apdat_.InsertGameObject (AppData.ZLIST_OFFSCREEN, AppData.GOBJTYPE_MAPCHIP, structureModel.id_ * AppConst.ZSD_ID_HANDLE_RATE + i * AppConst.ZSD_ID_HANDLE_OFFSET + j, depth - 12 + 1, sideSeb, frame,
			                       drawX - 24, drawY - 12, alpha, 7, 255, AppConst.ZSD_ID_HANDLE_OFFSET);
					}

							sideChip = map.mapchips_ [i] [j];
							frame = sideChip.GetFrame (false);
							atumi = apdat_.resChip_.seb [sideSeb].GetSprites (frame);
							
							if (atumi [4] [1] != -1) {
								apdat_.InsertGameObject (AppData.ZLIST_OFFSCREEN, AppData.GOBJTYPE_MAPCHIP, structureModel.id_ * AppConst.ZSD_ID_HANDLE_RATE + i * AppConst.ZSD_ID_HANDLE_OFFSET + j, depth - 12 + 1, sideSeb, frame,
					                       drawX, drawY, alpha, 4, 255, AppConst.ZSD_ID_HANDLE_OFFSET);
							}
							if (atumi [5] [1] != -1) {
								apdat_.InsertGameObject (AppData.ZLIST_OFFSCREEN, AppData.GOBJTYPE_MAPCHIP, structureModel.id_ * AppConst.ZSD_ID_HANDLE_RATE + i * AppConst.ZSD_ID_HANDLE_OFFSET + j, depth - 12 + 1, sideSeb, frame,
					                       drawX, drawY, alpha, 5, 255, AppConst.ZSD_ID_HANDLE_OFFSET);
							}
							if (atumi [6] [1] != -1) {
								apdat_.InsertGameObject (AppData.ZLIST_OFFSCREEN, AppData.GOBJTYPE_MAPCHIP, structureModel.id_ * AppConst.ZSD_ID_HANDLE_RATE + i * AppConst.ZSD_ID_HANDLE_OFFSET + j, depth + 1, sideSeb, frame,
					                       drawX, drawY, alpha, 6, 255, AppConst.ZSD_ID_HANDLE_OFFSET);
							}
							if (atumi [7] [1] != -1) {
								apdat_.InsertGameObject (AppData.ZLIST_OFFSCREEN, AppData.GOBJTYPE_MAPCHIP, structureModel.id_ * AppConst.ZSD_ID_HANDLE_RATE + i * AppConst.ZSD_ID_HANDLE_OFFSET + j, depth + 1, sideSeb, frame,
					                       drawX, drawY, alpha, 7, 255, AppConst.ZSD_ID_HANDLE_OFFSET);
							}
									// The DOUBUTSU case is complete, so the general insert is
									// skipped.
									continue;
								}
							} else {
								// Without a hatake_ building, model 92 queues index 0 at depth and
								// index 1 at depth + 12.
								if (model.id_ == 92) {
						apdat_.InsertGameObject (AppData.ZLIST_OFFSCREEN, type, structureModel.id_ * AppConst.ZSD_ID_HANDLE_RATE + i * AppConst.ZSD_ID_HANDLE_OFFSET + j, depth, structureIdSeb, frame2,
		                       drawX, drawY, alpha, 0, 255, AppConst.ZSD_ID_HANDLE_OFFSET);
						apdat_.InsertGameObject (AppData.ZLIST_OFFSCREEN, type, structureModel.id_ * AppConst.ZSD_ID_HANDLE_RATE + i * AppConst.ZSD_ID_HANDLE_OFFSET + j, depth + 12, structureIdSeb, frame2,
		                       drawX, drawY, alpha, 1, 255, AppConst.ZSD_ID_HANDLE_OFFSET);
									continue;
								}
								// Model 190 queues indices 2, 1 and 0 at depths +0, +2 and +4, so
								// index 0 sorts last.
								if (model.id_ == 190) {
						apdat_.InsertGameObject (AppData.ZLIST_OFFSCREEN, type, structureModel.id_ * AppConst.ZSD_ID_HANDLE_RATE + i * AppConst.ZSD_ID_HANDLE_OFFSET + j, depth, structureIdSeb, frame2,
		                       drawX, drawY, alpha, 2, 255, AppConst.ZSD_ID_HANDLE_OFFSET);
						apdat_.InsertGameObject (AppData.ZLIST_OFFSCREEN, type, structureModel.id_ * AppConst.ZSD_ID_HANDLE_RATE + i * AppConst.ZSD_ID_HANDLE_OFFSET + j, depth + 2, structureIdSeb, frame2,
		                       drawX, drawY, alpha, 1, 255, AppConst.ZSD_ID_HANDLE_OFFSET);
						apdat_.InsertGameObject (AppData.ZLIST_OFFSCREEN, type, structureModel.id_ * AppConst.ZSD_ID_HANDLE_RATE + i * AppConst.ZSD_ID_HANDLE_OFFSET + j, depth + 4, structureIdSeb, frame2,
		                       drawX, drawY, alpha, 0, 255, AppConst.ZSD_ID_HANDLE_OFFSET);
									continue;
								}
							}
						// General case: one object with trailing index -1 at the depth computed
						// above.
						apdat_.InsertGameObject (AppData.ZLIST_OFFSCREEN, AppData.GOBJTYPE_MAPCHIP, structureModel.id_ * AppConst.ZSD_ID_HANDLE_RATE + i * AppConst.ZSD_ID_HANDLE_OFFSET + j, depth, structureIdSeb, frame2,
		                       drawX, drawY, alpha, -1, 255, AppConst.ZSD_ID_HANDLE_OFFSET);
							// When hatake is true, structures with flag 8192 also get a
							// GOBJTYPE_LANTERN object 16 deeper using the same seb and frame.
							if (hatake && BitUtil.Check (structureModel.flag_, 8192) == true) {
						apdat_.InsertGameObject (AppData.ZLIST_OFFSCREEN, AppData.GOBJTYPE_LANTERN, structureModel.id_ * AppConst.ZSD_ID_HANDLE_RATE + i * AppConst.ZSD_ID_HANDLE_OFFSET + j, depth + 16, structureIdSeb, frame2,
			                       drawX, drawY, alpha, -1, 255, AppConst.ZSD_ID_HANDLE_OFFSET);
							}
						}
					}
				}
				}
			}
			// The markers are cleared only after every pass has completed normally.
			errFunc_ = -1;
			errLine_ = -1;
		}
	}
}
