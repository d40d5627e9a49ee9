/*
 * Holds one goal record: Load parses a tab-separated definition line into a description, a
 * category, find and clear condition scripts, point values and a flag. state_ tracks the record's
 * progress and is the only field that Serialize writes and Deserialize reads back. The static
 * apdat_ is set on the first Load and shared by every instance, so GetTermText and GetGenzai work
 * only after some record has been loaded. Both read the first row of clearTermScript_ and switch
 * on its condition code: GetTermText builds cached goal text, while GetGenzai builds live progress
 * text from save values and AppData counts.
 */
using java.io;
using java.lang;
using game;
using main;
using kairo;
using kairo.unity;
using kairo.unity.util;

namespace data
{
	public class ZissekiData : BaseData
	{
		public const int STATE_UNFINDED = 0;

		public const int STATE_FINDED = 1;

		public const int STATE_CLEAR = 2;

		public const int STATE_GETTED = 3;

		public const int FLAG_INIT_FIND = 1;

		/// <summary>
		/// Static and shared by all instances; the first Load call fills it, and nothing shown
		/// resets it.
		/// </summary>
		public static AppData apdat_;

		public static readonly string[] CATEGORY_NAME = new string[4]
		{
			"\u5168\u3066",
			"\u7d4c\u55b6",
			"\u7267\u5834",
			"\u305d\u306e\u4ed6"
		};

		public string explain_;

		public int category_;

		public int[][] findTermScript_;

		public int[][] clearTermScript_;

		public int pointType_;

		public int point_;

		/// <summary>
		/// Holds one of the STATE_ values; NewGame sets it to 0 or 1, and ChangeState stores any
		/// int without checking its range.
		/// </summary>
		public int state_;

		/// <summary>
		/// Cache for GetTermText; once set, it is returned unchanged, and nothing shown clears it.
		/// </summary>
		private string _term_text;

		public ZissekiData()
		{
		}

		public ZissekiData(int id, string src)
		{
			id_ = id;
			// Load immediately overwrites id_ with the id parsed from the first field of src, so
			// the stored id comes from src rather than from the id argument.
			Load(src);
		}

		public void NewGame()
		{
			// Resets to 0 first so that a record failing the check ends up unfound; the inherited
			// Check receives FLAG_INIT_FIND's value, 1, and a true result marks the record found
			// (1) at the start of a game.
			ChangeState(0);
			if (Check(1))
			{
				ChangeState(1);
			}
		}

		public void ChangeState(int state)
		{
			state_ = state;
		}

		public void Load(string src)
		{
			if (apdat_ == null)
			{
				apdat_ = AppData.GetInstance();
			}
			// Eight fields are read in a fixed order, so a line with fewer tab-separated parts
			// throws on the array access; for example "7\t...\t2\t...\t...\t0\t100\t1" gives id 7,
			// category 2, point type 0, point 100 and flag 1.
			int num = 0;
			string[] array = StringUtil.Split(src, "\t");
			id_ = JInteger.ParseInt(array[num++]);
			explain_ = array[num++];
			category_ = JInteger.ParseInt(array[num++]);
			findTermScript_ = EventData.ReadScript(array[num++]);
			clearTermScript_ = EventData.ReadScript(array[num++]);
			pointType_ = JInteger.ParseInt(array[num++]);
			point_ = JInteger.ParseInt(array[num++]);
			flag_ = JInteger.ParseInt(array[num++]);
		}

		public void Serialize(OutputStream os)
		{
			// Only state_ is stored, as one signed byte; values 0 to 3 fit, and Deserialize must
			// read this record at the same stream position.
			StreamUtil.WriteByte(os, (sbyte)state_);
		}

		public void Deserialize(InputStream stream)
		{
			state_ = StreamUtil.ReadByte(stream);
		}

		public string GetExplain()
		{
			return explain_;
		}

		public string GetTermText()
		{
			// Later calls return the first result, so any change to explain_ or the scripts after
			// the first call is not reflected.
			if (_term_text != null)
			{
				return _term_text;
			}
			string text = string.Empty;
			// Only the first row of the clear script is described: element 1 is the condition code
			// and element 2 the target amount, except for code 44, where element 3 is the target
			// rank.
			int[] array = clearTermScript_[0];
			if (array[1] == 25)
			{
				// Codes 25 to 33 and 40 format the target with CommaSeparate, and the other codes
				// use plain JString.ValueOf; a code that matches no branch leaves text empty.
				text = StringUtil.Replace(Language.LT("<0>", string.Empty), AppData.CommaSeparate(array[2]));
			}
			else if (array[1] == 26)
			{
				text = StringUtil.Replace(Language.LT("<0>人", string.Empty), AppData.CommaSeparate(array[2]));
			}
			else if (array[1] == 27)
			{
				text = StringUtil.Replace(Language.LT("<0>", string.Empty), AppData.CommaSeparate(array[2]));
			}
			else if (array[1] == 28)
			{
				text = StringUtil.Replace(Language.LT("<0>人", string.Empty), AppData.CommaSeparate(array[2]));
			}
			else if (array[1] == 29)
			{
				text = StringUtil.Replace(Language.LT("<0>人", string.Empty), AppData.CommaSeparate(array[2]));
			}
			else if (array[1] == 30)
			{
				text = StringUtil.Replace(Language.LT("<0>回", string.Empty), AppData.CommaSeparate(array[2]));
			}
			else if (array[1] == 31)
			{
				Map townMap = apdat_.scene_.GetTownMap();
				text = StringUtil.Replace(Language.LT("<0>ﾏｽ", string.Empty), AppData.CommaSeparate(array[2]));
			}
			else if (array[1] == 32)
			{
				Map townMap = apdat_.scene_.GetTownMap();
				text = StringUtil.Replace(Language.LT("<0>ﾏｽ", string.Empty), AppData.CommaSeparate(array[2]));
			}
			else if (array[1] == 40)
			{
				Map townMap = apdat_.scene_.GetTownMap();
				text = StringUtil.Replace(Language.LT("<0>ﾏｽ", string.Empty), AppData.CommaSeparate(array[2]));
			}
			else if (array[1] == 33)
			{
				text = StringUtil.Replace(Language.LT("<0>匹", string.Empty), AppData.CommaSeparate(array[2]));
			}
			else if (array[1] == 34)
			{
				text = StringUtil.Replace(Language.LT("<0>", string.Empty), JString.ValueOf(array[2]));
			}
			else if (array[1] == 35)
			{
				text = StringUtil.Replace(Language.LT("<0>", string.Empty), JString.ValueOf(array[2]));
			}
			else if (array[1] == 36)
			{
				text = StringUtil.Replace(Language.LT("<0>", string.Empty), JString.ValueOf(array[2]));
			}
			else if (array[1] == 37)
			{
				text = StringUtil.Replace(Language.LT("<0>", string.Empty), JString.ValueOf(array[2]));
			}
			else if (array[1] == 38)
			{
				text = StringUtil.Replace(Language.LT("<0>", string.Empty), JString.ValueOf(array[2]));
			}
			else if (array[1] == 39)
			{
				text = StringUtil.Replace(Language.LT("<0>", string.Empty), JString.ValueOf(array[2]));
			}
			else if (array[1] == 44)
			{
				RankingData rankingData = apdat_.rankingData_[array[2]];
				text = StringUtil.Replace(Language.LT("<0>位", string.Empty), JString.ValueOf(array[3]));
			}
			else if (array[1] == 45)
			{
				text = StringUtil.Replace(Language.LT("<0>個", string.Empty), JString.ValueOf(array[2]));
			}
			else if (array[1] == 46)
			{
				text = StringUtil.Replace(Language.LT("<0>個", string.Empty), JString.ValueOf(array[2]));
			}
			else if (array[1] == 18)
			{
				text = StringUtil.Replace(Language.LT("<0>人", string.Empty), JString.ValueOf(array[2]));
			}
			else if (array[1] == 13)
			{
				text = StringUtil.Replace(Language.LT("<0>個", string.Empty), JString.ValueOf(array[2]));
			}
			// The tab joins two values so that explain_ fills <0> and the condition text fills
			// <1>, which is wrapped in the co tag with 0,0,255.
			_term_text = StringUtil.Replace("<0> <co=0,0,255><1></co>", explain_ + "\t" + text);
			return _term_text;
		}

		public string GetGenzai()
		{
			string text = string.Empty;
			// Checked first so that a satisfied condition shows the achieved message instead of a
			// number; unlike GetTermText, the result is not cached and is rebuilt on every call.
			if (apdat_.CheckTermScript(clearTermScript_, null))
			{
				return Language.LT("達成!!", string.Empty);
			}
			int[] array = clearTermScript_[0];
			// Each code reads its progress from a fixed slot of save_.lngs or from an AppData
			// count; for example, code 34 shows lngs[9], code 31 shows lngs[15] and code 29 shows
			// GetTotalCustomerNum.
			if (array[1] == 25)
			{
				text = StringUtil.Replace(Language.LT("過去最高 <0>", string.Empty), AppData.CommaSeparate(apdat_.save_.lngs[5]));
			}
			else if (array[1] == 26)
			{
				text = StringUtil.Replace(Language.LT("過去最高 <0>人", string.Empty), AppData.CommaSeparate(apdat_.save_.lngs[6]));
			}
			else if (array[1] == 27)
			{
				text = StringUtil.Replace(Language.LT("過去最高 <0>", string.Empty), AppData.CommaSeparate(apdat_.save_.lngs[7]));
			}
			else if (array[1] == 28)
			{
				text = StringUtil.Replace(Language.LT("過去最高 <0>人", string.Empty), AppData.CommaSeparate(apdat_.save_.lngs[8]));
			}
			else if (array[1] == 29)
			{
				text = StringUtil.Replace(Language.LT("現在 <0>人", string.Empty), AppData.CommaSeparate(apdat_.GetTotalCustomerNum()));
			}
			else if (array[1] == 30)
			{
				text = StringUtil.Replace(Language.LT("現在 <0>回", string.Empty), AppData.CommaSeparate(apdat_.GetTotalSyuukakuNum()));
			}
			else if (array[1] == 31)
			{
				Map townMap = apdat_.scene_.GetTownMap();
				text = StringUtil.Replace(Language.LT("過去最高 <0>ﾏｽ", string.Empty), AppData.CommaSeparate(apdat_.save_.lngs[15]));
			}
			else if (array[1] == 32)
			{
				Map townMap = apdat_.scene_.GetTownMap();
				text = StringUtil.Replace(Language.LT("過去最高 <0>ﾏｽ", string.Empty), AppData.CommaSeparate(apdat_.save_.lngs[16]));
			}
			else if (array[1] == 40)
			{
				Map townMap = apdat_.scene_.GetTownMap();
				text = StringUtil.Replace(Language.LT("過去最高 <0>ﾏｽ", string.Empty), AppData.CommaSeparate(apdat_.save_.lngs[18]));
			}
			else if (array[1] == 33)
			{
				text = StringUtil.Replace(Language.LT("過去最高 <0>匹", string.Empty), AppData.CommaSeparate(apdat_.save_.lngs[17]));
			}
			else if (array[1] == 34)
			{
				text = StringUtil.Replace(Language.LT("過去最高 <0>", string.Empty), JString.ValueOf(apdat_.save_.lngs[9]));
			}
			else if (array[1] == 35)
			{
				text = StringUtil.Replace(Language.LT("過去最高 <0>", string.Empty), JString.ValueOf(apdat_.save_.lngs[10]));
			}
			else if (array[1] == 36)
			{
				text = StringUtil.Replace(Language.LT("過去最高 <0>", string.Empty), JString.ValueOf(apdat_.save_.lngs[11]));
			}
			else if (array[1] == 37)
			{
				text = StringUtil.Replace(Language.LT("過去最高 <0>", string.Empty), JString.ValueOf(apdat_.save_.lngs[12]));
			}
			else if (array[1] == 38)
			{
				text = StringUtil.Replace(Language.LT("過去最高 <0>", string.Empty), JString.ValueOf(apdat_.save_.lngs[13]));
			}
			else if (array[1] == 39)
			{
				text = StringUtil.Replace(Language.LT("過去最高 <0>", string.Empty), JString.ValueOf(apdat_.save_.lngs[14]));
			}
			else if (array[1] == 44)
			{
				RankingData rankingData = apdat_.rankingData_[array[2]];
				// Shows the best rank stored in the ranking entry whose index is element 2 of the
				// condition row.
				text = StringUtil.Replace(Language.LT("過去最高 <0>位", string.Empty), JString.ValueOf(rankingData.best_));
			}
			else if (array[1] == 45)
			{
				text = StringUtil.Replace(Language.LT("現在 <0>個", string.Empty), JString.ValueOf(apdat_.GetFindAisyouNum()));
			}
			else if (array[1] == 46)
			{
				text = StringUtil.Replace(Language.LT("現在 <0>個", string.Empty), JString.ValueOf(apdat_.GetFindSyouhinNum()));
			}
			else if (array[1] == 18)
			{
				text = StringUtil.Replace(Language.LT("現在 <0>人", string.Empty), JString.ValueOf(apdat_.save_.lngs[19]));
			}
			else if (array[1] == 13)
			{
				text = StringUtil.Replace(Language.LT("現在 <0>個", string.Empty), JString.ValueOf(apdat_.GetBuildingNum()));
			}
			// Empty when the condition code matches no branch.
			return text;
		}
	}
}
