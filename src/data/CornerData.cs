/*
 * Holds one corner definition parsed from a tab-separated row, together with its found state and
 * new mark, which are saved as one byte and one boolean.
 */
using System;
using kairo.unity.util;
using game;
using main;
using java.io;
using java.util;
using java.lang;

namespace data
{
	public class CornerData : BaseData
	{
		public const int STATE_UNFINDED = 0;	// 未発見
		public const int STATE_FINDED = 1;	// 発見済
		public const int FLAG_INIT = 0x01;	// 初期所持フラグ

		// HPアップした時にシーンに送られるID
		public const int ID_RYOUKIN_UP = 0;
		public const int ID_MANZOKU_UP = 1;
		public const int ID_MIRYOKU_UP = 2;
		public const int ID_SHIZEN_UP = 3;
		public const int ID_HANA_UP = 4;
		public const int ID_YASAI_UP = 5;
		public const int ID_KUDAMONO_UP = 6;
		public const int ID_DOUBUTSU_UP = 7;

		/// <summary>
		/// Shared by every CornerData instance and set lazily by the first Load.
		/// </summary>
		public static AppData apdat_;

		// データ定義
		public int sort_;
		public string name_;
		public int price_;
		public string explain_;
		public string explainShort_;
		public int value_;
		public int chip_;
		public int[] cmbs_;

		// 進捗データ
		public int state_;
		public bool new_;

	
		public CornerData()
		{

		}


		public CornerData( int id, string src )
		{
			sort_ = id;
			Load( src );
		}


		public void Load( string src )
		{
			if ( null == apdat_ )
				apdat_ = AppData.GetInstance();
			int index = 0;

			// The row has nine columns read strictly in order, so the data file's column order
			// must match.
			string[] data = StringUtil.Split( src, "\t" );
			id_ = JInteger.ParseInt( data[index++] );
			name_ = data[index++];
			price_ = JInteger.ParseInt( data[index++] );
			explain_ = data[index++];
			explainShort_ = data[index++];
			value_ = JInteger.ParseInt( data[index++] );
			chip_ = JInteger.ParseInt( data[index++] );
			cmbs_ = AppData.GetIntArray( data[index++] );
			flag_ = JInteger.ParseInt( data[index++] );
		}


		public void NewGame()
		{
			new_ = true;
			state_ = STATE_UNFINDED;

			// Corners carrying FLAG_INIT start already found.
			if ( Check( FLAG_INIT ) )
			{
				state_ = STATE_FINDED;
			}
		}


		public void Deserialize( InputStream stream )
		{
			state_ = StreamUtil.ReadByte( stream );
			new_ = StreamUtil.ReadBoolean( stream );
		}


		public void Serialize(OutputStream os)
		{
			// Writes the byte and then the boolean, matching the read order in Deserialize.
			StreamUtil.WriteByte(os, (sbyte)state_);
			StreamUtil.WriteBoolean(os, new_);
		}


		public void ChangeState( int state )
		{
			// new_ is raised only when the state enters FINDED from another state.
			if ( state_ != STATE_FINDED && state == STATE_FINDED )
				new_ = true;
			state_ = state;
		}
	}

}
