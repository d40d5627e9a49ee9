/*
 * Stores name fragments from a tab-separated table and builds random character names from them.
 * Each row carries a gender (2 matches either) and flag bits that place it in the first- or
 * last-name pools. MakeFirstName and MakeLastName take a main part in rotating order from a save
 * counter, then may append a random second part under a length limit. MakeName joins the two
 * halves in the order the current language uses. The static methods read apdat_.nameData_, so the
 * rows must be loaded first.
 */
using UnityEngine;

using kairo.unity.util;

using java.lang;
using java.util;
using java.io;

using game;
using main;

namespace data{
public class NameData : BaseData{
	public const int STATE_UNFINDED=0;
	public const int STATE_FINDED=1;
	
	/// <summary>
	/// Bits in flag_: the 0 and 1 pools for last and first names, SINGLE_NG forbids appending an
	/// empty second part, and SINGLE_ONLY stops after the main part.
	/// </summary>
	public const int FLAG_INIT=1;
	public const int FLAG_LAST_NAME0=2;
	public const int FLAG_LAST_NAME1=4;
	public const int FLAG_FIRST_NAME0=8;
	public const int FLAG_FIRST_NAME1=16;
	public const int FLAG_SINGLE_NG=32;
	public const int FLAG_SINGLE_ONLY=64;
	
	public static AppData apdat_;
	
	public string name_;
	public int gender_;

	public int state_;

	public NameData(){
	}
	/// <summary>
	/// Only this constructor sets apdat_, which the static Make methods dereference.
	/// </summary>
	public NameData (string src){

		if(apdat_==null){
			apdat_ = AppData.GetInstance();
		}
		Load(src);
	}

	
	/// <summary>
	/// Besides parsing id, name, gender and flag, sets the starting state_ from FLAG_INIT, the same
	/// rule NewGame applies.
	/// </summary>
	public void Load (string src){
		int ppCount = 0;
		var array = StringUtil.Split(src,"\t");
		id_   	  = JInteger.ParseInt(array[ppCount++]);
		
		name_ = array[ppCount++];
		gender_ = JInteger.ParseInt(array[ppCount++]);
		flag_ = JInteger.ParseInt(array[ppCount++]);

		state_=STATE_UNFINDED;
		if(Check(FLAG_INIT)){
			state_=STATE_FINDED;
		}
	}

	
	public void ChangeState(int state)
	{
		state_=state;
	}

	public void Deserialize (InputStream stream)
	{
		state_ = StreamUtil.ReadByte(stream);
	}
	
	public void Serialize (OutputStream os)
	{
		StreamUtil.WriteByte(os,(sbyte)state_);
	}

	public void NewGame ()
	{
		state_=STATE_UNFINDED;
		if(Check(FLAG_INIT)){
			state_=STATE_FINDED;
		}
	}
	
	/// <summary>
	/// Japanese puts the last name first with no separator; other languages give the first name, a
	/// space, then the last name.
	/// </summary>
	public static string MakeName(int gender){
		if(Language.Japanese()){
			return MakeLastName(gender)+MakeFirstName(gender);
		}
		else{
			return MakeFirstName(gender)+" "+MakeLastName(gender);
		}
	}

	public static string MakeFirstName (int getnder)
	{
		string name="";
		var first0=new Vector();
		var first1=new Vector();
		for(int i=0;i<apdat_.nameData_.Length;++i){
			var data=apdat_.nameData_[i];
			if(data==null){
				continue;
			}
			if(data.gender_!=2&&data.gender_!=getnder){
				continue;
			}
			// In English both first-name flags feed first0, and the second-part step is skipped
			// later, so an English first name is always a single entry.
			if(Language.English()){
				if(data.Check(FLAG_FIRST_NAME0)){
					first0.AddElement(data);
				}
				if(data.Check(FLAG_FIRST_NAME1)){
					first0.AddElement(data);
				}
			}
			else{
				if(data.Check(FLAG_FIRST_NAME0)){
					first0.AddElement(data);
				}
				if(data.Check(FLAG_FIRST_NAME1)){
					first1.AddElement(data);
				}
			}
		}
		// Chooses by save counter ints[27], not at random, so successive calls walk first0 in
		// order; for example counter 7 with 3 candidates picks index 1. first0 must hold at least
		// one entry or the modulo divides by zero.
		var firstName=(NameData)first0.ElementAt(apdat_.save_.ints[27]%first0.Size());
		name+=firstName.name_;
		// Advances the counter and wraps it before int.MaxValue so it stays non-negative.
		apdat_.save_.ints[27]=(apdat_.save_.ints[27]+1)%int.MaxValue;

		if(firstName.Check(FLAG_SINGLE_ONLY)){
			return name;
		}
		
		if(Language.English()){
			return name;
		}
		if(first1.Size()==0){
			return name;
		}
		// Starts at a random candidate and tries each at most once, stepping forward with
		// wraparound. An empty fragment is accepted unless the main part has FLAG_SINGLE_NG; a
		// non-empty one only if the total length stays at most 4. If none fits, the main part is
		// returned alone.
		int r=AppData.Random(first1.Size());
		for(int j=0;j<first1.Size();++j){
			var f=(NameData)first1.ElementAt(r);
			if(StringEx.Length(f.name_)==0){
				if(!firstName.Check (FLAG_SINGLE_NG)){
					name+=f.name_;
					break;
				}
			}
			else if(StringEx.Length(name)+StringEx.Length(f.name_)<=4){
				name+=f.name_;
				break;
			}
			r=(r+1+first1.Size())%first1.Size();
		}
		return name;
	}

	/// <summary>
	/// Mirrors MakeFirstName, but uses save counter ints[28] and caps the combined length at 3.
	/// </summary>
	public static string MakeLastName (int gender)
	{
		string name="";
		var last0=new Vector();
		var last1=new Vector();
		for (int i=0; i<apdat_.nameData_.Length; ++i) {
			var data = apdat_.nameData_[i];
			if (data == null) {
				continue;
			}
			if (data.gender_!=2&&data.gender_!=gender) {
				continue;
			}
			if(Language.English()){
				if(data.Check(FLAG_LAST_NAME0)){
					last0.AddElement(data);
				}
				if(data.Check(FLAG_LAST_NAME1)){
					last0.AddElement(data);
				}
			}
			else{
				if(data.Check(FLAG_LAST_NAME0)){
					last0.AddElement(data);
				}
				if(data.Check(FLAG_LAST_NAME1)){
					last1.AddElement(data);
				}
			}
		}
		var lastName=(NameData)last0.ElementAt(apdat_.save_.ints[28]%last0.Size());
		name+=lastName.name_;
		apdat_.save_.ints[28]=(apdat_.save_.ints[28]+1)%int.MaxValue;

		if(lastName.Check(FLAG_SINGLE_ONLY)){
			return name;
		}

		if(Language.English()){
			return name;
		}
		if(last1.Size() == 0){
			return name;
		}

		int r= AppData.Random (last1.Size ());

		for(int i=0;i<last1.Size();++i){
			var l=(NameData)last1.ElementAt(r);

			if(StringEx.Length(l.name_)==0){
				if(!lastName.Check(FLAG_SINGLE_NG)){
						name += l.name_;
						break;
				}
			}
			else if(StringEx.Length (name) + StringEx.Length (l.name_) <= 3){
				name += l.name_;
				break;
			}
			r = (r+1+last1.Size()) % last1.Size();
		}
		return name;
	}
}
}
