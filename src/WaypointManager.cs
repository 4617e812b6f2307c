using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the ground path being edited in the level editor.
/// </summary>
public class WaypointManager : MonoBehaviour
{
	public Waypoint selected = new Waypoint();
}

[System.Serializable]
public class Waypoint
{
	public List<Vector3> points = new List<Vector3>();
}
