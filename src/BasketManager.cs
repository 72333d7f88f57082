/*
 * Runs one round of a basketball flick-shooting scene, in either a numbered stage or a timed score
 * mode selected by the static ScoreMode flag. Start loads the stage rules from StageBasket, places
 * the shooter with PositionChange, and spawns a waiting kinematic ball with GenerateBall. A touch
 * is read by InjectionButtonDown, tracked each frame by GaugeAndMemoriControll, and released by
 * InjectionButtonUp, which calls BallShoot to turn the flick into a force. The ball then reports
 * back through PointPlus, Miss and MovesMinus, which update counters and set nextGenerateFlg so
 * Update repositions the shooter and spawns the next ball. Between throws ClearCheck and
 * GameOverCheck end the round, after which results go to PlayerPrefs and to the history and
 * ranking services.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Cross.WebService;
using Cross.Android.Analytics;

public class BasketManager : MonoBehaviour
{
	/// <summary>
	/// Separator for StageBasket.Parameter, which StageSet splits into parameterList; for example
	/// "3;7;2" becomes [3, 7, 2].
	/// </summary>
	public const char SplitChar = ';';


    [Header("デバッグ用")]
	public static bool DebugMode = false;
    /// <summary>
    /// SendServer returns without recording stars, high scores or sending anything when StageNumber
    /// is above this value.
    /// </summary>
    public static int DebugSize = 40;

    [Header("スコアモード用")]
    public static bool ScoreMode;
    /// <summary>
    /// Sent as the version field of every history record built here.
    /// </summary>
    private const int Version = 1;

    [Header("ボールの情報")]
    [SerializeField]
    private Ball ball;
    /// <summary>
    /// Half the gap between the memoriUp and memoriDown markers; PositionChange replaces the
    /// default 15 whenever the shot's Difficult is nonzero.
    /// </summary>
    private float memoriPosition = 15f;
	/// <summary>
	/// Distance from the template ball to the goal at which the power marker sits at zero for
	/// normal shots; BallShoot also subtracts it when computing the distance bonus.
	/// </summary>
	private const float RangeBall = 4.17379f;
	/// <summary>
	/// Used as 100 for percentage maths: Difficult / 100 in PositionChange, two-decimal rounding of
	/// SupportLeftRight, result percentages in Change and the ball score bonus.
	/// </summary>
	private const float RangeMemori = 100f;

    [SerializeField]
    private Goal goal;
    [SerializeField]
    private Image powerGauge;
    [SerializeField]
    private Text socreText;
    [SerializeField]
    private Text pointUpText;
    [SerializeField]
    private Text angleText;
    [SerializeField]
    private Text rangeText;
    [SerializeField]
    private Text conditionText;
    [SerializeField]
    private Text clearScoreText;
    //条件の数値
    [SerializeField]
    private Text cNumText;
    [SerializeField]
    private Text cScoreText;
    [SerializeField]
    private Text cContinuousText;
    [SerializeField]
    private Text cExcellentText;
    //ゲームオーバーの数値
    [SerializeField]
    private Text gMovesText;
    [SerializeField]
    private Text gTimeText;
    [SerializeField]
    private Text gChainText;
    [SerializeField]
    private Text gSpecialText;
    //文字
    [SerializeField]
    private Text cNumStringText;
    [SerializeField]
    private Text cScoreStringText;
    [SerializeField]
    private Text cContinuousStringText;
    [SerializeField]
    private Text cExcellentStringText;
    //ゲージのスプライト
    [SerializeField]
    private Image numGauge;
    [SerializeField]
    private Image scoreGauge;
    [SerializeField]
    private Image continuesGauge;
    [SerializeField]
    private Image excellentGauge;
    [SerializeField]
    private Image missGauge;
    [SerializeField]
    private Image missBackImage;
    [SerializeField]
    private Sprite missBackSprite;
    [SerializeField]
    private Sprite missBackSpriteOne;
    [SerializeField]
    private GameObject missRamp;
    [SerializeField]
    private Text oneTimerText;
    [SerializeField]
    private Color clearColor;
    [SerializeField]
    private Color timerOnColor;
    [SerializeField]
    private Color timerOffColor;

    [Header("その他")]
    //カメラ
    [SerializeField]
    private Camera uiCamera;
    [SerializeField]
    private Camera mainCamera;
    [SerializeField]
    private Camera subCamera;
    [SerializeField]
    private Camera sideCamera;
    [SerializeField]
    private Camera lastLeftCamera;
    [SerializeField]
    private Camera lastRightCamera;
    [SerializeField]
    private Camera lastCenterCamera;
    [SerializeField]
    private Camera reflectLeftCamera;
    [SerializeField]
    private Camera reflectRightCamera;

    [SerializeField]
    private GameObject cameraParent;

    //objects
    [SerializeField]
    private GameObject player;
    [SerializeField]
    private GameObject playerRotateCenter;
    [SerializeField]
    private GameObject memori;
    [SerializeField]
    private GameObject memoriUp;
    [SerializeField]
    private GameObject memoriDown;
    [SerializeField]
    private GameObject ballDummy;

    [SerializeField]
    private GameObject sportsHall;
    [SerializeField]
    private GameObject debugObjects;

    [SerializeField]
    private GameObject clearDialog;
    [SerializeField]
    private GameObject gameOverDialog;
    [SerializeField]
    private GameObject reflectBoard;

    [SerializeField]
    private List<GameObject> defenseList;

    //マテリアル
    [SerializeField]
    private PhysicMaterial ballPhysicMaterial;
    /// <summary>
    /// Weighted pool of ball type numbers built by RateBall; GenerateBall picks one entry
    /// uniformly, so each copy of a value is one unit of chance.
    /// </summary>
    private List<int> rateBallList = new List<int>();
    private float bouncinessDefault = 0.85f;
    private float bouncinessLight = 1f;
    private float bouncinessHeavy = 0.1f;

    //背景

    [Header("backBack")]
    [SerializeField]
    private Image movesBack;
    [SerializeField]
    private Image pointBack;
    [SerializeField]
    private Image scoreBack;
    [SerializeField]
    private Image excellentBack;
    [SerializeField]
    private Image comboBack;
    [SerializeField]
    private Image missBack;
    //MedalImage
    [SerializeField]
    private GameObject clearMedal1;
    [SerializeField]
    private GameObject clearMedal2;
    [SerializeField]
    private GameObject clearMedal3;


    [Header("StageNumberText")]
    [SerializeField]
    private Text stageNumberText;
    [SerializeField]
    private Text cStageNumberText;
    [SerializeField]
    private Text gStageNumberText;


    [Header("PauseDialog")]
    [SerializeField]
    private GameObject pauseDialog;
    [SerializeField]
    private GameObject pauseSetObject;
    [SerializeField]
    private GameObject nextButton;

    [Header("Effect")]
    [SerializeField]
    private TrailRenderer fingerTrail;
    [SerializeField]
    private GameObject specialEffect;
    [SerializeField]
    private GameObject specialEffectLogoAnimation;
    [SerializeField]
    private Animator specialBack1;
    [SerializeField]
    private Animator specialBack2;
    [SerializeField]
    private GameObject failureEffect;
    [SerializeField]
    private GameObject silverEffect;
    [SerializeField]
    private GameObject goldEffect;

    [Header("PlusImage")]
    [SerializeField]
    private Image plusImage;
    [SerializeField]
    private Image plusScore100;
    [SerializeField]
    private Image plusScore10;
    [SerializeField]
    private Image plusScore1;

    [Header("PlusFontSprite")]
    [SerializeField]
    private List<Sprite> plusSpriteList;
    [SerializeField]
    private Sprite plusSpriteEx;
    [SerializeField]
    private Sprite plusSpriteGr;
    [SerializeField]
    private Sprite plusSpriteGo;

    [Header("ComboFontAnimator")]
    [SerializeField]
    private RuntimeAnimatorController rac1;
    [SerializeField]
    private RuntimeAnimatorController rac2;

    [Header("ClearResult")]
    [SerializeField]
    private GameObject clearStamp;
    [SerializeField]
    private GameObject clearResultParent;
    [SerializeField]
    private GameObject gameOverResultParent;

    [Header("ParticleObjects")]
    [SerializeField]
    private GameObject effectParticle1;
    [SerializeField]
    private GameObject effectParticle2;
    [SerializeField]
    private GameObject effectParticle3;
    [SerializeField]
    private GameObject effectParticleSilver;
    [SerializeField]
    private GameObject effectParticleGold;
    [SerializeField]
    private GameObject effectParticleLast;

    [SerializeField]
    private Text DebugSupportLeftRight;

    [Header("TutorialObjects")]
    [SerializeField]
    private List<GameObject> tutorialStage1List;
    [SerializeField]
    private List<GameObject> tutorialStage2List;
    [SerializeField]
    private List<GameObject> tutorialStage3List;
    [SerializeField]
    private List<GameObject> tutorialStage4List;
    [SerializeField]
    private List<GameObject> tutorialStage5List;
    [SerializeField]
    private List<GameObject> tutorialTutorialList;
    [SerializeField]
    private Text tutorialText;

    [SerializeField]
    private GameObject backBoardParent;
    [SerializeField]
    private GameObject backBoardLongParent;
    [SerializeField]
    private Text movieText;
	/// <summary>
	/// Set when the fallback video ad plays in UnityAdsYesButton; MovieShowed reads and clears it
	/// in the next scene's Start to grant one bonus.
	/// </summary>
	public static bool MovieShowFlg;

	/// <summary>
	/// Static, so it carries over the reload; NextButton increments it before reloading the scene.
	/// </summary>
	public static int StageNumber = 1;
	/// <summary>
	/// Physics.gravity's y is this divided by gravityRate: rate 3 gives -4.9 and rate 1/3 gives
	/// -44.1.
	/// </summary>
	private const float DefaultGravity = -14.7f;

	//スコアモード用
	[SerializeField]
	private GameObject scoreModeDialog;
	[SerializeField]
	private GameObject scoreModeBack;
	[SerializeField]
	private GameObject leftUnderBack;

	[SerializeField]
	private GameObject newRecord;
	[SerializeField]
	private Text scoreNumText;
	[SerializeField]
	private Text scoreBestText;
	[SerializeField]
	private Text scoreShootRateText;
	[SerializeField]
	private Text scoreComboText;
	[SerializeField]
	private Text scoreExcellentText;
	[SerializeField]
	private Text scoreGreatText;
	[SerializeField]
	private Text scoreGoodText;
	[SerializeField]
	private Text scoreMissText;

	/// <summary>
	/// PlayerPrefs keys for the score-mode records behind the four properties below.
	/// </summary>
	public const string ScoreModeBestSave = "ScoreModeBestSave";
	public const string ScoreModeTotalSave = "ScoreModeTotalSave";
	public const string ScoreModeCountSave = "ScoreModeCountSave";
	public const string ScoreModeComboSave = "ScoreModeComboSave";

	/// <summary>
	/// Each property reads and writes PlayerPrefs directly, so a missing key reads as 0; writes
	/// reach disk only when PlayerPrefs.Save is called.
	/// </summary>
	public static int ScoreModeBest
	{
		get { return PlayerPrefs.GetInt(ScoreModeBestSave); } 
		set { PlayerPrefs.SetInt(ScoreModeBestSave, value); }
	}
	public static int ScoreModeTotal
	{
		get { return PlayerPrefs.GetInt(ScoreModeTotalSave); } 
		set { PlayerPrefs.SetInt(ScoreModeTotalSave, value); }
	}
	public static int ScoreModeCount
	{
		get { return PlayerPrefs.GetInt(ScoreModeCountSave); }
		set { PlayerPrefs.SetInt(ScoreModeCountSave, value); }
	}
	public static int ScoreModeCombo
	{
		get { return PlayerPrefs.GetInt(ScoreModeComboSave); }
		set { PlayerPrefs.SetInt(ScoreModeComboSave, value); }
	}

	/// <summary>
	/// The key is "StarSave" followed by the stage number, so stage 12 is stored under
	/// "StarSave12"; SendServer writes 1 to 3.
	/// </summary>
	public static void StarRecord(int stageNum,int value)
	{
		string saveKey = "StarSave";

		PlayerPrefs.SetInt(saveKey + stageNum,value);
	}

	/// <summary>
	/// Reads back as 0 for a stage with no record.
	/// </summary>
	public static int StarLoad(int stageNum)
	{
		string saveKey = "StarSave";

		return PlayerPrefs.GetInt(saveKey + stageNum);
	}

	/// <summary>
	/// Same key scheme as StarRecord, using "HighScoreSave" plus the stage number.
	/// </summary>
	public static void HighScoreRecord(int stageNum,int value)
	{
		string saveKey = "HighScoreSave";

		PlayerPrefs.SetInt(saveKey + stageNum,value);
	}

	public static int HighScoreLoad(int stageNum)
	{
		string saveKey = "HighScoreSave";

		return PlayerPrefs.GetInt(saveKey + stageNum);
	}

	[SerializeField]
	private GameObject scoreModeStartObject;
	/// <summary>
	/// Set when a fade to another scene starts, so repeated button presses and pausing are ignored
	/// until the next scene's Start resets it.
	/// </summary>
	public static bool SceneChange;
	private bool pauseFlg;
	/// <summary>
	/// The copy of pauseSetObject made by PauseButton; it is destroyed when the game is unpaused.
	/// </summary>
	private GameObject pauseTemp;
	/// <summary>
	/// The live finger trail; TrailContoroll creates it when null and destroys it and nulls this
	/// field when told to stop.
	/// </summary>
	private TrailRenderer trTemp;

	/// <summary>
	/// currentBall is the ball in flight; nextBall waits kinematic at the shooter until Shoot or
	/// LongShoot destroys the old currentBall and promotes it.
	/// </summary>
	private Ball currentBall;
	private Ball nextBall;
	/// <summary>
	/// Sideways force for the throw, computed in BallShoot from the horizontal finger travel.
	/// </summary>
	private float xPower;
	private float power = 0.5f;
	private float defaultPower = 0.35f;
	/// <summary>
	/// The ball-to-goal distance at which the marker sits at zero: RangeBall normally, 18.17379 for
	/// long shots.
	/// </summary>
	private float rangeFinal = RangeBall;
	/// <summary>
	/// Screen positions in pixels from Input.mousePosition; nowPosition only moves upward during a
	/// flick and is parked at -10000 when no flick is active.
	/// </summary>
	private Vector3 tapPosition;
	private Vector3 nowPosition;
	private Vector3 releasePosition;

	/// <summary>
	/// True from touch down until release or timeout; drives the trail and the power gauge.
	/// </summary>
	private bool shootFlg = false;
	/// <summary>
	/// Set by Shoot and LongShoot and cleared when a near-goal camera takes over, so the switch
	/// happens once per throw.
	/// </summary>
	private bool cameraChangeFlg = false;
	private bool locusFlg;
	/// <summary>
	/// Set on touch down and cleared in MovesMinus; clear and game-over checks run only while it is
	/// false, so a throw's result is counted first.
	/// </summary>
	private bool ballMovingFlg = false;
	private bool timeStartFlg = false;
	/// <summary>
	/// Set once every clear target is met; it stops GameOverCheck from failing the stage on moves
	/// or time running out, though running out of misses or special balls still fails it.
	/// </summary>
	private bool clearAlsFlg = false;
	private bool clearFlg = false;
	private bool gameOverFlg = false;
	private bool endFlg = false;
    public int shootCount = 0;

	private float moveTimer = 3f;
	/// <summary>
	/// Countdown before the next ball appears; PointPlus sets it to 0.5 s, and Update spawns once
	/// it is negative and nextGenerateFlg is set.
	/// </summary>
	private float nextTimer = 0f;
	/// <summary>
	/// True while a ball waits to be thrown; BallShoot clears it, touches are accepted only while
	/// it is true, and MainCameraMove uses it to pick its target pose.
	/// </summary>
	private bool nextFlg = true;
	private bool nextGenerateFlg = false;
	/// <summary>
	/// gravityRate divides the default gravity and gravityCorrect multiplies shot power to offset
	/// it.
	/// </summary>
	private float gravityRate = 1f;
	private float gravityCorrect = 1f;
	/// <summary>
	/// Cursor into parameterList; PositionChange wraps it back to 0 after the last entry.
	/// </summary>
	private int paramCount = 0;
	/// <summary>
	/// Throws left from the current position, set from StageShoot.Repeat; PositionChange runs again
	/// when it reaches 0.
	/// </summary>
	private int nextCount = 0;
	private List<GameObject> ballDummyList = new List<GameObject>();
	/// <summary>
	/// Smoothed intermediate target that CameraChase moves the main camera toward.
	/// </summary>
	private Vector3 keepPosition = new Vector3();

	private Vector3 firstCameraPosition = new Vector3();
	private Quaternion firstCameraQuaternion = new Quaternion();
	/// <summary>
	/// Start rotation tilted 30 degrees further on x, computed in FirstCameraSet; the camera eases
	/// toward it while following a ball.
	/// </summary>
	private Quaternion secondCameraQuaternion = new Quaternion();
	private List<int> parameterList = new List<int>();
	private float memoriPlus = 1f;
	private int stageGravity;
	private int stageOneTime;
	private int stageStar2;
	private int stageStar3;
    //map
    private int cNum = 0, cScore = 0, cChain = 0, cExcellent = 0;
	private int nNum = 0, nScore = 0, nChain = 0, nExcellent = 0;
	/// <summary>
	/// The g values are game-over limits and the t values are what remains of them; FirstTextSet
	/// copies g into t.
	/// </summary>
	private int gMoves = 0, gTime = 0, gSpecial = 0, gMiss = 0;
	private int tMoves = 0; private float tTime = 0; private int tSpecial = 0, tMiss = 0;
	/// <summary>
	/// condRule mirrors StageShoot.Rule: 1 makes GenerateBall spin the camera, 2 shows the reflect
	/// board and mirrors the angle, and 3 makes the shot a long cast.
	/// </summary>
	private int condRule = 0, condDefense = 0, condDefenseSpeed = 0;
    //result
    private int score = 0;
    /// <summary>
    /// Per-grade basket counts from PointPlus, used for score-mode percentages and the history
    /// record.
    /// </summary>
    private int excelltentNum = 0, greatNum = 0, normalNum = 0;
    /// <summary>
    /// allShootNum grows on every BallShoot and shootNum on every PointPlus, so their difference is
    /// the number of missed throws.
    /// </summary>
    private int allShootNum = 0, shootNum = 0;
    private float playTime = 0;

    /// <summary>
    /// Per-throw countdown, used only when the stage's OneTime is above zero.
    /// </summary>
    private float oneTimer = 0f;
    /// <summary>
    /// Current streak of consecutive baskets; nChain keeps the best streak.
    /// </summary>
    private int nowChain = 0;
    /// <summary>
    /// goalEffectTimer turns the goal particles off when it runs out; gaugeTimer is the flick
    /// window that starts at touch down.
    /// </summary>
    private float goalEffectTimer = 3f, gaugeTimer = 0f;
    /// <summary>
    /// 0 when idle and 1 while BackRotate spins the camera parent.
    /// </summary>
    private int backRotate = 0;
    private float prevAnglesY = 0;
    /// <summary>
    /// Delay between endFlg being set and the result dialog appearing.
    /// </summary>
    private float endTimer = 3f;
    private bool countBuzzerFlg = false;
    /// <summary>
    /// slowMode marks the last throw of the round, which runs at 0.6 time scale with a side camera.
    /// </summary>
    private bool slowMode = false, longthrowMode = false;
    /// <summary>
    /// Ensures the result dialog is opened only once.
    /// </summary>
    private bool resultFlg = false;

    //tutorial
    private bool tutorialMode = false;
    /// <summary>
    /// Index of the next tutorial step to show; TextSet and MovesMinus compare it against each
    /// stage's highlighted step.
    /// </summary>
    private int tutorialCount = 0;
    private List<GameObject> tutorialList;
    private List<string> tutorialString = new List<string>();
    /// <summary>
    /// While positive, InjectionButtonDown ignores touches.
    /// </summary>
    private float tutorialWaitTimer;
    private float tutorialForceTimer = 0;
    private bool tutorialForceFlg = false;
    private bool tutorialSpecial = false;
    private float backRotateTimer = 0f;
    private bool tutorialColorFlg = false;
    private bool lastFlg;

    //対応スマホ
    public static float SupportLeftRight = 1;

	/// <summary>
	/// 1 when the current shot's Rule is 3, which switches force, marker range and backboard.
	/// </summary>
	private int longCast = 0;
	/// <summary>
	/// Set by ScoreEndCheck when score-mode time is nearly out; the next throw is the last one.
	/// </summary>
	private bool scoreEnd = false;
	/// <summary>
	/// In score mode, touches are blocked while this is positive and the clock starts once it
	/// reaches -0.7.
	/// </summary>
	private float scoreModeStartTimer = 3.3f;
	/// <summary>
	/// Ball position from the previous LateUpdate, so the camera stops adjusting while the ball is
	/// still.
	/// </summary>
	private Vector3 ballOldPosition;
	/// <summary>
	/// Set once the last score-mode ball's camera has been detached near the goal.
	/// </summary>
	private bool scoreModeLastCamera = false;

	/// <summary>
	/// Static item choices from the score-mode item dialog; Start clears them at the beginning of
	/// each score-mode round.
	/// </summary>
	public static bool ItemGold;
	public static bool ItemSilver;
	public static bool ItemTime;
	[SerializeField]
	private GameObject lastBallObject;
	[SerializeField]
	private GameObject comboParent;
	[SerializeField]
	private GameObject comboParticle;
	[SerializeField]
	private GameObject comboParticle2;
	[SerializeField]
	private GameObject comboParticle3;
	[SerializeField]
	private Image comboRateImage1;
	[SerializeField]
	private Image comboRateImage2;
	[SerializeField]
	private Image comboRateImage3;
	[SerializeField]
	private Text countText;
	[SerializeField]
	private GameObject noLifeDialog;
	[SerializeField]
	private GameObject lifeSetText;
	/// <summary>
	/// Debug toggle; while true, SubCameraControll switches to subCamera near the goal.
	/// </summary>
	public static bool CameraMode;

	/// <summary>
	/// While true, Update returns at once, which freezes play behind the item dialog.
	/// </summary>
	public static bool ItemDialogStop = false;
	[SerializeField]
	private GameObject itemUseDilaog;
	[SerializeField]
	private Text coinText;
	[SerializeField]
	private Text coinScoreModeText;
	[SerializeField]
	private GameObject moneyDialog;
    void Start()
    {
		// Reset here because the flag is static and was set by the button that loaded this scene.
		SceneChange = false;

		// Loads interstitial and rewarded ads now so they are ready when the result buttons need
		// them.
		MainManager.LoadInterstitial();
		AppLovin.LoadRewardedInterstitial();
		// Score mode picks a random stage from 1 to 5, since Random.Range's upper int bound is
		// exclusive, clears item picks and opens the item dialog, which blocks Update until
		// ItemStartButton.
		if(ScoreMode)
		{
			StageNumber = Random.Range(1,6);
			ItemGold = ItemSilver = ItemTime = false;
			ItemDialogStop = true;
			itemUseDilaog.SetActive(true);
		}
		else
		{
			ItemDialogStop = false;
		}
        // GameStart runs before GenerateBall because GenerateBall reads the ball type and condRule
        // set by StageSet and PositionChange.
        GameStart();

		// In score mode the first ball is made in Update after the item dialog closes, so item
		// choices can change its type.
		if(!ScoreMode)
		{
			GenerateBall();
		}
        if(StageNumber == StageBasket.StageMax)
        {
            nextButton.SetActive(false);
        }

		// Sideways drift by stage band: stage 3 gives 0.4, stage 10 gives 0.75, stage 20 gives
		// 0.9, and later stages get the full 1.
		if(StageNumber >= 0 && StageNumber <= 5)
		{
			SupportLeftRight = 0.4f;
		}
		else if(StageNumber >= 6 && StageNumber <= 15)
		{
			SupportLeftRight = 0.75f;
		}
		else if(StageNumber >= 16 && StageNumber <= 30)
		{
			SupportLeftRight = 0.9f;
		}
		else
		{
			SupportLeftRight = 1f;
		}

		// Score mode always uses full drift, overriding the band chosen above.
		if(ScoreMode)
		{
			SupportLeftRight = 1;
		}

        // Loads the tutorial steps for this stage, then shows the first one if TutorialCheck
        // allows it.
        TutorialSet();
        TutorialNext();

		// Must run after GameStart, because FirstTextSet initialises the remaining counts that
		// MovieShowed adds to; the label uses the same miss, moves, time priority.
		MovieShowed();
		if(gMiss > 0)
		{
			movieText.text = "MISS+1";
		}
		else if(gMoves > 0)
		{
			movieText.text = "BALL+1";
		}
		else if(gTime > 0)
		{
			movieText.text = "TIME+3";
		}

		if(ScoreMode)
		{
			// Adds the selected ball's bonus seconds on top of the time limit that FirstTextSet
			// copied into tTime.
			tTime += HomeManager.BallPlusTime(BallChangeManager.SelectBall);
		}
    }
	
    void Update()
	{
		// Pause and the item dialog stop every per-frame timer and check here, not just physics.
		if(pauseFlg || ItemDialogStop)
		{
			return;
		}
		// First unpaused frame of score mode: show the start object, apply the time item's 10
		// seconds and spawn the first ball, once only.
		if(ScoreMode && !scoreModeFirstFlg)
		{
			scoreModeStartObject.SetActive(true);
			if(ItemTime)
			{
				tTime += 10f;
			}
			GenerateBall();
			scoreModeFirstFlg = true;
		}
		// With the start value 3.3, the score-mode clock begins 4 seconds after this point.
		scoreModeStartTimer -= Time.deltaTime;
		if(ScoreMode && scoreModeStartTimer <= -0.7f && !timeStartFlg)
		{
			timeStartFlg = true;
		}
		tutorialWaitTimer -= Time.deltaTime;

        tutorialForceTimer -= Time.deltaTime;
        if (tutorialForceFlg && tutorialForceTimer < 0)
        {
            TutorialNext();
            tutorialForceFlg = false;
        }

		endTimer -= Time.deltaTime;
		// Opens the result dialog once endTimer lapses after the round ended; ClearCheck,
		// GameOverCheck and ScoreFinish all set endTimer to 1 s.
		if (endFlg && endTimer < 0 && !resultFlg)
		{
			if(ScoreMode)
			{
				scoreModeDialog.gameObject.SetActive(true);
			}
			else
			{
				if (clearFlg)
				{
					ResultSet(clearResultParent);
					clearDialog.SetActive(true);
				}
				else
				{
					ResultSet(gameOverResultParent);
					gameOverDialog.SetActive(true);
				}
				lifeSetText.SetActive(true);
			}
			// Restores normal speed after the 0.6 slow motion of the last throw.
			if(!pauseFlg)
			{
				Time.timeScale = 1f;
			}

			resultFlg = true;
		}
		//デバッグ用
		if(!endFlg && Input.GetKeyDown(KeyCode.Escape) && !SceneChange)
		{
			PauseButton();
		}

        if (shootFlg)
        {
            TrailContoroll(true);
        }

        playTime += Time.deltaTime;
        

        
        if (!endFlg)
        {
            // The clock runs only after the first throw or the score-mode start delay, and is
            // clamped at 0.
            if (timeStartFlg)
            {
				tTime -= Time.deltaTime;
				if(tTime < 0)
				{
					tTime = 0;
				}

                // When the per-throw timer expires, the throw is released automatically; a flick
                // shorter than 50 px is raised to exactly 50 px so InjectionButtonUp accepts it
                // instead of cancelling, for example tap y 200 and finger y 220 become 250.
                if (stageOneTime > 0 && oneTimerText.gameObject.activeSelf)
                {
                    oneTimer -= Time.deltaTime;
                    if (oneTimer < 0f)
                    {
                        shootFlg = true;
						if(nowPosition.y - tapPosition.y < 50)
						{
							nowPosition = new Vector3(tapPosition.x,tapPosition.y + 50,tapPosition.z);
						}
                        InjectionButtonUp();
						oneTimerText.gameObject.SetActive(false);
                    }

                    // Shows the ceiling-like count, so 2.3 s left displays as 3.
                    oneTimerText.text = ((int)oneTimer + 1).ToString();
                }
            }

			// When the flick window started by InjectionButtonDown lapses while the finger is
			// still down, the throw is released.
			gaugeTimer -= Time.deltaTime;
			if (gaugeTimer < 0f && shootFlg)
			{
				InjectionButtonUp();
				oneTimerText.gameObject.SetActive(false);
			}

			nextTimer -= Time.deltaTime;
			// After a throw, the shooter moves only when its repeat count is used up or for the
			// last score-mode throw, then the next ball is made unless the round ended.
			if (nextTimer < 0f && nextGenerateFlg)
			{
				currentBall.transform.parent = this.transform;
				if(nextCount <= 0 || ScoreMode && scoreEnd)
				{
					PositionChange();
				}
				if (!endFlg)
				{
					GenerateBall();
				}
				nextGenerateFlg = false;
                TutorialNext();
			}
		}
		else
		{
			oneTimerText.gameObject.SetActive(false);
		}
        // Spins the camera parent through 180 degrees when a rotating-camera shot has asked for
        // it.
        BackRotate(180f);
        TextSet();

		// Clear and game-over are judged only between throws, so a ball in flight still counts.
		if (!ballMovingFlg)
		{
            ClearCheck();
			GameOverCheck();
		}
        

        GaugeAndMemoriControll();
        Locus();
        SubCameraControll();

		// Last throw: in stage mode the main camera gives way to a side camera chosen by shot
		// angle, with 0 to 60 giving left, 300 to 360 giving right, and anything else giving
		// center.
		if(slowMode)
		{
			if(!ScoreMode)
			{
				mainCamera.gameObject.SetActive(false);
				if(!endFlg)
				{
					float shootAngle = StageShoot.Angle;
			
					if(shootAngle >= 0 && shootAngle <= 60)
					{
						lastLeftCamera.gameObject.SetActive(true);
					}
					else if(shootAngle >= 300 && shootAngle <= 360)
					{
						lastRightCamera.gameObject.SetActive(true);
					}
					else
					{
						lastCenterCamera.gameObject.SetActive(true);
					}
				}
			}
			if(!pauseFlg)
			{
				Time.timeScale = 0.6f;
			}
		}
		// The side cameras keep aiming at the ball every frame so whichever one is active follows
		// it.
		if(!endFlg && currentBall != null)
		{
			lastLeftCamera.transform.LookAt(currentBall.transform.position);
			lastRightCamera.transform.LookAt(currentBall.transform.position);
			lastCenterCamera.transform.LookAt(currentBall.transform.position);	
		}

		goalEffectTimer -= Time.deltaTime;
		// Goal particles shut off once the timer set by PointPlus runs out.
		if(goalEffectTimer < 0)
		{
			effectParticle1.SetActive(false);
			effectParticle2.SetActive(false);
			effectParticle3.SetActive(false);
			effectParticleSilver.SetActive(false);
			effectParticleGold.SetActive(false);
		}

		//デバッグ
		float roundSupportLeftRight = SupportLeftRight  * RangeMemori;
		roundSupportLeftRight = Mathf.Round (roundSupportLeftRight);
		roundSupportLeftRight = roundSupportLeftRight / RangeMemori;
		DebugSupportLeftRight.text = "ブレ率 " + roundSupportLeftRight;


        // Reflect-board shots may hand over to a reflect camera as the ball nears the goal.
        if (condRule == 2 && !slowMode && !endFlg)
        {
            ReflectCameraControll();
        }

		SpecialTutorial();

		// On the last score-mode throw, the ball camera is detached once it is within 2 units of
		// the goal so it stops following the ball.
		if(currentBall != null && ScoreMode && lastFlg && !scoreModeLastCamera)
		{
			if(Vector3.Distance(currentBall.ballCamera.transform.position,goal.transform.position) < 2f)
			{
				scoreModeLastCamera = true;
				currentBall.ballCamera.transform.parent = currentBall.transform.parent;
			}
		}
    }

	void LateUpdate()
	{
        if (!endFlg)
        {
            // Runs in LateUpdate so the camera follows the ball after Update and physics have
            // moved it.
            MainCameraMove();
        }
	}

	private void SpecialTutorial()
	{
		// Special is 1 once the special-ball tutorial has been seen, so it shows only once.
		if(StageSelectManager.Special == 1)
		{
			return;
		}
		if(specialEffect.activeSelf)
		{

			// When the special-ball intro passes 55% of its animation, it freezes there, the logo
			// moves onto the tutorial marker, input locks for 1 s and the tutorial lasts 5 s.
			if(specialEffectLogoAnimation.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).normalizedTime > 0.55f)
			{
				if(!tutorialSpecial)
				{
					// Turning the object off and on again restarts its animation; the same pattern
					// is used for effects throughout.
					tutorialStage5List[0].SetActive(false);
					tutorialStage5List[0].SetActive(true);
					specialEffectLogoAnimation.GetComponent<Animator>().enabled = false;
					specialBack1.enabled = false;
					specialBack2.enabled = false;
					specialEffectLogoAnimation.transform.position = tutorialStage5List[0].transform.position;
					specialEffectLogoAnimation.transform.localScale = tutorialStage5List[0].transform.localScale;
					tutorialMode = true;
					tutorialSpecial = true;
					tutorialForceTimer = 5f;
					tutorialWaitTimer = 1f;
				}
			}
		}

		if(tutorialMode)
		{
			// When the 5 s timer lapses, the intro animators resume and Special is recorded;
			// InjectionButtonDown can also end this early.
			if(tutorialForceTimer < 0)
			{

				specialEffectLogoAnimation.GetComponent<Animator>().enabled = true;
				specialBack1.enabled = true;
				specialBack2.enabled = true;
				tutorialStage5List[0].SetActive(false);
				tutorialMode = false;

				StageSelectManager.Special = 1;
			}
		}
	}

    void GameStart()
    {
        // FirstCameraSet captures the camera's start pose before anything moves, and StageSet must
        // run before PositionChange because it fills parameterList.
        Application.targetFrameRate = 60;
        FirstCameraSet();
        StageSet();
        PositionChange();
		string stageString = "Stage " + StageNumber;
        gStageNumberText.text = stageString;
        cStageNumberText.text = stageString;
		stageNumberText.text = string.Empty + StageNumber;
    }

    void ClearCheck()
    {
		if(ScoreMode)
		{
			return;
		}
		if(endFlg)
		{
			return;
		}
		// In stages with a miss limit, using up all misses rules out a clear, and GameOverCheck
		// ends the round instead.
		if(gMiss > 0 && tMiss <= 0)
		{
			return;
		}
        // Targets of 0 pass at once; meeting all targets only sets clearAlsFlg, and the round ends
        // when moves or time run out, so the player keeps scoring, for example cNum 1 with 5 moves
        // ends after the fifth ball.
        if (nNum >= cNum && nScore >= cScore && nChain >= cChain && nExcellent >= cExcellent)
        {
            clearAlsFlg = true;
			if((tMoves <= 0 && gMoves != 0) || (tTime <= 0 && gTime != 0))
            {
                clearScoreText.text = "Score : " + score.ToString();
                endFlg = true;
                clearFlg = true;
				endTimer = 1f;
				if(!DebugMode)
				{
					// Level advances only on the first clear of the next locked stage, which also
					// gives back a life up to 5.
					if(StageSelectManager.Level == StageNumber - 1)
					{
						StageSelectManager.Level ++;
						PlayerPrefs.Save();
						if(LifeManager.Life < 5)
						{
							LifeManager.Life ++;
						}
					}
				
				}
				// 0 tells SendServer the stage was cleared.
				SendServer(0);
            }
        }
    }

    void GameOverCheck()
    {
		if(ScoreMode)
		{
			return;
		}
		if(endFlg)
		{
			return;
		}
		// Fails the stage when any limit runs out before the targets are met, and always when
		// misses or special balls run out; (int)tTime means 0.5 s left already counts as 0.
		if(((gMoves > 0 && tMoves <= 0) ||
		   (gTime > 0 && (int)tTime <= 0) ||
		   (gSpecial > 0 && tSpecial <= 0) ||
		   (gMiss > 0 && tMiss <= 0)) && !clearAlsFlg
		   || (gMiss > 0 && tMiss <= 0) || (gSpecial > 0 && tSpecial <= 0))
        {
			// The failure effect plays only for miss or special-ball endings, not for running out
			// of moves or time.
			if(gSpecial > 0 && tSpecial <= 0 || gMiss > 0 && tMiss <= 0)
			{
				failureEffect.SetActive(false);
				failureEffect.SetActive(true);
			}
            endFlg = true;
            gameOverFlg = true;
			endTimer = 1f;

			SendServer(1);
        }
    }

	private void ScoreEndCheck()
	{
		if(scoreEnd == true)
		{
			return;
		}
		// At 2 s or less, the next throw is marked as final: the last-ball object shows, touches
		// lock for 1 s and drift is set to 0.9; the guard above makes this happen once.
		if(tTime <= 2f)
		{
			scoreEnd = true;
			lastBallObject.SetActive(true);
			scoreModeStartTimer = 1f;
			SupportLeftRight = 0.9f;
		}
	}

    void ResultSet(GameObject go)
    {
        // Conditions not met turn red and met ones fill their gauges; PauseButton calls this with
        // endFlg false, so only the cards are built.
        if (endFlg)
        {
            {
                if (nScore < cScore)
                {
                    cScoreText.color = Color.red;
                }
                else
                {
                    scoreGauge.fillAmount = 1;
                }
            }
            {
                if (nNum < cNum)
                {
                    cNumText.color = Color.red;
                }
                else
                {
                    numGauge.fillAmount = 1;
                }
            }
            {
                if (nExcellent < cExcellent)
                {
                    cExcellentText.color = Color.red;
                }
                else
                {
                    excellentGauge.fillAmount = 1;
                }
            }
            {
                if (nChain < cChain)
                {
                    cContinuousText.color = Color.red;
                }
                else
                {
                    continuesGauge.fillAmount = 1;
                }
            }
        }


        //Score
        Image scoreImage = Instantiate(scoreBack);
		scoreImage.transform.SetParent(go.transform);
		scoreImage.transform.localScale = scoreBack.transform.localScale * 1f;
		scoreImage.transform.localPosition = new Vector3(0f, 5f, 0f);
        if (nScore >= cScore)
        {
            StampCreate(true, scoreImage.gameObject);
        }

        // underMove counts the visible lower cards and underNum becomes each visible card's
        // 1-based slot; with point and combo shown, point goes to x -80 and combo to x 80.
        int underMove = 0;
		if(pointBack.gameObject.activeSelf)
        {
            underMove++;
        }
		if(excellentBack.gameObject.activeSelf)
        {
            underMove++;
        }
		if(comboBack.gameObject.activeSelf)
        {
            underMove++;
        }

        var underNum = 0;

        //Point
		if(pointBack.gameObject.activeSelf)
        {
            underNum++;
        }
        // Hidden cards are still copied, but Instantiate keeps them inactive, so they do not show.
        Image pointImage = Instantiate(pointBack);
		pointImage.transform.SetParent(go.transform);
		pointImage.transform.localScale = scoreBack.transform.localScale * 1f;
        pointImage.transform.localPosition = new Vector3(LocationSet(underMove, underNum), -80f, 0f);
        if (nNum >= cNum)
        {
            StampCreate(false, pointImage.gameObject);
        }

        //Excellent
		if(excellentBack.gameObject.activeSelf)
        {
            underNum++;
        }
        Image excelImage = Instantiate(excellentBack);
		excelImage.transform.SetParent(go.transform);
		excelImage.transform.localScale = scoreBack.transform.localScale * 1f;
        excelImage.transform.localPosition = new Vector3(LocationSet(underMove, underNum), -80f, 0f);
        if (nExcellent >= cExcellent)
        {
            StampCreate(false, excelImage.gameObject);
        }

        //Combo
		if(comboBack.gameObject.activeSelf)
        {
            underNum++;
        }
        Image comboImage = Instantiate(comboBack);
		comboImage.transform.SetParent(go.transform);
		comboImage.transform.localScale = scoreBack.transform.localScale * 1f;
        comboImage.transform.localPosition = new Vector3(LocationSet(underMove, underNum), -80f, 0f);
        if (nChain >= cChain)
        {
            StampCreate(false, comboImage.gameObject);
        }





    }

	/// <summary>
	/// 文字の配置
	/// </summary>
	/// <returns>The set.</returns>
	private float LocationSet(int num,int count)
	{
		// Maps visible-card count and slot to x: one card sits at 0, two cards at -80 and 80, and
		// three cards at 0, -150 and 150 in slot order.
		float ret = 0;
		if(num == 1)
		{
			if(count == 1)
			{
				ret = 0;
			}
			else if(count == 2)
			{
				ret = -150;
			}
			else
			{
				ret = 150;
			}
		}
		else if(num == 2)
		{
			if(count == 1)
			{
				ret = -80;
			}
			else if(count == 2)
			{
				ret = 80;
			}
			else
			{
				ret = 1000;
			}
		}
		else
		{
			if(count == 1)
			{
				ret = 0;
			}
			else if(count == 2)
			{
				ret = -150;
			}
			else
			{
				ret = 150;
			}
		}
		return ret;
	}

    void StampCreate(bool score, GameObject go)
    {
        // Places a copy of the clear stamp on a card, further left (-71) on the wider score card
        // than on the others (-45).
        GameObject stampGO = Instantiate(clearStamp);
        stampGO.transform.SetParent(go.transform);
        stampGO.transform.localScale = clearStamp.transform.localScale * 1f;
        if (score)
        {
            stampGO.transform.localPosition = new Vector3(-71f, 0, 0);
        }
        else
        {
            stampGO.transform.localPosition = new Vector3(-45f, 0, 0);
        }


        stampGO.SetActive(true);
    }

    void StageSet()
    {
		if(!ScoreMode)
		{
			StageBasket.StageSet(StageNumber);
		}
		else
		{
			// Score mode loads its own stage data and swaps the lower-left HUD for the score-mode
			// background.
			StageBasket.ScoreModeStageSet(StageNumber);
			scoreModeBack.SetActive(true);
			leftUnderBack.SetActive(false);
		}

        cNum = StageBasket.Count;
        cScore = StageBasket.Score;
        cChain = StageBasket.Chain;
        cExcellent = StageBasket.Excellent;
        gMoves = StageBasket.Moves;
        gTime = StageBasket.Time;
		gMiss = StageBasket.Miss;
        // Fixed at 1, so missing a special ball fails any stage.
        gSpecial = 1;
        stageOneTime = StageBasket.OneTime;
		stageGravity = StageBasket.Gravity;

		// Gravity 0 is normal; 1 gives a third of normal gravity with power times 0.572; any other
		// value gives triple gravity with power times 1.729, and both non-normal cases hide the
		// hall.
		if(stageGravity == 0)
		{
			gravityRate = 1f;
		}
		else if(stageGravity == 1)
		{
			gravityRate = 3f;
			gravityCorrect = 0.572f;
			sportsHall.SetActive(false);
		}
		else
		{
			gravityRate = 1f / 3f;
			gravityCorrect = 1.729f;
			sportsHall.SetActive(false);
		}
		Physics.gravity = new Vector3(0f, DefaultGravity / gravityRate, 0f);



        // Every piece must parse as an int, or int.Parse throws, for example on an empty piece.
        string[] paramArray = StageBasket.Parameter.Split(SplitChar);
        parameterList = new List<int>();
        for (int i = 0, j = paramArray.Length; i < j; i++)
        {
            parameterList.Add(int.Parse(paramArray[i]));
        }

        // FirstTextSet also copies the limits into the remaining counts, so it must run before any
        // throw.
        FirstTextSet();

		// Conditions with a target of 0 hide their HUD card, which also shrinks the ResultSet
		// layout.
		if(cNum == 0)
		{
			pointBack.gameObject.SetActive(false);
		}
		if(cExcellent == 0)
		{
			excellentBack.gameObject.SetActive(false);
		}
		if(cChain == 0)
		{
			comboBack.gameObject.SetActive(false);
		}
		if(gMiss == 0)
		{
			missBack.gameObject.SetActive(false);
		}
    }

    void FirstCameraSet()
    {
		// The return position is the start position scaled by 1.02 from the parent's origin.
		firstCameraPosition = mainCamera.transform.localPosition * 1.02f;
		firstCameraQuaternion = mainCamera.transform.localRotation;

		Vector3 firstRotatate = mainCamera.transform.localEulerAngles; 
		// Tilts 30 degrees on x just long enough to record that rotation, then restores the start
		// rotation.
		mainCamera.transform.localEulerAngles = new Vector3(firstRotatate.x + 30f,firstRotatate.y,firstRotatate.z);

		secondCameraQuaternion = mainCamera.transform.localRotation;
		mainCamera.transform.localRotation = firstCameraQuaternion;

		keepPosition = mainCamera.transform.localPosition;
    }

    void FirstTextSet()
    {
		// Builds the Japanese condition panel listing clear and game-over conditions with nonzero
		// values.
		conditionText.text = string.Empty;
		conditionText.text = "クリア条件\n";

		if(cNum > 0)
		{
			conditionText.text += "・" + cNum + " 回シュートを決める" + "\n";
		}
		if(cScore > 0)
		{
			conditionText.text += "・" + cScore + " ポイント獲得する" + "\n";
		}
		if(cChain > 0)
		{
			conditionText.text += "・" + cChain + " 回連続でシュートを決める" + "\n";
		}
		if(cExcellent > 0)
		{
			conditionText.text += "・" + cExcellent + " 回Excellentシュートを決める" + "\n";
		}

		conditionText.text += "\n" + "\n" + "ゲームオーバー条件" + "\n";

		if(gMoves > 0)
		{
			// This is where the remaining moves, time, special balls and misses first get their
			// values.
			tMoves = gMoves;
			conditionText.text += "・MOVESが0になる" + "\n";
		}
		if(gTime > 0)
		{
			tTime = gTime;
			conditionText.text += "・TIMEが0になる" + "\n";
		}
		if(gSpecial > 0)
		{
			tSpecial = gSpecial;
			conditionText.text += "・SpecialBallをはずす" + "\n";
		}
		if(gMiss > 0)
		{
			tMiss = gMiss;
			conditionText.text += "・連続シュートが途切れる" + "\n";
		}
    }

    void TextSet()
    {
		// On the tutorial step that points at a condition in stages 1 to 4, the target shows red
		// until the first throw ends, when MovesMinus sets tutorialColorFlg.
		if(StageNumber == 1 && tutorialCount == 4 && !ballMovingFlg && !tutorialColorFlg)
		{
			cNumText.text = string.Empty + nNum + (cNum <= 0 ? string.Empty : "/<color=red>" + cNum + "</color>");
		}
		else
		{
			// Shows "progress/target", for example 30/100, or just the progress when there is no
			// target.
			cNumText.text = string.Empty + nNum + (cNum <= 0 ? string.Empty : "/" + cNum);
		}
		if(StageNumber == 2 && tutorialCount == 1 && !ballMovingFlg && !tutorialColorFlg)
		{
			cScoreText.text = string.Empty + nScore + (cScore <= 0 ? string.Empty : "/<color=red>" + cScore + "</color>");
		}
		else
		{
			cScoreText.text = string.Empty + nScore + (cScore <= 0 ? string.Empty : "/" + cScore);
		}
		if(StageNumber == 3 && tutorialCount == 1 && !ballMovingFlg && !tutorialColorFlg)
		{
			cContinuousText.text = string.Empty + nChain + (cChain <= 0 ? string.Empty : "/<color=red>" + cChain + "</color>");
		}
		else
		{
			cContinuousText.text = string.Empty + nChain + (cChain <= 0 ? string.Empty : "/" + cChain);
		}
		if(StageNumber == 4 && tutorialCount == 1 && !ballMovingFlg && !tutorialColorFlg)
		{
			cExcellentText.text = string.Empty + nExcellent + (cExcellent <= 0 ? string.Empty : "/<color=red>" + cExcellent + "</color>");
		}
		else
		{
			cExcellentText.text = string.Empty + nExcellent + (cExcellent <= 0 ? string.Empty : "/" + cExcellent);
		}

        // A met condition takes the clear color, and a target of 0 also fills its gauge at once.
        if (nNum >= cNum)
        {
            cNumText.color = clearColor;
            cNumStringText.color = clearColor;
            if (cNum == 0)
            {
                numGauge.fillAmount = 1;
            }
        }
        if (nScore >= cScore)
        {
            cScoreText.color = clearColor;
            cScoreStringText.color = clearColor;
            if (cScore == 0)
            {
                scoreGauge.fillAmount = 1;
            }
        }
        if (nChain >= cChain)
        {
            cContinuousText.color = clearColor;
            cContinuousStringText.color = clearColor;
            if (cChain == 0)
            {
                continuesGauge.fillAmount = 1;
            }
        }
        if (nExcellent >= cExcellent)
        {
            cExcellentText.color = clearColor;
            cExcellentStringText.color = clearColor;
            if (cExcellent == 0)
            {
                excellentGauge.fillAmount = 1;
            }
        }



		// Moves and miss counters stay blank on stages without those limits.
		gMovesText.text = string.Empty + (gMoves <= 0 ? string.Empty : tMoves.ToString());
		gChainText.text = string.Empty + (gMiss <= 0 ? string.Empty : tMiss.ToString());

        TimeTextSet();

        if (gTime == 0)
        {
            gTimeText.color = timerOffColor;
        }
        else
        {
            // The clock turns red below 6 seconds.
            if (tTime < 6)
            {
                gTimeText.color = Color.red;
                if (!countBuzzerFlg)
                {
                    countBuzzerFlg = true;
                }
            }
        }

        // Gauges move 0.05 per frame toward their ratio, so going from 0 to 0.5 takes 10 frames;
        // the miss gauge drains toward tMiss / gMiss instead.
        if (numGauge.fillAmount < (float)nNum / cNum)
        {
            numGauge.fillAmount += 0.05f;
        }
        if (scoreGauge.fillAmount < (float)nScore / cScore)
        {
            scoreGauge.fillAmount += 0.05f;
        }
        if (continuesGauge.fillAmount < (float)nChain / cChain)
        {
            continuesGauge.fillAmount += 0.05f;
        }
        if (excellentGauge.fillAmount < (float)nExcellent / cExcellent)
        {
            excellentGauge.fillAmount += 0.05f;
        }
        if (missGauge.fillAmount > (float)tMiss / gMiss)
        {
            missGauge.fillAmount -= 0.05f;
        }

        if(tMiss <= 1)
        {
            missBackImage.sprite = missBackSpriteOne;
            missRamp.SetActive(true);
        }

    }

    private void TimeTextSet()
    {
        string strMinute = string.Empty;
        string strSecond = string.Empty;
        //時間
        int intMinute = ((int)tTime / 60);
		int intSecond = ((int)tTime - intMinute * 60);
        if (tTime >= 0)
        {
            //分処理
            if (intMinute.ToString().Length == 1)
            {
                strMinute = "0" + intMinute;
            }
            else
            {
                strMinute = string.Empty + intMinute;
            }
            //秒処理
            if (intSecond.ToString().Length == 1)
            {
                strSecond = "0" + intSecond;
            }
            else
            {
                strSecond = string.Empty + intSecond;
            }
            //FontAwesome対策
            if (strMinute.Substring(0, 1) == "1")
            {
                if (strMinute.Substring(1, 1) == "1")
                {
                    strMinute = " " + strMinute.Substring(0, 1) + " " + strMinute.Substring(1, 1);
                }
                else
                {
                    strMinute = " " + strMinute.Substring(0, 1) + strMinute.Substring(1, 1);
                }
            }
            else if (strMinute.Substring(1, 1) == "1")
            {
                strMinute = strMinute.Substring(0, 1) + " " + strMinute.Substring(1, 1);
            }
            if (strSecond.Substring(0, 1) == "1")
            {
                if (strSecond.Substring(1, 1) == "1")
                {
                    strSecond = " " + strSecond.Substring(0, 1) + " " + strSecond.Substring(1, 1);
                }
                else
                {
                    strSecond = " " + strSecond.Substring(0, 1) + strSecond.Substring(1, 1);
                }
            }
            else if (strSecond.Substring(1, 1) == "1")
            {
                strSecond = strSecond.Substring(0, 1) + " " + strSecond.Substring(1, 1);
            }

            gTimeText.text = strMinute + ":" + strSecond;
        }
        else
        {
            gTimeText.text = "00:00";
        }
    }

	/// <summary>
	/// Ensures the score-mode start work in Update runs once.
	/// </summary>
	private bool scoreModeFirstFlg;

	private void MainCameraMove()
	{
        if(currentBall != null)
        {
            // Skips the update while the ball has moved less than 0.001 since the last frame.
            if (Vector3.Distance(ballOldPosition, currentBall.transform.localPosition) < 0.001f)
            {
                return;
            }

            ballOldPosition = currentBall.transform.localPosition;
			if(!nextFlg)
			{
				// While the ball flies, the chase uses 0.12 s smoothing, or 0.5 s while nextTimer
				// still runs after a basket.
				float proceedTime = 0.1f;
				if(nextTimer < 0)
				{
					proceedTime = 0.12f;
				}
				else
				{
					proceedTime = 0.5f;
				}
				
				float cameraZPositionTemp;
				
				cameraZPositionTemp = mainCamera.transform.localPosition.z;
				// The camera never comes closer than 3.3 units behind the ball and never drops
				// below it, for example ball z 10 and camera z 5 move the camera to z 6.7.
				if (mainCamera.transform.localPosition.z <= currentBall.transform.localPosition.z -3.3f)
				{
					cameraZPositionTemp = currentBall.transform.localPosition.z -3.3f;
				}
				
				float cameraYPositionTemp;
				cameraYPositionTemp = mainCamera.transform.localPosition.y;
				if (mainCamera.transform.localPosition.y <= currentBall.transform.localPosition.y)
				{
					cameraYPositionTemp = currentBall.transform.localPosition.y;
				}
				
				CameraChase(new Vector3(currentBall.transform.localPosition.x,cameraYPositionTemp + 0.1f,cameraZPositionTemp),proceedTime);
				// Long score-mode shots also chase the ball itself with zero delay.
				if(ScoreMode && longCast == 1)
				{
					CameraChase(new Vector3(currentBall.transform.localPosition.x,currentBall.transform.localPosition.y,currentBall.transform.localPosition.z),0f);
				}
				mainCamera.transform.localRotation = Quaternion.Lerp(mainCamera.transform.localRotation, secondCameraQuaternion, Time.deltaTime * 0.5f);
			}
			else
			{
				// With a ball waiting, the camera eases back to its start pose.
				CameraChase(firstCameraPosition,0.08f);
				mainCamera.transform.localRotation = Quaternion.Lerp(mainCamera.transform.localRotation, firstCameraQuaternion, Time.deltaTime * 2f);
			}
		}
    }

	//スプリング的な
	private void CameraChase (Vector3 targetPosition, float delay)
	{
		// Velocity starts at zero on every call, so SmoothDamp takes one step toward the target
		// without momentum, and the camera then lerps toward that point at 5 times delta time.
		Vector3 velocity = Vector3.zero;
		keepPosition = Vector3.SmoothDamp(keepPosition, targetPosition, ref velocity, delay);
		mainCamera.transform.localPosition = Vector3.Lerp(mainCamera.transform.localPosition, keepPosition, 5f * Time.deltaTime);
	}

    private void BackRotate(float angle)
    {
        if (backRotate == 0)
        {
            return;
        }
        if (endFlg)
        {
            return;
        }
        // After a 0.5 s delay, the parent turns at 250 degrees a second until its local y is at
        // least angle from prevAnglesY; 180 degrees takes about 0.72 s, and touches are blocked
        // meanwhile.
        backRotateTimer -= Time.deltaTime;
        if (backRotateTimer > 0)
        {
            return;
        }
        if (Mathf.Abs(prevAnglesY - cameraParent.transform.localEulerAngles.y) >= angle)
        {
            prevAnglesY = 0f;
            backRotate = 0;
        }

        cameraParent.transform.Rotate(Vector3.up * Time.deltaTime * 50f * backRotate * 5f);

    }

    void PositionChange()
    {
        // Takes position ids in a cycle: a list [4, 9] gives 4, 9, 4 and so on; the last
        // score-mode throw uses its own set but still advances the cursor.
        var parameter = parameterList[paramCount];
        paramCount++;
        if (paramCount >= parameterList.Count)
        {
            paramCount = 0;
        }

		if(ScoreMode && scoreEnd)
		{
			StageShoot.ScoreModeParameterSet();
		}
		else
		{
			StageShoot.ParameterSet(parameter);
		}
		if(StageShoot.Rule == 3)
		{
			longCast = 1;
		}
		else
		{
			longCast = 0;
		}
		// Long casts force distance 20, move the marker's zero to 18.17379, raise base power to
		// 0.4475 and show the long backboard.
		if(longCast == 1)
		{
			StageShoot.Distance = 20;
			rangeFinal = 18.17379f;
			defaultPower = 0.4475f;
			backBoardParent.SetActive(false);
			backBoardLongParent.SetActive(true);
		}
		else
		{
			rangeFinal = RangeBall;
			defaultPower = 0.35f;
			backBoardParent.SetActive(true);
			backBoardLongParent.SetActive(false);
		}
		nextCount = StageShoot.Repeat;

        // The shooter moves to z = -Distance and turns around the rotation center by Angle;
        // reflect shots mirror the angle, so 30 becomes 150.
        var z = -StageShoot.Distance;
        var yAngle = StageShoot.Angle;

        condRule = StageShoot.Rule;
        if (condRule == 1)
        {
            reflectBoard.SetActive(false);
        }
        else if (condRule == 2)
        {
            reflectBoard.SetActive(true);
            yAngle = 180 - yAngle;
        }
		else if (condRule == 0)
		{
			reflectBoard.SetActive(false);
		}

        player.transform.localPosition = new Vector3(player.transform.localPosition.x, player.transform.localPosition.y, z);
        playerRotateCenter.transform.localEulerAngles = new Vector3(0, yAngle, 0);

        // A nonzero Defense activates the defender at that index and hides the rest; null entries
        // are skipped.
        if (StageShoot.Defense != 0)
        {
            condDefense = StageShoot.Defense;
            for (int i = 0, j = defenseList.Count; i < j; i++)
            {
                if (defenseList[i] == null)
                {
                    continue;
                }
                if (i == condDefense)
                {
                    defenseList[i].gameObject.SetActive(true);
                }
                else
                {
                    defenseList[i].gameObject.SetActive(false);
                }
            }
        }
        else
        {
            for (int i = 0, j = defenseList.Count; i < j; i++)
            {
                if (defenseList[i] == null)
                {
                    continue;
                }
                defenseList[i].gameObject.SetActive(false);
            }
        }

        if(StageShoot.Difficult != 0)
        {
			// Difficult sets the marker gap, for example 20 gives 240 × 0.2 / 2 = 24 units above
			// and below; 0 keeps the previous gap.
			memoriPosition = 240f * (StageShoot.Difficult / RangeMemori) / 2;
        }

        memoriUp.transform.localPosition = new Vector3(memoriUp.transform.localPosition.x, memoriPosition, 0f);
        memoriDown.transform.localPosition = new Vector3(memoriDown.transform.localPosition.x, -memoriPosition, 0f);

    }



    void BallShoot()
    {
        // Resets the camera rig to its start pose before launching.
        cameraParent.transform.localEulerAngles = Vector3.zero;
        mainCamera.transform.localPosition = firstCameraPosition;
        mainCamera.transform.localRotation = firstCameraQuaternion;

        // Horizontal finger travel divided by 6 and scaled by drift: 60 px right at 0.4 gives 4.
        xPower = (releasePosition.x - tapPosition.x) / 6f * SupportLeftRight;
		float distance = Vector3.Distance(goal.transform.position,ball.transform.position);
		
		//基本0.35
		float distancePower = (distance - RangeBall)/26;

		// Scaled by a difficulty factor that is 0.55 at Difficult 10.
		distancePower *= 0.55f + (StageShoot.Difficult - 10)/10 *(0.1f * (StageShoot.Difficult/12));
		Debug.Log(distancePower);

		float difPower = 1f;
		if(StageShoot.Difficult >= 15)
		{
			// From Difficult 15 upward, flick length counts for less: Difficult 30 gives 0.5.
			difPower = 15f / StageShoot.Difficult;
		}

		float longPower = 0f;
		float speedPower = 1f;
		if(longCast == 1)
		{
			longPower = 0.005f;
			speedPower = 0.6f;
		}

		float reflectPower = 0;
		if(condRule == 2)
		{
			reflectPower = 0.065f;
		}

		// A 290 px flick adds nothing and each 42 px adds 0.01; a normal flat shot at distance
		// RangeBall with a 500 px flick gives 0.0725 + 0.05 + 0.3515 = 0.474.
		power = (0.0725f + (releasePosition.y - tapPosition.y - 290)/4200 * difPower * speedPower + (defaultPower + 0.0015f + distancePower + longPower + reflectPower)) * gravityCorrect;
		if(longCast == 0)
		{
			Shoot();
		}
		else
		{
			LongShoot();
		}
        // The ball has left, so touches are refused until the next ball and the clock starts.
        nextFlg = false;
        timeStartFlg = true;
        allShootNum++;

		// Checked before MovesMinus runs, so one move left means this is the final ball; under 2 s
		// or the last score-mode throw also starts slow motion.
		if(!ScoreMode && tMoves == 1 && gMoves != 0 || (!ScoreMode && tTime < 2f && gTime != 0) || (ScoreMode && scoreEnd))
		{
			slowMode = true;
			lastFlg = true;
		}

		if(ScoreMode && lastFlg)
		{
			mainCamera.gameObject.SetActive(false);
			// nextBall still refers to the ball just thrown, so this switches to that ball's
			// camera.
			nextBall.ballCamera.gameObject.SetActive(true);
		}
    }

	void Shoot()
	{
		// Destroys the previous ball, then enables physics on the waiting one and restores the
		// scale that GenerateBall set to zero.
		if(currentBall != null)
		{
			Destroy(currentBall.gameObject);
		}

		currentBall = nextBall;
		currentBall.rigidBody.isKinematic = false;
		currentBall.transform.localScale = ball.transform.localScale;
		// Force along the ball's own axes is (xPower, 1000p, 500p), with backspin of -60 on x and
		// a random tilt up to 10 on z.
		currentBall.rigidBody.AddRelativeForce(xPower,1000f * power,500f * power);
		float clockComplotion = Random.Range(-10f,10f);
		currentBall.rigidBody.angularVelocity = new Vector3(-60,000,clockComplotion);
		cameraChangeFlg = true;
	}

	void LongShoot()
	{
		if(currentBall != null)
		{
			Destroy(currentBall.gameObject);
		}
		
		currentBall = nextBall;
		currentBall.rigidBody.isKinematic = false;
		currentBall.transform.localScale = ball.transform.localScale;
		// Long casts use a flatter (600p, 800p) force with stronger backspin and a random tilt up
		// to 100.
		currentBall.rigidBody.AddRelativeForce(xPower,600f * power,800f * power);
		float clockComplotion = Random.Range(-100f,100f);
		currentBall.rigidBody.angularVelocity = new Vector3(-100,000,clockComplotion);
		cameraChangeFlg = true;
	}

    #region チュートリアル

    void TutorialSet()
    {
        // Only stages 1 to 4 have tutorial steps; for other stages the list stays null, which
        // TutorialNext treats as no tutorial.
        switch (StageNumber)
        {
            case 1:
                tutorialList = tutorialStage1List;
                break;
            case 2:
                tutorialList = tutorialStage2List;
                break;
            case 3:
                tutorialList = tutorialStage3List;
                break;
            case 4:
                tutorialList = tutorialStage4List;
                break;
        }

        TutorialTextSet();

    }

    void TutorialNext()
    {
		// Runs only on a stage with no stars and no recorded tutorial, and never in score mode.
		if(!TutorialCheck())
		{
			return;
		}
		if(ScoreMode)
		{
			return;
		}
        // Once every step has been shown, the next call records the tutorial as done so it never
        // shows again.
        if (tutorialList != null && tutorialList.Count != 0 && tutorialCount >= tutorialList.Count)
        {
            StageSelectManager.TutorialRecord(StageNumber, 1);
        }
		
		if(tutorialList != null && tutorialList.Count != 0 && tutorialCount < tutorialList.Count)
        {
            // Hides the previous step, shows the current one and resets the lock and force timers.
            if(tutorialCount != 0)
            {
                tutorialList[tutorialCount - 1].SetActive(false);
            }

			if(tutorialCount < tutorialList.Count)
			{
				tutorialList[tutorialCount].SetActive(true);
			}
			else
			{
				StageSelectManager.TutorialRecord(StageNumber,1);
			}

            tutorialCount++;

			tutorialWaitTimer = 0f;
			tutorialForceTimer = 5f;
		}

    }

	void TutorialOff()
	{
		// Hides every step when a throw is released; TutorialNext shows the next after the new
		// ball appears.
		if(tutorialList == null || tutorialList.Count == 0)
		{
			return;
		}
		for(int i = 0, j = tutorialList.Count; i < j; i++)
		{
			if(tutorialList[i] == null)
			{
				continue;
			}
			tutorialList[i].SetActive(false);
		}
	}


    private void TutorialTextSet()
    {
        // Japanese hint lines exist for stages 1 and 2 only.
        switch (StageNumber)
        {
            case 1:
                tutorialString.Add("下からフリックでボール投げられるよ");
                tutorialString.Add("バーのポイントに合わせて投げると入るよ");
                tutorialString.Add("左右に指がずれると入らない");
                tutorialString.Add("クリア条件を見てね。ここでは1回シュートが決まればOK");
                tutorialString.Add("投げられるボールの数にも気を付けて");
                break;
            case 2:
                tutorialString.Add("下からフリックでボール投げられるよ");
                tutorialString.Add("バーのポイントに合わせて投げると入るよ");
                tutorialString.Add("左右に指がずれると入らない");
                tutorialString.Add("クリア条件を見てね。ここでは1回シュートが決まればOK");
                tutorialString.Add("投げられるボールの数にも気を付けて");
                break;
            case 3:
                break;
            case 4:
                break;
        }
    }

    void TutorialTextNext()
    {
        tutorialText.text = tutorialString[tutorialCount];
        tutorialText.gameObject.SetActive(true);
    }

    #endregion

    public void MovesMinus()
    {
		// Called when a thrown ball is done; it frees the next spawn, re-enables the end checks
		// and ends slow motion.
		nextCount --;
        tMoves--;
        if (tMoves < 0)
        {
            tMoves = 0;
        }
        nextGenerateFlg = true;
        ballMovingFlg = false;
		slowMode = false;

        // Ends the red tutorial highlight that TextSet draws on these steps.
        if ((tutorialCount == 4 && StageNumber == 1) || (tutorialCount == 1 && StageNumber == 2) || (tutorialCount == 1 && StageNumber == 3) || (tutorialCount == 1 && StageNumber == 4))
        {
            tutorialColorFlg = true;
        }
		// ScoreFinish runs before ScoreEndCheck, so the throw that sets scoreEnd is not the one
		// that ends the session.
		if(scoreEnd)
		{
			ScoreFinish();

		}
		if(ScoreMode)
		{
			ScoreEndCheck();
		}
    }

    #region 反射用
    public void FloorHit()
    {
        // On reflect shots, hitting the floor returns to the main camera unless the last-throw or
        // result cameras are in use.
        if(condRule == 2)
        {
            if(!slowMode && !clearFlg && !gameOverFlg && !lastFlg)
            {
                mainCamera.gameObject.SetActive(true);
                reflectLeftCamera.gameObject.SetActive(false);
                reflectRightCamera.gameObject.SetActive(false);
            }
        }
    }

	private void ScoreFinish()
	{
		// Ends the session with a 1 s delay before the score dialog and saves the results.
		endFlg = true;
		endTimer = 1f;
		ScoreModeResultSet();
	}

	private void ScoreTextSet()
	{
		scoreNumText.text = score.ToString();

		string difference = string.Empty;
		// The difference is taken against the stored best before it is updated: 480 against 450
		// shows "480 (+30)", 400 shows "450 (-50)", and a tie shows "+0" with no new record.
		if(score >= ScoreModeBest)
		{
			difference = "+" + (score - ScoreModeBest);
			if(score > ScoreModeBest)
			{
				if(!DebugMode)
				{
					ScoreModeBest = score;
					PlayerPrefs.Save();
				}
				newRecord.SetActive(true);
			}
		}
		else
		{
			difference = "" + (score - ScoreModeBest);
		}
		scoreBestText.text = ScoreModeBest + Kakko(difference);

		// Each result count is followed by its share of all throws.
		scoreShootRateText.text = shootNum + Kakko(Change(shootNum) + "%");
		scoreComboText.text = nChain + Kakko(Change(nChain));
		scoreExcellentText.text = excelltentNum + Kakko(Change(excelltentNum)+ "%");
		scoreGreatText.text = greatNum + Kakko(Change(greatNum) + "%");
		scoreGoodText.text = normalNum + Kakko(Change(normalNum) + "%");
		scoreMissText.text = (allShootNum - shootNum) + Kakko(Change(allShootNum - shootNum) + "%");

	}

	private string Kakko(string s)
	{
		return " (" + s + ")";
	}

	private string Change(int i)
	{
		// Percentage with one decimal: 7 of 9 throws gives 777.8, rounded to 778, then 77.8.
		float roundFloat = ((float)i/allShootNum * 10f) * RangeMemori;
		roundFloat = Mathf.Round (roundFloat);
		roundFloat = roundFloat / 10f;
		return roundFloat.ToString();
	}

	private void ScoreModeCoinGift()
	{
		float rate = 0;
		// Coins are a share of the score by band, for example 600 gives 0.15, which is 90 coins;
		// 40 gives 0 after truncation, so the coin dialog hides.
		if(score >= 0 && 250 >= score)
		{
			rate = 0.02f;
		}
		else if(score >= 251 && 350 >= score)
		{
			rate = 0.05f;
		}
		else if(score >= 351 && 500 >= score)
		{
			rate = 0.10f;
		}
		else if(score >= 501 && 700 >= score)
		{
			rate = 0.15f;
		}
		else if(score >= 701 && 900 >= score)
		{
			rate = 0.20f;
		}
		else if(score >= 901 && 1100 >= score)
		{
			rate = 0.25f;
		}
		else if(score >= 1101 && 1300 >= score)
		{
			rate = 0.30f;
		}
		else if(score >= 1301 && 1400 >= score)
		{
			rate = 0.35f;
		}
		else if(score >= 1401)
		{
			rate = 0.40f;
		}

		ItemManager.Coin += (int)(score * rate);
		coinScoreModeText.text = "+" + (int)(score * rate);
		if((int)(score * rate) == 0)
		{
			moneyDialog.SetActive(false);
		}
	}

	private void ScoreModeResultSet()
	{
		// Total and count use the base score, and the ball's score bonus is then added as a
		// percentage: 400 with a bonus of 10 becomes 440 before coins and best.
		ScoreModeTotal += score;
		ScoreModeCount ++;
		if(nChain > ScoreModeCombo)
		{
			ScoreModeCombo = nChain;
		}
		score += (int)((float)score * ((float)HomeManager.BallPlusScore(BallChangeManager.SelectBall) / RangeMemori));

		ScoreModeCoinGift();

		PlayerPrefs.Save();
		ScoreTextSet();
		if(DebugMode)
		{
			return;
		}
		// History type 5 carries the score-mode session.
		Service.InsertCommonHistory(5, Utility.GenerateId, null, null,
			StageNumber, Version, score, ScoreModeTotal, ScoreModeCount, allShootNum, shootNum,
			null, null, null, null, null, null, null, null, null, null,
			null, null, null, null, null, null, null, null, null, null,
			null, null, null,
			null, null, null);


		// Ranking total is the sum of the stored high scores of all stages.
		int totalScore = 0;
		for(int i = 0, j = StageBasket.StageMax; i < j; i ++)
		{
			totalScore += HighScoreLoad(i + 1);
		}
		RankingService.InsertRanking (RankingManager.UserName, totalScore, LoginTimer.DailyBest, RankingManager.TotatlScore, StageSelectManager.Level, ScoreModeBest, ScoreModeCombo, null, null, null);

	}

    //Called from Ball.cs
    public void Miss(Ball.BallType type)
    {
		// Called per missed ball: a special ball costs its life, and any miss resets the streak
		// and spends one miss, clamped at 0.
		if(type == Ball.BallType.Special)
		{
        	tSpecial -= 1;
		}
		nowChain = 0;
		tMiss --;
		if(tMiss < 0)
		{
			tMiss = 0;
		}
		comboParent.SetActive(false);
    }
    #endregion

    public void PointPlus(int st, int p)
    {
		effectParticle3.SetActive(false);
		effectParticle2.SetActive(false);
		effectParticle1.SetActive(false);
		effectParticleSilver.SetActive(false);
		effectParticleGold.SetActive(false);

		comboRateImage1.gameObject.SetActive(false);
		comboRateImage2.gameObject.SetActive(false);
		comboRateImage3.gameObject.SetActive(false);

		// Gold and silver particles are chosen by the current ball's type.
		if(currentBall.Type == Ball.BallType.Thrice)
		{
			effectParticleGold.SetActive(true);
		}
		if(currentBall.Type == Ball.BallType.Twice)
		{
			effectParticleSilver.SetActive(true);
		}

		if(ScoreMode)
		{
			// Score mode multiplies points by 10, then by the streak before this basket: 2 to 4
			// gives 1.1, 5 to 8 gives 1.3, and 9 or more gives 1.5, so 2 points at streak 9 become
			// 30.
			p *= 10;

			if(nowChain >= 2 && nowChain <= 4)
			{
				p = (int)((float)p * 1.1f);
			}
			if(nowChain >= 5 && nowChain <= 8)
			{
				p = (int)((float)p * 1.3f);
			}
			if(nowChain >= 9)
			{
				p = (int)((float)p * 1.5f);
			}

			// Long score-mode shots replay the long-shot particle.
			if(longCast == 1)
			{
				effectParticleLast.SetActive(false);
				effectParticleLast.SetActive(true);
			}
		}
		

		// Grade 3 is excellent and 2 is great; anything else counts as good, and each sets its
		// popup sprite and particles.
		if(st == 3)
		{
			excelltentNum ++;
			goalEffectTimer = 2f;
			effectParticle3.SetActive(true);


			plusImage.sprite = plusSpriteEx;
			// The combo popup appears from the second basket in a row, since nowChain is still the
			// previous streak here.
			if(nowChain >= 1)
			{
				ComboEffect(nowChain);
			}

			plusScore1.transform.parent.localPosition = new Vector3(70 + 2,-33f,0);
		}
		else if(st == 2)
		{
			greatNum ++;
			goalEffectTimer = 2f;
			effectParticle2.SetActive(true);


			plusImage.sprite = plusSpriteGr;
			if(nowChain >= 1)
			{
				ComboEffect(nowChain);
			}
			plusScore1.transform.parent.localPosition = new Vector3(32,-33f,0);
		}
		else
		{
			normalNum ++;
			goalEffectTimer = 2f;
			effectParticle1.SetActive(true);


			plusImage.sprite = plusSpriteGo;
			if(nowChain >= 1)
			{
				ComboEffect(nowChain);
			}
			plusScore1.transform.parent.localPosition = new Vector3(32,-33f,0);
		}

		PointImageSet(p);

		score += p;
        socreText.text = "SCORE : " + score.ToString();
		nScore += p;
		nNum ++;

		// The streak grows after the multiplier is applied, and nChain keeps the best streak.
		nowChain ++;
		if(nowChain > nChain)
		{
			nChain = nowChain;
		}

		if(st == 3)
		{
			nExcellent ++;
		}

		// Gives 0.5 s before the next ball after a basket.
		nextTimer = 0.5f;


        shootNum++;

    }

	private void ComboEffect(int comboNum)
	{
		comboParent.SetActive(true);
		if(ScoreMode)
		{
			// Score-mode combo tiers light the same bands used for the point multipliers.
			if(comboNum >= 2 && comboNum <= 4)
			{
				comboParticle.SetActive(true);
				comboRateImage1.gameObject.SetActive(true);
			}
			else
			{
				comboParticle.SetActive(false);
				comboRateImage1.gameObject.SetActive(false);
			}
			if(comboNum >= 5 && comboNum <= 8)
			{
				comboParticle2.SetActive(true);
				comboRateImage2.gameObject.SetActive(true);
			}
			else
			{
				comboParticle2.SetActive(false);
				comboRateImage2.gameObject.SetActive(false);
			}
			if(comboNum >= 9)
			{
				comboParticle3.SetActive(true);
				comboRateImage3.gameObject.SetActive(true);
			}
			else
			{
				comboParticle3.SetActive(false);
				comboRateImage3.gameObject.SetActive(false);
			}
		}
		// Shows the streak including this basket, so a third basket in a row shows 3.
		countText.text = (comboNum + 1).ToString();
		countText.transform.parent.gameObject.SetActive(false);
		countText.transform.parent.gameObject.SetActive(true);
	}

	private void PointImageSet(int p)
	{
		plusImage.gameObject.SetActive(false);
		plusImage.gameObject.SetActive(true);

		// Digits fill the slots from the left: 45 puts 4 in plusScore100 and 5 in plusScore10;
		// each digit indexes plusSpriteList.
		string str = p.ToString();

		if(str.Length == 3)
		{
			plusScore100.gameObject.SetActive(true);
			plusScore10.gameObject.SetActive(true);
			plusScore1.gameObject.SetActive(true);
			plusScore100.sprite = plusSpriteList[int.Parse(str.Substring(0,1))];
			plusScore10.sprite = plusSpriteList[int.Parse(str.Substring(1,1))];
			plusScore1.sprite = plusSpriteList[int.Parse(str.Substring(2,1))];
		}
		else if(str.Length == 2)
		{
			plusScore100.gameObject.SetActive(true);
			plusScore10.gameObject.SetActive(true);
			plusScore1.gameObject.SetActive(false);
			plusScore100.sprite = plusSpriteList[int.Parse(str.Substring(0,1))];
			plusScore10.sprite = plusSpriteList[int.Parse(str.Substring(1,1))];
		}
		else
		{
			plusScore100.gameObject.SetActive(true);
			plusScore10.gameObject.SetActive(false);
			plusScore1.gameObject.SetActive(false);
			plusScore100.sprite = plusSpriteList[int.Parse(str.Substring(0,1))];
		}
	}

	private void PointEffectSet(Sprite sprite)
	{

	}

	/// <summary>
	/// ボタン
	/// </summary>
	/// 

    public void InjectionButtonDown()
    {
       
		// Touches are ignored during the tutorial lock and the score-mode start delay.
		if(tutorialWaitTimer > 0)
		{
			return;
		}
		if(ScoreMode)
		{
			if(scoreModeStartTimer > 0)
			{
				return;
			}
		}
		// A touch during the special-ball tutorial ends it early in the same way the 5 s timeout
		// does.
		if(tutorialMode)
		{
			specialEffectLogoAnimation.GetComponent<Animator>().enabled = true;
			specialBack1.enabled = true;
			specialBack2.enabled = true;
			tutorialStage5List[0].SetActive(false);
			tutorialMode = false;
			
			StageSelectManager.Special = 1;
		}


    

        if (tutorialForceFlg)
        {
            TutorialNext();
            tutorialForceFlg = false;
        }

   
		//スペシャルボール開始
		if(specialEffect.activeSelf)
		{
			// While the special-ball intro logo is still to the right of x -380, touches are
			// ignored.
			if(specialEffectLogoAnimation.transform.localPosition.x > -380f)
			{
				return;
			}
		}
	
		// A throw can start only with a ball waiting, the round running and the camera not
		// spinning.
		if (!nextFlg || endFlg || backRotate != 0)
        {
            return;
        }
		tapPosition = Input.mousePosition;
		shootFlg = true;
		ballMovingFlg = true;
		// Stops any old trail first, so the new one has no streak from the previous position.
		TrailContoroll(false);
		
		// Stages 1 to 3 allow a 0.55 s flick window; later stages allow 0.45 s.
		if(StageNumber < 4)
		{
			gaugeTimer = 0.55f;
		}
		else
		{
			gaugeTimer = 0.45f;
		}
	}
	public void InjectionButtonUp()
	{
		if(!nextFlg || endFlg || !shootFlg)
		{
			return;
		}
		// Uses the highest point reached, not where the finger lifted; an upward flick under 50 px
		// is cancelled and the ball keeps waiting.
		releasePosition = nowPosition;
		if(releasePosition.y - tapPosition.y < 50)
		{
			nowPosition = new Vector3(-10000,-10000,-10000);
			shootFlg = false;
			return;
		}

        TutorialOff();

		BallShoot();
		shootFlg = false;
		nowPosition = new Vector3(-10000,-10000,-10000);
		oneTimerText.gameObject.SetActive(false);
	}

    /// <summary>
    /// スイッチボタン
    /// </summary>
	public void NextButton ()
	{
		// In stage mode playing needs a life: with none, the recover dialog opens; otherwise one
		// life is spent, the stage number advances and the scene reloads after a 0.3 s fade.
		if(SceneChange == false)
		{
			if(!ScoreMode)
			{
				if(LifeManager.Life == 0)
				{
					noLifeDialog.SetActive(true);
					return;
				}
			}
		
			if(!ScoreMode)
			{
				LifeManager.UseLife();
			}
			Debug.Log ("Change");
			SceneChange = true;
			Time.timeScale = 1f;
			StageNumber ++;
			ScreenFadeManager.Instance.FadeOut(0.3f, Color.black, () => {
				Debug.Log("フェードアウト完了");
				Application.LoadLevel("Game");
			});
		}
	}
	public void RetryButton ()
	{
		// Same as NextButton, except the stage number stays, so the same stage reloads.
		if(SceneChange == false)
		{
			if(!ScoreMode)
			{
				if(LifeManager.Life == 0)
				{
					noLifeDialog.SetActive(true);
					return;
				}
			}
			
			if(!ScoreMode)
			{
				LifeManager.UseLife();
			}
			Debug.Log ("Change");
			SceneChange = true;
			Time.timeScale = 1f;
			ScreenFadeManager.Instance.FadeOut(0.3f, Color.black, () => {
				Debug.Log("フェードアウト完了");
				Application.LoadLevel("Game");
			});
		}
	}

	public void LifeRecoverButton()
	{
		// Plays a rewarded ad if one is ready, or else another ad whose result goes to LifePlus.
		noLifeDialog.SetActive(false);
		if(AppLovin.IsIncentInterstitialReady())
		{
			AppLovin.ShowRewardedInterstitial();
			AppLovin.SetUnityAdListener("UnityAdsStageButton");
		}
		else
		{
			Cross.UnityAdsManager.Show(LifePlus);
		}
	}


	public void LifePlus(UnityEngine.Advertisements.ShowResult s)
	{

		// A life is added only if the ad finished, up to the cap of 5.
		if(s == UnityEngine.Advertisements.ShowResult.Finished && LifeManager.Life < 5)
		{
			LifeManager.Life ++;
		}
	}

	private void CoinPlus()
	{
	}

	public void TitleButton ()
	{
		if(SceneChange == false)
		{
			// Score mode is cleared before the fade so the title scene starts in stage mode.
			ScoreMode = false;
			Debug.Log ("Change");
			SceneChange = true;
			Time.timeScale = 1f;
			ScreenFadeManager.Instance.FadeOut(0.3f, Color.black, () => {
				Debug.Log("フェードアウト完了");
				Application.LoadLevel("Title");
			});
		}
	}
	public void StageButton ()
	{
		if(SceneChange == false)
		{
			Debug.Log ("Change");
			SceneChange = true;
			Time.timeScale = 1f;
			ScreenFadeManager.Instance.FadeOut(0.3f, Color.black, () => {
				Debug.Log("フェードアウト完了");
				// Score mode returns to the title and stage mode returns to stage select; both
				// clear score mode once the fade ends.
				if(ScoreMode)
				{
					Application.LoadLevel("Title");
					ScoreMode = false;
				}
				else
				{
					Application.LoadLevel("Stage");
					ScoreMode = false;
				}

			});
		}
	}

	public void PauseButton()
	{
		if(endFlg || SceneChange)
		{
			return;
		}

		// Pausing stops time and builds a snapshot of the conditions on a copy of pauseSetObject;
		// unpausing destroys that copy.
		if(!pauseFlg)
		{
			Time.timeScale = 0f;
			pauseFlg = true;
			GameObject pauseSet = Instantiate(pauseSetObject);
			pauseSet.transform.SetParent(pauseSetObject.transform.parent);
			pauseSet.transform.localScale = pauseSetObject.transform.localScale;
			pauseSet.transform.localPosition = pauseSetObject.transform.localPosition;
			pauseSet.SetActive(true);
			pauseTemp = pauseSet;

			ResultSet(pauseSet);

			pauseDialog.SetActive(true);
		}
		else
		{
			Time.timeScale = 1f;
			pauseFlg = false;
			if(pauseTemp != null)
			{
				Destroy(pauseTemp.gameObject);
			}
			pauseDialog.SetActive(false);
		}

	}


	public void UnityAdsYesButton()
	{
		if(SceneChange)
		{
			return;
		}
		// Continue after an ad: the fallback ad sets MovieShowFlg, so the reloaded scene grants
		// the bonus, then the choice is logged and the stage is retried, which spends a life in
		// stage mode.
		if(AppLovin.IsIncentInterstitialReady())
		{
			AppLovin.ShowRewardedInterstitial();
			AppLovin.SetUnityAdListener("UnityAdsNextButton");
		}
		else
		{
			Cross.UnityAdsManager.Show(null);
			MovieShowFlg = true;
		}
		SendMovieContinue();
		RetryButton();
	}

	/// <summary>
	/// スコアモードのアイテム（このプレイのみ）
	/// </summary>
	public void ItemGoldButton()
	{
		// Item buttons only set flags: Update applies the time item and RateBall applies gold and
		// silver.
		ItemGold = true;
	}
	public void ItemSilverButton()
	{
		ItemSilver = true;
	}
	public void ItemTimeButton()
	{
		ItemTime = true;
	}
	public void ItemStartButton()
	{
		// Closing the dialog lets Update run again.
		itemUseDilaog.SetActive(false);
		ItemDialogStop = false;
	}
	/// <summary>
	/// デバッグ用
	/// </summary>
	/// 

	public void CameraModeChange()
	{
		// Debug controls from here on; moves use vec / 300 units per press.
		CameraMode = !CameraMode;
	}
	public void ButtonRotateCenter(int vec)
	{
		playerRotateCenter.transform.Rotate (Vector3.up * vec);
	}
	public void ButtonMoveFrontBack(int vec)
	{
		Vector3 vecTemp = player.transform.localPosition;
		player.transform.localPosition = new Vector3 (vecTemp.x, vecTemp.y, vecTemp.z + vec / 300f);
	}
	public void CameraXRotateButton(int vec)
	{
		mainCamera.transform.Rotate (Vector3.left * vec);
	}

	public void CameraYRotateButton(int vec)
	{
		cameraParent.transform.Rotate(Vector3.up * vec);
	}

	public void CameraMoveUpDown(int vec)
	{
		Vector3 vecTemp = mainCamera.transform.localPosition;
		mainCamera.transform.localPosition = new Vector3 (vecTemp.x, vecTemp.y + vec / 300f, vecTemp.z);
	}
	public void CameraMoveFrontBack(int vec)
	{
		Vector3 vecTemp = mainCamera.transform.localPosition;
		mainCamera.transform.localPosition = new Vector3 (vecTemp.x, vecTemp.y, vecTemp.z + vec / 300f);
	
	}
	
	public void GravityChangeLight()
	{
		// Debug toggle between normal gravity and a third of it; the light correction here is
		// 0.58.
		if(gravityRate == 1f)
		{
			gravityRate = 3f;
			gravityCorrect = 0.58f;
			
			Physics.gravity = new Vector3(0f, DefaultGravity / gravityRate, 0f);
			sportsHall.SetActive(false);
		}
		else
		{
			gravityRate = 1f;
			gravityCorrect = 1f;
			Physics.gravity = new Vector3(0f, DefaultGravity / gravityRate, 0f);
			sportsHall.SetActive(true);
		}
	}

	public void GravityChangeHeavy()
	{
		// Debug toggle between normal gravity and triple gravity; the heavy correction here is
		// 1.42.
		if(gravityRate == 1f)
		{
			gravityRate = 1f/3f;
			gravityCorrect = 1.42f;
			
			Physics.gravity = new Vector3(0f, DefaultGravity / gravityRate, 0f);
			sportsHall.SetActive(false);
		}
		else
		{
			gravityRate = 1f;
			gravityCorrect = 1f;
			
			Physics.gravity = new Vector3(0f, DefaultGravity / gravityRate, 0f);
			sportsHall.SetActive(true);
		}
	}


	public void LocusButton()
	{
		
		// Fills the dummy list with 100 copies on the first press, then toggles locusFlg.
		if(ballDummyList == null || ballDummyList.Count == 0)
		{
			for(int i = 0; i < 100; i ++)
			{
				ballDummyList.Add(GenerateBallDummy());
			}
		}
		if(locusFlg == true)
		{
			locusFlg = false;
		}
		else
		{
			locusFlg = true;
		}
	}
	
	public void SideCameraButton()
	{
		mainCamera.gameObject.SetActive(!mainCamera.gameObject.activeSelf);
		sideCamera.gameObject.SetActive(!sideCamera.gameObject.activeSelf);
	}
	
	public void DebugObjectSet()
	{
		debugObjects.SetActive(!debugObjects.activeSelf);
	}
	
	public void StartButton()
	{
		// Re-runs the stage setup, which also advances the position cursor.
		GameStart();
	}

	public void SupportButton(float f)
	{
		// Debug change to drift, never below 0.
		SupportLeftRight += f;
		if(SupportLeftRight < 0)
		{
			SupportLeftRight = 0;
		}
	}
	public void SupportResetButton()
	{
		SupportLeftRight = 1f;
	}


    #region 他
	
	//behindにボールを生成　それをNEXTへ
	private void GenerateBall()
	{
		// Spawns a copy of the template ball at zero scale, so it stays invisible until Shoot
		// restores the scale.
		Ball generateBall = Instantiate(ball);
		generateBall.transform.SetParent(ball.transform.parent);

		generateBall.transform.localScale = Vector3.zero;
		generateBall.transform.position = ball.transform.position;
		generateBall.transform.localEulerAngles = Vector3.zero;

		//ボールの種類

		if(ScoreMode)
		{
			// Score mode draws the type from the streak-weighted pool; an empty pool gives a
			// normal ball, and the result is written to StageShoot.BallType for SetType to read.
			RateBall(nowChain);
			if(rateBallList != null && rateBallList.Count > 0)
			{
				int random = Random.Range(0,rateBallList.Count);
				StageShoot.BallType = rateBallList[random];
			}
			else
			{
				StageShoot.BallType = (int)Ball.BallType.Normal;
			}

		}

		generateBall.SetType((Ball.BallType)StageShoot.BallType);
		// Special, silver and gold balls replay their intro effect.
		if (StageShoot.BallType == (int)Ball.BallType.Special)
		{
			specialEffect.SetActive(false);
			specialEffect.SetActive(true);
		}
		else if (StageShoot.BallType == (int)Ball.BallType.Twice)
		{
			silverEffect.SetActive(false);
			silverEffect.SetActive(true);
		}
		else if (StageShoot.BallType == (int)Ball.BallType.Thrice)
		{
			goldEffect.SetActive(false);
			goldEffect.SetActive(true);
		}

		generateBall.gameObject.SetActive(true);
		nextBall = generateBall;
		// Kinematic so the waiting ball hangs still until it is thrown.
		nextBall.rigidBody.isKinematic = true;
		nextFlg = true;

		// Starts the per-throw timer when the stage has one.
		if (stageOneTime > 0)
		{
			oneTimer = stageOneTime;
			oneTimerText.text = ((int)oneTimer).ToString();
			oneTimerText.gameObject.SetActive(true);
		}
		// Rotating-camera shots spin the view 0.5 s after the ball appears.
		if(condRule == 1)
		{
			backRotate = 1;
            backRotateTimer = 0.5f;
		}



	}

	private GameObject GenerateBallDummy()
	{
		GameObject ballDummyGenerate = Instantiate(ballDummy);
		ballDummyGenerate.transform.SetParent(ball.transform.parent);

		ballDummyGenerate.transform.localScale = ballDummy.transform.localScale;
		ballDummyGenerate.transform.position = ballDummy.transform.position;

		return ballDummyGenerate;
	}

	private void SubCameraControll()
	{
		if(CameraMode == true)
		{
			// Switches to subCamera once per throw within 1.5 units of the goal and back at 1.8 or
			// more; the gap keeps it from flickering between the two.
			if(cameraChangeFlg && currentBall != null && Vector3.Distance(currentBall.transform.position,goal.transform.position) < 1.5f)
			{
				mainCamera.gameObject.SetActive(false);
				subCamera.gameObject.SetActive(true);
				cameraChangeFlg = false;
			}
			else if(currentBall != null && Vector3.Distance(currentBall.transform.position,goal.transform.position) >= 1.8f)
			{
				mainCamera.gameObject.SetActive(true);
				subCamera.gameObject.SetActive(false);
			}
		}
	}

	private void ReflectCameraControll()
	{
        if(condRule != 2)
        {
            return;
        }
		// Near the goal, 0 to 60 degrees uses the right reflect camera and 300 to 360 the left,
		// mirrored from the last-throw cameras because the board mirrors the angle.
		if(cameraChangeFlg && currentBall != null && Vector3.Distance(currentBall.transform.position,goal.transform.position) < 1.5f)
		{
			mainCamera.gameObject.SetActive(false);
			float shootAngle = StageShoot.Angle;
			
			if(shootAngle >= 0 && shootAngle <= 60)
			{
				reflectRightCamera.gameObject.SetActive(true);
			}
			else if(shootAngle >= 300 && shootAngle <= 360)
			{
				reflectLeftCamera.gameObject.SetActive(true);
			}
			
			cameraChangeFlg = false;
		}
	}

    #endregion

    void TrailContoroll(bool active)
    {
        TrailRenderer trailTemp;
        if (trTemp == null)
        {
            trailTemp = Instantiate(fingerTrail);
            trailTemp.transform.SetParent(fingerTrail.transform.parent);
            trailTemp.transform.localScale = fingerTrail.transform.localScale;
            trailTemp.transform.position = fingerTrail.transform.position;
            trTemp = trailTemp;
        }

        // Moves the trail to the finger through the UI camera, then zeroes its local z.
        Vector3 pos = Input.mousePosition; // マウスの座標を取得
        Vector3 worldPosition = uiCamera.ScreenToWorldPoint(pos);
        worldPosition.z = 10f;
        trTemp.transform.position = worldPosition;
        trTemp.transform.localPosition = new Vector3(trTemp.transform.localPosition.x, trTemp.transform.localPosition.y, 0);

        // An active trail keeps 0.3 s of history; stopping destroys the instance.
        if (active)
        {
            trTemp.time = 0.3f;
            trTemp.gameObject.SetActive(true);
        }
        else
        {
            if (trTemp == null)
            {
                return;
            }

            trTemp.time = 0f;
            trTemp.gameObject.SetActive(false);
            Destroy(trTemp.gameObject);
            trTemp = null;
        }

        
    }

    void GaugeAndMemoriControll()
    {
        if (shootFlg)
		{
			// The tracked point moves only when the finger goes higher and the gauge is not full,
			// so the peak of the flick counts.
			if((nowPosition.y < Input.mousePosition.y) && powerGauge.fillAmount < 1f)
			{
				nowPosition = Input.mousePosition;
			}
		}

        if (shootFlg)
		{
			// Fills at 600 px of rise, so 300 px shows half; when no flick is active and no ball
			// moves, the gauge drains 0.05 per frame.
			powerGauge.fillAmount = (nowPosition.y - tapPosition.y) * 0.5f/300;
		}
		else if (!ballMovingFlg)
		{
			powerGauge.fillAmount -= 0.05f;
		}

		float angle = playerRotateCenter.transform.localEulerAngles.y;
		float range = Vector3.Distance(goal.transform.position,ball.transform.position);

        angleText.text = "Angle : " + angle;
        rangeText.text = "Range : " + range;

        // The marker moves by 40 units per unit of distance from rangeFinal, then all branches
        // apply the same 1.1538461 factor: 1 unit farther gives 46.15.
        float doubleRange = -(((rangeFinal - range) * 80) / 2f);


		//装飾
		if(gravityRate == 1f)
		{
			if(doubleRange > 0)
			{
				doubleRange *= 1.1538461f;

			}
			else
			{
				doubleRange *= 1.1538461f;
			}
		}
		else
		{
			if(doubleRange > 0)
			{
				doubleRange *= 1.1538461f;

			}
			else
			{
				doubleRange *= 1.1538461f;
			}
		}

		memori.transform.localPosition = new Vector3(0f, doubleRange, 0f);
    }
	
	#region　ビデオのアイテム加算
	private void MovieShowed()
	{
		// One-time continue bonus with the same priority as the label in Start: an extra miss on
		// miss-limited stages, otherwise one move, otherwise 3 seconds.
		if(!MovieShowFlg)
		{
			return;
		}
		
		MovieShowFlg = false;
		if(gMiss > 0)
		{
			tMiss ++;
		}
		else if(gMoves > 0)
		{
			tMoves ++;
		}
		else if(gTime > 0)
		{
			tTime += 3f;
		}
	}
	#endregion

    #region　ServerAPI
	private void SendServer(int miss)
    {
		// Only stages up to DebugSize and only stage mode record results.
		if(StageNumber > DebugSize)
		{
			return;
		}
		if(ScoreMode)
		{
			return;
		}
		specialEffect.SetActive(false);
		Cross.Android.Analytics.AnalyticsManager.SendScreenView("Result");
        if (!ScoreMode)
        {
			int thirdBasic = 0;
			int secondBasic = 0;
			int firstBasic = 0;
			// Stars need a score strictly above the thresholds, so a score equal to Star3 earns 2;
			// coins and records are given only when the stored stars improve.
			if(miss != 1)
			{
				if(score > StageBasket.Star3)
				{
					thirdBasic = 1;
					if(StarLoad(StageNumber) < 3)
					{
						StageCoinGift();
						StarRecord(StageNumber,3);
					}
					clearMedal3.SetActive(true);
					clearMedal2.SetActive(true);
					clearMedal1.SetActive(true);
				}
				else if(score > StageBasket.Star2)
				{
					secondBasic = 1;
					if(StarLoad(StageNumber) < 2)
					{
						StageCoinGift();
						StarRecord(StageNumber,2);
					}
					clearMedal2.SetActive(true);
					clearMedal1.SetActive(true);
				}
				else
				{
					firstBasic = 1;
					if(StarLoad(StageNumber) < 1)
					{
						StageCoinGift();
						StarRecord(StageNumber,1);
					}
					clearMedal1.SetActive(true);
				}
				clearMedal1.SetActive(true);
			}
			PlayerPrefs.Save();

        	int isGameOver = 0;
        	// Marks failures by misses or special balls, as distinct from moves or time running
        	// out.
        	if ((gMiss > 0 && tMiss <= 0) || (gSpecial > 0 && tSpecial <= 0))
        	{
        	    isGameOver = 1;
        	}

			// Accuracy in percent, or 0 if nothing was thrown.
			float accuracy = allShootNum > 0 ? ((float)shootNum / allShootNum) * 100 : 0;
			RankingManager.TotatlScore += score;

			if(score > HighScoreLoad(StageNumber))
			{
				HighScoreRecord(StageNumber,score);
				PlayerPrefs.Save();
			}
			if(score > LoginTimer.DailyBest)
			{
				LoginTimer.DailyBest = score;
				PlayerPrefs.Save();
			}
			//gp記録
			int starNum = 0;
			for(int i = 0, j = StageBasket.StageMax; i < j; i ++)
			{
				starNum += StageSelectManager.StarLoad(i + 1);
			}
			GooglePlayGamesManager.GooglePlayScoreSet(starNum,"YOUR_LEADERBOARD_ID");
			Service.InsertCommonHistory(1, Utility.GenerateId, null, null,
				StageNumber, Version, score, miss, thirdBasic, secondBasic, firstBasic,
				(int)playTime, (int)accuracy, shootNum, allShootNum,
				cNum, nNum, cScore, nScore, cChain, nChain, cExcellent, nExcellent,
				gMoves, tMoves, gTime, (int)tTime, gMiss, tMiss,
				excelltentNum, greatNum, normalNum, stageGravity, isGameOver,
				null, null, null);

			int totalScore = 0;
			for(int i = 0, j = StageBasket.StageMax; i < j; i ++)
			{
				totalScore += HighScoreLoad(i + 1);
			}
			RankingService.InsertRanking (RankingManager.UserName, totalScore, LoginTimer.DailyBest, RankingManager.TotatlScore, StageSelectManager.Level, 0, 0, null, null, null);
        }
    }
	private void SendMovieContinue()
	{
		// Logs which continue bonus was granted, using the same priority as MovieShowed.
		int missOne = 0;
		int moveOne = 0;
		int timeOne = 0;
		if(gMiss > 0)
		{
			missOne = 1;
		}
		else if(gMoves > 0)
		{
			moveOne = 1;
		}
		else if(gTime > 0)
		{
			timeOne = 1;
		}
		Service.InsertCommonHistory(4, Utility.GenerateId, null, null,
			StageNumber, missOne, moveOne, timeOne,
			null, null, null, null, null, null, null, null, null, null,
			null, null, null, null, null, null, null, null, null, null,
			null, null, null, null, null, null,
			null, null, null);
	}
	private void StageCoinGift()
	{
		int rateCoin = 0;
		// Runs before StarRecord, so the old star count decides which tiers pay: with 0 stars and
		// a score above Star3, all three medal rates are added.
		if(StageSelectManager.StarLoad(StageNumber) == 0)
		{
			ItemManager.Coin += TitleManager.CoinMedalRate1;

			rateCoin += TitleManager.CoinMedalRate1;
		}
		if(StageSelectManager.StarLoad(StageNumber) <= 1 && score > StageBasket.Star2)
		{
			ItemManager.Coin += TitleManager.CoinMedalRate2;

			rateCoin += TitleManager.CoinMedalRate2;
		}
		if(StageSelectManager.StarLoad(StageNumber) <= 2 && score > StageBasket.Star3)
		{
			ItemManager.Coin += TitleManager.CoinMedalRate3;

			rateCoin += TitleManager.CoinMedalRate3;
		}
		coinText.text = "+" + rateCoin;
	}
    #endregion

	#region リセット
	private void Locus()
	{
	}
	#endregion

	private bool TutorialCheck()
	{
		// A tutorial shows only on a stage with no stars and no recorded tutorial.
		bool ret = false;
		if((StageSelectManager.StarLoad(StageNumber) == 0) && (StageSelectManager.TutorialLoad(StageNumber) == 0))
		{
			ret = true;
		}
		return ret;
	}

	//ballType

	private void RateBall(int combo)
	{
		rateBallList = null;
		rateBallList = new List<int>();
		int type1 = 0;
		int type2 = 0;
		int type3 = 0;

		bool ballChance = false;

		// The pool is filled only on chance streaks (3, 5, 7, 10, 12, 15, 17, 20 or more) or with
		// an item; otherwise it stays empty and GenerateBall makes a normal ball.
		if(ItemGold || ItemSilver || combo == 3 || combo == 5 || combo == 7 || combo == 10 || combo == 12 || combo == 15 || combo == 17 || combo >= 20)
		{
			ballChance = true;
		}
		//COmbo
		if(combo >= 0 && combo <= 2)
		{
			type2 = 5;
			type3 = 5;
		}
		else if(combo <= 4 && 3 <= combo)
		{
			type2 = 25;
			type3 = 5;
		}
		else if(combo <= 6 && 5 <= combo)
		{
			type2 = 30;
			type3 = 15;
		}
		else if(combo <= 9 && 7 <= combo)
		{
			type2 = 38;
			type3 = 24;
		}
		else if(combo <= 11 && 10 <= combo)
		{
			type2 = 45;
			type3 = 30;
		}
		else if(combo <= 14 && 12 <= combo)
		{
			type2 = 35;
			type3 = 50;
		}
		else if(combo <= 19 && 15 <= combo)
		{
			type2 = 30;
			type3 = 60;
		}
		else if(20 <= combo)
		{
			type2 = 25;
			type3 = 70;
		}

		//Item
		if(ItemGold)
		{
			type3 += ((100 - (type2 + type3)) * 35 / 100);
		}
		if(ItemSilver)
		{
			type2 += ((100 - (type2 + type3)) * 35 / 100);
		}

		if(ballChance)
		{
			if(ItemGold || ItemSilver)
			{
				RateBallSet(0, ((100 - (type2 + type3)) * 65 / 100));
			}
			else
			{
				RateBallSet(0, (100 - (type2 + type3)));
			}
			RateBallSet(2, type2);
			RateBallSet(3, type3);
		}
	}

	private void RateBallSet(int num, int rate)
	{
		// Appends num rate times; a rate of 0 or less adds nothing.
		for(int i = 0, j = rate; i < j; i ++)
		{
			rateBallList.Add(num);
		}
	}
}
