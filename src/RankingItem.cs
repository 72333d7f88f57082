/*
 * Fills one ranking row. Initialize writes the rank with an ordinal suffix, the score, the name
 * (or NO NAME) and the country, then picks a ball sprite by one-based ball type. The first
 * OnEnable of each instance bumps RankingManager.GenerateCount.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System;

/// <summary>
/// ランキング１ひとくくり
/// </summary>
public class RankingItem : MonoBehaviour 
{
	[SerializeField]
	private List<Sprite> ballSpriteList = new List<Sprite>(); //!< ボールのスプライトリスト

	//順位表示テキスト
	[SerializeField]
	private Text numberText;
	
	//スコア表示テキスト
	[SerializeField]
	private Text scoreText;
	
	//名前表示テキスト
	[SerializeField]
	private Text nameText;
	
	//国名表示テキスト
	[SerializeField]
	private Text countryText;


    [SerializeField]
    private Image ballImage;

    public GameObject itemChild;

	/// <summary>
	/// 初期化 
	/// </summary>
	/// <param name="number">自分のランキング番号</param>
	/// <param name="score">スコア</param>
	/// <param name="name">名前</param>
	/// <param name="date">生成日時</param>
	/// <param name="country">国コード</param>
	public void Initialize(int number, int score, string name, DateTime date, string country, int ballType, int rankingType)
	{
		// 1, 2 and 3 get st, nd and rd, and every number above 3 gets th; zero or below leaves
		// numberText unchanged.
		if (number == 1)
			numberText.text = number + "st";
		if (number == 2)
			numberText.text = number + "nd";
		if (number == 3)
			numberText.text = number + "rd";
		if (number > 3)
			numberText.text = number + "th";


		scoreText.text = string.Empty + score;

		if (string.IsNullOrEmpty(name))
		{
			nameText.text = "NO NAME";
		}
		else
		{
			nameText.text = name;
		}
		countryText.text = string.Empty + country + string.Empty;



		// Type 0 is treated as 1 so that it maps to the first sprite.
		if (ballType == 0)
		{
			ballType = 1;
		}

		// Keeps the current sprite if the list is empty or too short: type 4 with three sprites
		// returns here.
		if ((ballSpriteList == null) || (ballSpriteList.Count == 0) || (ballSpriteList.Count < ballType)) return;

		this.ballImage.sprite = ballSpriteList[ballType - 1];
	}

	private int count = 0;
	void OnEnable()
	{
		// count makes the increment happen once per instance, however often the row is re-enabled.
		if (count == 0)
		{
			RankingManager.GenerateCount ++;
		}
		count ++;
	}

	// Use this for initialization
	void Start () 
	{

	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
}
