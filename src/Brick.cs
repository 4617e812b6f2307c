/*
 * Places a collider on a straight wall segment: it is centered between the two path points, sized
 * to the segment's length plus Wall.COLLIDER_WIDTH along it, and COLLIDER_WIDTH across it.
 */
using UnityEngine;

public class Brick : MonoBehaviour
{
	public void Initialize(Vector2 pathA, Vector2 pathB)
	{
		bool isVertical = pathA.x == pathB.x;
		bool isHorizon = pathA.y == pathB.y;

		float posX = isVertical ? pathA.x : (pathA.x + pathB.x) * 0.5f;
		float posY = isHorizon ? pathA.y : (pathA.y + pathB.y) * 0.5f;

		transform.localPosition = new Vector3(posX, posY, 0f);

		float width = isVertical ? Wall.COLLIDER_WIDTH : Mathf.Abs(pathA.x - pathB.x) + Wall.COLLIDER_WIDTH;
		float height = isHorizon ? Wall.COLLIDER_WIDTH : Mathf.Abs(pathA.y - pathB.y) + Wall.COLLIDER_WIDTH;

		gameObject.GetComponent<BoxCollider2D>().size = new Vector2(width, height);
	}

	public void Abandon()
	{
		Alpha.GOPool.Abandon(gameObject);
		gameObject.SetActive(false);
	}
}
