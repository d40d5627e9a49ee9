/*
 * Runs a two-lane ball-pushing race between the player's team and an opponent's team, from a start
 * line to a goal line. Init derives both racers' stamina, power and skill strengths from the
 * tournament entry in data_, fills their animal lines, and links the two TamakorogashiObject
 * racers through target_. Update calls _update one or more times per frame, using a step pattern
 * tuned by measured FPS. _update advances both racers, runs the intro, racing and result phases,
 * and applies player input taken from select_. RenderGameScreen draws the track, gauges, timer and
 * z-sorted sprites built by MakeZSortMain into an offscreen image; _draw then scales that image to
 * the view and draws the skill menu and touch regions that write select_. Finish releases the
 * loaded resources and runs the entry's loss script or completion script, depending on the final
 * state.
 */
using kairo.unity.form;
using kairo.unity.graphics;
using main;
using System;
using game;
using data;
using java.lang;
using java.util;
using kairo.common.cfg;
using kairo.unity.graph;
using kairo.unity.io;
using kairo.unity.m3d4.util3d;
using kairo.unity.math;
using kairo.unity.surface;
using kairo.unity.ui;
using kairo.unity.util;

namespace form
{
	/// <summary>
	/// Holds form-level state: the phase, camera, zoom, script queue and frame-rate tuning. Each
	/// racer's own state lives in the nested TamakorogashiObject.
	/// </summary>
	public class TaikaiTamakorogashiForm : MyFormBase
	{
		/// <summary>
		/// Values of state_. SetStateSoftLabel indexes softLabels_ with them, so any added state
		/// needs a matching row there.
		/// </summary>
		public const int STATE_MAIN = 0;

		public const int STATE_FEED_IN = 1;

		public const int STATE_WIN = 2;

		public const int STATE_LOSE = 3;

		public const int STATE_DRAW = 4;

		public const int VIEW_X = 0;

		public const int VIEW_Y = 0;

		/// <summary>
		/// Command codes stored as the first element of each script_ entry by the AddCommand
		/// methods and read by Script.
		/// </summary>
		public const int SCR_EVENT = 0;

		public const int SCR_WAIT = 1;

		public const int SCR_SCENE = 2;

		public const int SCR_SPECIAL = 3;

		public const int PINCH_SACLE_PADDING = 40;

		/// <summary>
		/// Dialog id that Update checks on dialog_; when it matches, all forms are removed.
		/// </summary>
		public const int DLGID_TESTLIMIT = 100;

		public const int FEED_IN_OUT_FRAME = 30;

		public const int FEED_IN_OUT_FRAME2 = 60;

		public const int FEED_IN_OUT_FRAME3 = 30;

		public const int BACK_HEIGHT = 240;

		public const int SCALE_MIN_ZENTAI = 50;

		public const int SCALE_MAX_ZENTAI = 20;

		/// <summary>
		/// Match the initial values of scaleMin_ and scaleMax_, which bound scale_ in SetScale and
		/// Draw.
		/// </summary>
		public const int SCALE_MIN_DEFFALT = 50;

		public const int SCALE_MAX_DEFFALT = 200;

		/// <summary>
		/// One {left, right} pair per state, indexed by SetStateSoftLabel. For states 0 and 1 the
		/// left entry is replaced by the auto-mode label.
		/// </summary>
		private readonly static int[][] softLabels_ = new int[][]
		{
			new int[2],
			new int[2],
			new int[2],
			new int[2],
			new int[2]
		};

		private AppData apdat_;

		private Canvas canvas_;

		private FormManager formMan_;

		/// <summary>
		/// Current phase. Change it only through ChangeState, so that frame_, select_, dialog_ and
		/// the soft labels are reset together with it.
		/// </summary>
		public int state_;

		private SubForm dialog_;

		private SubForm menu_;

		/// <summary>
		/// Frames since the last ChangeState; the intro and result timings count on it. It wraps
		/// modulo int.MaxValue instead of overflowing.
		/// </summary>
		public int frame_;

		/// <summary>
		/// Camera position in game pixels. Drawing uses its negation as the offset, and
		/// SetCameraPosition clamps it.
		/// </summary>
		public int camX_;

		public int camY_;

		public int qCamX_;

		public int qCamY_;

		private int cursorPressCnt_;

		/// <summary>
		/// Last touched control, written through SetTouchValue for touch type 131072: 100 + i
		/// selects skill i, and 200 selects the push button. _update acts on it when FIRE is
		/// pulsed, and ChangeState resets it to 0.
		/// </summary>
		private int select_;

		/// <summary>
		/// Queue of int[] commands consumed from the front by Script. The first element is an SCR_
		/// code.
		/// </summary>
		public Vector script_;

		/// <summary>
		/// Effect list advanced by AppData.UpdateEffect in _update and drawn by DrawEffect in
		/// RenderGameScreen.
		/// </summary>
		public Vector effect_ = new Vector();

		public bool sceneMode_;

		public bool stop_;

		/// <summary>
		/// Progress markers shown by ToString and logged by Draw when drawing throws. Code paths
		/// that finish normally set both to -1.
		/// </summary>
		private int errFunc_;

		private int errLine_;

		public int result_;

		/// <summary>
		/// Zoom in percent. GetGameWidth returns the view width times 100 / scale_, so a 240-pixel
		/// view covers 240 game pixels at 100 and 480 at 50.
		/// </summary>
		public int scale_;

		public int pinchScaleValue_;

		/// <summary>
		/// Offscreen target that RenderGameScreen draws into and _draw scales onto the screen.
		/// Finish disposes it.
		/// </summary>
		private Offscreen offGameScreen_;

		/// <summary>
		/// While true, RenderGameScreen re-renders the offscreen statics. ResetOffscreen sets it
		/// and StaticRender clears it.
		/// </summary>
		private bool resetOffscreen_;

		/// <summary>
		/// Tournament entry describing this race. It must be assigned before Init runs, because
		/// Init reads it without checking for null.
		/// </summary>
		public TaikaiData data_;

		private TamakorogashiObject player_;

		private TamakorogashiObject enemy_;

		/// <summary>
		/// Both racers, player at index 0 and enemy at index 1. MakeZSortMain uses the index to
		/// place each racer's sprites in its own band of z-layers.
		/// </summary>
		private TamakorogashiObject[] objects_;

		/// <summary>
		/// Race timer in frames. It starts at 1999 and drops by one each racing frame, and
		/// RenderGameScreen shows secondFrame_ / 20 as two digits.
		/// </summary>
		private int secondFrame_;

		/// <summary>
		/// Track geometry set in Init: start 120, length 1920, so the goal is at 2040.
		/// </summary>
		private int startX_;

		private int goalX_;

		private int width_;

		/// <summary>
		/// Elapsed-millisecond measurements of update, z-sort and draw passes.
		/// </summary>
		internal long updateMillis_;

		internal long updateTermMillis_;

		internal long drawMenuMillis_;

		internal long drawMillis_;

		internal long drawMillis2_;

		internal long zsortMillis_;

		internal long zsortMillis2_;

		/// <summary>
		/// Set once per Update, on its first sub-step. diffKeyTime_ is the time since the previous
		/// Update, clamped to 0..1000 ms.
		/// </summary>
		internal long lastKeyTime_;

		internal long diffKeyTime_;

		private int riverFrame_;

		internal bool touchDragCamera_;

		internal bool touchBuildDrag_;

		internal Vector3D touchCameraSpeed_ = new Vector3D();

		internal Vector3D touchCameraDecimal_ = new Vector3D();

		internal FastVector touchCameraPoint_ = new FastVector();

		/// <summary>
		/// Array reused by GetScaleRange on every call. Callers must read it at once and must not
		/// keep it.
		/// </summary>
		private int[] getScaleRange_tmp = new int[2];

		private int scaleMin_ = 50;

		private int scaleMax_ = 200;

		/// <summary>
		/// Frame-rate sampling state used by CheckFpsBoost. fpsCount_ counts calls in the current
		/// second, fpsAve_ is a ring of the last five per-second counts, and frameSkipList_ is the
		/// cycle of sub-step counts Update draws from.
		/// </summary>
		private long nextTime_;

		private int fpsCount_;

		private int skipFps_;

		private int fpsAveFocus_;

		private int[] fpsAve_ = new int[5];

		private bool frameSkip_;

		private int aveFps_;

		private int skipCount_;

		private int frameSkipCount_;

		private int[] frameSkipList_ = new int[]
		{
			1
		};

		/// <summary>
		/// Game-area size that drawing code reads. RenderGameScreen and MakeZSortMain set it to the
		/// zoomed game size and restore it in finally, and Update resets it to the view size every
		/// frame.
		/// </summary>
		public static int VIEW_W = 240;

		public static int VIEW_H = 240;

		public TaikaiTamakorogashiForm() : base(8)
		{
			// Caches the AppData, Canvas and FormManager singletons used throughout the form.
			this.apdat_ = AppData.GetInstance();
			this.canvas_ = Canvas.GetInstance();
			this.formMan_ = FormManager.GetInstance();
		}

		public override string ToString()
		{
			return "TaikaiTamakorogashiForm:" + this.state_ + "," + this.errFunc_ + "," + this.errLine_;
		}

		/// <summary>
		/// Sets up resources, offscreen and menu, computes both racers' stats, builds their teams,
		/// and enters the intro state. Fields such as data_ must be ready before this runs.
		/// </summary>
		public override bool Init()
		{
			base.Init();
			this.canvas_.DecideKeyState();
			// Resources for this minigame. Finish disposes them and sets the field back to null.
			this.apdat_.resTaikai_ = new ResourceManager(null, null, null, null, null, null, null);
			this.apdat_.resTaikai_.Load(RecordStore.ReadRecord(1, 17), 3);
			this.scale_ = 100;
			this.pinchScaleValue_ = 120;
			// Only sets resetOffscreen_ so that the statics are drawn on the first render.
			this.InitOffscreen();
			this.menu_ = new SubForm(2, 5, 25);
			// goalX_ is still 0 here, so this clamp is provisional. The camera is set again at the
			// end of Init, once the track is known.
			this.SetCameraPosition(0, 0);
			// Starts in the intro state, which also sets the intro soft labels.
			this.ChangeState(1);
			this.script_ = new Vector();
			// Type 393216 is not 131072 after masking, so both calls go to the base class and
			// write back the base's current value.
			this.SetTouchValue(393216, this.GetTouchValue(393216, 0));
			TaikaiTamakorogashiForm.VIEW_W = this.view_.GetGameWidth();
			TaikaiTamakorogashiForm.VIEW_H = this.view_.GetGameHeight();
			// RenderGameScreen draws each frame, StaticRender redraws the statics when reset, and
			// GameScreenLayout sizes the image.
			this.offGameScreen_ = Offscreen.CreateOffscreen(new Offscreen.RenderMethod(this.RenderGameScreen), new Offscreen.RenderMethod(this.StaticRender), new Offscreen.GetLayoutMethod(this.GameScreenLayout), 0);
			this.apdat_.UpdateSoftMenuNew();
			int power;
			int stamina;
			int speedUpKouka;
			int kaihukuKouka;
			int baseParam0;
			int enemyStamina;
			int enemySpeedUpKouka;
			int enemyKaihukuKouka;
			// With Check(4) true, the player's power and stamina equal the base parameters. The
			// rates below then come out at 100, and both racers get equal stats.
			if (this.data_.Check(4))
			{
				power = this.data_.GetParam(this.data_.GetParamIndex0());
				stamina = this.data_.GetParam(this.data_.GetParamIndex1());
				speedUpKouka = 100;
				kaihukuKouka = 100;
				baseParam0 = this.data_.GetParam(this.data_.GetParamIndex0());
				enemyStamina = this.data_.GetParam(this.data_.GetParamIndex1());
				enemySpeedUpKouka = 100;
				enemyKaihukuKouka = 100;
			}
			else
			{
				// The base parameters serve as divisors for the player's values. A zero would make
				// the integer divisions below throw.
				baseParam0 = this.data_.GetParam(this.data_.GetParamIndex0());
				enemyStamina = this.data_.GetParam(this.data_.GetParamIndex1());
				enemySpeedUpKouka = 100;
				enemyKaihukuKouka = 100;
				power = this.data_.GetTaisyouHatakeParam(0);
				stamina = this.data_.GetTaisyouHatakeParam(1);
				// The skill strengths are percentages of the base parameters. A skill value of 150
				// against a base of 100 gives 150, which GetSkillLimit later uses to stretch that
				// skill's duration.
				speedUpKouka = 100 * this.data_.GetSkillHatakeParam(0) / baseParam0;
				kaihukuKouka = 100 * this.data_.GetSkillHatakeParam(1) / enemyStamina;
			}
			// Player power is rescaled onto a base of 300 and clamped to 210..450. For example,
			// 120 against a base of 100 gives a rate of 120 and a power of 360.
			int basePower = 300;
			int powerRate = power * 100 / baseParam0;
			power = basePower * powerRate / 100;
			if (power < basePower * 70 / 100)
			{
				power = basePower * 70 / 100;
			}
			if (power > basePower * 150 / 100)
			{
				power = basePower * 150 / 100;
			}
			// Stamina ratio, clamped to 50..150, which adjusts only the enemy's stamina.
			int staminaRate = stamina * 100 / enemyStamina;
			if (staminaRate < 50)
			{
				staminaRate = 50;
			}
			if (staminaRate > 150)
			{
				staminaRate = 150;
			}
			// The player always starts with 100 stamina. The enemy's 100 is then reduced or raised
			// by the stamina ratio, with the branch chosen by powerRate.
			int baseStamina = 100;
			stamina = baseStamina;
			enemyStamina = stamina;
			// For example, powerRate 120 with staminaRate 130 gives the enemy 100 - 30 = 70.
			// powerRate 80 with staminaRate 60 gives 100 + 40 = 140. With powerRate exactly 100,
			// the enemy keeps 100.
			if (powerRate > 100)
			{
				enemyStamina -= enemyStamina * (staminaRate - 100) / 100;
			}
			else if (powerRate < 100)
			{
				enemyStamina += enemyStamina * (100 - staminaRate) / 100;
			}
			// The enemy's skill strengths are reset to 100 whichever branch ran above.
			enemySpeedUpKouka = 100;
			enemyKaihukuKouka = 100;
			this.startX_ = 120;
			this.width_ = 1920;
			this.goalX_ = this.startX_ + this.width_;
			// The player runs with the scaled power, while the enemy always uses the unscaled base
			// of 300.
			this.player_ = new TamakorogashiObject(0, this.startX_, this.width_, stamina, power, speedUpKouka, kaihukuKouka);
			this.enemy_ = new TamakorogashiObject(1, this.startX_, this.width_, enemyStamina, basePower, enemySpeedUpKouka, enemyKaihukuKouka);
			this.player_.human_ = this.apdat_.GetFirstResident();
			if (this.data_.Check(4))
			{
				// Equal-stats race: each side gets 20 animals with character ids of 300 plus
				// AppData.Random(10).
				for (int i = 0; i < 20; i++)
				{
					int characterId = 300 + AppData.Random(10);
					Human human = new Human(2, characterId);
					this.player_.animals_.AddElement(human);
				}
				for (int j = 0; j < 20; j++)
				{
					int characterId2 = 300 + AppData.Random(10);
					Human human2 = new Human(2, characterId2);
					this.enemy_.animals_.AddElement(human2);
				}
			}
			else
			{
				// Gathers the player's type-2 residents that lack flag bit 32. Each one after the
				// first is inserted at a random position, which shuffles the list.
				Vector<Human> candidates = new Vector<Human>();
				for (int k = 0; k < this.apdat_.humans_.Size(); k++)
				{
					Human resident = this.apdat_.humans_.ElementAt(k);
					if (resident.type_ == 2)
					{
						if (!BitUtil.Check(resident.flag_, 32))
						{
							if (candidates.Size() == 0)
							{
								candidates.AddElement(resident);
							}
							else
							{
								candidates.InsertElementAt(resident, AppData.Random(candidates.Size()));
							}
						}
					}
				}
				// Copies at most 30 candidates into the player's team as new Human objects made
				// from each candidate's character index.
				for (int l = 0; l < candidates.Size() && this.player_.animals_.Size() < 30; l++)
				{
					Human candidate = candidates.ElementAt(l);
					Human animal = new Human(2, candidate.characterIndex_);
					this.player_.animals_.AddElement(animal);
				}
				// The lead animal's character offY_ positions the rider in MakeZSortMain. If the
				// lead's character has flag 32, the first later candidate without it takes slot 0.
				// Here the resident object itself goes in, not a new Human.
				Human first = this.player_.animals_.FirstElement();
				if (first.GetCharacter().Check(32))
				{
					for (int m = 1; m < candidates.Size(); m++)
					{
						Human replacement = candidates.ElementAt(m);
						if (!replacement.GetCharacter().Check(32))
						{
							this.player_.animals_.RemoveElementAt(0);
							this.player_.animals_.InsertElementAt(replacement, 0);
							break;
						}
					}
				}
				// Default enemy pool: characters of hatakeData_ entries that are non-null, in
				// state 1 and of type 2.
				Vector<data.Character> enemyCharacters = new Vector<data.Character>();
				for (int n = 0; n < this.apdat_.hatakeData_.Length; n++)
				{
					if (this.apdat_.hatakeData_[n] != null)
					{
						if (this.apdat_.hatakeData_[n].state_ == 1)
						{
							if (this.apdat_.hatakeData_[n].type_ == 2)
							{
								enemyCharacters.AddElement(this.apdat_.hatakeData_[n].GetCharacter());
							}
						}
					}
				}
				// When the entry lists its own animal ids, they replace the default pool
				// completely.
				if (this.data_.animals_.Length > 0)
				{
					enemyCharacters.RemoveAllElements();
					for (int index = 0; index < this.data_.animals_.Length; index++)
					{
						enemyCharacters.AddElement(this.apdat_.characters_[this.data_.animals_[index]]);
					}
				}
				// The enemy gets level × 4 animals, each drawn at random from the pool, so repeats
				// are allowed.
				int enemyCount = this.data_.level_ * 4;
				for (int count = 0; count < enemyCount; count++)
				{
					data.Character character = enemyCharacters.ElementAt(AppData.Random(enemyCharacters.Size()));
					Human enemyAnimal = new Human(2, character.id_);
					this.enemy_.animals_.AddElement(enemyAnimal);
				}
			}
			// The opponent's rider is a random found customer, or id 100 when none are found.
			// data_.chara_ overrides both unless it is -1.
			Vector<data.Character> findCustomerList = this.apdat_.GetFindCustomerList();
			int enemyCharaId = 100;
			if (findCustomerList.Size() > 0)
			{
				data.Character customer = findCustomerList.ElementAt(AppData.Random(findCustomerList.Size()));
				enemyCharaId = customer.id_;
			}
			if (this.data_.chara_ != -1)
			{
				enemyCharaId = this.data_.chara_;
			}
			this.enemy_.human_ = new Human(1, enemyCharaId);
			// Each racer's target_ is the other racer. Attacks damage the target, and the AI stops
			// acting once the target reaches the goal.
			this.player_.target_ = this.enemy_;
			this.enemy_.target_ = this.player_;
			this.objects_ = new TamakorogashiObject[2];
			this.objects_[0] = this.player_;
			this.objects_[1] = this.enemy_;
			this.secondFrame_ = 1999;
			// Puts the player 120 game pixels from the left edge of the view.
			this.SetCameraPosition((int)this.player_.x_ - 120, 0);
			return true;
		}

		/// <summary>
		/// One racer: ball position, stamina, push power, skill timers and its animal line. Update
		/// advances it one frame and, in auto mode, chooses actions for it.
		/// </summary>
		private class TamakorogashiObject
		{
			/// <summary>
			/// Labels by skill index (0 body blow, 1 speed-up, 2 recovery): SKILL_TEXT on idle menu
			/// boxes, SKILL_TEXT2 on active ones, FUKIDASHI_TEXT in the speech balloon. Muchi uses
			/// the last balloon entry.
			/// </summary>
			public static readonly string[] SKILL_TEXT = new string[]
			{
				"体当たり",
				"ﾆﾝｼﾞﾝﾊﾟﾜｰ",
				"ﾌﾙｰﾂﾊﾟﾜｰ"
			};

			public static readonly string[] SKILL_TEXT2 = new string[]
			{
				"体当たり",
				"ダッシュ!!",
				"体力回復!!"
			};

			public static readonly string[] FUKIDASHI_TEXT = new string[]
			{
				"体当たり!!",
				"ダッシュ!!",
				"ペチッ!!"
			};

			/// <summary>
			/// Team drawn behind the ball in two staggered rows, with positions from GetX and GetY
			/// by index.
			/// </summary>
			public Vector<Human> animals_;

			public Human human_;

			/// <summary>
			/// Ball position along the track. The race ends when it reaches goalX_, which is
			/// startX_ plus the track width.
			/// </summary>
			public float x_;

			public float startX_;

			public float goalX_;

			public int type_;

			/// <summary>
			/// 0 means waiting and 1 means running. Only running racers move, drain stamina and
			/// make decisions.
			/// </summary>
			public int state_;

			/// <summary>
			/// Frames since ChangeState. GetSpeed eases speed on it, so raising it (Muchi) speeds
			/// the racer up and cutting it (a body blow) slows it down.
			/// </summary>
			public int frame_;

			public int frameResident_;

			/// <summary>
			/// Current stamina, kept within 0..staminaLimit_ by SubStamina and AddStamina. Recovery
			/// in Update caps it at the limit.
			/// </summary>
			public int stamina_;

			public int staminaLimit_;

			/// <summary>
			/// Push power. bonusPower_ is a temporary extra added by Muchi and cleared once
			/// bonusPowerFrame_ counts down to 0.
			/// </summary>
			public int power_;

			public int bonusPower_;

			public int bonusPowerFrame_;

			/// <summary>
			/// Remaining active frames of the body blow, speed-up and recovery skills, each counted
			/// down in Update.
			/// </summary>
			public int taiatari_;

			public int speedUp_;

			public int kaihuku_;

			public TamakorogashiObject target_;

			public Balloon fukidashi_;

			public int fukidashiFrame_;

			public int fukidashiOffY_;

			/// <summary>
			/// Size of the last hit taken. damageFrame_ counts up to 40 and then clears it, and
			/// _update spawns the hit effect when damageFrame_ reaches 1.
			/// </summary>
			public int damage_;

			public int damageFrame_;

			/// <summary>
			/// Bounce of the ball sprite: tamaOffY_ is -1 on one frame of each tamaFrame_ cycle,
			/// otherwise 0.
			/// </summary>
			public int tamaOffY_;

			public int tamaFrame_;

			/// <summary>
			/// Remaining uses of speed-up and recovery. Both start at 1, and SkillEnable decrements
			/// them.
			/// </summary>
			public int speedUpNokori_;

			public int kaihukuNokori_;

			/// <summary>
			/// Percent multipliers that GetSkillLimit applies to the speed-up and recovery
			/// durations.
			/// </summary>
			public int speedUpKouka_;

			public int kaihukuKouka_;

			/// <summary>
			/// Dust puffs stored as {age, x, y}. Each is dropped once its age reaches the frame
			/// count of animation 20.
			/// </summary>
			public Vector<int[]> tsuchikemuri_;

			public const int MAX_SPEEDUP_NUM = 1;

			public const int MAX_KAIHUKUUP_NUM = 1;

			public const int TYPE_PLAYER = 0;

			public const int TYPE_ENEMY = 1;

			public const int STATE_WAIT = 0;

			public const int STATE_NORMAL = 1;

			/// <summary>
			/// The FRAME_ and COST_ values match the literals used in GetSkillLimit and
			/// GetSkillCost.
			/// </summary>
			public const int TSUNAHIKI_FRAME_DEFAULT = 30;

			public const int SKILL_TAIATARI = 0;

			public const int SKILL_SPEEDUP = 1;

			public const int SKILL_KAIHUKU = 2;

			public const int SKILL_END = 3;

			public const int FRAME_TAIATARI = 6;

			public const int FRAME_SPEEDUP = 100;

			public const int FRAME_KAIHUKU = 20;

			public const int COST_TAIATARI = 8;

			public const int COST_SPEEDUP = 1;

			public const int COST_KAIHUKU = 1;

			/// <summary>
			/// Spacing of the animal line: GetX steps 10 pixels per index, and GetY alternates rows
			/// 8 pixels apart.
			/// </summary>
			public const int SPAN_X = 10;

			public const int SPAN_Y = 8;

			/// <summary>
			/// Both x_ and startX_ start at x. One use each of speed-up and recovery is granted.
			/// </summary>
			public TamakorogashiObject(int type, int x, int width, int stamina, int power, int speedup_kouka, int kaihuku_kouka)
			{
				this.animals_ = new Vector<Human>();
				this.type_ = type;
				this.x_ = x;
				this.startX_ = x;
				this.goalX_ = this.x_ + width;
				this.stamina_ = stamina;
				this.staminaLimit_ = stamina;
				this.power_ = power;
				this.speedUpKouka_ = speedup_kouka;
				this.kaihukuKouka_ = kaihuku_kouka;
				this.tsuchikemuri_ = new Vector<int[]>();
				this.speedUpNokori_ = 1;
				this.kaihukuNokori_ = 1;
			}

			/// <summary>
			/// Animation set for the animals: 17 while waiting, 1 while running.
			/// </summary>
			public int GetAnimalSeb()
			{
				int offset = 0;
				if (this.state_ == 0)
				{
					offset = 16;
				}
				return offset + 1;
			}

			public int GetResidentSeb()
			{
				int seb = 228;
				return seb;
			}

			public int GetResidentFrame()
			{
				return this.frameResident_;
			}

			/// <summary>
			/// Per-frame step. It counts down the timers, applies recovery and damage display, ages
			/// the dust, moves the ball while running, then runs the AI when auto applies.
			/// </summary>
			public void Update()
			{
				if (this.taiatari_ > 0)
				{
					this.taiatari_--;
				}
				if (this.speedUp_ > 0)
				{
					this.speedUp_--;
				}
				if (this.fukidashiFrame_ > 0)
				{
					this.fukidashiFrame_--;
				}
				if (this.fukidashiOffY_ != 0)
				{
					this.fukidashiOffY_ = 0;
				}
				// Wraps to 0 one step before int.MaxValue, so the increment never overflows.
				this.frameResident_ = (this.frameResident_ + 1) % 2147483647;
				if (this.bonusPowerFrame_ > 0)
				{
					this.bonusPowerFrame_--;
				}
				// Once the boost timer is 0, the bonus is cleared, including on frames where no
				// boost was ever given.
				if (this.bonusPowerFrame_ == 0)
				{
					this.bonusPower_ = 0;
				}
				// Recovery restores 5% of the limit per active frame. With a limit of 100 and the
				// default 20 frames, it can add up to 100.
				if (this.kaihuku_ > 0)
				{
					int recover = this.staminaLimit_ * 5 / 100;
					this.stamina_ = AppData.ClampMax(this.stamina_ + recover, this.staminaLimit_);
					this.kaihuku_--;
				}
				if (this.damage_ > 0)
				{
					this.damageFrame_++;
					if (this.damageFrame_ >= 40)
					{
						this.damageFrame_ = 0;
						this.damage_ = 0;
					}
				}
				// Iterates backward so that RemoveElementAt does not skip the next puff.
				for (int i = this.tsuchikemuri_.Size() - 1; i >= 0; i--)
				{
					int[] smoke = this.tsuchikemuri_.ElementAt(i);
					smoke[0]++;
					if (smoke[0] >= AppData.GetInstance().resTaikai_.seb[20].GetMaxFrame())
					{
						this.tsuchikemuri_.RemoveElementAt(i);
					}
				}
				if (this.state_ == 0)
				{
					this.frame_ = (this.frame_ + 1) % 2147483647;
				}
				else if (this.state_ == 1)
				{
					this.frame_ = (this.frame_ + 1) % 2147483647;
					// Running drains 1 stamina every 6 frames, or every 10 frames while speed-up
					// is active.
					if (this.speedUp_ > 0)
					{
						if (this.frame_ % 10 == 0)
						{
							this.SubStamina(1);
						}
					}
					else if (this.frame_ % 6 == 0)
					{
						this.SubStamina(1);
					}
					float speed = this.GetSpeed();
					this.x_ += speed;
					// Current speed as a percentage of the cap. Under 33 gives a puff every 9
					// frames, under 66 every 6, otherwise every 3.
					float speedRate = this.GetSpeed() * 100f / this.GetSpeedMax();
					int span = 0;
					if (speedRate < 33f)
					{
						span = 9;
					}
					else if (speedRate < 66f)
					{
						span = 6;
					}
					else
					{
						span = 3;
					}
					if (span > 0 && this.frame_ % span == span - 1)
					{
						if (this.type_ == 0)
						{
							this.tsuchikemuri_.AddElement(new int[]
							{
								0,
								this.GetX(1) + 16,
								this.GetY(1)
							});
						}
						else
						{
							this.tsuchikemuri_.AddElement(new int[]
							{
								0,
								this.GetX(1) + 16,
								this.GetY(1)
							});
						}
					}
					this.tamaOffY_ = 0;
					// span is 3, 6 or 9 here, so the modulo is never by zero.
					this.tamaFrame_ = (this.tamaFrame_ + 1) % span;
					if (this.tamaFrame_ == 1)
					{
						this.tamaOffY_ = -1;
					}
				}
				// The enemy always uses the AI. The player uses it only when save_.ints[48] is
				// non-zero, the auto setting toggled by soft labels 39 and 40.
				bool auto = true;
				if (this.type_ == 0)
				{
					if (AppData.GetInstance().save_.ints[48] == 0)
					{
						auto = false;
					}
				}
				if (auto)
				{
					if (this.state_ == 1)
					{
						// The AI acts only while neither racer has reached the goal.
						if (this.x_ < (float)this.goalX_)
						{
							if (this.target_.x_ < (float)this.goalX_)
							{
								float distance = (float)this.goalX_ - this.startX_;
								float progress = this.x_ - this.startX_;
								float progressPercent = progress * 100f / distance;
								// Push decision, rolled every 20 frames against chance: 50, or 20
								// during speed-up, or 0 during a body blow. Without a body blow
								// active, progress of 70, 80 and 90 percent raises it to 65, 85
								// and 100.
								if (this.stamina_ >= this.GetStaminaMuchi())
								{
									int interval = 20;
									int chance = 50;
									if (this.speedUp_ > 0)
									{
										chance = 20;
									}
									if (this.taiatari_ > 0)
									{
										chance = 0;
									}
									if (this.taiatari_ <= 0)
									{
										if (progressPercent >= 70f)
										{
											chance = 65;
										}
										if (progressPercent >= 80f)
										{
											chance = 85;
										}
										if (progressPercent >= 90f)
										{
											chance = 100;
										}
									}
									if (this.frame_ % interval == 0)
									{
										if (AppData.Random(100) < chance)
										{
											this.Muchi();
										}
									}
								}
								// Skills start after the first 20 pixels. Below 25% stamina with a
								// recovery left, recovery fires at once. Otherwise a 3-in-200 roll
								// picks a skill; the player's auto mode picks only from skills 0
								// and 1.
								if (this.x_ >= this.startX_ + 20f)
								{
									int skillChance = 3;
									if (this.GetStaminaPercent() < 25 && this.kaihukuNokori_ > 0)
									{
										this.SkillEnable(2);
									}
									else if (AppData.Random(200) < skillChance)
									{
										int skill = AppData.Random(3);
										if (this.type_ == 0)
										{
											skill = AppData.Random(2);
										}
										if (skill == 0)
										{
											// The body blow cost is a percentage figure compared
											// with GetStaminaPercent, but it is subtracted as raw
											// stamina points.
											if (this.GetSkillCost(skill) < this.GetStaminaPercent())
											{
												this.SubStamina(this.GetSkillCost(skill));
												this.SkillEnable(skill);
											}
										}
										else if (skill == 1)
										{
											if (this.speedUpNokori_ > 0)
											{
												this.SkillEnable(skill);
											}
										}
										else if (skill == 2)
										{
											if (this.kaihukuNokori_ > 0)
											{
												bool useKaihuku = true;
												// Recovery chosen by the random roll is used only at
												// or below 25% stamina.
												if (this.GetStaminaPercent() > 25)
												{
													useKaihuku = false;
												}
												if (useKaihuku)
												{
													this.SkillEnable(skill);
												}
											}
										}
									}
								}
							}
						}
					}
				}
			}

			/// <summary>
			/// Returns 0 unless running. Otherwise Graph.Easing runs from 0 to GetSpeedMax() over
			/// 60 frames of frame_, with -50 as the last argument, or 0 during speed-up.
			/// </summary>
			public float GetSpeed()
			{
				if (this.state_ != 1)
				{
					return 0f;
				}
				int start = -50;
				if (this.speedUp_ > 0)
				{
					start = 0;
				}
				return Graph.Easing(0f, this.GetSpeedMax(), 60f, this.frame_, start);
			}

			/// <summary>
			/// Row y for animal index. Base 86, odd indices 8 lower, and the enemy lane 32 higher.
			/// For the first three frames of a body blow, the lane shifts 12 pixels toward the
			/// other lane; player index 3 normally sits at 94.
			/// </summary>
			public int GetY(int index)
			{
				int y = 86 + index % 2 * 8;
				if (this.type_ == 1)
				{
					y -= 32;
				}
				if (this.taiatari_ > 0)
				{
					int elapsed = 6 - this.taiatari_;
					if (elapsed < 3)
					{
						if (this.type_ == 1)
						{
							y += 12;
						}
						else
						{
							y -= 12;
						}
					}
				}
				return y;
			}

			/// <summary>
			/// Animal x trails the ball by 10 pixels per index. The enemy is offset by 16, and
			/// during the first frames of a body blow it lunges 6 pixels (+6 for the player, -6 for
			/// the enemy).
			/// </summary>
			public int GetX(int index)
			{
				int x = (int)this.x_ - 10 * index;
				if (this.type_ == 1)
				{
					x += 16;
				}
				if (this.taiatari_ > 0)
				{
					int elapsed = 6 - this.taiatari_;
					if (elapsed < 3)
					{
						if (this.type_ == 1)
						{
							x -= 6;
						}
						else
						{
							x += 6;
						}
					}
				}
				return x;
			}

			/// <summary>
			/// Animation frame, paced by speed while running: frame_ / 2 when slow, frame_ at mid
			/// speed, frame_ × 2 when fast. With frame_ 10 and 8 frames, that gives 5, 2 and 4.
			/// </summary>
			public int GetDrawFrame()
			{
				AppData instance = AppData.GetInstance();
				int animalSeb = this.GetAnimalSeb();
				int result = this.frame_ % instance.resBodyAnimal_.seb[animalSeb].GetMaxFrame();
				if (this.state_ == 1)
				{
					float speedRate = this.GetSpeed() * 100f / this.GetSpeedMax();
					if (speedRate < 33f)
					{
						result = this.frame_ / 2 % instance.resBodyAnimal_.seb[animalSeb].GetMaxFrame();
					}
					else if (speedRate < 66f)
					{
						result = this.frame_ * 1 % instance.resBodyAnimal_.seb[animalSeb].GetMaxFrame();
					}
					else
					{
						result = this.frame_ * 2 % instance.resBodyAnimal_.seb[animalSeb].GetMaxFrame();
					}
				}
				return result;
			}

			/// <summary>
			/// Push: adds 20 + Random2(6) percent of power as a bonus. A total above two thirds of
			/// power becomes full power; with power 300, a bonus reaching 210 jumps to 300. It also
			/// lasts 15 + Random2(6) frames and advances the speed ramp 8 frames.
			/// </summary>
			public void Muchi()
			{
				int rate = 20 + AppData.Random2(6);
				this.bonusPower_ += this.power_ * rate / 100;
				if (this.bonusPower_ > this.power_ * 2 / 3)
				{
					this.bonusPower_ = this.power_;
				}
				this.bonusPowerFrame_ = 15 + AppData.Random2(6);
				this.frame_ += 8;
				this.SubStamina(this.GetStaminaMuchi());
				this.tamaFrame_ = 0;
				// Only the player's pushes play a sound effect.
				this.fukidashi_ = new Balloon(FUKIDASHI_TEXT[FUKIDASHI_TEXT.Length - 1], -15972869);
				this.fukidashiFrame_ = 10;
				this.fukidashiOffY_ = -1;
				if (this.type_ == 0)
				{
					AppData.GetInstance().PlaySe(0);
				}
			}

			/// <summary>
			/// The speed cap is (power + bonus + speed-up bonus) / 100, so power 300 gives 3.0.
			/// Speed-up returns the cap directly. Otherwise Graph.Easing is positioned by stamina_
			/// against staminaLimit_, starting from power/100 during a boost or from two thirds of
			/// the cap, so the cap depends on remaining stamina.
			/// </summary>
			public float GetSpeedMax()
			{
				float speedUpBonus = 0f;
				if (this.speedUp_ > 0)
				{
					speedUpBonus = this.power_ * 20 / 100;
				}
				float bonus = this.bonusPower_;
				float max = (float)(this.power_ + bonus + speedUpBonus) / 100f;
				if (this.speedUp_ > 0)
				{
					return max;
				}
				if (this.bonusPowerFrame_ > 0)
				{
					return Graph.Easing(this.power_ / 100, max, this.staminaLimit_, this.stamina_, 0f);
				}
				return Graph.Easing(max * 2f / 3f, max, this.staminaLimit_, this.stamina_, 0f);
			}

			/// <summary>
			/// Resetting frame_ restarts the speed ramp in GetSpeed.
			/// </summary>
			public void ChangeState(int state)
			{
				this.state_ = state;
				this.frame_ = 0;
				this.frameResident_ = 0;
			}

			/// <summary>
			/// A push costs 2% of the stamina limit, and never less than 2. A limit of 100 gives 2;
			/// a limit of 150 gives 3.
			/// </summary>
			public int GetStaminaMuchi()
			{
				int cost = this.staminaLimit_ * 2 / 100;
				if (cost < 2)
				{
					cost = 2;
				}
				return cost;
			}

			/// <summary>
			/// Integer percentage. The limit is 100 for the player and 50..150 for the enemy after
			/// Init's clamps, so the divisor is never zero.
			/// </summary>
			public int GetStaminaPercent()
			{
				return this.stamina_ * 100 / this.staminaLimit_;
			}

			public bool IsLowStamina()
			{
				return this.GetStaminaPercent() <= 20;
			}

			public void SubStamina(int sub)
			{
				this.stamina_ = AppData.Clamp(this.stamina_ - sub, 0, this.staminaLimit_);
			}

			public void AddStamina(int add)
			{
				this.stamina_ = AppData.Clamp(this.stamina_ + add, 0, this.staminaLimit_);
			}

			/// <summary>
			/// Costs by skill index; unknown indices cost 0. Callers compare the cost with the
			/// stamina percentage but subtract it as stamina points.
			/// </summary>
			public int GetSkillCost(int index)
			{
				int cost = 0;
				if (index == 0)
				{
					cost = 8;
				}
				if (index == 1)
				{
					cost = 1;
				}
				if (index == 2)
				{
					cost = 1;
				}
				return cost;
			}

			/// <summary>
			/// Remaining active frames of the skill, which _draw shows as a gauge against
			/// GetSkillLimit.
			/// </summary>
			public int GetSkillValue(int index)
			{
				int value = 0;
				if (index == 0)
				{
					value = this.taiatari_;
				}
				if (index == 1)
				{
					value = this.speedUp_;
				}
				if (index == 2)
				{
					value = this.kaihuku_;
				}
				return value;
			}

			/// <summary>
			/// Active duration by skill. Body blow is 6 frames, speed-up 100 and recovery 20, both
			/// scaled by their percent multipliers; a multiplier of 150 gives 150 and 30.
			/// </summary>
			public int GetSkillLimit(int index)
			{
				int limit = 0;
				if (index == 0)
				{
					limit = 6;
				}
				if (index == 1)
				{
					limit = 100 * this.speedUpKouka_ / 100;
				}
				if (index == 2)
				{
					limit = 20 * this.kaihukuKouka_ / 100;
				}
				return limit;
			}

			/// <summary>
			/// Starts a skill and shows its balloon for 30 frames. It checks no remaining-use
			/// counter or cost itself; callers do that.
			/// </summary>
			public void SkillEnable(int index)
			{
				if (index == 0)
				{
					this.taiatari_ = this.GetSkillLimit(0);
					// The target loses 8 + Random2(4) percent of its stamina limit. Its speed ramp
					// is cut to 80% of frame_ capped at 60, so at most 48, which slows it.
					int rate = 8 + AppData.Random2(4);
					int damage = this.target_.staminaLimit_ * rate / 100;
					this.target_.damage_ = damage;
					this.target_.damageFrame_ = 0;
					this.target_.SubStamina(damage);
					this.target_.frame_ = AppData.ClampMax(this.target_.frame_, 60) * 8 / 10;
					this.target_.tamaFrame_ = 0;
					if (this.type_ == 0)
					{
						AppData.GetInstance().PlaySe(25);
					}
					else
					{
						AppData.GetInstance().PlaySe(24);
					}
				}
				if (index == 1)
				{
					this.speedUp_ = this.GetSkillLimit(1);
					this.speedUpNokori_--;
					AppData.GetInstance().PlaySe(6);
				}
				if (index == 2)
				{
					this.kaihuku_ = this.GetSkillLimit(2);
					this.kaihukuNokori_--;
					AppData.GetInstance().PlaySe(16);
				}
				this.fukidashi_ = new Balloon(FUKIDASHI_TEXT[index], -15972869);
				this.fukidashiFrame_ = 30;
				this.fukidashiOffY_ = -1;
			}
		}

		/// <summary>
		/// Visible game area at the current zoom, for example 240 × 100 / 200 = 120 at scale 200.
		/// </summary>
		public int GetGameWidth()
		{
			return this.view_.GetGameWidth() * 100 / this.scale_;
		}

		public int GetGameHeight()
		{
			return this.view_.GetGameHeight() * 100 / this.scale_;
		}

		public int GetViewOffsetX()
		{
			return 0 - this.camX_;
		}

		public int GetViewOffsetY()
		{
			return 0 - this.camY_;
		}

		/// <summary>
		/// Offscreen size large enough for the game area at scale 60, plus one pixel; a 240-pixel
		/// view gives 401.
		/// </summary>
		public void GameScreenLayout(out int width, out int height, out Image.Format format, out Image.Filter filterMode)
		{
			width = this.view_.GetGameWidth() * 100 / 60 + 1;
			height = this.view_.GetGameHeight() * 100 / 60 + 1;
			format = Image.Format.RGB565;
			filterMode = Image.Filter.NEAREST;
		}

		/// <summary>
		/// Clears z-sort list 1 through UpdateOffscreen, draws list 1, and clears the reset flag so
		/// that statics are not re-rendered until ResetOffscreen.
		/// </summary>
		public bool StaticRender(Graphics g, Offscreen offscreen)
		{
			this.UpdateOffscreen();
			this.apdat_.DrawZSortObjects(g, 1, int.MaxValue);
			this.resetOffscreen_ = false;
			return true;
		}

		/// <summary>
		/// Draws the whole game scene into the offscreen. VIEW_W and VIEW_H hold the zoomed game
		/// size for the duration and are restored in finally. Exceptions are logged and not
		/// rethrown.
		/// </summary>
		public bool RenderGameScreen(Graphics g, Offscreen offscreen)
		{
			long startTime = JSystem.CurrentTimeMillis();
			int viewW = TaikaiTamakorogashiForm.VIEW_W;
			int viewH = TaikaiTamakorogashiForm.VIEW_H;
			int offsetX = 0 - this.camX_;
			int offsetY = 0 - this.camY_;
			MeshManager meshManager = g.GetMeshManager();
			try
			{
				TaikaiTamakorogashiForm.VIEW_W = this.GetGameWidth();
				TaikaiTamakorogashiForm.VIEW_H = this.GetGameHeight();
				g.SetColor(Graphics.GetColorOfRGB(185, 240, 255));
				g.FillRect(0f, 0f, this.GetGameWidth(), this.GetGameHeight());
				offscreen.SetStaticsTransform(offsetX, offsetY, 0, 1f, 1f);
				g.SetCameraDepth(0);
				// Static layers are re-rendered only after a ResetOffscreen, such as a zoom
				// change.
				if (this.resetOffscreen_)
				{
					offscreen.RenderStatics();
				}
				this.errLine_ = 100;
				// In portrait, the top piece of animation 30 is drawn. If the view is taller than
				// both pieces, the lower piece is stretched to fill the rest; otherwise it is
				// drawn at its natural size.
				if (TaikaiTamakorogashiForm.VIEW_W < TaikaiTamakorogashiForm.VIEW_H)
				{
					this.apdat_.resTaikai_.seb[30].DrawFrame(g, TaikaiTamakorogashiForm.VIEW_W / 2, 0f, this.apdat_.resTaikai_.img, 0, 0);
					int[] sprite = this.apdat_.resTaikai_.seb[30].GetSprite(0, 0);
					int[] sprite2 = this.apdat_.resTaikai_.seb[30].GetSprite(0, 1);
					if (TaikaiTamakorogashiForm.VIEW_H > sprite[5] + sprite2[5])
					{
						int h = TaikaiTamakorogashiForm.VIEW_H - sprite[5];
						this.apdat_.DrawSebScale(g, TaikaiTamakorogashiForm.VIEW_W / 2, 0, this.apdat_.resTaikai_.seb[30], 0, 1, -1, h);
					}
					else
					{
						this.apdat_.resTaikai_.seb[30].DrawFrame(g, TaikaiTamakorogashiForm.VIEW_W / 2, 0f, this.apdat_.resTaikai_.img, 0, 1);
					}
				}
				else
				{
					this.apdat_.resTaikai_.seb[30].DrawFrame(g, TaikaiTamakorogashiForm.VIEW_W / 2, TaikaiTamakorogashiForm.VIEW_H / 2, this.apdat_.resTaikai_.img, 1, -1);
				}
				// The HUD is laid out in a 240-tall band centered vertically. With VIEW_H 400, the
				// band's top is at 80.
				this.apdat_.resTaikai_.seb[36].DrawFrame(g, TaikaiTamakorogashiForm.VIEW_W / 2, (TaikaiTamakorogashiForm.VIEW_H - 240) / 2, this.apdat_.resTaikai_.img, 0, -1);
				g.SetColor(AppData.COLOR_BLACK);
				g.DrawString(this.data_.name_, TaikaiTamakorogashiForm.VIEW_W / 2, (TaikaiTamakorogashiForm.VIEW_H - 240) / 2 + 13, 34);
				int gaugeWidth = 109;
				if (Language.English())
				{
					gaugeWidth = 104;
				}
				int barHeight = 14;
				int barY = (TaikaiTamakorogashiForm.VIEW_H - 240) / 2 + 27;
				int playerBarX = (TaikaiTamakorogashiForm.VIEW_W - 240) / 2;
				int enemyBarX = (TaikaiTamakorogashiForm.VIEW_W - 240) / 2 + 240 - gaugeWidth;
				// The middle term evaluates to 0, giving the color (98, 219, 255).
				g.SetColor(98 + 160 * 0 / 100, 219, 255);
				g.FillRect(0f, barY, TaikaiTamakorogashiForm.VIEW_W, barHeight);
				// The player's gauge fills from the left; the enemy's gauge is reversed and fills
				// from the right end.
				this.DrawGaugeBar(g, playerBarX, barY, this.player_.stamina_, this.player_.staminaLimit_, false);
				this.DrawGaugeBar(g, enemyBarX, barY, this.enemy_.stamina_, this.enemy_.staminaLimit_, true);
				AppData.FillRect2(g, playerBarX + gaugeWidth, barY, 240 - gaugeWidth * 2, barHeight, Graphics.GetColorOfRGB(0 + 160 * 0 / 100, 170, 120), Graphics.GetColorOfRGB(0 + 160 * 0 / 100, 255, 120));
				this.apdat_.resTaikai_.seb[3].DrawFrame(g, playerBarX + gaugeWidth + (240 - gaugeWidth * 2) / 2 - 11 + ((!Language.English()) ? 0 : -4), barY + (barHeight - 7) / 2, this.apdat_.resTaikai_.img, 0, -1);
				// The sprite lists are rebuilt right before drawing, so they always match the
				// current camera and racer positions.
				this.MakeZSortMain(g);
				this.errLine_ = 500;
				meshManager.SetDepthLayer(0);
				// The first pass draws list 0 with mask bits 1 and 64 cleared. The 65 mask pass
				// below runs only when this form is on top.
				this.apdat_.DrawZSortObjects(g, 0, BitUtil.Off(int.MaxValue, 65));
				this.errLine_ = 600;
				this.errLine_ = 700;
				this.errLine_ = 800;
				// With another form above this one, drawing stops after the track; the finally
				// block still restores the view size.
				if (!this.apdat_.IsTopForm(this))
				{
					return true;
				}
				this.apdat_.DrawZSortObjects(g, 0, 65);
				this.apdat_.DrawZSortObjects(g, 2, int.MaxValue);
				meshManager.SetDepthLayer(1);
				this.apdat_.resTaikai_.seb[27].DrawFrame(g, enemyBarX + gaugeWidth - 1, barY + barHeight + 1, this.apdat_.resTaikai_.img, 1, -1);
				int timerY = barY - 50;
				this.apdat_.resTaikai_.seb[14].DrawFrame(g, TaikaiTamakorogashiForm.VIEW_W / 2 - 23, timerY, this.apdat_.resTaikai_.img, 0, -1);
				// Seconds as two digits, for example 1999 / 20 = 99, drawn as 9 and 9.
				int seconds = this.secondFrame_ / 20;
				int tens = seconds / 10;
				int ones = seconds % 10;
				this.apdat_.DrawNumImage(g, 24, string.Empty, tens, string.Empty, TaikaiTamakorogashiForm.VIEW_W / 2 - 23 + 18, timerY, 0, 1);
				this.apdat_.DrawNumImage(g, 24, string.Empty, ones, string.Empty, TaikaiTamakorogashiForm.VIEW_W / 2 - 23 + 18 + 8, timerY, 0, 1);
				int groundY = (TaikaiTamakorogashiForm.VIEW_H - 240) / 2 + 41;
				int progressW = 227;
				int progressH = 10;
				int progressY = groundY + 95;
				int progressX = (TaikaiTamakorogashiForm.VIEW_W - progressW) / 2;
				// The progress bar shows the player's distance from the start against the full
				// track width.
				int progress = (int)(this.player_.x_ - this.startX_);
				AppData.DrawFillGaugeBar(g, progressX, progressY, progressW, progressH, progress, this.width_, Graphics.GetColorOfRGB(97, 97, 97), Graphics.GetColorOfRGB(85, 255, 192), Graphics.GetColorOfRGB(187, 185, 185));
				this.apdat_.resTaikai_.seb[22].DrawFrame(g, progressX + 1, progressY + 5, this.apdat_.resTaikai_.img, 0, -1);
				this.apdat_.resTaikai_.seb[22].DrawFrame(g, progressX + progressW - 3, progressY + 5, this.apdat_.resTaikai_.img, 1, -1);
				this.apdat_.DrawEffect(g, -offsetX, -groundY - offsetY, this.effect_, -1, -1, -1, -1);
				int overlayY = barY;
				int overlayH = barHeight + this.apdat_.resTaikai_.seb[0].GetBoundingRect()[3];
				float centerX = TaikaiTamakorogashiForm.VIEW_W / 2;
				float centerY = groundY + 30;
				// Intro: the track band fades in from black over 32 frames. From frame 30 to 89,
				// each sprite of animation 7 appears 6 frames after the previous one, fading in
				// while a larger copy shrinks.
				if (this.state_ == 1)
				{
					int fade = AppData.Clamp(8 * this.frame_, 0, 255);
					g.SetRenderMode(1, 255 - fade, fade);
					g.SetColor(Graphics.GetColorOfRGB(0, 0, 0));
					g.FillRect(0f, overlayY, TaikaiTamakorogashiForm.VIEW_W, overlayH);
					g.SetRenderMode(0, 255, 0);
					if (this.frame_ >= 30 && this.frame_ < 90)
					{
						int elapsed = this.frame_ - 30;
						int[][] sprites = this.apdat_.resTaikai_.seb[7].GetSprites(0);
						int baseScale = 100;
						int scale = baseScale;
						for (int i = 0; i < sprites.Length; i++)
						{
							if (elapsed >= i * 6)
							{
								int[] sprite = sprites[i];
								int spriteFrame = elapsed - i * 6;
								int fadeFrames = 10;
								// For the first sprite at spriteFrame 5, alpha is 25 × 5 = 125 and
								// scale is 100 + 8 × 5 = 140. Alpha reaches 255 from spriteFrame
								// 11, through the clamp.
								int alpha = 255 / fadeFrames * spriteFrame;
								if (alpha > 255)
								{
									alpha = 255;
								}
								float drawX = centerX;
								float drawY = centerY;
								int baseW = sprite[4] * baseScale / 100;
								int baseH = sprite[5] * baseScale / 100;
								if (spriteFrame < fadeFrames)
								{
									scale += 8 * baseScale / 100 * (fadeFrames - spriteFrame);
									int scaledW = sprite[4] * scale / 100;
									int scaledH = sprite[5] * scale / 100;
									drawX -= (scaledW - baseW) / 2;
									drawY -= (scaledH - baseH) / 2;
									drawX += sprite[6] * baseScale / 100 - sprite[6] * scale / 100;
									drawY += sprite[7] * baseScale / 100 - sprite[7] * scale / 100;
								}
								g.SetRenderMode(1, alpha, 255 - alpha);
								this.apdat_.DrawSebScale2(g, drawX, drawY, this.apdat_.resTaikai_.seb[7], 0, i, scale, null);
								this.apdat_.DrawSebScale2(g, centerX, centerY, this.apdat_.resTaikai_.seb[7], 0, i, baseScale, null);
								g.SetRenderMode(0, 255, 0);
							}
						}
					}
				}
				else if (this.state_ == 2)
				{
					float drawX = centerX;
					float drawY = centerY + Graph.Easing(120, 0, 20, this.frame_, 80);
					g.PushImageClip(0f, overlayY, TaikaiTamakorogashiForm.VIEW_W, overlayH);
					int frame = 0;
					if (this.frame_ >= 20)
					{
						frame = (this.frame_ - 20) / 10 % 2;
					}
					this.apdat_.resTaikai_.seb[4].DrawFrame(g, drawX, drawY, this.apdat_.resTaikai_.img, frame, -1);
					g.PopImageClip();
				}
				else if (this.state_ == 3)
				{
					int shade = Graph.Easing(255, 128, 40, this.frame_, 0);
					g.SetRenderMode(1, 255 - shade, shade);
					g.SetColor(Graphics.GetColorOfRGB(0, 0, 0));
					g.FillRect(0f, overlayY, TaikaiTamakorogashiForm.VIEW_W, overlayH);
					g.SetRenderMode(0, 255, 0);
					float drawX = centerX;
					float drawY = centerY;
					int alpha = Graph.Easing(1, 255, 40, this.frame_, 0);
					g.PushImageClip(0f, overlayY, TaikaiTamakorogashiForm.VIEW_W, overlayH);
					if (alpha != 255)
					{
						g.SetRenderMode(1, alpha, 255 - alpha);
					}
					this.apdat_.resTaikai_.seb[5].DrawFrame(g, drawX, drawY, this.apdat_.resTaikai_.img, 0, -1);
					if (alpha != 255)
					{
						g.SetRenderMode(0, 255, 0);
					}
					g.PopImageClip();
				}
				else if (this.state_ == 4)
				{
					int shade = Graph.Easing(255, 128, 40, this.frame_, 0);
					g.SetRenderMode(1, 255 - shade, shade);
					g.SetColor(Graphics.GetColorOfRGB(0, 0, 0));
					g.FillRect(0f, overlayY, TaikaiTamakorogashiForm.VIEW_W, overlayH);
					g.SetRenderMode(0, 255, 0);
					float drawX = centerX;
					float drawY = centerY;
					int alpha = Graph.Easing(1, 255, 40, this.frame_, 0);
					g.PushImageClip(0f, overlayY, TaikaiTamakorogashiForm.VIEW_W, overlayH);
					if (alpha != 255)
					{
						g.SetRenderMode(1, alpha, 255 - alpha);
					}
					this.apdat_.resTaikai_.seb[15].DrawFrame(g, drawX, drawY, this.apdat_.resTaikai_.img, 0, -1);
					if (alpha != 255)
					{
						g.SetRenderMode(0, 255, 0);
					}
					g.PopImageClip();
				}
				else if (this.state_ == 0 && this.frame_ < 30)
				{
					int alpha = Graph.Easing(255, 0, 20, this.frame_, -80);
					g.SetRenderMode(1, alpha, 255 - alpha);
					this.apdat_.resTaikai_.seb[6].DrawFrame(g, centerX, centerY, this.apdat_.resTaikai_.img, 0, -1);
					g.SetRenderMode(0, 255, 0);
				}
			}
			catch (System.Exception ex)
			{
				Log.Info(ex);
			}
			finally
			{
				TaikaiTamakorogashiForm.VIEW_W = viewW;
				TaikaiTamakorogashiForm.VIEW_H = viewH;
			}
			this.drawMillis2_ = JSystem.CurrentTimeMillis() - startTime;
			return true;
		}

		/// <summary>
		/// Makes the next RenderGameScreen re-render statics; SetScale calls it after changing
		/// zoom.
		/// </summary>
		public void ResetOffscreen()
		{
			this.resetOffscreen_ = true;
		}

		public void InitOffscreen()
		{
			this.ResetOffscreen();
		}

		/// <summary>
		/// Returns the head command, or null for an empty queue.
		/// </summary>
		public int[] GetFirstScript()
		{
			if (this.script_.Size() == 0)
			{
				return null;
			}
			return (int[])this.script_.FirstElement();
		}

		public void ClearScript()
		{
			this.script_.RemoveAllElements();
		}

		/// <summary>
		/// Wait command {1, frames}, which Script turns into a wait subform.
		/// </summary>
		public void AddCommandWait(int wait)
		{
			this.script_.AddElement(new int[]
			{
				1,
				wait
			});
		}

		public void AddCommandEvent(int evtId)
		{
			this.script_.AddElement(new int[]
			{
				0,
				evtId
			});
		}

		public void AddCommandScene(int on)
		{
			this.script_.AddElement(new int[]
			{
				2,
				on
			});
		}

		/// <summary>
		/// Special command {3, args...}; a null argument stores just {3}.
		/// </summary>
		public void AddCommandSpecial(int[] arg)
		{
			if (arg == null)
			{
				arg = new int[0];
			}
			int[] command = new int[arg.Length + 1];
			command[0] = 3;
			if (arg.Length > 0)
			{
				JSystem.Arraycopy(arg, 0, command, 1, arg.Length);
			}
			this.script_.AddElement(command);
		}

		/// <summary>
		/// Runs commands from the head of the queue. A wait or an event is removed and ends the
		/// call, so only one runs per call. Scene commands set sceneMode_ and processing continues.
		/// Any other code stops processing and stays at the head.
		/// </summary>
		public void Script()
		{
			while (this.script_.Size() > 0)
			{
				int[] firstScript = this.GetFirstScript();
				int command = firstScript[0];
				if (command == 1)
				{
					base.Push(SubForm.MakeWait(firstScript[1]));
					this.script_.RemoveElementAt(0);
					return;
				}
				if (command == 0)
				{
					this.apdat_.ExecEvent(firstScript[1], this.apdat_.save_.strs[0], null);
					this.script_.RemoveElementAt(0);
					return;
				}
				if (command != 2)
				{
					return;
				}
				else
				{
					this.sceneMode_ = (firstScript[1] == 1);
					this.script_.RemoveElementAt(0);
				}
			}
		}

		/// <summary>
		/// Per-frame entry point. It handles debug and dialog exits, picks how many sub-steps to
		/// run from the FPS pattern (or the debug keys), and then calls _update for each step.
		/// </summary>
		public override bool Update()
		{
			base.Update();
			TaikaiTamakorogashiForm.VIEW_W = this.view_.GetGameWidth();
			TaikaiTamakorogashiForm.VIEW_H = this.view_.GetGameHeight();
			if (Config.DEBUG_CMD_DEV && this.canvas_.CheckKeyPulse(1))
			{
				return this.formMan_.Push(new DebugForm());
			}
			// A dialog with id 100 removes every form and, when isOpenSite is set, opens the site
			// URL.
			if (this.dialog_ != null && this.dialog_.dialogId_ == 100)
			{
				this.formMan_.RemoveAllForms();
				if (GameDefines.isOpenSite)
				{
					Canvas.OpenBrowser(GameDefines.URL_SITE);
				}
				return true;
			}
			// Takes the next entry of frameSkipList_, so a slow device runs two game steps in some
			// frames.
			int loopCount = 1;
			if (loopCount == 1)
			{
				this.CheckFpsBoost();
				this.frameSkipCount_ = (this.frameSkipCount_ + 1) % this.frameSkipList_.Length;
				loopCount = this.frameSkipList_[this.frameSkipCount_];
			}
			// Outside the racing state, a single step is always run.
			if (this.state_ != 0)
			{
				loopCount = 1;
			}
			if (Config.DEBUG_FAST && this.canvas_.CheckKeyState(16))
			{
				loopCount = 20;
				if (this.canvas_.CheckKeyState(32))
				{
					loopCount *= 20;
				}
			}
			if (Config.DEBUG_FAST && this.canvas_.CheckKeyState(32))
			{
				loopCount = 4;
				if (this.canvas_.CheckKeyState(32))
				{
					loopCount *= 2;
				}
			}
			if (Config.DEBUG_FAST && this.canvas_.CheckKeyState(128) && this.update_ % 20 != 0)
			{
				return true;
			}
			bool skip = false;
			long startTime = JSystem.CurrentTimeMillis();
			for (int i = 0; i < loopCount; i++)
			{
				// The first step always runs; extra steps run only while the form is Active().
				if (i == 0 || this.Active())
				{
					this._update(i, skip);
				}
			}
			this.updateMillis_ = JSystem.CurrentTimeMillis() - startTime;
			return true;
		}

		/// <summary>
		/// One game step. It handles dialogs and delayed forms, advances effects and racers,
		/// follows the player with the camera, and runs the state machine. Input is handled only on
		/// step 0.
		/// </summary>
		private bool _update(int frameCount, bool skip)
		{
			this.errFunc_ = 1;
			this.errLine_ = 0;
			this.apdat_.save_.ints[9] = 36;
			this.apdat_.PlayBgm(this.apdat_.save_.ints[9]);
			if (this.dialog_ != null)
			{
				// A dialog that closed with result 1 ends the race as a loss.
				if (this.dialog_.result_ == 1)
				{
					this.ChangeState(3);
				}
				this.dialog_ = null;
			}
			this.errLine_ = 10;
			// A delayed form is taken from the end of the list, becomes dialog_, and is pushed;
			// the rest of this step is skipped.
			if (this.apdat_.delayForms_.Size() > 0)
			{
				this.dialog_ = this.apdat_.delayForms_.LastElement();
				this.apdat_.delayForms_.RemoveElement(this.dialog_);
				return base.Push(this.dialog_);
			}
			this.errLine_ = 30;
			this.frame_ = (this.frame_ + 1) % 2147483647;
			this.errLine_ = 80;
			this.apdat_.UpdatePassiveScript();
			// Extra sub-steps stop as soon as another form is on top.
			if (frameCount > 0 && this.formMan_.GetTopForm() != this)
			{
				return false;
			}
			if (this.apdat_.syoutaiEffect_ > 0)
			{
				this.apdat_.syoutaiEffect_--;
			}
			int limit = int.MaxValue;
			this.apdat_.UpdateEffect(limit, this.effect_);
			if (frameCount == 0)
			{
				long now = JSystem.CurrentTimeMillis();
				this.diffKeyTime_ = AppData.Clamp(now - this.lastKeyTime_, 0L, 1000L);
				this.lastKeyTime_ = now;
				this.apdat_.drawCounter_ = (this.apdat_.drawCounter_ + 1) % 2147483647;
			}
			this.errLine_ = 130;
			// damageFrame_ is 1 on the step after a hit, so the hit animation and number appear
			// once per hit. The number uses set 22 for the player and 20 for the enemy.
			for (int i = 0; i < this.objects_.Length; i++)
			{
				this.objects_[i].Update();
				if (this.objects_[i].damage_ >= 0)
				{
					if (this.objects_[i].damageFrame_ == 1)
					{
						this.apdat_.AddEffectTaikaiAnimation(this.effect_, 21, this.objects_[i].GetX(1), this.objects_[i].GetY(1) - 16, 0);
						int numberSeb = 20;
						if (this.objects_[i].type_ == 0)
						{
							numberSeb = 22;
						}
						this.apdat_.AddEffectDamageCritical(this.effect_, this.objects_[i].GetX(1), this.objects_[i].GetY(1) - 16 - 16, this.objects_[i].damage_, numberSeb, 0);
					}
				}
			}
			this.SetCameraPosition((int)this.player_.x_ - 120, 0);
			if (this.state_ == 0)
			{
				this.Script();
				this.secondFrame_--;
				// The player's goal is checked first, so if both reach the goal on the same step
				// the player wins.
				if ((int)this.player_.x_ >= this.goalX_)
				{
					this.data_.ChangeState(2);
					this.ChangeState(2);
					this.apdat_.PlayJingle(38);
					return true;
				}
				if ((int)this.enemy_.x_ >= this.goalX_)
				{
					this.ChangeState(3);
					this.apdat_.PlayJingle(41);
					return true;
				}
				if (frameCount == 0)
				{
					this.apdat_.resCom_.seb[0].Frame();
					this.apdat_.resCom_.seb[1].Frame();
				}
				// FIRE acts on select_. 200 pushes if stamina covers the cost; 100 + i uses skill
				// i. Only the body blow is checked against cost here, and a cost equal to the
				// stamina percentage is allowed.
				if (frameCount == 0 && this.canvas_.CheckKeyPulse(Canvas.key_FIRE))
				{
					if (this.select_ == 200)
					{
						if (this.player_.GetStaminaMuchi() <= this.player_.stamina_)
						{
							this.player_.Muchi();
						}
					}
					else if (this.select_ >= 100)
					{
						int skill = this.select_ - 100;
						bool usable = true;
						if (skill == 0 && this.player_.GetSkillCost(skill) > this.player_.GetStaminaPercent())
						{
							usable = false;
						}
						if (usable)
						{
							this.player_.SkillEnable(skill);
							this.player_.SubStamina(this.player_.GetSkillCost(skill));
						}
					}
				}
			}
			else if (this.state_ == 1)
			{
				// Event 113 runs once per save, one frame before the race starts.
				if (this.frame_ == 89 && !this.apdat_.CheckAlreadyEvent(113))
				{
					this.apdat_.ExecEvent(113, null, null);
				}
				// At frame 90 the race begins; ChangeState(1) on each racer also resets its speed
				// ramp.
				if (this.frame_ >= 90)
				{
					this.apdat_.PlaySe(46);
					this.ChangeState(0);
					for (int i = 0; i < this.objects_.Length; i++)
					{
						this.objects_[i].ChangeState(1);
					}
				}
			}
			else if (this.state_ == 2)
			{
				// Result screens accept FIRE only after 40 frames, then pop this form, which leads
				// to Finish.
				if (frameCount == 0 && this.frame_ >= 40 && this.canvas_.CheckKeyPulse(Canvas.key_FIRE))
				{
					return base.Pop();
				}
			}
			else if (this.state_ == 3)
			{
				if (frameCount == 0 && this.frame_ >= 40 && this.canvas_.CheckKeyPulse(Canvas.key_FIRE))
				{
					return base.Pop();
				}
			}
			else if (this.state_ == 4 && frameCount == 0 && this.frame_ >= 40 && this.canvas_.CheckKeyPulse(Canvas.key_FIRE))
			{
				return base.Pop();
			}
			if (frameCount == 0)
			{
				if (this.apdat_.IsPushSoftLabel(14))
				{
					return base.Push(SubForm.MakeDialog(MyFormBase.LT("まだ")));
				}
				// Soft labels 39 and 40 turn auto mode on and off, then refresh the labels so that
				// the other option is shown.
				if (this.apdat_.IsPushSoftLabel(39))
				{
					this.apdat_.save_.ints[48] = 1;
					this.SetStateSoftLabel(this.state_);
				}
				if (this.apdat_.IsPushSoftLabel(40))
				{
					this.apdat_.save_.ints[48] = 0;
					this.SetStateSoftLabel(this.state_);
				}
			}
			this.errFunc_ = -1;
			this.errLine_ = -1;
			return true;
		}

		public void UpdateOffscreen()
		{
			this.apdat_.ClearZSortObjects(1);
		}

		/// <summary>
		/// Rebuilds z-sort list 0 for the current camera: ground tiles, start and goal lines, and
		/// for each racer its rider, ball, shadow, dust, balloon and visible animals. List 2 is
		/// cleared as well.
		/// </summary>
		public void MakeZSortMain(Graphics g)
		{
			long startTime = JSystem.CurrentTimeMillis();
			int viewW = TaikaiTamakorogashiForm.VIEW_W;
			int viewH = TaikaiTamakorogashiForm.VIEW_H;
			int offsetX = 0 - this.camX_;
			int offsetY = 0 - this.camY_;
			this.apdat_.ClearZSortObjects(0);
			this.apdat_.ClearZSortObjects(2);
			try
			{
				TaikaiTamakorogashiForm.VIEW_W = this.GetGameWidth();
				TaikaiTamakorogashiForm.VIEW_H = this.GetGameHeight();
				int groundY = (TaikaiTamakorogashiForm.VIEW_H - 240) / 2 + 41;
				int groundW = this.apdat_.resTaikai_.seb[0].GetBoundingRect()[2];
				// Covers the view with VIEW_W / groundW + 2 tiles, shifted by camX_ % groundW.
				// With tiles 64 wide and camX_ 100, the tiles start at -36, 28 and so on.
				for (int i = 0; i < TaikaiTamakorogashiForm.VIEW_W / groundW + 2; i++)
				{
					int tileX = i * groundW - this.camX_ % groundW;
					int tileY = groundY;
					int[] tileRect = this.apdat_.GetBRectSeb(this.apdat_.resTaikai_.seb[0], tileX, tileY, 0);
					bool tileVisible = 0 <= tileRect[0] + tileRect[2] && 0 <= tileRect[1] + tileRect[3] && 0 + TaikaiTamakorogashiForm.VIEW_W >= tileRect[0] && 0 + TaikaiTamakorogashiForm.VIEW_H >= tileRect[1];
					if (tileVisible)
					{
						int layer = 0;
						this.apdat_.InsertGameObject(0, 24, 0, layer, 0, 0, tileX, tileY);
					}
				}
				int startLineX = this.startX_ + offsetX + 36;
				int startLineY = groundY;
				int[] startRect = this.apdat_.GetBRectSeb(this.apdat_.resTaikai_.seb[18], startLineX, startLineY, 0);
				bool startVisible = 0 <= startRect[0] + startRect[2] && 0 <= startRect[1] + startRect[3] && 0 + TaikaiTamakorogashiForm.VIEW_W >= startRect[0] && 0 + TaikaiTamakorogashiForm.VIEW_H >= startRect[1];
				if (startVisible)
				{
					int startLayer = 1;
					this.apdat_.InsertGameObject(0, 24, 0, startLayer, 18, 0, startLineX, startLineY);
				}
				int goalLineX = this.goalX_ + offsetX + 36;
				int goalLineY = groundY;
				int[] goalRect = this.apdat_.GetBRectSeb(this.apdat_.resTaikai_.seb[18], goalLineX, goalLineY, 0);
				bool goalVisible = 0 <= goalRect[0] + goalRect[2] && 0 <= goalRect[1] + goalRect[3] && 0 + TaikaiTamakorogashiForm.VIEW_W >= goalRect[0] && 0 + TaikaiTamakorogashiForm.VIEW_H >= goalRect[1];
				if (goalVisible)
				{
					int goalLayer = 1;
					this.apdat_.InsertGameObject(0, 24, 0, goalLayer, 18, 0, goalLineX, goalLineY);
				}
				for (int j = 0; j < this.objects_.Length; j++)
				{
					// Bit 1 marks an active body blow and bit 2 an active speed-up. Each visible
					// animal shows an icon for one set flag.
					int skillFlags = 0;
					int skillValue = this.objects_[j].GetSkillValue(0);
					if (skillValue > 0)
					{
						skillFlags |= 1;
					}
					int skillValue2 = this.objects_[j].GetSkillValue(1);
					if (skillValue2 > 0)
					{
						skillFlags |= 2;
					}
					int animalSeb = this.objects_[j].GetAnimalSeb();
					int drawFrame = this.objects_[j].GetDrawFrame();
					int residentSeb = this.objects_[j].GetResidentSeb();
					int frame = drawFrame;
					// During the intro, the rider and ball are shown on frame 0.
					if (this.state_ == 1)
					{
						frame = 0;
					}
					int residentX = this.objects_[j].GetX(0) + offsetX - 4;
					int residentY = groundY + this.objects_[j].GetY(0) - 12;
					// Each racer gets its own hundred band through (2 - j) × 100. For the player,
					// with GetY(0) 86, the rider layer is 86 - 12 + 200 + 17 = 291, and the ball
					// and its shadow sit 10 and 11 below it.
					int residentLayer = this.objects_[j].GetY(0) - 12 + (2 - j) * 100 + 12 + 5;
					Human first = this.objects_[j].animals_.FirstElement();
					int offY = first.GetCharacter().offY_;
					this.apdat_.InsertGameObject(0, 19, this.objects_[j].human_.characterIndex_, residentLayer, residentSeb, frame, residentX, residentY + offY, 0, 0, this.objects_[j].human_.accessory_, 100);
					int tamaX = residentX + 32;
					int tamaY = groundY + this.objects_[j].GetY(0) + 4;
					// The enemy's ball uses frames offset by 16.
					int tamaFrame = frame + ((this.objects_[j].type_ != 1) ? 0 : 16);
					this.apdat_.InsertGameObject(0, 24, 0, residentLayer - 10, 17, tamaFrame, tamaX, tamaY + this.objects_[j].tamaOffY_, 0);
					this.apdat_.InsertGameObject(0, 24, 0, residentLayer - 11, 19, 0, tamaX, tamaY, 0);
					for (int k = 0; k < this.objects_[j].tsuchikemuri_.Size(); k++)
					{
						int[] smoke = this.objects_[j].tsuchikemuri_.ElementAt(k);
						int smokeLayer = this.objects_[j].GetY(1);
						smokeLayer += (2 - j) * 100 + 24;
						this.apdat_.InsertGameObject(0, 24, 0, smokeLayer, 20, 0, smoke[1] + offsetX, smoke[2] + offsetY + groundY, 0);
					}
					// The balloon is drawn directly, not through the z-sort list, and only during
					// the race.
					if (this.state_ == 0 && this.objects_[j].fukidashiFrame_ > 0)
					{
						this.objects_[j].fukidashi_.Draw(g, residentX, residentY + offY - 25 + this.objects_[j].fukidashiOffY_);
					}
					for (int l = 0; l < this.objects_[j].animals_.Size(); l++)
					{
						Human animal = this.objects_[j].animals_.ElementAt(l);
						int animalX = this.objects_[j].GetX(l) + offsetX;
						int animalY = groundY + this.objects_[j].GetY(l);
						ResourceManager bodyResource = this.apdat_.GetBodyResource(animal.characterIndex_);
						int[] animalRect = this.apdat_.GetBRectSebScale(bodyResource.seb[animalSeb], animalX, animalY, drawFrame, 100);
						// Only animals whose bounds overlap the view are inserted.
						if (KairoMath.CheckHitRect(0, 0, TaikaiTamakorogashiForm.VIEW_W, TaikaiTamakorogashiForm.VIEW_H, animalRect[0], animalRect[1], animalRect[2], animalRect[3]))
						{
							// Odd-index animals get +20, and each index adds 2; for the player,
							// index 3 is at 86 + 20 + 6 + 200 = 312.
							int animalLayer = this.objects_[j].GetY(0) + ((l % 2 != 1) ? 0 : 20) + l * 2 + (2 - j) * 100;
							int frame2 = 0;
							this.apdat_.InsertGameObject(0, 19, animal.characterIndex_, animalLayer, animalSeb, drawFrame, animalX, animalY, 0, frame2);
							// The starting icon rotates every 30 updates, and each icon animates
							// through three frames every 5 updates. Only the first flagged icon
							// found is drawn.
							int iconStart = update_ / 30 % 4;
							for (int m = 0; m < 4; m++)
							{
								int icon = (iconStart + m) % 4;
								if (BitUtil.Check(skillFlags, 1 << icon))
								{
									this.apdat_.InsertGameObject(0, 4, 0, animalLayer - 100, 12, (icon + 1) * 3 + update_ / 5 % 3, animalX, animalY - 4, 0);
									break;
								}
							}
						}
					}
				}
			}
			finally
			{
				TaikaiTamakorogashiForm.VIEW_W = viewW;
				TaikaiTamakorogashiForm.VIEW_H = viewH;
			}
			this.errLine_ = 400;
			this.zsortMillis_ = JSystem.CurrentTimeMillis() - startTime;
		}

		/// <summary>
		/// Keeps scale_ within [min, max + 40]; out-of-range values go through SetScale, which
		/// clamps to [min, max]. Exceptions from _draw are logged with errLine_ and rethrown.
		/// </summary>
		public override void Draw(Graphics g)
		{
			base.Draw(g);
			int scale = AppData.Clamp(this.scale_, this.GetScaleMin(), this.GetScaleMax() + 40);
			if (scale != this.scale_)
			{
				this.SetScale(scale);
			}
			try
			{
				this._draw(g);
			}
			catch (System.Exception ex)
			{
				if (Config.DEBUG)
				{
					Log.Info("errLine=" + this.errLine_, null);
				}
				throw ex;
			}
			this.apdat_.DrawSoftMenu(g, this.canvas_.GetSoftLabelL(), this.canvas_.GetSoftLabelR());
		}

		/// <summary>
		/// Scales the offscreen game image onto the view, then draws the skill menu, push button,
		/// auto-mode banner and touch regions. Touch is registered only in manual mode during the
		/// race.
		/// </summary>
		public void _draw(Graphics g)
		{
			this.errFunc_ = 2;
			this.errLine_ = 0;
			g.DrawScaledImage(this.offGameScreen_.Image, 0f, 0f, TaikaiTamakorogashiForm.VIEW_W, TaikaiTamakorogashiForm.VIEW_H, 0, 0, this.GetGameWidth(), this.GetGameHeight());
			bool touchEnabled = false;
			if (this.apdat_.save_.ints[48] == 0)
			{
				if (this.state_ == 0)
				{
					touchEnabled = true;
				}
			}
			// Three skills across 240 pixels give 79-wide boxes, 80 pixels apart.
			int boxW = 240 / TaikaiTamakorogashiForm.TamakorogashiObject.SKILL_TEXT.Length - 1;
			int spanX = boxW + 1;
			int boxH = 32;
			int menuY = (TaikaiTamakorogashiForm.VIEW_H - 240) / 2 + 147;
			string[] skillTexts;
			skillTexts = TaikaiTamakorogashiForm.TamakorogashiObject.SKILL_TEXT;
			for (int i = 0; i < skillTexts.Length; i++)
			{
				int boxX = (TaikaiTamakorogashiForm.VIEW_W - 240) / 2 + i * spanX;
				int top = menuY;
				int skillCost = this.player_.GetSkillCost(i);
				int skillValue = this.player_.GetSkillValue(i);
				int skillLimit = this.player_.GetSkillLimit(i);
				// Body blow box. While active, it is highlighted with a remaining-frames gauge.
				// Otherwise it is dimmed when the cost exceeds the stamina percentage, and
				// touchable only when the cost is strictly below it.
				if (i == 0)
				{
					int[] box;
					if (skillValue > 0)
					{
						box = this.DrawMenuBoxHighLight(g, boxX, top, boxW, boxH);
						AppData.DrawFillGaugeBar(g, box[0] + 3, box[1] + 18, box[2] - 6, 8, skillValue, skillLimit, AppData.COLOR_BLACK, AppData.COLOR_WHITE, Graphics.GetColorOfRGB(251, 118, 0), Graphics.GetColorOfRGB(106, 105, 88));
					}
					else
					{
						if (skillCost > this.player_.GetStaminaPercent())
						{
							box = this.DrawMenuBoxDisable(g, boxX, top, boxW, boxH);
						}
						else
						{
							box = this.DrawMenuBox(g, boxX, top, boxW, boxH);
						}
						int offsetX = 0;
						if (Language.English())
						{
							offsetX = -8;
						}
						int characterSeb = 20;
						if (skillCost > this.player_.GetStaminaPercent())
						{
							characterSeb = 22;
						}
						int numX = this.apdat_.DrawNumImage(g, characterSeb, string.Empty, skillCost, AppData.NUM_PERCENT, box[0] + box[2] - 6, box[1] + 19, 0, 4);
						this.apdat_.resTaikai_.seb[3].DrawFrame(g, numX - 20 - 4 + offsetX, box[1] + 21 - 1, this.apdat_.resTaikai_.img, 0, -1);
						if (skillCost < this.player_.GetStaminaPercent() && touchEnabled)
						{
							// Touch type 131072 + 100 + i masks to 131072 in GetTouchValue and
							// SetTouchValue, which route it to select_; _update reads 100 + i as
							// skill i.
							surface.GameView.AddTouch(g, 32, box[0], box[1], box[2], box[3], 131072 + (100 + i), TouchOption.Create().Margin(0, 0, 10, 5));
						}
					}
					TextLayout.Draw(g, skillTexts[i], box[0], box[1] + 4, box[2], box[3], AppData.COLOR_BLACK, 0, 2);
				}
				else if (skillValue > 0)
				{
					int[] box = this.DrawMenuBoxHighLight(g, boxX, top, boxW, boxH);
					AppData.DrawFillGaugeBar(g, box[0] + 3, box[1] + 18, box[2] - 6, 8, skillValue, skillLimit, AppData.COLOR_BLACK, AppData.COLOR_WHITE, Graphics.GetColorOfRGB(251, 118, 0), Graphics.GetColorOfRGB(106, 105, 88));
					TextLayout.Draw(g, TaikaiTamakorogashiForm.TamakorogashiObject.SKILL_TEXT2[i], box[0], box[1] + 4, box[2], box[3], AppData.COLOR_BLACK, 0, 2);
				}
				else
				{
					// An idle speed-up or recovery shows one icon per possible use, marked by
					// whether that use remains, and is dimmed and untouchable once used.
					int nokoriMax;
					int nokori = nokoriMax = 0;
					int iconFrame = 0;
					if (i == 1)
					{
						nokori = this.player_.speedUpNokori_;
						nokoriMax = 1;
						iconFrame = 1;
					}
					else if (i == 2)
					{
						nokori = this.player_.kaihukuNokori_;
						nokoriMax = 1;
						iconFrame = 2;
					}
					int[] box;
					if (nokori <= 0)
					{
						box = this.DrawMenuBoxDisable(g, boxX, top, boxW, boxH);
					}
					else
					{
						box = this.DrawMenuBox(g, boxX, top, boxW, boxH);
					}
					for (int j = 0; j < nokoriMax; j++)
					{
						int type = 1;
						if (j < nokori)
						{
							type = 0;
						}
						int iconX = box[0] + (box[2] - 18 * nokoriMax) / 2 + 18 * j;
						this.apdat_.resTaikai_.seb[29].DrawFrame(g, iconX, box[1] + box[3] - 2 - 16, this.apdat_.resTaikai_.img, iconFrame, type);
					}
					if (nokori > 0)
					{
						if (touchEnabled)
						{
							surface.GameView.AddTouch(g, 32, box[0], box[1], box[2], box[3], 131072 + (100 + i), TouchOption.Create().Margin(0, 0, 10, 5));
						}
					}
					TextLayout.Draw(g, skillTexts[i], box[0], box[1] + 4, box[2], box[3], AppData.COLOR_BLACK, 0, 2);
				}
			}
			// Push button, 182 by 40, centered. Frame 1 and the normal number color are used when
			// stamina covers the push cost. Its touch code 131272 is 131072 + 200.
			int muchiY = menuY + boxH + 11;
			int[] muchiBox = new int[]
			{
				(TaikaiTamakorogashiForm.VIEW_W - 182) / 2,
				muchiY,
				182,
				40
			};
			int frame = 0;
			if (this.player_.GetStaminaMuchi() <= this.player_.stamina_)
			{
				frame = 1;
			}
			this.apdat_.resTaikai_.seb[33].DrawFrame(g, muchiBox[0], muchiBox[1], this.apdat_.resTaikai_.img, frame, -1);
			AppData.DrawTextLayoutShadow(g, MyFormBase.LT("お尻を叩く"), muchiBox[0], muchiBox[1], muchiBox[2], muchiBox[3], AppData.COLOR_WHITE, AppData.COLOR_BLACK, 0, 34);
			this.apdat_.resTaikai_.seb[3].DrawFrame(g, muchiBox[0] + 139 - 4 - 5 + ((!Language.English()) ? 0 : -8), muchiBox[1] + 28 - 1, this.apdat_.resTaikai_.img, 0, -1);
			int muchiSeb = 20;
			if (this.player_.GetStaminaMuchi() > this.player_.stamina_)
			{
				muchiSeb = 22;
			}
			this.apdat_.DrawNumImage(g, muchiSeb, string.Empty, this.player_.GetStaminaMuchi(), AppData.NUM_PERCENT, muchiBox[0] + muchiBox[2] - 6 - 5, muchiBox[1] + 26, 0, 4);
			if (this.player_.GetStaminaMuchi() <= this.player_.stamina_)
			{
				if (touchEnabled)
				{
					surface.GameView.AddTouch(g, 32, muchiBox[0], muchiBox[1], muchiBox[2], muchiBox[3], 131272, TouchOption.Create().Margin(40, 40, 5, 10));
				}
			}
			if (this.state_ != 0)
			{
				surface.GameView.AddTouch(2, TouchOption.Create(4));
			}
			// Auto-mode banner. It is placed at the bottom right in portrait, and across the top
			// of the menu in every orientation.
			if (this.apdat_.save_.ints[48] == 1)
			{
				if (TaikaiTamakorogashiForm.VIEW_W < TaikaiTamakorogashiForm.VIEW_H)
				{
					int labelW = this.apdat_.resTaikai_.seb[50].GetBoundingRect(0)[2];
					int labelH = this.apdat_.resTaikai_.seb[50].GetBoundingRect(0)[3];
					this.apdat_.resTaikai_.seb[50].DrawFrame(g, TaikaiTamakorogashiForm.VIEW_W - labelW, TaikaiTamakorogashiForm.VIEW_H - labelH, this.apdat_.resTaikai_.img, 0, -1);
					TextLayout.Draw(g, MyFormBase.LT("自動  設定中"), TaikaiTamakorogashiForm.VIEW_W - labelW, TaikaiTamakorogashiForm.VIEW_H - labelH + 5, labelW, labelH - 5, AppData.COLOR_WHITE, 0, 34);
				}
				int barH = this.apdat_.resTaikai_.seb[51].GetBoundingRect(1)[3];
				this.apdat_.DrawSebScale(g, 1, menuY - 3, this.apdat_.resTaikai_.seb[51], 1, TaikaiTamakorogashiForm.VIEW_W - 2, -1);
				this.apdat_.resTaikai_.seb[51].DrawFrame(g, 0f, menuY - 3, this.apdat_.resTaikai_.img, 0, -1);
				this.apdat_.resTaikai_.seb[51].DrawFrame(g, TaikaiTamakorogashiForm.VIEW_W - 1, menuY - 3, this.apdat_.resTaikai_.img, 2, -1);
				g.SetColor(AppData.COLOR_WHITE);
				g.DrawString(MyFormBase.LT("自動  設定中"), TaikaiTamakorogashiForm.VIEW_W / 2, menuY - 3 + barH / 2, 34);
			}
			if (Config.SHOW_DEBUG && !this.formMan_.IsCapturing() && surface.GamePad.debugButtonMode_ != 0)
			{
				g.SetColor(AppData.COLOR_RED);
				g.PushFont(8);
				g.DrawString(this.player_.power_, 0f, 10f);
				g.DrawString(this.player_.stamina_, 0f, 22f);
				g.DrawString(this.player_.speedUpKouka_, 0f, 34f);
				g.DrawString(this.player_.kaihukuKouka_, 0f, 46f);
				g.DrawString(this.enemy_.power_, TaikaiTamakorogashiForm.VIEW_W, 10f, 4);
				g.DrawString(this.enemy_.stamina_, TaikaiTamakorogashiForm.VIEW_W, 22f, 4);
				g.DrawString(this.enemy_.speedUpKouka_, TaikaiTamakorogashiForm.VIEW_W, 34f, 4);
				g.DrawString(this.enemy_.kaihukuKouka_, TaikaiTamakorogashiForm.VIEW_W, 46f, 4);
				g.PopFont();
			}
			this.errFunc_ = -1;
			this.errLine_ = -1;
		}

		private void DrawTopInfo(Graphics g)
		{
			this.apdat_.DrawTopInfo(g);
		}

		public override bool Resume()
		{
			base.Resume();
			return true;
		}

		/// <summary>
		/// Releases the offscreen and the minigame resources. After a loss, the entry's defeat
		/// script runs if it has one; in every other state, the entry is set to state 2 and its
		/// exec script runs.
		/// </summary>
		public override bool Finish()
		{
			base.Finish();
			if (this.offGameScreen_ != null)
			{
				this.offGameScreen_.Dispose();
			}
			this.offGameScreen_ = null;
			if (this.apdat_.resTaikai_ != null)
			{
				this.apdat_.resTaikai_.Dispose();
			}
			this.apdat_.resTaikai_ = null;
			if (this.state_ == 3)
			{
				if (this.data_.haibokuScript_.Length > 0)
				{
					this.apdat_.ExecuteScript(this.data_.haibokuScript_, false, null, null, 0);
				}
			}
			else
			{
				this.data_.ChangeState(2);
				this.apdat_.ExecuteScript(this.data_.execScript_, false, null, null, 0);
			}
			return true;
		}

		/// <summary>
		/// Labels are set for the new state before state_ changes. Clearing frame_ restarts the
		/// phase timings, and clearing select_ drops any pending touch choice.
		/// </summary>
		public void ChangeState(int state)
		{
			this.SetStateSoftLabel(state);
			this.frame_ = 0;
			this.select_ = 0;
			this.dialog_ = null;
			this.state_ = state;
		}

		/// <summary>
		/// In the intro and race, the left label offers turning auto on (39), or turning it off
		/// (40) when auto is already on.
		/// </summary>
		public void SetStateSoftLabel(int state)
		{
			int[] labels = TaikaiTamakorogashiForm.softLabels_[state];
			if (labels != null)
			{
				int left = labels[0];
				int right = labels[1];
				if (state == 0 || state == 1)
				{
					left = 39;
					if (this.apdat_.save_.ints[48] == 1)
					{
						left = 40;
					}
				}
				base.SetSoftLabel(AppData.softLabels_[left], AppData.softLabels_[right], null, null);
			}
		}

		public override int GetTouchValue(int type, int index)
		{
			// Keeps only the high 16 bits. 131072 + 101 masks to 131072, the menu touch type,
			// whose value is select_.
			type = (int)(type & 4294901760L);
			int touchType = type;
			if (touchType != 131072)
			{
				return base.GetTouchValue(type, index);
			}
			return this.select_;
		}

		public override void SetTouchValue(int type, int value)
		{
			type = (int)(type & 4294901760L);
			int touchType = type;
			if (touchType != 131072)
			{
				base.SetTouchValue(type, value);
				return;
			}
			this.select_ = value;
		}

		/// <summary>
		/// Returns true for every touch event without acting on it; touches reach the form through
		/// SetTouchValue instead.
		/// </summary>
		public override bool OnTouchEvent(TouchEvent e)
		{
			this.errFunc_ = 10;
			this.errLine_ = 0;
			this.errFunc_ = -1;
			this.errLine_ = -1;
			return true;
		}

		/// <summary>
		/// Clamps x to [-240, goalX_ + 200 - game width]. With the goal at 2040 and a 240-wide
		/// area, x tops out at 2000. y is bounded to 0 above and below, so camY_ ends up 0.
		/// </summary>
		public void SetCameraPosition(int x, int y)
		{
			int minX = -240;
			int minY = 0;
			int maxX = this.goalX_ + 200;
			int gameHeight = this.GetGameHeight();
			this.camX_ = AppData.Clamp(x, minX, maxX - this.GetGameWidth());
			this.camY_ = AppData.ClampMin(y, minY);
			this.camY_ = AppData.ClampMax(this.camY_, gameHeight - this.GetGameHeight());
		}

		private int[] GetScaleRange()
		{
			this.getScaleRange_tmp[0] = this.GetScaleMin();
			this.getScaleRange_tmp[1] = this.GetScaleMax();
			return this.getScaleRange_tmp;
		}

		private int GetScaleMin()
		{
			return this.scaleMin_;
		}

		private int GetScaleMax()
		{
			return this.scaleMax_;
		}

		/// <summary>
		/// Changes zoom while keeping the view centered. Going from 100 to 200 on a 240 view
		/// shrinks the game width to 120, so camX_ moves by 60. Statics are then re-rendered.
		/// </summary>
		private void SetScale(int scale)
		{
			int[] scaleRange = this.GetScaleRange();
			scale = AppData.Clamp(scale, scaleRange[0], scaleRange[1]);
			if (scale == this.scale_)
			{
				return;
			}
			int gameWidth = this.GetGameWidth();
			int gameHeight = this.GetGameHeight();
			this.scale_ = scale;
			this.SetCameraPosition(this.camX_ - (this.GetGameWidth() - gameWidth) / 2, this.camY_ - (this.GetGameHeight() - gameHeight) / 2);
			this.ResetOffscreen();
		}

		public void InitFpsBoost()
		{
			this.nextTime_ = 0L;
			this.fpsCount_ = 0;
			this.skipFps_ = 0;
			this.fpsAveFocus_ = 0;
			this.fpsAve_ = new int[5];
			this.frameSkip_ = false;
			this.aveFps_ = 0;
			this.skipCount_ = 0;
			this.frameSkipCount_ = 0;
			this.frameSkipList_ = new int[]
			{
				1
			};
		}

		/// <summary>
		/// Advances through the step pattern cyclically, as Update does inline.
		/// </summary>
		public int GetFpsSkipNum()
		{
			this.frameSkipCount_ = (this.frameSkipCount_ + 1) % this.frameSkipList_.Length;
			return this.frameSkipList_[this.frameSkipCount_];
		}

		/// <summary>
		/// Once per second, it stores the call count of the past second and averages the non-zero
		/// samples of the last five, plus 1. From the average, it picks a step pattern and sets
		/// frameSkip_ when the average is below 15. Between samples, it only counts calls.
		/// </summary>
		public bool CheckFpsBoost()
		{
			if (this.nextTime_ < JSystem.CurrentTimeMillis())
			{
				this.nextTime_ = JSystem.CurrentTimeMillis() + 1000L;
				this.skipFps_ = this.fpsCount_;
				this.fpsCount_ = 1;
				this.fpsAve_[this.fpsAveFocus_] = this.skipFps_;
				this.fpsAveFocus_ = (this.fpsAveFocus_ + 1) % this.fpsAve_.Length;
				this.aveFps_ = 1;
				int count = 0;
				for (int i = 0; i < this.fpsAve_.Length; i++)
				{
					if (this.fpsAve_[i] > 0)
					{
						count++;
						this.aveFps_ += this.fpsAve_[i];
					}
				}
				if (0 < count)
				{
					this.aveFps_ /= count;
					this.frameSkip_ = (this.aveFps_ < 15);
					// An average of 12 or less always runs two steps per frame.
					if (this.aveFps_ <= 12)
					{
						this.frameSkipList_ = new int[]
						{
							2
						};
					}
					else
					{
						this.frameSkipCount_ = 0;
						// An average of 13 to 17 builds a list of that many entries, of which (20
						// - average) / 2 are 2. With 15, that is two 2s in 15 entries, or 17 steps
						// per 15 frames. The list is then shuffled by random swaps.
						if (this.aveFps_ < 18)
						{
							this.frameSkipList_ = new int[this.aveFps_];
							for (int j = 0; j < this.frameSkipList_.Length; j++)
							{
								if (j < (20 - this.aveFps_) / 2)
								{
									this.frameSkipList_[j] = 2;
								}
								else
								{
									this.frameSkipList_[j] = 1;
								}
							}
							for (int k = 0; k < this.frameSkipList_.Length; k++)
							{
								TaikaiTamakorogashiForm.ArrayChange(this.frameSkipList_, k, AppData.Random(this.frameSkipList_.Length));
							}
						}
						else
						{
							this.frameSkipList_ = new int[]
							{
								1
							};
						}
					}
				}
				else
				{
					this.frameSkip_ = false;
				}
			}
			else
			{
				this.fpsCount_++;
			}
			return this.frameSkip_;
		}

		public static void ArrayChange(int[] list, int index1, int index2)
		{
			int tmp = list[index1];
			list[index1] = list[index2];
			list[index2] = tmp;
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		/// <summary>
		/// Outlined bar: a 1-pixel edge, a background, and a fill of val / max of the inner width,
		/// from the left or, when reversed, from the right. With w 102, val 50 and max 100, the
		/// fill is 50 pixels. val is capped at max.
		/// </summary>
		public static void DrawFillGaugeBar(Graphics g, int x, int y, int w, int h, long val, long max, int edge_color, int color, int back_color, bool reverce)
		{
			if (val > max)
			{
				val = max;
			}
			g.SetColor(edge_color);
			g.FillRect((float)x, (float)y, (float)w, (float)h);
			g.SetColor(back_color);
			g.FillRect((float)(x + 1), (float)(y + 1), (float)(w - 2), (float)(h - 2));
			long fill = val * (long)(w - 2) / max;
			g.SetColor(color);
			if (!reverce)
			{
				g.FillRect((float)(x + 1), (float)(y + 1), (float)fill, (float)(h - 2));
				return;
			}
			g.FillRect((float)(x + w - 1) - (float)fill, (float)(y + 1), (float)fill, (float)(h - 2));
		}

		/// <summary>
		/// Sprite gauge whose fill is clipped to val / max of the sprite width. With a 100-pixel
		/// gauge and stamina 70 of 100, 70 pixels show. Reversed gauges use animation 35 and anchor
		/// the clip at the right end. The non-Japanese art draws an extra frame under the clip.
		/// </summary>
		public void DrawGaugeBar(Graphics g, int x, int y, long val, long max, bool reverce)
		{
			if (val > max)
			{
				val = max;
			}
			int[] sprite = this.apdat_.resTaikai_.seb[34].GetSprite(0, (!Language.Japanese()) ? 2 : 1);
			int gaugeW = sprite[4];
			int gaugeH = sprite[5];
			long fill = val * gaugeW / max;
			if (!reverce)
			{
				if (Language.Japanese())
				{
					this.apdat_.resTaikai_.seb[34].DrawFrame(g, x, y, this.apdat_.resTaikai_.img, 0, 0);
					g.PushImageClip(x + sprite[6], y + sprite[7], fill, gaugeH);
					this.apdat_.resTaikai_.seb[34].DrawFrame(g, x, y, this.apdat_.resTaikai_.img, 0, 1);
					g.PopImageClip();
					return;
				}
				this.apdat_.resTaikai_.seb[34].DrawFrame(g, x, y, this.apdat_.resTaikai_.img, 0, 0);
				this.apdat_.resTaikai_.seb[34].DrawFrame(g, x, y, this.apdat_.resTaikai_.img, 0, 1);
				g.PushImageClip(x + sprite[6], y + sprite[7], fill, gaugeH);
				this.apdat_.resTaikai_.seb[34].DrawFrame(g, x, y, this.apdat_.resTaikai_.img, 0, 2);
				g.PopImageClip();
				return;
			}
			else if (Language.Japanese())
			{
				this.apdat_.resTaikai_.seb[35].DrawFrame(g, x, y, this.apdat_.resTaikai_.img, 0, 0);
				g.PushImageClip(x + sprite[6] + gaugeW - (int)fill, y + sprite[7], fill, gaugeH);
				this.apdat_.resTaikai_.seb[35].DrawFrame(g, x, y, this.apdat_.resTaikai_.img, 0, 1);
				g.PopImageClip();
				return;
			}
			else
			{
				this.apdat_.resTaikai_.seb[35].DrawFrame(g, x, y, this.apdat_.resTaikai_.img, 0, 0);
				this.apdat_.resTaikai_.seb[35].DrawFrame(g, x, y, this.apdat_.resTaikai_.img, 0, 1);
				g.PushImageClip(x + sprite[6] + gaugeW - (int)fill, y + sprite[7], fill, gaugeH);
				this.apdat_.resTaikai_.seb[35].DrawFrame(g, x, y, this.apdat_.resTaikai_.img, 0, 2);
				g.PopImageClip();
				return;
			}
		}

		/// <summary>
		/// Each menu-box helper draws a frame of animation 32 and returns {x, y, w, h} for the
		/// caller to place text, gauges and touch regions.
		/// </summary>
		private int[] DrawMenuBox(Graphics g, int x, int y, int w, int h)
		{
			this.apdat_.resTaikai_.seb[32].DrawFrame(g, x, y, this.apdat_.resTaikai_.img, 0, -1);
			int[] result = new int[]
			{
				x,
				y,
				w,
				h
			};
			return result;
		}

		private int[] DrawMenuBoxHighLight(Graphics g, int x, int y, int w, int h)
		{
			this.apdat_.resTaikai_.seb[32].DrawFrame(g, x, y, this.apdat_.resTaikai_.img, 1, -1);
			int[] result = new int[]
			{
				x,
				y,
				w,
				h
			};
			return result;
		}

		private int[] DrawMenuBoxDisable(Graphics g, int x, int y, int w, int h)
		{
			// The dimmed box uses the highlighted frame drawn at about half opacity, and then
			// restores the normal render mode.
			g.SetRenderMode(0, 128, 127);
			this.apdat_.resTaikai_.seb[32].DrawFrame(g, x, y, this.apdat_.resTaikai_.img, 1, -1);
			g.SetRenderMode(0, 255, 0);
			int[] result = new int[]
			{
				x,
				y,
				w,
				h
			};
			return result;
		}
	}
}
