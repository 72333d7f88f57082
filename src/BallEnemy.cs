/*
 * Drives one numbered target ball: Initialize sets its number and type and spawns the motion
 * object whose children MotionSelect switches between. Each unpaused frame, Update checks the
 * table bounds; leaving them calls Delete, which disables the collider, notifies BilliardManager
 * through FallEnemy and starts a one-second timer while the ball shrinks and sinks. When the timer
 * runs out, the ball either returns to its start position and re-registers through ReviveEnemy, or
 * scores through PointPlus and destroys itself. Collisions with the cue ball and goal triggers
 * only change its motion or position.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BallEnemy : MonoBehaviour
{
	public enum Size
	{
		Samll,
		Medium,
		Large,
	};

	public enum Weight
	{
		Lite,
		Normal,
		Heavy,
	};

	public enum Type
	{
		Order1 = 1,
		Order2,
		Order3,
		Order4,
		Order5,
		Order6,
		Order7,
		Order8,
		Order9,
		Death,
	};

	// ボールの射程
	public const float RightLimit = 2.6f;
	/// <summary>
	/// The play area is x within plus or minus RightLimit and z between DownLimit and UpLimit;
	/// Update also treats y below -1 as off the table.
	/// </summary>
	public const float UpLimit = 3.0f;
	public const float DownLimit = -4.0f;

	// スクリプト系
	[SerializeField]
	private BilliardManager billiardManager;

	// オブジェクト
	[SerializeField] private Text numText;

	// マテリアル
	[SerializeField] private List<GameObject> ballObjectList;

	// 演出
	[SerializeField] private GameObject waterEffect;
	[SerializeField] private GameObject smokeEffect;

	// リジッドボディ
	public Rigidbody rigidBody;

	// コライダー
	public SphereCollider sphereCollider;

	// 番号
	public Type enemyType;

	// 特性
	private Size size;
	private Weight weight;

	// ローカル変数
	private int number;
	private int count;
	private Vector3 textFirstVec;
	public bool deleteFlg;
	public bool noReviveFlg;

	/// <summary>
	/// Ring buffer of the last 100 in-bounds positions; count wraps from 100 back to 0.
	/// </summary>
	private Vector3[] vec = new Vector3[100];
	private bool reviveFlg;
	private float reviveTimer;
	private Vector3 firstPosition;

	private bool waterFlg;
	private float waterTimer;

	//モーション
	[SerializeField] private MotionObject motionObject;
	//1番の猫モーション
	[SerializeField] private List<GameObject> ball1MotionList;
	//2番の猫モーション
	[SerializeField] private List<GameObject> ball2MotionList;
	//3番の猫モーション
	[SerializeField] private List<GameObject> ball3MotionList;
	//4番の猫モーション
	[SerializeField] private List<GameObject> ball4GoldMotionList;
	//5番の猫モーション
	[SerializeField] private List<GameObject> ball5SilverMotionList;
	//10番の猫モーション
	[SerializeField] private List<GameObject> balldeathMotionList;

	[SerializeField] private List<MotionObject> motionObjectList = new List<MotionObject>();
	private List<GameObject> ballMotionList = new List<GameObject>();

	private bool motionFlg;
	private float motionTimer;

	void Start()
	{
		firstPosition = transform.position;

		textFirstVec = numText.transform.eulerAngles;
	}

	void Update()
	{
		// While paused, every timer below stops too.
		if (BilliardManager.PauseFlg == true)
		{
			return;
		}

		// Resetting the label's world rotation each frame keeps the number upright while the ball
		// rolls.
		numText.transform.eulerAngles = textFirstVec;

		if (transform.position.x < -RightLimit ||
			transform.position.x > RightLimit ||
			transform.position.z < DownLimit ||
			transform.position.z > UpLimit ||
			transform.position.y < -1f)
		{
			motionFlg = false;
			MotionSelect(1);	//溺れモーション
            // Runs every frame the ball stays outside, so the deleteFlg guard in Delete makes it
            // act only once.
            Delete();
			
			if (enemyType == Type.Death)
			{
				billiardManager.MotionSelect(2);	//handモーション
				billiardManager.motionFlg = true;
				billiardManager.motionTimer = 1f;
			}
		}
		else
		{
			vec[count] = transform.position;
			count++;
			if (count == 100)
			{
				count = 0;
			}
		}

		if (deleteFlg)
		{
			// Each frame while deleting, the scale drops by 1%, velocity is cleared and the ball
			// moves 0.9 local units down.
			transform.localScale *= 0.99f;

			rigidBody.velocity = Vector3.zero;

			transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y - 0.9f, transform.localPosition.z);
		}

		reviveTimer -= Time.deltaTime;
		if (reviveFlg == true && reviveTimer < 0.0f)
		{
			// Death balls always come back; other balls come back only when clearOrder is above 0
			// and they are not nextOrder, otherwise they score. Example: with clearOrder 0, an
			// ordinary ball goes to PointPlus and is destroyed.
			if ((0 < billiardManager.clearOrder && billiardManager.nextOrder != enemyType) || enemyType == Type.Death)
			{
                MotionSelect(0);	//普通モーション

				transform.position = firstPosition;

				transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

				sphereCollider.enabled = true;

				deleteFlg = false;
				reviveFlg = false;

				billiardManager.ReviveEnemy(gameObject);

				rigidBody.velocity = Vector3.zero;
				rigidBody.angularVelocity = Vector3.zero;

				GenerateSmokeEffect();

				if(enemyType == Type.Death)
				{
					MotionSelect(2);
					motionFlg = true;
					motionTimer = 1f;
				}
			}
			else
			{
				billiardManager.PointPlus(number, enemyType);

				Destroy(gameObject);
			}
		}

		if (waterFlg)
		{
			waterTimer -= Time.deltaTime;
			// waterTimer starts at 1.0, so the splash appears about 0.85 s after the fall.
			if (waterTimer < 0.15f)
			{
				GenerateWaterEffect();

				waterFlg = false;
			}
		}

		motionTimer -= Time.deltaTime;
		if (motionFlg == true && motionTimer < 0f)
		{
			MotionSelect(0);
			motionFlg = false;
		}
	}

	private void FixedUpdate()
	{
		// Keeps only the z rotation, clearing any x and y spin from physics.
		transform.localEulerAngles = new Vector3(0.0f, 0.0f, transform.localEulerAngles.z);
	}


	//モーション変更
	void MotionSelect(int m)
	{
		// The list stays empty until MotionSelect's prerequisite, Initialize's MotionObjectSet,
		// has run. Index m is shown and the rest are hidden; the calls use 0 for normal, 1 for
		// drowning and 2 for surprise.
		if (ballMotionList == null || ballMotionList.Count == 0)
		{
			return;
		}

		ballMotionList[m].SetActive(true);

		for (int i = 0, num = ballMotionList.Count; i < num; i++)
		{
			if (ballMotionList[i] == null)
			{
				continue;
			}

			if (m != i)
			{
				ballMotionList[i].SetActive(false);
			}
		}
	}

	public void Initialize(int num, int type, bool generateSmoke)
	{
		number = num;
		numText.text = num.ToString();

		enemyType = (Type)type;

		if (generateSmoke == true)
		{
			GenerateSmokeEffect();
		}

		// Type values start at 1, so Order1 uses motionObjectList[0] and Death (10) uses
		// motionObjectList[9].
		MotionObjectSet(type - 1);
	}

	private void Delete()
	{
		if (deleteFlg == true)
		{
			return;
		}

		// A ball that left over the top edge is pulled back onto it before sinking.
		if (transform.position.z > UpLimit)
		{
			transform.position = new Vector3(transform.position.x, transform.position.y, UpLimit);
		}

		reviveFlg = true;
		reviveTimer = 1.0f;

		sphereCollider.enabled = false;

		deleteFlg = true;

		billiardManager.FallEnemy(gameObject);

		waterFlg = true;
		waterTimer = 1.0f;

		if(enemyType == Type.Death)
		{
			AudioManager.Play(Audio.SeFallChick);
		}
		else
		{
			AudioManager.Play(Audio.SeFallCat);
		}
	}

	private void OnTriggerStay(Collider col)
	{
		if (deleteFlg == true)
		{
			return;
		}

		if (col.gameObject.tag == "GoalSub")
		{
			// Each trigger step inside the goal object moves the ball 3 times deltaTime of the
			// remaining distance toward it.
			transform.position = Vector3.Lerp(transform.position, col.gameObject.transform.position, 3f * Time.deltaTime);
		}
	}

	private void OnCollisionEnter(Collision col)
	{
		if (col.gameObject.tag == "BallOriginal")
		{
			if (enemyType != Type.Death)
			{
				MotionSelect(2);    //びっくりモーション
				motionFlg = true;
				motionTimer = 1f;
			}
		}
	}

	private void MotionObjectSet(int t)
	{
		MotionObject tempMotionObject = Instantiate(motionObjectList[t]);
		tempMotionObject.transform.SetParent(transform);
		tempMotionObject.transform.localScale = motionObjectList[t].transform.localScale;
		tempMotionObject.transform.localEulerAngles = new Vector3(0.0f, 0.0f, 0.0f);
		tempMotionObject.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
		tempMotionObject.gameObject.SetActive(true);

		motionObject = tempMotionObject;

		for (int i = 0, num = motionObject.motiontList.Count; i < num; i++)
		{
			if (motionObject.motiontList[i] == null)
			{
				continue;
			}

			// Null entries are skipped, so MotionSelect indexes count only the non-null motions,
			// in list order.
			ballMotionList.Add(motionObject.motiontList[i]);
		}
	}

	private void GenerateWaterEffect()
	{
		// The effect is a copy of the template, placed under the template's parent at the ball's
		// current position.
		GameObject tempGamebObject = Instantiate(waterEffect);
		tempGamebObject.transform.SetParent(waterEffect.transform.parent);
		tempGamebObject.transform.localScale = waterEffect.transform.localScale;
		tempGamebObject.transform.eulerAngles = waterEffect.transform.eulerAngles;
		tempGamebObject.transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z);
		tempGamebObject.gameObject.SetActive(true);
	}

	private void GenerateSmokeEffect()
	{
		GameObject tempGamebObject = Instantiate(smokeEffect);
		tempGamebObject.transform.SetParent(smokeEffect.transform.parent);
		tempGamebObject.transform.localScale = smokeEffect.transform.localScale;
		tempGamebObject.transform.eulerAngles = smokeEffect.transform.eulerAngles;
		tempGamebObject.transform.position = transform.position;
		tempGamebObject.gameObject.SetActive(true);
	}
}
