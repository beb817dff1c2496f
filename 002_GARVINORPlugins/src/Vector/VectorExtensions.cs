/*
 * Componentwise helpers on Unity vectors: XY conversions between Vector2 and Vector3, with z set
 * to 0 or dropped. The setters return new copies. Multiply and divide work axis by axis.
 */
namespace GARVINOR.Plugins.Vector{
using UnityEngine;

public static class VectorExtensions {

	public static Vector3 ToXYVector3 (this Vector2 v) {
		return new Vector3 (v.x, v.y, 0f);
	}

	public static Vector2 ToXYVector2 (this Vector3 v) {
		return new Vector2 (v.x, v.y);
	}

	public static Vector2 SetX (this Vector2 v, float x) {
		return new Vector2 (x, v.y);
	}

	public static Vector2 SetY (this Vector2 v, float y) {
		return new Vector2 (v.x, y);
	}

	public static Vector2 DivideBy (this Vector2 v, Vector2 d) {
		// A zero divisor component follows float rules and gives infinity or NaN instead of
		// throwing.
		return new Vector2 (v.x / d.x, v.y / d.y);
	}

	public static Vector3 DivideBy (this Vector3 v, Vector3 d) {
		return new Vector3 (v.x / d.x, v.y / d.y, v.z / d.z);
	}

	public static Vector3 MultiplyBy (this Vector3 v, Vector3 m) {
		return new Vector3 (v.x * m.x, v.y * m.y, v.z * m.z);
	}
}
}
