// Stand-ins for the store SDKs the game calls (analytics.AnalyticsTracker, TalkingDataGA, lobi.MyLobi); no SDK is linked here.
using System.Collections.Generic;

namespace analytics
{
	// Page views are queued until dispatch; there is no analytics service to send them to here: a dispatch is written to
	// the log (--log on) with the page views it sends.
	public static class AnalyticsTracker
	{
		private static List<string> pending_ = new List<string>();

		public static void TrackPageView(bool track, string[] pages)
		{
			if (track) pending_.AddRange(pages);
		}

		public static void DispatchPageView()
		{
			kairo.unity.util.Log.Println("analytics: page views dispatched: " + (pending_.Count == 0 ? "none" : string.Join(", ", pending_)));
			pending_.Clear();
		}
	}
}

namespace lobi
{
	public static class MyLobi
	{
		// the ranking the play points are posted to
		public const int RANKING_NUMBER_PLAY_POINT = 0;
	}
}

// TalkingData's game SDK: its quit call closes the game.
public static class TalkingDataGA
{
	public static void DoSDKCallQuit()
	{
		kairo.unity.ui.IApplication.GetCurrentApp().Terminate();
	}
}
