/*
 * Coins given for the first, second and third medal (star) of a stage.
 */
using UnityEngine;

/// <summary>
/// タイトル画面の管理
/// </summary>
public class TitleManager : MonoBehaviour {

	public const int CoinMedalRate1 = 10;
	public const int CoinMedalRate2 = 20;
	public const int CoinMedalRate3 = 30;
}
