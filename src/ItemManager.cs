/*
 * The player's coins, kept in PlayerPrefs.
 */
using UnityEngine;

/// <summary>
/// アイテム（コイン）管理
/// </summary>
public class ItemManager : MonoBehaviour {

	public const string CoinSave = "CoinSave";

	public static int Coin {
		get {
			return PlayerPrefs.GetInt(CoinSave);
		}
		set {
			PlayerPrefs.SetInt(CoinSave, value);
		}
	}
}
