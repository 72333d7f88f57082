/*
 * Per-ball bonuses of score mode, in the shop's ball numbers (1..12): the percent added to the
 * score and the seconds added to the time.
 */
using UnityEngine;

/// <summary>
/// ホーム画面の管理
/// </summary>
public class HomeManager : MonoBehaviour {

	private static readonly int[] plusScoreList = { 0, 5, 5, 10, 10, 15, 15, 20, 20, 25, 25, 30 };
	private static readonly int[] plusTimeList = { 0, 0, 1, 1, 2, 2, 3, 3, 4, 4, 5, 5 };

	/// <summary>
	/// スコアに加える割合（％）
	/// </summary>
	public static int BallPlusScore(int ball) {
		return ball >= 1 && ball <= plusScoreList.Length ? plusScoreList[ball - 1] : 0;
	}

	/// <summary>
	/// 時間に加える秒数
	/// </summary>
	public static int BallPlusTime(int ball) {
		return ball >= 1 && ball <= plusTimeList.Length ? plusTimeList[ball - 1] : 0;
	}
}
