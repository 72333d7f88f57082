/*
 * Randomly mirrors the object horizontally by setting its x scale to 1 or -1.
 */
using UnityEngine;

public class ScaleVectorChange : MonoBehaviour {

    void Start ()
    {
        // The integer Range excludes 1, so num is -1 or 0, each mapped to a scale sign.
        int num = Random.Range(-1, 1);
        if(num == 0)
        {
            num = 1;
        }else
        {
            num = -1;
        }
        transform.localScale = new Vector3(num, 1, 1);
    }
}
