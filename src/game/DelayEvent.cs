/*
 * Holds one pending scenario event as plain data: an id, script line, wait, hour, riding
 * character, and string and integer arguments. It is written to and read from a stream in one
 * fixed order.
 */
using UnityEngine;
using java.io;
using data;
using java.util;
using kairo.unity.util;

namespace game
{
	/** 遅延イベント情報クラス */
	public class DelayEvent
	{
		/** ID状態確認で使う */
		public int delayId_;
		/** シナリオ行 */
		public int line_;
		/** 待ち時間 */
		public int wait_;
		/** 時間 */
		public int hour_;
		/** 乗ってるキャラ */
		public int rideChara_;
		/** コマンド引数 */
		public string args_;
		/** 数字引数 */
		public int[] argi_;

		/**
		 * コンストラクタ
		 */
		public DelayEvent ()
		{
			delayId_  = -1;
			line_     = 0;
			wait_     = 0;
			hour_     = -1;
			rideChara_ = -1;
			// This constructor leaves argi_ null.
			args_     = string.Empty;
		}

		/**
		 * コンストラクタ
		 */
		public DelayEvent ( int delayId, int line, int wait, int hour, int rideChara, string args, int[] argi )
		{
			delayId_  = delayId;
			line_     = line;
			wait_     = wait;
			hour_     = hour;
			rideChara_ = rideChara;
			args_     = args;
			argi_     = null;
			// The arguments are copied into a new array, so later changes to the caller's array do
			// not reach this event.
			if ( argi != null ) {
				argi_ = new int[ argi.Length ];
				java.lang.JSystem.Arraycopy( argi, 0, argi_, 0, argi_.Length );
			}
		}

		/**
		 * 出力処理
		 */
		public void Serialize (OutputStream os)
		{
			StreamUtil.WriteInt( os, delayId_ );
			StreamUtil.WriteInt( os, line_ );
			StreamUtil.WriteInt( os, wait_ );
			StreamUtil.WriteInt( os, hour_ );
			StreamUtil.WriteInt( os, rideChara_ );
			// A null args_ is written as an empty string.
			StreamUtil.WriteString( os, args_==null ? string.Empty : args_);
			// A null argi_ is written as length 0, the same as an empty array.
			if ( argi_ == null ) {
				StreamUtil.WriteInt( os, 0 );
			} else {
				StreamUtil.WriteInt( os, argi_.Length );
				for ( int i = 0; i < argi_.Length; i ++ ) {
					StreamUtil.WriteInt( os, argi_[i] );
				}
			}
		}

		/**
		 * 入力処理
		 */
		public void Deserialize (InputStream stream)
		{
			delayId_   = StreamUtil.ReadInt(stream);
			line_      = StreamUtil.ReadInt(stream);
			wait_      = StreamUtil.ReadInt(stream);
			hour_      = StreamUtil.ReadInt(stream);
			rideChara_ = StreamUtil.ReadInt(stream);
			args_      = StreamUtil.ReadString(stream);
			// After reading, argi_ is always an array, possibly empty, so a null argi_ comes back
			// as an empty array.
			argi_      = new int[ StreamUtil.ReadInt(stream) ];
			for ( int i = 0; i < argi_.Length; i ++ ) {
				argi_[i] = StreamUtil.ReadInt(stream);
			}
		}
	}
}
