/*
 * Logs the object's world y position to the console every frame.
 */
using UnityEngine;

public class PositionDebug : MonoBehaviour {

    void Update ()
    {
        Debug.Log(this.transform.position.y);
    }
}
