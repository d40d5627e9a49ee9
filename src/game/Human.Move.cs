/*
 * Moves a game character across the map's cell grid by planning routes, turning them into
 * waypoints and queueing integer-array commands in the character's script. SetQueue and
 * SetQueueHatake pick a destination cell and facing, store the queue fields, and enqueue state,
 * routed-move and queue commands. MoveStart searches a cell route, builds one waypoint per cell,
 * thins the waypoints with Smooth and its own pruning, then emits move, step and vehicle commands
 * through AddCommand, which respects insertScriptIndex_. Move turns a target point into a per-call
 * velocity. ReturnExit, ToRankup and ToSoubiKaihtasu drop pending work and send the character off
 * through new queues.
 */
using data;
using java.lang;
using java.util;
using kairo.unity.math;
using kairo.unity.m3d4.util3d;
using kairo.unity.util;
using main;
using UnityEngine;
using kairo.unity;
using Object = System.Object;

namespace game {
    /// <summary>
    /// 人間のクラス
    /// </summary>
    public partial class Human {

        /// <summary>
        /// Queues a script entry with opcode 24 followed by the point; it goes through AddCommand,
        /// so insertion mode applies.
        /// </summary>
        public void AddCommandKyakuOrosu(int x, int y)
        {
            AddCommand(new int[]{24, x, y});
        }

        /// <summary>
        /// Queues a two-element script entry, opcode 23 followed by seb.
        /// </summary>
        public void AddCommandOverWriteSeb(int seb)
        {
            AddCommand(new int[]{23, seb});
        }

        /// <summary>
        /// Script entries are int arrays whose element 0 is the opcode, which SearchScript matches
        /// on. With insertScriptIndex_ at -1 entries are appended; otherwise each goes at that
        /// index and the index advances, so a run of calls keeps call order. Example: index 2,
        /// calls A then B leave A at 2 and B at 3.
        /// </summary>
        public void AddCommand(int[] script)
        {
            if (insertScriptIndex_ == -1) {
                script_.AddElement(script);
            } else {
                script_.InsertElementAt(script, insertScriptIndex_);
                // Advancing keeps the next insert after this one instead of in front of it.
                insertScriptIndex_++;
            }
        }

        /// <summary>
        /// 指定の場所まで移動させる
        /// </summary>
        /// <param name="x">移動先X座標</param>
        /// <param name="y">移動先Y座標</param>
        /// <param name="rapid">移動速度</param>
        public bool Move(int x, int y, float rapid)
        {
            // Passes the current z_ as the height argument.
            return Move(x, y, z_, rapid);
        }

        /// <summary>
        /// 指定の場所まで移動させる
        /// </summary>
        /// <param name="x">移動先X座標</param>
        /// <param name="y">移動先Y座標</param>
        /// <param name="h">Hの座標</param>
        /// <param name="rapid">移動速度</param>
        /// <returns>すでに目的地に到着してたらtrue</returns>
        public bool Move(float x, float y, float h, float rapid)
        {
            // Speeds from 0 up to just under 0.1 mean "use the default" and become GetMoveSpeed();
            // negative speeds skip this and teleport below.
            if (0 <= rapid && rapid < 0.1f) {
                rapid = GetMoveSpeed();
            }
            float dx = x - x_;
            float dy = y - y_;
            // A negative speed places the character on the target at once and reports arrival; vx_
            // and vy_ are left as they were.
            if (rapid < 0) {
                x_ = x;
                y_ = y;
                return true;
            }

            // Squared distance, compared against squared thresholds, so a root is only taken when
            // clamping.
            float d = dx * dx + dy * dy;
            // On arrival vx_ and vy_ are not touched here, so any earlier velocity stays in place.
            if (d < 0.25f) {
                /* 0.5以下の場合は，とまったとみなす */
                return true;
            }
            // Clamps the step to the remaining distance so the last step lands exactly. Example:
            // dx=3, dy=4, rapid=10 gives d=25 < 100, rapid becomes 5 and the velocity below is (3,
            // 4).
            if (d < rapid * rapid) {
                /// rapid以下は，ジャストの場所に移動する
                if (FastMath.FloatToInnerInt(d) >= 0) /* dが正の時だけ */
                    rapid = FastMath.Sqrt(d);
            }
            // The ground plane is held in the vector's X and Z, with y as Z; normalizing gives the
            // direction, which rapid scales into the velocity.
            _vec.Set(dx, 0, dy);
            _vec.Normalize();
            vx_ = _vec.GetX() * rapid;
            vy_ = _vec.GetZ() * rapid;
            return false;
        }

        /// <summary>
        /// 二点の座標から，四角形セルにハマる方角を計算！(0-3)
        /// </summary>
        public int GetDirect(int x1, int y1, int x2, int y2)
        {
            // Shears the delta so the two cell axes separate: dx2 = dx + 2*dy and dy2 = dy - dx/2,
            // with integer division truncating toward zero. The larger magnitude picks the axis
            // and its sign the side: 1 for dx2 > 0, 3 for dx2 < 0, 2 for dy2 > 0, 0 for dy2 < 0.
            int dx = x2 - x1;
            int dy = y2 - y1;

            int dx2 = dx + dy * 24 / 12;
            int dy2 = dy - dx * 12 / 24;
            float abs_dx2 = dx2 >= 0 ? dx2 : -dx2;
            float abs_dy2 = dy2 >= 0 ? dy2 : -dy2;

            // Example: dx=24, dy=12 gives dx2=48, dy2=0, so 1; dx=-24, dy=12 gives dx2=0, dy2=24,
            // so 2.
            if (abs_dx2 > abs_dy2) {
                //右か左
                if (dx2 < 0) {
                    return 3;
                } else {
                    return 1;
                }
            } else if (abs_dx2 < abs_dy2) {
                //上か下
                if (dy2 < 0) {
                    return 0;
                } else {
                    return 2;
                }
            }
            // Equal magnitudes, including a zero delta, fall through to 0.
            return 0;
        }

        public void AddMoveCommand(int x1, int y1, int x2, int y2, int rapid,
            bool side) {
            // Gets an intermediate point between the ends for the given side. A leg is queued only
            // when it has length: the first when the crossing point differs from the start, the
            // second when it differs from the end, so a crossing point equal to an end gives a
            // single move.
            int[] points = apdat_.GetCrossPoint(x1, y1, x2, y2, side);
            if (points[0] != x1 || points[1] != y1) {
                AddCommandMove(points[0], points[1], rapid);
            }
            if (points[0] != x2 || points[1] != y2) {
                AddCommandMove(x2, y2, rapid);
            }
        }

        public int[] GetFirstScript() {
            // Returns null for an empty script; otherwise the head entry, which stays in the
            // script.
            if (script_.Size() == 0) {
                return null;
            }
            return ((int[]) script_.FirstElement());
        }

        public int SearchScript(int id) {
            // Linear search on the opcode in element 0; the first match wins and -1 means none.
            for (int i = 0; i < script_.Size(); i++) {
                if (((int[]) script_.ElementAt(i))[0] == id) {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// 移動開始
        /// </summary>
        /// <param name="rapid">-1で即OK</param>
        public int[] MoveStart(int x, int y, int rapid, bool justStop, int offset) {
            // Plans a route from the current position to (x, y) and adds the resulting commands at
            // the current insertion point. It reuses a recorded command list for queue type 4,
            // then runs a cell route search, builds waypoints per cell, prunes them and emits
            // commands. The return value is always moveStart_tmp.
            MOVE_START_COUNT++;
            Map map = map_;
            //外人さんなら，マップの配列で出現場所が一緒のがいないか確認する
            Vector<int[]> r = null;
            // For queue type 4 the map may already hold commands recorded by an earlier call for
            // these ends, stored at the end of this method; element 0 is their header, so copying
            // starts at 1 and no route search runs.
            if (queueType_ == 4) {
                r = map.GetAppearMoveScript((int) x_, (int) y_, x, y);
                if (r != null) {
                    /* r[0]はただのダミー */
                    for (int i = 1; i < r.Size(); i++) {
                        int[] t = r.ElementAt(i);
                        AddCommand(t);
                    }
                    return moveStart_tmp;
                }
            }
            // Start and goal become cell indices clamped into the grid, so points off the map fall
            // on an edge cell.
            int[] p = map.GetCellLocation((int) x_, (int) y_);
            int stx = AppData.Clamp(p[0], 0, map.GetWidthNum() - 1);
            int sty = AppData.Clamp(p[1], 0, map.GetHeightNum() - 1);

            /* 最短距離計算*/
            p = map.GetCellLocation(x, y);
            int edx = AppData.Clamp(p[0], 0, map.GetWidthNum() - 1);
            int edy = AppData.Clamp(p[1], 0, map.GetHeightNum() - 1);
            /* 開始も終了も同じなら，直接いける */
            if (stx == edx && sty == edy) {
                /* でもタイプ3はここからくるのでだめ。。。 */
                if (x_ != x && y_ != y) {
                    // Same cell: one direct move is queued, and only when both x and y differ; a
                    // change in just one coordinate queues nothing.
                    AddCommandMove(x, y, rapid);
                }
                return moveStart_tmp;
            }

            // sx is a slot index within a cell, read through GetCellPos; it starts as the slot
            // nearest the current position and carries from cell to cell in the loop below, so the
            // slot chosen in one cell shapes the next.
            int sx = map.mapchips_[sty][stx].GgetNearPos((int) x_, (int) y_);
            Building exitBuilding = map.mapchips_[sty][stx].GetBuilding();
            Building goalBuilding = map.mapchips_[edy][edx].GetBuilding();
            ChipModel goalModel = null;
            if (goalBuilding != null) {
                goalModel = goalBuilding.GetModel();
            }
            // Tracks whether the character is riding; it changes along the path as get-on and
            // get-off markers are placed. Type 3 never counts as riding here.
            bool isMeInVehicle = IsRideVehicle() && type_ != 3;
            // Bit 4 of flag_ is copied into the map before the route search.
            map.c3PriorityIndoor_ = BitUtil.Check(flag_, 4);
            int rangeMinX = -1;
            int rangeMinZ = -1;
            int rangeMaxX = -1;
            int rangeMaxZ = -1;
            _way.RemoveAllElements();
            if (stx <= edx) {
                rangeMinX = stx - 5;
                rangeMaxX = edx + 5;
            } else {
                rangeMinX = edx - 5;
                rangeMaxX = stx + 5;
            }
            if (sty <= edy) {
                rangeMinZ = sty - 5;
                rangeMaxZ = edy + 5;
            } else {
                rangeMinZ = edy - 5;
                rangeMaxZ = sty + 5;
            }
            if (rangeMinX < 0) {
                rangeMinX = 0;
            }
            if (rangeMaxX >= map.mapchips_[0].Length) {
                rangeMaxX = map.mapchips_[0].Length - 1;
            }
            if (rangeMinZ < 0) {
                rangeMinZ = 0;
            }
            if (rangeMaxZ >= map.mapchips_.Length) {
                rangeMaxZ = map.mapchips_.Length - 1;
            }
            map.c3PriorityIndoor_ = BitUtil.Check(flag_, 4);
            int walkRangeMinX = -1;
            int walkRangeMinZ = -1;
            int walkRangeMaxX = -1;
            int walkRangeMaxZ = -1;
            // A walk range applies only to the listed queue types, to characters of type 0 or 2,
            // and only while bit 8 (set by ReturnExit) is off. It is centred on the home chip when
            // there is one, else on the current cell. Only type 2 with a non-zero queue type,
            // outside a model type 13 building, passes real bounds; every other case keeps -1.
            if ((queueType_ == 0 ||
                 queueType_ == 6 ||
                 queueType_ == 12 ||
                 queueType_ == 5 ||
                 queueType_ == 7 ||
                 queueType_ == 8 ||
                 queueType_ == 9 ||
                 queueType_ == 3) &&
                (type_ == 0 ||
                 type_ == 2)) {
                if (!BitUtil.Check(flag_, 8)) {
                    int[] loc = null;
                    loc = map_.GetCellLocation((int) x_, (int) y_);
                    if (home_ != null) {
                        loc[0] = home_.GetMapChip().xi_;
                        loc[1] = home_.GetMapChip().yi_;
                    }
                    int[] range = apdat_.GetAroundRect(map_, loc[0], loc[1],
                        GetWalkRange()
                    );
                    if (type_ == 2 &&
                        exitBuilding != null &&
                        exitBuilding.GetModel().type_ == 13
                    ) {
                        /* ただじっと立っているだけの人 */
                    } else if (type_ == 2 &&
                               queueType_ != 0) {
                        walkRangeMinX = range[0];
                        walkRangeMinZ = range[1];
                        walkRangeMaxX = range[2];
                        walkRangeMaxZ = range[3];
                    }
                }
            }
            // Route map indexed [z][x]; each node holds its cell at [2],[3] and its predecessor
            // cell at [4],[5], with [5] == -1 at the start node and [0] == int.MaxValue for a cell
            // that was not reached.
            int[][][] routeMap = map.GetRouteMap(
                stx, sty, edx, edy,
                2,
                true,
                queueType_,
                this,
                walkRangeMinX,
                walkRangeMinZ,
                walkRangeMaxX,
                walkRangeMaxZ
                );
            int[] ps = routeMap[edy][edx];
            // An unreachable goal is replaced by the nearest reached neighbour; the goal node
            // itself is still appended after the back-trace.
            bool nearPt = ps[0] == int.MaxValue;
            if (nearPt) {
                ps = apdat_.GetNearNeighborNode(routeMap, edx, edy);
            }
            //近い場所でもいいので生きたポイントを目的地にしましょう
            if (ps != null) {
                // Shifts the final point by offset along the cell axes, using the gap between the
                // goal cell and the node reached. Example: diffX=1, diffZ=0, offset=3 moves x by 6
                // and y by 3. When the goal itself was reached both differences are 0 and nothing
                // shifts.
                int diffX = (edx - ps[2]);
                int diffZ = (edy - ps[3]);
                x += (diffX - diffZ) * 2 * offset;
                y += (diffX + diffZ) * 1 * offset;
            }
            /* 戻り経路検索 */
            while (ps != null) {
                // Walks predecessors back to the start, inserting at the front so _way runs from
                // start to goal.
                _way.InsertElementAt(ps, 0);
                if (ps[5] == -1) {
                    break;
                }
                ps = routeMap[ps[5]][ps[4]];
            }
            if (nearPt) {
                _way.AddElement(routeMap[edy][edx]);
            }

            // _lines collects waypoint arrays of size P_END holding position, move direction and a
            // vehicle marker.
            _lines.RemoveAllElements();
            /* 前の座標番号が入ってる */
            int[] beforeWay = null;
            /* ポイントはここから */
            int counter = _way.Size();
            for (int i = 0; i < counter; i++) {
                ps = (int[]) _way.ElementAt(i);
                MapChip mapChip = map_.mapchips_[ps[3]][ps[2]];
                Building building = mapChip.GetBuilding();
                ChipModel model = mapChip.GetModel();
                ChipModel nextModel = null;


                /* 少し前の道を求める */
                int beforeDirection = -1;
                // greatDirection is the direction entered from the previous cell and
                // beforeDirection the one leaving toward the next, both in GetDirect's coding: 1
                // x+, 3 x-, 2 y+, 0 y-. The first cell has no predecessor and borrows the leaving
                // direction.
                int greatDirection = -1;
                if (beforeWay != null) {
                    MapChip beforeMapChip = map_.mapchips_[beforeWay[3]][beforeWay[2]];
                    if (mapChip.xi_ > beforeMapChip.xi_) {
                        greatDirection = 1;
                    } else if (mapChip.xi_ < beforeMapChip.xi_) {
                        greatDirection = 3;
                    } else if (mapChip.yi_ > beforeMapChip.yi_) {
                        greatDirection = 2;
                    } else if (mapChip.yi_ < beforeMapChip.yi_) {
                        greatDirection = 0;
                    }
                }

                if (i + 1 < counter) {
                    /* 次の道を求める */
                    int[] nextWay = (int[]) _way.ElementAt(i + 1);
                    MapChip nextMapChip = map_.mapchips_[nextWay[3]][nextWay[2]];
                    nextModel = nextMapChip.GetModel();
                    if (nextMapChip.xi_ > mapChip.xi_) {
                        beforeDirection = 1;
                    } else if (nextMapChip.xi_ < mapChip.xi_) {
                        beforeDirection = 3;
                    } else if (nextMapChip.yi_ > mapChip.yi_) {
                        beforeDirection = 2;
                    } else if (nextMapChip.yi_ < mapChip.yi_) {
                        beforeDirection = 0;
                    }
                    if (greatDirection == -1) {
                        greatDirection = beforeDirection;
                    }
                }

                /*
                 * 前を図れるなら，前がはみ出さないように位置を調整する
                 */
                bool security = false;
                // On a cell whose model has michiZidou_ 1, an upper or left slot is reset to 4, or
                // to 3 or 5 when entering in the x+ or x- direction.
                if (model != null && model.michiZidou_ == 1 && MapChip.IsPosUp(sx)) {
                    sx = 4;
                    if (greatDirection == 1) {
                        sx = 3;
                    } else if (greatDirection == 3) {
                        sx = 5;
                    }
                    p = map.mapchips_[ps[3]][ps[2]].GetCellPos(sx);
                } else if (model != null && model.michiZidou_ == 1 &&
                           MapChip.IsPosLeft(sx)) {
                    sx = 4;
                    if (greatDirection == 1) {
                        sx = 3;
                    } else if (greatDirection == 3) {
                        sx = 5;
                    }
                    p = map.mapchips_[ps[3]][ps[2]].GetCellPos(sx);
                } else

                /*
                 * 道路ならば，端っこ寄りに座標を調整する
                 */
                if (nextModel != null && nextModel.michiZidou_ == 1 &&
                    MapChip.IsPosUp(sx) && (beforeDirection == 3 || beforeDirection == 1)) {
                    /* 上下で，進行方向が上下 */
                    sx = MapChip.ConvPosMiddle(sx);
                    // When the next cell has michiZidou_ 1, the slot is converted before its
                    // position is read: upper slots by ConvPosMiddle on moves along x, left slots
                    // by ConvPosCenter on moves along y.
                    p = map.mapchips_[ps[3]][ps[2]].GetCellPos(sx);
                } else if (nextModel != null && nextModel.michiZidou_ == 1 &&
                           MapChip.IsPosLeft(sx) && (beforeDirection == 2 || beforeDirection == 0)) {
                    /* 右横で，進行方向が左右 */
                    sx = MapChip.ConvPosCenter(sx);
                    p = map.mapchips_[ps[3]][ps[2]].GetCellPos(sx);
                } else if (model != null && model.type_ == 17) {
                    // Model type 17 cells: starting inside one sets security, which adds a second
                    // waypoint at the slot position after the current-position point. Slot 0 is
                    // used when the cell differs from the building origin on both axes, slot 8
                    // otherwise.
                    if (i == 0) {
                        security = true;
                    }
                    /* 玄関 */
                    if (mapChip.xi_ != building.xi_ && mapChip.yi_ != building.yi_) {
                        /* まん中 */
                        p = map.mapchips_[ps[3]][ps[2]].GetCellPos(0);
                        sx = 0;
                    } else if (mapChip.xi_ == building.xi_ && mapChip.yi_ != building.yi_) {
                        /* 縦 */
                        p = map.mapchips_[ps[3]][ps[2]].GetCellPos(8);
                        sx = 8;
                    } else if (mapChip.xi_ != building.xi_ && mapChip.yi_ == building.yi_) {
                        /* 横  */
                        p = map.mapchips_[ps[3]][ps[2]].GetCellPos(8);
                        sx = 8;
                    } else if (mapChip.xi_ == building.xi_ && mapChip.yi_ == building.yi_) {
                        /* 四角の角 */
                        p = map.mapchips_[ps[3]][ps[2]].GetCellPos(8);
                        sx = 8;
                    }

                    // On the last cell, if it differs from the building origin on exactly one
                    // axis, an extra waypoint at the slot position goes in before the final one.
                    if (i == counter - 1) {
                        /* 最終地点が外に出てはいってなくて，隣接している時は，外に出る */
                        if ((mapChip.xi_ != building.xi_ && mapChip.yi_ == building.yi_) ||
                            (mapChip.xi_ == building.xi_ && mapChip.yi_ != building.yi_)) {
                            /* 横か縦だけがズレている状態に限る */
                            int[] v = new int[P_END];
                            v[P_X] = p[0];
                            v[P_Y] = p[1];
                            v[P_MOVEDIR] = greatDirection;
                            _lines.AddElement(v);
                        }
                    }
                } else {
                    // Other cells: the slot is converted by the entry direction, e.g. entering
                    // along y- uses ConvPosBottom.
                    if (greatDirection == 0) {
                        sx = MapChip.ConvPosBottom(sx);
                    } else if (greatDirection == 2) {
                        sx = MapChip.ConvPosUp(sx);
                    } else if (greatDirection == 1) {
                        sx = MapChip.ConvPosLeft(sx);
                    } else if (greatDirection == 3) {
                        sx = MapChip.ConvPosRight(sx);
                    }
                    /* 最後以外で，車移動中は真ん中にしとく */
                    if (i < counter - 1 && groupType_ == 1) {
                        sx = 4;
                    } else if (i < counter - 1 && isMeInVehicle) {
                        sx = 4;
                    }
                    p = map.mapchips_[ps[3]][ps[2]].GetCellPos(sx);
                }
                int[] v2 = new int[P_END];
                v2[P_X] = p[0];
                v2[P_Y] = p[1];
                v2[P_MOVEDIR] = greatDirection;
                // Only type 0 characters that have a vehicle get markers. While riding, a cell
                // with michiZidou_ -1 and vehicle_ -1 marks a get-off; while walking, a cell with
                // no model or a michiZidou_ other than -1 moves the point to slot 4 and marks a
                // get-on.
                if (type_ == 0 && IsHaveVehicle()) {
                    if (isMeInVehicle) {
                        if (model != null && model.michiZidou_ == -1
                                          && model.vehicle_ == -1) {
                            /* マップチップにも無くて，車を持っていて，車に乗っていて，移動先が何もないなら，  */
                            v2[P_VEHICLE] = P_VEHICLE_GET_OFF;
                            isMeInVehicle = false;
                        }
                    } else {
                        if (model == null ||
                            model.michiZidou_ != -1) {
                            sx = 4;
                            p = map.mapchips_[ps[3]][ps[2]].GetCellPos(sx);
                            v2[P_X] = p[0];
                            v2[P_Y] = p[1];
                            v2[P_VEHICLE] = P_VEHICLE_GET_ON;
                            isMeInVehicle = true;
                        }
                    }
                }
                // The first waypoint is the exact current position, so the route begins where the
                // character stands.
                if (i == 0) {
                    /* 最初の座標は今の座標から */
                    v2[P_X] = (int) x_;
                    v2[P_Y] = (int) y_;
                    v2[P_MOVEDIR] = greatDirection;
                } else if (i == counter - 1) {
                    // Queue types 2, 4, 10 and 13 end at the cell slot position instead of the
                    // exact (x, y), so the offset shift has no effect for them; this array is also
                    // added again by the shared add below, and Smooth's second pass later drops
                    // the zero-length step.
                    if (queueType_ == 2 ||
                        queueType_ == 4 ||
                        queueType_ == 10 ||
                        queueType_ == 13
                    ) {
                        v2 = new int[P_END];
                        v2[P_X] = p[0];
                        v2[P_Y] = p[1];
                        v2[P_MOVEDIR] = greatDirection;
                        _lines.AddElement(v2);
                    } else {
                        /* 最後のターゲットはオフセットをここでかける */
                        if (isMeInVehicle) {
                            if (model != null && model.michiZidou_ == -1 &&
                                model.vehicle_ != -1) {
                                /* マップチップにも無くて，車を移動させられりて，車に乗っていて，移動先に車がなくて，行き先には自転車を残す場合は */
                                v2[P_VEHICLE] = P_VEHICLE_GET_OFF_NORIMONO_KAESU;
                            } else {
                                v2[P_VEHICLE] = P_VEHICLE_GET_OFF;
                            }
                            isMeInVehicle = false;
                        }
                        v2[P_X] = x;
                        v2[P_Y] = y;
                        v2[P_MOVEDIR] = greatDirection;
                    }
                }
                _lines.AddElement(v2);
                if (security) {
                    v2 = new int[P_END];
                    v2[P_X] = p[0];
                    v2[P_Y] = p[1];
                    v2[P_MOVEDIR] = greatDirection;
                    _lines.AddElement(v2);
                }
                // Kept so the next cell can derive its entry direction.
                beforeWay = ps;
            }

            /* 直線にまとめる */
            Smooth(_lines);

            /* 最初の無駄な１マスを開けする : 二歩目が今いる場所と同じのは省く */
            int beforeNextX = (int) x_;
            // Drops a waypoint that lies in the same cell as the point before it when
            // KairoMath.DotProduct of the previous, this and the next point is negative and it has
            // no vehicle marker; the previous point starts at the current position and i--
            // re-examines the shifted index.
            int beforeNextZ = (int) y_;
            for (int i = 0; i < _lines.Size(); i++) {
                int[] X = (int[]) _lines.ElementAt(i);
                if (i + 1 < _lines.Size()) {
                    int[] next = (int[]) _lines.ElementAt(i + 1);
                    int d = KairoMath.DotProduct(beforeNextX, beforeNextZ, X[0], X[1],
                        next[0], next[1]);
                    if (d < 0 && X[P_VEHICLE] == 0) {
                        /* マスが一緒のならぬく */
                        int[] beforeCell = map.GetCellLocation(beforeNextX, beforeNextZ);
                        int bX = beforeCell[0];
                        int bY = beforeCell[1];
                        beforeCell = map.GetCellLocation(X[0], X[1]);
                        if (bX == beforeCell[0] && bY == beforeCell[1]) {
                            _lines.RemoveElementAt(i);
                            i--;
                            continue;
                        }
                    }
                }
                beforeNextX = X[0];
                beforeNextZ = X[1];
            }

            /* 最初の無駄な１マスを開けする : 今いる場所と同じわ省く */
            if (_lines.Size() > 0) {
                p = (int[]) _lines.FirstElement();
                // A leading waypoint equal to the current position is dropped unless it carries a
                // vehicle marker.
                if (p[P_X] == (int) x_ && p[P_Y] == (int) y_ && p[P_VEHICLE] == 0) {
                    _lines.RemoveElementAt(0);
                }
            }

            // savecount and insertIndex fix where the new commands land, so the queue type 4
            // recording at the end copies exactly the commands added here.
            int savecount = script_.Size();
            int insertIndex = insertScriptIndex_;
            if (insertIndex == -1) {
                insertIndex = savecount;
            }

            beforeNextX = (int) x_;
            beforeNextZ = (int) y_;

            int beforeMd = -1;
            for (int i = 0; i < _lines.Size(); i++) {
                int[] v = (int[]) _lines.ElementAt(i);

                // absxz = | |dx/2| - |dz| | measures how far a step is from the 2:1 direction
                // GetDirect treats as a cell axis; up to 4 a plain move is used. Example: dx=48,
                // dz=24 gives |24-24| = 0.
                int abX = v[0] - beforeNextX;
                int abZ = v[1] - beforeNextZ;
                int absxz = JMath.Abs(JMath.Abs(abX / 2) -
                                      JMath.Abs(abZ));

                if (beforeMd == -1) {
                    beforeMd = v[2];
                }
                // Get-off markers dismount before the move: state 7, wait 40, vehicle flag off,
                // back to state 0. KAESU and get-on markers act after the move.
                if (v[P_VEHICLE] == P_VEHICLE_GET_OFF && IsHaveVehicle()) {
                    AddCommandState(7);
                    AddCommandWait(40, false);
                    AddCommandFlagOff(FLAG_VEHICLE);
                    AddCommandState(0);
                }
                if (absxz <= 4) {
                    /* 一歩くらいならそのまま */
                    AddCommandMove(v[0], v[1], rapid);
                } else if (i == 0 && exitBuilding != null &&
                           exitBuilding.GetModel().type_ == 16) {
                    // First step out of a model type 16 building: the step flag follows its frame,
                    // false for 0 and 2, true for 1 and 3; any other frame queues nothing for this
                    // waypoint.
                    if (exitBuilding.GetFrame() == 0 || exitBuilding.GetFrame() == 2) {
                        AddCommandMoveStep(v[0], v[1], rapid, false);
                    } else if (exitBuilding.GetFrame() == 3 || exitBuilding.GetFrame() == 1) {
                        AddCommandMoveStep(v[0], v[1], rapid, true);
                    }
                } else if (beforeMd == 1 || beforeMd == 3) {
                    // Otherwise the flag follows the previous waypoint's move direction: true for
                    // x-direction moves (1 or 3).
                    AddCommandMoveStep(v[0], v[1], rapid, true);
                } else {
                    AddCommandMoveStep(v[0], v[1], rapid, false);
                }

                if (v[P_VEHICLE] == P_VEHICLE_GET_OFF_NORIMONO_KAESU &&
                    IsHaveVehicle()) {
                    AddCommandState(7);
                    AddCommandWait(40, false);
                    AddCommandFlagOff(FLAG_VEHICLE);
                    AddCommandState(0);
                }
                if (v[P_VEHICLE] == P_VEHICLE_GET_ON && IsHaveVehicle()) {
                    AddCommandState(6);
                    AddCommandWait(40, false);
                    AddCommandFlagOn(FLAG_VEHICLE);
                    AddCommandState(0);
                }
                beforeNextX = v[0];
                beforeNextZ = v[1];
                beforeMd = v[2];
            }
            /* 外人さん用追加記憶 */
            if (queueType_ == 4) {
                // Records the start, the adjusted target and the commands added by this call so a
                // later type 4 call can replay them. Example: savecount 5, insertIndex 2 and three
                // new commands give size 8, and the loop copies indices 2 to 4.
                r = new Vector<int[]>();
                r.AddElement(new int[]{(int) x_, (int) y_, x, y});
                for (int i = insertIndex;
                    i < script_.Size() - (savecount - insertIndex); i++) {
                    r.AddElement((int[]) script_.ElementAt(i));
                }
                map.AddAppearMoveScript(r);
            }
            return moveStart_tmp;
        }

        /// <summary>
        /// Same as ReturnExit(true), so the script is cleared.
        /// </summary>
        public void ReturnExit() {
            ReturnExit(true);
        }

        /// <summary>
        /// 退出する
        /// </summary>
        /// <param name="clearScript">CTLを削除するかどうか</param>
        public void ReturnExit(bool clearScript) {
            // Drops the current activity and routes the character out: it leaves visit_, loses its
            // goods and gets a new queue based on the cell it stands on.
            if (clearScript) {
                /* 予約した行動削除 */
                ClearScript();
            }
            /* キュー削除 */
            ClearQueue();
            if (visit_ != null) {
                visit_.humans_.RemoveElement(this);
            }
            visit_ = null;
            syouhins_.RemoveAllElements();
            // A type 0 with a home only resets state and returns; it skips the target release, the
            // exit flag and the new queue below.
            if (type_ == 0 &&
                home_ != null) {
                /* 家に戻る */
                ChangeState(0);
                return;
            } else
            if (target_ != null) {
                /* ターゲットを解放する */
                target_.target_ = null;
                target_.ReturnExit(true);
                target_ = null;
            }
            // With clearScript false the state change is queued behind the remaining commands
            // instead of applied now.
            if (clearScript) {
                ChangeState(0);
            } else {
                AddCommandState(0);
            }
            /* エフェクト削除 */
            if (effects_ != null) {
                effects_.RemoveAllElements();
            }
            /* 退出フラグON */
            flag_ = BitUtil.On(flag_, 8);

            // Bit 8 marks leaving; it is also set on every group child, and MoveStart skips the
            // walk range for characters that have it. A type 3 group is disbanded: each child is
            // detached from this owner and sent through ReturnExit itself.
            if (groupChildren_ != null) {
                for (int i = 0; i < groupChildren_.Size(); i++) {
                    Human h = groupChildren_.ElementAt(i);
                    h.flag_ = BitUtil.On(h.flag_, 8);
                }
                if (groupType_ == 3) {
                    for (int i = 0; i < groupChildren_.Size(); i++) {
                        Human h = groupChildren_.ElementAt(i);
                        h.flag_ = BitUtil.On(h.flag_, 8);
                        h.groupOwner_ = null;
                        h.groupType_ = 0;
                        h.ReturnExit();
                    }
                    groupType_ = 0;
                    groupChildren_ = null;
                }
            }

            /* マップチップが登録されていなければ，打ち切る */
            if (map_ == null) return;
            // The way out depends on the standing cell: model type 0 counts as already at an exit;
            // a cell where CheckSearchLot holds queues type 13 to the nearest entrance building;
            // otherwise a random gate is queued as type 2.
            int[] psh = map_.GetCellLocation((int) x_, (int) y_);
            int xi = psh[0];
            int yi = psh[1];
            MapChip mapChip = map_.mapchips_[yi][xi];
            ChipModel model = mapChip.GetModel();
            if (model != null && model.type_ == 0) {
                ArriveExit();
            } else if (map_.CheckSearchLot(xi, yi)) {
                Building b = map_.GetNearIriguchi(xi, yi);
                SetQueue(13, b.GetModelId(), b.xi_, b.yi_, 0);
            } else {
                int[] rg = map_.GetRandomGate(true);
                MapChip gate = map_.mapchips_[rg[1]][rg[0]];
                SetQueue(2, gate.GetModelId(), gate.xi_, gate.yi_, 0);

                /* 不審者は，ここでフキダシ判定させる */
                if (type_ == 1 &&
                    BitUtil.Check(flag_, Human.FLAG_SHINSAIN) &&
                    fukidashiNo_ == -1 &&
                    apdat_.save_.ints[10] != 0
                ) {
                    // Only type 1 characters with FLAG_SHINSAIN, no bubble showing and save value
                    // 10 non-zero get a chance: Random(10) values 0, 1 and 2 each pick one of
                    // three bubbles, shown with 40.
                    int r = AppData.Random(10);
                    if (r == 0) {
                        SetFukidashi(5, 40);
                    } else if (r == 1) {
                        SetFukidashi(18, 40);
                    } else if (r == 2) {
                        SetFukidashi(17, 40);
                    }
                }
            }
        }

        /// <summary>
        /// 装備解体へ行く
        /// </summary>
        public void ToSoubiKaihtasu(int soubiId, int[][] zairyou) {
            // Stores the item and its materials, then drops all pending script, queue and visit so
            // the character restarts from state 0.
            soubi_kaihtasu_id_ = soubiId;
            soubi_zairyou_ = zairyou;
            ClearScript();
            ClearQueue();
            ClearVisit();
            ChangeState(0);
        }

        /// <summary>
        /// ランクアップへ行く
        /// </summary>
        public void ToRankup() {
            // Clears pending work, releases a target and creates the Rankup record for this
            // character on apdat_ before the state reset. It then leaves like an exit: on a model
            // type 0 cell it arrives at once, otherwise queues type 10 to the nearest entrance,
            // which MoveStart ends at the cell slot.
            ClearScript();
            ClearQueue();
            ClearVisit();
            syouhins_.RemoveAllElements();
            if (target_ != null) {
                target_.ReturnExit(true);
            }
            if (effects_ != null) {
                effects_.RemoveAllElements();
            }
            apdat_.rankup_ = new Rankup(this);
            ChangeState(0);
            int[] psh = map_.GetCellLocation((int) x_, (int) y_);
            int xi = psh[0];
            int yi = psh[1];
            MapChip mapChip = map_.mapchips_[yi][xi];
            ChipModel model = mapChip.GetModel();
            if (model != null && model.type_ == 0) {
                ArriveExit();
            } else {
                Building b = map_.GetNearIriguchi(xi, yi);
                SetQueue(10, b.GetModelId(), b.xi_, b.yi_, 0);
            }
        }

        /// <summary>
        /// 移動するルートを整える
        /// </summary>
        public void Smooth(Vector lines) {
            /* 直線にまとめて，余計な折返しを無くす */
            int[] line1 = null;
            // Two passes over waypoints whose vehicle marker is 0. The first removes a middle
            // point when both steps around it have identical deltas, e.g. (0,0),(24,12),(48,24)
            // drops (24,12); line1 stays put, so longer straight runs collapse to their ends.
            int[] line2 = null;
            for (int i = 0; i < lines.Size(); i++) {
                int[] line3 = (int[]) lines.ElementAt(i);
                if (line1 == null) {
                    line1 = line3;
                    continue;
                }
                if (line2 == null) {
                    line2 = line3;
                    continue;
                }
                if (line1[P_VEHICLE] == 0 && line2[P_VEHICLE] == 0
                                          && line3[P_VEHICLE] == 0
                                          && line2[0] - line1[0] == line3[0] - line2[0]
                                          && line2[1] - line1[1] == line3[1] - line2[1]) {
                    /* 三点が直線状にあるので，間にある点をのける */
                    lines.RemoveElementAt(i - 1);
                    i--;
                } else {
                    line1 = line2;
                }
                line2 = line3;
            }

            /* 一歩の一個前のやつ */
            for (int i = 0; i < lines.Size() - 1; i++) {
                // Second pass: a following point within squared distance 2 of its predecessor, at
                // most one unit on each axis, is removed, and i-- repeats the check against the
                // new follower.
                line1 = (int[]) lines.ElementAt(i);
                line2 = (int[]) lines.ElementAt(i + 1);
                if (line1[P_VEHICLE] != 0 || line2[P_VEHICLE] != 0) {
                    continue;
                }
                int in1 = line2[0] - line1[0];
                int in2 = line2[1] - line1[1];
                int d = in2 * in2 + in1 * in1;
                /* 2以下のマスなら消す */
                if (d <= 2) {
                    lines.RemoveElementAt(i + 1);
                    i--;
                }
            }
        }

        public void SetQueue(int type, int modelId, int xi, int yi, int offset) {
            // Passes -1 as the wait time; the overload below also turns 0 into -1.
            SetQueue(type, modelId, xi, yi, offset, -1);
        }

        /// <summary>
        /// 目的地を予約する
        /// </summary>
        public void SetQueue(int type, int modelId, int xi, int yi, int offset, int waitTime) {
            // Picks a concrete destination inside the target chip, sets the queue fields and
            // facing, and enqueues state, movement and queue commands; a character already
            // standing in the destination cell with no pending entry there arrives immediately.
            if (waitTime == 0) waitTime = -1;
            /* キュー開始 */
            ClearQueue();
            int[] fromPt = map_.GetCellLocation((int) x_, (int) y_);

            int[][][] routeMap = null;
            map_.c3PriorityIndoor_ = BitUtil.Check(flag_, 4);

            /*
             * 機能の一覧を取得し、その中からどの使用先へ行くか決める
             * 住人程度にしとく
             */
            MapChip mapChip = map_.mapchips_[yi][xi];
            ChipModel model = mapChip.GetModel();
            int choiceNumber = 0;
            // For types 0, 1, 4 and 13 a use position of the chip's current frame is drawn at
            // random, and xi, yi become the cell that contains it; without a model bank 0 is used.
            if (type == 0 ||
                type == 4 ||
                type == 1 ||
                type == 13) {
                if (model != null) {
                    choiceNumber = AppData.Random(model.usePos_[mapChip.GetFrame()].Length);
                }
                int[] pt = map_.mapchips_[yi][xi].GetUsePos(choiceNumber);
                int[] next = map_.GetCellLocation(pt[0], pt[1]);
                xi = next[0];
                yi = next[1];
            }
            if (type == 4 || type == 13) {

                /* 一番近い使用ポイントを選ぶ */
                if (model != null && mapChip.GetBuilding() != null) {
                    // Types 4 and 13 replace the random bank with the nearest one: use points are
                    // offsets from the building chip's draw position, compared by squared distance
                    // to the current position; ties keep the earlier bank.
                    int miBank = -1;
                    MapChip fromChip = mapChip.GetBuilding().GetMapChip();
                    for (int ii = 0; ii < model.usePos_[mapChip.GetFrame()].Length; ii++) {
                        if (miBank == -1) {
                            miBank = ii;
                            continue;
                        }
                        int[] p1 = model.usePos_[mapChip.GetFrame()][miBank];
                        int[] p2 = model.usePos_[mapChip.GetFrame()][ii];
                        int usePoint1X = fromChip.drawX_ + p1[0];
                        int usePoint1Y = fromChip.drawY_ + p1[1];
                        int usePoint2X = fromChip.drawX_ + p2[0];
                        int usePoint2Y = fromChip.drawY_ + p2[1];
                        float d1 = (usePoint1X - x_) * (usePoint1X - x_) +
                                   (usePoint1Y - y_) * (usePoint1Y - y_);
                        float d2 = (usePoint2X - x_) * (usePoint2X - x_) +
                                   (usePoint2Y - y_) * (usePoint2Y - y_);
                        if (d2 < d1) {
                            miBank = ii;
                        }
                    }
                    if (miBank != -1) {
                        choiceNumber = miBank;
                        int[] pt = mapChip.GetUsePos(choiceNumber);
                        int[] next = map_.GetCellLocation(pt[0], pt[1]);
                        xi = next[0];
                        yi = next[1];
                    }
                }
            }

            // Either branch sets the facing to the chip's frame turned by two, e.g. frame 1 gives
            // 3.
            queueDirection_ = 0;
            if (model != null && model.Check(ChipModel.FLAG_EXPOSURE)) {
                /* 見てる方向に合わす座標 */
                queueDirection_ = (mapChip.GetFrame() + 2) % 4;
            } else {
                queueDirection_ = (mapChip.GetFrame() + 2) % 4;
            }

            /*
             * 家、自販機、ベンチなためのしゃがむ人用
             */
            if (type == 0) {
                // Type 0 with FLAG_EXPOSURE takes the facing from the third element of the chosen
                // use position, again turned by two modulo 4.
                if (model != null && model.Check(ChipModel.FLAG_EXPOSURE)) {
                    /* チップごとに見る方向を指定できる */
                    queueDirection_ = model.usePos_[mapChip.GetFrame()][choiceNumber][2] + 2;
                    queueDirection_ %= 4;
                } else {
                    queueDirection_ = (mapChip.GetFrame() + 2) % 4;
                }
            }
            // Types 3 and 7 replace the facing with AppData.Random(4).
            switch (type) {
                case 3:
                    queueDirection_ = AppData.Random(4);
                    /* ランダム */
                    break;
                case 7:
                    queueDirection_ = AppData.Random(4);
                    break;
            }
            // queueVisitPos_ keeps the bank so type 0 routes to the same use position below.
            queueType_ = type;
            queueModelId_ = modelId;
            queueXi_ = xi;
            queueYi_ = yi;
            queueIndex_ = -1;
            /* 使用バンク */
            queueVisitPos_ = choiceNumber;

            // Already in the target cell with GetLastQueueIndex negative and a type other than 0:
            // the script is dropped and ArriveQueue runs now with queueIndex_ 0.
            if (fromPt[0] == xi && fromPt[1] == yi &&
                GetLastQueueIndex(map_, xi, yi, type, choiceNumber) < 0
                && type != 0
            ) {
                /* スクリプトを削除して，到着処理を実行 */
                ClearScript();
                queueIndex_ = 0;
                ChangeState(0);
                ArriveQueue();
                return;
            }
            // Types 4, 13, 3 and 12 route to the centre of the target cell, then queue with the
            // starting cell and wait time.
            if (type == 4) {
                AddCommandState(0);
                AddCommandMoveRoute(map_.mapchips_[yi][xi].GetCenter(), 0, offset);
                AddCommandQueue(fromPt, waitTime);
            } else if (type == 13) {
                AddCommandState(0);
                AddCommandMoveRoute(map_.mapchips_[yi][xi].GetCenter(), 0, offset);
                AddCommandQueue(fromPt, waitTime);
            } else if (type == 3) {
                AddCommandState(0);
                AddCommandMoveRoute(map_.mapchips_[yi][xi].GetCenter(), 0, offset);
                AddCommandQueue(fromPt, waitTime);
            } else if (type == 12) {
                AddCommandState(0);
                AddCommandMoveRoute(map_.mapchips_[yi][xi].GetCenter(), 0, offset);
                AddCommandQueue(fromPt, waitTime);
            } else if (type == 7) {
            /* 座標を指定する */
                int[] next;
                // Type 7 uses slot 8, 3, 5 or 1 when the cell differs from the building origin on
                // both axes, only y, only x or neither; without a building it goes by parity of xi
                // and yi. Example: xi=3, yi=4 without a building gives slot 3. Group members shift
                // one unit in y.
                next = map_.mapchips_[yi][xi].GetCenter();
                Building b = mapChip.GetBuilding();
                if (b != null) {
                    if (xi != b.xi_ && yi != b.yi_) {
                        next = map_.mapchips_[yi][xi].GetCellPos(8);
                    }
                    if (xi == b.xi_ && yi != b.yi_) {
                        next = map_.mapchips_[yi][xi].GetCellPos(3);
                    }
                    if (xi != b.xi_ && yi == b.yi_) {
                        next = map_.mapchips_[yi][xi].GetCellPos(5);
                    }
                    if (xi == b.xi_ && yi == b.yi_) {
                        next = map_.mapchips_[yi][xi].GetCellPos(1);
                    }
                } else {
                    if (xi % 2 == 0 && yi % 2 == 0) {
                        next = map_.mapchips_[yi][xi].GetCellPos(8);
                    }
                    if (xi % 2 == 1 && yi % 2 == 0) {
                        next = map_.mapchips_[yi][xi].GetCellPos(3);
                    }
                    if (xi % 2 == 0 && yi % 2 == 1) {
                        next = map_.mapchips_[yi][xi].GetCellPos(5);
                    }
                    if (xi % 2 == 1 && yi % 2 == 1) {
                        next = map_.mapchips_[yi][xi].GetCellPos(1);
                    }
                }
                if (groupOwner_ != null) {
                    next[1]++;
                }
                // Inside the target cell already, a direct move replaces the routed one.
                if (fromPt[0] == xi && fromPt[1] == yi) {
                    AddCommandState(0);
                    AddCommandMove(next[0], next[1], 0);
                    AddCommandQueue(fromPt, waitTime);
                } else {
                    AddCommandState(0);
                    AddCommandMoveRoute(next, 0, offset);
                    AddCommandQueue(fromPt, waitTime);
                }
            } else if (type == 6) {
                /* 最終座標を指定する */
                AddCommandState(0);
                // Type 6 ends at slot 8 of the target cell.
                AddCommandMoveRoute(map_.mapchips_[yi][xi].GetCellPos(8),
                    0, offset
                );
                AddCommandQueue(fromPt, waitTime);
            } else if (type == 0) {
                AddCommandState(0);
                // Type 0 ends at the use position picked above.
                AddCommandMoveRoute(map_.mapchips_[yi][xi].GetUsePos(queueVisitPos_), 0,
                    offset);
                AddCommandQueue(fromPt, waitTime);
            } else if (type == 2) {
                /* 入口までいく */
                AddCommandState(0);
                // Type 2 turns on FLAG_ALPHA2, moves straight, without routing, to the current
                // position offset by (-24, +12), and queues there with wait -1. Children of a type
                // 2 group get the same commands and the group is dissolved.
                AddCommandFlag(FLAG_ALPHA2);
                /* 玄関まで行く */
                int[] s2 = new int[]{(int) x_ - 24, (int) y_ + 12};
                AddCommandMove(s2, 0);
                /* 退出キュー */
                AddCommandQueue(s2, -1);
                if (groupType_ == 2 && groupChildren_ != null) {
                    for (int i = 0; i < groupChildren_.Size(); i++) {
                        Human c = groupChildren_.ElementAt(i);
                        c.AddCommandState(0);
                        c.AddCommandFlag(FLAG_ALPHA2);
                        c.AddCommandMove(s2, 0);
                        c.AddCommandQueue(s2, -1);
                        c.groupOwner_ = null;
                        c.groupType_ = 0;
                    }
                    groupChildren_ = null;
                    groupType_ = 0;
                }
            } else {
                AddCommandState(0);
                // Any other type routes to GetUsePos(-1) of the target cell.
                AddCommandMoveRoute(map_.mapchips_[yi][xi].GetUsePos(-1), 0, offset);
                AddCommandQueue(fromPt, waitTime);
            }
        }

        public void SetQueueHatake(int[] point, int waitTime) {
            // Queues a type 5 trip to an exact point with no model and no offset; the queue cell
            // is the one containing the point. Unlike SetQueue it never arrives at once and sets
            // neither facing nor queueVisitPos_.
            if (waitTime == 0) waitTime = -1;
            /* キュー開始 */
            ClearQueue();
            int[] psh = map_.GetCellLocation(point[0], point[1]);
            int xi = psh[0];
            int yi = psh[1];
            int[] fromPt = map_.GetCellLocation((int) x_, (int) y_);

            int[][][] routeMap = null;
            map_.c3PriorityIndoor_ = BitUtil.Check(flag_, 4);

            MapChip mapChip = map_.mapchips_[yi][xi];
            ChipModel model = mapChip.GetModel();
            Building b = mapChip.GetBuilding();
            queueType_ = 5;
            queueModelId_ = -1;
            queueXi_ = xi;
            queueYi_ = yi;
            queueIndex_ = -1;
            AddCommandState(0);
            AddCommandMoveRoute(new int[]{point[0], point[1]}, 0, 0);
            AddCommandQueue(fromPt, waitTime);
        }
    }
}
