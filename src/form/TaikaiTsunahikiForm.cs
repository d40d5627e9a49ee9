/*
 * Runs a timed tug-of-war match between a player side and an enemy side, each modelled by a nested
 * TsunahikiObject that holds stamina, skill timers and a rope offset. Init builds both sides from
 * TaikaiData and AppData. Update then steps a state machine from FEED_IN through MAIN to WIN, LOSE
 * or DRAW, repeating the step when the measured frame rate is low. RenderGameScreen paints the HUD
 * and the z-sorted scene that MakeZSortMain fills into an offscreen image. Draw scales that image
 * to the screen and adds skill and pull buttons, whose touch ids reach _update through select_;
 * Finish disposes resources and runs the outcome script.
 */
namespace form
{
    using System;
    using kairo.common.cfg;
    using kairo.unity.form;
    using kairo.unity.graph;
    using kairo.unity.graphics;
    using kairo.unity.io;
    using kairo.unity.math;
    using kairo.unity.m3d4.util3d;
    using kairo.unity.surface;
    using kairo.unity.ui;
    using kairo.unity.util;
    using main;
    using data;
    using game;
    using java.lang;
    using java.util;

    /// <summary>
    /// data_ is public and Init reads it throughout without assigning it, so it must be set before
    /// Init runs. The render callbacks and Update rely on player_, enemy_ and objects_, which only
    /// Init creates.
    /// </summary>
    public class TaikaiTsunahikiForm : MyFormBase
    {
        /// <summary>
        /// Only caches the AppData, Canvas and FormManager singletons; all match setup happens in
        /// Init.
        /// </summary>
        public TaikaiTsunahikiForm()
            : base(7)
        {
            apdat_ = AppData.GetInstance();
            canvas_ = Canvas.GetInstance();
            formMan_ = FormManager.GetInstance();
        }

        //--------------------------------------------------------------------
        private AppData apdat_;

        private Canvas canvas_;

        private FormManager formMan_;

        /// <summary>
        /// Current match phase, one of the STATE_ constants; it is written through ChangeState so
        /// that frame_, select_, dialog_ and the soft labels reset together.
        /// </summary>
        public int state_;

        /// <summary>
        /// Dialog taken from delayForms_; on the next _update its result_ is read once (1 turns the
        /// match into a loss) and the reference is dropped.
        /// </summary>
        private SubForm dialog_;

        private SubForm menu_;

        /// <summary>
        /// Frames since the last ChangeState; the feed-in, the result banners and the input gates
        /// all compare against it, and the increment wraps modulo int.MaxValue instead of
        /// overflowing.
        /// </summary>
        public int frame_;

        /// <summary>
        /// Camera offsets subtracted from VIEW_X and VIEW_Y to place effects; SetCameraPosition
        /// clamps them.
        /// </summary>
        public int camX_;

        public int camY_;

        public int qCamX_;

        public int qCamY_;

        /// <summary>
        /// Effect list advanced by AppData.UpdateEffect in _update and drawn by AppData.DrawEffect
        /// in RenderGameScreen, offset by the camera.
        /// </summary>
        public Vector effect_ = new Vector();

        private int cursorPressCnt_;

        /// <summary>
        /// Value stored by SetTouchValue for touch type 131072; _update treats 200 as the pull
        /// button and 100 to 103 as skill buttons when the fire key pulses, and ChangeState clears
        /// it to 0.
        /// </summary>
        private int select_;

        /// <summary>
        /// Queue of int[] commands whose first element is one of the SCR_ codes; Script consumes it
        /// from the front during MAIN.
        /// </summary>
        public Vector script_;

        /// <summary>
        /// Set by scene commands: a second element of 1 turns it on, and any other value turns it
        /// off.
        /// </summary>
        public bool sceneMode_;

        public bool stop_;

        /// <summary>
        /// errFunc_ records which routine last ran (1 _update, 2 _draw, 10 OnTouchEvent) and
        /// errLine_ records how far it got. Both return to -1 when the routine reaches its end, so
        /// a non-negative value in ToString or in Draw's debug log points at the step that was
        /// running.
        /// </summary>
        private int errFunc_;

        private int errLine_;

        public int result_;

        /// <summary>
        /// Zoom in percent. GetGameWidth and GetGameHeight divide the view size by it, so 200
        /// halves the visible game area and the value must never be zero.
        /// </summary>
        public int scale_;

        public int pinchScaleValue_;

        /// <summary>
        /// Offscreen created in Init with RenderGameScreen, StaticRender and GameScreenLayout as
        /// callbacks; _draw scales its image onto the screen and Finish disposes it.
        /// </summary>
        private Offscreen offGameScreen_;

        /// <summary>
        /// Raised by ResetOffscreen and lowered by StaticRender; while it is raised,
        /// RenderGameScreen asks the offscreen to re-render its statics.
        /// </summary>
        private bool resetOffscreen_;

        public TaikaiData data_;

        private TsunahikiObject player_;

        private TsunahikiObject enemy_;

        /// <summary>
        /// Holds the player at index 0 and the enemy at index 1, so per-step updates and drawing
        /// handle the player first.
        /// </summary>
        private TsunahikiObject[] objects_;

        /// <summary>
        /// Remaining match time in frames. RenderGameScreen shows secondFrame_ / 20 as two digits,
        /// and reaching zero in MAIN ends the match as a draw.
        /// </summary>
        private int secondFrame_;

        /// <summary>
        /// One pair of soft label indices per STATE_ value 0 to 4, all zero. SetStateSoftLabel
        /// indexes it directly with the state, so any new state needs a row here.
        /// </summary>
        private static readonly int[][] softLabels_ = new int[][]
    {
		new int[2],
		new int[2],
		new int[2],
		new int[2],
		new int[2]
    };

        //--------------------------------------------------------------------
        // debug

        public override string ToString()
        {
            // Debug text combining the state with the errFunc_ and errLine_ progress markers.
            return "TaikaiTsunahikiForm:" + state_ + "," + errFunc_ + "," + errLine_;
        }

        //--------------------------------------------------------------------
        public override bool Init()
        {
            base.Init();
            canvas_.DecideKeyState();
            // A fresh resource manager is loaded from record store entries on each Init, and
            // Finish disposes it, so resTaikai_ is only valid while this form is alive.
            apdat_.resTaikai_ = new ResourceManager(null, null, null, null, null, null, null);
            apdat_.resTaikai_.Load(RecordStore.ReadRecord(1, 17), 3);
            // Starts at 100 percent, inside SCALE_MIN_DEFFALT..SCALE_MAX_DEFFALT, so Draw's first
            // clamp leaves it unchanged.
            scale_ = 100;
            pinchScaleValue_ = 60 * 2; // 120; //
            InitOffscreen();
            menu_ = new SubForm(2, 5, 25);
            // Passes VIEW_X and VIEW_Y, both 0; the clamp range in SetCameraPosition then keeps
            // the camera at 0,0.
            SetCameraPosition(VIEW_X, VIEW_Y);

            //デフォルトは画面フェードイン演出中
            ChangeState(STATE_FEED_IN);

            script_ = new Vector();
            // After masking, type 393216 falls outside the 131072 case, so both the read and the
            // write go to the base form; this writes the base class's current value for that type
            // back to it.
            SetTouchValue(393216, GetTouchValue(393216, 0));

            VIEW_W = view_.GetGameWidth();
            VIEW_H = view_.GetGameHeight();

            // These callbacks read player_, enemy_, data_ and objects_, which are only assigned
            // further down in Init, so nothing may render before Init returns.
            offGameScreen_ = Offscreen.CreateOffscreen(RenderGameScreen, StaticRender, GameScreenLayout, 0);
            apdat_.UpdateSoftMenuNew();
            int pl_stamina;
            int en_stamina;
            int kaihuku_kouka;
            int pl_power;
            int pl_defence;
            int en_power;
            // data_.Check(4) selects a fixed mode. Stamina and power both come from parameter
            // index 0, and enemy stamina and defence both come from index 1, so each
            // stamina-to-power ratio below is 100 percent whenever the parameter is nonzero.
            if (data_.Check(4))
            {
                pl_stamina = data_.GetParam(data_.GetParamIndex0());
                en_stamina = data_.GetParam(data_.GetParamIndex1());
                kaihuku_kouka = 100;
                pl_power = data_.GetParam(data_.GetParamIndex0());
                pl_defence = data_.GetParam(data_.GetParamIndex1());
                en_power = 100;
            }
            else
            {
                pl_power = data_.GetParam(data_.GetParamIndex0());
                pl_defence = data_.GetParam(data_.GetParamIndex1());
                en_power = 100;
                pl_stamina = data_.GetTaisyouHatakeParam(0);
                en_stamina = data_.GetTaisyouHatakeParam(1);
                // Recovery strength is half the skill parameter scaled by player power and capped
                // at 200; a parameter of 300 with power 100 gives 100 * 150 / 100 = 150.
                kaihuku_kouka = 100 * (data_.GetSkillHatakeParam(0) / 2) / pl_power;
                if (kaihuku_kouka >= 200)
                {
                    kaihuku_kouka = 200;
                }
            }
            int DEFAULT_PARAM_ON_OFF = 100;
            // Converts stamina to a percentage of the player's power (pl_power must be nonzero)
            // and raises it to at least 40; stamina 50 with power 200 gives 25, which is lifted to
            // 40. Multiplying by DEFAULT_PARAM_ON_OFF and dividing by 100 leaves the value
            // unchanged.
            int _pl_stamina = pl_stamina * 100 / pl_power;
            int _pl_stamina2 = DEFAULT_PARAM_ON_OFF * (_pl_stamina) / 100;
            if (_pl_stamina2 < DEFAULT_PARAM_ON_OFF * 40 / 100)
            {
                _pl_stamina2 = DEFAULT_PARAM_ON_OFF * 40 / 100;
            }
            // The same percentage for the enemy side, measured against pl_defence (which must be
            // nonzero) and also floored at 40.
            int _en_stamina = en_stamina * 100 / pl_defence;
            int _en_stamina2 = DEFAULT_PARAM_ON_OFF * (_en_stamina) / 100;
            if (_en_stamina2 < DEFAULT_PARAM_ON_OFF * 40 / 100)
            {
                _en_stamina2 = DEFAULT_PARAM_ON_OFF * 40 / 100;
            }
            player_ = new TsunahikiObject(TsunahikiObject.TYPE_PLAYER, 20, 100, _pl_stamina2, _en_stamina2, kaihuku_kouka);
            enemy_ = new TsunahikiObject(TsunahikiObject.TYPE_ENEMY, 20, 100, DEFAULT_PARAM_ON_OFF, DEFAULT_PARAM_ON_OFF, en_power);
            player_.human_ = apdat_.GetFirstResident();

            //相手方レジデント
            if (data_.Check(4))
            {
                //ひとりチャレンジ
                for (int i = 0; i < 20; i++)
                {
                    // In the fixed mode each side gets exactly 20 helpers with character index 300
                    // plus AppData.Random(10), regardless of the player's own residents.
                    int charaindex = 300 + AppData.Random(10);
                    Human animal = new Human(2, charaindex);
                    player_.animals_.AddElement(animal);
                }
                for (int i = 0; i < 20; i++)
                {
                    int charaindex = 300 + AppData.Random(10);
                    Human animal = new Human(2, charaindex);
                    enemy_.animals_.AddElement(animal);
                }
            }
            else
            {
                // Builds a randomly ordered list of the player's type 2 humans without flag bit
                // 32, inserting each one at a random position in the list built so far.
                Vector<Human> animals = new Vector<Human>();
                for (int i = 0; i < apdat_.humans_.Size(); i++)
                {
                    Human h = apdat_.humans_.ElementAt(i);
                    if (h.type_ != 2)
                    {
                        continue;
                    }
                    if (BitUtil.Check(h.flag_, 32))
                    {
                        continue;
                    }
                    if (animals.Size() == 0)
                    {
                        animals.AddElement(h);
                    }
                    else
                    {
                        animals.InsertElementAt(h, AppData.Random(animals.Size()));
                    }
                }
                // Copies at most 30 of them as new Human objects, so the match does not alter the
                // player's own resident objects.
                for (int i = 0; i < animals.Size() && player_.animals_.Size() < 30; i++)
                {
                    Human h = animals.ElementAt(i);
                    Human newone = new Human(2, h.characterIndex_);
                    player_.animals_.AddElement(newone);
                }
                // If the front helper's character has flag 32, the first later candidate without
                // it takes slot 0. That candidate is the source Human itself, not a copy, and the
                // search covers the whole shuffled list, including entries past the first 30.
                Human firstone = player_.animals_.FirstElement();
                if (firstone.GetCharacter().Check(32))
                {
                    for (int i = 1; i < animals.Size(); i++)
                    {
                        Human h = animals.ElementAt(i);
                        if (h.GetCharacter().Check(32) == false)
                        {
                            player_.animals_.RemoveElementAt(0);
                            player_.animals_.InsertElementAt(h, 0);
                            break;
                        }
                    }
                }
                // Enemy helper pool: characters from hatakeData_ slots that are non-null with
                // state 1 and type 2. When data_.animals_ is non-empty, its character ids replace
                // the pool entirely.
                Vector<Character> animalsdata = new Vector<Character>();
                for (int i = 0; i < apdat_.hatakeData_.Length; i++)
                {
                    if (apdat_.hatakeData_[i] == null)
                    {
                        continue;
                    }
                    if (apdat_.hatakeData_[i].state_ != 1)
                    {
                        continue;
                    }
                    if (apdat_.hatakeData_[i].type_ != 2)
                    {
                        continue;
                    }
                    animalsdata.AddElement(apdat_.hatakeData_[i].GetCharacter());
                }
                if (data_.animals_.Length > 0)
                {
                    animalsdata.RemoveAllElements();
                    for (int i = 0; i < data_.animals_.Length; i++)
                    {
                        animalsdata.AddElement(apdat_.characters_[data_.animals_[i]]);
                    }
                }
                // The enemy gets level * 4 helpers picked from the pool with repetition; level 3
                // yields 12.
                int rand_num = data_.level_ * 4;
                for (int i = 0; i < rand_num; i++)
                {
                    Character c = animalsdata.ElementAt(AppData.Random(animalsdata.Size()));
                    Human h = new Human(2, c.id_);
                    enemy_.animals_.AddElement(h);
                }
            }

            //相手
            Vector<Character> customers = apdat_.GetFindCustomerList();
            // Enemy leader: character 100 by default, a random pick when the customer list is
            // non-empty, and data_.chara_ overrides both whenever it is not -1.
            int chara_id = 100;
            if (customers.Size() > 0)
            {
                Character c = customers.ElementAt(AppData.Random(customers.Size()));
                chara_id = c.id_;
            }
            if (data_.chara_ != -1)
            {
                chara_id = data_.chara_;
            }
            enemy_.human_ = new Human(1, chara_id);
            // Each side keeps the other as target_, which TsunahikiObject.Update reads for
            // defence, state and win line.
            player_.target_ = enemy_;
            enemy_.target_ = player_;

            objects_ = new TsunahikiObject[2];
            objects_[0] = player_;
            objects_[1] = enemy_;

            // Twenty frames per displayed second plus 19. The HUD, which shows secondFrame_ / 20,
            // starts at the configured seconds and holds that value for 20 frames; 60 seconds
            // gives 1219.
            secondFrame_ = data_.second_ * 20 + 19;
            return true;
        }

        //--------------------------------------------------------------------
        /**
         * オフスクリーンの実サイズを返す。
         * 実サイズは標準サイズ x 100 / 60 になる。
         */
        public void GameScreenLayout(out int width, out int height, out Image.Format format, out Image.Filter filterMode)
        {
            // For a 240 pixel wide view this gives 240 * 100 / 60 + 1 = 401.
            width = view_.GetGameWidth() * 100 / 60 + 1;
            height = view_.GetGameHeight() * 100 / 60 + 1;
            format = Image.Format.Format565;
            filterMode = Image.Filter.FilterNew;
        }

        //--------------------------------------------------------------------
        /**
         * オフスクリーン描画
         */
        public bool StaticRender(Graphics g, Offscreen offscreen)
        {
            // UpdateOffscreen empties z-sort list 1 just before it is drawn here. Lowering
            // resetOffscreen_ stops RenderGameScreen from requesting another static pass until
            // ResetOffscreen is called again.
            UpdateOffscreen();
            apdat_.DrawZSortObjects(g, 1, int.MaxValue);
            resetOffscreen_ = false;
            return true;
        }

        public bool RenderGameScreen(Graphics g, Offscreen offscreen)
        {
            // Elapsed milliseconds for this render end up in drawMillis2_.
            long start_millis = JSystem.CurrentTimeMillis();
            bool alive = !(apdat_.save_.ints[10] == 0);
            bool effect = !sceneMode_;

            // VIEW_W and VIEW_H are static and shared with everything that reads them. They are
            // saved here, switched to the scaled game size for the draw, and restored in finally
            // even when drawing throws.
            int saveVW = VIEW_W;
            int saveVH = VIEW_H;
            int x = VIEW_X - camX_;
            int y = VIEW_Y - camY_;
            MapChip mc = null;
            ChipModel cm = null;
            MeshManager meshman = g.GetMeshManager();
            try
            {
                // 空 -------------------------------------------------------
                VIEW_W = GetGameWidth();
                VIEW_H = GetGameHeight();
                // The sky colour fills the whole scaled game area before any sprite is drawn.
                g.SetColor(Graphics.GetColorOfRGB(185, 240, 255));
                g.FillRect(0, 0, GetGameWidth(), GetGameHeight());

                g.SetCameraDepth(0);

                // Static content is re-rendered only after ResetOffscreen, for example when
                // SetScale changes the zoom.
                if (resetOffscreen_)
                {
                    offscreen.RenderStatics();
                }
                errLine_ = 100;

                // Portrait layout draws layer 0 of frame 0 at the top. Layer 1 is stretched to
                // fill the remaining height when the view is taller than both layers stacked
                // (sprite element 5 serves as the height); otherwise it is drawn at natural size.
                // Landscape draws frame 1 centred.
                if (VIEW_W < VIEW_H)
                {
                    apdat_.resTaikai_.seb[30].DrawFrame(g, VIEW_W / 2, VIEW_Y, apdat_.resTaikai_.img, 0, 0);
                    int[] sp0 = apdat_.resTaikai_.seb[30].GetSprite(0, 0);
                    int[] sp1 = apdat_.resTaikai_.seb[30].GetSprite(0, 1);
                    if (VIEW_H > sp0[5] + sp1[5])
                    {
                        int h = VIEW_H - sp0[5];
                        apdat_.DrawSebScale(g, VIEW_W / 2, VIEW_Y, apdat_.resTaikai_.seb[30], 0, 1, -1, h);
                    }
                    else
                    {
                        apdat_.resTaikai_.seb[30].DrawFrame(g, VIEW_W / 2, VIEW_Y, apdat_.resTaikai_.img, 0, 1);
                    }
                }
                else
                {
                    apdat_.resTaikai_.seb[30].DrawFrame(g, VIEW_W / 2, VIEW_H / 2, apdat_.resTaikai_.img, 1, -1);
                }
                // The play area is a BACK_HEIGHT (240) tall band centred vertically. With VIEW_H
                // 400 its top is 80, the match name sits at 93, and the gauge row at 80 + 28 - 1 =
                // 107.
                apdat_.resTaikai_.seb[36].DrawFrame(g, VIEW_W / 2, (VIEW_H - BACK_HEIGHT) / 2, apdat_.resTaikai_.img, 0, -1);
                g.SetColor(AppData.COLOR_BLACK);
                g.DrawString(data_.name_, VIEW_W / 2, (VIEW_H - BACK_HEIGHT) / 2 + 13, 34);

                // Width of each stamina gauge slot; the shorter English slot widens the timer
                // strip between the gauges.
                int TIME_OFFSET = 109;
                if (Language.English())
                {
                    TIME_OFFSET = 104;
                }

                int SPACE_H = 14;

                int temp_y = (VIEW_H - BACK_HEIGHT) / 2 + SPACE_H * 2 - 1;
                // The HUD is a 240 wide strip centred horizontally. With VIEW_W 240 and offset
                // 109, the player gauge starts at 0 and the enemy gauge at 131, leaving a timer
                // strip of 240 - 218 = 22 pixels between them (32 in English).
                int temp_x = (VIEW_W - 240) / 2;
                int temp_x2 = (VIEW_W - 240) / 2 + 240 - TIME_OFFSET;

                g.SetColor(98, 219, 255);
                g.FillRect(0, temp_y, VIEW_W, SPACE_H);

                //ゲージ描画
                DrawGaugeBar(g, temp_x, temp_y, player_.stamina_, player_.staminaLimit_, false);
                // The enemy gauge is drawn reversed, so its fill is anchored at the right end.
                DrawGaugeBar(g, temp_x2, temp_y, enemy_.stamina_, enemy_.staminaLimit_, true);

                AppData.FillRect2(g, temp_x + TIME_OFFSET, temp_y, 240 - TIME_OFFSET * 2, SPACE_H, Graphics.GetColorOfRGB(0, 170, 120), Graphics.GetColorOfRGB(0, 255, 120));
                apdat_.resTaikai_.seb[3].DrawFrame(g, temp_x + TIME_OFFSET + (240 - TIME_OFFSET * 2) / 2 - 11 + (Language.English() ? (-4) : 0), temp_y + (SPACE_H - 7) / 2, apdat_.resTaikai_.img, 0, -1);

                // Rebuilds z-sort lists 0 and 2 from the current state on every render; the calls
                // that follow draw them.
                MakeZSortMain(g);
                errLine_ = 500;

                meshman.SetDepthLayer(0);
                // List 0 is drawn in two passes split by mask 65. This pass uses int.MaxValue with
                // the bits of 65 cleared, and the other pass comes after the top-form check below.
                apdat_.DrawZSortObjects(g, 0, BitUtil.Off(int.MaxValue, 65));
                errLine_ = 600;

                //以下描画物はオフスクリーンに影響されない

                errLine_ = 700;

                errLine_ = 800;
                // When another form is above this one, the method stops here. The second list 0
                // pass, list 2, the timer, effects and the result overlays are then left out of
                // the offscreen.
                if (apdat_.IsTopForm(this) == false)
                {
                    return true;
                }

                apdat_.DrawZSortObjects(g, 0, 65);
                apdat_.DrawZSortObjects(g, 2, int.MaxValue);

                meshman.SetDepthLayer(1);

                apdat_.resTaikai_.seb[27].DrawFrame(g, temp_x2 + TIME_OFFSET - 1, temp_y + SPACE_H + 1, apdat_.resTaikai_.img, 1, -1);
                int temp_y2 = temp_y + SPACE_H + 1;
                apdat_.resTaikai_.seb[14].DrawFrame(g, VIEW_W / 2 - 23, temp_y2, apdat_.resTaikai_.img, 0, -1);
                // Whole seconds drawn as two single digits; 1219 remaining frames gives 60, drawn
                // as 6 and 0.
                int second = secondFrame_ / 20;
                int ten = second / 10;
                int one = second % 10;
                apdat_.DrawNumImage(g, 24, "", ten, "", VIEW_W / 2 - 23 + 18, temp_y2, 0, 1);
                apdat_.DrawNumImage(g, 24, "", one, "", VIEW_W / 2 - 23 + 18 + 8, temp_y2, 0, 1);
                // Effects are drawn offset by the negated camera position.
                apdat_.DrawEffect(g, -x, -y, effect_, -1, -1, -1, -1);

                int anim_centery = (VIEW_H - BACK_HEIGHT) / 2 + SPACE_H + 27;
                int lineoffset = (int)player_.centerOffsetX_;

                int temp_area_y = temp_y;
                // The overlay area starts at the gauge row and is as tall as that row plus the
                // bounding height of seb 0.
                int temp_area_y2 = SPACE_H + apdat_.resTaikai_.seb[0].GetBoundingRect()[3];

                float temp_x3 = VIEW_W / 2;
                float temp_y3 = anim_centery + 30;

                // Feed-in: a black cover over the play area is blended with weights 255 - alpha
                // and alpha, where alpha = 8 * frame_ reaches 255 by frame 32.
                if (state_ == STATE_FEED_IN)
                {
                    int alpha = AppData.Clamp((8 * frame_), 0, 255);
                    g.SetRenderMode(1, 255 - alpha, alpha);
                    g.SetColor(Graphics.GetColorOfRGB(0, 0, 0));
                    g.FillRect(0, temp_area_y, VIEW_W, temp_area_y2);
                    g.SetRenderMode(0, 255, 0);

                    // During frames 30 to 89, each sprite of seb 7 starts 6 frames after the
                    // previous one. Over the first 10 frames of its own timeline it fades in at 25
                    // alpha per frame (255 / 10 is 25 in integer math), while an enlarged copy
                    // shrinks back, recentred using the sprite's size and anchor (elements 4 to
                    // 7).
                    if (frame_ >= FEED_IN_OUT_FRAME && frame_ < FEED_IN_OUT_FRAME * 3)
                    {
                        int temp_frame = frame_ - FEED_IN_OUT_FRAME;
                        int[][] sp = apdat_.resTaikai_.seb[7].GetSprites(0);
                        int scale = 100;
                        int scale2 = scale;
                        int wait = 10;
                        for (int i = 0; i < sp.Length; i++)
                        {
                            int start = i * 6;
                            if (temp_frame >= start)
                            {
                                int[] s = sp[i];
                                int change_frame = temp_frame - i * 6;
                                int alpha2 = 255 / wait * change_frame;
                                if (alpha2 > 255)
                                {
                                    alpha2 = 255;
                                }
                                float temp_x4 = temp_x3;
                                float temp_y4 = temp_y3;
                                int temp_width = s[4] * scale / 100;
                                int temp_height = s[5] * scale / 100;
                                if (change_frame < wait)
                                {
                                    // For the first sprite, scale2 = 100 + 8 * (10 -
                                    // change_frame): 180 on its first frame, 108 on its tenth, and
                                    // unchanged from then on.
                                    scale2 += 8 * scale / 100 * (wait - change_frame);

                                    int current_width = s[4] * scale2 / 100;
                                    int current_height = s[5] * scale2 / 100;

                                    temp_x4 -= ((current_width) - temp_width) / 2;
                                    temp_y4 -= ((current_height) - temp_height) / 2;

                                    temp_x4 += s[6] * scale / 100 - s[6] * scale2 / 100;
                                    temp_y4 += s[7] * scale / 100 - s[7] * scale2 / 100;
                                }
                                g.SetRenderMode(1, alpha2, 255 - alpha2);
                                apdat_.DrawSebScale2(g, temp_x4, temp_y4, apdat_.resTaikai_.seb[7], 0, i, scale2, null);
                                apdat_.DrawSebScale2(g, temp_x3, temp_y3, apdat_.resTaikai_.seb[7], 0, i, scale, null);
                                g.SetRenderMode(0, 255, 0);
                            }
                        }
                    }
                }
                else if (state_ == STATE_WIN)
                {
                    // The win banner eases up from 120 pixels below its rest position over 20
                    // frames, then alternates frames 0 and 1 every 10 frames (frame_ 35 shows
                    // frame 1), clipped to the play band.
                    float temp_x4 = temp_x3;
                    float temp_y4 = temp_y3 + Graph.Easing(120, 0, 20, frame_, 80);
                    g.PushImageClip(VIEW_X, temp_area_y, VIEW_W, temp_area_y2);
                    int offset_frame = 0;
                    if (frame_ >= 20)
                    {
                        offset_frame = (frame_ - 20) / 10 % 2;
                    }
                    apdat_.resTaikai_.seb[4].DrawFrame(g, temp_x4, temp_y4, apdat_.resTaikai_.img, offset_frame, -1);
                    g.PopImageClip();
                }
                else if (state_ == STATE_LOSE)
                {
                    // Loss: the black cover's blend eases from 255 to 128 over 40 frames, while
                    // the banner's own blend eases from 1 to 255. The blend mode is switched only
                    // while that value differs from 255, so the finished banner is drawn normally.
                    int alpha = Graph.Easing(255, 128, 40, frame_, 0);
                    g.SetRenderMode(1, 255 - alpha, alpha);
                    g.SetColor(Graphics.GetColorOfRGB(0, 0, 0));
                    g.FillRect(0, temp_area_y, VIEW_W, temp_area_y2);
                    g.SetRenderMode(0, 255, 0);

                    float temp_x4 = temp_x3;
                    float temp_y4 = temp_y3;
                    int change_frame = Graph.Easing(1, 255, 40, frame_, 0);
                    g.PushImageClip(VIEW_X, temp_area_y, VIEW_W, temp_area_y2);
                    if (change_frame != 255)
                    {
                        g.SetRenderMode(1, change_frame, 255 - change_frame);
                    }
                    apdat_.resTaikai_.seb[5].DrawFrame(g, temp_x4, temp_y4, apdat_.resTaikai_.img, 0, -1);
                    if (change_frame != 255)
                    {
                        g.SetRenderMode(0, 255, 0);
                    }
                    g.PopImageClip();
                }
                else if (state_ == STATE_DRAW)
                {
                    // A draw uses the same timing as a loss, with seb 15 as the banner.
                    int alpha = Graph.Easing(255, 128, 40, frame_, 0);
                    g.SetRenderMode(1, 255 - alpha, alpha);
                    g.SetColor(Graphics.GetColorOfRGB(0, 0, 0));
                    g.FillRect(0, temp_area_y, VIEW_W, temp_area_y2);
                    g.SetRenderMode(0, 255, 0);

                    float temp_x4 = temp_x3;
                    float temp_y4 = temp_y3;
                    int change_frame = Graph.Easing(1, 255, 40, frame_, 0);
                    g.PushImageClip(VIEW_X, temp_area_y, VIEW_W, temp_area_y2);
                    if (change_frame != 255)
                    {
                        g.SetRenderMode(1, change_frame, 255 - change_frame);
                    }
                    apdat_.resTaikai_.seb[15].DrawFrame(g, temp_x4, temp_y4, apdat_.resTaikai_.img, 0, -1);
                    if (change_frame != 255)
                    {
                        g.SetRenderMode(0, 255, 0);
                    }
                    g.PopImageClip();
                }
                else if (state_ == STATE_MAIN && frame_ < FEED_IN_OUT_FRAME)
                {
                    // For the first 30 frames of MAIN, the start sprite fades with a blend easing
                    // from 255 to 0 over 20 frames.
                    int alpha = Graph.Easing(255, 0, 20, frame_, -80);
                    g.SetRenderMode(1, alpha, 255 - alpha);
                    apdat_.resTaikai_.seb[6].DrawFrame(g, temp_x3, temp_y3, apdat_.resTaikai_.img, 0, -1);
                    g.SetRenderMode(0, 255, 0);
                }
            }
            catch (System.Exception e)
            {
                // Exceptions are logged and swallowed, and the method still returns true; the
                // finally block restores VIEW_W and VIEW_H first.
                Log.Info(e);
            }
            finally
            {
                VIEW_W = saveVW;
                VIEW_H = saveVH;
            }

            drawMillis2_ = JSystem.CurrentTimeMillis() - start_millis;
            return true;
        }

        //暗転作成を強制する
        public void ResetOffscreen()
        {
            // Only sets the flag; the static re-render happens in the next RenderGameScreen.
            resetOffscreen_ = true;
        }

        //暗転作成を初期化する
        public void InitOffscreen()
        {
            // Init calls this so that the first RenderGameScreen renders the statics.
            ResetOffscreen();
        }

        //--------------------------------------------------------------------
        public int[] GetFirstScript()
        {
            // Returns the front command without removing it, or null when the queue is empty.
            if (script_.Size() == 0)
            {
                return null;
            }
            return (int[])script_.FirstElement();
        }

        public void ClearScript()
        {
            script_.RemoveAllElements();
        }

        public void AddCommandWait(int wait)
        {
            // Wait command: the SCR_WAIT code followed by the length that Script passes to
            // SubForm.MakeWait.
            script_.AddElement(new int[] { 1, wait });
        }

        public void AddCommandEvent(int evtId)
        {
            // Event command: the SCR_EVENT code followed by the event id.
            script_.AddElement(new int[] { 0, evtId });
        }

        public void AddCommandScene(int on)
        {
            // Scene command; Script sets sceneMode_ only when the value is 1.
            script_.AddElement(new int[] { 2, on });
        }

        public void AddCommandSpecial(int[] arg)
        {
            // A null argument list still produces a one-element entry holding only the SCR_SPECIAL
            // code.
            if (arg == null)
            {
                arg = new int[0];
            }
            int[] dat = new int[arg.Length + 1];
            dat[0] = 3;
            if (arg.Length > 0)
            {
                // Arguments follow the code, so {5, 6} is stored as {3, 5, 6}.
                JSystem.Arraycopy(arg, 0, dat, 1, arg.Length);
            }
            script_.AddElement(dat);
        }

        public void Script()
        {
            // Processes commands from the front. A wait pushes a wait form and an event runs
            // through AppData.ExecEvent; each is removed and ends this call, so at most one of
            // them runs per step. Scene commands are removed and processing continues. Any other
            // code, SCR_SPECIAL included, ends the loop with its entry still at the front.
            while (script_.Size() > 0)
            {
                int[] data = GetFirstScript();
                int type = data[0];
                if (type == 1)
                {
                    Push(SubForm.MakeWait(data[1]));
                    script_.RemoveElementAt(0);
                    break;
                }
                if (type == 0)
                {
                    // Events receive save_.strs[0] as their second argument.
                    apdat_.ExecEvent(data[1], apdat_.save_.strs[0], null);
                    script_.RemoveElementAt(0);
                    break;
                }
                if (type == 2)
                {
                    sceneMode_ = (data[1] == 1) ? true : false;
                    script_.RemoveElementAt(0);
                    continue;
                }
                if (type == 3)
                {
                }
                break;
            }
        }

        //--------------------------------------------------------------------
        public override bool Update()
        {
            base.Update();

            // Update writes the unscaled view size here; RenderGameScreen and MakeZSortMain
            // temporarily replace it with the scaled size.
            VIEW_W = view_.GetGameWidth();
            VIEW_H = view_.GetGameHeight();
            if (Config.DEBUG_CMD_DEV && canvas_.CheckKeyPulse(1))
            {
                return formMan_.Push(new DebugForm());
            }
            // A dialog with id DLGID_TESTLIMIT ends the session: every form is removed, and the
            // browser opens GameDefines.URL_SITE when GameDefines.isOpenSite is set.
            if (dialog_ != null && dialog_.dialogId_ == DLGID_TESTLIMIT)
            {
                formMan_.RemoveAllForms();
                string sAppId;
                sAppId = IApplication.GetCurrentApp().GetPackageName();
                sAppId = sAppId.Substring(0, sAppId.Length - 1);

                if (GameDefines.isOpenSite)
                {
                    Canvas.OpenBrowser(GameDefines.URL_SITE);
                }

                return true;
            }

            // frameSkip starts at 1, so CheckFpsBoost always runs and the next entry of
            // frameSkipList_ decides how many game steps this update performs; a list of {2} makes
            // every update step twice.
            int frameSkip = 1;    //フレーム差分アップデートスキップを行うかのオンオフ
            if (frameSkip == 1)
            {
                CheckFpsBoost();
                frameSkipCount_ = (frameSkipCount_ + 1) % frameSkipList_.Length;
                frameSkip = frameSkipList_[frameSkipCount_];
            }

            // Only MAIN is ever sped up; the intro and result screens always step once per update.
            if (state_ != STATE_MAIN)
            {
                frameSkip = 1;
            }
            // Debug-only speed-ups driven by held keys; they override the computed frameSkip.
            if (Config.DEBUG_FAST && canvas_.CheckKeyState(16))
            {
                frameSkip = 20;
                if (canvas_.CheckKeyState(32))
                {
                    frameSkip *= 20;
                }
            }
            if (Config.DEBUG_FAST && canvas_.CheckKeyState(32))
            {
                frameSkip = 4;
                if (canvas_.CheckKeyState(32))
                {
                    frameSkip *= 2;
                }
            }
            // While that debug key is held, only every 20th update proceeds.
            if (Config.DEBUG_FAST && canvas_.CheckKeyState(128) && (update_ % 20) != 0)
            {
                return true;
            }

            bool skip = false;
            if (skip)
            {
                frameSkip = 1;
            }
            long start_millis = JSystem.CurrentTimeMillis();
            // The first step always runs; further steps require Active(), and _update returns
            // early on them if another form has taken the top.
            for (int i = 0; i < frameSkip; i++)
            {
                if (i == 0 || Active())
                {
                    _update(i, skip);
                }
            }
            // updateMillis_ records the time spent in all steps of this update.
            updateMillis_ = JSystem.CurrentTimeMillis() - start_millis;

            return true;
        }

        private bool _update(int frameCount, bool skip)
        {
            // errFunc_ 1 marks that _update is running.
            errFunc_ = 1;
            errLine_ = 0;

            //音楽再生
            apdat_.save_.ints[9] = 36;
            // The fixed BGM id 36 is written into save_.ints[9] on every step before it is played.
            apdat_.PlayBgm(apdat_.save_.ints[9]);

            //レスポンス
            if (dialog_ != null)
            {
                // A closed dialog's result is consumed once: result 1 switches to LOSE, and the
                // reference is cleared either way.
                if (dialog_.result_ == 1)
                {
                    ChangeState(STATE_LOSE);
                }
                dialog_ = null;
            }
            errLine_ = 10;

            // Delayed forms are shown one per step, taken from the end of the list. Each becomes
            // dialog_, so its result is read when this form runs again.
            if (apdat_.delayForms_.Size() > 0)
            {
                dialog_ = apdat_.delayForms_.LastElement();
                apdat_.delayForms_.RemoveElement(dialog_);
                return Push(dialog_);
            }
            errLine_ = 30;

            // frame_ advances before the state logic, so the first step after ChangeState sees
            // frame_ 1.
            frame_ = (frame_ + 1) % int.MaxValue;

            errLine_ = 80;

            int hour = apdat_.GetTime() / (60 * 60);

            apdat_.UpdatePassiveScript();

            // Extra steps (frameCount > 0) stop here when another form is on top.
            if (frameCount > 0 && formMan_.GetTopForm() != this)
            {
                return false;
            }

            // A counter in AppData, decremented once per step until it reaches 0.
            if (apdat_.syoutaiEffect_ > 0)
            {
                apdat_.syoutaiEffect_--;
            }
            int insert_depth = int.MaxValue;
            apdat_.UpdateEffect(insert_depth, effect_);

            // Key timing and drawCounter_ advance only on the first step, so they count updates
            // rather than steps; diffKeyTime_ is clamped to 0..1000 ms.
            if (frameCount == 0)
            {
                long currentTime = JSystem.CurrentTimeMillis();
                diffKeyTime_ = AppData.Clamp(currentTime - lastKeyTime_, 0L, 1000L);
                lastKeyTime_ = currentTime;

                apdat_.drawCounter_ = (apdat_.drawCounter_ + 1) % int.MaxValue;
            }

            errLine_ = 130;

            // MAIN runs in a set order: queued scripts first, then the timer (reaching 0 is a
            // draw), then the win and loss tests against the rope position left by the previous
            // step, and only then do both sides move.
            if (state_ == STATE_MAIN)
            {
                Script();
                if (secondFrame_ <= 0)
                {
                    apdat_.PlayJingle(41);
                    ChangeState(STATE_DRAW);
                    return true;
                }
                else
                {
                    secondFrame_--;
                    // Both sides shift their centerOffsetX_ by the same amount, so the two values
                    // stay equal. The player wins at or below its line (-20) and loses when the
                    // enemy's copy reaches +20; the win test comes first.
                    if (player_.centerOffsetX_ <= player_.line_)
                    {
                        data_.ChangeState(2);
                        ChangeState(STATE_WIN);
                        apdat_.PlayJingle(38);
                        return true;
                    }
                    if (enemy_.centerOffsetX_ >= enemy_.line_)
                    {
                        ChangeState(STATE_LOSE);
                        apdat_.PlayJingle(41);
                        return true;
                    }
                }
                // The player updates before the enemy, so within one step the player's pull lands
                // first.
                for (int i = 0; i < objects_.Length; i++)
                {
                    objects_[i].Update();
                }

                if (frameCount == 0)
                {
                    // Common sprite animations advance once per update, not once per step.
                    apdat_.resCom_.seb[0].Frame();
                    apdat_.resCom_.seb[1].Frame();
                }
                // Touch selections are acted on only when the fire key pulses, and only in the
                // first step.
                if (frameCount == 0 && canvas_.CheckKeyPulse(Canvas.key_FIRE))
                {
                    // The pull button works when stamina covers the pull cost and the player is
                    // idle, or is at least 3/4 through the current pull; with a 30-frame pull that
                    // means frame 22 onward.
                    if (select_ == 200)
                    {
                        if (player_.GetStaminaHiku() <= player_.stamina_)
                        {
                            if (player_.state_ == TsunahikiObject.STATE_NORMAL
                                || (player_.state_ == TsunahikiObject.STATE_HIKU
                                    && player_.frame_ >= player_.GetHikuMaxFrame() * 3 / 4
                                    )
                                )
                            {
                                player_.ChangeState(TsunahikiObject.STATE_HIKU);
                            }
                        }
                    }
                    else if (select_ >= 100)
                    {
                        // For skill buttons, skills 0 to 2 are refused when their cost exceeds the
                        // stamina percentage; skill 3 is not checked here. An accepted skill is
                        // enabled first, then its cost is subtracted as raw stamina. That equals
                        // the percentage, because both sides start with a stamina limit of 100.
                        int index = select_ - 100;
                        bool isExec = true;
                        if (index == 0 || index == 1 || index == 2)
                        {
                            if (player_.GetSkillCost(index) > player_.GetStaminaPercent())
                            {
                                isExec = false;
                            }
                        }
                        if (isExec)
                        {
                            player_.SkillEnable(index);
                            player_.SubStamina(player_.GetSkillCost(index));
                        }
                    }
                }
            }
            else if (state_ == STATE_FEED_IN)
            {
                // At frame 89, event 112 runs unless CheckAlreadyEvent reports it has already run,
                // and at frame 90 the match starts. The feed-in sprite window of frames 30 to 89
                // in RenderGameScreen fits inside this.
                if (frame_ == 89 && !apdat_.CheckAlreadyEvent(112))
                {
                    apdat_.ExecEvent(112, null, null);
                }
                if (frame_ >= 90)
                {
                    apdat_.PlaySe(46);
                    ChangeState(STATE_MAIN);
                }
            }
            else if (state_ == STATE_WIN)
            {
                // Result screens ignore input for 40 frames; after that a fire pulse pops the
                // form.
                if (frameCount == 0 && frame_ >= 40 && canvas_.CheckKeyPulse(Canvas.key_FIRE))
                {
                    return Pop();
                }
            }
            else if (state_ == STATE_LOSE)
            {
                if (frameCount == 0 && frame_ >= 40 && canvas_.CheckKeyPulse(Canvas.key_FIRE))
                {
                    return Pop();
                }
            }
            else if (state_ == STATE_DRAW)
            {
                if (frameCount == 0 && frame_ >= 40 && canvas_.CheckKeyPulse(Canvas.key_FIRE))
                {
                    return Pop();
                }
            }

            // Soft keys are read once per update. Label 14 shows a dialog, 39 sets the auto flag
            // save_.ints[48] and 40 clears it; both refresh the labels for the current state.
            // TsunahikiObject.Update reads that flag to pull and use skills for the player.
            if (frameCount == 0)
            {
                if (apdat_.IsPushSoftLabel(14)) { return Push(SubForm.MakeDialog(LT("まだ"))); }
                if (apdat_.IsPushSoftLabel(39))
                {
                    apdat_.save_.ints[48] = 1;
                    SetStateSoftLabel(state_);
                }
                if (apdat_.IsPushSoftLabel(40))
                {
                    apdat_.save_.ints[48] = 0;
                    SetStateSoftLabel(state_);
                }
            }
            errFunc_ = -1;
            errLine_ = -1;
            return true;
        }

        /// <summary>
        /// Clears z-sort list 1; StaticRender calls this just before drawing that list.
        /// </summary>
        public void UpdateOffscreen()
        {
            bool alive = !(apdat_.save_.ints[10] == 0);

            int x = 0;
            int y = 0;
            apdat_.ClearZSortObjects(1);
        }

        /// <summary>
        /// Fills z-sort list 0 for this frame with the tiles, line markers, rope pieces, leaders,
        /// helpers, skill icons and strain markers, each at a depth passed to InsertGameObject.
        /// List 2 is cleared and not filled here.
        /// </summary>
        public void MakeZSortMain(Graphics g)
        {
            long start_millis = JSystem.CurrentTimeMillis();
            bool alive = !(apdat_.save_.ints[10] == 0);
            bool effect = !sceneMode_;

            int saveVW = VIEW_W;
            int saveVH = VIEW_H;
            int x = VIEW_X - camX_;
            int y = VIEW_Y - camY_;

            // Both lists are cleared, so objects from the previous frame do not carry over.
            apdat_.ClearZSortObjects(0);
            apdat_.ClearZSortObjects(2);
            try
            {
                VIEW_W = GetGameWidth();
                VIEW_H = GetGameHeight();
                // anim_centery is 41 below the top of the play band, matching SPACE_H + 27 in
                // RenderGameScreen; the other rows are placed relative to it.
                int anim_centery = (VIEW_H - BACK_HEIGHT) / 2 + 41;
                int lineoffset = (int)player_.centerOffsetX_;

                int start_sx = VIEW_X;
                int line_counter = 0;
                // Places seb 0 at multiples of its bounding width, VIEW_W / width + 1 times so
                // that the last partial tile reaches the right edge. Each tile is inserted only if
                // its rectangle overlaps the view.
                for (int j = apdat_.resTaikai_.seb[0].GetBoundingRect()[2], i = 0; i < VIEW_W / j + 1; i++)
                {
                    int positionx = i * j;
                    int positiony = anim_centery;

                    int[] rect = apdat_.GetBRectSeb(apdat_.resTaikai_.seb[0], positionx, positiony, 0);
                    bool max1 = start_sx <= rect[0] + rect[2] && VIEW_Y <= rect[1] + rect[3] && start_sx + VIEW_W >= rect[0] && VIEW_Y + VIEW_H >= rect[1];
                    if (max1)
                    {
                        int insert_depth = line_counter;	//オフスクリーンの下書きの描画を優先するため、小さい値にする。
                        apdat_.InsertGameObject(0, 24, 0, insert_depth, 0, 0, positionx, positiony);
                    }
                }

                int py = anim_centery;
                // Markers sit at VIEW_W / 2 + line_: with VIEW_W 240 that is x 100 for the player
                // and 140 for the enemy.
                int insert_depth2 = 1 + line_counter;   //オフスクリーンの下書きの描画を優先するため、小さい値にする。
                int centerline = VIEW_W / 2 + player_.line_;
                int centerline2 = VIEW_W / 2 + enemy_.line_;
                apdat_.InsertGameObject(0, 24, 0, insert_depth2, 2, 0, centerline, py);
                apdat_.InsertGameObject(0, 24, 0, insert_depth2, 2, 0, centerline2, py);
                // Rope pieces are laid out from the current centre (VIEW_W / 2 plus the player's
                // centerOffsetX_) in steps of the piece width, leftward until past -width and
                // rightward until past VIEW_W, so the rope follows the pull.
                int temp_x = apdat_.resTaikai_.seb[1].GetBoundingRect(0)[2];
                for (int j = VIEW_W / 2 + lineoffset; j > -temp_x; j -= temp_x)
                {
                    int positionx = j;
                    int positiony = anim_centery + 70;

                    int[] rect = apdat_.GetBRectSeb(apdat_.resTaikai_.seb[0], positionx, positiony, 0);
                    bool max1 = start_sx <= rect[0] + rect[2] && VIEW_Y <= rect[1] + rect[3] && start_sx + VIEW_W >= rect[0] && VIEW_Y + VIEW_H >= rect[1];
                    if (max1)
                    {
                        int insert_depth = 500 + line_counter;
                        apdat_.InsertGameObject(0, 24, 0, insert_depth, 1, 0, positionx, positiony);
                    }
                }
                for (int j = VIEW_W / 2 + lineoffset; j < VIEW_W; j += temp_x)
                {
                    int positionx = j;
                    int positiony = anim_centery + 70;

                    int[] rect = apdat_.GetBRectSeb(apdat_.resTaikai_.seb[0], positionx, positiony, 0);
                    bool max1 = start_sx <= rect[0] + rect[2] && VIEW_Y <= rect[1] + rect[3] && start_sx + VIEW_W >= rect[0] && VIEW_Y + VIEW_H >= rect[1];
                    if (max1)
                    {
                        int insert_depth = 500 + line_counter;
                        apdat_.InsertGameObject(0, 24, 0, insert_depth, 1, 0, positionx, positiony);
                    }
                }

                int middlex = VIEW_W / 2 + lineoffset;
                int middley = anim_centery + 70;
                int insert_depth3 = 501 + line_counter;
                // The centre piece goes one depth step above the rope pieces.
                apdat_.InsertGameObject(0, 24, 0, insert_depth3, 1, 1, middlex, middley);
                for (int i = 0; i < objects_.Length; i++)
                {
                    // Builds a bit set of active skills: 1, 2, 4 and 8 for skills 0 to 3.
                    int skillflag = 0;
                    int hunbaru = objects_[i].GetSkillValue(0);
                    if (hunbaru > 0)
                    {
                        skillflag |= 1;
                    }
                    int speedup = objects_[i].GetSkillValue(1);
                    if (speedup > 0)
                    {
                        skillflag |= 2;
                    }
                    int powerup = objects_[i].GetSkillValue(2);
                    if (powerup > 0)
                    {
                        skillflag |= 4;
                    }
                    int kaihukuup = objects_[i].GetSkillValue(3);
                    if (kaihukuup > 0)
                    {
                        skillflag |= 8;
                    }
                    int residentseb = objects_[i].GetResidentSeb();
                    int residentframe = objects_[i].GetResidentFrame();
                    // Leaders stand a third beyond their line: -20 + (-20 / 3) = -26, so the
                    // player leader is at VIEW_W / 2 - 26 and the enemy leader at +26; their depth
                    // equals their y.
                    int posx = VIEW_W / 2 + objects_[i].line_ + objects_[i].line_ / 3;
                    int posy = anim_centery + 55;
                    int insert_depth4 = posy + line_counter;
                    apdat_.InsertGameObject(0, 19, objects_[i].human_.characterIndex_, insert_depth4, residentseb, residentframe, posx, posy, 0, 0, objects_[i].human_.accessory_, 100);
                    // The balloon is drawn straight into g rather than inserted, so it is painted
                    // before the z-sorted lists that RenderGameScreen draws afterwards.
                    if (state_ == STATE_MAIN && objects_[i].fukidashiFrame_ > 0)
                    {
                        objects_[i].fukidashi_.Draw(g, posx, posy - 25 + objects_[i].fukidashiOffY_);
                    }

                    for (int j = 0; j < objects_[i].animals_.Size(); j++)
                    {
                        Human animal = objects_[i].animals_.ElementAt(j);
                        int inc = 0;
                        int morph_x = 0;
                        int shift_x = 0;
                        // Player helpers extend left of the rope centre and enemy helpers right.
                        // The first sits 28 away and each further helper 12 more, so player helper
                        // 2 is at centre - 52.
                        if (objects_[i].type_ == TsunahikiObject.TYPE_PLAYER)
                        {
                            inc = -12;
                            morph_x = -28;
                            shift_x = -20;
                        }
                        else
                        {
                            inc = 12;
                            morph_x = 28;
                            shift_x = 20;
                        }
                        int posx2 = VIEW_W / 2 + lineoffset + morph_x + j * inc;
                        // Alternate helpers are placed 10 pixels lower.
                        int posy2 = anim_centery + 76 + j % 2 * 10;
                        int animalseb = objects_[i].GetAnimalSeb();
                        // animalframe wraps the side's frame_ by the frame count of the matching
                        // resBodyAnimal_ seb.
                        int animalframe = objects_[i].frame_ % apdat_.resBodyAnimal_.seb[animalseb].GetMaxFrame();
                        ResourceManager res = apdat_.GetBodyResource(animal.characterIndex_);

                        int[] rect = apdat_.GetBRectSebScale(res.seb[animalseb], posx2, posy2, animalframe, 100);
                        bool max2 = KairoMath.CheckHitRect(0, 0, VIEW_W, VIEW_H, rect[0], rect[1], rect[2], rect[3]);
                        if (max2)
                        {
                            // Depths 100 + j and 600 + j put even and odd helpers in separate
                            // ranges; skill icons go 100 below and strain markers 1 above each
                            // helper.
                            int insert_depth5 = j + ((j % 2 == 1) ? 600 : 100) + line_counter;	//オフスクリーンの下書きの描画を優先するため、小さい値にする。
                            int backpower = 0;
                            // While pulling, each helper leans by up to shift_x (20 pixels toward
                            // its own side) over the first two thirds of the pull and eases back
                            // over the last third; for a 30-frame pull that is frames 0 to 19,
                            // then 20 to 29.
                            if (objects_[i].state_ == TsunahikiObject.STATE_HIKU)
                            {
                                int hikuframe = objects_[i].frame_;
                                int temp_x5 = objects_[i].GetHikuMaxFrame();
                                int temp_xmax1 = temp_x5 * 2 / 3;
                                int temp_xmax2 = temp_x5 * 1 / 3;
                                if (hikuframe % temp_x5 < temp_xmax1)
                                {
                                    backpower = Graph.Easing(0, shift_x, temp_xmax1, hikuframe % temp_x5, 80);
                                }
                                else
                                {
                                    backpower = Graph.Easing(shift_x, 0, temp_xmax2, hikuframe % temp_x5 - temp_xmax1, 80);
                                }
                            }
                            apdat_.InsertGameObject(0, 19, animal.characterIndex_, insert_depth5, animalseb, animalframe, posx2, posy2, 0, backpower);
                            // When several skills are active the icon rotates. The starting index
                            // changes every 30 updates, and the first active skill from there is
                            // shown, animating through 3 frames that change every 5 updates.
                            int tempframe = update_ / 30 % 4;
                            for (int k = 0; k < 4; k++)
                            {
                                int kk = (tempframe + k) % 4;
                                if (BitUtil.Check(skillflag, 1 << kk))
                                {
                                    apdat_.InsertGameObject(0, 4, 0,
                                            insert_depth5 - 100, 12, (kk + 1) * 3
                                            + update_ / 5 % 3, posx2, posy2 - 4, 0);

                                    break;
                                }
                            }

                            // Strain markers show on every helper while stamina is at most 20
                            // percent. During a pull at normal stamina, only helpers whose index
                            // parity differs from hikuCount_'s parity show them, so the set
                            // alternates with each pull.
                            if (objects_[i].IsLowStamina() || objects_[i].state_ == TsunahikiObject.STATE_HIKU)
                            {
                                bool draw_pinch = true;
                                if (!objects_[i].IsLowStamina() && objects_[i].hikuCount_ % 2 == j % 2)
                                {
                                    draw_pinch = false;
                                }
                                if (draw_pinch)
                                {

                                    int offset_frame = update_ / 10 % 2;
                                    if (objects_[i].IsLowStamina())
                                    {
                                        offset_frame = update_ / 5 % 2;
                                    }
                                    if (objects_[i].type_ == TsunahikiObject.TYPE_ENEMY)
                                    {
                                        offset_frame += 2;
                                    }
                                    // The marker's vertical offset is the y anchor (element 7) of
                                    // the helper sprite's last layer, plus the character's offY_,
                                    // plus 16.
                                    int posy3 = apdat_.resBodyAnimal_.seb[animalseb].GetSprite(0, apdat_.resBodyAnimal_.seb[animalseb].GetLayersNum() - 1)[7];
                                    posy3 += animal.GetCharacter().offY_ + 16;
                                    apdat_.InsertGameObject(0, 24, 0, insert_depth5 + 1, 16, offset_frame, posx2, posy2 + posy3, 0);
                                }
                            }
                        }
                    }
                }
            }
            finally
            {
                VIEW_W = saveVW;
                VIEW_H = saveVH;
            }
            // errLine_ 400 and zsortMillis_ are recorded after the finally block restores VIEW_W
            // and VIEW_H.
            errLine_ = 400;
            zsortMillis_ = JSystem.CurrentTimeMillis() - start_millis;
        }

        //--------------------------------------------------------------------
        public override void Draw(Graphics g)
        {
            base.Draw(g);
            long start_millis = JSystem.CurrentTimeMillis();

            // scale_ may exceed the maximum by up to PINCH_SACLE_PADDING (40) here, but SetScale
            // clamps again to the plain range. With scale_ 300 and a maximum of 200, clampscale is
            // 240 and SetScale stores 200.
            int clampscale = AppData.Clamp(scale_, GetScaleMin(), GetScaleMax() + PINCH_SACLE_PADDING);
            if (clampscale != scale_)
            {
                SetScale(clampscale);
            }

            // Errors from _draw are logged with errLine_ in debug builds and rethrown, so the soft
            // menu is drawn only when _draw completes.
            try
            {
                _draw(g);
            }
            catch (System.Exception e)
            {
                if (Config.DEBUG)
                {
                    Log.Info("errLine=" + errLine_, null);
                }
                throw e;
            }
            apdat_.DrawSoftMenu(g, canvas_.GetSoftLabelL(), canvas_.GetSoftLabelR());
        }

        public void _draw(Graphics g)
        {
            errFunc_ = 2;
            errLine_ = 0;

            bool alive = !(apdat_.save_.ints[10] == 0);
            bool effect = !sceneMode_;

            int x = VIEW_X - camX_;
            int y = VIEW_Y - camY_;

            // Copies the offscreen's scaled game area (GetGameWidth by GetGameHeight) onto the
            // full view, which is how scale_ zooms the scene.
            g.DrawScaledImage(offGameScreen_.Image, VIEW_X, VIEW_Y, VIEW_W, VIEW_H, VIEW_X, VIEW_Y, GetGameWidth(), GetGameHeight());

            // Touch areas are registered only in MAIN with the auto flag off; in every other case
            // the buttons are drawn but cannot be pressed.
            bool can_drag = false;
            if (apdat_.save_.ints[48] == 0 && state_ == STATE_MAIN)
            {
                can_drag = true;
            }

            // Four skill slots share a 240 pixel strip: boxes 240 / 4 - 1 = 59 pixels wide, spaced
            // 60 apart, placed 147 below the top of the play band.
            int interval = 240 / TsunahikiObject.SKILL_TEXT.Length - 1;
            int skill_width = interval + 1;
            int skill_height = 32;
            int menu_y = (VIEW_H - BACK_HEIGHT) / 2 + 147;

            foreach (string operate in TsunahikiObject.SKILL_TEXT)
            {
                // The SKILL_TEXT entries are distinct, so IndexOf returns the loop position.
                int index = Array.IndexOf(TsunahikiObject.SKILL_TEXT, operate);
                int skill_x = (VIEW_W - 240) / 2 + index * skill_width;
                int skill_y = menu_y;
                int cost = player_.GetSkillCost(index);
                int val = player_.GetSkillValue(index);
                int limit = player_.GetSkillLimit(index);

                int[] box = null;
                // Skill 3 is limited by remaining uses, not stamina. When active it shows its
                // countdown gauge with the SKILL_TEXT2 label. Otherwise the box is disabled when
                // no use is left, and it shows one use icon: frame 0 while available, frame 1 once
                // used.
                if (operate == TsunahikiObject.SKILL_TEXT[3])
                {
                    if (val > 0)
                    {
                        box = DrawMenuBoxHighLight(g, skill_x, skill_y, interval, skill_height);
                        AppData.DrawFillGaugeBar(g, box[0] + 3, box[1] + 18, box[2] - 6, 8, val, limit, AppData.COLOR_BLACK, AppData.COLOR_WHITE, Graphics.GetColorOfRGB(251, 118, 0), Graphics.GetColorOfRGB(106, 105, 88));
                        g.PushFont(9);
                        TextLayout.Draw(g, TsunahikiObject.SKILL_TEXT2[index], box[0], box[1] + 4, box[2], box[3], AppData.COLOR_BLACK, 0, 2);
                        g.PopFont();
                    }
                    else
                    {
                        if (player_.kaihukuUpNokori_ <= 0)
                        {
                            box = DrawMenuBoxDisable(g, skill_x, skill_y, interval, skill_height);
                        }
                        else
                        {
                            box = DrawMenuBox(g, skill_x, skill_y, interval, skill_height);
                        }
                        for (int i = 0; i < 1; i++)
                        {
                            int nokori = 1;
                            if (i < player_.kaihukuUpNokori_)
                            {
                                nokori = 0;
                            }
                            int nokoriX = box[0] + (box[2] - 18) / 2 + 18 * i;
                            apdat_.resTaikai_.seb[29].DrawFrame(g, nokoriX, box[1] + box[3] - 2 - 16, apdat_.resTaikai_.img, 0, nokori);
                        }

                        if (player_.kaihukuUpNokori_ > 0 && can_drag)
                        {
                            // The touch id is 131072 combined with 100 plus the skill index, the
                            // range _update reads from select_.
                            surface.GameView.AddTouch(g, 32, box[0], box[1], box[2], box[3], 131072 | (100 + index), TouchOption.Create().Margin(0, 0, 10, 5));
                        }
                        g.PushFont(9);
                        TextLayout.Draw(g, TsunahikiObject.SKILL_TEXT[index], box[0], box[1] + 4, box[2], box[3], AppData.COLOR_BLACK, 0, 2);
                        g.PopFont();
                    }
                }
                else
                {
                    // For skills 0 to 2, an active skill shows a countdown gauge against
                    // GetSkillLimit. Otherwise the box is disabled when the cost exceeds the
                    // stamina percentage, and the cost digits switch from seb 20 to seb 22.
                    if (val > 0)
                    {
                        box = DrawMenuBoxHighLight(g, skill_x, skill_y, interval, skill_height);
                        AppData.DrawFillGaugeBar(g, box[0] + 3, box[1] + 18, box[2] - 6, 8, val, limit, AppData.COLOR_BLACK, AppData.COLOR_WHITE, Graphics.GetColorOfRGB(251, 118, 0), Graphics.GetColorOfRGB(106, 105, 88));
                    }
                    else
                    {
                        if (cost > player_.GetStaminaPercent())
                        {
                            box = DrawMenuBoxDisable(g, skill_x, skill_y, interval, skill_height);
                        }
                        else
                        {
                            box = DrawMenuBox(g, skill_x, skill_y, interval, skill_height);
                        }
                        int stamina_x = 0;
                        int disable_x = 0;
                        if (Language.English())
                        {
                            stamina_x = -1;
                            disable_x = 4;
                        }
                        apdat_.resTaikai_.seb[3].DrawFrame(g, box[0] + 7 - 4 + stamina_x, box[1] + 21 - 1, apdat_.resTaikai_.img, 0, -1);
                        int costSeb = 20;
                        if (cost > player_.GetStaminaPercent())
                        {
                            costSeb = 22;
                        }
                        apdat_.DrawNumImage(g, costSeb, "", cost, AppData.NUM_PERCENT, box[0] + box[2] - 6 + disable_x, box[1] + 19, 0, 4);
                        // The touch area requires the cost to be strictly below the stamina
                        // percentage.
                        if (cost < player_.GetStaminaPercent() && can_drag)
                        {
                            surface.GameView.AddTouch(g, 32, box[0], box[1], box[2], box[3], 131072 | (100 + index), TouchOption.Create().Margin(0, 0, 10, 5));
                        }
                    }
                    g.PushFont(9);
                    TextLayout.Draw(g, TsunahikiObject.SKILL_TEXT[index], box[0], box[1] + 4, box[2], box[3], AppData.COLOR_BLACK, 0, 2);
                    g.PopFont();
                }
            }
            int main_button_y = menu_y + skill_height + 11;
            // The pull button is 182 by 40, centred, 11 pixels below the skill row. Frame 1 and
            // seb 20 digits mean the pull is affordable; frame 0 and seb 22 digits mean it is not.
            int[] main_button = new int[] { (VIEW_W - 182) / 2, main_button_y, 182, 40 };
            int buttonFrame = 0;
            if (player_.GetStaminaHiku() <= player_.stamina_)
            {
                buttonFrame = 1;
            }
            apdat_.resTaikai_.seb[33].DrawFrame(g, main_button[0], main_button[1], apdat_.resTaikai_.img, buttonFrame, -1);
            main.AppData.DrawTextLayoutShadow(g, LT("綱を引く"), main_button[0], main_button[1], main_button[2], main_button[3], main.AppData.COLOR_WHITE, main.AppData.COLOR_BLACK, 0, 34);
            apdat_.resTaikai_.seb[3].DrawFrame(g, (main_button[0] + 139 - 4 - 5 + (Language.English() ? (-8) : 0)), main_button[1] + 28 - 1, apdat_.resTaikai_.img, 0, -1);
            int hikuSeb = 20;
            if (player_.GetStaminaHiku() > player_.stamina_)
            {
                hikuSeb = 22;
            }
            apdat_.DrawNumImage(g, hikuSeb, "", player_.GetStaminaHiku(), AppData.NUM_PERCENT, main_button[0] + main_button[2] - 6 - 5, main_button[1] + 26, 0, 4);
            if (player_.GetStaminaHiku() <= player_.stamina_ && can_drag)
            {
                // 131272 is 131072 | 200, which SetTouchValue routes to select_ and _update reads
                // as the pull button.
                surface.GameView.AddTouch(g, 32, main_button[0], main_button[1], main_button[2], main_button[3], 131272, TouchOption.Create().Margin(40, 40, 5, 10));
            }

            if (state_ != STATE_MAIN)
            {
                surface.GameView.AddTouch(2, TouchOption.Create(4));
            }
            // With the auto flag on, a banner above the skill row shows the label: frame 1 of seb
            // 51 goes through DrawSebScale with VIEW_W - 2, and frames 0 and 2 are drawn at VIEW_X
            // and VIEW_W - 1. Portrait views also get a corner badge from seb 50.
            if (apdat_.save_.ints[48] == 1)
            {
                if (VIEW_W < VIEW_H)
                {
                    int temp_x = apdat_.resTaikai_.seb[50].GetBoundingRect(0)[2];
                    int temp_y = apdat_.resTaikai_.seb[50].GetBoundingRect(0)[3];
                    apdat_.resTaikai_.seb[50].DrawFrame(g, (VIEW_W - temp_x), (VIEW_H - temp_y), apdat_.resTaikai_.img, 0, -1);
                    TextLayout.Draw(g, LT("自動  設定中"), (VIEW_W - temp_x), (VIEW_H - temp_y + 5), temp_x, temp_y - 5, AppData.COLOR_WHITE, 0, 34);
                }

                int temp_x2 = apdat_.resTaikai_.seb[51].GetBoundingRect(1)[2];
                int temp_y2 = apdat_.resTaikai_.seb[51].GetBoundingRect(1)[3];
                apdat_.DrawSebScale(g, 1, menu_y - 3, apdat_.resTaikai_.seb[51], 1, (VIEW_W - 2), -1);
                apdat_.resTaikai_.seb[51].DrawFrame(g, VIEW_X, menu_y - 3, apdat_.resTaikai_.img, 0, -1);
                apdat_.resTaikai_.seb[51].DrawFrame(g, (VIEW_W - 1), (menu_y - 3), apdat_.resTaikai_.img, 2, -1);
                g.SetColor(AppData.COLOR_WHITE);
                g.DrawString(LT("自動  設定中"), VIEW_W / 2, menu_y - 3 + temp_y2 / 2, 34);
            }
            // Debug overlay showing both sides' power, defence and recovery strength.
            if (Config.SHOW_DEBUG && !formMan_.IsCapturing() && surface.GamePad.debugButtonMode_ != 0)
            {
                g.SetColor(AppData.COLOR_RED);
                g.PushFont(8);
                g.DrawString(player_.power_, VIEW_X, 10);
                g.DrawString(player_.defence_, VIEW_X, 22);
                g.DrawString(player_.kaihukuUpKouka_, VIEW_X, 34);
                g.DrawString(enemy_.power_, VIEW_W, 10, 4);
                g.DrawString(enemy_.defence_, VIEW_W, 22, 4);
                g.DrawString(enemy_.kaihukuUpKouka_, VIEW_W, 34, 4);
                g.PopFont();
            }

            errFunc_ = -1;
            errLine_ = -1;
        }

        //--------------------------------------------------------------------
        private void DrawTopInfo(Graphics g)
        {
            apdat_.DrawTopInfo(g);
        }

        //--------------------------------------------------------------------
        public override bool Resume()
        {
            base.Resume();

            return true;
        }

        public override bool Finish()
        {
            base.Finish();

            // Releases the offscreen and resTaikai_ before any script runs, so the outcome scripts
            // cannot use them.
            if (offGameScreen_ != null)
            {
                offGameScreen_.Dispose();
            }
            offGameScreen_ = null;

            if (apdat_.resTaikai_ != null)
            {
                apdat_.resTaikai_.Dispose();
                apdat_.resTaikai_ = null;
            }
            // LOSE runs haibokuScript_ when it is non-empty, and DRAW runs nothing. Every other
            // state, whether WIN or a form finished mid-match, sets data_ state 2 and runs
            // execScript_.
            if (state_ == STATE_LOSE)
            {
                if (data_.haibokuScript_.Length > 0)
                {
                    apdat_.ExecuteScript(data_.haibokuScript_, false, null, null, 0);
                }
            }
            else if (state_ != STATE_DRAW)
            {
                data_.ChangeState(2);
                apdat_.ExecuteScript(data_.execScript_, false, null, null, 0);
            }

            return true;
        }

        //--------------------------------------------------------------------
        public void ChangeState(int state)
        {
            // Soft labels are set from the new state before state_ changes. frame_ and select_
            // restart at 0, and any pending dialog_ is dropped, so its result is never read.
            SetStateSoftLabel(state);
            frame_ = 0;
            select_ = 0;
            dialog_ = null;

            state_ = state;
        }

        public void SetStateSoftLabel(int state)
        {
            // The row lookup only covers states 0 to 4.
            int[] labels = softLabels_[state];
            if (labels != null)
            {
                int sLabel = labels[0];
                int eLabel = labels[1];
                // MAIN and FEED_IN replace the left label with 39 or 40, depending on the auto
                // flag that the soft key handlers in _update toggle.
                if (state == STATE_MAIN || state == STATE_FEED_IN)
                {
                    sLabel = 39;
                    if (apdat_.save_.ints[48] == 1)
                    {
                        sLabel = 40;
                    }
                }
                SetSoftLabel(AppData.softLabels_[sLabel],
                        AppData.softLabels_[eLabel],
                        null,
                        null);
            }
        }

        public override int GetTouchValue(int type, int index)
        {
            // Only the upper 16 bits select the touch type: 131272 & 0xFFFF0000 is 131072, which
            // is handled here; every other type goes to the base form.
            type = (int)(type & 0xFFFF0000L);
            switch (type)
            {
                case 131072:
                    return select_;
                default:
                    return base.GetTouchValue(type, index);
            }
        }

        public override void SetTouchValue(int type, int value)
        {
            type = (int)(type & 0xFFFF0000L);
            switch (type)
            {
                case 131072:
                    // Stores the value as given; _update compares it with 200 and with 100 to 103.
                    select_ = value;
                    break;
                default:
                    base.SetTouchValue(type, value);
                    break;
            }
        }

        public override bool OnTouchEvent(TouchEvent e)
        {
            // Only sets and then resets the progress markers before returning true.
            errFunc_ = 10;
            errLine_ = 0;
            errFunc_ = -1;
            errLine_ = -1;
            return true;
        }

        //
        //--------------------------------------------------------------------
        public void SetCameraPosition(int x, int y)
        {
            // lx and ly are VIEW_X and VIEW_Y, both 0, and the upper limits gx - GetGameWidth()
            // and gy - GetGameHeight() are both 0.
            int lx = VIEW_X; // 0;
            int ly = VIEW_Y; // 0;
            int gx = GetGameWidth();
            int gy = GetGameHeight();
            camX_ = AppData.Clamp(x, lx, gx - GetGameWidth());
            camY_ = AppData.ClampMin(y, ly);
            camY_ = AppData.ClampMax(camY_, gy - GetGameHeight());
        }

        //
        private int[] getScaleRange_tmp = new int[2];
        /// <summary>
        /// Returns a shared array that the next call overwrites, so callers must read it
        /// immediately.
        /// </summary>
        private int[] GetScaleRange()
        {
            getScaleRange_tmp[0] = GetScaleMin();
            getScaleRange_tmp[1] = GetScaleMax();
            return getScaleRange_tmp;
        }

        private int scaleMin_ = SCALE_MIN_DEFFALT;
        private int GetScaleMin()
        {
            return scaleMin_;
        }

        private int scaleMax_ = SCALE_MAX_DEFFALT;
        private int GetScaleMax()
        {
            return scaleMax_;
        }

        private void SetScale(int scale)
        {
            // Keeps the view centred across a zoom change. Going from 100 to 200 with a 240 pixel
            // view drops the game width from 240 to 120, so the camera is asked to move by (240 -
            // 120) / 2 = 60 before SetCameraPosition clamps it.
            int[] scaleRange = GetScaleRange();
            scale = AppData.Clamp(scale, scaleRange[0], scaleRange[1]);

            if (scale == scale_)
            {
                return;
            }
            int saveGameWidth = GetGameWidth();
            int saveGameHeight = GetGameHeight();

            scale_ = scale;

            SetCameraPosition((camX_) - (GetGameWidth() - saveGameWidth) / 2,
                    (camY_) - (GetGameHeight() - saveGameHeight) / 2);

            // The statics are then re-rendered at the new scale.
            ResetOffscreen();
        }

        public int GetGameWidth()
        {
            // Integer game width at the current zoom; a 240 pixel view at scale_ 150 gives 160.
            return view_.GetGameWidth() * 100 / scale_;
        }

        public int GetGameHeight()
        {
            return view_.GetGameHeight() * 100 / scale_;
        }

        public int GetViewOffsetX()
        {
            return 0 - camX_;
        }

        public int GetViewOffsetY()
        {
            return 0 - camY_;
        }

        /// <summary>
        /// Resets all frame-rate sampling state to its initial values, with a skip list of {1}.
        /// </summary>
        public void InitFpsBoost()
        {
            nextTime_ = 0L;
            fpsCount_ = 0;
            skipFps_ = 0;
            fpsAveFocus_ = 0;
            fpsAve_ = new int[5];
            frameSkip_ = false;
            aveFps_ = 0;
            skipCount_ = 0;
            frameSkipCount_ = 0;
            frameSkipList_ = new int[] { 1 };
        }

        /// <summary>
        /// Steps through frameSkipList_ as a ring, the same stepping that Update does inline.
        /// </summary>
        public int GetFpsSkipNum()
        {
            frameSkipCount_ = (frameSkipCount_ + 1) % frameSkipList_.Length;
            return frameSkipList_[frameSkipCount_];
        }

        /// <summary>
        /// Update calls this every time. It counts updates in fpsCount_, and once a second has
        /// passed since the last window it stores the count in a 5-slot ring, averages the positive
        /// samples and rebuilds frameSkipList_. It returns whether that average is below 15.
        /// </summary>
        public bool CheckFpsBoost()
        {
            if (nextTime_ < JSystem.CurrentTimeMillis())
            {
                nextTime_ = JSystem.CurrentTimeMillis() + 1000L;
                skipFps_ = fpsCount_;
                fpsCount_ = 1;
                fpsAve_[fpsAveFocus_] = skipFps_;
                fpsAveFocus_ = (fpsAveFocus_ + 1) % fpsAve_.Length;
                // The average starts from 1 before the samples are added, so samples 14 and 16
                // give (1 + 30) / 2 = 15.
                aveFps_ = 1;
                int sample = 0;
                for (int i = 0; i < fpsAve_.Length; i++)
                {
                    if (fpsAve_[i] <= 0)
                    {
                        continue;
                    }
                    sample++;
                    aveFps_ += fpsAve_[i];
                }
                if (0 < sample)
                {
                    aveFps_ /= sample;
                    frameSkip_ = ((aveFps_) < 15);
                    // At 12 or less, every update steps twice.
                    if (aveFps_ <= 12)
                    {
                        frameSkipList_ = new int[] { 2 };
                    }
                    else
                    {
                        frameSkipCount_ = 0;
                        // Between 13 and 17, the list has aveFps_ entries, of which (20 - aveFps_)
                        // / 2 are 2, in shuffled order; at 16 that is 2 doubles in 16 updates, or
                        // 18 steps. At 18 or more, every update steps once.
                        if (aveFps_ < 18)
                        {
                            frameSkipList_ = new int[aveFps_];
                            for (int i = 0; i < frameSkipList_.Length; i++)
                            {
                                if (i < (20 - aveFps_) / 2)
                                {
                                    frameSkipList_[i] = 2;
                                }
                                else
                                {
                                    frameSkipList_[i] = 1;
                                }
                            }
                            for (int i = 0; i < frameSkipList_.Length; i++)
                            {
                                ArrayChange(frameSkipList_, i, AppData.Random(frameSkipList_.Length));
                            }
                        }
                        else
                        {
                            frameSkipList_ = new int[] { 1 };
                        }
                    }
                }
                else
                {
                    // With no positive sample yet, as in the very first window, no skipping is
                    // reported.
                    frameSkip_ = false;
                }
            }
            else
            {
                // Each window's count starts at 1 because the update that opens the window is
                // counted there.
                fpsCount_++;
            }
            return frameSkip_;
        }

        /// <summary>
        /// Swaps two entries in place; CheckFpsBoost uses it to shuffle frameSkipList_.
        /// </summary>
        public static void ArrayChange(int[] list, int index1, int index2)
        {
            int temp = list[index1];
            list[index1] = list[index2];
            list[index2] = temp;
        }

        //--------------------------------------------------------------------
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        //--------------------------------------------------------------------
        public static void DrawFillGaugeBar(Graphics g, int x, int y, int w, int h, long val, long max, int edge_color, int color, int back_color, bool reverce)
        {
            // Draws a bordered bar. val is capped at max, which must be nonzero, and the fill is
            // val * (w - 2) / max wide; 30 of 100 in a 50 wide bar fills 14 pixels. A reversed bar
            // fills from the right inner edge.
            if (val > max)
            {
                val = max;
            }

            g.SetColor(edge_color);
            g.FillRect(x, y, w, h);
            g.SetColor(back_color);
            g.FillRect(x + 1, y + 1, w - 2, h - 2);

            long temp_val = val * (w - 2) / max;
            g.SetColor(color);
            if (!reverce)
            {
                g.FillRect(x + 1, y + 1, temp_val, h - 2);
            }
            else
            {
                g.FillRect(x + w - 1 - temp_val, y + 1, temp_val, h - 2);
            }
        }

        public void DrawGaugeBar(Graphics g, int x, int y, long val, long max, bool reverce)
        {
            if (val > max)
            {
                val = max;
            }
            // The fill width comes from layer 1 of seb 34 in Japanese and layer 2 otherwise. The
            // fill layer is clipped to val * width / max, so 40 of 100 on a 100 pixel layer shows
            // 40 pixels.
            int[] sp = apdat_.resTaikai_.seb[34].GetSprite(0, Language.Japanese() ? 1 : 2);
            int width = sp[4];
            int height = sp[5];
            long temp_width = val * width / max;
            if (!reverce)
            {
                if (Language.Japanese())
                {
                    apdat_.resTaikai_.seb[34].DrawFrame(g, x, y, apdat_.resTaikai_.img, 0, 0);
                    g.PushImageClip(x + sp[6], y + sp[7], temp_width, height);
                    apdat_.resTaikai_.seb[34].DrawFrame(g, x, y, apdat_.resTaikai_.img, 0, 1);
                    g.PopImageClip();
                }
                else
                {
                    // Non-Japanese bars draw an extra full layer beneath the clipped fill.
                    apdat_.resTaikai_.seb[34].DrawFrame(g, x, y, apdat_.resTaikai_.img, 0, 0);
                    apdat_.resTaikai_.seb[34].DrawFrame(g, x, y, apdat_.resTaikai_.img, 0, 1);
                    g.PushImageClip(x + sp[6], y + sp[7], temp_width, height);
                    apdat_.resTaikai_.seb[34].DrawFrame(g, x, y, apdat_.resTaikai_.img, 0, 2);
                    g.PopImageClip();
                }
            }
            else
            {
                // The reversed bar uses seb 35 and anchors the clip at the right end, starting
                // width - temp_width into the layer: 60 pixels in the example above.
                if (Language.Japanese())
                {
                    apdat_.resTaikai_.seb[35].DrawFrame(g, x, y, apdat_.resTaikai_.img, 0, 0);
                    g.PushImageClip(x + sp[6] + width - temp_width, y + sp[7], temp_width, height);
                    apdat_.resTaikai_.seb[35].DrawFrame(g, x, y, apdat_.resTaikai_.img, 0, 1);
                    g.PopImageClip();
                }
                else
                {
                    apdat_.resTaikai_.seb[35].DrawFrame(g, x, y, apdat_.resTaikai_.img, 0, 0);
                    apdat_.resTaikai_.seb[35].DrawFrame(g, x, y, apdat_.resTaikai_.img, 0, 1);
                    g.PushImageClip(x + sp[6] + width - temp_width, y + sp[7], temp_width, height);
                    apdat_.resTaikai_.seb[35].DrawFrame(g, x, y, apdat_.resTaikai_.img, 0, 2);
                    g.PopImageClip();
                }
            }
        }

        /// <summary>
        /// Returns x, y, w and h so callers can place text, gauges and touch areas inside the box.
        /// </summary>
        private int[] DrawMenuBox(Graphics g, int x, int y, int w, int h)
        {
            apdat_.resTaikai_.seb[31].DrawFrame(g, x, y, apdat_.resTaikai_.img, 0, -1);

            int[] box = new int[] { x, y, w, h };
            return box;
        }

        private int[] DrawMenuBoxHighLight(Graphics g, int x, int y, int w, int h)
        {
            apdat_.resTaikai_.seb[31].DrawFrame(g, x, y, apdat_.resTaikai_.img, 1, -1);

            int[] box = new int[] { x, y, w, h };
            return box;
        }

        private int[] DrawMenuBoxDisable(Graphics g, int x, int y, int w, int h)
        {
            // The disabled look is the highlighted frame drawn with a half blend.
            g.SetRenderMode(0, 128, 127);
            apdat_.resTaikai_.seb[31].DrawFrame(g, x, y, apdat_.resTaikai_.img, 1, -1);
            g.SetRenderMode(0, 255, 0);
            int[] box = new int[] { x, y, w, h };
            return box;
        }

        #region TsunahikiObject

        /// <summary>
        /// One side of the match: stamina and its limit, power and defence, skill countdowns, pull
        /// state and frame, a helper list and the shared rope position centerOffsetX_. Update runs
        /// once per game step, and target_ must be set before the first call because pulls read the
        /// opponent.
        /// </summary>
        private class TsunahikiObject
        {
            public const int TYPE_PLAYER = 0;

            public const int TYPE_ENEMY = 1;

            public const int STATE_NORMAL = 0;

            public const int STATE_HIKU = 1;

            public const int TSUNAHIKI_FRAME_DEFAULT = 30;

            public const int SKILL_HUNBARU = 0;

            public const int SKILL_SPEEDUP = 1;

            public const int SKILL_POWERUP = 2;

            public const int SKILL_KAIHUKUUP = 3;

            public const int SKILL_END = 4;

            public const int FRAME_HUNBARU = 100;

            public const int FRAME_SPEEDUP = 100;

            public const int FRAME_POWERUP = 16;

            public const int FRAME_KAIHUKUUP = 140;

            public const int COST_HUNBARU = 15;

            public const int COST_SPEEDUP = 25;

            public const int COST_POWERUP = 75;

            public const int COST_KAIHUKUUP = 1;

            public const int MAX_KAIHUKUUP_NUM = 1;

            /// <summary>
            /// Button labels indexed by skill number; Draw relies on them being distinct.
            /// </summary>
            public static readonly string[] SKILL_TEXT = new string[] { "踏ん張る", "スピードUP", "強く引っ張る", "ﾊﾁﾐﾂﾊﾟﾜｰ" };

            public static readonly string[] SKILL_TEXT2 = new string[] { "踏ん張る", "スピードUP", "強く引っ張る", "回復力UP!!" };

            /// <summary>
            /// Balloon texts indexed by skill, with the last entry used for every pull.
            /// </summary>
            public static readonly string[] FUKIDASHI_TEXT = new string[] { "踏ん張る!!", "スピードUP!!", "強く引く", "回復力UP!!", "それ!!" };

            public Vector<Human> animals_;

            public Human human_;

            /// <summary>
            /// The side's win line: -linew for the player, +linew for the enemy.
            /// </summary>
            public int line_;

            public int type_;

            public int state_;

            public int frame_;

            public int frameResident_;

            public int stamina_;

            public int staminaLimit_;

            public int power_;

            public int defence_;

            /// <summary>
            /// Rope offset; each pull moves both objects' copies by the same amount.
            /// </summary>
            public float centerOffsetX_;

            /// <summary>
            /// Skill countdowns in frames; a positive value means the skill is active.
            /// </summary>
            public int hunbaru_;

            public int speedUp_;

            public int powerUp_;

            public int kaihukuUp_;

            public int kaihukuUpKouka_;

            /// <summary>
            /// Remaining uses of skill 3, starting at 1.
            /// </summary>
            public int kaihukuUpNokori_;

            public TsunahikiObject target_;

            /// <summary>
            /// Counts pulls; MakeZSortMain uses its parity to alternate which helpers show strain
            /// markers.
            /// </summary>
            public int hikuCount_;

            public Balloon fukidashi_;

            public int fukidashiFrame_;

            /// <summary>
            /// Set to -1 when a balloon appears and reset to 0 by the next Update, so the balloon
            /// is drawn one pixel higher on its first frame.
            /// </summary>
            public int fukidashiOffY_;

            public TsunahikiObject(int type, int linew, int stamina, int power, int defence, int kaihuku_kouka)
            {
                animals_ = new Vector<Human>();
                type_ = type;
                if (type_ == TYPE_PLAYER)
                {
                    line_ = -linew;
                }
                else
                {
                    line_ = linew;
                }
                stamina_ = stamina;
                staminaLimit_ = stamina;
                power_ = power;
                defence_ = defence;
                kaihukuUpKouka_ = kaihuku_kouka;
                kaihukuUpNokori_ = 1;
            }

            #region TsunahikiObject getter/setter

            public int GetAnimalSeb()
            {
                // Helper sprite set: 16 when idle or 8 while pulling, plus 1 for the player or 2
                // for the enemy, so a pulling enemy uses 10.
                int temp_state = 16;
                if (state_ == STATE_HIKU)
                {
                    temp_state = 8;
                }
                if (type_ == TYPE_PLAYER)
                {
                    return temp_state + 1;
                }
                return temp_state + 2;
            }

            public int GetResidentSeb()
            {
                // Leader sprite set: 16 when idle or 48 while pulling, plus 1 or 2 by side, so a
                // pulling player uses 49.
                int temp_state = 16;
                if (state_ == STATE_HIKU)
                {
                    temp_state = 48;
                }
                if (type_ == TYPE_PLAYER)
                {
                    return temp_state + 1;
                }
                return temp_state + 2;
            }

            public int GetResidentFrame()
            {
                return frameResident_;
            }

            public void Update()
            {
                // Each active skill counts down once per step.
                if (hunbaru_ > 0)
                {
                    hunbaru_--;
                }
                if (speedUp_ > 0)
                {
                    speedUp_--;
                }
                if (powerUp_ > 0)
                {
                    powerUp_--;
                }
                if (kaihukuUp_ > 0)
                {
                    kaihukuUp_--;
                }
                if (fukidashiFrame_ > 0)
                {
                    fukidashiFrame_--;
                }
                if (fukidashiOffY_ != 0)
                {
                    fukidashiOffY_ = 0;
                }
                frameResident_ = (frameResident_ + 1) % int.MaxValue;

                // The enemy always decides for itself; the player does so only when save_.ints[48]
                // is non-zero.
                bool autoHiku = true;
                if (type_ == TYPE_PLAYER && AppData.GetInstance().save_.ints[48] == 0)
                {
                    autoHiku = false;
                }
                if (autoHiku && state_ == STATE_NORMAL)
                {
                    if (stamina_ >= GetStaminaHiku())
                    {
                        // Automatic pulls are tried on every 10th frame_ when stamina covers the
                        // pull cost. The chance is 60 percent, 90 with speed-up or power-up, 100
                        // with both, and 20 while recovery is active. At or below 25 percent
                        // stamina without speed-up or power-up, the chance is 25; later rules take
                        // precedence.
                        int okifreq = 10;
                        int prob = 60;
                        if (speedUp_ > 0)
                        {
                            prob = 90;
                        }
                        if (powerUp_ > 0)
                        {
                            prob = 90;
                        }
                        if (speedUp_ > 0 && powerUp_ > 0)
                        {
                            prob = 100;
                        }
                        if (kaihukuUp_ > 0)
                        {
                            prob = 20;
                        }
                        if (GetSkillValue(SKILL_SPEEDUP) <= 0 && GetSkillValue(SKILL_POWERUP) <= 0)
                        {
                            if (GetStaminaPercent() <= 10)
                            {
                                prob = 5;
                            }
                            if (GetStaminaPercent() <= 25)
                            {
                                prob = 25;
                            }
                        }
                        if ((frame_ % okifreq) == 0 && AppData.Random(100) < prob)
                        {
                            ChangeState(STATE_HIKU);
                        }
                    }
                    // Skill use is rolled each idle step. The enemy's chance is 1 percent, raised
                    // to 10 when the rope is past three quarters of the way to the player's win
                    // line and it has 75 percent stamina. The player's chance is 5 percent, raised
                    // to 100 past three quarters toward the enemy's line with 75 percent stamina,
                    // or between half and three quarters with 40 percent.
                    float line = centerOffsetX_;
                    int prob2 = 5;
                    if (type_ == TYPE_ENEMY)
                    {
                        prob2 = 1;
                        if (line < target_.line_ * 3 / 4)
                        {
                            if (GetStaminaPercent() >= 75)
                            {
                                prob2 = 10;
                            }
                        }
                        else if (line < target_.line_ * 2 / 4)
                        {
                            if (GetStaminaPercent() >= 40)
                            {
                                prob2 = 10;
                            }
                        }
                    }
                    else
                    {
                        if (line > target_.line_ * 3 / 4)
                        {
                            if (GetStaminaPercent() >= 75)
                            {
                                prob2 = 100;
                            }
                        }
                        else if (line > target_.line_ * 2 / 4)
                        {
                            if (GetStaminaPercent() >= 40)
                            {
                                prob2 = 100;
                            }
                        }
                    }
                    if (AppData.Random(100) < prob2)
                    {
                        // The player picks among skills 0 to 2, the enemy among 0 and 1.
                        int skill = AppData.Random(3);
                        if (type_ == TYPE_ENEMY)
                        {
                            skill = AppData.Random(2);
                        }
                        // A player below 25 percent with a recovery use left spends it without any
                        // stamina cost. Otherwise the chosen skill is used only if it is inactive
                        // and its cost is strictly below the stamina percentage, and the cost is
                        // paid before the skill is enabled.
                        if (type_ == TYPE_PLAYER && GetStaminaPercent() < 25 && kaihukuUpNokori_ > 0)
                        {
                            SkillEnable(SKILL_KAIHUKUUP);
                        }
                        else if (GetSkillValue(skill) <= 0 && GetSkillCost(skill) < GetStaminaPercent())
                        {
                            SubStamina(GetSkillCost(skill));
                            SkillEnable(skill);
                        }
                    }
                }
                if (state_ == STATE_NORMAL)
                {
                    frame_ = (frame_ + 1) % int.MaxValue;
                }
                else if (state_ == STATE_HIKU)
                {
                    // A pull advances one frame per step, and at GetHikuMaxFrame it ends and also
                    // clears power-up.
                    int preframe = frame_;
                    int speed = 1;
                    int max = GetHikuMaxFrame();
                    frame_ = (frame_ + speed) % int.MaxValue;
                    if (frame_ >= max)
                    {
                        ChangeState(STATE_NORMAL);
                        powerUp_ = 0;
                    }
                    // Force is applied over the 8 frames ending at the middle of the pull: frames
                    // 8 to 15 for a 30-frame pull, 0 to 7 for a 15-frame one.
                    if (frame_ >= max / 2 - 7 && frame_ <= max / 2)
                    {
                        int frame2 = frame_ - (max / 2 - 7);
                        // Force eases from half power to full power over those frames, stays at
                        // full power with speed-up alone, and is tripled with power-up.
                        float powerpoint = Graph.Easing(power_ / 2, power_, 7, frame2, -50);
                        if (powerUp_ <= 0 && speedUp_ > 0)
                        {
                            powerpoint = Graph.Easing(power_, power_, 7, frame2, -50);
                        }
                        if (powerUp_ > 0)
                        {
                            powerpoint *= 3f;
                        }

                        // Movement per frame is (force - target defence / 1.5) / 100. The defence
                        // is doubled against the player's pull, or multiplied by 1.3 against the
                        // enemy's, while target_.hunbaru_ is positive. A negative result becomes
                        // 0.25, and the result doubles when the target is idle with no hunbaru_.
                        // Force 100 against defence 100 gives (100 - 66.7) / 100 = 0.33, or 0.67
                        // against an idle target.
                        float defence2 = target_.defence_ / 1.5f;
                        if (target_.hunbaru_ > 0)
                        {
                            if (type_ == TYPE_PLAYER)
                            {
                                defence2 *= 2f;
                            }
                            else
                            {
                                defence2 *= 1.3f;
                            }
                        }
                        float hikuval = (powerpoint - defence2) / 100f;
                        if (hikuval < 0f)
                        {
                            hikuval = 0.25f;
                        }
                        if (target_.state_ == STATE_NORMAL && target_.hunbaru_ <= 0)
                        {
                            hikuval *= 2f;
                        }
                        // Player pulls move both offsets down toward -20 and enemy pulls move them
                        // up, keeping the two copies equal.
                        if (type_ == TYPE_PLAYER)
                        {
                            centerOffsetX_ -= hikuval;
                            target_.centerOffsetX_ -= hikuval;
                        }
                        else
                        {
                            centerOffsetX_ += hikuval;
                            target_.centerOffsetX_ += hikuval;
                        }
                    }
                }
                // Stamina recovers while idle, or in the second half of a pull while recovery is
                // active. It recovers every second frame normally and every frame with recovery,
                // by stamina / 100 with a minimum of 1, so a side at 100 gains 1 each time.
                if (state_ == STATE_NORMAL || (state_ == STATE_HIKU && frame_ > GetHikuMaxFrame() / 2 && kaihukuUp_ > 0))
                {
                    int freq = 2;
                    if (kaihukuUp_ > 0)
                    {
                        freq /= 2;
                    }
                    if ((frame_ % freq) == freq - 1)
                    {
                        int point = stamina_ / 100;
                        if (point < 1)
                        {
                            point = 1;
                        }
                        AddStamina(point);
                    }
                }

            }

            public int GetHikuMaxFrame()
            {
                // A pull lasts 30 frames, halved to 15 with speed-up unless power-up is also
                // active.
                int frame = 30;
                if (powerUp_ <= 0 && speedUp_ > 0)
                {
                    frame /= 2;
                }
                return frame;
            }

            public void ChangeState(int state)
            {
                state_ = state;
                // Starting a pull maps the idle cycle position into the new pull: a position in
                // the first two thirds is eased and halved, while one in the last third is eased
                // into the first third. Either way the side pays GetStaminaHiku and shows the last
                // balloon text.
                if (state_ == STATE_HIKU)
                {
                    if (type_ == TYPE_PLAYER)
                    {
                        AppData.GetInstance().PlaySe(57);
                    }
                    hikuCount_++;
                    int preframe = frame_;
                    int maxframe = GetHikuMaxFrame();
                    int maxframe2 = maxframe * 2 / 3;
                    int maxframe3 = maxframe * 1 / 3;
                    if (preframe % maxframe < maxframe2)
                    {
                        frame_ = Graph.Easing(0, maxframe2, maxframe2, preframe % maxframe, 80) / 2;
                    }
                    else
                    {
                        frame_ = Graph.Easing(0, maxframe3, maxframe3, preframe % maxframe - maxframe2, 80);
                    }
                    SubStamina(GetStaminaHiku());
                    fukidashi_ = new Balloon(FUKIDASHI_TEXT[FUKIDASHI_TEXT.Length - 1], -15972869);
                    fukidashiFrame_ = 30;
                    fukidashiOffY_ = -1;
                }
                else
                {
                    // Returning to idle restarts frame_ at 0.
                    frame_ = 0;
                }
                frameResident_ = 0;
            }

            #endregion

            #region Cost, value

            public int GetStaminaHiku()
            {
                // The pull cost is 5 percent of the limit with a minimum of 5; a limit of 100
                // gives 5.
                int temp_state = staminaLimit_ * 5 / 100;
                if (temp_state < 5)
                {
                    temp_state = 5;
                }
                return temp_state;
            }

            public int GetStaminaPercent()
            {
                // staminaLimit_ must be nonzero, and integer division rounds down: 7 of 40 gives
                // 17.
                return (stamina_ * 100 / staminaLimit_);
            }

            /// <summary>
            /// At or below 20 percent counts as low, which also makes the strain markers in
            /// MakeZSortMain blink faster.
            /// </summary>
            public bool IsLowStamina()
            {
                return (GetStaminaPercent() <= 20);
            }

            public void SubStamina(int sub)
            {
                // Keeps stamina between 0 and staminaLimit_, so overspending stops at 0.
                stamina_ = AppData.Clamp(stamina_ - sub, 0, staminaLimit_);
            }

            public void AddStamina(int add)
            {
                stamina_ = AppData.Clamp(stamina_ + add, 0, staminaLimit_);
            }
            
            /// <summary>
            /// Indices outside 0 to 3 yield 0, as they also do in GetSkillValue and GetSkillLimit.
            /// </summary>
            public int GetSkillCost(int index)
            {
                int cost = 0;
                if (index == SKILL_HUNBARU)
                {
                    cost = COST_HUNBARU;
                }
                if (index == SKILL_SPEEDUP)
                {
                    cost = COST_SPEEDUP;
                }
                if (index == SKILL_POWERUP)
                {
                    cost = COST_POWERUP;
                }
                if (index == SKILL_KAIHUKUUP)
                {
                    cost = COST_KAIHUKUUP;
                }
                return cost;
            }

            public int GetSkillValue(int index)
            {
                int value = 0;
                if (index == SKILL_HUNBARU)
                {
                    value = hunbaru_;
                }
                if (index == SKILL_SPEEDUP)
                {
                    value = speedUp_;
                }
                if (index == SKILL_POWERUP)
                {
                    value = powerUp_;
                }
                if (index == SKILL_KAIHUKUUP)
                {
                    value = kaihukuUp_;
                }
                return value;
            }

            public int GetSkillLimit(int index)
            {
                int limit = 0;
                if (index == SKILL_HUNBARU)
                {
                    limit = FRAME_HUNBARU;
                }
                if (index == SKILL_SPEEDUP)
                {
                    limit = FRAME_SPEEDUP;
                }
                if (index == SKILL_POWERUP)
                {
                    limit = FRAME_POWERUP;
                }
                if (index == SKILL_KAIHUKUUP)
                {
                    // Recovery duration scales with strength: 140 * 150 / 100 = 210 frames at
                    // strength 150, up to 280 at the cap of 200.
                    limit = FRAME_KAIHUKUUP * kaihukuUpKouka_ / 100;
                }
                return limit;
            }
            #endregion

            #region Skill

            /// <summary>
            /// Sets the chosen skill's countdown to its full limit, plays its sound and shows its
            /// balloon. Power-up also starts a pull through ChangeState, which charges the pull
            /// cost, then restarts that pull at frame 0. Recovery decrements kaihukuUpNokori_.
            /// </summary>
            public void SkillEnable(int index)
            {
                if (index == SKILL_HUNBARU)
                {
                    hunbaru_ = GetSkillLimit(SKILL_HUNBARU);
                    AppData.GetInstance().PlaySe(19);
                }
                if (index == SKILL_SPEEDUP)
                {
                    speedUp_ = GetSkillLimit(SKILL_SPEEDUP);
                    AppData.GetInstance().PlaySe(16);
                }
                if (index == SKILL_POWERUP)
                {
                    powerUp_ = GetSkillLimit(SKILL_POWERUP);
                    ChangeState(STATE_HIKU);
                    frame_ = 0;
                    AppData.GetInstance().PlaySe(56);
                }
                if (index == SKILL_KAIHUKUUP)
                {
                    kaihukuUp_ = GetSkillLimit(SKILL_KAIHUKUUP);
                    kaihukuUpNokori_--;
                    AppData.GetInstance().PlaySe(16);
                }
                fukidashi_ = new Balloon(FUKIDASHI_TEXT[index], -15972869);
                fukidashiFrame_ = 30;
                fukidashiOffY_ = -1;
            }

            #endregion
        }
        #endregion

        /// <summary>
        /// Frame-rate sampling state shared by CheckFpsBoost and InitFpsBoost.
        /// </summary>
        private long nextTime_;

        private int fpsCount_;

        private int skipFps_;

        private int fpsAveFocus_;

        /// <summary>
        /// Ring of the last five per-second update counts; zeros are left out of the average.
        /// </summary>
        private int[] fpsAve_ = new int[5];

        private bool frameSkip_;

        private int aveFps_;

        private int skipCount_;

        private int frameSkipCount_;

        /// <summary>
        /// Step counts per update, cycled by Update; starts as {1}.
        /// </summary>
        private int[] frameSkipList_ = new int[] { 1 };

        //--------------------------------------------------------------------
        internal Vector3D touchCameraSpeed_ = new Vector3D();

        internal Vector3D touchCameraDecimal_ = new Vector3D();

        internal FastVector touchCameraPoint_ = new FastVector();

        //--------------------------------------------------------------------
        public static int VIEW_W = 240;

        /// <summary>
        /// VIEW_W and VIEW_H are static, so every instance shares them. Update writes the unscaled
        /// view size, and the render methods temporarily swap in the scaled size.
        /// </summary>
        public static int VIEW_H = 240;

        //--------------------------------------------------------------------
        internal long updateMillis_;

        internal long updateTermMillis_;

        internal long drawMenuMillis_;

        internal long drawMillis_;

        internal long drawMillis2_;

        internal long zsortMillis_;

        internal long zsortMillis2_;

        internal long lastKeyTime_;

        internal long diffKeyTime_;

        private int riverFrame_;

        internal bool touchDragCamera_;

        internal bool touchBuildDrag_;

        /// <summary>
        /// State values double as row indices into softLabels_.
        /// </summary>
        public const int STATE_MAIN = 0;

        public const int STATE_FEED_IN = 1;

        public const int STATE_WIN = 2;

        public const int STATE_LOSE = 3;

        public const int STATE_DRAW = 4;

        public const int VIEW_X = 0;

        public const int VIEW_Y = 0;

        /// <summary>
        /// Command codes stored as the first element of each script_ entry.
        /// </summary>
        public const int SCR_EVENT = 0;

        public const int SCR_WAIT = 1;

        public const int SCR_SCENE = 2;

        public const int SCR_SPECIAL = 3;

        public const int PINCH_SACLE_PADDING = 40;

        public const int DLGID_TESTLIMIT = 100;

        /// <summary>
        /// Sets the feed-in sprite window (frames 30 to 89) and how long the start sprite shows at
        /// the beginning of MAIN.
        /// </summary>
        public const int FEED_IN_OUT_FRAME = 30;

        public const int FEED_IN_OUT_FRAME2 = 60;

        public const int FEED_IN_OUT_FRAME3 = 30;

        /// <summary>
        /// Height of the play band, which the layout centres vertically.
        /// </summary>
        public const int BACK_HEIGHT = 240;

        public const int SCALE_MIN_ZENTAI = 50;

        public const int SCALE_MAX_ZENTAI = 20;

        /// <summary>
        /// Starting values for scaleMin_ and scaleMax_.
        /// </summary>
        public const int SCALE_MIN_DEFFALT = 50;

        public const int SCALE_MAX_DEFFALT = 200;
    }
}
