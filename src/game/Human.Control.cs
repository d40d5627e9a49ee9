/*
 * Control advances one Human by one tick. It branches on state_, counts frames through frame_ or
 * visitTime_, and triggers effects, payments, parameter and experience gains, and one-time events
 * at fixed frame offsets. Most branches finish an activity the same way: they clear the visit, ask
 * Action for a new one, and call ReturnExit when Action returns false. Visit branches share
 * visit_, visitTime_, visitWait_ and syouhins_, and each branch resets these before handing
 * control back. A grouped follower that has an owner, or a human with pending script entries, does
 * nothing in that tick.
 */
using game;
using data;
using form;
using kairo.unity.util;
using System;
using UnityEngine;
namespace game
{
	public partial class Human
	{
		/// <summary>
		/// Runs once per tick. Nothing is returned; every result is a change to this human's
		/// fields, to the visited building, or to apdat_.
		/// </summary>
		public void Control()
		{
			// A follower with groupType_ 1 that has an owner skips the whole state machine here.
			if (groupType_ == 1 && groupOwner_ != null)
			{
				return;
			}
			// Fetched before the script check but used only in the STATE_CAMERA branch, when
			// visitTime_ reaches 40.
			Character character = GetCharacter();
			// Any queued script entry suspends all state handling for this tick, including the
			// frame-based checks below.
			if (script_.Size() > 0)
			{
				return;
			}
			// Idle: ask Action for a new activity. If none is chosen, a human whose type_ is not 0
			// leaves through ReturnExit, while type_ 0 stays idle and tries again next tick.
			if (state_ == 0)
			{
				if (!Action() && type_ != 0)
				{
					ReturnExit();
				}
			}
			else if (state_ != 6 && state_ != 7)
			{
				// The wait has no timeout. It ends only when the partner is gone or the partner's
				// target_ no longer points back at this human.
				if (state_ == STATE_DOUBUTSU_TALK_WAIT)
				{
					if (target_ == null)
					{
						ClearVisit();
						if (!Action())
						{
							ReturnExit();
						}
					}
					else if (target_.target_ != this)
					{
						ClearVisit();
						if (!Action())
						{
							ReturnExit();
						}
					}
				}
				else if (state_ == STATE_TALK)
				{
					// A talk ends in three ways: the partner is gone, the partner targets someone
					// else, or frame_ reaches 100. Each clears any held syouhins_ before clearing
					// the visit.
					if (target_ == null)
					{
						if (syouhins_.Size() > 0)
						{
							ClearSyouhin();
						}
						ClearVisit();
						if (!Action())
						{
							ReturnExit();
						}
					}
					else if (target_.target_ != this)
					{
						if (syouhins_.Size() > 0)
						{
							ClearSyouhin();
						}
						ClearVisit();
						if (!Action())
						{
							ReturnExit();
						}
					}
					else if (frame_ >= 100)
					{
						if (syouhins_.Size() > 0)
						{
							ClearSyouhin();
						}
						ClearVisit();
						if (!Action())
						{
							ReturnExit();
						}
					}
					else if (frame_ == 10)
					{
						// Frame 10 is the one moment of the talk when something happens: a type_ 2
						// human gets SetFukidashi with 16 or 50, chosen by Random(2).
						if (type_ == 2)
						{
							int roll = main.AppData.Random(2);
							int emotion = -1;
							if (roll == 0)
							{
								emotion = 16;
							}
							else
							{
								emotion = 50;
							}
							SetFukidashi(emotion, 30);
						}
						else if (syouhins_.Size() > 0)
						{
							// Pays for each held item whose GetParamChip(0) is positive, spacing
							// the effects 12 frames apart through effectDelay. paidCount counts
							// only paid items, so the 30-frame effect variant fires only when
							// paidCount reaches syouhinCount - 1.
							int syouhinCount = syouhins_.Size();
							int paidCount = 0;
							int paidTotal = 0;
							int effectX = headCenterX_;
							int effectY = headTopY_ - 12;
							int effectDelay = 0;
							for (int i = 0; i < syouhins_.Size(); i++)
							{
								SyouhinData syouhinData = syouhins_.ElementAt(i);
								int paramChip = syouhinData.GetParamChip(0);
								if (paramChip > 0)
								{
									PayMoney(paramChip);
									// Trace with chips 5 and 7: the first item gives effect(5, -1,
									// 12, delay 0) and paidTotal becomes 5. The second item has
									// paidCount 1 == 2 - 1, so it gives effect(12, 7, 30, delay
									// 12).
									if (paidCount == syouhinCount - 1)
									{
										if (paidTotal == 0)
										{
											// With nothing paid before, only this item's amount is
											// shown, and -1 stands in the second slot.
											apdat_.AddEffectSurplus(effectX, effectY, paramChip, -1, 30, 0);
										}
										else
										{
											// Shows the running total after this item alongside
											// this item's own amount.
											apdat_.AddEffectSurplus(effectX, effectY, paidTotal + paramChip, paramChip, 30, effectDelay);
										}
									}
									else if (paidTotal == 0)
									{
										apdat_.AddEffectSurplus(effectX, effectY, paramChip, -1, 12, effectDelay);
									}
									else
									{
										apdat_.AddEffectSurplus(effectX, effectY, paidTotal + paramChip, paramChip, 12, effectDelay);
									}
									paidTotal += paramChip;
									effectDelay += 12;
									paidCount++;
								}
							}
						}
						else
						{
							// A human that is not type_ 2 and has no items gets SetFukidashi with
							// 16 or 37 instead.
							int roll = main.AppData.Random(2);
							int emotion2 = -1;
							if (roll == 0)
							{
								emotion2 = 16;
							}
							else
							{
								emotion2 = 37;
							}
							SetFukidashi(emotion2, 30);
						}
					}
				}
				else if (state_ == 24 || state_ == STATE_DOUBUTSU_WAIT || state_ == STATE_DOUBUTSU_KYUUKEI)
				{
					// These three waiting states share one timer: (10 + seed_ % 10) plays of a
					// body animation, minus one frame.
					if (visit_ == null)
					{
						ReturnQueue(false);
					}
					else
					{
						// Animation 16 is the default; state 24 uses 308 and
						// STATE_DOUBUTSU_KYUUKEI uses 300.
						int sebIndex = 16;
						if (state_ == 24)
						{
							sebIndex = 308;
						}
						else if (state_ == STATE_DOUBUTSU_KYUUKEI)
						{
							sebIndex = 300;
						}
						kairo.unity.ui.ResourceManager bodyResource = apdat_.GetBodyResource(characterIndex_);
						// Example: seed_ 27 and an animation of 20 frames give (10 + 7) * 20 - 1 =
						// 339, so the human leaves once frame_ reaches 339.
						int endFrame = (10 + seed_ % 10) * bodyResource.seb[sebIndex].GetMaxFrame() - 1;
						if (frame_ >= endFrame)
						{
							ClearVisit();
							if (!Action())
							{
								ReturnExit();
							}
						}
					}
				}
				else if (state_ == STATE_HATAKE)
				{
					// Work at a hatake building. It requires a visit_ that IsHatake and has data;
					// otherwise the human is sent back through ReturnQueue.
					if (visit_ == null)
					{
						ReturnQueue(false);
					}
					else if (visit_.IsHatake() && visit_.GetHatakeData() != null)
					{
						int humanSeb = visit_.hatake_.GetHumanSeb(seed_);
						// maxFrame is one cycle of this human's work animation. It marks the first
						// cycle for the event check and the moment an exhausted human may stop.
						int maxFrame = apdat_.GetBodyResource(characterIndex_).seb[humanSeb].GetMaxFrame();
						ChipModel model = visit_.GetModel();
						VisitAnimeData visitAnimeData = visit_.hatake_.GetVisitAnimeData(seed_);
						int interval = 50;
						// Rolls happen once every 50 frames, at offset 10: frames 10, 60, 110 and
						// so on.
						if (frame_ % (interval * 1) == 10)
						{
							// Bonuses 4, 5 and 6 from home_ weight parameters 0, 1 and 2. Bonus 12
							// from the hatake drives the experience chance.
							int combinationBonus = home_.GetCombinationBonus(4);
							int combinationBonus2 = home_.GetCombinationBonus(5);
							int combinationBonus3 = home_.GetCombinationBonus(6);
							int combinationBonus4 = visit_.hatake_.GetCombinationBonus(12);
							if (vehicle_ != null && vehicle_.Check(32))
							{
								combinationBonus4 += 100;
							}
							if (vehicle_ != null && vehicle_.Check(64))
							{
								combinationBonus += 10;
								combinationBonus2 += 10;
								combinationBonus3 += 10;
							}
							// A parameter that is already at its limit gets weight 0, so it cannot
							// be picked and adds nothing to the chance.
							if (GetParam(0, _checkOneTime: false) >= GetParamLimit(0))
							{
								combinationBonus = 0;
							}
							if (GetParam(1, _checkOneTime: false) >= GetParamLimit(1))
							{
								combinationBonus2 = 0;
							}
							if (GetParam(2, _checkOneTime: false) >= GetParamLimit(2))
							{
								combinationBonus3 = 0;
							}
							// These flags are taken before the level-max reset below, so
							// expBonusActive can stay true at max level. In that case the exp
							// branch skips AddParamExp but still runs its event check.
							bool paramBonusActive = combinationBonus + combinationBonus2 + combinationBonus3 > 0;
							bool expBonusActive = combinationBonus4 > 0;
							if (visit_.hatake_.data_.IsLevelMax())
							{
								combinationBonus4 = 0;
							}
							// Both chances start at 30 percent. Example: weights 10, 0 and 20 give
							// paramChance 60.
							int paramChance = 30 + combinationBonus + combinationBonus2 + combinationBonus3;
							int expChance = 30 + combinationBonus4;
							int fukidashiChance = 40;
							// Until event 66 or 22 has happened, neither gain can occur, and
							// parameter gains also need event 12.
							if (!apdat_.CheckAlreadyEvent(66) && !apdat_.CheckAlreadyEvent(22))
							{
								paramChance = (expChance = 0);
							}
							if (!apdat_.CheckAlreadyEvent(12))
							{
								paramChance = 0;
							}
							// During the first animation cycle, if event 126 is done and 11 is
							// not, a parameter gain is forced (chance 100) so that event 11 fires.
							if (apdat_.CheckAlreadyEvent(126) && !apdat_.CheckAlreadyEvent(11) && frame_ < maxFrame)
							{
								paramChance = 100;
							}
							// No new experience roll can succeed while experience is already
							// pending at this human's map cell.
							if (visit_.hatake_.ExistParamExp(GetMapChip().xi_, GetMapChip().yi_))
							{
								expChance = 0;
							}
							int paramRoll = main.AppData.Random(100);
							int expRoll = main.AppData.Random(100);
							int fukidashiRoll = main.AppData.Random(100);
							// After the first 50 frames, a parameter gain needs an active bonus
							// weight. It also needs effects_ to be empty, so two gain effects
							// never overlap on this human.
							if ((frame_ < interval || paramBonusActive) && paramRoll < paramChance && effects_.Size() == 0)
							{
								// The base gain is 2 plus Random2(3). Equipment and combination
								// counts add to it below.
								int upValue = 2 + main.AppData.Random2(3);
								int bonusTotal = combinationBonus + combinationBonus2 + combinationBonus3;
								// If every weight is zero, each is set to 1 so the pick below is
								// uniform over the three parameters.
								if (bonusTotal == 0)
								{
									combinationBonus = (combinationBonus2 = (combinationBonus3 = 1));
									bonusTotal = combinationBonus + combinationBonus2 + combinationBonus3;
								}
								// The pick is weighted by the bonuses. Example: weights 10, 0 and
								// 20 give a total of 30; picks 0 to 9 choose parameter 0, and 10
								// to 29 fall through to parameter 2. A chosen parameter already at
								// its limit (the one-time check) falls to the next branch, and if
								// none qualifies paramIndex stays -1.
								int pick = main.AppData.Random(bonusTotal);
								int paramIndex = -1;
								if (pick < combinationBonus && GetParam(0, _checkOneTime: true) < GetParamLimit(0))
								{
									paramIndex = 0;
									int equipTokutyouValue = GetEquipTokutyouValue(0);
									if (equipTokutyouValue > 0)
									{
										// Equipment with this trait adds 1 + Random(value) to the
										// gain.
										upValue = upValue + 1 + main.AppData.Random(equipTokutyouValue);
									}
									int combinationBonusCount = home_.GetCombinationBonusCount(4);
									// Each counted combination bonus adds a further 1 +
									// Random2(2).
									for (int j = 0; j < combinationBonusCount; j++)
									{
										upValue = upValue + 1 + main.AppData.Random2(2);
									}
								}
								else if (pick < combinationBonus + combinationBonus2 && GetParam(1, _checkOneTime: true) < GetParamLimit(1))
								{
									paramIndex = 1;
									int equipTokutyouValue2 = GetEquipTokutyouValue(1);
									if (equipTokutyouValue2 > 0)
									{
										upValue = upValue + 1 + main.AppData.Random(equipTokutyouValue2);
									}
									int combinationBonusCount2 = home_.GetCombinationBonusCount(5);
									for (int k = 0; k < combinationBonusCount2; k++)
									{
										upValue = upValue + 1 + main.AppData.Random2(2);
									}
								}
								else if (GetParam(2, _checkOneTime: true) < GetParamLimit(2))
								{
									paramIndex = 2;
									int equipTokutyouValue3 = GetEquipTokutyouValue(2);
									if (equipTokutyouValue3 > 0)
									{
										upValue = upValue + 1 + main.AppData.Random(equipTokutyouValue3);
									}
									int combinationBonusCount3 = home_.GetCombinationBonusCount(6);
									for (int l = 0; l < combinationBonusCount3; l++)
									{
										upValue = upValue + 1 + main.AppData.Random2(2);
									}
								}
								if (paramIndex != -1)
								{
									AddParamSub(paramIndex, upValue);
									apdat_.AddEffectHumanParaUp(effects_, 0, headOffY_, paramIndex, upValue, 0);
									apdat_.AddEffectComAnimation(effects_, 60, 0, headOffY_, 0);
									// SetItemKouka is reached only when the chosen parameter's
									// weight is above 1, which excludes the substituted value 1.
									if ((paramIndex == 0 && combinationBonus > 1) || (paramIndex == 1 && combinationBonus2 > 1) || (paramIndex == 2 && combinationBonus3 > 1))
									{
										SetItemKouka(paramIndex, upValue);
									}
									if (combinationBonus + combinationBonus2 + combinationBonus3 == 0 && combinationBonus4 == 0)
									{
										expRoll = expChance;
									}
								}
								// This event step runs whenever the roll succeeded, even if no
								// parameter could be raised.
								if (apdat_.CheckAlreadyEvent(126) && !apdat_.CheckAlreadyEvent(11))
								{
									apdat_.ExecEvent(123, null, null);
									apdat_.ExecEvent(11, null, null);
									apdat_.frmGame_.StartCatch(GetMapChip(), true);
								}
							}
							if (((frame_ < interval) || expBonusActive) && expRoll < expChance)
							{
								if (!visit_.hatake_.data_.IsLevelMax())
								{
									// Experience starts at half of parameter 0, with a floor of 3.
									// Example: parameter 20 gives 10. A job whose tokuiCategory_
									// matches then gives 10 + 5 + Random(5); another category
									// gives ClampMin(5, 1) + Random(3); a job with category -1
									// leaves the value unchanged.
									int exp = GetParam(0, _checkOneTime: true) / 2;
									if (exp < 3)
									{
										exp = 3;
									}
									if (GetJobData().tokuiCategory_ == visit_.hatake_.data_.category_)
									{
										exp = exp + exp / 2 + main.AppData.Random(exp / 2);
									}
									else if (GetJobData().tokuiCategory_ != -1)
									{
										exp = main.AppData.ClampMin(exp / 2, 1) + main.AppData.Random(exp / 3);
									}
									// Equipment traits 5, 6 and 7 each add a percentage, but only
									// on a hatake of category 0, 1 or 2 respectively.
									if (GetEquipTokutyouValue(5) > 0 && visit_.hatake_.data_.category_ == 0)
									{
										exp += exp * GetEquipTokutyouValue(5) / 100;
									}
									if (GetEquipTokutyouValue(6) > 0 && visit_.hatake_.data_.category_ == 1)
									{
										exp += exp * GetEquipTokutyouValue(6) / 100;
									}
									if (GetEquipTokutyouValue(7) > 0 && visit_.hatake_.data_.category_ == 2)
									{
										exp += exp * GetEquipTokutyouValue(7) / 100;
									}
									// The experience is stored at this human's map cell. That is
									// the same cell the ExistParamExp check reads, so no second
									// gain can land there until it is used.
									visit_.hatake_.AddParamExp(exp, 30, GetMapChip().xi_, GetMapChip().yi_);
								}
								// The first successful experience roll runs events 124 and 12.
								// Because event 12 unlocks paramChance, parameter gains become
								// possible only after this.
								if (!apdat_.CheckAlreadyEvent(12))
								{
									apdat_.ExecEvent(124, null, null);
									apdat_.ExecEvent(12, null, null);
									apdat_.frmGame_.StartCatch(GetMapChip(), true);
								}
							}
							// SetFukidashi shows only when both gain rolls missed their chances
							// and the third roll is under 40.
							if (paramRoll >= paramChance && expRoll >= expChance && fukidashiRoll < fukidashiChance && visitAnimeData != null && visitAnimeData.fukidashi_.Length > 0)
							{
								int fukidashiIndex = main.AppData.Random(visitAnimeData.fukidashi_.Length);
								SetFukidashi(visitAnimeData.fukidashi_[fukidashiIndex], fukidashiChance);
							}
						}
						// An exhausted human stops only on the last frame of an animation cycle,
						// so the work motion completes before the visit is cleared.
						if (GetStamina() <= 0 && frame_ % maxFrame == maxFrame - 1)
						{
							ClearVisit();
							if (!Action())
							{
								ReturnExit();
							}
						}
						else
						{
							int combinationBonus5 = home_.GetCombinationBonus(8);
							if (combinationBonus5 > 0)
							{
								// Bonus 8 slows stamina drain. Example: a bonus of 150 gives an
								// interval of 2, so one stamina is lost every other frame.
								int staminaInterval = 1 + combinationBonus5 / 100;
								if (frame_ % staminaInterval == 0)
								{
									SubStamina(1);
								}
							}
							else
							{
								SubStamina(1);
							}
							bool grown = false;
							// Hatake states 5 and 0 grow at a scaled rate; any other state
							// advances one frame per tick.
							if (visit_.hatake_.state_ == 5 || visit_.hatake_.state_ == 0)
							{
								int combinationBonus6 = visit_.hatake_.GetCombinationBonus(10);
								int equipBonus = 0;
								// The categories are exclusive, so at most one of these three
								// equipment bonuses applies.
								if (GetEquipTokutyouValue(8) > 0 && visit_.hatake_.data_.category_ == 0)
								{
									equipBonus = GetEquipTokutyouValue(8);
								}
								if (GetEquipTokutyouValue(9) > 0 && visit_.hatake_.data_.category_ == 1)
								{
									equipBonus = GetEquipTokutyouValue(9);
								}
								if (GetEquipTokutyouValue(10) > 0 && visit_.hatake_.data_.category_ == 2)
								{
									equipBonus = GetEquipTokutyouValue(10);
								}
								int jobBonus = 0;
								// A job that matches the category speeds growth by 30 percent; a
								// job with a different category slows it by 50.
								if (GetJobData().tokuiCategory_ == visit_.hatake_.data_.category_)
								{
									jobBonus = 30;
								}
								else if (GetJobData().tokuiCategory_ != -1)
								{
									jobBonus = -50;
								}
								// The difference of two scaled frame counts gives a fractional
								// rate using integers. Example: at 130 percent, frame 3 gives 3
								// then 5, so it adds 2; frame 4 gives 5 then 6, so it adds 1; on
								// average this is 1.3 per frame. The clamp keeps each step at
								// least 1, so a total under 100 still advances one per frame.
								int frameScaled = frame_ * (100 + combinationBonus6 + equipBonus + jobBonus) / 100;
								int nextFrameScaled = (frame_ + 1) * (100 + combinationBonus6 + equipBonus + jobBonus) / 100;
								int addFrame = nextFrameScaled - frameScaled;
								if (addFrame < 1)
								{
									addFrame = 1;
								}
								// AddFrame returns true when the crop finishes growing; the human
								// then moves to state 16.
								grown = visit_.hatake_.AddFrame(addFrame, visit_);
							}
							else
							{
								grown = visit_.hatake_.AddFrame(1, visit_);
							}
							if (grown)
							{
								ChangeState(16);
							}
						}
					}
					else
					{
						ReturnQueue(false);
					}
				}
				else if (state_ == 16)
				{
					// State 16 plays animation 168 from the shared resBody_, not from the
					// per-character body resource used in the work states.
					if (visit_ == null)
					{
						ReturnQueue(false);
					}
					else if (visit_.IsHatake() && visit_.GetHatakeData() != null)
					{
						int sebIndex = 168;
						if (frame_ < apdat_.resBody_.seb[sebIndex].GetMaxFrame())
						{
							// 40 frames before the animation ends, the effect is shown. If the
							// hatake is in state 5, the plot is marked with camera_.
							if (frame_ == apdat_.resBody_.seb[sebIndex].GetMaxFrame() - 40)
							{
								apdat_.AddEffectGameAnimation(effects_, 48, 16, headOffY_ + 5, 0);
								if (visit_.hatake_.state_ == 5)
								{
									visit_.camera_ = true;
									visit_.cameraHuman_ = null;
									// A vehicle's bonusSyuukaku_ also marks that many neighbouring
									// buildings of the same hatake. It steps through DIRECT3
									// offsets scaled by the model's width and height, and skips
									// cells that fail CheckSearchLot or are already marked.
									if (GetVehicle() != null && GetVehicle().bonusSyuukaku_ > 0)
									{
										int bonusCount = GetVehicle().bonusSyuukaku_;
										ChipModel model = visit_.GetModel();
										for (int dirIndex = 0; dirIndex < main.AppData.DIRECT3.Length; dirIndex++)
										{
											int targetX = visit_.xi_ + main.AppData.DIRECT3[dirIndex][0] * model.GetWidthNum();
											int targetY = visit_.yi_ + main.AppData.DIRECT3[dirIndex][1] * model.GetHeightNum();
											if (!map_.CheckSearchLot(targetX, targetY))
											{
												continue;
											}
											MapChip mapChip = map_.mapchips_[targetY][targetX];
											Building building = mapChip.GetBuilding();
											if (visit_.hatake_.buildings_.Contains(building) && !building.camera_)
											{
												building.camera_ = true;
												visit_.cameraHuman_ = null;
												bonusCount--;
											}
											if (bonusCount <= 0)
											{
												break;
											}
										}
									}
								}
							}
							// Event 9 runs once, after event 110, and only while no delayed events
							// are pending.
							if (apdat_.CheckAlreadyEvent(110) && !apdat_.CheckAlreadyEvent(9) && apdat_.delayEvents_.Size() == 0)
							{
								apdat_.ExecEvent(9, null, null);
								apdat_.frmGame_.StartCatch(this, true);
							}
						}
						else
						{
							// When the animation ends, the human goes back through ReturnQueue.
							ReturnQueue(false);
						}
					}
					else
					{
						ReturnQueue(false);
					}
				}
				else if (state_ == 10)
				{
					// The human waits while the visited building IsConstructing. When construction
					// ends, it detaches from the building's humans_ and picks a new action.
					if (visit_ == null)
					{
						ReturnQueue(false);
					}
					else if (!visit_.IsConstructing())
					{
						if (visit_ != null)
						{
							visit_.humans_.RemoveElement(this);
						}
						visit_ = null;
						visitTime_ = 0;
						if (!Action())
						{
							ReturnExit();
						}
					}
				}
				else if (state_ == 2 || state_ == STATE_VISIT_SYOUHIN)
				{
					// A shop visit. Losing visit_ drops held items and returns the human to the
					// queue.
					if (visit_ == null)
					{
						ClearSyouhin();
						ReturnQueue(false);
						visitTime_ = 0;
						if (!Action())
						{
							ReturnExit();
						}
					}
					else if (type_ == 2)
					{
						// A type_ 2 human stays only at a model of type 13. On the first tick it
						// waits 10 ticks for each human present; for example, 3 humans give 30.
						// The countdown pauses while GetWeather() is 2 or 4.
						if (visit_.GetModel().type_ == 13)
						{
							visitTime_++;
							if (visitTime_ == 1)
							{
								visitWait_ = visit_.humans_.Size() * 10;
							}
							if (apdat_.GetWeather() != 2 && apdat_.GetWeather() != 4)
							{
								visitWait_--;
								if (visitWait_ <= 0)
								{
									ClearVisit();
									if (!Action())
									{
										ReturnExit();
									}
								}
							}
						}
						else
						{
							ReturnQueue(false);
							visitTime_ = 0;
							if (!Action())
							{
								ReturnExit();
							}
						}
					}
					else
					{
						// The structure building at the visit position takes precedence over
						// visit_ when one exists.
						Building building = map_.GetStructBuilding(visit_.xi_, visit_.yi_);
						if (building == null)
						{
							building = visit_;
						}
						if (building.IsConstructing())
						{
							ClearVisit();
							if (!Action())
							{
								ReturnExit();
							}
						}
						else
						{
							ChipModel model = building.GetModel(_bTryMakingSyouhin: true);
							visitTime_++;
							// The stay lasts model.useTime_, or 60 if that is not set. Payment
							// happens 20 ticks before the end; for example, useTime 80 pays at
							// tick 60.
							int useTime = 60;
							if (model.useTime_ > 0)
							{
								useTime = model.useTime_;
							}
							int payTime = useTime - 20;
							VisitAnimeData visitAnimeData = null;
							if (model.visitAnime_.Length > 0)
							{
								// seed_ picks one of the model's visit animations, so the choice
								// is stable for this human.
								int animeIndex = seed_ % model.visitAnime_.Length;
								visitAnimeData = apdat_.visitAnimeData_[model.visitAnime_[animeIndex]];
							}
							// In STATE_VISIT_SYOUHIN, the first held item's own animation, when
							// set, overrides the model's animation.
							if (state_ == STATE_VISIT_SYOUHIN && syouhins_.Size() > 0 && syouhinState_ != 1)
							{
								SyouhinData firstSyouhin = syouhins_.ElementAt(0);
								if (firstSyouhin.visitAnime_ != -1)
								{
									visitAnimeData = apdat_.visitAnimeData_[firstSyouhin.visitAnime_];
								}
							}
							// SetFukidashi fires at 25 percent of the stay; for example, tick 15
							// of 60. It always fires when save_.ints[10] is nonzero, and otherwise
							// fires half the time.
							if (visitAnimeData != null && visitTime_ == useTime * 25 / 100 && (apdat_.save_.ints[10] != 0 || main.AppData.Random(2) == 0))
							{
								if (syouhins_.Size() > 0 && state_ == STATE_VISIT_SYOUHIN && syouhinState_ != 1 && visitAnimeData.fukidashi_.Length > 0)
								{
									int fukidashiIndex = main.AppData.Random(visitAnimeData.fukidashi_.Length);
									if (!model.Check(ChipModel.FLAG_EXPOSURE))
									{
										SetFukidashi(visitAnimeData.fukidashi_[fukidashiIndex], 30);
									}
									else
									{
										SetFukidashi(visitAnimeData.fukidashi_[fukidashiIndex], 30);
									}
								}
								else if (model.fukidashi_.Length > 0)
								{
									int fukidashiIndex = main.AppData.Random(model.fukidashi_.Length);
									if (!model.Check(ChipModel.FLAG_EXPOSURE))
									{
										SetFukidashi(model.fukidashi_[fukidashiIndex], 30);
									}
									else
									{
										SetFukidashi(model.fukidashi_[fukidashiIndex], 30);
									}
								}
								else if (visitAnimeData.fukidashi_.Length > 0)
								{
									int fukidashiIndex = main.AppData.Random(visitAnimeData.fukidashi_.Length);
									if (!model.Check(ChipModel.FLAG_EXPOSURE))
									{
										SetFukidashi(visitAnimeData.fukidashi_[fukidashiIndex], 30);
									}
									else
									{
										SetFukidashi(visitAnimeData.fukidashi_[fukidashiIndex], 30);
									}
								}
							}
							if (visitTime_ == payTime)
							{
								// A FLAG_SHINSAIN human adds votes from the contest instead of
								// paying.
								if (BitUtil.Check(flag_, FLAG_SHINSAIN))
								{
									if (apdat_.contest_ != null)
									{
										int randomTouhyousuu = apdat_.contest_.GetRandomTouhyousuu(searchCount_);
										AddParameterTouhyou(randomTouhyousuu, 0);
									}
								}
								else
								{
									int kounyuusuu = 1;
									if (type_ == 1)
									{
										// A type_ 1 human buys kounyuusuu items from
										// visit_.syouhin_. Each purchase starts at a random offset
										// and wraps around the list, and buying stops once
										// syouhins_ holds kounyuusuu entries, counting items
										// already held.
										kounyuusuu = RandomKounyuusuu(visit_);
										if (visit_.syouhin_.Size() > 0)
										{
											int syouhinCount = visit_.syouhin_.Size();
											int[] first = visit_.syouhin_.FirstElement();
											SyouhinData defaultSyouhin = apdat_.syouhinData_[first[0]];
											for (int n = 0; n < kounyuusuu; n++)
											{
												int offset = main.AppData.Random(syouhinCount);
												for (int j = 0; j < syouhinCount; j++)
												{
													int index = (j + offset) % syouhinCount;
													int[] entry = visit_.syouhin_.ElementAt(index);
													SyouhinData syouhinData = apdat_.syouhinData_[entry[0]];
													// The substitution only changes the visitAnime_ test
													// below; the element that gets added is still the
													// one from this entry.
													if (syouhinData.GetParamChip(0) <= 0)
													{
														syouhinData = defaultSyouhin;
													}
													// An item with its own animation goes to the front
													// of a non-empty list, so ElementAt(0) finds it when
													// the animation is chosen.
													if (syouhinData.visitAnime_ != -1 && syouhins_.Size() > 0)
													{
														syouhins_.InsertElementAt(apdat_.syouhinData_[entry[0]], 0);
													}
													else
													{
														syouhins_.AddElement(apdat_.syouhinData_[entry[0]]);
													}
													if (syouhins_.Size() >= kounyuusuu)
													{
														break;
													}
												}
												if (syouhins_.Size() >= kounyuusuu)
												{
													break;
												}
											}
										}
										// Event 30 runs the first time more than one item is
										// bought at a sales facility, and only while no delayed
										// events are pending.
										if (kounyuusuu > 1 && apdat_.delayEvents_.Size() == 0 && !apdat_.CheckAlreadyEvent(30) && model.IsHanbaiShisetsu())
										{
											apdat_.ExecEvent(30, null, null);
											apdat_.frmGame_.StartCatch(this, true);
										}
									}
									int wait = 0;
									// PayEarnings returns a wait that can lengthen the stay.
									// Example: useTime 60, payment at 40 and a wait of 30 give
									// visitWait_ 10, so the human leaves at tick 70.
									wait = ((state_ == STATE_VISIT_SYOUHIN) ? PayEarnings(building, model, null, kounyuusuu) : PayEarnings(building, model, syouhins_, kounyuusuu));
									if (visitTime_ + wait > useTime)
									{
										visitWait_ = visitTime_ + wait - useTime;
									}
								}
							}
							// The human stays until visitTime_ reaches useTime + visitWait_.
							if (visitTime_ < useTime + visitWait_)
							{
								return;
							}
							if (state_ == STATE_VISIT_SYOUHIN)
							{
								// In syouhinState_ 1, the held list is replaced by the building's
								// first item.
								if (syouhinState_ == 1)
								{
									ClearSyouhin();
									if (visit_.syouhin_.Size() > 0)
									{
										syouhins_.AddElement(apdat_.syouhinData_[visit_.syouhin_.FirstElement()[0]]);
									}
								}
								else if (visitAnimeData != null)
								{
									// Animation flag 8 sets syouhinState_ 2 and flag 2 sets 1. The
									// new state is copied to every group child so the group stays
									// in step; otherwise the items are cleared.
									if (visitAnimeData.Check(8))
									{
										syouhinState_ = 2;
										if (groupChildren_ != null)
										{
											for (int i = 0; i < groupChildren_.Size(); i++)
											{
												Human child = groupChildren_.ElementAt(i);
												child.syouhinState_ = 2;
											}
										}
									}
									else if (visitAnimeData.Check(2))
									{
										syouhinState_ = 1;
										if (groupChildren_ != null)
										{
											for (int i = 0; i < groupChildren_.Size(); i++)
											{
												Human child = groupChildren_.ElementAt(i);
												child.syouhinState_ = 1;
											}
										}
									}
									else
									{
										ClearSyouhin();
									}
								}
								else
								{
									ClearSyouhin();
								}
							}
							if (type_ == 0)
							{
								// A type_ 0 human is drained by its full stamina limit when the
								// visit ends.
								SubStamina(GetStaminaLimit());
							}
							else if (!BitUtil.Check(flag_, FLAG_SHINSAIN) && type_ == 1)
							{
								// A customer's satisfaction gets the extra argument 15 only while
								// searchCount_ is below searchLimit_.
								int manzokudo = RandomManzokudo(visit_);
								if (manzokudo > 0)
								{
									AddParameterSatisfaction(manzokudo, (searchCount_ < searchLimit_) ? 15 : 0, (int)x_, (int)y_);
								}
							}
							// A group leader drops its items before leaving.
							if (groupType_ == 2 && groupChildren_ != null)
							{
								ClearSyouhin();
							}
							ClearVisit();
							if (!Action())
							{
								ReturnExit();
							}
						}
					}
				}
				else if (state_ == 4)
				{
					// Rest restores stamina at a rate scaled by bonus 7 and equipment trait 3,
					// using the same frame-difference method. Example: 120 percent gives +1 or +2
					// per frame, averaging 1.2.
					int combinationBonus7 = home_.GetCombinationBonus(7);
					int equipTokutyouValue4 = GetEquipTokutyouValue(3);
					int frameScaled = frame_ * (100 + combinationBonus7 + equipTokutyouValue4) / 100;
					int nextFrameScaled = (frame_ + 1) * (100 + combinationBonus7 + equipTokutyouValue4) / 100;
					int amount = nextFrameScaled - frameScaled;
					if (amount < 1)
					{
						amount = 1;
					}
					AddStamina(amount);
					if (GetStamina() >= GetStaminaLimit())
					{
						ClearVisit();
						if (!Action())
						{
							ReturnExit();
						}
					}
				}
				else if (state_ == STATE_SOUBI_SAKUSEI)
				{
					// Without an item id, the human rests in state 4 instead.
					if (soubi_kaihtasu_id_ == -1)
					{
						ChangeState(4);
					}
					else if (frame_ >= apdat_.equipData_[soubi_kaihtasu_id_].GetMakingFrame(soubi_zairyou_))
					{
						// Once the making time for the chosen materials has passed, SubForm 41 is
						// pushed with the item id and this human.
						SubForm subForm = new SubForm(41);
						subForm.value1_ = soubi_kaihtasu_id_;
						subForm.human_ = this;
						FormManager.GetInstance().Push(subForm);
					}
				}
				else if (state_ == 5 || state_ == STATE_HATAKE_NAGAMERU)
				{
					// State 5 uses animation 7 for 60 ticks; STATE_HATAKE_NAGAMERU uses animation
					// 8 for 100.
					visitTime_++;
					int duration = 60;
					VisitAnimeData visitAnimeData = apdat_.visitAnimeData_[7];
					if (state_ == STATE_HATAKE_NAGAMERU)
					{
						duration = 100;
						visitAnimeData = apdat_.visitAnimeData_[8];
					}
					else if (state_ == STATE_CAMERA)
					{
						visitAnimeData = apdat_.visitAnimeData_[9];
						duration = apdat_.resBody_.seb[visitAnimeData.sebHuman_].GetMaxFrame();
					}
					if (visitTime_ == 10 && (apdat_.save_.ints[10] != 0 || main.AppData.Random(2) == 0))
					{
						int fukidashiIndex = main.AppData.Random(visitAnimeData.fukidashi_.Length);
						SetFukidashi(visitAnimeData.fukidashi_[fukidashiIndex], 30);
					}
					// Example with duration 60: at tick 20 (duration - 40) a plot icon may show,
					// and at tick 40 (duration - 20) payment happens. A judge adds votes only at
					// duration - 20.
					if (visitTime_ == duration - 20 || visitTime_ == duration - 40)
					{
						if (BitUtil.Check(flag_, FLAG_SHINSAIN))
						{
							if (visitTime_ == duration - 20 && apdat_.contest_ != null)
							{
								int randomTouhyousuu = apdat_.contest_.GetRandomTouhyousuu(searchCount_);
								AddParameterTouhyou(randomTouhyousuu, 0);
							}
						}
						else
						{
							MapChip mapChip = GetMapChip();
							if (mapChip != null)
							{
								// The building checked is the one on the cell ahead, in direction
								// DIRECT1[dir_].
								int frontX = mapChip.xi_ + main.AppData.DIRECT1[dir_][0];
								int frontY = mapChip.yi_ + main.AppData.DIRECT1[dir_][1];
								if (map_.CheckLot(frontX, frontY) && type_ == 1)
								{
									MapChip frontChip = map_.mapchips_[frontY][frontX];
									if (frontChip.GetBuilding() != null && frontChip.GetModel().type_ == 4)
									{
										if (visitTime_ == duration - 20)
										{
											int count = 1;
											int wait = 0;
											if (groupChildren_ != null)
											{
												// The payment covers the human plus every group
												// child.
												count += groupChildren_.Size();
											}
											wait = PayEarnings(frontChip.GetBuilding(), frontChip.GetModel(), null, count);
											if (visitTime_ + wait > duration)
											{
												visitWait_ = visitTime_ + wait - duration;
											}
										}
										else if (frontChip.GetBuilding().hatake_ != null && frontChip.GetBuilding().hatake_.data_ != null && frontChip.GetBuilding().hatake_.state_ == 5)
										{
											apdat_.AddEffectHatakeIcon(effects_, 0, headOffY_, frontChip.GetBuilding().hatake_.data_.id_, 0);
										}
									}
								}
							}
						}
					}
					// A judge is held at duration while addParameterFrame_ is positive, so it
					// cannot leave before that finishes.
					if (BitUtil.Check(flag_, FLAG_SHINSAIN) && visitTime_ > duration && addParameterFrame_ > 0)
					{
						visitTime_ = duration;
					}
					// Unlike the shop visit, this branch ends only once visitTime_ exceeds
					// duration + visitWait_.
					if (visitTime_ <= duration + visitWait_)
					{
						return;
					}
					if (!BitUtil.Check(flag_, FLAG_SHINSAIN) && type_ == 1 && visit_ != null)
					{
						int manzokudo = RandomManzokudo(visit_);
						if (manzokudo > 0)
						{
							AddParameterSatisfaction(manzokudo, (searchCount_ < searchLimit_) ? 15 : 0, (int)x_, (int)y_);
						}
					}
					if (visit_ != null)
					{
						visit_.humans_.RemoveElement(this);
					}
					visit_ = null;
					visitTime_ = 0;
					if (!Action())
					{
						ReturnExit();
					}
				}
				else if (state_ == STATE_CAMERA)
				{
					visitTime_++;
					// Event 127 runs on the first tick of a photo, only after event 9 and while no
					// delayed events are pending.
					if (cameraBuilding_ != null && apdat_.CheckAlreadyEvent(9) && !apdat_.CheckAlreadyEvent(127) && apdat_.delayEvents_.Size() == 0 && visitTime_ == 1)
					{
						apdat_.ExecEvent(127, null, null);
						apdat_.frmGame_.StartCatch(this, true);
					}
					int duration = 60;
					VisitAnimeData visitAnimeData = apdat_.visitAnimeData_[9];
					// The stay lasts exactly one play of animation 9's human motion.
					duration = apdat_.resBody_.seb[visitAnimeData.sebHuman_].GetMaxFrame();
					if (visitTime_ == 10 && (apdat_.save_.ints[10] != 0 || main.AppData.Random(2) == 0))
					{
						int fukidashiIndex = main.AppData.Random(visitAnimeData.fukidashi_.Length);
						SetFukidashi(visitAnimeData.fukidashi_[fukidashiIndex], 30);
					}
					if (visitTime_ == duration - 20 && BitUtil.Check(flag_, FLAG_SHINSAIN) && apdat_.contest_ != null)
					{
						int randomTouhyousuu = apdat_.contest_.GetRandomTouhyousuu(searchCount_);
						AddParameterTouhyou(randomTouhyousuu, 0);
					}
					// A judge drops the photo target at once. Otherwise, at tick 20 the building
					// is released and the camera effect flies from this human's head to the plot.
					if (cameraBuilding_ != null)
					{
						if (BitUtil.Check(flag_, FLAG_SHINSAIN))
						{
							cameraBuilding_ = null;
						}
						else if (visitTime_ == 20)
						{
							cameraBuilding_.camera_ = false;
							cameraBuilding_.cameraHuman_ = null;
							int fromX = headCenterX_;
							int fromY = headTopY_ + 10;
							int toX = cameraBuilding_.GetMapChip().GetDrawX();
							int toY = cameraBuilding_.GetMapChip().GetDrawY();
							// For a plot whose data type_ is 2 and that has a resident, the effect
							// aims at the resident, offset by -24 and +12.
							if (cameraBuilding_.hatake_.data_.type_ == 2 && cameraBuilding_.resident_ != null)
							{
								toX = (int)cameraBuilding_.resident_.x_ - 24;
								toY = (int)cameraBuilding_.resident_.y_ + 12;
							}
							apdat_.AddEffectHatakeCamera(apdat_.effect_, toX, toY, fromX, fromY, cameraBuilding_.hatake_.data_.id_, 0);
						}
						else if (visitTime_ == 40)
						{
							// The photo count is 1 + Random(customerParam + 1), plus 1 +
							// Random(children) for a group; FLAG_AURA doubles it and it is capped
							// at 9. Example: a first roll giving 3, plus 2 from a group, gives 5,
							// which aura doubles to 10 and the cap reduces to 9.
							CharaCategoryData charaCategory = character.GetCharaCategory();
							int customerParam = charaCategory.GetCustomerParam(0);
							int syashin = 1 + main.AppData.Random(customerParam + 1);
							if (groupChildren_ != null)
							{
								syashin += 1 + main.AppData.Random(groupChildren_.Size());
							}
							if (BitUtil.Check(flag_, FLAG_AURA))
							{
								syashin *= 2;
							}
							if (syashin > 9)
							{
								syashin = 9;
							}
							apdat_.AddEffectGetSyashin(effects_, 0, headOffY_, cameraBuilding_.hatake_.data_.type_, syashin, 4);
							apdat_.AddEffectComAnimation(effects_, 60, 0, headOffY_, 0);
							// The photos are added to stock keyed by the plot data's type_.
							apdat_.AddZaiko(cameraBuilding_.hatake_.data_.type_, syashin);
							cameraBuilding_ = null;
						}
					}
					if (BitUtil.Check(flag_, FLAG_SHINSAIN) && visitTime_ > duration && addParameterFrame_ > 0)
					{
						visitTime_ = duration;
					}
					if (visitTime_ <= duration + visitWait_)
					{
						return;
					}
					if (!BitUtil.Check(flag_, FLAG_SHINSAIN) && type_ == 1)
					{
						if (visit_ != null)
						{
							int manzokudo = RandomManzokudo(visit_);
							if (manzokudo > 0)
							{
								AddParameterSatisfaction(manzokudo, (searchCount_ < searchLimit_) ? 15 : 0, (int)x_, (int)y_);
							}
						}
						// Event 128 follows once event 127 has happened, after a non-judge
						// customer finishes a photo.
						if (!apdat_.CheckAlreadyEvent(128) && apdat_.CheckAlreadyEvent(127))
						{
							apdat_.ExecEvent(128, null, null);
							apdat_.frmGame_.StartCatch(this, true);
						}
					}
					if (visit_ != null)
					{
						visit_.humans_.RemoveElement(this);
					}
					visit_ = null;
					visitTime_ = 0;
					if (!Action())
					{
						ReturnExit();
					}
				}
				else if (state_ == STATE_AOMUKE || state_ == 32)
				{
					// An 80-tick pause that uses animation 10, or animation 11 in state 32.
					visitTime_++;
					int duration = 80;
					VisitAnimeData visitAnimeData = apdat_.visitAnimeData_[10];
					if (state_ == 32)
					{
						visitAnimeData = apdat_.visitAnimeData_[11];
					}
					if (visitTime_ == 10 && (apdat_.save_.ints[10] != 0 || main.AppData.Random(2) == 0))
					{
						int fukidashiIndex = main.AppData.Random(visitAnimeData.fukidashi_.Length);
						SetFukidashi(visitAnimeData.fukidashi_[fukidashiIndex], 40);
					}
					if (visitTime_ == duration - 20 && BitUtil.Check(flag_, FLAG_SHINSAIN) && apdat_.contest_ != null)
					{
						int randomTouhyousuu = apdat_.contest_.GetRandomTouhyousuu(searchCount_);
						AddParameterTouhyou(randomTouhyousuu, 0);
					}
					// After the pause, the human detaches and clears its queue and visit. It then
					// turns to the neighbour cell in direction DIRECT4_DIR[dir_] and heads for
					// cell position 4 of that cell.
					if (visitTime_ > duration)
					{
						if (visit_ != null)
						{
							visit_.humans_.RemoveElement(this);
						}
						visit_ = null;
						visitTime_ = 0;
						ClearQueue();
						ClearVisit();
						MapChip mapChip = GetMapChip();
						int backDir = main.AppData.DIRECT4_DIR[dir_];
						int backX = mapChip.xi_ + main.AppData.DIRECT1[backDir][0];
						int backY = mapChip.yi_ + main.AppData.DIRECT1[backDir][1];
						MapChip backChip = mapChip.map_.mapchips_[backY][backX];
						int[] cellPos = backChip.GetCellPos(4);
						// The state is reset to 0 before the move command is added.
						ChangeState(0);
						AddCommandMove(cellPos[0], cellPos[1], 0);
					}
				}
			}
		}
	}
}
