/*
 * Float-valued twin of the rating reply: a list of Status rows plus two flags. Its constructors
 * only store values and compute nothing.
 */
namespace Cross {
	using UnityEngine;

	/// <summary>
	/// 投げた時の評価一連データテーブルクラス
	/// </summary>
	public class LoadCommonTable {
		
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
		
		public LoadCommonTable(){}
		
		/// <summary>
		/// Stores the given array as is; called with no arguments, list is an empty array rather
		/// than null.
		/// </summary>
		public LoadCommonTable(params Status[] status){
			this.list = status;
		}
		
		#endregion
		
		public class Status {
			
			/// <summary>
			/// エクセレント
			/// </summary>
			public float excellent;

			/// <summary>
			/// グレート
			/// </summary>
			public float great;

			/// <summary>
			/// グッド
			/// </summary>
			public float good;

			/// <summary>
			/// 通常
			/// </summary>
			public float shoot;

			/// <summary>
			/// ミス
			/// </summary>
			public float shootAll;
			
			#region コンストラクタ
			
			public Status(){}
			
			/// <summary>
			/// The int counts are widened to float on assignment.
			/// </summary>
			public Status(int excellent, int great, int good, int shoot, int shootAll){
				this.excellent = excellent;
				this.great = great;
				this.good = good;
				this.shoot = shoot;
				this.shootAll = shootAll;
			}
			
			#endregion
			
		}
	}
}
