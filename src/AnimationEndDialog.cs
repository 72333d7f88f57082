/*
 * Decides in Start whether this run should ask for an app rating, using two PlayerPrefs integers.
 * Update then waits for the animator to reach soundTimer and a further dialogTimer seconds before
 * showing the dialog once. The guard dialog goes up as soon as asking is decided, and each of the
 * three button handlers stores its choice and hides both dialogs.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;

public class AnimationEndDialog : MonoBehaviour
{
    public const string AppRateFlgSave = "AppRateFlgSave";
    public const string AppRateCountSave = "AppRateCountSave";

    [SerializeField]
    private Animator firstTutaAnim;
    [SerializeField]
    private GameObject dialog;
    [SerializeField]
    private GameObject guardDialog;
    [SerializeField]
    private BilliardManager billiardManager;
    [SerializeField]
    private float soundTimer = 0.99f;
    private float dialogTimer = 0.25f;
    
    protected AnimatorStateInfo firstTutaAnimInfo;

    private bool firstFlg;
    private bool firstFlg2;
    private bool rateFlg;

    public static int AppRateFlg
    {
        get
        {
            return PlayerPrefs.GetInt(AppRateFlgSave);
        }
        set
        {
            PlayerPrefs.SetInt(AppRateFlgSave, value);
        }
    }

    public static int AppRateCount
    {
        get
        {
            return PlayerPrefs.GetInt(AppRateCountSave);
        }
        set
        {
            PlayerPrefs.SetInt(AppRateCountSave, value);
        }
    }

    private void Start()
    {
        // AppRateCount reads 0 when unset and rises by one per Start, so with no rating stored the
        // prompt appears on the sixth run, when the count reads 5. If the count has already passed
        // 5 it is never 5 again unless Negative resets it to 0.
        if(AppRateFlg == 0 && AppRateCount == 5)
        {
            rateFlg = true;
            guardDialog.SetActive(true);
        }
        AppRateCount++;
    }

    void Update()
    {
        if(!rateFlg) {
            return;
        }

        firstTutaAnimInfo = firstTutaAnim.GetCurrentAnimatorStateInfo(0);
        if (firstTutaAnimInfo.normalizedTime >= soundTimer && !firstFlg)
        {
            firstFlg = true;
        }

        // firstFlg2 makes the countdown and SetActive run only once; with the default 0.25 the
        // dialog appears a quarter second after the animation point.
        if (firstFlg && !firstFlg2)
        {
            dialogTimer -= Time.deltaTime;
            if (dialogTimer < 0)
            {
                dialog.SetActive(true);
                firstFlg2 = true;
            }
        }
    }

    public void Positive()
    {
        Application.OpenURL("market://details?id=com.obveza.slidechicken");
        AppRateFlg = 1;
        PlayerPrefs.Save();
        dialog.SetActive(false);
        guardDialog.SetActive(false);

        // Only the positive answer grants 300 coins and calls billiardManager.RateIncentive.
        ItemManager.Coin += 300;
        billiardManager.RateIncentive();
    }

    public void Neutral()
    {
        AppRateFlg = 1;
        PlayerPrefs.Save();
        dialog.SetActive(false);
        guardDialog.SetActive(false);
    }

    public void Negative()
    {
        AppRateCount = 0;
        PlayerPrefs.Save();
        dialog.SetActive(false);
        guardDialog.SetActive(false);
    }
}
