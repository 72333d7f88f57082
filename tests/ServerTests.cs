// Ranking, rating stats, install report and the history, against the game server
// stand-in (stubs/Server) started on a free port and reached through GAME_SERVER.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using Cross;
using Cross.WebService;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ServerTests : SceneTest
{
	/// <summary>
	/// Server taken from SceneTest; the tests read what it recorded (Ranking, Installs, History)
	/// and ServerDown disposes it to make every request fail.
	/// </summary>
	GameServer.Server server;

	public ServerTests() { server = Server; }

	[Fact]
	public void RankingListsEveryPlayerWithRankAndNameSetRenamesOnTheServer()
	{
		// Scores 900, 700, 500 and 300 give the order 1st to 4th; the row with an empty name must
		// be shown as "NO NAME", and only the fourth row is inserted under the device's own id.
		RankingService.InsertRankingDebug("p1", "Aki", 900, 1, 10, 1, 0, 0, null, null, null);
		RankingService.InsertRankingDebug("p2", "", 700, 1, 10, 2, 0, 0, null, null, null);
		RankingService.InsertRankingDebug("p3", "Bo", 500, 1, 10, 1, 0, 0, null, null, null);
		RankingService.InsertRanking("Me", 300, 2, 20, 3, 0, 0, null, null, null);
		Settle();

		var ranking = Make<RankingManager>();
		Settle();
		var rows = Get<List<RankingItem>>(ranking, "rankingItemList");
		Assert.Equal(new[] { "1st", "2nd", "3rd", "4th" }, rows.Select(r => Text(r, "numberText")));
		Assert.Equal(new[] { "Aki", "NO NAME", "Bo", "Me" }, rows.Select(r => Text(r, "nameText")));
		Assert.Equal(new[] { "900", "700", "500", "300" }, rows.Select(r => Text(r, "scoreText")));
		Assert.Equal(Utility.CountryCode, Text(rows[3], "countryText"));
		Assert.True(rows.All(r => r.gameObject.activeSelf && r.transform.parent == Get<RectTransform>(ranking, "content")));
		Assert.Equal("4th", Text(ranking, "userYourNumberText"));
		// The own-name label reads "NO NAME" while the own row shows "Me", so the label is not
		// taken from the row.
		Assert.Equal("NO NAME", Text(ranking, "userYourNameText"));

		var input = Get<InputField>(ranking, "inputField");
		// With an empty input field, NameSet leaves the server name as "Me" and keeps the same
		// list instance, so the rows are not rebuilt.
		ranking.NameSet();
		Settle();
		Assert.Equal("Me", server.Ranking.Single(r => r.generateId == Utility.GenerateId).userName);
		Assert.Same(rows, Get<List<RankingItem>>(ranking, "rankingItemList"));

		input.text = "Neo";
		ranking.NameSet();
		Settle();
		Assert.Equal("Neo", server.Ranking.Single(r => r.generateId == Utility.GenerateId).userName);
		Assert.Equal("Neo", RankingManager.UserName);
		Assert.Equal("Neo", Text(ranking, "userYourNameText"));
		Assert.Equal("", input.text);
		// Destroyed Unity objects compare equal to null through UnityEngine.Object's equality
		// operator, so this checks that the old rows were destroyed and a new list of four was
		// built.
		Assert.True(rows.All(r => r == null));
		Assert.Equal(4, Get<List<RankingItem>>(ranking, "rankingItemList").Count);
	}

	// one stage play as BasketManager.SendServer records it: stage, score, miss, goals, shots, ratings
	static void Play(string id, int stage, int score, int miss, int goals, int shots, int excellent, int great, int good)
	{
		// Unset slots stay null; kind 1 with stage in slot 0 is what the stage statistics filter
		// on.
		var values = new int?[33];
		values[0] = stage; values[2] = score; values[3] = miss; values[9] = goals; values[10] = shots;
		values[25] = excellent; values[26] = great; values[27] = good;
		Service.InsertCommonHistory(1, id, null, null, values);
	}

	[Fact]
	public void RatingStatsShowThePlayersAndTheWorldsPlaysOfTheStage()
	{
		// Stage 3 own plays score 100 and 50, giving "Your 75"; with the other player's 30 the
		// world average is (100+50+30)/3 = 60. Own excellent ratings 2+1 = 3, and shots of all
		// stage 3 plays 5+5+3 = 13; the stage 4 play is left out of both.
		Play(Utility.GenerateId, 3, 100, 0, 4, 5, 2, 1, 1);
		Play(Utility.GenerateId, 3, 50, 1, 1, 5, 1, 0, 0);
		Play("other", 3, 30, 1, 0, 3, 0, 0, 0);
		Play(Utility.GenerateId, 4, 999, 0, 9, 9, 9, 9, 9);
		Settle();
		BasketManager.StageNumber = 3;

		var common = Make<LoadCommonManager>();
		var stats = Make<LoadHistoryCommonManager>();
		string[] shown = { "loadHistoryCommonUserAvgScoreText", "loadHistoryCommonUserFailureRateText", "loadHistoryCommonAllAvgScoreText", "loadHistoryCommonAllFailureRateText" };
		// The labels are hidden first so the later check proves ServerScoreActive turns them back
		// on.
		foreach (string f in shown) Get<Text>(stats, f).gameObject.SetActive(false);
		stats.ServerScoreActive(null);
		Settle();
		Assert.Equal("Excellent : 3", Text(common, "excellentText"));
		LoadCommonData all = null;
		LoadCommonService.LoadLoadCommonAll(m => all = m);
		Settle();
		Assert.Equal(13, all.list.Single().shootAll);	// the shots of every player of the stage
		Assert.Equal(new[] { "Your  75", "Your  50 %", "World  60", "World  34 %" }, shown.Select(f => Text(stats, f)));
		Assert.True(shown.All(f => Get<Text>(stats, f).gameObject.activeSelf));
		Assert.Equal("Success Rate", Text(stats, "FailureRateText"));

		CultureInfo culture = CultureInfo.CurrentCulture;
		// Under ja-JP the same call writes Japanese prefixes and headings; the finally block puts
		// the previous culture back even if the call throws, so later tests are not affected.
		CultureInfo.CurrentCulture = new CultureInfo("ja-JP");
		try
		{
			stats.ServerScoreActive(null);
			Settle();
		}
		finally { CultureInfo.CurrentCulture = culture; }
		Assert.Equal(new[] { "あなた  75", "あなた  50 %", "世界  60", "世界  34 %" }, shown.Select(f => Text(stats, f)));
		Assert.Equal("平均スコア", Text(stats, "AvgScoreText"));

		// Stage 5 has no plays, so the labels must stay hidden and empty and the excellent count
		// blank.
		BasketManager.StageNumber = 5;
		var none = Make<LoadHistoryCommonManager>();
		foreach (string f in shown) Get<Text>(none, f).gameObject.SetActive(false);
		none.ServerScoreActive(null);
		var commonNone = Make<LoadCommonManager>();
		Settle();
		Assert.True(shown.All(f => !Get<Text>(none, f).gameObject.activeSelf && Text(none, f) == ""));
		Assert.Equal("", Text(commonNone, "excellentText"));
	}

	[Fact]
	public void FirstLaunchReportsTheInstallOnce()
	{
		// The first launch posts one install with device id and package name and stores 1 under
		// the flag key; the second launch sees the flag and posts nothing.
		Make<RewardFirstThrow>();
		Settle();
		var install = server.Installs.Single();
		Assert.Equal(Utility.DeviceId, install["device_id"]);
		Assert.Equal(Cross.Android.UserData.PackageName, install["package_name"]);
		Assert.Equal(1, PlayerPrefs.GetInt(RewardFirstThrow.UserInsertInstallInfoKey));

		Make<RewardFirstThrow>();
		Settle();
		Assert.Single(server.Installs);
	}

	[Fact]
	public void HistoryAndRankingSlotsArriveWithTheirValues()
	{
		// Arguments after the id fill str01, str02, int01, int02, int03 in turn; the nulls leave
		// str02 and int02 out of the request, and the recorded values arrive as strings.
		Service.InsertCommonHistory(5, "id1", "s", null, 7, null, 9);
		RankingService.InsertRanking("Me", 1, 1, 1, 1, 1, 1, null, null, null);
		Settle();
		var row = server.History.Single();
		Assert.Equal(new[] { "5", "id1", "s", "7", "9" }, new[] { "kind", "generate_id", "str01", "int01", "int03" }.Select(k => row[k]));
		Assert.False(row.ContainsKey("str02") || row.ContainsKey("int02"));

		// Both updates change the device's ranking row inserted above, which is then read back as
		// the single row.
		Service.UpdateInt01(12);
		Service.UpdateInt02(34);
		Settle();
		Ranking loaded = null;
		RankingService.LoadRankingInt02((Ranking m) => loaded = m);
		Settle();
		Assert.Equal(12, loaded.list.Single().int01);
		Assert.Equal(34, loaded.list.Single().int02);
	}

	[Fact]
	public void ServerDownReachesFailureAndFinallyAndTheLoadersHandNull()
	{
		// With the server gone every request fails: UpdateName calls failure then finally but
		// never success, each loader hands null, and the install flag stays 0. The loaders may
		// finish in any order, hence the sorting.
		server.Dispose();
		var update = new List<string>();
		var calls = new List<string>();
		RankingService.UpdateName("x", jo => update.Add("success"), jo => update.Add("failure"), jo => update.Add("finally"));
		RankingService.LoadRankingScore((Ranking m) => calls.Add("ranking " + (m == null)));
		LoadCommonService.LoadLoadCommonUser(m => calls.Add("common " + (m == null)));
		LoadHistoryCommonService.LoadLoadHistoryCommonAll(m => calls.Add("history " + (m == null)));
		Make<RewardFirstThrow>();
		Settle();
		Assert.Equal(new[] { "failure", "finally" }, update);
		Assert.Equal(new[] { "common True", "history True", "ranking True" }, calls.OrderBy(c => c));
		Assert.Equal(0, PlayerPrefs.GetInt(RewardFirstThrow.UserInsertInstallInfoKey));
	}

	[Fact]
	public void ARequestThatTimesOutEndsAsAFailedOne()
	{
		// a loopback listener that takes the connection and never answers
		var silent = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
		silent.Start();
		// Requests now go to the listener, which accepts the connection but never replies.
		Environment.SetEnvironmentVariable(JsonManager.ServerSetting, "http://127.0.0.1:" + ((System.Net.IPEndPoint)silent.LocalEndpoint).Port);
		var calls = new List<string>();
		RankingService.UpdateName("x", jo => calls.Add("success"), jo => calls.Add("failure"), jo => calls.Add("finally"));
		// Polls up to 1500 times 10 ms, about 15 seconds, running a frame each time, and stops
		// once two callbacks have arrived.
		for (int i = 0; i < 1500 && calls.Count < 2; i++) { Thread.Sleep(10); Frames(1); }
		silent.Stop();
		Assert.Equal(new[] { "failure", "finally" }, calls);
		Frames(1);
		// After one more frame no JsonOperation is left in the scene, so the timed-out request's
		// object has been removed.
		Assert.Null(UnityEngine.Object.FindObjectOfType<JsonOperation>());
	}
}
