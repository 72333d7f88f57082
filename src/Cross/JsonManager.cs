/*
 * Makes the request components of the web services. keyValues are name/value pairs sent as POST
 * form fields; a null value is left out. The environment variable GAME_SERVER (for example
 * http://127.0.0.1:8080), when set, replaces the scheme, host and port of every request URL, so
 * the game can be pointed at a server on this machine.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Cross {
	/// <summary>
	/// 通信コンポーネントの生成
	/// </summary>
	public class JsonManager : SingletonDontDestroy<JsonManager> {

		public const string ServerSetting = "GAME_SERVER";

		public static JsonOperation Create(string url, Action<JsonOperation> success, params object[] keyValues) {
			return Create(url, success, null, null, keyValues);
		}

		public static JsonOperation Create(string url, Action<JsonOperation> success, Action<JsonOperation> failure, Action<JsonOperation> @finally, params object[] keyValues) {
			var form = new Dictionary<string, string>();
			for (int i = 0; i + 1 < keyValues.Length; i += 2) {
				if (keyValues[i + 1] != null) {
					form[keyValues[i].ToString()] = keyValues[i + 1].ToString();
				}
			}
			var operation = Instance.gameObject.AddComponent<JsonOperation>();
			operation.Initialize(ServerUrl(url), form, success, failure, @finally);
			return operation;
		}

		/// <summary>
		/// 接続先の差し替え
		/// </summary>
		public static string ServerUrl(string url) {
			string server = Environment.GetEnvironmentVariable(ServerSetting);
			if (string.IsNullOrEmpty(server)) {
				return url;
			}
			var target = new Uri(url);
			return new Uri(new Uri(server), target.PathAndQuery).ToString();
		}
	}
}
