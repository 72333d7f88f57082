/*
 * Holds a BilliardManager reference and signed values for four directions.
 */
using UnityEngine;

public class Conveyor : MonoBehaviour
{

    public BilliardManager billiardManager;

    //向き
    public float left = -1;
    public float right = 1;
    public float up = 1;
    public float down = -1;
}
