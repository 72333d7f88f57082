/*
 * Each frame, reads layer 0 of the first animator and, once its normalized time reaches 0.99,
 * gives it the second animator's controller so the next animation plays on the same object.
 */
using UnityEngine;
using UnityEngine.UI;

public class AnimationChange : MonoBehaviour {
    [SerializeField]
    private Animator firstTutaAnim;
    [SerializeField]
    private Animator secondTutaAnim;

    protected AnimatorStateInfo firstTutaAnimInfo;

    // Update
    void Update()
    {
        firstTutaAnimInfo = firstTutaAnim.GetCurrentAnimatorStateInfo(0);
        if (firstTutaAnimInfo.normalizedTime >= 0.99f)
        {
            firstTutaAnim.runtimeAnimatorController = secondTutaAnim.runtimeAnimatorController;
        }
    }
}
