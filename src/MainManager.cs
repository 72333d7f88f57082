/*
 * Interstitial ads through AdControllerCustom, on a GameObject made once and kept across scenes.
 * ShowInterstitial always calls result once the ad is done, with false when none could play.
 */
using System;
using UnityEngine;
using Cross.Android.Ad;

/// <summary>
/// 全体の管理（インタースティシャル広告）
/// </summary>
public class MainManager : MonoBehaviour {

	private static AdControllerCustom adController;

	private static AdControllerCustom AdController {
		get {
			if (adController == null) {
				var adObject = new GameObject("AdControllerCustom");
				DontDestroyOnLoad(adObject);
				adController = adObject.AddComponent<AdControllerCustom>();
			}
			return adController;
		}
	}

	/// <summary>
	/// 広告の読み込み
	/// </summary>
	public static void LoadInterstitial() {
		AdController.Play(true, false, null, null, null, null, null);
	}

	/// <summary>
	/// 広告の表示
	/// </summary>
	public static void ShowInterstitial(Action<bool> result) {
		if (AdController.Status == null) {
			result(false);
			return;
		}
		AdController.Play(false, true, null, null, null, null, result);
	}
}
