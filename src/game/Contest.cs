/*
 * Tracks one contest: where it is judged on the town map, how many points each of four judge slots
 * has awarded, and when it ends. The constructor fixes a lot rectangle around the entry cell.
 * Update advances a frame counter and switches to STATE_FINISH once a finish condition holds and
 * no human still carries flag bit 32768. GetRandomTouhyousuu awards points per judge from
 * surroundings that UpdateTmpValue measures once and caches in the _tmp fields. Serialize and
 * Deserialize exchange the same fixed sequence of ints, with the contest data stored by id.
 */
using UnityEngine;
using java.io;
using data;
using kairo.unity.util;

namespace game
{
	/** コンテスト情報クラス */
	public class Contest
	{
		/** 状態：実行中 */
		public const int STATE_RUNNNING = 0;
		/** 状態：終了 */
		public const int STATE_FINISH = 1;

		/** 審査員の持つ最大得点 */
		public const int MAX_TOKUHYOU = 10;

		/** アプリケーション情報 */
		static main.AppData apdat_;

		/** 状態 */
		public int state_;
		/** フレームカウント */
		public int frame_;
		/** コンテストデータ */
		public data.ContestData data_;
		/** 数量の記録 */
		public int count_;
		/** 得点 */
		public int point_;
		/** 参加した農園のX座標 */
		public int xi_;
		/** 参加した農園のY座標 */
		public int yi_;
		/** 範囲 */
		public int lotLeft_, lotTop_, lotRight_, lotBottom_;
		/** 各審査員の得点数 */
		public int[] shinsaTensuu_;

		/** 一時パラメータ 0 */
		int _tmp_param0 = -1;
		/** 一時パラメータ 1 */
		int _tmp_param1 = -1;
		/** 一時パラメータ 2 */
		int _tmp_param2 = -1;
		/** 一時パラメータ 3 */
		int _tmp_param3 = -1;
		/** 周囲種類数 */
		int _tmp_syurui_num = -1;
		/** 周囲の数 */
		int _tmp_num = -1;

		/** 直近工房範囲 */
		int[] _around_rect = new int[4];

		/**
		 * コンストラクタ
		 */
		public Contest ()
		{
			Init();
		}

		/**
		 * コンストラクタ
		 * @param	contest  コンテスト情報
		 * @param	xi       範囲の基準x
		 * @param	yi       範囲の基準y
		 */
		public Contest (data.ContestData contest, int xi=-1, int yi=-1)
		{
			Init();

			data_ = contest;
			xi_   = xi;
			yi_   = yi;
			// An xi of -1, the default, skips the rectangle and leaves all four lot bounds at 0.
			// Otherwise the radius is (range_ - 1) / 2, so range_ 5 gives rr 2, a 5-cell square
			// around (xi, yi), and each side is clamped to the town map's lot limits.
			if ( xi != -1 ) {
				Map map = apdat_.scene_.GetTownMap();
				int rr = (data_.range_ - 1) / 2;
				int[] arect = apdat_.GetAroundRect( map, xi_, yi_, rr );
				lotLeft_ = main.AppData.ClampMin( arect[0], map.lotLeft_ );
				lotTop_ = main.AppData.ClampMin( arect[1], map.lotTop_ );
				lotRight_ = main.AppData.ClampMax( arect[2], map.data_.xSearchLot_ );
				lotBottom_ = main.AppData.ClampMax( arect[3], map.data_.ySearchLot_ );
			}
			// There are always four judge slots, matching the indices 0 to 3 that
			// GetRandomTouhyousuu can pick. Save slot 52 is reset to 0 here because Update
			// compares it against 3 and 6.
			shinsaTensuu_ = new int[4];
			apdat_.save_.ints[52] = 0;
		}

		/**
		 * 初期化
		 */
		void Init ()
		{
			if ( apdat_ == null ) {
				apdat_ = main.AppData.GetInstance();
			}
		}

		/**
		 * 出力
		 * @param	os  出力ストリーム
		 */
		public void Serialize (OutputStream os)
		{
			StreamUtil.WriteInt( os, state_ );
			StreamUtil.WriteInt( os, frame_ );
			// Only the id of data_ is written, so data_ must be non-null here; Deserialize
			// resolves the id back through apdat_.contestData_.
			StreamUtil.WriteInt( os, data_.id_ );
			StreamUtil.WriteInt( os, count_ );
			StreamUtil.WriteInt( os, point_ );
			StreamUtil.WriteInt( os, xi_ );
			StreamUtil.WriteInt( os, yi_ );
			StreamUtil.WriteInt( os, lotLeft_ );
			StreamUtil.WriteInt( os, lotTop_ );
			StreamUtil.WriteInt( os, lotRight_ );
			StreamUtil.WriteInt( os, lotBottom_ );
			// The length prefix lets Deserialize size the array from the stream rather than
			// assuming four slots.
			StreamUtil.WriteInt( os, shinsaTensuu_.Length );
			for ( int i = 0; i < shinsaTensuu_.Length; i ++ ) {
				StreamUtil.WriteInt( os, shinsaTensuu_[i] );
			}
		}

		/**
		 * 入力
		 * @param	stream  入力ストリーム
		 */
		public void Deserialize (InputStream stream)
		{
			state_ = StreamUtil.ReadInt(stream);
			frame_ = StreamUtil.ReadInt(stream);
			int dataId = StreamUtil.ReadInt(stream);
			data_ = apdat_.contestData_[ dataId ];
			count_ = StreamUtil.ReadInt(stream);
			point_ = StreamUtil.ReadInt(stream);
			xi_ = StreamUtil.ReadInt(stream);
			yi_ = StreamUtil.ReadInt(stream);
			lotLeft_ = StreamUtil.ReadInt(stream);
			lotTop_ = StreamUtil.ReadInt(stream);
			lotRight_ = StreamUtil.ReadInt(stream);
			lotBottom_ = StreamUtil.ReadInt(stream);

			// The stored point_ is not kept. It is replaced by the sum of the per-judge scores, so
			// scores 3, 0, 5, 0 set point_ to 8 whatever value was written.
			int num = StreamUtil.ReadInt(stream);
			int sumPoint = 0;
			shinsaTensuu_ = new int[ num ];
			for ( int i = 0; i < num; i ++ ) {
				shinsaTensuu_[i] = StreamUtil.ReadInt(stream);
				sumPoint += shinsaTensuu_[i];
			}

			if ( point_ != sumPoint ) {
				point_ = sumPoint;
			}
		}

		/**
		 * 状態遷移
		 * @param	state  状態
		 */
		public void ChangeState (int state)
		{
			state_ = state;
			// Resetting frame_ makes it count frames spent in the new state.
			frame_ = 0;
		}

		/** 
		 * 状態から更新
		 */
		public void Update ()
		{
			// The modulo wraps the counter to 0 instead of letting it overflow: with frame_ at
			// int.MaxValue - 1 the sum is int.MaxValue, and the result is 0.
			frame_ = (frame_ + 1) % int.MaxValue;
			if (state_ == STATE_RUNNNING) {
				// 終了、後始末
				if (count_ >= data_.num_ || point_ > 0 || apdat_.save_.ints[52] > 3) {
					// 審査員がいれば待つ
					bool flg = false;
					// Finishing is held back while any human in apdat_.humans_ has flag bit 32768
					// set. The scan stops at the first such human.
					for (int i = apdat_.humans_.Size ()-1; i >= 0; i--) {
						Human human = apdat_.humans_.ElementAt (i);
						if (BitUtil.Check( human.flag_, 32768 )) {
							flg = true;
							break;
						}
					}
					if (!flg) {
						ChangeState (STATE_FINISH);
					}
				}

				// スキップしたらひとまず終了
				if ( apdat_.save_.ints[52] > 6 ) {
					// Above 6 the bit is cleared on every human. This runs after the check above,
					// and a value above 6 also passes the > 3 test, so the contest finishes on the
					// next Update call.
					for (int i = apdat_.humans_.Size ()-1; i >= 0; i--) {
						Human human = apdat_.humans_.ElementAt (i);
						if (BitUtil.Check( human.flag_, 32768 )) {
							human.flag_ = kairo.unity.util.BitUtil.Off( human.flag_, 32768 );
						}
					}
				}
			}
		}

		/**
		 * 工房範囲内か調べる
		 * @param	xi  工房のX
		 * @param	yi  工房のY
		 * @return  範囲内ならtrue
		 */
		public bool CheckLot (int xi, int yi)
		{
			// All four bounds are inclusive.
			return lotTop_ <= yi && yi <= lotBottom_ && lotLeft_ <= xi && xi <= lotRight_;
		}

		/**
		 * 審査員のポイントを取得する
		 * @param	index  審査員のインデックス
		 * @return  ランダム得点
		 */
		public int GetRandomTouhyousuu(int index)
		{
			// The surroundings are measured only on the first call and then reused.
			UpdateTmpValue();

			// 最初の得点審査器を見つける
			data.ContestData cont = data_;
			int p = 0;
			if ( cont.IsHatake() ) {
				// The search starts at index and wraps around the four slots, taking the first
				// with a positive parameter. With index 2 the order is 2, 3, 0, 1. If no slot is
				// positive, p stays at the last slot tried.
				for ( int i = 0; i < 4; i ++ ) {
					p = (i + index) % 4;
					if ( cont.GetShinsaParam(p) > 0 )
						break;
				}
			} else {
				// Non-field contests only consider slots 2 and 3. With index 1 the order is 3,
				// then 2.
				for ( int i = 0; i < 2; i ++ ) {
					p = 2 + (i + index) % 2;
					if ( cont.GetShinsaParam(p) > 0 )
						break;
				}
			}

			// 得点計算式
			int goukei = 0;
			if ( p == 0 ) {
				goukei = _tmp_param0;
			} else if ( p == 1 ) {
				goukei = _tmp_param1;
			} else if ( p == 2 ) {
				goukei = _tmp_param2;
			} else if ( p == 3 ) {
				goukei = _tmp_param3;
			}
			// The judge's parameter and the cached surrounding value go through Graph.Easing over
			// 0 to MAX_TOKUHYOU. Results below 1 are raised to 1, so each call awards at least one
			// point.
			int tensuu = kairo.unity.graph.Graph.Easing(0, MAX_TOKUHYOU, cont.GetShinsaParam(p), goukei, 0);
			if ( tensuu < 1 ) {
				tensuu = 1;
			}

			// 得点を増やす
			shinsaTensuu_[p] += tensuu;

			// The award is added to shinsaTensuu_[p], but point_ is not updated here.
			return tensuu;
		}

		/**
		 * 工房周囲情報を取得
		 */
		void UpdateTmpValue()
		{
			// A value of -1 in _tmp_param0 marks the cache as empty. Nothing in this class clears
			// the cache, so later calls reuse the first measurement.
			if ( _tmp_param0 != -1 )		// 取得済みなら再計算しない
				return;

			// コンテストのパラメータ
			Map map = apdat_.scene_.GetTownMap();
			data.ContestData cont = data_;
			int xi = xi_;
			int yi = yi_;
			int ran = cont.range_;

			// パラメータをキャッシュ
			_tmp_param0         = -1;
			_tmp_param1         = -1;
			_tmp_param2         = -1;
			_tmp_param3         = -1;
			_tmp_syurui_num     = -1;
			_tmp_num            = -1;
			if ( cont.IsHatake() ) {			// 畑の場合
				// A range_ of -1 means the whole map: the search origin becomes (0, 0) with radius
				// 99. Otherwise the radius is (range_ - 1) / 2, so range_ 7 gives 3.
				if ( ran == -1 ) {				// 全範囲のケース
					xi = 0;
					yi = 0;
					ran = 99;
				} else {
					ran = (cont.range_ - 1) / 2;
				}
				_tmp_param0     = apdat_.GetAroundHatakeParam( 0, map, xi, yi, ran, cont );
				_tmp_param1     = apdat_.GetAroundHatakeParam( 1, map, xi, yi, ran, cont );
				_tmp_param2     = apdat_.GetAroundHatakeParam( 2, map, xi, yi, ran, cont );
				_tmp_param3     = apdat_.GetAroundHatakeParam( 3, map, xi, yi, ran, cont );
				_tmp_syurui_num = apdat_.GetAroundHatakeSyuruiNum( map, xi, yi, ran, cont );
				_tmp_num        = apdat_.GetAroundHatakeNum( map, xi, yi, ran, cont );
			} else {						// 畑以外の場合
				// Building contests only use slots 2 and 3, so slots 0 and 1 are fixed at 0.
				_tmp_param0 = 0;
				_tmp_param1 = 0;
				if ( ran == -1 ) {				// 全範囲のケース
					xi = 0;
					yi = 0;
					ran = 99;
				} else {
					ran = (cont.range_ - 1) / 2;
				}
				_tmp_param2     = apdat_.GetAroundBuildingParam( 2, map, xi, yi, ran );
				_tmp_param3     = apdat_.GetAroundBuildingParam( 3, map, xi, yi, ran );
				_tmp_syurui_num = apdat_.GetAroundBuildingSyuruiNum( map, xi, yi, ran );
				_tmp_num        = apdat_.GetAroundBuildingNum( map, xi, yi, ran );
			}
		}

		/**
		 * 工房に近い範囲
		 */
		public int[] GetAroundRect()
		{
			// The same array instance is returned on every call, so its contents change when the
			// method is called again.
			_around_rect[0] = lotLeft_;
			_around_rect[1] = lotTop_;
			_around_rect[2] = lotRight_;
			_around_rect[3] = lotBottom_;
			return _around_rect;
		}
	}
}
