// Stand-in for the Unity Ads service (SDK 1.x API): it shows no ad; a shown ad reports that it was watched to the end.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult
	{
		Failed,
		Skipped,
		Finished,
	}

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		static bool s_initialized;

		public static void Initialize(string appId, bool testMode)
		{
			s_initialized = true;
			Debug.Log("Advertisement.Initialize " + appId);
		}

		public static bool isReady(string zoneId) { return s_initialized; }

		public static void Show(string zoneId, ShowOptions options)
		{
			Debug.Log("Advertisement.Show " + zoneId);
			if (options != null && options.resultCallback != null)
				options.resultCallback(ShowResult.Finished);
		}
	}
}
