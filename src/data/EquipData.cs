/*
 * Describes one equipment item loaded from a tab-separated row, together with its saved progress:
 * found state, new mark, level and a count. The level scales the stats: GetParam adds 1 per level
 * to a positive base value, and GetParamLimit adds 2 per level for indices 0 to 2 and 1 per level
 * for index 3. next_ holds per-level thresholds that GetRestNumLevel compares with num_. Making
 * time is the base frame count plus the frames of any extra materials, converted to months.
 */
using System;
using kairo.unity;
using kairo.unity.util;
using game;
using main;
using java.io;
using java.util;
using java.lang;

namespace data
{
	public class EquipData : BaseData
	{
		public const int FLAG_INIT = 0x01;	// 初期所持フラグ

		public const int STATE_UNFINDED = 0;	// 未発見
		public const int STATE_FINDED = 1;	// 発見済
		
		public const int TYPE_0 = 0;	// アクセサリ 
		public const int TYPE_1 = 1;	// 時計 
		public const int TYPE_END = 2;

		public static readonly string[] TYPE_NAME =   {
			"ｱｸｾｻﾘ",
		 	"お弁当",
		};

		public const int EFF_PARAM = 0;	// 変更するパラメータの種類
		public const int EFF_VALUE = 1;	// 変更する値
		public const int EFF_FRAME = 2;	// 毎回のゲームフレーム変動値
		public const int EFF_WAIT = 3;	// 毎回のゲームフレーム時間の増加量

		public const int EFF_ZAIRYOU_INDEX = 0;	// 変更する値
		public const int EFF_ZAIRYOU_FRAME = 1;	// 報酬
		public const int EFF_ZAIRYOU_WAIT = 2;	// 頻度
		public const int EFF_ZAIRYOU_ZAIRYOU_INDEX = 3;	// 頻度
		public const int EFF_ZAIRYOU_ZAIRYOU_INDEX2 = 4;	// 頻度


		public const int TOKUTYOU_0 = 0;	// 仕事の経験値UP
		public const int TOKUTYOU_1 = 1;	// 情熱の経験値UP
		public const int TOKUTYOU_2 = 2;	// ｽﾀﾐﾅの経験値UP
		public const int TOKUTYOU_3 = 3;	// 体力の回復速度UP
		public const int TOKUTYOU_4 = 4;	// 移動速度アップ
		public const int TOKUTYOU_5 = 5;	// 花の経験値
		public const int TOKUTYOU_6 = 6;	// 野菜の経験値
		public const int TOKUTYOU_7 = 7;	// 動物の経験値
		public const int TOKUTYOU_8 = 8;	// 花の作業速度
		public const int TOKUTYOU_9 = 9;	// 野菜果物の作業速度
		public const int TOKUTYOU_10 = 10;	// 動物の作業速度

		public static readonly string[] TOKUTYOU_TEXT = {
			"仕事の成長力UP!!",
			"情熱の成長力UP!!",
			"ｽﾀﾐﾅの成長力UP!!",
			"体力の回復速度UP!!",
			"移動速度UP!!",
			"花の取得経験値UP!!",
			"野菜/果物の取得経験値UP!!",
			"動物の取得経験値UP!!",
			"花の作業速度UP!!",
			"野菜/果物の作業速度UP!!",
			"動物の作業速度UP!!",
		};

		/// <summary>
		/// At or above this level GetRestNumLevel returns 0, so next_ is only indexed for levels 0
		/// to 4.
		/// </summary>
		public const int MAX_LEVEL = 5;

		public static AppData apdat_;

		// データ定義
		public int sort_;
		public string name_;
		public int type_;

		public int jobRank_;
		public int makingFrame_;

		public int tokutyou_;
		public int tokutyouValue_;

		public int[][] zairyou_;

		public int initParam0_;
		public int initParam1_;
		public int initParam2_;
		public int initParam3_;
		public int initParam4_;

		public int maxParam0_;
		public int maxParam1_;
		public int maxParam2_;
		public int maxParam3_;
		public int maxParam4_;

		/// <summary>
		/// Indexed by level in GetRestNumLevel, so it needs an entry for each level below
		/// MAX_LEVEL.
		/// </summary>
		public int[] next_;
		public int[][] findTermScript_;

		// 進捗データ
		public int state_;
		public bool new_;
		public int level_;
		public int num_;

		public static int[] sKanseiValue = new int[4];
		public static int[] sKanseiEffValue = new int[4];	// ｿｰｼｬﾙの効果値 10 ~ 15
		public static int[] sKanseiEffFrame = new int[4];	// ｿｰｼｬﾙの効果継続時間 60 ~ 120
		public static Vector<int[]> sKanseiEffBonusData = new Vector<int[]>();
		public static Vector<int[]> sKanseiEffZairyou = new Vector<int[]>();


		public EquipData()
		{

		}


		public EquipData( int id, string src )
		{
			sort_ = id;
			Load( src );
		}


		public void NewGame()
		{
			state_ = STATE_UNFINDED;
			new_ = true;

			// Items carrying FLAG_INIT start found, and level and count always restart at 0.
			if ( Check( FLAG_INIT ) )
				state_ = STATE_FINDED;
			level_ = 0;
			num_ = 0;
		}


		public void ChangeState( int state )
		{
			// Unlike the contest and corner classes, this leaves new_ untouched.
			state_ = state;
		}


		public void Load( string src )
		{

			if ( null == apdat_ )
				apdat_ = AppData.GetInstance();

			int index = 0;

			// The row has 21 columns read strictly in order, so the data file's column order must
			// match these assignments.
			string[] data = StringUtil.Split( src, "\t" );
			id_ = JInteger.ParseInt( data[index++] );
			name_ = data[index++];
			type_ = JInteger.ParseInt( data[index++] );

			jobRank_ = JInteger.ParseInt( data[index++] );
			makingFrame_ = JInteger.ParseInt( data[index++] );

			tokutyou_ = JInteger.ParseInt( data[index++] );
			tokutyouValue_ = JInteger.ParseInt( data[index++] );

			zairyou_ = AppData.GetInt2Array( data[index++] );

			initParam0_ = JInteger.ParseInt( data[index++] );
			initParam1_ = JInteger.ParseInt( data[index++] );
			initParam2_ = JInteger.ParseInt( data[index++] );
			initParam3_ = JInteger.ParseInt( data[index++] );
			initParam4_ = JInteger.ParseInt( data[index++] );

			maxParam0_ = JInteger.ParseInt( data[index++] );
			maxParam1_ = JInteger.ParseInt( data[index++] );
			maxParam2_ = JInteger.ParseInt( data[index++] );
			maxParam3_ = JInteger.ParseInt( data[index++] );
			maxParam4_ = JInteger.ParseInt( data[index++] );

			next_ = AppData.GetIntArray( data[index++] );
			findTermScript_ = EventData.ReadScript( data[index++] );

			flag_ = JInteger.ParseInt( data[index++] );
		}


		public void Serialize(OutputStream os)
		{
			// Writes a byte, a boolean and two ints, matching the read order in Deserialize.
			StreamUtil.WriteByte(os, (sbyte)state_);
			StreamUtil.WriteBoolean(os, new_);
			StreamUtil.WriteInt(os, level_);
			StreamUtil.WriteInt(os, num_);
		}


		public void Deserialize( InputStream stream )
		{
			state_ = StreamUtil.ReadByte( stream );
			new_ = StreamUtil.ReadBoolean( stream );
			level_ = StreamUtil.ReadInt( stream );
			num_ = StreamUtil.ReadInt( stream );
		}


		public int GetParam( int p )
		{
			int value = 0;
			// Only a positive base value is used and raised by level: initParam1_ of 3 at level_ 2
			// gives 5, while a base of 0 or less, or a p of 4 or more, gives 0.
			if ( p == 0 )
			{
				if ( initParam0_ > 0 )
					value = initParam0_;
			}
			else if ( p == 1 )
			{
				if ( initParam1_ > 0 )
					value = initParam1_;
			}
			else if ( p == 2 )
			{
				if ( initParam2_ > 0 )
					value = initParam2_;
			}
			else if ( p == 3 )
			{
				if ( initParam3_ > 0 )
					value = initParam3_;
			}
			if ( value > 0 && p != 3 )
				value += 1 * level_;
			if ( value > 0 && p == 3 )
				value += 1 * level_;
			return value;
		}


		public int GetParamLimit( int p )
		{
			int value = 0;
			// A positive maximum gains 2 per level for indices 0 to 2 and 1 per level for index 3:
			// maxParam0_ of 10 at level 2 gives 14, and maxParam3_ of 10 gives 12; p of 4 gives 0.
			if ( p == 0 )
			{
				value = maxParam0_;
				if ( value > 0 )
					value += 2 * level_;
			}
			else if ( p == 1 )
			{
				value = maxParam1_;
				if ( value > 0 )
					value += 2 * level_;
			}
			else if ( p == 2 )
			{
				value = maxParam2_;
				if ( value > 0 )
					value += 2 * level_;
			}
			else if ( p == 3 )
			{
				value = maxParam3_;
				if ( value > 0 )
					value += 1 * level_;
			}
			return value;
		}


		public int GetParamIndex0()
		{
			// Returns the first index whose GetParam is positive, or -1 when none is; GetParam(4)
			// is 0, so only indices 0 to 3 can match.
			for ( int i=0; i<5; i++ )
			{
				if ( GetParam( i ) > 0 )
					return i;
			}
			return -1;
		}


		public int GetParamIndex1()
		{
			// Returns the second positive index: if only parameters 0 and 2 are positive, the
			// result is 2.
			int cnt = 0;
			for ( int i=0; i<5; i++ )
			{
				if ( GetParam( i ) > 0 )
				{
					if ( cnt == 1 )
						return i;
					cnt++;
				}
			}
			return -1;
		}


		public int GetMakingFrame( int[][] tuika_zairyou )
		{
			int value = makingFrame_;
			for ( int i=0; i<tuika_zairyou.Length; i++ )
			{
				// Entries whose first value is -1 are skipped, and each other entry adds its
				// second value: a base of 1000 with [5, 500] and [-1, 900] gives 1500.
				if ( tuika_zairyou[i][0] == -1 )
					continue;
				value += tuika_zairyou[i][1];
			}
			return value;
		}


		public int GetMakingMonth( int[][] tuika_zairyou )
		{
			int frame = GetMakingFrame( tuika_zairyou );
			// Integer division by 1440 with a floor of 1, so 1500 frames give 1, 3000 give 2, and
			// 1000 give 0, which is raised to 1.
			int month = frame / 1440;
			if ( month <= 0 )
				month = 1;
			return month;
		}

		public int GetTokutyouValue( int tokutyou )
		{
			// -1 means the item does not have the asked feature.
			if ( tokutyou != tokutyou_ )
				return -1;
			return tokutyouValue_;
		}

		public int GetRestNumLevel()
		{
			return GetRestNumLevel( level_ );
		}

		public int GetRestNumLevel( int level )
		{
			if ( level >= MAX_LEVEL )
				return 0;
			// The count still needed to reach the next level: next_[1] of 10 and num_ of 4 at
			// level 1 give 6; the result turns negative when num_ exceeds the threshold.
			return next_[level] - num_;
		}
	}

}
