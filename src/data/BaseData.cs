using main;

namespace data
{
	/// <summary>
	/// Base of every master-table class (*Data, ChipModel, Character): the record id, the flag bits
	/// loaded from the table's flag column, and the found/new state the tables share.
	/// </summary>
	public class BaseData
	{
		public const int STATE_UNFINDED = 0;
		public const int STATE_FINDED = 1;

		public int id_;
		public int flag_;
		public int state_;
		public bool new_;

		public bool Check(int bit)
		{
			return (flag_ & bit) != 0;
		}

		public void ChangeState(int state)
		{
			if (state_ != STATE_FINDED && state == STATE_FINDED)
			{
				new_ = true;
			}
			state_ = state;
		}

		/// <summary>Exp needed to leave <paramref name="level"/> in levelup_table.txt group <paramref name="group"/>; -1 if the group has no such level.</summary>
		protected static int GetLevelUpExp(int group, int level)
		{
			LevelUpTableData[] table = AppData.GetInstance().levelUpTableData_;
			for (int i = 0; i < table.Length; i++)
			{
				if (table[i] != null && table[i].group_ == group && table[i].level_ == level)
				{
					return table[i].exp_;
				}
			}
			return -1;
		}

		/// <summary>Exp of a full gauge at <paramref name="level"/> (at the top level: the last step, shown full).</summary>
		protected static int GetGaugeExp(int group, int level)
		{
			int exp = GetLevelUpExp(group, level);
			if (exp < 0)
			{
				exp = GetLevelUpExp(group, level - 1);
			}
			return exp > 0 ? exp : 1;
		}
	}
}
