// Circle mode played from start to result, and the rules it rests on.
using System.Collections.Generic;
using System.Linq;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each test starts from the engine reset in SceneTest's constructor. Statics such as
/// ResultManager, LifeManager and StageSelectManager keep their values across Play calls, so a test
/// that plays twice calls EngineHost.Reset in between.
/// </summary>
public class CircleTests : SceneTest
{
	/// <summary>
	/// Play sets these, and every helper and test reads them afterwards, so Play must run first.
	/// </summary>
	CircleManager manager;
	PlayerBall player;

	/// <summary>
	/// Reads a field of the manager by name through reflection, searching base classes too. A wrong
	/// name throws MissingFieldException instead of giving a default.
	/// </summary>
	T Slot<T>(string field) { return Get<T>(manager, field); }
	/// <summary>
	/// Read fresh on each access. Destroyed targets stay in the list but compare equal to null,
	/// which is why counts and Own filter with t != null.
	/// </summary>
	List<Target> Targets { get { return Slot<List<Target>>("targetList"); } }
	string Moves { get { return Slot<Text>("movesText").text; } }

	// the scene: templates of circle (dummy 150 below its center), target and player, hidden texts,
	// the sprite lists
	void Play(int stage)
	{
		// Set before the manager exists so that its first frame builds this stage.
		CircleManager.StageNumber = stage;
		ResultManager.Clear = false;	// statics outlive a test
		// -1 is a value a result never leaves there, so the asserts prove the manager wrote Star
		// and StageNumber.
		ResultManager.Star = ResultManager.StageNumber = -1;
		PlayGamesPlatform.Activate();	// signed in on the title screen
		LifeManager.Life = 5;
		// All the wiring from here to the single frame at the end of Play is in place before the
		// manager's first update.
		manager = Make<CircleManager>();
		var circle = Slot<Circle>("circle");
		circle.targetDummy.transform.SetParent(circle.targetDummyParent.transform, false);
		circle.targetDummy.transform.localPosition = new Vector3(0, -150, 0);
		player = Slot<PlayerBall>("player");
		player.gameObject.SetActive(true);
		// The player needs an Image for its ball sprite and a collider, which Shoot passes with
		// the trigger message.
		player.gameObject.AddComponent<Image>();
		player.gameObject.AddComponent<SphereCollider>();
		// -220 is the rest height. Shoot counts the ball as landed when it is back at exactly this
		// local y.
		player.transform.localPosition = new Vector3(0, -220, 0);
		Slot<Target>("target").gameObject.AddComponent<Image>();
		Slot<GameObject>("targetParent").SetActive(true);
		Slot<Text>("movesText").gameObject.AddComponent<Animator>();
		Slot<Text>("tutorialText1").gameObject.SetActive(false);
		Slot<Text>("tutorialText2").gameObject.SetActive(false);
		Slot<Text>("clearText").gameObject.SetActive(false);
		// The ball sprites are named ball1 to ball5, so the player's sprite name can be checked as
		// "ball" plus its colour number.
		for (int i = 1; i <= 5; i++)
		{
			Slot<List<Sprite>>("spriteList").Add(new Sprite { name = "ball" + i });
			Slot<List<Sprite>>("deleteSpriteList").Add(new Sprite { name = "ray" + i });
		}
		Frames(1);
	}

	// one shot: the ball flies up; when it reaches the height of `hit`, physics reports the contact
	void Shoot(Target hit = null)
	{
		manager.BallStart();
		int frames = 0;
		// The loop always runs at least one frame. It ends when the ball is back at exactly -220
		// or after 200 frames, so a ball that never returns cannot hang a test.
		do
		{
			Frames(1);
			// A hit is judged by world height only. Once the ball has climbed to the target's y,
			// the trigger is sent once, and hit is cleared so later frames don't repeat it.
			if (hit != null && hit.transform.position.y <= player.transform.position.y)
			{
				hit.gameObject.SendMessage("OnTriggerEnter", player.GetComponent<Collider>());
				hit = null;
			}
		} while (player.transform.localPosition.y != -220 && ++frames < 200);
	}

	/// <summary>
	/// Signed shortest turn, in [-180, 180). C#'s % keeps the sign, hence the +540: from 350 to 10
	/// gives (-340 + 540) % 360 - 180 = 20, and from 10 to 350 gives -20.
	/// </summary>
	static float Turn(float from, float to) { return ((to - from) % 360 + 540) % 360 - 180; }

	// a turn per frame as "degrees*frames" runs
	static IEnumerable<string> Runs(List<float> turns)
	{
		var runs = new List<KeyValuePair<string, int>>();
		foreach (float t in turns)
		{
			// Two decimals in the invariant culture turn 5/6 into "0.83" and 1 into "1", so float
			// noise doesn't split a run. For example, turns 1, 1, 0 give "1*2" and "0*1".
			string v = t.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture);
			if (runs.Count > 0 && runs[runs.Count - 1].Key == v) runs[runs.Count - 1] = new KeyValuePair<string, int>(v, runs[runs.Count - 1].Value + 1);
			else runs.Add(new KeyValuePair<string, int>(v, 1));
		}
		return runs.Select(r => r.Key + "*" + r.Value);
	}

	/// <summary>
	/// First live target of the player's colour. First throws if none is left.
	/// </summary>
	Target Own() { return Targets.First(t => t != null && t.color == player.color); }

	[Fact]
	public void StartBuildsTheStageCirclesTargetsAndTexts()
	{
		Play(5);
		Frames(1);
		Assert.Equal("Stage 5", Slot<Text>("stageNumberText").text);
		Assert.Equal("3", Moves);
		// rows 6 and 7 of StageCircle, and nest 1 inside row 6's second target
		Assert.Equal(new[] { 1, 6, 3, 4, 3, 2, 5, 7, 1, 7, 2 }, Targets.Select(t => (int)t.color));
		Assert.Equal(new[] { .5f, 1, .4f, .4f, .4f, .5f, .5f, .4f, .4f, .4f, .4f }, Targets.Select(t => t.transform.localScale.x));
		// Targets are grouped by the grandparent of their dummy, which is the circle holding them.
		// GroupBy keeps first-seen order, so the groups hold 4, 3 and 4 targets, eleven in all.
		var circles = Targets.GroupBy(t => t.dummyObject.transform.parent.parent).ToList();
		Assert.Equal(new[] { 4, 3, 4 }, circles.Select(c => c.Count()));
		Assert.Equal(new Vector3(0, 60, 0), circles[0].Key.position);
		// The second circle is centred on Targets[1], the target the nest sits in.
		Assert.Equal(circles[1].Key.position, Targets[1].transform.position);
		Assert.Equal(new Vector3(0, -160, 0), circles[2].Key.position);
		foreach (var c in circles)
		{
			var a = c.Select(t => Mathf.Atan2(t.transform.position.y - c.Key.position.y, t.transform.position.x - c.Key.position.x) * Mathf.Rad2Deg).ToList();
			// Neighbours step by -360/n within 1.5 degrees: -90 on the four-target circles and
			// -120 on the three-target one.
			for (int i = 1; i < a.Count; i++) Assert.Equal(-360f / a.Count, Turn(a[i - 1], a[i]), 1.5f);
		}
		Assert.Contains(Targets, t => t.color == player.color && t.color < Target.TargetType.Nest);
		Assert.Equal("ball" + (int)player.color, player.GetComponent<Image>().sprite.name);
		Assert.False(Slot<Text>("tutorialText1").gameObject.activeSelf || Slot<Text>("tutorialText2").gameObject.activeSelf);
		// Each Play needs a fresh engine because it makes a new manager.
		for (int stage = 1; stage <= 2; stage++)
		{
			EngineHost.Reset();
			Play(stage);
			Assert.Equal(stage == 1, Slot<Text>("tutorialText1").gameObject.activeSelf);
			Assert.Equal(stage == 2, Slot<Text>("tutorialText2").gameObject.activeSelf);
		}
	}

	[Fact]
	public void OwnColorDestroysTargetsUntilTheStageIsCleared()
	{
		// Taking Server starts the game server on a free port and points the server setting at it.
		var server = Server;
		StageSelectManager.Level = 3;
		Play(4);
		Assert.Equal("4", Moves);
		// A hit on another colour: life goes from 5 to 4, all eight targets stay, and moves go
		// from 4 to 3.
		Shoot(Targets.First(t => t.color != player.color));
		Assert.Equal(4, LifeManager.Life);
		Assert.Equal(8, Targets.Count(t => t != null));
		Assert.Equal("3", Moves);
		// Each own-colour hit removes two targets (8 → 6 → 4 → 2 → 0) and uses no move. With 3 of
		// 4 moves left, the clear gives 2 stars, and those are saved and reported.
		for (int shot = 0; shot < 4; shot++)
		{
			Shoot(Own());
			Assert.Equal(6 - 2 * shot, Targets.Count(t => t != null));
			Assert.Equal(-220, player.transform.localPosition.y);
		}
		Assert.Equal(4, LifeManager.Life);
		Assert.Equal("3", Moves);
		Assert.True(ResultManager.Clear);
		Assert.Equal(2, ResultManager.Star);
		Assert.Equal(2, StageSelectManager.StarLoad(4));
		Assert.Equal(4, StageSelectManager.Level);
		Assert.True(Slot<Text>("clearText").gameObject.activeSelf);
		Assert.Equal(2, ((PlayGamesPlatform)Social.Active).ReportedScores.Single().Value);
		Settle();
		Assert.Contains(server.History, r => r["kind"] == "1" && r["int01"] == "4" && r["int04"] == "0");
	}

	[Fact]
	public void OutOfMovesOffersOneContinueThenTheGameIsOver()
	{
		Play(1);
		var dialog = Slot<GameObject>("continueParent");
		Shoot();
		// After a shot, the back key opens the confirmation dialog instead of leaving. 0.4 s is 24
		// frames.
		EngineHost.KeyDown(KeyCode.Escape);
		Seconds(0.4f);
		Assert.True(Slot<GameObject>("stageBackDialog").activeSelf);
		for (int shot = 0; shot < 4; shot++) Shoot();
		Assert.Equal("0", Moves);
		Assert.True(dialog.activeSelf);
		// Yes grants exactly one more move. Running out again brings no second dialog, only a
		// failed result.
		manager.YesButton();
		Assert.False(dialog.activeSelf);
		Assert.Equal("1", Moves);
		Shoot();
		Assert.False(dialog.activeSelf);
		Assert.False(ResultManager.Clear);
		Assert.Equal(0, ResultManager.Star);
		Assert.Equal(1, ResultManager.StageNumber);
		Assert.Equal("Main", Scene);
		Seconds(0.4f);
		Assert.Equal("Result", Scene);
	}

	[Fact]
	public void CirclesTurnByPatternAndTheBaseChildKeepsItsRotation()
	{
		// speed 1, direction, pattern: Normal, Normal reversed, Stop90, Slowly45, Accel180, and the
		// last three reversed (they pass 0/360 at once)
		var set = new[] { new[] { 0, 1 }, new[] { 1, 1 }, new[] { 0, 3 }, new[] { 0, 6 }, new[] { 0, 9 }, new[] { 1, 3 }, new[] { 1, 6 }, new[] { 1, 9 } };
		// Each circle gets speed 1, the direction and pattern of its entry, and false, 0, 0 for
		// the rest.
		var circles = set.Select(p => { var c = Make<Circle>(); c.Initialize(1, p[0], p[1], false, 0, 0); return c; }).ToList();
		var child = new GameObject("base").AddComponent<CircleBaseChild>();
		child.transform.SetParent(circles[0].transform, false);
		child.transform.localEulerAngles = new Vector3(0, 0, 30);
		var d = circles.Select(c => new List<float>()).ToList();
		for (int f = 0; f < 330; f++)
		{
			var z = circles.Select(c => c.transform.eulerAngles.z).ToList();
			Frames(1);
			for (int i = 0; i < z.Count; i++) d[i].Add(Turn(z[i], circles[i].transform.eulerAngles.z));
		}
		// 5/6 of a degree per frame over 330 frames makes 275 degrees, the final angle asserted
		// below. The child's world z stays at 30 all the same.
		Assert.Equal(new[] { "0.83*330" }, Runs(d[0]));
		Assert.Equal(new[] { "-0.83*330" }, Runs(d[1]));
		Assert.Equal(new[] { "1*91", "0*29", "1*90", "0*29" }, Runs(d[2]).Take(4));
		Assert.Equal(new[] { "1*46", "0.67*68", "1*45", "0.67*68" }, Runs(d[3]).Take(4));
		Assert.Equal(new[] { "0.83*217", "1.67*108" }, Runs(d[4]).Take(2));
		Assert.Equal(new[] { "-1*90", "0*29", "-1*91" }, Runs(d[5]).Take(3));
		Assert.Equal(new[] { "-1*45", "-0.67*68" }, Runs(d[6]).Take(2));
		Assert.Equal(new[] { "-0.83*217", "-1.67*108" }, Runs(d[7]).Take(2));
		Assert.Equal(275, circles[0].transform.eulerAngles.z, 0.1f);
		Assert.Equal(30, child.transform.eulerAngles.z, 0.01f);
	}

	[Fact]
	public void EachStageTakesTheRowsAfterThoseOfTheStagesBefore()
	{
		var colors = new[] { "", "1111", "121212", "1233210", "12341234" };
		var moves = new[] { "", "5", "5", "4", "4" };
		for (int stage = 1; stage <= 4; stage++)
		{
			EngineHost.Reset();
			Play(stage);
			Assert.Equal(colors[stage], string.Concat(Targets.Select(t => (int)t.color)));
			Assert.Equal(moves[stage], Moves);
		}
	}

	[Fact]
	public void StarsFollowTheMovesLeftAndOnlyABetterRecordIsKept()
	{
		// stage 4: 4 moves; misses before the 4 clearing shots
		foreach (var run in new[] { new[] { 0, 3, 3 }, new[] { 2, 2, 2 }, new[] { 3, 1, 2 } })
		{
			// Each run gives the misses, then the expected stars, then the saved record, which
			// starts at 2. Zero misses give 3 stars, which replace it. Two misses give 2. Three
			// misses give 1 star, and the saved 2 stays.
			EngineHost.Reset();
			StageSelectManager.StarRecord(4, 2);
			StageSelectManager.Level = 5;
			Play(4);
			for (int miss = 0; miss < run[0]; miss++) Shoot();
			for (int shot = 0; shot < 4; shot++) Shoot(Own());
			Assert.Equal(run[1], ResultManager.Star);
			Assert.Equal(run[2], StageSelectManager.StarLoad(4));
			Assert.Equal(5, StageSelectManager.Level);
		}
	}

	[Fact]
	public void NestTargetsMustBeClearedAndBombsNeedNot()
	{
		Play(5);
		// Clear is checked before each shot, so it may turn true only after the eighth. The three
		// targets left, one Nest and two Bombs, don't block it.
		for (int shot = 1; shot <= 8; shot++)
		{
			Assert.False(ResultManager.Clear);
			Shoot(Own());
		}
		Assert.True(ResultManager.Clear);
		Assert.Equal(3, ResultManager.Star);
		Assert.Equal(new[] { Target.TargetType.Nest, Target.TargetType.Bomb, Target.TargetType.Bomb }, Targets.Where(t => t != null).Select(t => t.color));
	}

	[Fact]
	public void BackKeyBeforeTheFirstShotLeavesAtOnceAndNoEndsTheGame()
	{
		Play(1);
		// Before the first shot the back key goes to the Stage scene and costs no life.
		EngineHost.KeyDown(KeyCode.Escape);
		Seconds(0.4f);
		Assert.Equal("Stage", Scene);
		Assert.Equal(5, LifeManager.Life);

		EngineHost.Reset();
		Play(1);
		// Five misses use up stage 1's moves. No closes the continue dialog and ends the game with
		// 0 stars.
		for (int shot = 0; shot < 5; shot++) Shoot();
		manager.NoButton();
		Assert.False(Slot<GameObject>("continueParent").activeSelf);
		Assert.Equal(0, ResultManager.Star);
		Seconds(0.4f);
		Assert.Equal("Result", Scene);
	}
}
