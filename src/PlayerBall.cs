/*
 * The player's ball in circle mode. CircleManager moves it, sets its color and, after each shot,
 * shrinks it to nothing and raises growFlg; while growFlg is up it grows back to full size (scale
 * 1, the z that CircleManager keeps) and then lowers the flag.
 */
using UnityEngine;

public class PlayerBall : MonoBehaviour
{
	public Target.TargetType color;	//ボールの色
	public bool growFlg;	//拡大中フラグ

	private float fullSize = 1.0f;	//元の大きさ
	private float growSpeed = 5.0f;	//1秒あたりの拡大量

	/// <summary>
	/// 拡大中なら元の大きさまで戻す
	/// </summary>
	void Update () {
		if (!growFlg) {
			return;
		}
		float size = transform.localScale.x + growSpeed * Time.deltaTime;
		if (size >= fullSize) {
			size = fullSize;
			growFlg = false;
		}
		transform.localScale = new Vector3(size, size, transform.localScale.z);
	}
}
