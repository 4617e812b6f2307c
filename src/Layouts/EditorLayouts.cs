using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The level editor's scene and its ball and star markers, laid over the board's 0..10 square.
/// </summary>
public static partial class Layouts
{
	static void RegisterEditor()
	{
		Layout("EditorScene", BuildEditorScene);
		Prefab("EditorBall", () => Sprite("EditorBall", null, "ball").gameObject.AddComponent<EditorBall>().gameObject);
		Prefab("EditorStar", () => Sprite("EditorStar", null, "star").gameObject.AddComponent<EditorStar>().gameObject);
	}

	static GameObject BuildEditorScene()
	{
		Camera cam;
		GameObject curtain;
		GameObject root = Root("EditorScene", out cam, out curtain);
		EditConditions conditions = Node("EditConditions", root.transform, BOARD_POSITION.x, BOARD_POSITION.y).AddComponent<EditConditions>();
		conditions.packageName = "basic";
		conditions.ballCount = 1;
		conditions.ballSpeed = 3;
		conditions.lifeCount = 3;
		conditions.maxSlicerDisplayCount = 1;
		conditions.targetPercent = 40;
		WaypointManager pointManager = Node("WaypointManager", root.transform).AddComponent<WaypointManager>();
		pointManager.selected.points = new List<Vector3> { new Vector3(0, 0, 0), new Vector3(10, 0, 0), new Vector3(10, 10, 0), new Vector3(0, 10, 0) };
		tk2dTextMesh packageName = Label("PackageNameLabel", root.transform, string.Empty, -3f, 9f);
		tk2dTextMesh levelNumber = Label("LevelNumberLabel", root.transform, string.Empty, 3f, 9f);
		Wall wall = BuildWall(Node("WallRoot", root.transform, BOARD_POSITION.x, BOARD_POSITION.y).transform);
		wall.gameObject.SetActive(false);

		Add<EditorSceneHandler>(root, "cam", cam, "curtain", curtain, "conditions", conditions, "pointManager", pointManager,
			"packageNameLabel", packageName, "levelNumberLabel", levelNumber, "wall", wall);
		return root;
	}
}
