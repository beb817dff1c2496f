namespace GARVINOR.Plugins.Vector{

[System.Serializable]
public struct Vector2L {

	public long x;
	public long y;

	public Vector2L (long x, long y) {
		this.x = x;
		this.y = y;
	}

	// True when both are non-zero, collinear and point the same way.
	public static bool HaveSameDirection (Vector2L a, Vector2L b) {
		if ((a.x == 0L && a.y == 0L) || (b.x == 0L && b.y == 0L)) {
			return false;
		}
		return a.x * b.y == a.y * b.x && a.x * b.x + a.y * b.y > 0L;
	}
}
}
