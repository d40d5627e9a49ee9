/*
 * Collects town statistics for the shared AppData object: it totals and counts buildings and
 * hatake on the town or current map, formats elapsed seconds as text, and keeps the sales,
 * customer and harvest counters held in save_.lngs and the monthly arrays. Many whole-map counts
 * store their result in _tmp_ fields, where int.MinValue means "not computed yet". The Around*
 * scans read a rectangle from GetAroundRect and walk it row by row through map.mapchips_[y][x].
 * They share static scratch vectors that each scan clears on entry, so one scan must finish before
 * another starts.
 */
using System;
using UnityEngine;
using kairo.unity.ui;
using kairo.unity.util;
using game;
using kairo;
using data;
using main;
using java.util;

namespace main
{
	public partial class AppData : SaveRecorder
	{
		/// <summary>
		/// Sums GetPrice over the buildings that sit on a lot according to CheckLot and whose model
		/// has FLAG_BUILDING. Buildings that fail either test add nothing, so an empty map gives 0.
		/// </summary>
		public int GetTotalBuildingCost()
		{
			int num = 0;
			Map towMap = this.scene_.GetTownMap();
			for (int i = 0; i < towMap.buildings_.Size(); i++)
			{
				Building building = towMap.buildings_.ElementAt(i);
				if (towMap.CheckLot(building.xi_, building.yi_))
				{
					ChipModel model = building.GetModel();
					if (model.Check(ChipModel.FLAG_BUILDING))
					{
						num += model.GetPrice();
					}
				}
			}
			return num;
		}

		/// <summary>
		/// Builds a new vector on each call, holding the customers_ entries with type_ 1 whose
		/// flag_ has neither bit 8 nor bit 32768 set.
		/// </summary>
		public Vector<Human> GetCustomerList()
		{
			Vector<Human> vector = new Vector<Human>();
			for (int i = 0; i < this.customers_.Size(); i++)
			{
				Human human = this.customers_.ElementAt(i);
				if (human.type_ == 1)
				{
					if (!BitUtil.Check(human.flag_, 8))
					{
						if (!BitUtil.Check(human.flag_, 32768))
						{
							vector.AddElement(human);
						}
					}
				}
			}
			return vector;
		}

		/// <summary>
		/// Returns a*(x-p)^2 + q, a parabola with its vertex at (p, q); for example a=2, x=3, p=1,
		/// q=5 gives 2*4+5 = 13.
		/// </summary>
		public static float QuadraticFunction(float a, float x, float p, float q)
		{
			return a * ((x - p) * (x - p)) + q;
		}

		// 一日の中の経過秒(0～86399)
		public int GetTime()
		{
			// save_.ints[3] holds a running count of seconds, which the overload below wraps into
			// one day.
			return this.GetTime(this.save_.ints[3]);
		}

		public int GetTime(int time)
		{
			// Wraps a second count into one day: 90061 % 86400 = 3661, which is 01:01:01.
			return time % 86400;
		}

		public bool CheckNightTime()
		{
			// The hour comes from whole seconds of the day. Night runs from NIGHT_HOUR until just
			// before 5, wrapping past midnight, so 17999 s (hour 4) is night and 18000 s (hour 5)
			// is not, as long as NIGHT_HOUR is above 5.
			int hour = this.GetTime() / 3600;
			return hour >= NIGHT_HOUR || hour < 5;
		}

		/// <summary>
		/// Uses only the largest unit that is non-zero, then every smaller unit. Minutes and
		/// seconds are zero-padded to two digits, and the parts go to Language.LT joined by tabs in
		/// placeholder order.
		/// </summary>
		public string GetTimeString(long second)
		{
			// Worked example with 90061: days 1, hours 25 % 24 = 1, minutes (90061 % 3600)/60 =
			// 61/60 = 1, secs 1, so the argument is "1\t1\t01\t01".
			long days = second / 86400L;
			long hours = second / 3600L % 24L;
			long minutes = (second % 3600L) / 60L;
			long secs = second % 60L;
			if (days > 0L)
			{
				return Language.LT("<0>日<1>時間<2>分<3>秒", string.Concat(new object[]
				{
					days,
					'\t',
					hours,
					'\t',
					StringUtil.FormatString(java.lang.JString.ValueOf(minutes), 2, '0'),
					'\t',
					StringUtil.FormatString(java.lang.JString.ValueOf(secs), 2, '0')
				}));
			}
			if (hours > 0L)
			{
				return Language.LT("<0>時間<1>分<2>秒", string.Concat(new object[]
				{
					hours,
					'\t',
					StringUtil.FormatString(java.lang.JString.ValueOf(minutes), 2, '0'),
					'\t',
					StringUtil.FormatString(java.lang.JString.ValueOf(secs), 2, '0')
				}));
			}
			if (minutes > 0L)
			{
				return Language.LT("<0>分<1>秒", string.Concat(new object[]
				{
					minutes,
					'\t',
					StringUtil.FormatString(java.lang.JString.ValueOf(secs), 2, '0')
				}));
			}
			// Under a minute, the bare second count is passed with no padding.
			return Language.LT("<0>秒", secs);
		}

		/// <summary>
		/// Same unit split as GetTimeString, except seconds are dropped and never shown. For
		/// example 3725 gives hours 1 and minutes 125/60 = 2, so the argument is "1\t02".
		/// </summary>
		public string GetMinuteString(long second)
		{
			long days = second / 86400L;
			long hours = second / 3600L % 24L;
			long minutes = (second % 3600L) / 60L;
			if (days > 0L)
			{
				return Language.LT("<0>日<1>時間<2>分", string.Concat(new object[]
				{
					days,
					'\t',
					hours,
					'\t',
					StringUtil.FormatString(java.lang.JString.ValueOf(minutes), 2, '0')
				}));
			}
			if (hours > 0L)
			{
				return Language.LT("<0>時間<1>分", hours + "\t" + StringUtil.FormatString(java.lang.JString.ValueOf(minutes), 2, '0'));
			}
			// Below one hour only minutes are shown, so any time under 60 seconds gives 0 minutes.
			return Language.LT("<0>分", minutes);
		}

		/// <summary>
		/// Builds a page path of the form "&lt;lang&gt;/&lt;directory&gt;/&lt;name&gt;", for
		/// example "en/shop/open", and adds a "debug/" prefix when Config.DEBUG is set.
		/// </summary>
		public static void SendAnalytics(string directory, string name)
		{
			try
			{
				string lang = (!Language.English()) ? "ja" : "en";
				string path = lang + "/" + directory + "/" + name;
				if (kairo.common.cfg.Config.DEBUG)
				{
					path = "debug/" + path;
				}
				analytics.AnalyticsTracker.TrackPageView(true, new string[]
				{
					path
				});
			}
			catch (System.Exception)
			{
			}
		}

		/// <summary>
		/// The count starts from haveChipModels_[modelId] and adds one for each building on a
		/// search lot whose model matches. A model with refId_ set is replaced by the model it
		/// refers to before the comparison.
		/// </summary>
		public int GetBuildingNum(int modelId)
		{
			int num = this.haveChipModels_[modelId];
			Map towMap = this.scene_.GetTownMap();
			for (int i = 0; i < towMap.buildings_.Size(); i++)
			{
				Building building = towMap.buildings_.ElementAt(i);
				ChipModel chipModel = building.GetModel();
				if (towMap.CheckSearchLot(building.xi_, building.yi_))
				{
					if (chipModel.refId_ != -1)
					{
						chipModel = this.chipModels_[chipModel.refId_];
					}
					// The id 78 is matched by model type_ 16 rather than by model id, so any
					// building whose resolved model has type_ 16 counts toward it.
					if (modelId == 78)
					{
						if (chipModel.type_ != 16)
						{
							continue;
						}
					}
					else if (chipModel.id_ != modelId)
					{
						continue;
					}
					num++;
				}
			}
			return num;
		}

		/// <summary>
		/// Counts buildings whose model exists, has FLAG_COUNT and FLAG_VISIT, sits on a search
		/// lot, has a type_ other than 16 or 4, and has no hatake_. The result is cached in
		/// _tmp_building_num until that field holds int.MinValue again.
		/// </summary>
		public int GetBuildingNum()
		{
			if (this._tmp_building_num != -2147483648)
			{
				return this._tmp_building_num;
			}
			int num = 0;
			Map towMap = this.scene_.GetTownMap();
			for (int i = 0; i < towMap.buildings_.Size(); i++)
			{
				Building building = towMap.buildings_.ElementAt(i);
				ChipModel model = building.GetModel();
				if (model != null)
				{
					if (model.Check(ChipModel.FLAG_COUNT))
					{
						if (towMap.CheckSearchLot(building.xi_, building.yi_))
						{
							if (model.type_ != 16)
							{
								if (model.type_ != 4)
								{
									if (model.Check(ChipModel.FLAG_VISIT))
									{
										if (building.hatake_ == null)
										{
											num++;
										}
									}
								}
							}
						}
					}
				}
			}
			this._tmp_building_num = num;
			return num;
		}

		/// <summary>
		/// Uses the same filters as GetBuildingNum() but caches in its own field,
		/// _tmp_visit_building_num, so each cache is cleared separately.
		/// </summary>
		public int GetVisitBuildingNum()
		{
			if (this._tmp_visit_building_num != -2147483648)
			{
				return this._tmp_visit_building_num;
			}
			int num = 0;
			Map towMap = this.scene_.GetTownMap();
			for (int i = 0; i < towMap.buildings_.Size(); i++)
			{
				Building building = towMap.buildings_.ElementAt(i);
				ChipModel model = building.GetModel();
				if (model != null)
				{
					if (model.Check(ChipModel.FLAG_COUNT))
					{
						if (towMap.CheckSearchLot(building.xi_, building.yi_))
						{
							if (model.type_ != 16)
							{
								if (model.type_ != 4)
								{
									if (model.Check(ChipModel.FLAG_VISIT))
									{
										if (building.hatake_ == null)
										{
											num++;
										}
									}
								}
							}
						}
					}
				}
			}
			this._tmp_visit_building_num = num;
			return num;
		}

		/// <summary>
		/// Unlike the counts above, this list uses CheckLot rather than CheckSearchLot and does not
		/// exclude any model type_. Every building that has a model with FLAG_COUNT and stands on a
		/// lot is returned.
		/// </summary>
		public Vector<Building> GetBuildingList()
		{
			Vector<Building> vector = new Vector<Building>();
			Map towMap = this.scene_.GetTownMap();
			for (int i = 0; i < towMap.buildings_.Size(); i++)
			{
				Building building = towMap.buildings_.ElementAt(i);
				if (building.GetModel() != null)
				{
					if (building.GetModel().Check(ChipModel.FLAG_COUNT))
					{
						if (towMap.CheckLot(building.xi_, building.yi_))
						{
							vector.AddElement(building);
						}
					}
				}
			}
			return vector;
		}

		public void DrawSeasons(kairo.unity.ui.Graphics g, int x, int y, int season)
		{
			// Draws four season frames 12 pixels apart starting at x. Only the one equal to season
			// uses animation frame 1; the others use frame 0. A season outside 0 to 3 leaves all
			// four at frame 0.
			for (int i = 0; i < 4; i++)
			{
				int frame = (season != i) ? 0 : 1;
				this.resCom_.seb[65].DrawFrame(g, x, y, this.resCom_.img, i, frame);
				x += 12;
			}
		}

		public void ChangeResolution()
		{
		}

		public void DrawIconHatake(kairo.unity.ui.Graphics g, int x, int y, HatakeData data)
		{
			// The frame is drawn first and the icon is drawn over it with a 1-pixel offset.
			this.resCom_.seb[176].DrawFrame(g, x, y, this.resCom_.img, 0, -1);
			// For data type_ 2 the icon comes from the animal sheet indexed by data.icon_. Every
			// other type uses frame 1 of the chip model's own seb_ entry.
			if (data.type_ == 2)
			{
				this.resBodyAnimal_.seb[312].DrawFrame(g, x + 1, y + 1, this.resBodyAnimal_.img, data.icon_, -1);
			}
			else
			{
				this.resChip_.seb[data.GetChipModel().seb_].DrawFrame(g, x + 1, y + 1, this.resChip_.img, 1, -1);
			}
		}

		/// <summary>
		/// Adds the same amount to the [type][index] cell of every report in recordReports_, so
		/// each report period collects the value at once.
		/// </summary>
		public void AddReport(int type, int index, long add)
		{
			for (int i = 0; i < this.recordReports_.Length; i++)
			{
				this.recordReports_[i][type][index] += add;
			}
		}

		public long GetMonthSales()
		{
			// The last entry of monthlySales_ is the month being recorded. GetMonthCustomerNum and
			// GetMonthManzokuNum read their arrays the same way.
			return this.monthlySales_[this.monthlySales_.Length - 1];
		}

		public long GetYearSales()
		{
			return this.save_.lngs[1];
		}

		public long AddMonthSales(long add)
		{
			// The yearly total in lngs[1] and the current month are each bounded above by
			// 2147483647 through ClampMax.
			this.save_.lngs[1] = ClampMax(this.save_.lngs[1] + add, 2147483647L);
			this.monthlySales_[this.monthlySales_.Length - 1] = ClampMax(this.monthlySales_[this.monthlySales_.Length - 1] + add, 2147483647L);
			// lngs[5] keeps the highest monthly total seen and lngs[7] the highest yearly total;
			// each is raised only when the new total goes past it.
			if (this.monthlySales_[this.monthlySales_.Length - 1] > this.save_.lngs[5])
			{
				this.save_.lngs[5] = this.monthlySales_[this.monthlySales_.Length - 1];
			}
			if (this.save_.lngs[1] > this.save_.lngs[7])
			{
				this.save_.lngs[7] = this.save_.lngs[1];
			}
			return this.monthlySales_[this.monthlySales_.Length - 1];
		}

		public long SubMonthSales(long sub)
		{
			// Both totals are floored at 0 by ClampMin. The peak values in lngs[5] and lngs[7] are
			// left as they are, so a recorded peak survives a later deduction.
			this.save_.lngs[1] = ClampMin(this.save_.lngs[1] - sub, 0L);
			this.monthlySales_[this.monthlySales_.Length - 1] = ClampMin(this.monthlySales_[this.monthlySales_.Length - 1] - sub, 0L);
			return this.monthlySales_[this.monthlySales_.Length - 1];
		}

		public int GetIzihi()
		{
			// Adds salaries and building upkeep into one int, with no clamping.
			return this.GetIzihiSalary() + this.GetTotalUpkeep();
		}

		public int GetIzihiSalary()
		{
			int num = 0;
			for (int i = 0; i < this.residents_.Size(); i++)
			{
				Human human = this.residents_.ElementAt(i);
				// Only residents with type_ 0 contribute a salary.
				if (human.type_ == 0)
				{
					num += human.GetSalary();
				}
			}
			return num;
		}

		public int GetTotalUpkeep()
		{
			int num = 0;
			Map towMap = this.scene_.GetTownMap();
			for (int i = 0; i < towMap.buildings_.Size(); i++)
			{
				Building building = towMap.buildings_.ElementAt(i);
				// Only buildings standing on a lot according to CheckLot add their upkeep.
				if (towMap.CheckLot(building.xi_, building.yi_))
				{
					num += building.GetUpkeep();
				}
			}
			return num;
		}

		public long GetMonthCustomerNum()
		{
			return this.monthlyCustomerNum_[this.monthlyCustomerNum_.Length - 1];
		}

		public long AddMonthMonthCustomerNum(long add, Human human)
		{
			// A human that is not type_ 1, or that has flag bit 32768, leaves every counter as it
			// is, and the current month value is returned unchanged.
			if (human.type_ != 1 || BitUtil.Check(human.flag_, 32768))
			{
				return this.monthlyCustomerNum_[this.monthlyCustomerNum_.Length - 1];
			}
			// The total is saved before the update so the check below can tell whether the new
			// total passed a multiple of 100.
			long num = this.save_.lngs[3];
			// lngs[2] is the yearly count and lngs[3] the all-time count. Both are bounded above
			// by 2147483647, and lngs[6] and lngs[8] keep the monthly and yearly peaks.
			this.save_.lngs[2] = ClampMax(this.save_.lngs[2] + add, 2147483647L);
			this.save_.lngs[3] = ClampMax(this.save_.lngs[3] + add, 2147483647L);
			this.monthlyCustomerNum_[this.monthlyCustomerNum_.Length - 1] = ClampMax(this.monthlyCustomerNum_[this.monthlyCustomerNum_.Length - 1] + add, 2147483647L);
			if (this.monthlyCustomerNum_[this.monthlyCustomerNum_.Length - 1] > this.save_.lngs[6])
			{
				this.save_.lngs[6] = this.monthlyCustomerNum_[this.monthlyCustomerNum_.Length - 1];
			}
			if (this.save_.lngs[2] > this.save_.lngs[8])
			{
				this.save_.lngs[8] = this.save_.lngs[2];
			}
			// ints[29] takes the characterIndex_ of each customer while the total is under 100.
			// After that it changes only when the remainder mod 100 drops: for example 198 plus 3
			// gives 201, and 98 > 1, so it is recorded; 150 plus 1 gives 151, and 50 > 51 is
			// false, so it is not.
			if (this.save_.lngs[3] < 100L)
			{
				this.save_.ints[29] = human.characterIndex_;
			}
			else if (num % 100L > this.save_.lngs[3] % 100L)
			{
				this.save_.ints[29] = human.characterIndex_;
			}
			return this.monthlyCustomerNum_[this.monthlyCustomerNum_.Length - 1];
		}

		public long GetYearCustomerNum()
		{
			return this.save_.lngs[2];
		}

		public long GetTotalCustomerNum()
		{
			return this.save_.lngs[3];
		}

		public long GetMonthManzokuNum()
		{
			return this.monthlyManzoku_[this.monthlyManzoku_.Length - 1];
		}

		public long GetYearManzokuNum()
		{
			return this.save_.lngs[20];
		}

		public long AddMonthManzokuNum(long add)
		{
			// lngs[20] is the yearly counterpart that GetYearManzokuNum reads, and it is clamped
			// like the month value.
			this.save_.lngs[20] = ClampMax(this.save_.lngs[20] + add, 2147483647L);
			this.monthlyManzoku_[this.monthlyManzoku_.Length - 1] = ClampMax(this.monthlyManzoku_[this.monthlyManzoku_.Length - 1] + add, 2147483647L);
			return this.monthlyManzoku_[this.monthlyManzoku_.Length - 1];
		}

		public long AddTotalSyuukakuNum(int add)
		{
			// An all-time count with no monthly split; it is bounded above by 2147483647.
			this.save_.lngs[4] = ClampMax(this.save_.lngs[4] + add, 2147483647L);
			return this.save_.lngs[4];
		}

		public long GetTotalSyuukakuNum()
		{
			return this.save_.lngs[4];
		}

		/// <summary>
		/// Only types 0 to 3 have a cache field. Any other type is recounted on every call and
		/// never stored.
		/// </summary>
		public int GetHatakeTypeNum(int type)
		{
			if (type == 0 && this._tmp_hatake_type0_num != -2147483648)
			{
				return this._tmp_hatake_type0_num;
			}
			if (type == 1 && this._tmp_hatake_type1_num != -2147483648)
			{
				return this._tmp_hatake_type1_num;
			}
			if (type == 2 && this._tmp_hatake_type2_num != -2147483648)
			{
				return this._tmp_hatake_type2_num;
			}
			if (type == 3 && this._tmp_hatake_type3_num != -2147483648)
			{
				return this._tmp_hatake_type3_num;
			}
			Map towMap = this.scene_.GetTownMap();
			int num = 0;
			for (int i = 0; i < towMap.hatakeList_.Size(); i++)
			{
				Hatake hatake = towMap.hatakeList_.ElementAt(i);
				if (hatake.data_ != null)
				{
					if (hatake.data_.type_ == type)
					{
						// A hatake counts when its data type_ is 2, or when its state_ is 5 for
						// the other types. It adds one for each building it covers rather than one
						// for itself.
						if (hatake.data_.type_ == 2 || hatake.state_ == 5)
						{
							num += hatake.buildings_.Size();
						}
					}
				}
			}
			if (type == 0)
			{
				this._tmp_hatake_type0_num = num;
			}
			else if (type == 1)
			{
				this._tmp_hatake_type1_num = num;
			}
			else if (type == 2)
			{
				this._tmp_hatake_type2_num = num;
			}
			else if (type == 3)
			{
				this._tmp_hatake_type3_num = num;
			}
			return num;
		}

		/// <summary>
		/// Sums GetAnimalNum over hatake whose data has category_ 2, and caches the result in
		/// _tmp_animal_num.
		/// </summary>
		public int GetAnimalNum()
		{
			if (this._tmp_animal_num != -2147483648)
			{
				return this._tmp_animal_num;
			}
			Map towMap = this.scene_.GetTownMap();
			int num = 0;
			for (int i = 0; i < towMap.hatakeList_.Size(); i++)
			{
				Hatake hatake = towMap.hatakeList_.ElementAt(i);
				if (hatake.data_ != null)
				{
					if (hatake.data_.category_ == 2)
					{
						num += hatake.GetAnimalNum();
					}
				}
			}
			this._tmp_animal_num = num;
			return num;
		}

		/// <summary>
		/// category must be a valid index into both _tmp_chara_category_num and charaCategoryData_.
		/// Each category caches its own customer count.
		/// </summary>
		public int GetCharaCategoryNum(int category)
		{
			if (this._tmp_chara_category_num[category] != -2147483648)
			{
				return this._tmp_chara_category_num[category];
			}
			this._tmp_chara_category_num[category] = this.charaCategoryData_[category].GetCustomerNum();
			return this._tmp_chara_category_num[category];
		}

		/// <summary>
		/// Cached values for p 0 to 3 are returned at once. Any other p is recounted on every call.
		/// </summary>
		public int GetTotalBuildingParam(int p)
		{
			if (p == 0 && this._tmp_chipmodel_param0 != -2147483648)
			{
				return this._tmp_chipmodel_param0;
			}
			if (p == 1 && this._tmp_chipmodel_param1 != -2147483648)
			{
				return this._tmp_chipmodel_param1;
			}
			if (p == 2 && this._tmp_chipmodel_param2 != -2147483648)
			{
				return this._tmp_chipmodel_param2;
			}
			if (p == 3 && this._tmp_chipmodel_param3 != -2147483648)
			{
				return this._tmp_chipmodel_param3;
			}
			int num = 0;
			// Scans the current map, not the town map, so the result follows whichever map the
			// scene is showing.
			Map currentMap = this.scene_.GetCurrentMap();
			for (int i = 0; i < currentMap.buildings_.Size(); i++)
			{
				Building building = currentMap.buildings_.ElementAt(i);
				// A building adds GetParam(p, true) only when it is not under construction, has
				// FLAG_COUNT, is not michiganai_, and stands on a lot.
				if (!building.IsConstructing())
				{
					if (building.Check(ChipModel.FLAG_COUNT))
					{
						if (!building.michiganai_)
						{
							if (currentMap.CheckLot(building.xi_, building.yi_))
							{
								num += building.GetParam(p, true);
							}
						}
					}
				}
			}
			// For p 2, every hatake on the map adds 5 per GetAnimalNumKodomo, whatever its
			// position: 3 gives 15.
			if (p == 2)
			{
				for (int j = 0; j < currentMap.hatakeList_.Size(); j++)
				{
					Hatake hatake = currentMap.hatakeList_.ElementAt(j);
					num += hatake.GetAnimalNumKodomo() * 5;
				}
			}
			if (p == 0 && this._tmp_chipmodel_param0 != -2147483648)
			{
				this._tmp_chipmodel_param0 = num;
			}
			if (p == 1 && this._tmp_chipmodel_param1 != -2147483648)
			{
				this._tmp_chipmodel_param1 = num;
			}
			if (p == 2 && this._tmp_chipmodel_param2 != -2147483648)
			{
				this._tmp_chipmodel_param2 = num;
			}
			if (p == 3 && this._tmp_chipmodel_param3 != -2147483648)
			{
				this._tmp_chipmodel_param3 = num;
			}
			return num;
		}

		/// <summary>
		/// Cached values are read for p 0 to 3. Other values of p are always recomputed.
		/// </summary>
		public int GetTotalHatakeParam(int p)
		{
			if (p == 0 && this._tmp_hatake_param0 != -2147483648)
			{
				return this._tmp_hatake_param0;
			}
			if (p == 1 && this._tmp_hatake_param1 != -2147483648)
			{
				return this._tmp_hatake_param1;
			}
			if (p == 2 && this._tmp_hatake_param2 != -2147483648)
			{
				return this._tmp_hatake_param2;
			}
			if (p == 3 && this._tmp_hatake_param3 != -2147483648)
			{
				return this._tmp_hatake_param3;
			}
			int num = 0;
			Map currentMap = this.scene_.GetCurrentMap();
			for (int i = 0; i < currentMap.hatakeList_.Size(); i++)
			{
				Hatake hatake = currentMap.hatakeList_.ElementAt(i);
				// Reads michiganai_ from the hatake's first building, so every hatake on the
				// current map must hold at least one building.
				Building building = hatake.buildings_.FirstElement();
				if (!building.michiganai_)
				{
					// The hatake's param counts once for each building it covers: a param of 4
					// across 6 buildings adds 24.
					num += hatake.GetParam(p, true) * hatake.buildings_.Size();
				}
			}
			if (p == 0 && this._tmp_hatake_param0 != -2147483648)
			{
				this._tmp_hatake_param0 = num;
			}
			if (p == 1 && this._tmp_hatake_param1 != -2147483648)
			{
				this._tmp_hatake_param1 = num;
			}
			if (p == 2 && this._tmp_hatake_param2 != -2147483648)
			{
				this._tmp_hatake_param2 = num;
			}
			if (p == 3 && this._tmp_hatake_param3 != -2147483648)
			{
				this._tmp_hatake_param3 = num;
			}
			return num;
		}

		/// <summary>
		/// The rectangle is given as [left, top, right, bottom], inclusive. Rows i index mapchips_
		/// first, while CheckLot takes x first.
		/// </summary>
		public int GetAroundBuildingParam(int p, Map map, int xi, int yi, int range)
		{
			// The shared static list makes sure a building found through several map chips adds
			// its param only once per call. It is cleared at the start, so the list from an
			// earlier call does not leak in.
			AppData._around_building_check.RemoveAllElements();
			int num = 0;
			int[] aroundRect = this.GetAroundRect(map, xi, yi, range);
			for (int i = aroundRect[1]; i <= aroundRect[3]; i++)
			{
				for (int j = aroundRect[0]; j <= aroundRect[2]; j++)
				{
					if (map.CheckLot(j, i))
					{
						MapChip mapChip = map.mapchips_[i][j];
						Building building = mapChip.GetBuilding(true);
						if (building != null)
						{
							if (!building.IsConstructing())
							{
								if (building.Check(ChipModel.FLAG_COUNT))
								{
									if (!building.michiganai_)
									{
										if (!AppData._around_building_check.Contains(building))
										{
											num += building.GetParam(p, true);
											AppData._around_building_check.AddElement(building);
										}
									}
								}
							}
						}
					}
				}
			}
			// When range is over 90 and p is 2, the animal bonus of 5 per GetAnimalNumKodomo is
			// added for every hatake on the map, not only those inside the rectangle.
			if (range > 90 && p == 2)
			{
				for (int k = 0; k < map.hatakeList_.Size(); k++)
				{
					Hatake hatake = map.hatakeList_.ElementAt(k);
					num += hatake.GetAnimalNumKodomo() * 5;
				}
			}
			return num;
		}

		/// <summary>
		/// Counts distinct ChipModel objects, not buildings, among counted, finished buildings in
		/// the rectangle with a type_ other than 16 or 4. Two buildings of the same model count as
		/// 1.
		/// </summary>
		public int GetAroundBuildingSyuruiNum(Map map, int xi, int yi, int range)
		{
			AppData._building_syurui_list.RemoveAllElements();
			int[] aroundRect = this.GetAroundRect(map, xi, yi, range);
			for (int i = aroundRect[1]; i <= aroundRect[3]; i++)
			{
				for (int j = aroundRect[0]; j <= aroundRect[2]; j++)
				{
					if (map.CheckLot(j, i))
					{
						MapChip mapChip = map.mapchips_[i][j];
						Building building = mapChip.GetBuilding(true);
						if (building != null)
						{
							if (!building.IsConstructing())
							{
								if (building.Check(ChipModel.FLAG_COUNT))
								{
									if (building.GetModel().type_ != 16)
									{
										if (building.GetModel().type_ != 4)
										{
											if (!AppData._building_syurui_list.Contains(building.GetModel()))
											{
												AppData._building_syurui_list.AddElement(building.GetModel());
											}
										}
									}
								}
							}
						}
					}
				}
			}
			return AppData._building_syurui_list.Size();
		}

		/// <summary>
		/// Counts distinct buildings in the rectangle with the same filters as
		/// GetAroundBuildingSyuruiNum. Unlike GetAroundBuildingParam, it does not test michiganai_.
		/// </summary>
		public int GetAroundBuildingNum(Map map, int xi, int yi, int range)
		{
			AppData._around_building_check.RemoveAllElements();
			int num = 0;
			int[] aroundRect = this.GetAroundRect(map, xi, yi, range);
			for (int i = aroundRect[1]; i <= aroundRect[3]; i++)
			{
				for (int j = aroundRect[0]; j <= aroundRect[2]; j++)
				{
					if (map.CheckLot(j, i))
					{
						MapChip mapChip = map.mapchips_[i][j];
						Building building = mapChip.GetBuilding(true);
						if (building != null)
						{
							if (!building.IsConstructing())
							{
								if (building.Check(ChipModel.FLAG_COUNT))
								{
									if (building.GetModel().type_ != 16)
									{
										if (building.GetModel().type_ != 4)
										{
											if (!AppData._around_building_check.Contains(building))
											{
												num++;
												AppData._around_building_check.AddElement(building);
											}
										}
									}
								}
							}
						}
					}
				}
			}
			return num;
		}

		/// <summary>
		/// Unlike GetHatakeTypeNum, this has no cache and sums params. Each matching hatake adds
		/// its param times its building count, and michiganai_ is read from its first building.
		/// </summary>
		public int GetHatakeParam(int p, int type)
		{
			Map towMap = this.scene_.GetTownMap();
			int num = 0;
			for (int i = 0; i < towMap.hatakeList_.Size(); i++)
			{
				Hatake hatake = towMap.hatakeList_.ElementAt(i);
				if (hatake.data_ != null)
				{
					if (hatake.data_.type_ == type)
					{
						if (hatake.data_.type_ == 2 || hatake.state_ == 5)
						{
							Building building = hatake.buildings_.FirstElement();
							if (!building.michiganai_)
							{
								num += hatake.GetParam(p, true) * hatake.buildings_.Size();
							}
						}
					}
				}
			}
			return num;
		}

		/// <summary>
		/// Applies the same filters as GetHatakeParam and also requires the hatake data's season_
		/// to equal season.
		/// </summary>
		public int GetHatakeParamSeason(int p, int type, int season)
		{
			Map towMap = this.scene_.GetTownMap();
			int num = 0;
			for (int i = 0; i < towMap.hatakeList_.Size(); i++)
			{
				Hatake hatake = towMap.hatakeList_.ElementAt(i);
				if (hatake.data_ != null)
				{
					if (hatake.data_.type_ == type)
					{
						if (hatake.data_.type_ == 2 || hatake.state_ == 5)
						{
							if (hatake.data_.season_ == season)
							{
								Building building = hatake.buildings_.FirstElement();
								if (!building.michiganai_)
								{
									num += hatake.GetParam(p, true) * hatake.buildings_.Size();
								}
							}
						}
					}
				}
			}
			return num;
		}

		/// <summary>
		/// Sums hatake params for buildings in the rectangle that pass the contest filter. A
		/// building is tracked in the shared check list, and skipped when seen again, only when
		/// range is at least the map width; at smaller ranges every cell that returns it adds
		/// again.
		/// </summary>
		public int GetAroundHatakeParam(int p, Map map, int xi, int yi, int range, ContestData contest)
		{
			AppData._around_hatake_check.RemoveAllElements();
			int num = 0;
			int[] aroundRect = this.GetAroundRect(map, xi, yi, range);
			for (int i = aroundRect[1]; i <= aroundRect[3]; i++)
			{
				for (int j = aroundRect[0]; j <= aroundRect[2]; j++)
				{
					if (map.CheckLot(j, i))
					{
						MapChip mapChip = map.mapchips_[i][j];
						Building building = mapChip.GetBuilding(true);
						if (building != null)
						{
							if (building.hatake_ != null)
							{
								if (building.hatake_.data_ != null)
								{
									if (building.hatake_.data_.type_ == 2 || building.hatake_.state_ == 5)
									{
										if (!building.michiganai_)
										{
											if (range >= map.GetWidthNum() && AppData._around_hatake_check.Contains(building))
											{
												continue;
											}
											// shinsaTaisyou_[0] picks the test and
											// shinsaTaisyou_[1] the value: 0 matches the data
											// type_, 1 tests that bit of the model's cmbType_, and
											// 2 matches the data id_.
											if (contest.shinsaTaisyou_[0] == 0)
											{
												if (building.hatake_.data_.type_ != contest.shinsaTaisyou_[1])
												{
													continue;
												}
											}
											else if (contest.shinsaTaisyou_[0] == 1)
											{
												if (!BitUtil.Check(building.GetModel().cmbType_, 1 << contest.shinsaTaisyou_[1]))
												{
													continue;
												}
											}
											else if (contest.shinsaTaisyou_[0] == 2)
											{
												if (building.hatake_.data_.id_ != contest.shinsaTaisyou_[1])
												{
													continue;
												}
											}
											else if (contest.shinsaTaisyou_[0] == 3 && building.hatake_.data_.type_ == 0)
											{
												if (building.hatake_.data_.season_ != contest.shinsaTaisyou_[1])
												{
													continue;
												}
											}
											else if (contest.shinsaTaisyou_[0] == 4 && building.hatake_.data_.type_ == 1)
											{
												if (building.hatake_.data_.season_ != contest.shinsaTaisyou_[1])
												{
													continue;
												}
											}
											else if (contest.shinsaTaisyou_[0] == 5 && building.hatake_.data_.type_ == 2)
											{
												if (building.hatake_.data_.season_ != contest.shinsaTaisyou_[1])
												{
													continue;
												}
											}
											else if (contest.shinsaTaisyou_[0] != 6 || building.hatake_.data_.type_ != 3 || building.hatake_.data_.season_ != contest.shinsaTaisyou_[1])
											{
												continue;
											}
											num += building.hatake_.GetParam(p, true);
											if (range >= map.GetWidthNum())
											{
												AppData._around_hatake_check.AddElement(building);
											}
										}
									}
								}
							}
						}
					}
				}
			}
			return num;
		}

		/// <summary>
		/// Applies the same contest filter as GetAroundHatakeParam but counts distinct HatakeData
		/// entries, so repeated cells of one hatake never inflate the result.
		/// </summary>
		public int GetAroundHatakeSyuruiNum(Map map, int xi, int yi, int range, ContestData contest)
		{
			AppData._hatake_syurui_list.RemoveAllElements();
			int[] aroundRect = this.GetAroundRect(map, xi, yi, range);
			for (int i = aroundRect[1]; i <= aroundRect[3]; i++)
			{
				for (int j = aroundRect[0]; j <= aroundRect[2]; j++)
				{
					if (map.CheckLot(j, i))
					{
						MapChip mapChip = map.mapchips_[i][j];
						Building building = mapChip.GetBuilding(true);
						if (building != null)
						{
							if (building.hatake_ != null)
							{
								if (building.hatake_.data_ != null)
								{
									if (building.hatake_.data_.type_ == 2 || building.hatake_.state_ == 5)
									{
										if (!building.michiganai_)
										{
											if (contest.shinsaTaisyou_[0] == 0)
											{
												if (building.hatake_.data_.type_ != contest.shinsaTaisyou_[1])
												{
													continue;
												}
											}
											else if (contest.shinsaTaisyou_[0] == 1)
											{
												if (!BitUtil.Check(building.GetModel().cmbType_, 1 << contest.shinsaTaisyou_[1]))
												{
													continue;
												}
											}
											else if (contest.shinsaTaisyou_[0] == 2)
											{
												if (building.hatake_.data_.id_ != contest.shinsaTaisyou_[1])
												{
													continue;
												}
											}
											else if (contest.shinsaTaisyou_[0] == 3 && building.hatake_.data_.type_ == 0)
											{
												if (building.hatake_.data_.season_ != contest.shinsaTaisyou_[1])
												{
													continue;
												}
											}
											else if (contest.shinsaTaisyou_[0] == 4 && building.hatake_.data_.type_ == 1)
											{
												if (building.hatake_.data_.season_ != contest.shinsaTaisyou_[1])
												{
													continue;
												}
											}
											else if (contest.shinsaTaisyou_[0] == 5 && building.hatake_.data_.type_ == 2)
											{
												if (building.hatake_.data_.season_ != contest.shinsaTaisyou_[1])
												{
													continue;
												}
											}
											else if (contest.shinsaTaisyou_[0] != 6 || building.hatake_.data_.type_ != 3 || building.hatake_.data_.season_ != contest.shinsaTaisyou_[1])
											{
												continue;
											}
											if (!AppData._hatake_syurui_list.Contains(building.hatake_.data_))
											{
												AppData._hatake_syurui_list.AddElement(building.hatake_.data_);
											}
										}
									}
								}
							}
						}
					}
				}
			}
			return AppData._hatake_syurui_list.Size();
		}

		/// <summary>
		/// Counts matching hatake cells with the same contest filter. Like GetAroundHatakeParam it
		/// tracks buildings only once range reaches the map width, and unlike it, it does not test
		/// michiganai_.
		/// </summary>
		public int GetAroundHatakeNum(Map map, int xi, int yi, int range, ContestData contest)
		{
			AppData._around_hatake_check.RemoveAllElements();
			int num = 0;
			int[] aroundRect = this.GetAroundRect(map, xi, yi, range);
			for (int i = aroundRect[1]; i <= aroundRect[3]; i++)
			{
				for (int j = aroundRect[0]; j <= aroundRect[2]; j++)
				{
					if (map.CheckLot(j, i))
					{
						MapChip mapChip = map.mapchips_[i][j];
						Building building = mapChip.GetBuilding(true);
						if (building != null)
						{
							if (building.hatake_ != null)
							{
								if (building.hatake_.data_ != null)
								{
									if (building.hatake_.data_.type_ == 2 || building.hatake_.state_ == 5)
									{
										if (range >= map.GetWidthNum() && AppData._around_hatake_check.Contains(building))
										{
											continue;
										}
										if (contest.shinsaTaisyou_[0] == 0)
										{
											if (building.hatake_.data_.type_ != contest.shinsaTaisyou_[1])
											{
												continue;
											}
										}
										else if (contest.shinsaTaisyou_[0] == 1)
										{
											if (!BitUtil.Check(building.GetModel().cmbType_, 1 << contest.shinsaTaisyou_[1]))
											{
												continue;
											}
										}
										else if (contest.shinsaTaisyou_[0] == 2)
										{
											if (building.hatake_.data_.id_ != contest.shinsaTaisyou_[1])
											{
												continue;
											}
										}
										else if (contest.shinsaTaisyou_[0] == 3 && building.hatake_.data_.type_ == 0)
										{
											if (building.hatake_.data_.season_ != contest.shinsaTaisyou_[1])
											{
												continue;
											}
										}
										else if (contest.shinsaTaisyou_[0] == 4 && building.hatake_.data_.type_ == 1)
										{
											if (building.hatake_.data_.season_ != contest.shinsaTaisyou_[1])
											{
												continue;
											}
										}
										else if (contest.shinsaTaisyou_[0] == 5 && building.hatake_.data_.type_ == 2)
										{
											if (building.hatake_.data_.season_ != contest.shinsaTaisyou_[1])
											{
												continue;
											}
										}
										else if (contest.shinsaTaisyou_[0] != 6 || building.hatake_.data_.type_ != 3 || building.hatake_.data_.season_ != contest.shinsaTaisyou_[1])
										{
											continue;
										}
										num++;
										if (range >= map.GetWidthNum())
										{
											AppData._around_hatake_check.AddElement(building);
										}
									}
								}
							}
						}
					}
				}
			}
			return num;
		}

		/// <summary>
		/// A month is four weeks: GetMonthFrame(3) = 360*4*3 = 4320 frames.
		/// </summary>
		public static int GetMonthFrame(int month)
		{
			return AppData.GetWeekFrame(4) * month;
		}

		public static int GetWeekFrame(int week)
		{
			return 360 * week;
		}

		/// <summary>
		/// Recomputes new_ for models with state_ 1. It first clears the flag on all of them, then
		/// sets it again from ownership and placement on the town map.
		/// </summary>
		public void UpdateChipModelNew()
		{
			for (int i = 0; i < this.chipModels_.Length; i++)
			{
				if (this.chipModels_[i] != null)
				{
					if (this.chipModels_[i].state_ == 1)
					{
						this.chipModels_[i].new_ = false;
					}
				}
			}
			Map towMap = this.scene_.GetTownMap();
			for (int j = 0; j < this.chipModels_.Length; j++)
			{
				if (this.chipModels_[j] != null && this.chipModels_[j].state_ == 1)
				{
					if (this.chipModels_[j].Check(ChipModel.FLAG_BUILD_ENABLE))
					{
						ChipModel chipModel = this.chipModels_[j];
						// A model with refId_ set is handled through the model it refers to, so a
						// shared target can be visited more than once in this loop.
						if (chipModel.refId_ != -1)
						{
							chipModel = this.chipModels_[chipModel.refId_];
						}
						if (chipModel.id_ != 1)
						{
							// For unique models, new_ follows whether haveChipModels_ holds any of
							// them. The placement check below can still set it to true.
							if (chipModel.Check(ChipModel.FLAG_UNIQUE) && this.haveChipModels_[chipModel.id_] == 0)
							{
								chipModel.new_ = false;
							}
							if (chipModel.Check(ChipModel.FLAG_UNIQUE) && this.haveChipModels_[chipModel.id_] > 0)
							{
								chipModel.new_ = true;
							}
							// Models of type_ 16 skip the placement check. For the others, new_
							// becomes true when no town building uses the model's id, either
							// directly or through its refId_.
							if (chipModel.type_ != 16)
							{
								bool flag = false;
								for (int k = 0; k < towMap.buildings_.Size(); k++)
								{
									Building building = towMap.buildings_.ElementAt(k);
									if (building.GetModelId() == chipModel.id_ || building.GetModel().refId_ == chipModel.id_)
									{
										flag = true;
										break;
									}
								}
								if (!flag)
								{
									chipModel.new_ = true;
								}
							}
						}
					}
				}
			}
		}
	}
}
