/*
 * Handles the cue ball's collisions: each hit on an EnemyBall-tagged object adds one to the
 * manager's hitCount and plays a chick or cat sound chosen by the enemy's type. Hitting a Gimmick
 * with hitPoint below 5 and category 1 to 16 calls AnimeCamera.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BallOriginal : MonoBehaviour
{
	[SerializeField]
	private BilliardManager billiardManager;

	// リジッドボディ
	public Rigidbody rigidBody;

	// コライダー
	public SphereCollider sphereCollider;

	//image
	public Image image;

	//ball
	[SerializeField]
	private List<GameObject> ballList;

	//指parent
	public GameObject fingerParent;

	void OnCollisionEnter(Collision col)
	{
		if(col.gameObject.tag == "EnemyBall")
		{
			billiardManager.hitCount++;
			
			if(col.gameObject.GetComponent<BallEnemy>().enemyType == BallEnemy.Type.Death)
			{
				AudioManager.Play(Audio.SeHitChick);
			}
			else
			{
				AudioManager.Play(Audio.SeHitCat);
			}
		}

		Gimmick tempGimmick = col.gameObject.GetComponent<Gimmick>();

		if (tempGimmick != null && tempGimmick.hitPoint < 5 &&
			1 <= (int)tempGimmick.categoryType && 16 >= (int)tempGimmick.categoryType)
		{
			billiardManager.AnimeCamera();
		}
	}
}
