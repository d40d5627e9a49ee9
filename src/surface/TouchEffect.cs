/*
 * Short-lived touch feedback animations: each TouchEffect records where and when a touch happened
 * on a surface, and its id_ picks one of several drawing styles that grow and fade over about 400
 * ms. Init must run before Frame or Draw, because it stamps the start time both of them use to
 * derive a frame number in 50 ms steps. Frame moves the anchor by an optional velocity and
 * acceleration and reports when the effect has expired. Draw renders the current step through the
 * shared Graphics, and the expected shape of arg_ depends on id_.
 */
namespace surface
{
	using System;

	using SurfaceBase = kairo.unity.surface.SurfaceBase;
	using Graphics = kairo.unity.ui.Graphics;
	using Matrix = kairo.unity.ui.Matrix;
	using Seb = kairo.unity.ui.Seb;
	using Image = kairo.unity.ui.Image;
	using JSystem = java.lang.JSystem;
	using Human = game.Human;
	using Map = game.Map;
	using ChipModel = data.ChipModel;

	public class TouchEffect
	{
		/// <summary>
		/// Effect kinds; Draw compares id_ against these to choose the drawing style, and an id
		/// matching none of them draws nothing.
		/// </summary>
		public const int ID_BUTTON = 0;
		public const int ID_BUILDTAB = 1;
		public const int ID_HUMAN = 2;
		public const int ID_MAPCHIP = 3;
		public const int ID_COMMAND = 4;
		public const int ID_COMMAND_SELECT = 5;
		public const int ID_RES_SCALE = 6;
		public const int ID_GRADATION_BOX = 9;
		public const int ID_SOFTKEY = 11;
		public const int ID_BOX_CAPTION = 12;
		public const int ID_ARC = 13;
		/// <summary>
		/// Surface the effect belongs to; Draw uses its origin and scale ratio, and the manager
		/// matches on it when removing effects.
		/// </summary>
		public SurfaceBase surface_;
		/// <summary>
		/// Anchor position in unscaled surface units (Draw multiplies it by the scale ratio), plus
		/// velocity and acceleration in units per second.
		/// </summary>
		public float x_, y_, vx_, vy_, ax_, ay_;
		/// <summary>
		/// Clock reading in milliseconds when Init ran; the animation frame is always derived from
		/// it.
		/// </summary>
		public long time_;
		/// <summary>
		/// Key of the originating TouchComponent, or 0 when none was given; the manager's
		/// component-based removal compares against it.
		/// </summary>
		public long key_;
		public int id_;
		/// <summary>
		/// Per-kind payload whose type depends on id_, such as an Object[] for ID_BUTTON and
		/// ID_RES_SCALE, a Human for ID_HUMAN, or an int[] for the others.
		/// </summary>
		public System.Object arg_;
		
		/// <summary>
		/// Clock reading at the previous Frame step, used as the start of the next integration
		/// interval.
		/// </summary>
		internal long lastFrameTime_;

		public TouchEffect(){
			
		}
		
		public void  Init(SurfaceBase surface, int id, float x, float y, kairo.unity.surface.TouchComponent component)
		{
			Init(surface, id, x, y, component, null);
		}
		
		/// <summary>
		/// Resets every field, so a pooled instance can be reused without carrying over state from
		/// its previous run.
		/// </summary>
		public void  Init(SurfaceBase surface, int id, float x, float y, kairo.unity.surface.TouchComponent component, System.Object arg)
		{
			surface_ = surface;
			id_ = id;
			x_ = x;
			y_ = y;
			// Both timestamps share one clock reading, so the first Frame step measures its
			// interval from the moment of creation.
			time_ = lastFrameTime_ = JSystem.CurrentTimeMillis();
			arg_ = arg;
			
			key_ = 0;
			
			if(component != null){
				key_ = component.GetKey();
			}
			
			// physics
			vx_ = vy_ = 0;
			// Motion starts at rest; a caller wanting drift sets the public vx_, vy_, ax_ and ay_
			// after Init.
			ax_ = ay_ = 0;
		}
		
		/// <summary>
		/// Returns true once the effect is finished, meaning 8 steps of 50 ms (400 ms) have passed;
		/// otherwise it advances the motion and returns false.
		/// </summary>
		public bool  Frame(){
			int duration = 8;
			// The cast applies to the elapsed difference before the integer division, so 399 ms
			// gives frame 7 and 400 ms gives frame 8.
			int frame = (int) (JSystem.CurrentTimeMillis() - time_) / 50;
			if(frame >= duration){
				return true;
			}
			
			double	lastVx = vx_, lastVy = vy_;
			
			// Elapsed seconds since the last step; for example, 30 ms gives t = 0.03.
			double t = (double) (JSystem.CurrentTimeMillis() - lastFrameTime_) / 1000;

			// Explicit Euler step: the position uses the old velocity, then the velocity is
			// updated from the acceleration.
			x_ += (float)(vx_ * t);
			y_ += (float)(vy_ * t);
			vx_ += (float)(ax_ * t);
			vy_ += (float)(ay_ * t);

			// A velocity that crosses zero is clamped to 0, so deceleration stops the drift
			// instead of reversing it; for example, vx 10 with ax -100 over 0.2 s would reach -10
			// and becomes 0.
			if(lastVx >= 0 && vx_ < 0 || vx_ >= 0 && lastVx < 0){
				vx_ = 0;
			}
			if(lastVy >= 0 && vy_ < 0 || vy_ >= 0 && lastVy < 0){
				vy_ = 0;
			}

			lastFrameTime_ = JSystem.CurrentTimeMillis();
			
			return false;
		}
        
		public void  Draw(Graphics g)
		{
			// The surface scale is a percentage, so for example 150 becomes a multiplier of 1.5.
			float radio = surface_.GetScaleRatio() / 100f;
			// Computed the same way as in Frame, so size and fade follow the same 50 ms steps.
			int frame = (int) (JSystem.CurrentTimeMillis() - time_) / 50;
			
			if(id_ == ID_BUTTON){
				// Expects arg_ to be { Image, float[6] }: rect[0] and rect[1] give the drawn size,
				// and rect[2] to rect[5] are rounded and passed as the source region.
				Object[] args = (Object [])arg_;
				Image image = (Image) args[0];
				float[] rect = (float [])args[1];
				
				// Fades from 160 in steps of 18, so frame 4 gives alpha 88.
				int alpha = 160 - 18 * frame;
				if(alpha <= 0){
					return ;
				}
				
				// The box grows 2.5 units per frame and is shifted up and left by half the growth,
				// so it expands evenly around its original area; at frame 4 with ratio 1 it is 10
				// units larger and offset by 5.
				float width = 2.5f * frame * radio;
				float height = 2.5f * frame * radio;
				
				float x = surface_.GetX() + x_ * radio - width / 2;
				float y = surface_.GetY() + y_ * radio - height / 2;
				
				float w = rect[0] * radio;
				float h = rect[1] * radio;
				
				// Blends with alpha and its complement, then switches back to mode 0 with 255 and
				// 0 so later drawing is unaffected.
				g.SetRenderMode(1, alpha, 255 - alpha);
				g.DrawScaledImage(image, x, y, w+width, h+height, (int)(rect[2]+0.5f), (int)(rect[3]+0.5f), (int)(rect[4]+0.5f), (int)(rect[5]+0.5f));
				g.SetRenderMode(0, 255, 0);
			}
			else if(id_ == ID_BUILDTAB){
				main.AppData appData = main.AppData.GetInstance();
				
				// The build tab highlight uses a fixed 66 by 17 box rather than data from arg_.
				int width = 66;
				int height = 17;

				int alpha = 180 - 20 * frame;
				if(alpha <= 0){
					return ;
				}
				
				float tw = 3 * frame * radio;
				float th = 3 * frame * radio;
				
				float x = surface_.GetX() + x_ * radio - tw / 2;
				float y = surface_.GetY() + y_ * radio - th / 2;
				
				float w = width * radio;
				float h = height * radio;
				
				g.SetRenderMode(1, alpha, 255 - alpha);
										
				main.AppData.FillRect(
					g, 
					(int)(x), (int)(y), 
					(int)(w+tw), (int)(h+th), 
					Graphics.GetColorOfRGB(124, 136, 0));
					
				// The gradient is inset by 1 pixel on each side, leaving a 1-pixel border in the
				// fill colour drawn just before.
				main.AppData.DrawGradation(
					g, (int)x+1, (int)y+1, 
					((int)(w+tw)-2), (int)(h+th)-2, 
					Graphics.GetColorOfRGB(255, 250, 82),
					Graphics.GetColorOfRGB(255, 254, 173));
					
				g.SetRenderMode(0, 255, 0);
				
			}
			else if(id_ == ID_HUMAN){
				main.AppData appData = main.AppData.GetInstance();
				
				Human human = (Human) arg_;
				// Skips drawing when the human is hidden, no longer in the app's humans list, or
				// has nothing to paint.
				if(!human.Visible() ||
						appData.humans_.IndexOf(human) == -1 ||
						human.paintNum_ <= 0)
				{
					return ;
				}
				
				int[] info = null;
				
				// Uses the first paint entry whose first element is 1; entries [3] to [6] supply
				// the arguments for DrawHumanScale and the spread pivot.
				for(int i = 0; i < human.paintNum_; i++){
					if(human.paintInfo_[i][0] == 1){
						info = human.paintInfo_[i];
						break;
					}
				}
				
				if(info == null){
					return;
				}
			
				int alpha = 128 - 15 * frame;
				if(alpha <= 0){
					return ;
				}

				// The current matrix and filter setting are saved so the finally block restores
				// them even if drawing throws; otherwise a failure would leave this transform on
				// later drawing.
				Matrix prev = g.GetMatrix (null);
				bool filter = g.IsLinearFilter();
				try {
					// Starts at twice the size and grows by 0.3 per frame, reaching 4.1 at frame
					// 7.
					float spread = 2 + frame * 0.3f;
					
					float uniformScale = appData.frmGame_.scale_ / 100f;
					// Post operations apply in order: scale to the surface ratio, move to the
					// surface origin, expand around the human's scaled pivot, apply the game zoom
					// around the surface origin, then shift down by 19 scaled units times (1 -
					// zoom).
					Matrix matrix = new Matrix();
					matrix.PostScale(radio, radio, 0, 0);
					matrix.PostTranslate(surface_.GetX(), surface_.GetY());
					matrix.PostScale(spread, spread, surface_.GetX() + (int)(info[5] * radio), surface_.GetY() + (int)(info[6] * radio));
					matrix.PostScale(uniformScale, uniformScale, surface_.GetX(), surface_.GetY());
					matrix.PostTranslate(0, 19 * (1f - uniformScale) * radio);
										
					g.SetMatrix(matrix);
					g.SetRenderMode(1, alpha, 255 - alpha);
					g.LinearFilter(true);
						
					human.DrawHumanScale(
						g, info[5], info[6],
						info[3], info[4]);
						
					g.SetRenderMode(0, 255, 0);
				}finally { 
					g.LinearFilter(filter);
					g.SetMatrix(prev);
				}
			}
			else if(id_ == ID_MAPCHIP){
				main.AppData appData = main.AppData.GetInstance();
				
				// Expects arg_ to be { x, y, chip model index, value passed through to
				// DrawChipModel, map index }.
				int[] info = (int[])arg_;
				int x = info[0];
				int y = info[1];
				ChipModel chipModel = appData.chipModels_[info[2]];
				Map map = appData.scene_.maps_.ElementAt(info[4]);
				
				int isometricX = map.GetIsometricX(x, y) + appData.frmGame_.GetViewOffsetX();
				int isometricY = map.GetIsometricY(x, y) + appData.frmGame_.GetViewOffsetY();
				// The spread pivot is the footprint centre in isometric space. For a model 2 cells
				// wide and 1 high, messageX = isometricX + 24 - 12 and messageY = isometricY + 12
				// - 6 - height_, using integer arithmetic.
				int messageX = isometricX + 24 + (-(chipModel.GetWidthNum() - 1) + (chipModel.GetHeightNum() - 1)) * 24 / 2;
				int messageY = isometricY + 12 + (-(chipModel.GetWidthNum() - 1) - (chipModel.GetHeightNum() - 1)) * 12/2 - chipModel.height_;
				
				int alpha = 128 - 15 * frame;
				if(alpha <= 0){
					return ;
				}

				Matrix prev = g.GetMatrix (null);
				bool filter = g.IsLinearFilter();
				try {
					// Grows more gently than the human effect: 1.08 per frame step, reaching 1.56
					// at frame 7.
					float spread = 1 + frame * 0.08f;
					
					float uniformScale = appData.frmGame_.scale_ / 100f;
					Matrix matrix = new Matrix();
					matrix.PostScale(radio, radio, 0, 0);
					matrix.PostTranslate(surface_.GetX(), surface_.GetY());
					matrix.PostScale(spread, spread, surface_.GetX() + (int)(messageX * radio), surface_.GetY() + (int)(messageY * radio));
					matrix.PostScale(uniformScale, uniformScale, surface_.GetX(), surface_.GetY());
					matrix.PostTranslate(0, 19 * (1f - uniformScale) * radio);
					
					g.SetMatrix(matrix);
					g.SetRenderMode(1, alpha, 255 - alpha);
					g.LinearFilter(true);

					Map tmpMap = appData.scene_.maps_.ElementAt(info[4]),
						targetMap = null;
					targetMap = tmpMap; 
						
					// The chip is raised by the height of the map cell at row y, column x, so the
					// flash sits on top of that cell.
					appData.DrawChipModel(g, chipModel, 
							isometricX,
							isometricY - targetMap.mapchips_[y][x].GetHeight(), 
							false, info[3]);
					
					g.SetRenderMode(0, 255, 0);
				}finally { 
					g.LinearFilter(filter);
					g.SetMatrix(prev);
				}
			}
			else if(id_ == ID_COMMAND){
				main.AppData appData = main.AppData.GetInstance();
				
				// Expects arg_ to be { sprite set index, sprite index }. In the sprite data,
				// res[1] selects the image, res[2] to res[5] are passed as the source region,
				// res[4] and res[5] also give the base size, and res[6] and res[7] offset the
				// anchor.
				int[] info = (int[])arg_;
				int[] res = appData.resCom_.seb[info[0]].GetSprite(info[1], 0);
				
				int alpha = 180 - 20 * frame;
				if(alpha <= 0){
					return ;
				}
				
				// Grows 3 units per frame, centred by subtracting half of the growth from the
				// position.
				float width = 3 * frame * radio;
				float height = 3 * frame * radio;
				
				float x = surface_.GetX() + (x_ + res[6]) * radio - width / 2;
				float y = surface_.GetY() + (y_ + res[7]) * radio - height / 2;
				
				float w = res[4] * radio;
				float h = res[5] * radio;
				
				g.SetRenderMode(1, alpha, 255 - alpha);
				g.DrawScaledImage(appData.resCom_.img[res[1]], x, y, w+width, h+height, res[2], res[3], res[4], res[5]);
				g.SetRenderMode(0, 255, 0);
			}
			else if(id_ == ID_COMMAND_SELECT){
				main.AppData appData = main.AppData.GetInstance();
				
				int[] info = (int[])arg_;
				int[] res = appData.resCom_.seb[info[0]].GetSprite(info[1], 0);
				
				int alpha = 180 - 20 * frame;
				if(alpha <= 0){
					return ;
				}
				
				float width = 3 * frame * radio;
				float height = 3 * frame * radio;
				
				// Same as ID_COMMAND, except the highlight is shifted 36 unscaled units to the
				// right.
				float x = surface_.GetX()+ (x_ + res[6] +36) * radio - width / 2;
				float y = surface_.GetY() + (y_ + res[7]) * radio - height / 2;
				
				float w = res[4] * radio;
				float h = res[5] * radio;
				
				g.SetRenderMode(1, alpha, 255 - alpha);
				g.DrawScaledImage(appData.resCom_.img[res[1]], x, y, w+width, h+height, res[2], res[3], res[4], res[5]);
				g.SetRenderMode(0, 255, 0);
			}
			else if(id_ == ID_RES_SCALE){
				// Expects arg_ to be { Seb, sprite index } with an optional third JInteger
				// padding, which selects the DrawSebScale2 overload that takes padding.
				Object[] args = (Object [])arg_;
				Seb seb = (Seb)args[0];
				java.lang.JInteger i = (java.lang.JInteger)args[1];
				java.lang.JInteger padding = null;
				if(args.Length > 2){
					padding = (java.lang.JInteger)args[2];
				}
				
				short[] rect = seb.GetBoundingRect(i.IntValue());
				
				int alpha = 160 - 18 * frame;
				if(alpha <= 0){
					return ;
				}
				
				float width = 2.5f * frame * radio;
				float height = 2.5f * frame * radio;
				
				float x = surface_.GetX() + (x_ + rect[0] + 5) * radio - rect[0] - width / 2;
				float y = surface_.GetY() + (y_ + rect[1] + 5) * radio - rect[1] - height / 2;
				
				x = surface_.GetX() + x_ * radio; 
				y = surface_.GetY() + y_ * radio;
				
				float w = rect[2] * radio;
				float h = rect[3] * radio;
				
				bool filter = g.IsLinearFilter();
				try {
					g.SetRenderMode(1, alpha, 255 - alpha);
					g.LinearFilter(true);
					
					// Converts the grown width to a percentage of the sprite width; a width of 40
					// at ratio 1 and frame 4 gives (40 + 10) / 40 * 100 = 125.
					float scale = (w+width) / rect[2] * 100;

					if(padding == null){
						// When the bounding rect starts at the origin, the position moves back by
						// half of the unscaled growth to keep the sprite centred; otherwise it is
						// drawn at the anchor.
						if(rect[0] == 0 && rect[1] == 0){
							main.AppData.GetInstance().DrawSebScale2(g, x - 2.5f * frame / 2, y - 2.5f * frame / 2, seb, i.IntValue(), (int)scale, null);
						} else {
							main.AppData.GetInstance().DrawSebScale2(g, x, y, seb, i.IntValue(), (int)scale, null);
						}
					}else {
						if(rect[0] == 0 && rect[1] == 0){
							main.AppData.GetInstance().DrawSebScale2(g, x - 2.5f * frame / 2, y - 2.5f * frame / 2, seb, i.IntValue(), padding.IntValue(), (int)scale, null);
						} else {
							main.AppData.GetInstance().DrawSebScale2(g, x, y, seb, i.IntValue(), padding.IntValue(), (int)scale, null);
						}
					}
					
					g.SetRenderMode(0, 255, 0);
				}finally { 
					g.LinearFilter(filter);
				}
			}
			else if(id_ == ID_GRADATION_BOX){
				// Expects arg_ to be { x, y, width, height } in unscaled surface units; this
				// applies to all the matrix-based box and arc kinds below.
				int[] rect = (int[])arg_;

				int alpha = 160 - 18 * frame;
				if(alpha <= 0){
					return ;
				}
			
				Matrix prev = g.GetMatrix (null);
				bool filter = g.IsLinearFilter();
				try {
					// Grows 2.5% per frame around the rect centre; rect[2] / 2 is integer
					// division, so an odd width truncates the pivot.
					float spread = 1f + frame * 0.025f;
					
					// A zoom of 1 makes the zoom scale and the final shift identity steps, keeping
					// the same transform chain as the game-world effects.
					float uniformScale = 1;
					Matrix matrix = new Matrix();
					matrix.PostScale(radio, radio, 0, 0);
					matrix.PostTranslate(surface_.GetX(), surface_.GetY());
					matrix.PostScale(spread, spread, surface_.GetX() + (int)(rect[0] * radio + rect[2] / 2 * radio), surface_.GetY() + (int)(rect[1] * radio + rect[3] / 2 * radio));
					matrix.PostScale(uniformScale, uniformScale, surface_.GetX(), surface_.GetY());
					matrix.PostTranslate(0, 0 * (1f - uniformScale) * radio);

					g.SetMatrix(matrix);
					g.SetRenderMode(1, alpha, 255 - alpha);
					g.LinearFilter(true);
					
					main.AppData.FillRect3(g, rect[0], rect[1], rect[2], rect[3], 
						Graphics.GetColorOfRGB(188, 146, 119),
						Graphics.GetColorOfRGB(255, 255, 255),
						Graphics.GetColorOfRGB(220, 255, 91));

					g.SetRenderMode(0, 255, 0);
				}finally { 
					g.LinearFilter(filter);
					g.SetMatrix(prev);
				}

				g.SetRenderMode(0, 255, 0);
			}
			else if(id_ == ID_BOX_CAPTION){
				main.AppData appData = main.AppData.GetInstance();
				
				int[] rect = (int[])arg_;

				int alpha = 160 - 18 * frame;
				if(alpha <= 0){
					return ;
				}
			
				Matrix prev = g.GetMatrix (null);
				bool filter = g.IsLinearFilter();
				try {
					float spread = 1f + frame * 0.025f;
					
					float uniformScale = 1;
					Matrix matrix = new Matrix();
					matrix.PostScale(radio, radio, 0, 0);
					matrix.PostTranslate(surface_.GetX(), surface_.GetY());
					matrix.PostScale(spread, spread, surface_.GetX() + (int)(rect[0] * radio + rect[2] / 2 * radio), surface_.GetY() + (int)(rect[1] * radio + rect[3] / 2 * radio));
					matrix.PostScale(uniformScale, uniformScale, surface_.GetX(), surface_.GetY());
					matrix.PostTranslate(0, 0 * (1f - uniformScale) * radio);

					g.SetMatrix(matrix);
					g.SetRenderMode(1, alpha, 255 - alpha);
					g.LinearFilter(true);
					
					appData.DrawBoxCaption(g, rect[0], rect[1], 
						rect[2], rect[3], 
						Graphics.GetColorOfRGB(220, 255, 91));

					g.SetRenderMode(0, 255, 0);
				}finally { 
					g.LinearFilter(filter);
					g.SetMatrix(prev);
				}

				g.SetRenderMode(0, 255, 0);
			}
			else if(id_ == ID_ARC){
				int[] rect = (int[])arg_;

				int alpha = 160 - 18 * frame;
				if(alpha <= 0){
					return ;
				}
			
				
				Matrix prev = g.GetMatrix (null);
				bool filter = g.IsLinearFilter();
				try {
					// Grows 4% per frame, reaching 1.28 at frame 7.
					float spread = 1f + frame * 0.04f;
					
					float uniformScale = 1;
					Matrix matrix = new Matrix();
					matrix.PostScale(radio, radio, 0, 0);
					// No surface-origin translation is applied here, so rect is placed in scaled
					// absolute coordinates while the spread pivot still includes the surface
					// origin.
					matrix.PostTranslate(0, 0);
					matrix.PostScale(spread, spread, surface_.GetX() + (int)(rect[0] * radio + rect[2] / 2 * radio), surface_.GetY() + (int)(rect[1] * radio + rect[3] / 2 * radio));
					matrix.PostScale(uniformScale, uniformScale, surface_.GetX(), surface_.GetY());
					matrix.PostTranslate(0, 0 * (1f - uniformScale) * radio);

					g.SetMatrix(matrix);
					g.SetRenderMode(1, alpha, 255 - alpha);
					g.LinearFilter(true);
					
					g.SetColor(220, 255, 91);
					g.FillArc(rect[0], rect[1], rect[2], rect[3], 0, 360);

					g.SetRenderMode(0, 255, 0);
				}finally { 
					g.LinearFilter(filter);
					g.SetMatrix(prev);
				}

				g.SetRenderMode(0, 255, 0);
			}
			else if(id_ == ID_SOFTKEY){
				int[] rect = (int[])arg_;

				int alpha = 160 - 18 * frame;
				if(alpha <= 0){
					return ;
				}
				
				Matrix prev = g.GetMatrix (null);
				bool filter = g.IsLinearFilter();
				try {
					float spread = 1f + frame * 0.025f;
					
					float uniformScale = 1;
					Matrix matrix = new Matrix();
					matrix.PostScale(radio, radio, 0, 0);
					matrix.PostTranslate(surface_.GetX(), surface_.GetY());
					matrix.PostScale(spread, spread, surface_.GetX() + (int)(rect[0] * radio + rect[2] / 2 * radio), surface_.GetY() + (int)(rect[1] * radio + rect[3] / 2 * radio));
					matrix.PostScale(uniformScale, uniformScale, surface_.GetX(), surface_.GetY());
					matrix.PostTranslate(0, 0 * (1f - uniformScale) * radio);

					g.SetMatrix(matrix);
					g.SetRenderMode(1, alpha, 255 - alpha);
					g.LinearFilter(true);
					
					// The fill is inset by 1 pixel and the black outline covers the full rect, so
					// the outline is drawn around the filled circle.
					g.SetColor(main.AppData.COLOR_LIGHT_YELLOW);
					g.FillArc(rect[0]+1, rect[1]+1, rect[2]-2, rect[3]-2, 0, 360);
					g.SetColor(main.AppData.COLOR_BLACK);
					g.DrawArc2(rect[0], rect[1], rect[2], rect[3], 0, 360);

					g.SetRenderMode(0, 255, 0);
				}finally { 
					g.LinearFilter(filter);
					g.SetMatrix(prev);
				}

				g.SetRenderMode(0, 255, 0);
			}
		}
	}
}
