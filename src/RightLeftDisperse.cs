/*
 * Moves the object back and forth along local x between limitLeft and limitRight. Each frame it
 * moves 9 times speed, unscaled by frame time, and flips direction after clamping at a limit. With
 * random set, Awake picks the starting direction by coin toss, overriding the Inspector flags.
 */
using UnityEngine;

public class RightLeftDisperse : MonoBehaviour {
    [SerializeField]
    private float speed = 1.0f;
    [SerializeField]
    private float limitLeft = -50.0f;
    [SerializeField]
    private float limitRight = 50.0f;
    [SerializeField]
    private bool left;
    [SerializeField]
    private bool right;
    [SerializeField]
    private bool random;

    // Use this for initialization
    void Awake () {
        if (random)
        {
            // Random.Range with integers excludes the upper bound, so num is 0 or 1 with equal
            // chance.
            int num = Random.Range(0, 2);
            if (num == 1)
            {
                right = true;
                left = false;
            }else
            {
                right = false;
                left = true;
            }
        }
    }

    void Update () {
        // Only right is read here, so any state with right false moves left.
        if (right)
        {
            transform.localPosition = new Vector3(transform.localPosition.x + 3 * speed * 3, transform.localPosition.y, transform.localPosition.z);
            // With speed 1 and limitRight 50, a step from 45 lands on 54, is clamped to 50 and
            // turns the object left.
            if(transform.localPosition.x > limitRight)
            {
                transform.localPosition = new Vector3(limitRight, transform.localPosition.y, transform.localPosition.z);
                right = false;
                left = true;
            }
        }else {
            transform.localPosition = new Vector3(transform.localPosition.x - 3 * speed * 3, transform.localPosition.y, transform.localPosition.z);
            if (transform.localPosition.x < limitLeft)
            {
                transform.localPosition = new Vector3(limitLeft, transform.localPosition.y, transform.localPosition.z);
                right = true;
                left = false;
            }
        }
    }
}
