/*
 * The hoop of the basket mode; BasketManager follows its transform.
 */
using UnityEngine;

/// <summary>
/// ゴール
/// </summary>
public class Goal : MonoBehaviour {
}
