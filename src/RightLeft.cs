/*
 * Moves an object back and forth along local x between firstPositionX - limit and firstPositionX +
 * limit, reversing at each end. It stays still while BilliardManager.PauseFlg is set, and with
 * random enabled Awake picks the starting direction by coin flip.
 */
using UnityEngine;

public class RightLeft : MonoBehaviour
{
    [SerializeField]
    private bool left;          // 左移動
    [SerializeField]
    private bool right;         // 右移動

    [SerializeField]
    private bool random;

    [SerializeField]
    private float speed = 0.01f;

    [SerializeField]
    private float limit = 50;

    //初期位置
    private float firstPositionX;

    private void Awake()
    {
        if(random)
        {
            // Integer Random.Range excludes the upper bound, so rand is 0 or 1 with equal chance.
            int rand = Random.Range(0 , 2);

            if(rand == 1)
            {
                right = true;
                left = false;
            }
            else
            {
                right = false;
                left = true;
            }
        }

        // The start x is truncated to a whole number: 12.7 becomes 12, so with limit 50 the object
        // travels between -38 and 62.
        firstPositionX = (int)transform.localPosition.x;
    }

    void LateUpdate()
    {
        if (BilliardManager.PauseFlg)
        {
            return;
        }

        // Only right decides the direction; whenever it is false the object moves left.
        if (right == true)
        {
            // Each frame moves speed * StageBilliard.DefenseSpeed in local units, so the pace
            // depends on frame rate.
            transform.localPosition = new Vector3(transform.localPosition.x + speed * StageBilliard.DefenseSpeed, transform.localPosition.y, transform.localPosition.z);

            if(transform.localPosition.x > limit + firstPositionX)
            {
                // Clamps to the bound before reversing, so an overshoot does not build up.
                transform.localPosition 
                    = new Vector3(limit + firstPositionX, transform.localPosition.y, transform.localPosition.z);
                this.right = false;
                this.left = true;
            }
        }
        else
        {
            transform.localPosition = new Vector3(transform.localPosition.x - speed * StageBilliard.DefenseSpeed, transform.localPosition.y, transform.localPosition.z);

            if (transform.localPosition.x < -limit + firstPositionX)
            {
                transform.localPosition
                    = new Vector3(-limit + firstPositionX, transform.localPosition.y, transform.localPosition.z);
                this.right = true;
                this.left = false;
            }
        }

    }



}
