/*
 * Configures one goal-side wall from an integer type. Open types hide the wall and turn off its
 * collider, AbsorbHole also shows goalSub, and Move enables the RightLeft mover. A BreakWall opens
 * the same way once the original ball collides with it.
 */
using UnityEngine;

public class GoalWall : MonoBehaviour
{

    [SerializeField]
    private BilliardManager billiardManager;

    [SerializeField]
    private GameObject goalSub;

    public BoxCollider boxCollider;
    public UnityEngine.UI.Image image;


    public enum Type : int
    {
        NoneHole,
        AbsorbHole,           // 吸い込みバリア
        NormalWall,           // 跳ね返る壁
        BreakWall,            // 跳ね返る壁（流れ弾当たると壊れる
        Move,
    }

    public Type type;

    public RightLeft rightLeft;

    //関数

    public void Initialize(int t)
    {
        // The integer maps to Type in declaration order, 0 NoneHole through 4 Move; out-of-range
        // numbers are cast without a check.
        type = (Type)t;

        if (type == Type.AbsorbHole || type == Type.NoneHole)
        {
            boxCollider.enabled = false;
            image.enabled = false;

        }
        if (type == Type.AbsorbHole)
        {
            goalSub.SetActive(true);
        }
        if (type == Type.Move)
        {
            rightLeft.enabled = true;
        }
    }

    // Update is called once per frame
    void Update()
    {
    }

    //接触

    void OnCollisionEnter(Collision col)
    {

        if (col.gameObject.tag == "BallOriginal" && type == Type.BreakWall)
        {
            boxCollider.enabled = false;
            image.enabled = false;
        }

    }

}
