// Stand-ins for the ad services (AppLovin rewarded ads, Unity Ads, the native interstitial
// controller): they show nothing. A rewarded ad that was loaded is granted on a later frame.
using System;
using UnityEngine;
using UnityEngine.Advertisements;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }
}

/// <summary>AppLovin rewarded interstitials: one ad is ready after a load; showing it uses it up
/// and, on a later frame, sends the reward and hidden events to the listener GameObject.</summary>
public static class AppLovin
{
	static bool ready;
	static string listener;

	public static void LoadRewardedInterstitial() { ready = true; }
	public static bool IsIncentInterstitialReady() { return ready; }
	public static void SetUnityAdListener(string gameObjectName) { listener = gameObjectName; }
	public static void ShowRewardedInterstitial()
	{
		if (!ready) return;
		ready = false;
		EngineHost.nextFrame.Add(() =>
		{
			GameObject target = GameObject.Find(listener);
			if (target == null) return;
			target.SendMessage("onAppLovinEventReceived", "REWARDAPPROVEDINFO", SendMessageOptions.DontRequireReceiver);
			target.SendMessage("onAppLovinEventReceived", "HIDDENREWARDED", SendMessageOptions.DontRequireReceiver);
		});
	}
	internal static void Reset() { ready = false; listener = null; }
}

namespace Cross
{
	/// <summary>Unity Ads: shows nothing and answers Finished.</summary>
	public static class UnityAdsManager
	{
		public static void Show(Action<ShowResult> callback)
		{
			if (callback != null) callback(ShowResult.Finished);
		}
	}
}

namespace Cross.Android.Ad
{
	/// <summary>Native interstitial controller: Status is set once it has started; a play calls the
	/// given callbacks with true.</summary>
	public class AdController : MonoBehaviour
	{
		public string Status { get; private set; }

		void Start() { Status = "started"; }

		protected virtual void OnEnable() { }

		public virtual void Play() { Play(true, true, null, null, null, null, null); }

		public virtual void Play(bool load, bool show, Action<bool> judgeResult, Action<bool> loadResult,
			Action<bool> showResult, Action<bool> closeResult, Action<bool> @finally)
		{
			foreach (Action<bool> callback in new[] { judgeResult, load ? loadResult : null, show ? showResult : null, show ? closeResult : null, @finally })
				if (callback != null) callback(true);
		}
	}
}
