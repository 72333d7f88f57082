/*
 * Waits until the layer-0 state of the first animator has finished one full play, then fades to
 * black over 0.3 s and loads the Result scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class AnimSceneChange : MonoBehaviour
{
    [SerializeField] private Animator firstAnim;

    private AnimatorStateInfo firstAnimInfo;

    void Update()
    {
        // Skips the check while no controller is assigned, since there is then no state to read.
        if (firstAnim.runtimeAnimatorController != null)
        {
            firstAnimInfo = firstAnim.GetCurrentAnimatorStateInfo(0);

            if (firstAnimInfo.normalizedTime >= 1)
            {
                ScreenFadeManager.Instance.FadeOut(0.3f, Color.black, () =>
                {
					Application.LoadLevel("Result");
                });
            }
        }
    }

}
