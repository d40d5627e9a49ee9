/*
 * Holds one goods row parsed from a tab-separated line: which chip model or group sells it
 * (chip_), the conditions for selling (terms_), its chip parameter and effect values, and the
 * model that follows it. GetChipModels and CheckNextChipModel resolve model-or-group references
 * against apdat_.chipModels_. GetParamChip and GetParamKouka report the row's values for a
 * requested parameter. GetTermText builds the localized sales-condition sentence shown to the
 * player. Saved state is state_ plus new_.
 */
using UnityEngine;

using kairo.unity.util;

using java.lang;
using java.util;
using java.io;

using game;
using main;

namespace data{
public class SyouhinData : BaseData{
	public const int STATE_UNFINDED=0;
	public const int STATE_FINDED=1;
	
	public const int FLAG_INIT=1;

	public const int FLAG_UNVISIBLE=2;
	
	/// <summary>
	/// Kind codes for chip_[0] and nextType_: none, one model id, or a combination group bit.
	/// </summary>
	public const int PARAMTYPE_NASHI=-1;
	public const int PARAMTYPE_MODEL=0;
	public const int PARAMTYPE_GROUP=1;
	
	/// <summary>
	/// Codes found in terms_[i][0]; GetTermText mostly matches them by their literal numbers.
	/// </summary>
	public const int TERMTYPE_MODEL=0;
	public const int TERMTYPE_GROUP=1;
	public const int TERMTYPE_HANA_KAZU=2;
	public const int TERMTYPE_YASAI_KAZU=3;
	public const int TERMTYPE_DOUBUTSU_KAZU=4;
	public const int TERMTYPE_KUDAMONO_KAZU=5;
	public const int TERMTYPE_HATAKE=6;
	public const int TERMTYPE_HANA_KISETSU=7;
	public const int TERMTYPE_YASAI_KISETSU=8;
	public const int TERMTYPE_DOUBUTSU_KISETSU=9;
	public const int TERMTYPE_KUDAMONO_KISETSU=10;
	
	public const int KOUKA_0=0;
	public const int KOUKA_1=1;
	public const int KOUKA_2=2;
	public const int KOUKA_3=3;
	public const int KOUKA_4=4;
	public const int KOUKA_5=5;
	public const int KOUKA_6=6;
	public const int RANGE=2;
	
	public static AppData apdat_;
	
	public string name_;
	public int icon_;
	public int[] chip_;
	public int[][] terms_;
	public int hatake_;
	
	public int chipParamType_;
	public int chipValue_;
	
	public int koukaType_;
	public int koukaValue_;
	
	public int visitAnime_;
	
	public int nextType_;
	public int nextId_;

	public int continueSyouhin_;
	
	/// <summary>
	/// Display labels indexed by the KOUKA_ codes 0 to 6.
	/// </summary>
	public static readonly string[] KOUKA_NAME={
		"ついで買いUP","男性満足UP","女性満足UP","子供満足UP","若者満足UP","大人満足UP","年配満足UP"
	};
	
	public int state_;
	public bool new_;
	
	public bool tmpExist_;
	
	public SyouhinData(){
	}

	public SyouhinData (string src){
		Load(src);
	}
	
	/// <summary>
	/// Fifteen columns in fixed order; chip_ is an int array, and each terms_ entry is an int array
	/// starting with a TERMTYPE code.
	/// </summary>
	public void Load (string src){
		
		if(apdat_==null){
			apdat_ = AppData.GetInstance();
		}
		int ppCount = 0;
		var array = StringUtil.Split(src,"\t");
		id_   = JInteger.ParseInt(array[ppCount++]);
		name_ = array[ppCount++];
		icon_ = JInteger.ParseInt(array[ppCount++]);
		chip_ = AppData.GetIntArray(array[ppCount++]);
		terms_ = AppData.GetInt2Array(array[ppCount++]);
		hatake_ = JInteger.ParseInt(array[ppCount++]);
		chipParamType_ = JInteger.ParseInt(array[ppCount++]);
		chipValue_ = JInteger.ParseInt(array[ppCount++]);
		koukaType_ = JInteger.ParseInt(array[ppCount++]);
		koukaValue_ = JInteger.ParseInt(array[ppCount++]);
		visitAnime_ = JInteger.ParseInt(array[ppCount++]);
		nextType_ = JInteger.ParseInt(array[ppCount++]);
		nextId_ = JInteger.ParseInt(array[ppCount++]);
		continueSyouhin_ = JInteger.ParseInt(array[ppCount++]);
		flag_ = JInteger.ParseInt(array[ppCount++]);
	}

	/// <summary>
	/// Clears new_ as well as resetting discovery from FLAG_INIT.
	/// </summary>
	public void NewGame ()
	{
		new_ = false;
		state_=STATE_UNFINDED;
		if(Check(FLAG_INIT)){
			state_=STATE_FINDED;
		}
	}

	public void Deserialize (InputStream stream)
	{
		state_ = StreamUtil.ReadByte(stream);
		new_ = StreamUtil.ReadBoolean(stream);
	}
	
	public void Serialize (OutputStream os)
	{
		StreamUtil.WriteByte(os,(sbyte)state_);
		StreamUtil.WriteBoolean(os,new_);
	}

	/// <summary>
	/// Marks the row new only on the move into found, and not when chip_[0] is -1
	/// (PARAMTYPE_NASHI).
	/// </summary>
	public void ChangeState(int state)
	{
		if(state_!=STATE_FINDED&&state==STATE_FINDED){
			new_=true;
			if(chip_[0]==-1){
				new_=false;
			}
		}
		state_=state;
	}
	
	/// <summary>
	/// A model reference adds that one model. A group reference adds every loaded model with state_
	/// 1 whose cmbType_ has bit chip_[1]. Any other kind gives an empty vector.
	/// </summary>
	public Vector<ChipModel> GetChipModels(){
		var models=new Vector<ChipModel>();
		if(chip_[0]==PARAMTYPE_MODEL){
			models.AddElement(apdat_.chipModels_[chip_[1]]);
		}
		else if(chip_[0]==PARAMTYPE_GROUP){
			for(int i=0;i<apdat_.chipModels_.Length;++i){
				var model=apdat_.chipModels_[i];
				if(model==null){
					continue;
				}
				if(model.state_!=1){
					continue;
				}
				if(BitUtil.Check(model.cmbType_,1<<chip_[1])){
					models.AddElement(model);
				}
			}
		}
		return models;
	}
	
	public int GetParamChip(int p){
		return GetParamChip(p,terms_.Length);
	}

	/// <summary>
	/// Returns chipValue_ when p equals chipParamType_ and 0 otherwise; for p 0 with a hatake_
	/// link, the value comes from that hatake entry's parameter 4 instead.
	/// </summary>
	public int GetParamChip (int p, int num)
	{
		num=terms_.Length;
		int total=0;
		if(p==chipParamType_){
			int value=chipValue_;
			if(p==0&&hatake_!=-1){
				value=apdat_.hatakeData_[hatake_].GetParam(4);
			}
			total+=value;
			int lp=value*10/100;
			if(lp<5){
				lp=5;
			}
			if(p==0){
				total+=lp*(num-terms_.Length);
			}
			else if(p==1){
				total+=lp*(num-terms_.Length);
			}
			else if(p==2){
				total+=lp*(num-terms_.Length);
			}
			else if(p==3){
				total+=lp*(num-terms_.Length);
			}
			
		}
		return total;
	}
	
	public int GetParamKouka(int p){
		return GetParamKouka(p,terms_.Length);
	}
	/// <summary>
	/// Returns koukaValue_ when p equals koukaType_ and 0 otherwise.
	/// </summary>
	public int GetParamKouka (int p,int num)
	{
		num=terms_.Length;
		int total=0;
		if(p==koukaType_){
			total+=koukaValue_;
			int lp=koukaValue_*10/100;
			if(lp<1){
				lp=1;
			}
			if(p==KOUKA_0){
				total+=lp*(num-terms_.Length);
			}
			else if(p==KOUKA_1){
				total+=lp*(num-terms_.Length);
			}
			else if(p==KOUKA_2){
				total+=lp*(num-terms_.Length);
			}
			else if(p==KOUKA_3){
				total+=lp*(num-terms_.Length);
			}
			else if(p==KOUKA_4){
				total+=lp*(num-terms_.Length);
			}
			else if(p==KOUKA_5){
				total+=lp*(num-terms_.Length);
			}
			else if(p==KOUKA_6){
				total+=lp*(num-terms_.Length);
			}
		}
		return total;
	}
	
	/// <summary>
	/// A model whose refId_ is not -1 is checked as the model it refers to, then matched by id or
	/// by group bit according to nextType_; PARAMTYPE_NASHI never matches.
	/// </summary>
	public bool CheckNextChipModel(ChipModel model){
		if(model.refId_!=-1){
			model=apdat_.chipModels_[model.refId_];
		}
		if(nextType_==PARAMTYPE_MODEL){
			return nextId_==model.id_;
		}
		else if(nextType_==PARAMTYPE_GROUP){
			return BitUtil.Check(model.cmbType_, 1<<nextId_);
		}
		return false;
	}
	
	/// <summary>
	/// Scratch buffer reused across calls, with room for three fragments, so terms_ may hold at
	/// most three entries.
	/// </summary>
	private string[] _term_text=new string[3];
	public string GetTermText ()
	{
	
		// Cleared first so fragments from an earlier call do not linger.
		for(int i=0;i<_term_text.Length;++i){
			_term_text[i]=null;
		}
		if(terms_.Length==0){
			return Language.LT("施設を建築すると販売されます");
		}
		string term=Language.LT("周囲に<0>があると販売できます");
		// Each term becomes a coloured fragment. Models and hatake not yet found (state_ not 1)
		// show as question marks, and so does a group with no found member. term is the sentence
		// template, and the last term's choice wins; animal terms and hatake of category 2 select
		// the other template.
		for(int i=0;i<terms_.Length;++i){
			if(terms_[i][0]==0){
				string name=apdat_.chipModels_[terms_[i][1]].name_;
				if(apdat_.chipModels_[terms_[i][1]].state_!=1){
					name=Language.LT("？？？？");
				}
				_term_text[i]=StringUtil.Replace(Language.LT("<co=25,85,255>『<0>』</co>"),name);
				term=Language.LT("周囲に<0>があると販売できます");
			}
			else if(terms_[i][0]==1){
				string name=ChipModel.CMBTYPE_NAME[terms_[i][1]];
				bool name1=false;
				for(int j=0;j<apdat_.chipModels_.Length;++j){
					if(apdat_.chipModels_[j]==null){
						continue;
					}
					if(apdat_.chipModels_[j].state_!=1){
						continue;
					}
					if(BitUtil.Check(apdat_.chipModels_[j].cmbType_,1<<terms_[i][1])){
						name1=true;
						break;
					}
				}
				if(!name1){
					name=Language.LT("？？？？");
				}
				_term_text[i]=StringUtil.Replace(Language.LT("<co=25,85,255>『<0>』</co>"),name);
				term=Language.LT("周囲に<0>があると販売できます");
			}
			else if(terms_[i][0]==2){
				_term_text[i]=StringUtil.Replace(Language.LT("<co=25,85,255>『花 <0>種類』</co>"),JString.ValueOf(terms_[i][1]));
				term=Language.LT("周囲に<0>があると販売できます");
			}
			else if(terms_[i][0]==3){
				_term_text[i]=StringUtil.Replace(Language.LT("<co=25,85,255>『野菜 <0>種類』</co>"),JString.ValueOf(terms_[i][1]));
				term=Language.LT("周囲に<0>があると販売できます");
			}
			else if(terms_[i][0]==TERMTYPE_KUDAMONO_KAZU){
				_term_text[i]=StringUtil.Replace(Language.LT("<co=25,85,255>『果物 <0>種類』</co>"),JString.ValueOf(terms_[i][1]));
				term=Language.LT("周囲に<0>があると販売できます");
			}
			else if(terms_[i][0]==4){
				_term_text[i]=StringUtil.Replace(Language.LT("<co=25,85,255>『動物 <0>種類』</co>"),JString.ValueOf(terms_[i][1]));
				term=Language.LT("周囲に<0>がいると販売できます");
			}
			else if(terms_[i][0]==6){
				string name=apdat_.hatakeData_[terms_[i][1]].name_;
				if(apdat_.hatakeData_[terms_[i][1]].state_!=1){
					name=Language.LT("？？？？");
				}
				_term_text[i]=StringUtil.Replace(Language.LT("<co=25,85,255>『<0>』</co>"),name);
				if(apdat_.hatakeData_[terms_[i][1]].category_==2){
					term=Language.LT("周囲に<0>がいると販売できます");
				}
				else{
					term=Language.LT("周囲に<0>があると販売できます");
				}
			}
			else if(terms_[i][0]==7){
				// Season terms fill <0> with the season text and <1> with the count, passed as one
				// tab-joined string.
				_term_text[i]=StringUtil.Replace(Language.LT("<co=25,85,255>『<0>の花 <1>種類』</co>"),AppData.SEASON_TEXT[terms_[i][1]]+"\t"+terms_[i][2]);
				term=Language.LT("周囲に<0>があると販売できます");
			}
			else if(terms_[i][0]==8){
				_term_text[i]=StringUtil.Replace(Language.LT("<co=25,85,255>『<0>の野菜 <1>種類』</co>"),AppData.SEASON_TEXT[terms_[i][1]]+"\t"+terms_[i][2]);
				term=Language.LT("周囲に<0>があると販売できます");
			}
			else if(terms_[i][0]==9){
				_term_text[i]=StringUtil.Replace(Language.LT("<co=25,85,255>『<0>の動物 <1>種類』</co>"),AppData.SEASON_TEXT[terms_[i][1]]+"\t"+terms_[i][2]);
				term=Language.LT("周囲に<0>がいると販売できます");
			}
			else if(terms_[i][0]==10){
				_term_text[i]=StringUtil.Replace(Language.LT("<co=25,85,255>『<0>の果物 <1>種類』</co>"),AppData.SEASON_TEXT[terms_[i][1]]+"\t"+terms_[i][2]);
				term=Language.LT("周囲に<0>があると販売できます");
			}

		}
		
		// Joins the fragments with the localized connective between neighbours, then substitutes
		// the whole list into <0> of the chosen template.
		string lp="";
		for(int i=0;i<terms_.Length;++i){
			lp+=_term_text[i];
			if(i!=terms_.Length-1){
				lp+=Language.LT("と");
			}
		}
		return StringUtil.Replace(term,lp);
	}
}
}
