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

    private AnimatorStateInfo firstTutaAnimInfo;

    // Update
    void Update()
    {
        if (firstAnim.runtimeAnimatorController != null)
        {
            firstTutaAnimInfo = firstAnim.GetCurrentAnimatorStateInfo(0);
            if (firstTutaAnimInfo.normalizedTime >= changeTime)
            {
                firstObject.SetActive(false);
                secondObject.SetActive(true);
            }
        }
    }
}
