/*
 * Builds a wall along a polyline: the line renderer draws the path, and each segment between
 * consecutive points becomes a Brick taken from Alpha.GOPool. Rebuilding abandons the previous
 * bricks first, so they do not accumulate.
 */
using System.Collections.Generic;
using UnityEngine;

public class Wall : MonoBehaviour
{
	public const float TEXTURE_WIDTH = 0.05f;
	public const float COLLIDER_WIDTH = 0.01f;
	public LineRenderer lineRenderer;

	private List<Brick> bricks = new List<Brick>();

	private void Start()
	{
		this.lineRenderer.startWidth = Wall.TEXTURE_WIDTH;
		this.lineRenderer.endWidth = Wall.TEXTURE_WIDTH;
	}
	
	public void Build(Vector2[] positions)
	{
        ResetAllBricks();
        
		List<Vector3> posList = new List<Vector3>();
		for (int i = 0; i < positions.Length; i++)
		{
			posList.Add (new Vector3(positions[i].x, positions[i].y, 0f));
		}
		
		this.lineRenderer.positionCount = positions.Length;
		this.lineRenderer.SetPositions(posList.ToArray());

        CreateCollider(positions);
    }

    public int GetBrickIndex(Brick brick)
    {
        for (int i = 0; i < this.bricks.Count; i++)
        {
            // Matches by instance ID. The index equals the segment number, and -1 with a logged
            // error means the brick is not part of this wall.
            if (this.bricks[i].GetInstanceID() == brick.GetInstanceID())
                return i;
        }

        Debug.LogError("Can't find brick index.");
        return -1;
    }
    
    private void CreateCollider(Vector2[] path)
    {
        // N points give N - 1 bricks, named by segment index; for example, 5 points give bricks 0
        // to 3.
        for (int i = 0; i < path.Length - 1; i++)
        {
            var brick = Alpha.GOPool.GetItem<Brick>("brick", this.transform);            
            
            brick.Initialize(path[i], path[i+1]);
            brick.gameObject.name = i.ToString();
            
            this.bricks.Add(brick);
        }
    }

    private void ResetAllBricks()
    {
        for (int i = 0; i < this.bricks.Count; i++)
        {
            this.bricks[i].Abandon();
        }
        this.bricks.Clear();
    }
}
