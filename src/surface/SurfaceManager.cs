/*
 * Builds and lays out three on-screen surfaces, a game view, a gamepad and an ad banner, through
 * one instance registered with the canvas. Setup creates that instance once, records whether the
 * app started wide, loads view and pad data from a stored archive and adds the three surfaces to
 * the inherited surface list. AdjustSurfaceLayout refreshes the ad flag and then sizes and places
 * each surface from the current screen and canvas size. Draw and DrawComponents paint the surfaces
 * and touch effects. The static view_, gpad_ and gban_ fields are assigned in Setup, so it must
 * run before any layout or drawing.
 */
namespace surface
{
	using System;

	using Graphics = kairo.unity.ui.Graphics;
	using Canvas = kairo.unity.ui.Canvas;
	using IApplication = kairo.unity.ui.IApplication;
	using SurfaceManagerBase = kairo.unity.surface.SurfaceManagerBase;
	using JarInflater = kairo.unity.util.JarInflater;
	using Storage = kairo.unity.io.Storage;
	using MyBilling = system.billing.MyBilling;
	using FormManager = form.FormManager;
	using Config = kairo.common.cfg.Config;

	public class SurfaceManager : SurfaceManagerBase
	{
		// instance
		internal static SurfaceManager instance_ = null;

		// surface
		public static GameView view_;
		public static GamePad gpad_;
		public static system.surface.GameBanner gban_;
		
		// screen
		internal bool wide_;
		internal bool layoutMode_;
		/// <summary>
		/// Latched by AdjustSurfaceLayout so that a later portrait layout stays fullscreen.
		/// </summary>
		private bool _full_screen;

		// initialize
		private SurfaceManager()
		{
			
		}
		
		// setup
		public static void Setup()
		{
			// Later calls return at once, so the surfaces are added to the list only once.
			if(instance_ != null){
				return;
			}
			instance_ = new SurfaceManager();
			
			// app
			IApplication app = IApplication.GetCurrentApp();
			if(!app.IsSide()){
				instance_.wide_ = app.GetWidth() > app.GetHeight();
			} else {
				instance_.wide_ = app.GetWidth() < app.GetHeight();
			}
			
			Canvas canvas = Canvas.GetInstance();
			canvas.SetSurfaceManager(instance_);
			
			// load surface
			JarInflater jarInflater = null;
			// If reading or loading throws, the exception is ignored and the surfaces are still
			// added below.
			try {
				jarInflater = new JarInflater(Storage.Read(3, false, "system.dat"));
				GameView.Load(jarInflater);
				GamePad.Load(jarInflater);
			} catch(Exception e){
			}finally {
			if(jarInflater != null)
				jarInflater.Close();
				jarInflater = null;
			}
			
			instance_.surfaceList_.Add(view_ = GameView.GetInstance());
			instance_.surfaceList_.Add(gpad_ = GamePad.GetInstance());
			instance_.surfaceList_.Add(gban_ = system.surface.GameBanner.GetInstance());
		}
		
		// view size
		public override void AdjustSurfaceLayout()
		{
			main.AppData appData = main.AppData.GetInstance();
			Canvas canvas = Canvas.GetInstance();
			TouchEffectManager touchEffectManager = TouchEffectManager.GetInstance();
			
			FormManager formManager = form.FormManager.GetInstance();
			// With no form open, nothing is laid out.
			if(formManager.GetFormsNum() == 0){
				return;
			}
			
			kairo.unity.form.FormBase topForm = formManager.GetForm(0);
			
			// A pad height of zero means no earlier pass has sized the pad. On that pass, a
			// fullscreen switch is followed by a short sleep.
			bool firstLayout = gpad_.GetHeight() == 0;
			
			UpdateAdMobView();
			
			if(!canvas.IsGetStatusBarHeight()){
				canvas.GetStatusBarHeight();
			}
			if(!canvas.IsGetStatusBarPosition()){
				canvas.GetStatusBarPosition();
			}
			
			IApplication app = IApplication.GetCurrentApp();
			int screenWidth = app.GetWidth();
			int screenHeight = app.GetHeight();
			int width = canvas.GetWidth2();
			int height = canvas.GetHeight2();
			
			// If the orientation differs from the one in wide_, both size pairs are swapped. For
			// example, with wide_ false, no side mode and a 1920x1080 screen, the values become
			// 1080x1920.
			if(!wide_ && (app.IsSide() ? screenWidth < screenHeight : screenWidth > screenHeight) || 
					wide_ && (app.IsSide() ? screenWidth > screenHeight : screenWidth < screenHeight)){
				
				int swap = screenWidth;
				screenWidth = screenHeight;
				screenHeight = swap;
				
				swap = width;
				width = height;
				height = swap;
			}
			// Ad height is taken off when ads are enabled and either AD_SIZE is 4 or the screen is
			// taller than wide.
			if(Config.AD_SIZE == 4 || screenHeight > screenWidth){
				if(GameDefines.ADMOB_ENABLE){
					screenHeight = screenHeight - GameDefines.GetAdHeight(); 
					height = height - GameDefines.GetAdHeight(); 
				}
			}
			
			float screenScaleRatio = app.GetScaleRatio(true);
			// The pad ratio works out to 240/320 of the screen ratio. For example, 300 gives a
			// tmpHeight of 720 and a pad ratio of 225.
			float tmpHeight = (float)(240f * screenScaleRatio / 100f);
			float tmpWidth = 320f;
			
			view_.SetScaleRatio(app.GetScaleRatio(false));
			gpad_.SetScaleRatio(tmpHeight * 100 / tmpWidth);
			
			int prevViewWidth = view_.GetWidth();
			int prevViewHeight = view_.GetHeight();
			int prevPadWidth = gpad_.GetWidth();
			int prevPadHeight = gpad_.GetHeight();
			
			float viewScaleRatio = view_.GetScaleRatio();
			float padScaleRatio = gpad_.GetScaleRatio();
			
			// The view is 240 units square, scaled by a percentage. A ratio of 250 gives 600x600,
			// and the added 0.01 keeps float error from truncating one pixel short.
			view_.SetSize((int)(240 * viewScaleRatio / 100f + 0.01f), (int)(240 * viewScaleRatio / 100f + 0.01f));
			gpad_.SetSize(view_.GetWidth(), height);
			
			int tmpPadFullSize = (int)(GamePad.SIZE_FULL * padScaleRatio / 100f + 0.01f);
			int tmpPadMinSize = (int)(GamePad.SIZE_PLAIN * padScaleRatio / 100f + 0.01f);
			int tmpPadShortSize = (int)(GamePad.SIZE_PLAIN_MIN * padScaleRatio / 100f + 0.01f);
			
			// The original mode is kept because the branch further down uses it, not the forced
			// mode 2.
			int gpadMode = gpad_.GetMode();
			if(gpad_.GetMode() != 2){
				gpad_.SetMode(2);
			}
			
			int softkeyHeight = 0;
			
			gpad_.SetHeight(softkeyHeight);
			
			bool fullscreen = false;
			if(prevViewWidth > prevViewHeight){
				fullscreen = true;
			}
	
			// Fullscreen is kept if the previous view was wider than tall, or while the latch is
			// set. Otherwise it is switched on and latched when the view plus the status bar is
			// shorter than 320 scaled units, which is 960 at a ratio of 300.
			if(prevViewWidth > prevViewHeight){
				fullscreen = true;
			} else if(prevViewWidth < prevViewHeight && _full_screen){
				fullscreen = _full_screen;
			}
			else if(prevViewWidth < prevViewHeight && prevViewHeight + softkeyHeight + canvas.GetStatusBarHeight() < 320f * screenScaleRatio / 100f){
				fullscreen = true;
				_full_screen = true;
			}
			if(fullscreen != canvas.IsFullscreen()){
				canvas.Fullscreen(fullscreen);
				if(firstLayout){
					try {
						java.lang.JThread.Sleep(100);
					}catch(Exception e) {
					}
				}
			}
			
			// The canvas size is read again after any fullscreen change, and the ad height is
			// taken off again.
			width = canvas.GetWidth2();
			height = canvas.GetHeight2();
			if(Config.AD_SIZE == 4 || screenHeight > screenWidth){
				if(GameDefines.ADMOB_ENABLE){
					height = height - GameDefines.GetAdHeight(); 
				}
			}
			
			if(gpadMode == 2){
				// In portrait, the view fills the height up to a viewport-based cap, centred
				// horizontally and aligned to the bottom. Otherwise it fills the canvas.
				if(width < height){
					int viewMaxHeight = 0;
					if(layoutMode_){
						int[] viewport = app.GetViewport();
						viewMaxHeight = (int)(viewport[1] * viewScaleRatio / 100f + 0.01f);
					}
					view_.SetHeight(height - softkeyHeight);
					if(viewMaxHeight > 0 && view_.GetHeight() > viewMaxHeight){
						view_.SetHeight(viewMaxHeight);
					}
					view_.SetLocation((width - view_.GetWidth()) / 2, height - (view_.GetHeight() + softkeyHeight));
				} else {
					view_.SetSize(width, height);
					view_.SetLocation(0, 0);
				}
			} else {
				int viewMaxHeight = 0;
				if(layoutMode_){
					int[] viewport = app.GetViewport();
					viewMaxHeight = (int)(viewport[1] * viewScaleRatio / 100f + 0.01f);
				}
				view_.SetHeight(height - softkeyHeight);
				if(viewMaxHeight > 0 && view_.GetHeight() > viewMaxHeight){
					view_.SetHeight(viewMaxHeight);
				}
				view_.SetLocation((width - view_.GetWidth()) / 2, height - (view_.GetHeight() + softkeyHeight));
			}
			
			gpad_.SetSize(width, height);
			
			gpad_.SetLocation((width - gpad_.GetWidth()) / 2, 0);
			
			// The view's top edge is kept from going above zero.
			if(view_.GetY() < 0){
				view_.SetLocation(view_.GetX(), 0);
			}
			
			// A surface whose size changed has its touch effects dropped.
			if(prevPadWidth != gpad_.GetWidth() || prevPadHeight != gpad_.GetHeight()){
				touchEffectManager.RemoveSurface(gpad_);
			}

			if(prevViewWidth != view_.GetWidth() || prevViewHeight != view_.GetHeight()){
				touchEffectManager.RemoveSurface(view_);
			}
			
			// The banner sits just below the laid-out area, spanning the screen width.
			gban_.SetLocation(0, height);
			gban_.SetSize(screenWidth, GameDefines.GetAdHeight());
		}
		
		// drawing
		public override void Draw(Graphics g){
			Canvas canvas = Canvas.GetInstance();
			TouchEffectManager touchEffectManager = TouchEffectManager.GetInstance();
			
			base.Draw(g);
			
			// Touch effects are drawn over the surfaces and then advanced one frame.
			touchEffectManager.Draw(g);
			touchEffectManager.Frame();
		}
		
		// paint components
		public override void DrawComponents(Graphics g){
			// Components are drawn only when touch ranges are visible and the pad or view is being
			// touched.
			if(gpad_.visibleTouchRange_){
				if(gpad_.IsTouch() || view_.IsTouch()){
					base.DrawComponents(g);
				}
			}
		}
		
		public void UpdateAdMobView(){
			Canvas canvas = Canvas.GetInstance();
			system.KairoService service = system.KairoService.GetInstance();
			system.billing.MyBilling billing = system.billing.MyBilling.GetInstance();
			
		    if(service.IsInit()){
		        // The flag is recomputed only once the service is initialised. Ads are on outside
		        // the editor, when item 0 has no confirmed provision and no capture is running.
		        GameDefines.ADMOB_ENABLE = 
					!Config.UNITY_EDITOR && 
					!billing.GetItem(0).CheckProvision() && 
					!IApplication.GetCurrentApp().GetFormManager().IsCapturing();
	        }
	        
			canvas.UpdateAdMobView();
			
	        // This is reset on every update, before AdjustSurfaceLayout reads it for the pad
	        // sizes.
	        GamePad.SIZE_PLAIN = 65;
		}
		
		public void SetLayoutMode(bool enable){
			layoutMode_ = enable;
		}
		
		public bool IsLayoutMode(){
			return layoutMode_;
		}
	}
}
