/*
 * A developer menu that inspects and changes the game's shared data while the game runs. Init
 * caches the AppData, Canvas and FormManager singletons and picks starting indices. Each frame,
 * Update reads key repeats for the current page and either changes AppData, flips static GameForm
 * flags or pushes a sub-form. Draw then renders the same rows that GetText builds, plus previews
 * for some pages. Update tests rows with a running select_ == i++ counter in the order GetText
 * lists them, so the two must always be edited together. Cursor, scroll, page, chip, character and
 * direction indices are fields shared by all pages.
 */
using System;

using kairo.unity.ui;
using kairo.unity.form;
using kairo.unity.util;
using game;
using surface;

using main;
using data;

namespace form
{
    /// <summary>
    /// A paged list of [label, value] rows with a cursor. Up and down move the cursor, left and
    /// right change the selected row's value, and decide runs the row's action. Soft label 3 closes
    /// the form through FormManager.Pop.
    /// </summary>
    public class DebugForm : MyFormBase
    {
        /// <summary>
        /// The number of pages the page-turn row cycles through. When MyConfig.PTW is set, this is
        /// 1, so (page_ ± 1 + 1) % 1 is always 0 and only the first page is reachable. GetText
        /// still builds all nine pages on every call.
        /// </summary>
        int PAGE_MAX = MyConfig.PTW ? 1 : 9;

        /// <summary>
        /// Cached in Init. Update, Draw and the drawing helpers all read these, so Init must run
        /// before either is called.
        /// </summary>
        private AppData apdat_;
        private Canvas canvas_;
        private FormManager formMan_;

        /// <summary>
        /// The 0-based row under the cursor on the current page. It wraps over the row count of
        /// GetText()[page_], and ChangePage resets it to 0.
        /// </summary>
        private int select_;
        private int resource_;
        /// <summary>
        /// Selects both the outer index of GetText and the branch taken in Update and Draw. It
        /// changes only through ChangePage, whose callers keep it in 0..PAGE_MAX-1 with modular
        /// arithmetic.
        /// </summary>
        private int page_;
        /// <summary>
        /// An animation counter advanced once per Update. The drawing code takes it modulo each
        /// sprite's frame count to pick the frame shown.
        /// </summary>
        private int frame_;

        /// <summary>
        /// Index into apdat_.characters_ for the body preview on page 2. Init and the page 2
        /// stepping keep it on an entry with type_ 0 and talk_ -1 when such an entry exists.
        /// </summary>
        private int chara_;
        private int job_;
        private int battleBody_;
        private int acs_;
        private int gender_;
        private bool alphaEnable_;

        /// <summary>
        /// Index into apdat_.chipModels_, shared by pages 1, 4 and 5. A chip chosen on one of these
        /// pages stays selected on the others.
        /// </summary>
        private int chip_;
        /// <summary>
        /// Index into apdat_.hatakeData_, shared by both hatake rows on page 5. Stepping skips null
        /// entries.
        /// </summary>
        private int hatake_;
        /// <summary>
        /// Index into apdat_.characters_, used by the two customer rows on page 5. Init moves it to
        /// an entry for which Check(8) holds.
        /// </summary>
        private int customer_;
        private int[] charaList_;
        private int[] charaList2_;
        private int[] bodyList_;
        /// <summary>
        /// The number of Draw calls left to show text_ at the bottom of the screen. Row actions set
        /// it to 20, and Draw decrements it on every call.
        /// </summary>
        public int wait_;
        public string text_ = string.Empty;
        /// <summary>
        /// The first row of the 15-row visible window. Update keeps select_ within
        /// scrollValue_..scrollValue_ + 14.
        /// </summary>
        private int scrollValue_;
        private int select2_;
        private bool all_;
        private int keyWait_;
        private string keyValue_ = string.Empty;
        private java.util.Vector ary1_;

        public int place_;
        internal java.util.Vector<EquipData> accessory_;
        /// <summary>
        /// The expression value passed to DrawCharacter on page 2. -1 is its starting value, and
        /// ChangePage restores it.
        /// </summary>
        public int eye_ = -1;
        public int mouth_ = -1;
        /// <summary>
        /// The body value used for the figures drawn over a chip on page 4. It starts at 100 and
        /// nothing in this form changes it.
        /// </summary>
        private int body_ = 100;
        /// <summary>
        /// Facing index 0..3 into DIR_TEXT, shared by pages 1 to 4. On the chip pages, stepping
        /// only stops on directions whose bit is set in the chip's rotateFlag_.
        /// </summary>
        private int dir_ = 2;
        /// <summary>
        /// Index into apdat_.characters_ for page 3. It starts at Character.CHARA_USHI and is
        /// stepped only across entries with type_ 1.
        /// </summary>
        private int animal_ = Character.CHARA_USHI;
        /// <summary>
        /// The effect list passed to apdat_.UpdateEffect at the end of each Update that does not
        /// return early.
        /// </summary>
        internal java.util.Vector effects_ = new java.util.Vector();
        /// <summary>
        /// Accessory image index for page 2; -1 means no accessory. Stepping skips null entries of
        /// apdat_.resAccessary_.img.
        /// </summary>
        private int accessory1_ = -1;
        /// <summary>
        /// Only whether this equals -1 matters. When it is not -1, DrawCharacter also draws the
        /// character's own kasa_ layer.
        /// </summary>
        private int kasa_ = -1;
        /// <summary>
        /// Filled by Init with every non-null character for which Check(8) holds.
        /// </summary>
        internal java.util.Vector<Character> foots_;
        private int footIndex_;
        /// <summary>
        /// Which ImageAtlasManager atlas page 8 previews. It wraps over GetAtlasCount().
        /// </summary>
        private int atlasIndex_;

        /// <summary>
        /// Display copies of usePos_[dir_][0] and usePos_[dir_][1] (x and y) for the chip on page
        /// 4. They are reloaded whenever dir_ or chip_ changes there. x2_ and y2_ hold int.MaxValue
        /// when the direction has only one position.
        /// </summary>
        private int x1_;
        private int y1_;
        private int x2_;
        private int y2_;
        /// <summary>
        /// Indices into AppData.BGM and AppData.SE. Unlike most counters here, they stop at 0 and
        /// Length - 1 instead of wrapping.
        /// </summary>
        private int bgm_;
        private int se_;
        /// <summary>
        /// Indices into AppData.talks_, apdat_.eventMsgs_ and apdat_.newsTexts_ for the preview
        /// rows on page 0. Each wraps at its own array length.
        /// </summary>
        private int talk_;
        private int eventMsg_;
        private int news_;
        /// <summary>
        /// Index into AppData.FUKIDASHI_TEXT. Draw shows it as a Balloon beside row 6 of page 0.
        /// </summary>
        private int fukidashi_;
        /// <summary>
        /// Index into apdat_.nameData_. Draw shows the selected entry's name_ beside row 7 of page
        /// 0.
        /// </summary>
        private int nameIndex_;

        /// <summary>
        /// Labels for dir_ 0..3. The array's length is also the modulus used for direction stepping
        /// on pages 2 and 3.
        /// </summary>
        internal string[] DIR_TEXT = new string[] { "上", "右", "下", "左" };

        public DebugForm()
            : base(5)
        {
        }

        /// <summary>
        /// Caches the singletons, sets the soft labels, then chooses the starting character and
        /// customer indices and fills foots_. apdat_ must be assigned before the loops, because
        /// they all read apdat_.characters_. Returns true after base.Init.
        /// </summary>
        public override bool Init()
        {
            base.Init();
            apdat_ = AppData.GetInstance();
            canvas_ = Canvas.GetInstance();
            formMan_ = FormManager.GetInstance();
            canvas_.DecideKeyState();

            // Shows soft labels 0 and 3. Update watches label 3 to close the form, and ChangePage
            // sets this same pair again.
            base.SetSoftLabel(AppData.softLabels_[0], AppData.softLabels_[3], null, null);

            page_ = 0;
            // Picks the first character with type_ 0 and talk_ -1 for page 2. If none matches,
            // chara_ keeps its default of 0.
            for (int i = 0; i < apdat_.characters_.Length; i++)
            {
                if (apdat_.characters_[i] == null)
                {
                    continue;
                }
                if (apdat_.characters_[i].type_ != 0)
                {
                    continue;
                }
                if (apdat_.characters_[i].talk_ != -1)
                {
                    continue;
                }
                chara_ = i;
                break;
            }

            accessory_ = new java.util.Vector<EquipData>();
            foots_ = new java.util.Vector<Character>();
            // Collects every non-null character for which Check(8) holds, in array order.
            for (int i = 0; i < apdat_.characters_.Length; i++)
            {
                if (apdat_.characters_[i] == null)
                {
                    continue;
                }
                if (!apdat_.characters_[i].Check(8))
                {
                    continue;
                }
                foots_.AddElement(apdat_.characters_[i]);
            }

            // customer_ is advanced before each test, so index 0 is checked last. For example, if
            // Check(8) holds only at indices 0 and 3, the loop stops at 3. If nothing qualifies,
            // Length steps bring customer_ back to 0.
            for (int i = 0; i < apdat_.characters_.Length; i++)
            {
                customer_ = (customer_ + 1 + apdat_.characters_.Length) % apdat_.characters_.Length;
                if (apdat_.characters_[customer_] != null && apdat_.characters_[customer_].Check(8))
                {
                    break;
                }
            }


            return true;
        }

        /// <summary>
        /// Runs once per frame. It reads the current page's row count, moves the cursor and scroll
        /// window, then walks the rows with counter i so that only the block matching select_
        /// reacts to keys. Any action that returns base.Push or formMan_.Pop ends the frame early
        /// and skips the soft-key check and the effect update. Otherwise it finishes by checking
        /// soft label 3 and advancing effects_.
        /// </summary>
        public override bool Update()
        {
            base.Update();

            // GetText evaluates every page on each call, not only the current one. chip_, hatake_,
            // customer_, chara_ and animal_ must therefore index non-null entries whichever page
            // is shown.
            int textsLen = GetText()[page_].Length;
            int i = 0;

            // The modulo returns the counter to 0 instead of overflowing: at int.MaxValue - 1, the
            // next value is int.MaxValue % int.MaxValue = 0.
            frame_ = (frame_ + 1) % int.MaxValue;

            if (page_ == 0)
            {//基本
                // Adding textsLen before the modulo keeps the result non-negative. With the 29
                // rows of page 0, moving up from row 0 gives (0 - 1 + 29) % 29 = 28.
                if (canvas_.CheckKeyRepeat(Canvas.UP_KEY_MASK))
                {
                    select_ = (select_ - 1 + textsLen) % textsLen;
                }
                if (canvas_.CheckKeyRepeat(Canvas.DOWN_KEY_MASK))
                {
                    select_ = (select_ + 1 + textsLen) % textsLen;
                }
                // Keeps the cursor inside the 15-row window. If select_ reaches 20 while
                // scrollValue_ is 0, the window moves to 6 and shows rows 6..20. Wrapping from the
                // last row to 0 snaps the window back through the test below.
                if (select_ >= scrollValue_ + 15)
                {
                    scrollValue_ = select_ - 14;
                }
                if (select_ < scrollValue_)
                {
                    scrollValue_ = select_;
                }

                // i counts rows in GetText order. Each block compares select_ with i and then
                // increments it. Inserting a block here without the matching GetText entry at the
                // same position shifts every later action onto the wrong label.
                if (select_ == i++)
                {
                    if (canvas_.CheckKeyRepeat(Canvas.LEFT_KEY_MASK))
                    {
                        // Row 0 of every page turns the page. ChangePage also resets the cursor
                        // and scroll to 0, so the next frame starts at the top of the new page.
                        ChangePage((page_ - 1 + PAGE_MAX) % PAGE_MAX);
                    }
                    if (canvas_.CheckKeyRepeat(Canvas.RIGHT_KEY_MASK))
                    {
                        ChangePage((page_ + 1 + PAGE_MAX) % PAGE_MAX);
                    }
                }
                // The row shown as money. The value is read through apdat_.GetMoney and formatted
                // with commas.
                if (select_ == i++)
                {
                    if (canvas_.CheckKeyRepeat(Canvas.LEFT_KEY_MASK))
                    {
                        // money_ is replaced by a new SecureLong holding the adjusted amount. It
                        // steps by 100000 and is bounded by AppData.Clamp between 0 and
                        // long.MaxValue.
                        apdat_.money_ = new SecureLong(AppData.Clamp(apdat_.money_.Get() - 100000, 0, long.MaxValue));
                    }
                    if (canvas_.CheckKeyRepeat(Canvas.RIGHT_KEY_MASK))
                    {
                        apdat_.money_ = new SecureLong(AppData.Clamp(apdat_.money_.Get() + 100000, 0, long.MaxValue));
                    }
                }
                // Applies the same change of 10 to stock kinds 0 through 3, although the row's
                // label shows only kind 0 via GetZaikoNum(0, true).
                if (select_ == i++)
                {
                    if (canvas_.CheckKeyRepeat(Canvas.LEFT_KEY_MASK))
                    {
                        // SubZaiko is called with false as its third argument for each kind.
                        for (int j = 0; j < 4; j++)
                        {
                            apdat_.SubZaiko(j, 10, false);
                        }
                    }
                    if (canvas_.CheckKeyRepeat(Canvas.RIGHT_KEY_MASK))
                    {
                        for (int j = 0; j < 4; j++)
                        {
                            apdat_.AddZaiko(j, 10);
                        }
                    }
                }
                // save_.ints[0] is displayed as value + 1. Decreasing is held at 0 or above by
                // ClampMin, while increasing has no upper bound here.
                if (select_ == i++)
                {
                    if (canvas_.CheckKeyRepeat(Canvas.LEFT_KEY_MASK))
                    {
                        apdat_.save_.ints[0] = AppData.ClampMin(apdat_.save_.ints[0] - 1, 0);
                    }
                    if (canvas_.CheckKeyRepeat(Canvas.RIGHT_KEY_MASK))
                    {
                        apdat_.save_.ints[0] = apdat_.save_.ints[0] + 1;
                    }
                }
                if (select_ == i++)
                {
                    if (canvas_.CheckKeyRepeat(Canvas.LEFT_KEY_MASK))
                    {
                        // save_.ints[1] wraps over 0..11 and is displayed as value + 1; for
                        // example, index 0 stepped left becomes 11. ChangeSeason runs after each
                        // change, once the new value is already stored.
                        apdat_.save_.ints[1] = (apdat_.save_.ints[1] - 1 + 12) % 12;
                        apdat_.ChangeSeason();
                    }
                    if (canvas_.CheckKeyRepeat(Canvas.RIGHT_KEY_MASK))
                    {
                        apdat_.save_.ints[1] = (apdat_.save_.ints[1] + 1 + 12) % 12;
                        apdat_.ChangeSeason();
                    }
                }
                if (select_ == i++)
                {
                    if (canvas_.CheckKeyRepeat(Canvas.LEFT_KEY_MASK))
                    {
                        // save_.ints[2] wraps over 0..3 and is displayed as value + 1.
                        apdat_.save_.ints[2] = (apdat_.save_.ints[2] - 1 + 4) % 4;
                    }
                    if (canvas_.CheckKeyRepeat(Canvas.RIGHT_KEY_MASK))
                    {
                        apdat_.save_.ints[2] = (apdat_.save_.ints[2] + 1 + 4) % 4;
                    }
                }
                if (select_ == i++)
                {
                    if (canvas_.CheckKeyRepeat(Canvas.LEFT_KEY_MASK))
                    {
                        // Wraps over AppData.FUKIDASHI_TEXT. Draw renders the selected text as a
                        // Balloon next to this row.
                        fukidashi_ = (fukidashi_ - 1 + AppData.FUKIDASHI_TEXT.Length) % AppData.FUKIDASHI_TEXT.Length;
                    }
                    if (canvas_.CheckKeyRepeat(Canvas.RIGHT_KEY_MASK))
                    {
                        fukidashi_ = (fukidashi_ + 1 + AppData.FUKIDASHI_TEXT.Length) % AppData.FUKIDASHI_TEXT.Length;
                    }
                }
                if (select_ == i++)
                {
                    if (canvas_.CheckKeyRepeat(Canvas.LEFT_KEY_MASK))
                    {
                        // Wraps over apdat_.nameData_. Draw shows the selected name_ beside the
                        // row's label.
                        nameIndex_ = (nameIndex_ - 1 + apdat_.nameData_.Length) % apdat_.nameData_.Length;
                    }
                    if (canvas_.CheckKeyRepeat(Canvas.RIGHT_KEY_MASK))
                    {
                        nameIndex_ = (nameIndex_ + 1 + apdat_.nameData_.Length) % apdat_.nameData_.Length;
                    }
                }
                if (select_ == i++)
                {
                    // Decide unlocks chip models. Each non-null model with FLAG_BUILD_ENABLE gets
                    // ChangeState(1) unless the model named by its refId_ is already in state 1.
                    // Models carrying FLAG_UNIQUE also get a haveChipModels_ count of 9999.
                    if (canvas_.CheckKeyRepeat(Canvas.DECIDE_KEY_MASK))
                    {
                        for (int j = 0; j < apdat_.chipModels_.Length; j++)
                        {
                            if (apdat_.chipModels_[j] == null)
                            {
                                continue;
                            }
                            if (!apdat_.chipModels_[j].Check(ChipModel.FLAG_BUILD_ENABLE))
                            {
                                continue;
                            }
                            // The || short-circuits, so chipModels_[refId_] is read only when
                            // refId_ is not -1.
                            if (apdat_.chipModels_[j].refId_ == -1 || apdat_.chipModels_[apdat_.chipModels_[j].refId_].state_ != 1)
                            {
                                apdat_.chipModels_[j].ChangeState(1);
                            }
                            if (apdat_.chipModels_[j].Check(ChipModel.FLAG_UNIQUE))
                            {
                                apdat_.haveChipModels_[j] = 9999;
                            }
                        }
                        // Each all-at-once action sets a status text and a 20-frame display time.
                        // Draw shows the text at the bottom until wait_ runs out.
                        text_ = "建物ALL";
                        wait_ = 20;
                    }
                }
                if (select_ == i++)
                {
                    if (canvas_.CheckKeyRepeat(Canvas.DECIDE_KEY_MASK))
                    {
                        // Calls ChangeState(1) on every non-null hatake entry, whatever its
                        // current state.
                        for (int j = 0; j < apdat_.hatakeData_.Length; j++)
                        {
                            if (apdat_.hatakeData_[j] == null)
                            {
                                continue;
                            }
                            apdat_.hatakeData_[j].ChangeState(1);
                        }
                        text_ = "畑ALL";
                        wait_ = 20;
                    }
                }
                if (select_ == i++)
                {
                    if (canvas_.CheckKeyRepeat(Canvas.DECIDE_KEY_MASK))
                    {
                        // Adds 99999 to each of the stock kinds 0 through 3 through AddZaiko.
                        for (int j = 0; j < 4; j++)
                        {
                            apdat_.AddZaiko(j, 99999);
                        }
                        text_ = "在庫ALL";
                        wait_ = 20;
                    }
                }
                if (select_ == i++)
                {
                    if (canvas_.CheckKeyRepeat(Canvas.DECIDE_KEY_MASK))
                    {
                        for (int j = 0; j < apdat_.syouhinData_.Length; j++)
                        {
                            if (apdat_.syouhinData_[j] == null)
                            {
                                continue;
                            }
                            // Products for which Check(2) holds are skipped. Every other non-null
                            // product gets ChangeState(1).
                            if (apdat_.syouhinData_[j].Check(2))
                            {
                                continue;
                            }
                            apdat_.syouhinData_[j].ChangeState(1);
                        }
                        text_ = "商品ALL";
                        wait_ = 20;
                    }
                }
                if (select_ == i++)
                {
                    if (canvas_.CheckKeyRepeat(Canvas.DECIDE_KEY_MASK))
                    {
                        for (int j = 0; j < apdat_.itemData_.Length; j++)
                        {
                            if (apdat_.itemData_[j] == null)
                            {
                                continue;
                            }
                            // Items for which Check(8) holds are left alone. Each other item is
                            // set to state 1, gains haveMax_ more stock, and is marked purchase_
                            // when Check(2) holds.
                            if (apdat_.itemData_[j].Check(8))
                            {
                                continue;
                            }
                            apdat_.itemData_[j].ChangeState(1);
                            apdat_.itemData_[j].AddStock(apdat_.itemData_[j].haveMax_);
                            if (apdat_.itemData_[j].Check(2))
                            {
                                apdat_.itemData_[j].purchase_ = true;
                            }
                        }
                        // Sets save_.ints[25] to 6 after the items are unlocked. A row on page 6
                        // sets the same slot to 7.
                        apdat_.save_.ints[25] = 6;
                        text_ = "アイテムALL";
                        wait_ = 20;
                    }
                }
                if (select_ == i++)
                {
                    if (canvas_.CheckKeyRepeat(Canvas.DECIDE_KEY_MASK))
                    {
                        for (int j = 0; j < apdat_.equipData_.Length; j++)
                        {
                            if (apdat_.equipData_[j] == null)
                            {
                                continue;
                            }
                            // Calls ChangeState(1) on every non-null equip entry.
                            apdat_.equipData_[j].ChangeState(1);
                        }
                        text_ = "装備開発ALL";
                        wait_ = 20;
                    }
                }
                if (select_ == i++)
                {
                    if (canvas_.CheckKeyRepeat(Canvas.DECIDE_KEY_MASK))
                    {
                        for (int j = 0; j < apdat_.contestData_.Length; j++)
                        {
                            if (apdat_.contestData_[j] == null)
                            {
                                continue;
                            }
                            // Only contests still in state_ 0 move to state 1. Contests in any
                            // other state keep it.
                            if (apdat_.contestData_[j].state_ != 0)
                            {
                                continue;
                            }
                            apdat_.contestData_[j].ChangeState(1);
                        }
                        text_ = "コンテストALL";
                        wait_ = 20;
                    }
                }
                if (select_ == i++)
                {
                    if (canvas_.CheckKeyRepeat(Canvas.DECIDE_KEY_MASK))
                    {
                        for (int j = 0; j < apdat_.characters_.Length; j++)
                        {
                            if (apdat_.characters_[j] == null)
                            {
                                continue;
                            }
                            // Calls ChangeState(1) only on characters for which Check(8) holds,
                            // the same test Init uses for foots_ and customer_.
                            if (!apdat_.characters_[j].Check(8))
                            {
                                continue;
                            }
                            // This changes state on the shared Character objects, so the page 5
                            // customer rows see the result immediately.
                            apdat_.characters_[j].ChangeState(1);
                        }
                        text_ = "客ALL";
                        wait_ = 20;
                    }
                }
                if (select_ == i++)
                {
                    if (canvas_.CheckKeyRepeat(Canvas.DECIDE_KEY_MASK))
                    {
                        for (int j = 0; j < apdat_.combinationData_.Length; j++)
                        {
                            if (apdat_.combinationData_[j] == null)
                            {
                                continue;
                            }
                            // Calls ChangeState(1) on every non-null combination entry.
                            apdat_.combinationData_[j].ChangeState(1);
                        }
                        text_ = "相性ALL";
                        wait_ = 20;
                    }
                }
                if (select_ == i++)
                {
                    if (canvas_.CheckKeyRepeat(Canvas.DECIDE_KEY_MASK))
                    {
                        for (int j = 0; j < apdat_.eventNum_.Length; j++)
                        {
                            // Sets every eventNum_ entry to 1. The row has no per-entry check.
                            apdat_.eventNum_[j] = 1;
                        }
                        text_ = "ｲﾍﾞﾝﾄOFF";
                        wait_ = 20;
                    }
                }
                if (select_ == i++)
                {
                    if (canvas_.CheckKeyRepeat(Canvas.DECIDE_KEY_MASK))
                    {
                        // Each listed event runs only when CheckAlreadyEvent reports it as not yet
                        // run, so pressing decide again does not repeat them. Both extra ExecEvent
                        // arguments are null.
                        if (!apdat_.CheckAlreadyEvent(21)) { apdat_.ExecEvent(21, null, null); }
                        if (!apdat_.CheckAlreadyEvent(28)) { apdat_.ExecEvent(28, null, null); }
                        if (!apdat_.CheckAlreadyEvent(10)) { apdat_.ExecEvent(10, null, null); }
                        if (!apdat_.CheckAlreadyEvent(50)) { apdat_.ExecEvent(50, null, null); }
                        if (!apdat_.CheckAlreadyEvent(37)) { apdat_.ExecEvent(37, null, null); }
                        if (!apdat_.CheckAlreadyEvent(41)) { apdat_.ExecEvent(41, null, null); }
                        if (!apdat_.CheckAlreadyEvent(104)) { apdat_.ExecEvent(104, null, null); }
                        if (!apdat_.CheckAlreadyEvent(105)) { apdat_.ExecEvent(105, null, null); }
                        text_ = "ﾒﾆｭｰALL";
                        wait_ = 20;
                    }
                }
                if (select_ == i++)
                {
                    if (canvas_.CheckKeyRepeat(Canvas.DECIDE_KEY_MASK))
                    {
                        for (int j = 0; j < apdat_.boushiData_.Length; j++)
                        {
                            if (apdat_.boushiData_[j] == null)
                            {
                                continue;
                            }
                            // Calls ChangeState(1) on every non-null boushi entry.
                            apdat_.boushiData_[j].ChangeState(1);
                        }
                        text_ = "帽子ALL";
                        wait_ = 20;
                    }
                }
                if (select_ == i++)
                {
                    if (canvas_.CheckKeyRepeat(Canvas.LEFT_KEY_MASK))
                    {
                        // Stops at 0 instead of wrapping, and the right key stops at the last
                        // index. The label shows the position as bgm_ + 1 over the total.
                        bgm_ = bgm_ - 1 < 0 ? 0 : bgm_ - 1;
                    }
                    if (canvas_.CheckKeyRepeat(Canvas.RIGHT_KEY_MASK))
                    {
                        bgm_ = (bgm_ + 1 >= AppData.BGM.Length ? AppData.BGM.Length - 1 : bgm_ + 1);
                    }
                    if (canvas_.CheckKeyRepeat(Canvas.DECIDE_KEY_MASK))
                    {
                        // Before playing, every BGM and SE whose GetState() returns 2 is stopped.
                        // The newly chosen track then starts with nothing else left in that state.
                        for (int j = 0; j < AppData.BGM.Length; j++)
                        {
                            if (apdat_.resSound_.sound[AppData.BGM[j]].GetState() == 2)
                            {
                                apdat_.resSound_.sound[AppData.BGM[j]].Stop();
                            }
                        }
                        for (int j = 0; j < AppData.SE.Length; j++)
                        {
                            if (apdat_.resSound_.sound[AppData.SE[j]].GetState() == 2)
                            {
                                apdat_.resSound_.sound[AppData.SE[j]].Stop();
                            }
                        }
                        apdat_.PlayBgm(AppData.BGM[bgm_]);
                    }
                }
                if (select_ == i++)
                {
                    if (canvas_.CheckKeyRepeat(Canvas.LEFT_KEY_MASK))
                    {
                        // Stops at 0 and, going right, at AppData.SE.Length - 1, matching the BGM
                        // row's bounds.
                        se_ = se_ - 1 < 0 ? 0 : se_ - 1;
                    }
                    if (canvas_.CheckKeyRepeat(Canvas.RIGHT_KEY_MASK))
                    {
                        se_ = (se_ + 1 >= AppData.SE.Length ? AppData.SE.Length - 1 : se_ + 1);
                    }
                    if (canvas_.CheckKeyRepeat(Canvas.DECIDE_KEY_MASK))
                    {
                        // Stops every BGM and SE in state 2, the same way the BGM row does, before
                        // playing the chosen effect.
                        for (int j = 0; j < AppData.BGM.Length; j++)
                        {
                            if (apdat_.resSound_.sound[AppData.BGM[j]].GetState() == 2)
                            {
                                apdat_.resSound_.sound[AppData.BGM[j]].Stop();
                            }
                        }
                        for (int j = 0; j < AppData.SE.Length; j++)
                        {
                            if (apdat_.resSound_.sound[AppData.SE[j]].GetState() == 2)
                            {
                                apdat_.resSound_.sound[AppData.SE[j]].Stop();
                            }
                        }
                        apdat_.PlaySe(AppData.SE[se_]);
                    }
                }
                if (select_ == i++)
                {
                    if (canvas_.CheckKeyRepeat(Canvas.LEFT_KEY_MASK))
                    {
                        // Wraps over AppData.talks_. The row label shows talk_ + 1 over the array
                        // length.
                        talk_ = (talk_ - 1 + AppData.talks_.Length) % AppData.talks_.Length;
                    }
                    if (canvas_.CheckKeyRepeat(Canvas.RIGHT_KEY_MASK))
                    {
                        talk_ = (talk_ + 1 + AppData.talks_.Length) % AppData.talks_.Length;
                    }
                    // A talk form is pushed only when the chosen entry is non-null. Returning
                    // base.Push's result ends this Update immediately.
                    if (canvas_.CheckKeyRepeat(Canvas.DECIDE_KEY_MASK))
                    {
                        if (AppData.talks_[talk_] != null)
                        {
                            SubForm newForm = SubForm.MakeTalkForm(talk_, null, -1);
                            return base.Push(newForm);
                        }
                    }
                }
                if (select_ == i++)
                {
                    if (canvas_.CheckKeyRepeat(Canvas.LEFT_KEY_MASK))
                    {
                        // Wraps over apdat_.eventMsgs_. Decide passes the entry itself to
                        // SubForm.MakeEvent.
                        eventMsg_ = (eventMsg_ - 1 + apdat_.eventMsgs_.Length) % apdat_.eventMsgs_.Length;
                    }
                    if (canvas_.CheckKeyRepeat(Canvas.RIGHT_KEY_MASK))
                    {
                        eventMsg_ = (eventMsg_ + 1 + apdat_.eventMsgs_.Length) % apdat_.eventMsgs_.Length;
                    }
                    if (canvas_.CheckKeyRepeat(Canvas.DECIDE_KEY_MASK))
                    {
                        if (apdat_.eventMsgs_[eventMsg_] != null)
                        {
                            // MakeEvent receives the message entry, whereas the news row below
                            // passes its index to MakeNews.
                            SubForm newForm = SubForm.MakeEvent(apdat_.eventMsgs_[eventMsg_], null);
                            return base.Push(newForm);
                        }
                    }
                }
                if (select_ == i++)
                {
                    if (canvas_.CheckKeyRepeat(Canvas.LEFT_KEY_MASK))
                    {
                        // Wraps over apdat_.newsTexts_. Decide is ignored when the chosen entry is
                        // null.
                        news_ = (news_ - 1 + apdat_.newsTexts_.Length) % apdat_.newsTexts_.Length;
                    }
                    if (canvas_.CheckKeyRepeat(Canvas.RIGHT_KEY_MASK))
                    {
                        news_ = (news_ + 1 + apdat_.newsTexts_.Length) % apdat_.newsTexts_.Length;
                    }
                    if (canvas_.CheckKeyRepeat(Canvas.DECIDE_KEY_MASK))
                    {
                        if (apdat_.newsTexts_[news_] != null)
                        {
                            SubForm newForm = SubForm.MakeNews(news_, null);
                            return base.Push(newForm);
                        }
                    }
                }
                if (select_ == i++)
                {
                    if (canvas_.CheckKeyRepeat(Canvas.LEFT_KEY_MASK))
                    {
                        // save_.ints[11] toggles between 0 and 1. GetText shows one label for 0
                        // and the other for any other value.
                        apdat_.save_.ints[11] = (apdat_.save_.ints[11] - 1 + 2) % 2;
                    }
                    if (canvas_.CheckKeyRepeat(Canvas.RIGHT_KEY_MASK))
                    {
                        apdat_.save_.ints[11] = (apdat_.save_.ints[11] + 1 + 2) % 2;
                    }
                }
                if (select_ == i++)
                {
                    if (canvas_.CheckKeyRepeat(Canvas.DECIDE_KEY_MASK))
                    {
                        // Increments save_.ints[44], calls DensyaOpen on the town map, and then
                        // closes this form through formMan_.Pop. text_ and wait_ are set before
                        // the form closes.
                        apdat_.save_.ints[44]++;
                        apdat_.scene_.GetTownMap().DensyaOpen();
                        text_ = "電車";
                        wait_ = 20;
                        return formMan_.Pop();
                    }
                }
                if (select_ == i++)
                {
                    if (canvas_.CheckKeyRepeat(Canvas.DECIDE_KEY_MASK))
                    {
                        // Calls Enlarge on apdat_.frmGame_ and closes this form in the same frame.
                        apdat_.frmGame_.Enlarge();
                        text_ = "ﾏｯﾌﾟ拡張";
                        wait_ = 20;
                        return formMan_.Pop();
                    }
                }
                if (select_ == i++)
                {
                    if (canvas_.CheckKeyRepeat(Canvas.DECIDE_KEY_MASK))
                    {
                        // Cycles the weather value 0..4 stored for the current month index
                        // save_.ints[1]. GetText reads the same slot, so changing the month on
                        // this page shows another month's weather.
                        apdat_.weathers_[apdat_.save_.ints[1]] = (apdat_.weathers_[apdat_.save_.ints[1]] + 1) % 5;
                    }
                }
            }
            else if (page_ == 1)
            {//マップチップ
                // Same cursor and 15-row window handling as page 0, driven by this page's row
                // count.
                if (canvas_.CheckKeyRepeat(Canvas.UP_KEY_MASK))
                {
                    select_ = (select_ - 1 + textsLen) % textsLen;
                }
                if (canvas_.CheckKeyRepeat(Canvas.DOWN_KEY_MASK))
                {
                    select_ = (select_ + 1 + textsLen) % textsLen;
                }
                if (select_ >= scrollValue_ + 15)
                {
                    scrollValue_ = select_ - 14;
                }
                if (select_ < scrollValue_)
                {
                    scrollValue_ = select_;
                }

                if (select_ == i++)
                {
                    if (canvas_.CheckKeyRepeat(Canvas.LEFT_KEY_MASK))
                    {
                        ChangePage((page_ - 1 + PAGE_MAX) % PAGE_MAX);
                    }
                    if (canvas_.CheckKeyRepeat(Canvas.RIGHT_KEY_MASK))
                    {
                        ChangePage((page_ + 1 + PAGE_MAX) % PAGE_MAX);
                    }
                }
                if (select_ == i++)
                {
                    if (canvas_.CheckKeyRepeat(Canvas.LEFT_KEY_MASK))
                    {
                        // Steps chip_ until it reaches a non-null model, at most Length times.
                        // dir_ is then taken from the model's frame_ modulo 4, so a frame_ of 6
                        // gives dir_ 2.
                        for (int j = 0; j < apdat_.chipModels_.Length; j++)
                        {
                            chip_ = (chip_ - 1 + apdat_.chipModels_.Length) % apdat_.chipModels_.Length;
                            if (apdat_.chipModels_[chip_] != null)
                            {
                                break;
                            }
                        }
                        dir_ = apdat_.chipModels_[chip_].frame_ % 4;

                    }
                    if (canvas_.CheckKeyRepeat(Canvas.RIGHT_KEY_MASK))
                    {
                        for (int j = 0; j < apdat_.chipModels_.Length; j++)
                        {
                            chip_ = (chip_ + 1 + apdat_.chipModels_.Length) % apdat_.chipModels_.Length;
                            if (apdat_.chipModels_[chip_] != null)
                            {
                                break;
                            }
                        }
                        dir_ = apdat_.chipModels_[chip_].frame_ % 4;
                    }
                }
                if (select_ == i++)
                {
                    if (canvas_.CheckKeyRepeat(Canvas.LEFT_KEY_MASK))
                    {
                        // Tries up to four neighbouring directions and stops at the first whose
                        // bit is set in rotateFlag_. With rotateFlag_ 0b0101 and dir_ 0, moving
                        // right tests 1 (clear), then 2 (set), and stops at 2. If no bit is set,
                        // four steps return dir_ to where it began.
                        for (int j = 0; j < 4; j++)
                        {
                            dir_ = (dir_ - 1 + 4) % 4;
                            //方向はフラグで管理
                            if (BitUtil.Check(apdat_.chipModels_[chip_].rotateFlag_, 1 << dir_))
                            {
                                break;
                            }
                        }
                    }
                    if (canvas_.CheckKeyRepeat(Canvas.RIGHT_KEY_MASK))
                    {
                        for (int j = 0; j < 4; j++)
                        {
                            dir_ = (dir_ + 1 + 4) % 4;
                            //方向はフラグで管理
                            if (BitUtil.Check(apdat_.chipModels_[chip_].rotateFlag_, 1 << dir_))
                            {
                                break;
                            }
                        }
                    }
                }
            }
            else if (page_ == 2)
            {//体変更
                if (canvas_.CheckKeyRepeat(Canvas.UP_KEY_MASK))
                {
                    select_ = (select_ - 1 + textsLen) % textsLen;
                }
                if (canvas_.CheckKeyRepeat(Canvas.DOWN_KEY_MASK))
                {
                    select_ = (select_ + 1 + textsLen) % textsLen;
                }
                if (select_ >= scrollValue_ + 15)
                {
                    scrollValue_ = select_ - 14;
                }
                if (select_ < scrollValue_)
                {
                    scrollValue_ = select_;
                }

                // Page-turn row. The chara_, dir_, accessory1_ and kasa_ values chosen on this
                // page stay after leaving it, while eye_ is reset by ChangePage.
                if (select_ == i++)
                {
                    if (canvas_.CheckKeyRepeat(Canvas.LEFT_KEY_MASK))
                    {
                        ChangePage((page_ - 1 + PAGE_MAX) % PAGE_MAX);
                    }
                    if (canvas_.CheckKeyRepeat(Canvas.RIGHT_KEY_MASK))
                    {
                        ChangePage((page_ + 1 + PAGE_MAX) % PAGE_MAX);
                    }
                }
                if (select_ == i++)
                {
                    if (canvas_.CheckKeyRepeat(Canvas.LEFT_KEY_MASK))
                    {
                        // Moves chara_ to the previous character with type_ 0 and talk_ -1. If
                        // none qualifies, Length steps bring it back to its starting index.
                        for (int j = 0; j < apdat_.characters_.Length; j++)
                        {
                            chara_ = (chara_ - 1 + apdat_.characters_.Length) % apdat_.characters_.Length;
                            if (apdat_.characters_[chara_] == null)
                            {
                                continue;
                            }
                            if (apdat_.characters_[chara_].type_ != 0)
                            {
                                continue;
                            }
                            if (apdat_.characters_[chara_].talk_ != -1)
                            {
                                continue;
                            }
                            break;
                        }
                    }
                    if (canvas_.CheckKeyRepeat(Canvas.RIGHT_KEY_MASK))
                    {
                        for (int j = 0; j < apdat_.characters_.Length; j++)
                        {
                            chara_ = (chara_ + 1 + apdat_.characters_.Length) % apdat_.characters_.Length;
                            if (apdat_.characters_[chara_] == null)
                            {
                                continue;
                            }
                            if (apdat_.characters_[chara_].type_ != 0)
                            {
                                continue;
                            }
                            if (apdat_.characters_[chara_].talk_ != -1)
                            {
                                continue;
                            }
                            break;
                        }
                    }
                }
                if (select_ == i++)
                {
                    if (canvas_.CheckKeyRepeat(Canvas.LEFT_KEY_MASK))
                    {
                        // Moving right cycles -1, 0, 1, 2 and back to -1. Moving left from 0 or
                        // from -1 lands on 2, so repeated left presses cycle 2, 1, 0.
                        eye_--;
                        if (eye_ < 0)
                        {
                            eye_ = 2;
                        }
                    }
                    if (canvas_.CheckKeyRepeat(Canvas.RIGHT_KEY_MASK))
                    {
                        eye_++;
                        if (eye_ >= 3)
                        {
                            eye_ = -1;
                        }
                    }
                }
                if (select_ == i++)
                {
                    if (canvas_.CheckKeyRepeat(Canvas.LEFT_KEY_MASK))
                    {
                        // Adding DIR_TEXT.Length keeps the result in 0..3; for example, 0 stepped
                        // left gives 3.
                        dir_ = (dir_ - 1 + DIR_TEXT.Length) % DIR_TEXT.Length;
                    }
                    if (canvas_.CheckKeyRepeat(Canvas.RIGHT_KEY_MASK))
                    {
                        dir_ = (dir_ + 1 + DIR_TEXT.Length) % DIR_TEXT.Length;
                    }
                }
                if (select_ == i++)
                {
                    if (canvas_.CheckKeyRepeat(Canvas.LEFT_KEY_MASK))
                    {
                        // From -1 (none), left jumps to the last image index without a null check.
                        // Otherwise it moves down past null images, and stepping below 0 leaves
                        // the value at -1.
                        if (accessory1_ == -1)
                        {
                            accessory1_ = apdat_.resAccessary_.img.Length - 1;
                        }
                        else
                        {
                            for (int j = 0; j < apdat_.resAccessary_.img.Length; j++)
                            {
                                accessory1_ = accessory1_ - 1;
                                if (accessory1_ < 0)
                                {
                                    break;
                                }
                                if (apdat_.resAccessary_.img[accessory1_] == null)
                                {
                                    continue;
                                }
                                break;
                            }
                        }
                    }
                    if (canvas_.CheckKeyRepeat(Canvas.RIGHT_KEY_MASK))
                    {
                        // From -1, right goes to 0. Otherwise it moves up past null images, and
                        // passing the end returns to -1, so none is reached again after the last
                        // image.
                        if (accessory1_ == -1)
                        {
                            accessory1_ = 0;
                        }
                        else
                        {
                            for (int j = 0; j < apdat_.resAccessary_.img.Length; j++)
                            {
                                accessory1_ = accessory1_ + 1;
                                if (accessory1_ >= apdat_.resAccessary_.img.Length)
                                {
                                    accessory1_ = -1;
                                    break;
                                }
                                if (apdat_.resAccessary_.img[accessory1_] == null)
                                {
                                    continue;
                                }
                                break;
                            }
                        }
                    }
                }
                if (select_ == i++)
                {
                    if (canvas_.CheckKeyRepeat(Canvas.LEFT_KEY_MASK))
                    {
                        // The offsets are written straight into the shared Character object in
                        // apdat_.characters_. The change therefore stays in the loaded data after
                        // this form closes.
                        apdat_.characters_[chara_].offX_--;
                    }
                    if (canvas_.CheckKeyRepeat(Canvas.RIGHT_KEY_MASK))
                    {
                        apdat_.characters_[chara_].offX_++;
                    }
                }
                if (select_ == i++)
                {
                    if (canvas_.CheckKeyRepeat(Canvas.LEFT_KEY_MASK))
                    {
                        apdat_.characters_[chara_].offY_--;
                    }
                    if (canvas_.CheckKeyRepeat(Canvas.RIGHT_KEY_MASK))
                    {
                        apdat_.characters_[chara_].offY_++;
                    }
                }
                if (select_ == i++)
                {
                    if (canvas_.CheckKeyRepeat(Canvas.LEFT_KEY_MASK))
                    {
                        // Either key toggles kasa_ between -1 and 98. Drawing checks only whether
                        // the value is -1.
                        if (kasa_ == -1)
                        {
                            kasa_ = 98;
                        }
                        else
                        {
                            kasa_ = -1;
                        }
                    }
                    if (canvas_.CheckKeyRepeat(Canvas.RIGHT_KEY_MASK))
                    {
                        if (kasa_ == -1)
                        {
                            kasa_ = 98;
                        }
                        else
                        {
                            kasa_ = -1;
                        }
                    }
                }
            }
            else if (page_ == 3)
            {//動物変更
                // Same cursor and window handling as the other pages, over this page's five rows.
                if (canvas_.CheckKeyRepeat(Canvas.UP_KEY_MASK))
                {
                    select_ = (select_ - 1 + textsLen) % textsLen;
                }
                if (canvas_.CheckKeyRepeat(Canvas.DOWN_KEY_MASK))
                {
                    select_ = (select_ + 1 + textsLen) % textsLen;
                }
                if (select_ >= scrollValue_ + 15)
                {
                    scrollValue_ = select_ - 14;
                }
                if (select_ < scrollValue_)
                {
                    scrollValue_ = select_;
                }

                if (select_ == i++)
                {
                    if (canvas_.CheckKeyRepeat(Canvas.LEFT_KEY_MASK))
                    {
                        ChangePage((page_ - 1 + PAGE_MAX) % PAGE_MAX);
                    }
                    if (canvas_.CheckKeyRepeat(Canvas.RIGHT_KEY_MASK))
                    {
                        ChangePage((page_ + 1 + PAGE_MAX) % PAGE_MAX);
                    }
                }
                if (select_ == i++)
                {
                    if (canvas_.CheckKeyRepeat(Canvas.LEFT_KEY_MASK))
                    {
                        for (int j = 0; j < apdat_.characters_.Length; j++)
                        {
                            // Moves animal_ to the previous character with type_ 1, skipping
                            // nulls. If none exists, Length steps return it to its start.
                            animal_ = (animal_ - 1 + apdat_.characters_.Length) % apdat_.characters_.Length;
                            if (apdat_.characters_[animal_] == null)
                            {
                                continue;
                            }
                            if (apdat_.characters_[animal_].type_ != 1)
                            {
                                continue;
                            }
                            break;
                        }
                    }
                    if (canvas_.CheckKeyRepeat(Canvas.RIGHT_KEY_MASK))
                    {
                        for (int j = 0; j < apdat_.characters_.Length; j++)
                        {
                            animal_ = (animal_ + 1 + apdat_.characters_.Length) % apdat_.characters_.Length;
                            if (apdat_.characters_[animal_] == null)
                            {
                                continue;
                            }
                            if (apdat_.characters_[animal_].type_ != 1)
                            {
                                continue;
                            }
                            break;
                        }
                    }
                }
                if (select_ == i++)
                {
                    if (canvas_.CheckKeyRepeat(Canvas.LEFT_KEY_MASK))
                    {
                        // dir_ is shared with the other preview pages, so a facing set here
                        // carries over to pages 1, 2 and 4.
                        dir_ = (dir_ - 1 + DIR_TEXT.Length) % DIR_TEXT.Length;
                    }
                    if (canvas_.CheckKeyRepeat(Canvas.RIGHT_KEY_MASK))
                    {
                        dir_ = (dir_ + 1 + DIR_TEXT.Length) % DIR_TEXT.Length;
                    }
                }
                if (select_ == i++)
                {
                    if (canvas_.CheckKeyRepeat(Canvas.LEFT_KEY_MASK))
                    {
                        // As on page 2, this edits offX_ and offY_ on the shared Character itself.
                        // DrawAnimal adds offY_ when placing the balloon.
                        apdat_.characters_[animal_].offX_--;
                    }
                    if (canvas_.CheckKeyRepeat(Canvas.RIGHT_KEY_MASK))
                    {
                        apdat_.characters_[animal_].offX_++;
                    }
                }
                if (select_ == i++)
                {
                    if (canvas_.CheckKeyRepeat(Canvas.LEFT_KEY_MASK))
                    {
                        apdat_.characters_[animal_].offY_--;
                    }
                    if (canvas_.CheckKeyRepeat(Canvas.RIGHT_KEY_MASK))
                    {
                        apdat_.characters_[animal_].offY_++;
                    }
                }
            }
            else if (page_ == 4)
            {//2
                // Same cursor and window handling as the other pages, over the seven rows of this
                // page.
                if (canvas_.CheckKeyRepeat(Canvas.UP_KEY_MASK))
                {
                    select_ = (select_ - 1 + textsLen) % textsLen;
                }
                if (canvas_.CheckKeyRepeat(Canvas.DOWN_KEY_MASK))
                {
                    select_ = (select_ + 1 + textsLen) % textsLen;
                }
                if (select_ >= scrollValue_ + 15)
                {
                    scrollValue_ = select_ - 14;
                }
                if (select_ < scrollValue_)
                {
                    scrollValue_ = select_;
                }

                if (select_ == i++)
                {
                    if (canvas_.CheckKeyRepeat(Canvas.LEFT_KEY_MASK))
                    {
                        ChangePage((page_ - 1 + PAGE_MAX) % PAGE_MAX);
                    }
                    if (canvas_.CheckKeyRepeat(Canvas.RIGHT_KEY_MASK))
                    {
                        ChangePage((page_ + 1 + PAGE_MAX) % PAGE_MAX);
                    }
                }
                // bef holds dir_ as it was before this frame's changes. Choosing another chip sets
                // bef to -1, so the position copy below reloads even when the new direction equals
                // the old one.
                int bef = dir_;
                if (select_ == i++)
                {
                    if (canvas_.CheckKeyRepeat(Canvas.LEFT_KEY_MASK))
                    {
                        for (int j = 0; j < apdat_.chipModels_.Length; j++)
                        {
                            // Chip stepping works as on page 1, skipping null models and resetting
                            // dir_ from frame_ modulo 4.
                            chip_ = (chip_ - 1 + apdat_.chipModels_.Length) % apdat_.chipModels_.Length;
                            if (apdat_.chipModels_[chip_] != null)
                            {
                                break;
                            }
                        }
                        dir_ = apdat_.chipModels_[chip_].frame_ % 4;
                        bef = -1;
                    }
                    if (canvas_.CheckKeyRepeat(Canvas.RIGHT_KEY_MASK))
                    {
                        for (int j = 0; j < apdat_.chipModels_.Length; j++)
                        {
                            chip_ = (chip_ + 1 + apdat_.chipModels_.Length) % apdat_.chipModels_.Length;
                            if (apdat_.chipModels_[chip_] != null)
                            {
                                break;
                            }
                        }
                        dir_ = apdat_.chipModels_[chip_].frame_ % 4;
                        bef = -1;
                    }
                }
                if (select_ == i++)
                {
                    if (canvas_.CheckKeyRepeat(Canvas.LEFT_KEY_MASK))
                    {
                        // If the chip has a rotateRefId_, rotating switches chip_ to that model
                        // and takes dir_ from its frame_ without a modulo. Otherwise the direction
                        // steps through rotateFlag_, and only when frame_ is below 4.
                        if (apdat_.chipModels_[chip_].rotateRefId_ != -1)
                        {
                            chip_ = apdat_.chipModels_[chip_].rotateRefId_;
                            dir_ = apdat_.chipModels_[chip_].frame_;
                        }
                        else
                        {
                            if (apdat_.chipModels_[chip_].frame_ < 4)
                            {
                                for (int j = 0; j < 4; j++)
                                {
                                    dir_ = (dir_ - 1 + 4) % 4;
                                    //方向はフラグで管理
                                    if (BitUtil.Check(apdat_.chipModels_[chip_].rotateFlag_, 1 << dir_))
                                    {
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    if (canvas_.CheckKeyRepeat(Canvas.RIGHT_KEY_MASK))
                    {
                        if (apdat_.chipModels_[chip_].rotateRefId_ != -1)
                        {
                            chip_ = apdat_.chipModels_[chip_].rotateRefId_;
                            dir_ = apdat_.chipModels_[chip_].frame_;
                        }
                        else
                        {
                            if (apdat_.chipModels_[chip_].frame_ < 4)
                            {
                                for (int j = 0; j < 4; j++)
                                {
                                    dir_ = (dir_ + 1 + 4) % 4;
                                    //方向はフラグで管理
                                    if (BitUtil.Check(apdat_.chipModels_[chip_].rotateFlag_, 1 << dir_))
                                    {
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
                // Refreshes the x1_..y2_ copies from usePos_[dir_] after a change of chip or
                // direction. When the direction has a single entry, x2_ and y2_ show int.MaxValue.
                if (bef != dir_)
                {
                    x1_ = apdat_.chipModels_[chip_].usePos_[dir_][0][0];
                    y1_ = apdat_.chipModels_[chip_].usePos_[dir_][0][1];
                    x2_ = int.MaxValue;
                    y2_ = int.MaxValue;
                    if (apdat_.chipModels_[chip_].usePos_[dir_].Length > 1)
                    {
                        x2_ = apdat_.chipModels_[chip_].usePos_[dir_][1][0];
                        y2_ = apdat_.chipModels_[chip_].usePos_[dir_][1][1];
                    }
                }
                if (select_ == i++)
                {
                    if (canvas_.CheckKeyRepeat(Canvas.LEFT_KEY_MASK))
                    {
                        // Each edit changes both the display copy and the model's usePos_ entry.
                        // DrawChip2 reads usePos_ directly, so the preview moves in the same
                        // frame.
                        x1_--;
                        apdat_.chipModels_[chip_].usePos_[dir_][0][0]--;
                    }
                    if (canvas_.CheckKeyRepeat(Canvas.RIGHT_KEY_MASK))
                    {
                        x1_++;
                        apdat_.chipModels_[chip_].usePos_[dir_][0][0]++;
                    }
                }
                if (select_ == i++)
                {
                    if (canvas_.CheckKeyRepeat(Canvas.LEFT_KEY_MASK))
                    {
                        y1_--;
                        apdat_.chipModels_[chip_].usePos_[dir_][0][1]--;
                    }
                    if (canvas_.CheckKeyRepeat(Canvas.RIGHT_KEY_MASK))
                    {
                        y1_++;
                        apdat_.chipModels_[chip_].usePos_[dir_][0][1]++;
                    }
                }
                if (select_ == i++)
                {
                    // These two rows edit the second entry, usePos_[dir_][1], through x2_ and y2_.
                    if (canvas_.CheckKeyRepeat(Canvas.LEFT_KEY_MASK))
                    {
                        x2_--;
                        apdat_.chipModels_[chip_].usePos_[dir_][1][0]--;
                    }
                    if (canvas_.CheckKeyRepeat(Canvas.RIGHT_KEY_MASK))
                    {
                        x2_++;
                        apdat_.chipModels_[chip_].usePos_[dir_][1][0]++;
                    }
                }
                if (select_ == i++)
                {
                    if (canvas_.CheckKeyRepeat(Canvas.LEFT_KEY_MASK))
                    {
                        y2_--;
                        apdat_.chipModels_[chip_].usePos_[dir_][1][1]--;
                    }
                    if (canvas_.CheckKeyRepeat(Canvas.RIGHT_KEY_MASK))
                    {
                        y2_++;
                        apdat_.chipModels_[chip_].usePos_[dir_][1][1]++;
                    }
                }
            }
            else if (page_ == 5)
            {//3
                // Same cursor and window handling as the other pages. Most rows below push a
                // sub-form and end the frame.
                if (canvas_.CheckKeyRepeat(Canvas.UP_KEY_MASK))
                {
                    select_ = (select_ - 1 + textsLen) % textsLen;
                }
                if (canvas_.CheckKeyRepeat(Canvas.DOWN_KEY_MASK))
                {
                    select_ = (select_ + 1 + textsLen) % textsLen;
                }
                if (select_ >= scrollValue_ + 15)
                {
                    scrollValue_ = select_ - 14;
                }
                if (select_ < scrollValue_)
                {
                    scrollValue_ = select_;
                }

                if (select_ == i++)
                {
                    if (canvas_.CheckKeyRepeat(Canvas.LEFT_KEY_MASK))
                    {
                        ChangePage((page_ - 1 + PAGE_MAX) % PAGE_MAX);
                    }
                    if (canvas_.CheckKeyRepeat(Canvas.RIGHT_KEY_MASK))
                    {
                        ChangePage((page_ + 1 + PAGE_MAX) % PAGE_MAX);
                    }
                }
                if (select_ == i++)
                {
                    if (canvas_.CheckKeyRepeat(Canvas.LEFT_KEY_MASK))
                    {
                        // Steps chip_ over non-null models without touching dir_, unlike pages 1
                        // and 4.
                        for (int j = 0; j < apdat_.chipModels_.Length; j++)
                        {
                            chip_ = (chip_ - 1 + apdat_.chipModels_.Length) % apdat_.chipModels_.Length;
                            if (apdat_.chipModels_[chip_] != null)
                            {
                                break;
                            }
                        }
                    }
                    if (canvas_.CheckKeyRepeat(Canvas.RIGHT_KEY_MASK))
                    {
                        for (int j = 0; j < apdat_.chipModels_.Length; j++)
                        {
                            chip_ = (chip_ + 1 + apdat_.chipModels_.Length) % apdat_.chipModels_.Length;
                            if (apdat_.chipModels_[chip_] != null)
                            {
                                break;
                            }
                        }
                    }
                    // Decide pushes SubForm(11) carrying the selected chip model. Returning
                    // base.Push's result ends this Update.
                    if (canvas_.CheckKeyRepeat(Canvas.DECIDE_KEY_MASK))
                    {
                        SubForm newForm = new SubForm(11);
                        newForm.chipModel_ = apdat_.chipModels_[chip_];
                        return base.Push(newForm);
                    }
                }
                if (select_ == i++)
                {
                    if (canvas_.CheckKeyRepeat(Canvas.LEFT_KEY_MASK))
                    {
                        for (int j = 0; j < apdat_.hatakeData_.Length; j++)
                        {
                            // Steps hatake_ over non-null entries. The same index is used by the
                            // level-up row further down.
                            hatake_ = (hatake_ - 1 + apdat_.hatakeData_.Length) % apdat_.hatakeData_.Length;
                            if (apdat_.hatakeData_[hatake_] != null)
                            {
                                break;
                            }
                        }
                    }
                    if (canvas_.CheckKeyRepeat(Canvas.RIGHT_KEY_MASK))
                    {
                        for (int j = 0; j < apdat_.hatakeData_.Length; j++)
                        {
                            hatake_ = (hatake_ + 1 + apdat_.hatakeData_.Length) % apdat_.hatakeData_.Length;
                            if (apdat_.hatakeData_[hatake_] != null)
                            {
                                break;
                            }
                        }
                    }
                    if (canvas_.CheckKeyRepeat(Canvas.DECIDE_KEY_MASK))
                    {
                        // Pushes SubForm(43) with the selected hatake entry in hatakedata_.
                        SubForm newForm = new SubForm(43);
                        newForm.hatakedata_ = apdat_.hatakeData_[hatake_];
                        return base.Push(newForm);
                    }
                }
                if (select_ == i++)
                {
                    if (canvas_.CheckKeyRepeat(Canvas.LEFT_KEY_MASK))
                    {
                        for (int j = 0; j < apdat_.characters_.Length; j++)
                        {
                            // Both customer rows step the same customer_ field over characters for
                            // which Check(8) holds, so moving on one row also moves the other.
                            customer_ = (customer_ - 1 + apdat_.characters_.Length) % apdat_.characters_.Length;
                            if (apdat_.characters_[customer_] != null && apdat_.characters_[customer_].Check(8))
                            {
                                break;
                            }
                        }
                    }
                    if (canvas_.CheckKeyRepeat(Canvas.RIGHT_KEY_MASK))
                    {
                        for (int j = 0; j < apdat_.characters_.Length; j++)
                        {
                            customer_ = (customer_ + 1 + apdat_.characters_.Length) % apdat_.characters_.Length;
                            if (apdat_.characters_[customer_] != null && apdat_.characters_[customer_].Check(8))
                            {
                                break;
                            }
                        }
                    }
                    if (canvas_.CheckKeyRepeat(Canvas.DECIDE_KEY_MASK))
                    {
                        // SubForm(28) receives the customer index in value1_, while the next row
                        // passes the Character object itself as chara_.
                        SubForm newForm = new SubForm(28);
                        newForm.value1_ = customer_;
                        return base.Push(newForm);
                    }
                }
                if (select_ == i++)
                {
                    if (canvas_.CheckKeyRepeat(Canvas.LEFT_KEY_MASK))
                    {
                        for (int j = 0; j < apdat_.characters_.Length; j++)
                        {
                            customer_ = (customer_ - 1 + apdat_.characters_.Length) % apdat_.characters_.Length;
                            if (apdat_.characters_[customer_] != null && apdat_.characters_[customer_].Check(8))
                            {
                                break;
                            }
                        }
                    }
                    if (canvas_.CheckKeyRepeat(Canvas.RIGHT_KEY_MASK))
                    {
                        for (int j = 0; j < apdat_.characters_.Length; j++)
                        {
                            customer_ = (customer_ + 1 + apdat_.characters_.Length) % apdat_.characters_.Length;
                            if (apdat_.characters_[customer_] != null && apdat_.characters_[customer_].Check(8))
                            {
                                break;
                            }
                        }
                    }
                    if (canvas_.CheckKeyRepeat(Canvas.DECIDE_KEY_MASK))
                    {
                        // Pushes SubForm(44) with the selected customer Character.
                        SubForm newForm = new SubForm(44);
                        newForm.chara_ = apdat_.characters_[customer_];
                        return base.Push(newForm);
                    }
                }
                if (select_ == i++)
                {
                    if (canvas_.CheckKeyRepeat(Canvas.LEFT_KEY_MASK))
                    {
                        for (int j = 0; j < apdat_.hatakeData_.Length; j++)
                        {
                            hatake_ = (hatake_ - 1 + apdat_.hatakeData_.Length) % apdat_.hatakeData_.Length;
                            if (apdat_.hatakeData_[hatake_] != null)
                            {
                                break;
                            }
                        }
                    }
                    if (canvas_.CheckKeyRepeat(Canvas.RIGHT_KEY_MASK))
                    {
                        for (int j = 0; j < apdat_.hatakeData_.Length; j++)
                        {
                            hatake_ = (hatake_ + 1 + apdat_.hatakeData_.Length) % apdat_.hatakeData_.Length;
                            if (apdat_.hatakeData_[hatake_] != null)
                            {
                                break;
                            }
                        }
                    }
                    if (canvas_.CheckKeyRepeat(Canvas.DECIDE_KEY_MASK))
                    {
                        // The form is created first and holds the hatake reference, so the
                        // experience added next is already applied when the form runs.
                        SubForm newForm = new SubForm(45);
                        newForm.hatakedata_ = apdat_.hatakeData_[hatake_];
                        // A hatake not at max level gets AddExp(GetNextExp() - exp_). For example,
                        // with GetNextExp() at 120 and exp_ at 80, it adds 40.
                        if (!apdat_.hatakeData_[hatake_].IsLevelMax())
                        {
                            apdat_.hatakeData_[hatake_].AddExp(apdat_.hatakeData_[hatake_].GetNextExp() - apdat_.hatakeData_[hatake_].exp_);
                        }
                        return base.Push(newForm);
                    }
                }
                if (select_ == i++)
                {
                    if (canvas_.CheckKeyRepeat(Canvas.DECIDE_KEY_MASK))
                    {
                        SubForm newForm = new SubForm(46);
                        // Passes the human returned by apdat_.GetFirstResident as human_.
                        newForm.human_ = apdat_.GetFirstResident();
                        return base.Push(newForm);
                    }
                }
                if (select_ == i++)
                {
                    if (canvas_.CheckKeyRepeat(Canvas.DECIDE_KEY_MASK))
                    {
                        SubForm newForm = new SubForm(48);
                        // Uses the fixed characters_[100] entry rather than the customer_
                        // selection.
                        newForm.chara_ = apdat_.characters_[100];
                        return base.Push(newForm);
                    }
                }
                if (select_ == i++)
                {
                    if (canvas_.CheckKeyRepeat(Canvas.DECIDE_KEY_MASK))
                    {
                        // These rows push a SubForm of a fixed kind with no selection from this
                        // page.
                        SubForm newForm = new SubForm(54);
                        return base.Push(newForm);
                    }
                }
                if (select_ == i++)
                {
                    if (canvas_.CheckKeyRepeat(Canvas.DECIDE_KEY_MASK))
                    {
                        SubForm newForm = new SubForm(19);
                        // Pushes SubForm(19) with value1_ set to 0.
                        newForm.value1_ = 0;
                        return base.Push(newForm);
                    }
                }
                if (select_ == i++)
                {
                    if (canvas_.CheckKeyRepeat(Canvas.DECIDE_KEY_MASK))
                    {
                        SubForm newForm = new SubForm(66);
                        // Pushes SubForm(66) with value1_ set to 10000.
                        newForm.value1_ = 10000;
                        return base.Push(newForm);
                    }
                }
                if (select_ == i++)
                {
                    if (canvas_.CheckKeyRepeat(Canvas.DECIDE_KEY_MASK))
                    {
                        SubForm newForm = new SubForm(29);
                        newForm.value1_ = 0;
                        // value2_ takes the characterIndex_ of the first resident, and value1_ is
                        // 0.
                        newForm.value2_ = apdat_.GetFirstResident().characterIndex_;
                        return base.Push(newForm);
                    }
                }
                if (select_ == i++)
                {
                    if (canvas_.CheckKeyRepeat(Canvas.DECIDE_KEY_MASK))
                    {
                        SubForm newForm = new SubForm(80);
                        return base.Push(newForm);
                    }
                }
                if (select_ == i++)
                {
                    if (canvas_.CheckKeyRepeat(Canvas.DECIDE_KEY_MASK))
                    {
                        // Opens the first taikaiData_ entry for which Check(4) holds and whose
                        // type_ is 0, in a TaikaiTsunahikiForm. If no entry matches, nothing is
                        // pushed and Update carries on.
                        for (int j = 0; j < apdat_.taikaiData_.Length; j++)
                        {
                            if (apdat_.taikaiData_[j] == null)
                            {
                                continue;
                            }
                            if (!apdat_.taikaiData_[j].Check(4))
                            {
                                continue;
                            }
                            if (apdat_.taikaiData_[j].type_ != 0)
                            {
                                continue;
                            }
                            TaikaiTsunahikiForm newForm = new TaikaiTsunahikiForm();
                            newForm.data_ = apdat_.taikaiData_[j];
                            return base.Push(newForm);
                        }
                    }
                }
                if (select_ == i++)
                {
                    if (canvas_.CheckKeyRepeat(Canvas.DECIDE_KEY_MASK))
                    {
                        // Same search as the row above, for type_ 1, opening a
                        // TaikaiTamakorogashiForm.
                        for (int j = 0; j < apdat_.taikaiData_.Length; j++)
                        {
                            if (apdat_.taikaiData_[j] == null)
                            {
                                continue;
                            }
                            if (!apdat_.taikaiData_[j].Check(4))
                            {
                                continue;
                            }
                            if (apdat_.taikaiData_[j].type_ != 1)
                            {
                                continue;
                            }
                            TaikaiTamakorogashiForm newForm = new TaikaiTamakorogashiForm();
                            newForm.data_ = apdat_.taikaiData_[j];
                            return base.Push(newForm);
                        }
                    }
                }
                if (select_ == i++)
                {
                    if (canvas_.CheckKeyRepeat(Canvas.DECIDE_KEY_MASK))
                    {
                        // Requires Check(2) to hold, while the next row requires it not to. Both
                        // look for type_ 2 and open a TaikaiPazzleForm.
                        for (int j = 0; j < apdat_.taikaiData_.Length; j++)
                        {
                            if (apdat_.taikaiData_[j] == null)
                            {
                                continue;
                            }
                            if (!apdat_.taikaiData_[j].Check(4))
                            {
                                continue;
                            }
                            if (!apdat_.taikaiData_[j].Check(2))
                            {
                                continue;
                            }
                            if (apdat_.taikaiData_[j].type_ != 2)
                            {
                                continue;
                            }
                            TaikaiPazzleForm newForm = new TaikaiPazzleForm();
                            newForm.data_ = apdat_.taikaiData_[j];
                            return base.Push(newForm);
                        }
                    }
                }
                if (select_ == i++)
                {
                    if (canvas_.CheckKeyRepeat(Canvas.DECIDE_KEY_MASK))
                    {
                        // Same search with Check(2) false and type_ 2. The two rows below repeat
                        // it for type_ 3 and type_ 4.
                        for (int j = 0; j < apdat_.taikaiData_.Length; j++)
                        {
                            if (apdat_.taikaiData_[j] == null)
                            {
                                continue;
                            }
                            if (!apdat_.taikaiData_[j].Check(4))
                            {
                                continue;
                            }
                            if (apdat_.taikaiData_[j].Check(2))
                            {
                                continue;
                            }
                            if (apdat_.taikaiData_[j].type_ != 2)
                            {
                                continue;
                            }
                            TaikaiPazzleForm newForm = new TaikaiPazzleForm();
                            newForm.data_ = apdat_.taikaiData_[j];
                            return base.Push(newForm);
                        }
                    }
                }
                if (select_ == i++)
                {
                    if (canvas_.CheckKeyRepeat(Canvas.DECIDE_KEY_MASK))
                    {
                        // Looks for type_ 3 with Check(4) true and Check(2) false.
                        for (int j = 0; j < apdat_.taikaiData_.Length; j++)
                        {
                            if (apdat_.taikaiData_[j] == null)
                            {
                                continue;
                            }
                            if (!apdat_.taikaiData_[j].Check(4))
                            {
                                continue;
                            }
                            if (apdat_.taikaiData_[j].Check(2))
                            {
                                continue;
                            }
                            if (apdat_.taikaiData_[j].type_ != 3)
                            {
                                continue;
                            }
                            TaikaiPazzleForm newForm = new TaikaiPazzleForm();
                            newForm.data_ = apdat_.taikaiData_[j];
                            return base.Push(newForm);
                        }
                    }
                }
                if (select_ == i++)
                {
                    if (canvas_.CheckKeyRepeat(Canvas.DECIDE_KEY_MASK))
                    {
                        // Looks for type_ 4 under the same Check(4) and Check(2) conditions.
                        for (int j = 0; j < apdat_.taikaiData_.Length; j++)
                        {
                            if (apdat_.taikaiData_[j] == null)
                            {
                                continue;
                            }
                            if (!apdat_.taikaiData_[j].Check(4))
                            {
                                continue;
                            }
                            if (apdat_.taikaiData_[j].Check(2))
                            {
                                continue;
                            }
                            if (apdat_.taikaiData_[j].type_ != 4)
                            {
                                continue;
                            }
                            TaikaiPazzleForm newForm = new TaikaiPazzleForm();
                            newForm.data_ = apdat_.taikaiData_[j];
                            return base.Push(newForm);
                        }
                    }
                }
                if (select_ == i++)
                {
                    if (canvas_.CheckKeyRepeat(Canvas.DECIDE_KEY_MASK))
                    {
                        // Pushes SubForm(16) with value0_ set to 3.
                        SubForm newForm = new SubForm(16);
                        newForm.value0_ = 3;
                        return base.Push(newForm);
                    }
                }
                if (select_ == i++)
                {
                    if (canvas_.CheckKeyRepeat(Canvas.DECIDE_KEY_MASK))
                    {
                        // The last two rows push SubForm(87) and SubForm(88) with no extra values.
                        SubForm newForm = new SubForm(87);
                        return base.Push(newForm);
                    }
                }
                if (select_ == i++)
                {
                    if (canvas_.CheckKeyRepeat(Canvas.DECIDE_KEY_MASK))
                    {
                        SubForm newForm = new SubForm(88);
                        return base.Push(newForm);
                    }
                }
            }
            else if (page_ == 6)
            {//4
                // Same cursor and window handling as the other pages. The rows below act only on
                // decide and set a 20-frame status text.
                if (canvas_.CheckKeyRepeat(Canvas.UP_KEY_MASK))
                {
                    select_ = (select_ - 1 + textsLen) % textsLen;
                }
                if (canvas_.CheckKeyRepeat(Canvas.DOWN_KEY_MASK))
                {
                    select_ = (select_ + 1 + textsLen) % textsLen;
                }
                if (select_ >= scrollValue_ + 15)
                {
                    scrollValue_ = select_ - 14;
                }
                if (select_ < scrollValue_)
                {
                    scrollValue_ = select_;
                }

                if (select_ == i++)
                {
                    if (canvas_.CheckKeyRepeat(Canvas.LEFT_KEY_MASK))
                    {
                        ChangePage((page_ - 1 + PAGE_MAX) % PAGE_MAX);
                    }
                    if (canvas_.CheckKeyRepeat(Canvas.RIGHT_KEY_MASK))
                    {
                        ChangePage((page_ + 1 + PAGE_MAX) % PAGE_MAX);
                    }
                }
                if (select_ == i++)
                {
                    if (canvas_.CheckKeyRepeat(Canvas.DECIDE_KEY_MASK))
                    {
                        // For every non-null hatake, AddExp(GetNextExp() - exp_) is repeated until
                        // IsLevelMax reports true. The loop therefore ends only once IsLevelMax
                        // holds.
                        for (int j = 0; j < apdat_.hatakeData_.Length; j++)
                        {
                            if (apdat_.hatakeData_[j] == null)
                            {
                                continue;
                            }
                            while (!apdat_.hatakeData_[j].IsLevelMax())
                            {
                                apdat_.hatakeData_[j].AddExp(apdat_.hatakeData_[j].GetNextExp() - apdat_.hatakeData_[j].exp_);
                            }
                        }
                        text_ = "畑ﾚﾍﾞﾙ最大";
                        wait_ = 20;
                    }
                }
                if (select_ == i++)
                {
                    if (canvas_.CheckKeyRepeat(Canvas.DECIDE_KEY_MASK))
                    {
                        // Only humans with type_ 0 are changed. Each receives AddParamSub(k,
                        // 99999) for k from 0 to 2.
                        for (int j = 0; j < apdat_.humans_.Size(); j++)
                        {
                            Human human = apdat_.humans_.ElementAt(j);
                            if (human.type_ != 0)
                            {
                                continue;
                            }
                            for (int k = 0; k < 3; k++)
                            {
                                human.AddParamSub(k, 99999);
                            }
                        }
                        text_ = "ｽﾀｯﾌ能力最大";
                        wait_ = 20;
                    }
                }
                if (select_ == i++)
                {
                    if (canvas_.CheckKeyRepeat(Canvas.DECIDE_KEY_MASK))
                    {
                        for (int j = 0; j < apdat_.humans_.Size(); j++)
                        {
                            Human human = apdat_.humans_.ElementAt(j);
                            if (human.type_ != 0)
                            {
                                continue;
                            }
                            // Sets jobRank_ to 7 on every human whose type_ is 0.
                            human.jobRank_ = 7;
                        }
                        text_ = "ｽﾀｯﾌﾗﾝｸ最大";
                        wait_ = 20;
                    }
                }
                if (select_ == i++)
                {
                    if (canvas_.CheckKeyRepeat(Canvas.DECIDE_KEY_MASK))
                    {
                        for (int j = 0; j < apdat_.charaCategoryData_.Length; j++)
                        {
                            if (apdat_.charaCategoryData_[j] == null)
                            {
                                continue;
                            }
                            // Every non-null category gets level_ 30 and all five customer_param
                            // values set to 7.
                            apdat_.charaCategoryData_[j].level_ = 30;
                            apdat_.charaCategoryData_[j].customer_param0_ = 7;
                            apdat_.charaCategoryData_[j].customer_param1_ = 7;
                            apdat_.charaCategoryData_[j].customer_param2_ = 7;
                            apdat_.charaCategoryData_[j].customer_param3_ = 7;
                            apdat_.charaCategoryData_[j].customer_param4_ = 7;
                        }
                        text_ = "お客満足最大";
                        wait_ = 20;
                    }
                }
                if (select_ == i++)
                {
                    if (canvas_.CheckKeyRepeat(Canvas.DECIDE_KEY_MASK))
                    {
                        // A fixed value written straight into the save slot. The next row does the
                        // same with slot 25 and 7.
                        apdat_.save_.ints[26] = 20; //実績ｼｮｯﾌﾟ
                        text_ = "実績ｼｮｯﾌﾟ最大";
                        wait_ = 20;
                    }
                }
                if (select_ == i++)
                {
                    if (canvas_.CheckKeyRepeat(Canvas.DECIDE_KEY_MASK))
                    {
                        apdat_.save_.ints[25] = 7; //アイテムｼｮｯﾌﾟ
                        text_ = "ｱｲﾃﾑｼｮｯﾌﾟ最大";
                        wait_ = 20;
                    }
                }
                if (select_ == i++)
                {
                    if (canvas_.CheckKeyRepeat(Canvas.DECIDE_KEY_MASK))
                    {
                        for (int j = 0; j < apdat_.itemData_.Length; j++)
                        {
                            if (apdat_.itemData_[j] == null)
                            {
                                continue;
                            }
                            // Sets buyNum_ to 100 on every non-null item.
                            apdat_.itemData_[j].buyNum_ = 100;
                        }
                        text_ = "ｱｲﾃﾑ購入数最大";
                        wait_ = 20;
                    }
                }
            }
            else if (page_ == 7)
            {//5
                // Same cursor and window handling as the other pages. Each row toggles one static
                // GameForm flag.
                if (canvas_.CheckKeyRepeat(Canvas.UP_KEY_MASK))
                {
                    select_ = (select_ - 1 + textsLen) % textsLen;
                }
                if (canvas_.CheckKeyRepeat(Canvas.DOWN_KEY_MASK))
                {
                    select_ = (select_ + 1 + textsLen) % textsLen;
                }
                if (select_ >= scrollValue_ + 15)
                {
                    scrollValue_ = select_ - 14;
                }
                if (select_ < scrollValue_)
                {
                    scrollValue_ = select_;
                }

                if (select_ == i++)
                {
                    if (canvas_.CheckKeyRepeat(Canvas.LEFT_KEY_MASK))
                    {
                        ChangePage((page_ - 1 + PAGE_MAX) % PAGE_MAX);
                    }
                    if (canvas_.CheckKeyRepeat(Canvas.RIGHT_KEY_MASK))
                    {
                        ChangePage((page_ + 1 + PAGE_MAX) % PAGE_MAX);
                    }
                }
                if (select_ == i++)
                {
                    if (canvas_.CheckKeyRepeat(Canvas.DECIDE_KEY_MASK))
                    {
                        // The flag is static on GameForm, so the toggle reaches the running game
                        // directly and lasts after this form closes. The status text appends the
                        // new bool value.
                        GameForm.HUMAN_UPDATE = !GameForm.HUMAN_UPDATE;
                        text_ = "人の更新" + GameForm.HUMAN_UPDATE;
                        wait_ = 20;
                    }
                }
                if (select_ == i++)
                {
                    if (canvas_.CheckKeyRepeat(Canvas.DECIDE_KEY_MASK))
                    {
                        // The next rows follow the same pattern for the event, building, hatake,
                        // customer-appearance and frame-skip flags.
                        GameForm.EVENT_UPDATE = !GameForm.EVENT_UPDATE;
                        text_ = "イベントの更新" + GameForm.EVENT_UPDATE;
                        wait_ = 20;
                    }
                }
                if (select_ == i++)
                {
                    if (canvas_.CheckKeyRepeat(Canvas.DECIDE_KEY_MASK))
                    {
                        GameForm.BUILDING_UPDATE = !GameForm.BUILDING_UPDATE;
                        text_ = "建物の更新" + GameForm.BUILDING_UPDATE;
                        wait_ = 20;
                    }
                }
                if (select_ == i++)
                {
                    if (canvas_.CheckKeyRepeat(Canvas.DECIDE_KEY_MASK))
                    {
                        GameForm.HATAKE_UPDATE = !GameForm.HATAKE_UPDATE;
                        text_ = "畑の更新" + GameForm.HATAKE_UPDATE;
                        wait_ = 20;
                    }
                }
                if (select_ == i++)
                {
                    if (canvas_.CheckKeyRepeat(Canvas.DECIDE_KEY_MASK))
                    {
                        GameForm.CUSTOMER_APPEAR = !GameForm.CUSTOMER_APPEAR;
                        text_ = "客の発生" + GameForm.CUSTOMER_APPEAR;
                        wait_ = 20;
                    }
                }
                if (select_ == i++)
                {
                    if (canvas_.CheckKeyRepeat(Canvas.DECIDE_KEY_MASK))
                    {
                        GameForm.ENABLE_FRAME_SKIP = !GameForm.ENABLE_FRAME_SKIP;
                        text_ = "ﾌﾚｰﾑｽｷｯﾌﾟ" + GameForm.ENABLE_FRAME_SKIP;
                        wait_ = 20;
                    }
                }
            }
            else if (page_ == 8)
            {//6
                // Same cursor and window handling, over the two rows of this page.
                if (canvas_.CheckKeyRepeat(Canvas.UP_KEY_MASK))
                {
                    select_ = (select_ - 1 + textsLen) % textsLen;
                }
                if (canvas_.CheckKeyRepeat(Canvas.DOWN_KEY_MASK))
                {
                    select_ = (select_ + 1 + textsLen) % textsLen;
                }
                if (select_ >= scrollValue_ + 15)
                {
                    scrollValue_ = select_ - 14;
                }
                if (select_ < scrollValue_)
                {
                    scrollValue_ = select_;
                }

                if (select_ == i++)
                {
                    if (canvas_.CheckKeyRepeat(Canvas.LEFT_KEY_MASK))
                    {
                        ChangePage((page_ - 1 + PAGE_MAX) % PAGE_MAX);
                    }
                    if (canvas_.CheckKeyRepeat(Canvas.RIGHT_KEY_MASK))
                    {
                        ChangePage((page_ + 1 + PAGE_MAX) % PAGE_MAX);
                    }
                }

                // Atlas stepping sits outside any row block, so left and right act on every row of
                // this page. On row 0, a press both turns the page and steps atlasIndex_.
                ImageAtlasManager inst = ImageAtlasManager.GetInstance();
                // Skipped when there are no atlases, which also keeps the modulo divisor above
                // zero.
                if (inst.GetAtlasCount() > 0)
                {
                    if (canvas_.CheckKeyRepeat(Canvas.LEFT_KEY_MASK))
                    {
                        atlasIndex_ = (atlasIndex_ - 1 + inst.GetAtlasCount()) % inst.GetAtlasCount();
                    }
                    if (canvas_.CheckKeyRepeat(Canvas.RIGHT_KEY_MASK))
                    {
                        atlasIndex_ = (atlasIndex_ + 1 + inst.GetAtlasCount()) % inst.GetAtlasCount();
                    }
                }
            }

            // Soft label 3 closes the form. This check runs only when no row action returned
            // earlier in the frame.
            if (apdat_.IsPushSoftLabel(3))
            {
                return formMan_.Pop();
            }

            // Advances effects_ with int.MaxValue as the first argument, once per frame that
            // reaches this point.
            apdat_.UpdateEffect(int.MaxValue, effects_);

            return true;
        }

        /// <summary>
        /// Builds a fresh array of pages, each an array of [label, value] pairs. Update uses the
        /// current page's length as its row count, and Draw prints both columns, so each page's row
        /// order must match its block order in Update. Every page is evaluated on each call,
        /// reading chipModels_[chip_], hatakeData_[hatake_], characters_ at customer_, chara_ and
        /// animal_, DIR_TEXT[dir_] and the sound name list.
        /// </summary>
        internal string[][][] GetText()
        {
            // The first row of each page is the page-turn row, showing page_ + 1 over PAGE_MAX;
            // for example, page_ 2 of 9 reads " page3/9".
            return new string[][][]
            {
                new string[][]
                {
                    new string[] { " page" + (page_ + 1) + "/" + PAGE_MAX, "左右ｷｰでページ送り" },
                    new string[] { "資金", AppData.CommaSeparate(apdat_.GetMoney()) + " 円" },
                    new string[] { "写真ﾎﾟｲﾝﾄ", apdat_.GetZaikoNum(0, true) + " P" },
                    new string[] { "年", (apdat_.save_.ints[0] + 1) + " 年" },
                    new string[] { "月", (apdat_.save_.ints[1] + 1) + " 月" },
                    new string[] { "週", (apdat_.save_.ints[2] + 1) + " 週" },
                    new string[] { "吹き出し", "" + fukidashi_ },
                    new string[] { "名前", "" + nameIndex_ },
                    new string[] { "建物ALL", "" },
                    new string[] { "畑ALL", "" },
                    new string[] { "在庫ALL", "" },
                    new string[] { "商品ALL", "" },
                    new string[] { "ｱｲﾃﾑALL", "" },
                    new string[] { "装備開発ALL", "" },
                    new string[] { "ｺﾝﾃｽﾄALL", "" },
                    new string[] { "客ALL", "" },
                    new string[] { "相性ALL", "" },
                    new string[] { "ｲﾍﾞﾝﾄALLOFF", "" },
                    new string[] { "ﾒﾆｭｰALL", "" },
                    new string[] { "帽子ALL", "" },
                    new string[] { "BGM " + (bgm_ + 1) + "/" + AppData.BGM.Length, apdat_.resSound_.list_[2][AppData.BGM[bgm_]] },
                    new string[] { "SE " + (se_ + 1) + "/" + AppData.SE.Length, apdat_.resSound_.list_[2][AppData.SE[se_]] },
                    new string[] { "会話", "" + (talk_ + 1) + "/" + AppData.talks_.Length },
                    new string[] { "ｲﾍﾞﾝﾄﾒｯｾｰｼﾞ", "" + (eventMsg_ + 1) + "/" + apdat_.eventMsgs_.Length },
                    new string[] { "ﾆｭｰｽ", "" + (news_ + 1) + "/" + apdat_.newsTexts_.Length },
                    new string[] { "ｹﾞｰﾑｽﾋﾟｰﾄﾞ", apdat_.save_.ints[11] == 0 ? "普通" : "高速" },
                    new string[] { "電車", "" },
                    new string[] { "ﾏｯﾌﾟ拡張", "" },
                    new string[] { "天気", "" + apdat_.weathers_[apdat_.save_.ints[1]] },
                },
                new string[][]
                {
                    new string[] { " page" + (page_ + 1) + "/" + PAGE_MAX, "左右ｷｰでページ送り" },
                    new string[] { "ﾏｯﾌﾟﾁｯﾌﾟ", apdat_.chipModels_[chip_].name_ + "(" + chip_ + "/" + apdat_.chipModels_.Length + ")" },
                    new string[] { "向き", DIR_TEXT[dir_] },
                },
                new string[][]
                {
                    new string[] { " page" + (page_ + 1) + "/" + PAGE_MAX, "左右ｷｰでページ送り" },
                    new string[] { "体 ", chara_ + "/" + apdat_.characters_.Length },
                    new string[] { "表情", "" + eye_ },
                    new string[] { "向き", DIR_TEXT[dir_] },
                    new string[] { "ｱｸｾｻﾘ1 ", "" + accessory1_ },
                    new string[] { "オフセットX", "" + apdat_.characters_[chara_].offX_  },
                    new string[] { "オフセットY", "" + apdat_.characters_[chara_].offY_  },
                    new string[] { "傘", "" + java.lang.JString.ValueOf(kasa_) },
                },
                new string[][]
                {
                    new string[] { " page" + (page_ + 1) + "/" + PAGE_MAX, "左右ｷｰでページ送り" },
                    new string[] { "体 ", animal_ + "/" + apdat_.characters_.Length },
                    new string[] { "向き", DIR_TEXT[dir_] },
                    new string[] { "オフセットX", "" + apdat_.characters_[animal_].offX_  },
                    new string[] { "オフセットY", "" + apdat_.characters_[animal_].offY_  },
                },
                new string[][]
                {
                    new string[] { " page" + (page_ + 1) + "/" + PAGE_MAX, "左右ｷｰでページ送り" },
                    new string[] { "ﾏｯﾌﾟﾁｯﾌﾟ", apdat_.chipModels_[chip_].name_ + "(" + chip_ + "/" + apdat_.chipModels_.Length + ")" },
                    new string[] { "向き", DIR_TEXT[dir_] },
                    new string[] { "位置1 X", "" + x1_ },
                    new string[] { "位置1 Y", "" + y1_ },
                    new string[] { "位置2 X", "" + x2_ },
                    new string[] { "位置2 Y", "" + y2_ },
                },
                new string[][]
                {
                    new string[] { " page" + (page_ + 1) + "/" + PAGE_MAX, "左右ｷｰでページ送り" },
                    new string[] { "新しい施設 ", apdat_.chipModels_[chip_].name_ + "(" + chip_ + "/" + apdat_.chipModels_.Length + ")" },
                    new string[] { "新しい花 ", apdat_.hatakeData_[hatake_].name_ + "(" + hatake_ + "/" + apdat_.hatakeData_.Length + ")" },
                    new string[] { "新しいお客", apdat_.characters_[customer_].name_ + "(" + customer_ + "/" + apdat_.characters_.Length + ")" },
                    new string[] { "お客の満足LvUP", apdat_.characters_[customer_].name_ + "(" + customer_ + "/" + apdat_.characters_.Length + ")" },
                    new string[] { "花のレベルアップ", apdat_.hatakeData_[hatake_].name_ + "(" + hatake_ + "/" + apdat_.hatakeData_.Length + ")" },
                    new string[] { "職業のランクアップ", "決定ｷｰ" },
                    new string[] { "来場者数記念", "決定ｷｰ" },
                    new string[] { "年末ランキング", "決定ｷｰ" },
                    new string[] { "ｱｲﾃﾑGET", "決定ｷｰ" },
                    new string[] { "お金GET", "決定ｷｰ" },
                    new string[] { "新しい装備", "決定ｷｰ" },
                    new string[] { "合唱コンクール", "決定ｷｰ" },
                    new string[] { "綱引き大会", "決定ｷｰ" },
                    new string[] { "玉ころがし大会", "決定ｷｰ" },
                    new string[] { "ﾊﾟｽﾞﾙ", "決定ｷｰ" },
                    new string[] { "大食い", "決定ｷｰ" },
                    new string[] { "生け花", "決定ｷｰ" },
                    new string[] { "エサやり", "決定ｷｰ" },
                    new string[] { "新しい帽子", "決定ｷｰ" },
                    new string[] { "クリアポイント", "決定ｷｰ" },
                    new string[] { "引き継ぎ", "決定ｷｰ" },
                },
                new string[][]
                {
                    new string[] { " page" + (page_ + 1) + "/" + PAGE_MAX, "左右ｷｰでページ送り" },
                    new string[] { "畑ﾚﾍﾞﾙ最大 ", "決定ｷｰ" },
                    new string[] { "ｽﾀｯﾌ能力最大", "決定ｷｰ" },
                    new string[] { "ｽﾀｯﾌﾗﾝｸ最大", "決定ｷｰ" },
                    new string[] { "お客満足最大", "決定ｷｰ" },
                    new string[] { "実績ｼｮｯﾌﾟ最大", "決定ｷｰ" },
                    new string[] { "ｱｲﾃﾑｼｮｯﾌﾟ最大", "決定ｷｰ" },
                    new string[] { "ｱｲﾃﾑ購入数最大", "決定ｷｰ" },
                },
                new string[][]
                {
                    new string[] { " page" + (page_ + 1) + "/" + PAGE_MAX, "左右ｷｰでページ送り" },
                    new string[] { "人の更新 ", "" + GameForm.HUMAN_UPDATE },
                    new string[] { "イベントの更新 ", "" + GameForm.EVENT_UPDATE },
                    new string[] { "建物の更新 ", "" + GameForm.BUILDING_UPDATE },
                    new string[] { "畑の更新 ", "" + GameForm.HATAKE_UPDATE },
                    new string[] { "客の発生", "" + GameForm.CUSTOMER_APPEAR },
                    new string[] { "ﾌﾚｰﾑｽｷｯﾌﾟ", "" + GameForm.ENABLE_FRAME_SKIP },
                },
                new string[][]
                {
                    new string[] { " page" + (page_ + 1) + "/" + PAGE_MAX, "左右ｷｰでページ送り" },
                    new string[] { "ｲﾒｰｼﾞｱﾄﾗｽ", "" + atlasIndex_ },
                },
            };
        }

        /// <summary>
        /// Paints the background, scroll bar, page previews, touch buttons and up to 15 visible
        /// rows, then the status text and the soft menu. It also decrements wait_, so the status
        /// line stays for as many Draw calls as wait_ was given.
        /// </summary>
        public override void Draw(Graphics g)
        {
            base.Draw(g);

            // Every page starts from a black fill, and pages other than 0 get a teal fill over it.
            g.SetColor(Graphics.GetColorOfRGB(0, 0, 0));
            g.FillRect(0, 0, view_.GetGameWidth(), view_.GetGameHeight());

            if (page_ != 0)
            {
                g.SetColor(Graphics.GetColorOfRGB(12, 106, 122));
                g.FillRect(0, 0, view_.GetGameWidth(), view_.GetGameHeight());
            }

            // Uses the same GetText page as Update, so the rows drawn are the rows handled. The
            // scroll bar receives scrollValue_, the last row index and the 15-row window size.
            String[][] texts = GetText()[page_];
            apdat_.DrawVerticalScroll(g, 232, 1, 3, 238, scrollValue_, texts.Length - 1, 15);


            // Only pages 1 to 4 and 8 draw a preview. Each preview reads the shared chip_, chara_,
            // animal_ and dir_ fields.
            if (page_ == 1)
            {//マップチップ
                DrawChip(g);
            }
            if (page_ == 2)
            {//体
                DrawCharacter(g, 48, 115);
            }
            if (page_ == 3)
            {//動物
                DrawAnimal(g, 48, 115);
            }
            if (page_ == 4)
            {//4
                DrawChip2(g);
            }
            // Page 8 paints grey over the whole screen, covering the earlier fills, then previews
            // the selected atlas on a checker background.
            if (page_ == 8)
            {
                g.SetColor(Graphics.GetColorOfRGB(128, 128, 128));
                g.FillRect(0, 0, view_.GetGameWidth(), view_.GetGameHeight());
                g.SetColor(Graphics.GetColorOfRGB(255, 255, 255));
                ImageAtlasManager inst = ImageAtlasManager.GetInstance();
                if (inst.GetAtlasCount() > 0)
                {
                    ImageAtlas atlas = inst.GetAtlas(atlasIndex_);
                    if (atlas != null)
                    {
                        Image img = atlas.GetImage();
                        // The preview starts at 240 by 240, and only w is scaled. A 512x256 atlas
                        // gives w = 240 * 256 / 512 = 120, a 256x512 atlas also gives 120, and a
                        // square image stays at 240.
                        int w = 240;
                        int h = 240;
                        if (img.GetWidth() > img.GetHeight())
                        {
                            w = (w * img.GetHeight()) / img.GetWidth();
                        }
                        if (img.GetWidth() < img.GetHeight())
                        {
                            w = (w * img.GetWidth()) / img.GetHeight();
                        }

                        int left = 0;
                        int top = 30;
                        int size = 8;

                        int yy = 0;
                        // yy starts at the row index and grows by one per cell, so the colour
                        // alternates with row plus column parity. Cell (0,0) is white, while (1,0)
                        // and (0,1) are the 240 grey.
                        for (int j = 0; j < h; j += size)
                        {
                            yy = j / size;
                            for (int i = 0; i < w; i += size)
                            {
                                int dx = left + i;
                                int dy = top + j;
                                if (yy % 2 == 0)
                                {
                                    g.SetColor(255, 255, 255);
                                }
                                else
                                {
                                    g.SetColor(240, 240, 240);
                                }
                                g.FillRect(dx, dy, size, size);
                                yy++;
                            }
                        }

                        // Scales the whole atlas image into the w by h box at (0, 30), on top of
                        // the checker.
                        g.DrawScaledImage(img, left, top, w, h, 0, 0, img.GetWidth(), img.GetHeight());
                        int width, height, left2, top2, num;
                        // GetAtlasInfo fills five values through out parameters. The next line
                        // prints height * 100 / width as a right-aligned three-digit figure, the
                        // num/top2 pair, and top2 - num when top2 is larger; for example, height
                        // 768 and width 1024 give " 75".
                        atlas.GetAtlasInfo(out width, out height, out left2, out top2, out num);
                        g.SetColor(255, 255, 255);
                        g.DrawString("pixel[" + Format(height * 100 / width, 3) + "%] images[" + num + "/" + top2 + "枚] " + (top2 > num ? " over[" + (top2 - num) + "枚]" : ""), 1, view_.GetGameHeight() - 30 - 40 - 50 - 1, 64);
                    }
                }
            }

            // Each button is a red box with a label and a touch area registered through
            // GameView.AddTouch. The arrow buttons pass Canvas key codes, while the decide button
            // passes none.
            int[] table = AppData.FillRect(g, view_.GetGameWidth() - 60, view_.GetGameHeight() - 30 - 50, 60, 30, AppData.COLOR_RED);
            TextLayout.Draw(g, "決定", table[0], table[1], table[2], table[3], AppData.COLOR_BLACK, 0, 34);
            GameView.AddTouch(g, 5, table[0], table[1], table[2], table[3]);

            // The four arrow buttons sit in one row 40 pixels apart, starting 150 pixels from the
            // right edge and 120 pixels above the bottom.
            table = AppData.FillRect(g, view_.GetGameWidth() - 150, view_.GetGameHeight() - 30 - 40 - 50, 30, 30, AppData.COLOR_RED);
            TextLayout.Draw(g, "←", table[0], table[1], table[2], table[3], AppData.COLOR_BLACK, 0, 34);
            GameView.AddTouch(g, 5, table[0], table[1], table[2], table[3], Canvas.LEFT_KEY);

            table = AppData.FillRect(g, view_.GetGameWidth() - 150 + 40, view_.GetGameHeight() - 30 - 40 - 50, 30, 30, AppData.COLOR_RED);
            TextLayout.Draw(g, "↑", table[0], table[1], table[2], table[3], AppData.COLOR_BLACK, 0, 34);
            GameView.AddTouch(g, 5, table[0], table[1], table[2], table[3], Canvas.UP_KEY);

            table = AppData.FillRect(g, view_.GetGameWidth() - 150 + 80, view_.GetGameHeight() - 30 - 40 - 50, 30, 30, AppData.COLOR_RED);
            TextLayout.Draw(g, "↓", table[0], table[1], table[2], table[3], AppData.COLOR_BLACK, 0, 34);
            GameView.AddTouch(g, 5, table[0], table[1], table[2], table[3], Canvas.DOWN_KEY);

            table = AppData.FillRect(g, view_.GetGameWidth() - 150 + 120, view_.GetGameHeight() - 30 - 40 - 50, 30, 30, AppData.COLOR_RED);
            TextLayout.Draw(g, "→", table[0], table[1], table[2], table[3], AppData.COLOR_BLACK, 0, 34);
            GameView.AddTouch(g, 5, table[0], table[1], table[2], table[3], Canvas.RIGHT_KEY);

            g.SetColor(Graphics.GetColorOfRGB(255, 255, 255));

            // Draws at most 15 rows starting at scrollValue_, 10 pixels apart from y 10, and stops
            // early at the end of the page. Labels go at x 20 and values at x 120.
            for (int i = 0; i < 15; i++)
            {
                int index = scrollValue_ + i;
                if (index >= texts.Length)
                {
                    break;
                }
                AppData.DrawString(g, texts[index][0], 20, 10 + i * 10
                            , main.AppData.COLOR_WHITE, 1, 10);
                AppData.DrawString(g, texts[index][1], 120, 10 + i * 10
                            , main.AppData.COLOR_WHITE, 1, 10);

                // The cursor marker is drawn at x 5 on the row whose absolute index equals
                // select_.
                if (select_ == index)
                {
                    AppData.DrawString(g, "○", 5, 10 + i * 10
                                , main.AppData.COLOR_WHITE, 1, 10);
                }

                if (page_ == 0)
                {
                    // Row 6 of page 0 gets a Balloon preview of the chosen text, and row 7 gets
                    // the chosen name. These indices must follow the row order in GetText.
                    if (index == 6)
                    {
                        //吹き出し
                        kairo.unity.ui.Balloon balloon = new kairo.unity.ui.Balloon(AppData.FUKIDASHI_TEXT[fukidashi_], -15972869);
                        balloon.Draw(g, 200, 10 + i * 10);
                    }
                    else if (index == 7)
                    {
                        //名前
                        AppData.DrawString(g, apdat_.nameData_[nameIndex_].name_, 230, 10 + i * 10
                            , main.AppData.COLOR_WHITE, 4, 10);
                    }
                }
            }

            // Post-decrement means that wait_ set to 20 shows the text on 20 Draw calls. After
            // that, the value keeps falling below zero while the text stays hidden.
            if (wait_-- > 0)
            {
                g.SetColor(Graphics.GetColorOfRGB(0, 255, 255));
                g.DrawString(text_, 2, view_.GetGameHeight() - 14);
            }

            apdat_.DrawSoftMenu(g, canvas_.GetSoftLabelL(), canvas_.GetSoftLabelR());
        }

        /// <summary>
        /// Draws chara_ in a grid of six columns of 32-pixel cells starting at (left, top), one
        /// cell per base sprite in seb1_seb2 offset by dir_. 240 / 32 gives 7 rows, room for 42
        /// cells, and the inner break stops after the 26 table entries. Each cell animates with
        /// frame_ modulo that sprite's frame count.
        /// </summary>
        public void DrawCharacter(Graphics g, int left, int top)
        {
            int w = 32;
            int h = 32;
            int x, y;
            int addy = 0;

            x = left;
            y = top + h * 0;

            int dir = dir_;
            // Base sprite indices into resBody_.seb. The sprite actually drawn is each entry plus
            // dir_, so an entry of 24 with dir_ 2 draws sprite 26.
            int[] seb1_seb2 = new int[]
            {
                0, 4, 8, 12, 16, 20,
                24, 32, 40, 48, 56, 64, 72, 80, 88, 96, 104, 112,
                200, 160, 120, 128, 136, 144, 152,
                220,
            };

            ResourceManager resBody = apdat_.resBody_;
            Character chara = apdat_.characters_[chara_];
            for (int j = 0; j < 240 / h; j++)
            {
                y = top + h * j;
                for (int i = 0; i < 6; i++)
                {
                    int index = j * 6 + i;

                    if (index >= seb1_seb2.Length)
                    {
                        break;
                    }

                    x = left + w * i;

                    // The frame count comes from the direction-specific sprite, so frame_ %
                    // maxFrame always picks a frame that sprite has.
                    int maxFrame = resBody.seb[seb1_seb2[index] + dir].GetMaxFrame();
                    // With the umbrella on, its layer is drawn before the body for dir_ 1 and 2
                    // and after it for dir_ 0 and 3. The body covers the umbrella in the first
                    // case, and the umbrella covers the body in the second.
                    if (kasa_ != -1)
                    {
                        if (dir == 1 || dir == 2)
                        {
                            apdat_.DrawCharacter(g, chara.id_, x, y, seb1_seb2[index] + dir, frame_ % maxFrame, 0
                                                , chara.kasa_, -1, -1, -1, -1, 100, null);
                        }
                    }
                    // The body layer uses the page's accessory1_ and eye_ choices, with the
                    // character's own body_.
                    apdat_.DrawCharacter(g, chara.id_, x, y, seb1_seb2[index] + dir, frame_ % maxFrame, 0
                                , chara.body_, accessory1_, -1, eye_, -1, 100, null);
                    if (kasa_ != -1)
                    {
                        if (dir == 0 || dir == 3)
                        {
                            apdat_.DrawCharacter(g, chara.id_, x, y, seb1_seb2[index] + dir, frame_ % maxFrame, 0
                                                , chara.kasa_, -1, -1, -1, -1, 100, null);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Uses the same grid approach with 48-pixel cells, four columns and five table entries,
        /// drawing the animal_ character from resBodyAnimal_. After the grid, one more sprite (16 +
        /// dir_) is drawn 40 pixels lower, with a balloon placed from its sprite data.
        /// </summary>
        public void DrawAnimal(Graphics g, int left, int top)
        {
            int w = 48;
            int h = 48;
            int x, y;
            int addy = 0;

            x = left;
            y = top + h * 0;

            int dir = dir_;
            int[] seb1_seb2 = new int[]
            {
                0, 8, 16, 300, 308,
            };

            ResourceManager resBodyAnimal = apdat_.resBodyAnimal_;
            Character chara = apdat_.characters_[animal_];
            // 240 / 48 gives five outer passes. From the third pass on, the inner loop breaks at
            // once but y has already been set for that pass.
            for (int j = 0; j < 240 / h; j++)
            {
                y = top + h * j;
                for (int i = 0; i < 4; i++)
                {
                    int index = j * 4 + i;

                    if (index >= seb1_seb2.Length)
                    {
                        break;
                    }

                    x = left + w * i;

                    int maxFrame = resBodyAnimal.seb[seb1_seb2[index] + dir].GetMaxFrame();
                    apdat_.DrawAnimal(g, animal_, x, y, seb1_seb2[index] + dir, frame_ % maxFrame, 0, chara.body_, chara.scale_, null, null);
                }
            }

            // After the loops, x is left at the fifth cell's column (left) and y at top + 4 * 48
            // from the last outer pass. With top 115, this extra sprite lands at y 115 + 192 + 40
            // = 347.
            y += 40;
            // Takes the last sprite area of frame 0 of sprite 16 + dir_. Its element 7 plus the
            // animal's offY_ sets the balloon's y.
            int[][] area = resBodyAnimal.seb[16 + dir_].GetSprites(0);
            int[] top2colunm = area[area.Length - 1];
            // The frame index is frame_ modulo the frame count of sprite 16, while the sprite
            // drawn is 16 + dir_.
            apdat_.DrawAnimal(g, animal_, x, y, 16 + dir, frame_ % resBodyAnimal.seb[16].GetMaxFrame(), 0, chara.body_, chara.scale_, null, null);
            apdat_.DrawFukidashi(g, x, y + top2colunm[7] + chara.offY_, 6);
        }

        /// <summary>
        /// Draws the selected chip model at the fixed point (60, 160) without a direction argument.
        /// </summary>
        public void DrawChip(Graphics g)
        {
            int x = 60;
            int y = 160;
            apdat_.DrawChipModel(g, apdat_.chipModels_[chip_], x, y, false);
        }

        /// <summary>
        /// Draws chip_ facing dir_ at (60, 160), then one figure for each usePos_[dir_] entry,
        /// placed at the chip origin plus the entry's x and y. The entry's third value offsets the
        /// sprite index: from 8 when the chip has no visit animation, otherwise from that
        /// VisitAnimeData's sebHuman_, which also supplies useEye_ and icon_.
        /// </summary>
        public void DrawChip2(Graphics g)
        {
            int x = 60;
            int y = 160;

            ChipModel chip = apdat_.chipModels_[chip_];
            apdat_.DrawChipModel(g, chip, x, y, false, dir_);

            ResourceManager resBody = apdat_.resBody_;
            Character chara = apdat_.characters_[chara_];
            for (int j = 0; j < chip.usePos_[dir_].Length; j++)
            {
                int i;
                // No visit animation means either an empty visitAnime_ or a first entry of -1. The
                // || stops before index 0 is read on an empty array.
                if (chip.visitAnime_.Length == 0 || chip.visitAnime_[0] == -1)
                {
                    i = 8 + chip.usePos_[dir_][j][2];
                    // Character id 100 and the body_ field are passed here rather than values from
                    // chara_. For example, a usePos_ entry of (4, -6, 2) draws sprite 10 at (64,
                    // 154).
                    apdat_.DrawCharacter(g, 100, x + chip.usePos_[dir_][j][0], y + chip.usePos_[dir_][j][1],
                        i, frame_ % resBody.seb[i].GetMaxFrame(), 0, body_, -1, -1, -1, -1, 100, null);

                }
                else
                {
                    // Only the first visitAnime_ entry is used, as an index into
                    // apdat_.visitAnimeData_.
                    VisitAnimeData v = apdat_.visitAnimeData_[chip.visitAnime_[0]];
                    i = v.sebHuman_ + chip.usePos_[dir_][j][2];

                    apdat_.DrawCharacter(g, 100, x + chip.usePos_[dir_][j][0], y + chip.usePos_[dir_][j][1],
                            i, frame_ % resBody.seb[i].GetMaxFrame(), 0, body_, -1, -1, v.useEye_, v.icon_, 100, null);
                }
            }
        }

        /// <summary>
        /// Forwards to the base class and reports success. This form keeps no extra state to
        /// restore.
        /// </summary>
        public override bool Resume()
        {
            base.Resume();
            return true;
        }

        /// <summary>
        /// Forwards to the base class and reports success.
        /// </summary>
        public override bool Finish()
        {
            base.Finish();
            return true;
        }

        /// <summary>
        /// Switches to the given page and resets the cursor, scroll, select2_ and the expression
        /// values. chip_, chara_, animal_, dir_ and the other indices carry over to the new page.
        /// The soft labels are set again to the same pair Init uses.
        /// </summary>
        public void ChangePage(int page)
        {
            base.SetSoftLabel(AppData.softLabels_[0], AppData.softLabels_[3], null, null);
            page_ = page;
            select_ = 0;
            scrollValue_ = 0;
            select2_ = 0;
            eye_ = -1;
            mouth_ = -1;
        }

        // 右寄せ
        private static string Format(int value, int digits)
        {
            // Pads on the left with spaces up to digits characters; for example, Format(7, 3)
            // gives "  7". Values already at least digits characters long are returned unchanged.
            string s = value.ToString();
            while (s.Length < digits)
            {
                s = " " + s;
            }
            return s;
        }
    }
}
