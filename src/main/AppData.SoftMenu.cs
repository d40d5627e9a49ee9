/*
 * Holds the drawing and input helpers that AppData uses for its on-screen menus, plus a few shared
 * utilities. The vertical main menu and the two-corner soft menus turn label indices into
 * positions and sprite frames, register hit areas with GameView, and overlay blinking badges when
 * related records carry new or unread state. IsPushSoftLabel then reads a press back, either from
 * the stored touch result or from a soft key whose text matches the label. The text helpers swap
 * in a resized copy of the current font and restore it afterwards, and the battle random functions
 * share static digit state that Random4battle_init must reset first.
 */
using System;
using kairo.unity.ui;
using kairo.unity.m3d4.util3d;
using kairo.unity.math;
using form;
using data;
using kairo.unity.util;
using game;
using java.util;
using java.lang;
using surface;
using kairo.unity.surface;

namespace main
{
	using kairo.unity.ui;
	using kairo.unity.m3d4.util3d;
	using kairo.unity.math;
	using form;
	using data;
	using kairo.unity.util;
	using game;
	using java.lang;
	using surface;
	using kairo.unity.surface;

	/// <summary>
	/// アプリ全体で扱うデータ
	/// </summary>
	public partial class AppData : SaveRecorder
	{

		/// <summary>
		/// 箱との線分判定
		/// </summary>
		/// <param name="p1">始点(XとZを使う)</param>
		/// <param name="p2">終点(XとZを使う)</param>
		/// <param name="rcx">左上X</param>
		/// <param name="rcy">左上Y</param>
		/// <param name="rcw">width</param>
		/// <param name="rch">height</param>
		/// <returns>当たっていればtrue</returns>
		public static bool CheckHitLineRect(Vector3D p1, Vector3D p2, float rcx, float rcy, float rcw, float rch)
		{
			/**
			 *  矩形の右下座標を求める
			 */
			float rcx2 = rcx + rcw;
			float rcy2 = rcy + rch;
			// The segment lies in the X–Z plane and the rectangle's Y coordinates are compared
			// against Z. If either endpoint is inside, that already counts as a hit, which also
			// covers a segment lying wholly inside the box where no edge is crossed.
			if (KairoMath.CheckHitPointRect(p1.GetX(), p1.GetZ(), rcx, rcy, rcw, rch))
			{
				return true;
			}
			if (KairoMath.CheckHitPointRect(p2.GetX(), p2.GetZ(), rcx, rcy, rcw, rch))
			{
				return true;
			}
			/**
			 * 上辺、下辺、左辺、右辺、の順番で線分判定を行う
			 */
			if (KairoMath.CheckHitLinePlane(p1
				, p2
				, new Vector3D(rcx, 0, rcy)
				, new Vector3D(rcx2, 0, rcy)))
			{
				return true;
			}
			if (KairoMath.CheckHitLinePlane(p1
				, p2
				, new Vector3D(rcx, 0, rcy2)
				, new Vector3D(rcx2, 0, rcy2)))
			{
				return true;
			}
			if (KairoMath.CheckHitLinePlane(p1
				, p2
				, new Vector3D(rcx, 0, rcy)
				, new Vector3D(rcx, 0, rcy2)))
			{
				return true;
			}
			if (KairoMath.CheckHitLinePlane(p1
				, p2
				, new Vector3D(rcx2, 0, rcy)
				, new Vector3D(rcx2, 0, rcy2)))
			{
				return true;
			}
			// Reached only when neither endpoint is inside and no edge test reported a crossing.
			return false;
		}

		/// <summary>
		/// 獲得した車リストの取得
		/// </summary>
		public Vector<VehicleData> GetVehicleList()
		{
			// Builds a new vector each call, keeping the array's index order and skipping null
			// slots; an all-null or empty array gives an empty vector.
			Vector<VehicleData> a = new Vector<VehicleData>();
			for (int i = 0; i < vehicleData_.Length; i++)
			{
				if (vehicleData_[i] == null)
				{
					continue;
				}
				a.AddElement(vehicleData_[i]);
			}
			return a;
		}

		/// <summary>
		/// メインメニュー描画
		/// </summary>
		/// <param name="g"></param>
		/// <param name="softlabels"></param>
		public void DrawMainMenu(Graphics g, int[] softlabels)
		{
			int width = GameView.GetInstance().GetGameWidth();
			int height = GameView.GetInstance().GetGameHeight();
			// 35 is the button width used throughout this file, so the column sits flush against
			// the right edge.
			int x = width - 35;
			DrawMainMenu(g, softlabels, x);
		}

		/// <summary>
		/// メインメニュー描画
		/// </summary>
		/// <param name="g"></param>
		/// <param name="softlabels"></param>
		/// <param name="x"></param>
		public void DrawMainMenu(Graphics g, int[] softlabels, int x)
		{
			// Defaults the top of the column to y = 32.
			DrawMainMenu(g, softlabels, x, 32);
		}

		/// <summary>
		/// Draws one 35x35 button per non -1 entry, stacked downward, and registers a touch area
		/// for each one.
		/// </summary>
		public void DrawMainMenu(Graphics g, int[] softlabels, int x, int y)
		{
			int width = GameView.GetInstance().GetGameWidth();
			int height = GameView.GetInstance().GetGameHeight();
			int dx = 0;
			// With dx 0 and dy 36 the buttons form one column with a 1 pixel gap. Skipped -1
			// entries still use up a slot, so entry 2 with y=32 lands at 32 + 2*36 = 104 whatever
			// entries 0 and 1 hold.
			int dy = 36;
			int num = softlabels.Length;
			int startX = x;
			int startY = y;
			for (int i = 0; i < num; i++)
			{
				if (softlabels[i] == -1)
				{
					continue;
				}
				int px = startX + (i * dx);
				int py = startY + (i * dy);
				int color = COLOR_WHITE;
				int[] tmp = null;
				//グラフィックの一時変数
				int frame = 5;
				if (softlabels[i] == 33)
				{
					frame = 4;
				}
				else if (softlabels[i] == 31)
				{
					frame = 3;
				}
				else if (softlabels[i] == 24)
				{
					frame = 2;
				}
				else if (softlabels[i] == 37)
				{
					frame = 1;
				}
				else if (softlabels[i] == 32)
				{
					frame = 0;
				}
				bool newflag = false;
				bool enable = true;
				bool touch = true;
				bool proc = false;
				if (softlabels[i] == 3)
				{
					//カート
					frame = 6;
				}
				else if (softlabels[i] == 1)
				{
					//走行
					frame = 7;
				}
				if (softlabels[i] == -1)
				{
					continue;
				}
				// Hit rectangle {x, y, w, h}; the marker draws below use its left edge and
				// vertical centre (py + 17).
				tmp = new int[] { px, py, 35, 35 };
				touch = enable;
				// While the game form is on top with a nonzero state, only label 3 stays
				// touchable; every other button is registered with the non-touch type below.
				if (IsTopForm(frmGame_) && frmGame_.state_ != 0 && softlabels[i] != 3)
				{
					touch = false;
				}
				if (!enable && !proc)
				{
					g.SetRenderMode(0, 128, 127);
				}
				if (softlabels[i] == 3)
				{
					// カートは赤
					DrawSebScale2(g, px, py, resInterface_.seb[0], frame, 25);
				}
				else if (softlabels[i] == 1)
				{
					// 走行は赤
					DrawSebScale2(g, px, py, resInterface_.seb[0], frame, 25);
				}
				else if (proc)
				{
					//処理中のグレー
					DrawSebScale2(g, px, py, resInterface_.seb[0], 8, 25);
				}
				else
				{
					DrawSebScale2(g, px, py, resInterface_.seb[0], frame, 25);
					// The blocks below decide whether this button gets the blinking badge. Each
					// yuudouTextData_ entry with state_ 1 also draws resCom_.seb[1] at the
					// button's left middle, and several entries can draw at the same spot.
					if (softlabels[i] == 30)
					{
					}
					else if (softlabels[i] == 33)
					{
						//お話ボタン
						if (yuudouTextData_[0].state_ == 1)
						{
							resCom_.seb[1].Draw(g, tmp[0], tmp[1] + (tmp[3] / 2), resCom_.img, -1);
						}
						if (yuudouTextData_[3].state_ == 1)
						{
							resCom_.seb[1].Draw(g, tmp[0], tmp[1] + (tmp[3] / 2), resCom_.img, -1);
						}
						if (yuudouTextData_[12].state_ == 1)
						{
							resCom_.seb[1].Draw(g, tmp[0], tmp[1] + (tmp[3] / 2), resCom_.img, -1);
						}
						if (yuudouTextData_[5].state_ == 1)
						{
							resCom_.seb[1].Draw(g, tmp[0], tmp[1] + (tmp[3] / 2), resCom_.img, -1);
						}
						if (yuudouTextData_[7].state_ == 1)
						{
							resCom_.seb[1].Draw(g, tmp[0], tmp[1] + (tmp[3] / 2), resCom_.img, -1);
						}
						if (yuudouTextData_[8].state_ == 1)
						{
							resCom_.seb[1].Draw(g, tmp[0], tmp[1] + (tmp[3] / 2), resCom_.img, -1);
						}
						if (yuudouTextData_[16].state_ == 1)
						{
							resCom_.seb[1].Draw(g, tmp[0], tmp[1] + (tmp[3] / 2), resCom_.img, -1);
						}
						if (yuudouTextData_[17].state_ == 1)
						{
							resCom_.seb[1].Draw(g, tmp[0], tmp[1] + (tmp[3] / 2), resCom_.img, -1);
						}
						// The first chip model with state_ 1 and new_ sets the badge and ends the
						// search; later sources are checked only while newflag is still false.
						for (int j = 0; j < chipModels_.Length; j++)
						{
							if (chipModels_[j] == null)
							{
								continue;
							}
							if (chipModels_[j].state_ != 1)
							{
								continue;
							}
							if (chipModels_[j].new_)
							{
								newflag = true;
								break;
							}
						}
						// Items count only after event 21 has happened, and then only if they are
						// bought (purchase_) and still marked purchaseNew_.
						if (!newflag && CheckAlreadyEvent(21))
						{
							for (int j = 0; j < itemData_.Length; j++)
							{
								if (itemData_[j] == null)
								{
									continue;
								}
								if (itemData_[j].state_ != 1)
								{
									continue;
								}
								if (!itemData_[j].purchase_)
								{
									continue;
								}
								if (!itemData_[j].purchaseNew_)
								{
									continue;
								}
								newflag = true;
								break;
							}
						}
						// Shop entries are considered only once event 28 has happened.
						if (!newflag && CheckAlreadyEvent(28))
						{
							for (int j = 0; j < zissekiShopData_.Length; j++)
							{
								if (zissekiShopData_[j] == null)
								{
									continue;
								}
								if (zissekiShopData_[j].state_ != 1)
								{
									continue;
								}
								if (zissekiShopData_[j].new_)
								{
									newflag = true;
									break;
								}
							}
						}
					}
					else if (softlabels[i] == 31)
					{
						//研究ボタン
						if (yuudouTextData_[10].state_ == 1)
						{
							resCom_.seb[1].Draw(g, tmp[0], tmp[1] + (tmp[3] / 2), resCom_.img, -1);
						}
						if (yuudouTextData_[11].state_ == 1)
						{
							resCom_.seb[1].Draw(g, tmp[0], tmp[1] + (tmp[3] / 2), resCom_.img, -1);
						}
						// The four searches run in turn and each is skipped once an earlier one
						// has set newflag. Characters must also pass Check(8) and combinations
						// Check(4) before their new_ flag counts.
						if (!newflag)
						{
							//フィギュア
							for (int j = 0; j < characters_.Length; j++)
							{
								if (characters_[j] == null)
								{
									continue;
								}
								if (characters_[j].state_ != 1)
								{
									continue;
								}
								if (!characters_[j].Check(8))
								{
									continue;
								}
								if (characters_[j].new_)
								{
									newflag = true;
									break;
								}
							}
						}
						if (!newflag)
						{
							//早見表
							for (int j = 0; j < combinationData_.Length; j++)
							{
								if (combinationData_[j] == null)
								{
									continue;
								}
								if (combinationData_[j].state_ != 1)
								{
									continue;
								}
								if (!combinationData_[j].Check(4))
								{
									continue;
								}
								if (combinationData_[j].new_)
								{
									newflag = true;
									break;
								}
							}
						}
						if (!newflag)
						{
							//秘密兵器
							for (int j = 0; j < syouhinData_.Length; j++)
							{
								if (syouhinData_[j] == null)
								{
									continue;
								}
								if (syouhinData_[j].state_ != 1)
								{
									continue;
								}
								if (syouhinData_[j].new_)
								{
									newflag = true;
									break;
								}
							}
						}
						if (!newflag)
						{
							//畑
							for (int j = 0; j < hatakeData_.Length; j++)
							{
								if (hatakeData_[j] == null)
								{
									continue;
								}
								if (hatakeData_[j].state_ != 1)
								{
									continue;
								}
								if (hatakeData_[j].new_)
								{
									newflag = true;
									break;
								}
							}
						}
					}
					else if (softlabels[i] == 32)
					{
						//ツールメニュー
					}
					else if (softlabels[i] == 37)
					{
						//リザルトボタン
						if (yuudouTextData_[6].state_ == 1)
						{
							resCom_.seb[1].Draw(g, tmp[0], tmp[1] + (tmp[3] / 2), resCom_.img, -1);
						}
						if (yuudouTextData_[9].state_ == 1)
						{
							resCom_.seb[1].Draw(g, tmp[0], tmp[1] + (tmp[3] / 2), resCom_.img, -1);
						}
						if (yuudouTextData_[14].state_ == 1)
						{
							resCom_.seb[1].Draw(g, tmp[0], tmp[1] + (tmp[3] / 2), resCom_.img, -1);
						}
						if (yuudouTextData_[15].state_ == 1)
						{
							resCom_.seb[1].Draw(g, tmp[0], tmp[1] + (tmp[3] / 2), resCom_.img, -1);
						}
						{
							//実績
							if (CheckAlreadyEvent(10))
							{
								for (int j = 0; j < zissekiData_.Length; j++)
								{
									if (zissekiData_[j] == null)
									{
										continue;
									}
									if (zissekiData_[j].state_ == 2)
									{
										newflag = true;
										break;
									}
								}
							}
						}
						// Contests need event 50 and tournaments (taikai) need event 104 before
						// their new_ flags are read.
						if (!newflag && CheckAlreadyEvent(50))
						{
							//レース
							for (int j = 0; j < contestData_.Length; j++)
							{
								if (contestData_[j] == null)
								{
									continue;
								}
								if (contestData_[j].state_ != 1)
								{
									continue;
								}
								if (contestData_[j].new_)
								{
									newflag = true;
									break;
								}
							}
						}
						if (!newflag && CheckAlreadyEvent(104))
						{
							//走行会
							for (int j = 0; j < taikaiData_.Length; j++)
							{
								if (taikaiData_[j] == null)
								{
									continue;
								}
								if (taikaiData_[j].state_ != 1)
								{
									continue;
								}
								if (taikaiData_[j].new_)
								{
									newflag = true;
									break;
								}
							}
						}
					}
					else if (softlabels[i] == 24)
					{
						//アイテムボタン
						for (int j = 0; j < itemData_.Length; j++)
						{
							if (itemData_[j] == null)
							{
								continue;
							}
							if (itemData_[j].state_ != 1)
							{
								continue;
							}
							// A new item raises the badge only while its stock is above zero, so
							// used-up new items stay quiet.
							if (itemData_[j].new_ && itemData_[j].GetStock() > 0)
							{
								newflag = true;
								break;
							}
						}
						if (yuudouTextData_[2].state_ == 1)
						{
							resCom_.seb[1].Draw(g, tmp[0], tmp[1] + (tmp[3] / 2), resCom_.img, -1);
						}
					}
					else if (softlabels[i] == 7)
					{
					}
				}
				if (!enable && !proc)
				{
					g.SetRenderMode(0, 255, 0);
				}
				if (frame == 8 || frame == 9 || frame >= 11)
				{
					GameView.AddTouch(g, 40, px, py, 35, 35, 851968 | softlabels[i], TouchOption.Create(8));
				}
				else if (touch)
				{
					// Every button shares the code 851968 | label, so the handler can tell buttons
					// apart by label. The first argument is 27 when touchable and 42 when blocked
					// by the game-form state above.
					GameView.AddTouch(g, 27, px, py, 35, 35, 851968 | softlabels[i], TouchOption.Create(8));
				}
				else
				{
					GameView.AddTouch(g, 42, px, py, 35, 35, 851968 | softlabels[i], TouchOption.Create(8));
				}
				// This runs for label 37 even when the earlier block was skipped for event 10, and
				// it counts every achievement with state_ 2.
				if (softlabels[i] == 37)
				{
					//実績
					int counter = 0;
					for (int j = 0; j < zissekiData_.Length; j++)
					{
						if (zissekiData_[j] == null)
						{
							continue;
						}
						if (zissekiData_[j].state_ == 2)
						{
							counter++;
						}
					}
					if (counter > 0)
					{
						// Draws the count at the button's top-right corner (px + 34, py + 1) and
						// forces the blinking badge on as well.
						DrawNumImage(g, 8, "", counter, "", px + 35 - 1, py + 1, 0, 4);
						newflag = true;
					}
					// Repeats the contest search so the badge still appears in this path when
					// event 50 has happened.
					if (CheckAlreadyEvent(50))
					{
						for (int j = 0; j < contestData_.Length; j++)
						{
							if (contestData_[j] == null)
							{
								continue;
							}
							if (contestData_[j].state_ != 1)
							{
								continue;
							}
							if (contestData_[j].new_)
							{
								newflag = true;
								break;
							}
						}
					}
				}
				if (newflag)
				{
					// The frame alternates between 0 and 1 every 10 ticks of drawCounter_.
					// Example: 25/10 = 2 gives frame 0, and 35/10 = 3 gives frame 1.
					resCom_.seb[45].DrawFrame(g, px, py, resCom_.img, (drawCounter_ / 10) % 2, -1);
				}
			}
		}

		/// <summary>
		/// ソフトメニューの新規フラグの更新
		/// </summary>
		public void UpdateSoftMenuNew()
		{
			// Sets all six soft-menu new flags to true; nothing in this file clears them.
			soft_menu_new_chip_ = true;
			soft_menu_new_human_ = true;
			soft_menu_new_stage_ = true;
			soft_menu_new_item_ = true;
			soft_menu_new_kenkyu_ = true;
			soft_menu_new_sonota_ = true;
		}

		/// <summary>
		/// ソフトラベル(SOFT_*)のボタンが押されたか
		/// </summary>
		/// <param name="softlabel"></param>
		/// <returns></returns>
		public bool IsPushSoftLabel(int softlabel)
		{
			// Same as the two-argument form with no extra key.
			return IsPushSoftLabel(softlabel, 0);
		}

		/// <summary>
		/// ソフトラベル(SOFT_*)のボタンが押されたか
		/// メニューボタンのタッチ、またはそのラベルが付いた左右のソフトキー
		/// </summary>
		/// <param name="softlabel"></param>
		/// <param name="key">このキーでも押したことにする(0:なし)</param>
		/// <returns></returns>
		public bool IsPushSoftLabel(int softlabel, int key)
		{
			// A stored touch result is consumed by resetting it to -1, so one touch answers true
			// only once.
			if (pushSoftLabel_ == softlabel)
			{
				pushSoftLabel_ = -1;
				return true;
			}
			// 一度だけ(ラベルが変わっても同じ押下は読まない)
			Canvas canvas = Canvas.GetInstance();
			// Soft keys are matched by label text, so a key counts only if the text currently
			// shown on that side equals this label's string. An index outside softLabels_ throws
			// here.
			string label = softLabels_[softlabel];
			if (canvas.CheckKeyPulse(KEY_SOFT1) && label == canvas.GetSoftLabelL())
			{
				// Clearing the key buffer stops the same pulse from satisfying another
				// IsPushSoftLabel call afterwards.
				canvas.ClearKeyBuffer();
				return true;
			}
			if (canvas.CheckKeyPulse(KEY_SOFT2) && label == canvas.GetSoftLabelR())
			{
				canvas.ClearKeyBuffer();
				return true;
			}
			// The extra key is consulted only when nonzero and is not cleared, unlike the soft
			// keys.
			return key != 0 && canvas.CheckKeyPulse(key);
		}

		/// <summary>
		/// ソフトメニュー描画
		/// </summary>
		/// <param name="g"></param>
		/// <param name="soft_left"></param>
		/// <param name="soft_right"></param>
		public void DrawSoftMenuMain(Graphics g, string soft_left, string soft_right)
		{
			int left = -1;
			int right = -1;
			// Converts each label string to its index in softLabels_. If the text appears more
			// than once, the last match wins. An empty string is skipped, and a null string never
			// compares equal to a label, so that side stays -1.
			for (int i = 0; i < softLabels_.Length; i++)
			{
				if ((soft_left != string.Empty) && (softLabels_[i].CompareTo(soft_left) == 0))
				{
					left = i;
				}
				if ((soft_right != string.Empty) && (softLabels_[i].CompareTo(soft_right) == 0))
				{
					right = i;
				}
			}
			int width = GameView.GetInstance().GetGameWidth();
			// Because width is the full game width, x0 works out to 0 and x1 to width - 35,
			// placing the buttons in the two top corners just below the top bar.
			int x0 = (GameView.GetInstance().GetGameWidth() - width) / 2;
			int x1 = (GameView.GetInstance().GetGameWidth() - width) / 2 + width - 35;
			int y = GetTopBarHeight();
			if (left != -1)
			{
				DrawSoftMenuButtonMain(g, left, x0, y, true);
			}
			if (right != -1)
			{
				DrawSoftMenuButtonMain(g, right, x1, y, false);
			}
		}

		/// <summary>
		/// ソフトボタン 描画
		/// </summary>
		/// <param name="g"></param>
		/// <param name="softlabel"></param>
		/// <param name="x"></param>
		/// <param name="y"></param>
		/// <param name="soft1"></param>
		public void DrawSoftMenuButtonMain(Graphics g, int softlabel, int x, int y, bool soft1)
		{
			if (softlabel == -1)
			{
				return;
			}
			int color = COLOR_WHITE;
			if (softlabel == -1)
			{
				color = COLOR_GRAY;
			}
			if (softlabel != -1)
			{
				// Labels 3 and 1 reuse frames 6 and 7 from the main menu. Any other label gets the
				// generic button with its text drawn over it, in black only for label 28.
				if (softlabel == 3)
				{
					// カート
					DrawSebScale2(g, x, y, resInterface_.seb[0], 6, 25);
				}
				else if (softlabel == 1)
				{
					// 自動
					DrawSebScale2(g, x, y, resInterface_.seb[0], 7, 25);
				}
				else
				{
					DrawMenuButton(g, x, y, color);
					int fc = COLOR_WHITE;
					if (softlabel == 28)
					{
						fc = COLOR_BLACK;
					}
					TextLayout.Draw(MyFormBase.LF("10"), g, MyFormBase.LT(softLabels_[softlabel]), x, y, 35, 35, fc, 0, 34);
				}
				// For label 11 no touch area is added unless GameDefines.isOpenSite is set, and it
				// is registered with type 30 instead of 27. Touch code 21 means left and 22 means
				// right.
				if (softlabel == 11)
				{
					//Snapの場合はサイト閲覧権限があるかどうか追加の判定
					int cd = 21;
					if (!soft1)
					{
						cd = 22;
					}
					if (GameDefines.isOpenSite)
						GameView.AddTouch(g, 30, x, y, 40, 56, cd, TouchOption.Create(8));
				}
				else
					GameView.AddTouch(g, 27, x, y, 40, 56, soft1 ? 21 : 22, TouchOption.Create(8));
			}
		}

		/// <summary>
		/// ソフトメニュー描画
		/// </summary>
		/// <param name="g"></param>
		/// <param name="soft_left"></param>
		/// <param name="soft_right"></param>
		public void DrawSoftMenu(Graphics g, string soft_left, string soft_right)
		{
			int left = -1;
			int right = -1;
			// Same label lookup as DrawSoftMenuMain: last match wins, and empty or null text finds
			// nothing.
			for (int i = 0; i < softLabels_.Length; i++)
			{
				if ((soft_left != string.Empty) && (softLabels_[i].CompareTo(soft_left) == 0))
				{
					left = i;
				}
				if ((soft_right != string.Empty) && (softLabels_[i].CompareTo(soft_right) == 0))
				{
					right = i;
				}
			}
			int width = GameView.GetInstance().GetGameWidth();
			bool isTitleForm = ExistForm(frmTitle_);
			bool isPortrait = GameView.GetInstance().GetGameWidth() < GameView.GetInstance().GetGameHeight();
			// Buttons are 60 wide on the title screen or in portrait and 40 otherwise; the height
			// is 56 either way.
			int w = (isTitleForm || isPortrait) ? 60 : 40;
			int h = (isTitleForm || isPortrait) ? 56 : 56;
			int x0 = 0;
			int x1 = GameView.GetInstance().GetGameWidth() - w;
			// y = height - 48, so the 56-high area runs 8 pixels past the bottom edge. Example:
			// height 480 gives y = 432 and a bottom at 488.
			int y = GameView.GetInstance().GetGameHeight() - h + 8;
			if (left != -1)
			{
				DrawSoftMenuButton(g, left, x0, y, true);
			}
			if (right != -1)
			{
				DrawSoftMenuButton(g, right, x1, y, false);
			}
		}

		/// <summary>
		/// ソフトメニュー描画
		/// </summary>
		/// <param name="g"></param>
		/// <param name="soft_left2"></param>
		/// <param name="soft_right2"></param>
		public void DrawSoftMenuExtend(Graphics g, string soft_left2 = null, string soft_right2 = null)
		{
			// Both labels default to null, and null or empty text leaves that side undrawn.
			int left = -1;
			int right = -1;
			for (int i = 0; i < softLabels_.Length; i++)
			{
				if (soft_left2 != null && soft_left2 != string.Empty && softLabels_[i].CompareTo(soft_left2) == 0)
				{
					left = i;
				}
				if (soft_right2 != null && soft_right2 != string.Empty && softLabels_[i].CompareTo(soft_right2) == 0)
				{
					right = i;
				}
			}
			int width = GameView.GetInstance().GetGameWidth();
			bool isTitleForm = ExistForm(frmTitle_);
			bool isPortrait = GameView.GetInstance().GetGameWidth() < GameView.GetInstance().GetGameHeight();
			int w = (isTitleForm || isPortrait) ? 60 : 40;
			int h = (isTitleForm || isPortrait) ? 56 : 56;
			// In portrait the buttons move one button width in from each side. Example: width 320
			// with w 60 gives x0 = 60 and x1 = 200, just inside where DrawSoftMenu puts its
			// buttons.
			int x0 = (GameView.GetInstance().GetGameWidth() - width) / 2 + w;
			int x1 = (GameView.GetInstance().GetGameWidth() - width) / 2 + width - w - w;
			int y = GameView.GetInstance().GetGameHeight() - h + 8;
			// In landscape they go back to the side edges but sit at height - 96, 48 pixels above
			// the DrawSoftMenu row.
			if (GameView.GetInstance().GetGameWidth() > GameView.GetInstance().GetGameHeight())
			{
				x0 = 0;
				x1 = GameView.GetInstance().GetGameWidth() - w;
				y = GameView.GetInstance().GetGameHeight() - 112 + 16;
			}
			if (left != -1)
			{
				// Both buttons pass soft1 = false and use the label-based code 851968 | index
				// instead of 21/22, so presses come back through the label path rather than as
				// left/right soft keys.
				DrawSoftMenuButton(g, left, x0, y, false, 851968 | left);
			}
			if (right != -1)
			{
				DrawSoftMenuButton(g, right, x1, y, false, 851968 | right);
			}
		}

		/// <summary>
		/// ソフトボタン 描画
		/// </summary>
		/// <param name="g"></param>
		/// <param name="softlabel"></param>
		/// <param name="x"></param>
		/// <param name="y"></param>
		/// <param name="soft1"></param>
		/// <param name="touch_value"></param>
		public void DrawSoftMenuButton(Graphics g, int softlabel, int x, int y, bool soft1, int touch_value = -1)
		{
			// Draws one bottom soft button sized like DrawSoftMenu's layout, registers its touch
			// area, then draws it pressed or unpressed depending on that same touch code.
			if (softlabel == -1)
			{
				return;
			}
			bool isTitleForm = ExistForm(frmTitle_);
			bool isPortrait = GameView.GetInstance().GetGameWidth() < GameView.GetInstance().GetGameHeight();
			int w = (isTitleForm || isPortrait) ? 60 : 40;
			int h = (isTitleForm || isPortrait) ? 56 : 56;
			// Base frame in resInterface_.seb[35]: 1 for title or portrait and 7 otherwise; the
			// frame after it (+1) is the pressed look.
			int mcseb = (isTitleForm || isPortrait) ? 1 : 7;
			int color = COLOR_WHITE;
			if (softlabel == -1)
			{
				color = COLOR_GRAY;
			}
			if (softlabel != -1)
			{
				{
					int cd = 0;
					int isTouch = 0;
					if (softlabel == 11)
					{
						cd = soft1 ? 21 : 22;
						isTouch = 30;
					}
					else
					{
						cd = soft1 ? 21 : 22;
						isTouch = 27;
					}
					// The default -1 gives code 21 for the left button and 22 for the right one.
					// Otherwise the caller's value replaces cd, so the CheckTouch below queries
					// the same code that was just registered.
					if (touch_value == -1)
					{
						GameView.AddTouch(g, isTouch, x, y, w, h, cd, TouchOption.Create(8));
					}
					else
					{
						cd = touch_value;
						GameView.AddTouch(g, isTouch, x, y, w, h, touch_value, TouchOption.Create(8));
					}
					// The touch is registered before CheckTouch is called, so the pressed state is
					// read for this exact area and code.
					bool slabel_down = GameView.GetInstance().CheckTouch(isTouch, cd);
					resInterface_.seb[35].DrawFrame(g, x, y, resInterface_.img, slabel_down ? mcseb + 1 : mcseb, -1);
					// Font size 10 is pushed for the label text, and the PopFont below must stay
					// paired with it.
					g.PushFont(10);
					if (softlabel == 11)
					{
						// Label 11 also draws an icon that alternates between frames 5 and 6.
						// _draw_site_frame goes up by one on each draw, so the icon flips every 10
						// draws of this button.
						resInterface_.seb[35].DrawFrame(g, x + 3, y + 16, resInterface_.img, 5 + (_draw_site_frame = _draw_site_frame + 1) / 10 % 2, -1);
						if (isTitleForm || isPortrait)
						{
							// Text is shifted right to make room for the icon; in the narrow
							// 40-wide layout it moves 8 pixels left to stay inside.
							TextLayout.Draw(g, MyFormBase.LT(softLabels_[softlabel]), x + 24, y, 26, h - 3, COLOR_BLACK, 0, 34);
						}
						else
						{
							TextLayout.Draw(g, MyFormBase.LT(softLabels_[softlabel]), x + 24 - 8, y, 26, h - 3, COLOR_BLACK, 0, 34);
						}
					}
					else
						TextLayout.Draw(g, MyFormBase.LT(softLabels_[softlabel]), x + 3, y + 3, w - 6, h - 9, COLOR_BLACK, 0, 34);
					g.PopFont();
				}
			}
		}

		/// <summary>
		/// ボタン 描画
		/// </summary>
		/// <param name="g"></param>
		/// <param name="x"></param>
		/// <param name="y"></param>
		/// <param name="color"></param>
		/// <returns></returns>
		public int[] DrawMenuButton(Graphics g, int x, int y, int color)
		{
			// Draws the generic frame 5 button and returns its 35x35 rectangle.
			DrawSebScale2(g, x, y, resInterface_.seb[0], 5, 25);
			_srect[_srectIndex][0] = x;
			_srect[_srectIndex][1] = y;
			_srect[_srectIndex][2] = 35;
			_srect[_srectIndex][3] = 35;
			// The returned array is a slot in the _srect ring, not a new array. It is overwritten
			// after _srect.Length more calls to DrawMenuButton or DrawListRow, so a caller that
			// keeps it must copy it.
			int[] rect = _srect[_srectIndex];
			_srectIndex = (_srectIndex + 1) % _srect.Length;
			return rect;
		}

		/// <summary>
		/// リストの行描画
		/// </summary>
		/// <param name="g"></param>
		/// <param name="x"></param>
		/// <param name="y"></param>
		/// <param name="w"></param>
		/// <param name="select"></param>
		/// <returns></returns>
		public int[] DrawListRow(Graphics g, int x, int y, int w, bool select)
		{
			// Draws a three-piece row: left cap, stretched middle, right cap. When select is true
			// each frame index moves up by 3 (0,1,2 becomes 3,4,5).
			int[] sp = resInterface_.seb[61].GetSprite(0 + (select ? 3 : 0), 0);
			int spl = sp[4] + sp[6];
			sp = resInterface_.seb[61].GetSprite(0 + (select ? 3 : 0), 0);
			int spr = sp[4] + sp[6];
			resInterface_.seb[61].DrawFrame(g, x, y, resInterface_.img, 0 + (select ? 3 : 0), -1);
			sp = resInterface_.seb[61].GetSprite(1 + (select ? 3 : 0), 0);
			// The middle is scaled to w - spl - spr + 1 wide, one pixel wider than the gap between
			// the caps, so the pieces overlap rather than leaving a seam.
			g.DrawScaledImage(resInterface_.img[sp[1]], x + spl, y + sp[7], w - spl - spr + 1, sp[5], sp[2], sp[3], sp[4], sp[5]);
			resInterface_.seb[61].DrawFrame(g, x + w - spr, y, resInterface_.img, 2 + (select ? 3 : 0), -1);
			_srect[_srectIndex][0] = x;
			_srect[_srectIndex][1] = y;
			_srect[_srectIndex][2] = w;
			// The rectangle's height comes from sp[5] of the middle frame.
			_srect[_srectIndex][3] = sp[5];
			int[] rect = _srect[_srectIndex];
			_srectIndex = (_srectIndex + 1) % _srect.Length;
			return rect;
		}

		/// <summary>
		/// マップリストの取得
		/// </summary>
		public Vector<MapData> GetMapList()
		{
			// Same pattern as GetVehicleList: a fresh vector of the non-null entries in index
			// order.
			Vector<MapData> v = new Vector<MapData>();
			for (int i = 0; i < mapData_.Length; i++)
			{
				if (mapData_[i] == null)
				{
					continue;
				}
				v.AddElement(mapData_[i]);
			}
			return v;
		}

		/// <summary>
		/// 乱数初期化
		/// </summary>
		public static void Random4battle_init()
		{
			// Resets the ten digit positions and both counters, so after every init the following
			// draws repeat the same sequence.
			_random = new int[] { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9 };
			_hugou = 0;
			_randoAddIndex = 0;
		}

		/// <summary>
		/// 乱数
		/// </summary>
		/// <param name="n"></param>
		/// <returns></returns>
		public static int Random4battle(int n)
		{
			int r = _random4battle(n, 0);
			// Throws DivideByZeroException when n is 0. Otherwise the result is from 0 to n-1,
			// because _random4battle returns its absolute value.
			return r % n;
		}

		/// <summary>
		/// 乱数
		/// </summary>
		/// <param name="n"></param>
		/// <returns></returns>
		public static int Random4battle2(int n)
		{
			int r = _random4battle(n, 0);
			// _hugou has already been advanced inside _random4battle, so the sign comes from the
			// state after this draw. Because C# % keeps the dividend's sign, r = 37 with n = 10
			// gives 7 when _hugou is odd and -7 when it is even.
			if (_hugou % 2 == 0)
			{
				r *= -1;
			}
			return r % n;
		}

		/// <summary>
		/// 乱数
		/// </summary>
		/// <param name="n"></param>
		/// <param name="h"></param>
		/// <returns></returns>
		public static int Random4battle(int n, Human h)
		{
			// The character index is the starting value of the sum, so different characters get
			// different results from the same shared state.
			int r = _random4battle(n, h.characterIndex_);
			return r % n;
		}

		/// <summary>
		/// 乱数
		/// </summary>
		/// <param name="n"></param>
		/// <param name="h"></param>
		/// <returns></returns>
		public static int Random4battle2(int n, Human h)
		{
			// Same as Random4battle2(int), but offset by the character index.
			int r = _random4battle(n, h.characterIndex_);
			if (_hugou % 2 == 0)
			{
				r *= -1;
			}
			return r % n;
		}

		/// <summary>
		/// 乱数
		/// </summary>
		/// <param name="n"></param>
		/// <param name="var_base"></param>
		/// <returns></returns>
		private static int _random4battle(int n, int var_base)
		{
			// Builds a decimal-weighted sum: digit position i adds RANDOM_LIST[_random[i]] * 10^i
			// to var_base, and n itself is not used here.
			int r = var_base;
			int rm = 0;
			for (int i = 0; i < RANDOM_LIST.Length; i++)
			{
				if (i == 0)
				{
					r += RANDOM_LIST[_random[i]];
					rm = 10;
				}
				else
				{
					r += RANDOM_LIST[_random[i]] * rm;
					rm = rm * 10;
				}
				// After each position is read, its digit moves forward by the next RANDOM_ADD step
				// mod 10, and the step index wraps around RANDOM_ADD.
				_random[i] = (_random[i] + RANDOM_ADD[_randoAddIndex]) % 10;
				_randoAddIndex = (_randoAddIndex + 1) % RANDOM_ADD.Length;
			}
			// One more RANDOM_ADD step sets the parity flag that the Random4battle2 functions use
			// to decide the sign.
			_hugou = (_hugou + RANDOM_ADD[_randoAddIndex]) % 2;
			_randoAddIndex = (_randoAddIndex + 1) % RANDOM_ADD.Length;
			return JMath.Abs(r);
		}

		/// <summary>
		/// 太字の文字列描画
		/// </summary>
		/// <param name="g"></param>
		/// <param name="text"></param>
		/// <param name="x"></param>
		/// <param name="y"></param>
		/// <param name="color1"></param>
		/// <param name="color2"></param>
		/// <param name="anchor"></param>
		public static void DrawStringBold(Graphics g, string text, float x, float y, int color1, int color2, int anchor)
		{
			// Uses the current font size, so only the colours and anchor change.
			DrawStringBold(g, text, x, y, color1, color2, anchor, g.GetFont().GetSize());
		}

		/// <summary>
		/// 太字の文字列描画
		/// </summary>
		/// <param name="g"></param>
		/// <param name="text"></param>
		/// <param name="x"></param>
		/// <param name="y"></param>
		/// <param name="color1"></param>
		/// <param name="color2"></param>
		/// <param name="anchor"></param>
		/// <param name="fontSize"></param>
		public static void DrawStringBold(Graphics g, string text, float x, float y, int color1, int color2, int anchor, int fontSize)
		{
			// The original font is saved and restored in finally, so the caller's font is back
			// even if drawing throws. The size change is made on a new Font built from it.
			Font f = g.GetFont();
			try
			{
				Font ff = new Font(f);
				ff.SetSize(fontSize, true);
				g.SetFont(ff);
				// color2 is set before the call and color1 is passed to it; how DrawStringBold
				// uses the two colours is up to Graphics.
				g.SetColor(color2);
				g.DrawStringBold(text, x, y, color1, anchor);
			}
			catch (Exception ex)
			{
				throw ex;
			}
			finally
			{
				g.SetFont(f);
			}
		}

		/// <summary>
		/// 文字列描画
		/// </summary>
		/// <param name="g"></param>
		/// <param name="val"></param>
		/// <param name="x"></param>
		/// <param name="y"></param>
		/// <param name="color"></param>
		/// <param name="anchor"></param>
		/// <param name="fontSize"></param>
		public static void DrawString(Graphics g, int val, float x, float y, int color, int anchor, int fontSize)
		{
			// Converts the number with JString.ValueOf, then draws it like any other text.
			DrawString(g, JString.ValueOf(val), x, y, color, anchor, fontSize);
		}

		/// <summary>
		/// 文字列描画
		/// </summary>
		/// <param name="g"></param>
		/// <param name="text"></param>
		/// <param name="x"></param>
		/// <param name="y"></param>
		/// <param name="color"></param>
		/// <param name="anchor"></param>
		/// <param name="fontSize"></param>
		public static void DrawString(Graphics g, string text, float x, float y, int color, int anchor, int fontSize)
		{
			// Same save-copy-restore font handling as DrawStringBold, with a single colour.
			Font f = g.GetFont();
			try
			{
				Font ff = new Font(f);
				ff.SetSize(fontSize, true);
				g.SetFont(ff);
				g.SetColor(color);
				g.DrawString(text, x, y, anchor);
			}
			catch (Exception ex)
			{
				throw ex;
			}
			finally
			{
				g.SetFont(f);
			}
		}

		/// <summary>
		/// 影付きの文字列描画
		/// </summary>
		/// <param name="g"></param>
		/// <param name="text"></param>
		/// <param name="x"></param>
		/// <param name="y"></param>
		/// <param name="color0"></param>
		/// <param name="color1"></param>
		public static void DrawStringShadow(Graphics g, string text, float x, float y, int color0, int color1)
		{
			// Uses anchor 17 as the default.
			DrawStringShadow(g, text, x, y, color0, color1, 17);
		}

		/// <summary>
		/// 影付きの文字列描画
		/// </summary>
		/// <param name="g"></param>
		/// <param name="text"></param>
		/// <param name="x"></param>
		/// <param name="y"></param>
		/// <param name="color0"></param>
		/// <param name="color1"></param>
		/// <param name="anchor"></param>
		public static void DrawStringShadow(Graphics g, string text, float x, float y, int color0, int color1, int anchor)
		{
			DrawStringShadow(g, text, x, y, color0, color1, anchor, g.GetFont().GetSize());
		}

		/// <summary>
		/// 影付きの文字列描画
		/// </summary>
		/// <param name="g"></param>
		/// <param name="text"></param>
		/// <param name="x"></param>
		/// <param name="y"></param>
		/// <param name="color0"></param>
		/// <param name="color1"></param>
		/// <param name="anchor"></param>
		/// <param name="fontSize"></param>
		public static void DrawStringShadow(Graphics g, string text, float x, float y, int color0, int color1, int anchor, int fontSize)
		{
			// The shadow offset grows with the height of the font in use before the resize and is
			// capped at 0.7. Example: height 10 gives 0.636, while height 12 gives 0.764, which is
			// clamped to 0.7.
			float sscale = 0.0636363636436363654f * g.GetFont().GetHeight();
			if (sscale > 0.7f)
			{
				sscale = 0.7f;
			}
			Font f = g.GetFont();
			try
			{
				Font ff = new Font(f);
				ff.SetSize(fontSize, true);
				g.SetFont(ff);
				// The shadow is drawn first with color1 at the offset, then the main text with
				// color0 on top of it.
				g.SetColor(color1);
				g.DrawString(text, x + sscale, y + sscale, anchor);
				g.SetColor(color0);
				g.DrawString(text, x, y, anchor);
			}
			catch (Exception ex)
			{
				throw ex;
			}
			finally
			{
				g.SetFont(f);
			}
		}

		/// <summary>
		/// 影付きの文字列描画
		/// </summary>
		/// <param name="g"></param>
		/// <param name="text"></param>
		/// <param name="x"></param>
		/// <param name="y"></param>
		/// <param name="w"></param>
		/// <param name="h"></param>
		/// <param name="color0"></param>
		/// <param name="color1"></param>
		/// <param name="lineSpace"></param>
		/// <param name="anchor"></param>
		public static void DrawTextLayoutShadow(Graphics g, string text, float x, float y, float w, float h, int color0, int color1, int lineSpace, int anchor)
		{
			DrawTextLayoutShadow(g, text, x, y, w, h, color0, color1, lineSpace, anchor, g.GetFont().GetSize());
		}

		/// <summary>
		/// 影付きの文字列描画
		/// </summary>
		/// <param name="g"></param>
		/// <param name="text"></param>
		/// <param name="x"></param>
		/// <param name="y"></param>
		/// <param name="w"></param>
		/// <param name="h"></param>
		/// <param name="color0"></param>
		/// <param name="color1"></param>
		/// <param name="lineSpace"></param>
		/// <param name="anchor"></param>
		/// <param name="fontSize"></param>
		public static void DrawTextLayoutShadow(Graphics g, string text, float x, float y, float w, float h, int color0, int color1, int lineSpace, int anchor, int fontSize)
		{
			// Same offset rule as DrawStringShadow, applied to laid-out text inside the w x h box.
			float sscale = 0.0636363636436363654f * g.GetFont().GetHeight();
			if (sscale > 0.7f)
			{
				sscale = 0.7f;
			}
			Font f = g.GetFont();
			try
			{
				Font ff = new Font(f);
				ff.SetSize(fontSize, true);
				g.SetFont(ff);
				// The shadow copy uses the same box shifted by sscale, so the wrapping matches the
				// front text.
				TextLayout.Draw(g, text, x + sscale, y + sscale, w, h, color1, lineSpace, anchor);
				TextLayout.Draw(g, text, x, y, w, h, color0, lineSpace, anchor);
			}
			catch (Exception ex)
			{
				throw ex;
			}
			finally
			{
				g.SetFont(f);
			}
		}

		/// <summary>
		/// 影付きの文字列描画
		/// </summary>
		/// <param name="g"></param>
		/// <param name="text0"></param>
		/// <param name="text1"></param>
		/// <param name="x"></param>
		/// <param name="y"></param>
		/// <param name="w"></param>
		/// <param name="h"></param>
		/// <param name="color0"></param>
		/// <param name="color1"></param>
		/// <param name="lineSpace"></param>
		/// <param name="anchor"></param>
		/// <param name="fontSize"></param>
		public static void DrawTextLayoutShadow(Graphics g, string text0, string text1, float x, float y, float w, float h, int color0, int color1, int lineSpace, int anchor, int fontSize)
		{
			float sscale = 0.0636363636436363654f * g.GetFont().GetHeight();
			if (sscale > 0.7f)
			{
				sscale = 0.7f;
			}
			Font f = g.GetFont();
			try
			{
				Font ff = new Font(f);
				ff.SetSize(fontSize, true);
				g.SetFont(ff);
				// The shadow draws text1 and the front draws text0, so the two strings can differ;
				// their wrapping only matches if the texts do.
				TextLayout.Draw(g, text1, x + sscale, y + sscale, w, h, color1, lineSpace, anchor);
				TextLayout.Draw(g, text0, x, y, w, h, color0, lineSpace, anchor);
			}
			catch (Exception ex)
			{
				throw ex;
			}
			finally
			{
				g.SetFont(f);
			}
		}

		/// <summary>
		/// 最初の住民の取得
		/// </summary>
		public Human GetFirstResident()
		{
			// Scans humans_ in list order and returns the first one whose type_ is 0, or null when
			// none match or the list is empty.
			for (int i = 0; i < humans_.Size(); i++)
			{
				Human h = humans_.ElementAt(i);
				if (h.type_ != 0)
				{
					continue;
				}
				return h;
			}
			return null;
		}
	}

}
