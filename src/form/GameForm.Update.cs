/*
 * Advances the main game screen by one update step. It first picks the background music, hands
 * control to any queued form and eases the cursor toward a caught target. It then dispatches on
 * state_, either to run the town simulation (state 0) or to handle one of the placement,
 * demolition, relocation, contest, corner and capture modes. State 0 rebuilds the per-type human
 * lists and checks event, achievement and unlock scripts. It also runs delayed scripts, updates
 * humans, spawns customers, updates buildings and hatake on every map, and raises high-water
 * statistics in save_.lngs. Sub-forms are usually opened with return base.Push, which ends that
 * pass; input and menu handling run only on passes where frameCount is 0.
 */
namespace form {
	using kairo;
	using main;
	using data;
	using game;
	using kairo.unity;
	using kairo.unity.form;
	using kairo.unity.graph;
	using java.lang;
	using java.util;
	using kairo.unity.math;
	using kairo.unity.util;
	using kairo.unity.ui;

	public partial class GameForm : MyFormBase {
		private bool _update(int frameCount, bool skip) {
			// errFunc_ and errLine_ are overwritten with checkpoint numbers as the method proceeds
			// and are reset to -1 only at the very end. After an early return or an exception they
			// therefore still hold the last checkpoint reached.
			errFunc_ = 1; errLine_ = 0;//debug
			// The music id is chosen fresh on every pass. save_.ints[9] is set to 37, switched to
			// 43 while rankup_ exists with a non-zero state_, and then handed to PlayBgm. Once
			// rankup_ is cleared further down, the next pass falls back to 37.
			apdat_.save_.ints[9] = 37;
			if(apdat_.rankup_ != null && apdat_.rankup_.state_!=0){
				apdat_.save_.ints[9] = 43;
			}
			apdat_.PlayBgm(apdat_.save_.ints[9]);

			errLine_=10;//debug

			// Queued forms take priority over everything else. The last element of delayForms_ is
			// removed and pushed, so forms queued later are shown first, one per pass, and nothing
			// else on the screen updates during that pass.
			if(apdat_.delayForms_.Size() > 0){
				dialog_ = apdat_.delayForms_.LastElement();
				apdat_.delayForms_.RemoveElement(dialog_);
				return base.Push(dialog_);
			}

			errLine_=30;//debug

			// frame_ wraps to 0 by modulo instead of overflowing. Case 7 compares it against 10
			// and 40, so there it serves as the step counter of that sequence.
			frame_ = (frame_+1)%int.MaxValue;

			errLine_=80;//debug

			// The hour is captured before UpdatePassiveScript runs, so delayed events that wait
			// for an hour compare against the hour at the start of this pass. GetTime is divided
			// by 60 twice; for example, 7500 gives hour 2.
			int beforeHour = apdat_.GetTime() / 60 / 60;
			apdat_.UpdatePassiveScript();

			// Extra passes (frameCount above 0) stop here whenever another form is on top. The
			// first pass continues even then, and the music and delayForms_ steps above have
			// already run in either case.
			if(frameCount > 0 && formMan_.GetTopForm() != this){
				return false;
			}
			if(apdat_.syoutaiEffect_ > 0){
				apdat_.syoutaiEffect_--;
			}

			// map is the current map; in this method it is used only to insert and remove the
			// yuudouTextData_ history entries in state 0.
			game.Map map = apdat_.scene_.GetCurrentMap();

			errLine_=90;//debug

			// Cursor easing runs in states 3, 4 and 8, or while isBuildTrack_ is set. The target
			// is, in order of preference: the caught human, 10 pixels above its position and
			// raised by z_; the centre of catchMapChip_ offset by (24, 12) when catchEndCursorX_
			// is int.MaxValue; or the explicit catchEndCursor point.
			if(this.state_==3 || this.state_==4 || this.state_==8 || this.isBuildTrack_){
				int toX, toY;
				if(this.catchHuman_ != null){
					toX = (int)this.catchHuman_.x_;
					toY = (int)this.catchHuman_.y_ - 10 - (int)this.catchHuman_.z_;
				}else if(this.catchEndCursorX_==int.MaxValue){
					toX = this.catchMapChip_.drawX_ + 24;
					toY = this.catchMapChip_.drawY_ + 12;
				}else{
					toX = this.catchEndCursorX_;
					toY = this.catchEndCursorY_;
				}
				
				int frame = 16;
				// Both axes use the same start values, step count and catchFrame_, so x and y
				// arrive on the same pass.
				toX = Graph.Easing(catchStartCursorX_, toX, frame, catchFrame_, 80);
				toY = Graph.Easing(catchStartCursorY_, toY, frame, catchFrame_, 80);
				this.SetCursor(toX, toY);
				
				// cursorHideWait_ is reset to 40 on every animated pass. In state 3 with
				// catch_end_hide_cursor_ it is forced to 0 instead.
				this.cursorHideWait_ = 40;
				if(this.state_ == 3 && this.catch_end_hide_cursor_){
					this.cursorHideWait_ = 0;
				}
				
				// Zoom is animated only when catchStartScale_ is positive, using the same 16-step
				// timing as the cursor. pinchScaleValue_ is kept equal to the scale actually
				// applied.
				if(this.catchStartScale_ > 0){
					int scale = Graph.Easing(catchStartScale_, catchEndScale_, frame, catchFrame_, 0);
					this.SetScale(scale);
					this.pinchScaleValue_ = scale;
				}
				
				// The increment happens before the comparison. With 16 steps and catchFrame_
				// starting at 0, the animation ends on the 17th pass, when catchFrame_ becomes 17.
				if((++this.catchFrame_) > frame){
					// In these placement and selection states, the easing was a build track. The
					// mode itself stays active: tracking ends, and the chip that was the target
					// becomes touchChip_.
					if(this.state_==1 || this.state_==STATE_BUILD_CHILD || this.state_==2 || this.state_==6 || this.state_==9 ||
					   this.state_==STATE_BUILD_HATAKE_AROUND || this.state_==5 || this.state_==STATE_CHANGE_HATAKE || this.state_==STATE_CHANGE_HATAKE_AROUND ||
					   this.state_ == STATE_CONTEST_SELECT || this.state_ == STATE_RESIDENT_HIKKOSHI || this.state_ == STATE_EVENT_CORNER){
						this.isBuildTrack_ = false;
						this.touchChip_ = this.catchMapChip_;
						this.catchMapChip_ = null;
						return true;
					}
					// State 8 hands over to state 7, which is the timed enlarge sequence handled
					// in case 7 below.
					if(this.state_==8){
						ChangeState(7);
						return true;
					}
					
					// Any other catch ends by going to state 0, and then to catchEndState_ unless
					// it is -1. Only a catch that started in state 4 goes on to act on form_ or
					// item_. Each of these is consumed once and cleared, and form_ wins over
					// item_.
					int oldState=this.state_;
					ChangeState(0);
					if(this.catchEndState_ != -1){
						ChangeState(this.catchEndState_);
					}
					if(oldState == 4){
						if(this.form_ != null){
							base.Push(this.form_);
							this.form_ = null;
							return true;
						}
						if(this.item_ != null){
							// An item with flag 4096 clears weathers_ for month_+1 consecutive
							// months, starting from save_.ints[1] and wrapping at 12. For example,
							// a start of 10 with month_ 2 clears entries 10, 11 and 0.
							if(this.item_.Check(4096)){
								for(int i=0;i<this.item_.month_+1;i++){
									int m = (apdat_.save_.ints[1]+i)%12;
									apdat_.weathers_[m] = 0;
								}
							}
							apdat_.ExecuteScript(this.item_.itemScript_,false,null,null,0);
							this.item_ = null;
							return true;
						}
					}
				}
			}

			// While a build track is still animating, nothing below runs on this pass.
			if(this.isBuildTrack_){
				return true;
			}

			errLine_=100;//debug

			// Shared effects are not advanced in scene mode, in states 3, 4 and 8, or in the two
			// capture states.
			if(!this.sceneMode_ &&
			   this.state_!=3 && this.state_!=4 && this.state_!=8 && this.state_!=STATE_CAPTURE && this.state_!=STATE_CAPTURE_EXE){
				apdat_.UpdateEffect(int.MaxValue, apdat_.effect_);
			}

			// diffKeyTime_ holds the milliseconds since the previous first pass, clamped to
			// 0–1000, so a long pause counts as at most one second. drawCounter_ wraps by modulo
			// before it can overflow.
			if(frameCount == 0){
				long curTime = JSystem.CurrentTimeMillis();
				this.diffKeyTime_ = main.AppData.Clamp(curTime - this.lastKeyTime_, 0L, 1000L);
				this.lastKeyTime_ = curTime;
			
				apdat_.drawCounter_ = (apdat_.drawCounter_+1) % int.MaxValue;
			}
			
			// This is the first of three one-shot countdowns kept on static fields. Each is
			// decremented while it is above -1, and its event runs when it drops below 0; a value
			// of 2 fires on the third pass. At -1 the countdown stops, and once the event has run,
			// CheckAlreadyEvent skips the whole block.
			if(!apdat_.CheckAlreadyEvent(18)){
				if(Building.sFindCombinationWait_ > -1){
					Building.sFindCombinationWait_--;
					if(Building.sFindCombinationWait_ < 0){
						apdat_.ExecEvent(18,null,null);
					}
				}
			}
			
			if(!apdat_.CheckAlreadyEvent(20)){
				if(Building.sFindSyouhinWait_ > -1){
					Building.sFindSyouhinWait_--;
					if(Building.sFindSyouhinWait_ < 0){
						apdat_.ExecEvent(20,null,null);
					}
				}
			}

			if(!apdat_.CheckAlreadyEvent(19)){
				if(Hatake.sKisetsuEffectWait_ > -1){
					Hatake.sKisetsuEffectWait_--;
					if(Hatake.sKisetsuEffectWait_ < 0){
						apdat_.ExecEvent(19,null,null);
					}
				}
			}
			
			errLine_=110;//debug
			errLine_=120;//debug
			errLine_=130;//debug
			
			// State 0 is normal play. Every other case handles one interactive mode and mostly
			// acts on FIRE, with soft label 3 leaving the mode. Cases that end with break fall
			// through to the menu handling at the bottom.
			switch(state_){
			case 0:{
				errLine_=140;//debug
				
				// The per-type lists are rebuilt from humans_ on every pass, so they match any
				// additions or removals. Humans with flag bit 8 are left out. Type 0 goes to
				// residents_ and residents_customers_, type 2 to animals_, and other types,
				// including 3, go to no list.
				apdat_.ResetCacheNum();
				apdat_.residents_.RemoveAllElements();
				apdat_.residents_customers_.RemoveAllElements();
				apdat_.customers_.RemoveAllElements();
				apdat_.animals_.RemoveAllElements();
				for(int i=0;i<apdat_.humans_.Size();i++){
					Human human1 = apdat_.humans_.ElementAt(i);
					if(BitUtil.Check(human1.flag_, 8)){
						continue;
					}
					if(human1.type_==0){
						apdat_.residents_.AddElement(human1);
						apdat_.residents_customers_.AddElement(human1);
					}else if(human1.type_==1){
						// Every type 1 human goes into customers_. Only group owners (those
						// without a groupOwner_) that carry flag 2097152 or 32768 also join
						// residents_customers_.
						apdat_.customers_.AddElement(human1);
						if(human1.groupOwner_==null){
							if(BitUtil.Check(human1.flag_, 2097152)){
								apdat_.residents_customers_.AddElement(human1);
							}else if(BitUtil.Check(human1.flag_, 32768)){
								apdat_.residents_customers_.AddElement(human1);
							}
						}
					}else if(human1.type_==2){
						apdat_.animals_.AddElement(human1);
					}
				}
				
				// The rule checks run only on a first pass, only while this form is topmost and
				// only when EVENT_UPDATE is on. millis times the checks, and the result is stored
				// in updateTermMillis_.
				if(apdat_.IsTopForm(this) && frameCount==0 && EVENT_UPDATE){
					long millis = JSystem.CurrentTimeMillis();
					errLine_=150;//debug
					// Events fire one per pass. The first unfired, non-null event whose
					// termsScript_ holds is executed, and the method returns false at once, so the
					// rest of the update waits for the next pass.
					for(int i=0;i<apdat_.eventData_.Length;i++){
						if(apdat_.eventData_[i] == null || apdat_.CheckAlreadyEvent(apdat_.eventData_[i].id_)){
							continue;
						}
						if(apdat_.CheckTermScript(apdat_.eventData_[i].termsScript_, null)){
							apdat_.ExecEvent(apdat_.eventData_[i].id_,null,null);
							return false;
						}
					}
					errLine_=160;//debug
					
					// After event 67 has run, achievements move from state 0 to 1 when
					// findTermScript_ holds and from 1 to 2 when clearTermScript_ holds. Both
					// steps can happen in the same iteration because the second check sees the new
					// state. Any clear adds one history line, and event 26 runs the first time.
					if(apdat_.CheckAlreadyEvent(67)){
						bool cleared = false;
						for(int i=0;i<apdat_.zissekiData_.Length;i++){
							if(apdat_.zissekiData_[i] == null){
								continue;
							}
							if(apdat_.zissekiData_[i].state_ == 0 && apdat_.CheckTermScript(apdat_.zissekiData_[i].findTermScript_, null)){
								apdat_.zissekiData_[i].ChangeState(1);
							}
							if(apdat_.zissekiData_[i].state_ == 1 && apdat_.CheckTermScript(apdat_.zissekiData_[i].clearTermScript_, null)){
								apdat_.zissekiData_[i].ChangeState(2);
								cleared = true;
							}
						}
						if(!apdat_.CheckAlreadyEvent(26) && cleared){
							apdat_.ExecEvent(26,null,null);
						}
						if(cleared){
							apdat_.scene_.GetTownMap().AddMapHistory(LT("実績を達成したようです!!"), null, -1, 0);
						}
					}
					
					errLine_=200;//debug
					// Characters are checked only after event 66 and only while no delayed events
					// are pending. The first character in state 0 with flag 8, a non-empty
					// findTermScript_ and a passing check goes to state 1 and its execScript_
					// runs; the break keeps this to one character per pass.
					if(apdat_.CheckAlreadyEvent(66) && apdat_.delayEvents_.Size() == 0){
						for(int i=0;i<apdat_.characters_.Length;i++){
							if(apdat_.characters_[i] == null){
								continue;
							}
							if(apdat_.characters_[i].state_ != 0){
								continue;
							}
							if(!apdat_.characters_[i].Check(8)){
								continue;
							}
							if(apdat_.characters_[i].findTermScript_.Length == 0){
								continue;
							}
							if(apdat_.CheckTermScript(apdat_.characters_[i].findTermScript_, null)){
								apdat_.characters_[i].ChangeState(1);
								apdat_.ExecuteScript(apdat_.characters_[i].execScript_,false,null,null,0);
								break;
							}
						}
					}
					
					errLine_=210;//debug
					// Event 41 runs once events 10 and 37 have run, as soon as any equipment in
					// state 1 has a jobRank_ of 2 or more.
					if(apdat_.CheckAlreadyEvent(10) && apdat_.CheckAlreadyEvent(37) && !apdat_.CheckAlreadyEvent(41)){
						for(int i=0;i<apdat_.equipData_.Length;i++){
							if(apdat_.equipData_[i] == null){
								continue;
							}
							if(apdat_.equipData_[i].state_ != 1){
								continue;
							}
							if(apdat_.equipData_[i].jobRank_ >= 2){
								apdat_.ExecEvent(41,null,null);
								break;
							}
						}
					}
					// Items not yet in state 1 move to state 1 when their findTermScript_ holds.
					// Nothing here moves an item back.
					apdat_.CheckTermScriptZissekiShopData();
					
					for(int i=0;i<apdat_.itemData_.Length;i++){
						if(apdat_.itemData_[i] == null){
							continue;
						}
						if(apdat_.itemData_[i].state_ == 1){
							continue;
						}
						if(apdat_.CheckTermScript(apdat_.itemData_[i].findTermScript_, null)){
							apdat_.itemData_[i].ChangeState(1);
						}
					}
					
					// Contests in state 0 move to state 1 when findTermScript_ holds. The history
					// line, with <0> replaced by the contest name, is added only after event 50
					// has run.
					for(int i=0;i<apdat_.contestData_.Length;i++){
						if(apdat_.contestData_[i] == null){
							continue;
						}
						if(apdat_.contestData_[i].state_ != 0){
							continue;
						}
						if(apdat_.CheckTermScript(apdat_.contestData_[i].findTermScript_, null)){
							apdat_.contestData_[i].ChangeState(1);
							if(apdat_.CheckAlreadyEvent(50)){
								string text = StringUtil.Replace(LT("<co=25,85,255><0></co>が増えました"), apdat_.contestData_[i].name_);
								apdat_.scene_.GetTownMap().AddMapHistory(text, null, -1, 0);
							}
						}
					}
					
					// taikaiData_ follows the same pattern, except that entries with flag 4 are
					// skipped. Its history line fills <0> and <1> from a tab-separated name and
					// level, and is added only after event 104.
					for(int i=0;i<apdat_.taikaiData_.Length;i++){
						if(apdat_.taikaiData_[i] == null){
							continue;
						}
						if(apdat_.taikaiData_[i].state_ != 0){
							continue;
						}
						if(apdat_.taikaiData_[i].Check(4)){
							continue;
						}
						if(apdat_.CheckTermScript(apdat_.taikaiData_[i].findTermScript_, null)){
							apdat_.taikaiData_[i].ChangeState(1);
							if(apdat_.CheckAlreadyEvent(104)){
								string text = StringUtil.Replace(LT("<co=25,85,255><0></co>のLvが<co=25,85,255><1></co>になりました"), apdat_.taikaiData_[i].name_ + "\t" + apdat_.taikaiData_[i].level_);
								apdat_.scene_.GetTownMap().AddMapHistory(text, null, -1, 0);
							}
						}
					}
					
					errLine_=240;//debug
					// Guidance texts are handled in two passes. This first pass moves entries from
					// state 0 to 1 and inserts their explain_ text into the current map's history,
					// tagged with index i. State 2 entries are finished and skipped.
					for(int i=0;i<apdat_.yuudouTextData_.Length;i++){
						if(apdat_.yuudouTextData_[i] == null){
							continue;
						}
						if(apdat_.yuudouTextData_[i].state_ == 2){
							continue;
						}
						if(apdat_.yuudouTextData_[i].state_ == 0 && apdat_.CheckTermScript(apdat_.yuudouTextData_[i].findTermScript_, null)){
							apdat_.yuudouTextData_[i].ChangeState(1);
							map.InsertMapHistory(apdat_.yuudouTextData_[i].explain_, null, 0, i, 0);
						}
					}
					
					errLine_=250;//debug
					// The second pass moves entries from state 1 to 2 when finishTermScript_ holds
					// and removes their tagged history line. Entry 11 also finishes once every
					// resident has jobRank_ 7; an empty resident list counts as all at 7.
					for(int i=0;i<apdat_.yuudouTextData_.Length;i++){
						if(apdat_.yuudouTextData_[i] == null){
							continue;
						}
						if(apdat_.yuudouTextData_[i].state_ == 1){
							if(apdat_.CheckTermScript(apdat_.yuudouTextData_[i].finishTermScript_, null)){
								apdat_.yuudouTextData_[i].ChangeState(2);
								map.RemoveYuudouHistory(i);
							}else if(i == 11){
								bool allMax = true;
								Vector<Human> residents = apdat_.GetResidentList();
								for(int j=0;j<residents.Size();j++){
									Human resident = residents.ElementAt(j);
									if(resident.jobRank_ != 7){
										allMax = false;
									}
								}
								if(allMax){
									apdat_.yuudouTextData_[i].ChangeState(2);
									map.RemoveYuudouHistory(i);
								}
							}
						}
					}
					
					errLine_=260;//debug
					// The money warnings form a chain, checked only while no delayed events are
					// pending. Event 101 fires below 45000, event 102 below 20000 but only after
					// 101, and event 111 below 0 but only after 102; each fires once.
					if(apdat_.delayEvents_.Size() == 0){
						if(apdat_.GetMoney() < 45000L && !apdat_.CheckAlreadyEvent(101)){
							apdat_.ExecEvent(101,null,null);
						}
						if(apdat_.GetMoney() < 20000L && !apdat_.CheckAlreadyEvent(102) && apdat_.CheckAlreadyEvent(101)){
							apdat_.ExecEvent(102,null,null);
						}
						if(apdat_.GetMoney() < 0L && !apdat_.CheckAlreadyEvent(111) && apdat_.CheckAlreadyEvent(102)){
							apdat_.ExecEvent(111,null,null);
						}
					}
					
					// Event 108 fires once as soon as any type in HatakeData.TYPE_LIST has a stock
					// count at or above its limit.
					if(!apdat_.CheckAlreadyEvent(108)){
						for(int i=0;i<HatakeData.TYPE_LIST.Length;i++){
							if(apdat_.GetZaikoNum(i, true) >= apdat_.GetZaikoLimit(i)){
								apdat_.ExecEvent(108,null,null);
								break;
							}
						}
					}
					
					updateTermMillis_ = JSystem.CurrentTimeMillis() - millis;
				}
				
				errLine_=270;//debug
				//スクリプト実行
				Script();
				
				//遅延スクリプト実行
				for(int num=apdat_.delayEvents_.Size(), i=0;i<num;i++){
					DelayEvent delay = (DelayEvent)apdat_.delayEvents_.ElementAt(i);
					// An entry with hour_ set waits until the hour captured at the top of the pass
					// equals hour_. It then clears hour_ to -1 and starts its wait_ countdown on
					// that same pass.
					if(delay.hour_ != -1){
						if(beforeHour == delay.hour_){
							delay.hour_ = -1;
						}else{
							continue;
						}
					}
					
					delay.wait_--;
					// Once wait_ reaches 0 or below, the entry is removed before its script runs.
					// save_.ints[8] is set to rideChara_ first, so the script can read it.
					if(delay.wait_ <= 0){
						apdat_.delayEvents_.RemoveElementAt(i);
						i--;
						num--;
						
						apdat_.save_.ints[8] = delay.rideChara_;
						apdat_.ExecuteScript(apdat_.GetDelayScript(delay.delayId_),true,delay.args_,delay.argi_,delay.line_);
					}
				}
				
				// The two resCom_.seb entries advance only once per first pass, not on extra
				// passes.
				if(frameCount==0){
					apdat_.resCom_.seb[0].Frame();
					apdat_.resCom_.seb[1].Frame();
				}
				
				errLine_=280;//debug
				
				int max = 240;
				ProgressTime(max, frameCount);
				
				errLine_=320;//debug
				
				// This is a one-time check guarded by save_.ints[13]. It triggers when
				// save_.ints[0] is 25 with save_.ints[1] at least 3, or when save_.ints[0] is 26
				// or more. The flag is then set in both save_ and sysSave_, sysSave_ is written
				// immediately, event 97 receives save_.strs[0] and 26 joined by a tab, and SubForm
				// 87 is pushed.
				if(apdat_.save_.ints[13] == 0){
					if((apdat_.save_.ints[0]==25 && apdat_.save_.ints[1]>=3) ||
					   (apdat_.save_.ints[0]>=26)){
						apdat_.save_.ints[13] = 1;
						apdat_.sysSave_.ints[11] = 1;
						apdat_.SaveSystem();
						
						apdat_.ExecEvent(97,apdat_.save_.strs[0]+"\t"+26,null);
						return base.Push(new SubForm(87));
					}
				}

				errLine_=290;//debug

				errLine_=300;//debug

				// ret counts the customers already present, for the spawn limit further down.
				// residentNum counts the type 3 carriers that use vehicle id 3; while one exists,
				// no new group of that kind is spawned.
				int ret = 0;
				int residentNum = 0;
				int kaijuNum = 0;
				if(HUMAN_UPDATE){
					// Control runs for every human before any Update runs. Both loops walk from
					// the end, so an element removed at the current index does not make the loop
					// skip the next one.
					Human.MOVE_START_COUNT = 0;
					Human.ClearCustomerBuilding();
					for(int i=apdat_.humans_.Size()-1;i>=0;i--){
						Human human1 = apdat_.humans_.ElementAt(i);
						human1.Control();
					}

					errLine_=380;//debug

					for(int i=apdat_.humans_.Size()-1;i>=0;i--){
						Human h = apdat_.humans_.ElementAt(i);
						h.Update();
						// Each type 1 owner counts 1 plus half of its groupChildren_, using
						// integer division; an owner with 3 children counts 2.
						if(h.type_==1){
							if(h.groupOwner_==null){
								ret++;
								if(h.groupChildren_ != null){
									ret += h.groupChildren_.Size()/2;
								}
							}
						}
						if(h.type_ == 3){
							if(h.vehicle_!=null && h.vehicle_.id_==3){
								residentNum++;
							}
						}
					}
				}
				
				if(frameCount==0){
					// When nakigoeInterval_ drops below 0, it is reset to 120 plus Random(360)
					// passes and one sound is played for a hatake on the town map. If the town map
					// has no hatake, nothing plays.
					nakigoeInterval_--;
					if(nakigoeInterval_ < 0){
						nakigoeInterval_ = 60*2+main.AppData.Random(360);
						game.Map map2 = apdat_.scene_.GetTownMap();
						int num = map2.hatakeList_.Size();
						if(num > 0){
							bool cry = false;
							int index = main.AppData.Random(num);
							for(int j=0;j<num;j++){
								// Starting at a random index and wrapping visits every hatake
								// once. For example, 4 hatake with a start of 2 are visited in the
								// order 2, 3, 0, 1.
								int typeIdx = (j + index + num) % num;
								Hatake hatake = map2.hatakeList_.ElementAt(typeIdx);
								
								if(hatake.data_==null){
									continue;
								}
								// Only hatake whose data_ has type_ 2 are considered, and the
								// first one found chooses the sound by its id_. Ids 63 to 68 each
								// have their own sounds. Any other id plays sound 53 and adds
								// another 120 passes to the interval, which is also what happens
								// when no such hatake exists.
								if(hatake.data_.type_ != 2){
									continue;
								}
								if(hatake.data_.id_==63){
									cry = true;
									apdat_.PlaySe(31);
									break;
								}else if(hatake.data_.id_==64){
									cry = true;
									
									if(main.AppData.Random(2)==0){
										apdat_.PlaySe(29);
									}else{
										apdat_.PlaySe(30);
									}
									break;
								}else if(hatake.data_.id_==65){
									cry = true;
									
									apdat_.PlaySe(61);
									break;
								}else if(hatake.data_.id_==68){
									cry = true;
									
									apdat_.PlaySe(32);
									break;
								}else if(hatake.data_.id_==66){
									cry = true;
									
									apdat_.PlaySe(35);
									break;
								}else if(hatake.data_.id_==67){
									cry = true;

									apdat_.PlaySe(33);
									break;
								}else{
									cry = true;

									apdat_.PlaySe(53);
									nakigoeInterval_ += 60 * 2;
									break;
								}
							}
							if(!cry){
								apdat_.PlaySe(53);
								nakigoeInterval_ += 60 * 2;
							}
						}
					}
				}

				errLine_=420;//debug

				// In weather 2 or 4, with save_.ints[10] non-zero, at most one weather effect is
				// spawned per pass, on a random lot cell inside the view. Weather 2 uses effect 70
				// or 71 and weather 4 uses 72 or 73, each chosen with a coin flip.
				if(apdat_.GetWeather()==2 || apdat_.GetWeather()==4){
					if(apdat_.save_.ints[10] != 0){
						game.Map map2 = apdat_.scene_.GetTownMap();
						// The x range comes from the top-left and bottom-right view corners, and
						// the y range from the top-right and bottom-left corners, each clamped to
						// the lot rectangle. An empty or inverted range skips the spawn.
						int left = main.AppData.ClampMin(map2.GetCellLocation(camX_, camY_)[0], map2.lotLeft_);
						int right = main.AppData.ClampMax(map2.GetCellLocation(VIEW_W + camX_, VIEW_H + camY_)[0], map2.lotRight_);
						int top = main.AppData.ClampMin(map2.GetCellLocation(VIEW_W + camX_, camY_)[1], map2.lotTop_);
						int bottom = main.AppData.ClampMax(map2.GetCellLocation(camX_, VIEW_H + camY_)[1], map2.lotBottom_);
						if(right - left > 0 && bottom - top > 0){
							int rx = left + main.AppData.Random(right - left);
							int ry = top + main.AppData.Random(bottom - top);
							if(map2.CheckLot(rx, ry)){
								MapChip mapChip = map2.mapchips_[ry][rx];

								int effectId = 70;
								if(main.AppData.Random(2)==0){
									effectId = 71;
								}
								if(apdat_.GetWeather()==4){
									effectId = 72;
									if(main.AppData.Random(2)==0){
										effectId = 73;
									}
								}
								apdat_.AddEffectGameAnimation(apdat_.effect_, effectId, mapChip.GetDrawX(), mapChip.GetDrawY(), 0);
							}
						}
					}
				}

				// Customer spawning needs event 66 plus HUMAN_UPDATE and CUSTOMER_APPEAR.
				// save_.ints[43], [45] and [23] are countdowns that stop at 0; [23] is the wait
				// until the next customer.
				if(apdat_.CheckAlreadyEvent(66) && HUMAN_UPDATE && CUSTOMER_APPEAR){
					//客登場処理
					if(apdat_.save_.ints[43]>0){
						apdat_.save_.ints[43]--;
					}
					if(apdat_.save_.ints[45]>0){
						apdat_.save_.ints[45]--;
					}
					if(apdat_.save_.ints[23] > 0){
						apdat_.save_.ints[23]--;
					}

					// During an unfinished contest, where count_ is still below data_.num_, a
					// spawn is attempted even though the normal wait has not expired.
					bool isContest = false;
					if(apdat_.contest_ != null && apdat_.contest_.count_ < apdat_.contest_.data_.num_ && kaijuNum==0){
						isContest = true;
					}
					if(apdat_.save_.ints[23] <= 0 || isContest){
						// typeNums holds the hatake count of each of the 4 types, and each
						// category takes the count for its sukinamono_ type. Any non-zero weight
						// below 10 counts as 10 in total while numByBunrui keeps the raw count;
						// counts of 3 and 25 give a total of 35.
						int[] typeNums = new int[4];
						int[] numByBunrui = new int[apdat_.charaCategoryData_.Length];
						int total = 0;
						int hatakeTotal = 0;
						for(int i=0;i<typeNums.Length;i++){
							typeNums[i] = apdat_.GetHatakeTypeNum(i);
							hatakeTotal += typeNums[i];
						}
						for(int i=0;i<apdat_.charaCategoryData_.Length;i++){
							numByBunrui[i] = typeNums[apdat_.charaCategoryData_[i].sukinamono_];
							int param = numByBunrui[i];
							if(param > 0 && param < 10){
								param = 10;
							}
							total += param;
						}

						//客の増減
						int customerMax = apdat_.GetTotalBuildingParam(2);
						int customerRate = 0;
						int param_ = customerMax;
						for(int i=0;i<customerMax/100+1;i++){
							int param2 = param_ >= 100 ? 100 : param_ % 100;
							param_ -= param2;
							customerRate += param2 / (10 + i);
						}
						customerRate += 3;
						if(apdat_.GetMoney() < 0){
							customerRate += 5;
						}
						customerRate += hatakeTotal / 10;
						// The clamp to 5–180 happens before the weather scaling, so the final rate
						// can fall below 5; a rate of 5 in weather 4 becomes 1.
						if(customerRate >= 180){
							customerRate = 180;
						}
						if(customerRate < 5){
							customerRate = 5;
						}
						if(apdat_.GetWeather()==2){
							customerRate = customerRate * 75/100;
						}
						if(apdat_.GetWeather()==4){
							customerRate = customerRate * 35/100;
						}

						game.Map map2 = apdat_.scene_.GetTownMap();
						
						// customerRate2 keeps the rate from before the unique-item bonuses. It
						// sets the spawn interval, and any difference from customerRate switches
						// to a short random wait.
						int customerRate2 = customerRate;
						// Each unique item flag from 16384 to 524288 adds total*5 to every
						// category matching that gender_ or bunrui_. total grows after each
						// addition, so later matches get larger boosts: with a total of 35 and two
						// matches, the first gains 175 (total 210) and the second 1050.
						for(int j=0;j<map2.uniqueItem_.Length;j++){
							if(map2.uniqueItem_[j]==null){
								continue;
							}
							if(map2.uniqueItem_[j].Check(16384)){
								for(int i=0;i<apdat_.charaCategoryData_.Length;i++){
									if(apdat_.charaCategoryData_[i].gender_ == 0){
										int add = total*5;
										numByBunrui[i] += add;
										total += add;
									}
								}
							}
							if(map2.uniqueItem_[j].Check(32768)){
								for(int i=0;i<apdat_.charaCategoryData_.Length;i++){
									if(apdat_.charaCategoryData_[i].gender_ == 1){
										int add = total*5;
										numByBunrui[i] += add;
										total += add;
									}
								}
							}
							if(map2.uniqueItem_[j].Check(65536)){
								for(int i=0;i<apdat_.charaCategoryData_.Length;i++){
									if(apdat_.charaCategoryData_[i].bunrui_ == 0){
										int add = total*5;
										numByBunrui[i] += add;
										total += add;
									}
								}
							}
							if(map2.uniqueItem_[j].Check(131072)){
								for(int i=0;i<apdat_.charaCategoryData_.Length;i++){
									if(apdat_.charaCategoryData_[i].bunrui_ == 1){
										int add = total*5;
										numByBunrui[i] += add;
										total += add;
									}
								}
							}
							if(map2.uniqueItem_[j].Check(262144)){
								for(int i=0;i<apdat_.charaCategoryData_.Length;i++){
									if(apdat_.charaCategoryData_[i].bunrui_ == 2){
										int add = total*5;
										numByBunrui[i] += add;
										total += add;
									}
								}
							}
							if(map2.uniqueItem_[j].Check(524288)){
								for(int i=0;i<apdat_.charaCategoryData_.Length;i++){
									if(apdat_.charaCategoryData_[i].bunrui_ == 3){
										int add = total*5;
										numByBunrui[i] += add;
										total += add;
									}
								}
							}
							// Flag 2097152 raises the rate itself instead, by 30% of customerRate2
							// clamped to 5–15; a base of 23 gives 6.
							if(map2.uniqueItem_[j].Check(2097152)){
								int add = customerRate2*30/100;
								if(add < 5){
									add = 5;
								}
								if(add > 15){
									add = 15;
								}
								customerRate += add;
							}
						}

						// _customer_num records the target. A new customer is created only while
						// the counted customers in ret are below it.
						_customer_num = customerRate;
						if(ret < customerRate){
							Vector<data.Character>[] bunrui = null;
							bunrui = apdat_.GetAllCustomerList2();
							
							// Categories with no available characters lose their weight, so the
							// roll below can never land on them.
							for(int i=0;i<numByBunrui.Length;i++){
								if(bunrui[i].Size()==0){
									total -= numByBunrui[i];
									numByBunrui[i]=0;
								}
							}
							
							Vector<data.Character> customers = null;
							// This is a weighted pick. rand is compared with running sums that
							// start at a random category and wrap around. With weights {10, 0,
							// 25}, a start of 0 and a rand of 12, the sums are 10 and then 35, so
							// category 2 is chosen. If total is 0, customers stays null and
							// nothing spawns.
							int index = main.AppData.Random(numByBunrui.Length);
							if(total > 0){
								int total2 = 0;
								int rand = main.AppData.Random(total);
								for(int j=0;j<numByBunrui.Length;j++){
									int typeIdx = (j + index) % numByBunrui.Length;
									if(bunrui[typeIdx].Size()==0){
										continue;
									}
									total2 += numByBunrui[typeIdx];
									if(rand < total2){
										customers = bunrui[typeIdx];
										break;
									}
								}
							}
							
							if(customers!=null && customers.Size() > 0){
								// The wait is one month of frames divided by customerRate2, and at
								// least 1. If GetMonthFrame(1) were 3600 and the rate 23, the wait
								// would be 156 passes. When a unique item raised the rate, the
								// wait becomes 10 plus Random(10) instead.
								int interval = main.AppData.GetMonthFrame(1) / customerRate2;
								if(interval < 1){
									interval = 1;
								}
								apdat_.save_.ints[23] = interval;
								if(customerRate2 != customerRate){
									apdat_.save_.ints[23] = 10 + main.AppData.Random(10); 
								}
								
								int index2 = main.AppData.Random(customers.Size());
								data.Character character = customers.ElementAt(index2);
								CharaCategoryData category = character.GetCharaCategory();
								
								// touchi is a roll out of 32 that chooses the group shape from the
								// category's parameter 3 (rate). A roll below rate*2 with rate
								// above 1 makes a pair. A roll of at least 32-(rate-1) with rate
								// above 3 makes a vehicle group. With rate 4, rolls 0–7 give a
								// pair and 29–31 a vehicle group.
								int touchiNum = 32;
								int touchi = main.AppData.Random(touchiNum);
								Human customer = new Human(1, character.id_);
								customer.map_ = apdat_.scene_.GetTownMap();
								int rate = category.GetCustomerParam(3);
								int rateRyokou = category.GetCustomerParam(4);
								bool isRyokou = main.AppData.Random(100) < rateRyokou;

								// Unique item flag 8192 replaces the category's isRyokou chance
								// with 50%. save_.ints[0] at 0 or below disables isRyokou, and
								// fewer than 10 customers in total forces rate to 0, so no pairs
								// or vehicle groups appear.
								for(int j=0;j<map2.uniqueItem_.Length;j++){
									if(map2.uniqueItem_[j]==null){
										continue;
									}
									if(map2.uniqueItem_[j].Check(8192)){
										isRyokou = main.AppData.Random(100) < 50;
										break;
									}
								}
								if(apdat_.save_.ints[0]<=0){
									rateRyokou = 0;
									isRyokou = false;
								}
								if(apdat_.GetTotalCustomerNum() < 10){
									rate = 0;
								}

								// kino stays true for an ordinary walk-in that enters through a
								// gate. Groups that arrive by AppearNorimono clear it, so they
								// skip the gate placement.
								bool kino = true;
								
								bool appearCustomerTokkou = false;

								// The branches are tried in order: contest, then the vehicle 3
								// group, then a pair, then a vehicle group, and otherwise a single
								// customer.
								if(isContest){
									if(apdat_.save_.ints[43] == 0){
										appearCustomerTokkou = true;
									}else{
										apdat_.humans_.AddElement(customer);
									}
								}else if(apdat_.save_.ints[44] > 0 && apdat_.save_.ints[45] <= 0 && residentNum == 0){
									Human customer_o = new Human(3, character.id_);
									customer_o.map_ = apdat_.scene_.GetTownMap();
									apdat_.humans_.AddElement(customer_o);
									
									customer_o.groupChildren_ = new Vector<Human>();
									customer_o.groupChildren_.AddElement(customer);
									customer_o.vehicle_ = apdat_.vehicleData_[3];
									customer.groupType_ = 2;
									customer.groupChildren_ = new Vector<Human>();
									for(int j=0;j<8;j++){
										index2 = main.AppData.Random(customers.Size());
										character = customers.ElementAt(index2);
										Human child = new Human(1, character.id_);
										child.map_ = apdat_.scene_.GetTownMap();
										apdat_.humans_.AddElement(child);
										child.groupOwner_ = customer;
										child.groupType_ = 2;
										customer.groupChildren_.AddElement(child);
										child.ChangeState(1);
										
										customer_o.groupChildren_.AddElement(child);
									}
									customer.ChangeState(1);
									
									customer_o.AppearNorimono();
									kino = false;
									
									apdat_.humans_.AddElement(customer);

									if(!apdat_.CheckAlreadyEvent(107)){
										apdat_.ExecEvent(107,null,null);
										StartCatch(customer_o,true);
									}
									
									// The cooldown is GetMonthFrame(3) scaled by 100 -
									// (save_.ints[44]-1)*25 percent. A value of 2 gives 75%, and a
									// value of 5 gives 0%.
									int percent = 100 - (apdat_.save_.ints[44]-1) * 25;
									apdat_.save_.ints[45] = (main.AppData.GetMonthFrame(3)*percent)/100;
								}else if(touchi < rate*2 && rate > 1){

									apdat_.humans_.AddElement(customer);
									index = main.AppData.Random(bunrui.Length);
									for(int j=0;j<bunrui.Length;j++){
										int tmp = (j + index) % bunrui.Length;
										if(bunrui[tmp].Size()==0){
											continue;
										}
										customers = bunrui[tmp];
										break;
									}
			
									index2 = main.AppData.Random(customers.Size());
									character = customers.ElementAt(index2);
									Human otokohuman = new Human(1, character.id_);
									otokohuman.map_ = apdat_.scene_.GetTownMap();
									apdat_.humans_.AddElement(otokohuman);
									
									customer.groupChildren_ = new Vector<Human>();
									customer.groupChildren_.AddElement(otokohuman);
									otokohuman.groupOwner_ = customer;
									customer.groupType_ = 1;
									otokohuman.groupType_ = 1;
								}else if(touchi >= touchiNum-(rate-1) && rate > 3){
									if(apdat_.save_.ints[43] == 0){
										appearCustomerTokkou = true;
									}else{
										apdat_.humans_.AddElement(customer);
									}
								}else{
									apdat_.humans_.AddElement(customer);
								}
								
								// This vehicle group uses vehicleData_[0], with 2 + Random(2)
								// children from the leader's category, each owned by the leader.
								// save_.ints[43] is then set to 200, which holds off the next
								// vehicle group.
								if(appearCustomerTokkou){
									Human customer_o = new Human(3, character.id_);
									customer_o.map_ = apdat_.scene_.GetTownMap();
									apdat_.humans_.AddElement(customer_o);
									
									customer_o.groupChildren_ = new Vector<Human>();
									customer_o.groupChildren_.AddElement(customer);
									customer_o.vehicle_ = apdat_.vehicleData_[0];
									customer.groupType_ = 2;
									customer.groupChildren_ = new Vector<Human>();
									int childNum = 2 + main.AppData.Random(2);
									// In a contest, the leader loses its group and takes flag
									// 32768. count_ is set to num_, so the contest spawns nothing
									// more, and num_-1 children from random categories are owned
									// by the carrier with groupType_ 0 and a searchLimit_ of 3.
									if(isContest){
										customer_o.flag_ = BitUtil.On(customer.flag_, 32768);
										customer.flag_ = BitUtil.On(customer.flag_, 32768);
										customer.groupChildren_ = null;
										customer.groupType_ = 0;
										apdat_.contest_.count_ = apdat_.contest_.data_.num_;
										childNum = apdat_.contest_.data_.num_ - 1;
									}
									for(int j=0;j<childNum;j++){
										if(isContest){
											index = main.AppData.Random(bunrui.Length);
											for(int k=0;k<bunrui.Length;k++){
												int tmp = (k + index) % bunrui.Length;
												if(bunrui[tmp].Size()==0){
													continue;
												}
												customers = bunrui[tmp];
												break;
											}
											index2 = main.AppData.Random(customers.Size());
											character = customers.ElementAt(index2);
										}else{
											index2 = main.AppData.Random(customers.Size());
											character = customers.ElementAt(index2);
										}
										Human child = new Human(1, character.id_);
										child.map_ = apdat_.scene_.GetTownMap();
										apdat_.humans_.AddElement(child);
										child.ChangeState(1);
										customer_o.groupChildren_.AddElement(child);
										if(isContest){
											child.flag_ = BitUtil.On(customer.flag_, 32768);
											child.groupOwner_ = customer_o;
											child.groupType_ = 0;
											child.searchLimit_ = 3;
										}else{
											child.groupOwner_ = customer;
											child.groupType_ = 2;
											customer.groupChildren_.AddElement(child);
										}
									}
									customer.ChangeState(1);
									customer_o.AppearNorimono();
									kino = false;
									
									apdat_.humans_.AddElement(customer);
									apdat_.save_.ints[43] = 200;
									
									if(!isContest && !apdat_.CheckAlreadyEvent(106)){
										apdat_.ExecEvent(106,null,null);
										StartCatch(customer_o,true);
									}
								}
								
								// isRyokou sets flag 65536 on the leader and on any children. A
								// lone customer with this flag also runs event 34 once and starts
								// a camera catch on it.
								if(isContest){
									isRyokou = false;
								}
								if(isRyokou){
									customer.flag_ = BitUtil.On(customer.flag_, 65536);
									if(customer.groupChildren_ != null){
										for(int i=0;i<customer.groupChildren_.Size();i++){
											Human child = customer.groupChildren_.ElementAt(i);
											child.flag_ = BitUtil.On(child.flag_, 65536);
										}
									}else if(!apdat_.CheckAlreadyEvent(34)){
										apdat_.ExecEvent(34,null,null);
										StartCatch(customer,true);
									}
								}
								
								// searchLimit_ is randomised, except for customers with flag
								// 32768, which always get 3.
								customer.searchLimit_ = customer.RandomSearchLimit();

								if(BitUtil.Check(customer.flag_, 32768)){
									customer.searchLimit_ = 3;
								}
								
								// A walk-in enters by a gate. While save_.lngs[3] is 0, this is
								// the gate nearest to the entrance closest to the first resident's
								// home; otherwise it is a random gate.
								if(kino){
									int[] gate = null;

									if(apdat_.save_.lngs[3] == 0){
										Human human = apdat_.GetFirstResident();
										Building building = human.map_.GetNearIriguchi(human.home_.xi_, human.home_.yi_);
										gate = human.map_.GetNearGate(building.xi_, building.yi_);
									}else{
										gate = customer.map_.GetRandomGate(true);
									}
									
									customer.Appear(gate[0], gate[1]);
								}
								
								// The first customer ever spawned runs event 64 and gets a camera
								// catch.
								if(!apdat_.CheckAlreadyEvent(64)){
									apdat_.ExecEvent(64,null,null);
									StartCatch(customer,true);
								}
							}
						}
					}
				}
				// When rankup_ reaches state 9, it is cleared before branching. A pass runs event
				// 45 with the human's id and pushes SubForm 46; a fail runs event 46 and the pass
				// continues.
				if(apdat_.rankup_ != null){
					apdat_.rankup_.Update();
					if(apdat_.rankup_.state_==9){
						Human human = apdat_.rankup_.human_;
						bool isGoukaku = apdat_.rankup_.IsGoukaku();
						apdat_.rankup_ = null;
						if(isGoukaku){
							apdat_.ExecEvent(45,null,new int[]{human.id_});
							SubForm subForm = new SubForm(46);
							subForm.human_ = human;
							return base.Push(subForm);
						}else{
							apdat_.ExecEvent(46,null,null);
						}
					}
				}
				// A contest in state 1 pushes SubForm 57 and ends the pass.
				if(apdat_.contest_ != null){
					apdat_.contest_.Update();
					if(apdat_.contest_.state_==1){
						SubForm subForm = new SubForm(57);
						return base.Push(subForm);
					}
				}
				
				errLine_=430;//debug
				// focus_ is dropped once its human is no longer in humans_, so later steps never
				// act on a removed human.
				if(focus_ != null && apdat_.humans_.IndexOf(focus_)==-1){
					focus_ = null;
				}
				
				errLine_=440;//debug
				
				//建物の破壊チェック等
				bool cameraChanged = false;
				// Upkeep runs for every map in the scene, not just the current one. cameraChanged
				// is not reset between maps, so once it is set, every later map in the loop also
				// refreshes.
				for(int i=0;i<apdat_.scene_.maps_.Size();i++){
					game.Map map1 = apdat_.scene_.maps_.ElementAt(i);
					
					// Each unique item counts down uniqueItemFrame_. At 0 or below, its position
					// is read first, then a popup {0, id, -1, x, y} is queued, the slot is cleared
					// and smoke is added at the chip's draw position.
					for(int j=0;j<map1.uniqueItem_.Length;j++){
						if(map1.uniqueItem_[j] == null){
							continue;
						}
						map1.uniqueItemFrame_[j]--;
						if(map1.uniqueItemFrame_[j] <= 0){
							int[] destructPos = map1.GetUniqueItemPos(j);
						
							map1.itemPopup_.AddElement(new int[]{0, map1.uniqueItem_[j].id_, -1, destructPos[0], destructPos[1]});
							
							map1.uniqueItem_[j] = null;
							
							apdat_.destructSmokes_.AddElement(new int[]{
								map1.mapchips_[destructPos[1]][destructPos[0]].drawX_,
								map1.mapchips_[destructPos[1]][destructPos[0]].drawY_,0});
						}
					}
					
					// History entries age by one per pass and are removed at 116. Guidance entries
					// (yuudouId_ not -1) are held at 99, so they stay until RemoveYuudouHistory
					// removes them. Walking from the end keeps removals from skipping entries.
					for(int j=map1.history_.Size()-1;j>=0;j--){
						game.Map.MapHistory hist = map1.history_.ElementAt(j);
						hist.frame_++;

						if(hist.yuudouId_ != -1 && hist.frame_ >= 100){
							hist.frame_ = 99;
						}
						
						if(hist.frame_ >= 116){
							map1.history_.RemoveElementAt(j);
						}
					}
					// Only the first popup ages on each pass. Its element 0 rises by one and it is
					// removed at 60, after which the next popup starts. j is 0 whenever the body
					// runs, so RemoveElementAt(j) removes that same first element.
					for(int j=0;j<map1.itemPopup_.Size();j++){
						int[] destructPop = map1.itemPopup_.FirstElement();
						destructPop[0]++;
						if(destructPop[0] >= 60){
							map1.itemPopup_.RemoveElementAt(j);
						}
						break;
					}
					
					if(BUILDING_UPDATE){
						for(int j=map1.buildings_.Size()-1;j>=0;j--){
							Building building = map1.buildings_.ElementAt(j);
							
							// A type 16 building that is still being built updates only while its
							// resident is visiting it in state 10. A finished one always updates
							// but never sets cameraChanged. Every other building sets
							// cameraChanged when Update returns true.
							if(building.GetModel().type_ == 16){
								if(building.IsConstructing()){
									if(building.resident_!=null && building.resident_.visit_==building){
										if(building.resident_.state_ == 10 && building.Update()){
											cameraChanged = true;
										}
									}
								}else{
									building.Update();
								}
							}else{
								if(building.Update()){
									cameraChanged = true;
								}
							}
							
							//アイテム効果終了処理
							if(building.item_!=null && building.itemFrame_ <= 0){
								apdat_.FinishItemKouka(building.xi_, building.yi_);
								
								map1.itemPopup_.AddElement(new int[]{0, building.item_.id_, -1, building.xi_, building.yi_});
								map1.Destruct(building.GetMapChip());
								cameraChanged = true;
							}
						}
						for(int i2=map1.childBuildings_.Size()-1;i2>=0;i2--){
							Building building2 = map1.childBuildings_.ElementAt(i2);
							if(building2.Update()){
								cameraChanged = true;
							}
							
							// A child building's item effect ends only through flag 1024, and only
							// when the parent building's hatake has data_. A new type 2 animal
							// with the character's oyako_ id is then spawned at the child chip.
							if(building2.item_!=null && building2.itemFrame_ <= 0){
								int routiId = -1;
								Building building = building2.GetMapChip().GetBuilding();
								
								if(building2.item_.Check(1024) && building.hatake_ != null && building.hatake_.data_ != null){
									// The parent is the first animal without groupChildren_ in
									// this hatake, or else in any hatake with the same data_. It
									// becomes a groupType_ 3 parent. If no parent is found, the
									// new animal is placed and sent to ReturnExit.
									Human oyaGroup = null;
									for(int k=0;k<building.hatake_.animals_.Size();k++){
										Human animal = building.hatake_.animals_.ElementAt(k);
										if(animal.groupChildren_ != null){
											continue;
										}
										oyaGroup = animal;
										break;
									}
									if(oyaGroup == null){
										for(int l=0;l<map1.hatakeList_.Size();l++){
											Hatake hatake2 = map1.hatakeList_.ElementAt(l);
											if(hatake2.data_ != building.hatake_.data_){
												continue;
											}
											for(int k=0;k<hatake2.animals_.Size();k++){
												Human animal = hatake2.animals_.ElementAt(k);
												if(animal.groupChildren_ != null){
													continue;
												}
												oyaGroup = animal;
												break;
											}
											if(oyaGroup != null){
												break;
											}
										}
									}
									
									if(oyaGroup != null){
										oyaGroup.groupType_ = 3;
										oyaGroup.groupChildren_ = new Vector<Human>();
										Human animal1 = new Human(2, building.hatake_.data_.GetCharacter().oyako_);
										apdat_.humans_.Add(animal1);
										oyaGroup.groupChildren_.AddElement(animal1);
										animal1.groupOwner_ = oyaGroup;
										animal1.groupType_ = 3;
										animal1.map_ = oyaGroup.map_;
										animal1.x_ = building2.GetMapChip().drawX_;
										animal1.y_ = building2.GetMapChip().drawY_ + 2;
										animal1.ChangeState(11);
										animal1.AddCommandWait(20,false);
										animal1.AddCommandState(0);
									}else{
										Human animal1 = new Human(2, building.hatake_.data_.GetCharacter().oyako_);
										apdat_.humans_.Add(animal1);
										animal1.x_ = building2.GetMapChip().drawX_;
										animal1.y_ = building2.GetMapChip().drawY_ + 2;
										animal1.ReturnExit();
										animal1.map_ = building.map_;
									}

									// childNum_ is counted up. A 60-frame ItemKouka notice
									// carrying the animal id is queued, a popup is added and the
									// child building is removed.
									building.hatake_.data_.GetCharacter().childNum_ = main.AppData.ClampMax(building.hatake_.data_.GetCharacter().childNum_+1, int.MaxValue);
									routiId = building.hatake_.data_.GetCharacter().oyako_;
									
									ItemKouka itemKouka = new ItemKouka(building2.item_.id_, building2.xi_, building2.yi_);
									itemKouka.frame_ = 60;
									itemKouka.charaId_ = routiId;
									apdat_.itemKoukaTsuuchi_.AddElement(itemKouka);
									
									map1.itemPopup_.AddElement(new int[]{0, building2.item_.id_, routiId});
									building2.GetMapChip().RemoveChildBuilding(true);
									cameraChanged = true;
								}
							}
						}
						
						// The route map and camera check are refreshed every pass while buildings
						// update. A building change also rebuilds the model table and the
						// michiganai data and resets the offscreen.
						map1.RefreshRouteMapDFS();
						map1.UpdateCameraOK();
					}
					if(cameraChanged){
						map1.UpdateModelTable();
						map1.UpdateMichiganai();
						ResetOffscreen();
					}

					if(HATAKE_UPDATE){
						// PrepareChangeSeason runs before any hatake Update on each map.
						Hatake.PrepareChangeSeason(true);
						for(int j=0;j<map1.hatakeList_.Size();j++){
							Hatake hatake = map1.hatakeList_.ElementAt(j);
							hatake.Update();
						}
					}
					
					// Only the corner slot for the current season is updated, and it is given
					// frame_.
					if(map1.cornerList_[apdat_.GetSeason()].data_ != null){
						map1.cornerList_[apdat_.GetSeason()].Update(frame_);
					}
					
					// Event 4 fires once, when any hatake whose first building uses model 19 still
					// has no data_.
					if(!apdat_.CheckAlreadyEvent(4)){
						for(int j=0;j<map1.hatakeList_.Size();j++){
							Hatake hatake = map1.hatakeList_.ElementAt(j);
							Building building = hatake.buildings_.FirstElement();
							if(building.GetModelId() != 19){
								continue;
							}
							if(hatake.data_ == null){
								apdat_.ExecEvent(4,null,null);
								break;
							}
						}
					}
				}
				
				// Only the first ItemKouka with frame_ above 0 counts down on each pass. When it
				// reaches 0 it is removed. Items with flag 1024 then show SubForm 71 with the
				// character, and others show SubForm 70 if they have records. The Push result is
				// ignored, so the pass continues.
				for(int i=0;i<apdat_.itemKoukaTsuuchi_.Size();i++){
					ItemKouka itemKouka = apdat_.itemKoukaTsuuchi_.ElementAt(i);
					if(itemKouka.frame_<=0){
						continue;
					}
					itemKouka.frame_--;
					if(itemKouka.frame_==0){
						apdat_.itemKoukaTsuuchi_.RemoveElementAt(i);
						if(apdat_.itemData_[itemKouka.itemId_].Check(1024)){
							SubForm subForm = new SubForm(71);
							subForm.itemKouka_ = itemKouka;
							subForm.chara_ = apdat_.characters_[itemKouka.charaId_];
							base.Push(subForm);
						}else if(itemKouka.records_.Size() > 0){
							SubForm subForm = new SubForm(70);
							subForm.itemKouka_ = itemKouka;
							base.Push(subForm);
						}
					}
					break;
				}
				
				// These are high-water marks: each current total is compared with its save_.lngs
				// slot and only ever raised. Slot 17 takes the animal count and slot 18 takes
				// hatake type 3.
				long value = 0;
				
				value = apdat_.GetTotalHatakeParam(0);
				if(value > apdat_.save_.lngs[9]){
					apdat_.save_.lngs[9] = value;
				}
				
				value = apdat_.GetTotalHatakeParam(1);
				if(value > apdat_.save_.lngs[10]){
					apdat_.save_.lngs[10] = value;
				}
				
				value = apdat_.GetTotalHatakeParam(2);
				if(value > apdat_.save_.lngs[11]){
					apdat_.save_.lngs[11] = value;
				}
				
				value = apdat_.GetTotalHatakeParam(3);
				if(value > apdat_.save_.lngs[12]){
					apdat_.save_.lngs[12] = value;
				}

				value = apdat_.GetTotalBuildingParam(2);
				if(value > apdat_.save_.lngs[13]){
					apdat_.save_.lngs[13] = value;
				}
				
				value = apdat_.GetTotalBuildingParam(3);
				if(value > apdat_.save_.lngs[14]){
					apdat_.save_.lngs[14] = value;
				}
				
				value = apdat_.GetHatakeTypeNum(0);
				if(value > apdat_.save_.lngs[15]){
					apdat_.save_.lngs[15] = value;
				}
				
				value = apdat_.GetHatakeTypeNum(1);
				if(value > apdat_.save_.lngs[16]){
					apdat_.save_.lngs[16] = value;
				}
				
				value = apdat_.GetHatakeTypeNum(3);
				if(value > apdat_.save_.lngs[18]){
					apdat_.save_.lngs[18] = value;
				}
				
				value = apdat_.GetAnimalNum();
				if(value > apdat_.save_.lngs[17]){
					apdat_.save_.lngs[17] = value;
				}
				
				value = apdat_.GetResidentNum();
				if(value > apdat_.save_.lngs[19]){
					apdat_.save_.lngs[19] = value;
				}
				
				errLine_=450;//debug
				
				if(frameCount == 0){
					errLine_=460;//debug
					
					focusWait_--;
					
					errLine_=470;//debug
					
					//移動確認
					bool cursorMoved = this.MoveCursor();
					if(cursorMoved){
						trackingFocus_ = false;
					}
					if(trackingFocus_){
						if(focus_==null){
							trackingFocus_ = false;
						}else if(state_==0){
							this.SetCursor((int)focus_.x_, (int)(focus_.y_ - 10f - focus_.z_));
						}
					}

					errLine_=480;//debug

					if(state_ == 0){
						errLine_=490;//debug
						
						// FIRE with a tracked focus_ opens a detail form chosen by type. Type 1
						// opens SubForm 81 with its category. Type 2 opens SubForm 35 for its
						// home, or for its group owner's home. Anything else opens SubForm 12,
						// unless select_ is 2001 and the home is still being built, in which case
						// focus and select are cleared.
						if(canvas_.CheckKeyPulse(Canvas.key_FIRE)){
							if(focus_ != null){
								if(trackingFocus_){
									errLine_=630;//debug
									
									SubForm sprite;
									if(focus_.type_ == 1){
										sprite = new SubForm(81);
										sprite.value0_ = focus_.GetCharacter().category_;
										base.Push(sprite);
									}else if(focus_.type_ == 2){
										sprite = new SubForm(35);
										if(focus_.groupOwner_ != null){
											sprite.mapchip_ = focus_.groupOwner_.home_.GetMapChip();
											sprite.hatakedata_ = focus_.groupOwner_.home_.GetHatakeData();
										}else{
											sprite.mapchip_ = focus_.home_.GetMapChip();
											sprite.hatakedata_ = focus_.home_.GetHatakeData();
										}
										base.Push(sprite);
									}else if(select_ == 2001 && focus_.home_.IsConstructing()){
										focus_ = null;
										select_ = 0;
										ResetOffscreen();
									}else{
										sprite = new SubForm(12);
										sprite.human_ = focus_;
										base.Push(sprite);
									}
								}else{
									errLine_=640;//debug
									
									// An untracked focus starts a camera catch, unless focus_ is
									// already in state 1 or 3. Either way the pass returns false.
									if(focus_.state_ != 3 && focus_.state_ != 1){
										StartCatch(focus_,false);
									}
								}
								return false;
							}
							
							errLine_=650;//debug
							
							game.Map map2 = apdat_.scene_.GetCurrentMap();
							int[] cur = GetCurCellLocation();
							// With no focus, select_ 1000 and 2000 are one-shot requests that are
							// consumed here.
							if(select_ == 1000){
								select_ = 0;
								return StartChangeChip(cur[0],cur[1]);
							}
							if(select_ == 2000){
								select_ = 0;
								DestructMode();
								return true;
							}
							// The lot cell under the cursor is resolved to its parent chip for
							// multi-cell models, and then to the building's origin chip,
							// preferring the structure building. Only FLAG_SELECT models open a
							// form: a type 16 home with a resident, type 4 as SubForm 32 without
							// hatake data or 35 with it, and SubForm 13 otherwise.
							if(map2.CheckLot(cur[0], cur[1])){
								MapChip mapChip1 = map2.mapchips_[cur[1]][cur[0]];
								if(mapChip1.GetParentXi()!=-1){
									mapChip1 = map2.mapchips_[mapChip1.GetParentYi()][mapChip1.GetParentXi()];
								}
								ChipModel mapChipModel1 = mapChip1.GetModel();
								
								if(mapChipModel1 != null){
									Building building = mapChip1.GetStructBuilding();
									if(building == null){
										building = mapChip1.GetBuilding();
									}
									if(building != null){
										mapChip1 = map2.mapchips_[building.yi_][building.xi_];
										mapChipModel1 = mapChip1.GetModel();
									}
									
									if(mapChipModel1.Check(ChipModel.FLAG_SELECT)){
										if(building!=null && mapChipModel1.type_ == 16 && building.GetHomeResident() != null){
											SubForm residentSubForm = new SubForm(12);
											residentSubForm.human_ = building.GetHomeResident();
											return base.Push(residentSubForm);
										}
										if(building!=null && mapChipModel1.type_ == 4){
											if(building.GetHatakeData() == null){
												SubForm hatakeSubForm = new SubForm(32);
												hatakeSubForm.mapchip_ = mapChip1;
												return base.Push(hatakeSubForm);
											}
											SubForm charaSubForm = new SubForm(35);
											charaSubForm.mapchip_ = mapChip1;
											charaSubForm.hatakedata_ = building.GetHatakeData();
											return base.Push(charaSubForm);
										}
										SubForm customerSubForm = new SubForm(13);
										customerSubForm.mapchip_ = mapChip1;
										customerSubForm.chipModel_ = mapChip1.GetModel();
										return base.Push(customerSubForm);
									}
								}
							}
						}
					}
				}
			}break;
			
			case 7:{
				errLine_=680;//debug
				
				// Case 7 waits until frame_ is 10 to enlarge the town map. From frame_ 40 on, it
				// runs event 161 and returns to state 0. Passes from 11 to 39 do nothing.
				if(frame_ < 10){
				}else if(frame_ == 10){
					game.Map map2 = apdat_.scene_.GetTownMap();
					map2.Enlarge();
					apdat_.PlaySe(12);
					ResetOffscreen();
				}else if(frame_ >= 40){
					ResetOffscreen();
					
					apdat_.ExecEvent(161,null,null);
					ChangeState(0);
				}
			}break;
			case STATE_BUILD_CHILD:{
				// buildEffectWait_ counts down, and it is cancelled once the cursor leaves the
				// cell the last placement was made on.
				if(buildEffectWait_ > 0){
					buildEffectWait_--;
				}
				if(frameCount==0){
					this.MoveCursor();
					int[] xy = this.GetCurCellLocation();
					if(buildEffectWait_ > 0){
						if(xy[0]!=buildEffectX_ || xy[1]!=buildEffectY_){
							buildEffectWait_ = 0;
						}
					}
					if(canvas_.CheckKeyPulse(Canvas.key_FIRE)){
						errLine_=700;//debug
						
						ChipModel model = apdat_.chipModels_[buildNo_];
						// err marks a cursor cell outside buildPermissions_. The width is read
						// from row 0, so every row is taken to be that long.
						bool err = xy[1] < 0 || buildPermissions_.Length <= xy[1] || xy[0] < 0 || buildPermissions_[0].Length <= xy[0];
						
						game.Map map2 = apdat_.scene_.GetCurrentMap();
						if(!err && apdat_.scene_.IsBuildOK(map2)){
							if(buildPermissions_[xy[1]][xy[0]]){
								if(model.Check(ChipModel.FLAG_UNIQUE) && apdat_.chipModels_[buildNo_].GetNum() <= 0){
									string name = LT("<0>を持っていません。");
									return base.Push(SubForm.MakeDialog(StringUtil.Replace(name, model.name_)));
								}
								
								MapChip mapChip = map2.mapchips_[xy[1]][xy[0]];
								// For an item with flag 1024 placed on a hatake building, data_ is
								// required. The placement is also refused once the matching
								// animals plus the child items already placed reach buildNum_.
								if(itemNo_ != -1){
									if(apdat_.itemData_[itemNo_].Check(1024) && mapChip.GetBuilding() != null && mapChip.GetBuilding().hatake_ != null && mapChip.GetBuilding().hatake_.data_ == null){
										return base.Push(SubForm.MakeDialog(LT("動物がいないので、設置できません。")));
									}
									
									if(apdat_.itemData_[itemNo_].Check(1024) && mapChip.GetBuilding() != null && mapChip.GetBuilding().hatake_ != null && mapChip.GetBuilding().hatake_.data_ != null){
										// buildNum_ is recounted from scratch as the number of
										// in-lot buildings in each hatake, per hatake data.
										for(int i=0;i<apdat_.hatakeData_.Length;i++){
											if(apdat_.hatakeData_[i] == null){
												continue;
											}
											apdat_.hatakeData_[i].buildNum_ = 0;
										}
										
										for(int i=0;i<map2.hatakeList_.Size();i++){
											Hatake hatake2 = map2.hatakeList_.ElementAt(i);
											for(int i2=0;i2<hatake2.buildings_.Size();i2++){
												Building building = hatake2.buildings_.ElementAt(i2);
												
												if(!map2.CheckLot(building.xi_, building.yi_)){
													continue;
												}
												
												if(building.hatake_.data_==null){
													continue;
												}
												building.hatake_.data_.buildNum_++;
											}
										}
										
										// animalNums counts type 2 humans, excluding flag 8, whose
										// character has flag 32. Each is counted under the hatake
										// data whose chara_ equals its oyako_. For example, 4
										// cells with 1 such animal and 2 placed items allow one
										// more item, since 3 is below 4.
										int[] animalNums = new int[apdat_.hatakeData_.Length];
										for(int i=0;i<apdat_.humans_.Size();i++){
											Human human1 = apdat_.humans_.ElementAt(i);
											if(human1.type_ != 2){
												continue;
											}
											if(BitUtil.Check(human1.flag_, 8)){
												continue;
											}
											data.Character c = human1.GetCharacter();
											if(c.Check(32)){
												for(int j=0;j<apdat_.hatakeData_.Length;j++){
													if(apdat_.hatakeData_[j]==null){
														continue;
													}
													if(apdat_.hatakeData_[j].chara_==c.oyako_){
														animalNums[j]++;
														break;
													}
												}
											}
										}
										int[] childNums = new int[apdat_.hatakeData_.Length];
										for(int i=0;i<map2.hatakeList_.Size();i++){
											Hatake hatake = map2.hatakeList_.ElementAt(i);
											if(hatake.data_ == null){
												continue;
											}
											for(int i2=0;i2<hatake.buildings_.Size();i2++){
												Building building = hatake.buildings_.ElementAt(i2);
												childNums[hatake.data_.id_] += building.GetChildNumItem(apdat_.itemData_[itemNo_]);
											}
										}
										
										HatakeData hatakeData1 = mapChip.GetBuilding().hatake_.data_;
										if(animalNums[hatakeData1.id_] + childNums[hatakeData1.id_] >= hatakeData1.buildNum_){
											string dialog = StringUtil.Replace(LT("大人の<co=25,85,255><0></co>の数が足りないので、子供を増やせません。"), hatakeData1.name_);
											return base.Push(SubForm.MakeDialog(dialog));
										}
									}
								}
								
								// BuildBefore and BuildAfter bracket every map change in these
								// modes. After an item placement, the stock drops by one, and the
								// mode ends at zero stock or is re-entered with BuildMode.
								BuildBefore();
								
								mapChip.SetChildBuilding(buildNo_,buildRotate_,true);
								
								apdat_.PlaySe(11);
								
								if(itemNo_ != -1){
									mapChip.child_.SetItem(apdat_.itemData_[itemNo_], apdat_.itemData_[itemNo_].GetMonthFrame());
									
									apdat_.itemData_[itemNo_].SubStock(1, false);
									if(apdat_.itemData_[itemNo_].GetStock() <= 0){
										ChangeState(0);
									}else{
										BuildMode(buildNo_, itemNo_);
									}
									
									if(apdat_.itemData_[itemNo_].Check(1024)){
										if(!apdat_.CheckAlreadyEvent(166)){
											apdat_.ExecEvent(166,null,null);
										}
									}
								}else if(apdat_.chipModels_[buildNo_].Check(ChipModel.FLAG_UNIQUE) && apdat_.chipModels_[buildNo_].GetNum() <= 0){
									ChangeState(0);
								}else{
									BuildMode(buildNo_, -1);
								}
								
								buildEffectX_ = xy[0];
								buildEffectY_ = xy[1];
								buildEffectWait_ = 40;
								BuildAfter();
							}else{
								return base.Push(SubForm.MakeDialog(LT("そこには設置できません")));
							}
						}
					}else if(apdat_.IsPushSoftLabel(3)){
						ChangeState(0);
					}
				}
			}break;


			case 1:{
				errLine_=690;//debug
				
				if(buildEffectWait_ > 0){
					buildEffectWait_--;
				}
				if(frameCount==0){
					this.MoveCursor();
					int[] xy = this.GetCurCellLocation();
					if(buildEffectWait_ > 0){
						if(xy[0]!=buildEffectX_ || xy[1]!=buildEffectY_){
							buildEffectWait_ = 0;
						}
					}
					if(canvas_.CheckKeyPulse(Canvas.key_FIRE)){
						errLine_=700;//debug
						
						ChipModel model = apdat_.chipModels_[buildNo_];
						bool err = xy[1] < 0 || buildPermissions_.Length <= xy[1] || xy[0] < 0 || buildPermissions_[0].Length <= xy[0];
						
						game.Map map2 = apdat_.scene_.GetCurrentMap();
						if(!err && apdat_.scene_.IsBuildOK(map2)){
							if(buildPermissions_[xy[1]][xy[0]]){
								// Item models cost nothing. A placement is refused only when a
								// positive price exceeds the money.
								int price = apdat_.chipModels_[buildNo_].GetPrice();
								if(apdat_.chipModels_[buildNo_].IsItem()){
									price = 0;
								}
								if(price > apdat_.GetMoney() && price > 0){
									return base.Push(SubForm.MakeDialog(LT("お金が足りません。")));
								}
								if(model.Check(ChipModel.FLAG_UNIQUE) && apdat_.chipModels_[buildNo_].GetNum() <= 0){
									string name = LT("<0>を持っていません。");
									return base.Push(SubForm.MakeDialog(StringUtil.Replace(name, model.name_)));
								}

								apdat_.SubMoney(price,0);
								
								BuildBefore();
								
								int rotate = buildRotate_;

								// Model type 10 takes its rotation from the frame of the chip
								// underneath: 1 gives 3, 3 gives 0, and any other frame keeps
								// buildRotate_. Type 4 always uses 0.
								if(model.type_ == 10){
									MapChip underMapChip = map2.mapchips_[xy[1]][xy[0]];
									int underFrame = underMapChip.GetFrame();
									if(underFrame == 1){
										rotate = 3;
									}else if(underFrame == 3){
										rotate = 0;
									}
								}
								if(model.type_ == 4){
									rotate = 0;
								}
								
								map2.Build(buildNo_,xy[0],xy[1],false,rotate);
								
								MapChip mapChip = map2.mapchips_[xy[1]][xy[0]];
								Building building = mapChip.GetBuilding();
								
								apdat_.PlaySe(11);
								
								if(itemNo_ != -1){
									building.SetItem(apdat_.itemData_[itemNo_], apdat_.itemData_[itemNo_].GetMonthFrame());
									
									apdat_.itemData_[itemNo_].SubStock(1, false);
									if(apdat_.itemData_[itemNo_].GetStock() <= 0){
										ChangeState(0);
									}else{
										BuildMode(buildNo_, itemNo_);
									}
								}else if(apdat_.chipModels_[buildNo_].Check(ChipModel.FLAG_UNIQUE) && apdat_.chipModels_[buildNo_].GetNum() <= 0){
									ChangeState(0);
								}else{
									BuildMode(buildNo_, -1);
								}
								if(!apdat_.CheckAlreadyEvent(171) && apdat_.chipModels_[buildNo_].type_ == 17){
									apdat_.ExecEvent(171,null,null);
								}
								
								buildEffectX_ = xy[0];
								buildEffectY_ = xy[1];
								buildEffectWait_ = 40;
								BuildAfter();
								
								// Placing a type 16 home returns to state 0. If exactly one type 0
								// human exists, the first invisible one moves in and gets a camera
								// catch. Otherwise SubForm 13 is pushed for the new chip.
								if(model.type_ == 16){
									if(building != null){
										ChangeState(0);
										if(building.GetModel().type_==16 && building.GetHomeResident() == null){
											int residentNum = 0;
											for(int i=0;i<apdat_.humans_.Size();i++){
												Human human1 = apdat_.humans_.ElementAt(i);
												if(human1.type_ != 0){
													continue;
												}
												residentNum++;
											}
											
											if(residentNum==1){
												for(int i=0;i<apdat_.humans_.Size();i++){
													Human human1 = apdat_.humans_.ElementAt(i);
													if(human1.type_ != 0){
														continue;
													}
													
													if(!human1.Visible()){
														human1.home_ = building;
														building.SetResident(human1);
														human1.Appear(human1.home_.xi_,human1.home_.yi_);
														StartCatch(human1,false);
														break;
													}
												}
											}else{
												SubForm sprite = new SubForm(13);
												sprite.mapchip_ = mapChip;
												sprite.chipModel_ = mapChip.GetModel();
												return base.Push(sprite);
											}
										}
									}
								}
							}else{
								return base.Push(SubForm.MakeDialog(LT("そこには設置できません")));
							}
						}
					}else if(apdat_.IsPushSoftLabel(3)){
						ChangeState(0);
					}
				}
			}break;
			
			
			
			case 2:{
				errLine_=720;//debug
				
				if(frameCount==0){
					this.MoveCursor();
					
					if(canvas_.CheckKeyPulse(Canvas.key_FIRE)){
						int[] xy = this.GetCurCellLocation();
						bool err = xy[1] < 0 || buildPermissions_.Length <= xy[1] || xy[0] < 0 || buildPermissions_[0].Length <= xy[0];
						
						game.Map map2 = apdat_.scene_.GetCurrentMap();
						if(!err && apdat_.scene_.IsBuildOK(map2)){
							// Demolition in case 2 takes two steps. A first FIRE on a
							// FLAG_CONTINUE chip records its model and origin in buildRoadStart,
							// and the next FIRE removes the whole run.
							if(buildRoadStartX_ != -1){
								ChipModel model = apdat_.chipModels_[destructRoadModel_];
								// For ground models, every cell in GetBuildRoadList whose top
								// under-stack model matches is removed. map2.update_ is false for
								// the whole batch and is restored afterwards.
								if(model.Check(ChipModel.FLAG_GROUND)){
									Vector buildRoads = GetBuildRoadList(destructRoadModel_);
									
									BuildBefore();
									
									map2.update_ = false;
									for(int i=0;i<buildRoads.Size();i++){
										int[] roadPos = (int[])buildRoads.ElementAt(i);
										MapChip mapchip = map2.mapchips_[roadPos[1]][roadPos[0]];
										
										//道を消す
										ChipModel modelUnder = mapchip.GetUnderStackTopModel();
										if(modelUnder != null && modelUnder.id_ == destructRoadModel_){
											map2.DestructGround(mapchip);
										}
									}
									
									map2.UpdateExistCombinationItem();
									map2.update_ = true;
								}else{
									MapChip startPos = map2.mapchips_[buildRoadStartY_][buildRoadStartX_];
									Building building = startPos.GetBuilding();
									
									// For hatake, child buildings inside the model-width square
									// above and to the left of each matching cell are removed
									// first. The hatake cells are then destroyed and the animals
									// checked.
									Vector destructRoads = GetDestructHatakeList(destructRoadModel_, building.hatake_);
									
									BuildBefore();
									
									map2.update_ = false;
									
									for(int i=0;i<destructRoads.Size();i++){
										int[] roadPos = (int[])destructRoads.ElementAt(i);
										MapChip mapchip = map2.mapchips_[roadPos[1]][roadPos[0]];
										
										ChipModel modelUnder = mapchip.GetModel();
										
										if(modelUnder != null && modelUnder.id_ == destructRoadModel_){
											for(int j=0;j<modelUnder.GetWidthNum();j++){
												for(int i2=0;i2<modelUnder.GetWidthNum();i2++){
													int yi = roadPos[1] - j;
													int xi = roadPos[0] - i2;
													if(!map2.CheckDataRange(xi, yi)){
														continue;
													}
													MapChip child = map2.mapchips_[yi][xi];
													if(child.child_ != null){
														child.RemoveChildBuilding(true);
													}
												}
											}
										}
									}
									map2.DestructHatake(destructRoads, true);
									map2.CheckAnimals();
									map2.update_ = true;
								}
								
								apdat_.PlaySe(12);
								ResetOffscreen();
								DestructMode();
								
								BuildAfter();
							}else if(buildPermissions_[xy[1]][xy[0]]){
								MapChip mapchip1 = map2.mapchips_[xy[1]][xy[0]];
								ChipModel mapChipModel1 = mapchip1.GetModel();
								if(mapChipModel1 == null){
									mapChipModel1 = mapchip1.GetUnderStackTopModel();
								}
								
								// For a single cell, a child building is removed first if one is
								// present. Otherwise a FLAG_CONTINUE chip starts the two-step
								// selection through its parent chip.
								if(mapchip1.child_!=null){
									mapChipModel1 = mapchip1.child_.GetModel();
									BuildBefore();
									mapchip1.RemoveChildBuilding(true);
									apdat_.PlaySe(12);
									DestructMode();
									BuildAfter();
									ResetOffscreen();
								}else if(mapChipModel1 != null){
									if(mapChipModel1.Check(ChipModel.FLAG_CONTINUE)){
										if(mapchip1.GetParentXi() != -1){
											xy[0] = mapchip1.GetParentXi();
											xy[1] = mapchip1.GetParentYi();
											mapchip1 = map2.mapchips_[xy[1]][xy[0]];
										}else if(mapchip1.GetUnderStackTop().parentXi_ != -1){
											xy[0] = mapchip1.GetUnderStackTop().parentXi_;
											xy[1] = mapchip1.GetUnderStackTop().parentYi_;
											mapchip1 = map2.mapchips_[xy[1]][xy[0]];
										}
										destructRoadModel_ = mapChipModel1.id_;
										buildRoadStartX_ = xy[0];
										buildRoadStartY_ = xy[1];
									}else{
										MapChip mapchip2 = map2.mapchips_[xy[1]][xy[0]];
										if(buildPermissions_[xy[1]][xy[0]]){
											int mapChipModelId = mapChipModel1.id_;
											Building building = mapchip2.GetBuilding();
											// Other buildings are destroyed unless a resident
											// lives there. A vehicleHuman_ is detached, its script
											// and visit are cleared and it returns to state 0 with
											// flag 256 off. Item effects are removed, and a
											// matching corner is reset.
											if(building.GetHomeResident() != null){
												return base.Push(SubForm.MakeDialog(LT("スタッフが住んでいるので\n破壊できません")));
											}
											if(building.vehicleHuman_!=null){
												building.vehicleHuman_.vehicleBuilding_ = null;
												building.vehicleHuman_.vehicle_ = null;
												building.vehicleHuman_.ClearScript();
												building.vehicleHuman_.ClearVisit();
												building.vehicleHuman_.ChangeState(0);
												building.vehicleHuman_.flag_ = BitUtil.Off(building.vehicleHuman_.flag_, 256);
											}
											if(building.item_ != null){
												apdat_.RemoveItemKouka(building.xi_, building.yi_);
											}
											
											for(int i=0;i<map2.cornerList_.Length;i++){
												if(map2.cornerList_[i].data_!=null && building == map2.cornerList_[i].GetBuilding()){
													map2.cornerList_[i].Reset();
												}
											}
											
											apdat_.destructSmokes_.AddElement(new int[]{mapchip2.drawX_,mapchip2.drawY_,0});
											
											BuildBefore();
											map2.Destruct(mapchip2);
											map2.UpdateExistCombinationItem();
											
											if(mapChipModelId==166 || mapChipModelId==217){
												for(int i=0;i<apdat_.hatakeData_.Length;i++){
													if(apdat_.hatakeData_[i] == null){
														continue;
													}
													apdat_.UpdateZaikoNum();
												}
											}
											apdat_.PlaySe(12);
											
											DestructMode();
											BuildAfter();
											ResetOffscreen();
										}
									}
								}
							}
						}
					}else if(apdat_.IsPushSoftLabel(3)){
						ChangeState(0);
					}
				}
			}break;
			
			
			case 5:{
				errLine_=730;//debug
				
				if(frameCount==0){
					this.MoveCursor();
					
					if(canvas_.CheckKeyPulse(Canvas.key_FIRE)){
						int[] xy = this.GetCurCellLocation();
						bool err = xy[1] < 0 || buildPermissions_.Length <= xy[1] || xy[0] < 0 || buildPermissions_[0].Length <= xy[0];
						if(buildNo_ != -1){
							err = xy[1] < 0 || buildPermissions_.Length <= xy[1] || xy[0] < 0 || buildPermissions_[0].Length <= xy[0];
						}
						game.Map map2 = apdat_.scene_.GetCurrentMap();
						if(!err && apdat_.scene_.IsBuildOK(map2)){
							if(buildPermissions_[xy[1]][xy[0]]){
								// Relocation also takes two FIREs. The first picks changeChip_.
								// The second destroys the original and rebuilds buildNo_ at the
								// cursor, unless the cell and the rotation are both unchanged.
								if(changeChip_ == null){
									StartChangeChip(xy[0], xy[1]);
								}else{
									Building b1 = changeChip_.GetBuilding();
									ChipModel cm1 = b1.GetModel();
									
									MapChip mc1 = map2.mapchips_[xy[1]][xy[0]];
									if(xy[0]!=changeChip_.xi_ || xy[1]!=changeChip_.yi_ || buildRotate_ != b1.GetFrame()){
										// Relocation costs the model's removal_, which is 0 for
										// items.
										int price = cm1.removal_;
										if(cm1.IsItem()){
											price = 0;
										}
										if(price > apdat_.GetMoney() && price > 0){
											return Push(LT("お金が足りません"));
										}
										apdat_.SubMoney(price,0);
										
										Human b1rr = b1.GetHomeResident();
										
										BuildBefore();
										
										map2.Destruct(changeChip_);
										int rotate = buildRotate_;
										Building.log_ = false;
										// Passing b1.buildWait_ <= 0 rebuilds the building in its
										// finished form when the original was finished.
										// Building.log_ is off during Build.
										map2.Build(buildNo_,xy[0],xy[1],b1.buildWait_<=0,rotate);
										Building.log_ = true;
										Building b2 = mc1.GetBuilding();
										// The resident, buildWait_, vehicleHuman_ and item carry
										// over to the new building. A home's buildWait_ is then
										// reset to the model's build wait, and the ItemKouka
										// address moves to the new position.
										if(cm1.type_==16 && b1rr!=null){
											b2.SetResident(b1rr);
											b1rr.ClearQueue();
											b1rr.ClearVisit();
											b1rr.ClearScript();
											if(b1rr.state_!=1){
												b1rr.Action();
											}
										}
										b2.buildWait_ = b1.buildWait_;
										b2.UpdateCombinations();
										if(cm1.type_ == 16){
											b2.buildWait_ = cm1.GetBuildWait();
										}
										if(b1.vehicleHuman_ != null){
											b1.vehicleHuman_.vehicleBuilding_ = b2;
											b2.vehicleHuman_ = b1.vehicleHuman_;
										}
										if(b1.item_ != null){
											b2.SetItem(b1.item_,b1.itemFrame_);
											apdat_.ChangeItemKoukaAddress(b1.xi_, b1.yi_, b2.xi_, b2.yi_);
										}
										
										map2.UpdateExistCombinationItem();
										
										buildEffectX_ = xy[0];
										buildEffectY_ = xy[1];
										buildEffectWait_ = 40;
										BuildAfter();
										
										apdat_.PlaySe(11);
									}
									
									ChangeChipMode();
								}
							}else{
								// A cell without permission sets buildPopupFrame_ to -1.
								apdat_.buildPopupFrame_ = -1;
							}
						}
					}else if(apdat_.IsPushSoftLabel(3)){
						ChangeState(0);
					}
				}
			}break;
			
			
			case 6:{
				errLine_=750;//debug
				
				ChipModel touchModel = apdat_.chipModels_[buildNo_];
				int[] xy = this.GetCurCellLocation();
				// The cursor cell snaps to the last cell of the model's width and height block.
				// With width 2, x 4 and x 5 both become 5.
				xy[0] = xy[0] + (touchModel.GetWidthNum()-1) - xy[0] % touchModel.GetWidthNum();
				xy[1] = xy[1] + (touchModel.GetHeightNum()-1) - xy[1] % touchModel.GetHeightNum();
				
				this.MoveCursor();
				
				if(canvas_.CheckKeyPulse(Canvas.key_FIRE)){
					game.Map map2 = apdat_.scene_.GetCurrentMap();
					if(map2.CheckLot(xy[0], xy[1])){
						MapChip mapChip = map2.mapchips_[xy[1]][xy[0]];
						
						ChipModel touchModel2 = apdat_.chipModels_[buildNo_];
						
						// The first FIRE sets the start cell if the model can be built there or
						// the cell already has that model, and offers soft label 28 to reset the
						// start. The second FIRE charges the whole list's price, then builds
						// ground on each cell that is still buildable.
						if(buildRoadStartX_ == -1){
							if(mapChip != null){
								int startX = mapChip.xi_;
								int startY = mapChip.yi_;
								
								if(!apdat_.IsBuildPossible(map2, buildNo_, mapChip.xi_, mapChip.yi_, -1, null, true) &&
								   mapChip.GetUnderStackTopModel() != touchModel2){
									return base.Push(SubForm.MakeDialog(LT("そこには設置できません")));
								}
								
								buildRoadStartX_ = startX;
								buildRoadStartY_ = startY;
								base.SetSoftLabel(main.AppData.softLabels_[0], main.AppData.softLabels_[28], null, null);
							}
						}else{
							int price = GetBuildRoadPrice(buildNo_, false);
							if(price > apdat_.GetMoney()){
								return base.Push(SubForm.MakeDialog(LT("お金が足りません。")));
							}
							apdat_.PlaySe(11);
							apdat_.SubMoney(price,0);
							BuildBefore();
							
							Vector buildRoads = GetBuildRoadList(buildNo_);
							for(int i=0;i<buildRoads.Size();i++){
								int[] roadPos = (int[])buildRoads.ElementAt(i);
								if(!apdat_.IsBuildPossible(map2, buildNo_, roadPos[0], roadPos[1], -1, null, true)){
									continue;
								}
								map2.BuildGround(buildNo_, roadPos[0], roadPos[1], false);
							}
							
							ResetOffscreen();
							BuildMode(buildNo_, -1);
							BuildAfter();
						}
					}
				}else if(apdat_.IsPushSoftLabel(3)){
					ResetOffscreen();
					ChangeState(0);
				}else if(apdat_.IsPushSoftLabel(28)){
					buildRoadStartX_ = -1;
					buildRoadStartY_ = -1;
					base.SetSoftLabel(main.AppData.softLabels_[0], main.AppData.softLabels_[3], null, null);
				}
			}break;
			
			case STATE_CHANGE_HATAKE:{
				errLine_=730;//debug
				
				if(frameCount==0){
					this.MoveCursor();
					
					if(canvas_.CheckKeyPulse(Canvas.key_FIRE)){
						int[] xy = this.GetCurCellLocation();
						bool err = xy[1] < 0 || buildPermissions_.Length <= xy[1] || xy[0] < 0 || buildPermissions_[0].Length <= xy[0];
						game.Map map2 = apdat_.scene_.GetCurrentMap();
						if(buildNo_ != -1){
							err = xy[1] < 0 || buildPermissions_.Length <= xy[1] || xy[0] < 0 || buildPermissions_[0].Length <= xy[0];
						}
						if(!err && apdat_.scene_.IsBuildOK(map2)){
							Building b1 = changeChip_.GetBuilding();
							ChipModel cm1 = b1.GetModel();
							if(buildPermissions_[xy[1]][xy[0]]){
								int xi = xy[0];
								int yi = xy[1];
								MapChip mc1 = map2.mapchips_[yi][xi];
								ChipModel cm2 = mc1.GetModel();
								// The target cell must be empty or belong to the building being
								// changed. It becomes both the start and the end. The price of
								// this single chip is checked against the money here but not
								// deducted.
								if(cm2 == null || mc1.GetBuilding() == changeChip_.GetBuilding()){
									buildRoadStartX_ = xi;
									buildRoadStartY_ = yi;
									buildRoadEndX_ = xi;
									buildRoadEndY_ = yi;
									
									Vector chips = new Vector();
									chips.AddElement(new int[]{xi, yi, 0});
									//チップ価格
									int price = GetBuildHatakePrice(cm1.id_, chips);
									if(apdat_.GetMoney() < price){
										return Push(LT("お金が足りません"));
									}
									
									// If any hatake lies next to the new cell, the mode switches
									// to joining it, and event 74 runs the first time. Otherwise
									// the cell is applied as an independent hatake.
									buildHatakeAround_ = GetAroundHatake(chips, b1, xi, yi);
									if(buildHatakeAround_.Size() > 0){
										ChangeState(STATE_CHANGE_HATAKE_AROUND);
										if(!apdat_.CheckAlreadyEvent(74)){
											apdat_.ExecEvent(74,null,null);
										}
										return true;
									}
									ChangeChipHatake(xi, yi, null, -1, -1);
								}
								ChangeChipMode();
							}else{
								apdat_.buildPopupFrame_ = -1;
							}
						}
					}else if(apdat_.IsPushSoftLabel(3)){
						ChangeState(0);
					}
				}
			}break;
			
			case STATE_CHANGE_HATAKE_AROUND:{
				this.MoveCursor();
				
				if(canvas_.CheckKeyPulse(Canvas.key_FIRE)){
					int[] xy = this.GetCurCellLocation();
					game.Map map2 = apdat_.scene_.GetCurrentMap();
					
					// select_ 1000 applies the change independently. Otherwise the chosen cell
					// must belong to one of buildHatakeAround_, and the joined hatake may not grow
					// past 100 cells.
					if(select_ == 1000){
						ChangeChipHatake(buildRoadStartX_, buildRoadStartY_, null, -1, -1);
						ChangeChipMode();
						return true;
					}
					
					if(map2.CheckLot(xy[0], xy[1])){
						MapChip mapChip = map2.mapchips_[xy[1]][xy[0]];
						if(mapChip != null && mapChip.GetBuilding() != null && mapChip.GetBuilding().hatake_ != null
						   && buildHatakeAround_.Contains(mapChip.GetBuilding().hatake_)){
							Hatake hatake = mapChip.GetBuilding().hatake_;
							if(hatake.buildings_.Size() + 1 > 100){
								string dialog = StringUtil.Replace(LT("<0>マスを超える<1>を作成することはできません"), 100 + "\t" + apdat_.chipModels_[buildNo_].name_);
								return base.Push(SubForm.MakeDialog(LT(dialog)));
							}
							ChangeChipHatake(buildRoadStartX_, buildRoadStartY_, hatake, xy[0], xy[1]);
							ChangeChipMode();
						}
					}
				}else if(apdat_.IsPushSoftLabel(3)){
					ChangeChipMode();
				}
			}break;
			
			case 9:{
				errLine_=750;//debug
				
				// The soft labels are set on every pass, showing label 28 while a start cell is
				// held.
				base.SetSoftLabel(main.AppData.softLabels_[0], main.AppData.softLabels_[3], null, null);
				if(buildRoadStartX_ != -1){
					base.SetSoftLabel(main.AppData.softLabels_[0], main.AppData.softLabels_[28], null, null);
				}
				
				this.MoveCursor();
				
				if(canvas_.CheckKeyPulse(Canvas.key_FIRE)){
					ChipModel touchModel = apdat_.chipModels_[buildNo_];
					int[] xy = this.GetCurCellLocation();
					game.Map map2 = apdat_.scene_.GetCurrentMap();
					if(map2.CheckLot(xy[0], xy[1])){
						MapChip mapChip = map2.mapchips_[xy[1]][xy[0]];
						
						if(buildRoadStartX_ == -1){
							if(mapChip != null){
								int startX = mapChip.xi_;
								int startY = mapChip.yi_;
								
								if(!apdat_.IsBuildPossible(map2, buildNo_, mapChip.xi_, mapChip.yi_, -1, null, true) &&
								   mapChip.GetUnderStackTopModel() != touchModel){
									return base.Push(SubForm.MakeDialog(LT("そこには設置できません")));
								}

								// Every cell of the model's structure_, counted back from the
								// start cell, must be free of buildings. A 2×2 structure at (10,
								// 10) checks cells 9–10 on both axes.
								for(int yi=touchModel.structure_.Length-1;yi>=0;yi--){
									for(int xi=touchModel.structure_[yi].Length-1;xi>=0;xi--){
										int malXi = startX-(touchModel.structure_[0].Length-1)+xi;
										int malYi = startY-(touchModel.structure_.Length-1)+yi;
										
										if(!map2.CheckDataRange(malXi, malYi)){
											continue;
										}
										
										MapChip child = map2.mapchips_[malYi][malXi];
										if(child.GetBuilding() != null){
											return base.Push(SubForm.MakeDialog(LT("そこには設置できません")));
										}
									}
								}
								
								buildRoadStartX_ = startX;
								buildRoadStartY_ = startY;
							}
							// Model 19 runs event 3 the first time it is started.
							if(touchModel.id_ == 19 && !apdat_.CheckAlreadyEvent(3)){
								apdat_.ExecEvent(3,null,null);
							}
						}else{
							buildRoadEndX_ = xy[0];
							buildRoadEndY_ = xy[1];
								
							Vector chips = GetBuildHatakeList(buildNo_);
							//チップ価格
							int price = GetBuildHatakePrice(buildNo_, chips);
							if(price > apdat_.GetMoney()){
								return base.Push(SubForm.MakeDialog(LT("お金が足りません。")));
							}
							// The second FIRE checks price, owned count (GetNum) and the 100-cell
							// limit, in that order. The count and size failures also reset the end
							// cell to -1.
							if(chips.Size() > apdat_.chipModels_[buildNo_].GetNum()){
								buildRoadEndX_ = -1;
								buildRoadEndY_ = -1;
								return base.Push(SubForm.MakeDialog(LT("設置できる上限数を超えています")));
							}
							if(chips.Size() > 100){
								buildRoadEndX_ = -1;
								buildRoadEndY_ = -1;
								string dialog = StringUtil.Replace(LT("<0>マスを超える<1>を作成することはできません"), 100 + "\t" + apdat_.chipModels_[buildNo_].name_);
								return base.Push(SubForm.MakeDialog(LT(dialog)));
							}
							
							// Neighbouring hatake lead to the join mode, but only after event 6
							// has run. Otherwise the area is built independently.
							buildHatakeAround_ = GetAroundHatake(chips,null,-1,-1);
							if(buildHatakeAround_.Size() > 0 && apdat_.CheckAlreadyEvent(6)){
								ChangeState(STATE_BUILD_HATAKE_AROUND);
								
								if(!apdat_.CheckAlreadyEvent(74)){
									apdat_.ExecEvent(74,null,null);
								}
								
								return true;
							}
							BuildHatakeIndependent(touchModel);
							
							if(apdat_.chipModels_[buildNo_].Check(ChipModel.FLAG_UNIQUE) && apdat_.chipModels_[buildNo_].GetNum() <= 0){
								ChangeState(0);
							}else{
								BuildMode(buildNo_, -1);
							}
						}
					}
				}else if(apdat_.IsPushSoftLabel(3)){
					ResetOffscreen();
					ChangeState(0);
				}else if(apdat_.IsPushSoftLabel(28)){
					buildRoadStartX_ = -1;
					buildRoadStartY_ = -1;
					base.SetSoftLabel(main.AppData.softLabels_[0], main.AppData.softLabels_[3], null, null);
				}
			}break;
			
			case STATE_BUILD_HATAKE_AROUND:{
				ChipModel touchModel3 = apdat_.chipModels_[buildNo_];
				int[] xy = this.GetCurCellLocation();
				
				this.MoveCursor();

				if(canvas_.CheckKeyPulse(Canvas.key_FIRE)){
					game.Map map2 = apdat_.scene_.GetCurrentMap();

					if(select_ == 1000){
						BuildHatakeIndependent(touchModel3);
						if(apdat_.chipModels_[buildNo_].Check(ChipModel.FLAG_UNIQUE) && apdat_.chipModels_[buildNo_].GetNum() <= 0){
							ChangeState(0);
						}else{
							BuildMode(buildNo_, -1);
						}
						return true;
					}
					
					if(map2.CheckLot(xy[0], xy[1])){
						MapChip mapChip = map2.mapchips_[xy[1]][xy[0]];
						if(mapChip.GetBuilding() != null
						   && buildHatakeAround_.Contains(mapChip.GetBuilding().hatake_)){
							Hatake hatake = mapChip.GetBuilding().hatake_;
							
							//チップ価格
							Vector chips = GetBuildHatakeList(buildNo_);
							int price = GetBuildHatakePrice(buildNo_, chips);
							// The price includes the joined hatake data's price. Money is checked
							// against it only when that hatake has data_.
							if(mapChip.GetBuilding().hatake_.data_ != null){
								price += mapChip.GetBuilding().hatake_.data_.GetPrice();
								if(price > apdat_.GetMoney()){
									return base.Push(SubForm.MakeDialog(LT("お金が足りません。")));
								}
							}
							
							if(chips.Size() + hatake.buildings_.Size() > 100){
								string dialog = StringUtil.Replace(LT("<0>マスを超える<1>を作成することはできません"), 100 + "\t" + apdat_.chipModels_[buildNo_].name_);
								return base.Push(SubForm.MakeDialog(LT(dialog)));
							}
							apdat_.PlaySe(11);
							BuildBefore();
							// The pass over chips is repeated chips.Size() times. Cells already in
							// the hatake are skipped, so a repeat only adds cells that
							// IsBuildPossible rejected on an earlier pass.
							for(int k=chips.Size(), l=0;l<k;l++){
								for(int j=0;j<chips.Size();j++){
									int[] posSet = (int[])chips.ElementAt(j);
									if(!apdat_.IsBuildPossible(map2, buildNo_, posSet[0], posSet[1], -1, null, true)){
										continue;
									}
									
									bool existTouchedBuilding = false;
									for(int i=0;i<hatake.buildings_.Size();i++){
										Building building2 = hatake.buildings_.ElementAt(i);
										if(building2.xi_ == posSet[0] && building2.yi_ == posSet[1]){
											existTouchedBuilding = true;
											break;
										}
									}
									if(existTouchedBuilding){
										continue;
									}
									Building.log_ = false;
									map2.BuildHatake(buildNo_, posSet[0], posSet[1], false, touchModel3.frame_, hatake, false);
									Building.log_ = true;
									
									map2.CheckAnimals();
								}
							}
							
							// Season effects are reset on every building of the map. A hatake in
							// state 5 then recomputes its combination before the money is
							// deducted.
							Hatake.PrepareChangeSeason(true);
							for(int i=0;i<map2.buildings_.Size();i++){
								Building building2 = map2.buildings_.ElementAt(i);
								building2.effSeasonCnt_ = 0;
								building2.effectTypeFlag_ = 0;
							}
							if(hatake.state_ == 5){
								hatake.UpdateCombination(true);
							}
							
							apdat_.SubMoney(price,0);
							
							ResetOffscreen();
							
							BuildAfter();
							
							ChipModel model = apdat_.chipModels_[buildNo_];
							if(model.Check(ChipModel.FLAG_UNIQUE) && apdat_.chipModels_[buildNo_].GetNum() <= 0){
								ChangeState(0);
							}else{
								BuildMode(buildNo_, -1);
							}
						}
					}
				}else if(apdat_.IsPushSoftLabel(3)){
					BuildMode(buildNo_, -1);
				}
			}break;
			
			
			
			case STATE_CONTEST_SELECT:{
				if(frameCount==0){
					this.MoveCursor();
					if(canvas_.CheckKeyPulse(Canvas.key_FIRE)){
						int[] xy = this.GetCurCellLocation();
						game.Map map1 = apdat_.scene_.GetCurrentMap();
						if(map1.CheckLot(xy[0], xy[1])){
							// The chosen cell and contest are handed to SubForm 67 after returning
							// to state 0.
							if(buildPermissions_[xy[1]][xy[0]]){
								apdat_.PlaySe(11);
								ChangeState(0);
								SubForm subForm = new SubForm(67);
								subForm.value0_ = xy[0];
								subForm.value1_ = xy[1];
								subForm.contestData_ = apdat_.contestData_[contestNo_];
								return base.Push(subForm);
							}else{
								return base.Push(SubForm.MakeDialog(LT("そこには設置できません")));
							}
						}
					}else if(apdat_.IsPushSoftLabel(3)){
						ResetOffscreen();
						ChangeState(0);
					}
				}
			}break;
			
			
			
			case STATE_RESIDENT_HIKKOSHI:{
				if(frameCount==0){
					this.MoveCursor();
					if(canvas_.CheckKeyPulse(Canvas.key_FIRE)){
						int[] xy = this.GetCurCellLocation();
						game.Map map1 = apdat_.scene_.GetCurrentMap();
						if(map1.CheckLot(xy[0], xy[1])){
							MapChip mapChip1 = map1.mapchips_[xy[1]][xy[0]];
							if(buildPermissions_[xy[1]][xy[0]]){
								// The building on a permitted cell is taken to exist. Moving is
								// refused while its resident has soubi_kaihtasu_id_ set, or is the
								// human in an active rank-up.
								if(mapChip1.GetBuilding().resident_ != null){
									if(mapChip1.GetBuilding().resident_.soubi_kaihtasu_id_ != -1){
										return base.Push(SubForm.MakeDialog(LT("装備作成中のため、引っ越しできません。")));
									}
									if(apdat_.rankup_!=null && mapChip1.GetBuilding().resident_==apdat_.rankup_.human_){
										return base.Push(SubForm.MakeDialog(LT("ランクアップ挑戦中のため、引っ越しできません。")));
									}
								}
								ChangeState(0);
								SubForm subForm = new SubForm(69);
								subForm.human_ = human_;
								subForm.mapchip_ = mapChip1;
								return base.Push(subForm);
							}
						}
					}else if(apdat_.IsPushSoftLabel(3)){
						ResetOffscreen();
						ChangeState(0);
					}
				}
			}break;
			
			case STATE_EVENT_CORNER:{
				if(frameCount==0){
					this.MoveCursor();
					if(canvas_.CheckKeyPulse(Canvas.key_FIRE)){
						int[] xy = this.GetCurCellLocation();
						game.Map map1 = apdat_.scene_.GetCurrentMap();
						if(map1.CheckLot(xy[0], xy[1])){
							if(buildPermissions_[xy[1]][xy[0]]){
								if(apdat_.GetMoney() < apdat_.cornerData_[cornerNo_].price_){
									return base.Push(SubForm.MakeDialog(LT("お金が足りません")));
								}
								
								BuildBefore();
								// Placing a corner first removes any corner already held by
								// seasonNo_.
								if(map1.cornerList_[seasonNo_].data_!=null){
									MapChip m2 = map1.cornerList_[seasonNo_].GetBuilding().GetMapChip();
									map1.Destruct(m2, false);
									map1.cornerList_[seasonNo_].Reset();
								}
								
								int rotate = buildRotate_;
								map1.Build(buildNo_,xy[0],xy[1],false,rotate);
								
								// The corner's area runs from (x-5, y-7) to (x+2, y), or from
								// (x-7, y-5) to (x, y+2) for rotation 3, clamped to the lot and
								// search bounds. For example, (20, 30) gives (15, 23) to (22, 30).
								int wx2 = main.AppData.ClampMin(xy[0]-5,map1.lotLeft_);
								int wy2 = main.AppData.ClampMin(xy[1]-7,map1.lotTop_);
								int wx = main.AppData.ClampMax(xy[0]+2,map1.data_.xSearchLot_);
								int wy = main.AppData.ClampMax(xy[1],map1.data_.ySearchLot_);
								if(buildRotate_ == 3){
									wx2 = main.AppData.ClampMin(xy[0]-7,map1.lotLeft_);
									wy2 = main.AppData.ClampMin(xy[1]-5,map1.lotTop_);
									wx = main.AppData.ClampMax(xy[0],map1.data_.xSearchLot_);
									wy = main.AppData.ClampMax(xy[1]+2,map1.data_.ySearchLot_);
								}
								
								map1.cornerList_[seasonNo_].Set(apdat_.cornerData_[cornerNo_],buildRotate_,xy[0],xy[1],wx2,wy2,wx,wy);
								
								apdat_.SubMoney(apdat_.cornerData_[cornerNo_].price_,0);
								
								apdat_.PlaySe(11);
								ChangeState(0);
								
								buildEffectX_ = xy[0];
								buildEffectY_ = xy[1];
								buildEffectWait_ = 40;
								BuildAfter();
							}else{
								return base.Push(SubForm.MakeDialog(LT("そこには設置できません")));
							}
						}
					}else if(apdat_.IsPushSoftLabel(3)){
						ResetOffscreen();
						ChangeState(0);
					}
				}
			}break;
			
			
			
			case STATE_CAPTURE:{
				// Once captured_ is set, this state does nothing more. FIRE moves on to the
				// execute state.
				if(captured_){
					return true;
				}
				if(canvas_.CheckKeyPulse(Canvas.key_FIRE)){
					ChangeState(STATE_CAPTURE_EXE);
					return true;
				}else if(apdat_.IsPushSoftLabel(3)){
					FinishCapture();
				}
			}break;
			
			case STATE_CAPTURE_EXE:{
				Capture();
				return true;
			}
			}
			
			
			errLine_=780;//debug
			
			if(frameCount==0){
				// Soft labels 8 and 7 open the menu or SubForm 6, only on a first pass.
				if(apdat_.IsPushSoftLabel(8)){
					return base.Push(menu_);
				}else if(apdat_.IsPushSoftLabel(7)){
					return base.Push(new SubForm(6));
				}
			}
			
			errLine_=790;//debug
			
			if(frameCount==0){
				// menuCommand_ is read and reset to -1 before it is acted on, so each command is
				// handled exactly once.
				int menuCommandOld = menuCommand_;
				menuCommand_ = -1;
				if(menuCommandOld==8){
					return base.Push(menu_);
				}else if(menuCommandOld==30){
					return base.Push(new SubForm(10));
				}else if(menuCommandOld==33){
					return base.Push(new SubForm(17));
				}else if(menuCommandOld==31){
					return base.Push(new SubForm(49));
				}else if(menuCommandOld==32){
					return base.Push(new SubForm(2));
				}else if(menuCommandOld==37){
					return base.Push(new SubForm(50));
				}else if(menuCommandOld==7){
					return base.Push(new SubForm(6));
				}else if(menuCommandOld==24){
					return base.Push(new SubForm(26));
				}else if(menuCommandOld==3){
					ChangeState(0);
				}else if(menuCommandOld==13){
					// For a model with a refId_, command 13 moves to the next model index with the
					// same refId_, wrapping and skipping nulls. With shared models at 5, 9 and 12
					// and a buildNo_ of 12, the next is 5. Build permission is then set up again
					// for the current mode.
					int idx = buildNo_;
					if(apdat_.chipModels_[idx].refId_ != -1){
						for(int i=1;i<apdat_.chipModels_.Length;i++){
							int k = (idx+i+apdat_.chipModels_.Length) % apdat_.chipModels_.Length;
							if(apdat_.chipModels_[k] == null){
								continue;
							}
							if(apdat_.chipModels_[k].refId_ == apdat_.chipModels_[idx].refId_){
								idx = k;
								break;
							}
						}
						
						buildNo_ = idx;
						if(state_ == 1){
							BuildMode(buildNo_,itemNo_);
						}else if(state_ == 5){
							buildRotate_ = apdat_.chipModels_[buildNo_].frame_;
							SetupBuildPermission(buildNo_,-1,changeChip_.GetBuilding());
						}else if(state_ == STATE_EVENT_CORNER){
							game.Map townMap = apdat_.scene_.GetTownMap();
							Building building = null;
							if(townMap.cornerList_[seasonNo_].data_ != null){
								building = townMap.cornerList_[seasonNo_].GetBuilding();
							}
							buildRotate_ = apdat_.chipModels_[buildNo_].frame_;
							SetupBuildPermission(buildNo_,-1,building);
						}else{
							buildRotate_ = apdat_.chipModels_[buildNo_].frame_;
							SetupBuildPermission(buildNo_,-1,null);
						}
					}else{
						// A model without a refId_ rotates in place instead, and in state 1
						// re-enters BuildMode.
						UpdateBuildRotate(idx);
						if(state_ == 1){
							BuildMode(idx,itemNo_);
						}
					}
				}
			}
			
			// This is reached only when no earlier return ended the pass.
			errFunc_ = -1;errLine_ = -1;
			
			return true;
		}
	}
}
