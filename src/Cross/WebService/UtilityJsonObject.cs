/*
 * Base of the JSON replies (LoadCommonData, LoadHistoryCommon, Ranking).
 */
namespace Cross.WebService {

	using System;

	/// <summary>
	/// JSONデータの基底
	/// </summary>
	[Serializable]
	public class UtilityJsonObject {
	}
}
