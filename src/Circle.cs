/*
 * Spins its object about the Z axis every frame in one of several patterns chosen by Initialize.
 * The object can turn steadily, pause after each turn through a set angle, or switch between two
 * speeds each time a set angle is covered. Rotation scales with frame time, so rotateSpeed 1 gives
 * a base rate of 50 degrees per second. LineSet separately feeds successive points into the
 * attached line renderer.
 */
using UnityEngine;

public class Circle : MonoBehaviour
{
	public LineRenderer lineRenderer;	//このオブジェクトのラインレンダラー格納用
	public GameObject lineParent;	//このオブジェクトの親格納用
	public GameObject targetDummyParent;	//ショットを撃つ時の落下位置を決めるダミー格納用
	public GameObject targetDummy;	//ダミー格納用
	public GameObject dummyNewParent;	//ダミー格納用

	float timeCorrect = 50.0f;
	public float rotateSpeed = 1.0f;
	public int rotateVec = 1;	//方向
	public int rotatePattern = 1;	//回転パターン
	public float rotateSpeedP = 1.0f;
	public int rotateVecP = 1;
	private int pointCount;
	private bool nestFlg;	//直径メモリ有りかどうか
	private RotateType rotateType;	//投げ方選択用
	private float prevAnglesZ;
	private float stopTimer;
	private float stopTimeNum = 0.5f;	//止まる間
	private float accel = 2.0f;	//加速度
	private float fast = 1.2f;	//速く回る
	private float slowly = 0.8f;	//遅く回る
	/// <summary>
	/// Phase flag shared by Slowly and Accel; it toggles between 0 and 1 each time the pattern's
	/// angle is covered.
	/// </summary>
	private int accelPoint;
	/// <summary>
	/// Degrees turned since the last switch, accumulated by Stop and Accel.
	/// </summary>
	private float range;

	public void Initialize (float spd,int vec,int pattern,bool nest,float spdP,int vecP) {
		rotateSpeed = spd;
		// A vec of 1 reverses the spin; any other value spins the positive way.
		if (vec == 1) {
			rotateVec = -1;
		} else {
			rotateVec = 1;
		}
		rotatePattern = pattern;
		// The pattern number is cast by position in RotateType: 0 (Nione) has no case in Update
		// and leaves the object still, 1 is Normal, 6 is Slowly45 and 7 is Slowly90.
		rotateType = (RotateType)pattern;
		nestFlg = nest;
		rotateSpeedP = spdP;
		rotateVecP = vecP;
	}


	//ゴール位置に矢印表示
	public void LineSet(Vector3 v) {
		// Each call fills the next position, starting at index 0, so the number of calls must stay
		// within the renderer's position count.
		lineRenderer.SetPosition(pointCount, v);
		pointCount++;
	}

	// Update is called once per frame
	void Update () {
		switch(rotateType){
		case RotateType.Normal:
			Normal();
			break;
		case RotateType.Stop180:
			Stop(180.0f);
			break;
		case RotateType.Stop90:
			Stop(90.0f);
			break;
		case RotateType.Stop45:
			Stop(45.0f);
			break;
		case RotateType.Stop20:
			Stop(20.0f);
			break;
		case RotateType.Slowly90:	
			Slowly(90.0f);
			break;
		case RotateType.Slowly45:
			Slowly(45.0f);
			break;
		case RotateType.Slowly20:
			Slowly(20.0f);
			break;
		case RotateType.Accel180:
			Accel(180.0f);
			break;
		case RotateType.Accel90:
			Accel(90.0f);
			break;
		case RotateType.Accel45:
			Accel(45.0f);
			break;
		}
	}
	
	//常に指定回転（-左・+右）
	private void Normal() {
			transform.Rotate (Vector3.forward * Time.deltaTime * timeCorrect * rotateSpeed * rotateVec);
	}
	
	public void Stop(float angle) {
		// On the first frame range and stopTimer are both 0, so rotation starts at once. At 60 fps
		// with rotateSpeed 1, each frame turns 50/60*1.2 = 1 degree, so Stop(90) turns for about
		// 1.5 s and then holds for 0.5 s.
		if (range >= angle){
			stopTimer = stopTimeNum;
			prevAnglesZ = transform.eulerAngles.z;
			range = 0.0f;
		}
		
		stopTimer -= Time.deltaTime;
		
		if (stopTimer < 0.0f) {
			float a,b;
			a = transform.eulerAngles.z;
			transform.Rotate (Vector3.forward * Time.deltaTime * timeCorrect * rotateSpeed * rotateVec * fast);
			b = transform.eulerAngles.z;
			range += Mathf.Abs(Mathf.DeltaAngle(a, b));
		}
	}
	
	public void Slowly(float angle) {
		// The angle is measured from where the last switch happened instead of being accumulated;
		// the speed alternates between 1.2 and 0.8 times the base rate.
		if (Mathf.Abs(Mathf.DeltaAngle(prevAnglesZ, transform.eulerAngles.z)) >= angle ){
			if (accelPoint == 0) {
				accelPoint = 1;
			}else {
				accelPoint = 0;
			}
			prevAnglesZ = transform.eulerAngles.z;
		}
		if (accelPoint == 0) {
		transform.Rotate(Vector3.forward * Time.deltaTime * timeCorrect * rotateSpeed * rotateVec * fast);
		}else{
		transform.Rotate (Vector3.forward * Time.deltaTime * timeCorrect * rotateSpeed * rotateVec * slowly);
		}
	}
	
	public void Accel(float angle) {
		
		// Alternates between base speed and double speed, switching after each angle degrees
		// turned.
		if (range >= angle){
			if (accelPoint == 0) {
				accelPoint = 1;
			}else {
				accelPoint = 0;
			}
			prevAnglesZ = transform.eulerAngles.z;
			range = 0.0f;
		}
		
		float a,b;
		
		a = transform.eulerAngles.z;
		if (accelPoint == 0) {
			transform.Rotate(Vector3.forward * Time.deltaTime * timeCorrect * rotateSpeed * rotateVec);
		}else{
			transform.Rotate (Vector3.forward * Time.deltaTime * timeCorrect * rotateSpeed * rotateVec * accel);
		}
		b = transform.eulerAngles.z;
		range += Mathf.Abs(Mathf.DeltaAngle(a, b));
	}
	
	private void Back() {
		if (rotatePattern == 1){
			transform.Rotate(Vector3.forward * Time.deltaTime * timeCorrect * rotateSpeed * rotateVec);
			if (nestFlg) {
			}
		}
	}

	public enum RotateType {
		Nione,Normal,Stop180,Stop90,Stop45,Stop20,Slowly45,Slowly90,Slowly20,Accel180,Accel90,Accel45
	}

}
