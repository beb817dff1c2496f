/*
 * Fixed-point 3D vector with long components for the deterministic simulation. Magnitudes come
 * from MathExtensions' integer square root, so they never go through floats. The movement helpers
 * step a position toward a destination in whole raw units. Equality is componentwise and agrees
 * with GetHashCode.
 */
using GARVINOR.Plugins.Math;

namespace GARVINOR.Plugins.Vector{
using UnityEngine;

// Fixed-point vector for the deterministic simulation: 1000 raw units = 1 engine unit.
[System.Serializable]
public struct Vector3L : System.IEquatable<Vector3L> {

	public long x;
	public long y;
	public long z;

	public static readonly Vector3L zero = new Vector3L (0L, 0L, 0L);
	public static readonly Vector3L up = new Vector3L (0L, 1L, 0L);
	public static readonly Vector3L right = new Vector3L (1L, 0L, 0L);
	public static readonly Vector3L left = new Vector3L (-1L, 0L, 0L);
	public static readonly Vector3L impossible = new Vector3L (long.MinValue, long.MinValue, long.MinValue);

	public Vector3L (long x, long y, long z) {
		this.x = x;
		this.y = y;
		this.z = z;
	}

	/// <summary>
	/// Multiplies by scale, then rounds. Math.Round's default sends midpoints to the even
	/// neighbour.
	/// </summary>
	public Vector3L (Vector3 v, long scale) : this (Round (v.x, scale), Round (v.y, scale), Round (v.z, scale)) {
	}

	private static long Round (float f, long scale) {
		return (long)System.Math.Round ((double)f * scale);
	}

	/// <summary>
	/// Stays exact while each component's magnitude is under about 1.75e9 raw units.
	/// </summary>
	public long SqrMagnitude () {
		return x * x + y * y + z * z;
	}

	public long Magnitude () {
		return SqrMagnitude ().Sqrt ();
	}

	/// <summary>
	/// Rounds up: (1,1,0) has a squared length of 2 and a floor root of 1, so this returns 2.
	/// Dividing by it keeps scaled steps from exceeding their length.
	/// </summary>
	private long CeilMagnitude () {
		long sqr = SqrMagnitude (), mag = sqr.Sqrt ();
		return mag * mag < sqr ? mag + 1L : mag;
	}

	public Vector3 ToVector3 () {
		return new Vector3 (x / 1000f, y / 1000f, z / 1000f);
	}

	public Vector2L ToXZVector2L () {
		return new Vector2L (x, z);
	}

	// Sign of |a-b|² - d²: <= 0 when a and b are within d of each other.
	public static long CompareDistance (Vector3L a, Vector3L b, long d) {
		return System.Math.Sign ((a - b).SqrMagnitude () - d * d);
	}

	// Position after moving toward dest for duration (ms) at maxSpeed (raw units per second),
	// stopping approachDistance short of dest; never moves past that point nor away from dest.
	public Vector3L GetMoveToPosition (Vector3L dest, long maxSpeed, long duration, long approachDistance) {
		// Already within approachDistance: the position stays put.
		if (CompareDistance (this, dest, approachDistance) <= 0L) {
			return this;
		}
		Vector3L delta = dest - this;
		// Example: a speed of 2000 over 100 ms gives a step of 200 raw units.
		long step = maxSpeed * duration / 1000L;
		long mag = delta.CeilMagnitude ();
		if (CompareDistance (this, dest, step + approachDistance) <= 0L) {
			// The destination is within one step: the result lands approachDistance short of it,
			// along delta.
			return dest - delta * approachDistance / mag;
		}
		// Example: from zero toward (3000,0,4000), mag is 5000 and a step of 200 gives
		// (120,0,160). Division truncates, so the move never exceeds the step.
		return this + delta * step / mag;
	}

	// Moves pos toward target; true once it is on target.
	public static bool MoveToPosition (ref Vector3L pos, Vector3L target, long speed, long duration) {
		pos = pos.GetMoveToPosition (target, speed, duration, 0L);
		// With no approach distance, the last move lands exactly on target, so equality is
		// reached.
		return pos == target;
	}

	public static Vector3L operator + (Vector3L a, Vector3L b) { return new Vector3L (a.x + b.x, a.y + b.y, a.z + b.z); }
	public static Vector3L operator - (Vector3L a, Vector3L b) { return new Vector3L (a.x - b.x, a.y - b.y, a.z - b.z); }
	public static Vector3L operator - (Vector3L a) { return new Vector3L (-a.x, -a.y, -a.z); }
	public static Vector3L operator * (Vector3L a, long d) { return new Vector3L (a.x * d, a.y * d, a.z * d); }
	public static Vector3L operator * (long d, Vector3L a) { return a * d; }
	/// <summary>
	/// Each component truncates toward zero.
	/// </summary>
	public static Vector3L operator / (Vector3L a, long d) { return new Vector3L (a.x / d, a.y / d, a.z / d); }
	public static bool operator == (Vector3L a, Vector3L b) { return a.Equals (b); }
	public static bool operator != (Vector3L a, Vector3L b) { return !a.Equals (b); }

	public bool Equals (Vector3L other) {
		return x == other.x && y == other.y && z == other.z;
	}

	public override bool Equals (object obj) {
		return obj is Vector3L && Equals ((Vector3L)obj);
	}

	public override int GetHashCode () {
		return System.HashCode.Combine (x, y, z);
	}

	public override string ToString () {
		return string.Format ("({0}, {1}, {2})", x, y, z);
	}
}
}
