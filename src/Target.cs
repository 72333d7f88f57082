/*
 * One target on a circle. Every frame it moves onto its dummy, which turns with its circle, and
 * when the player ball reaches it (a trigger contact) it asks CircleManager to remove it.
 * Initialize tints its own image for the La-Sa targets, keeping the image's alpha.
 */
using UnityEngine;
using UnityEngine.UI;

public class Target : MonoBehaviour
{
	/// <summary>
	/// ターゲットの色（0:None, 1:Red, 2:Blue, 3:Yellow, 4:Green, 5:Purple, 6:Nest, 7:Bomb）
	/// </summary>
	public enum TargetType {
		None, Red, Blue, Yellow, Green, Purple, Nest, Bomb
	}

	/// <summary>
	/// ターゲットの大きさと効果（5～8 の LLa～Sa は同じ色のターゲットをまとめて消す）
	/// </summary>
	public enum SpecialType {
		Med, LL, L, M, S, LLa, La, Ma, Sa
	}

	public TargetType color;	//色
	public SpecialType special;	//効果
	public int number;	//ターゲットリスト内の番号
	public GameObject dummyObject;	//追従する円上のダミー

	/// <summary>
	/// 消去を依頼するマネージャー（シーン参照）
	/// </summary>
	[SerializeField]
	private CircleManager circleManager;

	/// <summary>
	/// 画像に色を付ける（type はターゲットの色番号 TargetType）
	/// </summary>
	public void Initialize (Color tint, int type) {
		color = (TargetType)type;
		Image image = GetComponent<Image>();
		image.color = new Color(tint.r, tint.g, tint.b, image.color.a);
	}

	/// <summary>
	/// ダミーの位置に追従（Z はそのまま）
	/// </summary>
	void Update () {
		if (dummyObject == null) {
			return;
		}
		transform.position = new Vector3(dummyObject.transform.position.x, dummyObject.transform.position.y, transform.position.z);
	}

	/// <summary>
	/// プレイヤーボールが届いたら消去を依頼（色の判定はマネージャー側）
	/// </summary>
	void OnTriggerEnter (Collider col) {
		if (col.gameObject.GetComponent<PlayerBall>() != null) {
			circleManager.DestroyTarget(this);
		}
	}
}
