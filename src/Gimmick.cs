/*
 * Handles an obstacle the billiard ball hits. On Start it records its resting position and sets
 * hit points and a damage sprite from categoryType. Each hit by the original ball while
 * billiardManager.shootFlg is false wears it down, and at zero it is destroyed with a break
 * effect. Update runs a one-second timer that toggles a Flash gimmick between its resting position
 * and farPosition, and moves a warp barrier to a random entry of warpList. Update does nothing
 * while BilliardManager.PauseFlg is set, and enemy balls entering its trigger are bounced straight
 * back.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// 障害物の処理
/// </summary>
public class Gimmick : MonoBehaviour
{
    [SerializeField]
    private BilliardManager billiardManager;

    public BoxCollider boxCollider;

    public Animator bumperAnimation;

    [SerializeField]
    private Image image;
    [SerializeField]
    private Sprite wallHPnoneSprite;
    [SerializeField]
    private Sprite wallHP1Sprite;
    [SerializeField]
    private Sprite wallHP2Sprite;
    [SerializeField]
    private Sprite wallHP3Sprite;

    [SerializeField]
    private List<Vector3> warpList;

    [SerializeField]
    private GameObject breakWallEffect;

    [SerializeField]
    private GameObject breakSmallWallEffect;


    public CategoryType categoryType;
    /// <summary>
    /// Categories that Initialize does not assign keep this large value, so ordinary hits never
    /// bring it to 2, 1 or 0 and they are not broken.
    /// </summary>
    public int hitPoint = 99999999;

    /// <summary>
    /// Set in Initialize before anything moves the object; the Flash toggle in Update returns the
    /// object here.
    /// </summary>
    private Vector3 firstPosition;

    private float moveSpeed = 1;

    /// <summary>
    /// Counts down by frame time in Update; each time it falls below zero the Flash or warp step
    /// runs and it restarts from 1.
    /// </summary>
    private float vanishTimer = 1;
    //透明化ギミック用
    private Vector3 farPosition = new Vector3(99999, 99999, 99999);

    public int warpNumber;

    ////向き
    public float left = -1;
    public float right = 1;
    public float up = 1;
    public float down = -1;

    // Use this for initialization
    void Start()
    {
        Initialize();
    }

    // Update is called once per frame
    void Update()
    {

        //シーンのポーズを見る
        if (BilliardManager.PauseFlg)
        {
            return;
        }

        // Time.deltaTime makes the period about one second of game time whatever the frame rate;
        // the reset below sets 1 rather than adding, so any overshoot past zero is dropped.
        vanishTimer -= Time.deltaTime;

        if (vanishTimer < 0)
        {
            //透明化ギミック
            if (categoryType == CategoryType.Flash)
            {
                // Alternates each period: a hidden gimmick returns to firstPosition, and a visible
                // one is sent to farPosition.
                if (this.transform.localPosition == farPosition)
                {
                    this.transform.localPosition = firstPosition;
                }
                else
                {
                    this.transform.localPosition = farPosition;
                }
            }
            //ワープ壁こうせい
            else if (categoryType == CategoryType.WarpBarrier0 || categoryType == CategoryType.WarpBarrier1)
            {
                // Integer Random.Range excludes the upper bound, so the index runs from 0 to
                // Count-1; warpList needs at least one entry or the lookup throws.
                int randomWarp = UnityEngine.Random.Range(0, warpList.Count);
                this.transform.localPosition = warpList[randomWarp];
            }

            vanishTimer = 1;
        }

    }

    private void Initialize()
    {
        firstPosition = this.transform.localPosition;

        // Tiered categories get hit points matching their trailing digit and the matching damage
        // sprite; zero-tier and other categories keep the default hitPoint and sprite.
        // WarpBarrier1 gets 1 hit point without a sprite change, and NoneReflect gets 1 with the
        // one-hit sprite.
        switch (categoryType)
        {
            case CategoryType.Barrier0:

                break;

            case CategoryType.Barrier1:
                hitPoint = 1;
                image.sprite = wallHP1Sprite;

                break;

            case CategoryType.Barrier2:
                hitPoint = 2;
                image.sprite = wallHP2Sprite;

                break;

            case CategoryType.Barrier3:
                hitPoint = 3;
                image.sprite = wallHP3Sprite;
                break;
            //スライド
            case CategoryType.SlideRight0:

                break;
            case CategoryType.SlideRight1:
                hitPoint = 1;
                image.sprite = wallHP1Sprite;
                break;
            case CategoryType.SlideRight2:
                hitPoint = 2;
                image.sprite = wallHP2Sprite;
                break;

            //スライド
            case CategoryType.SlideLeft0:

                break;
            case CategoryType.SlideLeft1:
                hitPoint = 1;
                image.sprite = wallHP1Sprite;
                break;
            case CategoryType.SlideLeft2:
                hitPoint = 2;
                image.sprite = wallHP2Sprite;
                break;

            //スライド
            case CategoryType.SlideUp0:

                break;
            case CategoryType.SlideUp1:
                hitPoint = 1;
                image.sprite = wallHP1Sprite;
                break;
            case CategoryType.SlideUp2:
                hitPoint = 2;
                image.sprite = wallHP2Sprite;
                break;


            case CategoryType.SlideDown0:

                break;
            case CategoryType.SlideDown1:
                hitPoint = 1;
                image.sprite = wallHP1Sprite;
                break;
            case CategoryType.SlideDown2:
                hitPoint = 2;
                image.sprite = wallHP2Sprite;
                break;

            //回転
            case CategoryType.Rotate:

                break;

            //バンパー
            case CategoryType.Bumper:

                break;

            //ワープ
            case CategoryType.WarpHall:

                break;

            //透明化
            case CategoryType.Flash:

                break;
            //ワープ壁用
            case CategoryType.WarpBarrier0:
                break;
            //ワープ壁用
            case CategoryType.WarpBarrier1:
                hitPoint = 1;
                break;

            case CategoryType.Right:
                break;

            case CategoryType.Left:
                break;

            case CategoryType.Up:
                break;

            case CategoryType.Down:
                break;

            case CategoryType.NoneReflect:
                image.sprite = wallHP1Sprite;
                hitPoint = 1;
                break;

        }
    }

    //接触
    void OnCollisionEnter(Collision col)
    {

        // Hits count only from the object tagged BallOriginal, and only while shootFlg is false.
        if (col.gameObject.tag == "BallOriginal" && !billiardManager.shootFlg)
        {
            // With the penetrate item one hit removes 3 points, enough to break any tier from 3
            // down in a single contact.
            if (BilliardManager.Item1Penetrate)
            {
                hitPoint -= 3;
            }
            else
            {
                hitPoint--;
            }

            if (categoryType == CategoryType.NoneReflect)
            {
            }


            // Checked after the decrement. A normal Barrier3 hit goes from 3 to 2, shows the
            // two-hit sprite and spawns a small effect; with penetrate it goes from 3 to 0 and is
            // destroyed. The test is 0 >= so a negative count, such as 2 minus 3, also breaks it.
            if (2 == hitPoint)
            {
                GenerateBreakSmallEffect();
                image.sprite = wallHP2Sprite;
            }
            if (1 == hitPoint)
            {
                GenerateBreakSmallEffect();
                image.sprite = wallHP1Sprite;
            }
            if (0 >= hitPoint)
            {
                GenerateBreakEffect();

                // The break effect is spawned first so it is placed at this object's position
                // before removal.
                Destroy(this.gameObject);
            }
        }

    }

    //貫通

    void OnTriggerEnter(Collider col)
    {

        // Applies the same damage rules as OnCollisionEnter for colliders set as triggers, where
        // Unity sends no collision callback.
        if (col.gameObject.tag == "BallOriginal")
        {

            if (!billiardManager.shootFlg)
            {
                if (BilliardManager.Item1Penetrate)
                {
                    hitPoint -= 3;
                }
                else
                {
                    hitPoint--;
                }

                if (categoryType == CategoryType.NoneReflect)
                {
                }


                if (2 == hitPoint)
                {
                    GenerateBreakSmallEffect();
                    image.sprite = wallHP2Sprite;
                }
                if (1 == hitPoint)
                {
                    GenerateBreakSmallEffect();
                    image.sprite = wallHP1Sprite;
                }
                if (0 >= hitPoint)
                {
                    GenerateBreakEffect();

                    Destroy(this.gameObject);
                }
            }

        }
        else if (col.gameObject.tag == "EnemyBall")
        {
            // The enemy ball must carry a BallEnemy component; negating its velocity sends it back
            // along the path it came.
            BallEnemy ball = col.gameObject.GetComponent<BallEnemy>();
            ball.rigidBody.velocity *= -1;
        }
    }

    private void GenerateBreakEffect()
    {
        // Clones the effect template, gives it the template's parent, scale and rotation, then
        // moves it to this gimmick's world position.
        GameObject obj = GameObject.Instantiate(breakWallEffect);
        //登録
        obj.transform.SetParent(breakWallEffect.transform.parent);
        //スケール再設定
        obj.transform.localScale = breakWallEffect.transform.localScale;
        //座標
        obj.transform.eulerAngles = breakWallEffect.transform.eulerAngles;
        // Set after SetParent and as a world position, so the parent's transform does not offset
        // the effect.
        obj.transform.position = this.transform.position;
        // A clone copies the template's active state, so it is switched on explicitly here.
        obj.gameObject.SetActive(true);

    }

    /// <summary>
    /// Same steps as GenerateBreakEffect but with the small-break template; used when a hit leaves
    /// the gimmick standing.
    /// </summary>
    private void GenerateBreakSmallEffect()
    {
        GameObject obj = GameObject.Instantiate(breakSmallWallEffect);
        //登録
        obj.transform.SetParent(breakSmallWallEffect.transform.parent);
        //スケール再設定
        obj.transform.localScale = breakSmallWallEffect.transform.localScale;
        //座標
        obj.transform.eulerAngles = breakSmallWallEffect.transform.eulerAngles;
        obj.transform.position = this.transform.position;
        obj.gameObject.SetActive(true);

    }

    /// <summary>
    /// Values are numbered in declaration order, and Unity stores serialized enum fields by that
    /// number, so inserting a member shifts the meaning of saved categoryType values.
    /// </summary>
    public enum CategoryType
    {

        None,
        Barrier0,
        Barrier1,
        Barrier2,
        Barrier3,
        SlideRight0,
        SlideRight1,
        SlideRight2,
        SlideLeft0,
        SlideLeft1,
        SlideLeft2,
        SlideUp0,
        SlideUp1,
        SlideUp2,
        SlideDown0,
        SlideDown1,
        SlideDown2,
        Rotate,
        Bumper,
        WarpHall,
        Flash,
        WarpBarrier0,
        WarpBarrier1,
        Right,
        Left,
        Up,
        Down,
        NoneReflect,
        Rock,

    }
}
