/*
 * Returns true when the current quality level index lies in the inclusive range named by
 * minLevelName and maxLevelName, and an empty name leaves that end open.
 */
using UnityEngine;
using GARVINOR.Plugins.Collection;
using GARVINOR.Plugins.String;

namespace GARVINOR.Plugins.Culling{
public class QualityLevelFilterProvider : FilterProvider {

	[SerializeField] string minLevelName;
	[SerializeField] string maxLevelName;

	public override bool GetState () {
		int currentQualityLevel = QualitySettings.GetQualityLevel ();
		// Example: with names Low, Medium and High, min "Medium" and an empty max, the range is
		// 1..2.
		int minLevel = !minLevelName.IsNullOrEmpty () ? QualitySettings.names.IndexOf (minLevelName) : 0;
		int maxLevel = !maxLevelName.IsNullOrEmpty () ? QualitySettings.names.IndexOf (maxLevelName) : QualitySettings.names.Length - 1;
		return currentQualityLevel >= minLevel && currentQualityLevel <= maxLevel;
	}
}
}
