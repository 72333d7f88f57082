/*
 * Plays the star sound effect once, when layer 0 of the assigned animator passes soundTimer in
 * normalized time. Re-enabling the object clears firstFlg so the sound can play again.
 */
using UnityEngine;
using UnityEngine.UI;

public class AnimationEndAction : MonoBehaviour
{
	[SerializeField]
	private Animator firstTutaAnim;
	[SerializeField]
	private float soundTimer;

	protected AnimatorStateInfo firstTutaAnimInfo;

    private bool firstFlg;

    private void OnEnable()
	{
        firstFlg = false;
	}

    void Update()
    {
        firstTutaAnimInfo = firstTutaAnim.GetCurrentAnimatorStateInfo(0);
        if (firstTutaAnimInfo.normalizedTime >= soundTimer && !firstFlg)
        {
            AudioManager.Play(Audio.SeStar);
            firstFlg = true;
        }
    }
}
