using java.io;
using java.lang;
using kairo.unity.util;
using form;
using main;

namespace data
{
	// 客の種類
	public class CharaCategoryData : BaseData
	{
		public static readonly string[] CUSTOMER_PARAM_NAME = { "写真", "足の速さ", "買い物", "連れ", "ツアー" };
		public static readonly string[] CUSTOMER_PARAM_EXPLAIN = {
			"たくさん写真を撮ります",
			"歩くのが速くなります",
			"たくさん買い物をします",
			"連れと一緒に来園します",
			"ツアーで来園しやすくなります"
		};

		public static AppData apdat_;

		public string name_;
		public int gender_;
		public int bunrui_;
		public int sukinamono_;
		public int levelGroup_;
		public int[] initParam_;

		public int level_ = 1;
		public int exp_;
		public int customer_param0_;
		public int customer_param1_;
		public int customer_param2_;
		public int customer_param3_;
		public int customer_param4_;
		// 最後に見つけた客(-1:なし)
		public int lastFindCharacter_ = -1;

		public CharaCategoryData()
		{
		}

		public CharaCategoryData(string src)
		{
			Load(src);
		}

		public void Load(string src)
		{
			if (apdat_ == null)
			{
				apdat_ = AppData.GetInstance();
			}
			int p = 0;
			string[] cols = StringUtil.Split(src, "\t");
			id_ = JInteger.ParseInt(cols[p++]);
			name_ = cols[p++];
			gender_ = JInteger.ParseInt(cols[p++]);
			bunrui_ = JInteger.ParseInt(cols[p++]);
			sukinamono_ = JInteger.ParseInt(cols[p++]);
			levelGroup_ = JInteger.ParseInt(cols[p++]);
			initParam_ = new int[CUSTOMER_PARAM_NAME.Length];
			for (int i = 0; i < initParam_.Length; i++)
			{
				initParam_[i] = JInteger.ParseInt(cols[p++]);
			}
			flag_ = JInteger.ParseInt(cols[p++]);
			NewGame();
		}

		public void NewGame()
		{
			level_ = 1;
			exp_ = 0;
			customer_param0_ = initParam_[0];
			customer_param1_ = initParam_[1];
			customer_param2_ = initParam_[2];
			customer_param3_ = initParam_[3];
			customer_param4_ = initParam_[4];
		}

		public void Serialize(OutputStream os)
		{
			StreamUtil.WriteShort(os, (short)level_);
			StreamUtil.WriteInt(os, exp_);
			StreamUtil.WriteByte(os, (sbyte)customer_param0_);
			StreamUtil.WriteByte(os, (sbyte)customer_param1_);
			StreamUtil.WriteByte(os, (sbyte)customer_param2_);
			StreamUtil.WriteByte(os, (sbyte)customer_param3_);
			StreamUtil.WriteByte(os, (sbyte)customer_param4_);
			StreamUtil.WriteInt(os, lastFindCharacter_);
		}

		public void Deserialize(InputStream stream)
		{
			level_ = StreamUtil.ReadShort(stream);
			exp_ = StreamUtil.ReadInt(stream);
			customer_param0_ = StreamUtil.ReadByte(stream);
			customer_param1_ = StreamUtil.ReadByte(stream);
			customer_param2_ = StreamUtil.ReadByte(stream);
			customer_param3_ = StreamUtil.ReadByte(stream);
			customer_param4_ = StreamUtil.ReadByte(stream);
			lastFindCharacter_ = StreamUtil.ReadInt(stream);
		}

		public int GetCustomerParam(int p)
		{
			switch (p)
			{
			case 0: return customer_param0_;
			case 1: return customer_param1_;
			case 2: return customer_param2_;
			case 3: return customer_param3_;
			case 4: return customer_param4_;
			}
			return 0;
		}

		// 見つけた客の数
		public int GetCustomerNum()
		{
			int num = 0;
			for (int i = 0; i < apdat_.characters_.Length; i++)
			{
				Character c = apdat_.characters_[i];
				if (c != null && c.category_ == id_ && c.state_ == Character.STATE_FINDED && c.Check(Character.FLAG_CUSTOMER))
				{
					num++;
				}
			}
			return num;
		}

		public bool IsLevelMax()
		{
			return GetLevelUpExp(levelGroup_, level_) < 0;
		}

		// ゲージの満足度
		public int GetNextExp()
		{
			return GetGaugeExp(levelGroup_, level_);
		}

		// 満足度を足す(レベルアップで窓を出す)
		public void AddSatisfaction(int value)
		{
			// 月の満足度
			apdat_.AddMonthManzokuNum(value);
			if (IsLevelMax())
			{
				return;
			}
			int oldLevel = level_;
			exp_ = AppData.ClampMin(exp_ + value, 0);
			while (!IsLevelMax() && exp_ >= GetNextExp())
			{
				exp_ -= GetNextExp();
				level_++;
			}
			if (IsLevelMax())
			{
				exp_ = GetNextExp();
			}
			if (level_ != oldLevel)
			{
				SubForm sf = new SubForm(SubForm.TYPE_MANZOKU_LEVEL_UP);
				sf.chara_ = GetLevelUpCharacter();
				apdat_.Push(sf);
			}
		}

		Character GetLevelUpCharacter()
		{
			if (lastFindCharacter_ != -1)
			{
				return apdat_.characters_[lastFindCharacter_];
			}
			for (int i = 0; i < apdat_.characters_.Length; i++)
			{
				if (apdat_.characters_[i] != null && apdat_.characters_[i].category_ == id_)
				{
					return apdat_.characters_[i];
				}
			}
			return null;
		}
	}
}
