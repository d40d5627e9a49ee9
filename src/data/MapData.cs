/*
 * Describes one map row read from a tab-separated line: a name, a file name, grid counts, and lot
 * sizes for normal and search use. It keeps no per-save state, so NewGame, Serialize and
 * Deserialize do nothing.
 */
using UnityEngine;

using kairo.unity.util;

using java.lang;
using java.util;
using java.io;

using game;
using main;

namespace data{
public class MapData : BaseData{
	
	public const int FLAG_INIT_FIND = 1;
	
	public const int BRIDGE_H=80;
	public const int BRIDGE_V=81;
	
	public static AppData apdat_;
	
	public string name_;
	public string filename_;
	public int xnum_;
	public int ynum_;
	public int xlot_;
	public int ylot_;
	public int xSearchLot_;
	public int ySearchLot_;
	
	public MapData(){
	}

	/// <summary>
	/// The id passed in is replaced by the first column once Load runs.
	/// </summary>
	public MapData (int id,string src){
		id_ = id;
		Load(src);
	}
	
	public void NewGame ()
	{
	}

	/// <summary>
	/// Expects ten tab-separated columns: id, name, filename, six integers, then flag. Every column
	/// except the two strings goes through JInteger.ParseInt.
	/// </summary>
	public void Load (string src){
		if (apdat_ == null) {
			apdat_ = AppData.GetInstance ();
		}
		int ppCount = 0;
		var array = StringUtil.Split(src,"\t");
		id_ = JInteger.ParseInt(array[ppCount++]);
		name_=array[ppCount++];
		filename_=array[ppCount++];
		xnum_=JInteger.ParseInt(array[ppCount++]);
		ynum_=JInteger.ParseInt(array[ppCount++]);
		xlot_=JInteger.ParseInt(array[ppCount++]);
		ylot_=JInteger.ParseInt(array[ppCount++]);
		xSearchLot_=JInteger.ParseInt(array[ppCount++]);
		ySearchLot_=JInteger.ParseInt(array[ppCount++]);

		flag_ = JInteger.ParseInt(array[ppCount++]);
	}
		
	/// <summary>
	/// Empty, so saving writes no bytes for a map and loading must read none to keep the stream
	/// aligned.
	/// </summary>
	public void Serialize (OutputStream os)
	{
	}

	public void Deserialize (InputStream stream)
	{
	}
}
}
