// Billiard mode: the test stands in for the scene, a board lying flat
// (1 px = 1/128 unit, map cell 61 px) under a camera looking down, and plays as a player does.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BilliardTests : SceneTest
{
	/// <summary>
	/// Manager built by the latest Play; a second Play replaces it.
	/// </summary>
	BilliardManager m;
	/// <summary>
	/// The player's ball, taken from the manager after it is made in Play.
	/// </summary>
	BallOriginal ball;
	/// <summary>
	/// Direction of the next flick's drag, +1 or −1, switched after each shot.
	/// </summary>
	int flip = 1;

	/// <summary>
	/// Reads the manager's member named n, untyped or as T.
	/// </summary>
	object F(string n) { return Get<object>(m, n); }
	T F<T>(string n) { return Get<T>(m, n); }
	string Txt(string n) { return F<Text>(n).text; }
	/// <summary>
	/// Whether the manager's object named n is active itself, not counting its parents.
	/// </summary>
	bool On(string n) { return F<GameObject>(n).activeSelf; }

	static GameObject Go(string name, Component parent, string tag = "Untagged")
	{
		// A new child of the given parent, keeping its local values and with the given tag.
		var g = new GameObject(name) { tag = tag };
		g.transform.SetParent(parent.transform, false);
		return g;
	}

	static List<GameObject> Gos(Component parent, int n)
	{
		// n children of the parent, all inactive, named g0, g1 and so on.
		var list = Enumerable.Range(0, n).Select(i => Go("g" + i, parent)).ToList();
		list.ForEach(g => g.SetActive(false));
		return list;
	}
	static List<Sprite> Sprites(int n) { return Enumerable.Range(0, n).Select(i => new Sprite { name = "s" + i }).ToList(); }

	// puts a scene object under its own parents (the code turns its parent or grandparent on and off)
	void Nest(string field, int depth)
	{
		var c = (Component)F(field);
		// Adds depth new parents above the field's object, each one under the parent before it.
		for (int i = 0; i < depth; i++) c.transform.SetParent(Go(field + "Parent", c.transform.parent).transform, false);
	}

	/// <summary>
	/// Turns board units into screen pixels: the centre is at (360, 640), 128 px to a unit, so
	/// At(0, −2) is (360, 384).
	/// </summary>
	static Vector3 At(float x, float z) { return new Vector3(360 + 128 * x, 640 + 128 * z, 0); }

	// a history row that reached the server with these fields
	static bool Row(GameServer.Server s, params string[] fields)
	{
		// A row matches when it has each "key=value" field with that exact text; the split on '='
		// keeps only the part before a second '='.
		return s.History.Any(r => fields.All(f => r.TryGetValue(f.Split('=')[0], out string v) && v == f.Split('=')[1]));
	}

	void Play(int stage, bool score = false)
	{
		Physics.gravity = Vector3.zero;	// the table holds the balls up
		// Activate sets the Play Games platform as the active one, so leaderboard scores are
		// recorded in ReportedScores.
		GooglePlayGames.PlayGamesPlatform.Activate();	// as the title does
		BilliardManager.ScoreMode = score;
		BilliardManager.StageNumber = stage;
		StageSelectManager.ReleaseFlg = false;
		var go = new GameObject("# BilliardManager");
		// The board lies one unit up, turned 90° about x so its local y runs along world z, scaled
		// 1/128 so one pixel is 1/128 unit.
		go.transform.position = Vector3.up;
		go.transform.eulerAngles = new Vector3(90, 0, 0);
		go.transform.localScale = Vector3.one / 128;
		m = go.AddComponent<BilliardManager>();
		// The map's first cell sits at (−244, 320) px from the board's centre.
		F<GameObject>("cell").transform.localPosition = new Vector3(-244, 320, 0);
		F<Camera>("cam").transform.position = new Vector3(0, 8, 0);
		// Texts and images whose parent the manager switches get one parent, the others two.
		foreach (var f in new[] { "movesText", "stageNumText", "feverGauge2", "magnificationBallImage" }) Nest(f, 1);
		foreach (var f in new[] { "missText", "scoreModeNumText", "guideImage" }) Nest(f, 2);

		foreach (var f in new[] { "floorReviveParent", "ballReviveParent", "enemyReviveParent", "ballParent", "ballParentParent" }) F<GameObject>(f).SetActive(true);
		ball = F<BallOriginal>("ball");
		// The tag tells gimmicks and walls that the player's ball hit them.
		ball.tag = "BallOriginal";
		ball.gameObject.AddComponent<BallAll>();
		// A mass of 30 and drag 3 slow the ball so a shot stops on the board within its wait.
		ball.rigidBody.mass = 30;
		ball.rigidBody.drag = 3;
		// Ball, its parent and grandparent form the chain the manager moves and turns on.
		F<GameObject>("ballParent").transform.SetParent(F<GameObject>("ballParentParent").transform, false);
		ball.transform.SetParent(F<GameObject>("ballParent").transform, false);
		ball.gameObject.SetActive(true);

		var enemy = F<BallEnemy>("ballEnemy");
		enemy.tag = "EnemyBall";
		var motions = Enumerable.Range(0, 10).Select(i => Go("motion" + i, m).AddComponent<MotionObject>()).ToList();
		// Each of the ten motion objects gets three inactive steps.
		foreach (var mo in motions) mo.motiontList = Gos(mo, 3);
		Set(enemy, "motionObjectList", motions);

		// Gimmick indices that carry a tag the ball reacts to; the rest are Untagged.
		var tags = new Dictionary<int, string> { { 18, "Bumper" }, { 19, "WarpFloor" }, { 23, "RightTurn" }, { 24, "LeftTurn" }, { 25, "UpTurn" }, { 26, "DownTurn" } };
		var gimmicks = F<List<Gimmick>>("gimmickList");
		for (int i = 1; i <= 28; i++)
		{
			var g = Go("gimmick" + i, m, tags.ContainsKey(i) ? tags[i] : "Untagged");
			g.SetActive(false);
			var gi = g.AddComponent<Gimmick>();
			// Every gimmick warps between x −100 and x +100.
			Set(gi, "warpList", new List<Vector3> { new Vector3(-100, 0, 0), new Vector3(100, 0, 0) });
			gimmicks.Add(gi);
		}
		var floors = F<List<GameObject>>("floorList");
		// Two floors tagged SpeedUp and SpeedDown, hidden until the map places a copy.
		floors.Add(Go("floor1", m, "SpeedUp"));
		floors.Add(Go("floor2", m, "SpeedDown"));
		foreach (var f in floors) f.SetActive(false);

		var goals = Go("goals", m);
		for (int i = 0; i < 3; i++)
		{
			// Three goal walls, each with a disabled side-to-side mover the map may turn on.
			var w = Go("goalWall" + i, goals.transform).AddComponent<GoalWall>();
			w.rightLeft = w.gameObject.AddComponent<RightLeft>();
			w.rightLeft.enabled = false;
			F<List<GoalWall>>("goalWallArray").Add(w);
		}
		var orders = Go("orders", m);
		F<List<Image>>("orderImageList").AddRange(Enumerable.Range(0, 3).Select(i => Go("order" + i, orders.transform).AddComponent<Image>()));
		F<List<Sprite>>("orderSpriteList").AddRange(Sprites(9));
		// Four inactive motions for each of the nine characters' lists.
		for (int i = 1; i <= 9; i++) F<List<GameObject>>("ballMotionCharacter" + i + "List").AddRange(Gos(m, 4));
		F<List<GameObject>>("characterList").AddRange(Gos(m, 9));
		F<List<Sprite>>("ballDummySpriteList").AddRange(Sprites(9));
		F<List<Sprite>>("plusSpriteList").AddRange(Sprites(10));
		// Three inactive steps for each stage that has a tutorial.
		foreach (int n in new[] { 1, 2, 4, 6, 7 }) F<List<GameObject>>("tutorialStage" + n + "List").AddRange(Gos(m, 3));
		// Two frames let start finish placing the map before a test reads it.
		Frames(2);
	}

	/// <summary>
	/// Active children of the manager that carry a BallEnemy; a sunk one is destroyed and drops
	/// out.
	/// </summary>
	List<BallEnemy> Enemies { get { return m.transform.Cast<Transform>().Select(t => t.GetComponent<BallEnemy>()).Where(e => e != null && e.gameObject.activeSelf).ToList(); } }
	/// <summary>
	/// Placed gimmicks of one category, skipping the ones already destroyed.
	/// </summary>
	List<Gimmick> Gimmicks(Gimmick.CategoryType t) { return F<List<Gimmick>>("gimmickSubList").Where(g => g != null && g.categoryType == t).ToList(); }

	// a flick of d units of drag (up, then down, so the ball stays on the table); hit: the enemy it touches
	void Shot(float d = 0.4f, GameObject hit = null, float wait = 1.5f)
	{
		// The flick starts on the ball's own screen spot.
		Vector3 p = At(ball.transform.position.x, ball.transform.position.z);
		EngineHost.MouseDown(p);
		m.InjectionButtonDown();
		// A frame between press and drag so the manager reads the start first.
		Frames(1);
		EngineHost.MouseMove(p + new Vector3(0, 128 * d * flip, 0));
		Frames(1);
		EngineHost.MouseUp(p + new Vector3(0, 128 * d * flip, 0));
		m.InjectionButtonUp();
		// Switching direction keeps a sequence of shots from running the ball off one edge.
		flip = -flip;
		// The contact is sent by hand after release; a wait of 0 lets the test act before the shot
		// settles.
		if (hit != null) ball.SendMessage("OnCollisionEnter", new Collision(hit));
		Seconds(wait);
	}

	static void Push(Component c, float vx, float vz = 0) { c.GetComponent<Rigidbody>().velocity = new Vector3(vx, 0, vz); }

	[Fact]
	public void StartPlacesTheMapGoalsOrderTextsAndCharacter()
	{
		BallChangeManager.SelectBall = 3;
		Play(9);
		// On stage 9 the Order1 cat starts at (−183, 259) px, one grid cell of 61 px left of the
		// first cell at x −244.
		var first = Enemies.Single(e => e.enemyType == BallEnemy.Type.Order1);
		Assert.Equal(new Vector3(-183, 128, 259) / 128, first.transform.position);
		Assert.Equal(3, Enemies.Count);
		Assert.Single(Enemies, e => e.enemyType == BallEnemy.Type.Death);
		Assert.Equal(new Vector3(-224, 128, 137) / 128, Gimmicks(Gimmick.CategoryType.Rotate)[0].transform.position);
		Assert.Equal(2, Gimmicks(Gimmick.CategoryType.WarpHall).Count);
		// Twelve gimmicks in all are placed, one of them a Rotate and two WarpHalls.
		Assert.Equal(12, F<List<Gimmick>>("gimmickSubList").Count);
		Assert.Equal(new Vector3(-244, 128, 198) / 128, GameObject.Find("floor1(Clone)").transform.position);
		Assert.Equal(new Vector3(0, 128, -290) / 128, ball.transform.position);

		var walls = F<List<GoalWall>>("goalWallArray");
		// Two absorb holes with their colliders and images off, and a break wall between them with
		// both on.
		Assert.Equal(new[] { GoalWall.Type.AbsorbHole, GoalWall.Type.BreakWall, GoalWall.Type.AbsorbHole }, walls.Select(w => w.type));
		Assert.False(walls[0].boxCollider.enabled || walls[0].image.enabled);
		Assert.True(walls[1].boxCollider.enabled && walls[1].image.enabled);

		var icons = F<List<Image>>("orderImageList");
		// Two order icons show the first two order sprites; the third is hidden for a two-cat
		// order.
		Assert.Equal(F<List<Sprite>>("orderSpriteList").Take(2), icons.Take(2).Select(i => i.sprite));
		Assert.False(icons[2].gameObject.activeSelf);
		Assert.Equal(new[] { "9", "10", "5" }, new[] { Txt("stageNumText"), Txt("movesText"), Txt("missText") });
		// SelectBall 3 turns on the third character only and sets the third dummy sprite.
		Assert.Equal(new[] { false, false, true, false }, F<List<GameObject>>("characterList").Take(4).Select(c => c.activeSelf));
		Assert.Same(F<List<Sprite>>("ballDummySpriteList")[2], F<Image>("ballBodyDummyImage").sprite);
	}

	[Fact]
	public void FlickSendsTheBallCostsAMoveAndAMissWhenNothingIsTouched()
	{
		Play(3);
		// A drag of 0.2 units leaves the ball where it started.
		Shot(0.2f);
		Assert.True(Vector3.Distance(new Vector3(0, 128, -290) / 128, ball.transform.position) < 1e-4f);
		Assert.Equal("8", Txt("movesText"));
		// A 0.4 drag costs a move, and with nothing touched the miss count falls from 3 to 2.
		Shot();
		Assert.Equal("7", Txt("movesText"));
		Assert.True(ball.transform.position.z < -2.9f);
		Assert.Equal("2", Txt("missText"));
		// A shot sent into an enemy costs a move but no miss.
		Shot(0.4f, Enemies[0].gameObject);
		Assert.Equal(new[] { "6", "2" }, new[] { Txt("movesText"), Txt("missText") });
	}

	[Fact]
	public void EnemiesSinkInOrderDeathComesBackAndAFallenBallIsPlacedFreely()
	{
		Play(9);
		var death = Enemies.Single(e => e.enemyType == BallEnemy.Type.Death);
		var two = Enemies.Single(e => e.enemyType == BallEnemy.Type.Order2);
		var one = Enemies.Single(e => e.enemyType == BallEnemy.Type.Order1);
		Vector3 home = two.transform.position;
		// Order2 and Death sunk before Order1 are not lost: the test expects both still there and
		// Order2 back at its home.
		Push(death, 0, 8);
		Push(two, 0, 8);
		Seconds(1.5f);
		Assert.False(death == null || two == null);
		Assert.Equal(home, two.transform.position);
		// Order1 sunk first is destroyed and the icons move up one, leaving Order2's sprite first.
		Push(one, 0, 8);
		Seconds(1.5f);
		Assert.True(one == null);
		var icons = F<List<Image>>("orderImageList");
		Assert.Same(F<List<Sprite>>("orderSpriteList")[1], icons[0].sprite);
		Assert.False(icons[1].gameObject.activeSelf);

		// A speed of 12 sends the ball off the board, costing a miss and showing the dummy ball
		// for placing.
		Push(ball, 12);
		Seconds(2.5f);
		Assert.Equal("2", Txt("missText"));
		Assert.True(F<GameObject>("ballBodyDummy").activeSelf);
		// A tap on an occupied spot only flashes the "can't place" effect; a tap at (0, −2) places
		// the ball there at height 1.
		EngineHost.MouseDown(At(home.x, home.z - 0.3f));
		Frames(1);
		EngineHost.MouseUp(At(home.x, home.z - 0.3f));
		Frames(1);
		Assert.True(On("noneSetEffect"));
		EngineHost.MouseUp(At(0, -2));
		Frames(1);
		Assert.False(On("ballBodyDummy"));
		Assert.Equal(new Vector3(0, 1, -2), ball.transform.position);
	}

	[Fact]
	public void ClearGivesStarsCoinsLevelLifeNextStageHistoryThenResult()
	{
		// Reading Server starts it before the clear sends its row.
		_ = Server;	// started before the game sends
		StageSelectManager.TutorialRecord(1, 1);
		LifeManager.Life = 4;
		Play(1);
		var e = Enemies[0];
		// With a wait of 0 the test pushes the touched enemy in before the shot settles.
		Shot(0.4f, e.gameObject, 0);
		Push(e, 0, 8);
		Seconds(1.5f);
		Assert.True(On("clearImage") && On("resultStar2") && On("resultStar3"));
		Assert.Equal("ステージ1クリア！！", Txt("resultMessageText"));
		// Stage 1's first clear gives 60 coins, level 1, 5 lives, next stage 2 and three stars.
		Assert.Equal(new[] { 60, 1, 5, 2, 3 }, new[] { ItemManager.Coin, StageSelectManager.Level, LifeManager.Life, StageSelectManager.NextStageNumber, StageSelectManager.StarLoad(1) });
		// The row holds kind 1, stage 1 in int01, 4 in int03 and 1 in int05.
		Assert.True(Arrived(sv => Row(sv, "kind=1", "int01=1", "int03=4", "int05=1")));
		Assert.Equal(3, ((GooglePlayGames.PlayGamesPlatform)Social.Active).ReportedScores.Single(r => r.Key == "YOUR_LEADERBOARD_ID").Value);
		Assert.True(On("clearButtonParent"));
		Assert.False(On("clearDialog"));
		Seconds(1.5f);
		Assert.True(On("clearDialog"));
		// The retry uses one life (5 to 4); clearing again gives no more coins, level or life.
		m.RetryButton();	// a life used: 4
		Seconds(1.6f);
		Play(1);
		e = Enemies[0];
		Shot(0.4f, e.gameObject, 0);
		Push(e, 0, 8);
		Seconds(1.5f);
		Assert.True(On("clearImage"));
		Assert.Equal(new[] { 60, 1, 4 }, new[] { ItemManager.Coin, StageSelectManager.Level, LifeManager.Life });
	}

	[Theory]
	[InlineData(3, 3, "missText", "MISS+1", "ミス")]
	[InlineData(1, 5, "movesText", "MOVES+3", "手数")]
	public void MissesOrMovesRunOutContinueGivesMoreOnceThenGameOver(int stage, int shots, string field, string plus, string what)
	{
		StageSelectManager.TutorialRecord(1, 1);
		Play(stage);
		for (int i = 0; i < shots; i++) Shot();
		Assert.True(On("continueDialog"));
		// The offer is shown in two parts, e.g. "MISS+" and "1".
		Assert.Equal(plus, Txt("continueIncentiveSubText") + Txt("continueIncentiveText"));
		m.ContinueYesButton();
		// The frame delivers the ad's reward, which adds the bonus.
		Frames(1);	// the ad's reward event
		Assert.False(On("continueDialog"));
		// The last character of the offer is the bonus count, 1 or 3.
		string more = plus.Substring(plus.Length - 1);
		Assert.Equal(more, Txt(field));
		for (int i = 0; i < int.Parse(more); i++) Shot();
		Assert.False(On("continueDialog"));
		Assert.True(On("gameOverImage"));
		// The failure text names what ran out, in Japanese.
		Assert.Equal(what + "が0になったよ", Txt("resultMissText"));
		Seconds(1);
		Assert.True(On("gameOverDialog"));
	}

	[Fact]
	public void NoGameOverWhileAnEnemyStillRollsAndContinueNoEndsTheGame()
	{
		StageSelectManager.TutorialRecord(1, 1);
		Play(1);
		// Drag 1 keeps the enemy rolling for a while after the last shot.
		var e = Enemies[0];
		e.rigidBody.drag = 1;
		for (int i = 0; i < 4; i++) Shot();
		Shot(0.4f, e.gameObject, 0);
		Push(e, 2.4f);
		Seconds(0.6f);
		// While the enemy rolls there is no continue offer; it comes once the board is still.
		Assert.False(On("continueDialog"));
		Seconds(1);
		Assert.Equal("MOVES+3", Txt("continueIncentiveSubText") + Txt("continueIncentiveText"));
		// Declining the continue ends the game at once.
		m.ContinueNoButton();
		Assert.False(On("continueDialog"));
		Assert.Equal("手数が0になったよ", Txt("resultMissText"));
		Assert.True(On("gameOverImage"));
	}

	[Fact]
	public void ScoreModeClockPointsFeverAndResult()
	{
		_ = Server;	// started before the game sends
		UnityEngine.Random.InitState(1);
		BilliardManager.GoldIncrease = true;
		BallChangeManager.SelectBall = 2;
		// The ten starting coins are added to the result's coins.
		ItemManager.Coin = 10;
		Play(1, true);
		// Score mode has no move limit, and the clock shows 70 once play starts.
		Assert.Equal("∞", Txt("movesText"));
		Seconds(2.5f);
		Assert.Equal("70", Txt("scoreModeTimeText"));
		int score = 0;
		var types = new List<BallEnemy.Type>();
		for (int i = 0; i < 6; i++)
		{
			var e = Enemies.Single();
			types.Add(e.enemyType);
			// 14 points a cat, tripled for Order4 and doubled for Order5.
			score += 14 * (e.enemyType == BallEnemy.Type.Order4 ? 3 : e.enemyType == BallEnemy.Type.Order5 ? 2 : 1);
			Shot(0.4f, e.gameObject, 0);
			Push(e, 0, 12);
			Seconds(1.5f);
			Assert.Equal(score.ToString(), Txt("scoreModeScoreText"));
		}
		Assert.Contains(BallEnemy.Type.Order5, types);
		Assert.Contains(BallEnemy.Type.Order4, types);
		// Six cats in a row show ×6 and fill the fever gauge.
		Assert.Equal("×6", Txt("scoreModeNumText"));
		Assert.True(F<Image>("feverGauge2").transform.parent.gameObject.activeSelf);
		Assert.Equal("62", Txt("scoreModeTimeText"));
		Seconds(65);
		Assert.True(On("scoreModeResultDialog"));
		// Ball 2 adds 2 % to the final score and to the 1.5 % of it paid in coins, each cut to an
		// int.
		int final = (int)(score * 1.02f), coins = (int)(score * 0.015f * 1.02f);
		// The final score is also the mode's best and the daily best; the count of six is the best
		// number.
		Assert.Equal(new[] { 10 + coins, final, 6, final }, new[] { ItemManager.Coin, BilliardManager.ScoreModeScoreBest, BilliardManager.ScoreModeNumBest, LoginTimer.DailyBest });
		Assert.True(Arrived(sv => sv.Ranking.Any(r => r.score == final)));
		// The history row of kind 5 carries the final score in int04.
		Assert.True(Arrived(sv => Row(sv, "kind=5", "int04=" + final)));
	}

	[Fact]
	public void CharacterEightShowsItsOwnMotionsAndRatesTheScore()
	{
		BallChangeManager.SelectBall = 8;
		Play(1, true);
		// Ball 8 turns on its own first motion and the eighth character.
		Assert.True(F<List<GameObject>>("ballMotionCharacter8List")[0].activeSelf);
		Assert.True(F<List<GameObject>>("characterList")[7].activeSelf);
		Seconds(2.5f);
		var e = Enemies.Single();
		Shot(0.4f, e.gameObject, 0);
		Push(e, 0, 12);
		Seconds(1.5f);
		int score = int.Parse(Txt("scoreModeScoreText"));
		Seconds(70);
		// Ball 8's result is the score times 1.19, cut to an int.
		Assert.True(score > 0 && BilliardManager.ScoreModeScoreBest == (int)(score * 1.19f));
	}

	[Fact]
	public void ItemsArePaidWithCoinsOrOpenTheShop()
	{
		Play(3);
		// With no coins an item opens the shop.
		m.ItemButton(1);
		Assert.True(On("shopDialog"));
		ItemManager.Coin = 1000;
		m.ItemSelectButton();
		Assert.True(On("itemSelect"));
		// Item 1 makes the Barrier1 wall passable until the next shot, while Barrier0 stays solid.
		m.ItemButton(1);
		Assert.False(On("itemSelect"));
		Frames(1);
		var wall = Gimmicks(Gimmick.CategoryType.Barrier1)[0];
		Assert.True(wall.boxCollider.isTrigger);
		Assert.False(Gimmicks(Gimmick.CategoryType.Barrier0)[0].boxCollider.isTrigger);
		Shot();
		Assert.False(wall.boxCollider.isTrigger);
		// Item 2 adds moves (12 shown); item 3 leaves 250 coins and lets the ball be placed
		// freely.
		m.ItemButton(2);
		Assert.Equal("12", Txt("movesText"));
		m.ItemButton(3);
		Assert.Equal(250, ItemManager.Coin);
		Assert.True(On("ballBodyDummy"));
		EngineHost.MouseDown(At(0, -1.5f));
		Frames(1);
		EngineHost.MouseUp(At(0, -1.5f));
		Frames(1);
		Assert.False(On("ballBodyDummy"));
		Assert.Equal(new Vector3(0, 1, -1.5f), ball.transform.position);
	}

	[Fact]
	public void PauseAndOutOfLivesRefillBy200CoinsThenRetry()
	{
		Play(3);
		LifeManager.Life = 0;
		m.PauseButton();
		Assert.True(On("pauseDialog"));
		Assert.Equal(0, Time.timeScale);
		m.PauseButton();
		Assert.False(On("pauseDialog"));
		Assert.Equal(1, Time.timeScale);
		// Escape pauses as the pause button does.
		EngineHost.KeyDown(KeyCode.Escape);
		Frames(1);
		Assert.True(On("pauseDialog"));
		m.PauseButton();
		m.RetryButton();
		Assert.True(On("noLifeDialog"));
		// With no coins the yes goes to the shop; with 250 it pays 200 for a full 5 lives.
		m.YesButton();
		Assert.True(On("shopDialog"));
		ItemManager.Coin = 250;
		m.YesButton();
		Assert.Equal(new[] { 50, 5 }, new[] { ItemManager.Coin, LifeManager.Life });
		// The scene reloads between 1.2 s and 1.6 s, and the retry spends a life, 5 to 4.
		Seconds(1.2f);
		Assert.Equal("Main", Scene);
		Seconds(0.4f);
		Assert.Equal("Game", Scene);
		Assert.Equal(4, LifeManager.Life);
	}

	[Fact]
	public void WithNoAppLovinAdReadyUnityAdsRefillALife()
	{
		Play(3);
		LifeManager.Life = 0;
		Shot(); Shot(); Shot();
		// The continue spends the ready ad, so a later life recovery uses the other ad at once.
		m.ContinueYesButton();	// its AppLovin ad is used up, none loaded since
		m.RetryButton();
		m.LifeRecoverButton();
		Assert.Equal(1, LifeManager.Life);
		Assert.True(On("lifeEffect"));
		Assert.False(On("noLifeDialog"));
		// A second ad press adds one more life, to 2.
		m.UnityAdsYesButton();
		Assert.Equal(2, LifeManager.Life);
	}

	[Fact]
	public void AdRefillsALifeAndNextTitleStageLoadTheirScenes()
	{
		Play(3);
		LifeManager.Life = 0;
		m.RetryButton();
		// The ad's life comes within three frames and is spent on the reload that follows.
		m.LifeRecoverButton();
		Frames(3);
		Assert.Equal(1, LifeManager.Life);
		Seconds(1.5f);
		Assert.Equal(new object[] { "Game", 0 }, new object[] { Scene, LifeManager.Life });
		Play(3);
		m.NextButton();
		Seconds(0.4f);
		// Next goes to the stage screen with stage 4 as the current one.
		Assert.Equal(new object[] { "Stage", 4 }, new object[] { Scene, BilliardManager.StageNumber });
		Play(3);
		m.TitleButton();
		Seconds(0.4f);
		Assert.Equal("Title", Scene);
		Play(3);
		// The stage button first asks to confirm; the final button then leaves.
		m.StageConfirmButton();
		Assert.True(On("lifeConfirmDialog"));
		m.FinalTransitionButton();
		Seconds(0.4f);
		Assert.Equal("Stage", Scene);
	}

	[Fact]
	public void BarriersLoseHitPointsOnlyDuringAShotAndBreak()
	{
		Play(3);
		var wall = Gimmicks(Gimmick.CategoryType.Barrier2)[0];
		// A ball contact outside a shot leaves the barrier's 2 hit points.
		wall.SendMessage("OnCollisionEnter", new Collision(ball.gameObject));
		Assert.Equal(2, wall.hitPoint);
		Shot(0.4f, null, 0);
		// The ball's side of a hit shakes the camera; the wall's side costs a point, and a second
		// one breaks it by the next frame.
		ball.SendMessage("OnCollisionEnter", new Collision(wall.gameObject));
		Assert.True(F<Animator>("mainCameraAnimator").enabled);
		wall.SendMessage("OnCollisionEnter", new Collision(ball.gameObject));
		Assert.Equal(1, wall.hitPoint);
		wall.SendMessage("OnCollisionEnter", new Collision(ball.gameObject));
		Frames(1);
		Assert.True(wall == null);
		Seconds(1);
		ItemManager.Coin = 150;
		// Item 1 makes Barrier2 passable; passing through it during a shot destroys it.
		m.ItemButton(1);
		Frames(1);
		var thick = Gimmicks(Gimmick.CategoryType.Barrier2)[0];
		Shot(0.4f, null, 0);
		thick.SendMessage("OnTriggerEnter", ball.GetComponent<Collider>());
		Frames(1);
		Assert.True(thick == null);
	}

	[Fact]
	public void FloorsWarpsFlashAndGoalWallsMoveTheBall()
	{
		Play(9);
		var flash = Gimmicks(Gimmick.CategoryType.Flash)[0];
		var warpWall = Gimmicks(Gimmick.CategoryType.WarpBarrier0)[0];
		// The flash gimmick is off the board at 1.1 s, moved to 99999, and back at (244, 137) at
		// 2.2 s.
		Seconds(1.1f);
		Assert.Equal(new Vector3(99999, 99999, 99999), flash.transform.localPosition);
		// The warp wall sits at one of its two warp points, x ±100.
		Assert.Equal(100, Mathf.Abs(warpWall.transform.localPosition.x));
		Seconds(1.1f);
		Assert.Equal(new Vector3(244, 137, 0), flash.transform.localPosition);

		var warps = Gimmicks(Gimmick.CategoryType.WarpHall);
		ball.SendMessage("OnCollisionEnter", new Collision(warps[0].gameObject));
		// Touching a warp hall puts the ball at the other hall's x.
		Assert.Equal(warps[1].transform.position.x, ball.transform.position.x);
		var bumper = Gimmicks(Gimmick.CategoryType.Bumper)[0];
		ball.SendMessage("OnCollisionEnter", new Collision(bumper.gameObject));
		Assert.True(bumper.bumperAnimation.enabled);

		var hits = new List<Vector3>();
		foreach (var other in new[] { GameObject.Find("floor1(Clone)"), GameObject.Find("floor2(Clone)"), Gimmicks(Gimmick.CategoryType.Right)[0].gameObject, Gimmicks(Gimmick.CategoryType.Down)[0].gameObject })
		{
			ball.rigidBody.velocity = new Vector3(1, 0, 2);
			ball.SendMessage("OnCollisionEnter", new Collision(other));
			hits.Add(ball.rigidBody.velocity);
		}
		// From (1, 0, 2): SpeedUp gives ×5.5, SpeedDown ×0.5, Right turns it to speed 3 along +x,
		// Down to speed 3 along −z.
		Assert.Equal(new[] { new Vector3(5.5f, 0, 11), new Vector3(0.5f, 0, 1), new Vector3(3, 0, 0), new Vector3(0, 0, -3) }, hits);
		var stop = Go("stop", m, "Stop");
		// A Stop contact halts the ball.
		ball.SendMessage("OnCollisionEnter", new Collision(stop));
		Assert.Equal(Vector3.zero, ball.rigidBody.velocity);
		// a Light or Heavy surface changes the speed once a physics step, however many contacts
		foreach (string surface in new[] { "Light", "Heavy" })
		{
			Frames(2);
			ball.rigidBody.velocity = new Vector3(0, 0, 1);
			for (int i = 0; i < 2; i++) ball.SendMessage("OnCollisionStay", new Collision(Go(surface, m, surface)));
			Assert.Equal(surface == "Light" ? 1.02f : 0.99f, ball.rigidBody.velocity.z, 4);
		}

		var breakable = F<List<GoalWall>>("goalWallArray")[1];
		// An enemy does not break the break wall; the player's ball does, turning off its collider
		// and image.
		breakable.SendMessage("OnCollisionEnter", new Collision(Enemies[0].gameObject));
		Assert.True(breakable.boxCollider.enabled);
		breakable.SendMessage("OnCollisionEnter", new Collision(ball.gameObject));
		Assert.False(breakable.boxCollider.enabled || breakable.image.enabled);
	}

	[Fact]
	public void MovingGoalWallTurnsAtItsLimit()
	{
		Play(8);
		var walls = F<List<GoalWall>>("goalWallArray");
		Assert.False(walls[0].rightLeft.enabled);
		Assert.True(walls[1].rightLeft.enabled);
		// A limit of 0.3 sets how far the wall goes before it turns.
		Set(walls[1].rightLeft, "limit", 0.3f);
		Frames(14);
		// At 14 frames the wall is at −0.225; 20 frames later it has turned and is back at −0.09.
		Assert.Equal(-0.225f, walls[1].transform.localPosition.x, 3);
		Frames(20);
		Assert.Equal(-0.09f, walls[1].transform.localPosition.x, 3);
	}

	[Fact]
	public void TutorialStepsIsRecordedAndSkippedOnReplay()
	{
		LifeManager.Life = 1;
		Play(1);
		var steps = F<List<GameObject>>("tutorialStage1List");
		// The first step shows and a guard blocks other input while it does.
		Assert.Equal(new[] { true, false, false }, steps.Select(g => g.activeSelf));
		Assert.True(On("selectGuard2"));
		Shot();
		Assert.Equal(new[] { false, false, true }, steps.Select(g => g.activeSelf));
		// TutorialMove after the last step records the tutorial and hides all steps.
		m.TutorialMove();
		Assert.Equal(1, StageSelectManager.TutorialLoad(1));
		Assert.DoesNotContain(true, steps.Select(g => g.activeSelf));
		m.RetryButton();
		Seconds(0.4f);
		Play(1);
		Assert.False(F<List<GameObject>>("tutorialStage1List")[0].activeSelf);
		Assert.False(On("selectGuard2"));
	}

	[Fact]
	public void RateDialogAtTheFifthPlayPositiveOpensTheStoreAndGives300Coins()
	{
		Play(1);
		// A count of 5 means this play asks for a rating.
		AnimationEndDialog.AppRateCount = 5;
		var d = Make<AnimationEndDialog>();
		Get<Animator>(d, "firstTutaAnim").runtimeAnimatorController = new RuntimeAnimatorController();
		var dialog = Get<GameObject>(d, "dialog");
		// The dialog opens between 1.1 s and 1.4 s after it is made.
		Seconds(1.1f);
		Assert.False(dialog.activeSelf);
		Seconds(0.3f);
		Assert.True(dialog.activeSelf);
		// Positive opens the store page, pays 300 coins and sets the rated flag to 1.
		d.Positive();
		Assert.StartsWith("market://details?id=", Application.openedUrls.Single());
		Assert.Equal(new[] { 300, 1 }, new[] { ItemManager.Coin, AnimationEndDialog.AppRateFlg });
		Assert.Equal("+300", Txt("resultPlusCoinEffectText"));
		Assert.True(F<Text>("resultPlusCoinEffectText").gameObject.activeSelf);
		Assert.False(dialog.activeSelf);
	}

	[Fact]
	public void ScoreModeAfterAnOrderedStageScoresEveryCat()
	{
		// A stage with orders is played first, so score mode must start from it with its order
		// cleared.
		Play(9);
		m.StageButton();
		Seconds(0.4f);
		UnityEngine.Random.InitState(2);
		Play(1, true);
		Seconds(2.5f);
		var e = Enemies.Single();
		// Seed 2 gives an Order2 cat, which scores its 14 points even with no order in place.
		Assert.Equal(BallEnemy.Type.Order2, e.enemyType);
		Push(e, 0, 12);
		Seconds(1.5f);
		Assert.Equal("14", Txt("scoreModeScoreText"));
	}

	[Fact]
	public void ItemTutorialTakesOneTapThenGivesFreePlacementForNothing()
	{
		Play(4);
		var steps = F<List<GameObject>>("tutorialStage4List");
		// The first tap steps the tutorial; the second closes it and frees the pause button.
		m.InjectionButtonDown();
		Assert.True(steps[1].activeSelf);
		m.InjectionButtonDown();
		Frames(1);
		Assert.False(On("pauseGuard"));
		m.ItemSelectButton();
		Assert.True(On("superGuard1") && steps[2].activeSelf);
		// The tutorial's item is free (coins stay 0) and allows free placement.
		m.ItemButton(99);
		Assert.False(On("superGuard1"));
		Assert.Equal(0, ItemManager.Coin);
		Assert.True(On("ballBodyDummy"));
	}

	[Fact]
	public void TutorialsOfStages2_6_7StepAreRecordedAndSkippedOnReplay()
	{
		int[] stages = { 2, 6, 7 };
		foreach (int n in stages)
		{
			Play(n);
			var steps = F<List<GameObject>>("tutorialStage" + n + "List");
			Assert.Equal(new[] { true, false, false }, steps.Select(g => g.activeSelf));
			// On stage 2 the first shot only steps the tutorial; moves fall from 5 to 4 only from
			// the third shot.
			if (n == 2)
			{
				Shot();	// a tap only steps
				Assert.True(steps[1].activeSelf);
				Shot();
				Assert.Equal(new[] { false, false, true }, steps.Select(g => g.activeSelf));
				Assert.Equal("5", Txt("movesText"));
				Shot();
				Assert.Equal("4", Txt("movesText"));
			}
			else
			{
				// On stages 6 and 7 a shot shows the second step and two TutorialMove calls
				// finish.
				Shot();
				Assert.Equal(new[] { false, true, false }, steps.Select(g => g.activeSelf));
				m.TutorialMove();
				Assert.True(steps[2].activeSelf);
				m.TutorialMove();
			}
			Assert.Equal(1, StageSelectManager.TutorialLoad(n));
			Assert.DoesNotContain(true, steps.Select(g => g.activeSelf));
			m.StageButton();
			Seconds(0.4f);
		}
		foreach (int n in stages)
		{
			Play(n);
			Assert.False(F<List<GameObject>>("tutorialStage" + n + "List")[0].activeSelf);
			Shot();
			// On a replay the first shot costs a move at once.
			Assert.Equal(n == 2 ? "4" : "5", Txt("movesText"));
			m.StageButton();
			Seconds(0.4f);
		}
	}

	/// <summary>
	/// The dialog's guard, visible while it asks.
	/// </summary>
	static GameObject Guard(AnimationEndDialog d) { return Get<GameObject>(d, "guardDialog"); }

	[Fact]
	public void NegativeCountsAgainNeutralStopsAsking()
	{
		var dialogs = new List<AnimationEndDialog>();
		for (int i = 0; i < 3; i++)
		{
			AnimationEndDialog.AppRateCount = 5;
			dialogs.Add(Make<AnimationEndDialog>());
			Frames(1);
			// The first two dialogs ask; Negative resets the count to 0 and Neutral sets it to 6,
			// and after Neutral the third does not ask even with the count at 5.
			Assert.Equal(i < 2, Guard(dialogs[i]).activeSelf);
			if (i == 0) dialogs[0].Negative();
			if (i == 1) dialogs[1].Neutral();
			Assert.False(Guard(dialogs[i]).activeSelf);
			Assert.Equal(i == 0 ? 0 : 6, AnimationEndDialog.AppRateCount);
		}
	}
}
