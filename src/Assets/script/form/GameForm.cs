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
			
			if (apdat_.save_.ints[STATE_CHANGE_HATAKE] == 1)
			{
				rep = 2;
			}
			
			if (rep == 1 && ENABLE_FRAME_SKIP)
			{
				CheckFpsBoost();
				frameSkipCount_ = (frameSkipCount_ + 1) % frameSkipList_.Length;
				rep = frameSkipList_[frameSkipCount_];
			}
			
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
			if (Config.DEBUG_FAST && canvas_.CheckKeyState(128) && update_ % 20 != 0)
			{
				return true;
			}
			
			
			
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
				if (i == 0 || Active())
				{
					_update(i, ts);
				}
			}
			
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
				camX_ = AppData.Clamp(apdat_.save_.ints[4] - GetGameWidth() / 2, map.viewX_, mapr - GetGameWidth());
				camY_ = AppData.ClampMin(apdat_.save_.ints[5] - GetGameHeight() / 2, map.viewY_);
				camY_ = AppData.ClampMax(camY_, mapb - GetGameHeight());
			}
		}
}
