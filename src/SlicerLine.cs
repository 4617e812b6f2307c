/*
 * One arm of a slicer: a line that grows each frame from its origin along a fixed direction until
 * a linecast along it hits an object tagged Brick. The growth runs in a coroutine that waits while
 * the game is paused. The edge collider grows with the drawn line, so balls touching it are
 * reported to the owner.
 */
using System;
using System.Collections;
using UnityEngine;

public class SlicerLine : MonoBehaviour
{
	public static Action<Vector3, Vector3, RaycastHit2D> OnDidReachAtWall;

	public Action OnDidBallEnterCollision;
	public const float DEFAULT_SPEED = 10f;

	[SerializeField] private LineRenderer lineRenderer;
    [SerializeField] private EdgeCollider2D edgeCol;

    public float Speed { get; set; }
    public Vector2 Direction { get; set; }

    private void OnCollisionEnter2D(Collision2D other)
    {
        if (other.gameObject.GetComponent<Ball>() != null)
        {
            if (this.OnDidBallEnterCollision != null)
                this.OnDidBallEnterCollision();
        }
    }

    public void Initialize(Vector2 direction)
    {
        this.Direction = direction;

        Reset();
    }

    public void BeginExtend(float speedRate)
	{
		this.EnableEdgeCollider(true);
		// Started by name so that StopExtend can stop it with the same name.
		StartCoroutine("CoExtend", speedRate);
	}

	public void StopExtend()
	{
		this.EnableEdgeCollider(false);
		StopCoroutine("CoExtend");
	}

    IEnumerator CoExtend(float speedRate)
	{
        float amount = 0f;
        Vector2[] edgePoints = new Vector2[2];

		while (true)
		{
			if (Dimension.Pause)
			{
				yield return null;
				continue;
			}

			// The drawn end reaches past the collider by the collider's edge radius, and the first
			// edge point stays at the origin.
			this.lineRenderer.SetPosition(1, this.Direction * (amount + this.edgeCol.edgeRadius));
            edgePoints[1] = this.Direction * amount;
            this.edgeCol.points = edgePoints;

            if (this.CheckReachAtWall())
			{
				yield break;
			}

			yield return null;
			// The length advances after the frame wait; for example, Speed 10 and rate 3 at 60 fps
			// add 0.5 per frame.
			amount += Time.deltaTime * this.Speed * speedRate;
        }
	}

    private bool CheckReachAtWall()
    {
        Vector3 origin = this.edgeCol.transform.position;
        // Casts from the origin along the direction, for the collider's bounds size on that axis
        // plus the radius. For example, pointing right with a bounds width of 2 and a radius of
        // 0.1, it casts 2.1 units.
        Vector3 dest = this.edgeCol.transform.position +
            new Vector3(this.Direction.x, this.Direction.y, 0f) *
            ((this.Direction.x == 0f ? this.edgeCol.bounds.size.y : this.edgeCol.bounds.size.x) + this.edgeCol.edgeRadius);
        RaycastHit2D[] hitInfo = Physics2D.LinecastAll(origin, dest);
        if (hitInfo.Length > 0)
        {
            for (int i = 0; i < hitInfo.Length; i++)
            {
                if (hitInfo[i].transform.tag == "Brick")
                {
                    if (OnDidReachAtWall != null) OnDidReachAtWall(origin, dest, hitInfo[i]);
                    return true;
                }
            }
        }

        return false;
    }

    private void Reset()
    {
		this.Speed = DEFAULT_SPEED;
		this.EnableEdgeCollider(false);
		this.lineRenderer.SetPosition(1, Vector3.zero);

        Vector2[] edgePoints = new Vector2[2];
        this.edgeCol.points = edgePoints;
    }

    private void EnableEdgeCollider(bool enabled)
    {
        this.edgeCol.enabled = enabled;
    }
}
