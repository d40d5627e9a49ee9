using java.lang;
using kairo.unity.util;
using main;

namespace data
{
	/// <summary>
	/// A story event: when its term script holds (and it has not run yet) GameForm runs it via
	/// AppData.ExecEvent, which executes its exec script.
	/// events.txt, one record per line, TAB separated, in this order:
	///  id, termsScript (conditions), execsScript (commands), flag.
	/// Script cells: commands separated by "/", each command's ints separated by "," (command id first);
	/// "" or "-" is an empty script.
	/// strtbl.txt (LoadStringTable): one string per line; message commands refer to them by line index.
	/// </summary>
	public class EventData : BaseData
	{
		public static string[] stringTable_ = new string[0];

		public int[][] termsScript_;
		public int[][] execsScript_;

		public EventData()
		{
		}

		public EventData(string src)
		{
			Load(src);
		}

		public void Load(string src)
		{
			int p = 0;
			string[] cols = StringUtil.Split(src, "\t");
			id_ = JInteger.ParseInt(cols[p++]);
			termsScript_ = ReadScript(cols[p++]);
			execsScript_ = ReadScript(cols[p++]);
			flag_ = JInteger.ParseInt(cols[p++]);
		}

		public static int[][] ReadScript(string src)
		{
			src = src.Trim();
			if (src.Length == 0 || src == "-")
			{
				return new int[0][];
			}
			string[] lines = StringUtil.Split(src, "/");
			int[][] script = new int[lines.Length][];
			for (int i = 0; i < lines.Length; i++)
			{
				script[i] = AppData.GetIntArray(lines[i].Trim());
			}
			return script;
		}

		public static void LoadStringTable(string src)
		{
			string[] lines = StringUtil.Split(src, "\n");
			for (int i = 0; i < lines.Length; i++)
			{
				lines[i] = lines[i].TrimEnd('\r');
			}
			stringTable_ = lines;
		}
	}
}
