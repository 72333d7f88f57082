/*
 * Device and player facts the services send: an id made once and kept in PlayerPrefs, this
 * machine's region, the build's version code, the device model and id, and whether the player's
 * language is Japanese.
 */
using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// 端末情報
/// </summary>
public class Utility {

	private const string GenerateIdSave = "GenerateIdSave";

	public static string GenerateId {
		get {
			if (string.IsNullOrEmpty(PlayerPrefs.GetString(GenerateIdSave))) {
				PlayerPrefs.SetString(GenerateIdSave, Guid.NewGuid().ToString("N"));
				PlayerPrefs.Save();
			}
			return PlayerPrefs.GetString(GenerateIdSave);
		}
	}

	public static string CountryCode {
		get { return RegionInfo.CurrentRegion.TwoLetterISORegionName; }
	}

	public static int VersionCode {
		get {
			Version version = typeof(Utility).Assembly.GetName().Version;
			return version.Major * 100 + version.Minor;
		}
	}

	public static string DeviceModel {
		get { return SystemInfo.deviceModel; }
	}

	public static string DeviceId {
		get { return SystemInfo.deviceUniqueIdentifier; }
	}

	public static bool Japanese {
		get { return Application.systemLanguage == SystemLanguage.Japanese; }
	}
}
