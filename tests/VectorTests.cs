/*
 * Checks the long-integer vector helpers: comparing a distance against a limit, stepping a
 * position toward a target at a speed over a time span, reporting arrival, 2D direction equality
 * and integer square root. Each test builds its vectors directly and compares exact results.
 */
using GARVINOR.Plugins.Math;
using GARVINOR.Plugins.Vector;
using Xunit;

public class VectorTests
{
	[Fact]
	public void CompareDistanceGivesSignOfDistanceMinusLimit()
	{
		// (3000, 0, 4000) is 5000 from the origin, so the limits 4999, 5000 and 5001 give 1, 0 and
		// -1.
		Vector3L a = new Vector3L(0, 0, 0), b = new Vector3L(3000, 0, 4000);
		Assert.Equal(1L, Vector3L.CompareDistance(a, b, 4999));
		Assert.Equal(0L, Vector3L.CompareDistance(a, b, 5000));
		Assert.Equal(-1L, Vector3L.CompareDistance(a, b, 5001));
	}

	[Fact]
	public void GetMoveToPositionMovesAtSpeedAndStopsShortWithoutOvershoot()
	{
		Vector3L start = Vector3L.zero, dest = new Vector3L(10000, 0, 0);
		// 2000 raw units per second for 1000 ms: 2 engine units.
		Assert.Equal(new Vector3L(2000, 0, 0), start.GetMoveToPosition(dest, 2000, 1000, 500));
		// From 9000, a 2000 step would pass the 500 stop distance, so the result stops at 9500,
		// and a further call leaves it there.
		Vector3L end = new Vector3L(9000, 0, 0).GetMoveToPosition(dest, 2000, 1000, 500);
		Assert.Equal(new Vector3L(9500, 0, 0), end);
		Assert.True(Vector3L.CompareDistance(end, dest, 500) <= 0);
		Assert.Equal(end, end.GetMoveToPosition(dest, 2000, 1000, 500));
		// A large speed over 100 ms toward a diagonal target must still end within 1000 of it,
		// with x kept between 0 and 1000.
		Vector3L diag = new Vector3L(0, 0, 0).GetMoveToPosition(new Vector3L(1000, 1000, 1000), 100000, 100, 1000);
		Assert.True(Vector3L.CompareDistance(diag, new Vector3L(1000, 1000, 1000), 1000) <= 0 && diag.x >= 0 && diag.x <= 1000);
	}

	[Fact]
	public void MoveToPositionReportsArrival()
	{
		Vector3L pos = Vector3L.zero, target = new Vector3L(0, 3000, 4000);
		Assert.False(Vector3L.MoveToPosition(ref pos, target, 3000, 1000));
		// A 3000 step along the 5000-long path to (0, 3000, 4000) scales it by 3/5; the remaining
		// 2000 is under one step, so the second call reaches the target and returns true.
		Assert.Equal(new Vector3L(0, 1800, 2400), pos);
		Assert.True(Vector3L.MoveToPosition(ref pos, target, 3000, 1000));
		Assert.Equal(target, pos);
	}

	[Fact]
	public void HaveSameDirectionNeedsCollinearSameSense()
	{
		Assert.True(Vector2L.HaveSameDirection(new Vector2L(2, 4), new Vector2L(1, 2)));
		Assert.False(Vector2L.HaveSameDirection(new Vector2L(2, 4), new Vector2L(-1, -2)));
		Assert.False(Vector2L.HaveSameDirection(new Vector2L(2, 4), new Vector2L(1, 3)));
		// The zero vector has no direction, so the result is false.
		Assert.False(Vector2L.HaveSameDirection(new Vector2L(2, 4), new Vector2L(0, 0)));
	}

	[Fact]
	public void SqrtIsFloorOfSquareRoot()
	{
		Assert.Equal(0L, 0L.Sqrt());
		Assert.Equal(4L, 24L.Sqrt());
		Assert.Equal(5L, 25L.Sqrt());
		// 3037000499 squared is just under long.MaxValue and 3037000500 squared is above it.
		Assert.Equal(3037000499L, long.MaxValue.Sqrt());
	}
}
