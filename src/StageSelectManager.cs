/*
 * Stage progress shared by the three modes: the highest cleared stage (Level), whether the special
 * ball was introduced, the hand-over flags of the stage map, and per-stage stars and tutorials on
 * the same keys as BasketManager's and BilliardManager's own records.
 */
using UnityEngine;

/// <summary>
/// ステージ選択の管理
/// </summary>
public class StageSelectManager : MonoBehaviour {

	public const string LevelSave = "LevelSave";
	public const string SpecialSave = "SpecialSave";

	public static bool ReleaseFlg;
	public static bool NextFlg;
	public static int NextStageNumber;

	public static int Level {
		get {
			return PlayerPrefs.GetInt(LevelSave);
		}
		set {
			PlayerPrefs.SetInt(LevelSave, value);
		}
	}

	public static int Special {
		get {
			return PlayerPrefs.GetInt(SpecialSave);
		}
		set {
			PlayerPrefs.SetInt(SpecialSave, value);
		}
	}

	public static void StarRecord(int stageNum, int value) {
		PlayerPrefs.SetInt("StarSave" + stageNum, value);
	}

	public static int StarLoad(int stageNum) {
		return PlayerPrefs.GetInt("StarSave" + stageNum);
	}

	public static void TutorialRecord(int stageNum, int value) {
		PlayerPrefs.SetInt("TutorialSave" + stageNum, value);
	}

	public static int TutorialLoad(int stageNum) {
		return PlayerPrefs.GetInt("TutorialSave" + stageNum);
	}
}
