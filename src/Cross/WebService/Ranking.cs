/*
 * Ranking reply. list holds one row per player with an id, a country code, a name, a nullable
 * score, daily and total counts, three int slots and an update time. The numeric fields are
 * nullable, so readers must check HasValue before .Value.
 */
namespace Cross.WebService {
	
	using System;

	/// <summary>
	/// ランキングデータ
	/// </summary>
	[Serializable]
	public class Ranking : UtilityJsonObject {

		/// <summary>
		/// リスト
		/// </summary>
		public Status[] list;

		public class Status {
			/// <summary>
			/// ユニークID
			/// </summary>
			public string generateId;

			/// <summary>
			/// 国
			/// </summary>
			public string countryCode;

			/// <summary>
			/// お名前
			/// </summary>
			public string userName;

			/// <summary>
			/// スコア
			/// </summary>
			public int? score;

			/// <summary>
			/// デイリーベストの数
			/// </summary>
			public int? daily;
			
			/// <summary>
			/// トータル
			/// </summary>
			public int? total;

			/// <summary>
			/// ボール種類
			/// </summary>
			public int? int01;

			/// <summary>
			/// TwitterId
			/// </summary>
			public int? int02;
			
			/// <summary>
			/// FacebookId
			/// </summary>
			public int? int03;

			/// <summary>
			/// 日時
			/// </summary>
			public DateTime updateDatetime;
		}
	}
}
