// Stand-in for the kairo framework's build configuration (kairo.common.cfg.Config), with a release build's values.
namespace kairo.common.cfg
{
	// Plain static fields (not const) so the host or a setting can switch a debug flag on at run time.
	public static class Config
	{
		public static bool DEBUG = false;
		public static bool DEBUG_CMD = false;
		public static bool DEBUG_CMD_DEV = false;
		public static bool DEBUG_FAST = false;
		public static bool DEBUG_SLOW = false;
		public static bool SHOW_DEBUG = false;
		public static bool PRINT = false;
		public static bool FPS_UNLIMITED = false;
		public static bool UNITY_EDITOR = false;
		public static bool TRIAL_VERSION = false;
		// the release build registers with the server every REGIST_WAIT launches (the server stand-in always refuses)
		public static bool REGIST_ENABLE = true;
		public static int AD_SIZE = 0;
		// empty: no licence key is made
		public static string BASE64_PUBLIC_KEY = "";
	}
}
