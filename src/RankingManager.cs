/*
 * Drives the ranking screen. Enabling the object shows a loading label and arms a one-time rebuild
 * that the next Update performs. A rebuild fills the player's own panel from saved preferences and
 * score-mode statistics, destroys the previous rows, then requests the score ranking. In the
 * request's callback it creates up to 100 rows and sets the player's rank text. Each frame, Update
 * also hides the child of any row scrolled outside the visible band.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using Cross;
using Cross.WebService; 
using Cross.Android.Ad;

public class RankingManager : MonoBehaviour {

	public const string TotatlScoreSave = "TotalScoreSave";
	public const string UserNameSave    = "UserNameSave";

	//ランキングプレファブ
	[SerializeField] private RankingItem rankingItem;

	//ランキングリストCanvas
	[SerializeField] private RectTransform content;

	//キャラクタ画像リスト
	[SerializeField] private List<Sprite> ballSpriteList = new List<Sprite>();

	//ランキングアイテムリスト
	[SerializeField] private List<RankingItem> rankingItemList;

	//タブ操作
	[SerializeField] private Image scoreTab;
	//タブ操作
	[SerializeField] private Image totalTab;

	[SerializeField] private Image comboTab;

	//タブ画像
	[SerializeField] private Sprite tab1;

	//タブ画像
	[SerializeField] private Sprite tab2;

	//NowLoadingText
	[SerializeField] private Text nowLoadingText;

	//自分のニックネーム
	[SerializeField] private Text userYourNameText;

	//自分の順位
	[SerializeField] private Text userYourNumberText;

	///自分の国コード
	[SerializeField] private Text userYourCountryText;

	///スコアモードでのハイスコア記録
	[SerializeField] private Text userBestScoreText;

	///スコアモードでのベストプレイ回数
	[SerializeField] private Text userBestNumText;

	///スコアモードでのトータルプレイ回数
	[SerializeField] private Text userTotalNumText;

	///選択ボール画像
	[SerializeField] private Image ballImage;

	//名前入力
	[SerializeField] private InputField inputField;

	/// <summary>
	/// Set in OnEnable and cleared after the first Update, so the list is built once per enable
	/// rather than every frame.
	/// </summary>
	private bool generateFlg = false;
	/// <summary>
	/// Reset to zero on enable; Update hides the loading label once it reaches 90.
	/// </summary>
	public static int GenerateCount;


	/// <summary>
	/// Backed by PlayerPrefs, so the value survives restarts; a missing key reads as 0.
	/// </summary>
	public static int TotatlScore {
		get{
			return PlayerPrefs.GetInt(TotatlScoreSave);
		}
		set{
			PlayerPrefs.SetInt(TotatlScoreSave, value);
		}
	}

	/// <summary>
	/// A missing key reads as an empty string, which GenerateItemHigh shows as NO NAME.
	/// </summary>
	public static string UserName {
		get{
			return PlayerPrefs.GetString(UserNameSave);
		}
		set{
			PlayerPrefs.SetString(UserNameSave, value);
		}
	}

	private void OnEnable(){
		
		nowLoadingText.gameObject.SetActive (true);

		generateFlg = true;

		GenerateCount = 0;
	}

	void Update () {
		//ランキングを遷移したら1回のみ生成
		if (generateFlg == true) {
			GenerateItemHigh ();
			generateFlg = false;
		}
	
		if (GenerateCount >= 90) {
			nowLoadingText.gameObject.SetActive (false);
		}
	
		//ランキングがスクロールエリアでみえなくなった時の処理
		if (rankingItemList != null || rankingItemList.Count != 0) {
			for (int i = 0; i < rankingItemList.Count; i++) {
				if (rankingItemList [i] == null) {
					continue;
				}
				// Rows whose world y is beyond 4.453 in either direction hide their itemChild; a
				// row at y 0 stays shown.
				if (rankingItemList [i].transform.position.y > 4.453f || rankingItemList [i].transform.position.y < -4.453f) {
					rankingItemList [i].itemChild.gameObject.SetActive (false);
				} else {
					rankingItemList [i].itemChild.gameObject.SetActive (true);
				}
			}
		}
	}

	/// <summary>
	/// Blank input is ignored; otherwise the name is saved locally, sent with no callbacks, and the
	/// list is rebuilt at once.
	/// </summary>
	public void NameSet(){
		if (inputField.text.Length > 0) {
			UserName = inputField.text;
			RankingService.UpdateName (inputField.text, null, null, null);
			GenerateItemHigh ();
			inputField.text = string.Empty;
		}
	}

	//ランキング情報を生成
	public void GenerateItemHigh(){
		userYourNumberText.text = "ランク外";
		userYourCountryText.text =  Utility.CountryCode;

		//ユーザーネーム
		if (string.IsNullOrEmpty (UserName)) {
			userYourNameText.text = "NO NAME";
		} else {
			userYourNameText.text = UserName;
		}
		bool          rankInFlg   = false;

		userBestScoreText.text = BilliardManager.ScoreModeScoreBest.ToString ();
		userBestNumText.text = BilliardManager.ScoreModeNumBest.ToString ();
		userTotalNumText.text = BilliardManager.ScoreModeTotalNum.ToString ();

		CharacterImageSet ();

		if (rankingItemList != null || rankingItemList.Count != 0) {
			for (int i = 0; i < rankingItemList.Count; i++) {
				GameObject.Destroy (rankingItemList [i].gameObject);
			}
			rankingItemList = new List<RankingItem> ();
		}

		RankingService.LoadRankingScore (
			(Ranking m) => {
				nowLoadingText.gameObject.SetActive (false);
				// A null ranking, an empty list or a null first entry leaves the panel with no
				// rows.
				if (m == null || m.list.Length == 0 || m.list [0] == null) {
					return;
				}
				for (int i = 0; i < m.list.Length; i++) {
					if (m.list [i] == null) {
						continue;
					}
					if (m.list [i].generateId == Utility.GenerateId) {
						// Suffix from the 1-based rank: index 0 gives 1st, index 2 gives 3rd and
						// index 9 gives 10th.
						if(i+1 == 1){
							userYourNumberText.text = (i+1) + "st";
						}
						if(i+1 == 2){
							userYourNumberText.text = (i+1) + "nd";
						}
						if(i+1 == 3){
							userYourNumberText.text = (i+1) + "rd";
						}
						if(i+1 > 3){
							userYourNumberText.text = (i+1) + "th";
						}
						rankInFlg = true;
					}
					// Rows are created only for the first 100 entries, but the player's own rank
					// is still found further down.
					if (i < 100) {
						//ランキングを生成
						RankingItem obj = Instantiate (rankingItem);
						obj.transform.SetParent (content, false);
						obj.Initialize (i + 1, (int)m.list [i].score, m.list [i].userName, m.list [i].updateDatetime, m.list [i].countryCode, (int)m.list [i].int01, 0);
									
						//リストに加える
						rankingItemList.Add (obj);
						obj.gameObject.SetActive (true);
					}
				}
		});
	}

	//CharacterImage
	private void CharacterImageSet(){

		// SelectBall is 1-based: with three sprites, SelectBall 3 shows index 2, while a value
		// above the count leaves the image unchanged.
		if (ballSpriteList == null || ballSpriteList.Count == 0 || ballSpriteList.Count < BallChangeManager.SelectBall ) {
			return;
		}
		ballImage.sprite = ballSpriteList [BallChangeManager.SelectBall-1];
	}



}
