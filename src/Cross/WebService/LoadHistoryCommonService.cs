/*
 * Static loaders for history stats. Every public overload ends in the four-argument form, which
 * builds a JsonManager request with generate_id and stageNum, starts it and returns it. The
 * typed-callback overloads wrap the caller's Action<LoadHistoryCommon> and pass it as the finally
 * handler, so the caller receives the parsed reply or null. The User family calls the player
 * endpoint and the All family calls the all-players endpoint.
 */
namespace Cross.WebService {
	using System;
	using UnityEngine;
	using LitJson;

	/// <summary>
	/// 受け取るデータ
	/// </summary>
	public class LoadHistoryCommonService {
		
		#region 定数
		
		/// <summary>
		/// LoadHistoryCommonTableのアップデートをオンにするか
		/// </summary>
		private const bool UpdateLoadHistoryCommonTable = false;
		
		#endregion
		
		#region プロパティ
		
		/// <summary>
		/// 一覧クラス
		/// </summary>
		public static LoadHistoryCommon LoadHistoryCommon {
			get;
			private set;
		}
		
		/// <summary>
		/// 一覧テーブルクラス
		/// </summary>
		public static LoadHistoryCommonTable LoadHistoryCommonTable {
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
		
		public LoadHistoryCommonService(){
		}
		
		#endregion
		
		#region 一覧データ取得
		
		/// <summary>
		/// 一覧を読み込む
		/// </summary>
		public static JsonOperation LoadLoadHistoryCommonUser()
		{
			// The cast selects the typed-callback overload; with a null callback the request still
			// runs and its reply is dropped.
			return LoadLoadHistoryCommonUser ((Action<LoadHistoryCommon>)null);
			
		}
		
		/// <summary>
		/// 一覧を読み込む
		/// </summary>
		/// <param name="result">取得後行う処理</param>
		public static JsonOperation LoadLoadHistoryCommonUser(Action<LoadHistoryCommon> result)
		{
			// A null operation yields null data, so the caller's callback must handle null before
			// it reads list.
			var method = new Action<JsonOperation> (jo => {
				var data = jo != null ? jo.GetJson<LoadHistoryCommon>() : null;//データを取得
				if (result != null) result(data);//コールバック
			});
			
			// Success and failure are left null; only the finally slot carries the wrapper.
			return LoadLoadHistoryCommonUser(null, null, method);
		}
		
		/// <summary>
		/// 一覧を読み込む
		/// </summary>
		/// <param name="success">成功時に行う処理</param>
		/// <param name="failure">失敗時に行う処理</param>
		/// <param name="finally">必ず行う処理</param>
		public static JsonOperation LoadLoadHistoryCommonUser(Action<JsonOperation> success, Action<JsonOperation> failure, Action<JsonOperation> @finally)
		{
			// A null params array reaches the last overload, so id is null and ids stays empty.
			return LoadLoadHistoryCommonUser(success, failure, @finally, null);
		}
		
		/// <summary>
		/// 一覧を読み込む
		/// </summary>
		/// <param name="success">成功時に行う処理</param>
		/// <param name="failure">失敗時に行う処理</param>
		/// <param name="finally">必ず行う処理</param>
		/// <param name="id">値のリスト</param>
		public static JsonOperation LoadLoadHistoryCommonUser(Action<JsonOperation> success, Action<JsonOperation> failure, Action<JsonOperation> @finally, params int[] id)
		{
			var ids = string.Empty;
			
			// For id {4, 5} the loop yields "4" and then "4_5"; a single id gives no underscore.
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
			var componemt = JsonManager.Create("http://app5.game.example:8080/SlideChickenWeb/rest/loadHistoryCommon/loadHistoryCommonUserData", success, failure, @finally,
			                                   "generate_id", Utility.GenerateId,
			                                   "stageNum", BasketManager.StageNumber
			                                   );
			
			// Nothing is sent until Start runs; the component is returned so callers can keep the
			// operation.
			componemt.Start();//起動
			
			return componemt;
		}
		#endregion
		#region 一覧データ取得
		
		/// <summary>
		/// 一覧を読み込む
		/// </summary>
		public static JsonOperation LoadLoadHistoryCommonAll()
		{
			// A null callback still sends the all-players request.
			return LoadLoadHistoryCommonAll ((Action<LoadHistoryCommon>)null);
		}
		
		/// <summary>
		/// 一覧を読み込む
		/// </summary>
		/// <param name="result">取得後行う処理</param>
		public static JsonOperation LoadLoadHistoryCommonAll(Action<LoadHistoryCommon> result)
		{
			// Parses into the same LoadHistoryCommon shape as the player reply, or gives null when
			// the operation is null.
			var method = new Action<JsonOperation> (jo => {
				var data = jo != null ? jo.GetJson<LoadHistoryCommon>() : null;//データを取得
				
				if (result != null) result(data);//コールバック
			});
			
			return LoadLoadHistoryCommonAll(null, null, method);
		}
		
		/// <summary>
		/// 一覧を読み込む
		/// </summary>
		/// <param name="success">成功時に行う処理</param>
		/// <param name="failure">失敗時に行う処理</param>
		/// <param name="finally">必ず行う処理</param>
		public static JsonOperation LoadLoadHistoryCommonAll(Action<JsonOperation> success, Action<JsonOperation> failure, Action<JsonOperation> @finally)
		{
			// Forwards with a null id array, exactly as the player form does.
			return LoadLoadHistoryCommonAll(success, failure, @finally, null);
		}
		
		/// <summary>
		/// 一覧を読み込む
		/// </summary>
		/// <param name="success">成功時に行う処理</param>
		/// <param name="failure">失敗時に行う処理</param>
		/// <param name="finally">必ず行う処理</param>
		/// <param name="id">値のリスト</param>
		public static JsonOperation LoadLoadHistoryCommonAll(Action<JsonOperation> success, Action<JsonOperation> failure, Action<JsonOperation> @finally, params int[] id)
		{
			
			var ids = string.Empty;
			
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
			var componemt = JsonManager.Create("http://app5.game.example:8080/SlideChickenWeb/rest/loadHistoryCommon/loadHistoryCommonAllData", success, failure, @finally,
			                                   "generate_id", Utility.GenerateId,
			                                   "stageNum", BasketManager.StageNumber
			                                   );
			
			// Starts the all-players request, which differs from the player request only in its
			// endpoint.
			componemt.Start();//起動
			
			return componemt;
		}
		#endregion
	}
}
