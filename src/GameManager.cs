/*
 * Fades the scene in from black over half a second on wake and logs when it finishes.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
    void Awake()
    {
        // フェードイン
        ScreenFadeManager.Instance.FadeIn(0.5f, Color.black,
            () =>
            {
                // フェードイン終了コールバック
                Debug.Log("フェードイン完了");
            });
    }
}
