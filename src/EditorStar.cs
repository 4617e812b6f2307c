/*
 * Places a star at a given local position, or resets it to unit scale at (5, 5, 0).
 */
using UnityEngine;

public class EditorStar : MonoBehaviour {
	public void Initialize(Vector3 pos)
	{
		transform.localPosition = pos;
	}

	public void Reset()
	{
		transform.localScale = Vector3.one;
		transform.localPosition = new Vector3(5f, 5f, 0f);
	}
}
