/*
 * Builds and runs one stage of a circle-shooting game. GameStart reads every StageCircle record
 * for the current StageNumber and clones the circle prefab for each one. GenerateCircle places
 * colored targets around each circle and calls NestGenerate for nest targets, which builds an
 * inner circle the same way. Update moves the launched player ball upward, counts a miss once the
 * ball passes a height limit, and opens the continue or game-over path. DestroyTarget handles a
 * color-matched target, lowers restTarget and calls Clear at zero. Clear and GameOver both end in
 * Finish, which reports totals and saves the play count.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CircleManager : MonoBehaviour
{
    #region メンバ変数
    /// <summary>
    /// 1.定数
    /// </summary>
    /// 
        /// <summary>
    /// ステージ最大数
    /// </summary>
    public const int StageMax = 45;

    /// <summary>
    /// 分割用文字
    /// </summary>
    public const char SplitChar = ';';

    /// <summary>
    /// プレイ回数保存データ名
    /// </summary>
    public const string TotalPlayCountSave = "TotalPlayCountSave";

    /// <summary>
    /// リーダーボードID
    /// </summary>
    private const string LeaderboardId = "YOUR_LEADERBOARD_ID";

    /// <summary>
    /// 2.ゲーム調整用変数
    /// </summary>
    /// 
    /// <summary>
    /// 回転スピード
    /// </summary>
    public static float RotateSpeed = 1.0f;

    /// <summary>
    /// 発射速度
    /// </summary>
    public static float BallSpeed = 5.0f;

    /// <summary>
    /// ステージ番号
    /// </summary>
    public static int StageNumber = 5;

    /// <summary>
    /// プレイ回数プロパティ
    /// </summary>
    public static int TotalPlayCount
    {
        // Each read goes straight to PlayerPrefs, so the value persists across sessions; an unset
        // key reads as 0.
        get
        {
            return PlayerPrefs.GetInt(TotalPlayCountSave);
        }
        set
        {
            // Writing only updates PlayerPrefs in memory; Finish calls PlayerPrefs.Save right
            // after incrementing so the new count reaches storage.
            PlayerPrefs.SetInt(TotalPlayCountSave, value);
        }
    }

    /// <summary>
    /// 3.インスペクタ変数
    /// </summary>
    /// 
    /// <summary>
    /// 円プレファブ
    /// </summary>
    [SerializeField]
    private Circle circle;

    /// <summary>
    /// プレイヤープレファブ
    /// </summary>
    [SerializeField]
    private PlayerBall player;

    /// <summary>
    /// 色コードセットリスト
    /// </summary>
    [SerializeField]
    private ImageColorListSet imageColorListSet;

    /// <summary>
    /// 4.共通参照を入れる変数
    /// </summary>
    /// 
    /// <summary>
    /// ターゲットダミー定義用のオブジェクト
    /// </summary>
    [SerializeField]
    private GameObject targetDummy;

    /// <summary>
    /// ターゲットダミー検索用の親オブジェクト
    /// </summary>
    [SerializeField]
    private GameObject targetDummyParent;

    /// <summary>
    /// ターゲットダミー配置用の親オブジェクト
    /// </summary>
    [SerializeField]
    private GameObject dummyNewParent;

    /// <summary>
    /// ターゲットプレファブ
    /// </summary>
    [SerializeField]
    private Target target;


    /// <summary>
    /// ターゲット配置用の親オブジェクト
    /// </summary>
    [SerializeField]
    private GameObject targetParent;

    /// <summary>
    /// 円ベースオブジェクト
    /// </summary>
    [SerializeField]
    private GameObject circleBaseObject;

    /// <summary>
    /// 円チャイルドオブジェクト
    /// </summary>
    [SerializeField]
    private GameObject circleChildObject;

    /// <summary>
    /// 残弾数用テキスト
    /// </summary>
    [SerializeField]
    private Text movesText;

    /// <summary>
    /// ステージ番号表示用テキスト
    /// </summary>
    [SerializeField]
    private Text stageNumberText;

    /// <summary>
    /// 消去エフェクト用画像
    /// </summary>
    [SerializeField]
    private Image deleteEffect;

    /// <summary>
    /// テキストアニメーション用アニメーター
    /// </summary>
    [SerializeField]
    private Animator movesTextAnim;

    /// <summary>
    /// クリア用テキスト
    /// </summary>
    [SerializeField]
    private Text clearText;

    /// <summary>
    /// Shown by Start only when StageNumber is 1.
    /// </summary>
    [SerializeField]
    private Text tutorialText1;

    /// <summary>
    /// Shown by Start only when StageNumber is 2.
    /// </summary>
    [SerializeField]
    private Text tutorialText2;

    /// <summary>
    /// コンティニューUIセット
    /// </summary>
    [SerializeField]
    private GameObject continueParent;

    /// <summary>
    /// Opened by Escape once at least one ball has been fired, and hidden every frame while the
    /// clear effect plays.
    /// </summary>
    [SerializeField]
    private GameObject stageBackDialog;

    /// <summary>
    /// ターゲットリスト
    /// </summary>
    [SerializeField]
    private List<Target> targetList = new List<Target>();

    /// <summary>
    /// 消去エフェクト用のスプライトリスト
    /// </summary>
    [SerializeField]
    private List<Sprite> spriteList = new List<Sprite>();

    /// <summary>
    /// Indexed by a target's color value minus one for hit effects; FinishEffect picks from the
    /// first five entries.
    /// </summary>
    [SerializeField]
    private List<Sprite> deleteSpriteList = new List<Sprite>();

    /// <summary>
    /// 5.自身で定義する変数
    /// </summary>
    /// 
    /// <summary>
    /// 円半径の最大
    /// </summary>
    private float MaxSize = 23.0f;

    /// <summary>
    /// プレイヤー位置初期化用
    /// </summary>
    private float PlayerFirstPosition = -220.0f;

    /// <summary>
    /// 円半径減少時のタイミング調整用
    /// </summary>
    private float timeCorrect = 50.0f;

    /// <summary>
    /// 消去エフェクトのカウントダウン用
    /// </summary>
    private float finishEffectTimer = 0.5f;

    /// <summary>
    /// 残りターゲット数（0以下でクリア）
    /// </summary>
    private int restTarget;

    /// <summary>
    /// Set by BallStart and cleared by every ball reset; Update only moves the ball while it is
    /// true.
    /// </summary>
    private bool moveFlg; // 玉発射中判定

    /// <summary>
    /// Set once by Clear or GameOver; it blocks repeat calls to both, stops BallStart, and lets
    /// Update play the clear effect.
    /// </summary>
    private bool endFlg; // マネージャー全体の 停止 & 開放 フラグ

    /// <summary>
    /// Starts from StageCircle.Moves, drops by one per miss in Update, is clamped at zero, and
    /// rises by one on a continue.
    /// </summary>
    private int moves; // 残弾数
    /// <summary>
    /// Starting shot count; Clear compares moves against it for stars, and Finish reports it.
    /// </summary>
    private int maxMoves;

    /// <summary>
    /// The outer-circle lists are replaced with new lists for each StageCircle record before
    /// GenerateCircle reads them.
    /// </summary>
    private List<int> ballColors; // ボールの色データリスト
    private List<int> ballEffects; // ボールエフェクトデータリスト
    /// <summary>
    /// NestGenerate assigns fresh lists here before each nested GenerateCircle call.
    /// </summary>
    private List<int> ballColorsNest; // ネスト内ボールの色データリスト
    private List<int> ballEffectsNest; // ネスト内ボールエフェクトデータリスト

    /// <summary>
    /// Counts up from 0 as targets are added, so each target's number matches its index in
    /// targetList while the list starts empty; DestroyTarget relies on this when it nulls entries.
    /// </summary>
    private int targetNumer; // ターゲットリスト配置用のIDとして採番

    /// <summary>
    /// Once set, Escape is ignored and running out of moves no longer opens the continue path.
    /// </summary>
    private bool sceneChangeFlg; // シーン遷移フラグ

    /// <summary>
    /// Copied from ResultManager.Star after a clear; star1, star2 and star3 act as one-hot flags
    /// for the result, sent by Finish.
    /// </summary>
    private int star;
    /// <summary>
    /// Only ever set to false in this class.
    /// </summary>
    private bool tutorialFlg;
    private int star1;
    private int star2;
    private int star3;

    /// <summary>
    /// Seconds since the scene started, sent to history as a truncated int.
    /// </summary>
    private float playTime;
    /// <summary>
    /// Allows one continue prompt per stage; running out again after that goes straight to
    /// GameOver.
    /// </summary>
    private int continueCount;
    /// <summary>
    /// True while the continue prompt is pending, so the game-over check cannot fire twice;
    /// YesButton clears it.
    /// </summary>
    private bool contFlg;
    /// <summary>
    /// Counts launches: the first one spends a life, and zero lets Escape leave without a prompt.
    /// </summary>
    private int shotCount;


    #endregion

    /// <summary>
    /// 初期化
    /// </summary>
    void Start()
    {
        //////バッテリー
        QualitySettings.vSyncCount = 1;
        // Together with vSyncCount = 1 this caps the frame rate, which matters because Update
        // moves the ball a fixed amount per frame.
        Application.targetFrameRate = 60;

        // Must run before PlayerColorSet, because the player's color is drawn from targetList,
        // which GameStart fills.
        GameStart(); // バトル中 各種データセット メソッド

        // プレイヤーボールに色をセット
        PlayerColorSet();

        // 残弾数文字を更新
        moves = StageCircle.Moves;
        // Read after GameStart, so StageCircle still holds the state from the last StageSet call
        // made in its loop.
        maxMoves = moves;
        movesText.text = moves.ToString();

        // プレイヤーボールの初期位置をセット
        PlayerFirstPosition = player.transform.localPosition.y;

        // Cleared at start.
        tutorialFlg = false; // チュートリアル 弾切れ回避 無効化

        // Tutorial hints exist only for the first two stages.
        if (StageNumber == 1)
        {
            tutorialText1.gameObject.SetActive(true);
        }
        else if (StageNumber == 2)
        {
            tutorialText2.gameObject.SetActive(true);
        }

        // Starts the in-game music track through AudioManager.
        AudioManager.Play(Audio.BgmGame);
    }

    /// <summary>
    /// ゲーム全体をスタート
    /// </summary>
    private void GameStart()
    {
        // Counts one play for LoginTimer each time a stage is built.
        LoginTimer.OnePlayCount++;

        //ステージ番号から生成する数値を求める
        int start = 1; // Range[]内のデータ取得用のスターティングID
        // Record ids for a stage follow those of all earlier stages, with Range indexed from 1;
        // for example, Range[1]=3, Range[2]=4 and Range[3]=2 give StageNumber 3 start 1+3+4=8 and
        // end 8+2-1=9, so records 8 and 9 are loaded.
        int end = 0; // Range[]内のデータ取得用のエンディングID
        // Runs zero times for stage 1, which therefore starts at record 1.
        for (int i = 1; i < StageNumber; i++)
        {
            // 今回生成するステージ数値の開始番号を算出
            // 1ステージめだけは集計されない
            start += StageCircle.Range[i];
        }
        // 今回生成するステージの終了番号を算出
        end = start + StageCircle.Range[StageNumber] - 1;

        // 指定ステージ内のすべてのStageCircleデータを読み込む
        for (int i = start, endNum = end; i <= endNum; i++)
        {
            // ステージ番号をStageCircleにセット
            StageCircle.StageSet(i);

            // 表示オブジェクトの開始座標を求める
            string[] tmpCenter = StageCircle.Center.Split(SplitChar);

            // ボールの色をセット
            // ";"で分割し，配列に代入
            string[] tmpBallType = StageCircle.BallType.Split(SplitChar);
            // ball_ColorsのReset
            ballColors = new List<int>();
            // 分割されているのでtmpBallType.Lengthでループを回す
            for (int j = 0, leng = tmpBallType.Length; j < leng; j++)
            {
                if (tmpBallType[j] == null)
                {
                    continue;
                }
                // Each segment must parse as an int, and the number of segments sets how many
                // target slots the circle gets.
                ballColors.Add(int.Parse(tmpBallType[j]));
            }

            // ボールのエフェクトをセット
            string[] tmpBallEffect = StageCircle.BallEffect.Split(SplitChar);
            // Kept in step with ballColors by index: GenerateCircle reads an effect for every
            // color slot, so BallEffect needs at least as many segments as BallType.
            ballEffects = new List<int>();
            for (int k = 0, leng = tmpBallEffect.Length; k < leng; k++)
            {
                if (tmpBallType[k] == null)
                {
                    continue;
                }
                // Effect values above 10000 mark nest slots; GenerateCircle subtracts 10000 to get
                // the nest's stage id.
                ballEffects.Add(int.Parse(tmpBallEffect[k]));
            }

            // 円プレファブを複製し，ゲームスベースのファイルデータから円を作る
            Circle circleClone = Instantiate(circle);

            // 親オブジェクトをセット
            circleClone.transform.SetParent(circle.transform.parent, true);

            // サイズ設定
            circleClone.transform.localScale = new Vector3(circle.transform.localScale.x * StageCircle.Size, circle.transform.localScale.y * StageCircle.Size, circle.transform.localScale.z);

            // 表示オブジェクト位置を決定
            circleClone.transform.localPosition = new Vector3(circle.transform.localPosition.x + float.Parse(tmpCenter[0]), circle.transform.localPosition.y + float.Parse(tmpCenter[1]), circle.transform.position.z);

            // 表示オブジェクト角度を決定
            circleClone.transform.localEulerAngles = new Vector3(circle.transform.localEulerAngles.x + StageCircle.TiltX, circle.transform.localEulerAngles.y, circle.transform.localEulerAngles.z);

            // 回転初期化
            circleClone.Initialize(StageCircle.Speed, StageCircle.Direction, StageCircle.Pattern, false, 0.0f, 0);

            // 表示
            circleClone.gameObject.SetActive(true);

            // 円オブジェクト生成
            GenerateCircle(circleClone, false);

            // ステージセットオブジェクト
            GameObject circleParentObject = Instantiate(circleBaseObject);

            // 親オブジェクトをセット
            circleParentObject.transform.SetParent(circleClone.transform.parent, true);

            // サイズを初期化
            circleParentObject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

            // 表示オブジェクト位置を決定
            circleParentObject.transform.localPosition = new Vector3(circleClone.transform.localPosition.x, circleClone.transform.localPosition.y, circleClone.transform.localPosition.z);

            // 回転時に追従させるために設定
            circleClone.transform.SetParent(circleParentObject.transform, true);

            // 表示
            circleParentObject.gameObject.SetActive(true);
            // 傾き
            circleParentObject.transform.localEulerAngles = new Vector3(circleParentObject.transform.localEulerAngles.x, circleParentObject.transform.localEulerAngles.y, circleParentObject.transform.localEulerAngles.z + StageCircle.TiltZ);
        }

        // ステージ番号表示
        stageNumberText.text = "Stage " + StageNumber.ToString();

        // アドモブのインスタンス作成
        MainManager.LoadInterstitial();
    }

    /// <summary>
    /// 更新処理
    /// </summary>
    void Update()
    {
        //システムタイマー加算
        playTime += Time.deltaTime;

        //バックキー
        if (Input.GetKeyDown(KeyCode.Escape) && !sceneChangeFlg)
        {
            //1回目なら確認なしで終了
            if(shotCount == 0)
            {
                // Nothing has been fired yet, so the player leaves to stage select with no prompt.
                StageBackYesButton();
            }
            else
            {
                // After a shot, leaving needs confirmation through the dialog, whose Yes button is
                // StageBackYesButton.
                stageBackDialog.SetActive(true);
            }
        }

        // After the stage ends, only a clear plays the celebration; a game over is already fading
        // to the Result scene.
        if (endFlg)
        {
         if (ResultManager.Clear)
        {


                // ダイアログ表示Off
               stageBackDialog.SetActive(false);

                // The first burst comes 0.5 s after the clear, then one effect every 0.10 to 0.12
                // s until the scene changes.
                finishEffectTimer -= Time.deltaTime;
                if (finishEffectTimer < 0.0f)
                {
                    FinishEffect();
                    // Resetting to a short random interval keeps the bursts from falling into a
                    // fixed rhythm.
                    finishEffectTimer = Random.Range(0.1f, 0.12f);
                }
            }
        }

        // プレイヤーボール発射中のみ和移動
        // プレイヤーの現在位置 -> プレイヤーの速度 分 上に移動
        if (moveFlg)
        {
            // Movement is per frame, not per second: at the 60 fps target, BallSpeed 5 moves the
            // ball about 300 units a second.
            player.transform.localPosition = new Vector3(player.transform.localPosition.x, player.transform.localPosition.y + BallSpeed, player.transform.localPosition.z);
        }

        // プレイヤーが円プレファブのによほど近づいた時の処理
        if (player.transform.localPosition.y > 390.0f)
        {
            // 残弾数文字を減らす
            moves--;
            // Clearing and reassigning the controller restarts the moves-text animation on every
            // miss.
            movesText.GetComponent<Animator>().runtimeAnimatorController = null;
            movesText.GetComponent<Animator>().runtimeAnimatorController = movesTextAnim.runtimeAnimatorController;
            // 0 以下になったら、0 （マイナスにしない）
            if (moves < 0)
            {
                // Moves can go below zero in the frame after a run-out, so the value is held at
                // zero.
                moves = 0;
            }
            // 残弾数文字へ反映
            movesText.text = moves.ToString();

            // 弾切れでゲームオーバー
            if (moves == 0 && !sceneChangeFlg && !contFlg)
            {
                // On the next frame the ball is still above the limit; this flag skips the block
                // there, so the ball falls through to the reset below with moves held at 0.
                contFlg = true;

                // The first run-out offers a continue, and continueCount makes sure only one is
                // offered.
                if (continueCount == 0)
                {
                    continueCount++;
                    Continue();
                }
                else
                {
                    // A second run-out ends the game at once.
                    GameOver();
                }

                Debug.Log("GameOver");
                // Leaving here skips this frame's ball reset, so the ball is not reloaded under
                // the continue prompt.
                return;
            }

            // プレイヤーの位置を初期位置に戻す & 色Set & サイズ縮小         
            player.transform.localScale = new Vector3(0, 0, 1);
            // The ball shrinks to zero scale and growFlg is raised, leaving the regrowth to
            // PlayerBall.
            player.growFlg = true;
            // Putting y back to exactly PlayerFirstPosition is what lets BallStart accept the next
            // launch.
            player.transform.localPosition = new Vector3(player.transform.localPosition.x, PlayerFirstPosition, player.transform.localPosition.z);
            moveFlg = false;
            // Picks a new color from the targets still present.
            PlayerColorSet();
        }
    }

    /// <summary>
    /// 円オブジェクトを生成
    /// </summary>
    /// <param name="circleClone">circleからの複製体</param>
    /// <param name="nest">ネストがあるか</param>
    private void GenerateCircle(Circle circleClone, bool nest)
    {
        // ネスト内の場合と外の場合で参照するデータリストを切り替える
        List<int> tmpBallColors = new List<int>();
        // These defaults are replaced at once; the locals then point at the shared lists.
        List<int> tmpBallEffects = new List<int>();
        if (nest)
        {
            // The locals keep a reference to the current lists, and NestGenerate assigns new list
            // objects instead of clearing them, so a nest built inside this loop does not change
            // the lists this loop is reading.
            tmpBallColors = ballColorsNest;
            tmpBallEffects = ballEffectsNest;
        }
        else
        {
            tmpBallColors = ballColors;
            tmpBallEffects = ballEffects;
        }

        // 線用のオブジェクトを作る処理
        // 線用オブジェクトがどこに配置されるか / ラインはどの角度で配置されるか，わかっていないので（手動で調整するのが面倒）， 360° 回して調べる
        for (int i = 1; i <= 361; i++)
        {
            // Angles 1 to 361 give 361 outline points; the last angle equals the first modulo 360,
            // which closes the loop.
            circleClone.lineParent.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, i));

            // 回転して調べるので，無駄なtargetDummyを削除
            GameObject tmpDummy = Instantiate(circleClone.targetDummy);
            // Reparenting keeps the world position, and the world position is then copied from the
            // template, so the local position reflects the rotated frame.
            tmpDummy.transform.SetParent(circleClone.lineParent.transform, true);
            tmpDummy.transform.localScale = new Vector3(circleClone.targetDummy.transform.localScale.x, circleClone.targetDummy.transform.localScale.y, circleClone.targetDummy.transform.localScale.z);
            tmpDummy.transform.position = new Vector3(circleClone.targetDummy.transform.position.x, circleClone.targetDummy.transform.position.y, circleClone.targetDummy.transform.position.z);

            // Each point is the dummy's local position moved down 205 units in y, handed to the
            // circle's LineSet.
            circleClone.LineSet(new Vector3(tmpDummy.transform.localPosition.x, tmpDummy.transform.localPosition.y - 205.0f, tmpDummy.transform.localPosition.z));
            // The dummy is only needed to read one position, so it is removed right away.
            Destroy(tmpDummy);
        }

        // ターゲットダミーを角度ごとに配置
        // ターゲットの間隔を360 / (指定したターゲット の数)で算出
        float rotate = 0.0f; // 回転に使う変数
        // Spaces the slots evenly; with 4 colors, step is 90 and the targets sit at -90, -180,
        // -270 and -360 degrees. With no colors the loop never runs.
        float step = 360.0f / tmpBallColors.Count;
        // Counts slots that draw a line-worthy target: the five colors and bombs, but not None or
        // Nest.
        int Live = 0;
        for (int i = 0; i < tmpBallColors.Count; i++)
        {
            rotate -= step;

            // Turning the parent moves the template dummy to the slot angle; the copy under
            // dummyNewParent then keeps that spot.
            circleClone.targetDummyParent.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, rotate));
            GameObject tmpDummy = Instantiate(circleClone.targetDummy);

            // The copy is reparented with its world position kept and then placed at the
            // template's world position, so it stays at this angle even as the template keeps
            // moving.
            tmpDummy.transform.SetParent(circleClone.dummyNewParent.transform, true);
            tmpDummy.transform.localScale = new Vector3(circleClone.targetDummy.transform.localScale.x, circleClone.targetDummy.transform.localScale.y, circleClone.targetDummy.transform.localScale.z);
            tmpDummy.transform.position = new Vector3(circleClone.targetDummy.transform.position.x, circleClone.targetDummy.transform.position.y, circleClone.targetDummy.transform.position.z);

            // tmpTargetのプレファブを複製（targetは消さない）
            Target tmpTarget = Instantiate(target);
            // Targets live under targetParent, not under the circle; dummyObject links each one to
            // the dummy that marks its place on the circle.
            tmpTarget.transform.SetParent(targetParent.transform, true);
            tmpTarget.transform.localScale = new Vector3(target.transform.localScale.x, target.transform.localScale.y, target.transform.localScale.z);
            tmpTarget.transform.position = new Vector3(target.transform.position.x, target.transform.position.y, target.transform.position.z);
            // ターゲットへ指定したダミーを座標のままダミーを設定（円回転でダミーとともにターゲットを回すイメージ）
            tmpTarget.dummyObject = tmpDummy;
            // ターゲットリストへ格納するTargetを識別用のID(number)を採番．
            tmpTarget.number = targetNumer;
            // Numbering right before adding keeps number equal to the list index.
            targetNumer++;
            // ターゲットを表示
            tmpTarget.gameObject.SetActive(true);
            // ターゲットリストへターゲット代入
            targetList.Add(tmpTarget);
            //0:None, 1:Red, 2:Blue, 3:Yellow, 4:Green, 5:Purple, 6:Nest, 7:Bom
            tmpTarget.color = (Target.TargetType)tmpBallColors[i];

            Color tmpColor = new Color();
            switch (tmpTarget.color)
            {
                // Empty slots still get a list entry and a number but are hidden.
                case Target.TargetType.None:
                    tmpColor = Color.clear;
                    tmpTarget.gameObject.SetActive(false);
                    break;
                case Target.TargetType.Red:
                    Live++;
                    tmpColor = Color.red;
                    break;
                case Target.TargetType.Blue:
                    Live++;
                    tmpColor = Color.blue;
                    break;
                case Target.TargetType.Yellow:
                    Live++;
                    tmpColor = Color.yellow;
                    break;
                case Target.TargetType.Green:
                    Live++;
                    tmpColor = Color.green;
                    break;
                case Target.TargetType.Purple:
                    Live++;
                    tmpColor = Color.magenta;
                    break;
                case Target.TargetType.Nest:
                    // The nest target's own image is hidden, and the inner circle becomes its
                    // visible content.
                    tmpTarget.GetComponent<Image>().color = Color.clear;

                    // An effect value of 10003, for example, builds nest stage 3; NestGenerate
                    // activates the target again.
                    NestGenerate(tmpTarget.gameObject, tmpBallEffects[i] - 10000);
                    break;
                // Bombs count toward Live but never toward restTarget.
                case Target.TargetType.Bomb:
                    Live++;
                    break;
            }

            // ターゲットのイメージに，設定したスプライトを設定
            // 扱い安く 0:None, 1:Red, 2:Blue, 3:Yellow, 4:Green, 5:Purple, 6:Nest, 7:Bom に分けたが
            // StageSetting 側で割り振りを 1:Red， 2:Blue， 3:Yellow， 4:Green， 5:Purple， 6:Nest， 7:Bom としてるので，コンバートする処理
            if ((int)tmpTarget.color - 1 >= 0 && (int)tmpTarget.color - 1 < spriteList.Count)
            {
                // Red (1) uses spriteList[0]; None (0) fails the bounds check and keeps its prefab
                // sprite.
                tmpTarget.GetComponent<Image>().sprite = spriteList[(int)tmpTarget.color - 1];
            }

            // ステージのクリアの残り
            if (tmpTarget.color != Target.TargetType.None && tmpTarget.color != Target.TargetType.Nest && tmpTarget.color != Target.TargetType.Bomb)
            {
                // Only the five colors must be destroyed to clear; None, Nest and Bomb slots are
                // left out.
                restTarget++;
            }

            // エフェクトの処理
            tmpTarget.special = (Target.SpecialType)tmpBallEffects[i];
            // The raw effect value is stored on the target even when no case matches, so
            // DestroyTarget can check it later.
            switch ((Target.SpecialType)tmpBallEffects[i])
            {
                case Target.SpecialType.Med:
                    // Size cases scale the prefab size; for example, L gives 0.75, M gives 0.5,
                    // and S gives 0.4.
                    tmpTarget.transform.localScale = tmpTarget.transform.localScale * 1.0f / 2.0f;
                    break;
                case Target.SpecialType.LL:
                    tmpTarget.transform.localScale = tmpTarget.transform.localScale * 1.0f;
                    break;
                case Target.SpecialType.L:
                    tmpTarget.transform.localScale = tmpTarget.transform.localScale * 3.0f / 4.0f;
                    break;
                case Target.SpecialType.M:
                    tmpTarget.transform.localScale = tmpTarget.transform.localScale * 1.0f / 2.0f;
                    break;
                case Target.SpecialType.S:
                    tmpTarget.transform.localScale = tmpTarget.transform.localScale * 2.0f / 5.0f;
                    break;
                case Target.SpecialType.LLa:
                    tmpTarget.transform.localScale = tmpTarget.transform.localScale * 1.0f;
                    break;
                case Target.SpecialType.La:
                    tmpTarget.transform.localScale = tmpTarget.transform.localScale * 3.0f / 4.0f;
                    break;
                case Target.SpecialType.Ma:
                    tmpTarget.transform.localScale = tmpTarget.transform.localScale * 1.0f / 2.0f;
                    break;
                case Target.SpecialType.Sa:
                    tmpTarget.transform.localScale = tmpTarget.transform.localScale * 2.0f / 5.0f;
                    break;
            }

            // Effect values 5 through 8 also call Initialize with the palette entry for the
            // target's color, indexed by color minus one.
            if (tmpBallEffects[i] >= 5 && tmpBallEffects[i] <= 8)
            {
                tmpTarget.Initialize(imageColorListSet.ColorList[(int)tmpTarget.color - 1], (int)tmpTarget.color);
            }
        }

        // A circle with no line-worthy targets loses its outline renderer.
        if (Live == 0)
        {
            // Only the renderer's object is destroyed; the circle itself stays.
            Destroy(circleClone.lineRenderer.gameObject);
        }
    }

    /// <summary>
    /// ターゲットを後ろに消す
    /// </summary>
    /// <param name="target">動かすターゲット</param>
    public void DestroyTarget(Target target)
    {
        // A hit only counts when the target matches the ball's color; otherwise this method
        // returns without changing anything.
        if (target.color != player.color)
        {
            return;
        }

        //ターゲットの対称移動は5~8であればOKの実装
        if (target.special == Target.SpecialType.LLa || target.special == Target.SpecialType.La || target.special == Target.SpecialType.Ma || target.special == Target.SpecialType.Sa)
        {
            // For targets with the LLa, La, Ma or Sa effect, every other target of the same color
            // still in the list is removed as well; the count stays correct because entries are
            // nulled, not removed.
            for (int i = 0, leng = targetList.Count; i < leng; i++)
            {
                // Nulled slots, other colors and the hit target itself are skipped; the hit target
                // is removed below.
                if (targetList[i] == null || targetList[i].color != target.color || targetList[i] == target)
                {
                    continue;
                }
                // 消去エフェクト
                Image rayEff = Instantiate(deleteEffect);
                rayEff.transform.SetParent(deleteEffect.transform.parent, true);
                rayEff.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                // The effect appears at the target's dummy, keeps the effect template's z, and
                // uses the sprite for the target's color.
                rayEff.transform.position = new Vector3(targetList[i].dummyObject.transform.position.x, targetList[i].dummyObject.transform.position.y, deleteEffect.transform.position.z);
                rayEff.sprite = deleteSpriteList[(int)targetList[i].color - 1];
                rayEff.gameObject.SetActive(true);

                Destroy(targetList[i].gameObject);

                // The entry is cleared by number, which equals its index, so later scans and
                // PlayerColorSet skip it.
                targetList[targetList[i].number] = null;

                // Every extra removal counts against the clear total.
                restTarget--;
                Debug.Log(restTarget);
            }
        }

        // だれがみても 消去エフェクト
        Image rayEffect = Instantiate(deleteEffect);
        rayEffect.transform.SetParent(deleteEffect.transform.parent, true);
        rayEffect.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        // The effect is placed at the hit target's dummy, in the same way as the matched removals
        // above.
        rayEffect.transform.position = new Vector3(target.dummyObject.transform.position.x, target.dummyObject.transform.position.y, deleteEffect.transform.position.z);
        rayEffect.sprite = deleteSpriteList[(int)target.color - 1];
        rayEffect.gameObject.SetActive(true);

        // ターゲットの削除
        // importantです，残りのターゲット数を数える処理で，nullを参照するので
        targetList[target.number] = null;
        // The entry is nulled before Destroy because Destroy takes effect later; without that,
        // PlayerColorSet below could still pick this target's color.
        Destroy(target.gameObject);

        // Clear fires once this reaches zero or below.
        restTarget--;

        // プレイヤーの位置を初期位置に戻す & 色Set & サイズ縮小         
        player.transform.localScale = new Vector3(0, 0, 1);
        // The ball goes back to start with zero scale, the same reset that Update does after a
        // miss.
        player.growFlg = true;
        player.transform.localPosition = new Vector3(player.transform.localPosition.x, PlayerFirstPosition, player.transform.localPosition.z);
        moveFlg = false;
        PlayerColorSet();

        // 残りターゲット数 が閾値を下回ったらクリア判定
        if (restTarget <= 0)
        {
            // Clear has its own endFlg guard, so more hits after clearing change nothing.
            Clear();
        }
    }

    /// <summary>
    /// プレイヤーの色をセット
    /// </summary>
    private void PlayerColorSet()
    {
        // One entry is added per remaining target, not per color, so common colors are drawn more
        // often; with 3 red and 1 blue left, red comes up 3 times in 4.
        List<Target.TargetType> tmpIds = new List<Target.TargetType>();
        for (int i = 0, leng = targetList.Count; i < leng; i++)
        {
            if (targetList[i] == null || targetList[i].color == Target.TargetType.None || targetList[i].color == Target.TargetType.Nest || targetList[i].color == Target.TargetType.Bomb)
            {
                continue;
            }
            tmpIds.Add(targetList[i].color);
        }
        // The int overload excludes its upper bound, so the index always falls inside the list
        // when it has entries.
        int rndSentaku = Random.Range(0, tmpIds.Count);

        // 残ってるターゲットの色
        if (tmpIds.Count != 0)
        {
            player.color = tmpIds[rndSentaku];
        }
        else
        {
            // With no colored targets left, the ball becomes None.
            player.color = Target.TargetType.None;
        }
        Color tmpColor = new Color();
        switch (player.color)
        {
            case Target.TargetType.None:
                tmpColor = Color.clear;
                break;
            case Target.TargetType.Red:
                tmpColor = Color.red;
                break;
            case Target.TargetType.Blue:
                tmpColor = Color.blue;
                break;
            case Target.TargetType.Yellow:
                tmpColor = Color.yellow;
                break;
            case Target.TargetType.Green:
                tmpColor = Color.green;
                break;
            case Target.TargetType.Purple:
                tmpColor = Color.magenta;
                break;
        }     

        // プレイヤー自身にスプライトをセット
        if ((int)player.color - 1 >= 0)
        {
            // None keeps the previous sprite; a color uses spriteList at its value minus one, the
            // same indexing as the targets.
            player.GetComponent<Image>().sprite = spriteList[(int)player.color - 1];
        }
    }

    /// <summary>
    /// プレイヤーボール発射
    /// </summary>
    public void BallStart()
    {
        // 発射中じゃなくて、ゲーム終了前
        if (player.transform.localPosition.y == PlayerFirstPosition && !endFlg)
        {
            // Launch is accepted only when the ball rests exactly at PlayerFirstPosition, which
            // each reset path assigns directly, and endFlg is unset; the first shot spends a life.
            if(shotCount == 0)
            {
                LifeManager.UseLife();
            }
            // A non-zero count makes Escape ask for confirmation.
            shotCount++;
            // Update starts moving the ball from the next frame.
            moveFlg = true;
        }
    }

    /// <summary>
    /// ステージセレクトに戻る
    /// </summary>
    public void StageBack()
    {
        // Stops repeat presses from starting a second fade.
        if (sceneChangeFlg) return;

        sceneChangeFlg = true;

        // The stage select scene loads only after the 0.3 s fade to black ends.
        ScreenFadeManager.Instance.FadeOut(0.3f, Color.black, () =>
            {
                Application.LoadLevel("Stage");
            });
    }

    /// <summary>
    /// ネストのセット
    /// </summary>
    /// <param name="nestTarget"></param>
    /// <param name="Id"></param>
    private void NestGenerate(GameObject nestTarget, int Id)
    {
        // Reads nest record Id and builds an inner circle under nestTarget. Its scale is Size plus
        // one minus the nest target's x scale, so Size 0.5 on a target at 0.75 gives 0.75. Center
        // values must be integers here. Initialize gets nested=true with the nest's speed and
        // direction, then GenerateCircle builds targets from the nest lists.
        nestTarget.SetActive(true);

        // ネスト用のステージ番号をNestFileにセット
        StageNest.StageSet(Id);
        // Holds the x and y offsets from the prefab position, split on the same separator.
        string[] tmpCenter = StageNest.Center.Split(SplitChar);
        // ";"で分割し，配列に代入
        string[] tmpBallType = StageNest.BallType.Split(SplitChar);
        // ball_ColorsのReset
        ballColorsNest = new List<int>();
        // 分割されているのでtmpBallType.Lengthでループを回す
        for (int i = 0, leng = tmpBallType.Length; i < leng; i++)
        {
            if (tmpBallType[i] == null)
            {
                continue;
            }
            // Fills the nest color list that GenerateCircle reads when nest is true.
            ballColorsNest.Add(int.Parse(tmpBallType[i]));
        }

        // ";"で分割し，配列に代入
        string[] tmpBallEffect = StageNest.BallEffect.Split(SplitChar);
        ballEffectsNest = new List<int>();
        for (int i = 0, leng = tmpBallEffect.Length; i < leng; i++)
        {
            if (tmpBallType[i] == null)
            {
                continue;
            }
            // Fills the nest effect list in step with the colors; the same 10000 offset leads to
            // deeper nests.
            ballEffectsNest.Add(int.Parse(tmpBallEffect[i]));
        }

        // 円プレファブを複製(circleClone)し，ゲームスベースのファイルデータから円を作る
        Circle circleClone = Instantiate(circle);

        // 親オブジェクトをセット
        circleClone.transform.SetParent(nestTarget.transform, true);
        // サイズ設定
        circleClone.transform.localScale = new Vector3(circle.transform.localScale.x * (StageNest.Size + (1.0f - nestTarget.transform.localScale.x)), circle.transform.localScale.y * (StageNest.Size + (1.0f - nestTarget.transform.localScale.x)), circle.transform.localScale.z);

        // 表示オブジェクト位置を決定
        circleClone.transform.localPosition = new Vector3(circle.transform.localPosition.x + int.Parse(tmpCenter[0]), circle.transform.localPosition.y + int.Parse(tmpCenter[1]), circle.transform.position.z);

        // 表示オブジェクト角度を決定
        circleClone.transform.localEulerAngles = new Vector3(circle.transform.localEulerAngles.x + StageNest.TiltX, circle.transform.localEulerAngles.y, circle.transform.localEulerAngles.z);

        // 回転初期化
        circleClone.Initialize(StageNest.Speed, StageNest.Direction, StageNest.Pattern, true, StageNest.Speed, StageNest.Direction);

        // 表示
        circleClone.gameObject.SetActive(true);

        // 円オブジェクト生成
        GenerateCircle(circleClone, true);

        // ステージセットオブジェクト
        GameObject circleParentObject = Instantiate(circleBaseObject);

        // 親オブジェクトをセット
        circleParentObject.transform.SetParent(circleClone.transform.parent, true);

        // サイズを初期化
        circleParentObject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

        // 表示オブジェクト位置を決定
        circleParentObject.transform.localPosition = new Vector3(circleClone.transform.localPosition.x, circleClone.transform.localPosition.y, circleClone.transform.localPosition.z);

        // 回転時に追従させるために設定
        circleClone.transform.SetParent(circleParentObject.transform, true);

        // 表示
        circleParentObject.gameObject.SetActive(true);

        // 傾き
        circleParentObject.transform.localEulerAngles = new Vector3(circleParentObject.transform.localEulerAngles.x, circleParentObject.transform.localEulerAngles.y, circleParentObject.transform.localEulerAngles.z + StageNest.TiltZ);
    }

    /// <summary>
    /// クリア
    /// </summary>
    private void Clear()
    {
        // Stops a repeat clear, such as one from a later hit.
        if (endFlg) return; // クリア処理は1回だけ呼ぶ

        endFlg = true;

        // Stars follow the share of moves left: 5 of 5 gives 3, 3 of 5 (0.6) gives 2, and 2 of 5
        // (0.4) gives 1.
        if (moves == maxMoves)
        {
            ResultManager.Star = 3;
            star3 = 1;
        }
        else if ((float)moves / maxMoves >= 0.5f)
        {
            ResultManager.Star = 2;
            star2 = 1;
        }
        else if ((float)moves / maxMoves < 0.5f)
        {
            ResultManager.Star = 1;
            star1 = 1;
        }

        // Saved for the history record sent by Finish.
        star = ResultManager.Star;

        // 現ステージよりクリア判定が良いとき
        if (StageSelectManager.StarLoad(StageNumber) < ResultManager.Star)
        {
            // Only a better result overwrites the saved stars.
            StageSelectManager.StarRecord(StageNumber, ResultManager.Star);
            PlayerPrefs.Save();
        }

        // レベルの更新
        if (StageSelectManager.Level == (StageNumber - 1))
        {
            // Progress moves forward only when this stage is the newest unlocked one; replaying an
            // older stage does not change Level.
            StageSelectManager.Level++;
            PlayerPrefs.Save();
        }

        // Blocks Escape and the game-over check from here on.
        sceneChangeFlg = true;

        // Must be set before Finish, which reads ResultManager.Clear to decide the lose flag.
        ResultManager.Clear = true;
        ResultManager.StageNumber = StageNumber;


        // Runs after StarRecord, so the star total in Finish includes this stage's new result.
        Finish();

        // With endFlg and ResultManager.Clear both set, Update starts the random hit-effect
        // bursts.
        clearText.gameObject.SetActive(true);
        Debug.Log("Clear");

    }

    /// <summary>
    /// コンティニュー表示
    /// </summary>
    private void Continue()
    {
        // The panel's buttons call YesButton or NoButton.
        continueParent.SetActive(true);
    }

    /// <summary>
    /// コンティニュー - Yes ボタン
    /// </summary>
    public void YesButton()
    {
        // Shows the ad through Cross.UnityAdsManager with no completion callback, then grants the
        // continue right away.
        Cross.UnityAdsManager.Show(null);

        // One extra shot, so the next miss runs out again and, with continueCount already used,
        // goes to GameOver.
        moves += 1;
        // 残弾数文字へ反映
        movesText.text = moves.ToString();
        // Clearing the flag lets the run-out check fire again.
        contFlg = false;
        // プレイヤーの位置を初期位置に戻す & 色Set & サイズ縮小         
        player.transform.localScale = new Vector3(0, 0, 1);
        player.growFlg = true;
        player.transform.localPosition = new Vector3(player.transform.localPosition.x, PlayerFirstPosition, player.transform.localPosition.z);
        moveFlg = false;
        PlayerColorSet();

        // コンティニューUI非表示
        continueParent.SetActive(false);
    }

    /// <summary>
    /// コンティニュー - No ボタン
    /// </summary>
    public void NoButton()
    {
        // GameOver sets endFlg and starts the fade before the panel is hidden.
        GameOver();

        // コンティニューUI非表示
        continueParent.SetActive(false);
    }

    /// <summary>
    /// ステージセレクトシーンへ戻る
    /// </summary>
    public void StageBackYesButton()
    {
        // Setting the flag stops further Escape handling in Update during the fade.
        sceneChangeFlg = true;

        ScreenFadeManager.Instance.FadeOut(0.3f, Color.black, () =>
        {
            Application.LoadLevel("Stage");
        });
    }

    /// <summary>
    /// ゲームオーバー
    /// </summary>
    private void GameOver()
    {
        // Keeps a second run-out or a button press from reporting twice.
        if (endFlg) return; // ゲームオーバー処理は1回だけ呼ぶ

        endFlg = true;

        sceneChangeFlg = true;

        // Zero stars and Clear=false tell the Result scene that the stage was lost.
        ResultManager.Star = 0;
        ResultManager.Clear = false;
        ResultManager.StageNumber = StageNumber;


        // Finish runs before the fade so the results are sent and saved right away.
        Finish();

        // The Result scene loads once the 0.3 s fade to black ends.
        ScreenFadeManager.Instance.FadeOut(0.3f, Color.black,() =>
            {
                Application.LoadLevel("Result");
            });
    }


    /// <summary>
    /// ゲーム終了
    /// </summary>
    private void Finish()
    {
        // Adds up saved stars for stages 1 to StageMax (45) for the leaderboard score.
        int starCount = 0;
        for (int i = 0; i < StageMax; i++)
        {
            starCount += StageSelectManager.StarLoad(i + 1);
        }
        int lose = 0;
        if (!ResultManager.Clear)
        {
            // Sent to the history record as 1 for a loss and 0 for a clear.
            lose = 1;
        }

        // Posts the total star count to the leaderboard through GooglePlayGamesManager.
        GooglePlayGamesManager.GooglePlayScoreSet(starCount, LeaderboardId);
        Cross.Android.Analytics.AnalyticsManager.SendScreenView("Result");
        // Sends the stage result to the history service: moves left, targets left, lose flag, star
        // flags, whole seconds played and starting moves.
        Cross.WebService.Service.InsertCommonHistory(1, Utility.GenerateId, null, null, StageNumber, moves, restTarget, lose, star3, star2, star1, (int)playTime, maxMoves);
        Cross.WebService.Service.UpdateInt01(StageSelectManager.Level);
        // Read, add one and write through the PlayerPrefs property, then save so the count
        // survives a restart.
        ++TotalPlayCount;
        PlayerPrefs.Save();
        // Sends the updated total play count to the web service.
        Cross.WebService.Service.UpdateInt02(TotalPlayCount);
    }


    /// <summary>
    /// 消去エフェクト
    /// </summary>
    private void FinishEffect()
    {
        // The int overload excludes its upper bound, so sprite is 1 to 5 and indexes
        // deleteSpriteList 0 to 4.
        int sprite = Random.Range(1, 6);
        // Effects land at random local positions within ±200 in x and ±350 in y.
        float positionX = Random.Range(-200.0f, 200.0f);
        float positionY = Random.Range(-350.0f, 350.0f);

        Image rayEff = Instantiate(deleteEffect);
        rayEff.transform.SetParent(deleteEffect.transform.parent, true);
        rayEff.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        rayEff.transform.localPosition = new Vector3(positionX, positionY);
        rayEff.sprite = deleteSpriteList[sprite - 1];
        rayEff.gameObject.SetActive(true);
    }
}
