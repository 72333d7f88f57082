/*
 * Grants a daily login bonus. Start calls Login, which compares the stored last-login date with
 * today and updates the consecutive, seven-day-cycle and total counters. On the first login of a
 * new day it adds coins to ItemManager.Coin and fills in the dialog text, then it marks the seven
 * bonus icons. The date and all counters live in PlayerPrefs through the properties, so they
 * persist between sessions, and Update later switches today's icon to its second egg.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoginBonusManager : MonoBehaviour
{

    const string YearSave = "YearSave";
    const string MonthSave = "MonthSave";
    const string DaySave = "DaySave";
    const string ContinuousLoginSave = "ContinuousLoginSave";
    const string ContinuousLoginSubSave = "ContinuousLoginSubSave";
    const string TotalLoginSave = "TotalLoginSave";
    //初回プレイ防止
    const string firstSave = "firstSave";

    [SerializeField]
    private GameObject LoginBonusDialog;

    //テキスト
    [SerializeField]
    private Text totalText;
    [SerializeField]
    private Text continuousText;
    [SerializeField]
    private Text coinGetText;

    [SerializeField]
    private GameObject bonusEffect;

    [SerializeField]
    private GameObject pinkBack;

    public static bool LoginFlg { get; set; }

    /// <summary>
    /// Seven icons, one per day of the cycle; index ContinuousLoginSub - 1 is today's icon.
    /// </summary>
    [SerializeField]
    private LoginBonusIcon[] bonusCoin = new LoginBonusIcon[7];


    //現在のアイコン
    private LoginBonusIcon nowIcon;

    //割数が変わっても落ちないように
    private int continiousKeep;

    private float timer = 0;
    /// <summary>
    /// Each property reads and writes PlayerPrefs directly, and an unset key reads as 0, which is
    /// how FirstAction == 0 marks a first run.
    /// </summary>
    public int Year
    {
        get { return PlayerPrefs.GetInt(YearSave); }
        set { PlayerPrefs.SetInt(YearSave, value); }
    }
    public int Month
    {
        get { return PlayerPrefs.GetInt(MonthSave); }
        set { PlayerPrefs.SetInt(MonthSave, value); }
    }
    public int Day
    {
        get { return PlayerPrefs.GetInt(DaySave); }
        set { PlayerPrefs.SetInt(DaySave, value); }
    }
    public int ContinuousLogin
    {
        get { return PlayerPrefs.GetInt(ContinuousLoginSave); }
        set { PlayerPrefs.SetInt(ContinuousLoginSave, value); }
    }
    public int TotalLogin
    {
        get { return PlayerPrefs.GetInt(TotalLoginSave); }
        set { PlayerPrefs.SetInt(TotalLoginSave, value); }
    }
    public int FirstAction
    {
        get { return PlayerPrefs.GetInt(firstSave); }
        set { PlayerPrefs.SetInt(firstSave, value); }
    }
    public int ContinuousLoginSub
    {
        get { return PlayerPrefs.GetInt(ContinuousLoginSubSave); }
        set { PlayerPrefs.SetInt(ContinuousLoginSubSave, value); }
    }

    // Use this for initialization
    void Start()
    {
        //サウンドムーブ用にタイマーセット
        timer = 1f;
        LoginFlg = true;

        Login();
    }

    void Login()
    {

        // The dialog starts hidden and is shown again only when a bonus is granted below.
        if (LoginBonusDialog.activeSelf)
        {
            LoginBonusDialog.SetActive(false);
        }

        //初回取得だと時間が吹っ飛ぶので読み込み前にダミーデータを置く
        if (FirstAction == 0)
        {
            //ここにダミーデータ
            Year = 2014;
            Month = 10;
            Day = 2;
        }

        //前回ログインの時間取得  
        var lastDay = new System.DateTime(Year, Month, Day);

        //今日の時間取得
        var todays = System.DateTime.Today;

        //今日-昨日
        var difference = todays - lastDay;

        //昨日のデータ上書き
        Year = todays.Year;
        // The new date is written only after difference was taken from the old one; writing it
        // first would make every login look like the same day.
        Month = todays.Month;
        Day = todays.Day;


        //現在の時間と前回の時間の差が1日ならログイン保持
        if (difference.Days == 1 || FirstAction == 0)
        {
            // On a first run the placeholder date makes difference large, but FirstAction == 0
            // sends it here anyway. Both counters go from 0 to 1, FirstAction becomes 1, and the
            // bonus below pays 50 coins.
            FirstAction = 1;
            ContinuousLogin++;
            ContinuousLoginSub++;

            // Keeps the cycle counter in 1 to 7: a login on the day after cycle day 7 wraps it to
            // 1, while ContinuousLogin keeps climbing to 8.
            if (ContinuousLoginSub >= 8)
            {
                ContinuousLoginSub = 1;
            }
        }
        //2日以上経っている
        else if (difference.Days >= 2)
        {
            // A gap of two or more days restarts both streaks at 1. A difference of 0 (the same
            // day) or a negative one leaves them unchanged.
            ContinuousLogin = 1;
            ContinuousLoginSub = 1;
        }

        //2,本日初回ログインだった場合トータル加算する
        if (difference.Days > 0)
        {
            // Runs only on the first login of a new calendar day, so repeat launches on the same
            // day grant nothing and leave the dialog hidden.
            TotalLogin++;

            int youGet;
            //連続取得50
            if (ContinuousLoginSub <= 5)
            {
                // Cycle days 1 to 5 pay 50, day 6 pays 100 and day 7 pays 200; for example, a
                // reset streak gives cycle day 1 and 50 coins.
                ItemManager.Coin += 50;
                youGet = 50;
            }
            //6日目だけ100
            else if (ContinuousLoginSub == 6)
            {
                ItemManager.Coin += 100;
                youGet = 100;
            }
            //7日目だけ200
            else
            {
                ItemManager.Coin += 200;
                youGet = 200;
            }

            // Utility.Japanese picks the language of the three dialog texts.
            if (Utility.Japanese)
            {
                totalText.text = "通算ログイン" + TotalLogin + "日目";
                continuousText.text = "連続ログイン" + ContinuousLogin + "日目";
                coinGetText.text = "コインを" + youGet + "枚ゲットしました！";

            }
            //英語用
            else
            {
                totalText.text = "Total Login Bonus! Login Day " + TotalLogin + " !";
                continuousText.text = "Consecutive Login Bonus! Login Day " + ContinuousLogin + " !";
                coinGetText.text = "You got " + youGet + " coins!";

            }



            if (!LoginBonusDialog.activeSelf)
            {
                LoginBonusDialog.SetActive(true);
            }
        }

        //7で割ってはいけない
        if (ContinuousLogin % 7 == 0)
        {
            // Maps ContinuousLogin to 0 to 6, with multiples of 7 landing on 6 instead of -1: 7
            // gives 6, 8 gives 0 and 13 gives 5.
            continiousKeep = 6;
        }
        else
        {
            continiousKeep = (ContinuousLogin % 7) - 1;
        }



        //アイコン全てに匹、ボールチェック
        for (int i = 0, j = bonusCoin.Length; i < j; i++)
        {
            // Empty slots in the array are skipped.
            if (bonusCoin[i] == null)
            {
                continue;
            }
            //現在のアイコン
            if (i == ContinuousLoginSub - 1)
            {
                nowIcon = bonusCoin[i];
            }
            //今のステータス以上
            if (i >= ContinuousLoginSub - 1)
            {
                nowIcon = bonusCoin[i];

                // Icons from today onward show egg1, and earlier days of the cycle show egg3. With
                // ContinuousLoginSub at 3, icons 0 and 1 show egg3 and icons 2 to 6 show egg1.
                bonusCoin[i].egg1.SetActive(true);
                bonusCoin[i].egg2.SetActive(false);
                bonusCoin[i].egg3.SetActive(false);
            }

            //前回時以下の処理
            if (i < ContinuousLoginSub - 1)
            {
                bonusCoin[i].egg1.SetActive(false);
                bonusCoin[i].egg2.SetActive(false);
                bonusCoin[i].egg3.SetActive(true);
            }
        }





    }

    // Update is called once per frame
    void Update()
    {
        // Counts down a fixed 0.05 per frame, not per second, so from its start value of 1 it
        // passes -3 after about 81 frames. From then on, today's icon is set to egg2 every frame.
        timer -= 0.05f;

        if (timer < -3f)
        {
            // ContinuousLoginSub is read from PlayerPrefs each frame and must be 1 to 7 to index
            // the array.
            bonusCoin[ContinuousLoginSub - 1].egg1.SetActive(false);
            bonusCoin[ContinuousLoginSub - 1].egg2.SetActive(true);
            bonusCoin[ContinuousLoginSub - 1].egg3.SetActive(false);

        }

    }



}
