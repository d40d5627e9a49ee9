/*
 * Runs the game form's per-frame update. It picks how many simulation steps to run this frame from
 * a save flag, the measured frame rate, debug keys and touch state, runs them, and then does any
 * pending auto-save. The cursor and camera helpers keep the cursor in save ints 4 and 5 and clamp
 * the camera to the current map's view rectangle. CheckFpsBoost refreshes frameSkipList_ about
 * once per second, and Update cycles through that list. InitFpsBoost allocates the arrays both of
 * them index into.
 */
namespace form
{
	using Config = kairo.common.cfg.Config;
	using Canvas = kairo.unity.ui.Canvas;
	using IApplication = kairo.unity.ui.IApplication;
	using JSystem = java.lang.JSystem;
	using StringEx = java.lang.StringEx;
	using AppData = main.AppData;
	
	public partial class GameForm : MyFormBase
	{
		
		public override bool Update()
		{
			base.Update();
			
			VIEW_W = view_.GetGameWidth();
			VIEW_H = view_.GetGameHeight() - VIEW_Y;
			if (Config.DEBUG_CMD_DEV && canvas_.CheckKeyPulse(1))
			{
				return formMan_.Push(new DebugForm());
			}
			if (dialog_ != null && dialog_.dialogId_ == DLGID_TESTLIMIT)
			{
				formMan_.RemoveAllForms();
				
				string packageName = IApplication.GetCurrentApp().GetPackageName();
				packageName = StringEx.SubstringJ(packageName, 0, StringEx.Length(packageName) - 1);
				if (GameDefines.isOpenSite)
				{
					Canvas.OpenBrowser(GameDefines.URL_SITE);
				}
				return true;
			}
			int rep = 1;
			
			// A save value of 1 in slot 11 requests two steps per frame.
			if (apdat_.save_.ints[11] == 1)
			{
				rep = 2;
			}
			
			// Frame skip applies only when no double speed was requested; the index wraps, so each
			// list entry is used once per cycle.
			if (rep == 1 && ENABLE_FRAME_SKIP)
			{
				CheckFpsBoost();
				frameSkipCount_ = (frameSkipCount_ + 1) % frameSkipList_.Length;
				rep = frameSkipList_[frameSkipCount_];
			}
			
			// Any nonzero state forces a single step, overriding both the save flag and frame
			// skip.
			if (state_ != 0)
			{
				rep = 1;
			}
			if (Config.DEBUG_FAST && canvas_.CheckKeyState(16))
			{
				rep = 20;
				if (canvas_.CheckKeyState(32))
				{
					rep *= 20;
				}
			} 
			if (Config.DEBUG_FAST && canvas_.CheckKeyState(32))
			{
				rep = 4;
				if (canvas_.CheckKeyState(32))
				{
					rep *= 2;
				}
			}
			// While debug key 128 is held, only every 20th update value gets past this point.
			if (Config.DEBUG_FAST && canvas_.CheckKeyState(128) && update_ % 20 != 0)
			{
				return true;
			}
			
			
			
			// The flag is cleared as it is read, so a touch limits only this one frame to one
			// step.
			bool ts = touchSkip_;
			touchSkip_ = false;
			if (ts)
			{
				rep = 1;
			}
			
			if (apdat_.IsPushSoftLabel(8))
			{
				buildRotate_ = 0;
				return base.Push(menu_);
			}
			if (apdat_.IsPushSoftLabel(7))
			{
				return base.Push(new SubForm(6));
			}
			
			long starttm = JSystem.CurrentTimeMillis();
			for (int i = 0; i < rep; i++)
			{
				// The first step always runs; further steps run only while Active() stays true.
				if (i == 0 || Active())
				{
					_update(i, ts);
				}
			}
			
			// Saving waits until this form is on top, and the flag is cleared only after saving.
			if (autoSave_ && apdat_.IsTopForm(this))
			{
				apdat_.SaveGame(true);
				autoSave_ = false;
			}
			updateMillis_ = JSystem.CurrentTimeMillis() - starttm; 
			
			if (!touchCameraPoint_.IsEmpty())
			{
				touchCameraPoint_.RemoveElementAt(touchCameraPoint_.Size() - 1);
			}
				
				return true;
			} 
			
			public void SetCursor(int x, int y)
			{
				game.Map map = apdat_.scene_.GetCurrentMap();
				int mapr = map.viewX_ + map.viewW_;
				int mapb = map.viewY_ + map.viewH_;
				apdat_.save_.ints[4] = AppData.Clamp(x, map.viewX_, mapr - 6);
				apdat_.save_.ints[5] = AppData.Clamp(y, map.viewY_, mapb - 6);
				camX_ = AppData.Clamp(apdat_.save_.ints[4] - VIEW_W / 2, map.viewX_, mapr - VIEW_W);
				camY_ = AppData.Clamp(apdat_.save_.ints[5] - VIEW_H / 2, map.viewY_, mapb - VIEW_H);
				// Example: viewX 0, viewW 100, game width 40, cursor 10 gives 10-20=-10, which is
				// clamped to 0; cursor 90 gives 70, clamped to 60.
				camX_ = AppData.Clamp(apdat_.save_.ints[4] - GetGameWidth() / 2, map.viewX_, mapr - GetGameWidth());
				camY_ = AppData.ClampMin(apdat_.save_.ints[5] - GetGameHeight() / 2, map.viewY_);
				camY_ = AppData.ClampMax(camY_, mapb - GetGameHeight());
			}

			// カーソルのマス
			public int[] GetCurCellLocation()
			{
				game.Map map = apdat_.scene_.GetCurrentMap();
				return map.GetCellLocation(apdat_.save_.ints[4], apdat_.save_.ints[5]);
			}

			// カメラだけ動かす(タッチスクロール)
			public void SetCameraPosition(int x, int y)
			{
				game.Map map = apdat_.scene_.GetCurrentMap();
				int mapr = map.viewX_ + map.viewW_;
				int mapb = map.viewY_ + map.viewH_;
				camX_ = AppData.Clamp(x, map.viewX_, mapr - GetGameWidth());
				camY_ = AppData.ClampMin(y, map.viewY_);
				camY_ = AppData.ClampMax(camY_, mapb - GetGameHeight());
			}

			// タッチスクロールをやめてカーソルへ
			public void ResetCursor()
			{
				// Clears all touch-scroll momentum and drag state, then re-centres the camera on
				// the stored cursor.
				cursorPressCnt_ = 0;
				cursorHideWait_ = 0;
				touchCameraSpeed_.Set(0, 0, 0);
				touchCameraDecimal_.Set(0, 0, 0);
				touchCameraPoint_.RemoveAllElements();
				touchDragCamera_ = false;
				touchBuildDrag_ = false;
				touchCursorRevision_ = false;
				SetCursor(apdat_.save_.ints[4], apdat_.save_.ints[5]);
			}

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

			// 20fps未満なら一部の更新を2回行う
			public bool CheckFpsBoost()
			{
				// When a second has passed, fpsCount_ holds the frames counted since the last
				// sample; it restarts at 1 to count this call.
				if (nextTime_ < JSystem.CurrentTimeMillis())
				{
					nextTime_ = JSystem.CurrentTimeMillis() + 1000L;
					skipFps_ = fpsCount_;
					fpsCount_ = 1;
					fpsAve_[fpsAveFocus_] = skipFps_;
					fpsAveFocus_ = (fpsAveFocus_ + 1) % fpsAve_.Length;
					// The sum starts at 1, so samples 14 and 16 average to (1+30)/2=15.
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
						frameSkip_ = aveFps_ < 15;
						// At 12 fps or lower, every frame runs two steps.
						if (aveFps_ <= 12)
						{
							frameSkipList_ = new int[] { 2 };
						}
						else
						{
							frameSkipCount_ = 0;
							if (aveFps_ < 18)
							{
								// Example: at 15 fps the list has 15 entries, the first
								// (20-15)/2=2 of them are 2, and random swaps then spread those
								// extra steps across the second.
								frameSkipList_ = new int[aveFps_];
								for (int i = 0; i < frameSkipList_.Length; i++)
								{
									frameSkipList_[i] = i < (20 - aveFps_) / 2 ? 2 : 1;
								}
								for (int i = 0; i < frameSkipList_.Length; i++)
								{
									AppData.ArrayChange(frameSkipList_, i, AppData.Random(frameSkipList_.Length));
								}
							}
							else
							{
								// At 18 fps or more, frames run a single step.
								frameSkipList_ = new int[] { 1 };
							}
						}
					}
					else
					{
						// With no positive samples, the list is left unchanged.
						frameSkip_ = false;
					}
				}
				else
				{
					fpsCount_++;
				}
				return frameSkip_;
			}
		}
}
