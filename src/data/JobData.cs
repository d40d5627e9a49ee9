/*
 * Holds one job row parsed from a tab-separated line, plus that job's per-save discovery state.
 * Load fills the fixed table fields in column order. NewGame resets discovery from the row's flag
 * bits. Serialize and Deserialize persist only state_ and new_, so the table must already be
 * loaded before saved state is applied to it.
 */
using UnityEngine;

using kairo.unity.util;

using java.lang;
using java.util;
using java.io;

using game;
using main;

namespace data{
public class JobData : BaseData
{
	/// <summary>
	/// Values of state_; ChangeState sets new_ only on the move into STATE_FINDED.
	/// </summary>
	public const int STATE_UNFINDED=0;
	public const int STATE_FINDED=1;
	
	/// <summary>
	/// Bit in flag_ tested by NewGame; rows that carry it start the game already found.
	/// </summary>
	public const int FLAG_INIT_FIND=1;
	
	public const int MAX_JOB_RANK=7;
	public const int RANKUP_BONUS=3;
	
	public const int MAX_LEVEL=5;
	
	/// <summary>
	/// Shared AppData instance, filled lazily by the first Load of any JobData.
	/// </summary>
	public static AppData apdat_;


	public const int JOB_0=0;
	public const int JOB_1=1;
	
	public int sort_;
	public string name_;
	public string explain_;
	public int tokuiCategory_;
	public int chip_;
	public int[] cost_;
	public int[] goukakuten_;
	public int[] tensuu_;
	
	public int[][] goukakuParam_;
	public int[][] maxParam_;

	public static readonly int[] INIT_PARAM_VALUE={15,25,40,60,85,115};
	public static readonly int[] KORYOU_KEIYAKUKIN_BASE=
	{1000,2000,4000,8000,16000,32000};
	public static readonly int[] KORYOU_KEIYAKUKIN_ADD=
	{40,80,120,160,200,240};

	public int state_;
	public bool new_;

	public JobData(){
	}

	/// <summary>
	/// sort_ keeps the caller's index, while id_ is taken from the first column in Load.
	/// </summary>
	public JobData (int id, string src){
		sort_ = id;
		Load(src);
	}

	/// <summary>
	/// Goes through ChangeState instead of assigning state_, so a job found at start also gets new_
	/// set; new_ is left as it was when the job starts unfound.
	/// </summary>
	public void NewGame ()
	{
		ChangeState(STATE_UNFINDED);
		if(Check(FLAG_INIT_FIND)){
			ChangeState(STATE_FINDED);
		}
	}

	/// <summary>
	/// Columns in order are id, name, explain, tokuiCategory, chip, three int arrays, two 2-D int
	/// arrays and flag, so a row needs at least 11 tab-separated columns.
	/// </summary>
	public void Load (string src){
		if (apdat_ == null) {
			apdat_ = AppData.GetInstance ();
		}
		int ppCount = 0;
		var array = StringUtil.Split(src,"\t");
		id_ = JInteger.ParseInt(array[ppCount++]);
		name_=array[ppCount++];
		explain_=array[ppCount++];
		tokuiCategory_ = JInteger.ParseInt(array[ppCount++]);
		chip_=JInteger.ParseInt(array[ppCount++]);
		cost_=AppData.GetIntArray(array[ppCount++]);
		goukakuten_=AppData.GetIntArray(array[ppCount++]);
		tensuu_=AppData.GetIntArray(array[ppCount++]);
		goukakuParam_=AppData.GetInt2Array(array[ppCount++]);
		maxParam_=AppData.GetInt2Array(array[ppCount++]);

		flag_=JInteger.ParseInt(array[ppCount++]);
	}
	
	public void ChangeState(int state)
	{
		if(state_!=STATE_FINDED&&state==STATE_FINDED){
			new_=true;
		}
		state_=state;
	}

	/// <summary>
	/// Writes one byte and then one boolean, and Deserialize reads them back in the same order;
	/// state_ is cast to sbyte, so it must stay within -128..127.
	/// </summary>
	public void Serialize (OutputStream os)
	{
		StreamUtil.WriteByte(os,(sbyte)state_);
		StreamUtil.WriteBoolean(os,new_);
	}

	public void Deserialize (InputStream stream)
	{
		state_ = StreamUtil.ReadByte(stream);
		new_ = StreamUtil.ReadBoolean(stream);
	}
	public int GetMaxParam (int rank,int p)
	{
		return 0xff;
	}
}
}
