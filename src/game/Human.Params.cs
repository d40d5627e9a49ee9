/*
 * Holds the per-person logic for a Human: the stat block (param0_–param3_ plus equipment and home
 * bonuses, capped by the job's limits), the random rolls made when the person uses a building,
 * drawing the head, and leaving the game. Stat changes go through AddParam, SetParam and
 * AddParamSub, and reads go through GetParam, so every read is clamped to GetParamLimit from the
 * current JobData. Several methods branch on type_: 0 and 1 share most rules, while 2 stands for a
 * group head whose groupChildren_ follow its flag and removal changes. SetItemKouka links the
 * home's combinations to AppData item records that Dismissal later removes for type 0.
 */
namespace game {
    using System;
    using data;
    using java.util;
    using kairo.unity.ui;
    using kairo.unity.util;
    using main;
    using surface;
    public partial class Human {
        /// <summary>
        /// Clips drawing to rows 0..y, then draws the character with its base at y + 12 + character
        /// height, so only the part that reaches above y stays visible. The pose is 8 + dir.
        /// PushImageClip and PopImageClip must stay paired or later drawing stays clipped.
        /// </summary>
        public void DrawHumanHead(Graphics g, int x, int y, int dir, int eye) {
            int pose = 8 + dir;
            g.PushImageClip(0F, 0F, GameView.GetInstance().GetGameWidth(), y);
            apdat_.DrawCharacter(g, characterIndex_, x, y + 12 + GetCharacter().height_, pose, 0, 0, GetClothBody(), GetClothAccessory1(), GetClothAccessory2(), eye, -1, 100, null, false, null, null);
            g.PopImageClip();
        }

        /// <summary>
        /// Returns null when characterIndex_ is -1; callers such as GetClothBody and the Random*
        /// rolls dereference the result directly.
        /// </summary>
        public Character GetCharacter() {
            if (characterIndex_ == -1) {
                return null;
            }
            return apdat_.characters_[characterIndex_];
        }

        public string GetName() {
            return name_;
        }

        public int GetSatisfactionValue(Building building) {
            return 1;
        }

        /// <summary>
        /// The order matters: the home link is cut on both sides first, then visit, queue and
        /// script state are cleared before flag_ is replaced outright by 32, dropping every other
        /// bit. Type 2 removes its children from last to first and then itself; every other type
        /// goes through ReturnExit.
        /// </summary>
        public void Dismissal() {
            if (home_ != null) {
                home_.SetResident(null);
                home_ = null;
            }
            ClearVisit();
            ClearQueue();
            ClearScript();
            flag_ = 32;
            if (effects_ != null) {
                effects_.RemoveAllElements();
            }
            if (type_ == 0) {
                apdat_.RemoveItemKoukaRecord(this);
            }
            if (type_ == 2) {
                if (groupChildren_ != null) {
                    for (int i = groupChildren_.Size() - 1; i >= 0; i--) {
                        Human child = groupChildren_.ElementAt(i);
                        child.RemoveHuman();
                    }
                }
                RemoveHuman();
            }
            else {
                ReturnExit();
            }
        }

        /// <summary>
        /// Type 1 gets 99 and type 2 gets 5; everyone else uses GetParam(3) with equipment, raised
        /// to at least 1 so a zero stat still allows movement.
        /// </summary>
        public int GetWalkRange() {
            if (type_ == 1) {
                return 99;
            }
            if (type_ == 2) {
                return 5;
            }
            int range = GetParam(3, true);
            if (range < 1) {
                range = 1;
            }
            return range;
        }

        public bool IsRideVehicle() {
            return GetVehicle() != null && BitUtil.Check(flag_, 256);
        }

        public bool IsHaveVehicle() {
            return GetVehicle() != null && vehicleBuilding_ != null;
        }

        public VehicleData GetVehicle() {
            return vehicle_;
        }

        /// <summary>
        /// Converts the pixel position to a cell and bounds-checks it with CheckLot; mapchips_ is
        /// indexed by row first, then column, so cell[1] comes before cell[0].
        /// </summary>
        public MapChip GetMapChip() {
            int[] cell = map_.GetCellLocation(x_, y_);
            if (map_.CheckLot(cell[0], cell[1])) {
                return map_.mapchips_[cell[1]][cell[0]];
            }
            return null;
        }

        public int GetClothBody() {
            return GetCharacter().body_;
        }

        public int GetClothAccessory1() {
            if (accessory_ != -1) {
                return apdat_.boushiData_[accessory_].imgId_;
            }
            return -1;
        }

        public int GetClothAccessory2() {
            return -1;
        }

        public int[] GetCellLocation() {
            return map_.GetCellLocation(x_, y_);
        }

        /// <summary>
        /// Returns the shared _get_on_pos array, so each call overwrites what the previous caller
        /// received. If the vehicle passes Check(12), the current position is used; otherwise the
        /// first script command of kind 0 or 1 supplies the target in command[1] and command[2],
        /// falling back to the current position.
        /// </summary>
        public int[] GetGetOnPos() {
            if (GetVehicle() != null && GetVehicle().Check(12)) {
                _get_on_pos[0] = (int)x_;
                _get_on_pos[1] = (int)y_;
                return _get_on_pos;
            }
            _get_on_pos[0] = (int)x_;
            _get_on_pos[1] = (int)y_;
            for (int i = 0; i < script_.Size(); i++) {
                int[] command = (int[])script_.ElementAt(i);
                if (command[0] == 0 || command[0] == 1) {
                    _get_on_pos[0] = command[1];
                    _get_on_pos[1] = command[2];
                    break;
                }
            }
            return _get_on_pos;
        }

        /// <summary>
        /// Only the upper cap from GetParamLimit is applied here; unlike SetParam, no lower bound
        /// of 0 is enforced. p outside 0..2 is ignored.
        /// </summary>
        public void AddParam(int p, int add) {
            if (p == 0) {
                param0_ = AppData.ClampMax(param0_ + add, GetParamLimit(p));
            }
            else if (p == 1) {
                param1_ = AppData.ClampMax(param1_ + add, GetParamLimit(p));
            }
            else if (p == 2) {
                param2_ = AppData.ClampMax(param2_ + add, GetParamLimit(p));
            }
        }

        /// <summary>
        /// Clamps into 0..limit, e.g. a limit of 50 turns 70 into 50 and -3 into 0.
        /// </summary>
        public void SetParam(int p, int value) {
            if (p == 0) {
                param0_ = AppData.Clamp(value, 0, GetParamLimit(p));
            }
            else if (p == 1) {
                param1_ = AppData.Clamp(value, 0, GetParamLimit(p));
            }
            else if (p == 2) {
                param2_ = AppData.Clamp(value, 0, GetParamLimit(p));
            }
        }

        /// <summary>
        /// Accumulates fractional gains in tenths and carries whole units into AddParam. Example:
        /// paramSub0_ 7 plus 15 gives 22, so AddParam(0, 2) runs and 2 remains. Negative amounts
        /// never trigger a carry.
        /// </summary>
        public void AddParamSub(int p, int add) {
            if (p == 0) {
                paramSub0_ += add;
                if (paramSub0_ >= 10) {
                    AddParam(p, paramSub0_ / 10);
                    paramSub0_ %= 10;
                }
            }
            else if (p == 1) {
                paramSub1_ += add;
                if (paramSub1_ >= 10) {
                    AddParam(p, paramSub1_ / 10);
                    paramSub1_ %= 10;
                }
            }
            else if (p == 2) {
                paramSub2_ += add;
                if (paramSub2_ >= 10) {
                    AddParam(p, paramSub2_ / 10);
                    paramSub2_ %= 10;
                }
            }
        }

        /// <summary>
        /// Sums the base value, then the equipment bonuses when _checkOneTime is set. For type 0
        /// and p 4 it also adds the home's combination bonus 10 and the equipment tokutyou 4 value.
        /// The total is clamped to 0..GetParamLimit(p), e.g. base 30 plus equipment 25 with a limit
        /// of 50 returns 50.
        /// </summary>
        public int GetParam(int p, bool _checkOneTime = true) {
            int value = 0;
            if (p == 0) {
                value += param0_;
            }
            else if (p == 1) {
                value += param1_;
            }
            else if (p == 2) {
                value += param2_;
            }
            else if (p == 3) {
                value += param3_;
            }
            if (_checkOneTime) {
                for (int i = 0; i < equip_.Length; i++) {
                    if (equip_[i] != null) {
                        value += equip_[i].GetParam(p);
                    }
                }
            }
            if (type_ == 0 && home_ != null && p == 4) {
                value += home_.GetCombinationBonus(10);
            }
            if (type_ == 0 && p == 4) {
                value += GetEquipTokutyouValue(4);
            }
            return value = AppData.Clamp(value, 0, GetParamLimit(p));
        }

        public int GetParamLimit(int p) {
            return GetJobData().GetMaxParam(jobRank_, p);
        }

        /// <summary>
        /// An r of 1 gives 24, an r of 2 gives 26, and any other value gives 25.
        /// </summary>
        public int GetRandomDoubutsuState() {
            int r = AppData.Random(3);
            if (r == 1) {
                return 24;
            }
            if (r == 2) {
                return 26;
            }
            return 25;
        }

        public JobData GetJobData() {
            if (job_ == -1) {
                return null;
            }
            return apdat_.jobData_[job_];
        }

        /// <summary>
        /// Makes at most 10 random draws from customers_, possibly the same one twice, and returns
        /// the first that meets all conditions, including being within 240 horizontally and 115
        /// vertically of (x, y). Returns null if no draw qualifies.
        /// </summary>
        public Human GeNearRandomHuman(float x, float y) {
            for (int i = 0; i < 10; i++) {
                int index = AppData.Random(apdat_.customers_.Size());
                Human human = apdat_.customers_.ElementAt(index);
                if (human.type_ != 2 && !BitUtil.Check(human.flag_, 8) && !BitUtil.Check(human.flag_, 32) && human.groupType_ == 0 && GetVehicle() == null && (human.state_ == 0 || human.state_ == 31 || human.state_ == 32) && human.frame_ >= 20 && (float)Math.Abs(x - human.x_) <= 240F && (float)Math.Abs(y - human.y_) <= 115F) {
                    return human;
                }
            }
            return null;
        }

        public int GetSalary() {
            return salary_;
        }

        /// <summary>
        /// At a building where IsHanbaiShisetsu holds, the count starts at 1 plus the building's
        /// kouka 0. It gains 1 + Random(p) with a chance of p*10 percent, where p is the category's
        /// customer param 2. A count still at 1 gets a 75 percent chance of +1. The count is then
        /// capped at the goods count + 1 + Random(3). Group children add one each; flag bit 65536
        /// doubles the count at such a building, with a minimum of 4. The final result never
        /// exceeds 20.
        /// </summary>
        public int RandomKounyuusuu(Building building) {
            Character character = GetCharacter();
            CharaCategoryData charaCategory = character.GetCharaCategory();
            int count = 1;
            if (building.GetModel().IsHanbaiShisetsu()) {
                int syouhinKouka = building.GetSyouhinKouka(0);
                count += syouhinKouka;
                int customerParam = charaCategory.GetCustomerParam(2);
                if (AppData.Random(100) < customerParam * 10) {
                    count += 1 + AppData.Random(customerParam);
                }
                if (count == 1) {
                    count += (AppData.Random(100) < 75) ? 1 : 0;
                }
                count = AppData.ClampMax(count, building.syouhin_.Size() + 1 + AppData.Random(3));
            }
            else if (syouhins_ != null && syouhins_.Size() > 0) {
                count += AppData.Random(2) + AppData.Random(syouhins_.Size()) / 2;
            }
            if (groupChildren_ != null) {
                count += groupChildren_.Size();
            }
            if (BitUtil.Check(flag_, 65536) && building.GetModel().IsHanbaiShisetsu()) {
                count *= 2;
                if (count < 4) {
                    count = 4;
                }
            }
            if (count > 20) {
                count = 20;
            }
            return count;
        }

        /// <summary>
        /// Buildings with hatake_ always give 0. Otherwise, with a building param of 10, the base
        /// roll is 5 + Random(6). The building's kouka for 1 + gender and for bunrui + 3 are added,
        /// along with combination bonus 11. The result is at least 1 and is doubled under flag bit
        /// 65536.
        /// </summary>
        public int RandomManzokudo(Building building) {
            if (building.hatake_ != null) {
                return 0;
            }
            int baseParam = building.GetParam(3, true);
            if (baseParam <= 0) {
                baseParam = 1;
            }
            int manzokudo = baseParam / 2 + AppData.Random(baseParam / 2 + 1);
            int genderKoukaType = 1 + GetCharacter().gender_;
            int syouhinKouka = building.GetSyouhinKouka(genderKoukaType);
            int bunruiKoukaType = GetCharacter().GetCharaCategory().bunrui_ + 3;
            syouhinKouka += building.GetSyouhinKouka(bunruiKoukaType);
            int combinationBonus = building.GetCombinationBonus(11);
            manzokudo += syouhinKouka + combinationBonus;
            if (manzokudo < 1) {
                manzokudo = 1;
            }
            if (BitUtil.Check(flag_, 65536)) {
                manzokudo *= 2;
            }
            return manzokudo;
        }

        /// <summary>
        /// Rolls 2 + Random(2), doubled when flag bit 65536 is set.
        /// </summary>
        public int RandomSearchLimit() {
            Character character = GetCharacter();
            CharaCategoryData charaCategory = character.GetCharaCategory();
            int limit = 2 + AppData.Random(2);
            if (BitUtil.Check(flag_, 65536)) {
                limit *= 2;
            }
            return limit;
        }

        /// <summary>
        /// Adds only positive per-equipment values, so an item with a negative value does not lower
        /// the total.
        /// </summary>
        public int GetEquipTokutyouValue(int tokutyou) {
            int total = 0;
            for (int i = 0; i < equip_.Length; i++) {
                if (equip_[i] != null && equip_[i].equipData_.GetTokutyouValue(tokutyou) > 0) {
                    total += equip_[i].equipData_.GetTokutyouValue(tokutyou);
                }
            }
            return total;
        }

        /// <summary>
        /// Maps param 0, 1 and 2 to chip param types 4, 5 and 6 and counts the home combinations of
        /// that type. It uses itemKoukaIndex_ modulo that count to pick one, so successive calls
        /// rotate through them; with 3 matches, index 4 picks the second. entry[0] selects the
        /// CombinationData, and entry[2] and entry[3] give the column and row of its building. The
        /// item is the first whose chip_ matches chips_[0][1].
        /// </summary>
        public void SetItemKouka(int param, int value) {
            if (home_ == null) {
                return;
            }
            int paramType = -1;
            if (param == 0) {
                paramType = 4;
            }
            if (param == 1) {
                paramType = 5;
            }
            if (param == 2) {
                paramType = 6;
            }
            if (paramType == -1) {
                return;
            }
            int count = 0;
            for (int i = 0; i < home_.combinations_.Size(); i++) {
                int[] entry = home_.combinations_.ElementAt(i);
                CombinationData combinationData = apdat_.combinationData_[entry[0]];
                if (combinationData.chipParamType_ != paramType) {
                    continue;
                }
                count++;
            }
            if (count == 0) {
                return;
            }
            int target = itemKoukaIndex_ % count;
            int index = 0;
            Building building = null;
            CombinationData combinationData2 = null;
            for (int j = 0; j < home_.combinations_.Size(); j++) {
                int[] entry = home_.combinations_.ElementAt(j);
                CombinationData combinationData3 = apdat_.combinationData_[entry[0]];
                if (combinationData3.chipParamType_ != paramType) {
                    continue;
                }
                building = map_.mapchips_[entry[3]][entry[2]].GetBuilding();
                combinationData2 = combinationData3;
                if (index == target) {
                    break;
                }
                index++;
            }
            ItemData itemData = null;
            for (int k = 0; k < apdat_.itemData_.Length; k++) {
                if (apdat_.itemData_[k] != null && apdat_.itemData_[k].chip_ == combinationData2.chips_[0][1]) {
                    itemData = apdat_.itemData_[k];
                    break;
                }
            }
            apdat_.AddItemKouka(itemData, building, this, param, value);
            // Keeping the index below int.MaxValue avoids an overflow to a negative value, which
            // would break the modulo pick above.
            itemKoukaIndex_ = (itemKoukaIndex_ + 1) % int.MaxValue;
        }

        /// <summary>
        /// Only types 0 and 1 are affected. Weather 2 or 4 sets bit 524288 and any other weather
        /// clears it. Group children are updated only when the leader's bit actually changes, so a
        /// child's own bit is not rechecked on each call.
        /// </summary>
        public void UpdateKasa() {
            if (type_ == 1 || type_ == 0) {
                int weather = apdat_.GetWeather();
                if (weather == 2 || weather == 4) {
                    if (!BitUtil.Check(flag_, 524288)) {
                        flag_ = BitUtil.On(flag_, 524288);
                        if (groupChildren_ != null) {
                            for (int i = 0; i < groupChildren_.Size(); i++) {
                                Human human = groupChildren_.ElementAt(i);
                                human.flag_ = BitUtil.On(human.flag_, 524288);
                            }
                        }
                    }
                }
                else if (BitUtil.Check(flag_, 524288)) {
                    flag_ = BitUtil.Off(flag_, 524288);
                    if (groupChildren_ != null) {
                        for (int j = 0; j < groupChildren_.Size(); j++) {
                            Human human2 = groupChildren_.ElementAt(j);
                            human2.flag_ = BitUtil.Off(human2.flag_, 524288);
                        }
                    }
                }
            }
        }
    }
}
