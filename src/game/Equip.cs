/*
 * Wraps an equipment data entry with per-instance overrides for parameters 0 to 4 and a remove_
 * mark. GetParam prefers a positive override and otherwise falls back to the data's own value.
 * Serialize and Deserialize store the data id followed by the five overrides; remove_ is not
 * stored.
 */
using UnityEngine;
using java.io;
using data;
using kairo.unity.util;

namespace game
{
	/** 装備品情報クラス */
	public class Equip
	{
		/** アプリケーション情報 */
		private static main.AppData apdat_;

		/** 装具データ */
		public data.EquipData equipData_;
		/** パラメータのオーバーライド0 */
		public int param0_;
		/** パラメータのオーバーライド1 */
		public int param1_;
		/** パラメータのオーバーライド2 */
		public int param2_;
		/** パラメータのオーバーライド3 */
		public int param3_;
		/** パラメータのオーバーライド4 */
		public int param4_;
		/** このターンで消えるワラ装備か */
		public bool remove_;

		/**
		 * コンストラクタ
		 */
		public Equip ()
		{
			Init();
		}

		/**
		 * コンストラクタ
		 * @param	equip	装具データ
		 */
		public Equip ( data.EquipData equip )
		{
			Init();
			equipData_ = equip;
		}

		/**
		 * 初期化
		 */
		private void Init()
		{
			if ( apdat_ == null ) {
				apdat_ = main.AppData.GetInstance();
			}
		}

		/**
		 * パラメータを取得
		 * @param	p	パラメータインデックス
		 * @return	パラメータ
		 */
		public int GetParam( int p )
		{
			// Only a positive override wins; zero or a negative value falls through to the data.
			// With param2_ at 0 and a data value of 15 the result is 15; with param2_ at 7 it is
			// 7.
			if ( p == 0 && param0_ > 0 )
				return param0_;
			if ( p == 1 && param1_ > 0 )
				return param1_;
			if ( p == 2 && param2_ > 0 )
				return param2_;
			if ( p == 3 && param3_ > 0 )
				return param3_;
			if ( p == 4 && param4_ > 0 )
				return param4_;
			
			// Any p outside 0 to 4 also goes straight to equipData_.
			int param = equipData_.GetParam( p );
			return param;
		}

		/**
		 * 装具の名前を取得する
		 * @return	名前
		 */
		public string GetName()
		{
			return equipData_.name_;
		}

		/**
		 * オーバーライドするパラメータ設定
		 */
		public void SetOverwriteParam( int param0, int param1, int param2, int param3 )
		{
			// Only overrides 0 to 3 are set here; param4_ keeps its value.
			param0_ = param0;
			param1_ = param1;
			param2_ = param2;
			param3_ = param3;
		}

		/**
		 * 出力処理
		 */
		public void Serialize (OutputStream os)
		{
			// equipData_ must be non-null, because its id is written first.
			StreamUtil.WriteInt( os, equipData_.id_ );
			StreamUtil.WriteInt( os, param0_ );
			StreamUtil.WriteInt( os, param1_ );
			StreamUtil.WriteInt( os, param2_ );
			StreamUtil.WriteInt( os, param3_ );
			StreamUtil.WriteInt( os, param4_ );
		}

		/**
		 * 入力処理
		 */
		public void Deserialize (InputStream stream)
		{
			int dataId = StreamUtil.ReadInt(stream);
			// An id of -1 leaves equipData_ as it was. Any other id indexes apdat_.equipData_.
			if (dataId != -1) {
				equipData_ = apdat_.equipData_[dataId];
			}
			
			param0_ = StreamUtil.ReadInt(stream);
			param1_ = StreamUtil.ReadInt(stream);
			param2_ = StreamUtil.ReadInt(stream);
			param3_ = StreamUtil.ReadInt(stream);
			param4_ = StreamUtil.ReadInt(stream);
		}
	}
}
