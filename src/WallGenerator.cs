/*
 * On Start, clones one wall template picked at random from wallList and places it under this
 * object.
 */
using UnityEngine;
using System.Collections.Generic;

public class WallGenerator : MonoBehaviour {
    [SerializeField]
    private List<GameObject> wallList;

    void Start()
    {
        // The integer Range excludes the upper bound, so every index in the list can be picked.
        int num = Random.Range(0, wallList.Count);
        WallGenerate(wallList[num], wallList[num].transform.localPosition.x);
    }

    void WallGenerate(GameObject ga, float x)
    {
        GameObject wall = Instantiate(ga);

        wall.transform.SetParent(this.transform, true);

        wall.transform.localScale = new Vector3(1, 1, 1);

        // Only the template's local x is kept; y and z are set to 0 relative to this generator.
        wall.transform.localPosition = new Vector3(x, 0, 0);

        wall.gameObject.SetActive(true);
    }
}
