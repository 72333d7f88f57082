using UnityEngine;

public class RotateStop : MonoBehaviour
{
	
	private Vector3 vec;
    private Vector3 firstPosition;
    // Use this for initialization
    void Start ()
	{
		vec = transform.eulerAngles;
	}
	
	// Update is called once per frame
	void Update () 
	{
		transform.eulerAngles = vec;
	}
	void FixedUpdate()
	{
		transform.eulerAngles = vec;
	}
    void LateUpdate()
    {
        transform.eulerAngles = vec;
    }

}
