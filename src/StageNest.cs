/*
 * Nest table: the small circles placed inside a Nest target, in StageCircle's form without Moves.
 * A target of a StageCircle row with BallType 6 (Nest) and BallEffect 10000 + id builds nest id.
 * Center must hold whole numbers, because NestGenerate reads it with int.Parse.
 */
using System.Globalization;
using UnityEngine;

public class StageNest : MonoBehaviour
{
	/// <summary>
	/// 1行の列数（id を含む）
	/// </summary>
	public static int StageInt = 10;

	public static string Center = "0;0";	//円の中心 "x;y"（整数）
	public static string BallType = "1";	//ターゲットの色 Target.TargetType を ";" 区切り
	public static string BallEffect = "3";	//ターゲットの効果 Target.SpecialType を ";" 区切り
	public static float Size = 0.4f;	//円の大きさの倍率
	public static float TiltX;	//X 軸の傾き
	public static float TiltZ;	//Z 軸の傾き
	public static float Speed = 1.0f;	//回転スピード
	public static int Direction;	//回転方向（1 で逆回転）
	public static int Pattern = 1;	//回転パターン Circle.RotateType

	/// <summary>
	/// ネストデータ（0 番は空き、ネスト id の行は id*10-9 ～ id*10）
	/// id, Center, BallType, BallEffect, Size, TiltX, TiltZ, Speed, Direction, Pattern
	/// </summary>
	public static string[] Resource = {
	""
	,"1","0;0","3;4;3","4;4;4","0.4","0","0","1.5","1","1"
	};

	/// <summary>
	/// ネスト id の行を読み込む
	/// </summary>
	public static void StageSet (int id) {
		Center = Resource[id * StageInt - (StageInt - 2)];
		BallType = Resource[id * StageInt - (StageInt - 3)];
		BallEffect = Resource[id * StageInt - (StageInt - 4)];
		Size = float.Parse(Resource[id * StageInt - (StageInt - 5)], CultureInfo.InvariantCulture);
		TiltX = float.Parse(Resource[id * StageInt - (StageInt - 6)], CultureInfo.InvariantCulture);
		TiltZ = float.Parse(Resource[id * StageInt - (StageInt - 7)], CultureInfo.InvariantCulture);
		Speed = float.Parse(Resource[id * StageInt - (StageInt - 8)], CultureInfo.InvariantCulture);
		Direction = int.Parse(Resource[id * StageInt - (StageInt - 9)]);
		Pattern = int.Parse(Resource[id * StageInt - (StageInt - 10)]);
	}
}
