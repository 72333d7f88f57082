// Shared screens, services and small behaviours, each from the MonoBehaviour the
// engine starts or the public handler its button calls; the test stands in for the scene.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Cross.Android;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using WelneNix.Unity.Util;
using Xunit;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

/// <summary>
/// Each test builds what a scene would hold with Make, fills slots through reflection and runs
/// frames. Statics such as ItemManager.Coin persist within a test, so later steps add to earlier
/// ones.
/// </summary>
public class ScreenTests : SceneTest
{
	// what the player sees
	static bool On(object o, string name) { return Get<GameObject>(o, name).activeSelf; }

	// The shop scene with balls 1..9, "ball n" priced n*100, rate 1 + n/2
	static BallChangeManager Shop()
	{
		// The lists are filled before the first frame so the shop builds its items from them. Ball
		// 8, for example, costs 800 and has rate 1 + 8/2 = 5.
		var shop = Make<BallChangeManager>();
		for (int b = 1; b <= 9; b++)
		{
			Get<List<string>>(shop, "nameList").Add("ball" + b);
			Get<List<string>>(shop, "explanatoryList").Add("about" + b);
			Get<List<Sprite>>(shop, "spriteList").Add(new Sprite { name = "sprite" + b });
			Get<List<int>>(shop, "priceList").Add(b * 100);
			Get<List<float>>(shop, "skillRateList").Add(1 + b / 2f);
		}
		Frames(1);
		return shop;
	}

	static void Tap(BallChangeItem item, float releaseDistance)
	{
		// Presses at x 100 and delivers the item's pointer-down, then releases releaseDistance
		// further right a frame later. In these tests a 20-pixel drag still counts as a tap and a
		// 40-pixel one as a flick.
		EngineHost.MouseDown(new Vector3(100, 200, 0));
		item.OnPointerDown(new PointerEventData());
		Frames(1);
		EngineHost.MouseUp(new Vector3(100 + releaseDistance, 200, 0));
		Frames(1);
	}

	[Fact]
	public void BallShopListsSelectsWalksAndBuys()
	{
		var server = Server;
		ItemManager.Coin = 500;
		// Ball 3 is recorded as owned before the shop is built.
		BallChangeManager.BallRecord(3, 1);
		var shop = Shop();
		var items = Get<List<BallChangeItem>>(shop, "ballChangeItemList");
		// Items are not in ball order: items[3] is ball 8, hence x800 and rate 5.
		Assert.Equal(new[] { "ball1", "ball2", "ball3", "ball8", "ball4", "ball7", "ball5", "ball9", "ball6" }, items.Select(i => Text(i, "nameText")));
		Assert.Equal("x800", Text(items[3], "priceText"));
		Assert.Equal("x5倍", Text(items[3], "skillText"));
		// Balls 1 and 3 show the label that ball 2 receives once bought, although only ball 3 was
		// recorded.
		Assert.Equal("購入済,買う,購入済,買う", string.Join(",", items.Take(4).Select(i => Text(i, "labelText"))));

		// A 20-pixel drag on an owned ball selects it and saves the choice under SelectBallSave.
		Tap(items[2], 20);
		Assert.Equal(3, PlayerPrefs.GetInt(BallChangeManager.SelectBallSave));
		Assert.Equal("about3", Text(shop, "explanatoryText"));

		// Nine steps, each reading the explanation after its five-letter "about" prefix. From ball
		// 3, going right follows the item order and wraps back to 3, and going left runs the
		// reverse. The saved selection stays 3.
		Func<int, string> walk = vec => string.Concat(Enumerable.Range(0, 9).Select(_ =>
		{
			shop.LeftRightButtonChange(vec);
			return Text(shop, "explanatoryText").Substring(5);
		}));
		Assert.Equal("847596123", walk(1));
		Assert.Equal("216957483", walk(-1));
		Assert.Equal(3, BallChangeManager.SelectBall);

		// Buying ball 2 for 200 of the 500 coins leaves 300, marks it owned, selects it and closes
		// the dialog.
		items[1].BuyButton();
		Assert.True(On(shop, "buyDialog"));
		Assert.Equal("x200", Text(shop, "buyDialogPrice"));
		shop.BallBuyButton();
		Assert.Equal(300, ItemManager.Coin);
		Assert.Equal(1, BallChangeManager.BallLoad(2));
		Assert.Equal(2, BallChangeManager.SelectBall);
		Assert.False(On(shop, "buyDialog"));
		Assert.Equal("購入済", Text(items[1], "labelText"));
		// Settle lets the sent requests finish so the server history can be searched.
		Settle();
		Assert.Contains(server.History, r => r["kind"] == "8" && r["int01"] + r["int02"] + r["int03"] + r["int04"] == "1110" && r["int30"] == "300");
		Assert.Contains(server.History, r => r["kind"] == "7" && r["int01"] + r["int02"] + r["int03"] == "010");
	}

	[Fact]
	public void BallShopKeepsTheSelectionOnAFlickOrAnUnownedBallAndAsksForCoins()
	{
		ItemManager.Coin = 150;
		var shop = Shop();
		var items = Get<List<BallChangeItem>>(shop, "ballChangeItemList");
		BallChangeManager.BallRecord(3, 1);
		// Ball 3 was recorded after the shop was built. A 40-pixel drag counts as a flick, and
		// ball 1 stays selected.
		Tap(items[2], 40);
		Assert.Equal("about1", Text(shop, "explanatoryText"));
		// A tap on unowned ball 2 shows its text but keeps ball 1 selected.
		Tap(items[1], 0);
		Assert.Equal("about2", Text(shop, "explanatoryText"));
		Assert.Equal(1, BallChangeManager.SelectBall);

		// An owned ball opens no buy dialog.
		items[0].BuyButton();
		Assert.False(On(shop, "buyDialog"));
		items[1].BuyButton();
		// 150 coins can't pay 200. The shop dialog opens over the still-open buy dialog, and coins
		// and ownership don't change.
		shop.BallBuyButton();
		Assert.True(On(shop, "shopDialog"));
		Assert.True(On(shop, "buyDialog"));
		Assert.Equal(150, ItemManager.Coin);
		Assert.Equal(0, BallChangeManager.BallLoad(2));
	}

	// A launch after the last login date (null: first launch) at streak day sub
	static LoginBonusManager Launch(DateTime? last, int sub = 0)
	{
		// Saves the date parts and the streak day as the previous launch. With null nothing is
		// written, as on a first launch.
		if (last.HasValue)
		{
			PlayerPrefs.SetInt("YearSave", last.Value.Year);
			PlayerPrefs.SetInt("MonthSave", last.Value.Month);
			PlayerPrefs.SetInt("DaySave", last.Value.Day);
			PlayerPrefs.SetInt("ContinuousLoginSubSave", sub);
		}
		// The bonus is granted in the first frame.
		var bonus = Make<LoginBonusManager>();
		Frames(1);
		return bonus;
	}

	// taken (T), today (N), coming (C) eggs of the seven icons
	static string Eggs(LoginBonusManager bonus)
	{
		// One letter per icon, with the highest active egg winning: egg3 is taken, egg2 is
		// today's, egg1 is coming.
		return string.Concat(Get<LoginBonusIcon[]>(bonus, "bonusCoin").Select(i => i.egg3.activeSelf ? "T" : i.egg2.activeSelf ? "N" : i.egg1.activeSelf ? "C" : "-"));
	}

	[Fact]
	public void LoginBonusGivesFiftyCoinsOnTheFirstAndNextDayInJapanese()
	{
		InCulture("ja-JP", () =>
		{
			// A first launch gives 50 coins, streak day 1 and all eggs coming.
			var first = Launch(null);
			Assert.Equal(50, ItemManager.Coin);
			Assert.True(On(first, "LoginBonusDialog"));
			Assert.Equal("連続ログイン1日目", Text(first, "continuousText"));
			Assert.Equal("CCCCCCC", Eggs(first));
			Object.Destroy(first.gameObject);

			// Yesterday with streak 1 makes today day 2, worth another 50 coins. Today's egg shows
			// only after 1.5 s, which is 90 frames.
			var next = Launch(DateTime.Today.AddDays(-1), 1);
			Assert.Equal(100, ItemManager.Coin);
			Assert.Equal("通算ログイン2日目", Text(next, "totalText"));
			Assert.Equal("連続ログイン2日目", Text(next, "continuousText"));
			Assert.Equal("コインを50枚ゲットしました！", Text(next, "coinGetText"));
			Assert.Equal("TCCCCCC", Eggs(next));
			Seconds(1.5f);
			Assert.Equal("TNCCCCC", Eggs(next));
		});
	}

	[Fact]
	public void LoginBonusPaysDaySixAndSevenRestartsTheCycleResetsAfterAGapAndSkipsTheSameDay()
	{
		InCulture("en-US", () =>
		{
			PlayerPrefs.SetInt("firstSave", 1);
			DateTime yesterday = DateTime.Today.AddDays(-1);
			// Coins add up across these launches. Streak 5 pays 100 (→ 100), streak 6 pays 200 (→
			// 300), and streak 7 restarts the cycle with 50 (→ 350) and clears the eggs.
			var bonus = Launch(yesterday, 5);
			Assert.Equal(100, ItemManager.Coin);
			Assert.Equal("You got 100 coins!", Text(bonus, "coinGetText"));
			Assert.Equal("TTTTTCC", Eggs(bonus));
			Launch(yesterday, 6);
			Assert.Equal(300, ItemManager.Coin);
			bonus = Launch(yesterday, 7);
			Assert.Equal(350, ItemManager.Coin);
			Assert.Equal("CCCCCCC", Eggs(bonus));

			// A last login two days ago breaks the streak: day 1 again, for 50 coins.
			bonus = Launch(DateTime.Today.AddDays(-2), 4);
			Assert.Equal(400, ItemManager.Coin);
			Assert.Equal("Consecutive Login Bonus! Login Day 1 !", Text(bonus, "continuousText"));

			// A launch on the saved day pays nothing and shows no dialog.
			bonus = Launch(DateTime.Today, 3);
			Assert.Equal(400, ItemManager.Coin);
			Assert.False(On(bonus, "LoginBonusDialog"));
		});
	}

	/// <summary>
	/// Sets the LoginTimer's own saved date, which is kept apart from the login bonus's prefs.
	/// </summary>
	static void SaveDate(DateTime d) { LoginTimer.Year = d.Year; LoginTimer.Month = d.Month; LoginTimer.Day = d.Day; }

	[Fact]
	public void LoginTimerClearsDailyBestOnALaterDayBesideTheLoginBonusAndCountsPlayedSecondsOnce()
	{
		// A saved date 40 days back makes today a later day. The timer then clears the daily best,
		// the seconds and the play count, and stores today.
		SaveDate(DateTime.Today.AddDays(-40));
		LoginTimer.DailyBest = 500;
		LoginTimer.OneLoginSecond = 99;
		LoginTimer.OnePlayCount = 4;
		Launch(DateTime.Today.AddDays(-1), 1);	// the login bonus of the same launch keeps its own date
		Assert.Equal(50, ItemManager.Coin);
		var timer = Make<LoginTimer>();
		Frames(1);
		Assert.Equal(0, LoginTimer.DailyBest);
		Assert.Equal(0, LoginTimer.OneLoginSecond);
		Assert.Equal(0, LoginTimer.OnePlayCount);
		Assert.Equal(DateTime.Today.Day, LoginTimer.Day);

		// 2.5 s is 150 frames, and pausing records 2 whole seconds. After 60 more frames and a
		// resume the count is 3, and quitting adds nothing more.
		Seconds(2.5f);
		timer.gameObject.SendMessage("OnApplicationPause", true);
		Assert.Equal(2, LoginTimer.OneLoginSecond);
		Seconds(1);
		timer.gameObject.SendMessage("OnApplicationPause", false);
		Assert.Equal(3, LoginTimer.OneLoginSecond);
		EngineHost.Quit();
		Assert.Equal(3, LoginTimer.OneLoginSecond);
	}

	[Fact]
	public void LoginTimerKeepsDailyBestOnTheSameDayAndOnTheFirstRun()
	{
		// With no saved date the timer stores today and keeps the daily best. A second timer on
		// the same day keeps it too.
		LoginTimer.DailyBest = 500;
		Make<LoginTimer>();
		Frames(1);
		Assert.Equal(DateTime.Today.Year, LoginTimer.Year);
		SaveDate(DateTime.Today);
		Make<LoginTimer>();
		Frames(1);
		Assert.Equal(500, LoginTimer.DailyBest);
	}

	[Fact]
	public void HelpPagesOpenWalkAndClose()
	{
		var help = Make<HelpManager>();
		var pages = Enumerable.Range(1, 3).Select(i => new GameObject("page" + i)).ToList();
		pages.ForEach(p => p.SetActive(false));
		Get<List<GameObject>>(help, "helpDialogList").AddRange(pages);
		// P marks a visible page, < and > the visible arrows, and " closed" a hidden dialog
		// parent.
		Func<string> shown = () => string.Concat(pages.Select(p => p.activeSelf ? "P" : "-"))
			+ (On(help, "leftButton") ? "<" : "") + (On(help, "rightButton") ? ">" : "") + (help.helpDialogParent.activeSelf ? "" : " closed");

		// Page 1 shows only the right arrow and page 3 only the left. Closing hides the parent and
		// pages but leaves the arrows as they were.
		help.OpenButton();
		Assert.Equal("P-->", shown());
		help.RightButton();
		Assert.Equal("-P-<>", shown());
		help.RightButton();
		Assert.Equal("--P<", shown());
		help.LeftButton();
		Assert.Equal("-P-<>", shown());
		help.CloseButton();
		Assert.Equal("---<> closed", shown());
	}

	// The scene's dialog texts; reset as the editor's OnValidate fills the buttons
	static ReviewDialog Review()
	{
		var review = Make<ReviewDialog>();
		foreach (string language in new[] { "japanese", "english" })
		{
			var dialog = Get<AlertDialog.Paramater>(review, language);
			dialog.Title = language;
			dialog.Message = "rate us";
		}
		// Setting reset and sending OnValidate makes the component fill its buttons, as in the
		// editor.
		Set(review, "reset", true);
		review.gameObject.SendMessage("OnValidate");
		return review;
	}

	[Fact]
	public void ReviewDialogShowsJapaneseAndPositiveOpensTheStore()
	{
		var review = Review();
		InCulture("ja-JP", review.Show);
		Assert.Contains("AlertDialog: japanese / rate us", Output.ToString());
		// Button 0 opens the store URL and sets appRateFlg to 1.
		AlertDialog.Press(0);
		Assert.Contains("OpenURL: market://details?id=", Output.ToString());
		Assert.Equal(1, PlayerPrefs.GetInt("appRateFlg"));
	}

	[Fact]
	public void ReviewDialogInEnglishNegativeAsksLaterAndNeutralStopsAsking()
	{
		var review = Review();
		InCulture("en-US", review.Show);
		Assert.Equal("english", AlertDialog.Current.Title);
		// Button 2 stores 6 in appRateSave and leaves the flag at 0. A later show answered with
		// button 1 sets the flag without opening any URL.
		AlertDialog.Press(2);
		Assert.Equal(6, PlayerPrefs.GetInt("appRateSave"));
		Assert.Equal(0, PlayerPrefs.GetInt("appRateFlg"));
		InCulture("en-US", review.Show);
		AlertDialog.Press(1);
		Assert.Equal(1, PlayerPrefs.GetInt("appRateFlg"));
		Assert.Empty(Application.openedUrls);
	}

	[Fact]
	public void GooglePlayGamesSignsInOutAndReportsAScore()
	{
		bool called = false;
		// Initialize activates the platform and runs the callback. Sign-in still starts false.
		GooglePlayGamesManager.Initialize(() => called = true);
		Assert.True(called);
		var platform = Assert.IsType<PlayGamesPlatform>(Social.Active);
		Assert.False(GooglePlayGamesManager.googlePlaySignIn);

		GooglePlayGamesManager.googlePlaySignIn = true;
		// SignOut signs the platform out and clears the flag.
		GooglePlayGamesManager.SignOut();
		Assert.True(platform.SignedOut);
		Assert.False(GooglePlayGamesManager.googlePlaySignIn);

		GooglePlayGamesManager.GooglePlayScoreSet(1234, "board");
		Assert.Equal(new KeyValuePair<string, long>("board", 1234), platform.ReportedScores.Single());
	}

	// A rewarded ad watched with the listener set just after the show call
	[Fact]
	public void RewardedAdListenersAddALifeUpToFiveAndReloadTheAd()
	{
		// The objects are named after the listener names that SetUnityAdListener receives.
		Make<UnityAdsNextButton>("Next");
		Make<UnityAdsStageButton>("Stage");
		Make<UnityAdsEndButton>("End");
		// Sets life, loads and shows an ad, then names the listener. The ad is ready again only
		// after one frame, and the life after that frame is returned.
		Func<string, int, int> watch = (listener, life) =>
		{
			LifeManager.Life = life;
			AppLovin.LoadRewardedInterstitial();
			AppLovin.ShowRewardedInterstitial();
			AppLovin.SetUnityAdListener(listener);
			Assert.False(AppLovin.IsIncentInterstitialReady());
			Frames(1);
			Assert.True(AppLovin.IsIncentInterstitialReady());
			return LifeManager.Life;
		};
		// Next and Stage add one life, up to 5. End adds none.
		Assert.Equal(5, watch("Next", 4));
		Assert.Equal(5, watch("Next", 5));
		Assert.Equal(4, watch("Stage", 3));
		Assert.Equal(5, watch("Stage", 5));
		Assert.Equal(4, watch("End", 4));
	}

	[Fact]
	public void AnimationHelpersActAtTheEndOfTheirClip()
	{
		var clip = new RuntimeAnimatorController { name = "clip" };
		var second = new RuntimeAnimatorController { name = "second" };
		var sceneChange = Make<AnimSceneChange>();
		var change = Make<AnimationChange>();
		var endAction = Make<AnimationEndAction>();
		Set(endAction, "soundTimer", 0.5f);
		var objectChange = Make<AnimationObjectChange>();
		Get<GameObject>(objectChange, "firstObject").SetActive(true);
		Get<Animator>(change, "secondTutaAnim").runtimeAnimatorController = second;
		// No controller is assigned yet, so 30 frames leave everything idle and the scene on Main.
		Frames(30);
		Assert.Equal("Main", Scene);
		foreach (var anim in new[] { Get<Animator>(sceneChange, "firstAnim"), Get<Animator>(change, "firstTutaAnim"), Get<Animator>(endAction, "firstTutaAnim"), Get<Animator>(objectChange, "firstAnim") })
			anim.runtimeAnimatorController = clip;
		Func<int> stars = () => Get<AudioSource>(AudioManager.Instance, "seSource").oneShots.Count(c => c.name == "SeStar");

		// 0.6 s after the clips are set there has been one star sound and the first object still
		// shows. 0.5 s later the second controller and second object have taken over, with still
		// one star.
		Seconds(0.6f);
		Assert.Equal(1, stars());
		Assert.Same(clip, Get<Animator>(change, "firstTutaAnim").runtimeAnimatorController);
		Assert.True(On(objectChange, "firstObject"));
		Seconds(0.5f);
		Assert.Equal(1, stars());
		Assert.Same(second, Get<Animator>(change, "firstTutaAnim").runtimeAnimatorController);
		Assert.False(On(objectChange, "firstObject"));
		Assert.True(On(objectChange, "secondObject"));
		// Disabling and re-enabling the end action replays the star within a frame.
		endAction.enabled = false;
		endAction.enabled = true;
		Frames(1);
		Assert.Equal(2, stars());

		Assert.Equal("Main", Scene);
		// 0.4 s later the scene change has loaded Result.
		Seconds(0.4f);
		Assert.Equal("Result", Scene);
	}

	[Fact]
	public void EffectBalloonAndDropsShowWhatTheyAreGiven()
	{
		var effect = Make<AllDeleteEffect>();
		var particles = Get<List<ParticleSystem>>(effect, "psList");
		for (int i = 0; i < 3; i++)
		{
			var p = new GameObject("ps" + i);
			p.SetActive(false);
			particles.Add(p.AddComponent<ParticleSystem>());
		}
		Get<Image>(effect, "image").color = new Color(1, 1, 1, 0.5f);
		// Index 2 lights only the second particle system. The image takes red but keeps its alpha
		// of 0.5.
		effect.Initialize(Color.red, 2);
		Assert.Equal(new[] { false, true, false }, particles.Select(p => p.gameObject.activeSelf));
		Assert.Equal(new Color(1, 0, 0, 0.5f), Get<Image>(effect, "image").color);

		var balloon = Make<Baloon>();
		balloon.gameObject.SetActive(false);
		// TextSet fills the text and shows a hidden balloon.
		balloon.TextSet("hello");
		Assert.Equal("hello", Text(balloon, "tutorialText"));
		Assert.True(balloon.gameObject.activeSelf);

		var drip = Make<ImageChangeCustom>();
		drip.transform.position = new Vector3(0, 2, 0);
		var sprites = Get<List<Sprite>>(drip, "motionList");
		sprites.AddRange(Enumerable.Range(0, 3).Select(i => new Sprite { name = "m" + i }));
		// No drops appear in the first 30 frames. Within 60 more, all three motion sprites show
		// and at least two active drops sit 0.4 below the object's y of 2.
		Set(drip, "firstTime", 0.5f);
		Set(drip, "waitTime", 0.3f);
		Func<Transform[]> drops = () => drip.transform.Cast<Transform>().Where(t => t.name == "generateObject(Clone)").ToArray();
		var seen = new HashSet<string>();
		for (int i = 0; i < 30; i++) { Frames(1); seen.Add(Get<Image>(drip, "image").sprite?.name); }
		Assert.Empty(drops());
		for (int i = 0; i < 60; i++) { Frames(1); seen.Add(Get<Image>(drip, "image").sprite?.name); }
		Assert.Equal(new[] { "m0", "m1", "m2" }, seen.Where(s => s != null).OrderBy(s => s));
		Transform[] dropped = drops();
		Assert.True(dropped.Length >= 2);
		Assert.All(dropped, d => Assert.True(d.gameObject.activeSelf && Mathf.Abs(d.position.y - 1.6f) < 1e-4f));
	}

	[Fact]
	public void MoversTurnSlideAndKeepTheirPose()
	{
		// A fixed seed makes random choices repeatable.
		Random.InitState(7);
		// made before its turning parent, whose Update then runs after its own: only LateUpdate undoes the turn
		var keep = Make<RotateStop>();
		var spin = Make<Rotate>();
		var clockwise = Make<Rotate>();
		Set(clockwise, "rightRotate", true);
		var stepper = Make<Rotate>();
		Set(stepper, "stop", true);
		var child = Make<CircleBaseChild>();
		keep.transform.SetParent(spin.transform);
		child.transform.SetParent(spin.transform);
		var disperse = Make<RightLeftDisperse>();
		var scale = Make<ScaleSet>();
		Set(scale, "size", new Vector3(2, 3, 1));
		var wallObject = new GameObject("wall");
		wallObject.transform.localPosition = new Vector3(10, 0, 0);
		var wall = wallObject.AddComponent<RightLeft>();
		Set(wall, "speed", 2f);
		Set(wall, "limit", 5f);
		StageBilliard.DefenseSpeed = 1;
		var bob = Make<UpDown2>();
		Set(bob, "LimitY", 10f);
		var ys = new List<float>();
		Action<int> run = n => { for (int i = 0; i < n; i++) { Frames(1); ys.Add(bob.transform.localPosition.y); } };
		Func<float> wallX = () => wall.transform.localPosition.x;

		// the wall from x 10 at 2 a frame: 8, 6, 4 → 5 and turns; the disperser from 0 at 9 a frame turns at -50
		run(1);
		// One frame turns spin by 12.5 degrees. The right-rotating one turns by -12.5, read as
		// 347.5.
		Assert.Equal(12.5f, spin.transform.eulerAngles.z, 3);
		Assert.Equal(347.5f, clockwise.transform.eulerAngles.z, 3);
		Assert.Equal(new Vector3(2, 3, 1), scale.transform.localScale);
		Assert.Equal(8f, wallX());
		run(2);
		Assert.Equal(5f, wallX());
		// Having turned at 5, the wall moves +2 a frame: 7, then 9, 11 and 13.
		run(1);
		Assert.Equal(7f, wallX());
		run(2);
		Assert.Equal(-50f, disperse.transform.localPosition.x);
		run(1);
		// The disperser turned at -50 and now moves +9 a frame.
		Assert.Equal(-41f, disperse.transform.localPosition.x);
		Assert.Equal(13f, wallX());
		BilliardManager.PauseFlg = true;
		// While the pause flag is set the wall doesn't move. The finally clears the flag even if a
		// frame throws.
		try { run(2); } finally { BilliardManager.PauseFlg = false; }
		Assert.Equal(13f, wallX());
		// The wall also stays at 13 for three frames after the pause.
		run(3);
		Assert.Equal(13f, wallX());

		run(17);
		// After 29 frames in all, the stepper is at 91.667 degrees, and both children of the
		// spinning parent are still at 0.
		Assert.Equal(91.667f, stepper.transform.eulerAngles.z, 2);
		Assert.All(new[] { keep.transform.eulerAngles.z, child.transform.eulerAngles.z }, z => Assert.True(Math.Min(z, 360 - z) < 1e-3, "turned " + z));
		// The frame after the bob reaches 10 it is at 1, and the frame after -10 it is at -1.
		Assert.Equal(new[] { 1f, -1f }, new[] { 10f, -10f }.Select(limit => ys.SkipWhile(y => y != limit).ElementAt(1)));
		run(15);
		// Within 15 more frames the stepper turns past 92.
		Assert.True(stepper.transform.eulerAngles.z > 92);
	}

	[Fact]
	public void WallGeneratorPlacesOneWallOfItsListAndScaleVectorChangeFlipsEitherWay()
	{
		Random.InitState(3);
		var walls = Enumerable.Range(1, 3).Select(i => new GameObject("w" + i)).ToList();
		// The walls start hidden at x 1, 2 and 3 and y 5.
		walls.ForEach(w => { w.SetActive(false); w.transform.localPosition = new Vector3(walls.IndexOf(w) + 1, 5, 0); });
		var generator = Make<WallGenerator>();
		Get<List<GameObject>>(generator, "wallList").AddRange(walls);
		var flips = Enumerable.Range(0, 20).Select(_ => Make<ScaleVectorChange>()).ToList();
		Frames(1);
		// Exactly one wall is cloned under the generator. Its name gives n, and it is active at
		// (n, 0, 0) with y reset.
		Transform built = generator.transform.Cast<Transform>().Single();
		Assert.True(built.gameObject.activeSelf);
		int n = int.Parse(built.name.Substring(1, 1));
		Assert.Equal(walls[n - 1].name + "(Clone)", built.name);
		Assert.Equal(new Vector3(n, 0, 0), built.localPosition);
		// Under this seed, twenty flips give both -1 and 1 as x scales.
		Assert.Equal(new[] { -1f, 1f }, flips.Select(f => f.transform.localScale.x).Distinct().OrderBy(x => x));
	}

	[Fact]
	public void LibraryCallsComputeStagesTrajectoriesAndAngles()
	{
		StageShoot.ParameterSet(2);
		// The values are printed in the order Rule, Angle, Distance, Difficult, Repeat, Max.
		Assert.Equal("0 45 4 22.5 3 217", string.Join(" ", StageShoot.Rule, StageShoot.Angle, StageShoot.Distance, StageShoot.Difficult, StageShoot.Repeat, StageShoot.Max));
		StageShoot.ScoreModeParameterSet();
		Assert.Equal("3 0 15 15 5 217", string.Join(" ", StageShoot.Rule, StageShoot.Angle, StageShoot.Distance, StageShoot.Difficult, StageShoot.Repeat, StageShoot.Max));

		Vector3 force = TrajectoryCalculate.Force(Vector3.one, new Vector3(50, 500, 0), 1, new Vector3(0, -9.81f, 0), 1, 1);
		Assert.Equal(0, Vector3.Distance(new Vector3(2, 6.095f, 1), force), 3);
		Vector3 velocity = TrajectoryCalculate.Velocity(Vector3.zero, new Vector3(1, 10, 0), new Vector3(0, -10, 0), 2, 2);
		Assert.Equal(0, Vector3.Distance(new Vector3(2, -20, 0), velocity), 3);

		var arrow = new GameObject("arrow").transform;
		arrow.position = new Vector3(1, 1, 0);
		// From (1, 1) toward (3, 1) with up as the axis gives z 270. Toward (1, 3) with right as
		// the axis gives 90.
		arrow.LookAt2D(new Vector3(3, 1, 0), Vector2.up);
		Assert.Equal(270f, arrow.eulerAngles.z, 3);
		var target = new GameObject("target").transform;
		target.position = new Vector3(1, 3, 0);
		arrow.LookAt2D(target, Vector2.right);
		Assert.Equal(90f, arrow.eulerAngles.z, 3);
	}

	[Fact]
	public void SwitchButtonTogglesAndAdsPlayOnlyOnceStarted()
	{
		var button = Make<SwitchButton>();
		var seen = new List<string>();
		button.SetOnClickEvent(s => seen.Add("click " + s));
		button.SetOnClickEventAsync((s, on, off) => seen.Add("async " + s));
		button.gameObject.SendMessage("OnClick");
		button.gameObject.SendMessage("OnClick");
		// Clicks toggle starting from true, and each runs the plain callback before the async one.
		Assert.Equal(new[] { "click True", "async True", "click False", "async False" }, seen);

		var results = new List<bool>();
		MainManager.LoadInterstitial();
		MainManager.ShowInterstitial(results.Add);
		var ad = GameObject.Find("AdControllerCustom").GetComponent<Cross.Android.Ad.AdControllerCustom>();
		ad.Play(false, true, null, null, null, null, results.Add);
		// The interstitial answers false until it has been played. After Play and a frame it
		// answers true.
		Assert.Equal(new[] { false }, results);
		Frames(1);
		MainManager.ShowInterstitial(results.Add);
		Assert.Equal(new[] { false, true }, results);
	}
}
