/*
 * Keeps the per-session login seconds, the play count and a daily best in PlayerPrefs. On Start it
 * records today's date on first run, clears DailyBest when the calendar day has moved forward, and
 * then zeroes the session counters. After that, each quit, pause or resume sets OneLoginSecond to
 * the seconds since startup and saves. Its date keys are its own, apart from LoginBonusManager's.
 */
using UnityEngine;
using Cross.WebService;

/// <summary>
/// ログイン時間計測
/// </summary>
public class LoginTimer : MonoBehaviour {

	private const string OneLoginSecondSave = "OneLoginSecondSave";
	public const string OnePlayCountSave = "OnePlayCountSave";
	public const string DailyBestSave = "DailyBestSave";
	private const string YearSave = "LoginTimerYearSave";
	private const string MonthSave = "LoginTimerMonthSave";
	private const string DaySave = "LoginTimerDaySave";


	/// <summary>
	/// Holds the latest Time.time, copied every frame so the quit and pause handlers can read it.
	/// </summary>
	private float time;

	public static int OneLoginSecond
	{
		get
		{
			return PlayerPrefs.GetInt(OneLoginSecondSave);
		}
		set
		{
			PlayerPrefs.SetInt(OneLoginSecondSave, value);
		}
	}

	public static int OnePlayCount
	{
		get
		{
			return PlayerPrefs.GetInt(OnePlayCountSave);
		}
		set
		{
			PlayerPrefs.SetInt(OnePlayCountSave, value);
		}
	}

	public static int DailyBest
	{
		get
		{
			return PlayerPrefs.GetInt(DailyBestSave);
		}
		set
		{
			PlayerPrefs.SetInt(DailyBestSave, value);
		}
	}

	public static int Year
	{
		get
		{
			// PlayerPrefs.GetInt returns 0 for an absent key, and Start takes a zero Year to mean
			// no saved date.
			return PlayerPrefs.GetInt(YearSave);
		}
		set
		{
			PlayerPrefs.SetInt(YearSave, value);
		}
	}

	public static int Month
	{
		get
		{
			return PlayerPrefs.GetInt(MonthSave);
		}
		set
		{
			PlayerPrefs.SetInt(MonthSave, value);
		}
	}

	public static int Day
	{
		get
		{
			return PlayerPrefs.GetInt(DaySave);
		}
		set
		{
			PlayerPrefs.SetInt(DaySave, value);
		}
	}
	// Use this for initialization
	void Start () {

		// A zero Year means no date has been stored yet, so today becomes the saved date.
		if (Year == 0) {
			Year = System.DateTime.Today.Year;
			Month = System.DateTime.Today.Month;
			Day = System.DateTime.Today.Day;
			PlayerPrefs.Save();
		}

		string todayYear = System.DateTime.Today.Year.ToString();
		string todayMonth = System.DateTime.Today.Month.ToString("00"); ;
		string todayDay = System.DateTime.Today.Day.ToString("00"); ;
		// Month and day are padded to two digits so the concatenation compares in calendar order:
		// month 3 day 7 gives "0307", which sorts below month 11 day 2 at "1102".
		string todaySum = todayYear + todayMonth + todayDay;

		string saveYear = Year.ToString(); ;
		string saveMonth = Month.ToString("00"); ;
		string saveDay = Day.ToString("00"); ;
		string saveSum = saveYear + saveMonth + saveDay;

		// Only a later day resets DailyBest; the same day or an earlier clock date keeps it.
		if(int.Parse(todaySum) > int.Parse(saveSum))
		{
			DailyBest = 0;
			Year = System.DateTime.Today.Year;
			Month = System.DateTime.Today.Month;
			Day = System.DateTime.Today.Day;
			PlayerPrefs.Save();
		}

		Debug.Log(todaySum);
		Debug.Log(saveSum);


		// 起動時間とプレイ回数0に設定
		OneLoginSecond = 0;
		// The session counters restart at zero on every launch.
		OnePlayCount = 0;
		//保存
		PlayerPrefs.Save();
	}

	// Update is called once per frame
	void Update () {
		time = Time.time;
	}

	//ゲームを閉じる時起動
	void OnApplicationQuit(){
		OneLoginSecond = Mathf.FloorToInt(time);
		PlayerPrefs.Save();
	}

	//ゲームを中断&開始する時起動
	void OnApplicationPause(bool pause){
		// The pause flag is not checked: pausing and resuming both set the floored seconds.
		OneLoginSecond = Mathf.FloorToInt(time);
		PlayerPrefs.Save();
	}

    //ログイン時間をデータベースに送る
	private void DataSend(){
		Service.InsertCommonHistory(
			3,
			Utility.GenerateId,
			null,
			null,
			OneLoginSecond,
			OnePlayCount,
			null,
			null,
			null,
			null,
			null,
			null,
			null,
			null,
			null,
			null,
			null,
			null,
			null,
			null,
			null,
			null,
			null,
			null,
			null,
			null,
			null,
			null,
			null,
			null,
			null,
			null,
			null,
			null,
			null,
			null,
			null,
			null,
			null
			);
	}
}
