// Stand-ins for the store and service plugins under system.* (billing, KairoService, the ad banner, friend-name check).
using System.Collections.Generic;

namespace system
{
	// The native kairo service (ads, billing); the framework's start-up brings it up. No store or ad server stands behind it.
	public class KairoService
	{
		private static KairoService instance_ = new KairoService();
		private bool init_;

		public static KairoService GetInstance() { return instance_; }
		public void Init() { init_ = true; }
		public bool IsInit() { return init_; }
	}
}

namespace system.billing
{
	// In-app purchases. Nothing is bought unless a caller records a purchase itself.
	public class MyBilling
	{
		public class Item
		{
			private bool provision_;

			public bool CheckProvision() { return provision_; }
			public void SetProvision(bool bought) { provision_ = bought; }
		}

		private static MyBilling instance_ = new MyBilling();
		private Dictionary<int, Item> items_ = new Dictionary<int, Item>();

		public static MyBilling GetInstance() { return instance_; }

		public Item GetItem(int index)
		{
			Item item;
			if (!items_.TryGetValue(index, out item)) items_[index] = item = new Item();
			return item;
		}
	}
}

namespace system.surface
{
	// The ad banner strip under the game view (SurfaceManager gives it its place while ads are on); no ad network here, so it stays blank.
	public class GameBanner : kairo.unity.surface.SurfaceBase
	{
		private static GameBanner instance_;

		public static GameBanner GetInstance()
		{
			if (instance_ == null) instance_ = new GameBanner();
			return instance_;
		}
	}
}

namespace system.friend.ui
{
	public class FriendData
	{
		// a name the friend server accepts: no control characters, no characters outside the BMP (emoji), no delimiters
		public static bool IsEffectiveRegistName(string name)
		{
			foreach (char c in name)
			{
				if (char.IsControl(c) || char.IsSurrogate(c) || "|,<>\\".IndexOf(c) >= 0) return false;
			}
			return true;
		}
	}
}

namespace system.friend
{
	// The Kairo friend service: without its server the player has no registered friend name.
	public class MyFriend
	{
		private static MyFriend instance_;
		private string friendName_ = "";

		public static MyFriend GetInstance()
		{
			if (instance_ == null) instance_ = new MyFriend();
			return instance_;
		}

		public string GetFriendName()
		{
			return friendName_;
		}
	}
}
