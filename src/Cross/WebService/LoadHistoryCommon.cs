/*
 * Reply shape for history stats. Each list entry has a nullable average score and failure rate,
 * and the screen shows 100 minus failureRate as the success rate.
 */
namespace Cross.WebService {
	
	using System;

	/// <summary>
	/// 履歴の共通データ
	/// </summary>
	[Serializable]
	public class LoadHistoryCommon : UtilityJsonObject {

		/// <summary>
		/// リスト
		/// </summary>
		public Status[] list;

		public class Status {
			/// <summary>
			/// 平均スコア
			/// </summary>
			public int? avgScore;
			
			/// <summary>
			/// 失敗率
			/// </summary>
			public int? failureRate;
		}
	}
}
