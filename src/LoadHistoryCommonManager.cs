/*
 * Fetches the player's and all players' average score and failure rate for the current stage and
 * shows them as score and success-rate texts in Japanese or English. ServerScoreActive triggers
 * both requests. Each callback fills only its own pair of texts and then makes them visible.
 */
using UnityEngine;
using UnityEngine.UI;
using Cross.WebService;

/// <summary>
/// サーバーからデータを取得して値を反映させる
/// </summary>
public class LoadHistoryCommonManager : MonoBehaviour {

	//ユーザーの平均スコア
	[SerializeField]
	private Text loadHistoryCommonUserAvgScoreText;
	
	//ユーザーの失敗率
	[SerializeField]
	private Text loadHistoryCommonUserFailureRateText;
	
	//全ユーザーの平均スコア
	[SerializeField]
	private Text loadHistoryCommonAllAvgScoreText;
	
	//全ユーザーの失敗率
	[SerializeField]
	private Text loadHistoryCommonAllFailureRateText;

	[SerializeField]
	private Text AvgScoreText;

	[SerializeField]
	private Text FailureRateText;


	/// <summary>
	/// Takes a JsonOperation so it fits an Action&lt;JsonOperation&gt; slot; the argument is not
	/// read.
	/// </summary>
	public void ServerScoreActive(Cross.JsonOperation jo)
	{
		LoadSeverData();
	}

	/// <summary>
	/// サーバーからデータ受け取る
	/// </summary>
	private void LoadSeverData(){

		LoadHistoryCommonService.LoadLoadHistoryCommonUser(m => {
            // Stops before any text changes if the reply is null or empty or has a null first
            // entry, so the texts stay hidden.
            if (m == null || m.list.Length == 0 || m.list[0] == null) return;
            if (Utility.Japanese)
            {
                // ユーザーの平均スコア設定
                loadHistoryCommonUserAvgScoreText.text = ("あなた  " + m.list[0].avgScore.Value);

                // ユーザーの成功率設定
                loadHistoryCommonUserFailureRateText.text = ("あなた  " + (100 - m.list[0].failureRate.Value) + " %");

                // Both callbacks write these shared headings with the same strings, so whichever
                // lands last leaves identical text.
                AvgScoreText.text = "平均スコア";
                FailureRateText.text = "成功率";
            }
            else
            {
                // ユーザーの平均スコア設定
                loadHistoryCommonUserAvgScoreText.text = ("Your  " + m.list[0].avgScore.Value);

                // ユーザーの成功率設定
                loadHistoryCommonUserFailureRateText.text = ("Your  " + (100 - m.list[0].failureRate.Value) + " %");

                AvgScoreText.text = "Average";
                FailureRateText.text = "Success Rate";
            }

			// These texts become visible only after they are filled.
			loadHistoryCommonUserAvgScoreText.gameObject.SetActive(true);
			loadHistoryCommonUserFailureRateText.gameObject.SetActive(true);

		});

		LoadHistoryCommonService.LoadLoadHistoryCommonAll(m => {
            if (m == null || m.list.Length == 0 || m.list[0] == null) return;
            if (Utility.Japanese)
            {
                // 全体の平均スコア設定
                loadHistoryCommonAllAvgScoreText.text = ("世界  " + m.list[0].avgScore.Value);

                // 全体の成功率設定
                loadHistoryCommonAllFailureRateText.text = ("世界  " + (100 - m.list[0].failureRate.Value) + " %");

                AvgScoreText.text = "平均スコア";
                FailureRateText.text = "成功率";
            }
            else
            {
                // 全体の平均スコア設定
                loadHistoryCommonAllAvgScoreText.text = ("World  " + m.list[0].avgScore.Value);

                // 全体の成功率設定
                loadHistoryCommonAllFailureRateText.text = ("World  " + (100 - m.list[0].failureRate.Value) + " %");

                AvgScoreText.text = "Average";
                FailureRateText.text = "Success Rate";
            }

			// Revealed only after a usable reply, the same as the player's texts.
			loadHistoryCommonAllAvgScoreText.gameObject.SetActive(true);
			loadHistoryCommonAllFailureRateText.gameObject.SetActive(true);
		});
	}
}
