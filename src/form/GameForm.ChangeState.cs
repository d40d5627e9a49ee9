/*
 * Draws the bottom info bar of the game form for the current state_. It covers placement previews
 * with their cost, road and field laying, removal, relocation, and, in idle states, details of the
 * focused character or the touched building. DrawBottomInfo picks a branch by state_ and hands off
 * to DrawCharacterInfo or DrawHatakeInfo. All three compute the same layout and return LH, the top
 * y of the bar they drew, and each lifts the bar by the rank-up panel height in states 0, 3 and 4.
 * DrawBuildModel draws the placement footprint and preview model at a tile, ChangeState resets
 * per-state fields and soft labels, and Finish releases the offscreen screen.
 */
using System;
using System.Linq;
using java.util;
using kairo.unity.graphics;
using kairo.unity.ui;
using kairo.unity.util;
using data;
using game;
using main;
using UnityEngine;
using Graphics = kairo.unity.ui.Graphics;

namespace form
{
	public partial class GameForm : MyFormBase {

		/// <summary>
		/// Returns LH, starting at ay - BTM_BAR_HEIGHT and replaced by the return of
		/// DrawCharacterInfo or DrawHatakeInfo when those draw, so the value varies by branch. xi
		/// and yi are the cursor tile, and outrange must be true whenever they lie off the map,
		/// because several branches index buildPermissions_[yi][xi] after checking only outrange.
		/// noScene gates the idle-state info.
		/// </summary>
		int DrawBottomInfo(Graphics g, int xi, int yi, bool outrange, bool noScene){
			int ay = VIEW_Y + VIEW_H;
			int gameWidth = view_.GetGameWidth();
			int viewX = 0;
			// viewl centers a 240-pixel strip in the game width with a 4-pixel inset, and viewm is
			// its inner width. For example, gameWidth 320 gives (320-240)/2+4 = 44, so
			// right-aligned items sit near 44 + 232 = 276.
			int viewl = (gameWidth - 240)/2+4;
			int viewm = 240-8;
			int LH = ay - BTM_BAR_HEIGHT;
			// While a rank-up panel exists in states 0, 3 or 4, the bar bottom and LH both move up
			// by the panel's height so the bar stacks above it.
			if(apdat_.rankup_ != null){
				if(state_ == 0 || state_ == 3 || state_ == 4){
					ay -= apdat_.rankup_.GetHeight();
					LH -= apdat_.rankup_.GetHeight();
				}
			}

			// Lot checks and mapchips lookups in this method use the town map, while
			// DrawBuildModel reads GetCurrentMap.
			Map map = apdat_.scene_.GetTownMap();
			//--------------
			//  状態別表示
			//--------------

			if(state_ == STATE_EVENT_CORNER){
				// 地形変更モード
				apdat_.DrawSebScale(g, viewX, ay - BTM_BAR_HEIGHT, apdat_.resCom_.seb[39], 0, gameWidth, -1);
				// The cursor marks the footprint's bottom-right tile, so CheckLot is given the
				// top-left corner. A 2-wide, 3-tall model at (10,10) checks (10-1, 10-2) = (9,8).
				ChipModel model = apdat_.chipModels_[buildNo_];
				if(!outrange && buildPermissions_[yi][xi] && map.CheckLot(xi - (model.GetWidthNum()-1), yi - (model.GetHeightNum()-1))){
					g.SetColor(AppData.COLOR_WHITE);
					g.DrawString(MyFormBase.LF("10,,"), apdat_.cornerData_[cornerNo_].name_, viewl, ay - 16);
					// A price of -1 hides the cost. Otherwise the number is drawn with color code
					// 22 when money is below the price and 20 when it is not.
					if(apdat_.cornerData_[cornerNo_].price_ != -1){
						int c = apdat_.GetMoney() < apdat_.cornerData_[cornerNo_].price_ ? 22 : 20;
						int x = apdat_.DrawNumMoneyImage(g, c, "", apdat_.cornerData_[cornerNo_].price_, "", viewl + viewm - 5, ay - 14, 0, 4);
					}
				}
				else{
					g.SetColor(AppData.COLOR_WHITE);
					g.DrawString(MyFormBase.LF("10,,"), MyFormBase.LT("そこには設置できません"), viewl + viewm - 9, ay - 16, 4);
				}
			}
			else if(state_ == 1 || state_ == STATE_BUILD_CHILD){
				// 地形変更モード
				apdat_.DrawSebScale(g, viewX, ay - BTM_BAR_HEIGHT, apdat_.resCom_.seb[39], 0, gameWidth, -1);
				ChipModel model = apdat_.chipModels_[buildNo_];
				String name = model.name_;
				int price = model.GetPrice();
				// While buildEffectWait_ is positive, a building-in-progress message replaces the
				// placement check entirely.
				if(buildEffectWait_ > 0){
					String meg = StringUtil.Replace(MyFormBase.LT("<0>を建築中です"), name);
					g.SetColor(AppData.COLOR_WHITE);
					g.DrawString(MyFormBase.LF("10,,"), meg, viewl, ay - 16);
				}
				else if(!outrange && buildPermissions_[yi][xi] && map.CheckLot(xi - (model.GetWidthNum()-1), yi - (model.GetHeightNum()-1))){
					g.SetColor(AppData.COLOR_WHITE);

					// The translated template keeps its <0> placeholder, and the raw tile
					// coordinates are appended before Replace inserts the model name.
					String label = MyFormBase.LT("<0>  住所(") + xi + "," + yi + ")";
					label = StringUtil.Replace(label, name);
					g.DrawString(MyFormBase.LF("10,,"), label, viewl, ay - 16);
					// Models with a price of 0 or less show no cost.
					if(price > 0){
						int c = apdat_.GetMoney() < price ? 22 : 20;
						int x = apdat_.DrawNumMoneyImage(g, c, "", price, "", viewl + viewm - 5, ay - 14, 0, 4);
					}
				}
				else{
					g.SetColor(AppData.COLOR_WHITE);
					g.DrawString(name, viewl, ay - 16);
					g.DrawString(MyFormBase.LT("そこには設置できません"), viewl + viewm - 5, ay - 16, 4);
				}
			}
			else if(state_ == 6){
				// 道建設モード
				String name = apdat_.chipModels_[buildNo_].name_;
				apdat_.DrawSebScale(g, viewX, ay - BTM_BAR_HEIGHT, apdat_.resCom_.seb[39], 0, gameWidth, -1);
				// Road laying takes two picks: buildRoadStartX_ of -1 means the start tile is not
				// chosen yet. After the first pick, the run is priced by GetBuildRoadPrice, and -1
				// hides the cost.
				if(buildRoadStartX_ == -1){
					g.SetColor(255, 255, 255);
					String meg = StringUtil.Replace(MyFormBase.LT("どこから <0> を敷きますか？"), name);
					g.DrawString(MyFormBase.LF("10,,"), meg, viewl, ay - 16);
				}
				else{
					g.SetColor(255, 255, 255);
					g.DrawString(MyFormBase.LF("10,,"), MyFormBase.LT("どこまで敷きますか？"), viewl, ay - 16);
					int price = GetBuildRoadPrice(buildNo_, false);
					if(price != -1){
						int c = apdat_.GetMoney() < price ? 22 : 20;
						int x = apdat_.DrawNumMoneyImage(g, c, "", price, "", viewl + viewm - 8, ay - 14, 0, 4);
					}
				}
			}
			else if(state_ == 9){
				apdat_.DrawSebScale(g, viewX, ay - BTM_BAR_HEIGHT, apdat_.resCom_.seb[39], 0, gameWidth, -1);
				// 畑を作る個数を選択
				String name = apdat_.chipModels_[buildNo_].name_;
				// Field laying uses the same two-pick flow, but the cost comes from pricing the
				// tile list built by GetBuildHatakeList.
				if(buildRoadStartX_ == -1){
					g.SetColor(255, 255, 255);
					String meg = StringUtil.Replace(MyFormBase.LT("どこから <0> を敷きますか？"), name);
					g.DrawString(MyFormBase.LF("10,,"), meg, viewl, ay - 16);
				}
				else{
					g.SetColor(255, 255, 255);
					g.DrawString(MyFormBase.LF("10,,"), MyFormBase.LT("どこまで敷きますか？"), viewl, ay - 16);
					Vector list = GetBuildHatakeList(buildNo_);
					int price = GetBuildHatakePrice(buildNo_, list);
					if(price != -1){
						int c = apdat_.GetMoney() < price ? 22 : 20;
						int x = apdat_.DrawNumMoneyImage(g, c, "", price, "", viewl + viewm - 8, ay - 14, 0, 4);
					}
				}
			}
			else if(state_ == STATE_BUILD_HATAKE_AROUND || state_ == STATE_CHANGE_HATAKE_AROUND){
				// 建てた畑のまわりに畑を作る
				apdat_.DrawSebScale(g, viewX, ay - BTM_BAR_HEIGHT, apdat_.resCom_.seb[39], 0, gameWidth, -1);
				String name = apdat_.chipModels_[buildNo_].name_;
				// The cost appears only when the cursor's building belongs to a field held in
				// buildHatakeAround_. Any other tile falls through to the prompt below.
				bool isSelectHatake = false;
				if(map.CheckLot(xi, yi)){
					Building building = map.mapchips_[yi][xi].GetBuilding();
					if(building != null && building.hatake_ != null && building.hatake_.data_ != null){
						isSelectHatake = buildHatakeAround_.Contains(building.hatake_);
					}
					if(isSelectHatake){
						Vector list = GetBuildHatakeList(buildNo_);
						// The cost is the selected field's price plus the price of the new tiles.
						// Build mode prices the tiles as buildNo_, while change mode prices them
						// as the model of the building on changeChip_, so that chip must hold a
						// building in this state.
						int price = building.hatake_.data_.GetPrice();
						if(state_ == STATE_BUILD_HATAKE_AROUND){
							price += GetBuildHatakePrice(buildNo_, list);
						}
						else if(state_ == STATE_CHANGE_HATAKE_AROUND){
							Building building1 = changeChip_.GetBuilding();
							Hatake hatake1 = building1.hatake_;
							ChipModel model = building1.GetModel();
							price += GetBuildHatakePrice(model.id_, list);
						}
						int c = apdat_.GetMoney() < price ? 22 : 20;
						int x = apdat_.DrawNumMoneyImage(g, c, "", price, "", viewl + viewm - 8, ay - 14, 0, 4);
						g.SetColor(AppData.COLOR_WHITE);
						// The label is right-aligned (anchor 4) at x-1, using the x returned by
						// DrawNumMoneyImage so it sits beside the number.
						g.DrawString(MyFormBase.LT("費用"), x-1, ay - 16, 4);
					}
				}
				if(!isSelectHatake){
					g.SetColor(AppData.COLOR_WHITE);
					String meg = StringUtil.Replace(MyFormBase.LT("くっつけたい場所を選択してください"), name);
					g.DrawString(MyFormBase.LF("10,,"), meg, viewl, ay - 16);
				}
			}
			else if(state_ == 2){
				apdat_.DrawSebScale(g, viewX, ay - BTM_BAR_HEIGHT, apdat_.resCom_.seb[39], 0, gameWidth, -1);
				// In the first removal step, the tile under the cursor is inspected, unless
				// outrange is set.
				if(buildRoadStartX_ == -1){
					MapChip mapChip = null;
					if(!outrange){
						mapChip = map.mapchips_[yi][xi];
					}
					if(mapChip != null){
						ChipModel model = mapChip.GetModel();
						if(model != null){
							// The cost comes from the chip's own model. The displayed name may
							// instead come from the struct building's model or, failing that, the
							// under-stack top model, and the text is red when money is short,
							// light yellow otherwise.
							int price = model.removal_;
							if(mapChip.GetStructBuilding() != null){
								model = mapChip.GetStructBuilding().GetModel(true);
							}
							if(model == null){
								model = mapChip.GetUnderStackTopModel();
							}
							// A removal message needs a display model and permission on the tile.
							// Without them, a red message is drawn right-aligned instead.
							if(mapChip != null && model != null && buildPermissions_[yi][xi]){
								g.SetColor(AppData.COLOR_WHITE);
								String meg = StringUtil.Replace(MyFormBase.LT("『<0>』を撤去"), model.name_);
								if(price > apdat_.GetMoney()){
									g.SetColor(AppData.COLOR_RED);
								}
								else{
									g.SetColor(AppData.COLOR_LIGHT_YELLOW);
								}
								g.DrawString(MyFormBase.LF("10,,"), meg, viewl, ay - 16);
							}
							else{
								g.SetColor(AppData.COLOR_RED);
								g.DrawString(MyFormBase.LF("10,,"), MyFormBase.LT("撤去できません"), viewl + viewm - 8, ay - 16, 4);
							}
						}
					}
				}
				else{
					// Once a start tile is set, type 4 models are priced by GetDestructHatakePrice
					// against the field of the start tile's building, and other models by
					// GetDestructRoadPrice.
					MapChip mapChip = map.mapchips_[buildRoadStartY_][buildRoadStartX_];
					Building building = mapChip.GetBuilding();
					int totalPrice = 0;
					if(apdat_.chipModels_[destructRoadModel_].type_ != 4){
						totalPrice = GetDestructRoadPrice(destructRoadModel_);
					}
					else{
						totalPrice = GetDestructHatakePrice(destructRoadModel_, building.hatake_);
					}
					g.SetColor(AppData.COLOR_WHITE);
					g.DrawString(MyFormBase.LF("10,,"), MyFormBase.LT("どこまで撤去しますか？"), viewl, ay - 16);
				}
			}
			else if(state_ == 5 || state_ == STATE_CHANGE_HATAKE){
				// 建物の移動
				apdat_.DrawSebScale(g, viewX, ay - BTM_BAR_HEIGHT, apdat_.resCom_.seb[39], 0, gameWidth, -1);
				// Relocation has two phases: a null changeChip_ means a facility is being picked,
				// and a non-null one means a destination is being picked.
				String meg = MyFormBase.LT("移動先を選択してください");
				g.SetColor(AppData.COLOR_WHITE);
				if(changeChip_ != null){
					Building building = changeChip_.GetBuilding();
					if(building != null){
						ChipModel model = building.GetModel();
						if(!outrange && model != null){
							// The destination uses the same footprint rule as new placement. Its
							// cost is the model's removal_, and when that is 0 or less nothing is
							// written over the bar.
							if(buildPermissions_[yi][xi] && map.CheckLot(xi - (model.GetWidthNum()-1), yi - (model.GetHeightNum()-1))){
								int price = model.removal_;
								if(price > 0){
									int c = apdat_.GetMoney() < price ? 22 : 20;
									int x = apdat_.DrawNumMoneyImage(g, c, "", price, "", viewl + viewm - 8, ay - 14, 0, 4);
										g.PushFont(10);
										g.DrawString(MyFormBase.LT("費用"), x-1, ay - 16+1, 4);
										g.DrawString(meg, viewl, ay - 16+1);
										g.PopFont();
								}
							}
							else{
								meg = MyFormBase.LT("そこには設置できません");
								g.DrawString(meg, viewl, ay - 16);
							}
						}
						else{
							g.DrawString(MyFormBase.LF("10,,"), meg, viewl, ay - 16);
						}
					}
				}
				else{
					MapChip mapChip = null;
						g.PushFont(10);
						g.DrawString(MyFormBase.LT("どの施設を移動しますか"), viewl, ay - 16+1);
						g.PopFont();
					if(!outrange){
						mapChip = map.mapchips_[yi][xi];
					}
					if(mapChip != null && buildPermissions_[yi][xi]){
						ChipModel model = mapChip.GetModel();
						if(model != null){
							int price = model.removal_;
							// For a building that belongs to a field, the cost is replaced by
							// GetBuildHatakePrice over a single-entry list {xi, yi, 0}, priced as
							// the chip's model.
							if(mapChip.GetBuilding() != null && mapChip.GetBuilding().hatake_ != null){
								Vector list = new Vector();
								list.AddElement(new int[]{xi, yi, 0});
								price = GetBuildHatakePrice(model.id_, list);
							}
							if(price > apdat_.GetMoney()){
								g.SetColor(AppData.COLOR_RED);
							}
							else{
								g.SetColor(AppData.COLOR_LIGHT_YELLOW);
							}
							int c = apdat_.GetMoney() < price ? 22 : 20;
							int x = apdat_.DrawNumMoneyImage(g, c, "", price, "", viewl + viewm - 8, ay - 14, 0, 4);
								g.PushFont(10);
								g.DrawString(MyFormBase.LT("費用"), x-1, ay - 16+1, 4);
								g.PopFont();
						}
					}
				}
			}
			else{
				// Idle info is shown only when this form is topmost and noScene is set. Every
				// other case draws the default bar.
				if(apdat_.IsTopForm(this) && noScene){
					if(state_ == 0 || state_ == 3 || state_ == 4 || state_ == STATE_RESIDENT_HIKKOSHI){
						// A focused character takes priority over a touched chip.
						if(focus_ != null){
							LH = DrawCharacterInfo(g, focus_);
						}
						else if(touchChip_ != null){
							Building building = null;
							if(touchChip_ != null){
								building = touchChip_.GetBuilding();
							}
							Corner corner = null;
							// A linear scan finds the first corner whose building is the touched
							// one, skipping null slots. If none matches, corner stays null.
							for(int i = 0; i < map.cornerList_.Length; i++){
								if(map.cornerList_[i] == null){
									continue;
								}
								if(building == map.cornerList_[i].GetBuilding()){
									corner = map.cornerList_[i];
									//模様替え中も住民は表示する
									break;
								}
							}
							if(building != null){
								ChipModel model = building.GetModel();
								// While a resident is moving house, the home resident's info is
								// shown, or the default bar if the building has none.
								if(state_ == STATE_RESIDENT_HIKKOSHI){
									if(building.GetHomeResident() != null){
										LH = DrawCharacterInfo(g, building.GetHomeResident());
									}
									else{
										DrawBottomInfoDefault(g, outrange, noScene);
									}
								}
								else if(cursorHideWait_ > 0 && focus_ == null){
									if(corner != null){
										apdat_.DrawSebScale(g, viewX, ay - BTM_BAR_HEIGHT, apdat_.resCom_.seb[39], 0, gameWidth, -1);
										apdat_.resCom_.seb[65].DrawFrame(g, viewl+6, ay - 16, apdat_.resCom_.img, corner.GetSeason(), 1);
										g.DrawString(corner.data_.name_, viewl+19, ay - 16, 1, AppData.COLOR_WHITE);
									}
									else if(building.GetHomeResident() != null){
										LH = DrawCharacterInfo(g, building.GetHomeResident());
									}
									else if(building.item_ != null){
										apdat_.DrawSebScale(g, viewX, ay - BTM_BAR_HEIGHT, apdat_.resCom_.seb[39], 0, gameWidth, -1);
										g.DrawString(building.item_.name_, viewl+6, ay - 16, 1, AppData.COLOR_WHITE);
			      						// The gauge shows building.itemFrame_ against the item's
			      						// month frame count.
			      						apdat_.DrawGauge00(g, viewl+viewm-5 - 17, ay - 13, building.itemFrame_, building.item_.GetMonthFrame(), 1);
									}
									else if(building.hatake_ != null){
										if(building.hatake_.data_ != null){
											LH = DrawHatakeInfo(g, building);
										}
										else{
											apdat_.DrawSebScale(g, viewX, ay - BTM_BAR_HEIGHT, apdat_.resCom_.seb[39], 0, gameWidth, -1);
											// The name and the tile count are passed as one
											// tab-joined string to fill the <0> and <1>
											// placeholders.
											String meg = StringUtil.Replace(MyFormBase.LT("<0>　<1>ﾏｽ"), model.name_ + "\t" + building.hatake_.buildings_.Size());
											g.DrawString(meg, viewl+6, ay - 16, 1, AppData.COLOR_WHITE);
										}
									}
									else if(model.Check(ChipModel.FLAG_SELECT)){
										apdat_.DrawSebScale(g, viewX, ay - BTM_BAR_HEIGHT, apdat_.resCom_.seb[39], 0, gameWidth, -1);
										g.DrawString(model.name_, viewl+6, ay - 16, 1, AppData.COLOR_WHITE);
										// Buildings not under construction show params 2 and 3 in
										// two 42-wide boxes at the right. With viewm 232, k=0 sits
										// at viewl+144 and k=1 at viewl+186.
										if(building.IsConstructing() == false){
											int boxWid = 42;
											for(int k = 0; k < 2; k++){
												int boxX = viewl + (viewm - 2*boxWid) - 4 + (k*boxWid);
												int boxY = ay - 18;
												int idx = k + 2;
												apdat_.resCom_.seb[165].DrawFrame(g, boxX, boxY, apdat_.resCom_.img, idx, -1);
												int param = building.GetParam(idx, true);
												apdat_.DrawNumImage(g, 24, "", param, "", boxX + 27, boxY+2, 0, 2);
											}
										}
									}
									else{
										DrawBottomInfoDefault(g, outrange, noScene);
									}
								}
								else{
									DrawBottomInfoDefault(g, outrange, noScene);
								}
							}
							else{
								DrawBottomInfoDefault(g, outrange, noScene);
							}
						}
						else{
							DrawBottomInfoDefault(g, outrange, noScene);
						}
					}
					else{
						DrawBottomInfoDefault(g, outrange, noScene);
					}
				}
				else{
					DrawBottomInfoDefault(g, outrange, noScene);
				}
			}
			return LH;
		}

		/// <summary>
		/// Draws the two-row field panel and returns LH based on BTM_BAR_HEIGHT2, with the same
		/// rank-up shift as the other draw methods. building.hatake_.data_ must be non-null, since
		/// it is dereferenced throughout without checks.
		/// </summary>
		public int DrawHatakeInfo(Graphics g, Building building){
			int ay = VIEW_Y + VIEW_H;
			int gameWidth = view_.GetGameWidth();
			int viewX = 0;
			int viewl = (gameWidth - 240)/2+4;
			int viewm = 240-8;
			int LH = ay - BTM_BAR_HEIGHT2;
			if(apdat_.rankup_ != null){
				if(state_ == 0 || state_ == 3 || state_ == 4){
					ay -= apdat_.rankup_.GetHeight();
					LH -= apdat_.rankup_.GetHeight();
				}
			}

			apdat_.DrawSebScale(g, viewX, ay - BTM_BAR_HEIGHT2, apdat_.resCom_.seb[39], 1, gameWidth, -1);
			apdat_.DrawIconHatake(g, viewl+0, ay - 31 - 2, building.hatake_.data_);
			// The rank frame comes from the sum of the field's four params, passed to
			// HatakeData.GetRank.
			int rank = building.hatake_.GetParam(0, true) + building.hatake_.GetParam(1, true) + building.hatake_.GetParam(2, true) + building.hatake_.GetParam(3, true);
			apdat_.resCom_.seb[34].DrawFrame(g, viewl+0, ay - 31 - 2, apdat_.resCom_.img, HatakeData.GetRank(rank), -1);
			String meg;
			// Category 2 fields show an animal count, and other fields show their tile count.
			if(building.hatake_.data_.category_ == 2){
				meg = StringUtil.Replace(MyFormBase.LT("<0>　<1>匹"), building.hatake_.data_.name_ + "\t" + building.hatake_.GetAnimalNum());
			}
			else{
				meg = StringUtil.Replace(MyFormBase.LT("<0>　<1>ﾏｽ"), building.hatake_.data_.name_ + "\t" + building.hatake_.buildings_.Size());
			}
			g.DrawString(meg, viewl+19, ay - 31, 1, AppData.COLOR_WHITE);
			apdat_.resCom_.seb[65].DrawFrame(g, viewl+viewm-4 - 13, ay - 31+1, apdat_.resCom_.img, building.hatake_.data_.season_, 1);
			AppData.DrawFillGaugeBar(g, viewl+viewm-4-34 - 15, ay - 31+2, 34, 10, building.hatake_.data_.exp_, building.hatake_.data_.GetNextExp(), AppData.COLOR_WHITE, AppData.COLOR_BLUE, AppData.COLOR_BLACK);
			// At max level, fixed frames replace the level number. Otherwise the level is drawn
			// right-aligned and its label is placed from the returned x.
			if(building.hatake_.data_.IsLevelMax()){
				apdat_.resCom_.seb[121].DrawFrame(g, viewl+viewm - 4 - 34 - 2 - 15, ay - 31 + 1+2, apdat_.resCom_.img, 2, -1);
				apdat_.resCom_.seb[131].DrawFrame(g, viewl+viewm - 4 - 34 - 2 - 15-19, ay - 31 + 2, apdat_.resCom_.img, 2, -1);
			}
			else{
				int x = apdat_.DrawNumImage(g, 7, "", building.hatake_.data_.level_, "", viewl+viewm-4 - 34 - 2 - 15, ay - 31 + 2, 0, 4);
				apdat_.resCom_.seb[131].DrawFrame(g, x-1-15, ay - 31 + 2, apdat_.resCom_.img, 2, -1);
			}
			if(building.hatake_.data_.category_ == 2){
				// For category 2 fields, the frame index comes from GetKenkou.
				apdat_.resCom_.seb[50].DrawFrame(g, viewl+150-4-34, ay - 33, apdat_.resCom_.img, building.hatake_.GetKenkou(), -1);
			}
			// In field state 5, four param boxes are centered in the strip: (232 - 4*42)/2 = 32,
			// so they start at viewl+32, +74, +116 and +158. Other states show a waiting message.
			if(building.hatake_.state_ == 5){
				int boxWid = 42;
				for(int k = 0; k < 4; k++){
					int boxX = viewl + (viewm - 4*boxWid)/2 + (k*boxWid);
					int boxY = ay - 16;
					int idx = k;
					apdat_.resCom_.seb[166].DrawFrame(g, boxX, boxY, apdat_.resCom_.img, idx, -1);
					int param = building.hatake_.GetParam(k, true);
					apdat_.DrawNumImage(g, 24, "", param, "", boxX + 27, boxY+2, 0, 2);
				}
			}
			else{
				g.SetColor(AppData.COLOR_WHITE);
				g.DrawString(MyFormBase.LT("準備中です"), viewl+viewm-4, ay - 16, 4);
			}

			return LH;
		}

		/// <summary>
		/// Returns LH. Type 0 humans without flag bit 32 get a bust-up, name and a status or
		/// stamina gauge, and type 1 humans get level and experience. Type 2 humans delegate to
		/// DrawHatakeInfo, so LH comes from there, and any other case draws nothing beyond the
		/// rank-up adjustment.
		/// </summary>
		public int DrawCharacterInfo(Graphics g, Human human){
			int ay = VIEW_Y + VIEW_H;
			int gameWidth = view_.GetGameWidth();
			int viewX = 0;
			int viewl = (gameWidth - 240)/2+4;
			int viewm = 240-8;
			int LH = ay - BTM_BAR_HEIGHT;
			if(apdat_.rankup_ != null){
				if(state_ == 0 || state_ == 3 || state_ == 4){
					ay -= apdat_.rankup_.GetHeight();
					LH -= apdat_.rankup_.GetHeight();
				}
			}
			if(human.type_ == 0 && !BitUtil.Check(human.flag_, 32)){
				apdat_.DrawSebScale(g, viewX, ay - BTM_BAR_HEIGHT, apdat_.resCom_.seb[39], 0, gameWidth, -1);
				human.DrawHumanBustUp(g, viewl+12, ay - 3, 1, -1);
				g.DrawString(MyFormBase.LF("10,,"), human.GetName(), viewl+24, ay - 16, 1, AppData.COLOR_WHITE);
				// Human state 34 and an active rank-up challenge each replace the stamina gauge
				// with a status message. State 34 is checked first.
				if(human.state_ == 34){
					g.DrawString(MyFormBase.LF("10,,"), MyFormBase.LT("装備作成中"), viewl+viewm-14-12, ay - 16, 4, AppData.COLOR_WHITE);
				}
				else if(apdat_.rankup_ != null && apdat_.rankup_.human_ == human){
					g.DrawString(MyFormBase.LF("10,,"), MyFormBase.LT("ﾗﾝｸｱｯﾌﾟ挑戦中"), viewl+viewm-14-12, ay - 16, 4, AppData.COLOR_WHITE);
				}
				else{
					apdat_.DrawPowerGauge(g, viewl+viewm-14, ay - 12, human.GetStamina(), human.GetStaminaLimit());
					g.DrawString(MyFormBase.LF("10,-10,"), MyFormBase.LT("ｽﾀﾐﾅ"), viewl+viewm-14-12, ay - 16, 4, AppData.COLOR_WHITE);
				}
			}
			else if(human.type_ == 1){
				apdat_.DrawSebScale(g, viewX, ay - BTM_BAR_HEIGHT, apdat_.resCom_.seb[39], 0, gameWidth, -1);
				human.DrawHumanBustUp(g, viewl+12, ay - 3, 1, -1);
				// With flag bit 32768 set, only a fixed title is drawn in place of the name and
				// level block.
				if(!BitUtil.Check(human.flag_, 32768)){
					g.DrawString(MyFormBase.LF("10,,"), human.GetName(), viewl+24, ay - 16, 1, AppData.COLOR_WHITE);
					Character character = human.GetCharacter();
					CharaCategoryData data = character.GetCharaCategory();
					apdat_.resCom_.seb[190].DrawFrame(g, viewl+132+21, ay - 19 + 1, apdat_.resCom_.img, 0, -1);
					apdat_.resCom_.seb[131].DrawFrame(g, viewl+132+21+23, ay - 19 + 4, apdat_.resCom_.img, 0, -1);
					apdat_.DrawNumImage(g, 7, "", data.level_, "", viewl+132+21+23+13, ay - 19 + 3, 0, 1);
					// From level 30, an extra frame blinks by toggling every 10 values of update_.
					if(data.level_ >= 30){
						if(update_ / 10 % 2 == 0){
							apdat_.resCom_.seb[121].DrawFrame(g, viewl+132+21+23+13, ay - 19 + 3+2, apdat_.resCom_.img, 0, -1);
						}
					}
					apdat_.DrawGaugeManzoku(g, viewl+132+4+23+13+48, ay - 19 + 6, data.exp_, data.GetNextExp());
				}
				else{
					g.DrawString(MyFormBase.LF("10,,"), MyFormBase.LT("審査員"), viewl+24, ay - 16, 1, AppData.COLOR_WHITE);
				}
			}
			else if(human.type_ == 2){
				if(human.groupOwner_ != null){
					// A grouped human is swapped for its group owner, whose home_ must carry a
					// field with data, as DrawHatakeInfo requires.
					human = human.groupOwner_;
				}
				LH = DrawHatakeInfo(g, human.home_);
			}
			return LH;
		}

		/// <summary>
		/// Draws the placement footprint at tile (xi, yi), shifted by offX/offY and raised by
		/// selChip's height. The range color is 6 when the tile is permitted and 7 otherwise, and
		/// tiles off the map count as not permitted.
		/// </summary>
		private void DrawBuildModel(Graphics g, int xi, int yi, int offX, int offY, MapChip selChip){
			ChipModel model = apdat_.chipModels_[buildNo_];
			int rotate = buildRotate_;
			// Road, field and field-change modes use the model's own frame as the rotation instead
			// of buildRotate_.
			if(state_ == 6 || state_ == 9 || state_ == STATE_CHANGE_HATAKE){
				rotate = model.frame_;
			}
			bool permission = false;
			if(apdat_.scene_.GetCurrentMap().CheckLot(xi, yi)){
				permission = buildPermissions_[yi][xi];
			}
			int xs = apdat_.scene_.GetCurrentMap().GetIsometricX(xi, yi) + offX;
			int ys = apdat_.scene_.GetCurrentMap().GetIsometricY(xi, yi) + offY - (selChip != null ? selChip.GetHeight() : 0);
			apdat_.DrawChipRange(g, model, xs, ys, rotate, permission?6:7);
			// The preview model is skipped while constructBlinkWait_ is 10 or more. When a
			// relocation's model matches the building being moved, that building's model is drawn
			// through the overload taking 100.
			if(constructBlinkWait_ < 10){
				if(state_ == 5 || state_ == STATE_CHANGE_HATAKE){
					if(changeChip_ != null && changeChip_.GetBuilding() != null && changeChip_.GetBuilding().GetModel() == model){
						apdat_.DrawChipModel(g, changeChip_.GetBuilding().GetModel(), xs, ys, rotate, 100);
					}
					else{
						apdat_.DrawChipModel(g, model, xs, ys, false, rotate);
					}
				}
				else{
					apdat_.DrawChipModel(g, model, xs, ys, false, rotate);
				}
			}
		}

		public override bool Resume(){
			base.Resume();
			return true;
		}

		/// <summary>
		/// The offscreen screen is disposed and then nulled, so later null checks see it as
		/// released, and the orientation is reset.
		/// </summary>
		public override bool Finish(){
			base.Finish();
			if(offGameScreen_ != null){
				offGameScreen_.Dispose();
			}
			offGameScreen_ = null;
			app_.ResetOrientation();
			return true;
		}

		/// <summary>
		/// Besides setting state_, this clears the per-state frame counter, selection, dialog,
		/// track flag and touched chip. SetStateSoftLabel reads the argument rather than state_, so
		/// calling it first is harmless.
		/// </summary>
		public void ChangeState(int state){
			SetStateSoftLabel(state);
			frame_ = 0;
			select_ = 0;
			dialog_ = null;
			state_ = state;
			isBuildTrack_ = false;
			touchChip_ = null;
		}

		public void SetStateSoftLabel(int state){
			// softLabels_ is indexed by state, and a null entry keeps the current labels.
			// Otherwise its two entries index AppData.softLabels_ for the left and right labels,
			// and the other two slots are passed null.
			int[] labels = softLabels_[state];
			if(labels != null){
				int left = labels[0];
				int right = labels[1];
				base.SetSoftLabel(AppData.softLabels_[left], AppData.softLabels_[right], null, null);
			}
		}
	}
}
