using System.Collections;
using java.lang;
using kairo.unity.io;
using kairo.unity.util;

namespace data
{
	// NGワード(banword.txt)
	public class StreamingData
	{
		public const string BAN_WORD_FILE = "banword.txt";

		static StreamingData instance_;

		string[] banWords_ = new string[0];

		public static StreamingData GetInstance()
		{
			if (instance_ == null)
			{
				instance_ = new StreamingData();
			}
			return instance_;
		}

		public IEnumerator LoadBanWordData()
		{
			JarInflater inf = null;
			try
			{
				inf = new JarInflater(RecordStore.ReadRecord(1, 0));
				string[] lines = StringUtil.LoadStringArray(inf, BAN_WORD_FILE);
				string[] words = new string[lines.Length];
				int n = 0;
				for (int i = 0; i < lines.Length; i++)
				{
					string w = lines[i].Trim();
					if (w.Length > 0)
					{
						words[n++] = w;
					}
				}
				banWords_ = new string[n];
				JSystem.Arraycopy(words, 0, banWords_, 0, n);
			}
			finally
			{
				if (inf != null)
				{
					inf.Close();
				}
			}
			yield break;
		}

		public bool CheckIfHaveBanWord(string text)
		{
			for (int i = 0; i < banWords_.Length; i++)
			{
				if (text.Contains(banWords_[i]))
				{
					return true;
				}
			}
			return false;
		}
	}
}
