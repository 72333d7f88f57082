/*
 * Static entry points that request rating data from the server. Every public overload ends in the
 * four-argument form, which builds a JsonManager request carrying generate_id and stageNum, starts
 * it and returns it. The typed-callback form wraps the caller's Action<LoadCommonData> in an
 * Action<JsonOperation> and passes it as the finally handler. The User and All families are built
 * the same way and send the same fields, the User one for the player's own data and the All one for
 * every player's.
 */
namespace Cross.WebService {
	using System;
	using UnityEngine;

	/// <summary>
	/// 共通データ取得処理
	/// </summary>
	public class LoadCommonService {

		#region 定数

		/// <summary>
		/// LoadCommonTableのアップデートをオンにするか
		/// </summary>
		private const bool UpdateLoadCommonTable = false;

		#endregion

		#region プロパティ

		/// <summary>
		/// 一覧クラス
		/// </summary>
		public static LoadCommonData LoadCommon {
			get;
			private set;
		}

		/// <summary>
		/// 一覧テーブルクラス
		/// </summary>
		public static LoadCommonTable LoadCommonTable {
			get;
			private set;
		}

		/// <summary>
		/// 接続完了したか
		/// </summary>
		public static bool IsConnect {
			get;
			set;
		}

		#endregion

		#region コンストラクタ

		public LoadCommonService(){
		}

		#endregion

		#region 一覧データ取得

		/// <summary>
		/// 一覧を読み込む
		/// </summary>
		public static JsonOperation LoadLoadCommonUser()
		{
			// The cast picks the typed-callback overload; with no callback the request still runs
			// and its result is dropped.
			return LoadLoadCommonUser ((Action<LoadCommonData>)null);
		}

		/// <summary>
		/// 一覧を読み込む
		/// </summary>
		/// <param name="result">取得後行う処理</param>
		public static JsonOperation LoadLoadCommonUser(Action<LoadCommonData> result)
		{
			// Turns the finished operation into LoadCommonData; a null operation gives null, so
			// the caller's callback must accept null.
			var method = new Action<JsonOperation> (jo => {
				var data = jo != null ? jo.GetJson<LoadCommonData>() : null;//データを取得

				if (result != null) result(data);//コールバック
			});

			// Success and failure stay null, so the wrapper in the finally slot is the only hook
			// that reaches the caller.
			return LoadLoadCommonUser(null, null, method);
		}

		/// <summary>
		/// 一覧を読み込む
		/// </summary>
		/// <param name="success">成功時に行う処理</param>
		/// <param name="failure">失敗時に行う処理</param>
		/// <param name="finally">必ず行う処理</param>
		public static JsonOperation LoadLoadCommonUser(Action<JsonOperation> success, Action<JsonOperation> failure, Action<JsonOperation> @finally)
		{
			// Passing null as the params array leaves id null, so no ids string is built.
			return LoadLoadCommonUser(success, failure, @finally, null);
		}
		
		/// <summary>
		/// 一覧を読み込む
		/// </summary>
		/// <param name="success">成功時に行う処理</param>
		/// <param name="failure">失敗時に行う処理</param>
		/// <param name="finally">必ず行う処理</param>
		/// <param name="id">値のリスト</param>
		public static JsonOperation LoadLoadCommonUser(Action<JsonOperation> success, Action<JsonOperation> failure, Action<JsonOperation> @finally, params int[] id)
		{

			var ids = string.Empty;

			// Joins the ids with underscores: {3, 7, 9} gives "3", then "3_7", then "3_7_9".
			if(id != null && id.Length > 0){//値が存在する場合
				for(int i = 0, max = id.Length; i < max; i ++){
					if(string.IsNullOrEmpty(ids)){
						ids += id[i];
					}else{
						ids += ("_"+id[i]);
					}
				}
			}

			//テーブルを開くためのコンポーネント生成
			var componemt = JsonManager.Create("http://app5.game.example:8080/SlideChickenWeb/rest/loadCommonData/loadHistoryCommonData", success, failure, @finally,
			                                   "generate_id", Utility.GenerateId,
			                                   "stageNum", BasketManager.StageNumber
			                                   
			                                   );

			// The request begins only once Start is called; the returned component lets the caller
			// keep hold of it.
			componemt.Start();//起動

			return componemt;
		}
		#endregion
		#region 一覧データ取得

		/// <summary>
		/// 一覧を読み込む
		/// </summary>
		public static JsonOperation LoadLoadCommonAll()
		{
			return LoadLoadCommonAll ((Action<LoadCommonData>)null);
		}
		
		/// <summary>
		/// 一覧を読み込む
		/// </summary>
		/// <param name="result">取得後行う処理</param>
		public static JsonOperation LoadLoadCommonAll(Action<LoadCommonData> result)
		{
			// As in the user wrapper, a null operation becomes a null result for the caller.
			var method = new Action<JsonOperation> (jo => {
				var data = jo != null ? jo.GetJson<LoadCommonData>() : null;//データを取得
				

				if (result != null) result(data);//コールバック
			});
			
			return LoadLoadCommonAll(null, null, method);
		}
		
		/// <summary>
		/// 一覧を読み込む
		/// </summary>
		/// <param name="success">成功時に行う処理</param>
		/// <param name="failure">失敗時に行う処理</param>
		/// <param name="finally">必ず行う処理</param>
		public static JsonOperation LoadLoadCommonAll(Action<JsonOperation> success, Action<JsonOperation> failure, Action<JsonOperation> @finally)
		{
			return LoadLoadCommonAll(success, failure, @finally, null);
		}
		
		/// <summary>
		/// 一覧を読み込む
		/// </summary>
		/// <param name="success">成功時に行う処理</param>
		/// <param name="failure">失敗時に行う処理</param>
		/// <param name="finally">必ず行う処理</param>
		/// <param name="id">値のリスト</param>
		public static JsonOperation LoadLoadCommonAll(Action<JsonOperation> success, Action<JsonOperation> failure, Action<JsonOperation> @finally, params int[] id)
		{
			
			var ids = string.Empty;
			
			// Builds the same underscore-joined string as the user loader; an empty or null id
			// array leaves it empty.
			if(id != null && id.Length > 0){//値が存在する場合
				for(int i = 0, max = id.Length; i < max; i ++){
					if(string.IsNullOrEmpty(ids)){
						ids += id[i];
					}else{
						ids += ("_"+id[i]);
					}
				}
			}
			
			//テーブルを開くためのコンポーネント生成
			var componemt = JsonManager.Create("http://app5.game.example:8080/SlideChickenWeb/rest/loadCommonData/loadHistoryCommonAllData", success, failure, @finally,
			                                   "generate_id", Utility.GenerateId,
			                                   "stageNum", BasketManager.StageNumber

			                                   );
			
			// Sends generate_id and stageNum just as the user request does, then starts it.
			componemt.Start();//起動
			
			return componemt;
		}
		#endregion
	}
}
