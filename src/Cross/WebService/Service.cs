/*
 * History records and the ranking's int slots. InsertCommonHistory posts kind, generate_id, str01,
 * str02 and value i as int01, int02, ... (two digits; null values are left out).
 */
using System;
using System.Collections.Generic;

namespace Cross.WebService {
	/// <summary>
	/// 汎用履歴の送信
	/// </summary>
	public class Service {

		public static JsonOperation InsertCommonHistory(int kind, string generateId, string str01, string str02, params int?[] values) {
			var keyValues = new List<object> { "kind", kind, "generate_id", generateId, "str01", str01, "str02", str02 };
			for (int i = 0; i < values.Length; i++) {
				keyValues.Add("int" + (i + 1).ToString("00"));
				keyValues.Add(values[i]);
			}
			JsonOperation jo = JsonManager.Create("http://app5.game.example:8080/SlideChickenWeb/rest/commonHistory/insertCommonHistory", null, null, null, keyValues.ToArray());
			jo.Start();
			return jo;
		}

		public static JsonOperation UpdateInt01(int value) {
			return RankingService.UpdateInt("http://ranking.example:8080/SlideChickenWeb/rest/ranking/updateInt01", "int01", Utility.GenerateId, value, null, null, null);
		}

		public static JsonOperation UpdateInt02(int value) {
			return RankingService.UpdateInt("http://ranking.example:8080/SlideChickenWeb/rest/ranking/updateInt02", "int02", Utility.GenerateId, value, null, null, null);
		}
	}
}

/// <summary>
/// 履歴の種類
/// </summary>
public class InsertCommonHistory {
	public enum GameKind {
		StageMode = 1,
		ScoreMode = 5,
		CarSelect = 7,
	}
}
