/*
 * The player's lives, kept in PlayerPrefs; full (5) when nothing is saved. Callers keep them at five
 * or fewer.
 */
using UnityEngine;

/// <summary>
/// ライフ管理
/// </summary>
public class LifeManager : MonoBehaviour {

	public const string LifeSave = "LifeSave";

	public static int Life {
		get {
			return PlayerPrefs.GetInt(LifeSave, 5);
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
