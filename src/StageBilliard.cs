/*
 * Stage table of the billiard mode, in StageShoot's form: one flat string table Resource and
 * StageSet(n), which slices row n and parses each column into a static field. BilliardManager
 * reads the limits, the medal thresholds, the clear order, the goal walls and the two 12 x 9 maps
 * (gimmicks and enemies, special floors) of the stage being played; RightLeft reads DefenseSpeed.
 * Before the first StageSet the fields hold stage 1's limits and a blank board, and ClearOrder is
 * "0" (no order), which is what score mode reads.
 */
using System.Globalization;
using UnityEngine;

/// <summary>
/// ビリヤードモードのステージデータ
/// </summary>
public class StageBilliard : MonoBehaviour
{
	public static int DeathMoves = 5;		//手数の上限 (0 以下 = 無制限。ただし★判定は残り手数で行うので全ステージ 1 以上)
	public static int DeathMiss;			//ミスの上限 (0 以下 = 無制限)
	public static int Star1 = 3;			//残り手数がこれ以上で★2
	public static int Star2 = 4;			//残り手数がこれ以上で★3 (Star1 以上)
	public static string ClearOrder = "0";	//落とす順番。敵の種類 1〜9 を ',' 区切り、"0" = 順番なし
	public static string Hall = "1,1,1";	//ゴール壁の種類 GoalWall.Type を ',' 区切り (goalWallArray の順に1つずつ)
	public static float DefenseSpeed = 1;	//動く壁 (RightLeft) の速さの倍率
	public static string MapGimmick = Blank;	//ボール・敵・ギミックの配置 (12行 x 9列 = 108文字)
	public static string MapFloor = Blank;	//特殊な床の配置 (12行 x 9列 = 108文字)

	/// <summary>
	/// 何も置かない盤 (12行 x 9列、すべて '.')。StageScoreMode も使う
	/// </summary>
	public const string Blank =
		"........." +
		"........." +
		"........." +
		"........." +
		"........." +
		"........." +
		"........." +
		"........." +
		"........." +
		"........." +
		"........." +
		".........";

	/// <summary>
	/// 1行の列数 (id + 9項目)
	/// </summary>
	private const int StageInt = 10;

	/// <summary>
	/// ステージ数 (Resource の行数)
	/// </summary>
	public static int StageMax
	{
		get { return (Resource.Length - 1) / StageInt; }
	}

	/// <summary>
	/// ステージ表。先頭の "" は詰め物で、ステージ n は n*10-9 から n*10 まで。
	/// 列: id, DeathMoves, DeathMiss, Star1, Star2, ClearOrder, Hall, DefenseSpeed, MapGimmick, MapFloor
	/// マップは上の行から順に 9 文字ずつ 12 行 (左上が 0 番、右下が 107 番)。
	/// MapGimmick の文字 (BilliardManager.StageGenerate):
	///   '.' なし  '@' 自分のボールの初期位置
	///   '1'〜'9' 敵 (種類 1〜9)  '-' Death の敵 (落ちても元の位置に戻る。クリア数・順番に含めない)
	///   'a' 壊れない壁 'b' 'c' 'd' 耐久 1〜3 の壁 (Barrier0〜3)
	///   'e' 'f' 'g' 右へ動く壁 耐久 なし/1/2  'h' 'i' 'j' 左へ動く壁  'k' 'l' 'm' 上へ動く壁  'n' 'o' 'p' 下へ動く壁
	///   'q' 回転 (左右端の列では内側へ寄せる)  'r' バンパー  's' ワープ床 (置いた順に次の 's' へ、最後は最初へ)
	///   't' 点滅する壁  'u' 'v' ワープする壁 耐久 なし/1
	///   '→' '←' '↑' '↓' 向きを変える床  'z' 岩
	/// MapFloor の文字: '.' なし  '1' 床 floorList[0]  '2' 床 floorList[1]
	/// Hall の数字 (GoalWall.Type): 0 穴  1 吸い込む穴  2 跳ね返る壁  3 自分のボールで壊れる壁  4 左右に動く壁。
	/// ゴール壁は3本を想定 (シーンの goalWallArray が3本より多いと GoalGenerate が範囲外で止まる)。
	/// ClearOrder がある行は、盤上の Death 以外の敵をすべて1回ずつ並べる。
	/// チュートリアルは 1, 2, 4, 6, 7。
	/// </summary>
	public static string[] Resource = {
		""
		// 1: チュートリアル (狙って弾く)。敵1体、穴は全部吸い込み、ミス無制限
		,"1","5","0","3","4","0","1,1,1","1"
		,	"........." +
			"........." +
			"........." +
			"....1...." +
			"........." +
			"........." +
			"........." +
			"........." +
			"........." +
			"........." +
			"....@...." +
			"........."
		,Blank
		// 2: チュートリアル (手数とミスの説明のあとに1打)。敵2体、ミス3
		,"2","5","3","2","3","0","0,0,0","1"
		,	"........." +
			"........." +
			"........." +
			"..1...2.." +
			"........." +
			"........." +
			"........." +
			"........." +
			"........." +
			"........." +
			"....@...." +
			"........."
		,Blank
		// 3: 壁 (壊れない壁、耐久1・2の壁)。ゴールは 壁/穴/壁 で、敵は中央寄り
		,"3","8","3","3","5","0","2,0,2","1"
		,	"........." +
			"........." +
			"...1.2..." +
			"........." +
			"....3...." +
			".aa...aa." +
			"...b.b..." +
			"........." +
			"........." +
			"..c...c.." +
			"....@...." +
			"........."
		,Blank
		// 4: チュートリアル (アイテムで自由に置く)。正面を壊れない壁でふさぐ
		,"4","6","3","2","3","0","1,1,1","1"
		,	"........." +
			"........." +
			"...1.2..." +
			"........." +
			"........." +
			"........." +
			"........." +
			"........." +
			"..aaaaa.." +
			"........." +
			"....@...." +
			"........."
		,Blank
		// 5: ゴール壁 (壊れる壁/吸い込む穴/壊れる壁) と耐久3の壁
		,"5","8","4","2","4","0","3,1,3","1"
		,	"........." +
			"........." +
			"..4.5.6.." +
			"........." +
			"........." +
			"...d.d..." +
			"........." +
			"........." +
			"........." +
			"........." +
			"....@...." +
			"........."
		,Blank
		// 6: チュートリアル (順番に落とす)。1 → 2 → 3
		,"6","6","3","2","3","1,2,3","0,0,0","1"
		,	"........." +
			"........." +
			"........." +
			"..2.1.3.." +
			"........." +
			"........." +
			"........." +
			"........." +
			"........." +
			"........." +
			"....@...." +
			"........."
		,Blank
		// 7: チュートリアル (落としてはいけない敵)。Death を正面と間に置き、中央のゴールは壁
		,"7","6","3","2","3","0","1,2,1","1"
		,	"........." +
			"........." +
			"..1.-.2.." +
			"........." +
			"........." +
			"....-...." +
			"........." +
			"........." +
			"........." +
			"........." +
			"....@...." +
			"........."
		,Blank
		// 8: 動く壁 (右・左・上・下、耐久 なし/1/2) と左右に動くゴール壁。速さ 1.5 倍
		,"8","10","5","4","6","0","0,4,0","1.5"
		,	"........." +
			"..1.2.3.." +
			"........." +
			".e..f..g." +
			"........." +
			".h..i..j." +
			"........." +
			"k.l...m.n" +
			"..o...p.." +
			"........." +
			"....@...." +
			"........."
		,Blank
		// 9: 床のギミック (回転・バンパー・点滅・ワープ・向き・岩)、特殊な床、Death 入りの順番 (1 → 2)
		,"9","10","5","4","6","1,2","1,3,1","1"
		,	"........." +
			".1..-..2." +
			"........." +
			"q...r...t" +
			"........." +
			"..u...v.." +
			"s.......s" +
			".→.....←." +
			"......z.." +
			".↑.....↓." +
			"....@...." +
			"........."
		,	"........." +
			"........." +
			"111...222" +
			"111...222" +
			"........." +
			"........." +
			"........." +
			"........." +
			"........." +
			"........." +
			"........." +
			"........."
	};

	/// <summary>
	/// ステージ n (1〜StageMax) を読み込む
	/// </summary>
	public static void StageSet(int n)
	{
		//k 列目 (id = 1) は n*StageInt - (StageInt - k)
		DeathMoves = int.Parse(Resource[n * StageInt - (StageInt - 2)]);
		DeathMiss = int.Parse(Resource[n * StageInt - (StageInt - 3)]);
		Star1 = int.Parse(Resource[n * StageInt - (StageInt - 4)]);
		Star2 = int.Parse(Resource[n * StageInt - (StageInt - 5)]);
		ClearOrder = Resource[n * StageInt - (StageInt - 6)];
		Hall = Resource[n * StageInt - (StageInt - 7)];
		DefenseSpeed = float.Parse(Resource[n * StageInt - (StageInt - 8)], CultureInfo.InvariantCulture);
		MapGimmick = Resource[n * StageInt - (StageInt - 9)];
		MapFloor = Resource[n * StageInt - (StageInt - 10)];
	}
}
