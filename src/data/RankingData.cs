/*
 * Defines one ranking category from a tab-separated row: what is measured (type_), ten threshold
 * scores for places 1 to 10, a prize amount and a script. GetValue reads the player's current
 * figure from AppData, GetRanking maps it to a place from 1 to 100, and GetBonusValue turns a
 * place into a prize. Saved state is found/unfound plus best_, which NewGame resets to 100.
 */
using UnityEngine;

using kairo.unity.util;

using java.lang;
using java.util;
using java.io;

using main;
using game;


namespace data{
public class RankingData : BaseData{
	public const int FLAG_INIT_FIND = 1;

	public const int TYPE_0 = 0;
	public const int TYPE_1 = 1;
	public const int TYPE_2 = 2;
	public const int TYPE_3 = 3;

	public const int RANKING_FRAME_START = 30;
	public const int RANKING_FRAME_SPAN = 45;
	public const int RANKING_FRAME_SPAN2 = 35;
	
	public const int STATE_UNFINDED=0;
	public const int STATE_FINDED=1;
	
	public static AppData apdat_;
	
	public int sort_;
	public string name_;
	public int type_;
	public int chara_;
	/// <summary>
	/// Thresholds in descending order: top10_[0] is the score for first place and top10_[9] the
	/// score for tenth.
	/// </summary>
	public int[] top10_;
	public int money_;
	public int[][] execScript_;
	
	public static int[] sRanking;
	public static int[] sRankingStartFrame;
	public static int[] sRankingEffectFrame;
	
	public int state_;
	
	public int best_;
	
	public RankingData(){
	}

	public RankingData (int id,string src){
		sort_ = id;
		Load(src);
	}
	
	public void NewGame ()
	{
		ChangeState(STATE_UNFINDED);
		if(Check(FLAG_INIT_FIND)){
			ChangeState(STATE_FINDED);
		}
		best_=100;
	}
	
	public void Load (string src){
		if (apdat_ == null) {
			apdat_ = AppData.GetInstance ();
		}
		int ppCount = 0;
		var array = StringUtil.Split(src,"\t");
		id_      = JInteger.ParseInt(array[ppCount++]);
		name_    = array[ppCount++];
		type_    = JInteger.ParseInt(array[ppCount++]);
		chara_   = JInteger.ParseInt(array[ppCount++]);
		top10_   = AppData.GetIntArray(array[ppCount++]);
		money_   = JInteger.ParseInt(array[ppCount++]);
		execScript_= EventData.ReadScript(array[ppCount++]);
		flag_ = JInteger.ParseInt(array[ppCount++]);
	}
	
	public void ChangeState(int state)
	{
		state_=state;
	}

	public void Serialize (OutputStream os)
	{
		StreamUtil.WriteByte(os,(sbyte)state_);
		StreamUtil.WriteInt(os,best_);
	}

	public void Deserialize (InputStream stream)
	{
		state_ = StreamUtil.ReadByte(stream);
		best_ = StreamUtil.ReadInt(stream);
	}

	public int GetRanking ()
	{
		var val=GetValue();
		return GetRanking(val);
	}
	/// <summary>
	/// At or above the tenth threshold, returns the first place whose threshold val reaches. Below
	/// it, places 11 to 100 are spread linearly from top10_[9]-1 down to zero: with top10_[9]=901
	/// the rate is 900/90=10, so val 850 first passes lp=850 at i=5 and ranks 16. A value under
	/// every step, including -1, ranks 100.
	/// </summary>
	public int GetRanking (long val)
	{
		if(val>=top10_[9]){
			for(int i=0;i<top10_.Length;++i){
				if(val>=top10_[i]){
					return i+1;
				}
			}
			return top10_.Length;
		}
		else{
			int range=100;
			float rate=(top10_[9]-1)/(float)(range-top10_.Length);
			for(int i=0;i<range-top10_.Length;++i){
				float lp=rate*(range-top10_.Length-i);
				if(val>=lp){
					return 11+i;
				}
			}
			if(range>100){
				range=100;
			}
			return range;
		}
	}

	/// <summary>
	/// TYPE_0 to TYPE_2 read the yearly sales, customer and manzoku figures from AppData. TYPE_3
	/// averages, with integer division, the mean of params 0-2 over humans with type_ 0 and without
	/// flag bit 32, returning 0 if there are none. Other types give -1.
	/// </summary>
	public long GetValue ()
	{
		if(type_==TYPE_0){
			return apdat_.GetYearSales();
		}
		if(type_==TYPE_1){
			return apdat_.GetYearCustomerNum();
		}
		if(type_==TYPE_2){
			return apdat_.GetYearManzokuNum();
		}
		if(type_==TYPE_3){
			int num=0;
			int res=0;
			for(int i=0;i<apdat_.humans_.Size();++i){
				var human=apdat_.humans_.ElementAt(i);
				if(human.type_!=0){
					continue;
				}
				if(BitUtil.Check(human.flag_,32)){
					continue;
				}
				res+=(human.GetParam (0, true) + human.GetParam (1, true) + human.GetParam (2, true))/3;
				++num;
			}
			
			if(num==0){
				return 0;
			}
			return res/num;
		}
		
		return -1;
	}

	/// <summary>
	/// First place pays money_ in full. Place n pays 10000 plus (money_-10000)/100 for each of the
	/// 100-n places above 100th, so 100th pays 10000; for example money_ 110000 and place 50 give
	/// 1000*50+10000=60000.
	/// </summary>
	public long GetBonusValue(int ranking){
		if(ranking==1){
			return money_;
		}
		else{
			int span=(money_-10000)/100*(100-ranking);
			span+=10000;
			return span;
		}
	}
}
}
