/*
 * Holds one shop entry parsed from a tab-separated row, together with per-save progress: the
 * purchase count, the found state and a new marker. Load fills the definition fields in a fixed
 * column order and sets the starting state, and NewGame resets the progress later. Serialize and
 * Deserialize handle only buyNum_, state_ and new_, in the same order. Buy and GetExplain use the
 * static apdat_, which is set the first time any instance runs Load.
 */
using java.io;
using java.lang;
using form;
using kairo;
using kairo.unity;
using kairo.unity.util;
using main;
using game;

namespace data
{
	public class ZissekiShopData : BaseData
	{
		public const int FLAG_INIT = 1;

		public const int FLAG_ONE_TIME = 2;

		public const int FLAG_CLOSE_FORM = 4;

		public const int FLAG_HATAKE_HANA_HUYASU = 8;

		public const int FLAG_HATAKE_YASAI_HUYASU = 16;

		public const int FLAG_HATAKE_DOUBUTSU_HUYASU = 32;

		public const int STATE_UNFINDED = 0;

		public const int STATE_FINDED = 1;

		public const int PRICE_TYPE = 0;

		public const int PRICE_TYPE_MONEY = 4;

		public const int PRICE_VALUE = 1;

		public const int MAX_RANK = 20;

		public static AppData apdat_;

		public static readonly string[] CATEGORY_NAME = new string[4]
		{
			"\u5168\u90e8",
			"\u7267\u5834",
			"\u80b2\u3066\u308b",
			"\u65bd\u8a2d"
		};

		public int sort_;

		public string name_;

		public string tag_;

		public int category_;

		public int type_;

		public int icon_;

		public int level_;

		public int[][] price_;

		public int add_;

		public int[][] execScript_;

		public string explain_;

		public int[][] findTermScript_;

		public int[][] kounyuuTermScript_;

		public int state_;

		public int buyNum_;

		public bool new_;

		public ZissekiShopData()
		{
		}

		public ZissekiShopData(int no, string src)
		{
			sort_ = no;
			Load(src);
		}

		public void Load(string src)
		{
			if (apdat_ == null)
			{
				apdat_ = AppData.GetInstance();
			}
			int num = 0;
			// Columns are read strictly in this order, so a row with fewer than thirteen fields
			// fails with an index error.
			string[] array = StringUtil.Split(src, "\t");
			id_ = JInteger.ParseInt(array[num++]);
			name_ = array[num++];
			category_ = JInteger.ParseInt(array[num++]);
			type_ = JInteger.ParseInt(array[num++]);
			icon_ = JInteger.ParseInt(array[num++]);
			level_ = JInteger.ParseInt(array[num++]);
			price_ = AppData.GetInt2Array(array[num++]);
			add_ = JInteger.ParseInt(array[num++]);
			execScript_ = EventData.ReadScript(array[num++]);
			explain_ = array[num++];
			findTermScript_ = EventData.ReadScript(array[num++]);
			kounyuuTermScript_ = EventData.ReadScript(array[num++]);
			flag_ = JInteger.ParseInt(array[num++]);
			new_ = true;
			state_ = 0;
			// An entry with flag value 1 (FLAG_INIT) starts as found; all others start unfound.
			if (Check(1))
			{
				state_ = 1;
			}
		}

		public void NewGame()
		{
			buyNum_ = 0;
			state_ = 0;
			new_ = true;
			if (Check(1))
			{
				state_ = 1;
			}
		}

		public void Deserialize(InputStream stream)
		{
			buyNum_ = StreamUtil.ReadInt(stream);
			state_ = StreamUtil.ReadByte(stream);
			new_ = StreamUtil.ReadBoolean(stream);
		}

		public void Serialize(OutputStream os)
		{
			StreamUtil.WriteInt(os, buyNum_);
			// state_ is stored as a single signed byte, so it must stay within that range to
			// survive a save and load.
			StreamUtil.WriteByte(os, (sbyte)state_);
			StreamUtil.WriteBoolean(os, new_);
		}

		public void ChangeState(int state)
		{
			// The new marker is set only when an entry moves from unfound to found. Other changes
			// keep its current value.
			if (state_ == 0 && state == 1)
			{
				new_ = true;
			}
			state_ = state;
		}

		public SubForm Buy()
		{
			return Buy(1);
		}

		public SubForm Buy(int num)
		{
			// The script runs before the count is raised, so it still sees the old buyNum_.
			SubForm result = apdat_.ExecuteScript(execScript_, false, null, null, 0);
			buyNum_ = AppData.ClampMax(buyNum_ + num, int.MaxValue);
			new_ = false;
			return result;
		}

		public string GetExplain()
		{
			// A one-time entry (flag 2) that has been bought shows a fixed localized text in place
			// of its explanation.
			if (Check(2) && buyNum_ > 0)
			{
				return Language.LT("\u58f2\u308a\u5207\u308c", string.Empty);
			}
			string text = explain_;
			// The first script command's opcode and argument decide which name goes into the text:
			// 10 uses a chip model and 20 uses a hatake entry.
			if (execScript_[0][0] == 10)
			{
				text = StringUtil.Replace(explain_, apdat_.chipModels_[execScript_[0][1]].name_);
			}
			if (execScript_[0][0] == 20)
			{
				text = StringUtil.Replace(explain_, apdat_.hatakeData_[execScript_[0][1]].name_);
			}
			text = StringUtil.Replace(text, "<po=cm>", string.Empty);
			return text;
		}

		public ChipModel GetChipModel()
		{
			if (execScript_[0][0] == 10)
			{
				return apdat_.chipModels_[execScript_[0][1]];
			}
			return null;
		}

		public int GetPrice(int index)
		{
			int price = price_[index][1];
			// Example: a base of 100, add_ of 5 and 150 purchases gives a count clamped to 100, so
			// the price is 100 + 5 × 100 = 600.
			int buyNum = AppData.ClampMax(buyNum_, 100);
			price += add_ * buyNum;
			return price;
		}

		public bool IsZissekiShopLevelUp()
		{
			if (execScript_[0][0] == 21)
			{
				return true;
			}
			return false;
		}
	}
}
