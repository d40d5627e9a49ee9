/*
 * Parses one tab-separated table row into a level-up record with group, level and experience, plus
 * the id and flag fields from BaseData.
 */
using UnityEngine;

using kairo.unity.util;

using java.lang;

using main;

namespace data{
public class LevelUpTableData : BaseData{
	
	public static AppData apdat_;

	public int group_;
	public int level_;
	public int exp_;

	public LevelUpTableData(){
	}

	public LevelUpTableData (string src){
		Load(src);
	}

	
	public void Load (string src){
		
		if(apdat_==null){
			apdat_ = AppData.GetInstance();
		}
		int ppCount = 0;
		// Columns are read in the fixed order id, group, level, exp, flag, so a row with fewer
		// than five fields fails.
		var array = StringUtil.Split(src,"\t");
		id_   	  = JInteger.ParseInt(array[ppCount++]);
		
		group_   = JInteger.ParseInt(array[ppCount++]);
		level_   = JInteger.ParseInt(array[ppCount++]);
		exp_   = JInteger.ParseInt(array[ppCount++]);
		flag_ = JInteger.ParseInt(array[ppCount++]);
	}
}

}
