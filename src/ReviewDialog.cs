/*
 * Shows a native Android rating alert, using the Japanese or English parameters as
 * Utility.Japanese selects. The Positive, Neutral and Negative methods each store a rating value
 * in PlayerPrefs and save it right away.
 */
using UnityEngine;

public class ReviewDialog : MonoBehaviour
{
    [SerializeField] private Cross.Android.AlertDialog.Paramater japanese;
    [SerializeField] private Cross.Android.AlertDialog.Paramater english;
    [SerializeField] private bool reset;

    void OnValidate()
    {
        // Ticking reset in the Inspector rebuilds both parameter sets, keeping their titles and
        // messages. Each of the three buttons is wired to this GameObject and the method name
        // Positive, Neutral or Negative, and reset clears itself so it acts once per tick.
        if (reset)
        {
            reset = false;
            this.japanese = new Cross.Android.AlertDialog.Paramater(
                Cross.Android.R.drawable.none,
                this.japanese.Title, this.japanese.Message,
                new Cross.Android.AlertDialog.Paramater.Button(string.Empty, this.gameObject, "Positive", string.Empty),
                new Cross.Android.AlertDialog.Paramater.Button(string.Empty, this.gameObject, "Neutral", string.Empty),
                new Cross.Android.AlertDialog.Paramater.Button(string.Empty, this.gameObject, "Negative", string.Empty));
            this.english = new Cross.Android.AlertDialog.Paramater(
                Cross.Android.R.drawable.none,
                this.english.Title, this.english.Message,
                new Cross.Android.AlertDialog.Paramater.Button(string.Empty, this.gameObject, "Positive", string.Empty),
                new Cross.Android.AlertDialog.Paramater.Button(string.Empty, this.gameObject, "Neutral", string.Empty),
                new Cross.Android.AlertDialog.Paramater.Button(string.Empty, this.gameObject, "Negative", string.Empty));
        }
    }

    public void Show()
    {
        Debug.Log("Review::::");
        if (Utility.Japanese)
        {
            Cross.Android.AlertDialog.Show(japanese);
        }
        else
        {
            Cross.Android.AlertDialog.Show(english);
        }
    }

    void Positive()
    {
        // Opens the app's store page, then records the rating flag under appRateFlg.
        Application.OpenURL("market://details?id=com.obveza.circleshoot");

        PlayerPrefs.SetInt("appRateFlg", 1);
        PlayerPrefs.Save();
    }

    void Neutral()
    {
        PlayerPrefs.SetInt("appRateFlg", 1);
        PlayerPrefs.Save();
    }

    void Negative()
    {
        // Declining writes 6 under the appRateSave key instead of setting appRateFlg.
        PlayerPrefs.SetInt("appRateSave", 6);
        PlayerPrefs.Save();
    }
}
