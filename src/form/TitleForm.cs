using kairo.unity.io;
using kairo.unity.util;
using kairo.unity.ui;
using main;
using game;
using data;

namespace form
{
	// タイトル
	public class TitleForm : MyFormBase
	{
		private ResourceManager resTitle_;
		// 結果を待つセーブメニュー・新しいゲームのフォーム
		private SubForm menu_;

		public TitleForm() : base(AppData.FORMID_TITLE)
		{
		}

		public override string ToString()
		{
			return "TitleForm:" + (menu_ != null ? menu_.type_ : -1);
		}

		public override bool Init()
		{
			base.Init();
			canvas_.DecideKeyState();
			resTitle_ = new ResourceManager(null, null, null, null, null, null, null);
			resTitle_.Load(RecordStore.ReadRecord(1, AppData.RSRES_TITLE), 3);
			menu_ = null;
			SetSoftLabel(AppData.softLabels_[AppData.SOFT_NONE], AppData.softLabels_[11]);
			// BGM・効果音の音量
			SetTouchValue(TOUCH_BGM, GetTouchValue(TOUCH_BGM, 0));
			SetTouchValue(TOUCH_SE, GetTouchValue(TOUCH_SE, 0));
			apdat_.PlayBgm(AppData.RESSOUND_SND_BOKUJYOU_BGM_TITLE_MAE);
			return true;
		}

		public override bool Finish()
		{
			base.Finish();
			if (resTitle_ != null) {
				resTitle_.Dispose();
			}
			resTitle_ = null;
			return true;
		}

		public override bool Update()
		{
			base.Update();
			if (menu_ != null) {
				// メニューが閉じた
				SubForm menu = menu_;
				menu_ = null;
				if (menu.type_ == SubForm.TYPE_SAVE_MENU) {
					if (menu.result_ == 0) {
						return HasSave() ? ContinueGame() : NewGame();
					} else if (menu.result_ == 1) {
						return NewGame();
					} else if (menu.result_ == 2) {
						DeleteGame();
					}
				} else if (menu.type_ == SubForm.TYPE_NEW_GAME && menu.result_ == 0) {
					return StartNewGame(menu.human_, menu.text2_);
				}
				return true;
			}
			if (apdat_.IsPushSoftLabel(11)) {
				if (GameDefines.isOpenSite) {
					Canvas.OpenBrowser(GameDefines.URL_SITE);
				}
				return true;
			}
			if (canvas_.CheckKeyPulse(Canvas.key_FIRE)) {
				menu_ = new SubForm(SubForm.TYPE_SAVE_MENU);
				return Push(menu_);
			}
			return true;
		}

		public override void Draw(Graphics g)
		{
			base.Draw(g);
			int w = view_.GetGameWidth();
			int h = view_.GetGameHeight();
			if (resTitle_.seb.Length > 0) {
				resTitle_.seb[0].DrawFrame(g, w / 2, h / 2, resTitle_.img, 0, -1);
			}
			g.PushFont(16);
			g.DrawStringBold(LT("開園ピクセル牧場"), w / 2, h / 3, AppData.COLOR_BLACK, 2);
			g.PopFont();
			if (menu_ == null) {
				// どこをタップしても決定
				surface.GameView.AddTouch(2);
			}
			if (Active()) {
				apdat_.DrawSoftMenu(g, canvas_.GetSoftLabelL(), canvas_.GetSoftLabelR());
			}
		}

		private int GetSlot()
		{
			return apdat_.sysSave_.ints[AppData.SYSSAVEI_CURRENT_SAVE];
		}

		private bool HasSave()
		{
			int slot = GetSlot();
			return apdat_.sysSave_.ints[AppData.SYSSAVEI_SAVE1_DATE + slot] != -1
				|| apdat_.sysSave_.ints[AppData.SYSSAVEI_AUTO1_DATE + slot] != -1;
		}

		// セーブとオートセーブの新しい方を読む
		private bool ContinueGame()
		{
			int slot = GetSlot();
			int saveDate = apdat_.sysSave_.ints[AppData.SYSSAVEI_SAVE1_DATE + slot];
			int autoDate = apdat_.sysSave_.ints[AppData.SYSSAVEI_AUTO1_DATE + slot];
			// 同じ週ならその日の時刻で比べる
			bool auto = autoDate > saveDate || (autoDate == saveDate && GetSaveTime(3 + slot) > GetSaveTime(1 + slot));
			apdat_.LoadGame(slot, auto, true);
			return StartGame();
		}

		private int GetSaveTime(int record)
		{
			Property save = new Property(null, null, null, null, null);
			save.Load(RecordStore.ReadRecord(0, record));
			return save.ints[3];
		}

		// 新しいゲーム
		private bool NewGame()
		{
			apdat_.LoadGame(GetSlot(), false, false);
			menu_ = new SubForm(SubForm.TYPE_NEW_GAME);
			return Push(menu_);
		}

		// 牧場名とはじめのスタッフ(空いた住居へ)
		private bool StartNewGame(Human human, string parkName)
		{
			// 前のゲームは消す
			DeleteGame();
			apdat_.save_.strs[0] = parkName;
			Map town = apdat_.scene_.GetTownMap();
			Building home = null;
			for (int i = 0; i < town.buildings_.Size() && home == null; i++) {
				Building b = town.buildings_.ElementAt(i);
				if (b.GetModel().type_ == ChipModel.TYPE_HOME && b.GetHomeResident() == null) {
					home = b;
				}
			}
			human.map_ = town;
			if (home != null) {
				human.home_ = home;
				home.SetResident(human);
				apdat_.humans_.AddElement(human);
				human.Appear(home.xi_, home.yi_);
			} else {
				apdat_.employHuman_.AddElement(human);
			}
			MapChip look = home != null ? home.GetMapChip() : town.gates_.FirstElement();
			apdat_.save_.ints[AppData.SAVEI_CURSOR_X] = look.drawX_;
			apdat_.save_.ints[AppData.SAVEI_CURSOR_Y] = look.drawY_;
			return StartGame();
		}

		private bool StartGame()
		{
			apdat_.frmGame_ = new GameForm();
			return formMan_.ChangeCurrentForm(apdat_.frmGame_, false);
		}

		private void DeleteGame()
		{
			int slot = GetSlot();
			RecordStore.WriteRecord(0, 1 + slot, new byte[0]);
			RecordStore.WriteRecord(0, 3 + slot, new byte[0]);
			apdat_.sysSave_.ints[AppData.SYSSAVEI_SAVE1_DATE + slot] = -1;
			apdat_.sysSave_.ints[AppData.SYSSAVEI_AUTO1_DATE + slot] = -1;
			apdat_.sysSave_.strs[AppData.SYSSAVES_SAVE1_NAME + slot] = "";
			apdat_.sysSave_.strs[AppData.SYSSAVES_SAVE1_MONEY + slot] = "";
			apdat_.sysSave_.strs[AppData.SYSSAVES_AUTO1_NAME + slot] = "";
			apdat_.sysSave_.strs[AppData.SYSSAVES_AUTO1_MONEY + slot] = "";
			apdat_.SaveSystem();
		}
	}
}
