/*
 * Pages through a list of help dialogs inside one parent. OpenButton shows the parent and page 0,
 * RightButton and LeftButton hide the current page and show the next or previous one, and
 * CloseButton hides both. ButtonControl hides the left arrow on the first page and the right arrow
 * on the last, which keeps the buttons from moving HelpCount outside the list.
 */
using UnityEngine;
using System.Collections.Generic;

public class HelpManager : MonoBehaviour
{

    /// <summary>
    /// モード操作
    /// </summary>

    public GameObject helpDialogParent;

    [SerializeField]
    private GameObject rightButton;
    [SerializeField]
    private GameObject leftButton;

    //現在のページ数
    public static int HelpCount = 0;
    [SerializeField]

    private List<GameObject> helpDialogList;


    public void OpenButton()
    {
        helpDialogParent.SetActive(true);
        // HelpCount is static and shared across instances, so each opening starts again from the
        // first page.
        HelpCount = 0;
        helpDialogList[HelpCount].SetActive(true);
        
        ButtonControl();

    }

    public void CloseButton()
    {
        helpDialogList[HelpCount].SetActive(false);
        helpDialogParent.SetActive(false);

    }

    public void RightButton()
    {
        helpDialogList[HelpCount].SetActive(false);
        HelpCount ++;
        helpDialogList[HelpCount].SetActive(true);
        ButtonControl();

    }
    public void LeftButton()
    {
        helpDialogList[HelpCount].SetActive(false);
        HelpCount--;
        helpDialogList[HelpCount].SetActive(true);
        ButtonControl();
    }

    //ボタンの表示操作
    private void ButtonControl()
    {

        if (HelpCount == 0)
        {
            leftButton.SetActive(false);
        }
        else
        {
            leftButton.SetActive(true);
        }

        if (HelpCount >= helpDialogList.Count - 1)
        {
            rightButton.SetActive(false);

        }
        else
        {
            rightButton.SetActive(true);
        }
    }
}
