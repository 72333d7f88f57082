/*
 * Board table of the billiard score mode, in StageShoot's form: one flat string table Resource and
 * StageSet(n) for n = 1..5 (BilliardManager picks one at random), which slices row n and parses
 * each column into a static field. The maps use StageBilliard's characters. Score mode is timed
 * and spawns its enemies itself (row 2, columns 1 to 7; in fever rows 1 to 3, columns 4 and 5), so
 * the boards hold the player ball and a few gimmicks outside that area, no enemies, and no move,
 * miss or medal limits. Before the first StageSet the fields hold a blank board. Score mode reads
 * StageBilliard.ClearOrder, so StageSet clears the order a stage played before left there.
 */
using UnityEngine;

/// <summary>
/// スコアモードの盤データ
/// </summary>
public class StageScoreMode : MonoBehaviour
{
	public static int DeathMoves;			//手数の上限 (0 = 無制限)
	public static int DeathMiss;			//ミスの上限 (0 = 無制限)
	public static int Star1;				//スコアモードでは使わない
	public static int Star2;				//スコアモードでは使わない
	public static string Hall = "0,0,0";	//ゴール壁の種類 GoalWall.Type を ',' 区切り (スコアモードではゴール壁ごと隠れる)
	public static string MapGimmick = StageBilliard.Blank;	//ボール・ギミックの配置 (12行 x 9列 = 108文字)
	public static string MapFloor = StageBilliard.Blank;	//特殊な床の配置 (12行 x 9列 = 108文字)

	/// <summary>
	/// 1行の列数 (id + 7項目)
	/// </summary>
	private const int StageInt = 8;

	/// <summary>
	/// 盤の表。先頭の "" は詰め物で、盤 n は n*8-7 から n*8 まで。
	/// 列: id, DeathMoves, DeathMiss, Star1, Star2, Hall, MapGimmick, MapFloor
	/// マップの文字は StageBilliard と同じ ('@' 自分のボール 'a' 壊れない壁 'r' バンパー
	/// 's' ワープ床 'z' 岩 (フィーバー中も残る)、床 '1' '2')。
	/// 敵が出る 1〜3 行目の 1〜7 列には何も置かない。
	/// </summary>
	public static string[] Resource = {
		""
		// 1: 何もない盤
		,"1","0","0","0","0","0,0,0"
		,	"........." +
			"........." +
			"........." +
			"........." +
			"........." +
			"........." +
			"........." +
			"........." +
			"........." +
			"........." +
			"....@...." +
			"........."
		,StageBilliard.Blank
		// 2: 岩2つ
		,"2","0","0","0","0","0,0,0"
		,	"........." +
			"........." +
			"........." +
			"........." +
			"........." +
			"........." +
			".z.....z." +
			"........." +
			"........." +
			"........." +
			"....@...." +
			"........."
		,StageBilliard.Blank
		// 3: バンパーと岩
		,"3","0","0","0","0","0,0,0"
		,	"........." +
			"........." +
			"........." +
			"........." +
			"........." +
			"....z...." +
			"........." +
			".r.....r." +
			"........." +
			"........." +
			"....@...." +
			"........."
		,StageBilliard.Blank
		// 4: 壊れない壁と床 1
		,"4","0","0","0","0","0,0,0"
		,	"........." +
			"........." +
			"........." +
			"........." +
			"........." +
			"aa.....aa" +
			"........." +
			"........." +
			"........." +
			"........." +
			"....@...." +
			"........."
		,	"........." +
			"........." +
			"........." +
			"........." +
			"........." +
			"........." +
			"........." +
			"111...111" +
			"111...111" +
			"........." +
			"........." +
			"........."
		// 5: ワープ床と床 2
		,"5","0","0","0","0","0,0,0"
		,	"........." +
			"........." +
			"........." +
			"........." +
			"........." +
			"........." +
			"s.......s" +
			"........." +
			"..z...z.." +
			"........." +
			"....@...." +
			"........."
		,	"........." +
			"........." +
			"........." +
			"........." +
			"222...222" +
			"222...222" +
			"........." +
			"........." +
			"........." +
			"........." +
			"........." +
			"........."
	};

	/// <summary>
	/// 盤 n (1〜5) を読み込む
	/// </summary>
	public static void StageSet(int n)
	{
		//k 列目 (id = 1) は n*StageInt - (StageInt - k)
		DeathMoves = int.Parse(Resource[n * StageInt - (StageInt - 2)]);
		DeathMiss = int.Parse(Resource[n * StageInt - (StageInt - 3)]);
		Star1 = int.Parse(Resource[n * StageInt - (StageInt - 4)]);
		Star2 = int.Parse(Resource[n * StageInt - (StageInt - 5)]);
		Hall = Resource[n * StageInt - (StageInt - 6)];
		MapGimmick = Resource[n * StageInt - (StageInt - 7)];
		MapFloor = Resource[n * StageInt - (StageInt - 8)];
		StageBilliard.ClearOrder = "0";	//スコアモードに順番はない (BilliardManager はスコアモードでも StageBilliard.ClearOrder を読む)
	}
}
