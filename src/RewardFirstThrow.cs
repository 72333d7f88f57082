/*
 * Reports the install once per device. Start skips when the saved key is above zero, and only the
 * success callback sets it to 1 and saves, so a failed request is sent again on a later Start.
 */
using UnityEngine;
using Cross;
using Cross.Android;
using Cross.Android.Ad;

//初回起動状態を送る（遊ぶ前に起動をやってしまっても送る）
public class RewardFirstThrow : MonoBehaviour {

	public const string UserInsertInstallInfoKey = "RewardFirstThrow.UserInsertInstallInfoKey";

	void Start () {
		if (PlayerPrefs.GetInt (RewardFirstThrow.UserInsertInstallInfoKey, 0) > 0) {
			return;
		}

		JsonOperation jo = JsonManager.Create ("http://203.0.113.10:8080/CFReward/rest/user/insert_install_info", Success,
		                                       "device_id", Utility.DeviceId,
		                                       "package_name", Cross.Android.UserData.PackageName,
		                                       "referrer_string", "-1");
		jo.Start ();
	}
	
	private void Success(Cross.JsonOperation jo) {
		PlayerPrefs.SetInt (RewardFirstThrow.UserInsertInstallInfoKey, 1);
		PlayerPrefs.Save ();
	}
}
