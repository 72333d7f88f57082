/*
 * Circle mode stage table, in StageShoot's form: one flat string table Resource with a row per
 * circle, and StageSet(id) that slices row id and parses each column into a static field. Range
 * tells how many rows (circles) each stage has: CircleManager takes stage n's rows as the ones
 * after all rows of stages 1 to n-1, so stage n starts at row 1 + Range[1] + ... + Range[n-1].
 */
using System.Globalization;
using UnityEngine;

public class StageCircle : MonoBehaviour
{
	/// <summary>
	/// ステージごとの円の数（添字 = ステージ番号、0 は未使用）
	/// 1:Normal  2:Normal 逆回転  3:Stop90 と Slowly45 の2円
	/// 4:LLa～Sa（同色一括消去）Accel180  5:ネスト入り Accel90 と爆弾入り Stop45 の2円
	/// </summary>
	public static int[] Range = { 0, 1, 1, 2, 1, 2 };

	/// <summary>
	/// 1行の列数（id を含む）
	/// </summary>
	public static int StageInt = 11;

	public static int Moves = 5;	//残弾数（ステージの最後の行の値が使われる）
	public static string Center = "0;0";	//円の中心 "x;y"
	public static string BallType = "1";	//ターゲットの色 Target.TargetType を ";" 区切り
	public static string BallEffect = "3";	//ターゲットの効果 Target.SpecialType を ";" 区切り（10000 + id でネスト）
	public static float Size = 1.0f;	//円の大きさの倍率
	public static float TiltX;	//X 軸の傾き
	public static float TiltZ;	//Z 軸の傾き
	public static float Speed = 1.0f;	//回転スピード
	public static int Direction;	//回転方向（1 で逆回転）
	public static int Pattern = 1;	//回転パターン Circle.RotateType

	/// <summary>
	/// 円データ（0 番は空き、円 id の行は id*11-10 ～ id*11）
	/// id, Moves, Center, BallType, BallEffect, Size, TiltX, TiltZ, Speed, Direction, Pattern
	/// BallType と BallEffect は同じ数だけ並べる
	/// </summary>
	public static string[] Resource = {
	""
	,"1","5","0;0","1;1;1;1","3;3;3;3","1","0","0","1","0","1"
	,"2","5","0;0","1;2;1;2;1;2","3;3;3;3;3;3","1","0","0","1","1","1"
	,"3","4","-110;0","1;2;3","2;2;2","0.6","0","0","1","0","3"
	,"4","4","110;0","3;2;1;0","4;4;4;0","0.6","0","0","1.2","1","6"
	,"5","4","0;0","1;2;3;4;1;2;3;4","5;6;7;8;3;3;3;3","1","30","0","1","0","9"
	,"6","3","0;60","1;6;2;5","3;10001;3;3","1","0","0","0.8","0","10"
	,"7","3","0;-160","7;1;7;2","4;4;4;4","0.5","0","15","1","1","4"
	};

	/// <summary>
	/// 円 id の行を読み込む
	/// </summary>
	public static void StageSet (int id) {
		Moves = int.Parse(Resource[id * StageInt - (StageInt - 2)]);
		Center = Resource[id * StageInt - (StageInt - 3)];
		BallType = Resource[id * StageInt - (StageInt - 4)];
		BallEffect = Resource[id * StageInt - (StageInt - 5)];
		Size = float.Parse(Resource[id * StageInt - (StageInt - 6)], CultureInfo.InvariantCulture);
		TiltX = float.Parse(Resource[id * StageInt - (StageInt - 7)], CultureInfo.InvariantCulture);
		TiltZ = float.Parse(Resource[id * StageInt - (StageInt - 8)], CultureInfo.InvariantCulture);
		Speed = float.Parse(Resource[id * StageInt - (StageInt - 9)], CultureInfo.InvariantCulture);
		Direction = int.Parse(Resource[id * StageInt - (StageInt - 10)]);
		Pattern = int.Parse(Resource[id * StageInt - (StageInt - 11)]);
	}
}
