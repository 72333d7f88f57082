/*
 * Drives one entry in the ball character list. Initialize fills its texts and sprites from the
 * given values. Taps are told apart from drags: OnPointerDown records the press and Update checks
 * the release distance before selecting. The buy button passes to ballChangeManager only for
 * entries not yet bought.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class BallChangeItem : MonoBehaviour , IPointerDownHandler
{
    [SerializeField]
    private BallChangeManager ballChangeManager;
    [SerializeField]
    private Image backBoard;
    [SerializeField]
    private Image characterButton;
    [SerializeField]
    private Image characterImage;
    [SerializeField]
    private GameObject setText;
    [SerializeField]
    private Text nameText;
    [SerializeField]
    private Text priceText;
    [SerializeField]
    private Text skillText;
    [SerializeField]
    private Image buyButton;
    [SerializeField]
    private Text labelText;
    [SerializeField]
    private Sprite characterButtonGreenSprite;
    [SerializeField]
    private Sprite characterButtonOrangeSprite;
    [SerializeField]
    private Sprite buyButtonOrangeSprite;
    [SerializeField]
    private Sprite buyButtonBrownSprite;

    /// <summary>
    /// Passed back to CharacterChange along with number. It keeps its last value, 0 at first,
    /// whenever Initialize gets a negative n.
    /// </summary>
    private int geneNum;
    private int number;
    private bool buyFlg;
    private bool tapFlg = false;
    private Vector3 downPositin = Vector3.zero;
    private Vector3 upPositin = Vector3.zero;

    public void Initialize(int num, string name, Sprite sprite, int price, float skillRate, bool buy, bool set, int n)
    {
        number = num;
        buyFlg = buy;

        nameText.text = name;

        priceText.text = "x" + price.ToString();

        // skillRate is shown as x followed by the rate and the times suffix, for example x1.5 and
        // the suffix.
        skillText.text = "x" + skillRate.ToString() + "倍";

        if (buy)
        {
            buyButton.sprite = buyButtonBrownSprite;
            labelText.text = "購入済";
        }else
        {
            buyButton.sprite = buyButtonOrangeSprite;
            labelText.text = "買う";
        }

        characterImage.sprite = sprite;

        // A set entry gets the green button, the set marker and a white backboard; others get
        // orange and gray.
        if (set)
        {
            characterButton.sprite = characterButtonGreenSprite;
            this.setText.SetActive(true);
            backBoard.color = Color.white;
        }
        else
        {
            characterButton.sprite = characterButtonOrangeSprite;
            this.setText.SetActive(false);
            backBoard.color = Color.gray;
        }

        if (n >= 0)
        {
            geneNum = n;
        }
    }

    public void SelectButton()
    {
        ballChangeManager.CharacterChange(number, geneNum);
    }

    public void BuyButton()
    {
        // An already bought entry ignores the buy press.
        if (buyFlg)
        {
            return;
        }
        ballChangeManager.BallBuyDialogSet(number);
    }

    public void BackBoardColorChange(bool select)
    {
        if (select)
        {
            backBoard.color = Color.white;
        }
        else
        {
            backBoard.color = Color.gray;
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        tapFlg = true;
        downPositin = Input.mousePosition;
    }

    void Update()
    {
        if (!tapFlg)
        {
            return;
        }

        // Update polls for the release because only the press arrives as a pointer event.
        if (Input.GetMouseButtonUp(0))
        {
            upPositin = Input.mousePosition;
            // A release more than 30 pixels from the press counts as a drag, such as scrolling the
            // list, and cancels the tap. For example, a press at (100, 200) and a release at (100,
            // 240) are 40 apart, so nothing is selected. A press recorded exactly at the screen
            // origin also cancels.
            if (downPositin == Vector3.zero || Vector3.Distance(downPositin, upPositin) > 30)
            {
                downPositin = Vector3.zero;
                upPositin = Vector3.zero;
                tapFlg = false;
                return;
            }
            tapFlg = false;
            SelectButton();
        }
    }
}
