/*
 * Runs the application's startup sequence and shows a loading screen while it works. Init opens
 * the system save, or creates or migrates it, imports an older score record into it, loads the
 * loading-screen graphics and starts a worker thread on Run. Run moves state_ from BOOT through an
 * optional server registration (REGIST) to LOAD, where Load reads every sound, image and data
 * table into apdat_, and then to FINISH. Any failure moves it to ERROR instead. On the UI side,
 * Update watches state_ to switch to the title form or show an error, and Draw animates the scene
 * and a progress gauge. state_, loadCnt_, loadMax_ and loop_ are written on one thread and read on
 * the other.
 */
using System;
using java.io;
using java.lang;
using kairo.common.cfg;
using kairo.unity.io;
using kairo.unity.ui;
using kairo.unity.util;
using main;
using Assets.Scripts.data;

namespace form
{
	public class BootForm : MyFormBase, JRunnable
	{
		private const int WAIT = 4;
		/// <summary>
		/// Sprite-bank indexes into resLoad_.seb. Draw uses BACK, ZIMEN, MOZI, CHARA0 and CHARA1,
		/// and LoadBox uses GAUGE.
		/// </summary>
		private const int RESLOAD_SEB_BACK = 0;
		private const int RESLOAD_SEB_ZIMEN = 1;
		private const int RESLOAD_SEB_GAUGE = 2;
		private const int RESLOAD_SEB_MOZI = 3;
		private const int RESLOAD_SEB_CHARA0 = 4;
		private const int RESLOAD_SEB_CHARA1 = 5;
		/// <summary>
		/// State values also index softLabels_ in ChangeState, so that table needs one row for each
		/// value used here (0 to 5).
		/// </summary>
		private const int STATE_BOOT = 0;
		private const int STATE_LOAD = 1;
		private const int STATE_REGIST = 2;
		private const int STATE_ERROR = 3;
		private const int STATE_FINISH = 4;
		private const int STATE_VERSIONUP = 5;
		/// <summary>
		/// Cycles through 0 to 15 in Update and is reset to 0 by every ChangeState.
		/// </summary>
		private int frame_;
		/// <summary>
		/// Animation counter advanced only by LoadBox; Draw divides it by 4 to pick character
		/// frames.
		/// </summary>
		private int loop_;
		/// <summary>
		/// Remaining 50 ms ticks of the closing pause in Run. The FIRE key sets it to 0.
		/// </summary>
		private int bowWait_;
		/// <summary>
		/// Progress gauge limits. Load raises loadCnt_ step by step and Draw scales the gauge fill
		/// by loadCnt_ / loadMax_.
		/// </summary>
		private int loadMax_;
		private int loadCnt_;
		/// <summary>
		/// Run picks a 30-tick closing pause when this is 0 and a 10-tick pause otherwise.
		/// </summary>
		private int flowerType_;
		private int flowerFrame_;
		/// <summary>
		/// Raw response of CgiRegist. It is non-null only if the REGIST step succeeded, and its
		/// second line is later parsed as a number.
		/// </summary>
		private byte[] regist_;
		/// <summary>
		/// Error dialog built on the first Update in ERROR when resCom_ exists; once set, later
		/// Updates take the teardown branch.
		/// </summary>
		private SubForm dialog_;
		private string error_;
		private JThread th_;
		/// <summary>
		/// Exception behind the ERROR state, handed to SpForm when keypad bit 2048 is held.
		/// </summary>
		private Exception e_;
		private ResourceManager resLoad_;
		private int state_;
		private int frameHSV_;
		internal bool _first_boot;

		public BootForm()
			: base(0)
		{
		}

		/// <summary>
		/// Each inner pair holds two indices into AppData.softLabels_ for the left and right soft
		/// labels of one state. As created, every pair is {0, 0}.
		/// </summary>
		private static readonly int[][] softLabels_ = new int[][]{new int[2], new int[2], 
			new int[2], new int[2], new int[2], new int[2], new int[2]};

		public override string ToString()
		{
			return "BootForm:" + state_;
		}

		/// <summary>
		/// Save handling must finish before the worker thread starts, because Run reads and writes
		/// apdat_.sysSave_ straight away.
		/// </summary>
		public override bool Init()
		{
			base.Init();
			// セーブファイル
			//----------------------------------------
			try
			{
				// A false result takes the fresh-install path through InitApp. A true result only
				// tops up the record store. An exception means the system save could not be read,
				// and the catch below tries to recover it from older locations.
				if (!apdat_.LoadSystem(null))
				{
					InitApp();
				}
				else
				{
					UpdateRecordStore();
				}
			}
			catch (Exception)
			{
				// セーブデータ移行
				UpdateRecordStore();
				// Tries three sources in order: record 10 of store 0, the "sys" platform
				// preference, then record 5 of store 0. The first non-empty source whose bytes
				// load into a throwaway Property is applied and written back to record 0. A source
				// that throws is skipped, so the next one is tried.
				bool migrated = false;
				for (int i = 0; i < 3; i++)
				{
					try
					{
						byte[] sysbytes = null;
						if (i == 0)
						{
							sysbytes = RecordStore.ReadRecord(0, 10);
						}
						else
						{
							if (i == 1)
							{
								sysbytes = kairo.unity.native.KairoPlugin.GetPreference("sys");
							}
							else
							{
								if (i == 2)
								{
									sysbytes = RecordStore.ReadRecord(0, 5);
								}
							}
						}
						if (sysbytes != null && sysbytes.Length > 0)
						{
							Property p = new Property(AppData.defSysSaveP_, AppData.defSysSaveI_, AppData.defSysSaveL_
								, AppData.defSysSaveS_, AppData.defSysSaveB_);
							// The parse acts only as a check: malformed bytes throw here before
							// anything is copied into apdat_.
							p.Load(sysbytes);
							p = null;
							apdat_.LoadSystem(sysbytes);
							RecordStore.WriteRecord(0, 0, sysbytes);
							migrated = true;
							break;
						}
					}
					catch (Exception)
					{
					}
				}
				// No source could be read, so fresh default system data is created and saved.
				if (!migrated)
				{
					apdat_.InitSystemSaveData();
					apdat_.SaveSystem();
				}
			}
			bool saved = false;
			// Each row is {system int index, code string index, name string index, record index}.
			// For the single row {6, 3, 5, 1}: when sysSave_.ints[6] is -1, record 1 is read. Its
			// lngs[0] goes into strs[5] as text and its strs[0] goes into strs[3]. ints[6] is then
			// set to 0 so the import is skipped on later boots.
			int[][] migrations = new int[][] { new int[] { 6, 3, 5, 1 } };
			foreach (int[] mig in migrations)
			{
				int sysIdx = mig[0];
				int codeIdx = mig[1];
				int nameIdx = mig[2];
				int recIdx = mig[3];
				if (apdat_.sysSave_.ints[sysIdx] != -1)
				{
					continue;
				}
				try
				{
					byte[] bytes = RecordStore.ReadRecord(0, recIdx);
					Property p = new Property(AppData.defSaveP_, AppData.defSaveI_, AppData.defSaveL_, AppData.defSaveS_, AppData.defSaveB_);
					p.Load(bytes);
					apdat_.sysSave_.ints[sysIdx] = 0;
					apdat_.sysSave_.strs[nameIdx] = JString.ValueOf(p.lngs[0]);
					apdat_.sysSave_.strs[codeIdx] = p.strs[0];
					// If the read or parse throws, ints[6] stays -1 and the import is tried again
					// on the next boot. The system save is written only when at least one row
					// succeeded.
					saved = true;
				}
				catch (Exception)
				{
				}
			}
			if (saved)
			{
				apdat_.SaveSystem();
			}
			canvas_.SetKeyRepeatInterval(10);
			canvas_.SetKeyDoubleInterval(4);
			// リソースロード
			//-----------------------------------------------
			resLoad_ = new ResourceManager(null, null, null, null, null, null, null);
			// Loads the loading-screen sprites. These must exist before the first Draw, which uses
			// resLoad_ without a null check.
			resLoad_.Load(Storage.Read(3, false, "load.dat"), 3);
			loop_ = 0;
			bowWait_ = 0;
			// Sets BOOT before the thread starts, because Run branches on state_ from its first
			// line.
			ChangeState(STATE_BOOT);
			error_ = null;
			regist_ = null;
			// From here on, Run executes alongside the rest of Init and the Update/Draw calls that
			// follow.
			th_ = new JThread(this);
			th_.Start();
			flowerType_ = AppData.Random(5);
			canvas_.GetSurfaceManager().AdjustSurfaceLayout();
			canvas_.SetLinearFilterEnable(false);
			// Screen orientation is restored from system save slot 12.
			app_.SetOrientation(apdat_.sysSave_.ints[12]);
			Graphics.SetAutoTextLayout(true);
			Graphics.SetOutlineWidth(0.5f);
			return true;
		}

		/// <summary>
		/// Polls the worker's state each frame: it shows an error in ERROR and hands over to the
		/// title form in FINISH. Otherwise it only sleeps.
		/// </summary>
		public override bool Update()
		{
			base.Update();
			if (canvas_.CheckKeyPulse(2))
			{
				Config.SHOW_DEBUG = !Config.SHOW_DEBUG;
			}
			// Addition binds tighter than &, so this is (frame_ + 1) & 15. For example, 15 becomes
			// 16 & 15, which is 0.
			frame_ = 0x0f & frame_ + 1;
			frameHSV_++;
			if (state_ == STATE_ERROR)
			{
				// Second and later Updates in ERROR: clear every form and, if keypad bit 2048 is
				// held, push an SpForm built from the stored exception.
				if (dialog_ != null)
				{
					formMan_.RemoveAllForms();
					if ((canvas_.GetKeypadState() & 2048) != 0)
					{
						formMan_.Push(new SpForm(e_));
					}
					return true;
				}
				else
				{
					// resCom_ is set during Load, so an error before that step cannot build a
					// SubForm and uses a platform Dialog instead. dialog_ stays null on that path,
					// so this branch runs on every Update.
					if (apdat_.resCom_ != null)
					{
						dialog_ = SubForm.MakeDialog(error_);
						return formMan_.Push(dialog_);
					}
					else
					{
						Dialog dialog = new Dialog(0, LT("ｴﾗｰ"));
						dialog.SetText(error_);
						dialog.Show();
						formMan_.RemoveAllForms();
						if ((canvas_.GetKeypadState() & 2048) != 0)
						{
							formMan_.Push(new SpForm(e_));
						}
						return true;
					}
				}
			}
			if (state_ == STATE_FINISH)
			{
				// The worker has finished, so control moves to the title form held in apdat_.
				formMan_.ChangeCurrentForm(apdat_.frmTitle_, false);
			}
			// Adds a 50 ms pause to every Update while the boot form is active.
			JThread.Sleep(50);
			return true;
		}

		/// <summary>
		/// Draws the background, ground and text layers around the screen centre, then the two
		/// characters 50 px either side of it. The gauge box is added only in LOAD and REGIST.
		/// </summary>
		public override void Draw(Graphics g)
		{
			base.Draw(g);
			resLoad_.seb[RESLOAD_SEB_BACK].DrawFrame(g, view_.GetGameWidth() / 2, view_.GetGameHeight() / 2, resLoad_.img, 0, -1);
			resLoad_.seb[RESLOAD_SEB_ZIMEN].DrawFrame(g, view_.GetGameWidth() / 2, view_.GetGameHeight() / 2 - 20, resLoad_.img, 0, -1);
			resLoad_.seb[RESLOAD_SEB_MOZI].DrawFrame(g, view_.GetGameWidth() / 2, view_.GetGameHeight() / 2 + 46, resLoad_.img, 0, -1);
			// The frame index is loop_ / 4 wrapped by the frame count. For example, loop_ = 13
			// with 3 frames gives 3 % 3 = 0. Since loop_ only advances inside LoadBox, the
			// characters stay on one frame during BOOT.
			int c0 = (loop_ / 4) % resLoad_.seb[RESLOAD_SEB_CHARA0].GetMaxFrame();
			resLoad_.seb[RESLOAD_SEB_CHARA0].DrawFrame(g, view_.GetGameWidth() / 2 + 50,
				view_.GetGameHeight() / 2 - 20 + 8, resLoad_.img, c0, -1);
			int c1 = (loop_ / 4) % resLoad_.seb[RESLOAD_SEB_CHARA1].GetMaxFrame();
			resLoad_.seb[RESLOAD_SEB_CHARA1].DrawFrame(g, view_.GetGameWidth() / 2 - 50,
				view_.GetGameHeight() / 2 - 20 + 8, resLoad_.img, c1, -1);
			if (state_ == STATE_BOOT)
			{
			}
			else
			{
				if (state_ == STATE_LOAD)
				{
					string str = LT("ｱﾌﾟﾘ起動中");
					LoadBox(g, str, loadCnt_, loadMax_);
				}
				else
				{
					if (state_ == STATE_REGIST)
					{
						string str = LT("認証中");
						// Registration has no measurable progress, so 0/0 is passed and LoadBox
						// draws an empty bar.
						LoadBox(g, str, 0, 0);
					}
				}
			}
		}

		public override bool Resume()
		{
			base.Resume();
			return true;
		}

		/// <summary>
		/// Releases the loading-screen resources. Draw must not run after this, since it uses
		/// resLoad_ directly.
		/// </summary>
		public override bool Finish()
		{
			base.Finish();
			if (resLoad_ != null)
			{
				resLoad_.Dispose();
			}
			resLoad_ = null;
			return true;
		}

		/// <summary>
		/// Draws a caption and a two-layer gauge. Frame 0 is the empty bar, and frame 1 is the
		/// filled bar clipped to the progress width. Each call also advances loop_.
		/// </summary>
		public void LoadBox(Graphics g, string str, int cnt, int num)
		{
			// The modulo wraps the counter to 0 before it reaches int.MaxValue, so the increment
			// never overflows.
			loop_ = (loop_ + 1) % int.MaxValue;
			int yp = view_.GetGameHeight() / 2 - 20;
			g.SetColor(16, 23, 33);
			g.DrawStringBold(str, view_.GetGameWidth() / 2, yp - 40, AppData.COLOR_WHITE, 2);
			int[] sp = resLoad_.seb[RESLOAD_SEB_GAUGE].GetSprite(0, 0);
			resLoad_.seb[RESLOAD_SEB_GAUGE].DrawFrame(g, view_.GetGameWidth() / 2 - sp[4] / 2, yp + 35, resLoad_.img, 0, -1);
			// Guards the division below: a zero total is drawn as an empty bar instead of
			// throwing.
			if (num == 0)
			{
				num = 1;
				cnt = 0;
			}
			// Multiplying before dividing keeps precision. For example, with sp[4] = 200, cnt = 24
			// and num = 49, the result is 4800 / 49 = 97 px of filled bar.
			int width = cnt * sp[4] / num;
			g.ClipRect(view_.GetGameWidth() / 2 - sp[4] / 2, 0, width, 240, true
				);
			resLoad_.seb[RESLOAD_SEB_GAUGE].DrawFrame(g, view_.GetGameWidth() / 2 - sp[4] / 2, yp + 35, resLoad_.img, 1, -1);
			g.PopClip();
		}

		/// <summary>
		/// Updates the soft labels before publishing the new state, and restarts frame_ for it.
		/// </summary>
		private void ChangeState(int state)
		{
			int[] sl = softLabels_[state];
			SetSoftLabel(AppData.softLabels_[sl[0]], AppData.softLabels_[sl[1]], null, null);
			state_ = state;
			frame_ = 0;
		}

		/// <summary>
		/// First-run setup: creates record store 0 with three records of increasing size and saves
		/// fresh system data. In debug builds it also imports a bundled save file.
		/// </summary>
		private void InitApp()
		{
			RecordStore.CreateRecordStore();
			MonkeyForBanhao.IsCreateRecordStoreOK = true;
			RecordStore rstr = null;
			try
			{
				rstr = RecordStore.OpenRecordStore(0);
				rstr.AddRecord(51200);
				rstr.AddRecord(204800);
				rstr.AddRecord(1048576);
			}
			finally
			{
				if (rstr != null)
				{
					rstr.CloseRecordStore();
				}
				rstr = null;
			}
			apdat_.InitSystemSaveData();
			apdat_.SaveSystem();
			// デバッグの場合のみ、save
			//----------------------------------------------------
			if (Config.DEBUG)
			{
				try
				{
					// save.bin starts with a 4-byte header and three single bytes, which are
					// skipped. The rest is written to record 1 and its fields are copied into the
					// same system slots that Init's import fills.
					byte[] saveb = Storage.Read(3, false, "save.bin");
					ByteArrayInputStream _in = new ByteArrayInputStream(saveb);
					_in.Skip(4L);
					int ver = StreamUtil.ReadByte(_in);
					int m = StreamUtil.ReadByte(_in);
					int r = StreamUtil.ReadByte(_in);
					byte[] bs = StreamUtil.Read(_in, true);
					_in.Close();
					_in = null;
					RecordStore.WriteRecord(0, 1, bs);
					Property p = new Property(AppData.defSaveP_, AppData.defSaveI_, AppData.defSaveL_, AppData.defSaveS_, AppData.defSaveB_);
					p.Load(bs);
					apdat_.sysSave_.ints[6] = 0;
					apdat_.sysSave_.strs[5] = JString.ValueOf(p.lngs[0]);
					apdat_.sysSave_.strs[3] = p.strs[0];
					apdat_.SaveSystem();
				}
				catch (Exception)
				{
				}
			}
		}

		/// <summary>
		/// Worker thread body. Each state block runs only if the previous one left state_ at the
		/// matching value, so a failure sets ERROR and returns before the later steps.
		/// </summary>
		public void Run()
		{
			loadMax_ = 49;
			loadCnt_ = 0;
			try
			{
				if (state_ == STATE_BOOT)
				{
					flowerType_ = 1;
					try
					{
						// Raises system save slot 0 to at least 0x006e (110).
						if (apdat_.sysSave_.ints[0] < 0x006e)
						{
							apdat_.sysSave_.ints[0] = 0x006e;
							apdat_.SaveSystem();
						}
						// Boot countdown. When a decrement brings it to 0 or below and
						// registration is enabled, the server is contacted. A successful call
						// resets it to 30, so a check happens once every 30 boots. After a failed
						// call the count stays at or below 0 and the next boot tries again.
						apdat_.sysSave_.ints[5]--;
						apdat_.SaveSystem();
						// サーバー通信判定
						if (apdat_.sysSave_.ints[5] <= 0 && Config.REGIST_ENABLE)
						{
							ChangeState(STATE_REGIST);
						}
						else
						{
							ChangeState(STATE_LOAD);
						}
					}
					catch (Exception e)
					{
						if (Config.PRINT)
						{
							Log.Info(e);
						}
						e_ = e;
						error_ = LT("読み込みに失敗しました。");
						ChangeState(STATE_ERROR);
						return;
					}
				}
				// サーバー情報ロード
				//--------------------------------------------------
				if (state_ == STATE_REGIST)
				{
					try
					{
						// Stores the reply for the check at the closing pause. Only after the call
						// succeeds are the countdown reset and LOAD entered.
						regist_ = apdat_.CgiRegist("-1", "0");
						apdat_.sysSave_.ints[5] = 30;
						apdat_.SaveSystem();
						ChangeState(STATE_LOAD);
					}
					catch (Exception e)
					{
						if (Config.PRINT)
						{
							Log.Info(e);
						}
						e_ = e;
						error_ = apdat_.GetHttpErrorText();
						ChangeState(STATE_ERROR);
						return;
					}
				}
				// Any exception from Load, or from saving afterwards, ends the boot in ERROR with
				// the stored exception.
				if (state_ == STATE_LOAD)
				{
					try
					{
						flowerFrame_ = 0;
						Load();
						apdat_.SaveSystem();
					}
					catch (Exception e)
					{
						if (Config.PRINT)
						{
							Log.Info(e);
						}
						e_ = e;
						error_ = LT("読み込みに失敗しました。");
						ChangeState(STATE_ERROR);
						return;
					}
				}
				// 起動回数 *ver2.2.0.0
				//-----------------------------------------------
				try
				{
					// The launch count in slot 16 grows only while slot 15 is non-zero. A failure
					// here is logged and does not stop the boot.
					if (apdat_.sysSave_.ints[15] != 0)
					{
						apdat_.sysSave_.ints[16] = AppData.Clamp(apdat_.sysSave_.ints[16] + 1, 0, int.MaxValue);
						apdat_.SaveSystem();
					}
				}
				catch (Exception e)
				{
					if (Config.PRINT)
					{
						Log.Info(e);
					}
				}
				// 花マルシーンをロード
				//------------------------------------------------
				try
				{
					bowWait_ = 10;
					if (flowerType_ == 0)
					{
						bowWait_ = 30;
					}
					// When the registration reply's second line is a number above 110, the closing
					// pause is skipped. A missing line or a bad number throws, and the catch also
					// sets the pause to 0.
					if (regist_ != null)
					{
						string[] rets = StringUtil.Split(JString.New(regist_), "\n");
						if (JInteger.ParseInt(rets[1]) > 110)
						{
							// ネットワーク更新されている場合は飛ばす
							bowWait_ = 0;
						}
					}
				}
				catch (Exception)
				{
					bowWait_ = 0;
				}
				// Counts down in 50 ms steps: 10 ticks gives about 0.5 s and 30 gives about 1.5 s.
				// A FIRE key pulse ends the pause early.
				while (bowWait_ > 0)
				{
					try
					{
						JThread.Sleep(50);
					}
					catch (System.Threading.ThreadAbortException)
					{
					}
					bowWait_--;
					if (canvas_.CheckKeyPulse(Canvas.key_FIRE))
					{
						bowWait_ = 0;
					}
				}
				// 完了
				//--------------------------------------------
				ChangeState(STATE_FINISH);
			}
			finally
			{
				// Runs on every exit, including the early returns after ERROR, so th_ is null
				// whenever Run has ended.
				th_ = null;
			}
		}

		/// <summary>
		/// Rebuilds every shared resource and data table in apdat_. Each replaced manager is
		/// disposed first, and loadCnt_ is raised after each step so the gauge advances while this
		/// runs.
		/// </summary>
		public void Load()
		{
			loadMax_ = 49;
			loadCnt_ = 0;
			if (apdat_.resSound_ != null)
			{
				apdat_.resSound_.Dispose();
			}
			apdat_.resSound_ = null;
			apdat_.resSound_ = new ResourceManager(null, null, null, null, null, null, null);
			// BGM entries are set to loop with sound type 0 and SE entries to sound type 1. Both
			// loops index sound by the IDs in AppData.BGM and AppData.SE.
			apdat_.resSound_.Load(AppData.RSFILENAMESS[1][1], 3);
			loadCnt_++;
			for (int i = 0; i < AppData.BGM.Length; i++)
			{
				apdat_.resSound_.sound[AppData.BGM[i]].SetLoop(-1);
				apdat_.resSound_.sound[AppData.BGM[i]].SetSoundType(0);
			}
			loadCnt_++;
			for (int i = 0; i < AppData.SE.Length; i++)
			{
				apdat_.resSound_.sound[AppData.SE[i]].SetSoundType(1);
			}
			loadCnt_++;
			if (apdat_.resChip_ != null)
			{
				apdat_.resChip_.Dispose();
			}
			apdat_.resChip_ = new ResourceManager(null, null, null, null, null, null, null).SetRecordNameBits(0);
			// Image sets are read from store 1 by record number: 6 (2 * 3) here, then 14, 15 and
			// 16. Later, 5 (2 * 3 - 1), 9, 3, 7, 11, 13, 12 and 10.
			apdat_.resChip_.Load(RecordStore.ReadRecord(1, 2 * 3), 3);
			loadCnt_++;
			if (apdat_.resChip1_ != null)
			{
				apdat_.resChip1_.Dispose();
			}
			apdat_.resChip1_ = new ResourceManager(null, null, null, null, null, null, null).SetRecordNameBits(0);
			apdat_.resChip1_.Load(RecordStore.ReadRecord(1, 14), 3);
			loadCnt_++;
			if (apdat_.resChip2_ != null)
			{
				apdat_.resChip2_.Dispose();
			}
			apdat_.resChip2_ = new ResourceManager(null, null, null, null, null, null, null).SetRecordNameBits(0);
			apdat_.resChip2_.Load(RecordStore.ReadRecord(1, 15), 3);
			loadCnt_++;
			if (apdat_.resChip3_ != null)
			{
				apdat_.resChip3_.Dispose();
			}
			apdat_.resChip3_ = new ResourceManager(null, null, null, null, null, null, null).SetRecordNameBits(0);
			apdat_.resChip3_.Load(RecordStore.ReadRecord(1, 16), 3);
			loadCnt_++;
			// imgChip_ is a new array holding the same Image references as resChip_.img.
			apdat_.imgChip_ = new kairo.unity.ui.Image[apdat_.resChip_.img.Length];
			for (int i = 0; i < apdat_.resChip_.img.Length; i++)
			{
				apdat_.imgChip_[i] = apdat_.resChip_.img[i];
			}
			if (apdat_.resNum_ != null)
			{
				apdat_.resNum_.Dispose();
			}
			apdat_.resNum_ = new ResourceManager(null, null, null, null, null, null, null).SetRecordNameBits(0);
			apdat_.resNum_.Load(RecordStore.ReadRecord(1, 2 * 3 - 1), 3);
			loadCnt_++;
			if (apdat_.resInterface_ != null)
			{
				apdat_.resInterface_.Dispose();
			}
			apdat_.resInterface_ = new ResourceManager(null, null, null, null, null, null, null).SetRecordNameBits(0);
			apdat_.resInterface_.Load(RecordStore.ReadRecord(1, 9), 3);
			loadCnt_++;
			if (apdat_.resCom_ != null)
			{
				apdat_.resCom_.Dispose();
			}
			apdat_.resCom_ = new ResourceManager(null, null, null, null, null, null, null).SetRecordNameBits(0);
			apdat_.resCom_.Load(RecordStore.ReadRecord(1, 3), 3);
			loadCnt_++;
			if (apdat_.resGame_ != null)
			{
				apdat_.resGame_.Dispose();
			}
			apdat_.resGame_ = new ResourceManager(null, null, null, null, null, null, null).SetRecordNameBits(0);
			apdat_.resGame_.Load(RecordStore.ReadRecord(1, 7), 3);
			loadCnt_++;
			if (apdat_.resBody_ != null)
			{
				apdat_.resBody_.Dispose();
			}
			apdat_.resBody_ = new ResourceManager(null, null, null, null, null, null, null).SetRecordNameBits(0);
			apdat_.resBody_.Load(RecordStore.ReadRecord(1, 11), 3);
			loadCnt_++;
			if (apdat_.resAccessary_ != null)
			{
				apdat_.resAccessary_.Dispose();
			}
			apdat_.resAccessary_ = new ResourceManager(null, null, null, null, null, null, null).SetRecordNameBits(0);
			apdat_.resAccessary_.Load(RecordStore.ReadRecord(1, 13), 3);
			loadCnt_++;
			if (apdat_.resBodyAnimal_ != null)
			{
				apdat_.resBodyAnimal_.Dispose();
			}
			apdat_.resBodyAnimal_ = new ResourceManager(null, null, null, null, null, null, null).SetRecordNameBits(0);
			apdat_.resBodyAnimal_.Load(RecordStore.ReadRecord(1, 12), 3);
			loadCnt_++;
			if (apdat_.resVehicle_ != null)
			{
				apdat_.resVehicle_.Dispose();
			}
			apdat_.resVehicle_ = new ResourceManager(null, null, null, null, null, null, null).SetRecordNameBits(0);
			apdat_.resVehicle_.Load(RecordStore.ReadRecord(1, 10), 3);
			loadCnt_++;
			// Record 0 of store 1 is an archive. The text files below are read out of it by name
			// through JarInflater.
			RecordStore rstr = RecordStore.OpenRecordStore(1);
			byte[] bytes = rstr.ReadRecord(0);
			rstr.CloseRecordStore();
			loadCnt_++;
			string[] buf;
			JarInflater inf = null;
			try
			{
				inf = new JarInflater(bytes);
				loadCnt_++;
				InputStream _in = null;
				try
				{
					_in = inf.GetInputStream("manual.txt");
					loadCnt_++;
					byte[] ret = StreamUtil.Read(_in);
					loadCnt_++;
					apdat_.manualTexts_ = StringUtil.Split(JString.New(ret), "|");
				}
				finally
				{
					if (_in != null)
					{
						_in.Close();
					}
					_in = null;
				}
				// トークデータ
				//--------------------------------------------------
				loadCnt_++;
				try
				{
					_in = inf.GetInputStream("talk.txt");
					byte[] ret = StreamUtil.Read(_in);
					AppData.talks_ = StringUtil.Split(JString.New(ret), "|");
				}
				finally
				{
					if (_in != null)
					{
						_in.Close();
					}
					_in = null;
				}
				// ニュースデータ
				//--------------------------------------------------
				loadCnt_++;
				try
				{
					_in = inf.GetInputStream("news.txt");
					byte[] ret = StreamUtil.Read(_in);
					// Each "|"-separated entry must have at least three tab-separated fields:
					// type, title and text. A short entry throws an index error, which ends Load
					// and sends Run to ERROR.
					string[] lines = StringUtil.Split(JString.New(ret), "|");
					apdat_.newsTypes_ = new int[lines.Length];
					apdat_.newsTitles_ = new string[lines.Length];
					apdat_.newsTexts_ = new string[lines.Length];
					for (int i = 0; i < lines.Length; i++)
					{
						string[] line = StringUtil.Split(lines[i], "\t");
						apdat_.newsTypes_[i] = JInteger.ParseInt(line[0]);
						apdat_.newsTitles_[i] = line[1];
						apdat_.newsTexts_[i] = line[2];
					}
				}
				finally
				{
					if (_in != null)
					{
						_in.Close();
					}
					_in = null;
				}
				// イベントデータ
				loadCnt_++;
				// Every table below follows this pattern: split the file into rows, build one
				// object per row (some constructors also get the row index), then pass the array
				// through AdjustDataList with a table-specific number. The cast requires
				// AdjustDataList to return an array of the same element type.
				buf = StringUtil.LoadStringArray(inf, "events.txt");
				apdat_.eventData_ = new data.EventData[buf.Length];
				for (int i = 0; i < buf.Length; i++)
				{
					apdat_.eventData_[i] = new data.EventData(buf[i]);
				}
				apdat_.eventData_ = (data.EventData[])apdat_.AdjustDataList(apdat_.eventData_, 
					3);
				// イベントメッセージデータ
				loadCnt_++;
				try
				{
					_in = inf.GetInputStream("evtmsgs.txt");
					byte[] ret = StreamUtil.Read(_in);
					apdat_.eventMsgs_ = StringUtil.Split(JString.New(ret), "|");
				}
				finally
				{
					if (_in != null)
					{
						_in.Close();
					}
					_in = null;
				}
				// 文字テーブル
				loadCnt_++;
				try
				{
					_in = inf.GetInputStream("strtbl.txt");
					byte[] ret = StreamUtil.Read(_in);
					data.EventData.LoadStringTable(JString.New(ret));
				}
				finally
				{
					if (_in != null)
					{
						_in.Close();
					}
					_in = null;
				}
				// キャラクタデータ
				loadCnt_++;
				// The raw character rows are kept alongside the parsed Character objects.
				apdat_.characterSource_ = StringUtil.LoadStringArray(inf, "charas.txt");
				apdat_.characters_ = new data.Character[apdat_.characterSource_.Length];
				for (int i = 0; i < apdat_.characterSource_.Length; i++)
				{
					apdat_.characters_[i] = new data.Character(i, apdat_.characterSource_[i]);
				}
				apdat_.characters_ = (data.Character[])apdat_.AdjustDataList(apdat_.characters_
					, 1);
				// チップデータ
				loadCnt_++;
				buf = StringUtil.LoadStringArray(inf, "chips.txt");
				apdat_.chipModels_ = new data.ChipModel[buf.Length];
				for (int i = 0; i < apdat_.chipModels_.Length; i++)
				{
					apdat_.chipModels_[i] = new data.ChipModel(i, buf[i]);
				}
				apdat_.chipModels_ = (data.ChipModel[])apdat_.AdjustDataList(apdat_.chipModels_
					, 2);
				// アイテムデータ
				loadCnt_++;
				buf = StringUtil.LoadStringArray(inf, "items.txt");
				apdat_.itemData_ = new data.ItemData[buf.Length];
				for (int i = 0; i < buf.Length; i++)
				{
					apdat_.itemData_[i] = new data.ItemData(i, buf[i]);
				}
				apdat_.itemData_ = (data.ItemData[])apdat_.AdjustDataList(apdat_.itemData_, 
					4);
				// 装備データ
				loadCnt_++;
				buf = StringUtil.LoadStringArray(inf, "equip.txt");
				apdat_.equipData_ = new data.EquipData[buf.Length];
				for (int i = 0; i < buf.Length; i++)
				{
					apdat_.equipData_[i] = new data.EquipData(i, buf[i]);
				}
				apdat_.equipData_ = (data.EquipData[])apdat_.AdjustDataList(apdat_.equipData_
					, 9);
				// 乗用物データ
				loadCnt_++;
				buf = StringUtil.LoadStringArray(inf, "vehicle.txt");
				apdat_.vehicleData_ = new data.VehicleData[buf.Length];
				for (int i = 0; i < buf.Length; i++)
				{
					apdat_.vehicleData_[i] = new data.VehicleData(i, buf[i]);
				}
				apdat_.vehicleData_ = (data.VehicleData[])apdat_.AdjustDataList(apdat_.vehicleData_
					, 5);
				// マップデータ
				loadCnt_++;
				buf = StringUtil.LoadStringArray(inf, "map.txt");
				apdat_.mapData_ = new data.MapData[buf.Length];
				for (int i = 0; i < buf.Length; i++)
				{
					apdat_.mapData_[i] = new data.MapData(i, buf[i]);
				}
				apdat_.mapData_ = (data.MapData[])apdat_.AdjustDataList(apdat_.mapData_, 6);
				// ビジットアニメデータ
				loadCnt_++;
				buf = StringUtil.LoadStringArray(inf, "visit_anime.txt");
				apdat_.visitAnimeData_ = new data.VisitAnimeData[buf.Length];
				for (int i = 0; i < buf.Length; i++)
				{
					apdat_.visitAnimeData_[i] = new data.VisitAnimeData(i, buf[i]);
				}
				apdat_.visitAnimeData_ = (data.VisitAnimeData[])apdat_.AdjustDataList(apdat_
					.visitAnimeData_, 8);
				// チップ融合データ
				loadCnt_++;
				buf = StringUtil.LoadStringArray(inf, "combination.txt");
				apdat_.combinationData_ = new data.CombinationData[buf.Length];
				for (int i = 0; i < buf.Length; i++)
				{
					apdat_.combinationData_[i] = new data.CombinationData(buf[i]);
				}
				apdat_.combinationData_ = (data.CombinationData[])apdat_.AdjustDataList(apdat_
					.combinationData_, 10);
				// 商品データ
				loadCnt_++;
				buf = StringUtil.LoadStringArray(inf, "syouhin.txt");
				apdat_.syouhinData_ = new data.SyouhinData[buf.Length];
				for (int i = 0; i < buf.Length; i++)
				{
					apdat_.syouhinData_[i] = new data.SyouhinData(buf[i]);
				}
				apdat_.syouhinData_ = (data.SyouhinData[])apdat_.AdjustDataList(apdat_.syouhinData_
					, 15);
				// 誘導テキストデータ
				loadCnt_++;
				buf = StringUtil.LoadStringArray(inf, "yuudou.txt");
				apdat_.yuudouTextData_ = new data.YuudouTextData[buf.Length];
				for (int i = 0; i < buf.Length; i++)
				{
					apdat_.yuudouTextData_[i] = new data.YuudouTextData(buf[i]);
				}
				apdat_.yuudouTextData_ = (data.YuudouTextData[])apdat_.AdjustDataList(apdat_
					.yuudouTextData_, 12);
				// ジョブデータ
				loadCnt_++;
				buf = StringUtil.LoadStringArray(inf, "job.txt");
				apdat_.jobData_ = new data.JobData[buf.Length];
				for (int i = 0; i < buf.Length; i++)
				{
					apdat_.jobData_[i] = new data.JobData(i, buf[i]);
				}
				apdat_.jobData_ = (data.JobData[])apdat_.AdjustDataList(apdat_.jobData_, 7);
				// 実績データ
				loadCnt_++;
				buf = StringUtil.LoadStringArray(inf, "zisseki.txt");
				apdat_.zissekiData_ = new data.ZissekiData[buf.Length];
				for (int i = 0; i < buf.Length; i++)
				{
					apdat_.zissekiData_[i] = new data.ZissekiData(i, buf[i]);
				}
				apdat_.zissekiData_ = (data.ZissekiData[])apdat_.AdjustDataList(apdat_.zissekiData_
					, 13);
				// 畑データ
				loadCnt_++;
				buf = StringUtil.LoadStringArray(inf, "hatake.txt");
				apdat_.hatakeData_ = new data.HatakeData[buf.Length];
				for (int i = 0; i < buf.Length; i++)
				{
					apdat_.hatakeData_[i] = new data.HatakeData(i, buf[i]);
				}
				apdat_.hatakeData_ = (data.HatakeData[])apdat_.AdjustDataList(apdat_.hatakeData_
					, 14);
				// ランキングデータ
				loadCnt_++;
				buf = StringUtil.LoadStringArray(inf, "ranking.txt");
				apdat_.rankingData_ = new data.RankingData[buf.Length];
				for (int i = 0; i < buf.Length; i++)
				{
					apdat_.rankingData_[i] = new data.RankingData(i, buf[i]);
				}
				apdat_.rankingData_ = (data.RankingData[])apdat_.AdjustDataList(apdat_.rankingData_
					, 16);
				// コンテストデータ
				loadCnt_++;
				buf = StringUtil.LoadStringArray(inf, "contest.txt");
				apdat_.contestData_ = new data.ContestData[buf.Length];
				for (int i = 0; i < buf.Length; i++)
				{
					apdat_.contestData_[i] = new data.ContestData(i, buf[i]);
				}
				apdat_.contestData_ = (data.ContestData[])apdat_.AdjustDataList(apdat_.contestData_
					, 17);
				// コーナーデータ
				loadCnt_++;
				buf = StringUtil.LoadStringArray(inf, "corner.txt");
				apdat_.cornerData_ = new data.CornerData[buf.Length];
				for (int i = 0; i < buf.Length; i++)
				{
					apdat_.cornerData_[i] = new data.CornerData(i, buf[i]);
				}
				apdat_.cornerData_ = (data.CornerData[])apdat_.AdjustDataList(apdat_.cornerData_
					, 21);
				// 実績ショップデータ
				loadCnt_++;
				buf = StringUtil.LoadStringArray(inf, "zisseki_shop.txt");
				apdat_.zissekiShopData_ = new data.ZissekiShopData[buf.Length];
				for (int i = 0; i < buf.Length; i++)
				{
					apdat_.zissekiShopData_[i] = new data.ZissekiShopData(i, buf[i]);
				}
				apdat_.zissekiShopData_ = (data.ZissekiShopData[])apdat_.AdjustDataList(apdat_
					.zissekiShopData_, 18);
				// 大会データ
				loadCnt_++;
				buf = StringUtil.LoadStringArray(inf, "taikai.txt");
				apdat_.taikaiData_ = new data.TaikaiData[buf.Length];
				for (int i = 0; i < buf.Length; i++)
				{
					apdat_.taikaiData_[i] = new data.TaikaiData(i, buf[i]);
				}
				apdat_.taikaiData_ = (data.TaikaiData[])apdat_.AdjustDataList(apdat_.taikaiData_
					, 22);
				// 帽子データ
				loadCnt_++;
				buf = StringUtil.LoadStringArray(inf, "boushi.txt");
				apdat_.boushiData_ = new data.BoushiData[buf.Length];
				for (int i = 0; i < buf.Length; i++)
				{
					apdat_.boushiData_[i] = new data.BoushiData(i, buf[i]);
				}
				apdat_.boushiData_ = (data.BoushiData[])apdat_.AdjustDataList(apdat_.boushiData_
					, 23);
				// プレイヤー名前データ
				loadCnt_++;
				buf = StringUtil.LoadStringArray(inf, "charaName.txt");
				apdat_.nameData_ = new data.NameData[buf.Length];
				for (int i = 0; i < buf.Length; i++)
				{
					apdat_.nameData_[i] = new data.NameData(buf[i]);
				}
				apdat_.nameData_ = (data.NameData[])apdat_.AdjustDataList(apdat_.nameData_, 
					19);
				// レベルアップテーブル
				loadCnt_++;
				buf = StringUtil.LoadStringArray(inf, "levelup_table.txt");
				apdat_.levelUpTableData_ = new data.LevelUpTableData[buf.Length];
				for (int i = 0; i < buf.Length; i++)
				{
					apdat_.levelUpTableData_[i] = new data.LevelUpTableData(buf[i
						]);
				}
				apdat_.levelUpTableData_ = (data.LevelUpTableData[])apdat_.AdjustDataList(apdat_
					.levelUpTableData_, 20);
				// キャラクター区分
				loadCnt_++;
				buf = StringUtil.LoadStringArray(inf, "chara_category.txt");
				apdat_.charaCategoryData_ = new data.CharaCategoryData[buf.Length];
				for (int i = 0; i < buf.Length; i++)
				{
					apdat_.charaCategoryData_[i] = new data.CharaCategoryData(buf[i]);
				}
				apdat_.charaCategoryData_ = (data.CharaCategoryData[])apdat_.AdjustDataList
					(apdat_.charaCategoryData_, 24);
				loadCnt_++;
			}
			catch (Exception e)
			{
				// Logs how far loading got, so the failing step can be found from loadCnt_, then
				// rethrows to Run.
				if (Config.PRINT)
				{
					Log.Info("読み込み=" + loadCnt_);
				}
				throw e;
			}
			finally
			{
				// The archive is closed on success and on failure.
				if (inf != null)
				{
					inf.Close();
				}
				inf = null;
			}
			loadCnt_++;
			if (Config.PRINT)
			{
				Log.Info("読み込み=" + loadCnt_ + "/" + loadMax_);
			}
			// Triggers a collection through AppData.Gc after loading, before the memory figures
			// are logged.
			AppData.Gc();
			if (Config.PRINT)
			{
				Log.Info("total:" + JRuntime.GetRuntime().TotalMemory());
			}
			if (Config.PRINT)
			{
				Log.Info("free:" + JRuntime.GetRuntime().FreeMemory());
			}
		
		}

		/// <summary>
		/// Takes the second line of the score reply as a comma list and fills empty fields with 0.
		/// For example, ",5," becomes "0,5," and then "0,5,0", and "3,,4" becomes "3,0,4". Field 0
		/// sets lngs[0] and lngs[1], and field 1 sets lngs[2] and lngs[3]. A zero clears the pair,
		/// while a non-zero value also sets the matching label string. Fields after the second are
		/// ignored.
		/// </summary>
		public void UpdateScoreFromNetwork()
		{
			byte[] ret = apdat_.CgiGetScore("0,1");
			string str = StringUtil.Split(JString.New(ret), "\n")[1];
			if (str.StartsWith(","))
			{
				str = "0" + str;
			}
			if (str.EndsWith(","))
			{
				str += '0';
			}
			if (str.IndexOf(",,") != -1)
			{
				str = StringUtil.Replace(str, ",,", ",0,");
			}
			string[] r = StringUtil.Split(str, ",");
			for (int i = 0; i < r.Length; i++)
			{
				if (r[i].Length == 0 || JLong.ParseLong(r[i]) == 0)
				{
					if (i == 0)
					{
						apdat_.sysSave_.lngs[0] = 0;
						apdat_.sysSave_.lngs[1] = 0;
					}
					else
					{
						if (i == 1)
						{
							apdat_.sysSave_.lngs[2] = 0;
							apdat_.sysSave_.lngs[3] = 0;
						}
					}
				}
				else
				{
					long newScore = JLong.ParseLong(r[i]);
					if (i == 0)
					{
						apdat_.sysSave_.lngs[0] = newScore;
						apdat_.sysSave_.lngs[1] = newScore;
						apdat_.sysSave_.strs[0] = LT("[以前のスコア]");
					}
					else
					{
						if (i == 1)
						{
							apdat_.sysSave_.lngs[2] = newScore;
							apdat_.sysSave_.lngs[3] = newScore;
							apdat_.sysSave_.strs[1] = LT("[以前のスコア]");
						}
					}
				}
			}
			apdat_.SaveSystem();
		}

		/// <summary>
		/// Touch input is not used on this form: reads return 0 and writes are ignored.
		/// </summary>
		public override int GetTouchValue(int type, int index)
		{
			return 0;
		}

		public override void SetTouchValue(int type, int value)
		{
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		/// <summary>
		/// Tops up record store 0 to at least 15 records without touching existing ones. Each check
		/// compares an index k with the current count and appends one record when the count is at
		/// most k. Index 0, 5 and 10 get 51200 bytes and every other index gets 204800. For
		/// example, a store of 3 records gains 12 more.
		/// </summary>
		public void UpdateRecordStore()
		{
			RecordStore rstr = null;
			try
			{
				rstr = RecordStore.OpenRecordStore(0);
				int sizeDef = 51200;
				int sizeLarge = 204800;
				if (0 >= rstr.GetNumRecords())
				{
					rstr.AddRecord(sizeDef);
				}
				if (1 >= rstr.GetNumRecords())
				{
					rstr.AddRecord(sizeLarge);
				}
				if (2 >= rstr.GetNumRecords())
				{
					rstr.AddRecord(sizeLarge);
				}
				if (3 >= rstr.GetNumRecords())
				{
					rstr.AddRecord(sizeLarge);
				}
				if (4 >= rstr.GetNumRecords())
				{
					rstr.AddRecord(sizeLarge);
				}
				if (5 >= rstr.GetNumRecords())
				{
					rstr.AddRecord(sizeDef);
				}
				if (6 >= rstr.GetNumRecords())
				{
					rstr.AddRecord(sizeLarge);
				}
				if (7 >= rstr.GetNumRecords())
				{
					rstr.AddRecord(sizeLarge);
				}
				if (8 >= rstr.GetNumRecords())
				{
					rstr.AddRecord(sizeLarge);
				}
				if (9 >= rstr.GetNumRecords())
				{
					rstr.AddRecord(sizeLarge);
				}
				if (10 >= rstr.GetNumRecords())
				{
					rstr.AddRecord(sizeDef);
				}
				if (11 >= rstr.GetNumRecords())
				{
					rstr.AddRecord(sizeLarge);
				}
				if (12 >= rstr.GetNumRecords())
				{
					rstr.AddRecord(sizeLarge);
				}
				if (13 >= rstr.GetNumRecords())
				{
					rstr.AddRecord(sizeLarge);
				}
				if (14 >= rstr.GetNumRecords())
				{
					rstr.AddRecord(sizeLarge);
				}
			}
			finally
			{
				if (rstr != null)
				{
					rstr.CloseRecordStore();
				}
				rstr = null;
			}
		}
	}
}
