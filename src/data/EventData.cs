using java.lang;
using kairo.unity.util;
using main;

namespace data
{
	// イベント. スクリプトはコマンドを/、値を,で区切る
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
