/*
 * Holds the three egg objects that show one day's bonus state.
 */
using UnityEngine;

public class LoginBonusIcon : MonoBehaviour
{

    public GameObject egg1;
    public GameObject egg2;
    public GameObject egg3;
}
