/*
 * Each frame, once the animator has a controller and layer 0 has passed changeTime in normalized
 * time, hides firstObject and shows secondObject. The swap repeats on every later frame while the
 * condition holds.
 */
using UnityEngine;
using UnityEngine.UI;

public class AnimationObjectChange : MonoBehaviour {
    [SerializeField]
    private Animator firstAnim;
    [SerializeField]
    private GameObject firstObject;
    [SerializeField]
    private GameObject secondObject;
    [SerializeField]
    private float changeTime = 1.0f;

    private AnimatorStateInfo firstAnimInfo;

    // Update
    void Update()
    {
        if (firstAnim.runtimeAnimatorController != null)
        {
            firstAnimInfo = firstAnim.GetCurrentAnimatorStateInfo(0);
            if (firstAnimInfo.normalizedTime >= changeTime)
            {
                firstObject.SetActive(false);
                secondObject.SetActive(true);
            }
        }
    }
}
