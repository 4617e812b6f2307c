// Stand-in for Unity's rendering components. Nothing is drawn: they keep what the game sets
// (meshes, lines, colours, particle play state) and report bounds.
using System.Linq;

namespace UnityEngine
{
	public class Material { public Color color { get; set; } = Color.white; }

	public class Mesh
	{
		public Vector3[] vertices { get; set; } = new Vector3[0];
		public int[] triangles { get; set; } = new int[0];
		public Vector2[] uv { get; set; } = new Vector2[0];
	}

	public class MeshFilter : Component { public Mesh mesh { get; set; } = new Mesh(); }

	public class Renderer : Component
	{
		public bool enabled { get; set; } = true;
		public Material material { get; set; } = new Material();
		public string sortingLayerName { get; set; } = "Default";
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

		protected Bounds WorldBounds(Vector3[] local)
		{
			if (local.Length == 0) return new Bounds(transform.position, Vector3.zero);
			Bounds b = new Bounds(transform.TransformPoint(local[0]), Vector3.zero);
			foreach (Vector3 p in local) b.Encapsulate(transform.TransformPoint(p));
			return b;
		}
	}

	public class MeshRenderer : Renderer
	{
		public override Bounds bounds { get { return WorldBounds(GetComponent<MeshFilter>()?.mesh.vertices ?? new Vector3[0]); } }
	}

	public class LineRenderer : Renderer
	{
		Vector3[] positions = new Vector3[0];
		public float startWidth { get; set; }
		public float endWidth { get; set; }
		public int positionCount
		{
			get { return positions.Length; }
			set { System.Array.Resize(ref positions, value); }
		}
		public void SetPosition(int index, Vector3 position) { positions[index] = position; }
		public void SetPositions(Vector3[] values) { positions = values.ToArray(); }
		public int GetPositions(Vector3[] values)
		{
			int n = System.Math.Min(values.Length, positions.Length);
			System.Array.Copy(positions, values, n);
			return n;
		}
		/// <summary>
		/// Positions go through the transform as local points and width is ignored; Unity's
		/// LineRenderer takes world points by default.
		/// </summary>
		public override Bounds bounds { get { return WorldBounds(positions); } }
	}

	public class ParticleSystem : Component
	{
		public float duration { get; set; } = 1f;
		public float startLifetime { get; set; } = 1f;
		/// <summary>
		/// Both do nothing here, where Unity starts and stops emission.
		/// </summary>
		public void Play() { }
		public void Stop() { }
	}

	/// <summary>Orthographic: orthographicSize is half the screen's height in world units.</summary>
	public class Camera : Behaviour
	{
		public float orthographicSize { get; set; } = 10f;

		public static Camera main { get { return Engine.All<Camera>().FirstOrDefault(); } }

		float UnitsPerPixel { get { return orthographicSize * 2f / Screen.height; } }

		public Vector3 ScreenToWorldPoint(Vector3 screen)
		{
			Vector3 c = transform.position;
			return new Vector3(c.x + (screen.x - Screen.width * 0.5f) * UnitsPerPixel,
				c.y + (screen.y - Screen.height * 0.5f) * UnitsPerPixel, c.z + screen.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 world)
		{
			Vector3 c = transform.position;
			return new Vector3((world.x - c.x) / UnitsPerPixel + Screen.width * 0.5f,
				(world.y - c.y) / UnitsPerPixel + Screen.height * 0.5f, world.z - c.z);
		}
	}
}

namespace UnityEngine.UI
{
	public class Image : MonoBehaviour { public float fillAmount { get; set; } = 1f; }
}
