using java.io;
using java.lang;
using kairo.unity.ui;
using kairo.unity.util;
using main;

namespace data
{
	// 畑のデータ(花・野菜・動物・果物)
	public class HatakeData : BaseData
	{
		public const int FLAG_INIT_FIND = 1;

		public const int TYPE_HANA = 0;
		public const int TYPE_YASAI = 1;
		public const int TYPE_DOUBUTSU = 2;
		public const int TYPE_KUDAMONO = 3;

		public static readonly string[] TYPE_NAME = { "花", "野菜", "動物", "果物" };
		// 在庫の順
		public static readonly int[] TYPE_LIST = { TYPE_HANA, TYPE_YASAI, TYPE_DOUBUTSU, TYPE_KUDAMONO };
		// 表示の順
		public static readonly int[] TYPE_LIST2 = { TYPE_HANA, TYPE_YASAI, TYPE_KUDAMONO, TYPE_DOUBUTSU };

		public const int CATEGORY_0_HATAKE = 0;
		public const int CATEGORY_1_KAJYU = 1;
		public const int CATEGORY_2_KATICHIKU = 2;
		// 種類ごとの畑のチップ
		public static readonly int[] CATEGORY_CHIP = { 19, 17, 18 };

		public const int PARAM_NUM = 9;
		public const int PARAM_UP_NUM = 5;
		public static readonly string[] PARAM_NAME = { "品質", "色どり", "香り", "しぜん", "料金" };

		// ランクの下限(能力0～3の合計)
		public static readonly int[] RANK_BORDER = { 0, 40, 80, 160, 320, 640, 1280, 2560 };

		public static AppData apdat_;

		public int sort_;
		public string name_;
		public int type_;
		public int category_;
		public int season_;
		public int chara_;
		public int model_;
		public int seityouSeb_;
		public int icon_;
		public int price_;
		public int levelGroup_;
		public int work0_;
		public int work1_;
		public int work2_;
		public int work3_;
		public int work4_;
		public int work5_;
		public int[] workAnim0_;
		public int[] workAnim1_;
		public int[] workAnim2_;
		public int[] workAnim3_;
		public int[] workAnim4_;
		public int[] workAnim5_;
		public int[] param_;
		public int[] paramUp_;

		public int level_ = 1;
		public int exp_;
		public int bonusParam0_;
		public int bonusParam1_;
		public int bonusParam2_;
		public int bonusParam3_;
		public int bonusParam4_;
		// 設置数(呼び出し側で数える)
		public int buildNum_;

		public HatakeData()
		{
		}

		public HatakeData(int id, string src)
		{
			sort_ = id;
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
			type_ = JInteger.ParseInt(cols[p++]);
			category_ = JInteger.ParseInt(cols[p++]);
			season_ = JInteger.ParseInt(cols[p++]);
			chara_ = JInteger.ParseInt(cols[p++]);
			model_ = JInteger.ParseInt(cols[p++]);
			seityouSeb_ = JInteger.ParseInt(cols[p++]);
			icon_ = JInteger.ParseInt(cols[p++]);
			price_ = JInteger.ParseInt(cols[p++]);
			levelGroup_ = JInteger.ParseInt(cols[p++]);
			work0_ = JInteger.ParseInt(cols[p++]);
			work1_ = JInteger.ParseInt(cols[p++]);
			work2_ = JInteger.ParseInt(cols[p++]);
			work3_ = JInteger.ParseInt(cols[p++]);
			work4_ = JInteger.ParseInt(cols[p++]);
			work5_ = JInteger.ParseInt(cols[p++]);
			workAnim0_ = AppData.GetIntArray(cols[p++]);
			workAnim1_ = AppData.GetIntArray(cols[p++]);
			workAnim2_ = AppData.GetIntArray(cols[p++]);
			workAnim3_ = AppData.GetIntArray(cols[p++]);
			workAnim4_ = AppData.GetIntArray(cols[p++]);
			workAnim5_ = AppData.GetIntArray(cols[p++]);
			param_ = new int[PARAM_NUM];
			for (int i = 0; i < PARAM_NUM; i++)
			{
				param_[i] = JInteger.ParseInt(cols[p++]);
			}
			paramUp_ = new int[PARAM_UP_NUM];
			for (int i = 0; i < PARAM_UP_NUM; i++)
			{
				paramUp_[i] = JInteger.ParseInt(cols[p++]);
			}
			flag_ = JInteger.ParseInt(cols[p++]);
		}

		public void NewGame()
		{
			ChangeState(STATE_UNFINDED);
			if (Check(FLAG_INIT_FIND))
			{
				ChangeState(STATE_FINDED);
			}
			new_ = false;
			level_ = 1;
			exp_ = 0;
			bonusParam0_ = 0;
			bonusParam1_ = 0;
			bonusParam2_ = 0;
			bonusParam3_ = 0;
			bonusParam4_ = 0;
		}

		public void Serialize(OutputStream os)
		{
			StreamUtil.WriteByte(os, (sbyte)state_);
			StreamUtil.WriteBoolean(os, new_);
			StreamUtil.WriteShort(os, (short)level_);
			StreamUtil.WriteInt(os, exp_);
			StreamUtil.WriteInt(os, bonusParam0_);
			StreamUtil.WriteInt(os, bonusParam1_);
			StreamUtil.WriteInt(os, bonusParam2_);
			StreamUtil.WriteInt(os, bonusParam3_);
			StreamUtil.WriteInt(os, bonusParam4_);
		}

		public void Deserialize(InputStream stream)
		{
			state_ = StreamUtil.ReadByte(stream);
			new_ = StreamUtil.ReadBoolean(stream);
			level_ = StreamUtil.ReadShort(stream);
			exp_ = StreamUtil.ReadInt(stream);
			bonusParam0_ = StreamUtil.ReadInt(stream);
			bonusParam1_ = StreamUtil.ReadInt(stream);
			bonusParam2_ = StreamUtil.ReadInt(stream);
			bonusParam3_ = StreamUtil.ReadInt(stream);
			bonusParam4_ = StreamUtil.ReadInt(stream);
		}

		public int GetParam(int p)
		{
			return GetParam(p, level_);
		}

		// レベルでの能力値(コンテストのボーナス込み)
		public int GetParam(int p, int level)
		{
			int value = param_[p];
			if (p < PARAM_UP_NUM)
			{
				value += paramUp_[p] * (level - 1) + GetBonusParam(p);
			}
			return value;
		}

		public int GetBonusParam(int p)
		{
			switch (p)
			{
			case 0: return bonusParam0_;
			case 1: return bonusParam1_;
			case 2: return bonusParam2_;
			case 3: return bonusParam3_;
			case 4: return bonusParam4_;
			}
			return 0;
		}

		public int GetPrice()
		{
			return price_;
		}

		public ChipModel GetChipModel()
		{
			if (model_ == -1)
			{
				return null;
			}
			return apdat_.chipModels_[model_];
		}

		public Character GetCharacter()
		{
			if (chara_ == -1)
			{
				return null;
			}
			return apdat_.characters_[chara_];
		}

		public bool IsLevelMax()
		{
			return GetLevelUpExp(levelGroup_, level_) < 0;
		}

		// ゲージの経験値
		public int GetNextExp()
		{
			return GetGaugeExp(levelGroup_, level_);
		}

		// 経験値を足す. 戻り値:レベルアップで余った分
		public int AddExp(int add)
		{
			if (IsLevelMax())
			{
				return 0;
			}
			exp_ = AppData.ClampMin(exp_ + add, 0);
			int next = GetNextExp();
			if (exp_ < next)
			{
				return 0;
			}
			int rest = exp_ - next;
			level_++;
			exp_ = 0;
			if (IsLevelMax())
			{
				exp_ = GetNextExp();
				return 0;
			}
			return rest;
		}

		// 畑に育った姿を描く
		public void Draw(Graphics g, int x, int y)
		{
			ChipModel field = apdat_.chipModels_[CATEGORY_CHIP[category_]];
			if (category_ == CATEGORY_0_HATAKE)
			{
				apdat_.DrawChipModel(g, field, x, y, true, 14, 0);
				apdat_.DrawChipModel(g, field, x, y, true, 14, 1);
				apdat_.DrawChipModel(g, field, x, y, true, 14, 2);
				DrawGrown(g, x, y);
				apdat_.DrawChipModel(g, field, x, y, true, 14, 3);
				apdat_.DrawChipModel(g, field, x, y, true, 14, 4);
			}
			else
			{
				apdat_.DrawChipModel(g, field, x, y, true);
				DrawGrown(g, x, y);
			}
		}

		void DrawGrown(Graphics g, int x, int y)
		{
			if (model_ != -1)
			{
				apdat_.resChip_.seb[GetChipModel().seb_].DrawFrame(g, x, y, apdat_.imgChip_, 0, -1);
			}
		}

		// 建築に出す種類
		public static HatakeData GetData4Build(int category)
		{
			HatakeData[] list = AppData.GetInstance().hatakeData_;
			HatakeData first = null;
			for (int i = 0; i < list.Length; i++)
			{
				if (list[i] == null || list[i].category_ != category)
				{
					continue;
				}
				if (list[i].state_ == STATE_FINDED)
				{
					return list[i];
				}
				if (first == null)
				{
					first = list[i];
				}
			}
			return first;
		}

		public static int GetRank(int paramTotal)
		{
			int rank = 0;
			for (int i = 1; i < RANK_BORDER.Length; i++)
			{
				if (paramTotal >= RANK_BORDER[i])
				{
					rank = i;
				}
			}
			return rank;
		}
	}
}
