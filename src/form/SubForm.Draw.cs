  /*
   * Rebuilds the build-list entries for a SubForm and draws the form each frame. InitBuild sorts
   * the eligible chip models into three categories and fills buildList_ with {owned count, model
   * index} pairs and fixed leading entries. It then resets the scroll, size and selection fields
   * that describe the grid. Draw works out the view rectangle from the game size and the top bar,
   * resets the scroll list when that size changes, and picks a drawing origin from
   * configData_[type_][3]. It then draws the form body through _draw and finally adds the soft
   * menu, top info and connection overlays.
   */
  using java.lang;
  using form;
  using main;
  using java.util;
  using kairo.unity.graphics;
  using kairo.unity.ui;
  using kairo.unity.form;
  using data;
  using surface;
  using system;

  namespace form
  {
    public partial class SubForm:MyFormBase
    {
        /// <summary>
        /// buildList_[category][slot] is either {owned count, chip model index} or a one-element
        /// marker {-1} or {-2}; b holds raw index lists per category and c the reordered result.
        /// </summary>
        public void InitBuild () {
            Vector a;
            Vector[] b = new Vector[3];
            Vector[] c = new Vector[3];
            for (int k = 0; k < b.Length; k ++) {
                b[k] = new Vector ();
                c[k] = new Vector ();
            }
            // The list is refreshed first so the new_ flags read below are current.
            apdat_.UpdateChipModelNew();
            // A model is kept only if it exists, has state_ 1, passes Check(131072) and its id_ is
            // not 1, 17, 18 or 19; those ids get fixed slots in category 0 instead.
            for (int k = 0; k < apdat_.chipModels_.Length; k ++) {
                if (apdat_.chipModels_[k] == null || apdat_.chipModels_[k].state_ != 1) {
                    continue;
                }
                if (!apdat_.chipModels_[k].Check (131072)) {
                    continue;
                }
                ChipModel f = apdat_.chipModels_[k];
                if (f.id_ == 1) {
                    continue;
                }
                if (f.id_ == 19) {
                    continue;
                }
                if (f.id_ == 17) {
                    continue;
                }
                if (f.id_ == 18) {
                    continue;
                }
                // A negative category_ is raised to 0, and a category of 3 or more is dropped,
                // because only three lists exist.
                int vd = AppData.ClampMin (f.category_, 0);
                if (vd >= b.Length) {
                    continue;
                }
                b[vd].AddElement (new JInteger (k));
            }
            // Bubble sort by ascending sort_; a swap happens only on a strict '>', so equal sort_
            // values keep their collection order.
            for (int k = 0; k < b.Length; k ++) {
                a = b[k];
                for (int l = 0; l < a.Size() - 1; l ++) {
                    for (int i1 = a.Size() - 1; i1 > l; i1 --) {
                        if (apdat_.chipModels_[((JInteger) a.ElementAt (i1 - 1)).IntValue()].sort_ > apdat_.chipModels_[((JInteger) a.ElementAt (i1)).IntValue()].sort_) {
                            object j1 = a.ElementAt (i1);
                            a.SetElementAt (a.ElementAt (i1 - 1), i1);
                            a.SetElementAt (j1, i1 - 1);
                        }
                    }
                }
            }
            // Reordering pass one puts every new_ model first, in sorted order.
            for (int k = 0; k < b.Length; k ++) {
                a = b[k];
                for (int l = 0; l < a.Size(); l ++) {
                    if (apdat_.chipModels_[((JInteger) a.ElementAt (l)).IntValue()].new_) {
                        c[k].AddElement (a.ElementAt (l));
                    }
                }
            }
            // Pass two adds models that are not new, pass Check(524288) and have an owned count
            // above 0.
            for (int k = 0; k < b.Length; k ++) {
                a = b[k];
                for (int l = 0; l < a.Size(); l ++) {
                    if (apdat_.chipModels_[((JInteger) a.ElementAt (l)).IntValue()].new_) {
                        continue;
                    }
                    JInteger j1 = (JInteger) a.ElementAt (l);
                    if (apdat_.chipModels_[j1.IntValue()].Check (524288) && apdat_.haveChipModels_[j1.IntValue()] > 0) {
                        c[k].AddElement (j1);
                    }
                }
            }
            // Pass three adds everything left, so each collected index appears exactly once in c.
            for (int k = 0; k < b.Length; k ++) {
                a = b[k];
                for (int l = 0; l < a.Size(); l ++) {
                    if (apdat_.chipModels_[((JInteger) a.ElementAt (l)).IntValue()].new_) {
                        continue;
                    }
                    JInteger j1 = (JInteger) a.ElementAt (l);
                    if (apdat_.chipModels_[j1.IntValue()].Check (524288) && apdat_.haveChipModels_[j1.IntValue()] > 0) {
                        continue;
                    }
                    // In category 0, a leftover model that sorted first is put at the very front
                    // of c[0], ahead of new ones, instead of being appended.
                    if (k == 0 && l == 0) {
                        c[k].InsertElementAt (a.ElementAt (l), 0);
                    } else if (!apdat_.chipModels_[((JInteger) a.ElementAt (l)).IntValue()].new_) {
                        c[k].AddElement (a.ElementAt (l));
                    }
                }
            }
            b = c;
            buildList_ = new int[3][][];
            for (int p = 0; p < b.Length; p ++) {
                // Category 0 reserves leading slots: 3 always, plus one each for models 19, 17 and
                // 18 when their state_ is 1. For example, with only 19 and 18 active, i3 is 5 and
                // the sorted entries start at slot 5.
                int i3 = 0;
                if (p == 0) {
                    i3 = 3;
                    if (apdat_.chipModels_[19].state_ == 1) {
                        i3 ++;
                    }
                    if (apdat_.chipModels_[17].state_ == 1) {
                        i3 ++;
                    }
                    if (apdat_.chipModels_[18].state_ == 1) {
                        i3 ++;
                    }
                }
                buildList_[p] = new int [b[p].Size() + i3][];
                for (int l = 0; l < b[p].Size(); l ++) {
                    int i1 = ((JInteger) b[p].ElementAt (l)).IntValue();
                    buildList_[p][l + i3] = new int[2] {apdat_.haveChipModels_[i1], i1};
                }
            }
            // Fixed category-0 slots are model 1, then the markers -1 and -2, then 19, 17 and 18
            // in that order. The order and skipping must match the i3 count above, or slots stay
            // null.
            buildList_[0][0] = new int[2] {0, 1};
            buildList_[0][1] = new int[1] {-1};
            buildList_[0][2] = new int[1] {-2};
            int n = 3;
            if (apdat_.chipModels_[19].state_ == 1) {
                buildList_[0][n ++] = new int[2] {0, 19};
            }
            if (apdat_.chipModels_[17].state_ == 1) {
                buildList_[0][n ++] = new int[2] {0, 17};
            }
            if (apdat_.chipModels_[18].state_ == 1) {
                buildList_[0][n ++] = new int[2] {0, 18};
            }
            buildCategory_ = 0;
            touchScroll_ = 0;
            // The list area is the view height minus 35 and 42. For example, with VIEW_H 400 it is
            // 323, giving 323/70 = 4 rows of 70, and with VIEW_W 480 it gives (480-11)/103 = 4
            // columns.
            listViewH_ = VIEW_H - 35 - 42;
            numElements_ = buildList_[buildCategory_].Length;
            numMaxElements_ = numElements_;
            numMaxViewW_ = (VIEW_W - 4 - 4 - 9 - 2 + 8) / 103;
            numMaxViewH_ = listViewH_ / 70;
            listBoxHeight_ = 66;
            space_ = 4;
            select_ = -1;
            select2_ = -1;
            scrollValue_ = 0;
            touchScrollSpeed_ = 0f;
            touchScrollDecimal_ = 0f;
            touchDragDistance_ = 0f;
            // The first matching branch sets the initial selection. Searches in category 0 start
            // at slot 3 because slots 1 and 2 are one-element markers with no index [1].
            if (type_ == 10 && apdat_.yuudouTextData_[0].state_ == 1) {
                for (int o = 3; o < buildList_[0].Length; o ++) {
                    if (buildList_[0][o][1] == 19) {
                        select_ = o;
                        break;
                    }
                }
            } else if (type_ == 10 && apdat_.yuudouTextData_[3].state_ == 1) {
                // With no break here, the last entry holding index 17 is selected; the same holds
                // for 18 and type_ 16 below.
                for (int o = 3; o < buildList_[0].Length; o ++) {
                    if (buildList_[0][o][1] == 17) {
                        select_ = o;
                    }
                }
            } else if (type_ == 10 && apdat_.yuudouTextData_[12].state_ == 1) {
                for (int o = 3; o < buildList_[0].Length; o ++) {
                    if (buildList_[0][o][1] == 18) {
                        select_ = o;
                    }
                }
            } else if (type_ == 10 && apdat_.yuudouTextData_[5].state_ == 1) {
                for (int o = 3; o < buildList_[0].Length; o ++) {
                    if (buildList_[0][o][1] < 0 || buildList_[0][o][1] >= apdat_.chipModels_.Length) {
                        continue;
                    }
                    ChipModel n1 = apdat_.chipModels_[buildList_[0][o][1]];
                    if (n1.type_ == 16) {
                        select_ = o;
                    }
                }
            } else if (type_ == 10 && apdat_.yuudouTextData_[16].state_ == 1) {
                // Category 2 has no markers, so this selects its first entry, or leaves select_ at
                // -1 if it is empty.
                buildCategory_ = 2;
                for (int o = 0; o < buildList_[buildCategory_].Length; o ++) {
                    if (buildList_[buildCategory_][o][1] < 0 || buildList_[buildCategory_][o][1] >= apdat_.chipModels_.Length) {
                        continue;
                    }
                    select_ = o;
                    break;
                }
            } else if (apdat_.yuudouTextData_[17].state_ == 1) {
                // Unlike the branches above, this one does not require type_ 10; it selects the
                // first category-1 model whose type_ is 17.
                buildCategory_ = 1;
                for (int o = 0; o < buildList_[buildCategory_].Length; o ++) {
                    if (buildList_[buildCategory_][o][1] < 0 || buildList_[buildCategory_][o][1] >= apdat_.chipModels_.Length) {
                        continue;
                    }
                    ChipModel m1 = apdat_.chipModels_[buildList_[buildCategory_][o][1]];
                    if (m1.type_ != 17) {
                        continue;
                    }
                    select_ = o;
                    break;
                }
            }
        }
        /// <summary>
        /// Layout values are recomputed every frame so a resize is caught before anything is drawn.
        /// </summary>
        public override void Draw (kairo.unity.ui.Graphics g) {
            base.Draw (g);
            VIEW_W = view_.GetGameWidth();
            // VIEW_W was just set to the game width, so VIEW_X evaluates to 0.
            VIEW_X = (view_.GetGameWidth() - VIEW_W) / 2;
            VIEW_Y = 0;
            if (apdat_ != null && apdat_.ExistForm (apdat_.frmGame_)) {
                VIEW_Y = apdat_.GetTopBarHeight();
            }
            VIEW_H = view_.GetGameHeight() - VIEW_Y;
            // The grid sizes depend on VIEW_W and VIEW_H, so the scroll list is reset whenever
            // either one changes.
            if (_oldViewW != VIEW_W || _oldViewH != VIEW_H) {
                ResetScrollList();
            }
            _oldViewW = VIEW_W;
            _oldViewH = VIEW_H;
            if (type_ == 2 || submenuParent_ != null) {
                UpdateMenuLayout();
            }
            // The origin starts at the form position and is shifted by configData_[type_][2] only
            // when the game form is the front form.
            int k = x_;
            int l = y_;
            if (formMan_.GetForm (0) == apdat_.frmGame_) {
                l += configData_[type_][2];
            }
            kairo.unity.form.FormBase i1 = formMan_.GetForm (0);
            int j1 = i1.GetId();
            // Mode 2 keeps that position. Modes 1 and -1 pin the origin below the top bar, mode 0
            // pins it to the top-left, and any other value keeps x_.
            if (configData_[type_][3] == 2) {
            } else if (configData_[type_][3] == 1) {
                k = VIEW_X;
                l = apdat_.GetTopBarHeight();
            } else if (configData_[type_][3] == - 1) {
                k = VIEW_X;
                l = apdat_.GetTopBarHeight();
            } else if (configData_[type_][3] == 0) {
                k = VIEW_X;
                l = 0;
            } else {
                // Centres a 240-pixel-wide form; for example, a width of 480 adds 120 to x_.
                k += (view_.GetGameWidth() - 240) / 2;
                l = apdat_.GetTopBarHeight();
            }
            // Only a mode -1 form that is on top gets the scaled background; types 0, 1 and 85
            // cover the whole screen, and the rest start below the top bar.
            if (configData_[type_][3] == - 1 && apdat_.IsTopForm (this)) {
                if (type_ == 0 || type_ == 1 || type_ == 85) {
                    apdat_.DrawSebScale (g, 0, 0, apdat_.resInterface_.seb[30], 0, view_.GetGameWidth(), view_.GetGameHeight());
                } else {
                    apdat_.DrawSebScale (g, 0, l, apdat_.resInterface_.seb[30], 0, view_.GetGameWidth(), view_.GetGameHeight() - l);
                }
            }
            g.SetSharpnessEnable (true, 1, 48, 48);
            g.SetOrigin (k, l);
            // The finally block restores the origin and sharpness even if _draw throws, so later
            // drawing is not offset.
            try {
                _draw (g);
            }
            finally {
                g.SetOrigin (0, 0);
                g.SetSharpnessEnable (false);
                // For 500 ms after touchInvalidTime_ is set, touch components registered during
                // drawing are cleared, so touches in that window have no targets.
                if (touchInvalidTime_ != 0 && JSystem.CurrentTimeMillis() - touchInvalidTime_ < 500) {
                    surface.GameView.GetInstance().ClearTouchComponent();
                }
            }
            // Soft-key labels are drawn only for the top form; type 12 adds an extended pair.
            if (apdat_.IsTopForm (this)) {
                apdat_.DrawSoftMenu (g, canvas_.GetSoftLabelL(), canvas_.GetSoftLabelR());
                if (type_ == 12) {
                    apdat_.DrawSoftMenuExtend (g, main.AppData.softLabels_[38], main.AppData.softLabels_[32]);
                }
            }
            // Top info goes with mode 1 except for type 47.
            if (configData_[type_][3] == 1 && type_ != 47) {
                apdat_.DrawTopInfo (g);
            }
            // While a thread or friend form is active, touch targets are cleared and the
            // connection overlay is drawn on top.
            if (th_ != null || friendForm_ != null) {
                view_.ClearTouchComponent();
                ConnectForm.DrawConnect (g);
            }
        }
    }
}
