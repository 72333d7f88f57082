/*
 * The player's lives, kept in PlayerPrefs; callers keep them at five or fewer.
 */
using UnityEngine;

/// <summary>
/// ライフ管理
/// </summary>
public class LifeManager : MonoBehaviour {

	public const string LifeSave = "LifeSave";

	public static int Life {
		get {
			return PlayerPrefs.GetInt(LifeSave);
		}
		set {
			PlayerPrefs.SetInt(LifeSave, value);
		}
	}

	/// <summary>
	/// ライフを1つ使う
	/// </summary>
	public static void UseLife() {
		Life--;
		PlayerPrefs.Save();
	}
}
