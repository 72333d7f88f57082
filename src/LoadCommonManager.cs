/*
 * On Start it asks the server once for the player's rating list and, when a usable first entry
 * arrives, writes its excellent count into excellentText.
 */
using UnityEngine;
using UnityEngine.UI;
using Cross.WebService;

/// <summary>
/// 投げた時の評価一連データ
/// </summary>
public class LoadCommonManager : MonoBehaviour {
	//エクセレットのテキスト
	[SerializeField]
	private Text excellentText;

	//グレイトのテキスト
	[SerializeField]
	private Text greatText;

	//グットのテキスト
	[SerializeField]
	private Text goodText;

	//ミスのテキスト
	[SerializeField]
	private Text missText;

	//確率のテキスト
	[SerializeField]
	private Text shootRate;

	// Use this for initialization
	void Start () {
		LoadSeverData();
	}

	/// <summary>
	/// サーバーからデータ受け取る
	/// </summary>
	private void LoadSeverData(){
		LoadCommonService.LoadLoadCommonUser(m => {
			// Returns without touching the UI when the reply is null, its list is empty or its
			// first entry is null.
			if (m == null || m.list.Length == 0 || m.list[0] == null) return;
			excellentText.text = ("Excellent : "+m.list[0].excellent.Value);//エクセレット
		});
	}
}
