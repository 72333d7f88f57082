using UnityEngine;

public class ScaleSet : MonoBehaviour
{
    [SerializeField]
    private Vector3 size;

    // Update is called once per frame
    void Update()
    {
        transform.localScale = size;
    }

}
