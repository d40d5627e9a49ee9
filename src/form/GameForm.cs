/*
 * Holds the state, camera and rendering setup of the main game screen form. The constructor caches
 * the app data, canvas and form manager singletons, and Init then prepares the cursor, state,
 * script list and touch settings before building the offscreen game screen. That offscreen gets
 * three callbacks from this class: RenderGameScreen, StaticRender and GameScreenLayout. Zoom is
 * kept in scale_ as a percentage. GetGameWidth, GetGameHeight and the view offsets turn
 * camX_/camY_ and scale_ into map-to-screen math, and SetScale moves the camera so a zoom keeps
 * the screen center fixed.
 */
using kairo.unity.m3d4.util3d;
using kairo.unity.ui;
using UnityEngine;
using kairo.unity.m3d4;
using kairo.unity.graphics;
using game;
using kairo.unity;
using data;
using main;
using kairo;
using kairo.unity.util;

namespace form
{
		public partial class GameForm : MyFormBase
		{
				public const int STATE_MAIN = 0;
				
				public const int STATE_BUILD = 1;
				
				public const int STATE_DESTRUCT = 2;
				
				public const int STATE_CATCH = 3;
				
				public const int STATE_CATCH2 = 4;
				
				public const int STATE_CHANGE_CHIP = 5;
				
				public const int STATE_BUILD_ROAD = 6;
				
				public const int STATE_ENLARGE = 7;
				
				public const int STATE_CATCH_ENLARGE = 8;
				
				public const int STATE_BUILD_HATAKE = 9;
				
				public const int STATE_BUILD_HATAKE_AROUND = 10;
				
				public const int STATE_CHANGE_HATAKE = 11;
				
				public const int STATE_CHANGE_HATAKE_AROUND = 12;
				
				public const int STATE_BUILD_CHILD = 13;
				
				public const int STATE_CONTEST_SELECT = 14;
				
				public const int STATE_RESIDENT_HIKKOSHI = 15;
				
				public const int STATE_EVENT_CORNER = 16;
				
				public const int STATE_CAPTURE = 17;
				
				public const int STATE_CAPTURE_EXE = 18;
				
				private main.AppData apdat_;
				
				private kairo.unity.ui.Canvas canvas_;
				
				private FormManager formMan_;
				
				public int itemNo_ = -1;
				
				public int contestNo_ = -1;
				
				public int cornerNo_ = -1;
				
				public int seasonNo_ = -1;
				
				public int menuCommand_ = -1;
				
				public int state_;
				
				public int buildNo_;
				
				private bool[][] buildPermissions_;
				
				private bool[][] buildPermissionsDraw_;
				
				private int constructBlinkWait_;
				
				public int buildEffectX_;
				
				public int buildEffectY_;
				
				public int buildEffectWait_;
				
				private int buildTouchFrame_;
				
				private SubForm dialog_;
				
				private SubForm menu_;
				
				public int frame_;
				
				public int camX_;
				
				public int camY_;
				
				public int qCamX_;
				
				public int qCamY_;
				
				private int destructRoadModel_;
				
				private int buildRoadStartX_;
				
				private int buildRoadStartY_;
				
				private java.util.Vector<game.Hatake> buildHatakeAround_;
				
				private int buildRoadEndX_;
				
				private int buildRoadEndY_;
				
				public int buildRotate_;
				
				private game.MapChip changeChip_;
				
				private game.MapChip touchChip_;
				
				private int select_;
				
				private int cursorPressCnt_;
				
				private int cursorHideWait_;
				
				public game.Human focus_;
				
				public bool trackingFocus_;
				
				private int focusWait_;
				
				public game.Human catchHuman_;
				
				public game.MapChip catchMapChip_;
				
				private int catchFrame_;
				
				private int catchStartCursorX_;
				
				private int catchStartCursorY_;
				
				private int catchStartScale_;
				
				private int catchEndScale_;
				
				private int catchEndCursorX_;
				
				private int catchEndCursorY_;
				
				private int catchEndState_;
				
				public java.util.Vector script_;
				
				public bool sceneMode_;
				
				public bool stop_;
				
				private int errFunc_;
				
				private int errLine_;
				
				public int result_;
				
				public long offMoney_;
				
				public int scale_;
				
				public int pinchScaleValue_;
				
				private kairo.unity.graphics.Offscreen offGameScreen_;
				
				private bool resetOffscreen_;
				
				private kairo.unity.ui.Image.Format offscreenImageFormat_;
				
				public bool isBuildTrack_;
				
				public int buildDownX_;
				
				public int buildDownY_;
				
				/// <summary>
				/// Has 19 rows, the same count as the STATE_ values 0 through 18; each row is
				/// either {0, 0} or {0, 3}.
				/// </summary>
				private static readonly int[][] softLabels_ = new int[][]{new int[2], new int[]{0, 3}, new int[]{0, 3}, new int[2], new int[2], new int[]{0, 3}, new int[]{0, 3}, new int[2], new int[2], new int[]{0, 3}, new int[]{0, 3}, new int[]{0, 3}, new int[]{0, 3}, new int[]{0, 3}, new int[]{0, 3}, new int[]{0, 3}, new int[]{0, 3}, new int[]{0, 3}, new int[2]};
				
				public bool buildLock_;
				
				internal kairo.unity.m3d4.util3d.Vector3D touchCameraSpeed_ = new kairo.unity.m3d4.util3d.Vector3D();
				
				internal kairo.unity.m3d4.util3d.Vector3D touchCameraDecimal_ = new kairo.unity.m3d4.util3d.Vector3D();
				
				internal kairo.unity.util.FastVector touchCameraPoint_ = new kairo.unity.util.FastVector();
				
				public int touchBuildDragFrame_;
				
				public bool touchSkip_;
				
				public bool touchCursorRevision_;
				
				public bool autoSave_;
				
				public int frameItemUse_;
				
				public game.Human human_;
				
				private java.util.Vector<game.Map.MapHistory> history_;
				
				private SubForm form_;
				
				private data.ItemData item_;
				
				private bool catch_end_hide_cursor_;
				
				private int page_;
				
				private int nakigoeInterval_;
				
				private int _customer_num;
				
				/// <summary>
				/// VIEW_W and VIEW_H are static, so they are shared by every instance. Init
				/// overwrites them from the view, with VIEW_H reduced by VIEW_Y.
				/// </summary>
				public static int VIEW_W = 240;
				
				public static int VIEW_H = 221;
				
				public static bool HUMAN_UPDATE = true;
				
				public static bool EVENT_UPDATE = true;
				
				public static bool BUILDING_UPDATE = true;
				
				public static bool HATAKE_UPDATE = true;
				
				public static bool CUSTOMER_APPEAR = true;
				
				public static bool ENABLE_FRAME_SKIP = true;
				
				private static int BTM_BAR_HEIGHT = 22;
				
				private static int BTM_BAR_HEIGHT2 = 34;
				
				public const int BOTTOM_INFO_BAR = 22;

				public const int VIEW_X = 0;

				public const int VIEW_Y = 19;

				private static bool sc_createing_ = true;

				private const int CURSOR_HIDE_WAIT = 40;
				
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

				private int preTouchX_;

				private int preTouchY_;

				internal bool touchDragCamera_;

				internal bool touchBuildDrag_;
				
				/// <summary>
				/// Reusable buffer returned by GetScaleRange, so each call overwrites what an
				/// earlier caller received.
				/// </summary>
				private int[] getScaleRange_tmp = new int[2];
				
				/// <summary>
				/// The zoom bounds start at the default constants, 60 and 200 percent, and SetScale
				/// clamps to them.
				/// </summary>
				private int scaleMin_ = 60;
				
				private int scaleMax_ = 200;
				
				private long nextTime_;
				
				private int fpsCount_;
				
				private int skipFps_;
				
				private int fpsAveFocus_;
				
				private bool frameSkip_;
				
				private int aveFps_;
				
				private int skipCount_;
				
				private int frameSkipCount_;
				
				private int[] fpsAve_ = new int[5];
				
				private int[] frameSkipList_ = new int[]{1};
				
				private bool captured_;
				
				private int qualityBackup_;
				
				private int drawWallBackup_;
				
				private int adBackup_;
				
				public const int SCR_EVENT = 0;
				
				public const int SCR_WAIT = 1;
				
				public const int SCR_SCENE = 2;
				
				public const int SCR_SPECIAL = 3;
				
				public const int PINCH_SACLE_PADDING = 40;
				
				public const int DLGID_TESTLIMIT = 100;
				
				public const int SCALE_MIN_DEFFALT = 60;
				
				public const int SCALE_MAX_DEFFALT = 200;
				
				private bool unlockShare_;

				public override string ToString()
				{
						// Joins the current state and the errFunc_/errLine_ pair into one
						// comma-separated string.
						return "GameForm:" + state_ + "," + errFunc_ + "," + errLine_;
				}

				public GameForm()
					: base(2)
				{
						// Looks up the singletons once so that Init and the other members can use
						// the cached references.
						apdat_ = main.AppData.GetInstance();
						canvas_ = kairo.unity.ui.Canvas.GetInstance();
						formMan_ = FormManager.GetInstance();
				}

				public override bool Init()
				{
						base.Init();
						kairo.unity.graphics.Offscreen.SetLowDepthScaling(102.4f);
						canvas_.DecideKeyState();
						// scale_ must be nonzero before GetGameWidth/GetGameHeight run, because
						// they divide by it; a fresh instance has 0 until this line.
						scale_ = 100;
						pinchScaleValue_ = 120;
						InitOffscreen();
						menu_ = new SubForm(2, 5, 25);
						// The starting cursor comes from save slots ints[4] and ints[5].
						SetCursor(apdat_.save_.ints[4], apdat_.save_.ints[5]);
						ChangeState(0);
						script_ = new java.util.Vector();
						app_.SetOrientation(apdat_.sysSave_.ints[12]);
						// Writes back the value already stored under this key, with 0 as the
						// default when none exists.
						SetTouchValue(393216, GetTouchValue(393216, 0));
						ResetCursor();
						// The static view sizes are refreshed here, after the orientation is
						// applied above.
						VIEW_W = view_.GetGameWidth();
						VIEW_H = view_.GetGameHeight() - VIEW_Y;
						// Save slot ints[10] chooses the offscreen pixel format: zero requests
						// RGB565 and any other value requests ARGB32.
						if (apdat_.save_.ints[10] == 0)
						{
								SetRenderTextureFormat(kairo.unity.ui.Image.Format.RGB565);
						}
						else
						{
								SetRenderTextureFormat(kairo.unity.ui.Image.Format.ARGB32);
						}
						// Runs after SetRenderTextureFormat, so offscreenImageFormat_ already
						// holds a supported format when GameScreenLayout reports it.
						offGameScreen_ = kairo.unity.graphics.Offscreen.CreateOffscreen(new kairo.unity.graphics.Offscreen.RenderMethod(RenderGameScreen), new kairo.unity.graphics.Offscreen.RenderMethod(StaticRender), new kairo.unity.graphics.Offscreen.GetLayoutMethod(GameScreenLayout), 0);
						apdat_.UpdateSoftMenuNew();
						return true;
				}

				public void GameScreenLayout(out int width, out int height, out kairo.unity.ui.Image.Format format, out kairo.unity.ui.Image.Filter filterMode)
				{
						// Sized for the smallest default zoom (60%), which shows the most map,
						// plus one pixel. For example, a game width of 240 gives 240*100/60+1 =
						// 401.
						width = view_.GetGameWidth() * 100 / SCALE_MIN_DEFFALT + 1;
						height = view_.GetGameHeight() * 100 / SCALE_MIN_DEFFALT + 1;
						format = offscreenImageFormat_;
						filterMode = kairo.unity.ui.Image.Filter.POINT;
				}

				public void SetRenderTextureFormat(kairo.unity.ui.Image.Format format)
				{
						// Maps each UI format to a Unity render-texture format: ARGB4444 and
						// RGB565 map to themselves, and RGB24 or any other value becomes ARGB32.
						// The stored format is still the requested one, so RGB24 stays RGB24 even
						// though ARGB32 is the format that was checked.
						RenderTextureFormat renderTextureFormat = format == kairo.unity.ui.Image.Format.ARGB4444 ? UnityEngine.RenderTextureFormat.ARGB4444 : format == kairo.unity.ui.Image.Format.RGB24 ? UnityEngine.RenderTextureFormat.ARGB32 : format == kairo.unity.ui.Image.Format.RGB565 ? UnityEngine.RenderTextureFormat.RGB565 : UnityEngine.RenderTextureFormat.ARGB32;
						// If the device cannot render the mapped format, the offscreen falls back
						// to ARGB32 and logs the rejected format.
						if (!SystemInfo.SupportsRenderTextureFormat(renderTextureFormat))
						{
								offscreenImageFormat_ = kairo.unity.ui.Image.Format.ARGB32;
								kairo.unity.util.Log.Println("RenderTextureFormat " + format + " is unsupported.");
						}
						else
						{
								offscreenImageFormat_ = format;
						}
				}

				public bool StaticRender(kairo.unity.ui.Graphics g, kairo.unity.graphics.Offscreen offscreen)
				{
						// Refreshes the offscreen, then draws the z-sorted objects with arguments
						// 1 and int.MaxValue. It clears resetOffscreen_ once the static layer is
						// redrawn.
						UpdateOffscreen();
						apdat_.DrawZSortObjects(g, 1, 2147483647);
						resetOffscreen_ = false;
						return true;
				}

				private int[] GetScaleRange()
				{
						// Reads the current bounds through the getters, so changes to
						// scaleMin_/scaleMax_ are picked up on every call.
						getScaleRange_tmp[0] = GetScaleMin();
						getScaleRange_tmp[1] = GetScaleMax();
						return getScaleRange_tmp;
				}

				public int GetScaleMin()
				{
						return scaleMin_;
				}

				public int GetScaleMax()
				{
						return scaleMax_;
				}

				// 拡大率(%). 画面の中心は動かさない
				public void SetScale(int scale)
				{
						int[] scaleRange = GetScaleRange();
						// The requested zoom is clamped first. If it equals the current zoom, the
						// method returns without moving the camera or resetting the offscreen.
						scale = main.AppData.Clamp(scale, scaleRange[0], scaleRange[1]);
						if (scale == scale_)
						{
								return;
						}
						// The visible map size is captured at the old zoom, so the change in size
						// can be split evenly across both sides.
						int saveGameWidth = GetGameWidth();
						int saveGameHeight = GetGameHeight();
						scale_ = scale;
						// Shifts the camera by half of the size change. For example, with a
						// 240-wide view, going from 100% to 200% shrinks the visible width from
						// 240 to 120, so camX_ grows by 60 and the center stays put. Integer
						// division can drift this by a pixel.
						SetCameraPosition(camX_ - (GetGameWidth() - saveGameWidth) / 2, camY_ - (GetGameHeight() - saveGameHeight) / 2);
						// The offscreen content was drawn for the old zoom, so it is marked for
						// rebuilding.
						ResetOffscreen();
				}

				// 見えるマップの大きさ
				public override int GetGameWidth()
				{
						// Visible map width in map units: the view width scaled by 100/scale_. For
						// example, 240 at 200% shows 120, and 240 at 60% shows 400.
						return view_.GetGameWidth() * 100 / scale_;
				}

				public override int GetGameHeight()
				{
						return view_.GetGameHeight() * 100 / scale_;
				}

				// 画面 = (マップ + offset) * scale_ / 100
				public int GetViewOffsetX()
				{
						// Subtracting the camera position makes the camera's map point land at the
						// view origin. With camY_ = 50, the Y offset is 19 - 50 = -31, so map y 50
						// maps to screen y 19 at 100%.
						return VIEW_X - camX_;
				}

				public int GetViewOffsetY()
				{
						return VIEW_Y - camY_;
				}
		}
}
