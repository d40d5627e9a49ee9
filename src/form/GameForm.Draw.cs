/*
 * Draws one frame of the game map form. Draw skips the whole frame when a covering sub form sits
 * above this form. Otherwise it clamps the zoom, runs _draw inside a try block and then draws the
 * top info bar, storing the elapsed milliseconds in drawMillis_. _draw copies the prepared
 * offscreen map image to the screen and adds weather sprites. Then, depending on state_ and on
 * whether this form is topmost, it draws cursor markers, action buttons, bottom info, contest and
 * item popups and the menu, registering a touch region with GameView.AddTouch beside each button.
 * errFunc_ and errLine_ are shared progress markers set before each section so a failure can be
 * traced to the last section reached; both return to -1 only when _draw runs to its end.
 */
using java.lang;

using kairo.unity.form;
using kairo.unity.ui;
using kairo.unity.surface;
using kairo.unity.util;
using kairo.unity.graph;

using main;
using data;
using game;

using GameView = surface.GameView;

namespace form
{
    public partial class GameForm : MyFormBase
    {
        /// <summary>
        /// ドロー
        /// </summary>
        public override void Draw(Graphics g)
        {
            // The base form draws first, so everything below is painted over it.
            base.Draw(g);
            // Both view sizes are recomputed on every frame, so a change in game size takes effect
            // immediately; VIEW_H excludes the VIEW_Y band at the top.
            VIEW_W = view_.GetGameWidth();
            VIEW_H = view_.GetGameHeight() - VIEW_Y;
            bool isSub = false;
            // Walks the forms stacked above this one, from the topmost down to just above this
            // form's index n. Only an unbroken run of id-4 forms at the top is examined; the first
            // form with another id ends the scan.
            for (int n = FormManager.GetInstance().GetFormIndex(this), i = FormManager.GetInstance().GetFormsNum() - 1; i > n; i--)
            {
                FormBase form = FormManager.GetInstance().GetForm(i);
                if (form.GetId() != 4)
                {
                    break;
                }
                // The cast relies on the id check above: only forms whose GetId() returns 4 reach
                // this line.
                SubForm subForm = (SubForm)form;
                // Column 3 of the sub form's config row decides whether it hides the map. If any
                // form in the run has it set to 1, the frame is skipped entirely, including
                // DrawTopInfo and the drawMillis_ update.
                if (SubForm.configData_[subForm.type_][3] == 1)
                {
                    isSub = true;
                    break;
                }
            }
            if(isSub)
            {
                return;
            }
            // The measured time covers the scale clamp, _draw and DrawTopInfo.
            long timeStart = JSystem.CurrentTimeMillis();
            // The allowed zoom range is GetScaleMin() to GetScaleMax() + 40; for example, with a
            // maximum of 200, a scale_ of 260 becomes 240. SetScale runs only when clamping
            // changed the value, so an in-range scale is left untouched.
            int scale = AppData.Clamp(scale_, GetScaleMin(), GetScaleMax() + 40);
            if(scale != scale_)
            {
                SetScale(scale);
            }
            try
            {
                _draw(g);
            }
            catch (System.Exception e)
            {
                // In debug builds the last section marker reached inside _draw is logged. The
                // exception is then rethrown, so DrawTopInfo and the timing update do not run for
                // that frame.
                if (kairo.common.cfg.Config.DEBUG)
                {
                    Log.Info("errLine=" + errLine_, null);
                }
                throw e;
            }
            // Drawn after the map content so the top info stays on top of it.
            DrawTopInfo(g);
            drawMillis_ = JSystem.CurrentTimeMillis() - timeStart;
        }

        /// <summary>
        /// Paints the map view and its overlays in a fixed order. Later sections draw over earlier
        /// ones, and touch regions are registered during the same pass in which their images are
        /// drawn.
        /// </summary>
        public void _draw(Graphics g)
        {
            // errFunc_ 2 marks this method as the one running; errLine_ then advances in steps of
            // 10, one step per section.
            errFunc_ = 2;
            errLine_ = 0;
            bool isAutoBuildMode = apdat_.save_.ints[10] != 0;
            //------------------------------------

            Map map = apdat_.scene_.GetCurrentMap();
            
            // loc holds the cursor cell as [x, y], while mapchips_ is indexed [y][x].
            int[] loc = GetCurCellLocation();
            bool inRange = true;
            // The CheckLot result is inverted. The chip lookups below run only when CheckLot
            // returns true for the cursor cell, that is, when inRange is false.
            inRange = !map.CheckLot(loc[0], loc[1]);

            bool isNotScene = !sceneMode_;
            
            // drawDx and drawDy turn map positions into screen positions before scaling. For
            // example, with camX_ 100, a chip drawX_ of 148 and scale_ 150, the chip centre lands
            // at (148 + 24 - 100) * 150 / 100 = 108.
            int drawDx = 0 - camX_;
            int drawDy = VIEW_Y - camY_;

            MapChip mapChip = null;
            ChipModel buildModel = null;
            errLine_ = 10;
            if (!inRange)
            {
                // When the cursor chip belongs to a building and state_ is not 1, mapChip is
                // swapped for the building's anchor chip at (xi_, yi_). The swap does not happen
                // in state 5 while changeChip_ is set. The placement buttons further down are
                // positioned from whichever chip is chosen here.
                mapChip = map.mapchips_[loc[1]][loc[0]];
                if (mapChip.GetBuilding() != null && state_ != 1)
                {
                    if (state_ != 5 || changeChip_ == null)
                    {
                        Building building = mapChip.GetBuilding();
                        mapChip = map.mapchips_[building.yi_][building.xi_];
                        buildModel = mapChip.GetModel();
                    }
                }
                // buildModel always ends up as the model of the final mapChip chosen above.
                buildModel = mapChip.GetModel();
            }
            errLine_ = 20;

            // The drag region with id 17 is registered only in the states listed in the inner
            // test. States 3, 4, 7 and 8 pass the outer test but fail the inner one, so they get
            // no drag region.
            if (state_ == 0 || state_ == 1 || state_ == STATE_BUILD_CHILD || state_ == 2 || state_ == 6 || state_ == 9 || state_ == STATE_BUILD_HATAKE_AROUND
                || state_ == 3 || state_ == 4 || state_ == 5 || state_ == STATE_CHANGE_HATAKE || state_ == STATE_CHANGE_HATAKE_AROUND
                || state_ == 7 || state_ == 8 || state_ == STATE_CONTEST_SELECT || state_ == STATE_RESIDENT_HIKKOSHI || state_ == STATE_EVENT_CORNER || state_ == STATE_CAPTURE)
            {
                //タッチ座標を取得(シーン木)
                if (state_ == 0 || state_ == 1 || state_ == STATE_BUILD_CHILD || state_ == 2 || state_ == 6 || state_ == 9 || state_ == STATE_BUILD_HATAKE_AROUND
                    || state_ == 5 || state_ == STATE_CHANGE_HATAKE || state_ == STATE_CHANGE_HATAKE_AROUND
                    || state_ == STATE_CONTEST_SELECT || state_ == STATE_RESIDENT_HIKKOSHI || state_ == STATE_EVENT_CORNER || state_ == STATE_CAPTURE)
                {
                    // While CheckFirstTouch(17) is true, the region is widened to a 2000 by 2000
                    // box starting at -1000, reaching far past the screen edges. Otherwise the
                    // region matches the map view.
                    if (view_.CheckFirstTouch(17))
                    {
                        GameView.AddTouch(g, 17, -1000, -1000, 2000, 2000, 0, TouchOption.Drag(1, 1).Flag(40));
                    }
                    else
                    {
                        int gameH = VIEW_H;
                        // In portrait layout the bottom 35 px are left out of the drag region; for
                        // example, VIEW_W 360 and VIEW_H 580 give a region 545 px high.
                        if (VIEW_W < VIEW_H)
                        {
                            gameH -= 35;
                        }
                        GameView.AddTouch(g, 17, 0, VIEW_Y, VIEW_W, gameH, 0, TouchOption.Drag(1, 1));
                    }
                }
            }
            errLine_ = 30;
            
            //------------------------------------
            UpdateOffscreenTopBar();
            errLine_ = 40;
            // The offscreen map image is drawn scaled into the view rectangle that starts at
            // VIEW_Y.
            g.DrawScaledImage(offGameScreen_.Image, 0, VIEW_Y, VIEW_W, VIEW_H,
                0, VIEW_Y, GetGameWidth(), GetGameHeight());

            //------------------------------------
            errLine_ = 50;
            // Image expansion is set to 0 for the weather overlay and set back to 0.2 once the
            // overlay is done.
            Graphics.SetImageExpand(0);
            int env = -1;
            // Weather values 2, 4 and 3 select sprite sets 66, 69 and 67. Any other value leaves
            // env at -1, and no overlay is drawn.
            if (apdat_.GetWeather() == 2)
            {
                env = 66;
            }
            if (apdat_.GetWeather() == 4)
            {
                env = 69;
            }
            if (apdat_.GetWeather() == 3)
            {
                env = 67;
            }
            if (env != -1)
            {
                // The overlay is tiled across the view in steps of the third element of frame 0's
                // bounding rect. The animation frame advances once every 10 updates and wraps at
                // GetMaxFrame(); for example, update_ 125 with 4 frames gives 12 % 4 = 0.
                int boundX = apdat_.resGame_.seb[env].GetBoundingRect(0)[2];
                int frame = (update_ / 10) % apdat_.resGame_.seb[env].GetMaxFrame();
                for (int x = 0; x < VIEW_W; x += boundX)
                {
                    // Element 1 of the sprite array selects the image; elements 2 to 5 are passed
                    // on to DrawImage.
                    int[] sp = apdat_.resGame_.seb[env].GetSprite(frame, 0);
                    g.DrawImage(apdat_.resGame_.img[sp[1]], x, VIEW_Y, sp[2], sp[3], sp[4], sp[5]);
                }
            }
            
            //------------------------------------
            Graphics.SetImageExpand(0.2f);
            errLine_ = 60;
            if (state_ == STATE_CONTEST_SELECT)
            {
                // Title bar centred on the view, showing the selected contest's name.
                apdat_.DrawTitleBar01(g, VIEW_W / 2, VIEW_Y, apdat_.contestData_[contestNo_].name_);
            }
            errLine_ = 70;
            // The drag hint appears only on the topmost form, in the listed states, while
            // CheckFirstTouch(17) holds, isBuildTrack_ is false and touchBuildDrag_ is set.
            if (apdat_.IsTopForm(this))
            {
                if (state_ == 1 || state_ == STATE_BUILD_CHILD || state_ == 6 || state_ == 9
                    ||state_ == 2 || state_ == 5 || state_ == STATE_CHANGE_HATAKE
                    || state_ == STATE_CONTEST_SELECT || state_ == STATE_EVENT_CORNER)
                {
                    if (view_.CheckFirstTouch(17))//シーン
                    {
                        if(!isBuildTrack_ && touchBuildDrag_)
                        {
                            // The clip keeps the arrows and edge strips inside the map view until
                            // ClearImageClip below.
                            g.SetImageClip(0, VIEW_Y, VIEW_W, VIEW_H);
                            // touchBuildDragFrame_ keeps counting across frames. alpha stays at
                            // 255 for the first 20 frames and then eases toward 0 over the next
                            // 20; once alpha is no longer above 0, the four arrows around the cell
                            // stop drawing.
                            touchBuildDragFrame_++;
                            int alpha = 255;
                            if(touchBuildDragFrame_ > 20)
                            {
                                alpha = Graph.Easing(255, 0, 20, touchBuildDragFrame_ - 20, 0); ;
                            }
                            if(alpha > 0)
                            {
                                int[] cell = GetCurCellLocation();
                                int[] iso = map.GetIsometric(cell[0], cell[1]);
                                // Converts the cursor cell to screen space around its centre. For
                                // example, iso (200, 100), camera (100, 50) and scale_ 150 give cx
                                // = (200 + 24 - 100) * 150 / 100 = 186 and cy = VIEW_Y + 93. The
                                // four frames of set 40 are then placed 48 px to the side and 24
                                // px up or down.
                                int cx = 0 + (iso[0] + 24 - camX_) * scale_ / 100;
                                int cy = VIEW_Y + (iso[1] + 12 - camY_) * scale_ / 100;
                                apdat_.resGame_.DrawSeb(g, cx + 48, cy - 24, 40, 0);
                                apdat_.resGame_.DrawSeb(g, cx + 48, cy + 24, 40, 1);
                                apdat_.resGame_.DrawSeb(g, cx - 48, cy + 24, 40, 2);
                                apdat_.resGame_.DrawSeb(g, cx - 48, cy - 24, 40, 3);
                            }
                            // Edge indicators: when the last touch lies within 24 px of the right,
                            // bottom or left edge of the area above the bottom info bar, or has a
                            // y below 43, a strip from set 42 and an arrow from set 41 are drawn
                            // on that edge.
                            int touchX = view_.lastTouchX;
                            int touchY = view_.lastTouchY;
                            int areaW = VIEW_W;
                            int areaH = VIEW_H - BOTTOM_INFO_BAR;
                            if (touchY < 43)
                            {
                                apdat_.DrawSebScale(g, 0, VIEW_Y, apdat_.resGame_.seb[42], 0, areaW, -1);
                                apdat_.resGame_.DrawSeb(g, 0 + areaW / 2, VIEW_Y, 41, 0);
                            }
                            if (touchX > 0 + areaW - 24)
                            {
                                apdat_.DrawSebScale(g, 0 + areaW, VIEW_Y, apdat_.resGame_.seb[42], 1, -1, areaH);
                                apdat_.resGame_.DrawSeb(g, 0 + areaW, VIEW_Y + areaH / 2, 41, 1);
                            }
                            if (touchY > VIEW_Y + areaH - 24)
                            {
                                apdat_.DrawSebScale(g, 0, VIEW_Y + areaH, apdat_.resGame_.seb[42], 2, areaW, -1);
                                apdat_.resGame_.DrawSeb(g, 0 + areaW / 2, VIEW_Y + areaH, 41, 2);
                            }
                            if (touchX < 24)
                            {
                                apdat_.DrawSebScale(g, 0, VIEW_Y, apdat_.resGame_.seb[42], 3, -1, areaH);
                                apdat_.resGame_.DrawSeb(g, 0, VIEW_Y + areaH / 2, 41, 3);
                            }
                            g.ClearImageClip();
                        }
                    }
                }
            }
            errLine_ = 80;
            // cursorHideWait_ > 0 gates every cursor overlay in this section and the next.
            if (apdat_.IsTopForm(this) && isNotScene && cursorHideWait_ > 0)
            {
                if (state_ == 0 || state_ == 3 || state_ == 4)
                {
                    if (focus_ != null && focus_.state_ != 3)
                    {
                        // The focus position is scaled the same way as chips; y gets 6 px added
                        // before scaling.
                        float x = (focus_.x_ + drawDx) * scale_ / 100.0f;
                        float y = (focus_.y_ + drawDy + 6.0f) * scale_ / 100.0f;
                        if (!trackingFocus_)
                        {
                        }
                        else if (focus_.type_ == 3 || BitUtil.Check(focus_.flag_, 32768))
                        {
                        }
                        else if (focus_.type_ == 0 && BitUtil.Check(focus_.flag_, 40))
                        {
                        }
                        else if (focus_.type_ == 2 && BitUtil.Check(focus_.flag_, 40))
                        {
                        }
                        else if (focus_.type_ == 1)
                        {
                        }
                        else if(focus_.fukidashiNo_ == -1)
                        {
                            // Only a focus with fukidashiNo_ equal to -1 reaching this branch gets
                            // a marker. The marker is raised by the scaled headOffY_ minus 30,
                            // centred by the -15 shift, and paired with a 30 by 30 touch region
                            // with id 27.
                            y += focus_.headOffY_ * scale_ / 100.0f - 30;
                            apdat_.resInterface_.seb[10].DrawFrame(g, x - 15, y, apdat_.resInterface_.img, 7);
                            GameView.AddTouch(g, 27, (int)x - 15, (int)y, 30, 30, 
                                20, TouchOption.Create(4).Margin(0, 0, 0, 0));
                        }
                    }
                }
            }
            //------------------------------------
            errLine_ = 90;
            if (apdat_.IsTopForm(this) && isNotScene)
            {
                if (state_ == 0 || state_ == 4)
                {
                    if (cursorHideWait_ > 0
                    && !inRange)
                    {
                        // Re-reads the cursor chip, then, when a building is there, switches to
                        // the building's own chip so the icons are positioned from it.
                        mapChip = map.mapchips_[loc[1]][loc[0]];
                        Building building = mapChip.GetBuilding();
                        if (building != null)
                        {
                            ChipModel model = building.GetModel();
                            mapChip = building.GetMapChip();
                            float x = (mapChip.drawX_ + 24 + drawDx) * scale_ / 100.0f;
                            // Taller buildings lift the icon 23 px per extra row; for example, a
                            // height of 3 gives drawY_ - 46. A 1x1 model instead uses a fixed -12.
                            float y = (mapChip.drawY_ - (model.GetHeightNum() - 1) * 23 + drawDy) * scale_ / 100.0f;
                            if (model.GetWidthNum() == 1 && model.GetHeightNum() == 1)
                            {
                                x = (mapChip.drawX_ + 24 + drawDx) * scale_ / 100.0f;
                                y = (mapChip.drawY_ - 12 + drawDy) * scale_ / 100.0f;
                            }
                            // The select icon appears only when no focus is set and the building
                            // model has FLAG_SELECT.
                            if (cursorHideWait_ > 0 && focus_ == null && building.GetModel().Check(ChipModel.FLAG_SELECT))
                            {
                                // For type-4 models whose hatake_ has no data, the touch region is
                                // 40 by 36 and sits above the drawn point, centred on it: from (x0
                                // - 20, y0 - 36).
                                if (model.type_ == 4 && building.hatake_.data_ == null)//基盤
                                {
                                    int x0 = (int)x;
                                    int y0 = (int)y;
                                    int wt = 40;
                                    int ht = 36;
                                    apdat_.resCom_.seb[120].DrawFrame(g, x0, y0, apdat_.resCom_.img, 0);
                                    if(state_ == 0)
                                    {
                                        GameView.AddTouch(g, 36, x0 - wt / 2, y0 - ht, wt, ht,
                                            131072, TouchOption.Create(4).Margin(0, 0, 0, 0));
                                    }
                                }
                                else
                                {
                                    // Other buildings get a 39 by 24 icon with its top-left at (x
                                    // - 18, y - 12). The touch region is added only in state 0, so
                                    // in state 4 the icon is visible but cannot be touched.
                                    int dx = (int)x - 18;
                                    int dy = (int)y - 12;
                                    int wt = 39;
                                    int ht = 24;
                                    apdat_.resInterface_.seb[15].DrawFrame(g, dx, dy, apdat_.resInterface_.img, 0);
                                    if (state_ == 0)
                                    {
                                        GameView.AddTouch(g, 32, dx, dy, wt, ht,
                                            131072, TouchOption.Create(4).Margin(0, 0, 0, 0));
                                    }
                                    // A type-16 building whose resident has type_ 0 also gets
                                    // speech balloon 42 drawn 12 px above the point.
                                    if (model.type_ == 16)
                                    {
                                        if (building.resident_ != null && building.resident_.type_ == 0)
                                        {
                                            apdat_.DrawFukidashi(g, x, y - 12, 42);
                                        }
                                    }
                                }
                            }
                        }

                        if (state_ == 0 && focus_ == null && building != null)
                        {
                            ChipModel buildModel1 = mapChip.GetUnderStackTopModel();
                            if (building != null)
                            {
                                buildModel1 = building.GetModel();
                            }
                            // These buttons sit below the building: y moves down 23 px per extra
                            // row, or 34 px for a 1x1 model.
                            float x = (mapChip.drawX_ + 24 + drawDx) * scale_ / 100.0f;
                            float y = (mapChip.drawY_ + (buildModel1.GetHeightNum() - 1) * 23 + drawDy) * scale_ / 100.0f;
                            if (buildModel1.GetWidthNum() == 1 && buildModel1.GetHeightNum() == 1)
                            {
                                x = (mapChip.drawX_ + 24 + drawDx) * scale_ / 100.0f;
                                y = (mapChip.drawY_ + 24 + 10 + drawDy) * scale_ / 100.0f;
                            }
                            //見えないマンホール回避
                            if (buildModel1.type_ == 5)
                            {
                            }
                            else
                            {
                                // Two 30 px buttons, 35 px apart, use frames 5 and 6. Both use
                                // touch id 32 with different codes (132072 and 133072), so a touch
                                // handler can tell the two apart.
                                x = x - 35;
                                apdat_.resInterface_.seb[10].DrawFrame(g, x, y, apdat_.resInterface_.img, 5);
                                GameView.AddTouch(g, 32, (int)x, (int)y, 30, 30,
                                    132072, TouchOption.Create(4).Margin(0, 0, 0, 0));
                                x = x + 35;
                                apdat_.resInterface_.seb[10].DrawFrame(g, x, y, apdat_.resInterface_.img, 6);
                                GameView.AddTouch(g, 32, (int)x, (int)y, 30, 30,
                                    133072, TouchOption.Create(4).Margin(0, 0, 0, 0));
                            }
                        }
                    }
                }
            }

            //------------------------------------
            errLine_ = 100;
            if (apdat_.IsTopForm(this) && isNotScene)
            {
                // Placement and change states; the button layout depends on the state and on
                // whether a cursor chip was found.
                if (state_ == 1 || state_ == STATE_BUILD_CHILD || state_ == 6 || state_ == 9
                    || state_ == 5 || state_ == STATE_CHANGE_HATAKE || state_ == STATE_BUILD_HATAKE_AROUND || state_ == STATE_CHANGE_HATAKE_AROUND || state_ == STATE_EVENT_CORNER)
                {
                    if (state_ == STATE_BUILD_HATAKE_AROUND || state_ == STATE_CHANGE_HATAKE_AROUND)
                    {
                        //周囲と繋げない
                        errLine_ = 110;
                        int bt_wt = 90;
                        int bt_ht = 33;
                        // The button is centred 70 px above the bottom in portrait. In landscape
                        // it is right-aligned with a 4 px margin; for example, a width of 640
                        // gives x = 546.
                        int bt_x = (view_.GetGameWidth() - bt_wt) / 2;
                        int bt_y = view_.GetGameHeight() - 70;
                        if (VIEW_W > VIEW_H)
                        {
                            bt_x = view_.GetGameWidth() - bt_wt - 4;
                        }
                        apdat_.resInterface_.seb[17].DrawFrame(g, bt_x, bt_y, apdat_.resInterface_.img, 0);
                        g.PushFont(10);
                        TextLayout.Draw(g, LT("周囲と\nくっつけない"), bt_x, bt_y, bt_wt, bt_ht, Graphics.GetColorOfRGB(0, 0, 0), 1, 34);
                        g.PopFont();
                        GameView.AddTouch(g, 36, bt_x, bt_y, bt_wt, bt_ht, 
                            132072, TouchOption.Create().Margin(0, 0, 0, 0));
                        // save_.ints[4] and [5] give the map point used to anchor the buttons in
                        // this and several later branches; the result is placed 30 px below it
                        // after scaling.
                        float x = (apdat_.save_.ints[4] + drawDx) * scale_ / 100.0f;
                        float y = (apdat_.save_.ints[5] + drawDy) * scale_ / 100.0f + 30;
                        bool hasAroud = false;
                        // The confirm and cancel pair is drawn only when the cursor building's
                        // hatake_ is already in buildHatakeAround_; otherwise only the fixed
                        // button above appears.
                        if (map.CheckLot(loc[0], loc[1]))
                        {
                            Building build = map.mapchips_[loc[1]][loc[0]].GetBuilding();
                            if (build != null && build.hatake_ != null)
                            {
                                hasAroud = buildHatakeAround_.Contains(build.hatake_);
                            }
                        }
                        if (hasAroud)
                        {
                            x -= 35;
                            apdat_.resInterface_.seb[10].DrawFrame(g, x, y, apdat_.resInterface_.img, 0);
                            GameView.AddTouch(g, 27, (int)x, (int)y, 30, 30,
                            851971, TouchOption.Create(4).Margin(0, 0, 0, 0));
                            x += 35;
                            apdat_.resInterface_.seb[10].DrawFrame(g, x, y, apdat_.resInterface_.img, 1);
                            GameView.AddTouch(g, 32, (int)x, (int)y, 30, 30,
                                20, TouchOption.Create(4).Margin(0, 0, 0, 0));
                        }
                        errLine_ = 120;
                    }
                    else if (mapChip != null)
                    {
                        errLine_ = 130;
                        int drawCX = mapChip.xi_;
                        int drawCY = mapChip.yi_;
                        ChipModel buildModel1 = null;
                        // buildNo_ of -1 means no model. State 5 without changeChip_ forces the
                        // model to null, which also removes the rotate button.
                        if (buildNo_ != -1)
                        {
                            buildModel1 = apdat_.chipModels_[buildNo_];
                        }
                        if (state_ == 5 && changeChip_ == null)
                        {
                            buildModel1 = null;
                        }
                        // The y position comes from the same chip through its map_, so a
                        // building's anchor chip sets the row.
                        float x = (mapChip.drawX_ + 24 + drawDx) * scale_ / 100.0f;
                        float y = (mapChip.map_.mapchips_[drawCY][drawCX].drawY_ + 23 + drawDy) * scale_ / 100.0f;
                        // Keeps the buttons above the bottom info bar; for example, VIEW_Y 40,
                        // VIEW_H 600 and a bar height of 60 cap y at 550.
                        y = AppData.Clamp(y, 0.0f, VIEW_Y + VIEW_H - BOTTOM_INFO_BAR - 30);

                        // Buttons 35 px apart start 35 px left of centre. A rotatable model shifts
                        // the row another 17 px left and adds a third button; for example, a
                        // centre x of 200 gives buttons at 148, 183 and 218.
                        x = x - 35;
                        if (buildModel1 != null && buildModel1.IsRotateModel())
                        {
                            x = x - 17;
                        }
                        apdat_.resInterface_.seb[10].DrawFrame(g, x, y, apdat_.resInterface_.img, 0);
                        GameView.AddTouch(g, 27, (int)x, (int)y, 30, 30, 
                            851971, TouchOption.Create(4).Margin(0, 0, 0, 0));
                        x = x + 35;
                        apdat_.resInterface_.seb[10].DrawFrame(g, x, y, apdat_.resInterface_.img, 1);
                        GameView.AddTouch(g, 32, (int)x, (int)y, 30, 30, 
                            20, TouchOption.Create(4).Margin(0, 0, 0, 0));
                        if (buildModel1 != null && buildModel1.IsRotateModel())
                        {
                            x = x + 35;
                            apdat_.resInterface_.seb[10].DrawFrame(g, x, y, apdat_.resInterface_.img, 4);
                            GameView.AddTouch(g, 27, (int)x, (int)y, 30, 30, 
                                851981, TouchOption.Create(4).Margin(0, 0, 0, 0));
                        }
                        errLine_ = 140;
                    }
                    else
                    {
                        errLine_ = 150;
                        // Without a cursor chip only the frame-0 button is shown, shifted 17 px
                        // left instead of 35.
                        float x = (apdat_.save_.ints[4] + drawDx) * scale_ / 100.0f;
                        float y = (apdat_.save_.ints[5] + drawDy) * scale_ / 100.0f + 30;
                        x = x - 17;
                        apdat_.resInterface_.seb[10].DrawFrame(g, x, y, apdat_.resInterface_.img, 0);
                        GameView.AddTouch(g, 27, (int)x, (int)y, 30, 30, 
                            851971, TouchOption.Create(4).Margin(0, 0, 0, 0));
                        errLine_ = 160;
                    }
                }
                else if (state_ == 2)
                {
                    errLine_ = 170;
                    float x = (apdat_.save_.ints[4] + drawDx) * scale_ / 100.0f;
                    float y = (apdat_.save_.ints[5] + drawDy) * scale_ / 100.0f + 30;
                    // The frame-1 button appears only when CheckLot holds for the cursor cell. The
                    // first button's shift of 35 or 17 px keeps either the pair or the single
                    // button near the anchor.
                    if (map.CheckLot(loc[0], loc[1]))
                    {
                        x = x - 35;
                    }
                    else 
                    {
                        x = x - 17;
                    }
                    apdat_.resInterface_.seb[10].DrawFrame(g, x, y, apdat_.resInterface_.img, 0);
                    GameView.AddTouch(g, 27, (int)x, (int)y, 30, 30, 
                        851971, TouchOption.Create(4).Margin(0, 0, 0, 0));
                    if (map.CheckLot(loc[0], loc[1]))
                    {
                        x = x + 35;
                        apdat_.resInterface_.seb[10].DrawFrame(g, x, y, apdat_.resInterface_.img, 1);
                        GameView.AddTouch(g, 32, (int)x, (int)y, 30, 30, 
                            20, TouchOption.Create(4).Margin(0, 0, 0, 0));
                    }
                    errLine_ = 180;
                }
                else if (state_ == STATE_CONTEST_SELECT)
                {
                    errLine_ = 190;
                    // Same layout rule as state 2: the second button appears only when CheckLot
                    // holds.
                    float x = (apdat_.save_.ints[4] + drawDx) * scale_ / 100.0f;
                    float y = (apdat_.save_.ints[5] + drawDy) * scale_ / 100.0f + 30;
                    if (map.CheckLot(loc[0], loc[1]))
                    {
                        x = x - 35;
                    }
                    else
                    {
                        x = x - 17;
                    }
                    apdat_.resInterface_.seb[10].DrawFrame(g, x, y, apdat_.resInterface_.img, 0);
                    GameView.AddTouch(g, 27, (int)x, (int)y, 30, 30,
                        851971, TouchOption.Create(4).Margin(0, 0, 0, 0));
                    if (map.CheckLot(loc[0], loc[1]))
                    {
                        x = x + 35;
                        apdat_.resInterface_.seb[10].DrawFrame(g, x, y, apdat_.resInterface_.img, 1);
                        GameView.AddTouch(g, 32, (int)x, (int)y, 30, 30,
                            20, TouchOption.Create(4).Margin(0, 0, 0, 0));
                    }
                    errLine_ = 200;
                }
                else if (state_ == STATE_RESIDENT_HIKKOSHI)
                {
                    errLine_ = 210;
                    float x = (apdat_.save_.ints[4] + drawDx) * scale_ / 100.0f;
                    float y = (apdat_.save_.ints[5] + drawDy) * scale_ / 100.0f + 30;
                    // The second button appears only over a type-16 chip whose building differs
                    // from human_.home_.
                    if (mapChip != null && mapChip.GetModel() != null && mapChip.GetModel().type_ == 16 && mapChip.GetBuilding() != human_.home_)
                    {
                        x -= 35;
                    }
                    else
                    {
                        x -= 17;
                    }
                    apdat_.resInterface_.seb[10].DrawFrame(g, x, y, apdat_.resInterface_.img, 0);
                    GameView.AddTouch(g, 27, (int)x, (int)y, 30, 30, 
                        851971, TouchOption.Create(4).Margin(0, 0, 0, 0));
                    if (mapChip != null && mapChip.GetModel() != null && mapChip.GetModel().type_ == 16 && mapChip.GetBuilding() != human_.home_)
                    {
                        x += 35;
                        apdat_.resInterface_.seb[10].DrawFrame(g, x, y, apdat_.resInterface_.img, 1);
                        GameView.AddTouch(g, 32, (int)x, (int)y, 30, 30, 
                            20, TouchOption.Create(4).Margin(0, 0, 0, 0));
                    }
                    errLine_ = 220;
                }
            }
            //------------------------------------
            errLine_ = 230;
            // The capture label blinks by moving between y 23 and 24 every 20 draws.
            if (state_ == STATE_CAPTURE)
            {
                g.SetColor(AppData.COLOR_BLUE);

                g.DrawStringBold(LT("撮影モード"), VIEW_W / 2, 23 + (draw_ / 20) % 2, AppData.COLOR_WHITE, 2);
            }
            else if(state_ == STATE_CAPTURE_EXE)
            {
            }
            else if (apdat_.IsTopForm(this))
            {
                // The bottom info returns the y at which the history list starts. Contest select
                // and STATE_RESIDENT_HIKKOSHI show this form's history_, states 0, 3 and 4 show
                // the map's history_, and other states show no history.
                if (state_ == STATE_CONTEST_SELECT)
                {
                    int y = DrawBottomInfoContest(g, loc, inRange, isNotScene);
                    DrawMapHistory(g, history_, y);
                }
                else if (state_ == 0 || state_ == 3 || state_ == 4)
                {
                    //状態&時間
                    int y = DrawBottomInfo(g, loc[0], loc[1], inRange, isNotScene);
                    DrawMapHistory(g, map.history_, y);
                }
                else if (state_ == STATE_RESIDENT_HIKKOSHI)
                {
                    int y = DrawBottomInfo(g, loc[0], loc[1], inRange, isNotScene);
                    DrawMapHistory(g, history_, y);
                }
                else
                {
                    DrawBottomInfo(g, loc[0], loc[1], inRange, isNotScene);
                }
                // The rank-up overlay is drawn only in states 0, 3 and 4.
                if (apdat_.rankup_ != null)
                {
                    if (state_ == 0 || state_ == 3 || state_ == 4)
                    {
                        apdat_.rankup_.Draw(g);
                    }
                }
            }
            //------------------------------------
            errLine_ = 240;
            if (state_ == 0 || state_ == 3 || state_ == 4)
            {
                if (apdat_.contest_ != null)
                {
                    // The contest badge sits just under the top bar; its icon cycles through 3
                    // frames, one step every 10 updates, next to the contest points.
                    int x = 0;
                    int y = apdat_.GetTopBarHeight();
                    apdat_.resInterface_.seb[63].DrawFrame(g, x, y, apdat_.resInterface_.img, 0);
                    apdat_.resCom_.seb[111].DrawFrame(g, x + 1, y + 1, apdat_.resCom_.img, (update_ / 10) % 3);
                    apdat_.DrawNumImage(g, 0, string.Empty, apdat_.contest_.point_, string.Empty,
                        x + 52 - 2, y + 3, 0, 4);
                }
                if (apdat_.scene_.GetTownMap().itemPopup_.Size() > 0)
                {
                    // Only the first queued popup is drawn. args[0] is its frame counter, args[1]
                    // the item index and args[2] a character index, or -1 when there is none.
                    int[] args = apdat_.scene_.GetTownMap().itemPopup_.FirstElement();
                    ItemData item = apdat_.itemData_[args[1]];
                    int w = 52;
                    int h = 32;
                    int y0 = apdat_.GetTopBarHeight();
                    if (apdat_.contest_ != null)
                    {
                        // When the contest badge is shown, the popup moves 18 px down to sit below
                        // it.
                        y0 += 18;
                    }
                    int y1 = y0;
                    //コンテストポップアップが下に隠れちゃう
                    int excapeY = 0;
                    // For counter values 0 to 9 the popup slides in from h px above; from 50 on it
                    // slides back up. The clip starting at y0 hides the part above the top bar.
                    if (args[0] < 10)
                    {
                        excapeY = Graph.Easing(h, 0, 10, args[0], 80);
                        y1 -= excapeY;
                    }
                    //アイテムポップアップが出ているときに画面遷移タイトルへ行くと下に引っ張られて画面外に行っちゃうのは回避
                    if (args[0] >= 50)
                    {
                        excapeY = Graph.Easing(0, h, 10,args[0] - 50, 80);
                        y1 -= excapeY;
                    }

                    g.ClipRect(0, y0, w, h, true);
                    // FillRect3 returns the drawn frame as [x, y, w, h], which is used below to
                    // place the inner clip, the character and the label.
                    int[] r = AppData.FillRect3(g, 0, y1, w, h, Graphics.GetColorOfRGB(255, 138, 0),
                                Graphics.GetColorOfRGB(255, 178, 88), Graphics.GetColorOfRGB(255, 238, 218));
                    g.PopClip();
                    
                    // The inner clip shrinks by excapeY, so the content disappears together with
                    // the sliding frame.
                    g.ClipRect(r[0] + 2, y0 + 2, r[2] - 4, h - excapeY - 4, true);
                    int alpha = 255;
                    // From counter 20 the item image fades out over 30 steps. When a character is
                    // attached, it is hidden at once.
                    int count = args[0] - 20;
                    if (count >= 0)
                    {
                        alpha = Graph.Easing(255, 0, 30, count, 80);
                        //お祝い状態中に、稼働中アイテムが切り替わった場合に、フォーカスイラストと切り替わって表示されるのをなくそうとしてみたが表示崩れはなくなったが、その代わりに切り替わったアイテムのイラストが表示されなくなってしまう。
                        if (args[2] != -1)
                        {
                            alpha = 0;
                        }
                    }
                    // A blend mode is set only for partial alpha and is reset to (0, 255, 0)
                    // afterwards, so later drawing is not affected.
                    if (alpha != 255 && alpha != 0)
                    {
                        g.SetRenderMode(1, alpha, 255 - alpha);
                    }
                    if (alpha != 0)
                    {
                        apdat_.DrawChipModel(g, 0, y1, w, h + 16, item.GetChipModel(), -1, 0);
                    }
                    if (alpha != 255)
                    {
                        g.SetRenderMode(0, 255, 0);
                    }

                    if (count >= 0)
                    {
                        if (args[2] != -1)
                        {
                            int offY = 0;
                            // The character is drawn standing 2 px above the frame bottom; a
                            // negative offY_ is cancelled out so the character is not raised.
                            if(apdat_.characters_[args[2]].offY_ < 0)
                            {
                                offY = -apdat_.characters_[args[2]].offY_;
                            }
                            apdat_.characters_[args[2]].Draw(g, r[0] + r[2] / 2, r[1] + r[3] - 2 + offY, 9, 0);
                        }

                        // Effect set 5 plays once, using the count as its frame, and stops after
                        // its last frame.
                        if (count < apdat_.resGame_.seb[5].GetMaxFrame())
                        {
                            apdat_.resGame_.seb[5].DrawFrame(g, 0 + w / 2 - 24, y1 + (h - 23) / 2, apdat_.resGame_.img, count);
                        }
                    }

                    // The blue label is drawn when a character is attached; otherwise the red
                    // label is drawn.
                    if (args[2] != -1)
                    {
                        AppData.DrawStringBold(g, LT("誕生!!"), r[0] + 2, r[1] + 2, AppData.COLOR_BLUE, AppData.COLOR_WHITE, 1, 10);
                    }
                    else
                    {
                        AppData.DrawStringBold(g, LT("終了"), r[0] + 2, r[1] + 2, AppData.COLOR_RED, AppData.COLOR_WHITE, 1, 10);
                    }
                    g.PopClip();
                }
            }
            //------------------------------------
            errLine_ = 250;
            if (state_ == STATE_CAPTURE)
            {
                // The capture button is a 60 px list row centred 30 px above the bottom;
                // DrawListRow returns its rectangle for the text and the touch region.
                int[] xywh = apdat_.DrawListRow(g, (view_.GetGameWidth() - 60) / 2, view_.GetGameHeight() - 30, 60, false);
                string ss = LT("撮影");

                TextLayout.Draw(g, ss, xywh[0], xywh[1] - 3, xywh[2], xywh[3], AppData.COLOR_BLACK, 0, 34);

                GameView.AddTouch(g, 36, xywh[0], xywh[1], xywh[2], xywh[3],
                    131072, TouchOption.Create(4).Margin(0, 0, 0, 0));
            }
            errLine_ = 260;
            //コマンドボタン
            if (apdat_.IsTopForm(this))
            {
                if (state_ == 0)
                {
                    // State 0 shows the main menu built from these five button numbers; every
                    // other state shows the soft menu with labels from canvas_.
                    int[] btNo = new int[] { 32, 37, 31, 24, 33 };
                    apdat_.DrawMainMenu(g, btNo);
                }
                else
                {
                    apdat_.DrawSoftMenuMain(g, canvas_.GetSoftLabelL(), canvas_.GetSoftLabelR());
                }
            }
            // Setting both markers to -1 records that _draw reached its end without an exception.
            errFunc_ = -1;
            errLine_ = -1;
        }
    }
}
