using java.io;
using java.lang;
using kairo.unity.ui;
using kairo.unity.util;
using main;

namespace data
{
	/// <summary>
	/// An item the player holds in stock and places on the map (as a child object or on a building).
	/// items.txt, one record per line, TAB separated, in this order:
	///  id, name, chip (ChipModel id of the placed item), month (months it stays in effect once placed),
	///  haveMax (stock limit), itemScript (script run when the item's effect fires), findTerm (term script
	///  that makes it found), flag (1 found at start, 2 sold in the shop, 16/32 item menu, 128 on fields,
	///  512 on event corners, 1024 raises animal young, 4096 clears the weather, 8192 brings tour groups).
	/// The ctor's int argument goes to sort_.
	/// </summary>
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
		/// <summary>Total number ever obtained.</summary>
		public int buyNum_;
		public bool purchaseNew_;
		bool purchase;

		/// <summary>Sold in the item shop. Becoming purchasable marks it new in the shop.</summary>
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

		/// <summary>Adds to the stock (up to haveMax) and counts it as obtained; the item menu shows it as new.</summary>
		public int AddStock(int num)
		{
			stock_ = AppData.Clamp(stock_ + num, 0, haveMax_);
			buyNum_ += num;
			new_ = true;
			return stock_;
		}

		/// <summary>Takes num from the stock and returns what is left; with temp the stock is left unchanged (a dry run).</summary>
		public int SubStock(int num, bool temp)
		{
			int rest = AppData.ClampMin(stock_ - num, 0);
			if (!temp)
			{
				stock_ = rest;
			}
			return rest;
		}

		/// <summary>Frames the placed item stays in effect.</summary>
		public int GetMonthFrame()
		{
			return AppData.GetMonthFrame(month_);
		}

		public ChipModel GetChipModel()
		{
			return apdat_.chipModels_[chip_];
		}

		// a placed item shows its chip; one with no chip (used, not placed) its icon, the item effect frame id_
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
