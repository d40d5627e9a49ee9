/*
 * Holds one placed course object on the town map: its data, direction, anchor cell and the lot
 * rectangle it affects. Set first calls Reset, which detaches the previous object from the
 * buildings under the old rectangle. Set then stores the new values and, when this corner's index
 * in map_.cornerList_ equals the current season, has each building under the rectangle update its
 * corner combination. UpdateRange derives the rectangle from the anchor and direction, and Update
 * spawns random effects inside it. Serialize and Deserialize exchange eight ints, with the data
 * stored by id; map_ is not part of the stream.
 */
using UnityEngine;
using java.io;
using data;
using java.util;
using kairo.unity.util;

namespace game
{
	/** 街のコース情報クラス */
	public class Corner
	{
		/** 設置物効果範囲 */
		public const int RANGE = 8;

		/** アプリケーション情報 */
		static main.AppData apdat_;

		/** マップ全体への参照 */
		public Map map_;
		/** データ */
		public data.CornerData data_;
		/** 向き */
		public int dir_;
		/** 座標 */
		public int xi_, yi_;
		/** 範囲 */
		public int lotLeft_, lotTop_, lotRight_, lotBottom_;
		/** 直近農場郡 */
		Vector<Building> _around_building;
		/** 直近農場範囲 */
		int[] _around_rect = new int[4];

		/**
		 * コンストラクタ
		 */
		public Corner ()
		{
			Init();
		}

		/**
		 * 設置物をセット
		 * @param	corner    コースデータ
		 * @param	dir       向き
		 * @param	xi        マップ座標X
		 * @param	yi        マップ座標Y
		 * @param	lotLeft   設置物の範囲
		 * @param	lotTop    設置物の範囲
		 * @param	lotRight  設置物の範囲
		 * @param	lotBottom 設置物の範囲
		 */
		public void Set (data.CornerData corner, int dir, int xi, int yi, int lotLeft, int lotTop, int lotRight, int lotBottom)
		{
			Reset();
			
			// A null corner leaves the object in the state Reset produced.
			if ( corner == null ) {
				return;
			}
			
			data_ = corner;
			dir_ = dir;
			xi_ = xi;
			yi_ = yi;
			// The bounds are stored exactly as passed; Set does not call UpdateRange.
			lotLeft_ = lotLeft;
			lotTop_ = lotTop;
			lotRight_ = lotRight;
			lotBottom_ = lotBottom;

			// Buildings are only notified when this corner's list index matches the current
			// season.
			if ( GetSeason() == apdat_.GetSeason() ) {
				Vector<Building> vb = GetAroundBuilding();
				for ( int i = 0; i < vb.Size (); i++ ) {
					Building b = vb.ElementAt(i);
					b.UpdateCombinationCorner(true);
				}
			}
		}

		/**
		 * 設置物をリセット
		 */
		public void Reset ()
		{
			// The buildings must be gathered before the bounds are cleared, because
			// GetAroundBuilding scans the current rectangle.
			Vector<Building> vb = GetAroundBuilding();
			CornerData cd = data_;
			data_ = null;
			dir_ = -1;
			xi_ = -1;
			yi_ = -1;
			lotLeft_ = -1;
			lotTop_ = -1;
			lotRight_ = -1;
			lotBottom_ = -1;
			// Buildings are detached only if data was set. Each entry of the old data's cmbs_ is
			// removed from a building's hatake_, and every building then refreshes with
			// UpdateCombinations(null, false).
			if ( cd != null ) {
				for ( int i = 0; i < vb.Size (); i++ ) {
					Building building = vb.ElementAt(i);
					// コース上にある畑から自分を削除
					if ( building.hatake_ != null ) {
						for ( int k = 0; k < cd.cmbs_.Length; k++ ) {
							building.hatake_.RemoveCombinationHatake( cd.cmbs_[k] );
						}
					}
					building.UpdateCombinations(null, false);
				}
			}
		}

		/**
		 * 初期化処理
		 */
		void Init ()
		{
			if ( apdat_ == null ) {
				apdat_ = main.AppData.GetInstance();
			}
		}

		/**
		 * 出力処理
		 */
		public void Serialize (OutputStream os)
		{
			// A dataId of -1 stands for no data. On reading, Deserialize then leaves data_ as it
			// was.
			int dataId = -1;
			if (data_ != null) {
				dataId = data_.id_;
			}
			StreamUtil.WriteInt( os, dataId );
			StreamUtil.WriteInt( os, dir_ );
			StreamUtil.WriteInt( os, xi_ );
			StreamUtil.WriteInt( os, yi_ );
			StreamUtil.WriteInt( os, lotLeft_ );
			StreamUtil.WriteInt( os, lotTop_ );
			StreamUtil.WriteInt( os, lotRight_ );
			StreamUtil.WriteInt( os, lotBottom_ );
		}

		/**
		 * 入力処理
		 */
		public void Deserialize (InputStream stream)
		{
			int dataId = StreamUtil.ReadInt(stream);
			if (dataId != -1) {
				data_ = apdat_.cornerData_[dataId];
			}

			dir_ = StreamUtil.ReadInt(stream);
			xi_ = StreamUtil.ReadInt(stream);
			yi_ = StreamUtil.ReadInt(stream);
			lotLeft_ = StreamUtil.ReadInt(stream);
			lotTop_ = StreamUtil.ReadInt(stream);
			lotRight_ = StreamUtil.ReadInt(stream);
			lotBottom_ = StreamUtil.ReadInt(stream);
		}

		/**
		 * 指定座標がコース範囲内か
		 */
		public bool CheckLot (int xi, int yi)
		{
			return lotTop_ <= yi && yi <= lotBottom_ && lotLeft_ <= xi && xi <= lotRight_;
		}

		/**
		 * コースの起点となる場所
		 * @return	コースの起点施設
		 */
		public Building GetBuilding ()
		{
			if ( data_ == null ) {
				return null;
			}

			// mapchips_ is indexed by row first, y and then x.
			return map_.mapchips_[yi_][xi_].GetBuilding();
		}

		/**
		 * 更新処理
		 * @param	frame  フレーム数
		 */
		public void Update (int frame)
		{
			// エフェクト
			int frame_cycle = 4;
			// An effect is tried every 4 frames, or every 8 when save slot 0x28/4 is 0. On those
			// frames, Random(2) == 0 gates each attempt.
			if ( apdat_.save_.ints[0x28/4] == 0 )	// 感動演出OFF時はワンテンポ遅くする
				frame_cycle = 8;
			if ( (frame % frame_cycle) == 0 && main.AppData.Random(2) == 0 ) {
				// Each random offset spans right - left + 1 cells, so left 3 and right 5 give a
				// span of 3 columns.
				int xi = lotLeft_ + main.AppData.Random(lotRight_ - lotLeft_ + 1);
				int yi = lotTop_ + main.AppData.Random(lotBottom_ - lotTop_ + 1);
				MapChip c = map_.mapchips_[yi][xi];
				// One of nine positions inside the chosen chip, taken from GetCellPos, places
				// effect 68.
				int[] pos = c.GetCellPos(main.AppData.Random(9));
				apdat_.AddEffectGameAnimation( apdat_.effect_, 68, pos[0], pos[1], 0 );
			}
		}

		/** 
		 * 工房周囲の建物を取得する
		 */
		public Vector<Building> GetAroundBuilding ()
		{
			// The vector is created once and cleared on every call. Callers share it, so its
			// contents are replaced on the next call.
			if (_around_building == null) {
				_around_building = new Vector<Building>();
			}
			_around_building.RemoveAllElements();
			for ( int yi = lotTop_; yi <= lotBottom_; yi++ ) {
				for ( int xi = lotLeft_; xi <= lotRight_; xi++ ) {
					int nxi = xi;
					int nyi = yi;
					// Cells that map_.CheckLot rejects are skipped before mapchips_ is indexed.
					if ( !map_.CheckLot( nxi, nyi ) )
						continue;
					MapChip mapchip = map_.mapchips_[nyi][nxi];
					Building building = mapchip.GetBuilding(true);
					// A building covering several cells is added only once.
					if (building != null && !_around_building.Contains(building)) {
						_around_building.AddElement(building);
					}
				}
			}
			return _around_building;
		}

		/**
		 * 直近のコース範囲
		 */
		public int[] GetAroundRect ()
		{
			_around_rect[0] = lotLeft_;
			_around_rect[1] = lotTop_;
			_around_rect[2] = lotRight_;
			_around_rect[3] = lotBottom_;
			return _around_rect;
		}

		/**
		 * 季節
		 * @return	季節
		 */
		public int GetSeason ()
		{
			// The season is this corner's position in map_.cornerList_, or -1 if it is not listed.
			for ( int i = 0; i < map_.cornerList_.Length; i ++ ) {
				if ( map_.cornerList_[i] == this ) {
					return i;
				}
			}
			return -1;
		}

		/** 
		 * 設置物をそれぞれの方向に適した範囲で設定
		 */
		public void UpdateRange()
		{
			// 本体の範囲
			// 横長の畑は左上詰めで
			int left   = main.AppData.ClampMin( xi_ - 5, map_.lotLeft_ );
			// The default box spans 8 columns and 8 rows ending at the anchor row. With xi 10 and
			// yi 20 it covers x 5 to 12 and y 13 to 20, clamped to the map.
			int top    = main.AppData.ClampMin( yi_ - 7, map_.lotTop_ );
			int right  = main.AppData.ClampMax( xi_ + 2, map_.data_.xSearchLot_ );
			int bottom = main.AppData.ClampMax( yi_ + 0, map_.data_.ySearchLot_ );
			// Direction 3 uses the transposed box, x - 7 to x and y - 5 to y + 2.
			if ( dir_ == 3 ) {
				left   = main.AppData.ClampMin( xi_ - 7, map_.lotLeft_ );
				top    = main.AppData.ClampMin( yi_ - 5, map_.lotTop_ );
				right  = main.AppData.ClampMax( xi_ + 0, map_.data_.xSearchLot_ );
				bottom = main.AppData.ClampMax( yi_ + 2, map_.data_.ySearchLot_ );
			}
			lotLeft_   = left;
			lotTop_    = top;
			lotRight_  = right;
			lotBottom_ = bottom;
		}
	}
}
