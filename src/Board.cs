/*
 * Holds the play area as three parts: a wall line with colliders, a filled ground and a
 * translucent background, each rebuilt from point paths. WallPoints copies the wall line's
 * positions on every read. That copy is the polygon used for containment tests, scaling and
 * shifting. FitGroundToBackgroundSize scales the wall path up to a fixed background box, redraws
 * it, then recenters it on the background's renderer bounds.
 */
using System.Collections.Generic;
using UnityEngine;

public class Board : MonoBehaviour
{
	[SerializeField] Wall wall = null;
	[SerializeField] Ground ground = null;
	[SerializeField] Ground background = null;

	public LineRenderer WallLine { get { return wall.lineRenderer; } }
	public Vector3[] WallPoints 
	{ 
		get 
		{
			Vector3[] pointsWall = new Vector3[wall.lineRenderer.positionCount];
			wall.lineRenderer.GetPositions(pointsWall);
			return pointsWall;
		} 
	}

	public void GenerateGround(Vector2[] wallPosistions, Vector2[] groundPositions, Color32 color)
	{
		UpdateWall(wallPosistions);
		UpdateBackground(groundPositions);
		UpdateGround(groundPositions);

		ground.SetColor(color);
		background.SetColor(new Color(0f, 0f, 0f, 0.4f));
	}

	public void UpdateWall(Vector2[] positions)
	{
		wall.Build(positions);
	}

	public void UpdateBackground(Vector2[] positions)
	{
		background.Draw(positions);
	}

	public void UpdateGround(Vector2[] positions)
	{
		ground.Draw(positions);
	}

	/// <summary>
	/// A point counts as on the board only if it and ten points around it all lie inside the wall
	/// polygon. The ten points sit on a circle of radius 0.125, every 36 degrees, so points closer
	/// than that to the edge are rejected.
	/// </summary>
	public bool IsPositionOnBoard(Vector3 pos)
	{
		if (MHUtil.IsPointInPolygon(pos, MHUtil.ConvertToVector2(WallPoints)) == false)
			return false;

		const float radius = 0.125f;
		const int count = 10;
		for (int i = 0; i < count; i++)
		{
			var offset = GetPositionsWithDegreeAndDistance(i * (360f / count), radius);
			if (MHUtil.IsPointInPolygon(pos + offset, MHUtil.ConvertToVector2(WallPoints)) == false)
				return false;
		}
		return true;
	}

	public int GetBrickIndexOnWall(Brick brick)
	{
		return wall.GetBrickIndex(brick);
	}

	public Bounds GetGroundBounds()
	{
		Bounds bounds = Scene.GetRenderBound(ground.gameObject);
		return bounds;
	}

	public void FitGroundToBackgroundSize()
	{
		Bounds groundBounds		= ground.GetComponent<Renderer>().bounds;
		Bounds backgroundBounds	= new Bounds(new Vector3(0, 1.3f, 1), new Vector3(10, 10, 0));
		
		float width		= backgroundBounds.size.x / groundBounds.size.x;
		float height	= backgroundBounds.size.y / groundBounds.size.y;
		// Fitting happens only when the ground is smaller than the box on some axis. For example,
		// a ground 5 wide and 8 high gives width 2 and height 1.25.
		bool bNeedFit	= (width > 1f || height > 1f);

		if (!bNeedFit)
		{
			return;
		}

		// The smaller ratio keeps the scaled path within the box on both axes. In the example
		// above the scale is 1.25.
		float resizeScale	= ((width <= height) ? width : height);
		
		Vector2[] wallPath		= GetExpandPath(resizeScale);
		List<Vector2> groundList	= new List<Vector2>(wallPath);
		// The ground path is the wall path without its last point, matching how the recentered
		// paths below are built with RemoveLast.
		groundList.RemoveAt(groundList.Count - 1);
		Vector2[] groundPath	= groundList.ToArray();
		
		UpdateWall(wallPath);
		UpdateGround(groundPath);

		groundBounds		= ground.GetComponent<Renderer>().bounds;
		backgroundBounds	= background.GetComponent<Renderer>().bounds;
		
		// The bounds are measured after the redraw so that the ground's bounds reflect the scaled
		// path.
		Vector2 moveOffset = backgroundBounds.center - groundBounds.center;
		
		// MoveWithOffset reads the wall line again, so it shifts the already scaled path.
		Vector2[] finalPath	= MoveWithOffset(moveOffset);
		
		UpdateWall(finalPath);
		UpdateGround(finalPath.RemoveLast());
		UpdateBackground(finalPath.RemoveLast());
	}

	/// <summary>
	/// Scales each wall point about the origin. WallPoints is read again from the line renderer on
	/// every access inside the loop.
	/// </summary>
	Vector2[] GetExpandPath(float amount)
	{
		Vector2[] pathPosition = new Vector2[wall.lineRenderer.positionCount];

		for (int i = 0; i < WallPoints.Length; i++)
		{
			pathPosition[i] = new Vector2(WallPoints[i].x * amount, WallPoints[i].y * amount);
		}

		return pathPosition;
	}

	Vector2[] MoveWithOffset(Vector2 offset)
	{
		Vector2[] pathPosition = new Vector2[wall.lineRenderer.positionCount];
		
		for (int i = 0; i < WallPoints.Length; i++)
		{
			pathPosition[i] = new Vector2(WallPoints[i].x + offset.x, WallPoints[i].y + offset.y);
		}
		
		return pathPosition;
	}

	/// <summary>
	/// Sine goes to x and cosine to y, so 0 degrees points along +y and angles run clockwise. For
	/// example, 90 degrees at distance 0.125 gives (0.125, 0, 0).
	/// </summary>
	private Vector3 GetPositionsWithDegreeAndDistance(float degrees, float dist)
	{
		float radians = degrees * Mathf.PI/180f;
		Vector3 dest = new Vector3(Mathf.Sin(radians) * dist, Mathf.Cos(radians) * dist, 0f);

		return dest;
	}
}
