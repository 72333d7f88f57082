// The basket mode played in the engine stand-in as a player drives it.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BasketTests : SceneTest
{
	/// <summary>
	/// Manager built by the latest Play call; each test that calls Play again drops the earlier one
	/// and reads from the new one.
	/// </summary>
	BasketManager bm;

	/// <summary>
	/// Fetches the manager's member named f as T, so tests reach serialized fields by the names the
	/// scene uses, misspellings included.
	/// </summary>
	T F<T>(string f) { return Get<T>(bm, f); }
	string Txt(string f) { return F<Text>(f).text; }

	/// <summary>
	/// Every test starts with the movie flag cleared, so no earlier test's setting leaks into the
	/// scene it builds.
	/// </summary>
	public BasketTests() { BasketManager.MovieShowFlg = false; }

	// the scene: the manager with its lists filled, then its first frame
	void Play(int stage, bool scoreMode = false)
	{
		// Both statics are set before Make, so the new manager reads the stage and the mode when
		// it starts.
		BasketManager.StageNumber = stage;
		BasketManager.ScoreMode = scoreMode;
		// A ball choice of 0 is replaced by 1; a test that sets its own ball (such as 12 in score
		// mode) keeps it.
		if (BallChangeManager.SelectBall == 0) BallChangeManager.SelectBall = 1;
		bm = Make<BasketManager>();
		// Ten digit sprites, one per digit 0 to 9, which the manager indexes by digit.
		for (int i = 0; i < 10; i++) F<List<Sprite>>("plusSpriteList").Add(new Sprite { name = "digit" + i });
		// Five steps for each of the five tutorial lists, all hidden, so a test can check which
		// step the manager turns on.
		foreach (string list in new[] { "tutorialStage1List", "tutorialStage2List", "tutorialStage3List", "tutorialStage4List", "tutorialStage5List" })
			for (int i = 0; i < 5; i++) { F<List<GameObject>>(list).Add(new GameObject(list + i)); F<List<GameObject>>(list)[i].SetActive(false); }
		// Three defense objects are added to the scene's list before the first frame.
		for (int i = 0; i < 3; i++) F<List<GameObject>>("defenseList").Add(new GameObject("defense" + i));
		// Both start visible so the tests can see the manager hide them, as StartStage and the
		// gravity buttons are expected to do.
		F<GameObject>("nextButton").SetActive(true);
		F<GameObject>("sportsHall").SetActive(true);
		// the special-ball logo: an animated child of the special effect
		GameObject logo = F<GameObject>("specialEffectLogoAnimation");
		// The logo sits under the special effect, so hiding the effect also hides the logo.
		logo.transform.SetParent(F<GameObject>("specialEffect").transform);
		logo.SetActive(true);
		logo.AddComponent<Animator>().runtimeAnimatorController = new RuntimeAnimatorController();
		Ball template = F<Ball>("ball");
		// Three ball materials in the order special, silver, gold, so a lookup by index reaches
		// the one it names.
		for (int i = 0; i < 3; i++) Get<List<Material>>(template, "materialList").Add(new Material { name = "special silver gold".Split(' ')[i] });
		// Twelve user materials, one for each SelectBall value from 1 to 12.
		for (int i = 0; i < 12; i++) Get<List<Material>>(template, "userMaterialList").Add(new Material { name = "user" + i });
		// Only after all lists are filled does the first frame run, so the manager's start sees
		// full lists.
		Frames(1);
	}

	/// <summary>
	/// Ball waiting at the throwing spot; null until one has been made.
	/// </summary>
	Ball Next { get { return F<Ball>("nextBall"); } }
	/// <summary>
	/// Ball in flight after a flick; null before the first launch or after a cancelled flick.
	/// </summary>
	Ball Current { get { return F<Ball>("currentBall"); } }

	// a flick from y0 up to y1 on the shoot button, one frame of drag between
	void Flick(float y0, float y1)
	{
		// The mouse goes down before the button press so the manager records the flick's start at
		// y0.
		EngineHost.MouseDown(new Vector3(360, y0, 0));
		bm.InjectionButtonDown();
		EngineHost.MouseMove(new Vector3(360, y1, 0));
		// One frame with the pointer at y1 lets the manager read the drag before release; the
		// power comes from y1 minus y0.
		Frames(1);
		EngineHost.MouseUp(new Vector3(360, y1, 0));
		// Release at y1 ends the flick; a drag that is too short launches nothing.
		bm.InjectionButtonUp();
	}

	// the contacts physics would deliver to the flying ball
	void Pass(string tag) { Current.gameObject.SendMessage("OnTriggerEnter", new GameObject(tag) { tag = tag }.AddComponent<BoxCollider>()); }
	/// <summary>
	/// Each contact is a new object with the given tag, so only the tag tells the ball what it
	/// touched.
	/// </summary>
	void Hit(string tag) { Current.gameObject.SendMessage("OnCollisionEnter", new Collision(new GameObject(tag) { tag = tag })); }
	/// <summary>
	/// A full goal: a strong flick, then each named contact with four frames after it, then Check
	/// before Goal, since the rules test shows a Goal pass alone does not count.
	/// </summary>
	void Goal(params string[] contacts)
	{
		Flick(100, 500);
		foreach (string c in contacts) { Hit(c); Frames(4); }
		Pass("Check");
		Pass("Goal");
		// 0.6 s settles the shot so the next call starts with a fresh ball.
		Seconds(0.6f);
	}
	/// <summary>
	/// A floor contact ends the shot as a miss and costs one from the chain counter.
	/// </summary>
	void Miss() { Flick(100, 500); Hit("Floor"); Seconds(0.6f); }

	[Fact]
	public void StartStageListsConditionsAndMakesTheFirstBallAtItsSpot()
	{
		// Stage 9 has two goals to make, 5 moves and a special ball first; the player stands at z
		// −3.5 and turns 45° about the centre.
		InCulture("de-DE", () => Play(9));	// a comma locale reads the table's 3.5 all the same
		Assert.Equal("クリア条件\n・2 回シュートを決める\n\n\nゲームオーバー条件\n・MOVESが0になる\n・SpecialBallをはずす\n", Txt("conditionText"));
		Assert.Equal("Stage 9", Txt("gStageNumberText"));
		Assert.Equal("Stage 9", Txt("cStageNumberText"));
		Assert.Equal("9", Txt("stageNumberText"));
		Assert.Equal("5", Txt("gMovesText"));
		Assert.True(Next.gameObject.activeSelf);
		Assert.True(Next.rigidBody.isKinematic);
		Assert.Equal(Ball.BallType.Special, Next.Type);
		Assert.Equal(-3.5f, F<GameObject>("player").transform.localPosition.z, 3);
		Assert.Equal(45f, F<GameObject>("playerRotateCenter").transform.localEulerAngles.y, 3);
		// The next button turned on in Play is expected to be hidden at the start of a stage.
		Assert.False(F<GameObject>("nextButton").activeSelf);
	}

	[Fact]
	public void AFlickUpLaunchesTheBallAndAShortOneIsCancelled()
	{
		Play(6);
		// A drag of 30 px is too short: the waiting ball stays kinematic and no ball is in flight.
		Flick(100, 130);
		Assert.True(Next.rigidBody.isKinematic);
		Assert.Null(Current);
		Flick(100, 400);
		// A drag of 300 px reads as half power on the gauge.
		Assert.Equal(0.5f, F<Image>("powerGauge").fillAmount, 3);
		Assert.False(Current.rigidBody.isKinematic);
		Vector3 v = Current.rigidBody.velocity, at = Current.transform.position;
		// The launch sends the ball up and away from the player, so it moves on in z over the next
		// ten frames.
		Assert.True(v.y > 0 && v.z > 0);
		Frames(10);
		Assert.True(Current.transform.position.z > at.z);
	}

	[Fact]
	public void GoalsScoreByContactAndComboAndAFloorContactIsAMiss()
	{
		Play(6);
		// A clean goal scores 3, one off the ring 2 (5), one off the board 1 (6); three goals in a
		// row show the combo.
		Goal();
		Assert.Equal("SCORE : 3", Txt("socreText"));
		Assert.Equal("1/4", Txt("cNumText"));
		Goal("Ring");
		Assert.Equal("SCORE : 5", Txt("socreText"));
		Assert.Equal("2", Txt("countText"));
		Goal("Board");
		Assert.Equal("SCORE : 6", Txt("socreText"));
		Assert.Equal("3", Txt("countText"));
		Assert.True(F<GameObject>("comboParent").activeSelf);
		// The miss hides the combo, drops the chain from 3 to 2 and the moves to 4.
		Miss();
		Assert.False(F<GameObject>("comboParent").activeSelf);
		Assert.Equal("2", Txt("gChainText"));
		Assert.Equal("4", Txt("gMovesText"));
		// After the miss the next clean goal adds its plain 3 (to 9) and the combo stays hidden.
		Goal();
		Assert.Equal("SCORE : 9", Txt("socreText"));
		Assert.False(F<GameObject>("comboParent").activeSelf);
	}

	[Fact]
	public void ClearGivesMedalsStarsCoinsForNewMedalsLevelLifeAndBests()
	{
		// Reading Server starts the server before play, so the clear's history row and ranking
		// entry have somewhere to arrive.
		var server = Server;
		StageSelectManager.Level = 7;
		StageSelectManager.StarRecord(8, 1);
		// Level 7, one medal on stage 8 and 3 lives, so clearing stage 8 raises each of these by
		// one.
		LifeManager.Life = 3;
		// 18 points > Star3: medals 2 and 3 are new
		Play(8);
		// Six clean goals at 3 each make 18.
		for (int i = 0; i < 6; i++) Goal();
		Frames(2);
		// The dialog waits: two frames after the last goal it is still hidden, two seconds later
		// it shows.
		Assert.False(F<GameObject>("clearDialog").activeSelf);
		Seconds(2);
		Assert.True(F<GameObject>("clearDialog").activeSelf);
		Assert.Equal("Score : 18", Txt("clearScoreText"));
		Assert.True(F<GameObject>("clearMedal3").activeSelf);
		Assert.Equal(3, StageSelectManager.StarLoad(8));
		Assert.Equal(50, ItemManager.Coin);
		Assert.Equal("+50", Txt("coinText"));
		// Clearing the stage at the level's edge raises the level from 7 to 8 and gives a life, 3
		// to 4.
		Assert.Equal(8, StageSelectManager.Level);
		Assert.Equal(4, LifeManager.Life);
		Assert.Equal(18, BasketManager.HighScoreLoad(8));
		Assert.Equal(18, LoginTimer.DailyBest);
		Assert.False(F<GameObject>("gameOverDialog").activeSelf);
		// Settle lets the sends finish before the server's history and ranking are read.
		Settle();
		// The history row records kind 1, stage 8 in int01 and score 18 in int03.
		Assert.Contains(server.History, r => r["kind"] == "1" && r["int01"] == "8" && r["int03"] == "18");
		Assert.Equal(18, server.Ranking.Single(r => r.generateId == Utility.GenerateId).score);
	}

	[Fact]
	public void MissingTheConditionsIsGameOverWithTheUnmetTextsRed()
	{
		// At level 5 a failure on stage 6 must leave the level as it is.
		StageSelectManager.Level = 5;
		Play(6);
		Goal();
		// One goal of the four needed, then three misses, which use up the chain.
		for (int i = 0; i < 3; i++) Miss();
		Seconds(2);
		Assert.True(F<GameObject>("gameOverDialog").activeSelf);
		Assert.False(F<GameObject>("clearDialog").activeSelf);
		// The unmet goal count turns red; no medal is stored, yet the 3 points still become the
		// stage's high score.
		Assert.Equal(Color.red, F<Text>("cNumText").color);
		Assert.Equal(0, StageSelectManager.StarLoad(6));
		Assert.Equal(5, StageSelectManager.Level);
		Assert.Equal(3, BasketManager.HighScoreLoad(6));
	}

	[Fact]
	public void ScoreModeRunsTheClockWithComboAndBallBonusAndPaysCoins()
	{
		// A fixed seed makes the bonus-ball draws the same on each run.
		Random.InitState(3);
		// Ball 12 adds 30 % to the final score, as the result below shows.
		BallChangeManager.SelectBall = 12;
		Play(1, true);
		// In score mode the item dialog is open at the start and the play waits until it closes.
		Assert.True(F<GameObject>("itemUseDilaog").activeSelf);
		// the item dialog closes with the gold item: silver and gold balls come, drawn from the seed
		bm.ItemGoldButton();
		bm.ItemStartButton();
		Assert.False(F<GameObject>("itemUseDilaog").activeSelf);
		// 4.2 s covers the countdown before the first ball can be thrown.
		Seconds(4.2f);
		var log = new List<string>();
		// Each entry pairs the ball thrown with the score after its goal: Thrice 9×10 = 90; Normal
		// 30 (120); Thrice 90×1.1 = 99 (219); Normal 33 (252); Twice 66 (318); Twice 60×1.3 = 78
		// (396).
		for (int i = 0; i < 6; i++) { string type = Next.Type + " "; Goal(); log.Add(type + Txt("socreText")); }
		// Excellent 3/6/9 by ball ×10, ×1.1 from the 3rd goal in a row, ×1.3 from the 6th
		Assert.Equal("Thrice SCORE : 90,Normal SCORE : 120,Thrice SCORE : 219,Normal SCORE : 252,Twice SCORE : 318,Twice SCORE : 396",
			string.Join(",", log));
		// The clock shows 01:01 with each "1" spaced for the font.
		Assert.Equal("0 1:0 1", Txt("gTimeText"));
		// 62 s runs the clock out; the miss then leaves one last ball to throw.
		Seconds(62);
		Miss();
		Assert.True(F<GameObject>("lastBallObject").activeSelf);
		Seconds(1);
		Goal();
		Assert.False(F<GameObject>("scoreModeDialog").activeSelf);
		Seconds(2);
		Assert.True(F<GameObject>("scoreModeDialog").activeSelf);
		// 456 points and 30 % for ball 12; 15 % of 592 in coins
		Assert.Equal("592", Txt("scoreNumText"));
		// With no earlier best, the whole 592 shows as the gain over the best.
		Assert.Equal("592 (+592)", Txt("scoreBestText"));
		Assert.Equal("7 (87.5%)", Txt("scoreShootRateText"));
		Assert.Equal("1 (12.5%)", Txt("scoreMissText"));
		Assert.Equal("+88", Txt("coinScoreModeText"));
		Assert.Equal(88, ItemManager.Coin);
		Assert.Equal(592, BasketManager.ScoreModeBest);
		// The longest run of goals in a row, six, is kept as the mode's best combo.
		Assert.Equal(6, BasketManager.ScoreModeCombo);
	}

	/// <summary>
	/// Presses a button, then waits half a second for the fade that follows.
	/// </summary>
	void Press(System.Action button) { button(); Seconds(0.5f); }

	[Fact]
	public void PauseFreezesThePlayAndTheButtonsLeaveAfterTheFade()
	{
		Play(6);
		Flick(100, 500);
		// Pausing in mid-flight sets the time scale to 0, so thirty frames leave the ball where it
		// was.
		bm.PauseButton();
		Assert.Equal(0f, Time.timeScale);
		Assert.True(F<GameObject>("pauseDialog").activeSelf);
		Vector3 at = Current.transform.position;
		Frames(30);
		Assert.Equal(at, Current.transform.position);
		// The same button resumes: the scale returns to 1 and the ball moves again within two
		// frames.
		bm.PauseButton();
		Assert.Equal(1f, Time.timeScale);
		Assert.False(F<GameObject>("pauseDialog").activeSelf);
		Frames(2);
		Assert.NotEqual(at, Current.transform.position);

		// With no lives a retry shows the no-life dialog and the scene stays Main.
		LifeManager.Life = 0;
		Press(bm.RetryButton);
		Assert.True(F<GameObject>("noLifeDialog").activeSelf);
		Assert.Equal("Main", Scene);
		LifeManager.Life = 2;
		// With two lives the scene loads between 0.2 s and 0.4 s after the press and one life is
		// spent.
		bm.RetryButton();
		Seconds(0.2f);
		Assert.Equal("Main", Scene);
		Seconds(0.2f);
		Assert.Equal("Game", Scene);
		Assert.Equal(1, LifeManager.Life);

		Play(6);
		// Next moves to stage 7 and spends the last life; the output then holds two "Scene: Game"
		// loads, so splitting on it gives three parts.
		Press(bm.NextButton);
		Assert.Equal(7, BasketManager.StageNumber);
		Assert.Equal(0, LifeManager.Life);
		Assert.Equal(3, Output.ToString().Split("Scene: Game").Length);
		Play(7);
		Press(bm.StageButton);
		Assert.Equal("Stage", Scene);
		Play(7);
		Press(bm.TitleButton);
		Assert.Equal("Title", Scene);
		Play(1, true);
		// From score mode the stage button leads to the title and clears the score-mode flag.
		Press(bm.StageButton);
		Assert.Equal("Title", Scene);
		Assert.False(BasketManager.ScoreMode);
	}

	[Fact]
	public void AdsGiveLivesAndAContinueGivesTheNextPlayOneMore()
	{
		Play(6);
		// The ad button object must exist before the recover buttons are pressed.
		Make<UnityAdsStageButton>("UnityAdsStageButton");
		LifeManager.Life = 0;
		// With no lives the first press hides the no-life dialog without a life; the second gives
		// one, and the next frame brings a second from the ad reward.
		bm.LifeRecoverButton();
		Assert.False(F<GameObject>("noLifeDialog").activeSelf);
		Assert.Equal(0, LifeManager.Life);
		bm.LifeRecoverButton();
		Assert.Equal(1, LifeManager.Life);
		Frames(1);
		Assert.Equal(2, LifeManager.Life);

		Play(6);
		Make<UnityAdsNextButton>("UnityAdsNextButton");
		// The rewarded continue keeps the lives at 2 and reloads the game.
		Press(bm.UnityAdsYesButton);
		Assert.Equal(2, LifeManager.Life);
		Assert.Equal("Game", Scene);
		// with the rewarded ad used up the continue goes through Unity Ads and adds to the next play
		foreach (var c in new[] { (6, "MISS+1", "gChainText", "4"), (8, "BALL+1", "gMovesText", "7"), (5, "TIME+3", "gTimeText", "00:33") })
		{
			Play(c.Item1);
			Assert.Equal(c.Item2, Txt("movieText"));
			// Recover, then yes, so the continue goes through the ad and the bonus lands in the
			// next play of the same stage.
			bm.LifeRecoverButton();
			Press(bm.UnityAdsYesButton);
			Play(c.Item1);
			Assert.Equal(c.Item4, Txt(c.Item3));
			// Leaving for the stage screen ends the play before the next case.
			Press(bm.StageButton);
		}
	}

	[Fact]
	public void TutorialsWalkShotByShotAndAreRecordedDone()
	{
		Play(1);
		var steps = F<List<GameObject>>("tutorialStage1List");
		var shown = new List<string>();
		for (int i = 0; i < 5; i++)
		{
			// Records which step is shown and the goal count before each miss.
			shown.Add(steps.FindIndex(g => g.activeSelf) + " " + Txt("cNumText"));
			Miss();
		}
		// the 4th step points at the clear condition in red
		Assert.Equal("0 0/1,1 0/1,2 0/1,3 0/<color=red>1</color>,4 0/1", string.Join(",", shown));
		// Walking through all five steps marks stage 1's tutorial done, so a replay shows none of
		// its steps.
		Assert.Equal(1, StageSelectManager.TutorialLoad(1));
		Press(bm.RetryButton);
		Play(1);
		Assert.DoesNotContain(F<List<GameObject>>("tutorialStage1List"), g => g.activeSelf);

		// the special ball's logo stops at the tutorial; a tap (after a second) ends it for good
		Press(bm.RetryButton);
		Play(9);
		GameObject special = F<List<GameObject>>("tutorialStage5List")[0];
		// The special-ball tutorial step shows between 0.5 s and 0.6 s into the play.
		Seconds(0.5f);
		Assert.False(special.activeSelf);
		Seconds(0.1f);
		Assert.True(special.activeSelf);
		// A tap within the first second is ignored; one after that hides the step and records the
		// special tutorial as seen.
		bm.InjectionButtonDown();
		Assert.True(special.activeSelf);
		Seconds(1);
		bm.InjectionButtonDown();
		Assert.False(special.activeSelf);
		Assert.Equal(1, StageSelectManager.Special);
		Press(bm.RetryButton);
		// With the record set, stage 9 no longer shows that step even after a second.
		Play(9);
		Seconds(1);
		Assert.False(F<List<GameObject>>("tutorialStage5List")[0].activeSelf);
	}

	[Fact]
	public void CameraSupportAndGravityButtonsChangeWhatTheyName()
	{
		Play(6);
		// The camera moves in its own local space; yaw is turned on its parent.
		Transform cam = F<Camera>("mainCamera").transform, parent = F<GameObject>("cameraParent").transform;
		Vector3 at = cam.localPosition;
		// 300 px of drag moves the camera one unit up, −600 px two units back.
		bm.CameraMoveUpDown(300);
		bm.CameraMoveFrontBack(-600);
		Assert.Equal(at + new Vector3(0, 1, -2), cam.localPosition);
		// A drag of −20 tilts the camera to 20° and one of 30 turns its parent 30°.
		bm.CameraXRotateButton(-20);
		Assert.Equal(20f, cam.localEulerAngles.x, 3);
		bm.CameraYRotateButton(30);
		Assert.Equal(30f, parent.localEulerAngles.y, 3);
		// The player's turn centre moves from 45° to 60°; 300 px moves the player to z −3.
		bm.ButtonRotateCenter(15);
		Assert.Equal(60f, F<GameObject>("playerRotateCenter").transform.localEulerAngles.y, 3);
		bm.ButtonMoveFrontBack(300);
		Assert.Equal(-3f, F<GameObject>("player").transform.localPosition.z, 3);
		GameObject side = F<Camera>("sideCamera").gameObject;
		side.SetActive(false);
		// The side camera button swaps the active camera, even when the side one starts hidden.
		bm.SideCameraButton();
		Assert.False(cam.gameObject.activeSelf);
		Assert.True(side.activeSelf);

		Frames(1);
		// The support rate starts at 0.75; +0.1 makes 0.85, −2 stops at 0 and reset sets 1.
		Assert.Equal("ブレ率 0.75", Txt("DebugSupportLeftRight"));
		bm.SupportButton(0.1f);
		Frames(1);
		Assert.Equal("ブレ率 0.85", Txt("DebugSupportLeftRight"));
		bm.SupportButton(-2f);
		Frames(1);
		Assert.Equal("ブレ率 0", Txt("DebugSupportLeftRight"));
		bm.SupportResetButton();
		Frames(1);
		Assert.Equal("ブレ率 1", Txt("DebugSupportLeftRight"));

		// The stage's gravity starts at −14.7; the light button sets −4.9 and hides the sports
		// hall, a second press restores both, and heavy sets −44.1.
		Assert.Equal(-14.7f, Physics.gravity.y, 3);
		bm.GravityChangeLight();
		Assert.Equal(-4.9f, Physics.gravity.y, 3);
		Assert.False(F<GameObject>("sportsHall").activeSelf);
		bm.GravityChangeLight();
		Assert.Equal(-14.7f, Physics.gravity.y, 3);
		Assert.True(F<GameObject>("sportsHall").activeSelf);
		bm.GravityChangeHeavy();
		Assert.Equal(-44.1f, Physics.gravity.y, 3);
	}

	[Fact]
	public void Rules_AGoalCountsOnlyFromAboveAndBeforeTheFloorAndARingGraceKeepsExcellent()
	{
		Play(6);
		Flick(100, 500);
		// A Goal pass with no Check before it does not count.
		Pass("Goal");
		Assert.Equal("0/4", Txt("cNumText"));
		// After a floor contact a goal does not count either; the floor turns the shot into a
		// miss, so the chain drops to 2.
		Hit("Floor");
		Pass("Check");
		Pass("Goal");
		Seconds(0.6f);
		Assert.Equal("0/4", Txt("cNumText"));
		Assert.Equal("2", Txt("gChainText"));
		Flick(100, 500);
		// A goal one frame after a ring contact still scores the clean 3.
		Hit("Ring");
		Frames(1);
		Pass("Check");
		Pass("Goal");
		Seconds(0.6f);
		Assert.Equal("SCORE : 3", Txt("socreText"));
		Flick(100, 500);
		// A board contact then a ring one, four frames before the goal, adds only 1 (3 to 4).
		Hit("Board");
		Hit("Ring");
		Frames(4);
		Pass("Check");
		Pass("Goal");
		Assert.Equal("SCORE : 4", Txt("socreText"));
	}

	[Fact]
	public void Rules_MedalsNeedMoreThanStar2AndStar3()
	{
		// The loop runs a play that meets Star2 exactly and one that meets Star3 exactly.
		foreach (int star3 in new[] { 0, 1 })
		{
			// 7 points (= Star2) keep one medal, 12 (= Star3) two
			Play(8);
			Goal(); Goal();
			// Star2 case: 3 + 3 + 1 = 7 points; Star3 case: four clean goals, 12 points; misses
			// fill the moves.
			if (star3 == 0) { Goal("Board"); Miss(); Miss(); Miss(); }
			else { Goal(); Goal(); Miss(); Miss(); }
			Seconds(2);
			Assert.True(F<GameObject>("clearDialog").activeSelf);
			Assert.Equal(star3 + 1, StageSelectManager.StarLoad(8));
			// coins for the new medals only: the first, then the second
			Assert.Equal(star3 == 0 ? TitleManager.CoinMedalRate1 : TitleManager.CoinMedalRate1 + TitleManager.CoinMedalRate2, ItemManager.Coin);
			Assert.Equal(star3 == 1, F<GameObject>("clearMedal2").activeSelf);
			Assert.False(F<GameObject>("clearMedal3").activeSelf);
			// Retrying ends this play before the next case.
			Press(bm.RetryButton);
		}
	}

	[Fact]
	public void Rules_TheClockStartsAtTheFirstShotAndReadsMinutesAndSeconds()
	{
		// Stage 5's clock shows 00:30 and does not run before the first shot.
		Play(5);
		Seconds(2);
		Assert.Equal("00:30", Txt("gTimeText"));
		var seen = new List<string>();
		Flick(100, 500);
		Hit("Floor");
		// Samples the clock once a second after the first shot, 32 times.
		for (int i = 0; i < 32; i++) { Seconds(1); seen.Add(Txt("gTimeText")); }
		// a "1" is spaced for the font; the time-out with 0 of 3 goals is game over
		Assert.Equal(new[] { "00:2 1", "00:20", "00: 19", "00: 1 1", "00: 10", "00:09", "00:0 1", "00:00" },
			new[] { seen[8], seen[9], seen[10], seen[18], seen[19], seen[20], seen[28], seen[31] });
		Assert.Equal(Color.red, F<Text>("gTimeText").color);
		Assert.True(F<GameObject>("gameOverDialog").activeSelf);
	}

	[Fact]
	public void Rules_MissingTheSpecialBallEndsTheGameWithBallsLeft()
	{
		// With the special tutorial marked seen, its step does not hold the throw back.
		StageSelectManager.Special = 1;
		Play(9);
		// While the logo's clip is still running, a flick launches nothing.
		Flick(100, 500);
		Assert.Null(Current);
		// the logo's clip ends off to the left; then the special ball can be thrown
		F<GameObject>("specialEffectLogoAnimation").transform.localPosition = new Vector3(-400, 0, 0);
		Flick(100, 500);
		Assert.Equal(Ball.BallType.Special, Current.Type);
		// Missing the special ball leaves 4 moves yet still shows the failure effect and game
		// over.
		Hit("Floor");
		Seconds(2);
		Assert.Equal("4", Txt("gMovesText"));
		Assert.True(F<GameObject>("failureEffect").activeSelf);
		Assert.True(F<GameObject>("gameOverDialog").activeSelf);
	}

	[Fact]
	public void Rules_LightGravityStageHasAShotClockAndAHeldFlickLetsGo()
	{
		// Stage 7 uses light gravity and hides the sports hall from the start.
		Play(7);
		Assert.Equal(-4.9f, Physics.gravity.y, 3);
		Assert.False(F<GameObject>("sportsHall").activeSelf);
		// Pressing and dragging without release: the ball leaves on its own between 0.4 s and 0.5
		// s.
		EngineHost.MouseDown(new Vector3(360, 100, 0));
		bm.InjectionButtonDown();
		EngineHost.MouseMove(new Vector3(360, 400, 0));
		Seconds(0.4f);
		Assert.Null(Current);
		Seconds(0.1f);
		Assert.False(Current.rigidBody.isKinematic);
		Hit("Floor");
		Seconds(1.5f);
		// The shot clock shows 4 for the next ball.
		Assert.Equal("4", Txt("oneTimerText"));
		Ball waiting = Next;
		// The waiting ball is still kinematic at 3.4 s; 0.2 s later the clock has thrown it.
		Seconds(3.4f);
		Assert.True(waiting.rigidBody.isKinematic);
		Seconds(0.2f);
		Assert.Same(waiting, Current);
		Assert.False(Current.rigidBody.isKinematic);
	}

	[Fact]
	public void Rules_AReplayedClearRaisesNothingTwice()
	{
		// Level 8 and three medals on stage 8 are already recorded, so a clear adds no level, life
		// or coin.
		StageSelectManager.Level = 8;
		StageSelectManager.StarRecord(8, 3);
		LifeManager.Life = 3;
		Play(8);
		for (int i = 0; i < 6; i++) Goal();
		Seconds(2);
		Assert.True(F<GameObject>("clearDialog").activeSelf);
		Assert.Equal(8, StageSelectManager.Level);
		Assert.Equal(3, LifeManager.Life);
		Assert.Equal(0, ItemManager.Coin);
	}

	[Fact]
	public void Rules_ScoreModeTimeItemAndAScoreUnderTheBest()
	{
		// A best of 1000 stays above anything this play can make.
		BasketManager.ScoreModeBest = 1000;
		Play(1, true);
		// The time item starts the clock at 01:09, with the "1" spaced.
		bm.ItemTimeButton();
		bm.ItemStartButton();
		// The money dialog shown here is expected to be hidden again by the result.
		F<GameObject>("moneyDialog").SetActive(true);
		Seconds(4.2f);
		Assert.Equal("0 1:09", Txt("gTimeText"));
		Seconds(68);
		Miss();
		Seconds(1);
		Goal("Board");
		Seconds(2);
		// A Board goal scores 10, so the best shows 1000 and the gap as −990, and no new record
		// shows.
		Assert.Equal("1000 (-990)", Txt("scoreBestText"));
		Assert.False(F<GameObject>("newRecord").activeSelf);
		Assert.False(F<GameObject>("moneyDialog").activeSelf);
		Assert.Equal(1000, BasketManager.ScoreModeBest);
	}

	[Fact]
	public void Rules_ScoreModeWaitsForTheItemDialogAndItsChoiceLastsOnePlay()
	{
		Play(1, true);
		// Choosing the silver item does not close the dialog; no ball is made until start is
		// pressed.
		bm.ItemSilverButton();
		Seconds(1);
		Assert.Null(Next);
		bm.ItemStartButton();
		Frames(1);
		Assert.NotNull(Next);
		Assert.True(BasketManager.ItemSilver);
		// A new play clears the silver flag, so the item lasts one play.
		Play(1, true);
		Assert.False(BasketManager.ItemSilver);
	}

	[Fact]
	public void Rules_ANewPlayerHasFullLivesForTheFirstRetry()
	{
		Play(6);
		// A first retry finds the full four lives and loads the game without the no-life dialog.
		Press(bm.RetryButton);
		Assert.False(F<GameObject>("noLifeDialog").activeSelf);
		Assert.Equal("Game", Scene);
		Assert.Equal(4, LifeManager.Life);
	}

	[Fact]
	public void Rules_ARetryDuringTheSceneFadeInStillLoadsTheScene()
	{
		// A GameManager in the scene runs its fade-in, and a retry pressed during it must still
		// load the scene.
		Make<GameManager>();
		Play(6);
		Press(bm.RetryButton);
		Assert.Equal("Game", Scene);
	}

	[Fact]
	public void Rules_ScoreModeBonusBallComesOnlyAfterAChanceCombo()
	{
		// Seed 1 gives a Thrice ball after the third goal in a row and none after the fourth.
		Random.InitState(1);
		Play(1, true);
		bm.ItemStartButton();
		Seconds(4.2f);
		for (int i = 0; i < 3; i++) Goal();
		Assert.Equal(Ball.BallType.Thrice, Next.Type);	// the 3rd in a row draws a ball
		Goal();
		Assert.Equal(Ball.BallType.Normal, Next.Type);	// the 4th draws none
	}
}
