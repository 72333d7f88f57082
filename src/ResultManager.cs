/*
 * What a finished stage hands to the Result scene: cleared or not, the stars and the stage.
 */
using UnityEngine;

/// <summary>
/// リザルト画面の管理
/// </summary>
public class ResultManager : MonoBehaviour {

	public static bool Clear;
	public static int Star;
	public static int StageNumber;
}
