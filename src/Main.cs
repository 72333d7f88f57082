/*
 * Loads the Title scene as soon as this object starts.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// データ諸々の呼ぶ
/// </summary>
public class Main : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{
		Application.LoadLevel("Title");
	}

}
