/*
 * Prepares a SubForm for the screen chosen by type_, so the caller must set type_, plus whatever
 * inputs that screen reads (human_, mapchip_, chara_, page_, value0_ to value2_, chipModel_,
 * hatakedata_, equip_, itemKouka_), before calling Init. It first runs the base initialization and
 * caches the AppData, Canvas and FormManager singletons. It then sets the soft-key labels from
 * configData_, works out the view rectangle below any game top bar, and may reset the game form's
 * offscreen. A long if/else chain on type_ then fills per-screen state: data lists in ary1_ to
 * ary4_, list1_, list2_ and qlist1_; the list geometry fields that scrolling reads; event
 * resources through resEvents_, eventIds_ and SetEvent(0); and jingle_.
 */
using game;
using java.util;
using java.lang;
using String = System.String;
using kairo.unity.ui;
using kairo.unity.util;
using data;
using kairo.common.util;
using main;
				
namespace form
{
	
	using System;
	
	public partial class SubForm : MyFormBase
	{
		/// <summary>
		/// Returns true for every screen except the hire screen (type 14), which can return the
		/// result of Pop or Push instead. Many branches read other fields of this form, so they
		/// must be set before this runs.
		/// </summary>
		public override bool Init()
		{

			// The base class is initialized before any SubForm field is touched, so the values
			// assigned below are not overwritten by it; its return value is not used.
			base.Init();

			if (kairo.common.cfg.Config.PRINT)
			{
				kairo.unity.util.Log.Info("SubForm.init " + type_, null);
			}

			// These three singletons are cached in fields because the type branches below and the
			// rest of the form use them repeatedly.
			apdat_ = AppData.GetInstance();

			canvas_ = kairo.unity.ui.Canvas.GetInstance();

			formMan_ = FormManager.GetInstance();

			canvas_.DecideKeyState();

			// Resets the per-open state; jingle_ stays -1 unless a branch below assigns one (40,
			// 42, 44, 45 or 17).
			jingle_ = - 1;
			frame_ = 0;

			java.util.Vector ary1 = new java.util.Vector();

			// configData_ is indexed by type_, so type_ must be a valid row; the first two entries
			// of that row are indexes into AppData.softLabels_ for the two soft-key labels.
			int labelIndex = configData_[type_][0];
			int labelIndex2 = configData_[type_][1];

			SetSoftLabel(AppData.softLabels_[labelIndex], AppData.softLabels_[labelIndex2], null, null);


 			// VIEW_W takes the full game width, so VIEW_X evaluates to (width - width) / 2 = 0.
 			VIEW_W = view_.GetGameWidth();
			VIEW_X = (view_.GetGameWidth() - VIEW_W) / 2;

			VIEW_Y = 0;
			// When the game form exists, the list area starts below its top bar; for example, a 40
			// px bar on a 480 px game height gives VIEW_Y 40 and VIEW_H 440.
			if (apdat_ != null && apdat_.ExistForm(apdat_.frmGame_))
			{
				VIEW_Y = apdat_.GetTopBarHeight();
			}
			VIEW_H = view_.GetGameHeight() - VIEW_Y;
			
			// Records the view size that this Init laid its lists out against.
			_oldViewW = VIEW_W;
			_oldViewH = VIEW_H;


			// Counts the other open forms whose id is 4, skipping this form itself; the game
			// form's offscreen is reset only when none of them is open.
			if (apdat_.frmGame_ != null && apdat_.save_ != null)
			{
				int num = 0;
				
				bool dailyThinkingDlg = false;
				if (formMan_ != null)
				{
					for (int i = 0; i < formMan_.GetFormsNum(); i++)
					{
						kairo.unity.form.FormBase formBase = formMan_.GetForm(i);
						if (formBase == this)
							continue ;
						
						if (formBase.GetId() == 4)
						{
							num++;
						}
					}
				}
				if (num == 0 && !dailyThinkingDlg)
				{
					// ゲーム画面のオン画はリロード
					apdat_.frmGame_.ResetOffscreen();
				}
			}


			
			// menus_ is cleared so that this screen's menu consists only of the four AddMenu calls
			// below, added in this order.
			if (type_ == 2)
			{
				menus_ = null;

				AddMenu(1, 1);
				AddMenu(2, 1);
				AddMenu(3, 1);
				AddMenu(5, 1);
				
			}
			else if (type_ == 4)
			{
								
			}
			else if (type_ == TYPE_SHOP_MENU)
			{
				// The shop menu refreshes AppData's chip-model and shop state before it is drawn.
				apdat_.UpdateChipModelNew();
				apdat_.UpdateZissekiShopNew();
			}
			else if (type_ == TYPE_INFO_MENU)
			{
				// The info menu refreshes the field state, then holds the resident list in ary1_
				// and the found-customer list in ary2_.
				apdat_.UpdateHatakeNew();
				ary1_ = apdat_.GetResidentList();
				ary2_ = apdat_.GetFindCustomerList();
			}
			else if
				(type_ == 50)
			{
				
			}
			else if
				(type_ == TYPE_RESIDENT_MENU)
			{
				
			}
			else if
				(type_ == TYPE_HUKUSOU_MENU)
			{
				
			}
			else if
				(type_ == 5)
			{
				// Manual page: a fixed 192x152 text box with 8 px line spacing, filled from
				// manualTexts_[page_], so page_ must index a valid text. Flush is called after
				// SetText, once the layout settings are complete.
				textLay_ = new TextLayout();
				textLay_.SetSize(192, 152);
				textLay_.SetLineSpace(8);
				if (kairo.common.cfg.Config.DEBUG)
				{
					textLay_.SetTextCheckSize( - 1);
				}
				textLay_.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
				textLay_.SetText(apdat_.manualTexts_[page_]);
				textLay_.Flush();

				// Event screens share this pattern: a 30-slot resEvents_ table, eventIds_ naming
				// the event resource, and SetEvent(0) starting the first one. This screen uses id
				// 14.
				resEvents_ = new ResourceManager[30];
				eventIds_ = new int[]{14};
				SetEvent(0);
			}
			else if
				(type_ == 6)
			{
				InitDialog(MyFormBase.LT("ゲームセーブ中"), "");
			}
			else if
				(type_ == 7)
			{
			}
			else if
				(type_ == 3 || type_ == TYPE_EVENT_ZENGAMEN)
			{
				// eventIds_ is not assigned here, so SetEvent(0) uses whatever ids the field
				// already holds. Seven placeholder Human(1, 100) objects are then created for the
				// screen to animate.
				resEvents_ = new ResourceManager[30];
				SetEvent(0);
				
				ary1_ = new java.util.Vector();
				for (int i = 0; i < 7; i++)
				{
					
					Human human = new Human(1, 100);
					ary1_.AddElement(human);
				}
			}
			else if
				(type_ == 63)
			{
				// Unlike type 2, menus_ is not cleared first, so these three entries are added to
				// whatever menus_ already holds.
				AddMenu(7, 1);
				AddMenu(8, 1);
				AddMenu(9, 1);
			}
			else if
				(type_ == 10)
			{
				InitBuild();
			}
			else if
				(type_ == TYPE_BUILD_GROUP_LIST)
			{



				// Building-summary list. Each of the three category vectors collects {modelId,
				// count} pairs for the buildings that are counted in the town.
				java.util.Vector[] categories = new java.util.Vector[3];
				for (int i = 0; i < categories.Length; i++)
				{
					categories[i] = new java.util.Vector();
				}
				
				Map town = apdat_.scene_.GetTownMap();
				// A building is skipped when its lot fails CheckLot, when its model type is 9, or
				// when the model lacks FLAG_COUNT.
				for (int i = 0; i < town.buildings_.Size(); i++)
				{
					Building building = town.buildings_.ElementAt(i);
					if (town.CheckLot(building.xi_, building.yi_) == false)
						continue ;


					if (building.GetModel().type_ == 9)
						continue ;

					if (building.GetModel().Check(ChipModel.FLAG_COUNT) == false)
					{
						continue ;
					}
					// A negative category is clamped to 0, and a category of 3 or more is dropped,
					// because only three vectors exist.
					int category = AppData.ClampMin(building.GetModel().category_, 0);
					
					
					if (category >= categories.Length)
						continue ;
					
					
					// Before comparing, the model is normalized: model 17 whose field data has
					// type 3 becomes model 266, any model of type 16 becomes model 78, and then
					// refId_ redirects to the model it refers to. For example, two model-17
					// buildings with type-3 field data merge into one entry {266, 2}.
					bool find = false;
					for (int j = 0; j < categories[category].Size(); j++)
					{
						int[] build = (int[]) categories[category].ElementAt(j);
						ChipModel model = building.GetModel();
						if (model.id_ == 17 && building.hatake_.data_ != null && building.hatake_.data_.type_ == 3)
						{
							model = apdat_.chipModels_[266];
						}
						if (model.type_ == 16)
						{
							model = apdat_.chipModels_[78];
						}
						if (model.refId_ != - 1)
						{
							model = apdat_.chipModels_[model.refId_];
						}
						if (build[0] == model.id_)
						{
							build[1]++;
							find = true;
							break;
						}
					}
					
					// The new entry is normalized in the same order as the search loop above, so
					// that later buildings of the same kind find and increment it.
					if (!find)
					{
						ChipModel model = building.GetModel();
						if (model.id_ == 17 && building.hatake_.data_ != null && building.hatake_.data_.type_ == 3)
						{
							model = apdat_.chipModels_[266];
						}
						if (model.type_ == 16)
						{
							model = apdat_.chipModels_[78];
						}
						if (model.refId_ != - 1)
						{
							model = apdat_.chipModels_[model.refId_];
						}
						categories[category].AddElement(new int[]{model.id_, 1});
					}
				}


				// Bubble sort of each category by chipModels_[id].sort_, ascending. The inner loop
				// runs from the end so that the smallest remaining value moves down to index i.
				// Swapping only when a value is strictly greater keeps entries with equal sort_ in
				// their original order.
				for (int k = 0; k < categories.Length; k++)
				{
					ary1 = categories[k];
					
					for (int i = 0; i < ary1.Size() - 1; i++)
					{
						
						for (int j = ary1.Size() - 1; j > i; j--)
						{
							

							// 前半分が値が大きかったら
							int[] beforehalf = (int[]) ary1.ElementAt(j - 1);
							int[] afterhalf = (int[]) ary1.ElementAt(j);
							
							
							if (apdat_.chipModels_[beforehalf[0]].sort_ > apdat_.chipModels_[afterhalf[0]].sort_)
							{
								// 入れ替える
								object swap = ary1.ElementAt(j);
								ary1.SetElementAt(ary1.ElementAt(j - 1), j);
								ary1.SetElementAt(swap, j - 1);
							}
							
						}
					}
				}
				
				// buildList_[category][i] stores {count, modelId}, which is the reverse of the
				// {modelId, count} order used while building the lists.
				buildList_ = new int[3][][];
				for (int k = 0; k < categories.Length; k++)
				{
					ary1 = categories[k];
					
					buildList_[k] = new int[ary1.Size()][];
					for (int i = 0; i < ary1.Size(); i++)
					{
						int[] build = (int[]) ary1.ElementAt(i);
						// For model ids 19, 17, 266 and 18, the building count is replaced by the
						// number of fields in hatakeList_ whose data type is 0, 1, 3 and 2
						// respectively; fields with no data are not counted.
						if (build[0] == 19)
						{
							// 数を計算
							int count = 0;
							for (int j = 0; j < town.hatakeList_.Size(); j++)
							{
								Hatake hatake = town.hatakeList_.ElementAt(j);
								if (hatake.data_ == null)
									continue ;
								if (hatake.data_.type_ != 0)
									continue ;
								count++;
							}
							build[1] = count;
						}
						if (build[0] == 17)
						{
							// 数を計算
							int count = 0;
							for (int j = 0; j < town.hatakeList_.Size(); j++)
							{
								Hatake hatake = town.hatakeList_.ElementAt(j);
								if (hatake.data_ == null)
									continue ;
								if (hatake.data_.type_ != 1)
									continue ;
								count++;
							}
							build[1] = count;
						}
						if (build[0] == 266)
						{
							// 数を計算
							int count = 0;
							for (int j = 0; j < town.hatakeList_.Size(); j++)
							{
								Hatake hatake = town.hatakeList_.ElementAt(j);
								if (hatake.data_ == null)
									continue ;
								if (hatake.data_.type_ != 3)
									continue ;
								count++;
							}
							build[1] = count;
						}
						if (build[0] == 18)
						{
							// 数を計算
							int count = 0;
							for (int j = 0; j < town.hatakeList_.Size(); j++)
							{
								Hatake hatake = town.hatakeList_.ElementAt(j);
								if (hatake.data_ == null)
									continue ;
								if (hatake.data_.type_ != 2)
									continue ;
								count++;
							}
							build[1] = count;
						}
						buildList_[k][i] = new int[]{build[1], build[0]};
					}
				}
				
				// Geometry for a tiled list: with VIEW_W 320 there are (320 - 19 + 8) / 103 = 3
				// columns, and with VIEW_H 440, listViewH_ is 363, which gives 363 / 70 = 5 rows.
				// Here 70 is the 66 px box plus 4 px spacing.
				buildCategory_ = 0;
				
				touchScroll_ = 0;
				
				listViewH_ = VIEW_H - 35 - 42;
				
				numElements_ = buildList_[buildCategory_].Length;
				numMaxElements_ = numElements_;
				numMaxViewW_ = ((VIEW_W - 4 - 4 - 9 - 2 + 8) / 103);
				numMaxViewH_ = listViewH_ / 70;
				
				listBoxHeight_ = 66;
				space_ = 4;
				
				// Both selections start at -1, so no index is chosen when the list first appears.
				select_ = - 1;
				select2_ = - 1;
			}
			else if
				(type_ == 11)
			{
				// Types 11, TYPE_NEW_HATAKE, TYPE_NEW_CUSTOMER and 16 share event resource 6 with
				// jingle 40; type 66 uses jingle 44 instead.
				resEvents_ = new ResourceManager[30];
				eventIds_ = new int[]{6};
				SetEvent(0);
				
				jingle_ = 40;
			}
			else if
				(type_ == TYPE_NEW_HATAKE)
			{
				resEvents_ = new ResourceManager[30];
				eventIds_ = new int[]{6};
				SetEvent(0);
				
				jingle_ = 40;
			}
			else if
				(type_ == TYPE_NEW_CUSTOMER)
			{
				resEvents_ = new ResourceManager[30];
				eventIds_ = new int[]{6};
				SetEvent(0);
				
				jingle_ = 40;
			}
			else if
				(type_ == 16)
			{
				resEvents_ = new ResourceManager[30];
				eventIds_ = new int[]{6};
				SetEvent(0);
				
				jingle_ = 40;

				// This screen also shows the first resident.
				human_ = apdat_.GetFirstResident();
			}
			else if
				(type_ == 66)
			{
				resEvents_ = new ResourceManager[30];
				eventIds_ = new int[]{6};
				SetEvent(0);
				
				jingle_ = 44;
			}
			else if
				(type_ == TYPE_TUUSAN_RAIJYOUSYASUU)
			{
				resEvents_ = new ResourceManager[30];
				eventIds_ = new int[]{6};
				SetEvent(0);
				
				jingle_ = 40;
				// Builds a visiting character from chara_ (which must be set) at the origin of the
				// current map. It queues a move command and then state 11, so the character moves
				// first and changes state afterwards, and it turns on flag bit 8192.
				human_ = new Human(1, chara_.id_);
				human_.ChangeState(0);
				human_.x_ = 0;
				human_.y_ = 0;
				human_.map_ = apdat_.scene_.GetCurrentMap();
				human_.AddCommandMove(120, 0, 0);
				human_.AddCommandState(11);
				human_.flag_ = BitUtil.On(human_.flag_, 8192);
				
				
				
				ary1_ = apdat_.GetResidentList();
			}
			else if
				(type_ == TYPE_MANZOKU_LEVEL_UP)
			{
				resEvents_ = new ResourceManager[30];
				eventIds_ = new int[]{6};
				SetEvent(0);
				
				jingle_ = 42;
				
				// ary2_ collects the characters that pass Check(8) and share chara_'s category.
				// Those with state 1 come first, and each group is sorted by sort_ ascending. A
				// state-1 character is inserted before the first non-state-1 entry or before the
				// first state-1 entry with a larger sort_. For example, [A(state 1, sort 5),
				// B(state 0, sort 2)] plus C(state 1, sort 7) gives [A, C, B].
				ary2_ = new java.util.Vector();
				CharaCategoryData category = chara_.GetCharaCategory();
				for (int i = 0; i < apdat_.characters_.Length; i++)
				{
					Character chara = apdat_.characters_[i];
					if (chara == null)
						continue ;
					if (!chara.Check(8))
						continue ;
					if (chara.category_ != category.id_)
						continue ;
					
					if (chara.state_ == 1)
					{
						bool find = false;
						for (int j = 0; j < ary2_.Size(); j++)
						{
							Character character2 = (Character) ary2_.ElementAt(j);
							if (character2.state_ == 1)
							{
								if (chara.sort_ < character2.sort_)
								{
									ary2_.InsertElementAt(chara, j);
									find = true;
									break;
								}
							}
							else
							{
								ary2_.InsertElementAt(chara, j);
								find = true;
								break;
							}
						}
						if (!find)
						{
							ary2_.AddElement(chara);
						}
					}
					else
					{
						// A character that is not in state 1 skips past every state-1 entry and
						// goes before the first later entry with a larger sort_, or at the end;
						// equal sort_ values keep their arrival order.
						bool find = false;
						for (int j = 0; j < ary2_.Size(); j++)
						{
							Character character2 = (Character) ary2_.ElementAt(j);
							if (character2.state_ == 1)
							{
								continue ;
							}
							
							if (chara.sort_ < character2.sort_)
							{
								ary2_.InsertElementAt(chara, j);
								find = true;
								break;
							}
						}
						if (!find)
						{
							ary2_.AddElement(chara);
						}
					}
				}
			}
			else if
				(type_ == 58)
			{
				
			}
			else if
				(type_ == TYPE_HATAKE_LEVEL_UP)
			{
				resEvents_ = new ResourceManager[30];
				eventIds_ = new int[]{6};
				SetEvent(0);
				
				jingle_ = 42;
				
				// Event 65 runs only the first time and receives hatakedata_.name_, so hatakedata_
				// must already be set for this screen.
				if (apdat_.CheckAlreadyEvent(65) == false)
					apdat_.ExecEvent(65, hatakedata_.name_, null);
			}
			else if
				(type_ == TYPE_JOB_RANKUP)
			{
				// The job rank-up screen uses event resource 5 and jingle 42; type 51 uses
				// resource 8 and sets no jingle.
				resEvents_ = new ResourceManager[30];
				eventIds_ = new int[]{5};
				SetEvent(0);
				
				jingle_ = 42;
			}
			else if
				(type_ == 51)
			{
				resEvents_ = new ResourceManager[30];
				eventIds_ = new int[]{8};
				SetEvent(0);
			}
			else if
				(type_ == TYPE_BUILD_INFO || type_ == TYPE_BUILD_INFO2 || type_ == TYPE_BUILD_CONFIRM)
			{
				// The model shown is the one on the map chip, unless the chip is part of a
				// structure building, in which case that building's model (fetched with true)
				// takes its place.
				if (mapchip_ != null)
				{
					chipModel_ = mapchip_.GetModel();
					if (mapchip_.GetStructBuilding() != null)
					{
						chipModel_ = mapchip_.GetStructBuilding().GetModel(true);
					}
				}

				// ary2_ merges the building's combinations_ by their first element and sums the
				// second. For example, [5,1], [7,2], [5,3] become [5,4], [7,2]. A first occurrence
				// is stored through AppData.ArrayCopy, and later matches add into that stored
				// entry.
				select2_ = -1;
				// リストを作る
				ary2_ = new java.util.Vector();
				
				if (mapchip_ != null)
				{
					Building building = mapchip_.GetBuilding();
					for (int i = 0; i < building.combinations_.Size(); i++)
					{
						int[] combination = building.combinations_.ElementAt(i);
						bool find = false;
						for (int j = 0; j < ary2_.Size(); j++)
						{
							int[] item = (int[]) ary2_.ElementAt(j);
							if (combination[0] == item[0])
							{
								item[1] += combination[1];
								find = true;
								break;
							}
						}
						if (!find)
						{
							int[] item = AppData.ArrayCopy(combination);
							ary2_.AddElement(item);
						}
					}
				}
				
				if (mapchip_ != null)
				{
					Building building = mapchip_.GetBuilding();
					
					// The product list is sized from building.syouhin_, not from ary2_: a 54 px
					// area with 12 px rows shows 4 rows in a single column.
					listViewH_ = 54;
					numElements_ = building.syouhin_.Size();
					numMaxElements_ = numElements_;
					numMaxViewW_ = 1;
					numMaxViewH_ = listViewH_ / 12;
					listBoxHeight_ = 12;
					space_ = 0;
				}
			}
			else if
				(type_ == 34 || type_ == 35)
			{
				// hatakedata_ is taken from the building when there is one. select_ becomes its
				// position in ary1_; IndexOf gives -1 when it is absent.
				if (mapchip_ != null && mapchip_.GetBuilding() != null)
				{
					hatakedata_ = mapchip_.GetBuilding().GetHatakeData();
				}
				
				if (hatakedata_ != null && ary1_ != null)
				{
					select_ = ary1_.IndexOf(hatakedata_);
				}
				
				// Type 35 also merges the field's combinations by id, in the same way as the
				// building-info screen, and shows 99 / 16 = 6 rows.
				if (type_ == 35)
				{
					// リストを作る
					ary2_ = new java.util.Vector();
					
					if (mapchip_ != null)
					{
						Building building = mapchip_.GetBuilding();
						java.util.Vector<int[]> combinations = building.hatake_.GetCombination();
						for (int i = 0; i < combinations.Size(); i++)
						{
							int[] combination = combinations.ElementAt(i);
							bool find = false;
							for (int j = 0; j < ary2_.Size(); j++)
							{
								int[] item = (int[]) ary2_.ElementAt(j);
								if (combination[0] == item[0])
								{
									item[1] += combination[1];
									find = true;
									break;
								}
							}
							if (!find)
							{
								int[] item = AppData.ArrayCopy(combination);
								ary2_.AddElement(item);
							}
						}
					}
					
					listViewH_ = 99;
					numElements_ = ary2_.Size();
					numMaxElements_ = numElements_;
					numMaxViewW_ = 1;
					numMaxViewH_ = listViewH_ / 16;
					listBoxHeight_ = 16;
					space_ = 0;
				}
			}
			else if
				(type_ == 14)
			{
				// With no applicants, this form pops itself, and the result of pushing a notice
				// dialog becomes Init's return value.
				if (apdat_.employHuman_.Size() == 0)
				{
					Pop();
					return Push(MakeDialog(MyFormBase.LT("応募がありませんでした。\n来週以降また募集してください。")));
				}

				ary1_ = new java.util.Vector();
				// list1_[i] is each applicant's contract cost. When flag 4194304 is off, the cost
				// is KORYOU_KEIYAKUKIN_BASE[rank] + sum * KORYOU_KEIYAKUKIN_ADD[rank] + tyunou *
				// 150, where sum is params 0 to 2 and tyunou is param 3. The salary also gets set:
				// with sum 30, tyunou 10 and jobRank_ 2 it is (100 + 40 / 2 * 20) * 2 = 1000. rank
				// is jobRank_ - 1, so jobRank_ must be at least 1.
				list1_ = new int[apdat_.employHuman_.Size()];
				for (int i = 0; i < apdat_.employHuman_.Size(); i++)
				{
					Human human = apdat_.employHuman_.ElementAt(i);
					int rank = human.jobRank_ - 1;
					int sum = 0;
					int tyunou = human.GetParam(3, true);
					for (int j = 0; j < 3; j++)
					{
						sum += human.GetParam(j, true);
					}
					if (BitUtil.Check(human.flag_, 4194304) == false)
					{
						list1_[i] = JobData.KORYOU_KEIYAKUKIN_BASE[rank] + sum * JobData.KORYOU_KEIYAKUKIN_ADD[rank] + tyunou * 150;
						human.salary_ = 100 + (sum + tyunou) / 2 * 20;
						human.salary_ *= human.jobRank_;
					}
					else
					{
						// When the flag is on, the existing salary is kept and the contract cost
						// is ten times that salary.
						list1_[i] = human.salary_ * 10;
					}
					ary1_.AddElement(human);
				}
				page_ = 0;
				
				if (ary1_.Size() == 0)
					return Pop();
				
				// Event 17 runs only the first time this screen opens.
				if (apdat_.CheckAlreadyEvent(17) == false)
					apdat_.ExecEvent(17, null, null);
			}
			else if
				(type_ == TYPE_RESIDENT_LIST)
			{
				// When human_ is in the resident list, it is selected and the list scrolls so that
				// it sits 5 rows below the top: index 3 gives scroll 0 after clamping, and index
				// 12 gives 7.
				ary1_ = apdat_.GetResidentList();
				if (human_ != null)
				{
					int index = ary1_.IndexOf(human_);
					if (index != - 1)
					{
						select_ = index;

						scrollValue_ = select_ - 5;
						if (scrollValue_ < 0)
						{
							scrollValue_ = 0;
						}
					}
				}

				// 24 px rows in one column; listViewH_ leaves 61 px above and 42 px below the
				// list.
				listViewH_ = VIEW_H - 61 - 42;
				numElements_ = ary1_.Size();
				numMaxElements_ = numElements_;
				numMaxViewW_ = 1;
				numMaxViewH_ = listViewH_ / 24;
				listBoxHeight_ = 24;
				space_ = 0;
				
				touchScroll_ = 0;
			}
			else if
				(type_ == 24)
			{
				// ary1_ holds the categories that have customers. page_ becomes the position of
				// category value1_ within that filtered list, not its raw index.
				ary1_ = new java.util.Vector();
				ary2_ = new java.util.Vector();
				
				for (int i = 0; i < apdat_.charaCategoryData_.Length; i++)
				{
					if (apdat_.charaCategoryData_[i] == null)
						continue ;
					if (apdat_.charaCategoryData_[i].GetCustomerNum() == 0)
						continue ;
					if (i == value1_)
					{
						page_ = ary1_.Size();
					}
					
					ary1_.AddElement(apdat_.charaCategoryData_[i]);
				}
				
				// ary2_ holds the found characters of category value1_, ordered the same way as on
				// the level-up screen: state 1 first, each group by ascending sort_.
				for (int i = 0; i < apdat_.characters_.Length; i++)
				{
					Character chara = apdat_.characters_[i];
					if (chara == null)
						continue ;
					if (!chara.Check(8))
						continue ;
					if (chara.category_ != value1_)
						continue ;
					
					if (chara.state_ == 1)
					{
						bool find = false;
						for (int j = 0; j < ary2_.Size(); j++)
						{
							Character character2 = (Character) ary2_.ElementAt(j);
							if (character2.state_ == 1)
							{
								if (chara.sort_ < character2.sort_)
								{
									ary2_.InsertElementAt(chara, j);
									find = true;
									break;
								}
							}
							else
							{
								ary2_.InsertElementAt(chara, j);
								find = true;
								break;
							}
						}
						if (!find)
						{
							ary2_.AddElement(chara);
						}
					}
					else
					{
						bool find = false;
						for (int j = 0; j < ary2_.Size(); j++)
						{
							Character character2 = (Character) ary2_.ElementAt(j);
							if (character2.state_ == 1)
							{
								continue ;
							}
							
							if (chara.sort_ < character2.sort_)
							{
								ary2_.InsertElementAt(chara, j);
								find = true;
								break;
							}
						}
						if (!find)
						{
							ary2_.AddElement(chara);
						}
					}
				}
				
				listViewH_ = 153;
				numElements_ = ary2_.Size();
				numMaxElements_ = numElements_;
				numMaxViewW_ = 1;
				numMaxViewH_ = listViewH_ / 16;
				listBoxHeight_ = 16;
				space_ = 0;
				
				touchScroll_ = 0;
				
				// When chara_ is given, the list scrolls to its row at 16 px per row. The scroll
				// is clamped so that it does not pass the end: with 20 rows, listViewH_ 153 and
				// index 15, -240 becomes -320 + 153 = -167. If chara_ is not found, index 0 is
				// used.
				if (chara_ != null)
				{
					value0_ = 1;

					int index = 0;
					for(int i=0;i<ary2_.Size();i++)
					{
						Character b = (Character) ary2_.ElementAt(i);
						if(b == chara_)
						{
							index = i;
							break;
						}
					}
					
					touchScroll_ = index * - 16;
					if (touchScroll_ < numElements_ * - 16 + listViewH_)
					{
						touchScroll_ = numElements_ * - 16 + listViewH_;
					}
				}
				
				// list1_ holds the found-customer data used on the hand-over screen.
				list1_ = apdat_.GetHikitsugiCustomerFind();
			}
			else if
				(type_ == TYPE_CHARA_CATEGORY_LIST)
			{
				// Categories with at least one customer, laid out in columns 208 px wide: VIEW_W
				// 320 gives (320 - 19) / 208 = 1 column, and VIEW_W 440 gives 2.
				ary1_ = new java.util.Vector();
				for (int i = 0; i < apdat_.charaCategoryData_.Length; i++)
				{
					if (apdat_.charaCategoryData_[i] == null)
						continue ;
					if (apdat_.charaCategoryData_[i].GetCustomerNum() == 0)
						continue ;
					ary1_.AddElement(apdat_.charaCategoryData_[i]);
				}

				listViewH_ = VIEW_H - 61 - 2 - 42;
				numElements_ = ary1_.Size();
				numMaxElements_ = numElements_;
				numMaxViewW_ = ((VIEW_W - 4 - 4 - 9 - 2) / 208);
				numMaxViewH_ = listViewH_ / 24;
				
				listBoxHeight_ = 24;
				space_ = 0;
				
				touchScroll_ = 0;
			}
			else if
				(type_ == TYPE_GET_ITEM)
			{
				
				// The item-received screen only sets jingle 44, and type 20 only sets jingle 40.
				jingle_ = 44;
			}
			else if
				(type_ == 20)
			{
				
				jingle_ = 40;
			}
			else if
				(type_ == TYPE_ITEM_SHOP)
			{
				// Shop stock is the purchasable items in state 1, inserted in ascending sort_
				// order; an item with equal sort_ goes after the ones already placed.
				ary1_ = new java.util.Vector();
				for (int i = 0; i < apdat_.itemData_.Length; i++)
				{
					if (apdat_.itemData_[i] == null)
						continue ;
					if (apdat_.itemData_[i].purchase_ == false)
						continue ;
					
					if (apdat_.itemData_[i].state_ != 1)
						continue ;
					
					bool found = false;
					for (int j = 0; j < ary1_.Size(); j++)
					{
						ItemData itemData = (ItemData) ary1_.ElementAt(j);
						if (apdat_.itemData_[i].sort_ < itemData.sort_)
						{
							
							ary1_.InsertElementAt(apdat_.itemData_[i], j);
							found = true;
							break;
						}
					}
					if (!found)
					{
						ary1_.AddElement(apdat_.itemData_[i]);
					}
				}

				listViewH_ = VIEW_H - 37 - 42 - 22;
				touchScroll_ = 0;
				numElements_ = ary1_.Size();
				numMaxElements_ = numElements_;
				numMaxViewW_ = 1;
				// The row divisor is the box height plus space_ (58 + 1 = 59). The same pairing
				// holds in other branches: 66 + 4 = 70, 74 + 2 = 76, 58 + 8 = 66, 34 - 1 = 33.
				numMaxViewH_ = listViewH_ / 59;
				listBoxHeight_ = 58;
				space_ = 1;
				
				select_ = - 1;
			}
			else if
				(type_ == 60)
			{
				// Type 60 builds its list in UpdateZissekiShopList.
				UpdateZissekiShopList();
			}
			else if

				(type_ == TYPE_AISYOU_LIST)
			{

				ary1_ = apdat_.GetFindAisyouList();

				listViewH_ = VIEW_H - 61 - 42;
				numElements_ = ary1_.Size();
				numMaxElements_ = numElements_;
				numMaxViewW_ = 1;
				numMaxViewH_ = listViewH_ / 24;
				listBoxHeight_ = 24;
				space_ = 0;
				
			}
			else if

				(type_ == TYPE_AISYOU_DETAIL_LIST)
			{
				
				// Detail rows are 92 px. The list starts scrolled to row value1_ and is clamped at
				// numElements_ * -92 - 2 + listViewH_ so that the last row stays at the bottom.
				ary1_ = apdat_.GetFindAisyouList();

				listViewH_ = VIEW_H - 37 - 42;
				numElements_ = ary1_.Size();
				numMaxElements_ = numElements_;
				numMaxViewW_ = 1;
				numMaxViewH_ = listViewH_ / 92;
				listBoxHeight_ = AISYOU_DETAIL_LIST_H;
				space_ = 2;
				
				touchScroll_ = value1_ * - 92;
				if (touchScroll_ < numElements_ * - 92 - 2 + listViewH_)
				{
					touchScroll_ = numElements_ * - 92 - 2 + listViewH_;
				}
				
			}
			else if
				(type_ == 26)
			{
				// Items with stock above zero, sorted by ascending sort_ and tiled in columns
				// ITEM_LIST_STEP_X wide.
				ary1_ = new java.util.Vector();
				for (int i = 0; i < apdat_.itemData_.Length; i++)
				{
					if (apdat_.itemData_[i] == null)
						continue ;
					if (apdat_.itemData_[i].GetStock() <= 0)
						continue ;
					
					bool found = false;
					for (int j = 0; j < ary1_.Size(); j++)
					{
						ItemData itemData = (ItemData) ary1_.ElementAt(j);
						if (apdat_.itemData_[i].sort_ < itemData.sort_)
						{
							
							ary1_.InsertElementAt(apdat_.itemData_[i], j);
							found = true;
							break;
						}
					}
					if (!found)
					{
						ary1_.AddElement(apdat_.itemData_[i]);
					}
				}
				
				listViewH_ = VIEW_H - 37 - 42;
				touchScroll_ = 0;
				numElements_ = ary1_.Size();
				numMaxElements_ = numElements_;
				numMaxViewW_ = ((VIEW_W - 4 - 4 - 9 - 2) / ITEM_LIST_STEP_X);
				numMaxViewH_ = listViewH_ / 76;
				
				listBoxHeight_ = 74;
				space_ = 2;
			
			}
			else if
				(type_ == TYPE_NEW_SOUBI)
			{
				
				resEvents_ = new ResourceManager[30];
				eventIds_ = new int[]{6};
				SetEvent(0);

				// Unlike most events here, event 146 runs every time this screen opens, and
				// value2_ is passed to it as its single argument.
				apdat_.ExecEvent(146, null, new int[]{value2_});
			
			}
			else if
				(type_ == 30)
			{
				
				// ary1_[0] is a combined list, and ary1_[c] is category c, for c from 1 to
				// CATEGORY_NAME.Length - 1. Records with state 0 or 3 are left out, as is any
				// record whose category is outside that range.
				ary1_ = new java.util.Vector();
				
				java.util.Vector<ZissekiData> ary0 = new java.util.Vector<ZissekiData>();
				ary1_.AddElement(ary0);
				
				for (int i = 1; i < ZissekiData.CATEGORY_NAME.Length; i++)
				{
					java.util.Vector<ZissekiData> ary = new java.util.Vector<ZissekiData>();
					ary1_.AddElement(ary);
					for (int j = 0; j < apdat_.zissekiData_.Length; j++)
					{
						if (apdat_.zissekiData_[j] == null)
							continue ;
						if (apdat_.zissekiData_[j].state_ == 0)
							continue ;
						if (apdat_.zissekiData_[j].state_ == 3)
							continue ;
						if (apdat_.zissekiData_[j].category_ != i)
							continue ;

						// State-2 records are inserted at index 0, so they come first, with later
						// ones ahead of earlier ones; all other records are appended. The initial
						// row count comes from the combined list.
						if (apdat_.zissekiData_[j].state_ == 2)
						{
							ary0.InsertElementAt(apdat_.zissekiData_[j], 0);
							ary.InsertElementAt(apdat_.zissekiData_[j], 0);
						}
						else
						{
							ary0.AddElement(apdat_.zissekiData_[j]);
							ary.AddElement(apdat_.zissekiData_[j]);
						}
					}
				}
				
				
				listViewH_ = VIEW_H - 67 - 42;
				numElements_ = ary0.Size();
				numMaxElements_ = numElements_;
				numMaxViewW_ = 1;
				numMaxViewH_ = listViewH_ / 33;
				
				listBoxHeight_ = 34;
				space_ = - 1;
			
}
			else if
				(type_ == TYPE_ZISSEKI_GET)
			{
				
				// Event resource 6 with jingle 45; the resident list is kept in ary1_.
				resEvents_ = new ResourceManager[30];
				eventIds_ = new int[]{6};
				SetEvent(0);
				
				jingle_ = 45;

				ary1_ = apdat_.GetResidentList();
				
			}
			else if
				(type_ == 32)
			{
				// Three pages of unlocked (state 1) field data, grouped by category_ 0, 1 and 2.
				apdat_.UpdateHatakeNew();
				
				ary1_ = new java.util.Vector();
				
				int[] types = new int[]{0, 1, 2};
				

				for (int i = 0; i < types.Length; i++)
				{
					java.util.Vector ary = new java.util.Vector();
					for (int j = 0; j < apdat_.hatakeData_.Length; j++)
					{
						if (apdat_.hatakeData_[j] == null)
							continue ;
						if (apdat_.hatakeData_[j].category_ != types[i])
							continue ;
						if (apdat_.hatakeData_[j].state_ != 1)
							continue ;
						
						// New entries come first, in array order; each is placed before the first
						// entry that is not new. Other entries skip past the new ones and are
						// placed before the first entry with a smaller sort_, so they end up in
						// descending sort_ order.
						bool found = false;
						for (int k = 0; k < ary.Size(); k++)
						{
							HatakeData data = (HatakeData) ary.ElementAt(k);
							if (apdat_.hatakeData_[j].new_ && !data.new_)
							{
								ary.InsertElementAt(apdat_.hatakeData_[j], k);
								found = true;
								break;
							}
							else if (data.new_)
								continue ;
							
							if (apdat_.hatakeData_[j].sort_ > data.sort_)
							{
								ary.InsertElementAt(apdat_.hatakeData_[j], k);
								found = true;
								break;
							}
						}
						if (!found)
						{
							ary.AddElement(apdat_.hatakeData_[j]);
						}
					}
					ary1_.AddElement(ary);
				}

				// A chip with model 17 opens page 1 and one with model 18 opens page 2; otherwise
				// page_ keeps its incoming value and must index one of the three pages.
				if (mapchip_ != null)
				{
					if (mapchip_.GetModel().id_ == 17)
					{
						page_ = 1;
					}
					
					if (mapchip_.GetModel().id_ == 18)
					{
						page_ = 2;
					}
				}
				
				java.util.Vector v = (java.util.Vector) ary1_.ElementAt(page_);
				
				listViewH_ = VIEW_H - 37 - 42;
				touchScroll_ = 0;
				numElements_ = v.Size();
				numMaxElements_ = numElements_;
				// Square 66 px tiles: VIEW_W 320 gives (320 - 19) / 66 = 4 columns.
				numMaxViewW_ = ((VIEW_W - 4 - 4 - 9 - 2) / 66);
				numMaxViewH_ = listViewH_ / 66;
				
				listBoxHeight_ = 58;
				space_ = 8;
				
				select_ = - 1;
			}			
			else if
				(type_ == 53)
			{
				
				apdat_.UpdateHatakeNew();
				
				
				ary1_ = new java.util.Vector();
				// Same construction as type 32, but there are four pages and they are grouped by
				// type_ in the order 0, 1, 3, 2 rather than by category.
				int[] types = new int[]{0, 1, 3, 2};
				
				for (int i = 0; i < types.Length; i++)
				{
					java.util.Vector ary = new java.util.Vector();
					for (int j = 0; j < apdat_.hatakeData_.Length; j++)
					{
						if (apdat_.hatakeData_[j] == null)
							continue ;
						if (apdat_.hatakeData_[j].type_ != types[i])
							continue ;
						if (apdat_.hatakeData_[j].state_ != 1)
							continue ;
						
						bool found = false;
						for (int k = 0; k < ary.Size(); k++)
						{
							HatakeData data = (HatakeData) ary.ElementAt(k);
							if (apdat_.hatakeData_[j].new_ && !data.new_)
							{
								ary.InsertElementAt(apdat_.hatakeData_[j], k);
								found = true;
								break;
							}
							else if (data.new_)
								continue ;
							
							if (apdat_.hatakeData_[j].sort_ > data.sort_)
							{
								ary.InsertElementAt(apdat_.hatakeData_[j], k);
								found = true;
								break;
							}
						}
						if (!found)
						{
							ary.AddElement(apdat_.hatakeData_[j]);
						}
					}
					ary1_.AddElement(ary);
				}
				
				if (mapchip_ != null)
				{
					if (mapchip_.GetModel().id_ == 17)
					{
						page_ = 1;
					}

					if (mapchip_.GetModel().id_ == 18)
					{
						page_ = 2;
					}
				}
				
				// カウントを更新
				if (type_ == 53)
				{
					// Every buildNum_ is zeroed before counting, so the counts reflect only the
					// current town: each building that passes CheckLot and has field data adds one
					// to that data's buildNum_.
					for (int i = 0; i < apdat_.hatakeData_.Length; i++)
					{
						if (apdat_.hatakeData_[i] == null)
							continue ;
						apdat_.hatakeData_[i].buildNum_ = 0;
					}
					
					
					Map map = apdat_.scene_.GetTownMap();
					for (int i = 0; i < map.buildings_.Size(); i++)
					{
						Building building = map.buildings_.ElementAt(i);
						if (map.CheckLot(building.xi_, building.yi_) == false)
							continue ;
						if (building.hatake_ == null)
							continue ;
						if (building.hatake_.data_ == null)
							continue ;
						building.hatake_.data_.buildNum_++;
					}
				}
				
				java.util.Vector v = (java.util.Vector) ary1_.ElementAt(page_);
				
				listViewH_ = VIEW_H - 67 - 42;
				touchScroll_ = 0;
				numElements_ = v.Size();
				numMaxElements_ = numElements_;
				numMaxViewW_ = ((VIEW_W - 4 - 4 - 9 - 2) / 66);
				numMaxViewH_ = listViewH_ / 66;
				
				listBoxHeight_ = 58;
				space_ = 8;

				select_ = - 1;
			}
			else if
				(type_ == 33)
			{
				
				// qlist1_ is a 2x2 table whose first column is set to -1. mapchip_ must be set,
				// because the residents around its building's field are read from it.
				qlist1_ = JTool.MakeArray<int[][]>(new int[]{2, 2});
				
				for (int i = 0; i < qlist1_.Length; i += 1)
				{
					qlist1_[i][0] = - 1;
				}
				
				ary1_ = mapchip_.GetBuilding().hatake_.GetAroundResident();
			}
			else if
				(type_ == 36)
			{
				
				// Event resource 7 with jingle 45. A one-time event follows based on the field
				// category: event 8 for category 0, and event 63 for category 1.
				resEvents_ = new ResourceManager[30];
				eventIds_ = new int[]{7};
				SetEvent(0);
				jingle_ = 45;

				HatakeData data = mapchip_.GetBuilding().GetHatakeData();
				if (data.category_ == 0)
				{
					if (apdat_.CheckAlreadyEvent(8) == false)
						apdat_.ExecEvent(8, null, null);

				}
				
				if (data.category_ == 1)
				{
					if (apdat_.CheckAlreadyEvent(63) == false)
						apdat_.ExecEvent(63, null, null);
				}
			}
			else if
				(type_ == 59 || type_ == 64)
			{
				
			}
			else if
				(type_ == 37)
			{
				// value1_ becomes 1 when item value0_ has stock, and 0 otherwise.
				value1_ = 0;
				if (apdat_.GetZaikoNum(value0_, true) > 0)
				{
					value1_ = 1;
				}
			}
			else if
				(type_ == TYPE_SOUBI_HENKOU)
			{
				
			}
			else if
				(type_ == TYPE_SOUBI_LIST)
			{
				// Unlocked equipment whose type_ matches page_, shown in 36 px rows.
				ary1_ = new java.util.Vector();
				for (int i = 0; i < apdat_.equipData_.Length; i++)
				{
					if (apdat_.equipData_[i] == null)
						continue ;
					if (apdat_.equipData_[i].state_ != 1)
						continue ;
					if (apdat_.equipData_[i].type_ != page_)
						continue ;

					
					ary1_.AddElement(apdat_.equipData_[i]);
				}


				listViewH_ = VIEW_H - 37 - 42;
				numElements_ = ary1_.Size();
				numMaxElements_ = numElements_;
				numMaxViewW_ = 1;
				numMaxViewH_ = listViewH_ / 36;
				listBoxHeight_ = 36;
				space_ = 0;
				
				
				touchScroll_ = 0;
			}
			else if
				(type_ == TYPE_SOUBI_KAIHATSU_CONFIRM)
			{
				// For each material pair {id, needed} whose stock covers the amount needed, that
				// amount is subtracted; a material that is short is left untouched.
				qlist1_ = JTool.MakeArray<int[][]>(new int[]{1, 2});
				for (int i = 0; i < qlist1_.Length; i += 1)
				{
					qlist1_[i][0] = - 1;
				}
				
				EquipData equipData = apdat_.equipData_[value1_];

				for (int i = 0; i < equipData.zairyou_.Length; i++)
				{
					int num = apdat_.GetZaikoNum(equipData.zairyou_[i][0], true);
					if (num >= equipData.zairyou_[i][1])
					{
						apdat_.SubZaiko(equipData.zairyou_[i][0], equipData.zairyou_[i][1], true);
					}
				}
			}
			else if
				(type_ == TYPE_SOUBI_KAIHATSU)
			{
				
				resEvents_ = new ResourceManager[30];
				eventIds_ = new int[]{4};
				SetEvent(0);

				// The static EquipData.sKansei fields are class-wide. This screen fills
				// sKanseiValue with the equipment's params 0 to 3 and gives each of the other four
				// static fields a new, empty array or vector.
				EquipData equipData = apdat_.equipData_[value1_];
				
				EquipData.sKanseiValue = new int[4];
				for (int i = 0; i < 4; i++)
				{
					EquipData.sKanseiValue[i] = equipData.GetParam(i);
				}
				
				EquipData.sKanseiEffValue = new int[4];
				EquipData.sKanseiEffFrame = new int[4];
				EquipData.sKanseiEffBonusData = new java.util.Vector<int[]>();


				EquipData.sKanseiEffZairyou = new java.util.Vector<int[]>();
				ary1_ = new java.util.Vector();
				// ary1_ lists the equipment's base materials, followed by every extra material
				// slot on human_ whose id is not -1. Each copied slot is then set to -1, -1, and
				// the development id is cleared.
				for (int i = 0; i < equipData.zairyou_.Length; i++)
				{
					int[] build = new int[2];
					build[0] = equipData.zairyou_[i][0];
					build[1] = equipData.zairyou_[i][1];
					ary1_.AddElement(build);
				}
				for (int i = 0; i < human_.soubi_zairyou_.Length; i++)
				{
					if (human_.soubi_zairyou_[i][0] == - 1)
						continue ;
					int[] build = new int[2];
					build[0] = human_.soubi_zairyou_[i][0];
					build[1] = human_.soubi_zairyou_[i][1];
					ary1_.AddElement(build);
					human_.soubi_zairyou_[i][0] = - 1; // クリア
					human_.soubi_zairyou_[i][1] = - 1;
				}
				
				human_.soubi_kaihtasu_id_ = - 1;

				if (apdat_.CheckAlreadyEvent(40) == false)
					apdat_.ExecEvent(40, null, null);
				
				// Event 40 runs only the first time; jingle 17 is specific to this screen.
				jingle_ = 17;
			}
			else if
				(type_ == 42)
			{
				// ary1_[0] is the item human_ has equipped in equip_'s slot type, and ary1_[1] is
				// the candidate equip_.
				ary1_ = new java.util.Vector();
				ary1_.AddElement(human_.equip_[equip_.equipData_.type_]);
				ary1_.AddElement(equip_);
			}
			else if
				(type_ == 12 || type_ == 52)
			{
				// A caller may pass ary1_ in advance. Only when it is null is the resident list
				// used, with page_ set to human_'s index in it (-1 when absent).
				if (ary1_ == null)
				{
					ary1_ = apdat_.GetResidentList();
					page_ = ary1_.IndexOf(human_);
				}
				
				// For type 12 with a home, the home's combinations are merged by id, as on the
				// building-info screen, and shown as 114 / 16 = 7 rows.
				if (type_ == 12 && human_.home_ != null)
				{
					// リストを作る
					Building chairman = human_.home_;
					ary2_ = new java.util.Vector();
					
					for (int i = 0; i < chairman.combinations_.Size(); i++)
					{
						int[] combination = chairman.combinations_.ElementAt(i);
						bool find = false;
						for (int j = 0; j < ary2_.Size(); j++)
						{
							int[] item = (int[]) ary2_.ElementAt(j);
							if (combination[0] == item[0])
							{
								item[1] += combination[1];
								find = true;
								break;
							}
						}
						if (!find)
						{
							int[] item = AppData.ArrayCopy(combination);
							ary2_.AddElement(item);
						}
					}
					
					listViewH_ = 114;
					numElements_ = ary2_.Size();
					numMaxElements_ = numElements_;
					numMaxViewW_ = 1;
					numMaxViewH_ = listViewH_ / 16;
					listBoxHeight_ = 16;
					space_ = 0;
				}
			}
			else if
				(type_ == 69)
			{
				
				// Pairs human_'s current home with the building on the selected chip, so both
				// human_ and mapchip_ must be set.
				ary1_ = new java.util.Vector();
				ary1_.AddElement(human_.home_);
				ary1_.AddElement(mapchip_.GetBuilding());
			}
			else if
				(type_ == 70)
			{
				// ary1_ keeps each human referenced by the itemKouka_ records once, skipping ids
				// that GetHuman does not resolve. The row count still uses the number of records,
				// not the number of distinct humans.
				ary1_ = new java.util.Vector();
				for (int i = 0; i < itemKouka_.records_.Size(); i++)
				{
					ItemKouka.ItemKoukaRecord record = itemKouka_.records_.ElementAt(i);
					Human human = apdat_.GetHuman(record.humanId_);
					if (human == null)
						continue ;
					if (ary1_.Contains(human))
						continue ;
					
					ary1_.AddElement(human);
				}
				
				ary2_ = new java.util.Vector();
				// Characters 300, 301 and 302 must exist in characters_, because they are added
				// without a null check.
				ary2_.AddElement(apdat_.characters_[300]);
				ary2_.AddElement(apdat_.characters_[301]);
				ary2_.AddElement(apdat_.characters_[302]);
				
				listViewH_ = 120;
				numElements_ = itemKouka_.records_.Size();
				numMaxElements_ = numElements_;
				numMaxViewW_ = 1;
				numMaxViewH_ = listViewH_ / 24;
				listBoxHeight_ = 24;
				space_ = 0;
				
				touchScroll_ = 0;
				
				resEvents_ = new ResourceManager[30];
				eventIds_ = new int[]{6};
				SetEvent(0);
				
				jingle_ = 40;
			}
			else if
				(type_ == TYPE_ITEM_KOUKA_KODOMO)
			{
				resEvents_ = new ResourceManager[30];
				eventIds_ = new int[]{6};
				SetEvent(0);
				jingle_ = 40;
			}
			else if
				(type_ == TYPE_NENMATSU_RANKING)
			{
				ary1_ = new java.util.Vector();
				for (int r = 0; r < apdat_.rankingData_.Length; r++)
				{
					if (apdat_.rankingData_[r] == null)
						continue ;
					ary1_.AddElement(apdat_.rankingData_[r]);
				}


				// The static ranking arrays are sized to the non-null rankings. Entry i starts at
				// frame i * 45 + 30 and its effect 15 frames later, so the first three start at
				// 30, 75 and 120, with effects at 45, 90 and 135.
				RankingData.sRanking = new int[ary1_.Size()];
				RankingData.sRankingStartFrame = new int[ary1_.Size()];
				RankingData.sRankingEffectFrame = new int[ary1_.Size()];
				
				for (int i = 0; i < ary1_.Size(); i++)
				{
					RankingData data = (RankingData) ary1_.ElementAt(i);
					RankingData.sRanking[i] = data.GetRanking();
					RankingData.sRankingStartFrame[i] = i * 45 + 30;
					RankingData.sRankingEffectFrame[i] = RankingData.sRankingStartFrame[i] + 15;
				}
				
				resEvents_ = new ResourceManager[30];
				eventIds_ = new int[]{10};
				SetEvent(0);
			}
			else if
				(type_ == TYPE_CONTEST_LIST)
			{
				ary1_ = new java.util.Vector();
				for (int i = 0; i < apdat_.contestData_.Length; i++)
				{
					if (apdat_.contestData_[i] == null)
						continue ;
					if (apdat_.contestData_[i].state_ == 0)
						continue ;
					if (apdat_.contestData_[i].state_ == 2)
						continue ;

					
					// The contest currently in progress, matched by reference, is moved to the
					// front. Every contest listed has its new_ flag cleared, whether or not it is
					// opened.
					if (apdat_.contest_ != null && ReferenceEquals(apdat_.contest_.data_, apdat_.contestData_[i]))
					{
						ary1_.InsertElementAt(apdat_.contestData_[i], 0);
					}
					else
					{
						ary1_.AddElement(apdat_.contestData_[i]);
					}
					apdat_.contestData_[i].new_ = false;
				}
				
				listViewH_ = VIEW_H - 61 - 42;
				numElements_ = ary1_.Size();
				numMaxElements_ = numElements_;
				numMaxViewW_ = 1;
				numMaxViewH_ = listViewH_ / 24;
				listBoxHeight_ = 24;
				space_ = 0;
				
				touchScroll_ = 0;
			}
			else if
				(type_ == TYPE_CONTEST_CONFIRM)
			{
				
			}
			else if
				(type_ == 67)
			{
				
			}
			else if
				(type_ == 86)
			{
				
			}
			else if
				(type_ == TYPE_CONTEST_RESULT)
			{
				resEvents_ = new ResourceManager[30];
				eventIds_ = new int[]{3};
				SetEvent(0);
				
				ContestData data = apdat_.contest_.data_;
				Human chara = apdat_.GetFirstResident();
				Human pl = new Human(0, chara.characterIndex_);
				pl.accessory_ = chara.accessory_;
				ary1_ = new java.util.Vector();
				ary1_.AddElement(pl);
				

				java.util.Vector v = apdat_.GetAllCustomerList();
				if (v.Size() == 0)
				{
					v.AddElement(apdat_.GetFirstResident().GetCharacter());
				}

				for (int i = 0; i < 3; i++)
				{
					int rnd = AppData.Random(v.Size());
					Character character = (Character) v.ElementAt(rnd);
					Human other = new Human(1, character.id_);
					other.map_ = apdat_.scene_.GetTownMap();
					ary1_.AddElement(other);
				}
				
				
				// The player stands at x 93 and the rivals at x 40, 146 and 199, all at y 169.
				int[][] pos = new int[][]{new int[]{93, 169}, new int[]{40, 169}, new int[]{146, 169}, new int[]{199, 169}};
				
				for (int i = 0; i < ary1_.Size(); i++)
				{
					Human human = (Human) ary1_.ElementAt(i);
					human.x_ = pos[i][0];
					human.y_ = pos[i][1];
				}
				
				
				
				
				// Rival i starts from 40 * num_ * (100 - 10 * i) / 100 and loses
				// AppData.Random(deltaP), where deltaP is 5 to 7 percent of that score but at
				// least 10. For num_ 10 and i 0 the base is 400; if sec is 6, deltaP is 24. A
				// score that ties the player's is lowered by one.
				java.util.Vector<JInteger> v2 = new java.util.Vector<JInteger>();
				for (int i = 0; i < 3; i++)
				{
					int apple = (100 - (i * 10));

					int num = 40 * data.num_ * apple / 100;

					int sec = 5 + AppData.Random(3);
					int deltaP = num * sec / 100;
					if (deltaP < 10)
					{
						deltaP = 10;
					}
					
					num -= AppData.Random(deltaP);
					
					if (apdat_.contest_.point_ == num)
						num--; // 同点の場合は一番合格者を上にする
					
					if (v2.Size() == 0)
					{
						v2.AddElement(new JInteger(num));
					}
					else
					{
						v2.InsertElementAt(new JInteger(num), AppData.Random(v2.Size()));
					}
				}
				
				// The player's score is inserted at index 0 afterwards, so list1_[i] lines up with
				// ary1_[i] and the player's score is list1_[0].
				v2.InsertElementAt(new JInteger(apdat_.contest_.point_), 0);
				
				
				
				list1_ = new int[ary1_.Size()];
				list2_ = new int[ary1_.Size()];
				
				for (int i = 0; i < list1_.Length; i++)
				{
					JInteger integer = v2.ElementAt(i);
					
					list1_[i] = integer.IntValue();
					list2_[i] = 100 + AppData.Random(899);
				}
				
				// value2_ becomes the index of the highest score. The comparison is strict, so a
				// tie keeps the lower index, and value2_ == 0 means the player won, which selects
				// the winning message below.
				value2_ = 0;
				for (int i = 0; i < list1_.Length; i++)
				{
					if (list1_[i] > list1_[value2_])
					{
						value2_ = i;
					}
				}
				
				// 吹き出しの内容
				int eventIndex = eventIds_[0];
				// Sprite 9 of frame 0 in the event's layer 5 supplies the speech balloon box;
				// layout[4] and layout[5] are used as its width and height.
				int[] layout = resEvents_[eventIndex].seb[5].GetSprite(0, 9);
				
				
				ary2_ = new java.util.Vector();
				TextLayout textLayout = new TextLayout();
				
				textLayout = new TextLayout();
				textLayout.SetSize(layout[4], layout[5]);
				textLayout.SetSpeed(300);
				textLayout.SetColor(Graphics.GetColorOfRGB(37, 35, 54));
				textLayout.SetLineSpace(2);
				textLayout.SetAnchor(34);
				String message = MyFormBase.LT("審査員の投票も終了し…\nいよいよ結果が発表される模様です!!");
				textLayout.SetText(message);
				ary2_.AddElement(textLayout);
				
				textLayout = new TextLayout();
				textLayout.SetSize(layout[4], layout[5]);
				textLayout.SetSpeed(300);
				textLayout.SetColor(Graphics.GetColorOfRGB(37, 35, 54));
				textLayout.SetLineSpace(2);
				textLayout.SetAnchor(34);
				// The second and third messages have their placeholder replaced with
				// save_.strs[0]. The third message is then chosen by whether the player won.
				message = kairo.unity.util.StringUtil.Replace(MyFormBase.LT("果たして<co=0,0,255><0></co>は\n優勝することができるでしょうか…"), apdat_.save_.strs[0]);
				textLayout.SetText(message);
				ary2_.AddElement(textLayout);

				textLayout = new TextLayout();
				textLayout.SetSize(layout[4], layout[5]);
				textLayout.SetSpeed(300);
				textLayout.SetColor(Graphics.GetColorOfRGB(37, 35, 54));
				textLayout.SetLineSpace(2);
				textLayout.SetAnchor(34);
				message = kairo.unity.util.StringUtil.Replace(MyFormBase.LT("残念ながら優勝を逃しました…\nまた挑戦してみましょう!!"), apdat_.save_.strs[0]);
				if (value2_ == 0)
				{
					message = kairo.unity.util.StringUtil.Replace(MyFormBase.LT("なんと!優勝することができました!!\nおめでとうございます!!"), apdat_.save_.strs[0]);
				}
				textLayout.SetText(message);
				ary2_.AddElement(textLayout);
				
				// Event 54 runs every time this result screen opens, not only the first time.
				apdat_.ExecEvent(54, null, null);
			}
			else if
				(type_ == 61)
			{
				ary1_ = new java.util.Vector();
				int top = 0;
				
				// chipModel_ itself is replaced by the model its refId_ refers to, so the field
				// stays redirected after this screen.
				if (chipModel_.refId_ != - 1)
				{
					chipModel_ = apdat_.chipModels_[chipModel_.refId_];
				}
				
				// The model's own product, if it has one, is added first. Each other product must
				// match through chip_: with chip_[0] 0 it must name this model's id, and with
				// chip_[0] 1 the model's cmbType_ must have bit chip_[1] set. A chip_[0] of -1
				// excludes the product.
				ChipModel v = chipModel_;
				if (v.syouhin_ != - 1)
				{
					ary1_.AddElement(apdat_.syouhinData_[v.syouhin_]);
				}
				
				
				for (int i = 0; i < apdat_.syouhinData_.Length; i++)
				{
					if (apdat_.syouhinData_[i] == null)
						continue ;
					SyouhinData syouhinData = apdat_.syouhinData_[i];
					if (syouhinData.chip_[0] == - 1)
						continue ;
					if (syouhinData.chip_[0] == 0 && syouhinData.chip_[1] != v.id_)
						continue ;
					else if (syouhinData.chip_[0] == 1 && !BitUtil.Check(v.cmbType_, 1 << syouhinData.chip_[1]))
						continue ;
					
					if (mapchip_ != null)
					{
						// リストにあり
						bool found = false;
						Building building = mapchip_.GetBuilding();
						for (int j = 0; j < building.syouhin_.Size(); j++)
						{
							int[] syouhin = building.syouhin_.ElementAt(j);
							SyouhinData syouhin2 = apdat_.syouhinData_[syouhin[0]];
							if (syouhinData == syouhin2)
							{
								// Products the building already sells are inserted at the front in
								// the order found, ahead of the model's own product, and every
								// other match is appended.
								ary1_.InsertElementAt(syouhinData, top++);
								found = true;
								break;
							}
						}
						if (found)
							continue ;
					}
					ary1_.AddElement(syouhinData);
				}

				listViewH_ = VIEW_H - 61 - 42;
				numElements_ = ary1_.Size();
				numMaxElements_ = numElements_;
				numMaxViewW_ = 1;
				numMaxViewH_ = listViewH_ / 24;
				listBoxHeight_ = 24;
				space_ = 0;
				select_ = - 1;
				touchScroll_ = 0;
			}
			else if
				(type_ == TYPE_HANBAI_SHISETSU_LIST)
			{
				// Models in state 1 whose cmbType_ includes the value 4. list1_[i] counts the
				// products available to each: one for the model's own product, plus every state-1
				// product that passes the same chip_ rules as type 61.
				ary1_ = new java.util.Vector();
				for (int i = 0; i < apdat_.chipModels_.Length; i++)
				{
					if (apdat_.chipModels_[i] == null)
						continue ;
					if (apdat_.chipModels_[i].state_ != 1)
						continue ;
					
					if (!BitUtil.Check(apdat_.chipModels_[i].cmbType_, 4))
						continue ;
					
					ary1_.AddElement(apdat_.chipModels_[i]);
				}
				
				list1_ = new int[ary1_.Size()];
				for (int i = 0; i < ary1_.Size(); i++)
				{
					ChipModel chip = (ChipModel) ary1_.ElementAt(i);
					if (chip.syouhin_ != - 1)
					{
						list1_[i] += 1;
					}
					
					for (int j = 0; j < apdat_.syouhinData_.Length; j++)
					{
						if (apdat_.syouhinData_[j] == null)
							continue ;
						if (apdat_.syouhinData_[j].state_ != 1)
							continue ;
						
						SyouhinData syouhinData = apdat_.syouhinData_[j];
						if (syouhinData.chip_[0] == - 1)
							continue ;
						if (syouhinData.chip_[0] == 0 && syouhinData.chip_[1] != chip.id_)
							continue ;
						else if (syouhinData.chip_[0] == 1 && !BitUtil.Check(chip.cmbType_, 1 << syouhinData.chip_[1]))
							continue ;
						
						list1_[i] += 1;
					}
				}
				
				

				touchScroll_ = 0;

				listViewH_ = VIEW_H - 35 - 42;
				numElements_ = ary1_.Size();
				numMaxElements_ = numElements_;
				numMaxViewW_ = ((VIEW_W - 4 - 4 - 9 - 2 + 8) / 103);
				numMaxViewH_ = listViewH_ / 70;
				listBoxHeight_ = 66;
				space_ = 4;
				select_ = - 1;
				select2_ = - 1;
			}
			else if
				(type_ == TYPE_CORNER_LIST_SEASON)
			{
				// Every entry of the town's cornerList_ is listed in two columns of 85 px boxes.
				ary1_ = new java.util.Vector();
				Map map = apdat_.scene_.GetTownMap();
				for (int i = 0; i < map.cornerList_.Length; i++)
				{
					ary1_.AddElement(map.cornerList_[i]);
				}
				
				listViewH_ = VIEW_H - 37 - 42;
				numElements_ = ary1_.Size();
				numMaxElements_ = numElements_;
				numMaxViewW_ = 2;
				numMaxViewH_ = listViewH_ / 86;
				listBoxHeight_ = 85;
				space_ = 1;
				
				touchScroll_ = 0;
			}
			else if
				(type_ == TYPE_CORNER_LIST)
			{
				ary1_ = new java.util.Vector();
				for (int i = 0; i < apdat_.cornerData_.Length; i++)
				{
					if (apdat_.cornerData_[i] == null)
						continue ;
					ary1_.AddElement(apdat_.cornerData_[i]);
				}
				
				listViewH_ = VIEW_H - 37 - 42;
				numElements_ = ary1_.Size();
				numMaxElements_ = numElements_;
				numMaxViewW_ = 1;
				numMaxViewH_ = listViewH_ / 64;
				listBoxHeight_ = 63;
				space_ = 1;
				
				touchScroll_ = 0;
			}
			else if
				(type_ == 74)
			{
				
				resEvents_ = new ResourceManager[30];
				eventIds_ = new int[]{9};
				SetEvent(0);
				
				// Candidates are humans of type 2 whose character passes Check(32). With no
				// candidates, 20 new humans are made from the oyako_ of random characters in the
				// range 300 to 311.
				java.util.Vector<Human> candidates = new java.util.Vector<Human>();
				for (int i = 0; i < apdat_.humans_.Size(); i++)
				{
					Human human = apdat_.humans_.ElementAt(i);
					if (human.type_ != 2)
						continue ;
					Character chara = human.GetCharacter();
					if (!chara.Check(32))
						continue ;
					
					candidates.AddElement(human);
				}
				
				ary1_ = new java.util.Vector();

				if (candidates.Size() == 0)
				{
					for (int i = 0; i < 20; i++)
					{
						int rnd = apdat_.characters_[300 + AppData.Random(12)].oyako_;
						
						Human human = new Human(2, rnd);
						ary1_.AddElement(human);
					}
				}
				else
				{
					// Otherwise, up to 20 candidates are copied starting at a random index and
					// wrapping around: with 5 candidates and start 3, the order is 3, 4, 0, 1, 2.
					int index = AppData.Random(candidates.Size());
					
					for (int i = 0; i < 20; i++)
					{
						if (candidates.Size() <= i)
							break;
						int newindex = (i + index) % candidates.Size();
						
						Human h = candidates.ElementAt(newindex);
						
						Human human = new Human(2, h.characterIndex_);
						ary1_.AddElement(human);
					}
				}
				
				
				
				// value0_ selects the visitor category. number is the total of young animals over
				// all fields, raised to at least 1.
				CharaCategoryData ccd = apdat_.charaCategoryData_[value0_];
				
				Map town = apdat_.scene_.GetTownMap();
				int number = 0;
				for (int i = 0; i < town.hatakeList_.Size(); i++)
				{
					Hatake hatake = town.hatakeList_.ElementAt(i);
					number += hatake.GetAnimalNumKodomo();
				}
				if (number < 1)
				{
					number = 1;
				}
				
				// With number 8: poffos = 10 + Random(10) + 6 + Random(3), which is 16 when both
				// random values are 0. Then num is 32 + Random(20) and pay is 320.
				int poffos = 10 + AppData.Random(10) + number * 3 / 4 + AppData.Random(number / 3 + 1);
				int num = poffos * 2 + AppData.Random(20);
				int pay = poffos * 20;
				
				ary3_ = new java.util.Vector();
				ary4_ = new java.util.Vector();
				
				// 33 visitors of category ccd.id_ are created, falling back to the first
				// resident's character when that category has no customers. Each has a random
				// start frame within body animation 160.
				list1_ = new int[33];
				
				java.util.Vector<Character>[] ary2 = apdat_.GetAllCustomerList2();
				for (int i = 0; i < list1_.Length; i++)
				{
					Character character = null;
					if (ary2[ccd.id_].Size() > 0)
					{
						int rnd = AppData.Random(ary2[ccd.id_].Size());
						character = ary2[ccd.id_].ElementAt(rnd);
					}
					else
					{
						character = apdat_.GetFirstResident().GetCharacter();
					}
					Human human = new Human(1, character.id_);
					ary3_.AddElement(human);
					list1_[i] = AppData.Random(apdat_.resBody_.seb[160].GetMaxFrame());
					
					
					
					if (i % 2 == 0)
					{
						for (int j = 0; j < 1; j++)
						{
							// For even i, the offset is the number of frames until that visitor's
							// animation reaches frame 40, taken modulo the animation length: with
							// length 60 and start 50 it is (40 - 50 + 60) % 60 = 50. The inner
							// loop runs once, so j adds nothing.
							int offset = (40 - list1_[i] + apdat_.resBody_.seb[160].GetMaxFrame()) % apdat_.resBody_.seb[160].GetMaxFrame();
							offset += j * apdat_.resBody_.seb[160].GetMaxFrame();
							ary4_.AddElement(new int[]{0, offset, i});
						}
					}
				}
				
				
				
				ary2_ = new java.util.Vector();
				String str2 = kairo.unity.util.StringUtil.Replace(MyFormBase.LT("動物の子供たち<co=25,85,255><0>匹</co>による\n合唱発表会を開いたところ"), JString.ValueOf(number));
				ary2_.AddElement(str2);
				// Both placeholders are filled from one tab-separated string: <0> gets the visitor
				// count and <1> the category name.
				str2 = kairo.unity.util.StringUtil.Replace(MyFormBase.LT("<co=25,85,255><0></co>人の<co=25,85,255><1></co>が来場されました!!"), "" + (poffos) + "\t" + ccd.name_);
				ary2_.AddElement(str2);
				str2 = kairo.unity.util.StringUtil.Replace(MyFormBase.LT("記念写真を<co=25,85,255><0>枚</co>撮影されて"), JString.ValueOf(num));
				ary2_.AddElement(str2);
				ary2_.AddElement(MyFormBase.LT("ご満足いただけたようです!!"));
				
				
				
				// These fields hand the computed pay, photo count, animal count and visitor count
				// to the rest of the form; frame5_ is 10 plus AppData.Random(40).
				value1_ = pay;
				
				value2_ = num;
				
				value3_ = number;
				
				value4_ = poffos;
				
				frame5_ = 10 + AppData.Random(40);
			}
			else if
				(type_ == TYPE_TAIKAI_LIST)
			{
				// Unlocked (state 1) tournaments in two columns; a 53 px step is the 51 px box
				// plus 2 px spacing.
				ary1_ = new java.util.Vector();
				for (int i = 0; i < apdat_.taikaiData_.Length; i++)
				{
					if (apdat_.taikaiData_[i] == null)
						continue ;
					if (apdat_.taikaiData_[i].state_ != 1)
						continue ;
					
					ary1_.AddElement(apdat_.taikaiData_[i]);
				}
				
				touchScroll_ = 0;
				listViewH_ = VIEW_H - 35 - 42;
				numElements_ = ary1_.Size();
				numMaxElements_ = numElements_;
				numMaxViewW_ = 2;
				numMaxViewH_ = listViewH_ / 53;
				listBoxHeight_ = 51;
				space_ = 2;
				select_ = - 1;
				select2_ = - 1;
			}
			else if
				(type_ == 76)
			{
				
			}
			else if
				(type_ == TYPE_BOUSHI_SENTAKU)
			{
				// Unlocked hats; hat value0_, if unlocked, is placed first. Five columns of 32 px
				// boxes, with 140 / 36 = 3 rows visible.
				ary1_ = new java.util.Vector();
				for (int i = 0; i < apdat_.boushiData_.Length; i++)
				{
					if (apdat_.boushiData_[i] == null)
						continue ;
					if (apdat_.boushiData_[i].state_ != 1)
						continue ;
					
					if (i == value0_)
					{
						ary1_.InsertElementAt(apdat_.boushiData_[i], 0);
					}
					else
					{
						ary1_.AddElement(apdat_.boushiData_[i]);
					}
				}
				
				listViewH_ = 140;
				numElements_ = ary1_.Size();
				numMaxElements_ = numElements_;
				numMaxViewW_ = 5;
				numMaxViewH_ = listViewH_ / 36;
				listBoxHeight_ = 32;
				space_ = 4;
			}
			else if
				(type_ == 80)
			{
				// Only categories with gender_ below 2 are offered.
				ary1_ = new java.util.Vector();
				for (int i = 0; i < apdat_.charaCategoryData_.Length; i++)
				{
					if (apdat_.charaCategoryData_[i] == null)
						continue ;
					if (apdat_.charaCategoryData_[i].gender_ < 2)
					{
						ary1_.AddElement(apdat_.charaCategoryData_[i]);
					}
				}
			}
			else if
				(type_ == TYPE_HUKUSOU_SENTAKU1)
			{
				ary1_ = new java.util.Vector();
				for (int i = 0; i < apdat_.charaCategoryData_.Length; i++)
				{
					if (apdat_.charaCategoryData_[i] == null)
						continue ;
					if (apdat_.charaCategoryData_[i].gender_ < 2)
					{
						ary1_.AddElement(apdat_.charaCategoryData_[i]);
					}
				}
				
				// list1_[i] counts the employed characters in the i-th listed category; the
				// employed list is fetched again for each category.
				list1_ = new int[ary1_.Size()];
				for (int i = 0; i < ary1_.Size(); i++)
				{
					CharaCategoryData category = (CharaCategoryData) ary1_.ElementAt(i);
					java.util.Vector<Character> employs = apdat_.GetEmployCharacterList();
					for (int j = 0; j < employs.Size(); j++)
					{
						Character chara = employs.ElementAt(j);
						if (chara.category_ != category.id_)
							continue ;
						list1_[i]++;
					}
				}
			}
			else if
				(type_ == TYPE_HUKUSOU_SENTAKU2)
			{
				// Employed characters of category value1_; the one whose id_ equals value1_, if
				// any, goes first.
				java.util.Vector<Character> employs = apdat_.GetEmployCharacterList();
				ary1_ = new java.util.Vector();
				for (int i = 0; i < employs.Size(); i++)
				{
					Character chara = employs.ElementAt(i);
					if (chara.category_ != value1_)
						continue ;
					
					if (chara.id_ == value1_)
					{
						ary1_.InsertElementAt(chara, 0);
					}
					else
					{
						ary1_.AddElement(chara);
					}
				}
				
				listViewH_ = 140;
				numElements_ = ary1_.Size();
				numMaxElements_ = numElements_;
				numMaxViewW_ = 5;
				numMaxViewH_ = listViewH_ / 36;
				listBoxHeight_ = 32;
				space_ = 4;
			}
			else if
				(type_ == TYPE_BUILD_GROUP_HATAKE_LIST)
			{
				// ary1_[0] is the "all" list and ary1_[season + 1] holds seasons 0 to 3. For
				// models 17 and 266, fields with data type 1 and 3 respectively are listed, and
				// empty fields join "all" during the season-0 pass only. For any other model,
				// fields whose first building uses chipModel_ are listed. The Contains checks stop
				// repeated season passes from adding duplicates.
				Map map = apdat_.scene_.GetTownMap();
				ary1_ = new java.util.Vector();
				java.util.Vector all = new java.util.Vector();
				ary1_.AddElement(all);
				
				for (int season = 0; season < 4; season++)
				{
					java.util.Vector list = new java.util.Vector();
					ary1_.AddElement(list);
					for (int i = 0; i < map.hatakeList_.Size(); i++)
					{
						Hatake hatake = map.hatakeList_.ElementAt(i);
						Building building = hatake.buildings_.FirstElement();
						if (chipModel_.id_ == 17)
						{
							if (hatake.data_ != null && hatake.data_.type_ == 1)
							{
								if (!all.Contains(hatake))
								{
									all.AddElement(hatake);
								}
								if (hatake.data_.season_ == season)
								{
									list.AddElement(hatake);
								}
							}
							if (season == 0 && hatake.data_ == null && !all.Contains(hatake))
							{
								all.AddElement(hatake);
							}
						}
						else if (chipModel_.id_ == 266)
						{
							if (hatake.data_ != null && hatake.data_.type_ == 3)
							{
								if (!all.Contains(hatake))
								{
									all.AddElement(hatake);
								}
								if (hatake.data_.season_ == season)
								{
									list.AddElement(hatake);
								}
							}
							if (season == 0 && hatake.data_ == null && !all.Contains(hatake))
							{
								all.AddElement(hatake);
							}
						}
						else if (chipModel_ == building.GetModel())
						{
							if (season == 0 && !all.Contains(hatake))
							{
								all.AddElement(hatake);
							}
							if (hatake.data_ != null && hatake.data_.season_ == season)
							{
								list.AddElement(hatake);
							}
						}
					}
				}
				
				// Each list is sorted by the total of params 0 to 3, descending. A field counts as
				// 0 when its data is not type 2 and its state is not 5, or when its first building
				// has michiganai_ set. After a swap, hatake1 is updated to the field now at j:
				// [10, 30, 20] becomes [30, 10, 20] and then [30, 20, 10].
				for (int i = 0; i < ary1_.Size(); i++)
				{
					java.util.Vector list = (java.util.Vector) ary1_.ElementAt(i);
					for (int j = 0; j < list.Size(); j++)
					{
						Hatake hatake1 = (Hatake) list.ElementAt(j);
						for (int k = j + 1; k < list.Size(); k++)
						{
							Hatake hatake2 = (Hatake) list.ElementAt(k);
							int param1 = hatake1.GetParam(0, true) + hatake1.GetParam(1, true) + hatake1.GetParam(2, true) + hatake1.GetParam(3, true);
							int param2 = hatake2.GetParam(0, true) + hatake2.GetParam(1, true) + hatake2.GetParam(2, true) + hatake2.GetParam(3, true);
							if (hatake1.data_ != null && hatake1.data_.type_ != 2 && hatake1.state_ != 5)
							{
								param1 = 0;
							}
							if (hatake2.data_ != null && hatake2.data_.type_ != 2 && hatake2.state_ != 5)
							{
								param2 = 0;
							}
							Building building1 = hatake1.buildings_.FirstElement();
							Building building2 = hatake2.buildings_.FirstElement();
							if (building1.michiganai_)
							{
								param1 = 0;
							}
							if (building2.michiganai_)
							{
								param2 = 0;
							}
							if (param2 > param1)
							{
								list.Set(hatake2, j);
								list.Set(hatake1, k);
								hatake1 = hatake2;
							}
						}
					}
				}
				
				// page_ selects the list shown first: 0 is all fields, and 1 to 4 are the seasons.
				java.util.Vector v = (java.util.Vector) ary1_.ElementAt(page_);
				listViewH_ = VIEW_H - BUILD_GROUP_HATAKE_LIST_TOP - 42;
				numElements_ = v.Size();
				numMaxElements_ = numElements_;
				numMaxViewW_ = 1;
				numMaxViewH_ = listViewH_ / 24;
				listBoxHeight_ = 24;
				space_ = 0;
				
				touchScroll_ = 0;
			}
			else if
				(type_ == TYPE_BUILD_GROUP_BUILDING_LIST)
			{
				Map map = apdat_.scene_.GetTownMap();
				ary1_ = new java.util.Vector();
				// Buildings on valid lots whose model is the same object as chipModel_.
				for (int i = 0; i < map.buildings_.Size(); i++)
				{
					Building building = map.buildings_.ElementAt(i);
					if (map.CheckLot(building.xi_, building.yi_) == false)
						continue ;
					if (chipModel_ == building.GetModel())
					{
						ary1_.AddElement(building);
					}
				}
				
				listViewH_ = VIEW_H - 61 - 42;
				numElements_ = ary1_.Size();
				numMaxElements_ = numElements_;
				numMaxViewW_ = 1;
				numMaxViewH_ = listViewH_ / 24;
				listBoxHeight_ = 24;
				space_ = 0;
				
				touchScroll_ = 0;
			}
			else if
				(type_ == 85)
			{
				// Takes the first employed character of gender 0 and the first of gender 1 among
				// those whose category bunrui_ is 1. Both must exist, and at least one hat must
				// pass Check(1). The example human uses the gender-0 character and the first such
				// hat.
				ary1_ = apdat_.GetEmployCharacterList();
				Character charaGender0 = null;
				Character charaGender1 = null;
				for (int i = 0; i < ary1_.Size(); i++)
				{
					Character chara = (Character) ary1_.ElementAt(i);
					CharaCategoryData category = chara.GetCharaCategory();
					if (category.bunrui_ != 1)
						continue ;
					if (chara.gender_ == 0 && charaGender0 == null)
					{
						charaGender0 = chara;
					}
					if (chara.gender_ == 1 && charaGender1 == null)
					{
						charaGender1 = chara;
					}
				}
				
				ary2_ = new java.util.Vector();
				for (int i = 0; i < apdat_.boushiData_.Length; i++)
				{
					if (apdat_.boushiData_[i] == null)
						continue ;
					if (!apdat_.boushiData_[i].Check(1))
						continue ;
					ary2_.AddElement(apdat_.boushiData_[i]);
				}
				
				BoushiData boushi = (BoushiData) ary2_.FirstElement();
				human_ = new Human(0, charaGender0.id_);
				human_.name_ = MyFormBase.LT("野山かける");
				human_.accessory_ = boushi.id_;
				
				// Each character is removed and reinserted at index 0, gender 1 first and then
				// gender 0, so the list starts with the gender-0 character followed by the
				// gender-1 one. The list returned by GetEmployCharacterList is changed in place.
				ary1_.RemoveElement(charaGender1);
				ary1_.InsertElementAt(charaGender1, 0);
				ary1_.RemoveElement(charaGender0);
				ary1_.InsertElementAt(charaGender0, 0);
				
				value0_ = 0;
				value1_ = 0;
				value2_ = 1;
				text2_ = MyFormBase.LT("すこやか牧場");
			}
			else if
				(type_ == TYPE_CLEARPOINT)
			{
				// qlist1_ rows hold {total, completed, points} for achievements (state 2 or 3, 3
				// points each), contests (state 2, 5 each) and tournaments not flagged 4 (state 2,
				// 7 each).
				qlist1_ = JTool.MakeArray<int[][]>(new int[]{3, 3});
				int total = 0;
				int complete = 0;
				for (int i = 0; i < apdat_.zissekiData_.Length; i++)
				{
					if (apdat_.zissekiData_[i] == null)
						continue ;
					if (apdat_.zissekiData_[i].state_ == 2 || apdat_.zissekiData_[i].state_ == 3)
					{
						complete++;
					}
					total++;
				}
				qlist1_[0][0] = total;
				qlist1_[0][1] = complete;
				qlist1_[0][2] = complete * 3;
				
				total = 0;
				complete = 0;
				for (int i = 0; i < apdat_.contestData_.Length; i++)
				{
					if (apdat_.contestData_[i] == null)
						continue ;
					if (apdat_.contestData_[i].state_ == 2)
					{
						complete++;
					}
					total++;
				}
				qlist1_[1][0] = total;
				qlist1_[1][1] = complete;
				qlist1_[1][2] = complete * 5;
				
				total = 0;
				complete = 0;
				for (int i = 0; i < apdat_.taikaiData_.Length; i++)
				{
					if (apdat_.taikaiData_[i] == null)
						continue ;
					if (apdat_.taikaiData_[i].Check(4))
						continue ;
					if (apdat_.taikaiData_[i].state_ == 2)
					{
						complete++;
					}
					total++;
				}
				qlist1_[2][0] = total;
				qlist1_[2][1] = complete;
				qlist1_[2][2] = complete * 7;
				
				int point = 0;
				for (int i = 0; i < qlist1_.Length; i++)
				{
					point += qlist1_[i][2];
				}
				
				resEvents_ = new ResourceManager[30];
				eventIds_ = new int[]{14};
				SetEvent(0);
				
				apdat_.PlayBgm(27);
				
				// The point total picks value1_: for example, 100 achievements (300) plus 20
				// contests (100) plus 50 tournaments (350) give 750, which is value1_ 4. 2000 or
				// more gives 7, and anything below 750 keeps 3.
				value1_ = 3;
				if (point >= 2000)
				{
					value1_ = 7;
				}
				else if (point >= 1500)
				{
					value1_ = 6;
				}
				else if (point >= 1000)
				{
					value1_ = 5;
				}
				else if (point >= 750)
				{
					value1_ = 4;
				}
			}
			else if
				(type_ == TYPE_HIKITSUGI)
			{
				// list1_ holds a weight for each hand-over row and list2_ starts at zero with the
				// same length. When sysSave_.bins[8] has data, two rows are appended and both
				// arrays are replaced with 11-entry versions, whose sixth weight is 150 instead of
				// 300. ary1_, list1_ and list2_ must stay the same length.
				value0_ = (int) apdat_.GetHighScore();
				
				list1_ = new int[]{300, 300, 300, 300, 300, 300, 150, 75, 25};
				
				list2_ = new int[9];
				
				ary1_ = new java.util.Vector();
				
				ary1_.AddElement(MyFormBase.LT("花や動物のレベル"));
				ary1_.AddElement(MyFormBase.LT("スタッフの能力"));
				ary1_.AddElement(MyFormBase.LT("施設の数"));
				ary1_.AddElement(MyFormBase.LT("お客の満足レベル"));
				ary1_.AddElement(MyFormBase.LT("アイテムの数"));
				ary1_.AddElement(MyFormBase.LT("装備の発見、熟練度"));
				ary1_.AddElement(MyFormBase.LT("お金"));
				ary1_.AddElement(MyFormBase.LT("お客さんの発見条件"));
				ary1_.AddElement(MyFormBase.LT("スポット辞典"));
				if (apdat_.sysSave_.bins[8].Length > 0)
				{
					ary1_.AddElement(MyFormBase.LT("コンテストクリア"));
					ary1_.AddElement(MyFormBase.LT("大会クリア"));

					list1_ = new int[]{300, 300, 300, 300, 300, 150, 150, 75, 25, 150, 150};
					list2_ = new int[11];
				}
				
				listViewH_ = VIEW_H - 61 - 42;
				numElements_ = ary1_.Size();
				numMaxElements_ = numElements_;
				numMaxViewW_ = 1;
				numMaxViewH_ = listViewH_ / 24;
				listBoxHeight_ = 24;
				space_ = 0;
				
				touchScroll_ = 0;
			}
			else if
				(type_ == TYPE_LOBI)
			{
				
				
			}
			
			// Every branch that did not already return reaches this point, including types that
			// need no setup.
			return true;
		}
	}
}
