/*
 * Runs one frame of input handling for a sub-form. The branch taken depends on type_, and every
 * type not listed here is handed to Update2. Each branch reads keys or soft labels from canvas_
 * and apdat_, then moves the form stack through Push, Pop, formMan_ and the RemoveAll helpers.
 * Many menus share a two-step pattern: FIRE copies select_ into selectMenu_, and frame2_ then
 * counts ten frames before the choice is acted on. Branches that fall through without returning
 * end in shared handling of soft label 3 (back) and 41 (effect list).
 */
namespace form
{
	//-----------------------------------------------------------------
	// SubForm
	//-----------------------------------------------------------------
	using System;

	using java.lang;
	using java.io;
	using java.util;

	using kairo.unity.form;
	using kairo.unity.ui;
	using kairo.unity.util;

	using data;
	using main;
	using game;
	using system;

	using kairo.common;
	using kairo.common.cfg;

	//================================================================
	// class SubForm
	//----------------------------------------------------------------
	// サブフォーム
	//================================================================
	public partial class SubForm : MyFormBase
	{
		//----------------------------------------------------------------
		// (I/F)Update
		//----------------------------------------------------------------
		public bool Update1()
		{
			FormManager formMan = FormManager.GetInstance();
			// Types 1 and 9 share a vertical button list. A leftover dialog_ is cleared on every
			// frame.
			if(type_ == 1 || type_ == 9) {
				// 簡易説明書・ゲーム終了確認
				if(dialog_ != null) {
					dialog_ = null;
				}

				if(canvas_.CheckKeyRepeat(Canvas.key_DOWN)) {
					// Moving down wraps past the end. With 2 buttons, select_ 1 becomes (1+1)%2 =
					// 0.
					select_ = (select_ + 1) % selectButtons_.Length;
				} else if(canvas_.CheckKeyRepeat(Canvas.key_UP)) {
					// Length is added before subtracting so the modulo never sees a negative
					// value. With 2 buttons, 0 becomes (0+2-1)%2 = 1.
					select_ = (select_ + selectButtons_.Length - 1) % selectButtons_.Length;
				} else if(canvas_.CheckKeyPulse(Canvas.key_FIRE) || (Config.DEBUG_CMD && canvas_.CheckKeyState(Canvas.key_POUND))) {
					// The chosen index is stored in result_ before popping, so the form underneath
					// can read it.
					result_ = select_;
					formMan.Pop();

					// For type 9, choosing the first button also opens the site URL after the pop,
					// provided site opening is enabled.
					if(type_ == 9 && result_ == 0 && GameDefines.isOpenSite) {
						Canvas.OpenBrowser(GameDefines.URL_SITE);
					}
				} else if (apdat_.IsPushSoftLabel(3)) {
					formMan.Pop();
				}
			} else if(type_ == TYPE_SHOP_MENU) {
				// 商店メニュー
				frame_ = (frame_ + 1) % Int32.MaxValue;
				// Event 0 runs only once, because CheckAlreadyEvent guards it. It waits until
				// frame_ reaches 5.
				if(! apdat_.CheckAlreadyEvent(0)) {
					if(frame_ >= 5) {
						apdat_.ExecEvent(0, null, null);
					}
				}
				// selectMenu_ stays -1 until FIRE sets it. After that, frame2_ counts up, and the
				// chosen entry opens on the tenth frame.
				if(selectMenu_ != -1) {
					frame2_ = (frame2_ + 1) % Int32.MaxValue;
					if(frame2_ >= 10) {
						// Existing sub-forms are removed before the new one is pushed. The method
						// then returns whatever RemoveAllMenuForms returns.
						apdat_.RemoveAllSubForms();
						if(select_ == 0) {
							Push(new SubForm(10));
						} else if(select_ == 1) {
							Push(new SubForm(TYPE_ITEM_SHOP));
						} else if(select_ == 2) {
							Push(new SubForm(60));
						}
						return apdat_.RemoveAllMenuForms();
					}
				}
				if(canvas_.CheckKeyPulse(Canvas.key_FIRE)) {
					// A non-zero select2_ means a secondary control was chosen, and it takes
					// priority over the list selection. It is reset to 0 so it fires once.
					if (select2_ != 0) {
						select2_ = 0;
						// When the named application is installed, five units are added to item
						// 8's stock. Chip models 9 and 10 are unlocked and counted, and save slot
						// 51 is set to 1. Each grant gets its own notification sub-form.
						if (AppData.CheckInstallAppli("net.welmelia.android.kairoclub"))
                        {
                            SubForm subform;
                            subform = new SubForm(TYPE_GET_ITEM);
                            subform.value1_ = 8;
                            subform.value2_ = 5;
                            Push(subform);
                            apdat_.itemData_[8].AddStock(5);

                            subform = new SubForm(11);
                            subform.chipModel_ = apdat_.chipModels_[9];
                            subform.value1_ = 1;
                            Push(subform);
                            subform = new SubForm(11);
                            subform.chipModel_ = apdat_.chipModels_[10];
                            subform.value1_ = 1;
                            Push(subform);
                            apdat_.chipModels_[9].ChangeState(1);
                            apdat_.chipModels_[10].ChangeState(1);
                            apdat_.haveChipModels_[9]++;
                            apdat_.haveChipModels_[10]++;
                            apdat_.save_.ints[51] = 1;
                            return true;
                        }
                        else
                        {
                            // Without that application, the site is opened if allowed. The method
                            // returns true either way and skips the shared tail.
                            if (GameDefines.isOpenSite)
                            {
                                Canvas.OpenBrowser(GameDefines.URL_SITE);
                            }
                            return true;
                        }
					} else {
						selectMenu_ = select_;
					}
				}
			} else if(type_ == TYPE_INFO_MENU) {
				// Info menu: FIRE selects an entry, and after ten frames the matching list form
				// replaces the sub-forms. Indexes outside 0–5 only clear the menus.
				frame_ = (frame_ + 1) % Int32.MaxValue;
				if(selectMenu_ != -1) {
					frame2_ = (frame2_ + 1) % Int32.MaxValue;
					if(frame2_ >= 10) {
						apdat_.RemoveAllSubForms();
						if(select_ == 0) {
							Push(new SubForm(TYPE_RESIDENT_LIST));
						} else if(select_ == 1) {
							Push(new SubForm(TYPE_CHARA_CATEGORY_LIST));
						} else if(select_ == 2) {
							Push(new SubForm(53));
						} else if(select_ == 3) {
							Push(new SubForm(TYPE_BUILD_GROUP_LIST));
						} else if(select_ == 4) {
							Push(new SubForm(TYPE_AISYOU_LIST));
						} else if(select_ == 5) {
							Push(new SubForm(SubForm.TYPE_HANBAI_SHISETSU_LIST));
     					}
						return apdat_.RemoveAllMenuForms();
					}
				}
				if(canvas_.CheckKeyPulse(Canvas.key_FIRE)) {
					selectMenu_ = select_;
				}
			} else if(type_ == 50) {
				// 情報メニュー2
				frame_ = (frame_ + 1) % Int32.MaxValue;
				if(selectMenu_ != -1) {
					frame2_ = (frame2_ + 1) % Int32.MaxValue;
					if(frame2_ >= 10) {
						apdat_.RemoveAllSubForms();
						if(select_ == 0) {
							// Second info menu: the same ten-frame delayed dispatch, with indexes
							// 0–4 mapped to their list forms.
							Push(new SubForm(51));
						} else if(select_ == 1) {
							Push(new SubForm(30));
						} else if(select_ == 2) {
							Push(new SubForm(TYPE_CONTEST_LIST));
                        } else if (select_ == 3)
                        {
                            Push(new SubForm(TYPE_CORNER_LIST_SEASON));
						} else if(select_ == 4) {
							Push(new SubForm(TYPE_TAIKAI_LIST));
     					}
						return apdat_.RemoveAllMenuForms();
					}
				}
				if(canvas_.CheckKeyPulse(Canvas.key_FIRE)) {
					// The secondary control closes this menu, pushes a save form, and then pushes
					// a ranking form on top of it.
					if(select2_ != 0) {
						select2_ = 0;
						Pop();
						Push(new SubForm(6));
						return Push(CreateLobi(1, lobi.MyLobi.RANKING_NUMBER_PLAY_POINT));
					} else {
						selectMenu_ = select_;
					}
				}

				// Soft label 43 opens the site when allowed and returns without reaching the
				// shared tail.
				if(apdat_.IsPushSoftLabel(43))
				{
					if(GameDefines.isOpenSite){
						Canvas.OpenBrowser(GameDefines.URL_SITE);
					}
					return true;
				}
			} else if(type_ == TYPE_RESIDENT_MENU) {
				// 住人メニュー
				if(dialog_ != null) {
					if(dialog_.dialogId_ == 57) {
						string s = StringUtil.Replace(LT("<0>さんと\nお別れしますか？"), human_.GetName());
						dialog_ = MakeDialog(s, BUTTONSTR_HAI_IIE, 1);
						return Push(dialog_);
					} else if(dialog_.result_ == 0) {
						apdat_.ExecEvent(58, null, new int[]{human_.id_});
						human_.Dismissal();
						result_ = 0;
						apdat_.RemoveAllSubForms();
						return true;
					} else {
						dialog_ = null;
						selectMenu_ = -1;
						frame2_ = 0;
						frame_ = 0;
					}
				}
				frame_ = (frame_ + 1) % Int32.MaxValue;
				if(selectMenu_ != -1) {
					frame2_ = (frame2_ + 1) % Int32.MaxValue;
					if(frame2_ >= 10) {
						// The selection state is reset before acting. A dialog pushed from here
						// then returns to a fresh menu.
						selectMenu_ = -1;
						frame2_ = 0;
						frame_ = 0;
						if(select_ == 0) {
							// Moving house hands control to the game form's move mode with this
							// resident.
							apdat_.frmGame_.HikkoshiMode(human_);
							return apdat_.RemoveAllSubForms();
						} else if(select_ == 1) {
							// The first resident cannot be dismissed. Only a message is shown.
							if(human_ == apdat_.GetFirstResident()) {
								return Push(MakeDialog(LT("最初のスタッフとは\nお別れできません。")));
							}
							dialog_ = apdat_.ExecEvent(57, null, new int[]{human_.id_});
							dialog_.dialogId_ = 57;
						}
					}
				}
				if(canvas_.CheckKeyPulse(Canvas.key_FIRE)) {
					selectMenu_ = select_;
				}
			} else if(type_ == TYPE_HUKUSOU_MENU) {
				if(dialog_ != null) {
					// A dialog_ result of -1 means nothing was chosen. Any other result is stored
					// on the resident before this form pops. Other dialog types just pop.
					if(dialog_.type_ == TYPE_BOUSHI_SENTAKU) {
						if(dialog_.result_ != -1) {
							human_.accessory_ = dialog_.result_;
						}
						return Pop();
					} else if(dialog_.type_ == TYPE_HUKUSOU_SENTAKU1) {
						if(dialog_.result_ != -1) {
							human_.characterIndex_ = dialog_.result_;
						}
						return Pop();
					} else {
						return Pop();
					}
				}
				frame_ = (frame_ + 1) % Int32.MaxValue;
				if(selectMenu_ != -1) {
					frame2_ = (frame2_ + 1) % Int32.MaxValue;
					if(frame2_ >= 10) {
						selectMenu_ = -1;
						frame2_ = 0;
						frame_ = 0;
						if(select_ == 0) {
							// Renaming starts from the current name and allows up to 14 units of
							// input.
							text_ = human_.GetName();
							InputPanel input = new InputPanel(Language.LT("名前(全角7文字)"), text_, 14, 2, null);
							input.SetItemName(Language.LT("名前(全角7文字)").Trim());
							input.Show(canvas_, delegate(string ret)
							{	
								// The callback only replaces text_ when the input is non-empty and
								// passes the banned-word check. Otherwise text_ keeps the previous
								// name, and the later checks and the assignment work on that
								// value.
								try
								{
									if (ret != null && StringEx.Length(ret) > 0)
									{
										data.StreamingData dw = StreamingData.GetInstance();
										if (dw.CheckIfHaveBanWord(ret))
										{
											Push(MakeDialog("不可使用禁用词，请重试"));
										}
										else
										{
											text_ = ret;
										}
									}
									// Names that are empty after trimming, or that fail the
									// registered-name check, are rejected with a message and leave
									// name_ unchanged.
									if (StringEx.Length(text_.Trim()) == 0)
									{
										Push(MakeDialog(Language.LT("空白以外で入力してください")));
										return;
									}
									if (!system.friend.ui.FriendData.IsEffectiveRegistName(text_))
									{
										Push(MakeDialog(Language.LT("利用できない文字があります")));
										return;
									}
									human_.name_ = text_;
								}
								catch (System.Exception th)
								{
									// The finally block restores the soft labels from this type's
									// configData_ entry. It runs on success, on rejection and on
									// exceptions alike.
									throw th;
								}
								finally
								{
									int infoIdx = configData_[type_][0];
									int buttonIdx = configData_[type_][1];
									SetSoftLabel(AppData.softLabels_[infoIdx], AppData.softLabels_[buttonIdx]);
								}
							});
							// The method returns at once. The name is applied inside the callback.
							return true;
						} else if(select_ == 1) {
							dialog_ = new SubForm(TYPE_HUKUSOU_SENTAKU1);
							dialog_.value0_ = human_.accessory_;
							return Push(dialog_);
						} else if(select_ == 2) {
							dialog_ = new SubForm(TYPE_BOUSHI_SENTAKU);
							dialog_.chara_ = human_.GetCharacter();
							dialog_.value0_ = human_.accessory_;
							return Push(dialog_);
						}
					}
				}
				if(canvas_.CheckKeyPulse(Canvas.key_FIRE)) {
					selectMenu_ = select_;
				}
			} else if(type_ == 2) {
				// 終了確認
				if(dialog_ != null) {
					// Result 0 is the first (yes) button. Dialog 99 opens the site; dialog 100
					// returns to the title with a fresh GameForm. Any other dialog, such as the
					// quit confirmation, removes every form.
					if(dialog_.result_ == 0) {
						// はい
						if(dialog_.dialogId_ == 99) {
							dialog_ = null;
							if(GameDefines.isOpenSite) {
								Canvas.OpenBrowser(GameDefines.URL_SITE);
							}
						} else if(dialog_.dialogId_ == 100) {
							// 保存せずタイトルへ戻る
							if (Config.DEBUG) {
								// In debug builds, the save named by system-save slot 10 is
								// reloaded before leaving for the title.
								apdat_.LoadGame(apdat_.sysSave_.ints[10]);
							}
							dialog_ = null;
							apdat_.frmGame_ = new GameForm();
							return formMan_.ChangeCurrentForm(apdat_.frmTitle_, false);
						} else {
							return formMan_.RemoveAllForms();
						}
					}
					// Any answer other than yes, or a handled dialog 99, just drops the dialog and
					// continues the menu.
					dialog_ = null;
				}
				if (apdat_.IsPushSoftLabel(11)) {
					if (GameDefines.isOpenSite) {
						Canvas.OpenBrowser(GameDefines.URL_SITE);
					}
					return true;
				}

				// 撮影ボタン: ゲーム画面の撮影モードへ
				if(select2_ == 102 && formMan_.GetFormIndex(this) == formMan_.GetFormIndex(apdat_.frmGame_) + 1) {
					select2_ = 0;
					apdat_.frmGame_.ChangeState(GameForm.STATE_CAPTURE);
					return apdat_.RemoveAllMenuForms();
				}
				// FrameMenu returns null while nothing is chosen. Otherwise its first element is
				// the chosen entry id.
				int[] selMenu = FrameMenu();
				if(selMenu != null) {
					int outId = selMenu[0];
					if(outId == 1) {
						// 保存
						Push(new SubForm(6));
					} else if(outId == 2) {
						// 設定
						Push(new SubForm(4));
					} else if(outId == 3) {
						// ゲームマニュアル
						Push(new SubForm(5));
					} else if(outId == 5) {
						// ゲーム終了
						if (GameDefines.B_NeedCallSDKQuit) {
							// When the platform needs an SDK quit call, that call replaces the
							// confirmation dialog.
							TalkingDataGA.DoSDKCallQuit();
							return true;
						} else {
							dialog_ = MakeDialog(LT("ゲームを終了します"), BUTTONSTR_HAI_IIE, 1);
							return Push(dialog_);
						}
					} else if(outId == 6) {
						// 保存せずタイトルへ戻る
						dialog_ = MakeDialog(MyFormBase.En()?"Return to the title screen without saving?":LT("ゲームを保存せず\nタイトルへ戻りますか？"), BUTTONSTR_HAI_IIE, 1);
						dialog_.dialogId_ = 100;
						return Push(dialog_);
					}
					// Ids 1–3 push their form and then clear the menus. Ids without a case also
					// only clear the menus.
					return apdat_.RemoveAllMenuForms();
				}
			} else if(type_ == 63) {
				// フレームボックスメニュー
				if(dialog_ != null) {
					// The confirmation's yes pops this form with the result_ set below. No resets
					// the menu.
					if(dialog_.result_ == 0) {
						return Pop();
					} else {
						dialog_ = null;
						selectMenu_ = -1;
						frame_ = 0;
						frame2_ = 0;
					}
				}
				frame_ = (frame_ + 1) % Int32.MaxValue;
				if(selectMenu_ != -1) {
					frame2_ = (frame2_ + 1) % Int32.MaxValue;
					if(frame2_ >= 10) {
						if(select_ == 0) {
							// Entry 0 returns result 0 with no confirmation. Entries 1 and 2 first
							// ask because they overwrite or discard the current save.
							result_ = 0;
							return Pop();
						} else if(select_ == 1) {
							result_ = 1;
							dialog_ = MakeDialog(LT("今のセーブデータに\n上書きされます"), BUTTONSTR_HAI_IIE, 1);
							return Push(dialog_);
						} else if(select_ == 2) {
							result_ = 2;
							dialog_ = MakeDialog(LT("今のセーブデータは\n消えてしまいます"), BUTTONSTR_HAI_IIE, 1);
							return Push(dialog_);
						}
						return apdat_.RemoveAllMenuForms();
					}
				}
				if(canvas_.CheckKeyPulse(Canvas.key_FIRE)) {
					selectMenu_ = select_;
					// frame2_ is reset on each FIRE, so the ten-frame delay restarts from the
					// latest press.
					frame2_ = 0;
				}
			} else if(type_ == 0) {
				// 電話ダイアログ
				textLay_.Frame();
				apdat_.resCom_.seb[8].Frame();
				if(canvas_.CheckKeyPulse(Canvas.key_FIRE) || (Config.DEBUG_CMD && canvas_.CheckKeyState(Canvas.key_POUND))) {
					// FIRE while text is still appearing reveals it all at once through Flush.
					// Only when the text has ended does FIRE move on to the next string.
					if(textLay_.IsEnd()) {
						textIdx_++;
						if(textIdx_ < textAry_.Length) {
							textLay_.SetText(textAry_[textIdx_]);
						} else {
							// After the last string, nextIndex_ -1 ends the call. Any other value
							// loads that talk line.
							if(nextIndex_ == -1) {
								return Pop();
							} else {
								string line = AppData.talks_[nextIndex_];
								if(talkArg_ != null) {
									line = StringUtil.Replace(line, talkArg_);
								}
								// A talk line is tab-separated: character index, next index, then
								// the texts. For example, "3\t-1\tA\tB" sets character 3, next -1
								// and texts {A, B}.
								string[] strs = StringUtil.Split(line, "\t");
								int humanCharaIndex = JInteger.ParseInt(strs[0]);
								// Character index -1 falls back to save slot 8, and then to 0 if
								// that slot is also -1.
								if(humanCharaIndex == -1) {
									humanCharaIndex = apdat_.save_.ints[8];
								}
								if(humanCharaIndex == -1) {
									humanCharaIndex = 0;
								}
								humanCharaIndex_ = humanCharaIndex;
								nextIndex_ = JInteger.ParseInt(strs[1]);
								textAry_ = new string[strs.Length - 2];
								JSystem.Arraycopy(strs, 2, textAry_, 0, strs.Length - 2);
								textIdx_ = 0;
								textLay_.SetText(textAry_[textIdx_]);
							}
						}
					} else {
						textLay_.Flush();
					}
				}
			} else if(type_ == 3 || type_ == TYPE_EVENT_ZENGAMEN) {
				// イベント
				frame_ = (frame_ + 1) % Int32.MaxValue;
				// In debug builds the pound key jumps frame_ past the 70-frame intro.
				if(Config.DEBUG_CMD && canvas_.CheckKeyState(Canvas.key_POUND)) {
					frame_ = 700;
				}
				// Before frame 70, FIRE only skips to frame 70. After that, each FIRE advances
				// page_ through eventIds_ and pops after the last page.
				if(frame_ >= 70) {
					apdat_.resCom_.seb[8].Frame();
					if(canvas_.CheckKeyPulse(Canvas.key_FIRE) || (Config.DEBUG_CMD && canvas_.CheckKeyState(Canvas.key_POUND))) {
						page_++;
						if(page_ < eventIds_.Length) {
							try {
								SetEvent(page_);
							} catch(System.Exception e) {
								if(Config.PRINT) {
									Log.Info(e);
								}
								// If SetEvent throws, the event form pops instead of staying open.
								return Pop();
							}
						} else {
							return Pop();
						}
					}
				} else {
					if(canvas_.CheckKeyPulse(Canvas.key_FIRE) || (Config.DEBUG_CMD && canvas_.CheckKeyState(Canvas.key_POUND))) {
						frame_ = 70;
					}
				}
			} else if(type_ == 4) {
				// 設定
				frame_ = (frame_ + 1) % 20;
				if(canvas_.CheckKeyRepeat(Canvas.key_LEFT)) {
					select_ = (select_ + CONFIG_NAMES.Length - 1) % CONFIG_NAMES.Length;
				}
				if(canvas_.CheckKeyRepeat(Canvas.key_RIGHT)) {
					select_ = (select_ + 1) % CONFIG_NAMES.Length;
				}
				// The stored value is turned into a displayed value. Reversed items swap 0 and 1,
				// and an orientation of -1 shows as 0 while any other value shows as 1.
				int value = GetTouchValue(CONFIG_VALUES[select_], 0);
				if(CONFIG_VALUE_REVERSE[select_]) {
					value = (value + 1) % 2;
				}
				if(select_ == CONFIG_ORIENTATION) {
					if(value == -1) {
						value = 0;
					} else {
						value = 1;
					}
				}
				int oldValue = value;

				// The speed item can only be changed while system-save slot 11 is non-zero.
				if (select_ != CONFIG_SPEED  || apdat_.sysSave_.ints[11] != 0) {
					if (canvas_.CheckKeyRepeat(Canvas.key_UP)) {
						value = (value + CONFIG_VALUE_MAX[select_] - 1) % CONFIG_VALUE_MAX[select_];
					}
					if (canvas_.CheckKeyRepeat(Canvas.key_DOWN)) {
						value = (value + 1) % CONFIG_VALUE_MAX[select_];
					}
				}
				// Only real changes are written back, after undoing the display mapping. Example:
				// a reversed item stored as 1 shows as 0; DOWN with a max of 2 gives 1, which is
				// stored as 0. An orientation shown as 1 stores the app's current orientation.
				if(oldValue != value) {
					if(CONFIG_VALUE_REVERSE[select_]) {
						value = (value + 1) % 2;
					}
					if(select_ == CONFIG_ORIENTATION) {
						if(value == 0) {
							value = -1;
						} else {
							value = app_.GetOrientation();
						}
					}
					SetTouchValue(CONFIG_VALUES[select_], value);
				}
				if (apdat_.IsPushSoftLabel(3)) {
					try {
						// A failed system save is only logged. The form pops either way.
						apdat_.SaveSystem();
					} catch(System.Exception e) {
						if(Config.PRINT) {
							Log.Info(e);
						}
					}
					return Pop();
				}
			} else if(type_ == 5) {
				// ゲームマニュアル
				frame_ = (frame_ + 1) % 20;
				frame2_ = (frame2_ + 1) % Int32.MaxValue;
				int pageOld = page_;
				if(canvas_.CheckKeyRepeat(Canvas.key_DOWN)) {
					page_ = (page_ + 1) % apdat_.manualTexts_.Length;
				}
				if(canvas_.CheckKeyRepeat(Canvas.key_UP)) {
					page_ = (page_ + apdat_.manualTexts_.Length - 1) % apdat_.manualTexts_.Length;
				}
				// The page text is rebuilt and fully revealed only when UP or DOWN actually
				// changed the page.
				if(pageOld != page_) {
					textLay_.SetText(StringUtil.Replace(apdat_.manualTexts_[page_], JString.ValueOf(26)));
					textLay_.Flush();
				}

				if (apdat_.IsPushSoftLabel(3)) {
					return Pop();
				}
			} else if(type_ == 6) {
				// 保存
				if(saveState_ == 0) {
					saveState_ = 1;
				} else if(saveState_ == 1) {
					try {
						apdat_.SaveGame(false);
						text_ = LT("ゲームセーブ完了");
					} catch(System.Exception e) {
						if(Config.PRINT) {
							Log.Info(e);
						}
						// The failure text combines the message, apdat_.saveLine_ and the
						// exception, separated by tabs.
						text_ = LT("<0>【<1>】<2>", LT("セーブに失敗しました") + "\t" + apdat_.saveLine_ + "\t" + e);
					}
					saveState_ = 2;
				} else if(saveState_ == 2 && apdat_.IsPushSoftLabel(3, Canvas.key_FIRE)) {
					return Pop();
				}
			} else if(type_ == 7) {
				// フレームボックスメニュー（ゲームマニュアル）
				frame_ = (frame_ + 1) % 20;
				if(canvas_.CheckKeyRepeat(Canvas.key_UP)) {
					page_ = (page_ + pagesNum_ - 1) % pagesNum_;
				}
				if(canvas_.CheckKeyRepeat(Canvas.key_DOWN)) {
					// Adding pagesNum_ before +1 has no effect on the result; it wraps exactly
					// like (page_+1)%pagesNum_.
					page_ = (page_ + pagesNum_ + 1) % pagesNum_;
				}
				if(canvas_.CheckKeyPulse(Canvas.key_FIRE) || (Config.DEBUG_CMD && canvas_.CheckKeyState(Canvas.key_POUND))) {
					// FIRE moves forward one page and pops once it passes the last page.
					page_++;
					if(page_ >= pagesNum_) {
						return Pop();
					}
				}
			} else if(type_ == 8) {
				// 会話終了タイムアウト
				value1_--;
				if(value1_ <= 0) {
					return Pop();
				}
			} else if(type_ == 10) {
				// 建築（基本編）
				if(! apdat_.CheckAlreadyEvent(1)) {
					apdat_.ExecEvent(1, null, null);
				}
				// Returning from any dialog rebuilds the build list.
				if(dialog_ != null) {
					InitBuild();
					dialog_ = null;
				}
				if(canvas_.CheckKeyPulse(Canvas.key_FIRE)) {
					if(select_ >= 0 && select_ < buildList_[buildCategory_].Length) {
						int[] bl = buildList_[buildCategory_][select_];
						// A first column of -1 switches the game form to destruct mode, and -2 to
						// chip mode. Any other value opens a confirmation listing every chip model
						// in the category.
						if(bl[0] == -1) {
							formMan_.ChangeCurrentForm(apdat_.frmGame_, false);
							apdat_.frmGame_.DestructMode();
							return true;
						} else if(bl[0] == -2) {
							formMan_.ChangeCurrentForm(apdat_.frmGame_, false);
							apdat_.frmGame_.ChangeChipMode();
							return true;
						} else {
							Vector chips = new Vector();
							for(int i = 0; i < buildList_[buildCategory_].Length; i++) {
								int[] b2 = buildList_[buildCategory_][i];
								// Entries with a negative first column are commands, not chip
								// models, so they are left out of the confirmation list.
								if(b2[0] < 0) {
									continue;
								} else {
									chips.AddElement(apdat_.chipModels_[b2[1]]);
								}
							}
							SubForm subform = new SubForm(TYPE_BUILD_CONFIRM);
							subform.ary1_ = chips;
							subform.select_ = chips.IndexOf(apdat_.chipModels_[bl[1]]);
							subform.chipModel_ = apdat_.chipModels_[bl[1]];
							// When the chosen model is not in the list, IndexOf gives -1, so the
							// confirmation starts at entry 0.
							if(subform.select_ < 0) {
								subform.select_ = 0;
							}
							return Push(subform);
						}
					}
				} else if(apdat_.IsPushSoftLabel(12)) {
					SubForm subform = new SubForm(TYPE_BUILD_INFO);
					// Soft label 12 shows the info form for the highlighted entry's chip model.
					subform.chipModel_ = apdat_.chipModels_[buildList_[buildCategory_][select_][1]];
					return Push(subform);
				}
				if (apdat_.IsPushSoftLabel(3)) {
					return Pop();
				}
			} else if(type_ == TYPE_BUILD_GROUP_LIST) {
				if(canvas_.CheckKeyPulse(Canvas.key_FIRE) && select_ >= 0 && select_ < buildList_[buildCategory_].Length) {
					ChipModel cm = apdat_.chipModels_[buildList_[buildCategory_][select_][1]];
					// Chip type 4 opens the field list, and type 16 replaces this form with the
					// resident list flagged by value0_ 1. Every other type opens the building
					// list.
					if(cm.type_ == 4) {
						SubForm subform = new SubForm(TYPE_BUILD_GROUP_HATAKE_LIST);
						subform.chipModel_ = cm;
						return Push(subform);
					} else if(cm.type_ == 16) {
						Pop();
						SubForm subform = new SubForm(TYPE_RESIDENT_LIST);
						subform.value0_ = 1;
						return Push(subform);
					}
					else {
						SubForm subform = new SubForm(TYPE_BUILD_GROUP_BUILDING_LIST);
						subform.chipModel_ = cm;
						return Push(subform);
					}
				}
			} else if(type_ == TYPE_BUILD_INFO) {
				// 施設情報
				Building building = null;
				if(mapchip_ != null) {
					building = mapchip_.GetBuilding();
				}
				if(dialog_ != null) {
					// A returning dialog with any result other than -1 closes this info form as
					// well.
					int result = dialog_.result_;
					dialog_ = null;
					if(result != -1) {
						return Pop();
					}
				}
				// Event 153 runs once when a built building is shown, except for chip type 16.
				if(building != null && ! apdat_.CheckAlreadyEvent(153)) {
					if(chipModel_.type_ != 16) {
						apdat_.ExecEvent(153, null, null);
					}
				}
				frame_ = (frame_ + 1) % 20;
				// Page count: no building gives 0 pages, a building still under construction gives
				// 1, and otherwise 2. LEFT and RIGHT wrap within that count.
				int maxPages = 2;
				if(building != null && building.IsConstructing()) {
					maxPages = 1;
				}
				if(building == null) {
					maxPages = 0;
				}
				int oldPage = page_;
				if(maxPages > 0) {
					if(canvas_.CheckKeyPulse(Canvas.key_LEFT)) {
						page_ = (page_ + maxPages - 1) % maxPages;
					} else if(canvas_.CheckKeyPulse(Canvas.key_RIGHT)) {
						page_ = (page_ + maxPages + 1) % maxPages;
					}
				}
				if(page_ != oldPage && mapchip_ != null) {
					if(page_ == 0) {
						// Page 0 lists the building's products in 12-pixel rows, showing 48/12 = 4
						// rows. Page 1 lists ary2_ in 16-pixel rows, showing 114/16 = 7 rows.
						listViewH_ = 48;
						numElements_ = building.syouhin_.Size();
						numMaxElements_ = numElements_;
						numMaxViewW_ = 1;
						numMaxViewH_ = listViewH_ / 12;
						listBoxHeight_ = 12;
						space_ = 0;
					} else {
						listViewH_ = 114;
						numElements_ = ary2_.Size();
						numMaxElements_ = numElements_;
						numMaxViewW_ = 1;
						numMaxViewH_ = listViewH_ / 16;
						listBoxHeight_ = 16;
						space_ = 0;
					}
				}
				// A type-16 building with no home resident opens form 14 on FIRE. It first
				// requires the building to be connected to a road.
				if(mapchip_ != null && building != null && building.GetHomeResident() == null && chipModel_.type_ == 16) {
					if(canvas_.CheckKeyPulse(Canvas.key_FIRE)) {
						if(building.michiganai_) {
							return Push(MakeDialog(LT("道がつながっていません。\n道を設置しましょう。")));
						}
						Pop();

						SubForm subform = new SubForm(14);
						subform.mapchip_ = mapchip_;
						return Push(subform);
					}	
				} else if(mapchip_ != null && building != null && chipModel_.type_ == 16) {
					if(canvas_.CheckKeyPulse(Canvas.key_FIRE)) {
						return Pop();
					}
				} else if(building != null && building.IsHatake()) {
					if(canvas_.CheckKeyPulse(Canvas.key_FIRE)) {
						// On a field, FIRE opens form 32 unless select2_ is -1.
						if(select2_ != -1) {
							SubForm subform = new SubForm(32);
							subform.mapchip_ = mapchip_;
							return Push(subform);
						} else {
							select2_ = -1;
						}
					}
                } else if (building != null && chipModel_.Check(ChipModel.FLAG_EVENT_CORNER)) {
                    Pop();
                    return Push(new SubForm(TYPE_CORNER_LIST_SEASON));
				} else {
					if(canvas_.CheckKeyPulse(Canvas.key_FIRE)) {
						if(chipModel_.IsHanbaiShisetsu())	{
							// select_ 1000 is the value checked for opening the sales-facility
							// form 61. Any other FIRE closes the info form.
							if(select_ == 1000)	{
								SubForm subform = new SubForm(61);
								subform.chipModel_ = chipModel_;
								subform.mapchip_ = mapchip_;
								return  Push(subform);
							}	
							else {
								return Pop();
							}	
						} else {
							return Pop();
						}	
					}
				}
				if(apdat_.IsPushSoftLabel(3)) {
					return Pop();
				}

				if(apdat_.IsPushSoftLabel(41)) {
					// 効果一覧
					return Push(new SubForm(TYPE_AISYOU_LIST));
				}
			} else if(type_ == TYPE_BUILD_INFO2) {
				// 施設情報(本屋街道販売商品)
				if(canvas_.CheckKeyPulse(Canvas.key_FIRE)) {
					if(chipModel_.IsHanbaiShisetsu()) {
						if(select_ == 1000) {
							SubForm subform = new SubForm(61);
							subform.chipModel_ = chipModel_;
							subform.mapchip_ = mapchip_;
							return  Push(subform);
						} else {
							return Pop();
						}
					} else {
						return Pop();
					}
				}
			} else if(type_ == TYPE_BUILD_CONFIRM) {
				// 設置物確認
				if(canvas_.CheckKeyRepeat(Canvas.key_UP)) {
					if(ary1_ != null) {
						select_ = (select_ + ary1_.Size() - 1) % ary1_.Size();
						chipModel_ = (ChipModel)ary1_.ElementAt(select_);
					}
				} else if(canvas_.CheckKeyRepeat(Canvas.key_DOWN)) {
					if(ary1_ != null) {
						select_ = (select_ + ary1_.Size() + 1) % ary1_.Size();
						chipModel_ = (ChipModel)ary1_.ElementAt(select_);
					}
				} else if(canvas_.CheckKeyPulse(Canvas.key_FIRE)) {
					// select_ 1000 means yes. Unique models need at least one owned copy, and a
					// positive price must not exceed the player's money. Either failure pops and
					// explains why.
					if(select_ == 1000) {
						// はい
						ChipModel cm = chipModel_;
						int price = cm.GetPrice();
						if(cm.Check(ChipModel.FLAG_UNIQUE) && apdat_.haveChipModels_[cm.id_] <= 0) {
							Pop();
							return Push(MakeDialog(LT("数が足りません\n既存の設置物を撤去して下さい")));
						} else if(price > 0 && price > apdat_.GetMoney()) {
							Pop();
							return Push(MakeDialog(LT("資金が足りません")));
						}

						// After the checks pass, all sub-forms close and the game form takes over
						// in build mode with rotation and effect wait reset. The method then
						// continues to the shared tail.
						apdat_.RemoveAllSubForms();
						apdat_.frmGame_.buildEffectWait_ = 0;
						formMan_.ChangeCurrentForm(apdat_.frmGame_, false);
						apdat_.frmGame_.buildRotate_ = 0;
						apdat_.frmGame_.BuildMode(cm.id_, -1);
					} else {
						return Pop();
					}
				}
			} else if(type_ == 34) {
				// 施設グループ畑画面
				if(canvas_.CheckKeyRepeat(Canvas.key_UP)) {
					if(ary1_ != null) {
						select_ = (select_ + ary1_.Size() - 1) % ary1_.Size();
						hatakedata_ = (HatakeData)ary1_.ElementAt(select_);
					}
				} else if(canvas_.CheckKeyRepeat(Canvas.key_DOWN)) {
					if(ary1_ != null) {
						select_ = (select_ + ary1_.Size() + 1) % ary1_.Size();
						hatakedata_ = (HatakeData)ary1_.ElementAt(select_);
					}
				} else if(canvas_.CheckKeyPulse(Canvas.key_FIRE)) {
					// Confirming returns the chosen field data id through result_.
					if(select_ == 1000) {
						result_ = hatakedata_.id_;
						return Pop();
					}
				}
			} else if(type_ == 35) {
				// 施設グループ畑（すでに_畑があります）
				if(mapchip_ != null && apdat_.CheckAlreadyEvent(8) && mapchip_.GetBuilding().hatake_.state_ == 5 && ! apdat_.CheckAlreadyEvent(155)) {
					apdat_.ExecEvent(155, null, null);
				}
				int maxPages = 2;
				if(canvas_.CheckKeyPulse(Canvas.key_LEFT)) {
					page_ = (page_ + maxPages - 1) % maxPages;
				} else if(canvas_.CheckKeyPulse(Canvas.key_RIGHT)) {
					page_ = (page_ + maxPages + 1) % maxPages;
				} else if(canvas_.CheckKeyRepeat(Canvas.key_UP)) {
					if(ary1_ != null) {
						select_ = (select_ + ary1_.Size() - 1) % ary1_.Size();
						hatakedata_ = (HatakeData)ary1_.ElementAt(select_);
					}
				} else if(canvas_.CheckKeyRepeat(Canvas.key_DOWN)) {
					if(ary1_ != null) {
						select_ = (select_ + ary1_.Size() + 1) % ary1_.Size();
						hatakedata_ = (HatakeData)ary1_.ElementAt(select_);
					}
				} else if(canvas_.CheckKeyPulse(Canvas.key_FIRE)) {
					// 1000 replants the field with the chosen data through form 33, unless the
					// field's health value is 1. 1001 returns the chosen id instead.
					if(select_ == 1000) {
						if(mapchip_ != null) {
							if(mapchip_.GetBuilding().hatake_.GetKenkou() == 1) {
								return Push(MakeDialog(LT("病気中は作り直せません。")));
							} else {
								SubForm subform = new SubForm(33);
								subform.mapchip_ = mapchip_;
								subform.value1_ = hatakedata_.id_;
								return Push(subform);
							}
						} else {
							return Pop();
						}
					} else if(select_ == 1001) {
						result_ = hatakedata_.id_;
						return Pop();
					}
				}
			} else {
				// Types without a branch here are handled entirely by Update2, which also skips
				// the shared tail below.
				return Update2();
			}
			// Every branch that did not return reaches this shared back and effect-list handling.
			if(apdat_.IsPushSoftLabel(3)) {
				// 戻る
				return Pop();
			}
			if(apdat_.IsPushSoftLabel(41)) {
				// 効果一覧
				return Push(new SubForm(TYPE_AISYOU_LIST));
			}
			return true;
		}
	}
}
