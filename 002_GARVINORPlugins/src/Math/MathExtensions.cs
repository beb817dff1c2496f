namespace GARVINOR.Plugins.Math{

public static class MathExtensions {

	// Floor of the square root, integer only (deterministic); 0 for n <= 0.
	public static long Sqrt (this long n) {
		if (n <= 0L) {
			return 0L;
		}
		long root = 0L, bit = 1L << 62;
		while (bit > n) {
			bit >>= 2;
		}
		while (bit != 0L) {
			if (n >= root + bit) {
				n -= root + bit;
				root = (root >> 1) + bit;
			} else {
				root >>= 1;
			}
			bit >>= 2;
		}
		return root;
	}

	// Wraps an angle in degrees into [-180, 180).
	public static float Minus180Plus180Angle (this float angle) {
		angle %= 360f;
		if (angle >= 180f) {
			angle -= 360f;
		} else if (angle < -180f) {
			angle += 360f;
		}
		return angle;
	}
}
}
