/*
 * Drives one thrown basketball. Update grows the ball to its target scale, turns its collider on
 * after a short delay, and pushes it if it sits still high up. FirstSet picks the ball's look from
 * the type, so SetType must run before Start. Board and Ring collisions clear the bonus flags, and
 * a later Goal trigger, reached only after a Check trigger, turns those flags and the type into a
 * basketManager.PointPlus call. hitFlg lets each ball score or miss at most once.
 */
using UnityEngine;
using System.Collections.Generic;

public class Ball : MonoBehaviour {
	[SerializeField]
	BasketManager basketManager;
	[SerializeField]
	SphereCollider collider;
	[SerializeField]
	GameObject ballChildren;
	[SerializeField]
	GameObject goal;
	[SerializeField]
	MeshRenderer meshRenderer;
	[SerializeField]
	List<Material> materialList;
	[SerializeField]
	List<Material> userMaterialList;
	[SerializeField]
	GameObject specialParticle;
	[SerializeField]
	GameObject silverParticle;
	[SerializeField]
	GameObject goldParticle;

	public Rigidbody rigidBody;
	public GameObject ballCamera;
	/// <summary>
	/// Update counts this down from 0.3 s and enables the collider once it drops below zero.
	/// </summary>
	float colliderTimer = 0.3f;
	float scale = 0.12f;
	float plus = 0.01f;
	Vector3 oldPosition;
	int positionCount;

	/// <summary>
	/// Board clears both flags and Ring clears only excellentFlg, which selects the 3, 2 or 1
	/// base-point tier on a goal.
	/// </summary>
	bool excellentFlg = true;
	bool greatFlg = true;

	bool hitFlg;
	bool goalFlg;
	float excellentTimer;
	float ExcellentTime = 0.05f;
	bool etFlg;
	bool ringHitFlg;
	bool floorHitFlg;
	bool checkFlg;

	public enum BallType{
		Normal,
		Special,
		Twice,
		Thrice,
	}
	BallType ballType;
	public BallType Type{
		get{ return ballType;}
	}
	
	void Start(){
		FirstSet();
	}
	void Update(){
		excellentTimer -= Time.deltaTime;

		// If the ball holds still above y 3 for 160 counted frames, it gets a push and the count
		// restarts.
		if (oldPosition == transform.position) {
			if(transform.position.y > 3.0f){
				positionCount++;
				if (positionCount == 160) {
					rigidBody.AddRelativeForce(0f,200f,-200f);
					positionCount = 0;
				}
			}
		}
		oldPosition = transform.position;
		colliderTimer -= Time.deltaTime;
		if (colliderTimer < 0.0f) {
			collider.enabled = true;
		}
		// Grows 0.01 per frame, so a ball at 0.05 reaches 0.12 in about seven frames, then snaps
		// to exactly 0.12.
		if (transform.localScale.x < scale) {
			Vector3 scale = transform.localScale;
			transform.localScale = new Vector3 (scale.x + plus, scale.y + plus, scale.z + plus);
		} else {
			transform.localScale = new Vector3(scale,scale,scale);
		}

	}
	void LateUpdate(){
		// Runs after Update and keeps the camera's world rotation at zero while the ball spins.
		ballCamera.transform.eulerAngles = Vector3.zero;
	}
	void FirstSet(){
		excellentFlg = true;
		hitFlg = false;
		float x = UnityEngine.Random.Range(-360f,360f);
		float y = UnityEngine.Random.Range(-360f,360f);
		float z = UnityEngine.Random.Range(-360f,360f);
		ballChildren.transform.localEulerAngles = new Vector3 (x, y, z);

		if(ballType == BallType.Special){
			meshRenderer.materials[0] = materialList [0];
			meshRenderer.material = materialList [0];
			specialParticle.SetActive (true);

		}
		switch(ballType){
		
		case BallType.Twice:
			meshRenderer.material = materialList [1];
			silverParticle.SetActive (true);
			break;
		case BallType.Thrice:
			meshRenderer.material = materialList [2];
			goldParticle.SetActive (true);
			break;
		}
		if(ballType == BallType.Normal){
			// SelectBall is used as a 1-based index into userMaterialList.
			meshRenderer.material = userMaterialList [BallChangeManager.SelectBall - 1];
		}
			
	}
	public void SetType(BallType t){
		ballType = t;
	}
	void OnCollisionEnter(Collision col){
		if (col.gameObject.tag == "Board") {
			excellentFlg = false;
			greatFlg = false;
		}
		if (col.gameObject.tag == "Ring") {
			excellentFlg = false;
			if (!etFlg) {
				excellentTimer = ExcellentTime;
				etFlg = true;
			}
			if (!hitFlg && !ringHitFlg) {
				ringHitFlg = true;
			}
		}
		if ( !hitFlg && col.gameObject.tag == "Floor") {
			hitFlg = true;
			//Miss
			basketManager.MovesMinus();
			if(!goalFlg){
				basketManager.Miss(ballType);
			}
		}
		if (  !floorHitFlg && col.gameObject.tag == "Floor") {
			floorHitFlg = true;
			basketManager.FloorHit();
		}
	}
	void OnTriggerEnter(Collider col){
		if (col.gameObject.tag == "Check") {
			Debug.Log ("Check");
			checkFlg = true;
		}
		if (!checkFlg) {
			return;
		}
		if ( !hitFlg && col.gameObject.tag == "Goal") {
			// The second argument is the base points times 3 for Thrice, 2 for Twice and 1
			// otherwise. For example, a clean Twice goal gives PointPlus(3,6).
			if(excellentFlg){						//no touch
				if(ballType == BallType.Thrice){
					basketManager.PointPlus(3,9);
				}else if(ballType == BallType.Twice){
					basketManager.PointPlus(3,6);
				}else{
					basketManager.PointPlus(3,3);
				}
			}else if(greatFlg){						//ring touch
				// Only a ring touch reaches here. A goal within 0.05 s of the first ring touch
				// still scores 3 base points, and a later goal scores 2.
				if(excellentTimer<0.0f){
					if(ballType == BallType.Thrice){
						basketManager.PointPlus(2,6);
					}else if(ballType == BallType.Twice){
						basketManager.PointPlus(2,4);
					}else{
						basketManager.PointPlus(2,2);
					}
				}else{
					if(ballType == BallType.Thrice){
						basketManager.PointPlus(3,9);
					}else if(ballType == BallType.Twice){
						basketManager.PointPlus(3,6);
					}else{
						basketManager.PointPlus(3,3);
					}
				}

			}else {									//board touch
				if(ballType == BallType.Thrice){
					basketManager.PointPlus(1,3);
				}else if(ballType == BallType.Twice){
					basketManager.PointPlus(1,2);
				}else{
					basketManager.PointPlus(1,1);
				}
			}
			goalFlg = true;
			hitFlg = true;
			basketManager.MovesMinus();
		}
	}
}
