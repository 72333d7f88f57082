/*
 * Sprite flip-book: every changeTime seconds it shows the next sprite of motionList on image and
 * starts over after the last one. count is the index of the sprite shown, so a subclass can test
 * it against motionList.Count - 1 and set it back to 0.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ImageChange : MonoBehaviour
{
	/// <summary>
	/// 表示するスプライトのリスト
	/// </summary>
	[SerializeField]
	protected List<Sprite> motionList = new List<Sprite>();

	/// <summary>
	/// スプライトを表示するイメージ
	/// </summary>
	[SerializeField]
	protected Image image;

	/// <summary>
	/// 切り替え間隔（秒）
	/// </summary>
	[SerializeField]
	private float changeTime = 0.1f;

	/// <summary>
	/// 表示中のスプライト番号
	/// </summary>
	protected int count;

	private float changeTimer;

	/// <summary>
	/// 間隔ごとに次のスプライトへ（最後の次は最初）
	/// </summary>
	protected virtual void Update () {
		if (motionList.Count == 0) {
			return;
		}
		changeTimer -= Time.deltaTime;
		if (changeTimer > 0.0f) {
			return;
		}
		changeTimer = changeTime;
		count++;
		if (count >= motionList.Count) {
			count = 0;
		}
		image.sprite = motionList[count];
	}
}
