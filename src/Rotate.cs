/*
 * Spins the object around z at timeCorrect times speed times 3 degrees per second, 750 by default.
 * In stop mode it turns at a third of that rate and pauses for stopTimeNum seconds after each 90
 * degrees.
 */
using UnityEngine;

public class Rotate : MonoBehaviour {
    [SerializeField]
    private float speed = 5;
    [SerializeField]
    private bool rightRotate;
    [SerializeField]
    private bool stop;
    [SerializeField]
    private bool random;

    private float prevAnglesZ;
    private float stopTimer;
    private float timeCorrect = 50;
    private float stopTimeNum = 0.3f;

    // Use this for initialization
    void Start () {
        if (rightRotate)
        {
            // The sign of timeCorrect sets the direction. With both rightRotate and random set, a
            // random flip can undo the right-turn negation.
            timeCorrect = -timeCorrect;
        }
        if (random)
        {
            int num = Random.Range(0, 2);
            if (num == 1)
            {
                timeCorrect = -timeCorrect;
            }
        }
        prevAnglesZ = transform.eulerAngles.z;
    }

    void Update () {
        if (!stop)
        {
            transform.Rotate(Vector3.forward * Time.deltaTime * timeCorrect * speed * 3);
        }else
        {
            // The z angle is compared with the angle at the last pause, and reaching 90 degrees or
            // more starts a new 0.3 second pause and a new reference angle.
            if(Mathf.Abs(prevAnglesZ - transform.eulerAngles.z) >= 90)
            {
                stopTimer = stopTimeNum;
                prevAnglesZ = transform.eulerAngles.z;
            }
            stopTimer -= Time.deltaTime;
            if (stopTimer < 0)
            {
                transform.Rotate(Vector3.forward * Time.deltaTime * timeCorrect * speed);
            }
        }
    }
}
