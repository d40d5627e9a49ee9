/*
 * Runs and draws a timed sequence in which a human walks along a strip of objects, is scored at
 * three parameter stops, and then scrolls to a roulette panel that ends in STATE_GOUKAKU or
 * STATE_HUGOUKAKU. Update advances the state machine once per frame and changes the position,
 * animation, bubble and point fields. Draw and GetHeight only read those fields to render.
 * ChangeState resets frame_, which every timed state measures from. Serialize and Deserialize use
 * one fixed field order and store the human as an index into the shared AppData human list.
 */
using System;
using java.util;
using kairo.unity.graph;
using kairo.unity.io;
using kairo.unity.ui;
using kairo.unity.util;
using kairo.unity;
using surface;
using data;
using main;
using java.io;

namespace game
{

	public class Rankup
	{
		/// <summary>
		/// Update moves FEED_IN to MAIN, TO_RESULT, TO_RESULT2, RESULT, then GOUKAKU or HUGOUKAKU,
		/// then FEED_OUT and FINISH; nothing in this class leaves STATE_WAIT, so a caller must
		/// ChangeState into STATE_FEED_IN.
		/// </summary>
		public const int STATE_WAIT = 0;
		public const int STATE_FEED_IN = 1;
		public const int STATE_MAIN = 2;
		public const int STATE_TO_RESULT = 3;
		public const int STATE_TO_RESULT2 = 4;
		public const int STATE_RESULT = 5;
		public const int STATE_GOUKAKU = 6;
		public const int STATE_HUGOUKAKU = 7;
		public const int STATE_FEED_OUT = 8;
		public const int STATE_FINISH = 9;

		/// <summary>
		/// Only the three PARAM types are scored; GOAL ends the walk in STATE_MAIN and STOP ends it
		/// in STATE_TO_RESULT2.
		/// </summary>
		public const int OBJTYPE_START = 0;
		public const int OBJTYPE_GOAL = 1;
		public const int OBJTYPE_PARAM0 = 2;
		public const int OBJTYPE_PARAM1 = 3;
		public const int OBJTYPE_PARAM2 = 4;
		public const int OBJTYPE_STOP = 5;

		/// <summary>
		/// Indexes into each object's int[] record: type, X along the strip, Y offset, sprite frame
		/// in seb[36] (-1 means not drawn) and layer.
		/// </summary>
		public const int OBJ_TYPE = 0;
		public const int OBJ_X = 1;
		public const int OBJ_Y = 2;
		public const int OBJ_FRAME = 3;
		public const int OBJ_LAY = 4;

		/// <summary>
		/// Full panel height; positions add it back to the bottom, e.g. gameHeight - 35 + 35 - 4
		/// puts the human 4 pixels above the bottom edge.
		/// </summary>
		public const int BACK_H = 35;

		/// <summary>
		/// Frames of seb[37] cycled by the roulette; the shown one is (pointY_ / SPAN_H) % 2.
		/// </summary>
		public readonly static int[] STR_RANKUP_FRAME = new int[]
		{
			2,3
		};

		/// <summary>
		/// Shared by all instances and set lazily by Init, so each constructor runs Init before
		/// anything else touches it.
		/// </summary>
		private static AppData apdat_;

		/// <summary>
		/// Every timed transition compares frame_ against a threshold counted from the last
		/// ChangeState.
		/// </summary>
		public int state_;
		public int frame_;
		public Human human_;
		/// <summary>
		/// Same units as OBJ_X; grows by one per frame while the human walks.
		/// </summary>
		public int humanX_;
		/// <summary>
		/// Draw takes this modulo the frame count of seb[humanSeb_].
		/// </summary>
		public int humanFrame_;
		public int humanSeb_;
		public int humanEye_;
		/// <summary>
		/// Animation counter for the side character in the result panel; ChangeState never resets
		/// it.
		/// </summary>
		public int hisyoFrame_;
		/// <summary>
		/// Scores set from GetTensuu at PARAM0, PARAM1 and PARAM2; their sum decides IsGoukaku.
		/// </summary>
		public int point0_;
		public int point1_;
		public int point2_;
		/// <summary>
		/// Roulette scroll position and its per-frame speed in STATE_RESULT.
		/// </summary>
		public int pointY_;
		public int pointSpeed_;
		/// <summary>
		/// Bubble id, -1 for none, and the frames left before Update clears it.
		/// </summary>
		public int fukidashiId_;
		public int fukidashiFrame_;

		/// <summary>
		/// SPAN_H is the roulette row pitch, 25 - 4 = 21 pixels.
		/// </summary>
		private static int BOX_W = Language.Japanese() ? 76 : 100;
		private static int BOX_H = 25;
		private static int SPAN_H = BOX_H - 4;

		/// <summary>
		/// Roulette timing in STATE_RESULT: spin-up starts at frame 60 and slowdown at frame 130,
		/// or at 140 when IsGoukaku.
		/// </summary>
		private static int ROULETTE_FRAME1 = 60;
		private static int ROULETTE_FRAME2 = ROULETTE_FRAME1 + 70;

		/// <summary>
		/// Strip objects and active effects as int[] records; Deserialize rebuilds both.
		/// </summary>
		public Vector<int[]> objs_;
		public Vector<int[]> effects_;

		/// <summary>
		/// Leaves objs_, effects_ and human_ unset; Deserialize creates both vectors and looks up
		/// the human, so it can follow this constructor.
		/// </summary>
		public Rankup()
		{
			Init();
		}

		/// <summary>
		/// The strip X values work out to START 25, PARAM0 67, PARAM1 119, PARAM2 171, GOAL 232 and
		/// STOP 295. The human starts at 25, on the START object, which STATE_MAIN skips.
		/// </summary>
		public Rankup(Human human)
		{
			Init();

			human_ = human;

			humanX_ = 25;
			humanSeb_ = 17;

			effects_ = new Vector<int[]>();
			objs_ = new Vector<int[]>();

			int[] objStart = new int[]
			{
				OBJTYPE_START,
				(1 - 1) * 26 + 25,
				0,
				-1,
				-1,
			};
			objs_.AddElement(objStart);

			int[] objParam0 = new int[]
			{
				OBJTYPE_PARAM0,
				(3 - 1) * 26 + 15,
				0,
				1,
				0,
			};
			objs_.AddElement(objParam0);

			int[] objParam1 = new int[]
			{
				OBJTYPE_PARAM1,
				(5 - 1) * 26 + 15,
				0,
				2,
				0,
			};
			objs_.AddElement(objParam1);

			int[] objParam2 = new int[]
			{
				OBJTYPE_PARAM2,
				(7 - 1) * 26 + 15,
				0,
				3,
				0,
			};
			objs_.AddElement(objParam2);

			int[] objGoal = new int[]
			{
				OBJTYPE_GOAL,
				(9 - 1) * 26 + 15 + 9,
				0,
				-1,
				-1,
			};
			objs_.AddElement(objGoal);

			int[] objStop = new int[]
			{
				OBJTYPE_STOP,
				(11 - 1) * 26 + 15 + 20,
				0,
				-1,
				-1,
			};
			objs_.AddElement(objStop);

			fukidashiId_ = -1;
		}

		private void Init()
		{
			// Only the first instance fetches the singleton; later instances reuse the static.
			if (apdat_ == null)
				apdat_ = AppData.GetInstance();
		}

		/// <summary>
		/// Deserialize mirrors this exact order, so a new field must go in the same place in both.
		/// </summary>
		public void Serialize(OutputStream os)
		{
			StreamUtil.WriteInt(os, state_);
			StreamUtil.WriteInt(os, frame_);
			// The human must be in apdat_.humans_; otherwise IndexOf writes -1.
			StreamUtil.WriteInt(os, apdat_.humans_.IndexOf(human_));

			StreamUtil.WriteInt(os, humanX_);
			StreamUtil.WriteInt(os, humanFrame_);
			StreamUtil.WriteInt(os, humanSeb_);
			StreamUtil.WriteInt(os, humanEye_);
			StreamUtil.WriteInt(os, hisyoFrame_);
			StreamUtil.WriteInt(os, point0_);
			StreamUtil.WriteInt(os, point1_);
			StreamUtil.WriteInt(os, point2_);
			StreamUtil.WriteInt(os, pointY_);
			StreamUtil.WriteInt(os, pointSpeed_);
			StreamUtil.WriteInt(os, fukidashiId_);
			StreamUtil.WriteInt(os, fukidashiFrame_);

			// Counts and lengths are cast to sbyte and entries to short, so each must fit those
			// ranges to read back unchanged; the largest X here, 295, fits.
			StreamUtil.WriteByte(os, (sbyte)objs_.Size());
			for (int i = 0; i < objs_.Size(); i++)
			{
				int[] obj = objs_.ElementAt(i);
				StreamUtil.WriteByte(os, (sbyte)obj.Length);
				for (int j = 0; j < obj.Length; j++)
					StreamUtil.WriteShort(os, (short)obj[j]);
			}

			StreamUtil.WriteByte(os, (sbyte)effects_.Size());
			for (int i = 0; i < effects_.Size(); i++)
			{
				int[] effect = effects_.ElementAt(i);
				StreamUtil.WriteByte(os, (sbyte)effect.Length);
				for (int j = 0; j < effect.Length; j++)
					StreamUtil.WriteShort(os, (short)effect[j]);
			}
		}

		public void Deserialize(InputStream stream)
		{
			state_ = StreamUtil.ReadInt(stream);
			frame_ = StreamUtil.ReadInt(stream);
			int humanId = StreamUtil.ReadInt(stream);
			// apdat_.humans_ must hold the same humans in the same order as when the data was
			// saved.
			human_ = apdat_.humans_.ElementAt(humanId);

			humanX_ = StreamUtil.ReadInt(stream);
			humanFrame_ = StreamUtil.ReadInt(stream);
			humanSeb_ = StreamUtil.ReadInt(stream);
			humanEye_ = StreamUtil.ReadInt(stream);
			hisyoFrame_ = StreamUtil.ReadInt(stream);
			point0_ = StreamUtil.ReadInt(stream);
			point1_ = StreamUtil.ReadInt(stream);
			point2_ = StreamUtil.ReadInt(stream);
			pointY_ = StreamUtil.ReadInt(stream);
			pointSpeed_ = StreamUtil.ReadInt(stream);
			fukidashiId_ = StreamUtil.ReadInt(stream);
			fukidashiFrame_ = StreamUtil.ReadInt(stream);

			int size = StreamUtil.ReadByte(stream);
			// The vectors are replaced rather than appended to, so any objects from construction
			// are discarded.
			objs_ = new Vector<int[]>();
			for (int i = 0; i < size; i++)
			{
				int length = StreamUtil.ReadByte(stream);
				int[] obj = new int[length];
				for (int j = 0; j < length; j++)
					obj[j] = StreamUtil.ReadShort(stream);

				objs_.AddElement(obj);
			}

			size = StreamUtil.ReadByte(stream);
			effects_ = new Vector<int[]>();
			for (int i = 0; i < size; i++) {
				int length = StreamUtil.ReadByte(stream);
				int[] effect = new int[length];
				for (int j = 0; j < length; j++)
					effect[j] = StreamUtil.ReadShort(stream);

				effects_.AddElement(effect);
			}
		}

		public void ChangeState(int state)
		{
			state_ = state;
			frame_ = 0;
		}

		public void Update()
		{
			// The modulo stops the counters from going negative; they return to 0 after
			// int.MaxValue - 1.
			frame_ = (frame_ + 1) % int.MaxValue;
			hisyoFrame_ = (hisyoFrame_ + 1) % int.MaxValue;
			// Effects advance in every state, including WAIT and FINISH.
			apdat_.UpdateEffect(int.MaxValue, effects_);

			// A count of 30 keeps the bubble for 30 further updates; it is cleared on the 31st,
			// when the count drops below 0.
			if (fukidashiId_ != -1)
			{
				fukidashiFrame_ --;
				if (fukidashiFrame_ < 0)
					fukidashiId_ = -1;
			}

			if (state_ == STATE_WAIT)
			{

			}
			else if (state_ == STATE_FEED_IN)
			{
				humanFrame_ ++;
				// After 20 frames the panel has eased fully open; the bubble count is zeroed so
				// any bubble clears on the next update.
				if (frame_ >= 20)
				{
					ChangeState(STATE_MAIN);
					fukidashiFrame_ = 0;
					humanFrame_ = 0;
				}
			}
			else if (state_ == STATE_FEED_OUT)
			{
				humanFrame_ ++;
				if (frame_ >= 20)
				{
					ChangeState(STATE_FINISH);

					// The human's stamina is reduced by its whole limit and the human is put back
					// to state 0.
					human_.SubStamina(human_.GetStaminaLimit());
					human_.ChangeState(0);
				}
			}
			else if (state_ == STATE_MAIN)
			{
				humanFrame_ ++;

				// The human stands still for 40 frames, with a bubble at frame 10.
				if (frame_ < 40)
				{
					humanSeb_ = 49;
					humanEye_ = 0;

					if (frame_ == 10)
					{
						fukidashiId_ = 1;
						fukidashiFrame_ = 30;
					}
					return;
				}

				// objPoint is a non-START object the human stands on, and objNext is one the human
				// has just passed by one step; the loop breaks on the first match, so at most one
				// of them is set.
				int[] objNext = null;
				int[] objPoint = null;
				for (int i = 0; i < objs_.Size(); i++)
				{
					int[] obj = objs_.ElementAt(i);
					if (obj[OBJ_TYPE] == OBJTYPE_START)
						continue;

					if (humanX_ == obj[OBJ_X])
					{
						objPoint = obj;
						break;
					}

					if (humanX_ - 1 == obj[OBJ_X])
					{
						objNext = obj;
						break;
					}
				}

				// When nothing is under the human, it steps one unit per frame; the animation
				// restarts only when it switches into walking seb 1.
				if (objPoint == null)
				{
					humanX_ ++;

					int previousSeb = humanSeb_;
					humanSeb_ = 1;
					humanEye_ = -1;
					if (previousSeb != humanSeb_)
						humanFrame_ = 0;
				}
				else
				{
					// Reaching GOAL at 232 ends the scoring walk.
					if (objPoint[OBJ_TYPE] == OBJTYPE_GOAL)
						ChangeState(STATE_TO_RESULT);
					else
					{
						int effX = this.humanX_ + (8 + 6);
						// Here GetHeight is BACK_H, so effY works out to gameHeight - 4, the
						// human's foot line.
						int effY = GameView.GetInstance().GetGameHeight() - GetHeight() + BACK_H - 4;

						// Arriving while walking switches to seb 176 and restarts humanFrame_,
						// which then times the stop: bubble at 20, score at 60, leave at 120.
						if (objNext == null && objPoint != null && humanSeb_ == 1)
						{
							humanFrame_ = 0;
							humanSeb_ = 176;
						}

						if (humanFrame_ == 20)
						{
							// Random(3) results 0, 1 and 2 each select one bubble id.
							int rand = main.AppData.Random(3);
							if (rand == 0)
								fukidashiId_ = 28;
							if (rand == 1)
								fukidashiId_ = 52;
							if (rand == 2)
								fukidashiId_ = 51;
							fukidashiFrame_ = 30;
						}
						else if (humanFrame_ == 60)
						{
							// pos, 0 to 2, is passed to both the attack effects and GetTensuu.
							int pos = 0;
							if (objPoint[OBJ_TYPE] == OBJTYPE_PARAM0)
								pos = 0;
							if (objPoint[OBJ_TYPE] == OBJTYPE_PARAM1)
								pos = 1;
							if (objPoint[OBJ_TYPE] == OBJTYPE_PARAM2)
								pos = 2;

							// Random(2) gives 3 or 4 attacks, each passed i * 2. The damage and
							// animation effects get 25 + 2 * (num - 1), which is 29 for three
							// attacks and 31 for four.
							int num = 3 + main.AppData.Random(2);
							for (int i = 0; i < num; i++)
							{
								apdat_.AddEffectAttack(effects_, this.humanX_
								- (8), effY - 10 - (16), effX, effY - (16), pos, i * 2);
							}

							int tensuu = GetTensuu(pos);
							if (objPoint[OBJ_TYPE] == OBJTYPE_PARAM0)
								point0_ = tensuu;
							if (objPoint[OBJ_TYPE] == OBJTYPE_PARAM1)
								point1_ = tensuu;
							if (objPoint[OBJ_TYPE] == OBJTYPE_PARAM2)
								point2_ = tensuu;

							int frame = 25 + (2 * (num - 1));
							apdat_.AddEffectDamage(effects_, effX, effY, tensuu, 5, 0, frame);
							apdat_.AddEffectComAnimation(effects_, 60, effX, effY - 5, frame);
						}
						else if (humanFrame_ >= 120)
						{
							this.humanX_ ++;
							humanSeb_ = 1;
							humanFrame_ = 0;
						}
					}
				}
			}
			else if (state_ == STATE_TO_RESULT)
			{
				// Draw scrolls the view during frames 10 to 29 of this 40-frame pause.
				if (frame_ >= 40)
					ChangeState(STATE_TO_RESULT2);
			}
			else if (state_ == STATE_TO_RESULT2)
			{
				humanFrame_ ++;

				// This scan skips GOAL, so the human walks on from 232; START and the PARAM
				// objects are behind it, leaving STOP at 295 as the next match.
				int[] objDoor = null;
				for (int i = 0; i < objs_.Size(); i++)
				{
					int[] obj = objs_.ElementAt(i);
					if (obj[OBJ_TYPE] == OBJTYPE_GOAL)
						continue;

					if (humanX_ == obj[OBJ_X])
					{
						objDoor = obj;
						break;
					}
				}

				if (objDoor == null)
				{
					humanX_ ++;

					int previousSeb = humanSeb_;
					humanSeb_ = 1;
					humanEye_ = -1;
					if (previousSeb != humanSeb_)
						humanFrame_ = 0;
				}
				else
				{
					if (objDoor[OBJ_TYPE] == OBJTYPE_STOP)
					{
						ChangeState(STATE_RESULT);
						humanSeb_ = 17;
						humanFrame_ = 0;
					}
				}
			}
			else if (state_ == STATE_RESULT)
			{
				humanFrame_ ++;

				// Speed is 0 before frame 60. It then eases from 0 to 8 through Graph.Easing with
				// span 20, and after rEND from 8 to 0 with span 4; total is the number of frames
				// into the current phase.
				int total = 0;
				pointSpeed_ = 0;

				// A passing result spins 10 frames longer, so the reel comes to rest at a
				// different offset.
				int rEND = IsGoukaku() ? ROULETTE_FRAME2 + 10 : ROULETTE_FRAME2;

				if (frame_ >= rEND)
				{
					total = frame_ - rEND;
					pointSpeed_ = Graph.Easing(8, 0, 4, total, 80);
				}
				else if (frame_ >= ROULETTE_FRAME1)
				{
					total = frame_ - ROULETTE_FRAME1;
					pointSpeed_ = Graph.Easing(0, 8, 20, total, 80);
				}
				pointY_ += pointSpeed_;
				// After slowdown, the reel creeps one pixel per frame until pointY_ is a multiple
				// of 21, e.g. 100 % 21 = 16 needs 5 more frames; because the creep sets speed to
				// 1, the verdict below waits for alignment.
				if (frame_ >= ROULETTE_FRAME2 && pointSpeed_ == 0 && pointY_ % SPAN_H != 0)
				{
					pointSpeed_ = 1;
					pointY_ += pointSpeed_;
				}

				if (frame_ == 20)
				{
					fukidashiId_ = 6;
					fukidashiFrame_ = 60;
				}

				// A bubble count of int.MaxValue keeps the verdict bubble up for the rest of the
				// sequence.
				if (frame_ >= ROULETTE_FRAME2)
				{
					if (pointSpeed_ == 0)
					{
						if (IsGoukaku())
						{
							ChangeState(STATE_GOUKAKU);
							humanFrame_ = 0;
							humanSeb_ = 49;
							humanEye_ = 0;
							fukidashiId_ = 14;
							fukidashiFrame_ = int.MaxValue;
						}
						else
						{
							ChangeState(STATE_HUGOUKAKU);
							humanFrame_ = 0;
							humanSeb_ = 65;
							humanEye_ = 2;
							fukidashiId_ = 25;
							fukidashiFrame_ = int.MaxValue;
						}
					}
				}
				else if (frame_ >= 100)
					humanEye_ = 1;
			}
			else if (state_ == STATE_GOUKAKU)
			{
				// Both verdict states hold for 40 frames, then feed out.
				humanFrame_ ++;

				if (frame_ >= 40)
					ChangeState(STATE_FEED_OUT);
			}
			else if (state_ == STATE_HUGOUKAKU)
			{
				humanFrame_ ++;
				if (frame_ >= 40)
					ChangeState(STATE_FEED_OUT);
			}
			else if (state_ == STATE_FINISH)
			{
			}
		}

		/// <summary>
		/// Height is 0 in WAIT and FINISH, eases from 0 to 35 during FEED_IN and back during
		/// FEED_OUT, and is the full 35 in every other state.
		/// </summary>
		public int GetHeight()
		{
			int height = BACK_H;

			if (state_ == STATE_WAIT)
				height = 0;
			else if (state_ == STATE_FEED_IN)
				height = Graph.Easing(0, BACK_H, 20, frame_, 80);
			else if (state_ == STATE_FEED_OUT)
				height = Graph.Easing(BACK_H, 0, 20, frame_, 80);
			else if (
				state_ == STATE_MAIN || state_ == STATE_TO_RESULT ||
				state_ == STATE_TO_RESULT2 || state_ == STATE_RESULT ||
				state_ == STATE_GOUKAKU || state_ == STATE_HUGOUKAKU)
			{}
			else if (state_ == STATE_FINISH)
				height = 0;

			return height;
		}

		/// <summary>
		/// Returns the panel height; when it is 0, only the final PopClip runs.
		/// </summary>
		public int Draw(Graphics g)
		{
			int height = GetHeight();

			int w = GameView.GetInstance().GetGameWidth();
			int h = GameView.GetInstance().GetGameHeight();

			int cX = w / 2;
			int bY = h - height;

			// There are two screens side by side: the strip at offsetX and the result panel at
			// offsetX + w. Result states use -w, so only the panel shows, and they draw layer 1 of
			// seb[35].
			int offsetX = 0;
			int layer = 0;
			if (state_ == Rankup.STATE_RESULT || state_ == Rankup.STATE_TO_RESULT2 ||
				state_ == Rankup.STATE_FEED_OUT || state_ == Rankup.STATE_GOUKAKU ||
				state_ == Rankup.STATE_HUGOUKAKU)
			{
				layer = 1;
				offsetX = -w;
			}

			if (height > 0)
			{
				// Frames 0 to 9 show the strip. Frames 10 to 29 ease offsetX from 0 to -w and draw
				// each half clipped, the right half using the last frame of seb[35]. Later frames
				// draw only that last frame and then fix offsetX at -w.
				if (state_ == Rankup.STATE_TO_RESULT)
				{
					if (frame_ < 10)
					{
						apdat_.resGame_.seb[35].DrawFrame(g, offsetX + cX, bY, apdat_.resGame_.img, layer, -1);
					}
					else if (frame_ < (10 + 20))
					{
						offsetX = Graph.Easing(0, -w, 20, frame_ - 10, 80);

						g.ClipRect(offsetX, 0, w, h, true);
						apdat_.resGame_.seb[35].DrawFrame(g, offsetX + cX, bY, apdat_.resGame_.img, layer, -1);
						g.PopClip();

						g.ClipRect(offsetX + w, 0, w, h, true);
						layer = apdat_.resGame_.seb[35].GetMaxFrame() - 1;
						apdat_.resGame_.seb[35].DrawFrame(g, offsetX + cX + w, bY, apdat_.resGame_.img, layer, -1);
						g.PopClip();
					}
					else
					{
						layer = apdat_.resGame_.seb[35].GetMaxFrame() - 1;
						apdat_.resGame_.seb[35].DrawFrame(g, offsetX + cX, bY, apdat_.resGame_.img, layer, -1);

						offsetX = -w;
					}
				}
				else
					apdat_.resGame_.seb[35].DrawFrame(g, cX, bY, apdat_.resGame_.img, layer, -1);

				for (int i = 0; i < objs_.Size(); i++)
				{
					int[] obj = objs_.ElementAt(i);
					if (obj[OBJ_FRAME] == -1)
						continue;

					// Object X is relative to a 240-wide strip centred in the game width; Y
					// follows the human's foot line.
					int iX = (w - 240) / 2 + offsetX + obj[OBJ_X] + 6;
					int iY = GameView.GetInstance().GetGameHeight() - height + obj[OBJ_Y] + (BACK_H) - 4;

					apdat_.resGame_.seb[36].DrawFrame(g, iX, iY, apdat_.resGame_.img, obj[OBJ_FRAME], obj[OBJ_LAY]);
				}

				int fame = humanFrame_ % apdat_.resBody_.seb[humanSeb_].GetMaxFrame();
				int hY = bY + BACK_H - 4;
				int hX = (w - 240) / 2 + humanX_;
				// The human shifts with the scroll only by what AppData.ClampMin returns for
				// offsetX and -240.
				hX += AppData.ClampMin(offsetX, -240);

				human_.Draw(g, hX, hY, humanSeb_, fame, null);
				if (fukidashiId_ != -1)
					apdat_.DrawFukidashi(g, hX, hY - (25), fukidashiId_);

				// Drawn one screen to the right of the strip, so the panel slides in with the
				// scroll.
				if (state_ == Rankup.STATE_RESULT || state_ == Rankup.STATE_TO_RESULT ||
					state_ == Rankup.STATE_TO_RESULT2 ||
					state_ == Rankup.STATE_GOUKAKU || state_ == Rankup.STATE_HUGOUKAKU ||
					state_ == Rankup.STATE_FEED_OUT)
				{
					int iX = offsetX + w + (w - 240) / 2 + (240 - Rankup.BOX_W) / 2;
					int iY = bY + 6;

					int[] rects = AppData.FillRect3(g, iX, iY, BOX_W, BOX_H,
						Graphics.GetColorOfRGB(183, 96, 19),
						Graphics.GetColorOfRGB(244, 158, 78),
						Graphics.GetColorOfRGB(255, 242, 156));
					g.ClipRect(rects[0] + 2, rects[1] + 2, rects[2] - 4, rects[3] - 4, true);

					// mrItemX is a Y coordinate: the box centre plus the offset within the current
					// row, pinned to the centre once the reel is still.
					int mrItemX = rects[1] + rects[3] / 2 + (pointY_ % SPAN_H);
					if (frame_ >= ROULETTE_FRAME2 && pointSpeed_ == 0)
						mrItemX = rects[1] + rects[3] / 2;

					int itemIdx = (pointY_ / SPAN_H) % (STR_RANKUP_FRAME.Length);
					// In the first row and before frame 80, the point total is drawn with two
					// seb[37] frames, and the first roulette entry sits one row above it, ready to
					// scroll in.
					if (pointY_ < SPAN_H && frame_ < (ROULETTE_FRAME1 + 20))
					{
						int tensuu = point0_ + point1_ + point2_;

						int adjust = 0;
						if (Language.English())
							adjust = -12;

						apdat_.resGame_.seb[37].DrawFrame(g, rects[0] + 4, mrItemX, apdat_.resGame_.img, 0, -1);
						apdat_.resGame_.seb[37].DrawFrame(g, rects[0] + rects[2] - 17 + adjust, mrItemX, apdat_.resGame_.img, 1, -1);
						apdat_.DrawNumImage(g, 1, "", tensuu, "", rects[0] + rects[2] - 17 - 3 + adjust, mrItemX, 0, 36);

						apdat_.resGame_.seb[37].DrawFrame(g, rects[0] + rects[2] / 2, mrItemX - SPAN_H, apdat_.resGame_.img, STR_RANKUP_FRAME[itemIdx], -1);
					}
					else
					{
						// Otherwise the current entry and the next one, a row above, are drawn so
						// the reel scrolls continuously.
						apdat_.resGame_.seb[37].DrawFrame(g, rects[0] + rects[2] / 2, mrItemX, apdat_.resGame_.img, STR_RANKUP_FRAME[itemIdx], -1);

						itemIdx = (itemIdx + 1) % (STR_RANKUP_FRAME.Length);
						apdat_.resGame_.seb[37].DrawFrame(g, rects[0] + rects[2] / 2, mrItemX - SPAN_H, apdat_.resGame_.img, STR_RANKUP_FRAME[itemIdx], -1);
					}

					g.PopClip();

					int fX = offsetX + w + (w - 240) / 2 + 240 - 55;
					// Side character animation is 96 until a verdict, then 58 or 52 depending on
					// IsGoukaku.
					int charaIdx = 96;
					if (state_ == STATE_GOUKAKU || state_ == STATE_HUGOUKAKU || state_ == STATE_FEED_OUT)
					{
						if (IsGoukaku())
							charaIdx = 58;
						else
							charaIdx = 52;
					}
					int hisyoIdx = hisyoFrame_ % apdat_.resCom_.seb[charaIdx].GetMaxFrame();
					apdat_.resCom_.seb[charaIdx].DrawFrame(g, fX, hY, apdat_.resCom_.img, hisyoIdx, -1);
				}

				// DrawEffect receives the negated centring margin and scroll offset, because
				// effects were placed from humanX_ without them.
				apdat_.DrawEffect(g, -(w - 240) / 2 - offsetX, 0, effects_, -1, -1, -1, -1);
			}

			g.PopClip();

			return height;
		}

		/// <summary>
		/// Compares point0_ + point1_ + point2_ with the threshold for the human's jobRank_; e.g.
		/// 12 + 9 + 10 = 31 against 30 is true.
		/// </summary>
		public bool IsGoukaku()
		{
			JobData jobData = human_.GetJobData();

			int tensuu = point0_ + point1_ + point2_;
			return tensuu >= jobData.goukakuten_[human_.jobRank_];
		}

		/// <summary>
		/// Graph.Easing runs from 0 to the rank's tensuu_ value, with the rank's goukakuParam_
		/// entry for p as the span and GetParam(p, true) as the position. A result strictly between
		/// 10 and that maximum gets Random2(10) added and is clamped to 1..maximum. Results of 10
		/// or less, and the full maximum, are kept as they are.
		/// </summary>
		public int GetTensuu(int p)
		{
			JobData jobData = human_.GetJobData();

			int tensuu = jobData.tensuu_[human_.jobRank_];
			int tensuu2 = Graph.Easing(0, tensuu, jobData.goukakuParam_[human_.jobRank_][p], human_.GetParam(p, true), 0);

			if (tensuu2 > 10 && tensuu2 < tensuu)
				tensuu2 = AppData.Clamp(tensuu2 + AppData.Random2(10), 1, tensuu);

			return tensuu2;
		}
	}

}
