/*
 * Loads one contest definition from a tab-separated row, keeps the player's progress for it, and
 * works out which farm plots or chip models the contest judges. Load fills the definition fields
 * in a fixed column order. NewGame or Deserialize set the progress fields, and Serialize writes
 * them back in the order Deserialize reads them. Most methods branch on the two-value
 * shinsaTaisyou_ array, whose first value picks a PARAMTYPE_ category and whose second value is
 * that category's argument. ExecBonus adds bonusValue_ to one bonus field of every matched plot or
 * model, then clears each town building's cached values.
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
	public class ContestData : BaseData
	{
		public const int STATE_UNFINDED = 0;	
		public const int STATE_FINDED = 1;	
		public const int STATE_CLEAR = 2;
		public const int FLAG_INIT = 0x01;	
		/// <summary>
		/// These values are compared against shinsaTaisyou_[0]; categories 3 to 6 pair a plot type_
		/// of 0 to 3 with the season held in shinsaTaisyou_[1].
		/// </summary>
		public const int PARAMTYPE_HATAKE_TYPE = 0;	
		public const int PARAMTYPE_GROUP = 1;	
		public const int PARAMTYPE_HATAKE = 2;	
		public const int PARAMTYPE_HATAKE_HANA_KISETSU = 3;	
		public const int PARAMTYPE_HATAKE_YASAI_KISETSU = 4;	
		public const int PARAMTYPE_HATAKE_DOUBUTSU_KISETSU = 5;	
		public const int PARAMTYPE_HATAKE_YASAI_KUDAMONO = 6;	

	

		/// <summary>
		/// Shared by every ContestData instance and set lazily by the first Load.
		/// </summary>
		public static AppData apdat_;

		// データ定義
		public int sort_;
		public string name_;
		public int icon_;
		public string comment_;
		/// <summary>
		/// Index 0 is a PARAMTYPE_ constant and index 1 its argument (a plot type, group bit, plot
		/// index or season); index 1 is read directly, so the column must hold at least two values.
		/// </summary>
		public int[] shinsaTaisyou_;
		public int shinsaParam0_;
		public int shinsaParam1_;
		public int shinsaParam2_;
		public int shinsaParam3_;
		public int num_;
		public int range_;
		/// <summary>
		/// Selects which ChipModel bonus field ExecBonus raises; bonusHatakeParamType_ does the
		/// same for plots with values 0 to 4, and bonusValue_ is the amount added.
		/// </summary>
		public int bonusChipParamType_;
		public int bonusHatakeParamType_;
		public int bonusValue_;
		public int[][] execScript_;
		public int[][] findTermScript_;
		public int[][] talkScript1_;
		public int[][] talkScript2_;
		public int[][] haibokuScript_;
		public int money_;

		// 進捗データ
		public int state_;
		public bool new_;
		/// <summary>
		/// Holds -1 after NewGame, which means no record yet; SetBest compares new scores against
		/// it.
		/// </summary>
		public int best_;
		public int bestSyuruiNum_;
		public int bestNum_;
		public int bestPara0_;
		public int bestPara1_;
		public int bestPara2_;
		public int bestPara3_;

		/// <summary>
		/// Cache for GetExplain, built on its first call.
		/// </summary>
		string _explain;


		public ContestData()
		{

		}


		/// <summary>
		/// sort_ takes the given id and is separate from id_, which Load parses from the row's
		/// first column.
		/// </summary>
		public ContestData( int id, string src )
		{
			sort_ = id;
			Load( src );
		}


		public void Load( string src )
		{
			if ( null == apdat_ )
				apdat_ = AppData.GetInstance();
			int index = 0;

			// The row has 21 columns read strictly in order by the incrementing index, so the data
			// file's column order must match these assignments.
			string[] data = StringUtil.Split( src, "\t" );
			id_ = JInteger.ParseInt( data[index++] );
			name_ = data[index++];
			icon_ = JInteger.ParseInt( data[index++] );
			comment_ = data[index++];
			shinsaTaisyou_ = AppData.GetIntArray( data[index++] );
			shinsaParam0_ = JInteger.ParseInt( data[index++] );
			shinsaParam1_ = JInteger.ParseInt( data[index++] );
			shinsaParam2_ = JInteger.ParseInt( data[index++] );
			shinsaParam3_ = JInteger.ParseInt( data[index++] );	
			num_ = JInteger.ParseInt( data[index++] );
			range_ = JInteger.ParseInt( data[index++] );	
			bonusChipParamType_ = JInteger.ParseInt( data[index++] );
			bonusHatakeParamType_ = JInteger.ParseInt( data[index++] );
			bonusValue_ = JInteger.ParseInt( data[index++] );
			execScript_ = EventData.ReadScript( data[index++] );
			findTermScript_ = EventData.ReadScript( data[index++] );
			talkScript1_ = EventData.ReadScript( data[index++] );
			talkScript2_ = EventData.ReadScript( data[index++] );
			haibokuScript_ = EventData.ReadScript( data[index++] );
			money_ = JInteger.ParseInt( data[index++] );
			flag_ = JInteger.ParseInt( data[index++] );
		}


		public void NewGame()
		{
			new_ = true;
			state_ = STATE_UNFINDED;
			// Every best field starts at -1 so that any score of 0 or more passes SetBest's
			// comparison.
			best_ = -1;
			bestSyuruiNum_ = -1;
			bestNum_ = -1;
			bestPara0_ = -1;
			bestPara1_ = -1;
			bestPara2_ = -1;
			bestPara3_ = -1;

			// Contests carrying FLAG_INIT start already found.
			if ( Check( FLAG_INIT ) )
			{
				state_ = STATE_FINDED;
			}
		}


		public void Deserialize( InputStream stream )
		{
			// Reads a byte, a boolean and seven ints, in exactly the order Serialize writes them.
			state_ = StreamUtil.ReadByte( stream );
			new_ = StreamUtil.ReadBoolean( stream );
			best_ = StreamUtil.ReadInt( stream );
			bestSyuruiNum_ = StreamUtil.ReadInt( stream );
			bestNum_ = StreamUtil.ReadInt( stream );
			bestPara0_ = StreamUtil.ReadInt( stream );
			bestPara1_ = StreamUtil.ReadInt( stream );
			bestPara2_ = StreamUtil.ReadInt( stream );
			bestPara3_ = StreamUtil.ReadInt( stream );
		}


		public void Serialize(OutputStream os)
		{
			// state_ is narrowed to sbyte, so it must stay within that range; the STATE_ values 0
			// to 2 do.
			StreamUtil.WriteByte(os, (sbyte)state_);
			StreamUtil.WriteBoolean(os, new_);
			StreamUtil.WriteInt(os, best_);
			StreamUtil.WriteInt(os, bestSyuruiNum_);
			StreamUtil.WriteInt(os, bestNum_);
			StreamUtil.WriteInt(os, bestPara0_);
			StreamUtil.WriteInt(os, bestPara1_);
			StreamUtil.WriteInt(os, bestPara2_);
			StreamUtil.WriteInt(os, bestPara3_);
		}


		public void ChangeState( int state )
		{
			// new_ is raised only on a transition into FINDED from another state; setting FINDED
			// again, or moving to CLEAR, leaves new_ as it is.
			if ( state_ != STATE_FINDED && state == STATE_FINDED )
				new_ = true;
			state_ = state;
		}


		// 評価対象のチップモデルのリストを返す
		public Vector<ChipModel> GetChipModelList()
		{
			Vector<ChipModel> models = new Vector<ChipModel>();
			// Only the GROUP category fills the list; every other category returns an empty
			// vector.
			if ( shinsaTaisyou_[0] == PARAMTYPE_HATAKE_TYPE )
			{

			}
			else if ( shinsaTaisyou_[0] == PARAMTYPE_GROUP )
			{
				for ( int i=0; i<apdat_.chipModels_.Length; i++ )
				{
					ChipModel model = apdat_.chipModels_[i];
					if ( null == model )
						continue;
					// Only models whose state_ is 1 are considered, and models with bit 1 of
					// cmbType_ set are skipped.
					if ( model.state_ != 1 )
						continue;
					if ( BitUtil.Check( model.cmbType_, 1 ) )
						continue;
					// The group argument is a bit position: shinsaTaisyou_ of [1, 3] keeps models
					// whose cmbType_ has bit 0x08 set.
					if ( BitUtil.Check( model.cmbType_, ( 1 << shinsaTaisyou_[1] ) ) )
					{
						models.AddElement( model );
					}
				}
			}
			else
			{
				// エラー発生
				
			}
			return models;	
		}


		/// <summary>
		/// Mirrors the filters of GetHatakeDataList for a single plot; for GROUP the plot itself is
		/// not examined, so every plot matches when the argument is 0 and none does otherwise, and
		/// an unknown category gives false.
		/// </summary>
		public bool IsHatakeTaisyou( HatakeData data )
		{
			if ( shinsaTaisyou_[0] == PARAMTYPE_HATAKE_TYPE )
			{
				if ( data.type_ == shinsaTaisyou_[1] )
					return true;
			}
			else if ( shinsaTaisyou_[0] == PARAMTYPE_GROUP )
			{
				if ( shinsaTaisyou_[1] == 0 )
					return true;
				return false;
			}
			else if ( shinsaTaisyou_[0] == PARAMTYPE_HATAKE )
			{
				if ( data.id_ == shinsaTaisyou_[1] )
					return true;
			}
			else if ( shinsaTaisyou_[0] == PARAMTYPE_HATAKE_HANA_KISETSU )
			{
				if ( data.type_ == 0 )
				{
					if ( data.season_ == shinsaTaisyou_[1] )
						return true;
				}
			}
			else if ( shinsaTaisyou_[0] == PARAMTYPE_HATAKE_YASAI_KISETSU )
			{
				if ( data.type_ == 1 )
				{
					if ( data.season_ == shinsaTaisyou_[1] )
						return true;
				}
			}
			else if ( shinsaTaisyou_[0] == PARAMTYPE_HATAKE_DOUBUTSU_KISETSU )
			{
				if ( data.type_ == 2 )
				{
					if ( data.season_ == shinsaTaisyou_[1] )
						return true;
				}
			}
			else if ( shinsaTaisyou_[0] == PARAMTYPE_HATAKE_YASAI_KUDAMONO )
			{
				if ( data.type_ == 3 )
				{
					if ( data.season_ == shinsaTaisyou_[1] )
						return true;
				}
				
			}
			return false;
		}


		// 評価対象のハタケのリストを返す
		public Vector<HatakeData> GetHatakeDataList()
		{
			Vector<HatakeData> models = new Vector<HatakeData>();
			if ( shinsaTaisyou_[0] == PARAMTYPE_HATAKE_TYPE )
			{
				for ( int i=0; i<apdat_.hatakeData_.Length; i++ )
				{
					if ( null == apdat_.hatakeData_[i] )
						continue;
					if ( apdat_.hatakeData_[i].type_ == shinsaTaisyou_[1] )
					{
						models.AddElement( apdat_.hatakeData_[i] );
					}
				}
			}
			else if ( shinsaTaisyou_[0] == PARAMTYPE_GROUP )
			{
				// 野菜しかないので無視
				if ( shinsaTaisyou_[1] == 0 )
				{
					for ( int i=0; i<apdat_.hatakeData_.Length; i++ )
					{
						if ( null == apdat_.hatakeData_[i] )
							continue;
						models.AddElement( apdat_.hatakeData_[i] );
					}
				}
			}
			else if ( shinsaTaisyou_[0] == PARAMTYPE_HATAKE )
			{
				// The argument is used directly as an index into hatakeData_.
				models.AddElement( apdat_.hatakeData_[shinsaTaisyou_[1]] );
			}
			else if ( shinsaTaisyou_[0] == PARAMTYPE_HATAKE_HANA_KISETSU )
			{
				// The season branches keep plots matching both the season and a fixed type: [3, 1]
				// keeps plots with season_ 1 and type_ 0, and null entries are skipped.
				for ( int i=0; i<apdat_.hatakeData_.Length; i++ )
				{
					if ( null == apdat_.hatakeData_[i] )
						continue;
					if ( apdat_.hatakeData_[i].season_ != shinsaTaisyou_[1] )
						continue;
					if ( apdat_.hatakeData_[i].type_ == 0 )
						models.AddElement( apdat_.hatakeData_[i] );
				}
			}
			else if ( shinsaTaisyou_[0] == PARAMTYPE_HATAKE_YASAI_KISETSU )
			{
				for ( int i=0; i<apdat_.hatakeData_.Length; i++ )
				{
					if ( null == apdat_.hatakeData_[i] )
						continue;
					if ( apdat_.hatakeData_[i].season_ != shinsaTaisyou_[1] )
						continue;
					if ( apdat_.hatakeData_[i].type_ == 1 )
						models.AddElement( apdat_.hatakeData_[i] );
				}
			}
			else if ( shinsaTaisyou_[0] == PARAMTYPE_HATAKE_DOUBUTSU_KISETSU )
			{
				for ( int i=0; i<apdat_.hatakeData_.Length; i++ )
				{
					if ( null == apdat_.hatakeData_[i] )
						continue;
					if ( apdat_.hatakeData_[i].season_ != shinsaTaisyou_[1] )
						continue;
					if ( apdat_.hatakeData_[i].type_ == 2 )
						models.AddElement( apdat_.hatakeData_[i] );
				}
			}
			else if ( shinsaTaisyou_[0] == PARAMTYPE_HATAKE_YASAI_KUDAMONO )
			{
				for ( int i=0; i<apdat_.hatakeData_.Length; i++ )
				{
					if ( null == apdat_.hatakeData_[i] )
						continue;
					if ( apdat_.hatakeData_[i].season_ != shinsaTaisyou_[1] )
						continue;
					if ( apdat_.hatakeData_[i].type_ == 3 )
						models.AddElement( apdat_.hatakeData_[i] );
				}
			}
			return models;	
		}


		/// <summary>
		/// Builds the display name of the judged category; an unknown category value throws instead
		/// of returning.
		/// </summary>
		public string GetShinsaName()
		{
			if ( shinsaTaisyou_[0] == PARAMTYPE_HATAKE_TYPE )
			{
				string[] TYPE_NAME = HatakeData.TYPE_NAME;
				
				return TYPE_NAME[shinsaTaisyou_[1]];
			}
			else if ( shinsaTaisyou_[0] == PARAMTYPE_GROUP )
			{
				// Group 0 has its own fixed text, while other group numbers index CMBTYPE_NAME.
				if ( shinsaTaisyou_[1] == 0 )
					return Language.LT( "育てるモノ" );
				else
					return ChipModel.CMBTYPE_NAME[shinsaTaisyou_[1]];
			}
			else if ( shinsaTaisyou_[0] == PARAMTYPE_HATAKE )
			{
				return apdat_.hatakeData_[shinsaTaisyou_[1]].name_;
			}
			else if ( shinsaTaisyou_[0] == PARAMTYPE_HATAKE_HANA_KISETSU )
			{
				return StringUtil.Replace( Language.LT( "<0>の花" ), AppData.SEASON_TEXT[shinsaTaisyou_[1]] );
			}
			else if ( shinsaTaisyou_[0] == PARAMTYPE_HATAKE_YASAI_KISETSU )
			{
				return StringUtil.Replace( Language.LT( "<0>の野菜" ), AppData.SEASON_TEXT[shinsaTaisyou_[1]] );
			}
			else if ( shinsaTaisyou_[0] == PARAMTYPE_HATAKE_DOUBUTSU_KISETSU )
			{
				return StringUtil.Replace( Language.LT( "<0>の動物" ), AppData.SEASON_TEXT[shinsaTaisyou_[1]] );
			}
			else if ( shinsaTaisyou_[0] == PARAMTYPE_HATAKE_YASAI_KUDAMONO )
			{
				return StringUtil.Replace( Language.LT( "<0>の果物" ), AppData.SEASON_TEXT[shinsaTaisyou_[1]] );
			}
			throw new System.Exception( Language.LT( "コンテストの種類が見つかりません" ) );
		}


		/// <summary>
		/// Returns false only for GROUP with a non-zero argument, and every other category,
		/// including unknown ones, counts as plot-based; ExecBonus and GetBonusParamText choose
		/// their branch from this.
		/// </summary>
		public bool IsHatake()
		{
			if ( shinsaTaisyou_[0] == PARAMTYPE_HATAKE_TYPE )
			{
				return true;
			}
			else if ( shinsaTaisyou_[0] == PARAMTYPE_GROUP )
			{
				if ( shinsaTaisyou_[1] == 0 )
					return true;
				return false;
			}
			else if ( shinsaTaisyou_[0] == PARAMTYPE_HATAKE )
			{
				return true;
			}
			return true;
		}


		public int GetHatakeType()
		{
			if ( shinsaTaisyou_[0] == PARAMTYPE_HATAKE_TYPE )
			{
				return shinsaTaisyou_[1];
			}
			// -1 signals that the contest is not judged by plot type.
			return -1;
		}

		public bool IsAnimal()
		{
			// A contest counts as animal when it is judged by plot type 2 or by the animal-season
			// category.
			if ( shinsaTaisyou_[0] == PARAMTYPE_HATAKE_TYPE )
			{
				if ( shinsaTaisyou_[1] == 2 )
					return true;
			}
			else if ( shinsaTaisyou_[0] == PARAMTYPE_HATAKE_DOUBUTSU_KISETSU )
			{
				return true;
			}
			return false;
		}


		public int GetShinsaParam( int p )
		{
			if ( p == 0 )
				return shinsaParam0_;
			else if ( p == 1 )
				return shinsaParam1_;
			else if ( p == 2 )
				return shinsaParam2_;
			else if ( p == 3 )
				return shinsaParam3_;
			// Any p outside 0 to 3 gives 0.
			return 0;
		}

		public int GetShinsaParamCount()
		{
			// Only positive parameters count, so values of 5, 0, 3 and -1 give 2.
			int cnt = 0;
			if ( shinsaParam0_ > 0 )
				cnt++;
			if ( shinsaParam1_ > 0 )
				cnt++;
			if ( shinsaParam2_ > 0 )
				cnt++;
			if ( shinsaParam3_ > 0 )
				cnt++;
			return cnt;
		}


		// ベストを更新するかを試します
		public void SetBest( int best, int best_syurui_num, int best_num, int best_para0, int best_para1, int best_para2, int best_para3 )
		{
			// The strict comparison means a tie replaces the record: with best_ at 80, a new 80
			// overwrites all the secondary values, while 79 keeps the old ones.
			if ( best_ > best )
			{
				// 大きい場合は更新しない
				return;
			}
			best_ = best;
			bestSyuruiNum_ = best_syurui_num;
			bestNum_ = best_num;
			bestPara0_ = best_para0;
			bestPara1_ = best_para1;
			bestPara2_ = best_para2;
			bestPara3_ = best_para3;
		}


		// パワーアップ説明テキストを返す
		public string GetExplain()
		{
			// Once built, the text is kept for the instance's lifetime, so later changes to
			// shinsaTaisyou_ are not reflected.
			if ( null != _explain )
				return _explain;

			// The category name from GetShinsaName replaces the <0> placeholder in the localized
			// template.
			_explain = StringUtil.Replace( Language.LT( "<co=25,85,255>『<0>』</co>がﾊﾟﾜｰｱｯﾌﾟ" ), GetShinsaName() );

			return _explain;
		}


		// ボーナスを加える
		public void ExecBonus()
		{
			if ( IsHatake() )
			{
				Vector<HatakeData> hatakeList = GetHatakeDataList();
				for ( int i=0; i<hatakeList.Size(); i++ )
				{
					HatakeData data = hatakeList.ElementAt( i );
					// A bonusHatakeParamType_ outside 0 to 4 adds nothing.
					if ( bonusHatakeParamType_ == 0 )
						data.bonusParam0_ += bonusValue_;
					else if ( bonusHatakeParamType_ == 1 )
						data.bonusParam1_ += bonusValue_;
					else if ( bonusHatakeParamType_ == 2 )
						data.bonusParam2_ += bonusValue_;
					else if ( bonusHatakeParamType_ == 3 )
						data.bonusParam3_ += bonusValue_;
					else if ( bonusHatakeParamType_ == 4 )
						data.bonusParam4_ += bonusValue_;
				}
			}
			else
			{
				
				Vector<ChipModel> modelList = GetChipModelList();
				for ( int i=0; i<modelList.Size(); i++ )
				{
					ChipModel model = modelList.ElementAt( i );
					// Type 0 applies only to models for which Check(32768) holds; values other
					// than 0, 2 and 3 add nothing.
					if ( bonusChipParamType_ == 0 )
					{
						if ( model.Check( 32768 ) )
							model.bonusParam0_ += bonusValue_;
					}
					if ( bonusChipParamType_ == 2 )
						model.bonusParam2_ += bonusValue_;
					if ( bonusChipParamType_ == 3 )
						model.bonusParam3_ += bonusValue_;
				}
			}
			// Building caches are cleared after the bonus so that their values are recomputed with
			// the raised bonus fields.
			game.Map map = apdat_.scene_.GetTownMap();
			for ( int i=0; i<map.buildings_.Size(); i++ )
			{
				Building building = map.buildings_.ElementAt( i );
				building.ClearCacheValue();
			}
		}


		public string GetBonusParamText()
		{
			// The name comes from the plot or the chip PARAM_NAME table, whichever side IsHatake
			// selects, indexed by the matching bonus type.
			string name = null;
			if ( IsHatake() )
			{
				name = HatakeData.PARAM_NAME[bonusHatakeParamType_];
			}
			else
			{
				name = ChipModel.PARAM_NAME[bonusChipParamType_];
			}
			return name;
		}
	}

}
