/*
 * Keeps its world rotation fixed at its starting value while its parent turns.
 */
using UnityEngine;

public class CircleBaseChild : MonoBehaviour
{
	
	private Vector3 vec;

	private void Start () {
		vec = transform.eulerAngles;
	}
		
	private void Update () {
		transform.eulerAngles =vec;
	}
}
