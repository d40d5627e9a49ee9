/*
 * Advances the save data's four-level time counter and runs the work tied to each boundary
 * crossed, then switches the town form between its interaction modes. ProgressTime adds to
 * ints[3], carries into ints[2], ints[1] and ints[0], and compares snapshots taken before the
 * advance to decide which blocks run: the 23:50 upkeep, week, month, season and day blocks, in
 * that order. The mode-entry methods call ChangeState, reset the shared drag and focus fields, and
 * rebuild buildPermissions_ as a [row][column] grid of allowed cells. The road and plot price
 * helpers read the drag start held in buildRoadStartX_/Y_ together with the current cell. The
 * StartCatch family fills the catch fields that later frames read, and Capture and FinishCapture
 * form a two-call pair around a screenshot.
 */
namespace form
{
    using main;
    using kairo.unity.form;
    using kairo.unity.util;
    using data;
    using game;
    using System;
    using java.util;
    using java.lang;

    public partial class GameForm : MyFormBase
    {
        /// <summary>
        /// Advances time by add units and fires every side effect of the boundaries crossed. Each
        /// block below compares a counter snapshot with its new value, so calling with add of 0
        /// only re-runs the night counter at the end.
        /// </summary>
        public void ProgressTime(int add, int frameCount)
        {

            // Keeps the raw pre-advance value so that GetTime can convert both the old and the new
            // time, giving sec1 and sec2 for bucket comparisons.
            int last_min = apdat_.save_.ints[3];
            int old_hour = apdat_.save_.ints[3] / 21600;
            // Snapshots taken before the advance. Each later block fires only when its counter
            // differs from its snapshot, so a single large add fires each block once, not once per
            // unit crossed.
            int old_day = apdat_.save_.ints[0];
            int old_state = apdat_.save_.ints[1];
            int old_week_num = apdat_.save_.ints[2];
            int old_season_num = apdat_.GetSeason();

            apdat_.save_.ints[3] += add;
            // The loop carries any number of whole 86400 units. For example, ints[3]=86000 with
            // add=90000 gives 176000, and two passes leave 3200 with ints[2] raised by two.
            // ints[2] wraps at 4 into ints[1], and ints[1] wraps at 12 into ints[0].
            while (apdat_.save_.ints[3] >= 86400)
            {
                apdat_.save_.ints[2]++;
                apdat_.save_.ints[3] -= 86400;
                if (apdat_.save_.ints[2] >= 4)
                {
                    apdat_.save_.ints[2] = 0;
                    apdat_.save_.ints[1]++;
                    if (apdat_.save_.ints[1] >= 12)
                    {
                        apdat_.save_.ints[1] = 0;
                        apdat_.save_.ints[0]++;
                    }
                }
            }

            int sec1 = apdat_.GetTime(last_min);
            int sec2 = apdat_.GetTime();
            int hour1 = sec1 / 3600;
            int hour2 = sec2 / 3600;
            // Floors the minute to a ten-minute bucket: sec 4260 gives 71 minutes, %60 gives 11,
            // /10*10 gives 10. min1 != min2 therefore means the step crossed a ten-minute
            // boundary.
            int min1 = (((sec1 / 60) % 60) / 10) * 10;
            int min2 = (((sec2 / 60) % 60) / 10) * 10;

            int weather = apdat_.GetWeather();

            int day_sec = 86400;
            int sec1_day_frame = sec1 % day_sec;
            int sec2_day_frame = sec2 % day_sec;
            // Sets autoSave_ only when this step moves from the first half of the day-relative
            // seconds to the second half. For example, sec1=43000 and sec2=43300 straddle 43200.
            if ((sec1_day_frame < (day_sec / 2)) && (sec2_day_frame >= (day_sec / 2)))
            {
                autoSave_ = true;
            }

            game.Map map = apdat_.scene_.GetTownMap();

            // Fires on the step that enters the 23:50 bucket while ints[2] is 3. Requiring min1 !=
            // min2 keeps repeated calls inside the same bucket from charging twice. An add large
            // enough to jump past that bucket skips this block.
            if (min1 != min2 && apdat_.save_.ints[2] == 3 && hour2 == 23 && min2 == 50)
            {
                // 農家給与 //
                int izihi = apdat_.GetIzihiSalary();
                if (izihi > 0)
                {
                    // Both charges go through SubMoney with the same second argument, and each is
                    // subtracted only when positive.
                    apdat_.SubMoney(izihi, 1);
                }
                // 維持費 //
                int moneyUpkeep = apdat_.GetTotalUpkeep();
                if (moneyUpkeep > 0)
                {
                    apdat_.SubMoney(moneyUpkeep, 1);
                }
                if ((izihi + moneyUpkeep) > 0)
                {
                    string text = LT("<co=255,0,0>維持費が引かれました。</co>");
                    // Logs the combined charge as a negative amount: a salary of 300 plus upkeep
                    // of 200 records -500.
                    apdat_.scene_.GetTownMap().AddMapHistory(text, null, -1, (izihi + moneyUpkeep) * -1);
                }

                // 昨日販売記録クリア
                for (int sales_i = 0; sales_i < apdat_.recordReports_[0].Length; sales_i++)
                {
                    // Zeroes every cell of recordReports_[0] in place. The other report indices
                    // are left untouched.
                    for (int sales_j = 0; sales_j < apdat_.recordReports_[0][sales_i].Length; sales_j++)
                    {
                        apdat_.recordReports_[0][sales_i][sales_j] = 0;
                    }
                }
            }

            // 週が変わるごとに //
            if (old_week_num != apdat_.save_.ints[2])
            {
                // Runs inside the week-change block when ints[2] is 3 and ints[1] is 11. The first
                // time this runs event 47, later times run 48, and both paths push SubForm(54).
                if (apdat_.save_.ints[2] == 3 && apdat_.save_.ints[1] == 11)
                {
                    if (!apdat_.CheckAlreadyEvent(47))
                    {
                        apdat_.ExecEvent(47);
                    }
                    else
                    {
                        apdat_.ExecEvent(48);
                    }
                    Push(new SubForm(54));
                }

                // Sums young animals over every plot of the town map. Events 158 and 159 are
                // considered only when the total is at least one and the counters read 2 and 8.
                int kodomo_num = 0;
                for (int i = 0; i < map.hatakeList_.Size(); i++)
                {
                    game.Hatake hatake = map.hatakeList_.ElementAt(i);
                    kodomo_num += hatake.GetAnimalNumKodomo();
                }
                if (kodomo_num >= 1 && apdat_.save_.ints[2] == 2 && apdat_.save_.ints[1] == 8)
                {
                    if (!apdat_.CheckAlreadyEvent(158))
                    {
                        apdat_.ExecEvent(158);
                    }
                    else
                    {
                        apdat_.ExecEvent(159);
                    }
                    Push(new SubForm(80));
                }

                // Runs once per week change, after the week's events have been queued.
                apdat_.UpdateEmployHuman();
            }

            // 月が変わるごとに //
            if (apdat_.save_.ints[1] != old_state)
            {
                // Event 67 runs once, on the first month change that lands on ints[1]=11. Event
                // 168 also switches the form into STATE_CAPTURE right away.
                if (!apdat_.CheckAlreadyEvent(67) && apdat_.save_.ints[1] == 11)
                {
                    apdat_.ExecEvent(67);
                }
                if (!apdat_.CheckAlreadyEvent(168) && apdat_.save_.ints[0] == 9 && apdat_.save_.ints[1] == 5)
                {
                    apdat_.ExecEvent(168);
                    ChangeState(STATE_CAPTURE);
                }

                // Shifts the history left by one and zeroes the newest slot: [a,b,c] becomes
                // [b,c,0], so index 0's old value is dropped. The two arrays below follow the same
                // pattern.
                for(int i = 1; i < apdat_.monthlySales_.Length; ++i) {
                    apdat_.monthlySales_[i-1] = apdat_.monthlySales_[i];
                }
                apdat_.monthlySales_[apdat_.monthlySales_.Length - 1] = 0;

                for(int i = 1; i < apdat_.monthlyCustomerNum_.Length; ++i) {
                    apdat_.monthlyCustomerNum_[i-1] = apdat_.monthlyCustomerNum_[i];
                }
                apdat_.monthlyCustomerNum_[apdat_.monthlyCustomerNum_.Length - 1] = 0;

                for(int i = 1; i < apdat_.monthlyManzoku_.Length; ++i) {
                    apdat_.monthlyManzoku_[i-1] = apdat_.monthlyManzoku_[i];
                }
                apdat_.monthlyManzoku_[apdat_.monthlyManzoku_.Length - 1] = 0;

                for (int i = 0; i < map.hatakeList_.Size(); i++)
                {
                    game.Hatake hatake = map.hatakeList_.ElementAt(i);
                    // Health is updated with the weather read before any season change in this
                    // call, because the season block below runs later.
                    hatake.UpdateKenkou(weather);
                }

                // スクリプトイベント //
                if (apdat_.save_.ints[1] == 3)
                {
                    // Passes ints[0] as a string argument to event 80. This happens only on the
                    // month change that lands on ints[1]=3.
                    apdat_.ExecEvent(80, JString.ValueOf(apdat_.save_.ints[0]), null);
                }

                // 天気イベント //
                if (apdat_.GetWeather() == 2 && !apdat_.CheckAlreadyEvent(117))
                {
                    // Each weather event is gated by CheckAlreadyEvent, so it runs at most once
                    // across month changes.
                    apdat_.ExecEvent(117);
                }
                if (apdat_.GetWeather() == 4 && !apdat_.CheckAlreadyEvent(118))
                {
                    apdat_.ExecEvent(118);
                }

                // 本番依頼イベント //
                if (!apdat_.CheckAlreadyEvent(119))
                {
                    // Stops at the first plot whose kenkou_ is 1, so event 119 is started at most
                    // once per month change.
                    for (int i = 0; i < map.hatakeList_.Size(); i++)
                    {
                        game.Hatake hatake = map.hatakeList_.ElementAt(i);
                        if (hatake.kenkou_ == 1)
                        {
                            apdat_.ExecEvent(119);
                            break;
                        }
                    }
                }

                // コンテスト
                if (apdat_.contest_ != null)
                {
                    // Counts the month changes that pass while a contest is set. Nothing here
                    // resets the count.
                    apdat_.save_.ints[52]++;
                }
            }

            // 季節変更しているかどうか
            if (apdat_.GetSeason() != old_season_num) {
                // ChangeSeason runs before any corner or plot work, so every GetSeason() call
                // below returns the new season.
                apdat_.seasonFrame_ = 0;

                ResetOffscreen();

                apdat_.ChangeSeason();

                // First pass over the corners: the buildings around corners whose index is not the
                // new season have their combinations recomputed with UpdateCombinations(null,
                // false).
                for (int i = 0; i < map.cornerList_.Length; i++)
                {
                    // コーナーつくるか
                    if (map.cornerList_[i].data_ == null)
                    {
                        continue;
                    }
                    if (i != apdat_.GetSeason())
                    {
                        // 再生成 //
                        Vector<game.Building> arounds = map.cornerList_[i].GetAroundBuilding();
                        for (int j = 0; j < arounds.Size(); j++)
                        {
                            game.Building building = arounds.ElementAt(j);
                            // 再計算 //
                            building.UpdateCombinations(null, false);
                        }
                    }
                }

                // 施設の効果レベルを全部０にして再セットする
                for (int i = 0; i < map.buildings_.Size(); i++)
                {
                    game.Building building = map.buildings_.ElementAt(i);
                    // Clears the per-building seasonal effect state before any new-season effects
                    // are applied later in this block.
                    building.effSeasonCnt_ = 0;
                    building.effectTypeFlag_ = 0;
                    building.ClearCacheValue();
                    // 季節の施設を消す
                    for (int j = building.combinations_.Size() - 1; j >= 0; j--)
                    {
                        // Iterates from the end so that RemoveElementAt does not shift the
                        // elements still to be visited. A combination is dropped when its
                        // combinationData_ entry has a season_ other than -1.
                        int[] combi = building.combinations_.ElementAt(j);
                        if (apdat_.combinationData_[combi[0]].season_ != -1)
                        {
                            building.combinations_.RemoveElementAt(j);
                        }
                    }
                }

                // 土地の効果レベルを全部０にして再セットする
                for (int i = 0; i < map.hatakeList_.Size(); i++)
                {
                    game.Hatake hatake = map.hatakeList_.ElementAt(i);
                    if (hatake.data_ == null)
                    {
                        continue;
                    }
                    // Plots of other seasons get Season(false) before the static
                    // PrepareChangeSeason reset. Plots matching the new season are handled only
                    // after that reset, so the reset does not wipe their effects.
                    if (apdat_.GetSeason() != hatake.data_.season_)
                    {
                        hatake.Season(false);
                    }
                }

                // 土地の効果レベルを全部０
                game.Hatake.PrepareChangeSeason(false);

                // 効果を当てはめつつ作物を植える
                for (int i = 0; i < map.hatakeList_.Size(); i++)
                {
                    // Second plot pass, run after PrepareChangeSeason: only plots whose
                    // data_.season_ equals the new season are processed. Plots with null data_ are
                    // skipped in both passes.
                    game.Hatake hatake = map.hatakeList_.ElementAt(i);
                    if (hatake.data_ == null)
                    {
                        continue;
                    }
                    if (apdat_.GetSeason() == hatake.data_.season_)
                    {
                        hatake.Season(false);
                    }
                }

                // Second corner pass: only the corner whose index equals the new season is
                // rebuilt, and it logs a history message naming that season.
                for (int i = 0; i < map.cornerList_.Length; i++)
                {
                    // コーナーつくるか
                    if (map.cornerList_[i].data_ == null)
                    {
                        continue;
                    }
                    if (i == apdat_.GetSeason())
                    {
                        Vector<game.Building> arounds = map.cornerList_[i].GetAroundBuilding();
                        for (int j = 0; j < arounds.Size(); j++)
                        {
                            game.Building building = arounds.ElementAt(j);
                            // 効果範囲中/効果中建物は再生成なし
                            if (building.effSeasonCnt_ > 0)
                            {
                                // Buildings with effSeasonCnt_ above zero keep their combinations.
                                // The rest recompute with themselves as the argument and true.
                                continue;
                            }
                            // 再計算 //
                            building.UpdateCombinations(building, true);
                        }
                        string text = StringUtil.Replace(LT("<0>のイベントコーナーが開催されました"), main.AppData.SEASON_TEXT[i]);
                        map.AddMapHistory(text, null, -1, 0);
                    }
                }

                // 晴れか曇りなら皆警戒を解く
                int newWeather = apdat_.GetWeather();
                // Weather is re-read after ChangeSeason. When it is 0 or 3, bit 524288 is cleared
                // in the flag_ of every entry in humans_.
                if (newWeather == 0 || newWeather == 3)
                {
                    for (int i = 0; i < apdat_.humans_.Size(); i++)
                    {
                        game.Human chick = apdat_.humans_.ElementAt(i);
                        chick.flag_ = BitUtil.Off(chick.flag_, 524288);
                    }
                }
            }

            // Day-change block, run after the season block. It zeroes lngs indices 1, 2 and 20 and
            // then rolls new weather, so that weather takes effect from the next call.
            if (apdat_.save_.ints[0] != old_day)
            {
                // ログを消す
                apdat_.save_.lngs[1] = 0;
                apdat_.save_.lngs[2] = 0;

                apdat_.save_.lngs[20] = 0;

                // 天気変更
                apdat_.UpdateWeather();
            }

            if (apdat_.CheckNightTime())
            {
                // Moves ints[15] by one per call, clamped to 0..40: up when CheckNightTime is
                // true, down otherwise. From 39 two night calls give 40 and then stay at 40.
                apdat_.save_.ints[15] = AppData.Clamp(apdat_.save_.ints[15] + 1, 0, 40);
            }
            else
            {
                apdat_.save_.ints[15] = AppData.Clamp(apdat_.save_.ints[15] - 1, 0, 40);
            }
        }

        /// <summary>
        /// Builds the table of cells where contest no can be centred and enters
        /// STATE_CONTEST_SELECT only if at least one cell qualifies. Returns whether any cell did.
        /// </summary>
        public bool ContestSelectMode(int no) {
            bool ret = false;
            ContestData data = apdat_.contestData_[no];
            // Converts the contest's range_ to a radius: 5 gives 2 and 1 gives 0.
            int range = (data.range_ - 1) / 2;

            // 配置できるかどうかのテーブル生成
            game.Map map = apdat_.scene_.GetTownMap();
            Building house = map.GetNearIriguchi(0, 0);
            // Reachability is computed from the building GetNearIriguchi(0, 0) returns. Each
            // candidate cell is then tested against this node matrix.
            int[][][] node_matrix = map.GetRouteMapDFS(house.xi_, house.yi_, true, false);

            // Allocated as [height][width], so rows are indexed by h and columns by w. Every cell
            // starts as false.
            buildPermissions_ = JTool.MakeArray<bool[][]>(new int[] { map.GetHeightNum(), map.GetWidthNum() });
            for (int h = 0; h < buildPermissions_.Length; h++)
            {
                for (int w = 0; w < buildPermissions_[h].Length; w++)
                {
                    if (!map.CheckSearchLot(w, h))
                    {
                        continue;
                    }
                    // 道からの連鎖がなければ×
                    int[] chousa_near = apdat_.GetNearNeighborNode(node_matrix, w, h);
                    // A null result means the cell has no neighbour in the route matrix, so it
                    // stays false.
                    if (chousa_near == null)
                    {
                        continue;
                    }
                    {
                        MapChip mc = map.mapchips_[h][w];
                        // An empty cell qualifies when the top of its under-stack is walkable.
                        if (mc.GetBuilding() == null && mc.GetUnderStackTopModel().Check(ChipModel.FLAG_WALK))
                        {
                            buildPermissions_[h][w] = true;
                        }
                        else if (mc.GetBuilding() != null)
                        {
                            ChipModel cm = mc.GetBuilding().GetModel();
                            // For buildings with michiZidou_ 1, only one edge line of the
                            // footprint qualifies, chosen by frame. The footprint runs up and left
                            // from the anchor (xi_, yi_): frame 0 gives row yi_, frame 3 gives
                            // column xi_, frame 2 gives the top row, and frame 1 gives the left
                            // column.
                            if (cm.michiZidou_ == 1)
                            {
                                if (mc.GetBuilding().GetFrame() == 0)
                                {
                                    if (h == mc.GetBuilding().yi_)
                                    {
                                        buildPermissions_[h][w] = true;
                                    }
                                }
                                else if (mc.GetBuilding().GetFrame() == 3)
                                {
                                    if (w == mc.GetBuilding().xi_)
                                    {
                                        buildPermissions_[h][w] = true;
                                    }
                                }
                                else if (mc.GetBuilding().GetFrame() == 2)
                                {
                                    if (h == (mc.GetBuilding().yi_ - (cm.GetHeightNum() - 1)))
                                    {
                                        buildPermissions_[h][w] = true;
                                    }
                                }
                                else if (mc.GetBuilding().GetFrame() == 1)
                                {
                                    if (w == (mc.GetBuilding().xi_ - (cm.GetWidthNum() - 1)))
                                    {
                                        buildPermissions_[h][w] = true;
                                    }
                                }
                            }
                            else if (cm.michiZidou_ == 0)
                            {
                                // With michiZidou_ 0, any footprint cell on the anchor's row or
                                // column qualifies.
                                if (w == mc.GetBuilding().xi_ || h == mc.GetBuilding().yi_)
                                {
                                    buildPermissions_[h][w] = true;
                                }
                            }
                        }
                    }
                    // A cell that passed the placement checks is kept only if at least one judged
                    // parameter with GetShinsaParam > 0 has a positive surrounding value within
                    // range.
                    if (buildPermissions_[h][w])
                    {
                        bool big = false;
                        if (data.IsHatake())
                        {
                            // Plot contests test parameters 0..8 through GetAroundHatakeParam.
                            // Other contests test 0..3 through GetAroundBuildingParam.
                            for (int param = 0; param < 9; param++)
                            {
                                if (data.GetShinsaParam(param) > 0)
                                {
                                    int value = 0;
                                    value = apdat_.GetAroundHatakeParam(param, map, w, h, range, data);
                                    if (value > 0)
                                    {
                                        big = true;
                                        break;
                                    }
                                }
                            }
                        }
                        else
                        {
                            for (int param = 0; param < 4; param++)
                            {
                                if (data.GetShinsaParam(param) > 0)
                                {
                                    int value = apdat_.GetAroundBuildingParam(param, map, w, h, range);
                                    if (value > 0)
                                    {
                                        big = true;
                                        break;
                                    }
                                }
                            }
                        }
                        if (!big)
                        {
                            buildPermissions_[h][w] = false;
                        }
                    }

                    if (buildPermissions_[h][w])
                    {
                        ret = true;
                    }
                }
            }
            // When no cell qualifies, the state and contestNo_ are left unchanged and false is
            // returned, but buildPermissions_ keeps the table computed here.
            if (ret)
            {
                contestNo_ = no;
                ChangeState(STATE_CONTEST_SELECT);
                history_ = new Vector<game.Map.MapHistory>();
                game.Map.MapHistory history = new game.Map.MapHistory();
                history.text_ = LT("どこを中心にコンテストに参加しますか？");
                // The prompt replaces history_ with a single entry whose frame_ is set to 99.
                history.frame_ = 99;
                history_.AddElement(history);
            }
            return ret;
        }

        /// <summary>
        /// イベントコーナー設置モードへ
        /// </summary>
        public bool EventCornerMode(int season, int cornerId, game.Building building = null)
        {
            // Event 140 runs only the first time this mode is entered.
            if (!apdat_.CheckAlreadyEvent(140))
            {
                apdat_.ExecEvent(140);
            }
            seasonNo_ = season;
            cornerNo_ = cornerId;
            CornerData cd = apdat_.cornerData_[cornerNo_];
            ChipModel cm = apdat_.chipModels_[cd.chip_];
            // In maintenance, the existing building's model replaces the corner data's chip model,
            // so its id and frame drive placement.
            if (building != null)
            {
                // メンテナンス
                cm = building.GetModel();
            }
            // buildNo_ must be set before SetupBuildPermission, because that method passes
            // buildNo_ rather than its buildId argument to IsBuildPossible.
            buildNo_ = cm.id_;
            buildRotate_ = cm.frame_;
            itemNo_ = -1;
            // Resets the road-drag anchor to -1, so the price and road-list helpers treat the drag
            // as not started.
            destructRoadModel_ = -1;
            buildRoadStartX_ = -1;
            buildRoadStartY_ = -1;
            buildRoadEndX_ = -1;
            buildRoadEndY_ = -1;
            ChangeState(STATE_EVENT_CORNER);
            game.Map map = apdat_.scene_.GetTownMap();
            game.Building currentCornerBuild = null;
            // The current corner building for this season is passed as the exclusion, so
            // IsBuildPossible can treat its own cells as free. Always returns true.
            if(map.cornerList_[seasonNo_].data_ != null) {
                currentCornerBuild = map.cornerList_[seasonNo_].GetBuilding();
            }
            SetupBuildPermission(cm.id_, -1, currentCornerBuild);
            constructBlinkWait_ = 0;
            focus_ = null;
            trackingFocus_ = false;
            catchHuman_ = null;
            buildTouchFrame_ = 0;
            isBuildTrack_ = false;
            return true;
        }

        /**
         * 施設配置モードへ
	     */
        public bool BuildMode(int buildId, int itemNo = -1)
        {
            // Chooses the build state from the model's flags and type in priority order: continue
            // plus ground gives 6, type 4 gives 9, the child flag gives STATE_BUILD_CHILD, and
            // anything else gives 1. Each branch starts its first-time event.
            ChipModel ci = apdat_.chipModels_[buildId];
            buildNo_ = buildId;
            itemNo_ = itemNo;
            destructRoadModel_ = -1;
            buildRoadStartX_ = -1;
            buildRoadStartY_ = -1;
            buildRoadEndX_ = -1;
            buildRoadEndY_ = -1;
            if (ci.Check(ChipModel.FLAG_CONTINUE) && ci.Check(ChipModel.FLAG_GROUND)) {
                ChangeState(6);
                if(!apdat_.CheckAlreadyEvent(88)) {
                    apdat_.ExecEvent(88);
                }
            }
            else if(ci.type_ == 4) {
                ChangeState(9);
                if(ci.id_ == 19) {
                    if(!apdat_.CheckAlreadyEvent(2)) {
                        apdat_.ExecEvent(2);
                    }
                }
            }
            else if(ci.Check(ChipModel.FLAG_CHILD)) {
                ChangeState(STATE_BUILD_CHILD);
            }
            else {
                ChangeState(1);
                game.Map map = apdat_.scene_.GetTownMap();
                if(ci.type_ == 16) {
                    // イベントコーナー
                }
                else if(ci.IsHanbaiShisetsu()) {
                    if(!apdat_.CheckAlreadyEvent(79)) {
                        apdat_.ExecEvent(79);
                    }
                }
                else if(ci.type_ == 17) {
                    if(!apdat_.CheckAlreadyEvent(142)) {
                        apdat_.ExecEvent(142);
                    }
                }
                else {
                    if(!apdat_.CheckAlreadyEvent(89)) {
                        apdat_.ExecEvent(89);
                    }
                }
            }
            // 道の建物なら適正な向き
            if (!BitUtil.Check(ci.rotateFlag_, (1 << buildRotate_)))
            {
                // Keeps the previous rotation only if the model allows it: with buildRotate_ 2 and
                // rotateFlag_ 0b0011, bit 4 is unset, so the rotation falls back to the model's
                // frame_.
                buildRotate_ = ci.frame_;
            }
            if (ci.type_ == 4)
            {
                // Type 4 models override the rotation check and always use 4.
                buildRotate_ = 4;   // 全方向への道
            }

            // buildNo_ and itemNo_ were assigned above, and the permission builder reads both
            // fields.
            SetupBuildPermission(ci.id_, itemNo_);

            constructBlinkWait_ = 0;
			
            focus_ = null;
            trackingFocus_ = false;
            catchHuman_ = null;
            buildTouchFrame_ = 0;
            isBuildTrack_ = false;
            return true;
        }

        /// <summary>
        /// Fills buildPermissions_ with the cells where buildNo_ may be anchored, and
        /// buildPermissionsDraw_ with those cells plus every footprint cell they would cover, so
        /// the highlight shows whole areas. The optional exclude is passed through to
        /// IsBuildPossible.
        /// </summary>
        private void SetupBuildPermission(int buildId, int itemNo = -1, game.Building exclude = null)
        {
            Vector<Human> humans = apdat_.GetResidentList();
            game.Map map = apdat_.scene_.GetCurrentMap();
            ChipModel ci = apdat_.chipModels_[buildId];
            // 配置できるかどうかのテーブル生成
            buildPermissions_ = JTool.MakeArray<bool[][]>(new int[] { map.GetHeightNum(), map.GetWidthNum() });

            buildPermissionsDraw_ = JTool.MakeArray<bool[][]>(new int[] { map.GetHeightNum(), map.GetWidthNum() });
            for (int h = 0; h < buildPermissions_.Length; h++)
            {
                for (int w = 0; w < buildPermissions_[h].Length; w++)
                {
                    // Uses the buildNo_ field, not buildId. buildId only supplies ci for the
                    // footprint size below.
                    buildPermissions_[h][w] = apdat_.IsBuildPossible(map, buildNo_, w, h, -1, exclude, true);
                    buildPermissionsDraw_[h][w] = buildPermissions_[h][w];
                }
            }
            if (ci.GetWidthNum() > 1 || ci.GetHeightNum() > 1)
            {
                for (int h = 0; h < buildPermissions_.Length; h++)
                {
                    for (int w = 0; w < buildPermissions_[h].Length; w++)
                    {
                        if (buildPermissions_[h][w])
                        {
                            for (int ch = ci.GetHeightNum() - 1; ch >= 0; ch--)
                            {
                                for (int cw = ci.GetWidthNum() - 1; cw >= 0; cw--)
                                {
                                    int px = w - cw;
                                    int py = h - ch;
                                    if (!map.CheckSearchLot(px, py))
                                    {
                                        continue;
                                    }
                                    // Marks the footprint up and left of each allowed anchor: a
                                    // 2x2 model allowed at (5,5) lights (4,4) through (5,5). Cells
                                    // outside the search lot are skipped.
                                    buildPermissionsDraw_[py][px] = true;
                                }
                            }
                        }
                    }
                }
            }

            // For items with flag 1024, the footprint of each plot building that passes the check
            // below is removed from both tables, even if IsBuildPossible allowed it.
            if (itemNo != -1 && apdat_.itemData_[itemNo_].Check(1024))
            {
                for (int i = 0; i < map.hatakeList_.Size(); i++)
                {
                    game.Hatake hatake = map.hatakeList_.ElementAt(i);
                    for (int ib = 0; ib < hatake.buildings_.Size(); ib++)
                    {
                        game.Building building = hatake.buildings_.ElementAt(ib);
                        bool watch = false;
                        // A plot with no data_, or a category_ other than 2, blocks all of its
                        // buildings. Otherwise a building is blocked when an animal lives in it
                        // with a non-empty groupChildren_, or when the building has children. Both
                        // tests run inside the animal loop, so a plot with no animals blocks none.
                        if (hatake.data_ == null || hatake.data_.category_ != 2)
                        {
                            watch = true;
                        }
                        else
                        {
                            for (int j = 0; j < hatake.animals_.Size(); j++)
                            {
                                Human chick = hatake.animals_.ElementAt(j);
                                if (building == chick.home_ && chick.groupChildren_ != null && chick.groupChildren_.Size() > 0)
                                {
                                    watch = true;
                                    break;
                                }
                                if (building.GetChildNum() > 0)
                                {
                                    watch = true;
                                    break;
                                }
                            }
                        }
                        if (watch)
                        {
                            ChipModel ci2 = building.GetModel();
                            for (int ch = 0; ch < ci2.GetHeightNum(); ch++)
                            {
                                for (int cw = 0; cw < ci2.GetWidthNum(); cw++)
                                {
                                    int px = building.xi_ - cw;
                                    int py = building.yi_ - ch;
                                    // Clears the footprint up and left from the building's anchor
                                    // in both tables.
                                    buildPermissions_[py][px] = false;
                                    buildPermissionsDraw_[py][px] = false;
                                }
                            }
                        }

                    }
                }
            }
        }

        /// <summary>
        /// Enters state 2 and marks every destructible cell in the search lot. Setting buildNo_ to
        /// -1 keeps BuildAfter from clearing any model's new_ flag.
        /// </summary>
        public bool DestructMode()
        {
            ChangeState(2);

            destructRoadModel_ = -1;
            buildRoadStartX_ = -1;
            buildRoadStartY_ = -1;
            buildRoadEndX_ = -1;
            buildRoadEndY_ = -1;
            game.Map map = apdat_.scene_.GetCurrentMap();
            // 配置できるかどうかのテーブル生成
            buildPermissions_ = JTool.MakeArray<bool[][]>(new int[] { map.GetHeightNum(), map.GetWidthNum() });
            for (int h = 0; h < buildPermissions_.Length; h++)
            {
                for (int w = 0; w < buildPermissions_[h].Length; w++)
                {
                    MapChip mc = map.mapchips_[h][w];
                    ChipModel ci = mc.GetModel();
                    // Picks the model to test in this order: the struct building's model if
                    // present, then the chip's own model, and the top of the under-stack when both
                    // give null.
                    if (mc.GetStructBuilding() != null)
                    {
                        ci = mc.GetStructBuilding().GetModel();
                    }
                    if(ci == null) {
                        ci = mc.GetUnderStackTopModel();
                    }
                    buildPermissions_[h][w] = false;
                    if (!map.CheckSearchLot(w, h)) {
                        continue;
                    }
                    if (ci != null) {
                        buildPermissions_[h][w] = ci.Check(ChipModel.FLAG_DESTRUCT);
                        // 撤去条件
                        if (ci != null && buildPermissions_[h][w] && ci.removalTermScript_.Length > 0) {
                            // A model with a non-empty removalTermScript_ also needs that script
                            // to pass. Otherwise FLAG_DESTRUCT alone decides.
                            buildPermissions_[h][w] = apdat_.CheckTermScript(ci.removalTermScript_, null);
                        }
                    }
                }
            }
            focus_ = null;
            trackingFocus_ = false;
            catchHuman_ = null;
            buildNo_ = -1;

            if (!apdat_.CheckAlreadyEvent(90))
            {
                apdat_.ExecEvent(90);
            }

            buildTouchFrame_ = 0;
            isBuildTrack_ = false;
            touchChip_ = null;
            return true;
        }

        /// <summary>
        /// Enters state 5 with no chip chosen yet. buildPermissions_ marks the selectable cells
        /// found by UpdateChangeChipPermission.
        /// </summary>
        public bool ChangeChipMode()
        {
            ChangeState(5);
            buildRoadStartX_ = -1;
            buildRoadStartY_ = -1;
            changeChip_ = null;
            UpdateChangeChipPermission();
            focus_ = null;
            trackingFocus_ = false;
            catchHuman_ = null;
            buildNo_ = -1;

            if (!apdat_.CheckAlreadyEvent(91))
            {
                apdat_.ExecEvent(91);
            }

            buildTouchFrame_ = 0;
            isBuildTrack_ = false;
            touchChip_ = null;
            return true;
        }
        /// <summary>
        /// Enters state 5 with chip mc already chosen for replacement by model buildNo. The
        /// selection table built by UpdateChangeChipPermission is replaced by
        /// SetupBuildPermission's placement table a few lines later.
        /// </summary>
        public bool ChangeChipMode(game.MapChip mc, int buildNo)
        {
            ChangeState(5);
            buildRoadStartX_ = -1;
            buildRoadStartY_ = -1;
            changeChip_ = mc;
            UpdateChangeChipPermission();
            focus_ = null;
            trackingFocus_ = false;
            catchHuman_ = null;
            buildNo_ = buildNo;
            if (!apdat_.CheckAlreadyEvent(91))
            {
                apdat_.ExecEvent(91);
            }

            // The replacement takes the chosen chip's current frame as its rotation.
            buildRotate_ = changeChip_.GetFrame();

            SetupBuildPermission(buildNo_);
            buildTouchFrame_ = 0;
            isBuildTrack_ = false;
            return true;
        }

        /// <summary>
        /// こびと引越先選択モードに入る
        /// </summary>
        public bool HikkoshiMode(game.Human human)
        {
            // Marks every building in the lot whose chip model has type_ 16 as a destination,
            // except the human's current home_. Cells without a building, or whose chip model is
            // null, stay false.
            human_ = human;
            ChangeState(STATE_RESIDENT_HIKKOSHI);
            buildRoadStartX_ = -1;
            buildRoadStartY_ = -1;
            changeChip_ = null;
            focus_ = null;
            trackingFocus_ = false;
            catchHuman_ = null;
            buildNo_ = -1;
            buildTouchFrame_ = 0;
            isBuildTrack_ = false;
            touchChip_ = null;
            game.Map map = apdat_.scene_.GetCurrentMap();
            // 配置できるかどうかのテーブル生成
            buildPermissions_ = JTool.MakeArray<bool[][]>(new int[] { map.GetHeightNum(), map.GetWidthNum() });
            for (int h = 0; h < buildPermissions_.Length; h++)
            {
                for (int w = 0; w < buildPermissions_[h].Length; w++)
                {
                    MapChip mc = map.mapchips_[h][w];
                    buildPermissions_[h][w] = false;
                    // Uses CheckLot rather than CheckSearchLot, which the build and destruct
                    // tables use.
                    if (!map.CheckLot(w, h))
                    {
                        continue;
                    }
                    ChipModel ci = mc.GetModel();
                    game.Building building = mc.GetBuilding();
                    if (building == null)
                    {
                        continue;
                    }
                    if (building == human.home_)
                    {
                        continue;
                    }
                    // The type is read from the chip's own model, not from building.GetModel().
                    if (ci.type_ != 16)
                    {
                        continue;
                    }
                    buildPermissions_[h][w] = true;
                }
            }

            history_ = new Vector<game.Map.MapHistory>();
            game.Map.MapHistory history = new game.Map.MapHistory();
            history.text_ = LT("引っ越し先の住居をタッチしてください");
            history.frame_ = 99;
            history_.AddElement(history);
            return true;
        }

        /// <summary>
        /// Marks the cells whose model (the building's model when one stands there) has both
        /// FLAG_BUILD_ENABLE and FLAG_SELECT. Failing that, a cell is marked when its building is
        /// the building of any corner that has data_.
        /// </summary>
        private void UpdateChangeChipPermission()
        {
            game.Map map = apdat_.scene_.GetCurrentMap();
            // 配置できるかどうかのテーブル生成
            buildPermissions_ = JTool.MakeArray<bool[][]>(new int[] { map.GetHeightNum(), map.GetWidthNum() });
            for (int h = 0; h < buildPermissions_.Length; h++)
            {
                for (int w = 0; w < buildPermissions_[h].Length; w++)
                {
                    MapChip mc = map.mapchips_[h][w];
                    buildPermissions_[h][w] = false;
                    if (!map.CheckLot(w, h))
                    {
                        continue;
                    }
                    ChipModel ci = mc.GetModel();
                    game.Building building = mc.GetBuilding();
                    if (building != null)
                    {
                        ci = building.GetModel();
                    }
                    if (ci != null)
                    {
                        if (ci.Check(ChipModel.FLAG_BUILD_ENABLE) && ci.Check(ChipModel.FLAG_SELECT))
                        {
                            buildPermissions_[h][w] = true;
                        }
                        else
                        {
                            // Null corners and corners without data_ are skipped, and matching
                            // continues over the whole list without breaking.
                            for (int i = 0; i < map.cornerList_.Length; i++)
                            {
                                if (map.cornerList_[i] == null || map.cornerList_[i].data_ == null)
                                {
                                    continue;
                                }
                                if (building == map.cornerList_[i].GetBuilding())
                                {
                                    buildPermissions_[h][w] = true;
                                }
                            }
                        }
                    }
                }
            }
        }

        public void BuildBefore()
        {

        }

        /// <summary>
        /// Runs after a placement. Outside destruct state it clears the new_ flag of the placed
        /// model, and it then refreshes the route map and road data so that later reachability
        /// checks, such as ContestSelectMode's, see the change.
        /// </summary>
        public void BuildAfter()
        {
            // 新しいフラグをはずす
            if (state_ != 2 && buildNo_ != -1 && apdat_.chipModels_[buildNo_].new_)
            {
                apdat_.chipModels_[buildNo_].new_ = false;
            }
            game.Map map = apdat_.scene_.GetCurrentMap();
            // 配置できていたら再検索
            map.RefreshRouteMapDFS();
            map.UpdateMichiganai();
        }

        /// <summary>
        /// 捕まってブルブルしているこびと
        /// </summary>
        public void StartCatch(game.Human human, bool hide_cursor = false) {
            // Focuses and tracks the caught human, records the cursor from ints[4] and ints[5] as
            // the start, and enters state 3. The int.MaxValue end cursor differs from the tx/ty
            // overload, which is the only one that stores a real end position.
            focus_ = human;
            catchHuman_ = human;
            catchMapChip_ = null;
            catchFrame_ = 0;
            catchStartCursorX_ = apdat_.save_.ints[4];
            catchStartCursorY_ = apdat_.save_.ints[5];
            ChangeState(3);
            catchStartScale_ = 0;
            trackingFocus_ = true;
            catchEndCursorX_ = int.MaxValue;
            catchEndCursorY_ = int.MaxValue;
            catchEndState_ = -1;
            catch_end_hide_cursor_ = hide_cursor;
        }

        /// <summary>
        /// 捕まってブルブルしているマップチップ
        /// </summary>
        public void StartCatch(game.MapChip mc, bool hide_cursor = false) {
            // Catches a map chip in state 3 without focus tracking. hide_cursor is stored for the
            // end of the catch.
            focus_ = null;
            catchHuman_ = null;
            catchMapChip_ = mc;
            catchFrame_ = 0;
            catchStartCursorX_ = apdat_.save_.ints[4];
            catchStartCursorY_ = apdat_.save_.ints[5];
            catchStartScale_ = 0;
            catchEndCursorX_ = int.MaxValue;
            catchEndCursorY_ = int.MaxValue;
            ChangeState(3);
            trackingFocus_ = false;
            catch_end_hide_cursor_ = hide_cursor;
        }

        /// <summary>
        /// 捕まってブルブルしているマップチップ
        /// </summary>
        public void StartCatch(game.MapChip mc, int tx, int ty, int state) {
            // Stores a target cursor and a state for the end of the catch, and sets isBuildTrack_.
            // Unlike the other catch starters, it does not call ChangeState.
            focus_ = null;
            catchHuman_ = null;
            catchMapChip_ = mc;
            catchFrame_ = 0;
            catchStartCursorX_ = apdat_.save_.ints[4];
            catchStartCursorY_ = apdat_.save_.ints[5];
            catchStartScale_ = 0;
            catchEndCursorX_ = tx;
            catchEndCursorY_ = ty;
            catchEndState_ = state;
            isBuildTrack_ = true;
            trackingFocus_ = false;
        }

        /// <summary>
        /// 捕まってブルブルしているマップチップ
        /// </summary>
        public void StartCatch3(game.MapChip mc, int cx, int cy, SubForm form = null, ItemData item = null) {
            // Starts from the given cursor rather than the saved one, enters state 4, and keeps
            // form and item for later use.
            focus_ = null;
            catchHuman_ = null;
            catchMapChip_ = mc;
            catchFrame_ = 0;
            catchStartCursorX_ = cx;
            catchStartCursorY_ = cy;
            catchStartScale_ = 0;
            catchEndCursorX_ = int.MaxValue;
            catchEndCursorY_ = int.MaxValue;
            catchEndState_ = -1;
            ChangeState(4);
            trackingFocus_ = false;
            form_ = form;
            item_ = item;
        }
        /// <summary>
        /// 捕まってブルブルしているマップチップ
        /// </summary>
        public void StartCatchAndScale(game.MapChip mc, int scale) {
            focus_ = null;
            catchHuman_ = null;
            catchMapChip_ = mc;
            catchFrame_ = 0;
            catchStartCursorX_ = apdat_.save_.ints[4];
            catchStartCursorY_ = apdat_.save_.ints[5];
            // Records the current scale_ as the start value and the argument as the end value, so
            // the catch can interpolate between them.
            catchStartScale_ = scale_;
            catchEndScale_ = scale;
            catchEndCursorX_ = int.MaxValue;
            catchEndCursorY_ = int.MaxValue;
            catchEndState_ = -1;
            ChangeState(3);
            trackingFocus_ = false;
        }

        /// <summary>
        /// 建物拡大画面へ
        /// </summary>
        public void StartCatchEnlarge(game.MapChip mc) {
            // A null chip returns before any field changes. Otherwise the chip is caught and the
            // form enters state 8.
            if(mc == null) {
                return;
            }
            focus_ = null;
            catchHuman_ = null;
            catchMapChip_ = mc;
            catchFrame_ = 0;
            catchStartCursorX_ = apdat_.save_.ints[4];
            catchStartCursorY_ = apdat_.save_.ints[5];
            catchEndCursorX_ = int.MaxValue;
            catchEndCursorY_ = int.MaxValue;
            catchEndState_ = -1;
            ChangeState(8);
            trackingFocus_ = false;
        }

        public void Enlarge()
        {
            game.Map map = apdat_.scene_.GetCurrentMap();
            // Takes the chip at the lot's top-left corner, indexed [lotTop_][lotLeft_] as row then
            // column.
            game.MapChip mc = map.mapchips_[map.lotTop_][map.lotLeft_];
            if (mc == null)
            {
                return;
            }
            StartCatchEnlarge(mc);
        }

        /// <summary>
        /// Sums the cost of laying model buildNo over GetBuildRoadList. A cell is counted only when
        /// it is in range, has a non-null top model that differs from buildNo, and IsBuildPossible
        /// allows it. Five cells with two already laid and one blocked cost two times the price.
        /// With removal true, removal_ is summed instead.
        /// </summary>
        public int GetBuildRoadPrice(int buildNo, bool removal = false)
        {
            // 道系向けに値段を取得する
            Vector list = GetBuildRoadList(buildNo);
            game.Map map = apdat_.scene_.GetCurrentMap();
            int allPrice = 0;
            for (int i = 0; i < list.Size(); i++)
            {
                int[] position = (int[])list.ElementAt(i);
                if (!map.CheckDataRange(position[0], position[1]))
                {
                    continue;
                }
                MapChip mc = map.mapchips_[position[1]][position[0]];
                ChipModel cm = mc.GetUnderStackTopModel();
                if (cm == null)
                {
                    continue;
                }
                // 既にあるなら値段にいらない
                if (cm.id_ == buildNo)
                {
                    continue;
                }
                // 設置できるなら値段をカウント
                if (apdat_.IsBuildPossible(map, apdat_.chipModels_[buildNo].id_, mc.xi_, mc.yi_, -1, null, true))
                {
                    if(removal) {
                        allPrice += apdat_.chipModels_[buildNo].removal_;
                    }
                    else {
                        allPrice += apdat_.chipModels_[buildNo].GetPrice();
                    }
                }
            }
            return allPrice;
        }

        /// <summary>
        /// Sums removal_ over the drag cells whose top model is modelNo and whose top object has a
        /// parentXi_ of -1. The removal cost of children on the model's footprint is added to each.
        /// </summary>
        public int GetDestructRoadPrice(int modelNo)
        {
            Vector list = GetBuildRoadList(modelNo);
            game.Map map = apdat_.scene_.GetCurrentMap();
            int allPrice = 0;
            for (int i = 0; i < list.Size(); i++)
            {
                int[] position = (int[])list.ElementAt(i);
                if (!map.CheckDataRange(position[0], position[1]))
                {
                    continue;
                }
                game.MapChip mc = map.mapchips_[position[1]][position[0]];
                ChipModel cm = mc.GetUnderStackTopModel();
                ModelObject mo = mc.GetUnderStackTop();
                // 指定モデルならその値段を足す
                if (cm != null && cm.id_ == modelNo && mo.parentXi_ == -1)
                {
                    allPrice += cm.removal_;
                    allPrice += GetChildRemovalPrice(map, cm, mc.xi_, mc.yi_);
                }
            }
            return allPrice;
        }


        // 道を引くマス(縦か横の一直線)
        public Vector GetBuildRoadList(int modelNo)
        {
            // With no drag start, returns only the snapped cursor cell. Otherwise it returns cells
            // from the start toward the cursor along one axis, stepping by the model's width or
            // height.
            Vector list = new Vector();
            game.Map map = apdat_.scene_.GetCurrentMap();
            ChipModel m = apdat_.chipModels_[modelNo];
            int w = m.GetWidthNum();
            int h = m.GetHeightNum();
            int[] cur = GetCurCellLocation();
            // Snaps the cursor to the last cell of its model-sized block: with w=2, cursors 4 and
            // 5 both give 5. A cell outside the data range is not added.
            int endX = cur[0] + (w - 1) - cur[0] % w;
            int endY = cur[1] + (h - 1) - cur[1] % h;
            if (buildRoadStartX_ == -1)
            {
                if (map.CheckDataRange(endX, endY))
                {
                    list.AddElement(new int[] { endX, endY });
                }
                return list;
            }
            int startX = buildRoadStartX_;
            int startY = buildRoadStartY_;
            // The axis with the larger distance wins, and a tie goes horizontal: start (2,2) with
            // cursor (6,3) gives endY=2.
            if (JMath.Abs(endX - startX) >= JMath.Abs(endY - startY))
            {
                endY = startY;
            }
            else
            {
                endX = startX;
            }
            int stepX = endX > startX ? w : endX < startX ? -w : 0;
            int stepY = endY > startY ? h : endY < startY ? -h : 0;
            // The example above gives stepX=1 and count 4, so five cells from (2,2) to (6,2). When
            // start and end coincide, both steps and count are 0 and only the start cell is
            // returned.
            int count = stepX != 0 ? (endX - startX) / stepX : stepY != 0 ? (endY - startY) / stepY : 0;
            for (int i = 0; i <= count; i++)
            {
                int xi = startX + stepX * i;
                int yi = startY + stepY * i;
                if (map.CheckDataRange(xi, yi))
                {
                    list.AddElement(new int[] { xi, yi });
                }
            }
            return list;
        }

        // 範囲内の畑の区画
        public Vector GetDestructHatakeList(int modelNo, Hatake hatake)
        {
            // Returns an empty list for a null plot or when no drag has started. Otherwise it
            // lists the anchor of each of the plot's buildings whose footprint overlaps the
            // rectangle between the drag start and the cursor.
            Vector list = new Vector();
            if (hatake == null || buildRoadStartX_ == -1)
            {
                return list;
            }
            ChipModel m = apdat_.chipModels_[modelNo];
            int w = m.GetWidthNum();
            int h = m.GetHeightNum();
            int[] cur = GetCurCellLocation();
            // Normalises the two corners, so dragging in any direction gives the same rectangle.
            int left = Math.Min(buildRoadStartX_, cur[0]);
            int right = Math.Max(buildRoadStartX_, cur[0]);
            int top = Math.Min(buildRoadStartY_, cur[1]);
            int bottom = Math.Max(buildRoadStartY_, cur[1]);
            for (int i = 0; i < hatake.buildings_.Size(); i++)
            {
                Building b = hatake.buildings_.ElementAt(i);
                // 区画は(xi_-w+1, yi_-h+1)～(xi_, yi_)
                if (b.xi_ - w + 1 <= right && left <= b.xi_ && b.yi_ - h + 1 <= bottom && top <= b.yi_)
                {
                    // Overlap example with w=h=2: a building anchored at (5,5) covers (4,4)
                    // through (5,5), so a rectangle from (5,5) to (8,8) includes it.
                    list.AddElement(new int[] { b.xi_, b.yi_ });
                }
            }
            return list;
        }

        /// <summary>
        /// Charges the model's removal_ once per listed plot building, plus the removal cost of any
        /// children on that building's footprint.
        /// </summary>
        public int GetDestructHatakePrice(int modelNo, Hatake hatake)
        {
            Vector list = GetDestructHatakeList(modelNo, hatake);
            game.Map map = apdat_.scene_.GetCurrentMap();
            ChipModel m = apdat_.chipModels_[modelNo];
            int allPrice = 0;
            for (int i = 0; i < list.Size(); i++)
            {
                int[] position = (int[])list.ElementAt(i);
                allPrice += m.removal_;
                // 上に置いたものの撤去費も
                allPrice += GetChildRemovalPrice(map, m, position[0], position[1]);
            }
            return allPrice;
        }

        // 子アイテムの撤去費
        private int GetChildRemovalPrice(game.Map map, ChipModel m, int xi, int yi)
        {
            // Walks the footprint up and left from (xi, yi) and adds the removal_ of each cell's
            // child model. Out-of-range cells are skipped.
            int price = 0;
            for (int h = 0; h < m.GetHeightNum(); h++)
            {
                for (int w = 0; w < m.GetWidthNum(); w++)
                {
                    int cy = yi - h;
                    int cx = xi - w;
                    if (!map.CheckDataRange(cx, cy))
                    {
                        continue;
                    }
                    game.MapChip cmc = map.mapchips_[cy][cx];
                    if (cmc.child_ != null)
                    {
                        price += cmc.child_.GetModel().removal_;
                    }
                }
            }
            return price;
        }

        /// <summary>
        /// True in both capture states, STATE_CAPTURE and STATE_CAPTURE_EXE.
        /// </summary>
        public bool isCaptureState()
        {
            return state_ == STATE_CAPTURE || state_ == STATE_CAPTURE_EXE;
        }

        // 写真: 1回目でUIを隠し、次で撮る
        public void Capture()
        {
            // The first call stores the value at index 10 and the ad flag, sets index 10 to 1,
            // turns ads off, enables scene mode and requests a capture. Any later call before
            // FinishCapture restores these through FinishCapture.
            if (!captured_)
            {
                captured_ = true;
                qualityBackup_ = apdat_.save_.ints[10];
                apdat_.save_.ints[10] = 1;
                adBackup_ = GameDefines.ADMOB_ENABLE ? 1 : 0;
                GameDefines.ADMOB_ENABLE = false;
                sceneMode_ = true;
                ResetOffscreen();
                // 撮影 (次に描く画面を写す)
                formMan_.Capture();
                // Returns without restoring anything, so the capture sees the settings changed
                // above. The next Capture or FinishCapture call undoes them.
                return;
            }
            FinishCapture();
        }

        /// <summary>
        /// Restores the backed-up values only if a capture is pending. The offscreen reset and the
        /// return to state 0 happen on every call.
        /// </summary>
        public void FinishCapture()
        {
            if (captured_)
            {
                apdat_.save_.ints[10] = qualityBackup_;
                GameDefines.ADMOB_ENABLE = adBackup_ != 0;
                sceneMode_ = false;
                captured_ = false;
            }
            ResetOffscreen();
            ChangeState(0);
        }
    }
}
