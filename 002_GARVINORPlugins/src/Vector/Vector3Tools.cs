namespace GARVINOR.Plugins.Vector{
using UnityEngine;

public static class Vector3Tools {

	// Sign of |a-b|² - d²: >= 0 when a and b are at least d apart.
	public static float CompareDistance (Vector3 a, Vector3 b, float d) {
		return System.Math.Sign ((a - b).sqrMagnitude - d * d);
	}
}
}
