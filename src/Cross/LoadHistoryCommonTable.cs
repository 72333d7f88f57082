/*
 * Float-valued table form of the history stats: a list of rows holding average score and failure
 * rate, plus two flags.
 */
namespace Cross {
	using UnityEngine;
	
	/// <summary>
	/// 履歴の共通データテーブルクラス
	/// </summary>
	public class LoadHistoryCommonTable {
		
		/// <summary>
		/// 一覧
		/// </summary>
		public Status[] list = null;
		
		/// <summary>
		/// サーバー通信完了か
		/// </summary>
		public bool status = false;
		
		public bool eof = false;
		
		#region コンストラクタ
		
		public LoadHistoryCommonTable(){}
		
		/// <summary>
		/// Keeps the passed array; with no arguments, list becomes an empty array rather than null.
		/// </summary>
		public LoadHistoryCommonTable(params Status[] status){
			this.list = status;
		}
		
		#endregion
		
		public class Status {
			
			/// <summary>
			/// 平均スコア
			/// </summary>
			public float avgScore;
			
			/// <summary>
			/// 失敗率
			/// </summary>
			public float failureRate;

			#region コンストラクタ
			
			public Status(){}
			
			/// <summary>
			/// The int inputs are stored as floats.
			/// </summary>
			public Status(int avgScore, int failureRate){
				this.avgScore = avgScore;
				this.failureRate = failureRate;
				
			}
			
			#endregion
			
		}
	}
}
