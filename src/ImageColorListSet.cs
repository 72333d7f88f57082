/*
 * Holds the tint colors of the target colors, in Target.TargetType order from Red (index 0 is
 * Red, 1 Blue, 2 Yellow, 3 Green, 4 Purple), so CircleManager reads ColorList[(int)color - 1].
 */
using System.Collections.Generic;
using UnityEngine;

public class ImageColorListSet : MonoBehaviour
{
	/// <summary>
	/// 色リスト（Red, Blue, Yellow, Green, Purple の順）
	/// </summary>
	public List<Color> ColorList = new List<Color>() {
		Color.red, Color.blue, Color.yellow, Color.green, Color.magenta
	};
}
