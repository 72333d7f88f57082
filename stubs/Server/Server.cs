/*
 * Stand-in for the game's server (the ranking, history and install hosts the game writes, which
 * cannot be had here). Not the real server: a small HttpListener on 127.0.0.1 that keeps what it is
 * sent in memory and answers from that. Form-encoded POSTs in, JSON out, in the shapes the game
 * parses ({"list":[...]} with the field names of Ranking, LoadCommonData and LoadHistoryCommon).
 * Paths are matched by their last two segments, as the game writes them. The game reaches it
 * through its GAME_SERVER setting.
 *   dotnet run --project stubs/Server [port]      (port 8080 by default)
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Web;

namespace GameServer {
	/// <summary>
	/// ゲームサーバーの代わり
	/// </summary>
	public class Server : IDisposable {

		/// <summary>
		/// One ranking row, one per player (generate_id).
		/// </summary>
		public class RankingRow {
			public string generateId, countryCode, userName;
			public int? score, daily, total, int01, int02, int03;
			public DateTime updateDatetime;
		}

		public readonly List<RankingRow> Ranking = new List<RankingRow>();
		// every field of each insertCommonHistory / insert_install_info as sent
		public readonly List<Dictionary<string, string>> History = new List<Dictionary<string, string>>();
		public readonly List<Dictionary<string, string>> Installs = new List<Dictionary<string, string>>();

		readonly HttpListener listener = new HttpListener();
		readonly Thread thread;
		public int Port { get; private set; }
		public string Url { get { return "http://127.0.0.1:" + Port; } }

		/// <summary>
		/// Starts serving on the port; 0 takes a free one.
		/// </summary>
		public Server(int port) {
			if (port == 0) {
				var probe = new TcpListener(IPAddress.Loopback, 0);
				probe.Start();
				port = ((IPEndPoint)probe.LocalEndpoint).Port;
				probe.Stop();
			}
			Port = port;
			listener.Prefixes.Add(Url + "/");
			listener.Start();
			thread = new Thread(Serve) { IsBackground = true };
			thread.Start();
		}

		public void Dispose() {
			listener.Close();
			thread.Join();
		}

		void Serve() {
			while (true) {
				HttpListenerContext context;
				try {
					context = listener.GetContext();
				} catch (Exception) {
					return;
				}
				string json;
				lock (this) {
					json = Answer(context.Request);
				}
				context.Response.StatusCode = json == null ? 404 : 200;
				context.Response.ContentType = "application/json";
				byte[] body = Encoding.UTF8.GetBytes(json ?? "{}");
				context.Response.OutputStream.Write(body, 0, body.Length);
				context.Response.Close();
			}
		}

		/// <summary>
		/// The reply to one request, or null for an unknown path.
		/// </summary>
		string Answer(HttpListenerRequest request) {
			string text = new StreamReader(request.InputStream, Encoding.UTF8).ReadToEnd();
			NameValueCollection form = HttpUtility.ParseQueryString(text);
			string[] segments = request.Url.AbsolutePath.Trim('/').Split('/');
			string path = string.Join("/", segments.Skip(Math.Max(0, segments.Length - 2)));
			string id = form["generateId"];
			RankingRow row = Ranking.FirstOrDefault(r => r.generateId == id);
			switch (path) {
			case "ranking/replaceRanking":
				row = Ranking.FirstOrDefault(r => r.generateId == form["generate_id"]);
				if (row == null) {
					row = new RankingRow { generateId = form["generate_id"] };
					Ranking.Add(row);
				}
				row.countryCode = form["country_code"];
				row.userName = form["user_name"];
				row.score = Int(form["score"]);
				row.daily = Int(form["daily"]);
				row.total = Int(form["total"]);
				row.int01 = Int(form["int01"]);
				row.int02 = Int(form["int02"]);
				row.int03 = Int(form["int03"]);
				break;
			case "ranking/updateScore":
				if (row != null) row.score = Int(form["score"]);
				break;
			case "ranking/updateTotal":
				if (row != null) row.total = Int(form["total"]);
				break;
			case "ranking/updateInt01":
				if (row != null) row.int01 = Int(form["int01"]);
				break;
			case "ranking/updateInt02":
				if (row != null) row.int02 = Int(form["int02"]);
				break;
			case "ranking/updateRankingName":
				if (row != null) row.userName = form["userName"];
				break;
			case "ranking/loadRankingHigh":
				return List(Ranking.OrderByDescending(r => r.score));
			case "ranking/loadRankingTotal":
				return List(Ranking.OrderByDescending(r => r.total));
			case "ranking/loadRankingInt01":
				return List(Ranking.OrderByDescending(r => r.int01));
			case "ranking/loadRankingInt02":
				return List(Ranking.OrderByDescending(r => r.int02));
			case "commonHistory/insertCommonHistory":
				History.Add(Fields(form));
				return Success();
			case "user/insert_install_info":
				Installs.Add(Fields(form));
				return Success();
			case "loadCommonData/loadHistoryCommonData":
			case "loadCommonData/loadHistoryCommonAllData":
				var rows = Plays(form, !path.EndsWith("AllData"));
				return List(rows.Count == 0 ? new object[0] : new object[] { new {
					excellent = rows.Sum(h => Int(h, "int26")),
					great = rows.Sum(h => Int(h, "int27")),
					good = rows.Sum(h => Int(h, "int28")),
					shoot = rows.Sum(h => Int(h, "int10")),
					shootAll = rows.Sum(h => Int(h, "int11")) } });
			case "loadHistoryCommon/loadHistoryCommonUserData":
			case "loadHistoryCommon/loadHistoryCommonAllData":
				var plays = Plays(form, path.EndsWith("UserData"));
				return List(plays.Count == 0 ? new object[0] : new object[] { new {
					avgScore = plays.Sum(h => Int(h, "int03")) / plays.Count,
					failureRate = plays.Count(h => Int(h, "int04") == 1) * 100 / plays.Count } });
			default:
				return null;
			}
			if (row != null) row.updateDatetime = DateTime.Now;
			return Success();
		}

		/// <summary>
		/// Kind-1 (stage play) history rows of the asked stage, the player's own or everyone's.
		/// </summary>
		List<Dictionary<string, string>> Plays(NameValueCollection form, bool own) {
			return History.Where(h => Text(h, "kind") == "1" && Text(h, "int01") == form["stageNum"]
				&& (!own || Text(h, "generate_id") == form["generate_id"])).ToList();
		}

		static Dictionary<string, string> Fields(NameValueCollection form) {
			return form.AllKeys.Where(k => k != null).ToDictionary(k => k, k => form[k]);
		}

		static string Text(Dictionary<string, string> row, string key) {
			string value;
			return row.TryGetValue(key, out value) ? value : null;
		}

		static int Int(Dictionary<string, string> row, string key) {
			return Int(Text(row, key)) ?? 0;
		}

		static int? Int(string value) {
			int i;
			return int.TryParse(value, out i) ? i : (int?)null;
		}

		static string Success() {
			return "{\"result\":\"success\"}";
		}

		static string List(IEnumerable<object> list) {
			return JsonSerializer.Serialize(new { list }, new JsonSerializerOptions { IncludeFields = true });
		}

		public static void Main(string[] args) {
			using (var server = new Server(args.Length > 0 ? int.Parse(args[0]) : 8080)) {
				Console.WriteLine("Game server stand-in on " + server.Url + " (Ctrl+C stops it)");
				var stop = new ManualResetEvent(false);
				Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
				stop.WaitOne();
			}
		}
	}
}
