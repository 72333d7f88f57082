/*
 * Adds one life per approved reward unless five are already held, and reloads the rewarded ad once
 * it is hidden.
 */
using UnityEngine;

public class UnityAdsStageButton : MonoBehaviour
{
	public void onAppLovinEventReceived(string ev) {
		if (ev.Contains("REWARDAPPROVEDINFO"))
		{
			if(LifeManager.Life < 5){
				LifeManager.Life++;
			}
		}
		else if (ev.Contains("HIDDENREWARDED"))
		{
			AppLovin.LoadRewardedInterstitial();
		}
	}
}
