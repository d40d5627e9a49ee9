/*
 * Chooses where a simulated human goes next, pays out visit earnings, and picks target buildings
 * for the shared partial class Human. Action runs once per decision and branches on type_: 2 roams
 * its home_'s hatake_ buildings, 0 works nearby hatake buildings or heads home or to a vehicle,
 * and 1 wanders between visitable buildings while carrying syouhins. Whatever Action picks goes
 * through SetQueue, SetQueueHatake or SetQueueTalkDoubutsu, which also links the human and the
 * chosen animal. Scratch lists such as _blist are static and shared by all humans. The customer
 * lists persist between calls until ClearCustomerBuilding empties them.
 */
using System;
using java.util;
using kairo.unity.util;
using main;
using data;

namespace game
{
	public partial class Human
	{
		/// <summary>
		/// Pays money for one visit and starts the floating surplus effects, then returns en, the
		/// total effect delay, which is 12 for each payment made. With no syouhins the base price p
		/// is paid num times. Otherwise, each syouhin the building values above zero is paid once
		/// with combination bonuses. Example, num=3 and p=50: the effects get (50,-1,12,0),
		/// (100,50,12,12) and (150,50,30,24), and the method returns 36. The running total is not
		/// returned.
		/// </summary>
		private int PayEarnings(Building visit, ChipModel model, Vector<SyouhinData> syouhins, int num = 1)
		{
			int en = 0;
			int result = 0;

			// By default the effect appears 12 pixels above the head.
			int x = headCenterX_;
			int y = headTopY_-12;

			int effectXi = -1;
			int effectYi = -1;
			// Unless the model has FLAG_EXPOSURE, the effect is moved onto a cell next to the use
			// position of the chip the human stands on, and the building frame picks the cell.
			// Frame 0 uses the row above, frame 3 the column to the left, and frames 1 and 2 the
			// use cell itself.
			if(model != null && !model.Check(ChipModel.FLAG_EXPOSURE)) {
				MapChip mapchip0 = GetMapChip();
				int[] usePos = mapchip0.GetUsePos();
				int[] useCell = map_.GetCellLocation(usePos[0], usePos[1]);
				if(visit.GetFrame() == 0) {
					effectXi = useCell[0];
					effectYi = useCell[1]-1;
				}
				else if(visit.GetFrame() == 3) {
					effectXi = useCell[0]-1;
					effectYi = useCell[1];
				}
				else if(visit.GetFrame() == 1) {
					effectXi = useCell[0];
					effectYi = useCell[1];
				}
				else if(visit.GetFrame() == 2){
					effectXi = useCell[0];
					effectYi = useCell[1];
				}

				// Only a cell inside the lot is used. One of nine positions in that cell is picked
				// at random and shifted by headOffY_.
				if(map_.CheckLot(effectXi, effectYi)) {
					int[] cellPos = map_.mapchips_[effectYi][effectXi].GetCellPos(AppData.Random(9));
					x = cellPos[0];
					y = cellPos[1]+headOffY_;
				}
			}

			// Without syouhins, the price is param 0 of the building, or param 4 of its hatake_
			// when that is in state 5. In any other case p stays 0, nothing is paid, and 0 is
			// returned.
			if(syouhins == null || syouhins.Size() == 0) {
				MapChip mapchip = visit.GetMapChip();
				int p = 0;
				if(visit.hatake_ == null) {
					p = visit.GetParam(0);
				}
				else if(visit.hatake_.state_ == 5) {
					p = visit.hatake_.GetParam(4);
				}
				if(p > 0) {
					for(int i=0;i<num;i++) {
						PayMoney(p);
						// The first effect shows only p, with -1 as the second value. Later
						// effects show the running total together with the increment. Only the
						// last effect gets 30 in place of 12.
						if(i == num-1) {
							if(result == 0) {
								apdat_.AddEffectSurplus(x, y, p, -1, 30, 0);
							}
							else {
								apdat_.AddEffectSurplus(x, y, result+p, p, 30, en);
							}
						}
						else {
							if(result == 0) {
								apdat_.AddEffectSurplus(x, y, p, -1, 12, en);
							}
							else {
								apdat_.AddEffectSurplus(x, y, result+p, p, 12, en);
							}
						}
						result += p;
						en += 12;
					}
				}
				return en;
			}

			// Counts the syouhins this building pays for, so that the last paying one can be found
			// in the next loop even when unpaid syouhins sit between them.
			int num_syouhins = 0;
			for(int i=0;i<syouhins.Size();i++) {
				SyouhinData syouhin = syouhins.ElementAt(i);
				int exp = visit.GetSyouhinValue(syouhin.id_, 0);
				if(exp > 0) {
					num_syouhins++;
				}
			}

			int comu_exp = visit.GetCombinationBonus(0);
			int comu_exp_per = visit.GetCombinationBonus(12);
			int index_ = 0;

			for(int i=0;i<syouhins.Size();i++) {
				SyouhinData syouhin = syouhins.ElementAt(i);
				int exp = visit.GetSyouhinValue(syouhin.id_, 0);
				if(exp > 0) {
					// Adds the flat combination bonus and a percentage bonus, using integer
					// division. Example: value 80, flat 5 and 25 percent gives 80+5+20=105.
					exp = exp + comu_exp +(exp*comu_exp_per/100);

					PayMoney(exp);
					if(index_ == num_syouhins-1) {
						if(result == 0) {
							apdat_.AddEffectSurplus(x, y, exp, -1, 30, 0);
						}
						else {
							apdat_.AddEffectSurplus(x, y, result+exp, exp, 30, en);
						}
					}
					else {
						if(result == 0) {
							apdat_.AddEffectSurplus(x, y, exp, -1, 12, en);
						}
						else {
							apdat_.AddEffectSurplus(x, y, result+exp, exp, 12, en);
						}
					}
					result += exp;
					en += 12;
					index_++;
				}
			}

			return en;
		}

		/// <summary>
		/// Empties both static customer destination caches. Action refills a cache from
		/// map_.buildings_ only when it is empty, so until this is called the lists hold the
		/// buildings collected earlier.
		/// </summary>
		public static void ClearCustomerBuilding()
		{
			_blist_customer.RemoveAllElements();
			_blist_customer_hanbaishisetsu.RemoveAllElements();
		}

		/// <summary>
		/// Picks the next destination and queues it. Each step below runs only while no target has
		/// been found, and early returns handle the special cases. Returns true when a state change
		/// or queue was set up, and false when the human has nothing to do.
		/// </summary>
		public bool Action()
		{
			ClearQueue();
			ClearVisit();
			int direction = -1;

			// The queue and visit are cleared before this check, so a human with flag bit 32 set
			// is left with nothing queued.
			if(BitUtil.Check(flag_, 32)) {
				return false;
			}

			// Removes this human from the humans_ list of the building it last visited before
			// choosing a new one.
			if(visit_ != null && visit_.humans_.Contains(this)) {
				visit_.humans_.RemoveElement(this);
				visit_ = null;
			}

			UpdateKasa();

			// Humans with FLAG_SHINSAIN do nothing while there is no contest.
			if(BitUtil.Check(flag_, FLAG_SHINSAIN) && apdat_.contest_ == null) {
				return false;
			}

			// Group members do not choose for themselves. Type 3 members copy the owner's queued
			// cell and building. If the owner has nothing queued, they wait 100 and then return to
			// state 0. Other group members reset to state 0.
			if(groupOwner_ != null) {
				if(groupType_ == 3) {
					if(groupOwner_.queueType_ != -1) {
						visit_ = map_.mapchips_[groupOwner_.queueYi_][groupOwner_.queueXi_].GetBuilding();
						SetQueue(groupOwner_.queueType_, visit_ != null ? visit_.GetModelId() : direction, groupOwner_.queueXi_, groupOwner_.queueYi_, 0);
						return true;
					}
					else {
						ClearScript();
						ChangeState(11);
						AddCommandWait(100);
						AddCommandState(0);
						return true;
					}
				}
				else {
					ChangeState(0);
					ClearScript();
					return true;
				}
			}

			_blist.RemoveAllElements();

			// The route map is built from the cell clamped to the lot bounds, so a human standing
			// outside the lot still gets a usable map.
			int[] xiyi = map_.GetCellLocation((int)x_, (int)y_);
			int xi = xiyi[0];
			int yi = xiyi[1];
			MapChip mapchip = map_.mapchips_[yi][xi];
			Building building = mapchip.GetBuilding();

			MapChip target_mapchip = null;
			Building target_building = null;
			int queue_type = 0;
			int[][][] route_map = null;
			xi = main.AppData.Clamp(xi, 0, map_.lotRight_);
			yi = main.AppData.Clamp(yi, 0, map_.lotBottom_);
			route_map = map_.GetRouteMapDFS(xi, yi);
			Vector<Building> arround_building = null;

			// Type 2 only acts when home_ exists and has a hatake_.
			if(type_ == 2) {
				if(home_ == null) {
					return false;
				}
				if(home_.hatake_ == null) {
					return false;
				}
				// In weather 2 or 4, the hatake's buildings are tried from a random start, and so
				// are each building's combinations. The first combination whose data has
				// hatakeParamType_ 15 becomes the target. Its data index is chip[0], and its
				// building sits at column chip[2] and row chip[3], which must not be michiganai_.
				if(apdat_.GetWeather() == 2 || apdat_.GetWeather() == 4) {
					Hatake hatake = home_.hatake_;
					int size = hatake.buildings_.Size();
					if(size > 0 && home_.michiganai_ == false) {
						int r = main.AppData.Random(size);
						for(int i=0;i<size;i++) {
							int j = (r+i)%size;
							Building building0 = hatake.buildings_.ElementAt(j);
							int size0 = building0.combinations_.Size();
							if(size0 == 0) {
								continue;
							}
							int r0 = main.AppData.Random(size0);
							for(int k=0;k<size0;k++) {
								int l = (r0+k)%size0;
								int[] chip = building0.combinations_.ElementAt(l);
								CombinationData data = apdat_.combinationData_[chip[0]];
								if(data.hatakeParamType_ != 15) {
									continue;
								}
								MapChip mapchip0 = map_.mapchips_[chip[3]][chip[2]];
								Building building1 = mapchip0.GetBuilding();
								if(building1.michiganai_ == true) {
									continue;
								}
								target_building = building1;
								target_mapchip = target_building.GetMapChip();
								queue_type = 0;
								break;
							}
							if(target_mapchip != null) {
								break;
							}
						}
					}
				}

				// There is a 1 in 20 chance of a random walk (queue type 3). This needs the human
				// on its non-camera home, with the hatake in state 5 and GetKenkou() 0.
				if(home_.michiganai_ == false && building == home_ && home_.camera_ == false && main.AppData.Random(20) == 0 && home_.hatake_.state_ == 5 && home_.hatake_.GetKenkou() == 0) {
					route_map = map_.GetRouteMapDFS(xi, yi);
					target_mapchip = GetRandomChip(route_map);
					if(target_mapchip != null) {
						queue_type = 3;
					}
				}

				if(target_mapchip == null) {
					target_mapchip = GetRandomDoubutsuWalk(home_.hatake_.buildings_, route_map);
					if(target_mapchip != null) {
						target_building = target_mapchip.GetBuilding();
						queue_type = 7;
					}
				}

				// When no walk target exists, the human stays at home in a random state.
				if(target_mapchip == null) {
					visit_ = home_;
					ChangeState(GetRandomDoubutsuState());
					return true;
				}
			}
			else {
				// Other types choose from the buildings around home within walk range. A homeless
				// human gets the static list emptied, so the building scans find nothing.
				if(home_ != null) {
					arround_building = home_.GetAroundBuilding(GetWalkRange());
				}
				else {
					arround_building = _arround_building;
					arround_building.RemoveAllElements();
				}
			}

			if(BitUtil.Check(flag_, FLAG_SHINSAIN)) {
				ClearSyouhin();
			}

			// Carrying syouhins only matters while standing on a building. Otherwise they are
			// dropped.
			if(syouhins_.Size() > 0) {
				if(building != null) {
					// In syouhinState_ 1, the visit animation comes from the building model,
					// indexed by seed_ modulo the animation count. The first syouhin's own
					// animation replaces it when set. If that animation has a next type, a
					// matching building within range 2 becomes the target.
					if(syouhinState_ == 1) {
						ChipModel model = building.GetModel();
						VisitAnimeData visitAnime = null;
						if(model.visitAnime_.Length > 0) {
							int rvisit = seed_%model.visitAnime_.Length;
							visitAnime = apdat_.visitAnimeData_[model.visitAnime_[rvisit]];
						}
						SyouhinData firstSyouhin = null;
						if(syouhins_.Size() > 0) {
							firstSyouhin = syouhins_.FirstElement();
							if(firstSyouhin.visitAnime_ != -1) {
								visitAnime = apdat_.visitAnimeData_[firstSyouhin.visitAnime_];
							}
						}
						if(visitAnime != null && visitAnime.nextType_ != -1) {
							arround_building = building.GetAroundBuilding(2);
							if(arround_building.Size() > 0) {
								int r = main.AppData.Random(arround_building.Size());
								// The start index is random, and adding the size before the modulo
								// keeps the index non-negative.
								for(int i=0;i<arround_building.Size();i++) {
									int j = (r+i+arround_building.Size())%arround_building.Size();
									Building building0 = arround_building.ElementAt(j);
									if(building0.IsConstructing() == true) {
										continue;
									}
									if(building0.michiganai_ == true) {
										continue;
									}
									ChipModel model0 = building0.GetModel();
									if(visitAnime.CheckNextChipModel(model0)) {
										target_mapchip = building0.GetMapChip();
										queue_type = 0;
										target_building = building0;
										break;
									}
								}
							}
						}
					}
					else {
						// In syouhinState_ 2 the group children are reset to state 0. Every
						// syouhin is replaced by copies of the first syouhin's continueSyouhin_.
						// Example: three syouhins with a continue id become three copies, and with
						// no continue id the list ends up empty.
						if(syouhinState_ == 2) {
							if(groupChildren_ != null) {
								for(int i=0;i<groupChildren_.Size();i++) {
									Human group_child = groupChildren_.ElementAt(i);
									group_child.syouhinState_ = 0;
								}
							}
							int size = syouhins_.Size();
							SyouhinData syouhin = null;
							SyouhinData newsyouhin = null;
							if(size > 0) {
								syouhin = syouhins_.FirstElement();
								if(syouhin.continueSyouhin_ != -1) {
									newsyouhin = apdat_.syouhinData_[syouhin.continueSyouhin_];
								}
							}
							syouhins_.RemoveAllElements();
							if(newsyouhin != null) {
								for(int i=0;i<size;i++) {
									syouhins_.AddElement(newsyouhin);
								}
							}
						}

						arround_building = building.GetAroundBuilding(2);
						if(arround_building.Size() > 0) {
							// The syouhins are tried in order, and the first that finds a matching
							// neighbour stops both loops.
							for(int k=0;k<syouhins_.Size();k++) {
								SyouhinData syouhin_ = syouhins_.ElementAt(k);
								int r = main.AppData.Random(arround_building.Size());
								for(int i=0;i<arround_building.Size();i++) {
									int j = (r+i+arround_building.Size())%arround_building.Size();
									Building building0 = arround_building.ElementAt(j);
									if(building0.IsConstructing() == true) {
										continue;
									}
									if(building0.michiganai_ == true) {
										continue;
									}
									ChipModel model0 = building0.GetModel();
									if(syouhin_.CheckNextChipModel(model0)) {
										// A next target of type 1 with id 6 means talking to an
										// animal. The first animal that is visiting and in state
										// 24, 25 or 26 gets a type 9 talk queue. If none is found,
										// the scan moves on without setting target_mapchip.
										if(syouhin_.nextType_ == 1 && syouhin_.nextId_ == 6) {
											if(building0.hatake_.GetKenkou() == 0) {
												Human freeAnimal = null;
												target_building = building0;
												if(target_building.hatake_.animals_.Size() == 0) {
													continue;
												}
												int r1 = main.AppData.Random(target_building.hatake_.animals_.Size());
												for(int j1=0;j1<target_building.hatake_.animals_.Size();j1++) {
													r1 = (r1+j1+target_building.hatake_.animals_.Size())%target_building.hatake_.animals_.Size();
													Human animal = target_building.hatake_.animals_.ElementAt(r1);
													if(animal.visit_ == null) {
														continue;
													}
													if(animal.state_ != 25 && animal.state_ != 24 && animal.state_ != 26) {
														continue;
													}
													freeAnimal = animal;
													break;
												}
												if(freeAnimal != null) {
													SetQueueTalkDoubutsu(freeAnimal, 9);
													return true;
												}
											}
										}
										else {
											target_mapchip = building0.GetMapChip();
											queue_type = 0;
											target_building = building0;
											break;
										}
									}
								}
								if(target_mapchip != null) {
									break;
								}
							}
						}
					}

					// Carrying more than one syouhin while the first lacks flag 2 triggers event
					// 31 once and starts the catch on this human.
					if(target_mapchip != null && syouhins_.Size() > 1) {
						SyouhinData first = syouhins_.FirstElement();
						if(!first.Check(2) && apdat_.CheckAlreadyEvent(31) == false) {
							apdat_.ExecEvent(31, null, null);
							apdat_.frmGame_.StartCatch(this);
						}
					}


					// Syouhins with no reachable next building are dropped.
					if(target_mapchip == null) {
						ClearSyouhin();
					}
				}
				else {
					ClearSyouhin();
				}
			}

			// Type 1 gives up once searchCount_ passes searchLimit_ with no target. The count only
			// grows for searches made without syouhins.
			if(type_ == 1 && searchCount_ > searchLimit_ && target_mapchip == null) {
				return false;
			}

			if(type_ == 0) {
				if(apdat_.rankup_ != null && apdat_.rankup_.human_ == this) {
					ToRankup();
					return true;
				}

				// Until event 6 or event 81 has happened, a type 0 human just waits 20 and returns
				// to state 0.
				if(apdat_.CheckAlreadyEvent(6) == false && apdat_.CheckAlreadyEvent(81) == false) {
					ChangeState(11);
					AddCommandWait(20);
					AddCommandState(0);
					return true;
				}

				// A home under construction takes priority, because the later choices run only
				// while target_mapchip is null.
				if(home_ != null && home_.IsConstructing()) {
					target_mapchip = home_.GetMapChip();
					queue_type = 6;
					target_building = home_;
				}

				if(building != null && building == home_ && building.michiganai_ == true) {
					ChangeState(0);
					AddCommandWait(40);
					// Faces two steps around from the home frame. Example: frame 1 gives dir_ 3.
					dir_ = (home_.GetFrame()+2)%4;
					return true;
				}

				if(target_mapchip == null) {
					// When out of stamina or with soubi_kaihtasu_id_ set, the human goes to its
					// vehicle building (queue 12) if it has a vehicle, and home (queue 1)
					// otherwise. Without a home it is dismissed.
					if(GetStamina() <= 0 || soubi_kaihtasu_id_ != -1) {
						if(home_ == null) {
							Dismissal();
							return true;
						}
						if(IsHaveVehicle()) {
							target_mapchip = vehicleBuilding_.GetMapChip();
							queue_type = 12;
							target_building = vehicleBuilding_;
						}
						else {
							target_mapchip = home_.GetMapChip();
							queue_type = 1;
							target_building = home_;
						}
					}
				}

				if(target_mapchip == null) {
					// A fully rested human with no vehicle looks for a free vehicle building. The
					// loop does not break, so the last free one in the list wins. A building
					// counts as taken when another resident of the same type visits it or has it
					// queued.
					if(stamina_ >= GetStaminaLimit()) {
						if(IsHaveVehicle() == false) {
							for(int i=0;i<arround_building.Size();i++) {
								Building building0 = arround_building.ElementAt(i);
								if(building0.IsConstructing()) {
									continue;
								}
								if(building0.michiganai_ == true) {
									continue;
								}
								if(building0.vehicleHuman_ != null) {
									continue;
								}
								ChipModel model = building0.GetModel();
								if(model.vehicle_ == -1) {
									continue;
								}
								bool enable = true;
								for(int j=0;j<apdat_.residents_.Size();j++) {
									Human human = apdat_.residents_.ElementAt(j);
									if(human == this) {
										continue;
									}
									if(human.type_ != type_) {
										continue;
									}
									if(human.visit_ == building0) {
										enable = false;
										break;
									}
									if(human.queueXi_ == building0.xi_ && human.queueYi_ == building0.yi_) {
										enable = false;
										break;
									}
								}
								if(enable) {
									target_mapchip = building0.GetMapChip();
									queue_type = 12;
									target_building = building0;
								}
							}
						}
					}
				}

				if(target_mapchip == null) {
					_blist.RemoveAllElements();
					_hatake0list.RemoveAllElements();
					_hatake5list.RemoveAllElements();
					_hatake5list_tokui.RemoveAllElements();
					_hatake5list_camera.RemoveAllElements();
					_hatake_item_list.RemoveAllElements();
					// Until event 8, only buildings with GetKenkou() 0 are listed, state 0 ones in
					// _hatake0list and states other than 5 in _blist. Buildings in state 5 are
					// ignored.
					if(apdat_.CheckAlreadyEvent(8) == false) {
						for(int i=0;i<arround_building.Size();i++) {
							Building building0 = arround_building.ElementAt(i);
							if(building0.IsConstructing()) {
								continue;
							}
							if(building0.GetHatakeData() == null) {
								continue;
							}
							if(building0.michiganai_ == true) {
								continue;
							}
							// The building the human stands on is never chosen.
							MapChip mapchip0 = map_.mapchips_[yi][xi];
							if(mapchip0.GetBuilding() == building0) {
								continue;
							}
							if(building0.hatake_.GetKenkou() != 0) {
								continue;
							}
							if(building0.hatake_.state_ == 0) {
								_hatake0list.AddElement(building0);
							}
							else if(building0.hatake_.state_ != 5) {
								_blist.AddElement(building0);
							}
							if(building0.existCombinationItem_) {
								_hatake_item_list.AddElement(building0);
							}
						}
					}
					else {
						// After event 8, GetKenkou() is no longer checked and state 5 buildings
						// are listed too. Non-camera ones also go to the camera list, and to the
						// tokui list when the job's tokuiCategory_ is -1 or matches the hatake
						// category.
						JobData data = GetJobData();
						for(int i=0;i<arround_building.Size();i++) {
							Building building0 = arround_building.ElementAt(i);
							if(building0.IsConstructing()) {
								continue;
							}
							if(building0.GetHatakeData() == null) {
								continue;
							}
							if(building0.michiganai_ == true) {
								continue;
							}
							MapChip mapchip0 = map_.mapchips_[yi][xi];
							if(mapchip0.GetBuilding() == building0) {
								continue;
							}
							if(building0.hatake_.state_ == 0) {
								_hatake0list.AddElement(building0);
							}
							else if(building0.hatake_.state_ == 5) {
								if(building0.camera_ == false) {
									if(data.tokuiCategory_ == -1) {
										_hatake5list_tokui.AddElement(building0);
									}
									else if(data.tokuiCategory_ == building0.hatake_.data_.category_) {
										_hatake5list_tokui.AddElement(building0);
									}
									_hatake5list_camera.AddElement(building0);
								}
								_hatake5list.AddElement(building0);
							}
							else {
								_blist.AddElement(building0);
							}
							if(building0.existCombinationItem_) {
								_hatake_item_list.AddElement(building0);
							}
						}
					}

					target_building = null;
					// The list order sets priority. The item list comes first at 80 percent once
					// event 66 has happened. With a vehicle, state 5 buildings come next (the
					// tokui list at 66 percent). Without one, state 0 and other buildings come
					// before state 5. The final _hatake5list call is a second random attempt.
					if(GetVehicle() != null) {
						// 車を持っている場合、もっと遠出
						if(target_building == null && _hatake_item_list.Size() > 0 && apdat_.CheckAlreadyEvent(66) && main.AppData.Random(100) < 80) {
							target_building = GetRandomHatake(_hatake_item_list, route_map);
						}
						if(target_building == null && _hatake5list_tokui.Size() > 0 && main.AppData.Random(100) < 66) {
							target_building = GetRandomHatake(_hatake5list_tokui, route_map);
						}
						if(target_building == null && _hatake5list.Size() > 0) {
							target_building = GetRandomHatake(_hatake5list, route_map);
						}
						if(target_building == null && _hatake0list.Size() > 0) {
							target_building = GetRandomHatake(_hatake0list, route_map);
						}
						if(target_building == null && _blist.Size() > 0) {
							target_building = GetRandomHatake(_blist, route_map);
						}
						if(target_building == null && _hatake5list_camera.Size() > 0) {
							target_building = GetRandomHatake(_hatake5list_camera, route_map);
						}
						if(target_building == null && _hatake5list.Size() > 0) {
							target_building = GetRandomHatake(_hatake5list, route_map);
						}
					}
					else {
						if(target_building == null && _hatake_item_list.Size() > 0 && apdat_.CheckAlreadyEvent(66) && main.AppData.Random(100) < 80) {
							target_building = GetRandomHatake(_hatake_item_list, route_map);
						}
						if(target_building == null && _hatake0list.Size() > 0) {
							target_building = GetRandomHatake(_hatake0list, route_map);
						}
						if(target_building == null && _blist.Size() > 0) {
							target_building = GetRandomHatake(_blist, route_map);
						}
						if(target_building == null && _hatake5list_tokui.Size() > 0 && main.AppData.Random(100) < 66) {
							target_building = GetRandomHatake(_hatake5list_tokui, route_map);
						}
						if(target_building == null && _hatake5list.Size() > 0) {
							target_building = GetRandomHatake(_hatake5list, route_map);
						}
						if(target_building == null && _hatake5list_camera.Size() > 0) {
							target_building = GetRandomHatake(_hatake5list_camera, route_map);
						}
						if(target_building == null && _hatake5list.Size() > 0) {
							target_building = GetRandomHatake(_hatake5list, route_map);
						}
					}
					if(target_building != null) {
						visit_ = target_building;
						// For a category 2 hatake with animals, the first free animal in state 24,
						// 25 or 26 gets a type 8 talk queue. Failing that, a hatake in state 0
						// sends the human along a random animal walk chip. Other hatake buildings
						// go straight to their use position.
						if(target_building.GetHatakeData().category_ == 2 && target_building.hatake_.animals_.Size() > 0) {
							Human freeAnimal = null;
							int r = main.AppData.Random(target_building.hatake_.animals_.Size());
							for(int i=0;i<target_building.hatake_.animals_.Size();i++) {
								r = (r+i+target_building.hatake_.animals_.Size())%target_building.hatake_.animals_.Size();
								Human animal = target_building.hatake_.animals_.ElementAt(r);
								if(animal.visit_ == null) {
									continue;
								}
								if(animal.state_ != 25 && animal.state_ != 24 && animal.state_ != 26) {
									continue;
								}
								freeAnimal = animal;
								break;
							}
							if(freeAnimal != null) {
								SetQueueTalkDoubutsu(freeAnimal, 8);
								return true;
							}
							if(target_building.hatake_.state_ == 0) {
								target_mapchip = GetRandomDoubutsuWalk(target_building.hatake_.buildings_, route_map);
								if(target_mapchip != null) {
									target_building = target_mapchip.GetBuilding();
									visit_ = target_building;
								}
								SetQueueHatake(target_building.GetMapChip().GetUsePos(), 0);
								return true;
							}
						}
						else {
							SetQueueHatake(target_building.GetMapChip().GetUsePos(), 0);
							return true;
						}
					}
					_blist.RemoveAllElements();
				}
			}

			// A type 1 human with FLAG_SHINSAIN during a hatake contest walks to a random customer
			// chip of the contest's hatake type. Other type 1 humans without group children take a
			// random customer chip 75 percent of the time, or 33 percent with FLAG_AURA.
			if(type_ == 1) {
				if(BitUtil.Check(flag_, FLAG_SHINSAIN)) {
					if(apdat_.contest_ != null && apdat_.contest_.data_.IsHatake() && apdat_.contest_.data_.GetHatakeType() != -1) {
						target_mapchip = GetRandomChipCustomer(GetWalkRange(), route_map, apdat_.contest_.data_.GetHatakeType(), false);
						if(target_mapchip != null) {
							queue_type = 3;
						}
					}
				}
				else {
					if(groupChildren_ == null) {
						int r = main.AppData.Random(100);
						int rate = 75;
						if(BitUtil.Check(flag_, FLAG_AURA)) {
							rate = 33;
						}
						if(r < rate && target_mapchip == null) {
							target_mapchip = GetRandomChipCustomer(route_map, true);
							if(target_mapchip != null) {
								queue_type = 3;
							}
						}
					}
				}
			}

			if(target_mapchip == null && type_ == 1) {

				_blist.RemoveAllElements();
				_hatake5list.RemoveAllElements();
				Vector<Building> dst_list = _blist;
				Vector<Building> use_list = map_.buildings_;
				if(type_ == 0) {
					use_list = arround_building;
				}
				Character character = GetCharacter();
				bool flagHanbaishisetsu = false;
				bool flagCorner = false;

				// One time in three, if the season's corner has data, buildings around the corner
				// are used. Otherwise, groups and aura holders aim for a hanbaishisetsu 75 percent
				// of the time, and others 33 percent.
				if(type_ == 1 && BitUtil.Check(flag_, FLAG_SHINSAIN) == false) {
					if(map_.cornerList_[apdat_.GetSeason()].data_ != null && main.AppData.Random(3) == 0) {
						use_list = map_.cornerList_[apdat_.GetSeason()].GetAroundBuilding();
						flagCorner = true;
					}

					if(flagCorner == false) {
						if(groupChildren_ != null || BitUtil.Check(flag_, FLAG_AURA)) {
							if(main.AppData.Random(100) < 75) {
								flagHanbaishisetsu = true;
							}
						}
						else {
							if(main.AppData.Random(100) < 33) {
								flagHanbaishisetsu = true;
							}
						}
					}
				}

				// Outside the corner case, the static customer caches are used and refilled only
				// when empty. The corner case uses _blist, which is cleared on every call.
				if(!flagCorner) {
					if(flagHanbaishisetsu) {
						dst_list = _blist_customer_hanbaishisetsu;
					}
					else {
						dst_list = _blist_customer;
					}
				}

				if(flagCorner || dst_list.Size() == 0) {
					for(int i=0;i<use_list.Size();i++) {
						Building building0 = use_list.ElementAt(i);
						ChipModel model0 = building0.GetModel();
						if(building0.IsConstructing()) {
							continue;
						}
						if(model0 == null) {
							continue;
						}
						if(building0.michiganai_ == true) {
							continue;
						}
						if(building0.hatake_ != null && building0.hatake_.GetKenkou() != 0) {
							continue;
						}
						// Type 4 buildings with a hatake in state 5 are set aside. Every other
						// building must have FLAG_VISIT and match the hanbaishisetsu choice to be
						// listed.
						if(model0.type_ == 4 && building0.hatake_ != null && building0.hatake_.state_ == 5) {
							_hatake5list.AddElement(building0);
						}
						else {
							if(!model0.Check(ChipModel.FLAG_VISIT)) {
								continue;
							}
							if(flagHanbaishisetsu) {
								if(!model0.IsHanbaiShisetsu()) {
									continue;
								}
							}
							else {
								if(model0.IsHanbaiShisetsu()) {
									continue;
								}
							}
							if(building0 == building) {
								continue;
							}
							if(groupChildren_ != null) {
								if(model0.Check(ChipModel.FLAG_GROUP_KYAKU_NG)) {
									continue;
								}
							}

							// A building counts as reachable when any of its structure cells has a
							// nearby route node. The cells run back from the origin. Example: a
							// 2x2 structure at (10,8) checks (10,8), (9,8), (10,7) and (9,7).
							bool ok = false;
							for(int y1=0;y1<model0.structure_.Length;y1++) {
								for(int x1=0;x1<model0.structure_[y1].Length;x1++) {
									int cell_x = building0.xi_-x1;
									int cell_y = building0.yi_-y1;
									int[] node_pos = apdat_.GetNearNeighborNode(route_map, cell_x, cell_y);
									if(node_pos != null) {
										ok = true;
										break;
									}
								}
							}
							if(ok == false) {
								continue;
							}
							dst_list.AddElement(building0);
						}
					}
				}

				int r1 = main.AppData.Random(100);
				int r_rate = 75;
				// There is a 75 percent chance of going to a listed building. A hanbaishisetsu is
				// tried first when chosen, then a visitable non-hanbaishisetsu. With
				// FLAG_SHINSAIN, the building must also lie inside the contest lot.
				if(r1 < r_rate && dst_list.Size() > 0) {
					if(flagHanbaishisetsu) {
						r1 = main.AppData.Random(dst_list.Size());
						for(int i=0;i<dst_list.Size();i++) {
							r1 = (r1+i+dst_list.Size())%dst_list.Size();
							Building building0 = dst_list.ElementAt(r1);
							if(building0 == null) {
								continue;
							}
							if(building0.IsConstructing()) {
								continue;
							}
							if(building0.michiganai_ == true) {
								continue;
							}
							MapChip mapchip0 = map_.mapchips_[building0.yi_][building0.xi_];
							ChipModel model0 = building0.GetModel();
							if(model0 == null) {
								continue;
							}

							if(BitUtil.Check(flag_, FLAG_SHINSAIN)) {
								if(apdat_.contest_.CheckLot(building0.xi_, building0.yi_) == false) {
									continue;
								}
							}

							target_mapchip = mapchip0;
							target_building = building0;
							break;
						}
					}
					if(target_mapchip == null) {
						r1 = main.AppData.Random(dst_list.Size());
						for(int i=0;i<dst_list.Size();i++) {
							r1 = (r1+i+_blist.Size())%dst_list.Size();
							Building building0 = dst_list.ElementAt(r1);
							if(building0 == null) {
								continue;
							}
							if(building0.IsConstructing()) {
								continue;
							}
							if(building0.michiganai_ == true) {
								continue;
							}
							MapChip mapchip0 = map_.mapchips_[building0.yi_][building0.xi_];
							ChipModel model0 = building0.GetModel();
							if(model0 == null) {
								continue;
							}
							if(!model0.Check(ChipModel.FLAG_VISIT)) {
								continue;
							}
							if(model0.IsHanbaiShisetsu()) {
								continue;
							}
							if(BitUtil.Check(flag_, FLAG_SHINSAIN)) {
								if(apdat_.contest_.CheckLot(building0.xi_, building0.yi_) == false) {
									continue;
								}
							}

							target_mapchip = mapchip0;
							target_building = building0;
							break;
						}
					}
				}
			}

			// A type 0 human with no target takes a random chip reachable from home, or from its
			// own cell when it has no home, and falls back to the home chip.
			if(target_mapchip == null && type_ == 0) {
				route_map = home_ != null ? map_.GetRouteMapDFS(home_.xi_, home_.yi_) : map_.GetRouteMapDFS(xi, yi);
				target_mapchip = GetRandomChip(route_map);
				queue_type = 3;
				if(target_mapchip == null && home_ != null) {
					target_mapchip = home_.GetMapChip();
				}
			}

			// A type 1 human with no target tries a random reachable chip twice.
			if(target_mapchip == null && type_ == 1) {
				route_map = map_.GetRouteMapDFS(xi, yi);
				target_mapchip = GetRandomChip(route_map);
				queue_type = 3;

				if(type_ == 1 && target_mapchip == null) {
					route_map = map_.GetRouteMapDFS(xi, yi);
					target_mapchip = GetRandomChip(route_map);
					queue_type = 3;
				}
			}

			// A type 0 human standing on its michiganai_ home stays put unless home itself is the
			// target.
			if(type_ == 0 && home_ != null && home_.michiganai_ == true) {
				MapChip mapchip0 = map_.mapchips_[yi][xi];
				if(mapchip0.GetBuilding() == home_ && target_building != home_) {
					ChangeState(0);
					return true;
				}
			}

			if(target_mapchip != null) {
				ChangeState(0);
				ClearQueue();
				visit_ = target_building;
				// Queues the target cell. The building's model id is passed when there is one, and
				// -1 otherwise.
				SetQueue(queue_type, visit_ != null ? visit_.GetModelId() : direction, target_mapchip.xi_, target_mapchip.yi_, 0);

				if(type_ == 1) {
					if(syouhins_ == null || syouhins_.Size() == 0) {
						searchCount_ ++;
					}
				}

				return true;
			}

			return false;
		}

		/// <summary>
		/// Sets up a talk between this human and an animal. The animal's script is rebuilt: it
		/// steps 8 pixels sideways, turns back to its former direction and waits in the talk state.
		/// The human queues to a point 10 pixels across and 4 up or down from the animal. Example:
		/// an animal at (100,50) facing dir 2 under queue type 8 moves to (108,50), and the human
		/// goes to (90,54).
		/// </summary>
		public void SetQueueTalkDoubutsu(Human target, int queue_type)
		{
			int[] base_xiyi = target.GetMapChip().GetCenter();
			// The state is saved before ClearScript, because it picks the sprite override added at
			// the end.
			int target_state = target.state_;
			target.ClearScript();
			target.AddCommandState(0);
			// Queue type 8 measures the spot from the animal's own position. Other types measure
			// it from its chip centre.
			if(queue_type == 8) {
				if(target.dir_ == 0) {
					base_xiyi[0] = (int)(target.x_+10);
					base_xiyi[1] = (int)(target.y_-4);
					target.AddCommandMove((int)(target.x_-8), (int)target.y_, 0);
				}
				else if(target.dir_ == 1) {
					base_xiyi[0] = (int)(target.x_+10);
					base_xiyi[1] = (int)(target.y_+4);
					target.AddCommandMove((int)(target.x_-8), (int)target.y_, 0);
				}
				else if(target.dir_ == 2) {
					base_xiyi[0] = (int)(target.x_-10);
					base_xiyi[1] = (int)(target.y_+4);
					target.AddCommandMove((int)(target.x_+8), (int)target.y_, 0);
				}
				else if(target.dir_ == 3) {
					base_xiyi[0] = (int)(target.x_-10);
					base_xiyi[1] = (int)(target.y_-4);
					target.AddCommandMove((int)(target.x_+8), (int)target.y_, 0);
				}
			}
			else {
				if(target.dir_ == 0) {
					base_xiyi[0] += 10;
					base_xiyi[1] -= 4;
					target.AddCommandMove((int)(target.x_-8), (int)target.y_, 0);
				}
				else if(target.dir_ == 1) {
					base_xiyi[0] += 10;
					base_xiyi[1] += 4;
					target.AddCommandMove((int)(target.x_-8), (int)target.y_, 0);
				}
				else if(target.dir_ == 2) {
					base_xiyi[0] -= 10;
					base_xiyi[1] += 4;
					target.AddCommandMove((int)(target.x_+8), (int)target.y_, 0);
				}
				else if(target.dir_ == 3) {
					base_xiyi[0] -= 10;
					base_xiyi[1] -= 4;
					target.AddCommandMove((int)(target.x_+8), (int)target.y_, 0);
				}
			}
			target.AddCommandRotate(target.dir_);
			target.AddCommandState(STATE_DOUBUTSU_TALK_WAIT);
			if(target_state == 24) {
				target.AddCommandOverWriteSeb(308+target.dir_);
			}
			else if(target_state == 25) {
				target.AddCommandOverWriteSeb(16+target.dir_);
			}
			else if(target_state == 26) {
				target.AddCommandOverWriteSeb(300+target.dir_);
			}
			// Both humans point at each other through target_ before the talk is queued.
			target.target_ = this;
			target_ = target;
			SetQueueTalk(queue_type, base_xiyi, 0, target);
		}

		/// <summary>
		/// Returns a building from the list, or null. It starts at a random index and steps forward
		/// with wraparound. It skips non-hatake, michiganai_ and model-less buildings, and any
		/// building another resident of the same type visits or has queued. The step grows by one
		/// each time, so the indices tried can repeat.
		/// </summary>
		public Building GetRandomHatake(Vector<Building> list, int[][][] nodeMap)
		{
			if(list.Size() == 0) {
				return null;
			}

			int r = main.AppData.Random(list.Size());
			for(int i=0;i<list.Size();i++) {
				r = (r+i+list.Size())%list.Size();
				Building target_building = list.ElementAt(r);
				if(target_building.IsHatake() == false) {
					continue;
				}
				if(target_building.michiganai_ == true) {
					continue;
				}
				ChipModel model0 = target_building.GetModel();
				if(model0 == null) {
					continue;
				}

				bool ok = true;
				for(int j=0;j<apdat_.residents_.Size();j++) {
					Human human = apdat_.residents_.ElementAt(j);
					if(human == this) {
						continue;
					}
					if(human.type_ != type_) {
						continue;
					}
					if(human.visit_ == target_building) {
						ok = false;
						break;
					}
					if(human.queueXi_ == target_building.xi_ && human.queueYi_ == target_building.yi_) {
						ok = false;
						break;
					}
				}

				if(ok == false) {
					continue;
				}

				return target_building;
			}

			return null;
		}
	}
}
