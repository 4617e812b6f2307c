/*
 * Checks the geometry helpers, the Triangulator, the GameObject pool and the cooldown timer
 * against small fixed shapes and counts. The pool and timer tests each run inside a fresh World,
 * which resets the engine when disposed.
 */
using UnityEngine;
using Xunit;

/// <summary>The geometry, pool and timer rules the play rests on.</summary>
public class RuleTests
{
	static readonly Vector2[] SQUARE = { new Vector2(0, 0), new Vector2(10, 0), new Vector2(10, 10), new Vector2(0, 10) };
	/// <summary>
	/// A 10 by 10 square with its top-right 5 by 5 quarter cut away, listed counter-clockwise, so
	/// its area is 100 - 25 = 75.
	/// </summary>
	static readonly Vector2[] L_SHAPE =
	{
		new Vector2(0, 0), new Vector2(10, 0), new Vector2(10, 5), new Vector2(5, 5), new Vector2(5, 10), new Vector2(0, 10),
	};

	[Fact]
	public void SurfaceSizeOfSquareAndLShape()
	{
		Assert.Equal(100f, MHUtil.CalculateSurfaceSize(SQUARE));
		Assert.Equal(75f, MHUtil.CalculateSurfaceSize(L_SHAPE));
	}

	[Fact]
	public void PointInsideOutsideAndInConcaveNotch()
	{
		Assert.True(MHUtil.IsPointInPolygon(new Vector2(2, 8), L_SHAPE));
		Assert.False(MHUtil.IsPointInPolygon(new Vector2(11, 2), L_SHAPE));
		// (7,7) lies in the cut-away quarter: inside the bounding box but outside the shape.
		Assert.False(MHUtil.IsPointInPolygon(new Vector2(7, 7), L_SHAPE));
	}

	static float TriangleArea(Vector2[] p, int[] t, int i)
	{
		return MHUtil.CalculateSurfaceSize(new[] { p[t[i]], p[t[i + 1]], p[t[i + 2]] });
	}

	[Fact]
	public void TriangulatorCoversLShapeInEitherWinding()
	{
		Vector2[] clockwise = (Vector2[])L_SHAPE.Clone();
		System.Array.Reverse(clockwise);
		foreach (Vector2[] polygon in new[] { L_SHAPE, clockwise })
		{
			int[] triangles = new Triangulator(polygon).Triangulate();
			// Six vertices must give four triangles, which is twelve indices.
			Assert.Equal((polygon.Length - 2) * 3, triangles.Length);
			float sum = 0f;
			for (int i = 0; i < triangles.Length; i += 3) sum += TriangleArea(polygon, triangles, i);
			Assert.Equal(75f, sum, 3);
		}
		// Two points form no polygon, so the result is an empty array.
		Assert.Empty(new Triangulator(new[] { Vector2.zero, Vector2.one }).Triangulate());
	}

	[Fact]
	public void PoolHandsOutAnAbandonedItemOnlyOnceInactive()
	{
		using (new World())
		{
			GameObject first = Alpha.GOPool.GetItem("star");
			Alpha.GOPool.Abandon(first);
			GameObject second = Alpha.GOPool.GetItem("star");
			// An abandoned item that is still active is not handed out again.
			Assert.NotSame(first, second);

			first.SetActive(false);
			Assert.Same(first, Alpha.GOPool.GetItem("star"));
			Assert.Equal("star(Clone)", first.name);

			// Warmed-up objects are the ones handed out: two requests make nothing more.
			int made = 0;
			Engine.RegisterPrefab("Prefabs/probe", () => { made++; return new GameObject("probe"); });
			Alpha.GOPool.WarmUp("probe", 2);
			Alpha.GOPool.GetItem("probe");
			Alpha.GOPool.GetItem("probe");
			Assert.Equal(2, made);
		}
	}

	[Fact]
	public void CooltimerRunsOnceAndASecondSetReplacesTheFirst()
	{
		using (new World())
		{
			GameObject go = new GameObject("timer");
			int first = 0, second = 0;
			Alrelix.Cooltimer.Set(go.transform, 0.5f, () => first++);
			Alrelix.Cooltimer.Set(go.transform, 1f, () => second++);
			// 45 frames of 1/60 s reach 0.75 s, which is past the replaced 0.5 s timer but short
			// of 1 s; the later assert on first shows that the replaced timer never fires.
			for (int i = 0; i < 45; i++) Engine.Frame(1f / 60f);
			Assert.Equal(0, second);
			for (int i = 0; i < 60; i++) Engine.Frame(1f / 60f);
			Assert.Equal(0, first);
			Assert.Equal(1, second);
			Assert.Null(go.GetComponent<Alrelix.Cooltimer>());
		}
	}
}
