/*
 * Holds one rating reply. list carries per-entry counts for excellent, great, good, shoot and
 * shootAll, and LoadCommonManager reads only the first entry.
 */
namespace Cross.WebService {

	using System;

	/// <summary>
	/// 投げた時の評価一連データ
	/// </summary>
	[Serializable]
	public class LoadCommonData : UtilityJsonObject {

		/// <summary>
		/// 評価一覧
		/// </summary>
		public Status[] list;

		/// <summary>
		/// Counts are nullable ints, so .Value throws when one of them is null.
		/// </summary>
		public class Status {

			/// <summary>
			/// エクセレント
			/// </summary>
			public int? excellent;

			/// <summary>
			/// グレート
			/// </summary>
			public int? great;

			/// <summary>
			/// グッド
			/// </summary>
			public int? good;

			/// <summary>
			/// 通常
			/// </summary>
			public int? shoot;

			/// <summary>
			/// ミス
			/// </summary>
			public int? shootAll;
		}
	}
}
