/*
 * Shows a tutorial balloon: TextSet writes the given text and makes the balloon visible.
 */
using UnityEngine;
using UnityEngine.UI;

public class Baloon : MonoBehaviour {
    [SerializeField]
    private GameObject frog;
    [SerializeField]
    private Text tutorialText;

    void Start () {

    }

    void Update () {

    }

    public void TextSet(string tx)
    {
        tutorialText.text = tx;
        this.gameObject.SetActive(true);
    }
}
