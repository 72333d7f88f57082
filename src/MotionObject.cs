/*
 * Component that only holds a public list of GameObjects, editable in the Unity Inspector.
 */
using UnityEngine;
using System.Collections.Generic;

public class MotionObject : MonoBehaviour
{

    public List<GameObject> motiontList;

}
