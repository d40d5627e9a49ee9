using java.io;
using java.lang;
using kairo.unity.util;

namespace data
{
	// 帽子
	public class BoushiData : BaseData
	{
		public const int FLAG_INIT_FIND = 1;

		public int sort_;
		public int imgId_;

		public BoushiData()
		{
		}

		public BoushiData(int id, string src)
		{
			sort_ = id;
			Load(src);
		}

		public void Load(string src)
		{
			int p = 0;
			string[] cols = StringUtil.Split(src, "\t");
			id_ = JInteger.ParseInt(cols[p++]);
			imgId_ = JInteger.ParseInt(cols[p++]);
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
		}

		public void Serialize(OutputStream os)
		{
			StreamUtil.WriteByte(os, (sbyte)state_);
			StreamUtil.WriteBoolean(os, new_);
		}

		public void Deserialize(InputStream stream)
		{
			state_ = StreamUtil.ReadByte(stream);
			new_ = StreamUtil.ReadBoolean(stream);
		}
	}
}
