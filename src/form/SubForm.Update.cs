/*
 * Handles SubForm's teardown and its per-frame update. Finish releases the form's event resources
 * and runs any pending delayed script. It then clears new markers on the data the form showed, may
 * push a follow-up form for newly available equipment, and refreshes the soft menu only when no
 * other form with id 4 is open. Update recomputes the view rectangle and picks the background
 * music by form type. It then takes early exits for th_, a wait_ countdown or the notes key before
 * stepping the form through Update1 one or more times.
 */
using game;
using java.lang;
using kairo.unity.ui;


namespace form
{
	public partial class SubForm : MyFormBase
	{
		public override bool Finish()
		{
			base.Finish();
			// Disposes entries in reverse index order and nulls each slot and then the array, so a
			// second Finish call skips this block.
			if( resEvents_ != null ){
				for (int i = resEvents_.Length - 1; i >= 0; i--)
				{
					if (resEvents_ [i] != null) {
						resEvents_ [i].Dispose ();
					}
					resEvents_ [i] = null;
				}
				resEvents_ = null;
			}
			if (delayEvent_ != null && apdat_ != null && apdat_.save_ != null)
			{
				// Slot 8 is written before the delayed script runs, so the script can read
				// delayEvent_.rideChara_ from it.
				apdat_.save_.ints[8] = delayEvent_.rideChara_;
				apdat_.ExecuteScript(apdat_.GetDelayScript(delayEvent_.delayId_), true, delayEvent_.args_, delayEvent_.argi_, delayEvent_.line_);
			}
			// For these types, every non-null chipModels_ and zissekiShopData_ entry has new_
			// cleared.
			if (type_ == 10 || type_ == 60 || type_ == TYPE_ITEM_SHOP || type_ == TYPE_SHOP_MENU)
			{
				for (int j = 0; j < apdat_.chipModels_.Length; j++)
				{
					if (apdat_.chipModels_[j] == null)
					{
						continue;
					}
					apdat_.chipModels_[j].new_ = false;
				}
				for (int k = 0; k < apdat_.zissekiShopData_.Length; k++)
				{
					if (apdat_.zissekiShopData_[k] == null)
					{
						continue;
					}
					apdat_.zissekiShopData_[k].new_ = false;
				}
			}
			if (type_ == TYPE_RESIDENT_LIST)
			{
				for (int kk = 0; kk < ary1_.Size(); kk++)
				{
					Human human = (Human)ary1_.ElementAt(kk);
					human.new_ = false;
				}
			}
			if (type_ == TYPE_NEW_CUSTOMER)
			{
				bool flag = false;
				SubForm subForm = null;
				for (int l = 0; l < apdat_.equipData_.Length; l++)
				{
					if (apdat_.equipData_[l] == null)
					{
						continue;
					}
					// An entry is skipped when state_ is nonzero and it has no find script, its
					// script fails, or event 37 already ran. Entries with state_ 0 reach the
					// script check below.
					if (apdat_.equipData_[l].state_ != 0 && (apdat_.equipData_[l].findTermScript_.Length <= 0 || !apdat_.CheckTermScript(apdat_.equipData_[l].findTermScript_, null) || apdat_.CheckAlreadyEvent(37)))
					{
						continue;
					}
					if (apdat_.CheckTermScript(apdat_.equipData_[l].findTermScript_, null))
					{
						apdat_.equipData_[l].ChangeState(1);
						// Only the first matching index pushes a TYPE_NEW_SOUBI form, while later
						// matches only change state. Example: matches at 2 and 5 push one form
						// with value1_ = 2.
						if (!flag)
						{
							subForm = new SubForm(TYPE_NEW_SOUBI);
							subForm.value1_ = l;
							subForm.value2_ = value1_;
							Push(subForm);
							flag = true;
						}
					}
				}
				if (flag)
				{
					apdat_.scene_.GetTownMap().AddMapHistory(LT("新しい装備が作成可能になりました!!"), null, -1, 0);
					if (!apdat_.CheckAlreadyEvent(37))
					{
						apdat_.ExecEvent(37, null, null);
					}
				}
			}
			if (type_ == TYPE_EVENT_ZENGAMEN)
			{
				if (apdat_.save_.ints[0] == 26)
				{
					apdat_.save_.ints[9] = 37;
				}
			}
			// Counts other open forms with id 4. The soft menu is refreshed only when that count
			// is 0.
			int num = 0;
			if (formMan_ != null)
			{
				for (int m = 0; m < formMan_.GetFormsNum(); m++)
				{
					kairo.unity.form.FormBase form = formMan_.GetForm(m);
					if (form == this)
					{
						continue;
					}
					if (form.GetId() == 4)
					{
						SubForm subForm3 = (SubForm)form;
						num++;
					}
				}
			}
			FormManager instance = FormManager.GetInstance();
			if (num == 0 && apdat_ != null && apdat_.save_ != null)
			{
				apdat_.UpdateSoftMenuNew();
			}
			if (apdat_ != null && apdat_.frmGame_ != null) {
				apdat_.frmGame_.InitFpsBoost ();
			}
			return true;
		}
		
		public override bool Resume()
		{
			base.Resume();
			return true;
		}
		
		public override bool Update()
		{
			base.Update();
			if (kairo.common.cfg.Config.DEBUG_CMD_DEV && canvas_.CheckKeyPulse(1))
			{
				return formMan_.Push(new DebugForm());
			}
			VIEW_W = view_.GetGameWidth();
			VIEW_X = (view_.GetGameWidth() - VIEW_W) / 2;
			VIEW_Y = 0;
			if (apdat_ != null && apdat_.ExistForm(apdat_.frmGame_))
			{
				VIEW_Y = apdat_.GetTopBarHeight();
			}
			VIEW_H = view_.GetGameHeight() - VIEW_Y;
			// The scroll list is rebuilt only when the view size differs from the previous
			// frame's.
			if (_oldViewW != VIEW_W || _oldViewH != VIEW_H)
			{
				ResetScrollList();
			}
			_oldViewW = VIEW_W;
			_oldViewH = VIEW_H;
			if (configData_[type_][3] <= 0)
			{
				formMan_.DrawAllForms();
			}
			bool notes = false;
			bool flag = false;
			// If any form with id 0 is open, the music selection below is skipped.
			for (int i = 0; i < formMan_.GetFormsNum(); i++)
			{
				kairo.unity.form.FormBase form = formMan_.GetForm(i);
				if (form.GetId() == 0)
				{
					notes = true;
					break;
				}
			}
			if (!notes)
			{
				if (flag || apdat_.save_ == null)
				{
					if (apdat_.resSound_.sound[27].GetState() == 3)
					{
						apdat_.PlayBgm(28);
					}
				}
				else
				{
					if (type_ == TYPE_NENMATSU_RANKING)
					{
						if (page_ == 0)
						{
							// On page 0, 54 is passed to PlayBgm until frame_ comes within 16 of
							// the last sRankingEffectFrame entry. Example: with a last entry of
							// 200, frames up to 184 use 54 and later frames use save_.ints[9].
							if (frame_ <= data.RankingData.sRankingEffectFrame[data.RankingData.sRankingEffectFrame.Length - 1] - 16)
							{
								apdat_.PlayBgm(54);
							}
							else
							{
								apdat_.PlayBgm(apdat_.save_.ints[9]);
							}
						}
						else
						{
							apdat_.PlayBgm(apdat_.save_.ints[9]);
						}
					}
					else if (type_ == TYPE_CLEARPOINT)
					{
						if (apdat_.resSound_.sound[27].GetState() == 3)
						{
							apdat_.PlayBgm(28);
						}
					}
					else if (type_ == TYPE_CONTEST_RESULT)
					{
						apdat_.PlayBgm(43);
					}
					else {
						if (type_ == TYPE_EVENT_ZENGAMEN) {
							if (eventIds_ [0] == 1 && apdat_.resSound_.sound [38].GetState () == 3) {
								apdat_.save_.ints [9] = 39;
							}
						}
						apdat_.PlayBgm(apdat_.save_.ints[9]);
					}
				}
			}
			// While th_ is set, the form only sets labels and draws, skipping input and Update1.
			if (th_ != null)
			{
				SetSoftLabel(main.AppData.softLabels_[0], main.AppData.softLabels_[0], null, null);
				formMan_.DrawAllForms();
				return true;
			}
			FormManager instance = FormManager.GetInstance();
			untilActiveHide_ = false;
			// With wait_ = 3, the form draws and returns on two frames. On the third frame wait_
			// reaches 0 and execution falls through.
			if (wait_ > 0)
			{
				formMan_.DrawAllForms();
				wait_--;
				if (wait_ > 0)
				{
					return true;
				}
			}
			int num = 0;
			if (canvas_.CheckKeyState(Canvas.key_UP))
			{
				num++;
			}
			if (canvas_.CheckKeyState(Canvas.key_DOWN))
			{
				num++;
			}
			if (canvas_.CheckKeyState(Canvas.key_LEFT))
			{
				num++;
			}
			if (canvas_.CheckKeyState(Canvas.key_RIGHT))
			{
				num++;
			}
			// Holding two or more direction keys at once clears the key buffer.
			if(num > 1)
			{
				canvas_.ClearKeyBuffer();
			}
			if (GetNotes() != null && canvas_.CheckKeyPulse(Canvas.key_POUND))
			{
				object[] notes2 = GetNotes();
				SubForm subForm = MakeNotes((string)notes2[0], (string)notes2[1]);
				subForm.notes_ = notes2[2];
				subForm.arg1_ = type_;
				return Push(subForm);
			}
			// The modulo keeps the counter below int.MaxValue: at int.MaxValue - 1 it wraps to 0.
			loopCounter_ = (loopCounter_ + 1) % int.MaxValue;
			if (jingle_ != -1)
			{
				apdat_.PlayJingle(jingle_);
			}
			jingle_ = -1;
			apdat_.resCom_.seb[0].Frame();
			apdat_.resCom_.seb[1].Frame();
			int updateNum = 1;
			// Key 16 alone gives 20 steps. Any press of key 32 then sets 8 in the next block, so
			// holding both also gives 8.
			if (kairo.common.cfg.Config.DEBUG_FAST && canvas_.CheckKeyState(16))
			{
				updateNum = 20;
				if (canvas_.CheckKeyState(32))
				{
					updateNum *= 20;
				}
			}
			if (kairo.common.cfg.Config.DEBUG_FAST && canvas_.CheckKeyState(32))
			{
				updateNum = 4;
				if (canvas_.CheckKeyState(32))
				{
					updateNum *= 2;
				}
			}
			for (int j = 0; j < updateNum; j++) {
				// The first step always runs. Extra steps run only while Active() holds, so they
				// stop if the form becomes inactive mid-loop.
				if (j == 0 || Active ()) {
					Update1 ();
				}
			}
			return true;
		}
	}
}
