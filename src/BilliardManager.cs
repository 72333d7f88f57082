/*
 * Runs one play session of a billiard-style board game in Unity, in either a numbered stage mode
 * or a timed score mode, as selected by the static ScoreMode flag. Start calls Initialize, which
 * builds the board from a 108-cell map of nine columns by twelve rows, places enemies, gimmicks,
 * floors and goals, and applies the selected character's motions and score rate. Each frame,
 * Update runs timers, falling and respawning, free repositioning, drag-to-aim feedback, the rest
 * check that allows the next shot, and the clear, game-over and time-up checks. Update stops early
 * while paused, and once the end flag is set it only plays the result animations. Enemies report
 * hits back through PointPlus, which tracks clear progress, the required order, misses, score and
 * fever. Results are saved to PlayerPrefs and sent through Service.InsertCommonHistory, and scene
 * changes go through fade-out button handlers guarded by SceneChange.
 */
using System;
using System.Collections.Generic;
using Cross;
using Cross.WebService;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public partial class BilliardManager : MonoBehaviour
{
    private const int Version = 1;

    #region Static

    /// <summary>
    /// PlayerPrefs keys for the score mode best hit count, best score and running total of hits.
    /// The properties below read and write through these keys, so renaming a key makes previously
    /// saved records read as zero.
    /// </summary>
    public const string ScoreModeNumSave = "ScoreModeNumSave";
    public const string ScoreModeScoreSave = "ScoreModeScoreSave";
    public const string ScoreModeTotalNumSave = "ScoreModeTotalNumSave";

    /// <summary>
    /// Stores a stage's star count under "StarSave" followed by the stage number. For example,
    /// stage 12 is stored under "StarSave12". SendServer writes 1, 2 or 3 here, and only after
    /// checking that the stored value is lower.
    /// </summary>
    public static void StarRecord(int stageNum, int value)
    {
        PlayerPrefs.SetInt("StarSave" + stageNum, value);
    }

    /// <summary>
    /// PlayerPrefs.GetInt returns 0 for a missing key, so a stage with no saved stars reads as 0.
    /// SendServer relies on this to treat the stage as never cleared.
    /// </summary>
    public static int StarLoad(int stageNum)
    {
        return PlayerPrefs.GetInt("StarSave" + stageNum);
    }

    /// <summary>
    /// Stores a per-stage tutorial marker under "TutorialSave" followed by the stage number,
    /// following the same key scheme as the star records.
    /// </summary>
    public static void TutorialRecord(int stageNum, int value)
    {
        PlayerPrefs.SetInt("TutorialSave" + stageNum, value);
    }

    public static int TutorialLoad(int stageNum)
    {
        return PlayerPrefs.GetInt("TutorialSave" + stageNum);
    }

    // ステージ
    public static int StageNumber = 1;

    // ミッション実績
    public static int ScoreModeNumBest
    {
        // Reads 0 before any score mode run has been saved, so the first finished run with at
        // least one hit becomes the best count.
        get { return PlayerPrefs.GetInt(ScoreModeNumSave); }
        set { PlayerPrefs.SetInt(ScoreModeNumSave, value); }
    }

    public static int ScoreModeScoreBest
    {
        // ScoreModeResult compares this against the score after the character rate has been
        // applied, not against the raw score.
        get { return PlayerPrefs.GetInt(ScoreModeScoreSave); }
        set { PlayerPrefs.SetInt(ScoreModeScoreSave, value); }
    }

    public static int ScoreModeTotalNum
    {
        // ScoreModeResult adds each run's hit count to this total, so it only grows.
        get { return PlayerPrefs.GetInt(ScoreModeTotalNumSave); }
        set { PlayerPrefs.SetInt(ScoreModeTotalNumSave, value); }
    }

    // 一時停止
    public static bool PauseFlg;
    // シーン遷移
    public static bool SceneChange;

    // アイテム1による貫通中
    public static bool Item1Penetrate;

    /// <summary>
    /// Being static, this value survives scene loads. It selects the score mode branches in
    /// Initialize, StageGenerate, Update, PointPlus and the result code, and also the time scale
    /// restored by PauseButton.
    /// </summary>
    public static bool ScoreMode = true;

    #endregion

    #region View Parameters

    [SerializeField]
    private int stageNumberSet = 1;

    /// <summary>
    /// In score mode, RetryConfirmButton opens this dialog instead of the life confirmation.
    /// </summary>
    [SerializeField]
    private GameObject itemStartDialog;

    /// <summary>
    /// The player's ball. Its rigidBody, sphereCollider, fingerParent touch hint and image tint are
    /// all driven from this class.
    /// </summary>
    [SerializeField]
    private BallOriginal ball;

    /// <summary>
    /// Template enemy. EnemeyGenerate and ScoreModeEnemyGenerate clone it under the template's own
    /// parent and copy its scale and rotation.
    /// </summary>
    [SerializeField]
    private BallEnemy ballEnemy;

    /// <summary>
    /// Aiming pivot. InjectionButtonDown moves it onto the ball with zero rotation, then puts the
    /// ball under ballParent, so that rotating the ball's grandparent while dragging turns the
    /// ball's forward axis.
    /// </summary>
    [SerializeField]
    private GameObject ballParentParent;

    [SerializeField]
    private GameObject ballParent;

    /// <summary>
    /// Visible mesh of the ball. It is reparented while aiming so that it does not spin with the
    /// pivot, and is put back under the ball on release.
    /// </summary>
    [SerializeField]
    private GameObject ballMesh;

    /// <summary>
    /// Aim guide stretched to power * 2.5 by power while dragging. It is hidden when the drag is
    /// shorter than 30, the same length at which a release cancels the shot.
    /// </summary>
    [SerializeField]
    private Image guideImage;

    [SerializeField]
    private Image lineImage;

    /// <summary>
    /// Camera used to turn the mouse position into a world point, always at depth 7 in front of it.
    /// </summary>
    [SerializeField]
    private Camera cam;

    /// <summary>
    /// Goal walls, each initialised from one comma-separated entry of the stage's Hall string. The
    /// parent of entry 0 is hidden during fever.
    /// </summary>
    [SerializeField]
    private List<GoalWall> goalWallArray;

    /// <summary>
    /// Gimmick templates, indexed by gimmick type minus one. Map letter a is type 1 at index 0, and
    /// z is type 28 at index 27.
    /// </summary>
    [SerializeField]
    private List<Gimmick> gimmickList;

    /// <summary>
    /// Floor templates. Map floor characters '1' and '2' pick index 0 and index 1.
    /// </summary>
    [SerializeField]
    private List<GameObject> floorList;

    /// <summary>
    /// Parent of the ball while it falls off the table, and of enemies passed to FallEnemy.
    /// </summary>
    [SerializeField]
    private GameObject floorReviveParent;

    /// <summary>
    /// Parent the ball returns to when it respawns after a fall or is repositioned by the free-move
    /// item.
    /// </summary>
    [SerializeField]
    private GameObject ballReviveParent;

    [SerializeField]
    private GameObject enemyReviveParent;

    /// <summary>
    /// ballBody is the physical ball shown during play, and ballBodyDummy replaces it while the
    /// player places the ball by hand.
    /// </summary>
    [SerializeField]
    private GameObject ballBody;

    [SerializeField]
    private GameObject ballBodyDummy;

    [SerializeField]
    private GameObject clearDialog;

    [SerializeField]
    private GameObject gameOverDialog;

    [SerializeField]
    private Text resultMissText;

    [SerializeField]
    private GameObject continueDialog;

    [SerializeField]
    private Text continueIncentiveText;

    [SerializeField]
    private Text continueIncentiveSubText;

    /// <summary>
    /// Result stars. Star 1 is always shown on clear, while stars 2 and 3 depend on remaining moves
    /// compared with starScore1 and starScore2.
    /// </summary>
    [SerializeField]
    private GameObject resultStar1;

    [SerializeField]
    private GameObject resultStar2;

    [SerializeField]
    private GameObject resultStar3;

    /// <summary>
    /// Update checks whether this image is active to choose between the clear dialog and the
    /// game-over dialog once endTimer runs out.
    /// </summary>
    [SerializeField]
    private GameObject clearImage;

    [SerializeField]
    private GameObject gameOverImage;

    [SerializeField]
    private Text resultMessageText;

    [SerializeField]
    private Text resultGameOverMessageText;

    [SerializeField]
    private Text resultPlusCoinEffectText;

    [SerializeField]
    private GameObject pauseDialog;

    /// <summary>
    /// Shown by RetryButton when no lives are left. LifeRecoverButton and YesButton are its two
    /// ways out.
    /// </summary>
    [SerializeField]
    private GameObject noLifeDialog;

    /// <summary>
    /// ResultSet hides this on the final stage so the player cannot advance past
    /// StageBilliard.StageMax.
    /// </summary>
    [SerializeField]
    private GameObject nextButton;

    #endregion

    #region Stage View

    /// <summary>
    /// Its local position is set to the '@' map cell, and its world position then becomes the
    /// ball's starting point.
    /// </summary>
    [SerializeField]
    private LineRenderer lineRenderer;

    /// <summary>
    /// Shows remaining moves, or "∞" when the stage has no move limit.
    /// </summary>
    [SerializeField]
    private Text movesText;

    /// <summary>
    /// Shows remaining misses, or an empty string when the stage has no miss limit.
    /// </summary>
    [SerializeField]
    private Text missText;

    [SerializeField]
    private Text stageNumText;

    /// <summary>
    /// Icons for the next targets of an ordered stage. Slot i shows the target at nowOrder + i.
    /// </summary>
    [SerializeField]
    private List<Image> orderImageList;

    /// <summary>
    /// Indexed by enemy type value minus one, so type 1 uses sprite 0.
    /// </summary>
    [SerializeField]
    private List<Sprite> orderSpriteList;

    #endregion

    [SerializeField]
    private Image starGauge;

    /// <summary>
    /// Fill is copied from powerGaugeTemp every playing frame.
    /// </summary>
    [SerializeField]
    private Image powerGauge;

    [SerializeField]
    private Image starImage2;

    [SerializeField]
    private Image starImage3;

    [SerializeField]
    private GameObject itemFilter;

    /// <summary>
    /// headerMiss1 is replayed for a one-miss penalty and headerMiss3 for a fall penalty. Both are
    /// replayed by switching them off and on again in the same frame.
    /// </summary>
    [SerializeField]
    private GameObject headerMiss1;

    [SerializeField]
    private GameObject headerMiss3;

    /// <summary>
    /// pauseGuard and selectGuard are shown only while aiming or placing the ball, so the pause and
    /// item buttons cannot be pressed mid-gesture.
    /// </summary>
    [SerializeField]
    private GameObject pauseGuard;

    [SerializeField]
    private GameObject selectGuard;

    /// <summary>
    /// Blocks item selection throughout a tutorial, except at stage 4, step 2.
    /// </summary>
    [SerializeField]
    private GameObject selectGuard2;

    /// <summary>
    /// Top-left map cell. Cell (column, row) sits at the cell's local x plus column * 61 and its
    /// local y minus row * 61.
    /// </summary>
    [SerializeField]
    private GameObject cell;

    /// <summary>
    /// Placed at the touch point when aiming starts. Each frame it turns to face the finger, and
    /// its rotation is copied onto the ball's grandparent.
    /// </summary>
    [SerializeField]
    private GameObject circle;

    [SerializeField]
    private Image circleImage;

    /// <summary>
    /// Opened when the player taps an item or the life refill without enough coins.
    /// </summary>
    [SerializeField]
    private GameObject shopDialog;

    [SerializeField]
    private GameObject itemSelect;

    /// <summary>
    /// Per-item dialogs, hidden once that item is bought. The matching guards mark an item as in
    /// use or locked.
    /// </summary>
    [SerializeField]
    private GameObject itemDialog1;

    [SerializeField]
    private GameObject itemDialog2;

    [SerializeField]
    private GameObject itemDialog3;

    [SerializeField]
    private GameObject itemGuard1;

    [SerializeField]
    private GameObject itemGuard2;

    [SerializeField]
    private GameObject itemGuard3;

    [SerializeField]
    private GameObject item1BlockBreakEffect;

    /// <summary>
    /// AnimeCamera enables this animator and switches its object off and on to restart the
    /// animation.
    /// </summary>
    [SerializeField]
    private Animator mainCameraAnimator;

    /// <summary>
    /// Miss popups chosen by GenerateMiss: type 1 uses missEffect1, type 2 uses missEffect2, and
    /// any other type uses missEffectNohit, except type 4.
    /// </summary>
    [SerializeField]
    private GameObject missEffect1;

    [SerializeField]
    private GameObject missEffect2;

    [SerializeField]
    private GameObject missEffectNohit;

    /// <summary>
    /// Splash spawned 0.7 seconds after the ball falls off the table, at the ball's x and y and a
    /// fixed z of 2.6.
    /// </summary>
    [SerializeField]
    private GameObject waterEffect;

    [SerializeField]
    private GameObject smokeEffect;

    /// <summary>
    /// Shown while BallDistance reports the ball too close to an enemy or gimmick, which is when a
    /// free-move release is refused.
    /// </summary>
    [SerializeField]
    private GameObject noneSetEffect;

    [SerializeField]
    private HelpManager helpManager;

    /// <summary>
    /// While the help dialog of this manager is open, Escape does not toggle pause.
    /// </summary>
    [SerializeField]
    private HelpManager helpManager2;

    [SerializeField]
    private GameObject pauseHelpButton;

    /// <summary>
    /// Active motion set, replaced in CharacterSet by the selected character's list. Index 0 is
    /// used at rest, 1 for falling and 3 for shooting.
    /// </summary>
    [SerializeField]
    private List<GameObject> ballMotionList;

    [SerializeField]
    private List<GameObject> ballMotionCharacter1List;

    [SerializeField]
    private List<GameObject> ballMotionCharacter2List;

    [SerializeField]
    private List<GameObject> ballMotionCharacter3List;

    [SerializeField]
    private List<GameObject> ballMotionCharacter4List;

    [SerializeField]
    private List<GameObject> ballMotionCharacter5List;

    [SerializeField]
    private List<GameObject> ballMotionCharacter6List;

    [SerializeField]
    private List<GameObject> ballMotionCharacter7List;

    [SerializeField]
    private List<GameObject> ballMotionCharacter8List;

    [SerializeField]
    private List<GameObject> ballMotionCharacter9List;

    /// <summary>
    /// Character models. Entry i is shown only when i + 1 equals BallChangeManager.SelectBall.
    /// </summary>
    [SerializeField]
    private List<GameObject> characterList;

    [SerializeField]
    private Image ballBodyDummyImage;

    /// <summary>
    /// Sprites for the dummy ball and the result-rate icon, indexed by SelectBall minus one.
    /// </summary>
    [SerializeField]
    private List<Sprite> ballDummySpriteList;

    /// <summary>
    /// These button groups are hidden in Start and shown by DialogActive, which is the callback
    /// passed to MainManager.ShowInterstitial.
    /// </summary>
    [SerializeField]
    private GameObject scoreModeButtonParent;

    [SerializeField]
    private GameObject gameOverButtonParent;

    [SerializeField]
    private GameObject clearButtonParent;

    /// <summary>
    /// Shown during the item 1 penetration effect: the wait version when the ball is at rest and
    /// the move version while it moves.
    /// </summary>
    [SerializeField]
    private GameObject penetrationWait;

    [SerializeField]
    private GameObject penetrationMove;

    // 数値
    private float power = 1f;

    // ボールのゴール判定を一時停止
    private bool goalMove = true;

    private float warpTimer = 1f;
    private float starGaugeTemp = 1f;

    /// <summary>
    /// Starts counting down once the session ends. In score mode, an interstitial is requested once
    /// it drops below 2, and while it is below 0 ResultCoinSet animates the coin totals.
    /// ScoreModeResult resets it to 5.015.
    /// </summary>
    private float coinTimer = 2.7f;

    #region Variable and Constant

    // 物理移動
    public List<BallEnemy> ballEnemyList;
    /// <summary>
    /// Screen position where the drag started. The shot power is the screen distance from here to
    /// the current pointer.
    /// </summary>
    private Vector3 tapPosition;
    /// <summary>
    /// Set at press and copied into releasePosition on a shot. Afterwards it is parked at -10000 on
    /// every axis.
    /// </summary>
    private Vector3 nowPosition;
    private Vector3 releasePosition;
    /// <summary>
    /// Ball position at press, restored when the drag is too short to shoot.
    /// </summary>
    private Vector3 ballTapPosition;
    /// <summary>
    /// True while the player is dragging to aim. While set, the ball is kinematic and the aim
    /// graphics are updated.
    /// </summary>
    private bool tapFlg;

    // 位置情報
    private Vector2 ballMeshVec;

    // 発射フラグ
    private bool startFlg;
    /// <summary>
    /// True when the ball may be shot. Clearing it starts shootTimer, and Update sets it again once
    /// every velocity component of the ball is below 1.
    /// </summary>
    public bool shootFlg;
    private float shootTimer;

    // 終了処理
    private float endTimer = 1.5f;
    /// <summary>
    /// Once set, Update skips play logic and only runs result animations. Clear, GameOver and
    /// ScoreModeResult return early when it is already set.
    /// </summary>
    private bool endFlg;

    /// <summary>
    /// Set when the ball leaves the table bounds. While set, the ball shrinks and sinks each frame
    /// until freeMoveTimer expires and it respawns.
    /// </summary>
    private bool fallFlg;
    /// <summary>
    /// True while the continue dialog is open. Clear, GameOver, ScoreModeResult and free-move
    /// starts are ignored during that time.
    /// </summary>
    private bool continueFlg;
    private bool clearFlg;
    private bool gameOverFlg;
    /// <summary>
    /// Remembers whether the life prompt came from retry or next, so that Update can repeat that
    /// action after a life is restored.
    /// </summary>
    private bool retryFlg;
    private bool nextFlg;

    // 敵の数
    private int enemyNumber;

    // スターギミックの達成条件
    private int starScore1;
    /// <summary>
    /// Remaining-move thresholds from the stage data. Ending with at least starScore1 moves earns
    /// star 2, and at least starScore2 earns star 3.
    /// </summary>
    private int starScore2;

    // ゴールの数
    private int clearNum;

    // 順番クリアの数
    public int clearOrder;
    /// <summary>
    /// Count of target enemies knocked out so far. Reaching clearNum triggers Clear.
    /// </summary>
    private int nowNum;
    /// <summary>
    /// Index of the next entry in the required order. PointPlus advances it only when the matching
    /// enemy type is hit.
    /// </summary>
    private int nowOrder;
    /// <summary>
    /// Enemy type that must be hit next on an ordered stage. OrderChange parses it from the order
    /// string at nowOrder.
    /// </summary>
    public BallEnemy.Type nextOrder;
    /// <summary>
    /// Parsed required order, holding every comma-separated entry of the order string, including
    /// any "0" entries.
    /// </summary>
    private List<BallEnemy.Type> orderList;

    //ステージの設定変数
    private int deathMoves;
    /// <summary>
    /// A limit of 0 means unlimited. The rest values count down from the limit and may drop below
    /// zero, and Update clamps them back to 0 only when the limit is active.
    /// </summary>
    private int deathMiss;
    private int restMoves;
    private int restMiss;

    // ギミック配置用リスト
    private List<Gimmick> gimmickSubList;
    /// <summary>
    /// Warp floors in map order. Each floor's warpNumber is its index here, which is what FloorWarp
    /// uses to find the next one.
    /// </summary>
    private List<Gimmick> floorWarpList;

    // Lineの数
    private int lineCount;

    // フリームーブ
    private Vector3 ballFirstPosition;
    /// <summary>
    /// freeMoveStartFlg waits for a press inside the board, freeMoveFlg is true while the ball
    /// follows the pointer, and freeMoveTimer times the 1-second fall before the ball respawns.
    /// </summary>
    private bool freeMoveStartFlg;
    private bool freeMoveFlg;
    private float freeMoveTimer;

    // タッチ操作関係
    private int fingerCount;

    // ボールのKinematic化を一時停止
    private float kinemaTime;

    // ショットインフォメーションではビームの発射方向を使用するためリセット用に使用
    private Vector3 ballFirstAngle;

    /// <summary>
    /// Reset to 0 by each shot. If it is still 0 when the ball comes to rest, stage mode counts a
    /// miss and score mode empties the fever gauge.
    /// </summary>
    public int hitCount;
    /// <summary>
    /// Power gauge fill: drag length divided by 180 while aiming, then reduced by 0.05 per frame
    /// afterwards.
    /// </summary>
    private float powerGaugeTemp;

    // フォーリング水しぶきが弾数を消費させるまでのタイマー
    private bool waterFlg;
    /// <summary>
    /// waterFlg arms the splash, and waterTimer delays it by 0.7 seconds after a fall begins.
    /// </summary>
    private float waterTimer;

    // アイテム
    private bool item1Flg;

    /// <summary>
    /// Read-only view of the penetration item state, for other components.
    /// </summary>
    public bool Item1Flg
    {
        get { return item1Flg; }
    }

    private bool item2Flg;
    /// <summary>
    /// Set while the free-move item is active and cleared when the ball is placed. It keeps
    /// itemGuard3 up together with the fall and free-move flags.
    /// </summary>
    private bool item3Flg;

    #endregion

    #region Stage Result

    //　プレイ時間
    private float playTime;

    // コンティニュー回数
    private int continueCount;

    // リザルトコイン
    [SerializeField]
    private Text resultGetCoinText;

    /// <summary>
    /// resultGetCoinText counts the award down and resultLastCoinText counts the held total up,
    /// both driven by ResultCoinSet.
    /// </summary>
    [SerializeField]
    private Text resultLastCoinText;

    /// <summary>
    /// Digit sprites that show the cleared stage number, filled by PointImageSet.
    /// </summary>
    [SerializeField]
    private GameObject numberParent;

    [SerializeField]
    private Image plusScore100;

    [SerializeField]
    private Image plusScore10;

    [SerializeField]
    private Image plusScore1;

    /// <summary>
    /// Digit sprites indexed by the digit value 0 to 9.
    /// </summary>
    [SerializeField]
    private List<Sprite> plusSpriteList;

    /// <summary>
    /// Revealed one at a time once the session ends: the first after 0.5 seconds, then one every
    /// 0.1 seconds until all are shown.
    /// </summary>
    [SerializeField]
    private List<GameObject> gameOverImageList;

    /// <summary>
    /// getCoin is the stage award still to count down, and LastCoin is the held-coin figure
    /// counting up towards ItemManager.Coin.
    /// </summary>
    private int getCoin;
    private int LastCoin;
    private float coinNextTimer;

    private float gameOverImageTimer = 0.5f;
    private int gameOverImageCount;

    #endregion

    #region Tutorial

    //チュートリアルフラグ
    private bool tutorialMode;
    /// <summary>
    /// Number of tutorial steps already shown. TutorialNext shows the step at this index, hides the
    /// previous one and then increments it.
    /// </summary>
    private int tutorialCount;
    /// <summary>
    /// Step objects for the current stage, chosen by TutorialSet. It stays null on stages without a
    /// tutorial.
    /// </summary>
    private List<GameObject> tutorialList;

    [SerializeField]
    private List<GameObject> tutorialStage1List;

    [SerializeField]
    private List<GameObject> tutorialStage2List;

    [SerializeField]
    private List<GameObject> tutorialStage4List;

    [SerializeField]
    private List<GameObject> tutorialStage6List;

    [SerializeField]
    private List<GameObject> tutorialStage7List;

    /// <summary>
    /// Extra guard used in the stage 4 item tutorial, shown by ItemSelectButton and hidden by
    /// ItemButton(99).
    /// </summary>
    [SerializeField]
    private GameObject superGuard1;

    [SerializeField]
    private GameObject tutorial4ItemDialog;

    [SerializeField]
    private GameObject tutorial4ItemIcon;

    #endregion

    #region Motion

    /// <summary>
    /// After a shot, motionFlg and a 1-second motionTimer make Update switch the character back to
    /// motion 0.
    /// </summary>
    public bool motionFlg;
    public float motionTimer;

    #endregion

    #region Confirm

    /// <summary>
    /// Remember which button opened the life confirmation, so FinalTransitionButton can carry out
    /// that choice.
    /// </summary>
    private bool nextConfirmFlg;
    private bool retryConfirmFlg;
    private bool stageConfirmFlg;

    #endregion

    #region Life

    [SerializeField]
    private GameObject lifeConfirmDialog;

    [SerializeField]
    private Text lifeConfirmText;

    #endregion

    #region ScoreMode

    /// <summary>
    /// Score mode HUD and result texts.
    /// </summary>
    [SerializeField]
    private Text scoreModeTimeText;

    [SerializeField]
    private Text scoreModeNumText;

    [SerializeField]
    private Text scoreModeScoreText;

    [SerializeField]
    private Text scoreModeResultCoinText;

    [SerializeField]
    private Text scoreModeResultHaveCoinText;

    [SerializeField]
    private Text scoreModeResultNumText;

    [SerializeField]
    private Text scoreModeResultScoreText;

    [SerializeField]
    private Text scoreModeResultBestScoreText;

    [SerializeField]
    private GameObject scoreModeResultDialog;

    /// <summary>
    /// feverGauge fills as feverPoint divided by 6 before fever, and feverGauge2 with its effect
    /// drains as feverTimer divided by 9 during fever.
    /// </summary>
    [SerializeField]
    private Image feverGauge;

    [SerializeField]
    private Image feverGauge2;

    [SerializeField]
    private Image feverGauge2Effect;

    [SerializeField]
    private GameObject catDropTextEffect;

    [SerializeField]
    private GameObject startEffect;

    [SerializeField]
    private GameObject feverEffect;

    [SerializeField]
    private GameObject finishEffect;

    [SerializeField]
    private GameObject timeMinus3Effect;

    /// <summary>
    /// Rocks shown only during fever.
    /// </summary>
    [SerializeField]
    private GameObject scoreModeRockParent;

    /// <summary>
    /// Side wall colliders. Their centres move in to ±180 during fever and back out to ±235
    /// otherwise.
    /// </summary>
    [SerializeField]
    private BoxCollider leftWallCollider;

    [SerializeField]
    private BoxCollider rightWallCollider;

    [SerializeField]
    private GameObject timeEffectMinus3;

    [SerializeField]
    private GameObject itemButton;

    [SerializeField]
    private GameObject newRecordEffect;

    /// <summary>
    /// Score mode time in seconds. It decreases by deltaTime divided by timeScale, so it follows
    /// real time even though score mode runs at time scale 2.
    /// </summary>
    private float scoreModeTimer = 70f;
    /// <summary>
    /// Intro delay. Initialize sets it to 2 in score mode, and shots are refused while it is above
    /// 0. Stage mode keeps the initial -5, so that check never blocks there.
    /// </summary>
    private float scoreModeStartTimer = -5f;
    /// <summary>
    /// Holds the score mode timer and the fever timer until it falls below 0. It is set back to 3
    /// when fever starts.
    /// </summary>
    private float feverStartTimer = 3f;
    /// <summary>
    /// scoreModeNum counts hits, scoreModeScore sums their points, and feverPoint counts non-fever
    /// hits towards the six needed for fever.
    /// </summary>
    private int scoreModeNum;
    private int scoreModeScore;
    private int feverPoint;
    private float feverTimer;
    /// <summary>
    /// Number of enemies counted towards the fever spawn cap of 11, which includes enemies already
    /// alive.
    /// </summary>
    private float feverGenerateCount;
    /// <summary>
    /// feverGenerateFlg and feverGenerateFirstFlg are armed by a fever start or a shot during
    /// fever. feverGenerateOkFlg is armed when the ball comes to rest. Spawning needs both fever
    /// and OK.
    /// </summary>
    private bool feverFlg;
    private bool feverGenerateFlg;
    private bool feverGenerateFirstFlg;
    private bool feverGenerateOkFlg;
    /// <summary>
    /// Points earned outside fever and during fever, kept apart because they convert to coins at
    /// different rates in ScoreModeResult.
    /// </summary>
    private int scoreModeLastScoreNormal;
    private int scoreModeLastScoreFever;
    /// <summary>
    /// Character multiplier set in CharacterSet, from 1 for character 1 up to 1.22 for character 9.
    /// It scales the final score and the coin award.
    /// </summary>
    private float scoreModeScoreRate;

    [SerializeField]
    private UnityEngine.UI.Text rateText;

    [SerializeField]
    private UnityEngine.UI.Text magnificationScoreText;

    [SerializeField]
    private UnityEngine.UI.Image magnificationBallImage;

    private bool bigScale;

    [SerializeField]
    private Text scoreModeResultCoinTextGetA;

    [SerializeField]
    private Text scoreModeResultCoinTextHaveB;

    private int getCoinScoreMode;
    /// <summary>
    /// Displayed coin award and held-coin count, animated towards their final values by
    /// ScoreModeCoinTemp.
    /// </summary>
    private int scoreModeGetCoinTemp;
    private int scoreModeHaveCoinTemp;
    /// <summary>
    /// Stays false in normal play, so ScoreModeCoinTemp keeps moving the shown held coins.
    /// FinalCoin clears it again after resyncing.
    /// </summary>
    private bool scoreModeFinalCoinFlg;
    /// <summary>
    /// Ensures the score mode interstitial is requested only once.
    /// </summary>
    private bool scoreModeInterstitialFlg;

    /// <summary>
    /// scoreModeScoreTemp counts up from the unrated score to the rated one, while
    /// scoreModeRateScoreTemp counts the rate bonus down to zero.
    /// </summary>
    private int scoreModeScoreTemp;
    private int scoreModeRateScoreTemp;
    /// <summary>
    /// Makes the rate panel setup in Update run only once.
    /// </summary>
    private bool scoreModeMagnisFlg;
    private bool magniTimerFlg;
    private bool magniDeleteTimerFlg;

    /// <summary>
    /// magniTimer delays the score count-up by 3 seconds. magniDeleteTimer starts when the bonus
    /// reaches zero: coin counting begins below 1 and the panel hides below 0.
    /// </summary>
    private float magniTimer = 3f;
    private float magniDeleteTimer = 2f;

    /// <summary>
    /// Boost flags for gold and silver drops, set before the scene loads. Start copies them into
    /// the fields below, and ScoreModeResult clears them so a boost covers one run.
    /// </summary>
    public static bool GoldIncrease;
    public static bool SilverIncrease;

    private bool goldIncrease;
    private bool silverIncrease;

    // サーバー
    private int sendFever;
    /// <summary>
    /// Counters sent in the score mode history record: fever-gauge hits, gold and silver spawns,
    /// and per-item fields.
    /// </summary>
    private int sendGold;
    private int sendSilver;
    private int sendItem1;
    private int sendItem2;
    private int sendItem3;

    #endregion

    /// <summary>
    /// Set when a life is restored from the life prompt. Update then waits lifeTimer seconds before
    /// repeating the retry or next action.
    /// </summary>
    private bool lifeFlg;

    private float lifeTimer = 1f;

    [SerializeField]
    private GameObject lifeEffect;

    #region Private methods

    private bool scoreModeFlg;

    /// <summary>
    /// Initialize runs before UseBallDataSend, so CharacterSet has already mapped a SelectBall of 0
    /// to 1 before the one-hot ball index is built.
    /// </summary>
    private void Start()
    {
        // 初期化処理
        Initialize();

        // アプリロビン設定
        AppLovin.LoadRewardedInterstitial();

        // 使用ボール情報をサーバー送信
        UseBallDataSend();

        // スコアモード系のボタンを先に非表示に
        scoreModeButtonParent.SetActive(false);
        // These groups stay hidden until an interstitial finishes and DialogActive shows them.
        gameOverButtonParent.SetActive(false);
        clearButtonParent.SetActive(false);

        MainManager.LoadInterstitial();

        // BGM再生処理
        if (ScoreMode)
        {
            AudioManager.Play(Audio.BgmScoreMode);
            pauseHelpButton.SetActive(false);
        }
        else
        {
            AudioManager.Play(Audio.BgmGame);
        }

        // Copies the static boosts now, because ScoreModeResult clears the statics while the spawn
        // code still reads these copies.
        goldIncrease = GoldIncrease;
        silverIncrease = SilverIncrease;

        scoreModeScoreText.text = "0";
    }

    private void Update()
    {
        #region ライフ消費遅延関係

        // After a life is restored, forces normal time and the end state, then waits 1 second
        // before repeating the remembered retry or next action.
        if (lifeFlg)
        {
            // Time scale may be 0 if the game was paused, which would stop lifeTimer from ever
            // falling.
            Time.timeScale = 1;

            endFlg = true;

            lifeTimer -= Time.deltaTime;

            if (lifeTimer < 0)
            {
                if (retryFlg)
                {
                    RetryButton();
                }
                else if (nextFlg)
                {
                    NextButton();
                }

                lifeFlg = false;
            }
        }

        #endregion

        // Clamps a negative count to 0 for display. For example, a fall with restMiss at 0 drops
        // it to -1, and this shows 0 again. Unlimited counters are left alone.
        if (deathMiss > 0 && restMiss < 0)
        {
            restMiss = 0;
            missText.text = restMiss.ToString();
        }

        if (deathMoves > 0 && restMoves < 0)
        {
            restMoves = 0;
            movesText.text = restMoves.ToString();
        }

        // After a shot, the character returns to its rest motion once motionTimer falls below 0.
        motionTimer -= Time.deltaTime;

        if (motionFlg && motionTimer < 0.0f)
        {
            MotionSelect(0);
            motionFlg = false;
        }

        //ESCキーを押すと一時停止
        if (!endFlg && !tapFlg && !freeMoveFlg && !helpManager2.helpDialogParent.activeSelf)
        {
            if (Input.GetKeyDown(KeyCode.Escape) && !SceneChange)
            {
                PauseButton();
            }
        }
        if (PauseFlg)
        {
            // While paused, time scale is 0, so returning here also keeps the divisions by
            // Time.timeScale below from running with a zero scale.
            return;
        }

        // Divided by time scale to count real seconds. Score mode runs at scale 2.
        feverStartTimer -= Time.deltaTime / Time.timeScale;

        // 待機時間計算
        if (ScoreMode)
        {
            scoreModeStartTimer -= Time.deltaTime / Time.timeScale;

            // The start banner appears in the last half second of the intro.
            if (scoreModeStartTimer < 0.5f)
            {
                startEffect.SetActive(true);
            }

            // The clock runs only after both the intro and any fever start delay have finished.
            if (scoreModeStartTimer < 0 && feverStartTimer < 0)
            {
                scoreModeTimer -= Time.deltaTime / Time.timeScale;
            }
        }

        // ゲージ破線移動
        StarGaugeSet();

        // Updates the free-move item guard before the end check, so it is kept current even after
        // the session ends.
        SelectControl();

        // クリア処理
        if (endFlg)
        {
            // Waits 1.5 seconds after the end before opening the stage mode result dialog.
            endTimer -= Time.deltaTime;

            // エンドタイマー終了時、終了専用画面を出現
            if (!ScoreMode)
            {
                if (endTimer < 0.0f)
                {
                    // クリアなら
                    if (clearImage.activeSelf)
                    {
                        clearDialog.SetActive(true);
                    }
                    // ゲームオーバーなら
                    else
                    {
                        gameOverDialog.SetActive(true);
                    }
                }
            }

            // アイテムセレクト非表示処理
            itemSelect.SetActive(false);
            itemFilter.SetActive(false);

            ball.rigidBody.velocity = Vector3.zero;

            guideImage.gameObject.SetActive(false);

            // 降下ギミック
            if (fallFlg)
            {
                if (ball.transform.position.z > 3)
                {
                    ball.transform.position = new Vector3(ball.transform.position.x, ball.transform.position.y, 3);
                }

                // Shrinks the ball by 1% and lowers it by 1.3 units every frame during a fall.
                ball.transform.localScale = ball.transform.localScale * 0.99f;

                ball.rigidBody.velocity = Vector3.zero;

                ball.transform.localPosition = new Vector3(ball.transform.localPosition.x,
                    ball.transform.localPosition.y - 1.3f, ball.transform.localPosition.z);
            }

            // Uses scaled time. At score mode's scale of 2, the 5.015 set by ScoreModeResult lasts
            // about 2.5 real seconds, and the interstitial is requested after about 1.5.
            coinTimer -= Time.deltaTime;

            if (ScoreMode && coinTimer < 2f && !scoreModeInterstitialFlg)
            {
                MainManager.ShowInterstitial(DialogActive);
                scoreModeInterstitialFlg = true;
            }

            // ResultCoinSet moves the displayed coins by one per frame while coinTimer stays
            // negative.
            if (coinTimer < 0f)
            {
                ResultCoinSet();

                magniTimerFlg = true;

                // One-time rate panel setup. For example, rate 1.07 shows "x1.07倍". Character 1
                // has rate 1, so its panel is not shown and magniTimer is set to -1 so the
                // count-up starts at once.
                if (!scoreModeMagnisFlg)
                {
                    rateText.text = "x" + scoreModeScoreRate.ToString() + "倍";

                    magnificationBallImage.sprite = ballDummySpriteList[BallChangeManager.SelectBall - 1];

                    if (BallChangeManager.SelectBall != 1)
                    {
                        magnificationBallImage.transform.parent.gameObject.SetActive(true);
                    }
                    else
                    {
                        magniTimer = -1;
                    }

                    scoreModeMagnisFlg = true;
                }
            }

            // From here ScoreModeScoreTemp runs every frame, moving the shown score towards the
            // rated score.
            if (magniTimerFlg)
            {
                magniTimer -= Time.deltaTime;

                if (magniTimer < 0)
                {
                    ScoreModeScoreTemp();
                }
            }

            // magniDeleteTimer starts only after the rate bonus reaches 0. Coins start counting up
            // 1 second later, and the panel is hidden after 2 seconds.
            if (magniDeleteTimerFlg)
            {
                magniDeleteTimer -= Time.deltaTime;
            }

            if (magniDeleteTimer < 1)
            {
                ScoreModeCoinTemp();
            }

            if (magniDeleteTimer < 0)
            {
                magnificationBallImage.transform.parent.gameObject.SetActive(false);
            }

            // Reveals the game-over images one by one. Returning once all are shown has the same
            // effect as the return below, since nothing follows.
            gameOverImageTimer -= Time.deltaTime;

            if (gameOverImageTimer < 0f)
            {
                if (gameOverImageCount >= gameOverImageList.Count) return;

                gameOverImageList[gameOverImageCount].SetActive(true);
                gameOverImageTimer = 0.1f;
                gameOverImageCount++;
            }

            // Everything past this point is live play only.
            return;
        }

        // Updates penetration colliders and the depth bounce every playing frame, before the fall
        // check, so a penetrating ball is held at z 3 instead of falling off the back.
        Item1();

        warpTimer -= Time.deltaTime;

        waterTimer -= Time.deltaTime;

        playTime += Time.deltaTime;

        // Incremented every playing frame, so this branch fires on the second one and hides the
        // touch hint that Initialize shows.
        fingerCount++;

        // タッチ演出非表示
        if (fingerCount == 2)
        {
            ball.fingerParent.SetActive(false);
            item1BlockBreakEffect.SetActive(false);
        }

        // 降下ギミック
        if (fallFlg)
        {
            if (ball.transform.position.z > 3)
            {
                ball.transform.position = new Vector3(ball.transform.position.x, ball.transform.position.y, 3);
            }

            ball.transform.localScale = ball.transform.localScale * 0.99f;

            ball.rigidBody.velocity = Vector3.zero;

            ball.transform.localPosition = new Vector3(ball.transform.localPosition.x,
                ball.transform.localPosition.y - 1.3f, ball.transform.localPosition.z);

            freeMoveTimer -= Time.deltaTime;

            if (waterFlg && waterTimer < 0f)
            {
                GenerateWaterEffect();
                waterFlg = false;
            }

            // 元の位置に戻す
            if (freeMoveTimer < 0f)
            {
                ball.transform.position = ballFirstPosition;
                ball.transform.localScale = new UnityEngine.Vector3(1, 1, 1);
                fallFlg = false;

                ball.sphereCollider.enabled = true;
                ball.transform.parent = ballReviveParent.transform;

                MotionSelect(0);
                // In stage mode, the respawned ball waits in free-move-start, and the player drags
                // it to a new spot before shooting.
                if (!ScoreMode)
                {
                    freeMoveStartFlg = true;

                    // 物理挙動を止めない
                    ball.sphereCollider.enabled = false;
                    ball.rigidBody.useGravity = false;
                    ball.fingerParent.SetActive(true);
                    ballBody.SetActive(false);
                    ballBodyDummy.SetActive(true);
                    ball.rigidBody.angularVelocity = Vector3.zero;
                    ballMesh.transform.eulerAngles = ballFirstAngle;
                }

                // ミス処理
                if (!ScoreMode)
                {
                    if (restMiss >= 3)
                    {
                        restMiss -= 3;
                        headerMiss3.SetActive(false);
                        // Switching the object off and then on again in the same frame restarts
                        // its animation.
                        headerMiss3.SetActive(true);

                        missText.gameObject.SetActive(false);
                        missText.gameObject.SetActive(true);
                    }
                    else if (restMiss >= 2)
                    {
                        restMiss -= 2;
                        headerMiss3.SetActive(false);
                        headerMiss3.SetActive(true);

                        missText.gameObject.SetActive(false);
                        missText.gameObject.SetActive(true);
                    }
                    else
                    {
                        restMiss--;
                        headerMiss3.SetActive(false);
                        headerMiss3.SetActive(true);

                        missText.gameObject.SetActive(false);
                        missText.gameObject.SetActive(true);
                    }
                }
                else
                {
                    scoreModeTimer -= 3f;

                    GenerateMiss(4);
                }

                if (deathMiss > 0)
                {
                    missText.text = restMiss.ToString();
                }
                else
                {
                    missText.text = string.Empty;
                }

                // In score mode GenerateMiss ignores type 2, so only the smoke effect appears
                // here.
                GenerateMiss(2);
                GenerateSmokeEffect();
            }
        }

        // Projects the pointer onto the board so that a free-move press counts only inside the z
        // range of -3.4 to 3.4.
        Vector3 mv = Input.mousePosition;
        mv.z = 7f;
        Vector3 c = cam.ScreenToWorldPoint(mv);
        c = new Vector3(c.x, 1f, c.z);

        // フリームーブ開始
        if (!continueFlg && freeMoveStartFlg && Input.GetMouseButtonDown(0) && c.z < 3.4f && c.z > -3.4)
        {
            freeMoveFlg = true;
            freeMoveStartFlg = false;
        }

        // フリームーブ処理
        if (freeMoveFlg)
        {
            // 現在のタッチ位置
            Vector3 mp = Input.mousePosition;
            mp.z = 7f;
            Vector3 vWorld = cam.ScreenToWorldPoint(mp);
            vWorld = new Vector3(vWorld.x, ball.transform.position.y, vWorld.z);

            // 移動
            Vector3 vFirst = ball.transform.position;
            ball.transform.position = vWorld;

            // ボールは止める
            // キネマは止める
            {
                if (ball.transform.position.x < -1.79f)
                {
                    ball.transform.position = new UnityEngine.Vector3(-1.8f, ball.transform.position.y, ball.transform.position.z);
                }

                if (ball.transform.position.x > 1.79f)
                {
                    ball.transform.position = new UnityEngine.Vector3(1.8f, ball.transform.position.y, ball.transform.position.z);
                }

                if (ball.transform.position.z < -3.19f)
                {
                    ball.transform.position = new Vector3(ball.transform.position.x, ball.transform.position.y, -3.19f);
                }

                {
                    if (ball.transform.position.z > 2.35f)
                    {
                        ball.transform.position = new Vector3(ball.transform.position.x, ball.transform.position.y, 2.35f);
                    }

                    ball.rigidBody.isKinematic = true;

                    // A release is accepted only when BallDistance is false. Otherwise free move
                    // stays on and the player keeps dragging, with noneSetEffect shown.
                    if (Input.GetMouseButtonUp(0) && !BallDistance())
                    {
                        // ヘルプに対応したと時は元に戻す
                        ball.sphereCollider.enabled = true;
                        ball.rigidBody.useGravity = true;
                        ball.rigidBody.velocity = Vector3.zero;
                        ball.rigidBody.angularVelocity = Vector3.zero;
                        freeMoveFlg = false;
                        ball.fingerParent.SetActive(false);
                        ballBody.SetActive(true);
                        ballBodyDummy.SetActive(false);

                        // Placing the ball ends the free-move item, which lets SelectControl lower
                        // itemGuard3.
                        item3Flg = false;

                        MotionSelect(0);
                    }

                    noneSetEffect.SetActive(BallDistance());
                }
            }
        }
        // 停止
        else
        {
            // Whenever no placement is active and kinemaTime is below 0, the ball is made
            // non-kinematic again unless an aim drag is holding it.
            kinemaTime -= Time.deltaTime;

            // Kinematicは設定解除
            if (kinemaTime < 0f && !tapFlg)
            {
                ball.rigidBody.isKinematic = false;
            }
        }

        // Fever and the penetration item suspend the fall check. Otherwise, leaving the region y ≥
        // -1, |x| ≤ 2.6 and z between -4 and 3 starts a fall once.
        if (!feverFlg && !item1Flg)
        {
            // 一定範囲外で通常の台に降りた時
            if (ball.transform.position.y < -1 ||
                ball.transform.position.x < -2.6f ||
                ball.transform.position.x > 2.6f ||
                ball.transform.position.z < -4.0f ||
                ball.transform.position.z > 3.0f)
            {
                if (!fallFlg)
                {
                    if (ball.transform.position.z > 3)
                    {
                        ball.transform.position = new Vector3(ball.transform.position.x, ball.transform.position.y, 3);
                    }

                    motionFlg = false;
                    MotionSelect(1);
                    // Fall motion, a 1-second respawn timer and a 0.7-second splash delay all
                    // start here.
                    freeMoveTimer = 1f;

                    // 水しぶきが弾数を消費するタイマー
                    waterFlg = true;
                    waterTimer = 0.7f;

                    // ミス扱いから始めると連続で判定されてしまう
                    if (deathMiss > 0)
                    {
                        missText.text = restMiss.ToString();
                    }
                    else
                    {
                        missText.text = string.Empty;
                    }

                    ball.sphereCollider.enabled = false;
                    fallFlg = true;

                    AudioManager.Play(Audio.SeFallChick);

                    // Reparenting to floorReviveParent keeps the sinking ball under that object
                    // until the respawn code moves it back.
                    ball.transform.parent = floorReviveParent.transform;
                }
            }
        }

        //// ショットインフォメーション
        if (tapFlg)
        {
            ball.rigidBody.isKinematic = true;

            // 指から現在のタッチの位置の増減値を取得
            power = Vector3.Distance(tapPosition, Input.mousePosition);

            // 最大値は180
            if (power > 180f)
            {
                power = 180f;
            }

            // 平面座標に戻す
            // カメラの黒判定がかかっている場合、Lineの見た目を補正する
            Vector3 mp = Input.mousePosition;
            mp.z = 7f;
            Vector3 vWorld = cam.ScreenToWorldPoint(mp);
            vWorld = new Vector3(vWorld.x, circle.transform.position.y, vWorld.z);

            // The circle sits where the drag began and turns towards the finger. Its rotation is
            // copied to the ball's grandparent, which sets the axis BallShoot pushes along.
            circle.transform.LookAt(vWorld);

            // 親交差
            ball.transform.parent.parent.transform.eulerAngles = circle.transform.eulerAngles;

            // 親交差
            guideImage.transform.parent.parent.transform.eulerAngles =
                ball.transform.parent.transform.eulerAngles;

            // 見えているの判定用
            guideImage.rectTransform.sizeDelta = new Vector2(power * 2.5f, power);
            guideImage.gameObject.SetActive(true);

            lineImage.rectTransform.sizeDelta = new Vector2(power * 13.5f, lineImage.rectTransform.sizeDelta.y);

            circleImage.rectTransform.sizeDelta = new Vector2(power * 1f, power * 1f);
            circleImage.gameObject.SetActive(true);

            // 指から現在のタッチの位置の増減値を取得
            float x = Vector3.Distance(tapPosition, Input.mousePosition);

            // 最大値は180
            if (x > 180f)
            {
                x = 180f;
            }

            // Below 30 the release would be cancelled, so the guide is hidden to match.
            if (x < 30f)
            {
                guideImage.gameObject.SetActive(false);
            }

            powerGaugeTemp = x / 180f;
        }
        else
        {
            guideImage.gameObject.SetActive(false);
            circleImage.gameObject.SetActive(false);

            if (!shootFlg)
            {
                ballMesh.transform.localEulerAngles = new Vector3(270, 0, 0);
            }

            // ゲージ解除
            powerGaugeTemp -= 0.05f;
        }

        powerGauge.fillAmount = powerGaugeTemp;

        // Guards block the pause and item buttons during a drag or a placement.
        if (tapFlg || freeMoveFlg)
        {
            pauseGuard.SetActive(true);
            selectGuard.SetActive(true);
        }
        else
        {
            pauseGuard.SetActive(false);
            selectGuard.SetActive(false);
        }

        // Tutorial stage 4, step 2 is the item tutorial, so the item guard is lifted only there.
        if (tutorialMode && tutorialCount == 2 && StageNumber == 4)
        {
            selectGuard2.SetActive(false);
        }
        else if (tutorialMode)
        {
            selectGuard2.SetActive(true);
        }
        else
        {
            selectGuard2.SetActive(false);
        }

        // shootTimer (0.3 seconds in stage mode, 1.3 in score mode) gives the ball time to move
        // before the rest check, which treats every velocity component below 1 as stopped.
        shootTimer -= Time.deltaTime;

        // スピードが0だったら発射可能
        if (!shootFlg && shootTimer < 0.0f)
        {
            if (Mathf.Abs(ball.rigidBody.velocity.x) < 1)
            {
                if (Mathf.Abs(ball.rigidBody.velocity.y) < 1)
                {
                    if (Mathf.Abs(ball.rigidBody.velocity.z) < 1)
                    {
                        shootFlg = true;

                        if (!ScoreMode)
                        {
                            // A shot that hit nothing costs one miss in stage mode, unless the
                            // ball fell, because the fall already charged its own penalty.
                            if (hitCount == 0 && !fallFlg)
                            {
                                restMiss--;
                                headerMiss1.SetActive(false);
                                headerMiss1.SetActive(true);

                                missText.gameObject.SetActive(false);
                                missText.gameObject.SetActive(true);

                                MissCheck();
                                GenerateMiss(3);
                            }
                        }
                        else
                        {
                            // 1発でも減るとフィーバー消えちゃうので判断
                            if (hitCount == 0)
                            {
                                // An empty shot in score mode empties the fever gauge.
                                feverPoint = 0;
                                feverGauge.fillAmount = (float) feverPoint / 6;
                            }

                            // Spawns one score mode enemy per shot in map row 2, columns 1 to 7.
                            // For example, x 3 gives cell.x + 183 and cell.y - 122, with a type
                            // from 1 to 3 before drop rolls.
                            int x = UnityEngine.Random.Range(1, 8);
                            int y = 2;
                            int z = UnityEngine.Random.Range(1, 4);

                            Vector3 v1 = cell.transform.localPosition;
                            Vector2 vec = new Vector2(v1.x + x * 61f, cell.transform.localPosition.y - y * 61f);
                            ScoreModeEnemyGenerate(vec, z);

                            // Outside fever, counts live enemies from the newest backwards and
                            // destroys every one past the tenth, so only the ten newest stay.
                            if (!feverFlg)
                            {
                                // 一定数以上ある場合は削除の準備をする
                                int count = 0;
                                for (int i = ballEnemyList.Count - 1, iz = 0; i >= iz; i--)
                                {
                                    if (ballEnemyList[i] != null && !ballEnemyList[i].deleteFlg)
                                    {
                                        count++;
                                        if (count > 10)
                                        {
                                            Destroy(ballEnemyList[i].gameObject);
                                        }
                                    }
                                }
                            }

                            // In score mode the ball goes back to its start point after every
                            // shot, with its spin and speed cleared.
                            if (!fallFlg)
                            {
                                // 開始時間ぶんタイマーを更新させない
                                // こちらも同時処理すると、結構硬めの衝突程度で判定が上書きされてしまう
                                ball.transform.position = ballFirstPosition;

                                ball.rigidBody.angularVelocity = Vector3.zero;
                                ball.rigidBody.velocity = Vector3.zero;
                            }

                            // スコアモードの敵の距離を確認
                            feverGenerateOkFlg = true;
                        }

                        // Penetration lasts one shot and ends when the ball comes to rest.
                        item1Flg = false;
                        itemGuard1.SetActive(false);

                        //アイテム1開始演出
                        item1BlockBreakEffect.SetActive(false);
                    }
                }
            }
        }

        // 発射可能か
        if (shootFlg == true)
        {
            // White when the ball can be shot, and grey while it is moving.
            ball.image.color = Color.white;
        }
        else
        {
            ball.image.color = Color.gray;
        }

        // すべての台にぶつかった
        if (nowNum >= clearNum)
        {
            Clear();
        }

        // 手数/MissがOFFではなく、手数/Missが0になった
        if ((deathMoves > 0 && restMoves <= 0) || (deathMiss > 0 && restMiss <= 0))
        {
            // SEが消されるのを防ぐためミス表記で待機
            if (EnemyStop() && shootFlg)
            {
                GameOver();
            }
        }

        // ==========================================================================================

        // ここからスコアモードの命令詳細を記入

        // ==========================================================================================

        if (ScoreMode)
        {
            // TIMEを計算
            if (scoreModeTimer < 0f)
            {
                // Time up ends the run. ScoreModeResult sets endFlg, so this runs once.
                scoreModeTimer = 0;
                ScoreModeResult();
            }

            // Shows whole seconds, truncated, so 9.8 displays as 9.
            scoreModeTimeText.text = ((int)scoreModeTimer).ToString();
            scoreModeNumText.text = "×" + scoreModeNum;

            // 敵生成
            if (feverGenerateOkFlg && feverFlg)
            {
                // 一定回数以上敵生成したら終了
                if (feverGenerateCount <= 10 && feverGenerateFlg)
                {
                    // 初回は中に存在する敵をカウント
                    if (feverGenerateFirstFlg)
                    {
                        // First pass counts live enemies. Even when 11 or more are alive, one
                        // enemy is still spawned before the cap stops the loop.
                        feverGenerateCount = 0;
                        for (int i = 0, iz = ballEnemyList.Count; i < iz; i++)
                        {
                            if (ballEnemyList[i] != null && !ballEnemyList[i].deleteFlg)
                            {
                                feverGenerateCount++;
                            }
                        }

                        feverGenerateFirstFlg = false;
                    }

                    int x = UnityEngine.Random.Range(4, 6);
                    int y = UnityEngine.Random.Range(1, 4);
                    int z = UnityEngine.Random.Range(1, 4);
                    Vector3 v = cell.transform.localPosition;
                    Vector2 vec = new Vector2(v.x + x * 61f, cell.transform.localPosition.y - y * 61f);
                    ScoreModeEnemyGenerate(vec, z);
                    feverGenerateCount++;

                    if (feverGenerateCount >= 11)
                    {
                        feverGenerateFlg = false;
                        feverGenerateCount = 0;
                        feverGenerateOkFlg = false;
                    }
                }
            }

            // During fever the ball grows by 0.05 per frame until its x scale reaches 2, taking
            // about 20 frames from 1. Afterwards it shrinks back at the same rate to 1.
            if (!fallFlg)
            {
                // 巨大化、縮小用
                if (feverFlg)
                {
                    // 今の大きさが限界点ではない
                    if (ball.transform.localScale.x < 2f)
                    {
                        //定数を足してビッグ化
                        ball.transform.localScale = 
                            new Vector3(ball.transform.localScale.x + 0.05f,
                                ball.transform.localScale.z + 0.05f, ball.transform.localScale.z + 0.05f);
                    }
                }
                else
                {
                    // 今の大きさが通常より大きい
                    if (ball.transform.localScale.x > 1f)
                    {
                        ball.transform.localScale =
                            new Vector3(ball.transform.localScale.x - 0.05f,
                                ball.transform.localScale.z - 0.05f, ball.transform.localScale.z - 0.05f);
                    }
                }
            }

            // 通常時のボールイメージは大きさを調整しないと違和感あるので
            if (!tapFlg)
            {
                // Keeps the mesh at 0.85 scale whenever no aim drag is active.
                ballMesh.transform.localScale = new Vector3(0.85f, 0.85f, 0.85f);
            }
        }

        // 飛距離を決める場合以下の数値を変更
        if (feverFlg)
        {
            // During fever the ball cannot pass z 2.7: it is moved back and its z speed is turned
            // to point backwards.
            if (ball.transform.position.z > 2.7f)
            {
                ball.transform.position = new Vector3(ball.transform.position.x, ball.transform.position.y, 2.7f);
                ball.rigidBody.velocity = new Vector3(ball.rigidBody.velocity.x, ball.rigidBody.velocity.y,
                    -Mathf.Abs(ball.rigidBody.velocity.z));
            }

            // Gauges drain from full over the 9-second fever.
            feverGauge.fillAmount = feverTimer / 9.0f;
            feverGauge2Effect.fillAmount = feverTimer / 9.0f;
            feverGauge2.fillAmount = feverTimer / 9.0f;

            // The fever clock waits for the 3-second fever start delay.
            if (feverStartTimer < 0f)
            {
                feverTimer -= Time.deltaTime / Time.timeScale;
            }

            // Fever ends by restoring score mode music, destroying every enemy, showing all
            // gimmicks again and spawning one new row-2 enemy.
            if (feverTimer < 0f)
            {
                feverFlg = false;
                AudioManager.Play(Audio.BgmScoreMode);

                // 存在する敵を削除する
                for (int i = 0, iz = ballEnemyList.Count; i < iz; i++)
                {
                    if (ballEnemyList[i] == null) continue;

                    Destroy(ballEnemyList[i].gameObject);
                }

                // ギミックを表示状態に
                for (int i = 0, iz = gimmickSubList.Count; i < iz; i++)
                {
                    if (gimmickSubList[i] == null) continue;

                    gimmickSubList[i].gameObject.SetActive(true);
                }

                int x = UnityEngine.Random.Range(1, 8);
                int y = 2;
                int z = UnityEngine.Random.Range(1, 4);

                Vector3 v1 = cell.transform.localPosition;
                Vector2 vec = new Vector2(v1.x + x * 61f, cell.transform.localPosition.y - y * 61f);

                ScoreModeEnemyGenerate(vec, z);
            }

            // 色々物理挙動をキャラに連動させる
            for (int i = 0, iz = ballEnemyList.Count; i < iz; i++)
            {
                if (ballEnemyList[i] != null)
                {
                    ballEnemyList[i].rigidBody.mass = 1;
                }
            }

            // Doubles the aim guide during fever, to match the enlarged ball, and resets it to 1
            // otherwise.
            guideImage.transform.parent.parent.transform.localScale = new Vector3(2f, 2f, 2f);

            scoreModeRockParent.SetActive(true);

            leftWallCollider.center = new Vector3(-180f, 0f, 0f);

            rightWallCollider.center = new Vector3(180f, 0f, 0f);

            goalWallArray[0].transform.parent.gameObject.SetActive(false);

            feverGauge.gameObject.SetActive(false);
            feverGauge2.transform.parent.gameObject.SetActive(true);
        }
        else
        {
            // 色々物理挙動をキャラに連動させる
            for (int i = 0, iz = ballEnemyList.Count; i < iz; i++)
            {
                if (ballEnemyList[i] != null)
                {
                    ballEnemyList[i].rigidBody.mass = 10;
                }
            }

            guideImage.transform.parent.parent.transform.localScale = new Vector3(1f, 1f, 1f);

            scoreModeRockParent.SetActive(false);

            leftWallCollider.center = new Vector3(-235f, 0f, 0f);

            rightWallCollider.center = new Vector3(235f, 0f, 0f);

            goalWallArray[0].transform.parent.gameObject.SetActive(true);

            feverGauge.gameObject.SetActive(true);
            feverGauge2.transform.parent.gameObject.SetActive(false);
        }

        // Shows the wait indicator while a penetrating ball is at rest and the move indicator
        // while it moves. Both are hidden without the item.
        if (item1Flg)
        {
            if (Mathf.Abs(ball.rigidBody.velocity.x) < 1)
            {
                if (Mathf.Abs(ball.rigidBody.velocity.y) < 1)
                {
                    if (Mathf.Abs(ball.rigidBody.velocity.z) < 1)
                    {
                        penetrationWait.SetActive(true);
                        penetrationMove.SetActive(false);
                        return;
                    }
                }
            }

            penetrationWait.SetActive(false);
            penetrationMove.SetActive(true);
        }
        else
        {
            penetrationWait.SetActive(false);
            penetrationMove.SetActive(false);
        }
    }

    #region Stage Create

    // 初期化処理
    private void Initialize()
    {
        // Start angle and position, used for every respawn, free placement and score mode reset.
        ballFirstAngle = ballMesh.transform.eulerAngles;
        ballFirstPosition = ball.transform.position;

        ball.fingerParent.SetActive(true);

        //初期化処理
        PauseFlg = false;
        SceneChange = false;
        Item1Penetrate = false;
        shootFlg = true;

        if (ScoreMode)
        {
            // Score mode plays at double speed. PauseButton restores this scale, and the timers
            // divide by it to count real seconds.
            Time.timeScale = 2f;

            scoreModeStartTimer = 2f;

            movesText.transform.parent.gameObject.SetActive(false);
            missText.transform.parent.parent.gameObject.SetActive(false);
            orderImageList[0].transform.parent.gameObject.SetActive(false);
            scoreModeNumText.transform.parent.parent.gameObject.SetActive(true);
            catDropTextEffect.SetActive(true);

            itemButton.SetActive(false);

            // First score mode enemy, placed in row 2 at a random column from 1 to 7.
            int x = UnityEngine.Random.Range(1, 8);
            int y = 2;
            int z = UnityEngine.Random.Range(1, 4);

            Vector3 v1 = cell.transform.localPosition;
            Vector2 vec = new Vector2(v1.x + x * 61f, cell.transform.localPosition.y - y * 61f);

            ScoreModeEnemyGenerate(vec, z);

            stageNumText.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            stageNumText.text = StageNumber.ToString();
            movesText.transform.parent.gameObject.SetActive(true);
            missText.transform.parent.parent.gameObject.SetActive(true);
            orderImageList[0].transform.parent.gameObject.SetActive(true); 
            scoreModeNumText.transform.parent.parent.gameObject.SetActive(false);
            // TutorialNext only acts when TutorialCheck passes, so stages without a pending
            // tutorial are unaffected.
            TutorialSet();
            TutorialNext();
        }

        // The board is generated before CharacterSet, which then selects the motion set and score
        // rate.
        StageGenerate();
        CharacterSet();
    }

    private void CharacterSet()
    {
        //ボール画像設定
        if (BallChangeManager.SelectBall == 0)
        {
            BallChangeManager.SelectBall = 1;
        }

        switch (BallChangeManager.SelectBall)
        {
            case 1:
                ballMotionList = ballMotionCharacter1List;
                scoreModeScoreRate = 1f;
                break;
            case 2:
                ballMotionList = ballMotionCharacter2List;
                scoreModeScoreRate = 1.02f;
                break;
            case 3:
                ballMotionList = ballMotionCharacter3List;
                scoreModeScoreRate = 1.04f;
                break;
            case 4:
                ballMotionList = ballMotionCharacter4List;
                scoreModeScoreRate = 1.07f;
                break;
            case 5:
                ballMotionList = ballMotionCharacter5List;
                scoreModeScoreRate = 1.1f;
                break;
            case 6:
                ballMotionList = ballMotionCharacter6List;
                scoreModeScoreRate = 1.13f;
                break;
            // 7～9 は 6 までの刻み (+0.03) を延ばした倍率
            case 7:
                ballMotionList = ballMotionCharacter7List;
                scoreModeScoreRate = 1.16f;
                break;
            case 8:
                ballMotionList = ballMotionCharacter8List;
                scoreModeScoreRate = 1.19f;
                break;
            case 9:
                ballMotionList = ballMotionCharacter9List;
                scoreModeScoreRate = 1.22f;
                break;
        }

        // Motion 0 is activated only after the character's list has been assigned, so the correct
        // model's idle motion is shown.
        MotionSelect(0);
        ballBodyDummyImage.sprite = ballDummySpriteList[BallChangeManager.SelectBall - 1];

        // 選択したキャラのみを表示する
        for (int i = 0, iz = characterList.Count; i < iz; i++)
        {
            if (characterList[i] == null) continue;

            if (i + 1 == BallChangeManager.SelectBall)
            {
                characterList[i].SetActive(true);
            }
            else
            {
                characterList[i].SetActive(false);
            }
        }
    }

    private void StageGenerate()
    {
        // ステージ読み込み
        if (!ScoreMode)
        {
            // Stage mode loads the current stage's layout and limits. Both counters start equal to
            // their limits.
            StageBilliard.StageSet(StageNumber);
            deathMoves = StageBilliard.DeathMoves;
            deathMiss = StageBilliard.DeathMiss;
            restMoves = StageBilliard.DeathMoves;
            restMiss = StageBilliard.DeathMiss;
            starScore1 = StageBilliard.Star1;
            starScore2 = StageBilliard.Star2;
        }
        else
        {
            // Score mode picks one of layouts 1 to 5 at random, since the integer Range excludes
            // its upper bound.
            int random = UnityEngine.Random.Range(1, 6);

            StageScoreMode.StageSet(random);

            deathMoves = StageScoreMode.DeathMoves;
            deathMiss = StageScoreMode.DeathMiss;
            restMoves = StageScoreMode.DeathMoves;
            restMiss = StageScoreMode.DeathMiss;
            starScore1 = StageScoreMode.Star1;
            starScore2 = StageScoreMode.Star2;
        }

        // クリアオーダーの計算
        string[] orderList1 = StageBilliard.ClearOrder.Split(new char[] { ',' });
        for (int i = 0, iz = orderList1.Length; i < iz; i++)
        {
            if (orderList1[i] == null) continue;
            if (orderList1.Length == 0) continue;

            if (orderList1[i] != "0")
            {
                clearOrder++;
            }
        }

        // クリアオーダーを限定する場合
        if (clearOrder > 0)
        {
            // int.Parse throws on any entry that is not a whole number.
            orderList = new List<BallEnemy.Type>();

            for (int i = 0, iz = orderList1.Length; i < iz; i++)
            {
                if (orderList1[i] == null) continue;

                orderList.Add((BallEnemy.Type)int.Parse(orderList1[i]));
            }

            // 初手の設定
            for (int i = 0, iz = orderImageList.Count; i < iz; i++)
            {
                // Fills as many icon slots as there are remaining entries. For example, with 3
                // slots and 2 entries left, slot 2 is hidden.
                if (i + nowOrder > orderList.Count - 1)
                {
                    orderImageList[i].gameObject.SetActive(false);
                }
                else
                {
                    orderImageList[i].sprite = orderSpriteList[(int)orderList[i + nowOrder] - 1];
                    orderImageList[i].gameObject.SetActive(true);
                }
            }
        }
        else
        {
            for (int i = 0, iz = orderImageList.Count; i < iz; i++)
            {
                orderImageList[i].gameObject.SetActive(false);
            }
        }

        // 制限ありミス数を表記
        if (deathMiss > 0)
        {
            missText.text = restMiss.ToString();
        }
        else
        {
            missText.text = string.Empty;
        }

        // 制限あり手数を表記
        if (deathMoves > 0)
        {
            movesText.text = restMoves.ToString();
        }
        else
        {
            movesText.text = "∞";
        }

        // 要素変更
        int number = 0;
        int number2 = 0;
        gimmickSubList = new List<Gimmick>();
        ballEnemyList = new List<BallEnemy>();
        floorWarpList = new List<Gimmick>();
        int floorWarpIndex = 0;

        // Walks the 108 map characters row by row: nine columns across, then the next row, 61
        // units apart. Index 10, for example, is column 1 of row 1.
        for (int i = 0, iz = 108; i < iz; i++)
        {
            Vector2 vec = new Vector2(cell.transform.localPosition.x + number * 61f,
                cell.transform.localPosition.y - number2 * 61f);

            char c1 = 'a', c2 = 'a';

            if (!ScoreMode)
            {
                // Both map strings must hold at least 108 characters, since indexing past their
                // end throws.
                c1 = StageBilliard.MapGimmick[i];
                c2 = StageBilliard.MapFloor[i];
            }
            else
            {
                c1 = StageScoreMode.MapGimmick[i];
                c2 = StageScoreMode.MapFloor[i];
            }

            switch (c1.ToString())
            {
                // ボール
                case "@":
                    // The '@' cell sets the start point of the line renderer and moves the ball to
                    // its world position.
                    lineRenderer.gameObject.transform.localPosition = vec;
                    ball.transform.position = lineRenderer.gameObject.transform.position;
                    break;
                // 敵
                case "1":
                    EnemeyGenerate(vec, 1);
                    break;
                case "2":
                    EnemeyGenerate(vec, 2);
                    break;
                case "3":
                    EnemeyGenerate(vec, 3);
                    break;
                case "4":
                    EnemeyGenerate(vec, 4);
                    break;
                case "5":
                    EnemeyGenerate(vec, 5);
                    break;
                case "6":
                    EnemeyGenerate(vec, 6);
                    break;
                case "7":
                    EnemeyGenerate(vec, 7);
                    break;
                case "8":
                    EnemeyGenerate(vec, 8);
                    break;
                case "9":
                    EnemeyGenerate(vec, 9);
                    break;
                case "-":
                    EnemeyGenerate(vec, 10);
                    break;
                // ギミック
                case "a":
                    GimmickGenearete(vec, 1);
                    break;
                case "b":
                    GimmickGenearete(vec, 2);
                    break;
                case "c":
                    GimmickGenearete(vec, 3);
                    break;
                case "d":
                    GimmickGenearete(vec, 4);
                    break;
                case "e":
                    GimmickGenearete(vec, 5);
                    break;
                case "f":
                    GimmickGenearete(vec, 6);
                    break;
                case "g":
                    GimmickGenearete(vec, 7);
                    break;
                case "h":
                    GimmickGenearete(vec, 8);
                    break;
                case "i":
                    GimmickGenearete(vec, 9);
                    break;
                case "j":
                    GimmickGenearete(vec, 10);
                    break;
                case "k":
                    GimmickGenearete(vec, 11);
                    break;
                case "l":
                    GimmickGenearete(vec, 12);
                    break;
                case "m":
                    GimmickGenearete(vec, 13);
                    break;
                case "n":
                    GimmickGenearete(vec, 14);
                    break;
                case "o":
                    GimmickGenearete(vec, 15);
                    break;
                case "p":
                    GimmickGenearete(vec, 16);
                    break;
                case "q":
                    // 端の列では内側に寄せる
                    if (number == 0)
                    {
                        vec = new Vector2(vec.x + 20f, vec.y);
                    }

                    if (number == 8)
                    {
                        vec = new Vector2(vec.x - 20f, vec.y);
                    }

                    GimmickGenearete(vec, 17);
                    break;
                case "r":
                    GimmickGenearete(vec, 18);
                    break;
                case "s":
                    // Warp floors are numbered in map order, which sets the order FloorWarp cycles
                    // through.
                    var obj = GimmickGenearete(vec, 19);
                    obj.warpNumber = floorWarpIndex;
                    floorWarpIndex++;
                    floorWarpList.Add(obj);
                    break;
                case "t":
                    GimmickGenearete(vec, 20);
                    break;
                case "u":
                    GimmickGenearete(vec, 21);
                    break;
                case "v":
                    GimmickGenearete(vec, 22);
                    break;
                case "→":
                    GimmickGenearete(vec, 23);
                    break;
                case "←":
                    GimmickGenearete(vec, 24);
                    break;
                case "↑":
                    GimmickGenearete(vec, 25);
                    break;
                case "↓":
                    GimmickGenearete(vec, 26);
                    break;
                case "z":
                    GimmickGenearete(vec, 28);
                    break;
            }

            switch (c2.ToString())
            {
                // フロア
                case "1":
                    FloorGenerate(vec, 0);
                    break;
                case "2":
                    FloorGenerate(vec, 1);
                    break;
            }

            // After column 8 the walk moves to column 0 of the next row.
            number++;
            if (number > 8)
            {
                number = 0;
                number2++;
            }
        }

        // Goals are set up before OrderChange, which reads the first required target into
        // nextOrder.
        GoalGenerate();
        OrderChange();
    }

    private Gimmick GimmickGenearete(Vector2 vec, int type)
    {
        // Clones the template for this type under the template's parent with the same scale and
        // rotation, and records the type as its category.
        Gimmick info = Instantiate(gimmickList[type - 1]);
        info.transform.SetParent(gimmickList[type - 1].transform.parent);
        info.transform.localScale = gimmickList[type - 1].transform.localScale;
        info.transform.localEulerAngles = gimmickList[type - 1].transform.localEulerAngles;
        info.transform.localPosition = vec;
        info.categoryType = (Gimmick.CategoryType) type;
        info.gameObject.SetActive(true);
        gimmickSubList.Add(info);

        return info;
    }

    private void EnemeyGenerate(Vector2 vec, int type)
    {
        // enemyNumber gives every enemy a unique id, shared with the score mode spawner.
        enemyNumber++;

        BallEnemy info = Instantiate(ballEnemy);
        info.transform.SetParent(ballEnemy.transform.parent);
        info.transform.localScale = ballEnemy.transform.localScale;
        info.transform.localEulerAngles = ballEnemy.transform.localEulerAngles;
        info.transform.localPosition = vec;
        info.Initialize(enemyNumber, type, false);
        info.gameObject.SetActive(true);
        ballEnemyList.Add(info);

        // 死亡用の敵はクリア数に含めない
        if (type != 10)
        {
            clearNum++;
        }
    }

    private void FloorGenerate(Vector2 vec, int type)
    {
        GameObject info = Instantiate(floorList[type]);
        info.transform.SetParent(floorList[type].transform.parent);
        info.transform.localScale = floorList[type].transform.localScale;
        info.transform.localEulerAngles = floorList[type].transform.localEulerAngles;
        info.transform.localPosition = vec;
        info.gameObject.SetActive(true);
    }

    private void GoalGenerate()
    {
        string[] wallTypes = null;
        if (ScoreMode)
        {
            wallTypes = StageScoreMode.Hall.Split(new char[] { ',' });
        }
        else
        {
            wallTypes = StageBilliard.Hall.Split(new char[] { ',' });
        }

        for (int i = 0, iz = goalWallArray.Count; i < iz; i++)
        {
            if (goalWallArray[i] == null) continue;

            // Each wall takes the integer at its own index in the Hall list, so the list needs at
            // least as many entries as there are walls.
            goalWallArray[i].Initialize(int.Parse(wallTypes[i]));
        }
    }

    // メモ用
    private void CellGenerate()
    {
        // Lays out a full 12-row by 9-column grid of cell clones at the same 61-unit spacing the
        // map uses.
        for (int i = 0; i < 12; i++)
        {
            for (int j = 0; j < 9; j++)
            {
                GameObject hit = Instantiate(cell);
                hit.transform.SetParent(cell.transform.parent);
                hit.transform.localScale = cell.transform.localScale;
                hit.transform.localEulerAngles = cell.transform.localEulerAngles;
                hit.transform.localPosition = new Vector3(cell.transform.localPosition.x + j * 61f,
                    cell.transform.localPosition.y - i * 61f, cell.transform.localPosition.z);
                hit.gameObject.SetActive(true);
            }
        }
    }

    #endregion

    private void Clear()
    {
        // The guards make Clear run at most once and never during score mode or an open continue
        // dialog.
        if (ScoreMode) return;
        if (continueFlg) return;
        if (endFlg) return;

        resultStar1.SetActive(true);

        if (restMoves >= starScore1)
        {
            resultStar2.SetActive(true);
        }
        else
        {
            resultStar2.SetActive(false);
        }

        if (restMoves >= starScore2)
        {
            resultStar3.SetActive(true);
        }
        else
        {
            resultStar3.SetActive(false);
        }

        // Clearing the highest unlocked stage unlocks the next one and grants a life, up to a cap
        // of 5. Replaying an earlier stage does neither.
        if (StageSelectManager.Level == (StageNumber - 1))
        {
            StageSelectManager.Level++;
            PlayerPrefs.Save();

            if (LifeManager.Life < 5)
            {
                LifeManager.Life++;
            }

            StageSelectManager.ReleaseFlg = true;
            StageSelectManager.NextStageNumber = StageNumber + 1;
        }

        // ResultSet saves stars, coins and the history record before endFlg is set and the result
        // visuals are shown.
        ResultSet(0);
        endFlg = true;
        clearImage.SetActive(true);
        resultMessageText.text = "ステージ" + StageNumber + "クリア！！";
        PointImageSet(StageNumber);
        resultMessageText.gameObject.SetActive(true);

        AudioManager.Play(Audio.BgmResultClear);
    }

    private void GameOver()
    {
        if (ScoreMode) return;
        if (endFlg) return;
        if (continueFlg) return;

        // The first game over opens the continue offer instead. After one continue, continueCount
        // is 1, and the next game over is final.
        if (continueCount == 0)
        {
            gameOverFlg = true;
            Continue();
            return;
        }

        // When both limits have run out, the moves message written second is the one shown.
        if (deathMiss > 0 && restMiss == 0)
        {
            resultMissText.text = "ミスが0になったよ";
        }

        if (deathMoves > 0 && restMoves == 0)
        {
            resultMissText.text = "手数が0になったよ";
        }

        endFlg = true;

        gameOverImage.SetActive(true);
        resultGameOverMessageText.text = "もう動けない…";
        resultGameOverMessageText.gameObject.SetActive(true);
        ResultSet(1);

        AudioManager.Play(Audio.BgmResultGameOver);
    }

    private void ScoreModeResult()
    {
        if (endFlg) return;
        if (continueFlg) return;

        endFlg = true;
        scoreModeResultDialog.SetActive(true);
        finishEffect.SetActive(true);

        // スコア計算
        scoreModeScoreTemp = scoreModeScore;
        // The rate applies to the final score. For example, 1000 at rate 1.07 becomes 1070, with a
        // bonus of 70 shown and counted down.
        scoreModeScore = (int)(scoreModeScore * scoreModeScoreRate);
        scoreModeRateScoreTemp = scoreModeScore - scoreModeScoreTemp;
        magnificationScoreText.text = "+" + scoreModeRateScoreTemp.ToString();

        // Fever points earn 0.019 coins each and normal points 0.015, both times the rate. For
        // example, 210 fever and 700 normal points at 1.07 give (3.99 + 10.5) * 1.07 = 15.5,
        // truncated to 15.
        scoreModeGetCoinTemp = (int) (((scoreModeLastScoreFever * 0.019f) + (scoreModeLastScoreNormal * 0.015f)) * scoreModeScoreRate);
        scoreModeResultCoinTextGetA.text = scoreModeGetCoinTemp.ToString();
        // Captures the held coins before the award, so the display can count up from the old
        // total.
        scoreModeHaveCoinTemp = ItemManager.Coin;
        scoreModeResultCoinTextHaveB.text = scoreModeHaveCoinTemp.ToString();

        ItemManager.Coin += scoreModeGetCoinTemp;

        scoreModeResultCoinText.text = scoreModeGetCoinTemp.ToString();
        scoreModeResultNumText.text = scoreModeNum.ToString();

        // Shows the score before the rate bonus. Update then counts it up to the rated score.
        scoreModeResultScoreText.text = scoreModeScoreTemp.ToString();

        // Bests are only raised. A new best score also shows the new-record effect.
        if (scoreModeNum > ScoreModeNumBest)
        {
            ScoreModeNumBest = scoreModeNum;
        }

        if (scoreModeScore > ScoreModeScoreBest)
        {
            ScoreModeScoreBest = scoreModeScore;
            newRecordEffect.SetActive(true);
        }

        scoreModeResultBestScoreText.text = ScoreModeScoreBest.ToString();

        ScoreModeTotalNum += scoreModeNum;

        if (scoreModeScore > LoginTimer.DailyBest)
        {
            LoginTimer.DailyBest = scoreModeScore;
        }

        // Writes the updated bests and totals to disk before the history and ranking calls.
        PlayerPrefs.Save();

        AudioManager.Play(Audio.SeScoreModeFinish);
        AudioManager.Play(Audio.BgmResultClear);

        // Delays the coin and score animations until the finish effect has had time to play.
        coinTimer = 5.015f;

        // Clears the boosts for the next run. This run keeps using the copies made in Start.
        GoldIncrease = false;
        SilverIncrease = false;

        // 共通ヒストリー
        Service.InsertCommonHistory((int)InsertCommonHistory.GameKind.ScoreMode, Utility.GenerateId, null, null, StageNumber,
            1, // 成功
            scoreModeNum, // ショット数
            scoreModeScore,
            sendItem1, // Item1
            sendItem2, // Item2
            sendItem3, // Item3
            sendFever, // Item4
            continueCount,
            sendGold,   // Item5
            sendSilver,   // Item6
            null, null, null, null, null, null, null, null, null, null,
            null, null, null, null, null, null, null, null, null,
            null,
            null,
            null);

        // Sends the all-time best and today's best, both already updated above.
        RankingService.InsertRanking(RankingManager.UserName, ScoreModeScoreBest, LoginTimer.DailyBest, 0, 0, 0, 0, null, null, null);
    }

    private void StarGaugeSet()
    {
    }

    private void MissCheck()
    {
        // 制限ありミス数を表記
        if (deathMiss > 0)
        {
            missText.text = restMiss.ToString();
        }
        else
        {
            missText.text = string.Empty;
        }
    }

    private void OrderChange()
    {
        // Stages with no required order skip all order handling.
        if (clearOrder == 0) return;

        string[] orderList1 = StageBilliard.ClearOrder.Split(new char[] { ',' });

        // Once every required target has been hit, the order icons are hidden.
        if (nowOrder > orderList1.Length - 1) //0～必要なモヒカン数の設定数値
        {
            for (int i = 0, iz = orderImageList.Count; i < iz; i++)
            {
                orderImageList[i].gameObject.SetActive(false);
            }

            return;
        }

        // Enum.Parse throws if the entry is not a defined BallEnemy.Type name or value.
        nextOrder = (BallEnemy.Type)System.Enum.Parse(typeof(BallEnemy.Type), orderList1[nowOrder]);

        for (int i = 0, iz = orderImageList.Count; i < iz; i++)
        {
            if (i + nowOrder > orderList.Count - 1)
            {
                orderImageList[i].gameObject.SetActive(false);
            }
            else
            {
                orderImageList[i].sprite = orderSpriteList[(int)orderList[i + nowOrder] - 1];
                orderImageList[i].gameObject.SetActive(true);
            }
        }
    }

    // スコアモードの所持コインを決定
    public void FinalCoin()
    {
        // Only acts after the session ends. It resyncs the shown held coins to the current total
        // and clears the final-coin flag.
        if (!endFlg) return;

        scoreModeHaveCoinTemp = ItemManager.Coin;
        scoreModeFinalCoinFlg = false;
    }

    /// <summary>
    /// Interstitial callback. It ignores its argument and shows every result button group.
    /// </summary>
    private void DialogActive(bool a)
    {
        scoreModeButtonParent.SetActive(true);
        gameOverButtonParent.SetActive(true);
        clearButtonParent.SetActive(true);
    }

    /// <summary>
    /// Moves the shown coins 3% of the remaining gap per frame, or by 1 when that rounds to 0, and
    /// then by 1 more. For example, with 1015 held, 1000 shown and 15 to award, the next frame
    /// shows 1002 and 13.
    /// </summary>
    private void ScoreModeCoinTemp()
    {
        //現在の所持数 - 表示していた所持数の差を3%にした値が1以上なら、差から引いた分を足して、1未満なら1ずつ足す
        if (!scoreModeFinalCoinFlg) 
        {
            if ((int) ((ItemManager.Coin - scoreModeHaveCoinTemp) * 0.03f) >= 1)
            {
                scoreModeHaveCoinTemp +=
                    (int) ((ItemManager.Coin - scoreModeHaveCoinTemp) * 0.03f);
            }
            else
            {
                scoreModeHaveCoinTemp++;
            }
        }

        if ((int) (scoreModeGetCoinTemp * 0.03f) >= 1)
        {
            scoreModeGetCoinTemp -= (int) (scoreModeGetCoinTemp * 0.03f);
        }
        else
        {
            scoreModeGetCoinTemp--;
        }

        scoreModeHaveCoinTemp++;
        scoreModeGetCoinTemp--;


        // Clamps so the counters never pass the real held total or go below zero.
        if (scoreModeHaveCoinTemp > ItemManager.Coin)
        {
            scoreModeHaveCoinTemp = ItemManager.Coin;
        }

        if (scoreModeGetCoinTemp < 0)
        {
            scoreModeGetCoinTemp = 0;
        }

        scoreModeResultCoinTextGetA.text = scoreModeGetCoinTemp.ToString();
        scoreModeResultCoinTextHaveB.text = scoreModeHaveCoinTemp.ToString();
    }

    /// <summary>
    /// Moves the shown score up and the bonus down by 3% per frame, or by 1 when that rounds to 0.
    /// For example, 1000 towards 1070 with a bonus of 70 becomes 1002 and 68.
    /// </summary>
    private void ScoreModeScoreTemp()
    {
        if ((int) ((scoreModeScore - scoreModeScoreTemp) * 0.03f) >= 1)
        {
            scoreModeScoreTemp += (int) ((scoreModeScore - scoreModeScoreTemp) * 0.03f);
        }
        else
        {
            scoreModeScoreTemp++;
        }

        if ((int) (scoreModeRateScoreTemp * 0.03f) >= 1)
        {
            scoreModeRateScoreTemp -= (int) (scoreModeRateScoreTemp * 0.03f);
        }
        else
        {
            scoreModeRateScoreTemp--;
        }

        if (scoreModeScoreTemp > scoreModeScore)
        {
            scoreModeScoreTemp = scoreModeScore;
        }

        // When the bonus has run out, the delete timer starts, which in turn starts the coin
        // animation.
        if (scoreModeRateScoreTemp < 0)
        {
            scoreModeRateScoreTemp = 0;
            magniDeleteTimerFlg = true;
        }

        magnificationScoreText.text = "+" + scoreModeRateScoreTemp.ToString();
        scoreModeResultScoreText.text = scoreModeScoreTemp.ToString();
    }

    private void GenerateWaterEffect()
    {
        GameObject obj = Instantiate(waterEffect);
        obj.transform.SetParent(waterEffect.transform.parent);
        obj.transform.localScale = waterEffect.transform.localScale;
        obj.transform.eulerAngles = waterEffect.transform.eulerAngles;
        obj.transform.position = new Vector3(ball.transform.position.x, ball.transform.position.y, 2.6f);
        obj.gameObject.SetActive(true);
    }

    private void GenerateSmokeEffect()
    {
        GameObject obj = Instantiate(smokeEffect);
        obj.transform.SetParent(smokeEffect.transform.parent);
        obj.transform.localScale = smokeEffect.transform.localScale;
        obj.transform.eulerAngles = smokeEffect.transform.eulerAngles;
        obj.transform.position = ball.transform.position;
        obj.gameObject.SetActive(true);
    }

    // 1 物理落下 2 ギミック落下 3 一撃当たらず 4 タイム減少
    private void GenerateMiss(int type)
    {
        // ここからスコアモード禁止
        if (ScoreMode && type != 4) return;

        GameObject target = null;

        if (type == 1)
        {
            target = missEffect1;
        }
        else if (type == 2)
        {
            target = missEffect2;
        }
        else
        {
            target = missEffectNohit;
        }

        // Type 4 uses the "-3" time popup and also restarts the time-penalty effect on the HUD.
        if (type == 4)
        {
            target = timeEffectMinus3;
            timeMinus3Effect.SetActive(false);
            timeMinus3Effect.SetActive(true);
        }

        GameObject obj = Instantiate(target);
        obj.transform.SetParent(target.transform.parent);
        obj.transform.localScale = target.transform.localScale;
        obj.transform.eulerAngles = target.transform.eulerAngles;
        obj.transform.position = ball.transform.position;
        obj.gameObject.SetActive(true);

        AudioManager.Play(Audio.SeMissCount);
    }

    /// <summary>
    /// Each call moves the award down by 1 and the shown held coins up by 1, capped at the real
    /// total. For example, holding 500 with 30 awarded, it counts 500 up to 530 as +30 counts to 0.
    /// </summary>
    private void ResultCoinSet()
    {
        // コイン数計算タイマー
        coinNextTimer -= Time.deltaTime;

        // コイン数計算
        if (coinTimer < 0f)
        {
            getCoin--;
            LastCoin++;

            if (getCoin < 0)
            {
                getCoin = 0;
            }

            if (LastCoin > ItemManager.Coin)
            {
                LastCoin = ItemManager.Coin;
            }

            resultGetCoinText.text = "+ " + getCoin;
            resultLastCoinText.text = LastCoin.ToString();

            if (!ScoreMode)
            {
                // In stage mode coinTimer is reset to just above 0, so it drops below 0 again on
                // the next frame and the count continues frame by frame.
                coinTimer = 0.015f;
            }
        }

        // プラスコイン表記
        if (getCoin > 0)
        {
            resultPlusCoinEffectText.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// While penetration is on, every block gimmick of category 1 to 16 with hitPoint below 5
    /// becomes a trigger, so the ball passes through it. The colliders become solid again when the
    /// item ends.
    /// </summary>
    private void Item1()
    {
        // 貫通アイテム使用中はブロックをすり抜けさせる
        for (int i = 0, iz = gimmickSubList.Count; i < iz; i++)
        {
            if (gimmickSubList[i] == null) continue;

            if (gimmickSubList[i].hitPoint < 5 && ((int) gimmickSubList[i].categoryType >= 1 &&
                                                   (int) gimmickSubList[i].categoryType <= 16))
            {
                if (item1Flg)
                {
                    gimmickSubList[i].boxCollider.isTrigger = true;

                    Item1Penetrate = true;
                }
                else
                {
                    gimmickSubList[i].boxCollider.isTrigger = false;

                    Item1Penetrate = false;
                }
            }
        }

        // A penetrating ball is stopped at z 3 and sent back, instead of leaving the board.
        if (item1Flg)
        {
            // 貫通中に奥へ抜けた場合は跳ね返す
            if (ball.transform.position.z > 3)
            {
                ball.transform.position = new Vector3(ball.transform.position.x, ball.transform.position.y, 3);
                ball.rigidBody.velocity = new Vector3(ball.rigidBody.velocity.x, ball.rigidBody.velocity.y,
                    -Mathf.Abs(ball.rigidBody.velocity.z));
            }
        }
    }

    // 手数5増加
    private void Item2()
    {
        // Adds 5 moves even on a stage without a move limit, where the display still shows the raw
        // count.
        restMoves += 5;
        movesText.text = restMoves.ToString();
    }

    /// <summary>
    /// Free-move item: the ball returns to its start point, drops its collider and gravity, and
    /// waits for the player to drag it to a new spot.
    /// </summary>
    private void Item3()
    {
        freeMoveStartFlg = true;
        fallFlg = false;

        ball.sphereCollider.enabled = false;
        ball.rigidBody.useGravity = false;
        ball.transform.position = ballFirstPosition;
        ball.transform.localScale = new Vector3(1, 1, 1);
        ball.fingerParent.SetActive(true);
        ball.transform.parent = ballReviveParent.transform;

        ballBody.SetActive(false);
        ballBodyDummy.SetActive(true);

        // 移動処理がおかしくなった場合、直進
        ball.rigidBody.angularVelocity = Vector3.zero;

        ballMesh.transform.eulerAngles = ballFirstAngle;
    }

    private void SelectControl()
    {
        //　アイテム用ガード表記判定
        if (item3Flg || fallFlg || freeMoveStartFlg || freeMoveFlg)
        {
            itemGuard3.SetActive(true);
        }
        else
        {
            itemGuard3.SetActive(false);
        }
    }

    #endregion

    #region Event methods

    // 射出ボタン
    public void InjectionButtonDown()
    {
        //ルール説明時はドラッグを許可しない
        if (scoreModeStartTimer > 0) return;

        // A new drag starts only when the ball may be shot and no drag, placement, fall or end is
        // in progress.
        if (tapFlg || endFlg || !shootFlg || freeMoveFlg || freeMoveStartFlg || fallFlg) return;

        //スポットライト画面
        if (tutorialMode)
        {
            // Stage 4 steps 2 and 3 are the item tutorial screens, so aiming is blocked there.
            if ((tutorialCount == 2 && StageNumber == 4) || (tutorialCount == 3 && StageNumber == 4))
            {
                return;
            }
        }

        //1回だけOKパターン
        if (tutorialMode)
        {
            // On these tutorial steps a press only advances the tutorial and does not start
            // aiming.
            if (tutorialCount == 1 && StageNumber == 2 ||
                tutorialCount == 2 && StageNumber == 2 || 
                tutorialCount == 1 && StageNumber == 4)
            {
                TutorialNext();
                return;
            }
        }

        // 射出突入時にアイテム表記解除
        itemSelect.SetActive(false);
        itemFilter.SetActive(false);

        // リセット初期化にも使用
        ballTapPosition = ball.transform.position;

        // サークルの位置をボールに合わせる
        Vector3 mp = Input.mousePosition;
        mp.z = 7f;
        Vector3 vWorld = cam.ScreenToWorldPoint(mp);
        vWorld = new Vector3(vWorld.x, ball.transform.parent.parent.transform.position.y, vWorld.z);
        circle.transform.position = vWorld;
        circle.transform.localEulerAngles = Vector3.zero;

        ball.rigidBody.velocity = Vector3.zero;
        ball.rigidBody.angularVelocity = Vector3.zero;

        // Reparenting sequence: the pivot is moved onto the ball with zero rotation, and the ball
        // is placed under ballParent with zero local rotation. The mesh briefly sits beside the
        // ball so it keeps its world orientation while the ball's rotation is reset.
        ball.transform.parent = ballParentParent.transform.parent;

        ballParentParent.transform.position = ball.transform.position;
        ballParentParent.transform.eulerAngles = Vector3.zero;

        ball.transform.parent = ballParent.transform;
        ballMesh.transform.parent = ball.transform.parent;
        ball.transform.localEulerAngles = Vector3.zero;
        ballMesh.transform.parent = ball.transform;

        ballMesh.transform.localPosition = Vector3.zero;

        guideImage.transform.parent.parent.transform.position = new Vector3(
            ball.transform.transform.position.x,
            guideImage.transform.parent.parent.transform.position.y,
            ball.transform.transform.position.z);

        // tapPosition is the fixed start of the drag. Power is always measured from here.
        tapPosition = Input.mousePosition;

        nowPosition = Input.mousePosition;

        ballMeshVec = ballMesh.transform.eulerAngles;

        tapFlg = true;
        // Lifts the mesh out of the rotating pivot chain so that it does not turn while the player
        // aims.
        ballMesh.transform.parent = ball.transform.parent.parent.parent;

        if (tutorialMode)
        {
            if ((tutorialCount == 1 && StageNumber == 1) || (tutorialCount == 1 && StageNumber == 1))
            {
                TutorialNext();
            }
        }
    }

    public void InjectionButtonUp()
    {
        // Only a release that ends a live aim drag is handled.
        if (!tapFlg || endFlg || freeMoveFlg || freeMoveStartFlg || fallFlg) return;

        // 指から現在のタッチの位置の増減値を取得
        power = Vector3.Distance(tapPosition, Input.mousePosition);

        // 最大値は180
        if (power > 180f)
        {
            power = 180f;
        }

        // A drag shorter than 30 pixels cancels the shot: the ball goes back to where it was
        // pressed and no move is spent.
        if (power < 30f)
        {
            // 位置をリセット
            tapFlg = false;
            ball.rigidBody.isKinematic = false;
            ball.transform.position = ballTapPosition;
            ballMesh.transform.parent = ball.transform;
            ballMesh.transform.localPosition = new Vector3(0, 0, 0);
        }
        else
        {
            tapFlg = false;
            ball.rigidBody.isKinematic = false;
            releasePosition = nowPosition;

            ballMesh.transform.parent = ball.transform;
            ballMesh.transform.localPosition = new Vector3(0, 0, 0);

            // The force is applied before the move is counted and the shot motion and timers are
            // set.
            BallShoot();

            nowPosition = new Vector3(-10000f, -10000f, -10000f);

            // スコアモードで消える敵が確認できるようにあえて次の落下タイマーを延長
            if (!ScoreMode)
            {
                shootTimer = 0.3f;
            }
            else
            {
                shootTimer = 1.3f;
            }

            shootFlg = false;

            // A move is spent even on unlimited stages, where the display shows "∞" instead.
            restMoves--;

            // TimesTextが一瞬消えるように見える処理
            movesText.gameObject.SetActive(false);
            movesText.gameObject.SetActive(true);

            startFlg = true;

            if (deathMoves > 0)
            {
                movesText.text = restMoves.ToString();
            }
            else
            {
                movesText.text = "∞";
            }

            // 当たり判定
            hitCount = 0;

            if (tutorialMode)
            {
                if ((tutorialCount == 2 && StageNumber == 1) || (tutorialCount == 3 && StageNumber == 2) ||
                    (tutorialCount == 1 && StageNumber == 6) ||	(tutorialCount == 1 && StageNumber == 7))
                {
                    TutorialNext();
                }
            }

            MotionSelect(3);

            motionFlg = true;
            motionTimer = 1f;

            // フィーバー中は反射迫りくる
            if (feverFlg)
            {
                feverGenerateFlg = true;
                feverGenerateFirstFlg = true;
            }
        }
    }

    private void BallShoot()
    {
        // Pushes along the ball's own forward axis with power * 75, up to 180 * 75 = 13500, using
        // the default force mode.
        ball.rigidBody.AddRelativeForce(0, 0, power * 5f * 10 * 1.5f);
        AudioManager.Play(Audio.SeShoot);
    }

    #endregion

    #region Public methods

    // 外部から点数を取得
    public void PointPlus(int num, BallEnemy.Type et)
    {
        // Hits reported after the end are ignored, so they change neither score nor misses.
        if (endFlg)
        {
            return;
        }

        // 順番を正しく破壊していなかった場合
        if (clearOrder > 0 && nowOrder < clearOrder)
        {
            // 破壊したのが次対象ならOK
            if (et == nextOrder)
            {
                nowOrder++;
                OrderChange();
                nowNum++;
            }
            // 順番クリア達成以外の破壊時はペナルティ
            else if (et != BallEnemy.Type.Death)
            {
                restMiss--;
                headerMiss1.SetActive(false);
                headerMiss1.SetActive(true);

                missText.gameObject.SetActive(false);
                missText.gameObject.SetActive(true);
                GenerateMiss(1);
            }
        }
        else
        {
            // 通常はこちら
            if (et != BallEnemy.Type.Death)
            {
                nowNum++;
            }
        }

        // 死亡処理
        if (et == BallEnemy.Type.Death)
        {
            restMiss--;
            headerMiss1.SetActive(false);
            headerMiss1.SetActive(true);

            missText.gameObject.SetActive(false);
            missText.gameObject.SetActive(true);
            GenerateMiss(1);
        }

        #region ScoreMode

        if (ScoreMode)
        {
            // スコア表記
            scoreModeNum++;

            // Score mode points: 14 normally, 21 during fever, times 3 for Order4 and 2 for
            // Order5. For example, Order4 during fever scores 63.
            int addScore = 0;

            if (feverFlg)
            {
                addScore = 21;
            }
            else
            {
                addScore = 14;
            }

            if (et == BallEnemy.Type.Order4)
            {
                addScore *= 3;
            }
            else if (et == BallEnemy.Type.Order5)
            {
                addScore *= 2;
            }

            if (feverFlg)
            {
                scoreModeLastScoreFever += addScore;
            }
            else
            {
                scoreModeLastScoreNormal += addScore;
            }


            scoreModeScore += addScore;
            scoreModeScoreText.text = scoreModeScore.ToString();

            // フィーバーゲージ
            if (!feverFlg)
            {
                // Each non-fever hit fills the gauge by one sixth. The sixth hit starts a 9-second
                // fever after the 3-second start delay.
                sendFever++;

                feverPoint++;
                feverGauge.fillAmount = (float) feverPoint / 6;

                if (feverPoint == 6)
                {
                    AudioManager.Play(Audio.BgmFever);

                    feverTimer = 9f;
                    feverFlg = true;
                    feverGenerateFlg = true;
                    feverGenerateFirstFlg = true;
                    feverPoint = 0;
                    feverEffect.SetActive(false);
                    feverEffect.SetActive(true);
                    feverStartTimer = 3f;

                    // 存在する敵を削除する
                    for (int i = 0, iz = ballEnemyList.Count; i < iz; i++)
                    {
                        if (ballEnemyList[i] == null) continue;

                        Destroy(ballEnemyList[i].gameObject);
                    }

                    // ギミックを非表示状態に、しかし、ロックは別の位置で表示させたい
                    for (int i = 0, iz = gimmickSubList.Count; i < iz; i++)
                    {
                        if (gimmickSubList[i] == null) continue;

                        if (gimmickSubList[i].categoryType == Gimmick.CategoryType.Rock) continue;

                        gimmickSubList[i].gameObject.SetActive(false);
                    }
                }
            }
        }

        #endregion

        // Refreshes the miss display after any penalty applied above.
        MissCheck();
    }

    // ワープ
    // 次の番号のワープ床へ送る
    // 一番端に来た場合はリストの０番目の座標に送る
    public void FloorWarp(GameObject go, int num)
    {
        // Warps are ignored during a drag or after the end. The target keeps its own height.
        if (endFlg || tapFlg) return;

        if (floorWarpList == null || floorWarpList.Count == 0) return;

        // Moves the object to the next warp floor in map order, wrapping round. For example, with
        // 3 warps, number 2 goes to warp 0.
        int index = num + 1;

        if (index == floorWarpList.Count)
        {
            index = 0;
        }

        go.transform.position = new Vector3(floorWarpList[index].transform.position.x, go.transform.position.y,
            floorWarpList[index].transform.position.z);
    }

    // カメラアニメ
    public void AnimeCamera()
    {
        // Switching the object off and on again restarts the camera animation.
        mainCameraAnimator.enabled = true;
        mainCameraAnimator.gameObject.SetActive(false);
        mainCameraAnimator.gameObject.SetActive(true);
    }

    // 死亡処理
    public void FallEnemy(GameObject go)
    {
        // A falling enemy is moved under the floor revive parent, and ReviveEnemy moves it under
        // the enemy revive parent.
        go.transform.parent = floorReviveParent.transform;
    }

    // ブロック復帰
    public void ReviveEnemy(GameObject go)
    {
        go.transform.parent = enemyReviveParent.transform;
    }

    #endregion

    // 距離カリング
    private bool BallDistance()
    {
        // 敵と射撃オブジェクトに近づくと配置できないように
        for (int i = 0, iz = ballEnemyList.Count; i < iz; i++)
        {
            // The ball counts as too close within 0.54 units of any enemy or 0.6 units of any
            // gimmick.
            if (ballEnemyList[i] == null) continue;

            if (Vector3.Distance(ball.transform.position, ballEnemyList[i].transform.position) < 0.54f)
            {
                return true;
            }
        }

        for (int i = 0, iz = gimmickSubList.Count; i < iz; i++)
        {
            if (gimmickSubList[i] == null) continue;

            if (Vector3.Distance(ball.transform.position, gimmickSubList[i].transform.position) < 0.6f)
            {
                return true;
            }
        }

        return false;
    }

    // 敵が止まったかどうか
    private bool EnemyStop()
    {
        // Not settled if any non-death enemy moves faster than 1 on any axis, or if any enemy,
        // death type included, is being deleted.
        for (int i = 0, iz = ballEnemyList.Count; i < iz; i++)
        {
            if (ballEnemyList[i] == null) continue;

            // 死亡用以外の敵
            if (ballEnemyList[i].enemyType != BallEnemy.Type.Death)
            {
                // スピードが0じゃなかったら状態が止まってない
                if (Mathf.Abs(ballEnemyList[i].rigidBody.velocity.x) > 1 ||
                    Mathf.Abs(ballEnemyList[i].rigidBody.velocity.y) > 1 ||
                    Mathf.Abs(ballEnemyList[i].rigidBody.velocity.z) > 1)
                {
                    return false;
                }
            }

            // 削除中の敵がいる間は止まっていない
            if (ballEnemyList[i].deleteFlg)
            {
                return false;
            }
        }

        return true;
    }

    // ステージと星数の獲得ステータスに沿ったコインを渡す
    private void StageCoinGift()
    {
        // Pays coins for each newly earned star tier above the stars read from
        // StageSelectManager.StarLoad. For example, from 1 star to 3 stars pays tier 2 and tier 3.
        int result = 0;
        LastCoin = ItemManager.Coin;

        if (StageSelectManager.StarLoad(StageNumber) == 0)
        {
            ItemManager.Coin += TitleManager.CoinMedalRate1;
            result += TitleManager.CoinMedalRate1;

            if (restMoves >= starScore1)
            {
                ItemManager.Coin += TitleManager.CoinMedalRate2;
                result += TitleManager.CoinMedalRate2;
            }

            if (restMoves >= starScore2)
            {
                ItemManager.Coin += TitleManager.CoinMedalRate3;
                result += TitleManager.CoinMedalRate3;
            }
        }

        if (StageSelectManager.StarLoad(StageNumber) == 1)
        {
            if (restMoves >= starScore1)
            {
                ItemManager.Coin += TitleManager.CoinMedalRate2;
                result += TitleManager.CoinMedalRate2;
            }

            if (restMoves >= starScore2)
            {
                ItemManager.Coin += TitleManager.CoinMedalRate3;
                result += TitleManager.CoinMedalRate3;
            }
        }

        if (StageSelectManager.StarLoad(StageNumber) == 2)
        {
            if (restMoves >= starScore2)
            {
                ItemManager.Coin += TitleManager.CoinMedalRate3;
                result += TitleManager.CoinMedalRate3;
            }
        }

        // Stores the total award for the result animation and its popup text.
        getCoin = result;
        resultPlusCoinEffectText.text = "+" + getCoin;
    }

    private void ScoreModeEnemyGenerate(Vector2 vec, int type)
    {
        enemyNumber++;

        // Random offset of up to ±10 on both axes, with a depth of -50 for score mode enemies.
        float moveX = UnityEngine.Random.Range(-10, 10f);
        float moveY = UnityEngine.Random.Range(-10, 10f);

        // Roll 0 to 99: below 3 makes a gold drop (type 4, 3%), and 3 to 9 makes a silver drop
        // (type 5, 7%).
        int flag = UnityEngine.Random.Range(0, 100);

        if (flag < 3)
        {
            type = 4;
            sendGold++;
        }
        else if (flag < 10)
        {
            type = 5;
            sendSilver++;
        }

        // 登場時に行う特殊メダル設定
        if (BallChangeManager.SelectBall == 5 || BallChangeManager.SelectBall == 6 || BallChangeManager.SelectBall == 9)
        {
            // 金銀のドロップを含んでいない個体
            if (type != 4 && type != 5)
            {
                int f2 = UnityEngine.Random.Range(0, 100);

                if (BallChangeManager.SelectBall == 5)
                {
                    if (f2 < 2)
                    {
                        type = 5;
                        sendSilver++;
                    }
                }

                if (BallChangeManager.SelectBall == 6)
                {
                    if (f2 < 3)
                    {
                        type = 5;
                        sendSilver++;
                    }
                }

                if (BallChangeManager.SelectBall == 9)
                {
                    if (f2 > 5 && f2 < 8)
                    {
                        type = 5;
                        sendSilver++;
                    }
                }
            }
        }

        // A silver boost turns 16% of the remaining plain enemies silver. Because this check runs
        // first, the gold boost only applies to enemies still plain after it.
        if (type != 4 && type != 5 && silverIncrease)
        {
            int f2 = UnityEngine.Random.Range(0, 100);

            if (f2 < 16)
            {
                type = 5;
                sendSilver++;
            }
        }

        if (type != 4 && type != 5 && goldIncrease)
        {
            int f2 = UnityEngine.Random.Range(0, 100);

            if (f2 < 16)
            {
                type = 4;
                sendGold++;
            }
        }

        BallEnemy info = Instantiate(ballEnemy);
        info.transform.SetParent(ballEnemy.transform.parent);
        info.transform.localScale = ballEnemy.transform.localScale;
        info.transform.localEulerAngles = ballEnemy.transform.localEulerAngles;
        info.transform.localPosition = new Vector3(vec.x + moveX, vec.y + moveY, -50);
        info.Initialize(enemyNumber, type, true);
        info.gameObject.SetActive(true);
        ballEnemyList.Add(info);
    }

    private void ResultSet(int miss)
    {
        // On the final stage the next button is hidden before the results are sent.
        if (StageNumber == StageBilliard.StageMax)
        {
            nextButton.SetActive(false);
        }

        SendServer(miss);
    }

    private void SendServer(int miss)
    {
        int moveOver = 0;
        int missOver = 0;

        // The flags record which limits ran out. A limit of 0 never sets its flag.
        if (deathMoves > 0 && restMoves <= 0)
        {
            moveOver = 1;
        }

        if (deathMiss > 0 && restMiss <= 0)
        {
            missOver = 1;
        }

        // LastCoin holds the total before any award, so the result display counts up from it.
        LastCoin = ItemManager.Coin;

        int i1 = 0;
        int i2 = 0;
        int i3 = 0;

        // Stars and coins are awarded only for a clear (miss 0). The highest tier reached is
        // recorded, and coins and the new star value are saved only when it beats the stored
        // value.
        if (miss != 1)
        {
            if (restMoves >= starScore2)
            {
                i3 = 1;

                //星の値が２以下だったらコインを配り、星の値を３にする
                if (StarLoad(StageNumber) <= 2)
                {
                    StageCoinGift();
                    StarRecord(StageNumber, 3);
                }
            }
            else if (restMoves >= starScore1)
            {
                i2 = 1;

                //星の値が１以下だったらコインを配り、星の値を２にする
                if (StarLoad(StageNumber) <= 1)
                {
                    StageCoinGift();
                    StarRecord(StageNumber, 2);
                }
            }
            else
            {
                i1 = 1;

                //星の値が０だったらコインを配り、星の値を１にする
                if (StarLoad(StageNumber) == 0)
                {
                    StageCoinGift();
                    StarRecord(StageNumber, 1);
                }
            }
        }

        PlayerPrefs.Save();

        resultGetCoinText.text = "+ " + getCoin.ToString();
        resultLastCoinText.text = LastCoin.ToString();

        // Sums the stored stars of stages 1 to StageMax and reports the total to the Google Play
        // leaderboard.
        int count = 0;

        for (int i = 0, IZ = StageBilliard.StageMax; i < IZ; i++)
        {
            count += StarLoad(i + 1);
        }

        GooglePlayGamesManager.GooglePlayScoreSet(count,
            "YOUR_LEADERBOARD_ID");

        // 共通ヒストリー
        Service.InsertCommonHistory((int)InsertCommonHistory.GameKind.StageMode, Utility.GenerateId, null, null, StageNumber,
            1, // 成功
            restMoves, // 残り手数
            miss, // ミスしたか
            i3, // 成功★３
            i2, // 成功★２
            i1, // 成功★１
            (int)playTime, // クリアタイム
            continueCount, // コンティニュー回数
            restMoves,
            deathMoves,
            restMiss,
            deathMiss,
            moveOver,
            missOver,
            nowNum,
            clearNum,
            nowOrder,
            clearOrder,
            null, null, null, null, null, null, null, null, null, null, null,
            null,
            null,
            null);

        // The result buttons appear through DialogActive once the interstitial finishes.
        MainManager.ShowInterstitial(DialogActive);
    }

    // ビデオ再生で続行したか
    private void SendMovieContinue()
    {
    }

    private void UseBallDataSend()
    {
        int[] ballCount = new int[12];
        // One-hot record of the chosen character across 12 slots. SelectBall must be 1 to 12 here.
        ballCount[BallChangeManager.SelectBall - 1] = 1;

        Service.InsertCommonHistory((int)InsertCommonHistory.GameKind.CarSelect, Utility.GenerateId, null, null, ballCount[0],
            ballCount[1], ballCount[2], ballCount[3],
            ballCount[4], //5
            ballCount[5],ballCount[6],ballCount[7],ballCount[8],ballCount[9],ballCount[10],ballCount[11],
            null, null, null, null, null, null, null, null, null,
            null, null, null, null, null, null, null, null, null,
            null,
            null,
            null);
    }

    #region Button Methods

    public void NextButton()
    {
        // SceneChange makes every transition button fire once. The static flag is cleared in
        // Initialize of the next scene.
        if (SceneChange == false)
        {
            Debug.Log("Change");

            // シーン遷移フラグを降ろす
            SceneChange = true;
            Time.timeScale = 1;

            // Unless Clear just unlocked a stage, the next stage number is advanced here before
            // the stage scene loads.
            if (!StageSelectManager.ReleaseFlg)
            {
                StageSelectManager.NextFlg = true;

                StageNumber++;
                StageSelectManager.NextStageNumber = StageNumber;
            }

            ScreenFadeManager.Instance.FadeOut(0.3f, Color.black, () =>
            {
                Debug.Log("フェードアウト完了");
                SceneManager.LoadScene("Stage");
            });
        }
    }

    public void RetryButton()
    {
        if (!SceneChange)
        {
            // With no lives left, the no-life dialog opens and remembers the retry, so LifePlus or
            // YesButton can resume it through Update.
            if (LifeManager.Life == 0)
            {
                noLifeDialog.SetActive(true);
                retryFlg = true;
                nextFlg = false;
                return;
            }
            else
            {
                LifeManager.UseLife();
            }

            Debug.Log("Change");

            // シーン遷移フラグを降ろす
            SceneChange = true;
            Time.timeScale = 1;

            ScreenFadeManager.Instance.FadeOut(0.3f, Color.black, () =>
            {
                Debug.Log("フェードアウト完了");
                SceneManager.LoadScene("Game");
            });
        }
    }

    public void TitleButton()
    {
        if (SceneChange == false)
        {
            Debug.Log("Change");

            // シーン遷移フラグを降ろす
            SceneChange = true;
            Time.timeScale = 1;

            ScreenFadeManager.Instance.FadeOut(0.3f, Color.black, () =>
            {
                Debug.Log("フェードアウト完了");
                SceneManager.LoadScene("Title");
            });
        }
    }

    public void StageButton()
    {
        if (!SceneChange)
        {
            Debug.Log("Change");

            // シーン遷移フラグを降ろす
            SceneChange = true;
            Time.timeScale = 1;

            ScreenFadeManager.Instance.FadeOut(0.3f, Color.black, () =>
            {
                SceneManager.LoadScene("Stage");
            });
        }
    }

    public void PauseButton()
    {
        // Pausing is refused after the end or during a scene change. Resuming restores scale 2 in
        // score mode and 1 in stage mode.
        if (endFlg || SceneChange) return;

        // ポーズ画面を表示して、止める
        if (!PauseFlg)
        {
            Time.timeScale = 0;
            PauseFlg = true;

            pauseDialog.SetActive(true);
        }
        // ポーズ画面を非表示にし、戻す
        else
        {
            if (ScoreMode)
            {
                Time.timeScale = 2;
            }
            else
            {
                Time.timeScale = 1;
            }

            PauseFlg = false;
            pauseDialog.SetActive(false);
        }
    }

    public void RetryConfirmButton()
    {
        if (!SceneChange)
        {
            // Stage mode confirms the life cost, while score mode opens the item purchase dialog
            // instead.
            lifeConfirmText.text = "ライフを１消費するよ";
            lifeConfirmText.fontSize = 28;

            nextConfirmFlg = false;
            retryConfirmFlg = true;
            stageConfirmFlg = false;

            // スコアモードはアイテム購入画面に差し替える
            // あくまで、もう一度挑戦する際に以下のアイテムを購入するための猶予を与えるため
            if (ScoreMode)
            {
                itemStartDialog.SetActive(true);
            }
            else
            {
                lifeConfirmDialog.SetActive(true);
            }
        }
    }

    public void NextConfirmButton()
    {
        if (!SceneChange)
        {
            // タッチしたら即時消費
            NextButton();
            return;
        }
    }

    public void StageConfirmButton()
    {
        if (!SceneChange)
        {
            lifeConfirmText.text = "ライフが消費されていますが\nマップに戻りますか？";
            lifeConfirmText.fontSize = 22;

            nextConfirmFlg = false;
            retryConfirmFlg = false;
            stageConfirmFlg = true;

            lifeConfirmDialog.SetActive(true);
        }
    }

    public void FinalTransitionButton()
    {
        if (!SceneChange)
        {
            // The confirmation flags choose next, retry or stage select. The stage map is the
            // default.
            if (nextConfirmFlg)
            {
                NextButton();
            }
            else if (retryConfirmFlg)
            {
                RetryButton();
            }
            else
            {
                StageButton();
            }
        }
    }

    public void ItemButton(int num)
    {
        // Items cost 150, 300 and 300 coins. When short of coins, the shop opens and nothing is
        // spent. Case 99 is the free tutorial use of the free-move item.
        switch (num)
        {
            case 1:
                if (ItemManager.Coin < 150)
                {
                    shopDialog.SetActive(true);
                    return;
                }
                else
                {
                    item1Flg = true;
                    itemGuard1.SetActive(true);
                    itemDialog1.SetActive(false);
                    ItemManager.Coin -= 150;

                    itemSelect.SetActive(!itemSelect.activeSelf);
                    itemFilter.SetActive(!itemFilter.activeSelf);

                    //アイテム1開始演出
                    item1BlockBreakEffect.SetActive(true);
                }

                break;
            case 2:
                if (ItemManager.Coin < 300)
                {
                    shopDialog.SetActive(true);
                    return;
                }
                else
                {
                    Item2();
                    item2Flg = true;
                    itemDialog2.SetActive(false);
                    ItemManager.Coin -= 300;

                    itemSelect.SetActive(!itemSelect.activeSelf);
                    itemFilter.SetActive(!itemFilter.activeSelf);
                }

                break;
            case 3:
                if (ItemManager.Coin < 300)
                {
                    shopDialog.SetActive(true);
                    return;
                }
                else
                {
                    Item3();
                    item3Flg = true;
                    itemDialog3.SetActive(false);
                    ItemManager.Coin -= 300;

                    itemSelect.SetActive(!itemSelect.activeSelf);
                    itemFilter.SetActive(!itemFilter.activeSelf);
                }

                break;
            // 以下はチュートリアル実装用
            case 99:
                Item3();
                item3Flg = true;
                superGuard1.SetActive(false);
                tutorial4ItemDialog.SetActive(false);
                tutorial4ItemIcon.SetActive(false);
                itemSelect.SetActive(false);
                itemFilter.SetActive(false);
                break;
        }
    }

    // アイテム選択ボタン
    public void ItemSelectButton()
    {
        itemSelect.SetActive(!itemSelect.activeSelf);
        itemFilter.SetActive(!itemFilter.activeSelf);

        // At tutorial stage 4, step 2, opening the item picker locks the other items and shows the
        // tutorial icon before moving the tutorial on.
        if (tutorialMode && tutorialCount == 2 && StageNumber == 4)
        {
            superGuard1.SetActive(true);
            itemGuard1.SetActive(true);
            itemGuard2.SetActive(true);
            tutorial4ItemIcon.SetActive(true);
            TutorialNext();
        }
    }

    public void TutorialMove()
    {
        itemGuard1.SetActive(false);
        itemGuard2.SetActive(false);

        TutorialNext();
    }

    public void MotionSelect(int m)
    {
        // Shows motion m and hides every other one. m must be a valid index into the current
        // character's list.
        ballMotionList[m].SetActive(true);

        // 選択したモーション以外を非表示にする
        for (int i = 0, iz = ballMotionList.Count; i < iz; i++)
        {
            if (ballMotionList[i] == null) continue;
            if (m == i) continue;

            ballMotionList[i].SetActive(false);
        }
    }

    #endregion

    /// <summary>
    /// Shows the number with digit sprites, with the first digit in the leftmost slot. For example,
    /// 12 uses the first two slots and moves the group 15 units right.
    /// </summary>
    private void PointImageSet(int p)
    {
        numberParent.gameObject.SetActive(false);
        numberParent.gameObject.SetActive(true);

        string s = p.ToString();

        if (s.Length == 3)
        {
            plusScore100.gameObject.SetActive(true);
            plusScore10.gameObject.SetActive(true);
            plusScore1.gameObject.SetActive(true);
            plusScore100.sprite = plusSpriteList[int.Parse(s.Substring(0, 1))];
            plusScore10.sprite = plusSpriteList[int.Parse(s.Substring(1, 1))];
            plusScore1.sprite = plusSpriteList[int.Parse(s.Substring(2, 1))];
        }
        else if (s.Length == 2)
        {
            plusScore100.gameObject.SetActive(true);
            plusScore10.gameObject.SetActive(true);
            plusScore1.gameObject.SetActive(false);
            plusScore100.sprite = plusSpriteList[int.Parse(s.Substring(0, 1))];
            plusScore10.sprite = plusSpriteList[int.Parse(s.Substring(1, 1))];
            numberParent.transform.localPosition = new Vector3(15, 0, 0);
        }
        else
        {
            plusScore100.gameObject.SetActive(true);
            plusScore10.gameObject.SetActive(false);
            plusScore1.gameObject.SetActive(false);
            plusScore100.sprite = plusSpriteList[int.Parse(s.Substring(0, 1))];
            numberParent.transform.localPosition = new Vector3(25, 0, 0);
        }
    }

    // Life系インタフェース
    #region LifeInterface

    public void LifeRecoverButton()
    {
        noLifeDialog.SetActive(false);

        // Uses the AppLovin rewarded ad when one is ready, with rewards returning through
        // onAppLovinEventReceived. Otherwise it falls back to Unity Ads with LifePlus as the
        // callback.
        if (AppLovin.IsIncentInterstitialReady())
        {
            AppLovin.ShowRewardedInterstitial();
            AppLovin.SetUnityAdListener("# BilliardManager");
        }
        else
        {
            Cross.UnityAdsManager.Show(LifePlus);
        }
    }

    public void LifePlus(ShowResult s)
    {
        // Only a fully watched ad grants a life, up to a cap of 5. lifeFlg then makes Update
        // resume the retry or next after 1 second.
        if (s != ShowResult.Finished) return;

        if (LifeManager.Life < 5)
        {
            LifeManager.Life++;
        }

        lifeFlg = true;
        lifeEffect.SetActive(true);
    }

    public void onAppLovinEventReceived(string ev)
    {
        // An approved reward goes to the continue when its dialog is open, and to a life
        // otherwise. A hidden-ad event preloads the next rewarded ad.
        if (ev.Contains("REWARDAPPROVEDINFO"))
        {
            if (continueFlg) ContinueSelect(ShowResult.Finished);
            else LifePlus(ShowResult.Finished);
        }
        else if (ev.Contains("HIDDENREWARDED"))
        {
            AppLovin.LoadRewardedInterstitial();
        }
    }

    public void YesButton()
    {
        // 200 coins refill lives to 5 and resume the pending action through lifeFlg.
        if (ItemManager.Coin < 200)
        {
            shopDialog.SetActive(true);
        }
        else
        {
            ItemManager.Coin -= 200;
            LifeManager.Life = 5;
            lifeFlg = true;
            lifeEffect.SetActive(true);
            noLifeDialog.SetActive(false);
        }
    }

    #endregion

    #region Continue

    private void Continue()
    {
        continueFlg = true;

        // Counting the continue makes the next game over final.
        continueCount++;

        if (deathMoves > 0 && restMoves <= 0)
        {
            continueIncentiveSubText.text = "MOVES";
            continueIncentiveText.text = "+3";
        }

        // When both limits have run out, the miss offer written second is the one shown.
        if (deathMiss > 0 && restMiss <= 0)
        {
            continueIncentiveSubText.text = "MISS";
            continueIncentiveText.text = "+1";
        }

        continueDialog.SetActive(true);
    }

    public void ContinueYesButton()
    {
        if (AppLovin.IsIncentInterstitialReady())
        {
            AppLovin.ShowRewardedInterstitial();
            AppLovin.SetUnityAdListener("# BilliardManager");
        }
        else
        {
            Cross.UnityAdsManager.Show(ContinueSelect);
        }
    }


    private void ContinueSelect(ShowResult s)
    {
        continueDialog.SetActive(false);
        continueFlg = false;

        ball.gameObject.SetActive(true);

        ball.rigidBody.velocity = Vector3.zero;
        ball.rigidBody.angularVelocity = Vector3.zero;

        // Continuing grants 3 moves or 1 miss for whichever limit has run out.
        if (deathMoves > 0 && restMoves <= 0)
        {
            restMoves = 3;
            movesText.text = restMoves.ToString();
        }

        if (deathMiss > 0 && restMiss <= 0)
        {
            restMiss = 1;
            missText.text = restMiss.ToString();
        }
    }

    public void ContinueNoButton()
    {
        continueDialog.SetActive(false);
        continueFlg = false;

        // continueFlg is cleared first, because GameOver returns early while it is set. With
        // continueCount already 1, this goes straight to the final game over.
        ball.gameObject.SetActive(true);

        GameOver();
    }

    #endregion

    private void TutorialSet()
    {
        // Only stages 1, 2, 4, 6 and 7 have tutorial steps. Other stages keep tutorialList null.
        switch (StageNumber)
        {
            case 1:
                tutorialList = tutorialStage1List;
                break;
            case 2:
                tutorialList = tutorialStage2List;
                break;
            case 4:
                tutorialList = tutorialStage4List;
                break;
            case 6:
                tutorialList = tutorialStage6List;
                break;
            case 7:
                tutorialList = tutorialStage7List;
                break;
        }
    }

    private void TutorialNext()
    {
        // Each call hides the previous step and shows the next. For example, with 3 steps, the
        // fourth call records the tutorial as done and hides them all.
        if (!TutorialCheck()) return;

        tutorialMode = true;

        // 終わると何もないならオフに戻す
        if (tutorialList != null && tutorialList.Count != 0)
        {
            if (tutorialCount >= tutorialList.Count)
            {
                StageSelectManager.TutorialRecord(StageNumber, 1);
                TutorialOff();
                tutorialMode = false;
            }
        }

        if (tutorialList == null || tutorialList.Count == 0 || tutorialCount >= tutorialList.Count) return;

        if (tutorialCount != 0)
        {
            tutorialList[tutorialCount - 1].SetActive(false);
        }

        if (tutorialCount < tutorialList.Count)
        {
            tutorialList[tutorialCount].SetActive(true);
        }
        else
        {
            StageSelectManager.TutorialRecord(StageNumber, 1);
        }

        tutorialCount++;
    }

    private void TutorialOff()
    {
        // Hides every step, skipping null entries.
        if (tutorialList == null || tutorialList.Count == 0) return;

        for (int i = 0, iz = tutorialList.Count; i < iz; i++)
        {
            if (tutorialList[i] == null) continue;

            tutorialList[i].SetActive(false);
        }
    }

    private bool TutorialCheck()
    {
        bool flag = false;

        // A tutorial runs only on its five stages, before the stage has any stars and before the
        // tutorial has been recorded as done.
        if ((StageSelectManager.StarLoad(StageNumber) == 0) && (StageSelectManager.TutorialLoad(StageNumber) == 0))
        {
            if ((StageNumber == 1) || (StageNumber == 2) || (StageNumber == 4) || (StageNumber == 6) || (StageNumber == 7))
            {
                flag = true;
            }
        }

        return flag;
    }

    public void RateIncentive()
    {
        // Only replays the "+300" popup text. No coins are changed here.
        resultPlusCoinEffectText.text = "+300";

        resultPlusCoinEffectText.gameObject.SetActive(false);
        resultPlusCoinEffectText.gameObject.SetActive(true);
    }

    // Unity自身の広告(継続に使用してるため消すに消せない)
    public void UnityAdsYesButton()
    {
        if (SceneChange) return;

        // The AppLovin path reports back by event. The Unity Ads fallback grants a life through
        // LifePlus.
        if (AppLovin.IsIncentInterstitialReady())
        {
            AppLovin.ShowRewardedInterstitial();
            AppLovin.SetUnityAdListener("UnityAdsNextButton");
        }
        else
        {
            Cross.UnityAdsManager.Show(LifePlus);
        }

        SendMovieContinue();
    }
}
