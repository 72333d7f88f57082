/*
 * Reloads the rewarded ad after it is hidden; reward approval grants nothing here.
 */
using UnityEngine;

public class UnityAdsEndButton : MonoBehaviour
{
	public void onAppLovinEventReceived(string ev) {
		if (ev.Contains("REWARDAPPROVEDINFO"))
		{
		}
		else if (ev.Contains("HIDDENREWARDED"))
		{
			AppLovin.LoadRewardedInterstitial();
		}
	}
}
