using UnityEngine;

/// <summary>
/// Opens the level editor, as Director opens the main scene.
/// </summary>
public class EditorDirector : MonoBehaviour
{
	void Start()
	{
		Scene.ChangeTo("EditorScene", null);
	}
}
