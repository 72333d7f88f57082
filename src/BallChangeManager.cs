/*
 * Runs the ball selection screen: ItemGenerate clones one BallChangeItem per ball in a fixed
 * display order, CharacterChange previews a ball and saves it as the selection only if it is
 * owned, and the buy dialog spends coins to mark a ball as owned. Ownership and selection live in
 * PlayerPrefs under "BallSave" plus the ball number and under SelectBallSave. Ball numbers start
 * at 1, and list indexes are one lower. LateUpdate keeps the item highlight and three extra
 * objects in step with setNumber. A purchase also sends two history records through
 * Service.InsertCommonHistory.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

using Cross.WebService;
using LitJson;

public class BallChangeManager : MonoBehaviour
{
	public const string SelectBallSave = "SelectBallSave";

	/// <summary>
	/// Parallel per-ball data where entry k belongs to ball number k+1, so the five lists must keep
	/// the same length and order.
	/// </summary>
	[SerializeField] private List<string> nameList = new List<string>();
	[SerializeField] private List<string> explanatoryList = new List<string>();
	[SerializeField] private List<Sprite> spriteList = new List<Sprite>();
	[SerializeField] private List<int> priceList = new List<int>();
	[SerializeField] private List<float> skillRateList = new List<float>();

	[SerializeField] private List<GameObject> characterObjectList = new List<GameObject>();

	[SerializeField] private List<BallChangeItem> ballChangeItemList = new List<BallChangeItem>();
	[SerializeField] private BallChangeItem ballChangeItem;

	[SerializeField] private Text explanatoryText;

	[SerializeField] private Image setButtonImage;
	[SerializeField] private Sprite greenSprite;
	[SerializeField] private Sprite orangeSprite;
	[SerializeField] private Sprite graySprite;

	[SerializeField] private GameObject buyDialog;
    [SerializeField] private GameObject shopDialog;
	[SerializeField] private Image buyDialogIcon;
	[SerializeField] private Text buyDialogPrice;

	[SerializeField] private GameObject sliver5;
	[SerializeField] private GameObject sliver6;
	[SerializeField] private GameObject sliver9;

	private int button;
	/// <summary>
	/// Ball number currently previewed or being bought; LateUpdate highlights it and BallBuyButton
	/// grants it.
	/// </summary>
	private int setNumber = 1;
    private int nowPrice = 100;

	private int geneNumber = 1;

    /// <summary>
    /// PlayerPrefs.GetInt yields 0 for an absent key, so 0 means no ball was ever selected.
    /// </summary>
    public static int SelectBall
    {
        get
        {
			return PlayerPrefs.GetInt(SelectBallSave);
		}

        set
        {
			PlayerPrefs.SetInt(SelectBallSave, value);
        }
    }

    /// <summary>
    /// A stored 1 marks an owned ball and is saved at once; BallLoad returns 0 for a ball never
    /// recorded.
    /// </summary>
    public static void BallRecord(int num, int value)
    {
        PlayerPrefs.SetInt("BallSave" + num, value);
        PlayerPrefs.Save();
    }

    public static int BallLoad(int num)
    {
        return PlayerPrefs.GetInt("BallSave" + num);
    }

	void Start()
	{
		// If no selection is saved or ball 1 is not owned, ball 1 is granted and selected before
		// the items are built; on a first launch both reads give 0.
		if (SelectBall == 0 || BallLoad(1) == 0)
		{
			BallRecord(1, 1);

			SelectBall = 1;

			PlayerPrefs.Save();
		}
		
		ItemGenerate();

		CharacterChange(SelectBall, geneNumber);
	}

	void LateUpdate()
	{
		// Slot i shows ball index tempNum (slots 0 to 8 map to indexes 0,1,2,7,3,6,4,8,5);
		// ItemGenerate and CharacterChange repeat this table, so change all three together.
		// Example: slot 3 shows ball 8 and is highlighted when setNumber is 8.
		for(int i = 0, num = ballChangeItemList.Count; i < num; i++)
		{
			int tempNum = 0;

			switch (i)
			{
				case 0:
					tempNum = 0;
					break;

				case 1:
					tempNum = 1;
					break;

				case 2:
					tempNum = 2;
					break;

				case 3:
					tempNum = 7;
					break;

				case 4:
					tempNum = 3;
					break;

				case 5:
					tempNum = 6;
					break;

				case 6:
					tempNum = 4;
					break;

				case 7:
					tempNum = 8;
					break;

				case 8:
					tempNum = 5;
					break;
			}

			if (ballChangeItemList[i] == null)
			{
				continue;
			}

			if (tempNum + 1 == setNumber)
			{
				ballChangeItemList[i].BackBoardColorChange(true);
			}
			else
			{
				ballChangeItemList[i].BackBoardColorChange(false);
			}
		}

		// Each of the three objects is shown only while ball 5, 6 or 9 respectively is previewed.
		if (setNumber == 5)
		{
			sliver5.SetActive(true);
		}
		else
		{
			sliver5.SetActive(false);
		}

		if (setNumber == 6)
		{
			sliver6.SetActive(true);
		}
		else
		{
			sliver6.SetActive(false);
		}

		if (setNumber == 9)
		{
			sliver9.SetActive(true);
		}
		else
		{
			sliver9.SetActive(false);
		}
	}

	void ItemGenerate()
	{
		// Builds the items in display order using the same slot table; each clone sits beside the
		// template and gets its slot position i+1 as the last argument.
		for (int i = 0, num = explanatoryList.Count; i < num; i++)
		{
			int tempNum = 0;

			switch (i)
			{
				case 0:
					tempNum = 0;
					break;

				case 1:
					tempNum = 1;
					break;

				case 2:
					tempNum = 2;
					break;

				case 3:
					tempNum = 7;
					break;

				case 4:
					tempNum = 3;
					break;

				case 5:
					tempNum = 6;
					break;

				case 6:
					tempNum = 4;
					break;

				case 7:
					tempNum = 8;
					break;

				case 8:
					tempNum = 5;
					break;
			}

			if(explanatoryList[tempNum] == null)
			{
				continue;
			}

			bool buyFlg = false;
			bool selectFlg = false;

			if(BallLoad(tempNum + 1) == 1)
			{
				buyFlg = true;
			}

			if (SelectBall == tempNum + 1)
			{
				selectFlg = true;
			}

			BallChangeItem tempScript = Instantiate(ballChangeItem);
			tempScript.transform.SetParent(ballChangeItem.transform.parent, false);

			tempScript.Initialize(tempNum + 1, nameList[tempNum], spriteList[tempNum], priceList[tempNum], skillRateList[tempNum], buyFlg, selectFlg, i + 1);

			ballChangeItemList.Add(tempScript);

			tempScript.gameObject.SetActive(true);
		}
	}

	public void CharacterChange(int charaNum, int gNum)
	{
		// An unowned ball is only previewed: its object, text and highlight change, but the saved
		// selection stays as it was.
		if(BallLoad(charaNum) == 1)
		{
			SelectBall = charaNum;

			PlayerPrefs.Save();
		}

		for (int i = 0, num = characterObjectList.Count; i < num; i++)
		{
			if (characterObjectList[i] == null)
			{
				continue;
			}

			if (charaNum - 1 == i)
			{
				characterObjectList[i].SetActive(true);
			}
			else
			{
				characterObjectList[i].SetActive(false);
			}
		}

		explanatoryText.text = explanatoryList[charaNum - 1];

		setNumber = charaNum;

		geneNumber = gNum;

		// Re-initializes every item so the bought and selected flags match PlayerPrefs, passing -1
		// where ItemGenerate passed the slot position.
		for (int i = 0, num = ballChangeItemList.Count; i < num; i++)
		{
			int tempNum = 0;

			switch (i)
			{
				case 0:
					tempNum = 0;
					break;

				case 1:
					tempNum = 1;
					break;

				case 2:
					tempNum = 2;
					break;

				case 3:
					tempNum = 7;
					break;

				case 4:
					tempNum = 3;
					break;

				case 5:
					tempNum = 6;
					break;

				case 6:
					tempNum = 4;
					break;

				case 7:
					tempNum = 8;
					break;

				case 8:
					tempNum = 5;
					break;
			}

			if (ballChangeItemList[i] == null)
			{
				continue;
			}

			bool buyFlg = false;
			bool selectFlg = false;

			if (BallLoad(tempNum + 1) == 1)
			{
				buyFlg = true;
			}

			if (SelectBall == tempNum + 1)
			{
				selectFlg = true;
			}
		
			ballChangeItemList[i].Initialize(tempNum + 1, nameList[tempNum], spriteList[tempNum], priceList[tempNum], skillRateList[tempNum], buyFlg, selectFlg, -1);
		}
	}

	public void LeftRightButtonChange(int vec)
	{
		// Steps through balls in display order 1,2,3,8,4,7,5,9,6 with wraparound; a positive vec
		// moves forward, otherwise back. Example: from 6 forward gives 1, from 1 back gives 6.
		int tempNum = setNumber + vec;

		if (vec > 0)
		{
			switch (setNumber)
			{
				case 1:
					tempNum = 2;
					break;

				case 2:
					tempNum = 3;
					break;

				case 3:
					tempNum = 8;
					break;

				case 8:
					tempNum = 4;
					break;

				case 4:
					tempNum = 7;
					break;

				case 7:
					tempNum = 5;
					break;

				case 5:
					tempNum = 9;
					break;

				case 9:
					tempNum = 6;
					break;

				case 6:
					tempNum = 1;
					break;
			}
		}
		else
		{
			switch (setNumber)
			{
				case 1:
					tempNum = 6;
					break;

				case 2:
					tempNum = 1;
					break;

				case 3:
					tempNum = 2;
					break;

				case 8:
					tempNum = 3;
					break;

				case 4:
					tempNum = 8;
					break;

				case 7:
					tempNum = 4;
					break;

				case 5:
					tempNum = 7;
					break;

				case 9:
					tempNum = 5;
					break;

				case 6:
					tempNum = 9;
					break;
			}
		}

		CharacterChange(tempNum, tempNum);
	}

	public void BallBuyDialogSet(int num)
	{
		// num is a 1-based ball number; setting setNumber here makes BallBuyButton grant this
		// ball.
		nowPrice = priceList[num - 1];
		setNumber = num;

		buyDialog.SetActive(true);

		buyDialogIcon.sprite = spriteList[num - 1];
		buyDialogPrice.text = "x" + nowPrice.ToString();
	}

	public void BallBuyButton()
	{
		// With too few coins the shop dialog opens, the buy dialog stays open and nothing is
		// spent.
		if (ItemManager.Coin < nowPrice)
		{
            shopDialog.SetActive(true);

			return;
		}

		ItemManager.Coin -= nowPrice;
		// Ownership is recorded before CharacterChange, so its owned check passes and the new ball
		// becomes the saved selection.
		BallRecord(setNumber, 1);
		PlayerPrefs.Save();
        CharacterChange(setNumber, geneNumber);
		buyDialog.SetActive(false);

		// Sent after the purchase, so the records carry the new ownership and the reduced coin
		// count.
		HaveBallDataSend();
		BuyBallDataSend2();
	}

	private void BuyBallDataSend2()
	{
		// One-hot flags for twelve balls, which relies on SelectBall already being the bought
		// ball: buying ball 4 sets only tempList[3] to 1.
		int[] tempList = new int[12];

		tempList[SelectBall - 1] = 1;

		Service.InsertCommonHistory(
							7,
							Utility.GenerateId,
							null,
							null,
							tempList[0],
							tempList[1],
							tempList[2],
							tempList[3],
							tempList[4],
							tempList[5],
							tempList[6],
							tempList[7],
							tempList[8],
							tempList[9],
							tempList[10],
							tempList[11],
							null, null, null, null, null, null,
							null, null, null, null, null, null,
							null, null, null, null, null, null,
							null,
							null,
							null
						);
	}

	private void HaveBallDataSend()
	{
		// Reports the ownership value of balls 1 to 12 together with the current coin count.
		Service.InsertCommonHistory(
							8,
							Utility.GenerateId,
							null,
							null,
							BallLoad(1),
							BallLoad(2),
							BallLoad(3),
							BallLoad(4),
							BallLoad(5),
							BallLoad(6),
							BallLoad(7),
							BallLoad(8),
							BallLoad(9),
							BallLoad(10),
							BallLoad(11),
							BallLoad(12),
							null, null, null, null, null, null,
							null, null, null, null, null, null,
							null, null, null, null, null,
						    ItemManager.Coin,
							null,
							null,
							null
						);
	}
}
