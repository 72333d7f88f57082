/*
 * Wraps the ranking web endpoints as static calls that build a JsonOperation through
 * JsonManager.Create, start it and hand it back to the caller. JsonManager.Create takes
 * alternating key and value arguments. Update calls first check that a generated id exists; if it
 * does not, they report failure and finally with null instead of sending. Load calls join optional
 * ids into one underscore-separated id parameter, and their Action<Ranking> overloads turn the raw
 * operation into a parsed Ranking. Callers get results only through the success, failure and
 * finally callbacks they pass.
 */
using UnityEngine;
using System;
using Cross;

namespace Cross.WebService {
	public class RankingService {
	
		public static Ranking       Ranking       { get; private set; }
		public static RankingTable  RankingTable  { get; private set; }
		public static bool          IsConnect     { get; set; }

		private const bool UpdateRankingTable = false;

		/// <summary>
		/// Sends a score for the device's own generated id, through the same guard as the
		/// explicit-id overload.
		/// </summary>
		public static JsonOperation UpdateScore(int value, Action<JsonOperation> success, Action<JsonOperation> failure, Action<JsonOperation> @finally) {
			return UpdateScore(Utility.GenerateId, value, success, failure, @finally);
		}
		
		public static JsonOperation UpdateScore(string generateId, int value, Action<JsonOperation> success, Action<JsonOperation> failure, Action<JsonOperation> @finally) {
			return UpdateInt(1, generateId, value, success, failure, @finally);
		}

		/// <summary>
		/// Maps a numeric slot to its endpoint and post key. Only 1 is mapped, to the score update;
		/// any other index returns null without sending or calling a callback.
		/// </summary>
		public static JsonOperation UpdateInt(int index, string generateId, int value, Action<JsonOperation> success, Action<JsonOperation> failure, Action<JsonOperation> @finally) {
			switch(index) {
			case 1:
				return UpdateInt("http://ranking.example:8080/SlideChickenWeb/rest/ranking/updateScore", "score", generateId, value, success, failure, @finally);
			}
			return null;
		}

		/// <summary>
		/// With a null or empty generateId no request is made: failure then finally run with null,
		/// and null is returned. Otherwise the id and the value go out, the value as its decimal
		/// string under the post key; for example, value 250 with post "score" sends "250" under
		/// "score".
		/// </summary>
		public static JsonOperation UpdateInt(string url, string post, string generateId, int value, Action<JsonOperation> success, Action<JsonOperation> failure, Action<JsonOperation> @finally) {
			JsonOperation jo = null;
			if(string.IsNullOrEmpty(generateId)) {
				if(failure != null) {
					failure(null);
				}
				if(@finally != null) {
					@finally(null);
				}
			} else {
				jo = JsonManager.Create(url, success, failure, @finally, "generateId", generateId, post, value.ToString());
				jo.Start();
			}
			return jo;
		}
		
		/// <summary>
		/// Same guard as UpdateInt, but on the device's generated id; the total is sent as a string
		/// under "total".
		/// </summary>
		public static JsonOperation UpdateTotal(int total, Action<JsonOperation> success, Action<JsonOperation> failure, Action<JsonOperation> @finally) {
			JsonOperation jo = null;
			if(string.IsNullOrEmpty(Utility.GenerateId)) {
				if(failure != null) {
					failure(null);
				}
				if(@finally != null) {
					@finally(null);
				}
			} else {
				jo = JsonManager.Create("http://ranking.example:8080/SlideChickenWeb/rest/ranking/updateTotal", success, failure, @finally,
				                        "generateId", Utility.GenerateId,
				                        "total", total.ToString());
				jo.Start();
			}

			return jo;
		}

		//ランキング情報を更新する
		public static JsonOperation InsertRanking(string userName, 
		                                          int? score, 
		                                          int? daily, 
		                                          int? count, 
		                                          int? int01, 
		                                          int? int02, 
		                                          int? int03, 
		                                          Action<JsonOperation> success, 
		                                          Action<JsonOperation> failure, 
		                                          Action<JsonOperation> @finally) {
			// Unlike the update calls, this sends without checking the generated id, uses
			// snake_case keys and passes the nullable counters as they are. Count goes out under
			// the key "total", and order is fixed at 1.
			JsonOperation jo = JsonManager.Create ("http://ranking.example:8080/SlideChickenWeb/rest/ranking/replaceRanking", success, failure, @finally,
			                                      "generate_id", Utility.GenerateId,
			                                      "country_code", Utility.CountryCode,
			                                      "user_name", userName,
			                                      "score", score,
			                                      "daily", daily,
			                                      "total", count,
			                                      "int01", int01,
			                                      "int02", int02,
			                                      "int03", int03,
			                                      "app_ver", Utility.VersionCode,
			                                      "model", Utility.DeviceModel,
			                                      "order", 1);
			jo.Start ();
			return jo;
		}

		public static JsonOperation InsertRankingDebug(string generateId,
		                                          string userName, 
		                                          int? score, 
		                                          int? daily,
		                                          int? count,
		                                          int? int01, 
		                                          int? int02, 
		                                          int? int03, 
		                                          Action<JsonOperation> success, 
		                                          Action<JsonOperation> failure, 
		                                          Action<JsonOperation> @finally) {
			// Same request as InsertRanking, except the caller supplies the generated id instead
			// of the device's own.
			JsonOperation jo = JsonManager.Create ("http://ranking.example:8080/SlideChickenWeb/rest/ranking/replaceRanking", success, failure, @finally,
			                                      "generate_id", generateId,
			                                      "country_code", Utility.CountryCode,
			                                      "user_name", userName,
			                                      "score", score,
			                                      "daily", daily,
			                                      "total", count,
			                                      "int01", int01,
			                                      "int02", int02,
			                                      "int03", int03,
			                                      "app_ver", Utility.VersionCode,
			                                      "model", Utility.DeviceModel,
			                                      "order", 1);
			jo.Start ();
			return jo;
		}
		//ランキングネームを更新する
		public static JsonOperation UpdateName(string name, Action<JsonOperation> success, Action<JsonOperation> failure, Action<JsonOperation> @finally) {
			// Guarded on the device's generated id like UpdateTotal; the new name goes out under
			// "userName".
			JsonOperation jo = null;
			if(string.IsNullOrEmpty(Utility.GenerateId)) {
				if(failure != null) {
					failure(null);
				}
				if(@finally != null) {
					@finally(null);
				}
			} else {
				jo = JsonManager.Create("http://ranking.example:8080/SlideChickenWeb/rest/ranking/updateRankingName", success, failure, @finally,
				                                      "generateId", Utility.GenerateId,
				                                      "userName", name);
				jo.Start();
			}
		
			return jo;
		}

		public static JsonOperation LoadRankingScore() {
			// Fires the score request with no result handler.
			return LoadRankingScore(null);
		}
		
		/// <summary>
		/// Turns the raw operation into a parsed Ranking. The lambda is passed as the finally
		/// callback, with success and failure null, and a null operation gives the caller null.
		/// </summary>
		public static JsonOperation LoadRankingScore(Action<Ranking> result) {
			Action<JsonOperation> r = (JsonOperation jo)=> {
				Ranking m = (jo == null ? null : jo.GetJson<Ranking>());
				if(result != null) {
					result(m);
				}
			};
			return LoadRankingScore(null, null, r);
		}

		public static JsonOperation LoadRankingScore(Action<JsonOperation> success, Action<JsonOperation> failure, Action<JsonOperation> @finally) {
			// The literal null binds to the params array itself, so id arrives as null and the id
			// parameter is sent as an empty string.
			return LoadRankingScore(success, failure, @finally, null);
		}

		//ランキング情報を取得する
		public static JsonOperation LoadRankingScore(Action<JsonOperation> success, Action<JsonOperation> failure, Action<JsonOperation> @finally, params int[] id) {
			// Joins ids with underscores: ids 3, 7 and 12 give "3_7_12", and a null or empty array
			// leaves the string empty. The emptiness check only singles out the first element,
			// since any int prints at least one character.
			string idStr = string.Empty;
			if(id != null && id.Length > 0) {
				for(int i = 0; i < id.Length; i++) {
					if(string.IsNullOrEmpty(idStr)) {
						idStr += id[i];
					}
					else {
						idStr += "_" + id[i];
					}
				}
			}
			JsonOperation jo = JsonManager.Create("http://ranking.example:8080/SlideChickenWeb/rest/ranking/loadRankingHigh", success, failure, @finally, "id", idStr);
			jo.Start();
			return jo;
		}

		public static JsonOperation LoadRankingTotal() {
			return LoadRankingTotal(null);
		}
		
		/// <summary>
		/// Same lambda pattern as LoadRankingScore, for the total ranking.
		/// </summary>
		public static JsonOperation LoadRankingTotal(Action<Ranking> result) {
			Action<JsonOperation> r = (JsonOperation jo)=> {
				Ranking m = (jo == null ? null : jo.GetJson<Ranking>());
				if(result != null) {
					result(m);
				}
			};
			return LoadRankingTotal(null, null, r);
		}
		
		public static JsonOperation LoadRankingTotal(Action<JsonOperation> success, Action<JsonOperation> failure, Action<JsonOperation> @finally) {
			return LoadRankingTotal(success, failure, @finally, null);
		}
		
		//ランキング情報を取得する
		public static JsonOperation LoadRankingTotal(Action<JsonOperation> success, Action<JsonOperation> failure, Action<JsonOperation> @finally, params int[] id) {
			// Same id joining as LoadRankingScore; only the endpoint differs.
			string idStr = string.Empty;
			if(id != null && id.Length > 0) {
				for(int i = 0; i < id.Length; i++) {
					if(string.IsNullOrEmpty(idStr)) {
						idStr += id[i];
					}
					else {
						idStr += "_" + id[i];
					}
				}
			}
			JsonOperation jo = JsonManager.Create("http://ranking.example:8080/SlideChickenWeb/rest/ranking/loadRankingTotal", success, failure, @finally, "id", idStr);
			jo.Start();
			return jo;
		}

		public static JsonOperation LoadRankingInt01() {
			return LoadRankingInt01(null);
		}
		
		public static JsonOperation LoadRankingInt01(Action<Ranking> result) {
			Action<JsonOperation> r = (JsonOperation jo)=> {
				Ranking m = (jo == null ? null : jo.GetJson<Ranking>());
				if(result != null) {
					result(m);
				}
			};
			return LoadRankingInt01(null, null, r);
		}
		
		public static JsonOperation LoadRankingInt01(Action<JsonOperation> success, Action<JsonOperation> failure, Action<JsonOperation> @finally) {
			return LoadRankingInt01(success, failure, @finally, null);
		}
		
		//ランキング情報を取得する
		public static JsonOperation LoadRankingInt01(Action<JsonOperation> success, Action<JsonOperation> failure, Action<JsonOperation> @finally, params int[] id) {
			// Same id joining and request shape as above, against the int01 ranking endpoint.
			string idStr = string.Empty;
			if(id != null && id.Length > 0) {
				for(int i = 0; i < id.Length; i++) {
					if(string.IsNullOrEmpty(idStr)) {
						idStr += id[i];
					}
					else {
						idStr += "_" + id[i];
					}
				}
			}
			JsonOperation jo = JsonManager.Create("http://ranking.example:8080/SlideChickenWeb/rest/ranking/loadRankingInt01", success, failure, @finally, "id", idStr);
			jo.Start();
			return jo;
		}

		public static JsonOperation LoadRankingInt02() {
			return LoadRankingInt02(null);
		}
		
		public static JsonOperation LoadRankingInt02(Action<Ranking> result) {
			Action<JsonOperation> r = (JsonOperation jo)=> {
				Ranking m = (jo == null ? null : jo.GetJson<Ranking>());
				if(result != null) {
					result(m);
				}
			};
			return LoadRankingInt02(null, null, r);
		}
		
		public static JsonOperation LoadRankingInt02(Action<JsonOperation> success, Action<JsonOperation> failure, Action<JsonOperation> @finally) {
			return LoadRankingInt02(success, failure, @finally, null);
		}
		
		//ランキング情報を取得する
		public static JsonOperation LoadRankingInt02(Action<JsonOperation> success, Action<JsonOperation> failure, Action<JsonOperation> @finally, params int[] id) {
			// Same id joining and request shape as above, against the int02 ranking endpoint.
			string idStr = string.Empty;
			if(id != null && id.Length > 0) {
				for(int i = 0; i < id.Length; i++) {
					if(string.IsNullOrEmpty(idStr)) {
						idStr += id[i];
					}
					else {
						idStr += "_" + id[i];
					}
				}
			}
			JsonOperation jo = JsonManager.Create("http://ranking.example:8080/SlideChickenWeb/rest/ranking/loadRankingInt02", success, failure, @finally, "id", idStr);
			jo.Start();
			return jo;
		}
	}
}
