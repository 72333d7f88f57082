/*
 * Starts the object at a random local y within plus or minus LimitY and then bounces it between
 * those bounds. It moves 3 times speed per frame, unscaled by frame time.
 */
using UnityEngine;

public class UpDown2 : MonoBehaviour {
    [SerializeField]
    private float speed = 3;
    [SerializeField]
    private bool upFlg;
    [SerializeField]
    private float LimitY;

    void Start()
    {
        float num = Random.Range(-LimitY, LimitY);
        this.transform.localPosition = new Vector3(transform.localPosition.x, num,transform.localPosition.z);
    }

    void Update()
    {
        if (upFlg)
        {
            this.transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y + 3 * speed, transform.localPosition.z);
        }else
        {
            this.transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y - 3 * speed, transform.localPosition.z);
        }

        // With speed 3 and LimitY 100, a step up from 95 reaches 104, is clamped to 100 and turns
        // downward; the lower bound works the same way in reverse.
        if (upFlg && transform.localPosition.y > LimitY)
        {
            transform.localPosition = new Vector3(transform.localPosition.x, LimitY, transform.localPosition.z);
            upFlg = false;
        }

        if (!upFlg && transform.localPosition.y < -LimitY)
        {
            transform.localPosition = new Vector3(transform.localPosition.x, -LimitY, transform.localPosition.z);
            upFlg = true;
        }
    }
}
