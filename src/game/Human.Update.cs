/*
 * Runs one character's per-tick behaviour: _script interprets the command at the head of script_,
 * whose opcode is element 0 and whose arguments follow. It either consumes that command and
 * returns false, or keeps it and returns true while a move, wait or queue step is unfinished.
 * Update calls Script(), then either mirrors a group owner's drawing fields or advances the
 * animation frame by state. It then derives the facing from this tick's velocity, applies and
 * clears that velocity, and snaps height to the map. UpdateParameter then runs the bubble timer
 * and drains addParameterValue_ in one of three frame-driven modes.
 */
using System;
using java.lang;
using java.util;
using UnityEngine;
using System.Linq;
using main;
using data;
using kairo.unity;
using kairo.unity.util;
using kairo.unity.graph;

namespace game
{
	public partial class Human
	{
		/// <summary>
		/// スクリプト更新
		/// @return 完了しているか
		/// </summary>
		public bool _script()
		{
			int[] raw = GetFirstScript();
			int id = raw[0];
			// nest is only read by the catch block, which logs it next to the opcode.
			int nest = 0;
			try {

				if (id == 2) {

					//人がいても移動
					int[] res = MoveStart(raw [1], raw [2], raw [3], false, raw [4]);
					// A failed MoveStart ends the whole script for type 0 without flag 0x20, or
					// for type 1 without flag 0x08. The character is also charged a full stamina
					// limit.
					if (res == null && type_ == 0 && !BitUtil.Check(flag_, 0x20)) {
						SubStamina(GetStaminaLimit());
						ClearScript ();
						return true;
					}
					if (res == null && type_ == 1 && !BitUtil.Check(flag_, 0x08)) {
						SubStamina(GetStaminaLimit());
						ClearScript ();
						return true;
					}
					//グループ
					if (groupType_ == 2 && groupChildren_ != null) {
						// Children get staggered waits of (i + 1) * 6, so the first waits 6 and
						// the second 12. Each child then gets its own array copy of every command
						// after the current one (j starts at 1).
						for (int i = 0; i < groupChildren_.Size (); i++) {
							Human child = groupChildren_.ElementAt (i);
							child.ChangeState (0);
							child.queueType_ = queueType_;
							child.queueModelId_ = queueModelId_;
							child.queueXi_ = queueXi_;
							child.queueYi_ = queueYi_;
							child.queueDirection_ = queueDirection_;
							child.queueIndex_ = queueIndex_;
							child.queueVisitPos_ = queueVisitPos_;
							child.AddCommandWait ((i + 1) * 6);
							for (int j = 1; j < script_.Size (); j++) {
								int[] parent = (int[])script_.ElementAt (j);
								int[] cp = new int[parent.Length];
								for(int h = 0;h < parent.Length;h++){
									cp[h] = parent[h];
								}
								child.AddCommand (cp);
							}
							// With queueType_ 2 each child's copied script ends with a remove
							// command.
							if (queueType_ == 2) {
								child.AddCommandRemove ();
							}
						}

					}
					//飲食は吹き出し表示
					if (type_ == 2 && queueType_ == 3) {
						// The bubble is forced when save int 10 is nonzero; otherwise it depends
						// on a random roll.
						if (apdat_.save_.ints [10] != 0 || AppData.Random (2) == 0) {
							SetFukidashi (53, 100);
						}
					}

					script_.RemoveElementAt (0);

					return false;
				}
				if (id == 0) {
					//ポシャ
					if (groupType_ == 3 && groupOwner_ != null) {
						// These are squared gaps per axis. At 24 or more horizontally, or 12 or
						// more vertically, dash turns on. Otherwise dash turns off once either gap
						// drops under 12 or 6 respectively; for example, dx 20 and dy 3 gives 400
						// and 9, and 9 < 36 switches it off.
						float x = (groupOwner_.x_ - x_) * (groupOwner_.x_ - x_);
						float y = (groupOwner_.y_ - y_) * (groupOwner_.y_ - y_);
						if (x >= 24 * 24 || y >= 12 * 12) {
							flag_ = BitUtil.On (flag_, FLAG_DASH);
						} else if (x < 12 * 12 || y < 6 * 6) {
							flag_ = BitUtil.Off (flag_, FLAG_DASH);
						}
					}

					bool res = Move (raw [1], raw [2], raw [3]);
					// Until Move reports arrival the command stays, and control falls through to
					// the final return true.
					if (res) {
						script_.RemoveElementAt (0);

						return false;
					}

				} else if (id == 1) {

					//ハタケ
					//キャラのサイズによる修正
					bool m;
					// raw[4] picks the flag: 1 forces true, -1 uses true only when facing 1 or 3,
					// and any other value gives false.
					if (raw [4] == 1) {
						m = true;
					} else if (raw [4] == -1) {
						m = (dir_ == 3 || dir_ == 1);
					} else {
						m = false;
					}
					AddMoveCommand ((int)x_, (int)y_, raw [1], raw [2], raw [3], m);
					script_.RemoveElementAt (0);

					return false;
				} else if (id == 4) {
					//状態変更
					ChangeState (raw [1]);
					script_.RemoveElementAt (0);

					return false;
				} else if (id == 5) {
					//去る
					RemoveHuman ();
					script_.RemoveElementAt (0);

					return true;
				} else if (id == 6) {

					// raw[2] == 1 pins the animation frame at 0 for the whole wait. raw[1] counts
					// down once per call, and the command is held (return true) until it reaches
					// zero or below.
					if (raw [2] == 1) {
						frame_ = 0;
					}
					raw [1]--;
					if (raw [1] <= 0) {
						script_.RemoveElementAt (0);

						return false;
					}
				} else if (id == 3) {
					//方向換え
					dir_ = raw [1];
					script_.RemoveElementAt (0);
					return false;
				} else if (id == 7) {

					//じっと
					overwriteSeb_ = raw [1];

					// The command drives the animation itself: raw[2] is stepped and copied into
					// frame_, while raw[3] counts the remaining calls.
					raw [2] = frame_ = raw [2] + 1;
					raw [3]--;

					if (raw [3] <= 0) {
						script_.RemoveElementAt (0);
						return false;
					}
					return true;
				} else if (id == 8) {
					//吹き出し
					fukidashiNo_ = raw [1];
					fukidashiTimeMax_ = raw [2];
					// Resetting the timer restarts the display; UpdateParameter counts
					// fukidashiTime_ up to fukidashiTimeMax_.
					fukidashiTime_ = 0;

					script_.RemoveElementAt (0);

					return false;
				} else if (id == 9) {
					//並びに移動
					ChipModel placeModel = null;
					if (queueModelId_ != -1) {
						placeModel = apdat_.chipModels_ [queueModelId_];
					}
					//移動は並ばないで強制的に空いている場でおわす
					bool placeCheck = false;
					// check = true means use the ordered queue position; placeCheck = true means
					// go straight to the placement logic. Each listed queue type, a model whose
					// queueType_ is 2, and a group child whose owner's current command isn't 9
					// skip ordering with index 0.
					bool check = true;
					if (queueType_ == 2) {
						//建物
						queueIndex_ = 0;
						check = false;
						placeCheck = true;
					}else if (queueType_ == 4 || queueType_ == 13 || queueType_ == 10) {
						//通路とか
						queueIndex_ = 0;
						check = false;
						placeCheck = true;
					}else if (queueType_ == 6 || queueType_ == 1) {
						//鳥・猫
						queueIndex_ = 0;
						check = false;
						placeCheck = true;
					}else if (queueType_ == 5) {
						//看板
						queueIndex_ = 0;
						check = false;
						placeCheck = true;
					}else if (queueType_ == 8 || queueType_ == 9) {
						//動物のしるし
						queueIndex_ = 0;
						check = false;
						placeCheck = true;
					}else if (queueType_ == 7) {
						//ベンチ
						queueIndex_ = 0;
						check = false;
						placeCheck = true;
					} else if (placeModel != null && placeModel.queueType_ == 2) {
						queueIndex_ = 0;
						check = false;
						placeCheck = true;
					}
					//実況のターゲットを走査する場合、商品の横に並ばせない
					if (groupType_ == 2 && groupOwner_ != null) {
						int[] ownerCommand = null;
						if (groupOwner_.script_.Size () > 0) {
							ownerCommand = (int[])groupOwner_.script_.FirstElement ();
						}
						if (ownerCommand != null && ownerCommand [0] != 9) {
							queueIndex_ = 0;
							check = false;
							placeCheck = true;
						}
					}
					//来場者↓WiFiゾーンを超えたのでここには並ばない。
					if(type_ == 2){
						// Type 2 skips ordering but keeps whatever queueIndex_ it already has.
						check = false;
						placeCheck = true;
					}
					//並び番号を0から設定
					if (check && queueIndex_ == -1) {
						// A new arrival takes the slot after the last index GetLastQueueIndex
						// reports for this chip.
						int queueIndex = GetLastQueueIndex (map_, queueXi_, queueYi_, type_, queueVisitPos_) + 1;
						queueIndex_ = queueIndex;
					}
					//もし建物の受け付け待ちチップがなくなっていれば処理終了
					if (!map_.CheckLot (queueXi_, queueYi_)) {
						ClearScript ();
						Action ();

						return false;

					}
					//座標セット
					if (check) {
						// If Move to the ordered spot isn't done, a move command is added with
						// insertScriptIndex_ set to 0 and this command is kept. The finally block
						// puts insertScriptIndex_ back to -1 on every exit.
						int[] pos = null;
						//0はじまり
						pos = apdat_.GetOrderPosition(map_, queueXi_, queueYi_, queueDirection_, queueIndex_, this, queueModelId_, queueVisitPos_, queueType_);
						int x = pos [0];
						int y = pos [1];
						int z = 0;
						//座標移動
						placeCheck = Move (x, y, z, 0);
						//移動終了
						if (!placeCheck) {
							insertScriptIndex_ = 0;
							AddCommandMove(x, y, 0);
							return true;
						}
					}

					if (placeCheck) {
						if (queueType_ != 4 && queueType_ != 13) {
							// Faces opposite the queue direction, for example queueDirection_ 1
							// gives dir_ 3; path types 4 and 13 keep their facing.
							dir_ = (queueDirection_ + 2) % 4;
						}
						frame_ = 0;
						int size = 1;
						if (placeModel != null) {
							size = placeModel.placements_.Length;
						}
						if (queueType_ == 3) {
							size = 1;
							//飲食はコマンド挿入するので動かない。(ArriveQueueで処理)
						}
						// int.MaxValue makes every index smaller than size, so a bench visitor
						// always goes to ArriveQueue.
						if (queueType_ == 7) {
							//ベンチは座る動作があるので、queue管理ではLotが維持されたままにして、並び関係なく座れるようにする
							size = int.MaxValue;
						}
						//並んでいれば並べる位置の一つ前で待つ
						if (queueIndex_ < size) {
							bool result = ArriveQueue ();
							if (result && script_.Size () > 0) {
								script_.RemoveElementAt (0);
							}
							//飲食以外は終了　飲食はただの移動をしているだけ
							if (queueType_ == 3) {
								//飲食は色々やる必要があるので終わらずに処理
								return false;
							} else {
								return true;

							}
						} else {
							//並んでいなければ到着位置を予約してそこまで移動
							Building queueBuilding = map_.mapchips_ [queueYi_] [queueXi_].GetBuilding ();
							int spaceIndex = -1;
							//空席発見
							if (queueIndex_ == size) {
								// Scans for the lowest slot below size that no other queued human
								// on this map holds. Another human counts if it is queued at the
								// same building or at the same chip.
								for (int i = 0; i < size; i++) {
									bool res = true;
									for (int j = 0; j < apdat_.residents_customers_.Size (); j++) {
										Human ef = apdat_.residents_customers_.ElementAt (j);
										if (ef.map_ != map_) {
											continue;
										}
										if (ef == this || ef.queueXi_ == -1) {
											continue;
										}
										Building other = map_.mapchips_ [ef.queueYi_] [ef.queueXi_].GetBuilding ();
										//同じ建物(ベンチなどで必要になったらチップごとに判定するようにすること)
										if (queueBuilding == other || (ef.queueXi_ == queueXi_ && ef.queueYi_ == queueYi_)) {
											if (ef.queueIndex_ == i) {
												res = false;
												break;
											}
										}
									}
									if (res) {
										spaceIndex = i;
										break;
									}
								}
							} else {
								//一つ前へ
								spaceIndex = queueIndex_ - 1;
								for (int i = 0; i < apdat_.residents_customers_.Size (); i++) {
									Human ef = apdat_.residents_customers_.ElementAt (i);
									if (ef.map_ != map_) {
										continue;
									}
									if (ef == this || ef.queueXi_ == -1) {
										continue;
									}
									Building other = map_.mapchips_ [ef.queueYi_] [ef.queueXi_].GetBuilding ();
									//同じ建物(ベンチなどで必要になったらチップごとに判定するようにすること)
									if (queueBuilding == other || (ef.queueXi_ == queueXi_ && ef.queueYi_ == queueYi_)) {
										if (ef.queueIndex_ == queueIndex_ - 1) {
											spaceIndex = -1;
											break;
										}
									}
								}
							}
							if (spaceIndex == 0 && spaceIndex == queueIndex_) {
								//お客さんは1つ前のスペースへ移動するようにしているので、空いていても移動しない
								spaceIndex = -1;
							}
							// On success, every other human at this building or chip with a larger
							// index moves up by one, and then this one takes the free slot. For
							// example, size 2 with own index 2 and slot 1 free: indices 3 and 4
							// become 2 and 3, and this one becomes 1.
							if (spaceIndex != -1) {
								for (int i = 0; i < apdat_.residents_customers_.Size (); i++) {
									Human ef = apdat_.residents_customers_.ElementAt (i);
									if (ef.map_ != map_) {
										continue;
									}
									if (ef == this || ef.queueXi_ == -1) {
										continue;
									}
									Building other = null;
									other = map_.mapchips_ [ef.queueYi_] [ef.queueXi_].GetBuilding ();
									//同じ建物(ベンチなどで必要になったらチップごとに判定するようにすること)
									if (queueBuilding == other || (ef.queueXi_ == queueXi_ && ef.queueYi_ == queueYi_)) {
										//ならぶ位置よりあとだったら
										if (ef.queueIndex_ > queueIndex_) {
											//位置を前につめる
											ef.queueIndex_--;
										}
									}
								}
								queueIndex_ = spaceIndex;
							} else {
								//空けられなければリトライ
								if (raw [3] != -1) {
									if ((raw [3] -= 1) <= 0) {
										//居場所が見つからずに延々となり続けるバグを排除するため、一定回数トライ失敗したら帰るように
										ReturnQueue (true);
									}
								}
							}
						}

					}

				} else if (id == 10) {
					//更新してない会社を戻る
					ReturnExit ();
					return false;
				} else if (id == 11) {
					//イベント
					apdat_.ExecEvent (raw [1], apdat_.save_.strs [0] + "\t" + GetCharacter ().GetName (), null);
					script_.RemoveElementAt (0);
					return false;
				} else if (id == 12) {
					//行動フラグセット
					flag_ = raw [1];
					script_.RemoveElementAt (0);
					return false;
				} else if (id == 13) {
					//行動フラグオン
					flag_ = BitUtil.On (flag_, raw [1]);
					script_.RemoveElementAt (0);
					return false;
				} else if (id == 14) {
					//行動フラグオフ
					flag_ = BitUtil.Off (flag_, raw [1]);
					script_.RemoveElementAt (0);
					return false;
				} else if (id == 16) {
					//並び解除
					ClearQueue ();
					ChangeState (0);
					script_.RemoveElementAt (0);
					return false;
				} else if (id == 17) {
					//戻り行動開始
					script_.RemoveElementAt (0);
					ReturnExit (true);
					return false;
				} else if (id == 18) {
					//0番以外のスクリプト結合
					int[] sc2 = new int[raw.Length - 1];
					JSystem.Arraycopy (raw, 1, sc2, 0, sc2.Length);
					apdat_.ExecuteScript (sc2, false, null, null);
					script_.RemoveElementAt (0);
					return false;
				} else if (id == 19) {
					//なんか行動
					bool res = Action();
					if (res == false) {
						ReturnExit ();
					}
					// The size check keeps RemoveElementAt from running on an empty script.
					if (script_.Size () > 0) {
						script_.RemoveElementAt (0);
					}
					return false;
				} else if (id == 20) {
					//乗り物乗る
					if (IsHaveVehicle ()) {
						flag_ = BitUtil.On (flag_, FLAG_VEHICLE);
						frame_ = 0;
						// The position from raw[1] and raw[2] is applied only when vehicle check
						// 12 is false.
						if (!GetVehicle ().Check (12)) {
							x_ = raw [1];
							y_ = raw [2];
						}
					}
					if(script_.Size () > 0){
						script_.RemoveElementAt (0);
					}
					return false;
				} else if (id == 21) {
					//乗り物降りる
					if (IsHaveVehicle ()) {
						// Clears FLAG_VEHICLE and bit 0x200 with one combined mask.
						flag_ = BitUtil.Off (flag_, FLAG_VEHICLE|0x200);
						if (!GetVehicle ().Check (12)) {
							x_ = raw [1];
							y_ = raw [2];
						}
					}
					if(script_.Size () > 0){
						script_.RemoveElementAt (0);
					}
					return false;
				} else if (id == 24) {
					//実況グループを解除
					for (int i = 0; i < groupChildren_.Size (); i++) {
						Human child = groupChildren_.ElementAt (i);
						child.ChangeState (0);
						child.x_ = raw [1];
						child.y_ = raw [2];
					}
					if (BitUtil.Check (flag_, FLAG_SHINSAIN)) {
						//新規参加を会社に向かわせて親は居なくする
						for (int i = 0; i < groupChildren_.Size (); i++) {
							Human child = groupChildren_.ElementAt (i);
							child.ChangeState (0);
							// Children are detached with waits of i * 6, so the first starts at
							// once.
							child.AddCommandWait (i * 6);
							child.groupOwner_ = null;
							child.groupType_ = 0;
							//初めて
							if (!apdat_.CheckAlreadyEvent (55)) {
								apdat_.ExecEvent (55, null, null);
								apdat_.frmGame_.StartCatch (child, true);
							}
						}
					} else {
						// Without FLAG_SHINSAIN the children are added to the monthly customer
						// count instead.
						apdat_.AddMonthMonthCustomerNum (groupChildren_.Size (), this);
					}
					//問い合わせ1件目
					if(vehicle_ != null && vehicle_.id_ == 3 && groupChildren_.Size() > 0){
						if (!apdat_.CheckAlreadyEvent (163)) {
							apdat_.ExecEvent (163, null, null);
							apdat_.frmGame_.StartCatch (groupChildren_.FirstElement(), true);
						}
					}

					// Clearing the children and group type ends the group for both the owner and
					// later ticks.
					groupChildren_ = null;
					groupType_ = 0;
					if (script_.Size () > 0) {
						script_.RemoveElementAt (0);
					}
					return false;
				} else if (id == 23) {
					//(アニメーション用)コマンドで上書きしたセブ番号を指定する
					overwriteSeb_ = raw [1];
					script_.RemoveElementAt (0);
					return true;
				}

			} catch (System.Exception ex) {
				// After an exception the method falls through to return true, and the command is
				// left in place.
				Log.Info ("Human scrId:" + id + "\ttrace:" + nest);
				Log.Info (ex);
			} finally {
				insertScriptIndex_ = -1;
			}

			return true;
		}
		
		/// <summary>
		/// 更新
		/// </summary>
		public void Update()
		{
			Script();
			// auraFrame_ and queueFrame_ are plain tick counters wrapped by int.MaxValue.
			auraFrame_ = (auraFrame_ + 1) % int.MaxValue;
			queueFrame_ = (queueFrame_ + 1) % int.MaxValue;
			
			//描画だけ親に従う
			if(groupType_ == 1 && groupOwner_ != null){
				frame_ = groupOwner_.frame_;
				state_ = groupOwner_.state_;
				syouhins_ = groupOwner_.syouhins_;
				dir_ = groupOwner_.dir_;
				x_ = groupOwner_.x_;
				y_ = groupOwner_.y_;
				z_ = groupOwner_.z_;
				visit_ = groupOwner_.visit_;
				return;
			}
			
			int rate = 1;
			//何かしら理由で早い
			if(GetMoveSpeed() >= 4 || BitUtil.Check(flag_, FLAG_DASH) || BitUtil.Check(flag_, FLAG_AURA)){
				rate = 2;
			}
			if(state_ == 0 && (vx_ != 0 || vy_ != 0)){
				frame_ = (frame_ + rate) % int.MaxValue;
			}else if(state_ == 6 || state_ == 7){
				frame_++;
				//乗り物が無ければ解除
				if(GetVehicle() == null){
					ClearScript ();
					ClearQueue ();
					Action ();
				}else if(script_.Size() == 0){
					ClearScript ();
					ClearQueue ();
					Action ();
				}
			}else if(state_ == 2 && visit_ != null){
				frame_++;
			}else if(state_ == STATE_VISIT_SYOUHIN && visit_ != null){
				frame_++;
			}else if(state_ == 10 && visit_ != null){
				frame_++;
			}else if(state_ == 4 || state_ == STATE_SOUBI_SAKUSEI){
				frame_++;
			}else if(state_ == 5  || state_ == STATE_HATAKE_NAGAMERU  || state_ == STATE_CAMERA || state_ == STATE_AOMUKE || state_ == 32){
				frame_++;
			}else if(state_ == 11){
				frame_++;
			}else if(state_ == STATE_HATAKE){
				frame_++;
			}else if(state_ == 16){
				frame_++;
			}else if(state_ == 24){
				frame_++;//寝る
			}else if(state_ == STATE_DOUBUTSU_WAIT){
				//待機中
				frame_++;
			} else if (state_ == STATE_DOUBUTSU_KYUUKEI){
				frame_++;
			} else if (state_ == STATE_DOUBUTSU_TALK_WAIT){
				frame_++;
			} else if (state_ == STATE_TALK) {
				frame_++;
			}else if(state_ == STATE_TO_SKY){
				frame_++;
				// Height eases from 0 toward 100 over 60 frames, and state 23 eases back down. The
				// value survives the height snap below only while FLAG_SKY is on.
				z_ = Graph.Easing (0, 100, 60, frame_, -80);
				//乗り物が無ければ解除
				if(GetVehicle() == null){
					z_ = 0;
					ClearScript ();
					ClearQueue ();
					Action ();
				}
			}else if(state_ == 23){
				frame_++;
                z_ = Graph.Easing(100, 0, 60, frame_, 80);
				//乗り物が無ければ解除
				if(GetVehicle() == null){
					z_ = 0;
					ClearScript ();
					ClearQueue ();
					Action ();
				}
			}else{
				// Any state not listed resets the animation frame each tick.
				frame_ = 0;
			}

			//方角を決める
			if(vx_ != 0 || vy_ != 0){
				// Maps the velocity onto the 24:12 chip axes and picks the dominant one; equal
				// magnitudes keep the old facing. For example, vx 2, vy 0 gives dx 2 and dy -1, so
				// dir_ 1. vx -2, vy 1 gives dx 0 and dy 2, so dir_ 2.
				float dx = vx_ + vy_ * 24f / 12f;
				float dy = vy_ - vx_ * 12f / 24f;
				float adx = (dx >= 0 ? dx : -dx);
				float ady = (dy >= 0 ? dy : -dy);
				if(adx > ady){
					if(dx < 0){
						dir_ = 3;
					}else{
						dir_ = 1;
					}
				}else if(adx < ady){
					if(dy < 0){
						dir_ = 0;
					}else{
						dir_ = 2;
					}
				}
			}
			
			x_ += vx_;
			y_ += vy_;
			//直前の車X座標Yを記録しておく
			if(IsRideVehicle()){
				lastVehicleX_ = x_;
				lastVehicleY_ = y_;
				lastVehicleDir_ = dir_;
			}
			int posZ = 0;
			if (map_ != null) {
				MapChip ch = map_.GetMapChip (x_, y_);
				if (ch != null) {
					posZ = ch.GetHeight ();
				}
			}
			if (!BitUtil.Check (flag_, FLAG_SKY)) {
				//Z座標
				z_ = posZ;
			}

			// Velocity lasts one tick, so it must be set again before the next Update.
			vx_ = 0;
			vy_ = 0;
			
			UpdateParameter ();
			
			//クール度エフェクト
			if(effects_ != null){
				// int.MaxValue is passed as the effect id for the aura effects.
				int id = int.MaxValue;
				apdat_.UpdateEffect(id, effects_);
			}
		}
		
		/// <summary>
		/// パラメータを更新
		/// </summary>
		public void UpdateParameter()
		{
			
			//吹き出しを消す
			if(addParameterFrame_ <= 0 && fukidashiNo_ != -1){
				// The bubble timer only runs while no parameter animation is active
				// (addParameterFrame_ <= 0).
				if((++fukidashiTime_) >= fukidashiTimeMax_){
					fukidashiNo_ = -1;
				}
			}
			
			//ウエイトがあれば
			if(addParameterWait_ >= 0){
				// The wait runs down to -1, and parameter animation starts once it is at or below
				// 0.
				addParameterWait_--;
			}
			if(addParameterWait_ <= 0 && addParameterFrame_ > 0){
				addParameterFrame_++;
				
				//メンタル(冷却)
				if(addParameterType_ == 0){
					var ch = GetCharacter ();
					var category = ch.GetCharaCategory ();
					int dia = 1;
					if (addParameterFrame_ < 10000) {
						// Only n == 14 passes, so one point is taken at frames 14, 19, 24 and so
						// on, every 5 frames. Hitting exactly 0 jumps to frame 10000, and the
						// frame resets 20 ticks later at 10020.
						for (int i = 0;i < addParameterFrame_ / 5;i ++) {
							int n = addParameterFrame_ - i * 5;
							if (n < 0 || n > 14)continue;
							if (n % 15 == 14) {
								addParameterValue_ -= dia;
								if (addParameterValue_ == 0) {
									addParameterFrame_ = 10000;
								}
							}
						}
					}
					if (addParameterFrame_ >= 10020) {
						addParameterFrame_ = 0;
					}
				}
				//テクニック(激怒)　1チップづつ回す
				else if(addParameterType_ == 1){
					var ch = GetCharacter ();
					var category = ch.GetCharaCategory ();
					int lv = category.level_;
					if(addParameterFrame_ >= 31 && addParameterValue_ != 0){
						// From frame 31 each tick removes a fifth of the value, or a single unit
						// when that fifth is zero. Frame goes back to 30, so the step repeats
						// every tick; for example 23 goes to 19, 16, 13, 11 and so on. At 0 the
						// frame runs on to 44 and resets.
						int r = addParameterValue_ / 5;
						if (r == 0) {
							if (0 < addParameterValue_) {
								r = AppData.ClampMax (1, addParameterValue_);
							}
							if (addParameterValue_ < 0) {
								r = AppData.ClampMin (-1, addParameterValue_);
							}
						}
						addParameterValue_ -= r;
						addParameterFrame_ = 30;
					}
					if(addParameterFrame_ >= 44){
						addParameterFrame_ = 0;
					}
				}
				//投票
				else if(addParameterType_ == 2){
					// Acts every 4 frames. At frame 4 the vote effect is shown with the full
					// value, and each step moves one point into the contest. For example, value 3
					// steps at frames 4, 8 and 12, then restarts at 1, and the frame resets at the
					// next multiple of 4 above 10, which is 12.
					if (addParameterFrame_ % 4 == 0) {
						if (addParameterValue_ == 0) {
							if (addParameterFrame_ > 10) {
								addParameterFrame_ = 0;
							}
						} else {
							if (addParameterFrame_ / 4 == 1) {
								apdat_.AddEffectTouhyou (effects_, 0, headOffY_, addParameterValue_, 0);
							}
							addParameterValue_--;
							if (apdat_.contest_ != null) {
								apdat_.contest_.point_ ++;
							}
							if (addParameterValue_ == 0) {
								addParameterFrame_ = 1;
							}
						}
					}
				}
			}
		}
	}
}
