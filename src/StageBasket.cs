/*
 * Stage table of the basket mode. StageSet(n) copies row n of Resource into the static fields and
 * ScoreModeStageSet(n) copies row n of ScoreModeResource, so BasketManager can read the clear
 * conditions, the game-over limits, the gravity, the shooting spots (StageShoot row ids) and the
 * medal thresholds of the stage being played. Before the first call the fields hold stage 1.
 */
using UnityEngine;

/// <summary>
/// バスケモードのステージデータ
/// </summary>
public class StageBasket : MonoBehaviour
{
	//クリア条件 (0 = 条件なし)
	public static int Count = 1;		//シュートを決める回数
	public static int Score;			//獲得ポイント
	public static int Chain;			//連続で決める回数
	public static int Excellent;		//Excellentシュートの回数
	//ゲームオーバー条件 (0 = なし)。ステージは Moves か Time の少なくとも一方を持つ
	public static int Moves = 5;		//投げられるボールの数
	public static int Time;				//制限時間 (秒)。最初のシュートから減る
	public static int Miss;				//許されるミスの数
	//その他
	public static int OneTime;			//1投の持ち時間 (秒)。0 = なし
	public static int Gravity;			//重力 0:通常 1:軽い 2:重い
	public static string Parameter = "1";	//シュート位置。StageShoot の行 id を ';' 区切りで順に使う
	public static int Star2 = 4;		//スコアがこれを超えるとメダル2つ
	public static int Star3 = 8;		//スコアがこれを超えるとメダル3つ

	/// <summary>
	/// 1行の列数 (id + 12項目)
	/// </summary>
	private const int StageInt = 13;

	/// <summary>
	/// ステージ数 (Resource の行数)
	/// </summary>
	public static int StageMax
	{
		get { return (Resource.Length - 1) / StageInt; }
	}

	/// <summary>
	/// ステージ表。先頭の "" は詰め物で、ステージ n は n*13-12 から n*13 まで。
	/// 列: id, Count, Score, Chain, Excellent, Moves, Time, Miss, OneTime, Gravity, Parameter, Star2, Star3
	/// 1〜4 はチュートリアル (1:回数 2:ポイント 3:連続 4:Excellent)。1投ごとに1ステップ進むので5球。
	/// 9 は最初の1球がスペシャルボール (StageShoot 217)。
	/// </summary>
	public static string[] Resource = {
		""
		,"1","1","0","0","0","5","0","0","0","0","1","4","8"
		,"2","0","4","0","0","5","0","0","0","0","1;2","6","9"
		,"3","0","0","2","0","5","0","0","0","0","1;3","5","9"
		,"4","0","0","0","1","5","0","0","0","0","1;4","5","9"
		,"5","3","0","0","0","0","30","0","0","0","6;7;8","8","15"
		,"6","4","0","0","0","8","0","3","0","0","10;13;17","8","14"
		,"7","2","0","0","0","6","0","0","5","1","99;100;101","5","10"
		,"8","0","6","0","0","6","0","0","0","2","20;21;22","7","12"
		,"9","2","0","0","0","5","0","0","0","0","217;10","5","10"
	};

	/// <summary>
	/// スコアモード用の表 (StageNumber 1〜5)。列は Resource と同じ。時間制で条件・メダルは使わない
	/// </summary>
	public static string[] ScoreModeResource = {
		""
		,"1","0","0","0","0","0","60","0","0","0","1;6;10;14","0","0"
		,"2","0","0","0","0","0","60","0","0","0","2;8;12;16","0","0"
		,"3","0","0","0","0","0","60","0","0","0","3;17;19;31","0","0"
		,"4","0","0","0","0","0","60","0","0","0","4;13;20;27","0","0"
		,"5","0","0","0","0","0","60","0","0","0","5;7;9;11","0","0"
	};

	/// <summary>
	/// ステージ n (1〜StageMax) を読み込む
	/// </summary>
	public static void StageSet(int n)
	{
		RowSet(Resource, n);
	}

	/// <summary>
	/// スコアモードのステージ n (1〜5) を読み込む
	/// </summary>
	public static void ScoreModeStageSet(int n)
	{
		RowSet(ScoreModeResource, n);
	}

	//表の n 行目を各項目に入れる。k 列目 (id = 1) は n*StageInt - (StageInt - k)
	private static void RowSet(string[] table, int n)
	{
		Count = int.Parse(table[n * StageInt - (StageInt - 2)]);
		Score = int.Parse(table[n * StageInt - (StageInt - 3)]);
		Chain = int.Parse(table[n * StageInt - (StageInt - 4)]);
		Excellent = int.Parse(table[n * StageInt - (StageInt - 5)]);
		Moves = int.Parse(table[n * StageInt - (StageInt - 6)]);
		Time = int.Parse(table[n * StageInt - (StageInt - 7)]);
		Miss = int.Parse(table[n * StageInt - (StageInt - 8)]);
		OneTime = int.Parse(table[n * StageInt - (StageInt - 9)]);
		Gravity = int.Parse(table[n * StageInt - (StageInt - 10)]);
		Parameter = table[n * StageInt - (StageInt - 11)];
		Star2 = int.Parse(table[n * StageInt - (StageInt - 12)]);
		Star3 = int.Parse(table[n * StageInt - (StageInt - 13)]);
	}
}
