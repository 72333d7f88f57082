/*
 * One POST request. Start sends it once (Unity also calls Start as a message; the second call does
 * nothing). When the reply has arrived, Update, on the main thread, calls success (HTTP 200) or
 * failure (an error or a time-out), then finally, each only when not null, and removes the
 * component. GetJson parses the reply text with LitJson; a failed request has no reply and gives
 * null.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using LitJson;
using UnityEngine;

namespace Cross {
	/// <summary>
	/// 通信処理
	/// </summary>
	public class JsonOperation : MonoBehaviour {

		private static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

		private string url;
		private Dictionary<string, string> form;
		private Action<JsonOperation> success;
		private Action<JsonOperation> failure;
		private Action<JsonOperation> @finally;
		private Task<HttpResponseMessage> request;

		public string Text { get; private set; }
		public string Error { get; private set; }

		public void Initialize(string url, Dictionary<string, string> form, Action<JsonOperation> success, Action<JsonOperation> failure, Action<JsonOperation> @finally) {
			this.url = url;
			this.form = form;
			this.success = success;
			this.failure = failure;
			this.@finally = @finally;
		}

		public void Start() {
			if (request == null && url != null) {
				request = client.PostAsync(url, new FormUrlEncodedContent(form));
			}
		}

		void Update() {
			if (request == null || !request.IsCompleted) {
				return;
			}
			if (request.Status == TaskStatus.RanToCompletion && request.Result.IsSuccessStatusCode) {
				Text = request.Result.Content.ReadAsStringAsync().Result;
			} else {
				Error = request.Exception != null ? request.Exception.GetBaseException().Message : request.IsCanceled ? "Timeout" : request.Result.StatusCode.ToString();
			}
			request = null;
			url = null;
			if (Error == null) {
				if (success != null) success(this);
			} else {
				Debug.Log("JsonOperation: " + Error);
				if (failure != null) failure(this);
			}
			if (@finally != null) @finally(this);
			Destroy(this);
		}

		/// <summary>
		/// 受信したJSONを変換
		/// </summary>
		public T GetJson<T>() {
			return string.IsNullOrEmpty(Text) ? default(T) : JsonMapper.ToObject<T>(Text);
		}
	}
}
