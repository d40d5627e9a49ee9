using kairo.unity.ui;

namespace data
{
	// マップチップのリソース
	public class ResChip
	{
		public readonly ResourceManager res_;

		public ResChip(ResourceManager res)
		{
			res_ = res;
		}

		public Seb[] seb
		{
			get { return res_.seb; }
		}

		public Image[] img
		{
			get { return res_.img; }
		}

		public static implicit operator ResChip(ResourceManager res)
		{
			return res == null ? null : new ResChip(res);
		}
	}
}
