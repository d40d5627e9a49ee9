using main;

namespace data
{
	// データの基本クラス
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

		// レベルアップに要る経験値(なければ-1)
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

		// ゲージの経験値(最高レベルは最後の段階)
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
