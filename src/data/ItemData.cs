using java.io;
using java.lang;
using kairo.unity.ui;
using kairo.unity.util;
using main;

namespace data
{
	// アイテム
	// flag 1:最初から発見 2:商店 16,32:アイテムメニュー 128:畑 512:イベントコーナー 1024:動物の子 4096:天気 8192:団体客
	public class ItemData : BaseData
	{
		public const int FLAG_INIT_FIND = 1;

		public static AppData apdat_;

		public int sort_;
		public string name_;
		public int chip_;
		public int month_;
		public int haveMax_;
		public int[][] itemScript_;
		public int[][] findTermScript_;

		public int stock_;
		// 入手した数
		public int buyNum_;
		public bool purchaseNew_;
		bool purchase;

		// 商店で売る(売り出すとNEW)
		public bool purchase_
		{
			get { return purchase; }
			set
			{
				if (value && !purchase)
				{
					purchaseNew_ = true;
				}
				purchase = value;
			}
		}

		public ItemData()
		{
		}

		public ItemData(int id, string src)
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
			chip_ = JInteger.ParseInt(cols[p++]);
			month_ = JInteger.ParseInt(cols[p++]);
			haveMax_ = JInteger.ParseInt(cols[p++]);
			itemScript_ = EventData.ReadScript(cols[p++]);
			findTermScript_ = EventData.ReadScript(cols[p++]);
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
			stock_ = 0;
			buyNum_ = 0;
			purchase = false;
			purchaseNew_ = false;
		}

		public void Serialize(OutputStream os)
		{
			StreamUtil.WriteByte(os, (sbyte)state_);
			StreamUtil.WriteBoolean(os, new_);
			StreamUtil.WriteInt(os, stock_);
			StreamUtil.WriteInt(os, buyNum_);
			StreamUtil.WriteBoolean(os, purchase);
			StreamUtil.WriteBoolean(os, purchaseNew_);
		}

		public void Deserialize(InputStream stream)
		{
			state_ = StreamUtil.ReadByte(stream);
			new_ = StreamUtil.ReadBoolean(stream);
			stock_ = StreamUtil.ReadInt(stream);
			buyNum_ = StreamUtil.ReadInt(stream);
			purchase = StreamUtil.ReadBoolean(stream);
			purchaseNew_ = StreamUtil.ReadBoolean(stream);
		}

		public int GetStock()
		{
			return stock_;
		}

		// 在庫に足す(上限haveMax)
		public int AddStock(int num)
		{
			stock_ = AppData.Clamp(stock_ + num, 0, haveMax_);
			buyNum_ += num;
			new_ = true;
			return stock_;
		}

		// 在庫から引く. temp:在庫は変えない
		public int SubStock(int num, bool temp)
		{
			int rest = AppData.ClampMin(stock_ - num, 0);
			if (!temp)
			{
				stock_ = rest;
			}
			return rest;
		}

		// 効果のフレーム数
		public int GetMonthFrame()
		{
			return AppData.GetMonthFrame(month_);
		}

		public ChipModel GetChipModel()
		{
			return apdat_.chipModels_[chip_];
		}

		// チップがなければアイコン
		public void Draw(Graphics g, int x, int y)
		{
			if (chip_ < 0)
			{
				apdat_.resGame_.seb[AppData.RESGAME_SEB_EFFECT01_ITEM].DrawFrame(g, x, y, apdat_.resGame_.img, id_, -1);
				return;
			}
			apdat_.DrawChipModel(g, GetChipModel(), x, y, false);
		}
	}
}
