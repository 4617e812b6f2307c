// Stand-in for 2D Toolkit's sprites, text meshes and scrollable area. Nothing is drawn: they keep
// the text, colour, sprite name and size the game gives them.
using UnityEngine;

public class tk2dBaseSprite : MonoBehaviour
{
	public Color color { get; set; } = Color.white;
	public string spriteName { get; set; } = string.Empty;
}

public class tk2dSprite : tk2dBaseSprite { }

public class tk2dTiledSprite : tk2dBaseSprite
{
	public Vector2 dimensions { get; set; }
}

public class tk2dTextMesh : MonoBehaviour
{
	public string text { get; set; } = string.Empty;
	public Color color { get; set; } = Color.white;
	public void Commit() { }
}

public class tk2dUIScrollableArea : MonoBehaviour
{
	/// <summary>Nothing scrolls here: every item is laid out where the game puts it.</summary>
	public void CalculateContentAndVisibleLength(float visibleLength, float padding) { }
}
