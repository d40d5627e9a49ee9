using System;
using main;
using data;
using java.io;
using java.util;
using kairo.unity.util;

namespace game {

/** マップ上に建てた施設（畑の区画、家、お店、置物なども一軒ずつ） */
public class Building {
	public const int CMB_ID = 0;
	public const int CMB_COUNT = 1;
	public const int CMB_XI = 2;
	public const int CMB_YI = 3;

	public const int SYOUHIN_ID = 0;
	public const int SYOUHIN_TERM_NUM = 1;

	/** ふきだしを出している時間 */
	private const int FUKIDASHI_FRAME = 60;
	/** 客がいる時にふきだしを出す確率(1/n) */
	private const int FUKIDASHI_RATE = 240;
	/** 発見エフェクトの長さ */
	private const int FIND_EFFECT_FRAME = 60;
	private const int FIND_SYOUHIN_EFFECT_FRAME = 25;
	/** エフェクトをずらす間隔 */
	private const int EFFECT_INTERVAL = 10;

	private static AppData apdat_;

	/** falseの間は完成のお知らせを出さない */
	public static bool log_ = true;
	/** 読み込み時のコンビネーション、商品更新の回数(呼ばれた回数、実際に計算した回数) */
	public static int _cnt_cmb, _cnt_cmb2, _cnt_syouhin, _cnt_syouhin2;
	/** まとめて更新する時、計算済みの建物(null なら毎回計算する) */
	public static Vector<Building> _exclude_combination_buildings;
	public static Vector<Building> _exclude_syouhin_buildings;
	/** コンビネーション、商品を初めて見つけた時のイベントまでの待ち */
	public static int sFindCombinationWait_ = -1;
	public static int sFindSyouhinWait_ = -1;

	public Map map_;
	/** 位置(右下の基準マス) */
	public int xi_, yi_;
	ChipModel model_;
	int frame_;

	/** 所属する畑 */
	public Hatake hatake_;
	/** 畑の組み直し中に一時的に所属する畑 */
	public Hatake hatakeTemp_;
	/** 訪問中の人 */
	public Vector<Human> humans_;
	/** 道につながっていない */
	public bool michiganai_;
	/** コンビネーション {id, count, 相手のxi, 相手のyi} */
	public Vector<int[]> combinations_;
	/** 写真が撮れる */
	public bool camera_;
	public Human cameraHuman_;
	/** 乗り物に乗っている人 */
	public Human vehicleHuman_;
	/** 住人 */
	public Human resident_;
	/** 売っている商品 {商品id, 条件数} 先頭が基本の商品 */
	public Vector<int[]> syouhin_;
	/** 置いているアイテムと残りフレーム */
	public ItemData item_;
	public int itemFrame_;
	/** 建築の残りフレーム */
	public long buildWait_;
	public long buildMaxWait_;
	public bool existCombinationItem_;
	/** 季節のコンビネーション効果を受けた数 */
	public int effSeasonCnt_;
	/** 表示済みのエフェクトの種類(パラメータ種類のビット) */
	public int effectTypeFlag_;
	/** 読み込み時に壊れていた建物の印 */
	public bool _remove;
	public int fukidashiNo_;
	public int fukidashiTime_;
	public int animFrame_;

	int[] _cache_param = new int[ChipModel.PARAM_END];
	int[] _cache_combination_bonus = new int[CombinationData.CHIP_PARAM_TYPE12 + 1];
	Vector<int[]> _old_combinations;

	int deserializeHatake_ = -1;
	int deserializeCameraHuman_ = -1;
	int deserializeVehicleHuman_ = -1;
	int deserializeResident_ = -1;
	int[] deserializeHumans_;

	public Building() {
		Init(null, 0, 0);
	}

	public Building(Map map, int xi, int yi) {
		Init(map, xi, yi);
	}

	private void Init(Map map, int xi, int yi) {
		if (apdat_ == null) {
			apdat_ = AppData.GetInstance();
		}
		map_ = map;
		xi_ = xi;
		yi_ = yi;
		humans_ = new Vector<Human>();
		combinations_ = new Vector<int[]>();
		syouhin_ = new Vector<int[]>();
		fukidashiNo_ = -1;
		ClearCacheValue();
	}

	// //////////////////////////////////////////////////////////////////////////
	// モデル

	public ChipModel GetModel(bool _bTryMakingSyouhin = false) {
		return model_;
	}

	public int GetModelId() {
		return (model_ == null) ? -1 : model_.id_;
	}

	public void SetModelId(int id) {
		SetModelId(id, frame_);
	}

	public void SetModelId(int id, int frame) {
		model_ = (id == -1) ? null : apdat_.chipModels_[id];
		frame_ = frame;
		ClearCacheValue();
	}

	public int GetFrame() {
		return frame_;
	}

	public void SetFrame(int frame) {
		frame_ = frame;
	}

	public MapChip GetMapChip() {
		return map_.mapchips_[yi_][xi_];
	}

	public bool Check(int flag) {
		return model_ != null && model_.Check(flag);
	}

	public string GetName() {
		if (resident_ != null) {
			return resident_.GetName();
		}
		return string.Empty;
	}

	public int GetHeight() {
		return (model_ == null) ? 0 : model_.height_;
	}

	public bool IsHatake() {
		return hatake_ != null;
	}

	public HatakeData GetHatakeData() {
		return (hatake_ == null) ? null : hatake_.data_;
	}

	public Human GetHomeResident() {
		return resident_;
	}

	public void SetResident(Human human) {
		resident_ = human;
	}

	public void SetItem(ItemData item, int frame) {
		item_ = item;
		itemFrame_ = frame;
	}

	// //////////////////////////////////////////////////////////////////////////
	// 建築

	public bool IsConstructing() {
		return buildWait_ > 0;
	}

	/** 工事中の絵のフレーム(工事の進み具合) */
	public int GetBuildFrame() {
		if (!IsConstructing()) {
			return 0;
		}
		int max = apdat_.resChip_.seb[apdat_.chipModels_[ChipModel.CHIP_KOUZI].seb_].GetMaxFrame();
		if (buildMaxWait_ <= 0) {
			return 0;
		}
		int frame = (int) ((buildMaxWait_ - buildWait_) * max / buildMaxWait_);
		return AppData.Clamp(frame, 0, max - 1);
	}

	public void BuildEnd(bool skip) {
		buildWait_ = 0;
		GetMapChip().BuildEnd(skip);
		if (map_.loading_) {
			return;
		}
		if (log_ && !skip && model_ != null) {
			map_.AddMapHistory(StringUtil.Replace(Language.LT("<0>が完成しました"), model_.name_), null, -1, 0);
		}
		UpdateCombinations(this, !skip);
		UpdateSyouhin(this, !skip, 0, null);
	}

	/** 建物を壊す(自分が乗っているマスを全部空にする) */
	public void DestructEnd(bool smoke) {
		map_.buildings_.RemoveElement(this);
		if (model_ == null) {
			GetMapChip().DestructEnd(smoke);
			return;
		}
		for (int y = 0; y < model_.structure_.Length; y++) {
			for (int x = 0; x < model_.structure_[y].Length; x++) {
				int xi = xi_ - (model_.structure_[y].Length - 1) + x;
				int yi = yi_ - (model_.structure_.Length - 1) + y;
				if (!map_.CheckDataRange(xi, yi)) continue;
				MapChip chip = map_.mapchips_[yi][xi];
				if (chip.modelObj_ != null && (chip.modelObj_.building_ == this || chip.GetBuilding() == this)) {
					chip.DestructEnd(smoke);
				}
			}
		}
	}

	/**
	 * 毎フレームの更新
	 * @return 見た目が変わった(建築が終わった)らtrue
	 */
	public bool Update() {
		bool changed = false;
		animFrame_ = (animFrame_ + 1) % int.MaxValue;
		if (item_ != null && itemFrame_ > 0) {
			itemFrame_--;
		}
		if (buildWait_ > 0) {
			buildWait_--;
			if (buildWait_ <= 0) {
				BuildEnd(false);
				changed = true;
			}
			return changed;
		}
		fukidashiTime_ = (fukidashiTime_ + 1) % int.MaxValue;
		if (fukidashiNo_ != -1) {
			if (fukidashiTime_ >= FUKIDASHI_FRAME) {
				fukidashiNo_ = -1;
				fukidashiTime_ = 0;
			}
		} else if (model_ != null && model_.fukidashi_.Length > 0 && humans_.Size() > 0
				&& AppData.Random(FUKIDASHI_RATE) == 0) {
			fukidashiNo_ = model_.fukidashi_[AppData.Random(model_.fukidashi_.Length)];
			fukidashiTime_ = 0;
		}
		return changed;
	}

	// //////////////////////////////////////////////////////////////////////////
	// パラメータ

	/**
	 * 施設の値(0:料金 1:維持費 2:魅力 3:景色)。売っている商品の値を足す
	 * @param bonus コンビネーションの値も足すならtrue
	 */
	public int GetParam(int p, bool bonus = true) {
		if (model_ == null) {
			return 0;
		}
		if (bonus && _cache_param[p] != int.MinValue) {
			return _cache_param[p];
		}
		int param = model_.GetParam(p, false);
		for (int i = 0; i < syouhin_.Size(); i++) {
			param += apdat_.syouhinData_[syouhin_.ElementAt(i)[SYOUHIN_ID]].GetParamChip(p);
		}
		if (bonus) {
			param += GetCombinationBonus(p);
		}
		param = AppData.ClampMin(param, 0);
		if (bonus) {
			_cache_param[p] = param;
		}
		return param;
	}

	public int GetTotalEarnings() {
		return GetParam(ChipModel.PARAM_0, true);
	}

	public int GetUpkeep() {
		return GetParam(ChipModel.PARAM_1, true);
	}

	public int GetDestructCost() {
		return (model_ == null) ? 0 : model_.removal_;
	}

	/** 売っている商品の効果(SyouhinData.KOUKA_*)の合計 */
	public int GetSyouhinKouka(int k) {
		int ret = 0;
		for (int i = 0; i < syouhin_.Size(); i++) {
			ret += apdat_.syouhinData_[syouhin_.ElementAt(i)[SYOUHIN_ID]].GetParamKouka(k);
		}
		return ret;
	}

	/** 商品を売っていればその値、売っていなければ0 */
	public int GetSyouhinValue(int syouhinId, int p) {
		for (int i = 0; i < syouhin_.Size(); i++) {
			if (syouhin_.ElementAt(i)[SYOUHIN_ID] == syouhinId) {
				return apdat_.syouhinData_[syouhinId].GetParamChip(p);
			}
		}
		return 0;
	}

	/** コンビネーションによる値(CombinationData.CHIP_PARAM_TYPE*) */
	public int GetCombinationBonus(int p) {
		if (_cache_combination_bonus[p] != int.MinValue) {
			return _cache_combination_bonus[p];
		}
		int param = 0;
		for (int i = 0; i < combinations_.Size(); i++) {
			int[] ap = combinations_.ElementAt(i);
			CombinationData cmb = apdat_.combinationData_[ap[CMB_ID]];
			if (cmb.chipParamType_ != p) continue;
			int pval = cmb.chipValue_ * ap[CMB_COUNT];
			if (pval <= 0) pval = 1;
			param += pval;
		}
		Vector<CombinationData> items = GetChildCombinations();
		for (int i = 0; i < items.Size(); i++) {
			CombinationData cmb = items.ElementAt(i);
			if (cmb.chipParamType_ != p) continue;
			param += cmb.chipValue_;
		}
		_cache_combination_bonus[p] = param;
		return param;
	}

	/** コンビネーション(CombinationData.CHIP_PARAM_TYPE*)の数 */
	public int GetCombinationBonusCount(int p) {
		int count = 0;
		for (int i = 0; i < combinations_.Size(); i++) {
			int[] ap = combinations_.ElementAt(i);
			if (apdat_.combinationData_[ap[CMB_ID]].chipParamType_ == p) {
				count += ap[CMB_COUNT];
			}
		}
		Vector<CombinationData> items = GetChildCombinations();
		for (int i = 0; i < items.Size(); i++) {
			if (items.ElementAt(i).chipParamType_ == p) {
				count++;
			}
		}
		return count;
	}

	/** アイテムのコンビネーションがあるか */
	public bool ExistCombinationItem() {
		for (int i = 0; i < combinations_.Size(); i++) {
			int[] ap = combinations_.ElementAt(i);
			if (apdat_.combinationData_[ap[CMB_ID]].Check(CombinationData.FLAG_ITEM)) {
				return true;
			}
		}
		Vector<CombinationData> items = GetChildCombinations();
		for (int i = 0; i < items.Size(); i++) {
			if (items.ElementAt(i).Check(CombinationData.FLAG_ITEM)) {
				return true;
			}
		}
		return false;
	}

	/** 自分のマスに置いた置物のコンビネーション */
	private Vector<CombinationData> GetChildCombinations() {
		Vector<CombinationData> ret = new Vector<CombinationData>();
		if (model_ == null) {
			return ret;
		}
		for (int y = 0; y < model_.structure_.Length; y++) {
			for (int x = 0; x < model_.structure_[y].Length; x++) {
				int xi = xi_ - (model_.structure_[y].Length - 1) + x;
				int yi = yi_ - (model_.structure_.Length - 1) + y;
				if (!map_.CheckDataRange(xi, yi)) continue;
				Building child = map_.mapchips_[yi][xi].child_;
				if (child == null || child.GetModel() == null) continue;
				if (child.GetModel().childCmb_ == -1) continue;
				ret.AddElement(apdat_.combinationData_[child.GetModel().childCmb_]);
			}
		}
		return ret;
	}

	/** 自分のマスに置いた置物の数 */
	public int GetChildNum() {
		return GetChildNumItem(null);
	}

	/** 自分のマスに置いた置物の数(itemがnullでなければそのアイテムを使っているものだけ) */
	public int GetChildNumItem(ItemData item) {
		int num = 0;
		if (model_ == null) {
			return 0;
		}
		for (int y = 0; y < model_.structure_.Length; y++) {
			for (int x = 0; x < model_.structure_[y].Length; x++) {
				int xi = xi_ - (model_.structure_[y].Length - 1) + x;
				int yi = yi_ - (model_.structure_.Length - 1) + y;
				if (!map_.CheckDataRange(xi, yi)) continue;
				Building child = map_.mapchips_[yi][xi].child_;
				if (child == null) continue;
				if (item != null && child.item_ != item) continue;
				num++;
			}
		}
		return num;
	}

	public void ClearCacheValue() {
		for (int i = 0; i < _cache_param.Length; i++) {
			_cache_param[i] = int.MinValue;
		}
		for (int i = 0; i < _cache_combination_bonus.Length; i++) {
			_cache_combination_bonus[i] = int.MinValue;
		}
		// 畑の値はHatakeのもの(コンテストのボーナスでも変わる)
		if (hatake_ != null) {
			hatake_.ClearCacheValue();
		}
	}

	// //////////////////////////////////////////////////////////////////////////
	// 周囲

	/** 周囲の範囲 {left, top, right, bottom} (区画内に収める) */
	public int[] GetAroundRect(int range) {
		int[] rect = apdat_.GetAroundRect2(map_, xi_, yi_, range, model_);
		return new int[] { rect[0], rect[1], rect[2], rect[3] };
	}

	/** 周囲の建物(自分も含む) */
	public Vector<Building> GetAroundBuilding(int range) {
		Vector<Building> ret = new Vector<Building>();
		int[] rect = GetAroundRect(range);
		for (int y = rect[1]; y <= rect[3]; y++) {
			for (int x = rect[0]; x <= rect[2]; x++) {
				Building b = map_.mapchips_[y][x].GetBuilding();
				if (b != null && !ret.Contains(b)) {
					ret.AddElement(b);
				}
			}
		}
		return ret;
	}

	private int GetEffectX() {
		return GetMapChip().drawX_ + 24;
	}

	private int GetEffectY() {
		return GetMapChip().drawY_ - ((model_ == null ? 1 : model_.GetHeightNum()) - 1) * 12;
	}

	// //////////////////////////////////////////////////////////////////////////
	// コンビネーション

	public void UpdateCombinations() {
		UpdateCombinations(null, false);
	}

	public void UpdateCombinations(bool effect) {
		UpdateCombinations(null, effect);
	}

	public void UpdateCombinations(Building from) {
		UpdateCombinations(from, false);
	}

	/**
	 * コンビネーションを計算しなおす
	 * @param from 変化のもとになった建物。nullでなければ周りの建物も計算しなおす
	 * @param effect 新しくできたコンビネーションのエフェクトを出す
	 */
	public void UpdateCombinations(Building from, bool effect) {
		_cnt_cmb++;
		int wait = _recalc_combinations(from, effect, 0);
		if (from == null) {
			return;
		}
		Vector<Building> arounds = GetAroundBuilding(CombinationData.RANGE);
		for (int i = 0; i < arounds.Size(); i++) {
			Building other = arounds.ElementAt(i);
			if (other == this) continue;
			wait = other._recalc_combinations(from, effect, wait);
		}
	}

	private int _recalc_combinations(Building from, bool effect, int wait) {
		if (_exclude_combination_buildings != null) {
			if (_exclude_combination_buildings.Contains(this)) {
				return wait;
			}
			_exclude_combination_buildings.AddElement(this);
		}
		_cnt_cmb2++;
		_old_combinations = combinations_;
		combinations_ = new Vector<int[]>();
		Vector<Building> arounds = GetAroundBuilding(CombinationData.RANGE);
		for (int i = 0; i < arounds.Size(); i++) {
			Building partner = arounds.ElementAt(i);
			wait = _update_combination(partner, from, true, wait, arounds, null, effect);
		}
		_old_combinations = null;
		UpdateCombinationCorner(effect);
		ClearCacheValue();
		if (hatake_ != null) {
			hatake_.ClearCacheValue();
		}
		existCombinationItem_ = ExistCombinationItem();
		return wait;
	}

	/**
	 * 相手の建物とのコンビネーションを自分に追加する
	 * @param partner 相手
	 * @param from 変化のもとになった建物(これが関係するものだけエフェクトを出す。nullなら全部)
	 * @param match hatakeが季節にあっているか
	 * @param wait エフェクトの開始待ち
	 * @param arounds 自分の周りの建物
	 * @param hatake 呼び出し元の畑(null可)
	 * @param effect エフェクトを出す
	 * @return 次のエフェクトの開始待ち
	 */
	public int _update_combination(Building partner, Building from, bool match, int wait, Vector<Building> arounds, Hatake hatake, bool effect) {
		ClearCacheValue();
		if (hatake_ != null) {
			hatake_.ClearCacheValue();
		}
		if (partner == null || partner == this || model_ == null || partner.GetModel() == null) {
			return wait;
		}
		if (IsConstructing() || partner.IsConstructing()) {
			return wait;
		}
		bool partnerActive = (partner.hatake_ != null && partner.hatake_ == hatake) ? match : IsHatakeActive(partner.hatake_);
		int season = apdat_.GetSeason();
		for (int i = 0; i < apdat_.combinationData_.Length; i++) {
			CombinationData cmb = apdat_.combinationData_[i];
			if (cmb == null) continue;
			if (cmb.type_ == CombinationData.TYPE_CORNER || cmb.type_ == CombinationData.TYPE_SEAZON) continue;
			if (cmb.season_ != -1 && cmb.season_ != season) continue;
			if (cmb.chips_.Length < 2) continue;
			bool hit = MatchCombination(cmb.chips_[0], this, true) && MatchCombination(cmb.chips_[1], partner, partnerActive);
			if (!hit && cmb.direction_ == CombinationData.DIRECTION_BOTH) {
				hit = MatchCombination(cmb.chips_[1], this, true) && MatchCombination(cmb.chips_[0], partner, partnerActive);
			}
			if (!hit) continue;
			if (!AddCombination(cmb, partner.xi_, partner.yi_)) continue;

			if (cmb.state_ != CombinationData.STATE_FINDED) {
				cmb.ChangeState(CombinationData.STATE_FINDED);
				if (effect && !cmb.Check(CombinationData.FLAG_DONT_CHECK)) {
					apdat_.AddEffectFindCombination(apdat_.effect_, GetEffectX(), GetEffectY(), FIND_EFFECT_FRAME, xi_, yi_, wait);
					sFindCombinationWait_ = Math.Max(sFindCombinationWait_, wait + FIND_EFFECT_FRAME);
				}
			}
			if (!effect) continue;
			if (from != null && from != this && from != partner) continue;
			if (ExistOldCombination(cmb.id_, partner.xi_, partner.yi_)) continue;
			int para = (hatake_ != null) ? cmb.hatakeParamType_ : cmb.chipParamType_;
			int value = (hatake_ != null) ? cmb.hatakeValue_ : cmb.chipValue_;
			if (partner.hatake_ != null || cmb.season_ != -1) {
				effSeasonCnt_++;
				if (para >= 0 && para < 32) {
					if (BitUtil.Check(effectTypeFlag_, 1 << para)) continue;
					effectTypeFlag_ = BitUtil.On(effectTypeFlag_, 1 << para);
				}
			}
			apdat_.AddEffectCombination(apdat_.effect_, GetEffectX(), GetEffectY(), model_.type_, para, value, wait);
			wait += EFFECT_INTERVAL;
		}
		return wait;
	}

	/** コンビネーションを追加。同じ相手からのもの、重ねられないもの(FLAG_COUNTなし)で既にあるものは追加しない */
	private bool AddCombination(CombinationData cmb, int xi, int yi) {
		for (int i = 0; i < combinations_.Size(); i++) {
			int[] ap = combinations_.ElementAt(i);
			if (ap[CMB_ID] != cmb.id_) continue;
			if (!cmb.Check(CombinationData.FLAG_COUNT)) return false;
			if (ap[CMB_XI] == xi && ap[CMB_YI] == yi) return false;
		}
		combinations_.AddElement(new int[] { cmb.id_, 1, xi, yi });
		ClearCacheValue();
		if (hatake_ != null) {
			hatake_.ClearCacheValue();
		}
		return true;
	}

	private bool ExistOldCombination(int id, int xi, int yi) {
		if (_old_combinations == null) {
			return false;
		}
		for (int i = 0; i < _old_combinations.Size(); i++) {
			int[] ap = _old_combinations.ElementAt(i);
			if (ap[CMB_ID] == id && ap[CMB_XI] == xi && ap[CMB_YI] == yi) {
				return true;
			}
		}
		return false;
	}

	/** 畑が効果を出せる状態か(季節にあった完成品) */
	private static bool IsHatakeActive(Hatake hatake) {
		if (hatake == null || hatake.data_ == null) {
			return false;
		}
		return hatake.state_ == Hatake.STATE_5 && hatake.data_.season_ == apdat_.GetSeason();
	}

	/**
	 * コンビネーションの条件 {種類, id} に建物があうか
	 * 種類 0:モデル 1:グループ(cmbType) 2:畑の種類
	 */
	private static bool MatchCombination(int[] chip, Building b, bool active) {
		ChipModel model = b.GetModel();
		if (chip[0] == CombinationData.PARAMTYPE_MODEL) {
			return model.id_ == chip[1] || model.refId_ == chip[1];
		} else if (chip[0] == CombinationData.PARAMTYPE_GROUP) {
			return BitUtil.Check(model.cmbType_, 1 << chip[1]);
		} else if (chip[0] == CombinationData.PARAMTYPE_HATAKE_TYPE) {
			return active && b.hatake_ != null && b.hatake_.data_ != null && b.hatake_.data_.type_ == chip[1];
		}
		return false;
	}

	/** 今の季節のイベントコーナーの範囲にあれば、そのコンビネーションを受ける */
	public void UpdateCombinationCorner(bool effect) {
		if (model_ == null || map_.cornerList_ == null) {
			return;
		}
		int left = xi_ - (model_.GetWidthNum() - 1);
		int top = yi_ - (model_.GetHeightNum() - 1);
		int wait = 0;
		// 畑はコーナーの効果を自分で持つので、一度外してから付け直す
		if (hatake_ != null) {
			for (int i = 0; i < map_.cornerList_.Length; i++) {
				if (map_.cornerList_[i].data_ == null) continue;
				for (int k = 0; k < map_.cornerList_[i].data_.cmbs_.Length; k++) {
					hatake_.RemoveCombinationHatake(map_.cornerList_[i].data_.cmbs_[k]);
				}
			}
		}
		for (int i = 0; i < map_.cornerList_.Length; i++) {
			Corner corner = map_.cornerList_[i];
			if (corner.data_ == null) continue;
			if (corner.GetSeason() != apdat_.GetSeason()) continue;
			if (corner.lotRight_ < left || xi_ < corner.lotLeft_ || corner.lotBottom_ < top || yi_ < corner.lotTop_) continue;
			for (int k = 0; k < corner.data_.cmbs_.Length; k++) {
				CombinationData cmb = apdat_.combinationData_[corner.data_.cmbs_[k]];
				bool added;
				if (hatake_ != null) {
					added = hatake_.AddCombinationHatake(cmb.id_, corner.xi_, corner.yi_, true);
				} else {
					added = AddCombination(cmb, corner.xi_, corner.yi_);
				}
				if (!added) continue;
				if (cmb.state_ != CombinationData.STATE_FINDED) {
					cmb.ChangeState(CombinationData.STATE_FINDED);
				}
				if (effect) {
					int para = (hatake_ != null) ? cmb.hatakeParamType_ : cmb.chipParamType_;
					int value = (hatake_ != null) ? cmb.hatakeValue_ : cmb.chipValue_;
					apdat_.AddEffectEventCorner(apdat_.effect_, GetEffectX(), GetEffectY(), model_.type_, para, value, wait);
					wait += EFFECT_INTERVAL;
					effSeasonCnt_++;
				}
			}
		}
	}

	// //////////////////////////////////////////////////////////////////////////
	// 商品

	public void UpdateSyouhin(bool effect) {
		UpdateSyouhin(null, effect, 0, null);
	}

	/**
	 * 売る商品を更新する
	 * @param from 変化のもとになった建物。nullでなければ周りの建物も更新する
	 * @param effect 新しく売り出した商品のエフェクトを出す
	 * @param wait エフェクトの開始待ち
	 * @param sources エフェクトを出すもとになる建物(nullなら全部)
	 */
	public void UpdateSyouhin(Building from, bool effect, int wait, Vector<Building> sources) {
		_cnt_syouhin++;
		wait = _recalc_syouhin(from, effect, wait, sources);
		if (from == null) {
			return;
		}
		Vector<Building> arounds = GetAroundBuilding(SyouhinData.RANGE);
		for (int i = 0; i < arounds.Size(); i++) {
			Building other = arounds.ElementAt(i);
			if (other == this) continue;
			wait = other._recalc_syouhin(from, effect, wait, sources);
		}
	}

	private int _recalc_syouhin(Building from, bool effect, int wait, Vector<Building> sources) {
		if (_exclude_syouhin_buildings != null) {
			if (_exclude_syouhin_buildings.Contains(this)) {
				return wait;
			}
			_exclude_syouhin_buildings.AddElement(this);
		}
		return _update_syouhin(from, effect, wait, sources);
	}

	/**
	 * 周りの建物から売れる商品を決め直す
	 * @param partner 変化のもとになった建物(エフェクトの出どころ)
	 * @return 次のエフェクトの開始待ち
	 */
	public int _update_syouhin(Building partner, bool effect, int wait, Vector<Building> sources) {
		_cnt_syouhin2++;
		Vector<int[]> old = syouhin_;
		syouhin_ = new Vector<int[]>();
		ClearCacheValue();
		if (model_ == null) {
			return wait;
		}
		if (model_.syouhin_ != -1) {
			syouhin_.AddElement(new int[] { model_.syouhin_, 0 });
		}
		if (IsConstructing()) {
			return wait;
		}
		Vector<Building> arounds = GetAroundBuilding(SyouhinData.RANGE);
		arounds.RemoveElement(this);
		for (int i = 0; i < apdat_.syouhinData_.Length; i++) {
			SyouhinData s = apdat_.syouhinData_[i];
			if (s == null || s.id_ == model_.syouhin_) continue;
			if (!MatchSyouhinChip(s, model_)) continue;
			if (!CheckSyouhinTerms(s, arounds)) continue;
			syouhin_.AddElement(new int[] { s.id_, s.terms_.Length });
			if (s.state_ != SyouhinData.STATE_FINDED) {
				s.ChangeState(SyouhinData.STATE_FINDED);
			}
			if (!effect || ExistSyouhin(old, s.id_)) continue;
			if (partner != null && partner != this && sources != null && !sources.Contains(partner)) continue;
			Building src = (partner != null && partner.map_ == map_) ? partner : this;
			int hatakeId = (src.hatake_ != null && src.hatake_.data_ != null) ? src.hatake_.data_.id_ : -1;
			apdat_.AddEffectFindSyouhin(apdat_.effect_, src.GetEffectX(), src.GetEffectY(), GetEffectX(), GetEffectY(), hatakeId, wait);
			sFindSyouhinWait_ = Math.Max(sFindSyouhinWait_, wait + FIND_SYOUHIN_EFFECT_FRAME);
			wait += EFFECT_INTERVAL;
		}
		return wait;
	}

	private static bool ExistSyouhin(Vector<int[]> list, int id) {
		for (int i = 0; i < list.Size(); i++) {
			if (list.ElementAt(i)[SYOUHIN_ID] == id) {
				return true;
			}
		}
		return false;
	}

	/** 商品を売るモデル {0:モデルid / 1:グループ, id} */
	private static bool MatchSyouhinChip(SyouhinData s, ChipModel model) {
		if (s.chip_.Length < 2) {
			return false;
		}
		if (s.chip_[0] == SyouhinData.PARAMTYPE_MODEL) {
			return s.chip_[1] == model.id_ || s.chip_[1] == model.refId_;
		} else if (s.chip_[0] == SyouhinData.PARAMTYPE_GROUP) {
			return BitUtil.Check(model.cmbType_, 1 << s.chip_[1]);
		}
		return false;
	}

	/** 周りの建物が商品の販売条件(すべて)を満たすか */
	private static bool CheckSyouhinTerms(SyouhinData s, Vector<Building> arounds) {
		for (int i = 0; i < s.terms_.Length; i++) {
			int[] term = s.terms_[i];
			int type = term[0];
			bool ok = false;
			if (type == SyouhinData.TERMTYPE_MODEL || type == SyouhinData.TERMTYPE_GROUP) {
				for (int j = 0; j < arounds.Size() && !ok; j++) {
					Building b = arounds.ElementAt(j);
					if (b.GetModel() == null || b.IsConstructing()) continue;
					if (type == SyouhinData.TERMTYPE_MODEL) {
						ok = b.GetModel().id_ == term[1] || b.GetModel().refId_ == term[1];
					} else {
						ok = BitUtil.Check(b.GetModel().cmbType_, 1 << term[1]);
					}
				}
			} else if (type == SyouhinData.TERMTYPE_HATAKE) {
				for (int j = 0; j < arounds.Size() && !ok; j++) {
					Hatake h = arounds.ElementAt(j).hatake_;
					ok = IsHatakeReady(h) && h.data_.id_ == term[1];
				}
			} else if (type >= SyouhinData.TERMTYPE_HANA_KAZU && type <= SyouhinData.TERMTYPE_KUDAMONO_KAZU) {
				ok = CountHatakeKinds(arounds, TERM_HATAKE_TYPE[type - SyouhinData.TERMTYPE_HANA_KAZU], -1) >= term[1];
			} else if (type >= SyouhinData.TERMTYPE_HANA_KISETSU && type <= SyouhinData.TERMTYPE_KUDAMONO_KISETSU) {
				ok = CountHatakeKinds(arounds, TERM_HATAKE_TYPE[type - SyouhinData.TERMTYPE_HANA_KISETSU], term[1]) >= term[2];
			}
			if (!ok) {
				return false;
			}
		}
		return true;
	}

	/** 販売条件の 花、野菜、動物、果物 の順の畑の種類 */
	private static readonly int[] TERM_HATAKE_TYPE = {
		HatakeData.TYPE_HANA, HatakeData.TYPE_YASAI, HatakeData.TYPE_DOUBUTSU, HatakeData.TYPE_KUDAMONO
	};

	/** 畑が育っている(動物はいるだけでよい) */
	private static bool IsHatakeReady(Hatake h) {
		if (h == null || h.data_ == null) {
			return false;
		}
		return h.data_.type_ == HatakeData.TYPE_DOUBUTSU || h.state_ == Hatake.STATE_5;
	}

	/** 周りの育っている畑の、種類(type)ごとの品種の数。season が-1でなければその季節のものだけ */
	private static int CountHatakeKinds(Vector<Building> arounds, int type, int season) {
		Vector<HatakeData> kinds = new Vector<HatakeData>();
		for (int j = 0; j < arounds.Size(); j++) {
			Hatake h = arounds.ElementAt(j).hatake_;
			if (!IsHatakeReady(h)) continue;
			if (h.data_.type_ != type) continue;
			if (season != -1 && h.data_.season_ != season) continue;
			if (!kinds.Contains(h.data_)) {
				kinds.AddElement(h.data_);
			}
		}
		return kinds.Size();
	}

	// //////////////////////////////////////////////////////////////////////////
	// 保存

	public void Serialize(OutputStream os) {
		StreamUtil.WriteShort(os, (short) GetModelId());
		StreamUtil.WriteShort(os, (short) frame_);
		StreamUtil.WriteShort(os, (short) xi_);
		StreamUtil.WriteShort(os, (short) yi_);
		StreamUtil.WriteShort(os, (short) map_.hatakeList_.IndexOf(hatake_));
		StreamUtil.WriteLong(os, buildWait_);
		StreamUtil.WriteLong(os, buildMaxWait_);
		StreamUtil.WriteBoolean(os, michiganai_);
		StreamUtil.WriteBoolean(os, camera_);
		StreamUtil.WriteShort(os, (short) apdat_.humans_.IndexOf(cameraHuman_));
		StreamUtil.WriteShort(os, (short) apdat_.humans_.IndexOf(vehicleHuman_));
		StreamUtil.WriteShort(os, (short) apdat_.humans_.IndexOf(resident_));
		StreamUtil.WriteShort(os, (short) humans_.Size());
		for (int i = 0; i < humans_.Size(); i++) {
			StreamUtil.WriteShort(os, (short) apdat_.humans_.IndexOf(humans_.ElementAt(i)));
		}
		StreamUtil.WriteShort(os, (short) combinations_.Size());
		for (int i = 0; i < combinations_.Size(); i++) {
			int[] ap = combinations_.ElementAt(i);
			for (int j = 0; j < 4; j++) {
				StreamUtil.WriteShort(os, (short) ap[j]);
			}
		}
		StreamUtil.WriteShort(os, (short) syouhin_.Size());
		for (int i = 0; i < syouhin_.Size(); i++) {
			int[] s = syouhin_.ElementAt(i);
			StreamUtil.WriteShort(os, (short) s[SYOUHIN_ID]);
			StreamUtil.WriteShort(os, (short) s[SYOUHIN_TERM_NUM]);
		}
		StreamUtil.WriteShort(os, (short) (item_ == null ? -1 : item_.id_));
		StreamUtil.WriteInt(os, itemFrame_);
		StreamUtil.WriteInt(os, effSeasonCnt_);
		StreamUtil.WriteInt(os, effectTypeFlag_);
	}

	public void Deserialize(InputStream stream) {
		int model = StreamUtil.ReadShort(stream);
		int frame = StreamUtil.ReadShort(stream);
		SetModelId(model, frame);
		xi_ = StreamUtil.ReadShort(stream);
		yi_ = StreamUtil.ReadShort(stream);
		deserializeHatake_ = StreamUtil.ReadShort(stream);
		buildWait_ = StreamUtil.ReadLong(stream);
		buildMaxWait_ = StreamUtil.ReadLong(stream);
		michiganai_ = StreamUtil.ReadBoolean(stream);
		camera_ = StreamUtil.ReadBoolean(stream);
		deserializeCameraHuman_ = StreamUtil.ReadShort(stream);
		deserializeVehicleHuman_ = StreamUtil.ReadShort(stream);
		deserializeResident_ = StreamUtil.ReadShort(stream);
		int num = StreamUtil.ReadShort(stream);
		deserializeHumans_ = new int[num];
		for (int i = 0; i < num; i++) {
			deserializeHumans_[i] = StreamUtil.ReadShort(stream);
		}
		combinations_ = new Vector<int[]>();
		num = StreamUtil.ReadShort(stream);
		for (int i = 0; i < num; i++) {
			int[] ap = new int[4];
			for (int j = 0; j < 4; j++) {
				ap[j] = StreamUtil.ReadShort(stream);
			}
			combinations_.AddElement(ap);
		}
		syouhin_ = new Vector<int[]>();
		num = StreamUtil.ReadShort(stream);
		for (int i = 0; i < num; i++) {
			int id = StreamUtil.ReadShort(stream);
			int terms = StreamUtil.ReadShort(stream);
			syouhin_.AddElement(new int[] { id, terms });
		}
		int item = StreamUtil.ReadShort(stream);
		item_ = (item == -1) ? null : apdat_.itemData_[item];
		itemFrame_ = StreamUtil.ReadInt(stream);
		effSeasonCnt_ = StreamUtil.ReadInt(stream);
		effectTypeFlag_ = StreamUtil.ReadInt(stream);
		ClearCacheValue();
	}

	/** 畑と人がそろってから参照をつなぐ */
	public void DeserializeFinal() {
		hatake_ = (deserializeHatake_ == -1) ? null : map_.hatakeList_.ElementAt(deserializeHatake_);
		cameraHuman_ = GetDeserializeHuman(deserializeCameraHuman_);
		vehicleHuman_ = GetDeserializeHuman(deserializeVehicleHuman_);
		resident_ = GetDeserializeHuman(deserializeResident_);
		humans_ = new Vector<Human>();
		if (deserializeHumans_ != null) {
			for (int i = 0; i < deserializeHumans_.Length; i++) {
				Human h = GetDeserializeHuman(deserializeHumans_[i]);
				if (h != null) {
					humans_.AddElement(h);
				}
			}
		}
		deserializeHumans_ = null;
		existCombinationItem_ = ExistCombinationItem();
		ClearCacheValue();
	}

	private static Human GetDeserializeHuman(int index) {
		return (index == -1) ? null : apdat_.humans_.ElementAt(index);
	}
}

}
