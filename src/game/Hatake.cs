/*
 * Tracks one growable plot made of several map buildings: its growth stage, its computed
 * parameters, its animals and the combinations that feed its bonuses. Update is the per-tick
 * driver: it drains the floating experience entries in params_, advances frame_ at a rate set by
 * season, weather, health and combination bonuses, and moves state_ from 0 through 5 through
 * ChangeState. GetParam and GetCombinationBonus sum values from the plot data, the bonusPara
 * fields and the combinations on each building, on the chips under it and on the plot itself, and
 * cache the results per index until ClearCacheValue runs. Any change to data_, bonuses or
 * combinations must therefore go through a method that clears the caches. Loading takes two steps:
 * Deserialize keeps building and human indices, and DeserializeFinal turns them into references
 * once the town map and apdat_.humans_ exist. The static apdat_, _excludeSeasonBuilding and
 * sKisetsuEffectWait_ are shared by every plot.
 */
using UnityEngine;
using java.util;
using java.io;
using kairo;
using kairo.unity.util;
using main;
using form;

namespace game
{
	/// <summary>
	/// はたけ.
	/// </summary>
	public class Hatake
	{
		/// <summary>
		/// 待機.
		/// </summary>
		public const int STATE_0 = 0;
		/// <summary>
		/// 種.
		/// </summary>
		public const int STATE_1 = 1;
		/// <summary>
		/// 芽.
		/// </summary>
		public const int STATE_2 = 2;
		/// <summary>
		/// 苗.
		/// </summary>
		public const int STATE_3 = 3;
		/// <summary>
		/// 成長.
		/// </summary>
		public const int STATE_4 = 4;
		/// <summary>
		/// 次の苗へ.
		/// </summary>
		public const int STATE_5 = 5;
		
		/// <summary>
		/// 値の種類.
		/// </summary>
		public const int PARAMS_TYPE = 0; // 0:経験値
		/// <summary>
		/// 値の変化状態.
		/// </summary>
		public const int PARAMS_FRAME = 1;
		/// <summary>
		/// Index of the per-entry countdown in ticks; UpdateParameter only drains an entry's value
		/// once this reaches 0.
		/// </summary>
		public const int PARAMS_WAIT = 2;
		/// <summary>
		/// 変化して消えるまでの時間.
		/// </summary>
		public const int PARAMS_FINISH_WAIT = 3;
		/// <summary>
		/// 変化値.
		/// </summary>
		public const int PARAMS_VALUE = 4;
		/// <summary>
		/// X位置.
		/// </summary>
		public const int PARAMS_XI = 5;
		/// <summary>
		/// Y位置.
		/// </summary>
		public const int PARAMS_YI = 6;
		
		/// <summary>
		/// 経験値.
		/// </summary>
		public const int PARAM_TYPE_EXP = 0;
		
		/// <summary>
		/// Has one label for each value GetKenkou can return, so KENKOU_FINE and KENKOU_BAD can
		/// index it.
		/// </summary>
		public static readonly string[] KENKOU_NAME = new string[] {"健康", "病気"};
		
		/// <summary>
		/// Starting value of kenkou_, and the value it resets to in UpdateKenkou after recovering
		/// to exactly 0; GetKenkou reports healthy while kenkou_ is above 0.
		/// </summary>
		public const int KENKOU_INIT_VALUE = 10;
		public const int KENKOU_FINE = 0;
		public const int KENKOU_BAD = 1;
		
		/// <summary>
		/// Slot layout of a combination entry int[]: id, count, source x, source y, the same order
		/// AddCombinationHatake writes and ExistCombination reads.
		/// </summary>
		public const int CMB_ID = 0;
		public const int CMB_COUNT = 1;
		public const int CMB_XI = 2;
		public const int CMB_YI = 3;
		
		/// <summary>
		/// Shared by all plots and set lazily by Init, so every instance method assumes a
		/// constructor has already run.
		/// </summary>
		private static AppData apdat_;
		
		/// <summary>
		/// はたけの種類.
		/// </summary>
		public data.HatakeData data_;
		/// <summary>
		/// 畑状態.
		/// </summary>
		public int state_;
		/// <summary>
		/// フレーム.
		/// </summary>
		public int frame_;
		/// <summary>
		/// 区画リスト.
		/// </summary>
		public Vector<Building> buildings_;
		
		/// <summary>
		/// Animals spawned for this plot by AppearAnimal; each one is also registered in
		/// apdat_.humans_, and SetHatakeData detaches them when the plot data changes.
		/// </summary>
		public Vector<Human> animals_;
		
		public bool michiganai_;
		
		/// <summary>
		/// ステータス.
		/// </summary>
		public Vector<int[]> params_;
		
		/// <summary>
		/// Flat additions, one per GetParam index 0 to 8, set through SetBonusParam and saved as
		/// shorts, so they must fit in 16 bits.
		/// </summary>
		public int bonusPara0_;
		public int bonusPara1_;
		public int bonusPara2_;
		public int bonusPara3_;
		public int bonusPara4_;
		public int bonusPara5_;
		public int bonusPara6_;
		public int bonusPara7_;
		public int bonusPara8_;
			
		// 完成フレーム.
		public int kanseiFrame_;
		
		// 健康値.
		public int kenkou_;

		/// <summary>
		/// Refreshed every Update from the cached ExistCombinationItem result.
		/// </summary>
		public bool existCombinationItem_;
		
		/// <summary>
		/// おまけコンビネーション.
		/// </summary>
		public Vector<int[]> combinations_;

		public int camera_;

		/// <summary>
		/// Neighbouring buildings outside the current plot whose combination lists have already
		/// been rebuilt in this season round, so later plots skip them until PrepareChangeSeason
		/// empties the list.
		/// </summary>
		static Vector<Building> _excludeSeasonBuilding = new Vector<Building>();
		/// <summary>
		/// Set by UpdateCombination to the effect delay plus the length of season effect 25; -1
		/// until the first in-season update.
		/// </summary>
		public static int sKisetsuEffectWait_ = -1;

		/// <summary>
		/// The cache arrays must exist before ClearCacheValue fills them with -1; 9 slots cover
		/// GetParam indices 0 to 8, and 21 slots bound every index GetCombinationBonus may be asked
		/// for.
		/// </summary>
		public Hatake()
		{
			Init();
			data_ = null;
			buildings_ = new Vector<Building>();
			animals_ = new Vector<Human>();
			params_ = new Vector<int[]>();
			michiganai_ = true;
			kenkou_ = KENKOU_INIT_VALUE;
			combinations_ = new Vector<int[]>();
			_cache_combination_bonus = new int[21];
			_cache_param = new int[9];
			ClearCacheValue();
		}
		
		void Init()
		{
			if(apdat_ == null) apdat_ = AppData.GetInstance();
		}
		
		/// <summary>
		/// Writes the plot in a fixed field order that Deserialize must read back the same way.
		/// Buildings and animals are stored as indices into the town map's building list and
		/// apdat_.humans_, so those lists must be in the same order when loading. The animal count
		/// and each params_ entry length are written as sbyte and must stay at or below 127; every
		/// other value is cut to a short.
		/// </summary>
		public void Serialize(OutputStream os)
		{
			// -1 marks a plot with no data; Deserialize checks for the same value.
			int hatakeid = -1;
			if(data_ != null) hatakeid = data_.id_;
			
			StreamUtil.WriteShort(os, (short)hatakeid);
			StreamUtil.WriteShort(os, (short)state_);
			StreamUtil.WriteInt(os, frame_);
			
			Map map = apdat_.scene_.GetTownMap();
			StreamUtil.WriteShort(os, (short)buildings_.Size());
			for(int i = 0; i < buildings_.Size(); i++)
			{
				Building building = buildings_.ElementAt(i);
				StreamUtil.WriteShort(os, (short)map.buildings_.IndexOf(building));
			}
			
			StreamUtil.WriteByte(os, (sbyte)animals_.Size());
			for(int i = 0; i < animals_.Size(); i++)
			{
				StreamUtil.WriteShort(os, (short)apdat_.humans_.IndexOf(animals_.ElementAt(i)));
			}
			
			StreamUtil.WriteBoolean(os, michiganai_);
			
			// Each params_ entry is prefixed with its own length, so entries of different sizes
			// still round-trip.
			StreamUtil.WriteByte(os, (sbyte)params_.Size());
			for(int i = 0; i < params_.Size(); i++)
			{
				int[] ps = params_.ElementAt(i);
				StreamUtil.WriteByte(os, (sbyte)ps.Length);
				for(int j = 0; j < ps.Length; j++)
				{
					StreamUtil.WriteShort(os, (short)ps[j]);
				}
			}
			
			// The nine bonuses go out in index order and kanseiFrame_ goes last; Deserialize reads
			// them in the same order.
			StreamUtil.WriteShort(os, (short)bonusPara0_);
			StreamUtil.WriteShort(os, (short)bonusPara1_);
			StreamUtil.WriteShort(os, (short)bonusPara2_);
			StreamUtil.WriteShort(os, (short)bonusPara3_);
			StreamUtil.WriteShort(os, (short)bonusPara4_);
			StreamUtil.WriteShort(os, (short)bonusPara5_);
			StreamUtil.WriteShort(os, (short)bonusPara6_);
			StreamUtil.WriteShort(os, (short)bonusPara7_);
			StreamUtil.WriteShort(os, (short)bonusPara8_);
			StreamUtil.WriteInt(os, kanseiFrame_);
		}
		
		/// <summary>
		/// Indices read by Deserialize and held until DeserializeFinal resolves them;
		/// DeserializeFinal sets both to null afterwards.
		/// </summary>
		int[] deserializeBuildings_;
		int[] deserializeHumans_;
		
		/// <summary>
		/// Mirrors Serialize field by field. A plot id of -1 leaves data_ as it was. Building and
		/// animal references are only recorded as indices here; DeserializeFinal must be called
		/// later to turn them into objects.
		/// </summary>
		public void Deserialize(InputStream stream)
		{
			int hdid = StreamUtil.ReadShort(stream);
			if(hdid != -1)
			{
				data_ = apdat_.hatakeData_[hdid];
			}
			state_ = StreamUtil.ReadShort(stream);
			frame_ = StreamUtil.ReadInt(stream);

			Map map = apdat_.scene_.GetTownMap();
		
			// The building count was written as a short and the animal count as a byte, so they
			// are read back with matching widths.
			int num = StreamUtil.ReadShort(stream);
			deserializeBuildings_ = new int[num];
			for(int i = 0; i < num; i++)
			{
				deserializeBuildings_[i] = StreamUtil.ReadShort(stream);
			}
			
			num = StreamUtil.ReadByte(stream);
			deserializeHumans_ = new int[num];
			for(int i = 0; i < num; i++)
			{
				deserializeHumans_[i] = StreamUtil.ReadShort(stream);
			}
			
			michiganai_ = StreamUtil.ReadBoolean(stream);
			
			// params_ is replaced, not appended to, so entries from before the load are dropped.
			params_ = new Vector<int[]>();
			num = StreamUtil.ReadByte(stream);
			for(int i = 0; i < num; i++)
			{
				int length = StreamUtil.ReadByte(stream);
				int[] ps = new int[length];
				for(int j = 0; j < length; j++)
				{
					ps[j] = StreamUtil.ReadShort(stream);
				}
				params_.AddElement(ps);
			}
			
			bonusPara0_ = StreamUtil.ReadShort(stream);
			bonusPara1_ = StreamUtil.ReadShort(stream);
			bonusPara2_ = StreamUtil.ReadShort(stream);
			bonusPara3_ = StreamUtil.ReadShort(stream);
			bonusPara4_ = StreamUtil.ReadShort(stream);
			bonusPara5_ = StreamUtil.ReadShort(stream);
			bonusPara6_ = StreamUtil.ReadShort(stream);
			bonusPara7_ = StreamUtil.ReadShort(stream);
			bonusPara8_ = StreamUtil.ReadShort(stream);
			kanseiFrame_ = StreamUtil.ReadInt(stream);
		}
		
		/// <summary>
		/// Must run after the town map buildings and apdat_.humans_ are loaded in their saved
		/// order, because indices are resolved by position. Indices of -1 are skipped. Unlike
		/// AddBuilding, it does not set each building's hatake_ back-link.
		/// </summary>
		public void DeserializeFinal()
		{
			Map map = apdat_.scene_.GetTownMap();
			
			// The lists are rebuilt even when no indices are pending, so a second call leaves both
			// lists empty.
			buildings_ = new Vector<Building>();
			if(deserializeBuildings_ != null)
			{
				for(int i = 0; i < deserializeBuildings_.Length; i++)
				{
					int bdid = deserializeBuildings_[i];
					
					if(bdid != -1)
					{
						Building building = map.buildings_.ElementAt(bdid);
						buildings_.AddElement(building);
					}
				}
				deserializeBuildings_ = null;
			}
			
			animals_ = new Vector<Human>();
			if(deserializeHumans_ != null)
			{
				for(int i = 0; i < deserializeHumans_.Length; i++)
				{
					int hmid = deserializeHumans_[i];
					
					if(hmid != -1)
					{
						Human human = apdat_.humans_.ElementAt(hmid);
						animals_.AddElement(human);
					}
				}
				deserializeHumans_ = null;
			}

			// 畑が読みきれてなければここで消しておく.
			deserializeHumans_ = null;
		}
		
		/// <summary>
		/// Ignores a building that is already listed and links the building back to this plot, so
		/// repeated calls keep the list free of duplicates.
		/// </summary>
		public void AddBuilding(Building building)
		{
			if(!buildings_.Contains(building))
			{
				buildings_.AddElement(building);
				building.hatake_ = this;
			}
		}

		/// <summary>
		/// Replaces the plot data and resets growth to state 0. When add_animal is set and the old
		/// data is category 2, its animals are removed first: during normal play they walk out
		/// through ReturnExit, but only if the data really changes; while the map loads they are
		/// dropped from apdat_.humans_ whatever the new data is. After the swap, a new category-2
		/// kind spawns one animal per building. Every building's combinations and goods are
		/// refreshed, and all camera links are cleared.
		/// </summary>
		public void SetHatakeData(data.HatakeData data, bool add_animal = true)
		{
			// 動物の居る畑を別の畑に作り変える場合は、居なくなるので、事前に動物を消しておく.
			if(add_animal)
			{
				if(data_ != null)
				{
					if(data_.category_ == 2)
					{
						Map map = apdat_.scene_.GetTownMap();
						if(!map.loading_)
						{
							if(data_ != data)
							{
								for(int i = 0; i < animals_.Size(); i++)
								{
									Human animal = animals_.ElementAt(i);
									animal.home_ = null;
									animal.ReturnExit(true);
								}
								animals_.RemoveAllElements();
							}
						}
						else
						{
							
							for(int i = 0; i < animals_.Size(); i++)
							{
								Human animal = animals_.ElementAt(i);
								animal.home_ = null;
								apdat_.humans_.RemoveElement(animal);
							}
							animals_.RemoveAllElements();
						}
					}
				}
			}
			
			// Keeps the old data so that animals are spawned only when the kind actually changes.
			data.HatakeData befdata = data_;
			data_ = data;

			// ChangeState also zeroes frame_, so growth restarts from the beginning.
			ChangeState(STATE_0);
			
			// データ交換後はキャッシュリセットが必要.
			ClearCacheValue();
			
			if(add_animal)
			{
				if(data_ != null)
				{
					if(befdata != data_ && data_.category_ == 2)
					{
						// One gate is chosen for the whole batch; each animal is held back 20
						// ticks more than the one before it (0, 20, 40 for three buildings).
						int[] pos = apdat_.scene_.GetTownMap().GetRandomGate(true);
						
						for(int i = 0; i < buildings_.Size(); i++)
						{
							Building building = buildings_.ElementAt(i);
							
							Human animal = new Human(2, data_.chara_);
							AppearAnimal(animal, building, pos, i * 20);
						}
					}
				}
			}
			
			// Camera links are cleared in both directions: humans pointing at the building, then
			// the building's own human and flag.
			for(int i = 0; i < buildings_.Size(); i++)
			{
				Building building = buildings_.ElementAt(i);
				building.UpdateCombinations(null, false);
				building.UpdateSyouhin(false);

				for(int j = 0; j < apdat_.humans_.Size(); j++)
				{
					Human human = apdat_.humans_.ElementAt(j);
					if(human.cameraBuilding_ == building)
					{
						human.cameraBuilding_ = null;
					}
				}
				building.cameraHuman_ = null;
				building.camera_ = false;
			}
		}
		
		/// <summary>
		/// 動物をランダムで現れる.
		/// </summary>
		public void AppearAnimal(int num)
		{
			int[] pos = apdat_.scene_.GetTownMap().GetRandomGate(true);
				
			for(int i = 0; i < num; i++)
			{
				// なるべく別の場所に動物が現れて欲しいので.
				int idx = AppData.Random(buildings_.Size());
				Building newpos = null;
				for(int j = 0; j < buildings_.Size(); j++)
				{
					// Adding Size before the modulo keeps the index within 0 to Size-1 for any
					// non-negative j + idx.
					Building building = buildings_.ElementAt((j + idx + buildings_.Size()) % buildings_.Size());
					
					bool find = true;
					for(int k = 0; k < animals_.Size(); k++)
					{
						Human other = animals_.ElementAt(k);
						
						if(other.queueXi_ == building.xi_ && other.queueYi_ == building.yi_)
						{
							find = false;
							break;
						}
					}
					if(find)
					{
						newpos = building;
						break;
					}
					
				}
				
				if(newpos == null)
				{
					newpos = buildings_.ElementAt(AppData.Random(buildings_.Size()));
				}

				Human animal = new Human(2, data_.chara_);
				AppearAnimal(animal, newpos, pos, i * 20);
			}
		}
		
		/// <summary>
		/// Places the animal at the centre of the building's chip and registers it in both
		/// apdat_.humans_ and animals_. During normal play it is given state 1 and the wait before
		/// its queue, so it appears after a delay; while the map loads it only gets the queue. It
		/// then may spawn one child.
		/// </summary>
		public void AppearAnimal(Human animal, Building building, int[] gate_pos, int wait = 0)
		{
			// 動物は下に生成.
			MapChip mapchip = building.GetMapChip();
			Map map = mapchip.map_;
			int[] c = mapchip.GetCenter();
			animal.x_ = c[0];
			animal.y_ = c[1];
			animal.map_ = map;
			animal.home_ = building;
			animal.visit_ = building;
			apdat_.humans_.AddElement(animal);
			animals_.AddElement(animal);
			if(!map.loading_)
			{
				animal.AddCommandState(1);
				animal.AddCommandWait(wait);
				animal.SetQueue(7, -1, mapchip.xi_, mapchip.yi_, 0);
			}
			else
			{
				animal.SetQueue(7, -1, mapchip.xi_, mapchip.yi_, 0);
			}
			
			// 子供
			int xnum = 0;
			for(int i = 0; i < apdat_.humans_.Size(); i++)
			{
				Human human = apdat_.humans_.ElementAt(i);
				if(human.type_ != 2) continue;
				if(BitUtil.Check(human.flag_, 8)) continue;
				data.Character cdata = human.GetCharacter();
				if(cdata.Check(32))
				{
					if(cdata.id_ == animal.GetCharacter().oyako_)
					{
						xnum++;
					}
				}
			}

			if(xnum < animal.GetCharacter().childNum_)
			{
				animal.groupType_ = 3;
				animal.groupChildren_ = new Vector<Human>();
				// The child uses the oyako_ character and is linked to the parent as group owner,
				// both with group type 3. It starts on the parent's position in state 11, waits 20
				// ticks and then switches to state 0. It is not added to animals_; GetAnimalNum
				// counts it through groupChildren_.
				Human child = new Human(2, animal.GetCharacter().oyako_);
				apdat_.humans_.Add(child);
				animal.groupChildren_.AddElement(child);
				child.groupOwner_ = animal;
				child.groupType_ = 3;
				child.map_ = animal.map_;
				child.x_ = animal.x_;
				child.y_ = animal.y_;
				child.ChangeState(11);
				child.AddCommandWait(20, false);
				child.AddCommandState(0);
			}
		}
		
		/// <summary>
		/// 畑の状態を変化させる.
		/// </summary>
		public void ChangeState(int state)
		{
			state_ = state;
			frame_ = 0;
			// はえてくる.
			if(state_ == STATE_5 || state_ == STATE_0)
			{
				apdat_.frmGame_.ResetOffscreen();				
			}
		}
				
		/// <summary>
		/// 値の取得.
		/// </summary>
		public int GetParam(int p, bool bonus = true)
		{
			int param = 0;
			if(data_ == null) return 0;
			if(bonus)
			{
				if(_cache_param[p] != -1)
				{
					return _cache_param[p];
				}
			}
			
			// シーズン一致.
			bool match_season = (data_.season_ == AppData.GetInstance().GetSeason());
			
			int baseValue = 0
				;
			if(p == 0)
			{
				baseValue = data_.GetParam(p);
				param += baseValue;
				param += bonusPara0_;
			}
			else if(p == 1)
			{
				baseValue = data_.GetParam(p);
				param += baseValue;
				param += bonusPara1_;
			}
			else if(p == 2)
			{
				baseValue = data_.GetParam(p);
				param += baseValue;				
				param += bonusPara2_;				
			}
			else if(p == 3)
			{
				baseValue = data_.GetParam(p);
				param += baseValue;				
				param += bonusPara3_;				
			}
			else if(p == 4)
			{
				baseValue = data_.GetParam(p);
				param += baseValue;				
				param += bonusPara4_;				
			}
			else if(p == 5)
			{
				baseValue = data_.GetParam(p);
				param += baseValue * buildings_.Size();				
				param += bonusPara5_;				
			}
			else if(p == 6)
			{
				baseValue = data_.GetParam(p);
				param += baseValue;				
				param += bonusPara6_;				
			}
			else if(p == 7)
			{
				baseValue = data_.GetParam(p);
				param += baseValue * buildings_.Size();				
				param += bonusPara7_;				
			}
			else if(p == 8)
			{
				baseValue = data_.GetParam(p);
				param += baseValue;
				param += bonusPara8_;
			}
			
			// ほかの動物の餌としないかぎりは、病気中は強制的に値を下げる.
			if(data_ != null)
			{
				if(data_.category_ == 2)
				{
					if(GetKenkou() == KENKOU_BAD)
					{
						param = AppData.ClampMin(param / 2, 1);
					}
				}
			}
			
			// The percentage uses the unhalved data value and is at least 1: base 40 at rate 10
			// adds 4, base 5 at rate 10 adds 1, not 0.
			if(bonus)
			{
				param += GetCombinationBonus(p);
				// 基本値ボーナス.
				if(p == 0)
				{
					// The rate for parameter p is read from combination slot BaseBonus + p, so the
					// five rates sit in consecutive slots.
					int bonusRate = GetCombinationBonus((int)data.CmbCategory.BaseBonus);
					if(bonusRate > 0)
					{
						int bonusValue = (baseValue * bonusRate) / 100;
						if(bonusValue < 1) bonusValue = 1;
						param += bonusValue;						
					}
				}
				else if(p == 1)
				{
					int bonusRate = GetCombinationBonus((int)data.CmbCategory.BaseBonus + 1);
					if(bonusRate > 0)
					{
						int bonusValue = (baseValue * bonusRate) / 100;
						if(bonusValue < 1) bonusValue = 1;
						param += bonusValue;						
					}
				}
				else if(p == 2)
				{
					int bonusRate = GetCombinationBonus((int)data.CmbCategory.BaseBonus + 2);
					if(bonusRate > 0)
					{
						int bonusValue = (baseValue * bonusRate) / 100;
						if(bonusValue < 1) bonusValue = 1;
						param += bonusValue;						
					}
				}
				else if(p == 3)
				{
					int bonusRate = GetCombinationBonus((int)data.CmbCategory.BaseBonus + 3);
					if(bonusRate > 0)
					{
						int bonusValue = (baseValue * bonusRate) / 100;
						if(bonusValue < 1) bonusValue = 1;
						param += bonusValue;						
					}
				}
				else if(p == 4)
				{
					int bonusRate = GetCombinationBonus((int)data.CmbCategory.BaseBonus + 4);
					if(bonusRate > 0)
					{
						int bonusValue = (baseValue * bonusRate) / 100;
						if(bonusValue < 1) bonusValue = 1;
						param += bonusValue;						
					}
				}
			}
			
			if(p == 0)
			{
				param = AppData.ClampMax(param, 999);
			}
			else if(p == 1)
			{
				param = AppData.ClampMax(param, 999);
			}
			else if(p == 2)
			{
				param = AppData.ClampMax(param, 999);
			}
			else if(p == 3)
			{
				param = AppData.ClampMax(param, 999);
			}
			else if(p == 8)
			{
				// Index 8 is capped by the bonus-inclusive value of index 7, even when this call
				// was made with bonus false.
				param = AppData.ClampMax(param, GetParam(7));
			}
			
			if(bonus)
			{
				_cache_param[p] = param;
			}
			return param;
		}

		/// <summary>
		/// Per-index result cache for GetParam; -1 means not computed.
		/// </summary>
		int[] _cache_param;
		
		/// <summary>
		/// Per-index result cache for GetCombinationBonus; -1 means not computed.
		/// </summary>
		int[] _cache_combination_bonus;

		/// <summary>
		/// Sums the bonus for combination slot p from three sources: each building's combination
		/// entries, as value times count with a minimum of 1 per matching entry (value 0 with count
		/// 3 still adds 1); the combination of any child chip on the tiles under each building,
		/// added once without that minimum; and the plot's own combinations_. The result is cached
		/// until ClearCacheValue, so code that changes combination lists must clear the cache.
		/// </summary>
		public int GetCombinationBonus(int p)
		{
			if(_cache_combination_bonus[p] != -1)
			{
				return _cache_combination_bonus[p];
			}
			
			int param = 0;
			// 各区画に割り当てられているコンビネーションと、この畑全体に割り当てられているコンビネーションの値をセット.
			for(int i = 0; i < buildings_.Size(); i++)
			{
				Building building = buildings_.ElementAt(i);
				
				for(int j = 0; j < building.combinations_.Size(); j++)
				{
					int[] ap = building.combinations_.ElementAt(j);
					data.CombinationData cmb = apdat_.combinationData_[ap[0]];
					if(cmb.hatakeParamType_ != p) continue;
					int pval = cmb.hatakeValue_ * ap[1];
					
					// ボーナス値が0.xの時に0になってしまうので 1を挿入.
					if(pval <= 0) pval = 1;
					param += pval;
				}
				
				// マップチップがコンビネーション物だったら.
				data.ChipModel model = building.GetModel();
				for(int i2 = 0; i2 < model.structure_.Length; i2++)
				{
					for(int j2 = 0; j2 < model.structure_[i2].Length; j2++)
					{
						// A building's xi_, yi_ is the bottom-right tile of its footprint: a 2x2
						// model at (10, 8) covers x 9 to 10 and y 7 to 8.
						int xi = building.xi_ - (model.structure_[i2].Length - 1) + j2;
						int yi = building.yi_ - (model.structure_.Length - 1) + i2;
						if(building.map_.mapchips_[yi][xi].child_ == null) continue;
						data.ChipModel model2 = building.map_.mapchips_[yi][xi].child_.GetModel();
						if(model2.childCmb_ == -1) continue;
						data.CombinationData cmb2 = apdat_.combinationData_[model2.childCmb_];
						if(cmb2.hatakeParamType_ != p) continue;
						int pval = cmb2.hatakeValue_;
						param += pval;
					}
				}
			}

			for(int j = 0; j < combinations_.Size(); j++)
			{
				int[] ap = combinations_.ElementAt(j);
				data.CombinationData cmb = apdat_.combinationData_[ap[0]];
				if(cmb.hatakeParamType_ != p) continue;
				int pval = cmb.hatakeValue_ * ap[1];
				
				// ボーナス値が0.xの時に0になってしまうので 1を挿入.
				if(pval <= 0) pval = 1;
				param += pval;
			}
			
			_cache_combination_bonus[p] = param;
			
			return param;
		}
		
		/// <summary>
		/// Tri-state cache: -1 not computed, 0 false, 1 true.
		/// </summary>
		int _cache_exist_combination_item = -1;

		/// <summary>
		/// Reports whether any combination on a building, or on a child chip under one, has flag 8.
		/// It returns on the first hit. The plot-level combinations_ list is not part of this
		/// check.
		/// </summary>
		public bool ExistCombinationItem()
		{
			if(_cache_exist_combination_item != -1)
			{
				return (_cache_exist_combination_item == 1);
			}
			
			// 各区画に割り当てられているコンビネーションと、この畑全体に割り当てられているコンビネーションの値をセット.
			for(int i = 0; i < buildings_.Size(); i++)
			{
				Building building = buildings_.ElementAt(i);
				
				for(int j = 0; j < building.combinations_.Size(); j++)
				{
					int[] ap = building.combinations_.ElementAt(j);
					data.CombinationData cmb = apdat_.combinationData_[ap[0]];
					if(cmb.Check(8))
					{
						_cache_exist_combination_item = 1;
						return true;
					}
				}
				
				// マップチップがコンビネーション物だったら.
				data.ChipModel model = building.GetModel();
				for(int i2 = 0; i2 < model.structure_.Length; i2++)
				{
					for(int j2 = 0; j2 < model.structure_[i2].Length; j2++)
					{
						int xi = building.xi_ - (model.structure_[i2].Length - 1) + j2;
						int yi = building.yi_ - (model.structure_.Length - 1) + i2;
						if(building.map_.mapchips_[yi][xi].child_ == null) continue;
						data.ChipModel model2 = building.map_.mapchips_[yi][xi].child_.GetModel();
						if(model2.childCmb_ == -1) continue;
						data.CombinationData cmb2 = apdat_.combinationData_[model2.childCmb_];
						if(cmb2.Check(8))
						{
							_cache_exist_combination_item = 1;
							return true;
						}
					}
				}
			}

			_cache_exist_combination_item = 0;
			
			return false;
		}
		
		/// <summary>
		/// 描画される畑画像のフレーム.
		/// </summary>
		public int GetDrawChipFrame()
		{
			if(data_ == null) return -1;
			if(state_ == STATE_1)
			{
				return 1;
			}
			else if(state_ == STATE_2)
			{
				return 2;
			}
			else if(state_ == STATE_3)
			{
				return 3;
			}
			else if(state_ == STATE_4)
			{
				return 4;
			}
			else if(state_ == STATE_5)
			{
				return 0;
			}
			return -1;
		}
		
		/// <summary>
		/// States 1 to 4 share the growth overlay seityouSeb_, and state 5 uses the chip model's
		/// own overlay. Without data, with a model of -1 or in state 0 the result is -1, and Draw
		/// then skips the overlay.
		/// </summary>
		public int GetDrawChipSeb()
		{
			if(data_ == null) return -1;
			if(data_.model_ != -1)
			{
			// 成長途中はエフェクトあり.
				if(state_ == STATE_1)
				{
					return data_.seityouSeb_;
				}
				else if(state_ == STATE_2)
				{
					return data_.seityouSeb_;
				}
				else if(state_ == STATE_3)
				{
					return data_.seityouSeb_;
				}
				else if(state_ == STATE_4)
				{
					return data_.seityouSeb_;
				}
				else if(state_ == STATE_5)
				{
					return data_.GetChipModel().seb_;
				}
			}
			return -1;
		}
		
		/// <summary>
		/// Picks a worker animation for the current state from that state's list by seed modulo
		/// length: seed 7 with 3 entries selects entry 1. An empty list for the state, or state 5,
		/// falls through to workAnim5_; 16 is returned when that list is empty too. seed must be
		/// non-negative because C# % keeps the sign.
		/// </summary>
		public int GetHumanSeb(int seed)
		{
			if(data_ == null) return -1;
			if(state_ == STATE_0)
			{
				if(data_.workAnim0_.Length > 0)
				{
					int animseed = seed % data_.workAnim0_.Length;
					return apdat_.visitAnimeData_[data_.workAnim0_[animseed]].sebHuman_;
				}
			}
			else if(state_ == STATE_1)
			{
				if(data_.workAnim1_.Length > 0)
				{
					int animseed = seed % data_.workAnim1_.Length;
					return apdat_.visitAnimeData_[data_.workAnim1_[animseed]].sebHuman_;
				}
			}
			else if(state_ == STATE_2)
			{
				if(data_.workAnim2_.Length > 0)
				{
					int animseed = seed % data_.workAnim2_.Length;
					return apdat_.visitAnimeData_[data_.workAnim2_[animseed]].sebHuman_;
				}
			}
			else if(state_ == STATE_3)
			{
				if(data_.workAnim3_.Length > 0)
				{
					int animseed = seed % data_.workAnim3_.Length;
					return apdat_.visitAnimeData_[data_.workAnim3_[animseed]].sebHuman_;
				}
			}
			else if(state_ == STATE_4)
			{
				if(data_.workAnim4_.Length > 0)
				{
					int animseed = seed % data_.workAnim4_.Length;
					return apdat_.visitAnimeData_[data_.workAnim4_[animseed]].sebHuman_;
				}
			}
			if(data_.workAnim5_.Length > 0)
			{
				int animseed = seed % data_.workAnim5_.Length;
				return apdat_.visitAnimeData_[data_.workAnim5_[animseed]].sebHuman_;
			}
			return 16;
		}
		
		/// <summary>
		/// Uses the same state and seed selection as GetHumanSeb but returns the whole animation
		/// record, or null when no list applies.
		/// </summary>
		public data.VisitAnimeData GetVisitAnimeData(int seed)
		{
			if(data_ == null) return null;
			if(state_ == STATE_0)
			{
				if(data_.workAnim0_.Length > 0)
				{
					int animseed = seed % data_.workAnim0_.Length;
					return apdat_.visitAnimeData_[data_.workAnim0_[animseed]];
				}
			}
			else if(state_ == STATE_1)
			{
				if(data_.workAnim1_.Length > 0)
				{
					int animseed = seed % data_.workAnim1_.Length;
					return apdat_.visitAnimeData_[data_.workAnim1_[animseed]];
				}
			}
			else if(state_ == STATE_2)
			{
				if(data_.workAnim2_.Length > 0)
				{
					int animseed = seed % data_.workAnim2_.Length;
					return apdat_.visitAnimeData_[data_.workAnim2_[animseed]];
				}
			}
			else if(state_ == STATE_3)
			{
				if(data_.workAnim3_.Length > 0)
				{
					int animseed = seed % data_.workAnim3_.Length;
					return apdat_.visitAnimeData_[data_.workAnim3_[animseed]];
				}
			}
			else if(state_ == STATE_4)
			{
				if(data_.workAnim4_.Length > 0)
				{
					int animseed = seed % data_.workAnim4_.Length;
					return apdat_.visitAnimeData_[data_.workAnim4_[animseed]];
				}
			}
			if(data_.workAnim5_.Length > 0)
			{
				int animseed = seed % data_.workAnim5_.Length;
				return apdat_.visitAnimeData_[data_.workAnim5_[animseed]];
			}
			return null;
		}
		
		/// <summary>
		/// フレーム数を加算して成長を促進する.
		/// </summary>
		public bool AddFrame(int add, Building building)
		{
			if(add <= 0) return false;
			// 病気時は成長しない.
			if(GetKenkou() == KENKOU_BAD) return false;
			if(state_ == STATE_0)
			{
				frame_ = (frame_ + add) % int.MaxValue;
			}
			else if(state_ == STATE_1)
			{
				int limit = data_.work1_;
				if(frame_ >= limit - 20)
				{
					frame_ = (frame_ + add) % int.MaxValue;
				}
			}
			else if(state_ == STATE_2)
			{
				int limit = data_.work2_;
				if(frame_ >= limit - 20)
				{
					frame_ = (frame_ + add) % int.MaxValue;
				}
			}
			else if(state_ == STATE_3)
			{
				int limit = data_.work3_;
				if(frame_ >= limit - 20)
				{
					frame_ = (frame_ + add) % int.MaxValue;
				}
			}
			else if(state_ == STATE_4)
			{
				int limit = data_.work4_;
				if(frame_ >= limit - 20)
				{
					frame_ = (frame_ + add) % int.MaxValue;
				}
			}
			else if(state_ == STATE_5 && apdat_.CheckAlreadyEvent(69) && !building.camera_ && apdat_.GetWeather() == 0)
			{
				frame_ = (frame_ + add) % int.MaxValue;
				if(frame_ >= data_.work5_)
				{
					frame_ = 0;
					return true;
				}
			}
			
			return false;
		}
		
		/// <summary>
		/// Tick counter that spreads fractional growth speed over whole frames.
		/// </summary>
		public int update_ = 0;
		
		/// <summary>
		/// Order matters: experience entries drain and the combination-item flag refreshes even
		/// without plot data; then the completion countdown runs, growth speed is derived and
		/// frame_ advances through the stage rules. When kanseiFrame_ reaches 0, a form for the
		/// first building's chip is pushed and the season combinations are rebuilt. That rebuild
		/// works only because Season no longer sees a countdown.
		/// </summary>
		public void Update()
		{
			update_ = (update_ + 1) % int.MaxValue;
			
			UpdateParameter();

			existCombinationItem_ = ExistCombinationItem();
			if(data_ == null) return;
			
			if(kanseiFrame_ > 0)
			{
				kanseiFrame_--;
				if(kanseiFrame_ == 0)
				{
					SubForm sf = new SubForm(36);
					sf.mapchip_ = buildings_.FirstElement().GetMapChip();
					apdat_.Push(sf);
						
					// The exclusion list is cleared first so this plot's neighbours are all
					// rebuilt.
					PrepareChangeSeason();
					Season(true);
				}
			}
			
			// フレーム毎の上がり下がりを考慮.
			int fixframe = 1;

			// 畑の状態	.
			if(state_ >= STATE_0 && state_ <= STATE_5)
			{
				// 野菜単体の時.
				
				// ここで更新されるのはスピード.
				int timebonus = GetCombinationBonus((int)data.CmbCategory.KenkouInit);
				
				// 基本的な畑成長量.
				int baseSpeed = 100;
				
				// オフシーズンは半分の時間でしか成長できない.
				if(data_.season_ != AppData.GetInstance().GetSeason())
				{
					// Off season halves the speed before weather applies: off season with weather
					// 2 gives 50 * 25 / 100 = 12.
					baseSpeed = 50;
				}
				
				if(state_ == STATE_5)
				{
					// 完成形は雨の時だけ成長速度が低下する.
					if(AppData.GetInstance().GetWeather() == 2)
					{
						baseSpeed = baseSpeed * 25 / 100;
					}
					if(AppData.GetInstance().GetWeather() == 4)
					{
						baseSpeed = baseSpeed * 50 / 100;
					}
				}
				else
				{
					// 天候が悪い日は成長速度が低下.
					if(AppData.GetInstance().GetWeather() == 2)
					{
						baseSpeed = baseSpeed * 25 / 100;
					}
					if(AppData.GetInstance().GetWeather() == 4)
					{
						baseSpeed = baseSpeed * 50 / 100;
					}
				}
				
				// 畑の速度を計算.
				int beforeValue = (update_ * (baseSpeed + timebonus)) / 100;
				int afterValue = ((update_ + 1) * (baseSpeed + timebonus)) / 100;
				fixframe = afterValue - beforeValue;
				if(fixframe < 0)
				{
					fixframe = 0;
				}
			}

			// ここで更新されるのはスピード.
			int speedbonus = GetCombinationBonus((int)data.CmbCategory.FrameChanger);
			
			// In rain-type weather 2 or 4 the completed plot keeps a minimal bonus of 1, so it
			// still advances at the reduced speed.
			if(state_ == STATE_5)
			{
				if(AppData.GetInstance().GetWeather() == 2)
				{
					speedbonus = 1;
				}
				if(AppData.GetInstance().GetWeather() == 4)
				{
					speedbonus = 1;
				}
			}
			
			// 病気の時は成長が止まる.
			if(GetKenkou() == KENKOU_BAD)
			{
				fixframe = 0;
				speedbonus = 0;
			}

			int state = state_;
			if(state_ == STATE_0)
			{
				int limit = GetFrameLimit(data_, state);

				if(speedbonus > 0)
				{
					frame_ = (frame_ + fixframe) % int.MaxValue;
				}
				
				// 選択状態でもフレームが増えてしまうので注意.
				if(frame_ >= data_.work0_ * buildings_.Size())
				{
					ChangeState(STATE_1);
				}
			}
			else if(state_ == STATE_1)
			{
				int limit = GetFrameLimit(data_, state);
				// Frames advance freely until 20 before the limit; the rest needs speedbonus or
				// AddFrame. With limit 100 the counter stops at 80 without a bonus.
				if(frame_ < limit - 20 || speedbonus > 0)
				{
					frame_ = (frame_ + fixframe) % int.MaxValue;
				}
				if(frame_ >= limit)
				{
					ChangeState(STATE_2);
				}
			}
			else if(state_ == STATE_2)
			{
				int limit = GetFrameLimit(data_, state);
				if(frame_ < limit - 20 || speedbonus > 0)
				{
					frame_ = (frame_ + fixframe) % int.MaxValue;
				}
				if(frame_ >= limit)
				{
					ChangeState(STATE_3);
				}
			}
			else if(state_ == STATE_3)
			{
				int limit = GetFrameLimit(data_, state);
				if(frame_ < limit - 20 || speedbonus > 0)
				{
					frame_ = (frame_ + fixframe) % int.MaxValue;
				}
				if(frame_ >= limit)
				{
					ChangeState(STATE_4);
				}
			}
			else if(state_ == STATE_4)
			{
				int limit = GetFrameLimit(data_, state);
				if(frame_ < limit - 20 ||speedbonus > 0)
				{
					frame_ = (frame_ + fixframe) % int.MaxValue;
				}
				if(frame_ >= limit)
				{
					ChangeState(STATE_5);
					
					// The completion countdown lasts as long as effect 21, so Update's season
					// rebuild starts when that effect ends.
					int fmax = AppData.GetInstance().resGame_.seb[21].GetMaxFrame();
					kanseiFrame_ = fmax;
					for(int j = 0; j < buildings_.Size(); j++)
					{
						Building building = buildings_.ElementAt(j);
						MapChip mapchip = building.GetMapChip();
						data.ChipModel model = building.GetModel();
						int dx = mapchip.drawX_ + 24;
						// The effect is raised 12 pixels per extra row of model height: a 3-row
						// model is lifted 24.
						int dy = mapchip.drawY_ - ((model.GetHeightNum() - 1) * 12);
						AppData.GetInstance().AddEffectGameAnimation(
							AppData.GetInstance().effect_,
							51,
							dx - 24,
							dy,
							0);
						AppData.GetInstance().AddEffectGameAnimation(
							AppData.GetInstance().effect_,
							21,
							dx,
							dy,
							0);
					}
				}
			}
			else if(state_ == STATE_5)
			{
				// Each time work5_ is reached, one building not already in camera mode is picked,
				// starting from a random one and wrapping, and gets effect 48 and camera mode.
				// When all are in camera mode nothing happens.
				if(speedbonus > 0)
				{
					int limit = GetFrameLimit(data_, state);
					frame_ = (frame_ + fixframe) % int.MaxValue;
					if(frame_ >= limit)
					{
						frame_ = 0;
						
						int idx = AppData.Random(buildings_.Size());
						for(int i = 0; i < buildings_.Size(); i++)
						{
							int sel = (i + idx) % buildings_.Size();
							Building building = buildings_.ElementAt(sel);
							if(building.camera_) continue;
							MapChip mapchip = building.GetMapChip();
							apdat_.AddEffectGameAnimation(apdat_.effect_, 48, mapchip.GetDrawX() + 24, mapchip.GetDrawY(), 0);
							building.camera_ = true;
							building.cameraHuman_ = null;
							break;
						}
					}
				}
			}
			else
			{
				
				// 選択状態でもフレームが増えてしまうので注意.
				frame_ = (frame_ + 1) % int.MaxValue;
			}
		}
		
		/// <summary>
		/// Limit for the given state using the passed data rather than data_. State 0 is work0_
		/// plus half of work0_ per building, halved before multiplying: 31 with 3 buildings gives
		/// 31 + 15 * 3 = 76. No data or an unknown state gives 0.
		/// </summary>
		public int GetFrameLimit(data.HatakeData data, int state)
		{
			if(data == null) return 0;
			
			int ds = state_;
			if(state == STATE_0)
			{
				return data.work0_ +  (data.work0_ / 2 * buildings_.Size());
			}
			else if(state == STATE_1)
			{
				return data.work1_;
			}
			else if(state == STATE_2)
			{
				return data.work2_;
			}
			else if(state == STATE_3)
			{
				return data.work3_;
			}
			else if(state == STATE_4)
			{
				return data.work4_;
			}
			else if(state == STATE_5)
			{
				return data.work5_;
			}
			else
			{
				return 0;
			}
		}

		/// <summary>
		/// Starts a new season round for all plots: the buildings remembered as already rebuilt
		/// optionally have their season effect counter and effect flags reset, and the list is
		/// emptied so every plot's neighbours are rebuilt again.
		/// </summary>
		public static void PrepareChangeSeason(bool clear_counter = true)
		{
			if(clear_counter)
			{
				for(int i = 0; i < _excludeSeasonBuilding.Size(); i++)
				{
					Building b = _excludeSeasonBuilding.ElementAt(i);
					b.effSeasonCnt_ = 0;
					b.effectTypeFlag_ = 0;
				}
			}
			_excludeSeasonBuilding.RemoveAllElements();
		}
		
		/// <summary>
		/// 季節の変わり目に実行.
		/// </summary>
		public void Season(bool build = false)
		{
			if(state_ != STATE_5) return;
			if(kanseiFrame_ > 0) return;
			
			UpdateCombination(build);
		}
		
		/// <summary>
		/// Rebuilds the combinations around every building of the plot. Caches are cleared first.
		/// For each neighbour within range 2 that also has this building within its own range 2 and
		/// is not excluded, its list is emptied and refilled by _update_combination against each of
		/// its neighbours. The effect delay starts at fmax + 5 and grows to the largest wait
		/// returned. In build mode goods are refreshed as well. Neighbours outside this plot are
		/// then excluded for the rest of the round, and the plot's season bonus is refreshed.
		/// </summary>
		public void UpdateCombination(bool build)
		{
			ClearCacheValue();
			
			// シーズンにあっているかどうか.
			int fmax = 0;
			// fmax stays 0, so no extra delay, unless building or in season. Once an in-season
			// building sets it, later buildings keep the value.
			if(build)
			{
				fmax = AppData.GetInstance().resGame_.seb[21].GetMaxFrame() + 5;
			}
			bool match2 = data_.season_ == AppData.GetInstance().GetSeason();

			// 常にこのかくけっかくに適用されているコンビネーションを更新する.
			for(int i = 0; i < buildings_.Size(); i++)
			{
				Building building = buildings_.ElementAt(i);

				data.ChipModel model = building.GetModel();
				MapChip mapchip = building.GetMapChip();

				if(data_.season_ == AppData.GetInstance().GetSeason())
				{
					int dx = mapchip.drawX_;
					int dy = mapchip.drawY_ - ((model.GetHeightNum() - 1) * 12);
					fmax = AppData.GetInstance().resGame_.seb[21].GetMaxFrame() + 5;
					AppData.GetInstance().AddEffectComAnimation(
						AppData.GetInstance().effect_,
						25,
						dx,
						dy,
						fmax);
					sKisetsuEffectWait_ = fmax + AppData.GetInstance().resCom_.seb[25].GetMaxFrame();
				}

				Vector<Building> others = building.GetAroundBuilding(2);
				for(int i2 = 0; i2 < others.Size(); i2++)
				{
					Building other = others.ElementAt(i2);
					if(_excludeSeasonBuilding.Contains(other)) continue;

					Vector<Building> others2 = other.GetAroundBuilding(2);
					if(!others2.Contains(building)) continue;
						
					other.combinations_.RemoveAllElements();
					int wait = fmax + 5;
					
					for(int j = 0; j < others2.Size(); j++)
					{
						Building tbd = others2.ElementAt(j);
						
						int wait2 = other._update_combination(tbd, tbd, match2, wait, others2, this, (build && buildings_.Contains(other)));
						
						if(wait2 > wait)
						{
							wait = wait2;
						}
						if(build)
						{
							other._update_syouhin(tbd, build, fmax, buildings_);
						}
					}
					
					if(!buildings_.Contains(other))
					{
						_excludeSeasonBuilding.AddElement(other);
					}
				}
			}
			
			UpdateMySeasonBonus();
		}
		
		/// <summary>
		/// Removes every type-4 combination from the plot-level list, then adds each one back only
		/// while the plot is complete and its data season matches the current one. Each add and
		/// remove clears the caches.
		/// </summary>
		public void UpdateMySeasonBonus()
		{
			// リセット.
			for(int i = 0; i < apdat_.combinationData_.Length; i++)
			{
				if(apdat_.combinationData_[i] == null) continue;
				if(apdat_.combinationData_[i].type_ != 4) continue;
				RemoveCombinationHatake(i);
			}

			if(data_ == null) return;
			if(state_ != STATE_5) return;
			
			if(data_.season_ == AppData.GetInstance().GetSeason() && state_ == STATE_5)
			{
				for(int i = 0; i < apdat_.combinationData_.Length; i++)
				{
					if(apdat_.combinationData_[i] == null) continue;
					if(apdat_.combinationData_[i].type_ != 4) continue;
					AddCombinationHatake(i);
				}
			}
		}
		
		/// <summary>
		/// 値の更新.
		/// </summary>
		public void UpdateParameter()
		{
			for(int i = params_.Size() - 1; i >= 0; i--)
			{
				int[] param = params_.ElementAt(i);
				if(param[PARAMS_WAIT] > 0)
				{
					param[PARAMS_WAIT]--;
				}
				else
				{
					param[PARAMS_FRAME]++;
					int pfa = param[PARAMS_VALUE] / 5;
					if(pfa == 0)
					{
						if(0 < param[PARAMS_VALUE])
						{
							pfa = AppData.ClampMax(1, param[PARAMS_VALUE]);
						}
						if(param[PARAMS_VALUE] < 0)
						{
							pfa = AppData.ClampMin(-1, param[PARAMS_VALUE]);
						}
					}
					param[PARAMS_VALUE] -= pfa;
					
					if(param[PARAMS_TYPE] == PARAM_TYPE_EXP)
					{
						int oldLevel = data_.level_;
						int add = data_.AddExp(pfa);
						param[PARAMS_VALUE] += add;
						// The first transfer while the finish wait is 0 sets it to 20, keeping the
						// entry alive for about 20 ticks after it stops moving.
						if(pfa != 0 && param[PARAMS_FINISH_WAIT] == 0)
						{
							param[PARAMS_FINISH_WAIT] = 20;
						}
						
						if(oldLevel != data_.level_)
						{
							SubForm sf = new SubForm(45);
							sf.hatakedata_ = data_;
							AppData.GetInstance().Push(sf);
						}
					}
					
					if(param[PARAMS_FINISH_WAIT] > 0)
					{
						param[PARAMS_FINISH_WAIT]--;
					}
					
					if(param[PARAMS_VALUE] == 0 && param[PARAMS_FINISH_WAIT] == 0)
					{
						params_.RemoveElementAt(i);
					}
				}
			}
		}
		
		/// <summary>
		/// Builds the entry in PARAMS_* slot order; the tile is kept so ExistParamExp can find it.
		/// </summary>
		public void AddParamExp(int value, int wait, int xi, int yi)
		{
			params_.AddElement(
				new int[] {
					0, // 経験値ですよ.
					0, 
					wait,
					0,
					value,
					xi,
					yi});
		}
		
		public bool ExistParamExp(int xi, int yi)
		{
			for(int i = 0; i < params_.Size(); i++)
			{
				int[] param = params_.ElementAt(i);
				
				if(param[PARAMS_TYPE] != PARAM_TYPE_EXP) continue;
				if(param[PARAMS_XI] == xi && param[PARAMS_YI] == yi)
				{
					return true;
				}
			}
			return false;
		}
		
		/// <summary>
		/// Searches only the per-building combination lists for an entry with this id from this
		/// source tile; the plot-level list is not checked.
		/// </summary>
		public bool ExistCombination(int cmbId, int fromXi, int fromYi)
		{
			// 同一のコンビネーションだけいいよ.
			for(int j = 0; j < buildings_.Size(); j++)
			{
				Building building = buildings_.ElementAt(j);
				for(int k = 0; k < building.combinations_.Size(); k++)
				{
					int[] ap = building.combinations_.ElementAt(k);
					if(ap[0] != cmbId) continue;
					if(ap[2] == fromXi && ap[3] == fromYi)
					{
						return true;
					}
				}
			}
			return false;
		}
		
		/// <summary>
		/// True when any per-building combination has this parameter type; UpdateKenkou uses type
		/// 15 to decide whether rain harms the plot.
		/// </summary>
		public bool ExistCombination(int type)
		{
			// 同一のコンビネーションだけいいよ.
			for(int j = 0; j < buildings_.Size(); j++)
			{
				Building building = buildings_.ElementAt(j);
				for(int k = 0; k < building.combinations_.Size(); k++)
				{
					int[] ap = building.combinations_.ElementAt(k);
					data.CombinationData cd = apdat_.combinationData_[ap[0]];
					if(cd.hatakeParamType_ == type)
					{
						return true;
					}
				}
			}
			return false;
		}
		
		/// <summary>
		/// 自分自身に適用されたコンビネーションを更新.
		/// </summary>
		public bool AddCombinationHatake(int cmdId, int xi = -1, int yi = -1, bool unique = false)
		{
			// 重複して入れようとしたらキャンセル.
			if(unique)
			{
				for(int i = 0; i < combinations_.Size(); i++)
				{
					int[] kv = combinations_.ElementAt(i);
					if(kv[0] == cmdId && kv[2] == xi && kv[3] == yi)
					{
						return false;
					}
				}
			}

			combinations_.AddElement(new int[] {cmdId, 1, xi, yi});
			
			ClearCacheValue();
			
			return true;
		}

		/// <summary>
		/// Walks backwards so every entry with the id is removed without skipping one.
		/// </summary>
		public void RemoveCombinationHatake(int cmdId)
		{
			for(int i = combinations_.Size() - 1; i >= 0; i--)
			{
				int[] kv = combinations_.ElementAt(i);
				if(kv[0] == cmdId)
				{
					combinations_.RemoveElementAt(i);
				}
			}
			
			ClearCacheValue();
		}
		
		// 値が重複しているのも計算するので注意.
		public Vector<int[]> GetCombination()
		{
			Vector<int[]> ret = new Vector<int[]>();
			
			// 各区画に割り当てられているコンビネーションと、この畑全体に割り当てられているコンビネーションの値をセット.
			for(int i = 0; i < buildings_.Size(); i++)
			{
				Building building = buildings_.ElementAt(i);
				
				for(int j = 0; j < building.combinations_.Size(); j++)
				{
					int[] ap = building.combinations_.ElementAt(j);
					ret.AddElement(ap);
				}

				// マップチップがコンビネーション物だったら.
				data.ChipModel model = building.GetModel();
				for(int i2 = 0; i2 < model.structure_.Length; i2++)
				{
					for(int j2 = 0; j2 < model.structure_[i2].Length; j2++)
					{
						int xi = building.xi_ - (model.structure_[i2].Length - 1) + j2;
						int yi = building.yi_ - (model.structure_.Length - 1) + i2;
						if(building.map_.mapchips_[yi][xi].child_ == null) continue;
						data.ChipModel model2 = building.map_.mapchips_[yi][xi].child_.GetModel();
						if(model2.childCmb_ == -1) continue;
						data.CombinationData cmb2 = apdat_.combinationData_[model2.childCmb_];
						int[]kv = new int[4];
						kv[0] = cmb2.id_;
						kv[1] = 0;
						kv[2] = xi;
						kv[3] = yi;
						kv[1]++;
						ret.AddElement(kv);
					}
				}
			}

			for(int j = 0; j < combinations_.Size(); j++)
			{
				int[] ap = combinations_.ElementAt(j);
				ret.AddElement(ap);
			}
			
			return ret;
		}
		
		/// <summary>
		/// An index outside 0 to 8 sets nothing, but the caches are still cleared.
		/// </summary>
		public void SetBonusParam(int p, int value)
		{
			if(p == 0)
			{
				bonusPara0_ = value;
			}
			else if(p == 1)
			{
				bonusPara1_ = value;
			}
			else if(p == 2)
			{
				bonusPara2_ = value;
			}
			else if(p == 3)
			{
				bonusPara3_ = value;
			}
			else if(p == 4)
			{
				bonusPara4_ = value;
			}
			else if(p == 5)
			{
				bonusPara5_ = value;
			}
			else if(p == 6)
			{
				bonusPara6_ = value;
			}
			else if(p == 7)
			{
				bonusPara7_ = value;
			}
			else if(p == 8)
			{
				bonusPara8_ = value;
			}
			
			ClearCacheValue();
		}
		
		/// <summary>
		/// この畑に対してゆかりのある住民を取得しますの.
		/// </summary>
		public Vector<Human> GetAroundResident()
		{
			Vector<Human> ret = new Vector<Human>();
			
			Vector<Human> residents = apdat_.GetResidentList();
			for(int i = 0; i < buildings_.Size(); i++)
			{
				Building building = buildings_.ElementAt(i);
				for(int j = 0; j < residents.Size(); j++)
				{
					Human resident = residents.ElementAt(j);
					if(ret.Contains(resident)) continue;
					

					int[] range = resident.home_.GetAroundRect(resident.GetWalkRange());
					
					data.ChipModel model2 = building.GetModel();
					
					int left = building.xi_ - (model2.GetWidthNum() - 1);
					int top = building.yi_ - (model2.GetHeightNum() - 1);
					int right = building.xi_;
					int bottom = building.yi_;
					
					bool inrange = 
						(range[0] <= right &&
							range[1] <= bottom &&
							range[2] >= left &&
							!(range[3] < top));
					if(inrange)
					{
						ret.AddElement(resident);
					}
				}
			}
			
			return ret;
		}
		
		/// <summary>
		/// この畑にいる動物の数を取得するの.
		/// </summary>
		public int GetAnimalNum()
		{
			int num = 0;
			for(int i = 0; i < animals_.Size(); i++)
			{
				Human animal = animals_.ElementAt(i);
				num++;
				if(animal.groupChildren_ != null)
				{
					num += animal.groupChildren_.Size();
				}
			}
			return num;
		}
		
		/// <summary>
		/// この畑にいる成体の動物の数を取得するの.
		/// </summary>
		public int GetAnimalNumOtona()
		{
			return animals_.Size();
		}
		
		/// <summary>
		/// この畑にいる子供の動物の数を取得するの.
		/// </summary>
		public int GetAnimalNumKodomo()
		{
			int num = 0;
			for(int i = 0; i < animals_.Size(); i++)
			{
				Human animal = animals_.ElementAt(i);
				if(animal.groupChildren_ != null)
				{
					num += animal.groupChildren_.Size();
				}
			}
			return num;
		}
		
		/// <summary>
		/// 病気なら1.
		/// </summary>
		public int GetKenkou()
		{
			// 10, 9, 8, 7, 6, 5, 4, 3, 2, 1
			// ここで0になってしまう.
			if(kenkou_ > 0)
			{
				return KENKOU_FINE;
			}
			else
			{
				return KENKOU_BAD;
			}
		}
		
		/// <summary>
		/// 雨が確定して降っていて、防雨コンビネーションがなかった時の健康値の上がり下がり値.
		/// </summary>
		public void UpdateKenkou(int weather)
		{
			if(data_ == null) return;
			if(data_.category_ != 2) return; // 動物しか病気にかからないの.
			if(state_ != STATE_5) return; // 完成品が形成された状態じゃないと病気が進まない.
			if(weather == 2 ||
				weather == 4)
			{
				if(!ExistCombination(15))
				{
					kenkou_ -= AppData.Random(3);
					if(kenkou_ == 0)
					{
						kenkou_ -= 1 + AppData.Random(3);
					}
				}
			}
			else
			{
				if(kenkou_ < 0)
				{
					kenkou_++;
				}
				if(kenkou_ == 0)
				{
					kenkou_ = KENKOU_INIT_VALUE;
				}
			}
		}

		/// <summary>
		/// -1 marks every cache slot as not computed, so the next GetParam, GetCombinationBonus or
		/// ExistCombinationItem call recomputes.
		/// </summary>
		public void ClearCacheValue()
		{
			for(int i = 0; i < _cache_combination_bonus.Length; i++)
			{
				_cache_combination_bonus[i] = -1;
			}
			for(int i = 0; i < _cache_param.Length; i++)
			{
				_cache_param[i] = -1;
			}
			_cache_exist_combination_item = -1;
		}

		/// <summary>
		/// Requires data_. Category 0 draws layers 0 to 2 of chip model 19, then the growth
		/// overlay, then layers 3 and 4, so the overlay sits between them. Category 1 draws model
		/// 17 with the overlay on top, and any other category draws through data_.Draw.
		/// </summary>
		public void Draw(kairo.unity.ui.Graphics g, int x, int y)
		{
			if(data_.category_ == 0)
			{
				apdat_.DrawChipModel(g, apdat_.chipModels_[19], x, y, true, 14, 0);
				apdat_.DrawChipModel(g, apdat_.chipModels_[19], x, y, true, 14, 1);
				apdat_.DrawChipModel(g, apdat_.chipModels_[19], x, y, true, 14, 2);

				if(GetDrawChipSeb() != -1)
				{
					apdat_.resChip_.seb[GetDrawChipSeb()].DrawFrame(g,x, y, apdat_.imgChip_, GetDrawChipFrame(),-1);
				}

				apdat_.DrawChipModel(g, apdat_.chipModels_[19], x, y, true, 14, 3);
				apdat_.DrawChipModel(g, apdat_.chipModels_[19], x, y, true, 14, 4);
			}
			else if(data_.category_ == 1)
			{
				apdat_.DrawChipModel(g, apdat_.chipModels_[17], x, y, true);
				if(GetDrawChipSeb() != -1)
				{
					apdat_.resChip_.seb[GetDrawChipSeb()].DrawFrame(g, x, y, apdat_.imgChip_, GetDrawChipFrame(), -1);
				}
			}
			else
			{
				data_.Draw(g, x, y);
			}
		}
	}
}
