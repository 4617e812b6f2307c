/*
 * Builds a filled mesh from a polygon outline: each point becomes a vertex at z 0 with UV equal to
 * its x and y, and Triangulator supplies the triangle indices. SetColor tints the renderer's
 * material.
 */
using UnityEngine;

[RequireComponent(typeof(MeshFilter), typeof(MeshRenderer))]
public class Ground : MonoBehaviour
{
    public void Draw(Vector2[] positions)
    {
        int count = positions.Length;

        MeshFilter mf = GetComponent<MeshFilter>();
        Mesh mesh = new Mesh();

        Vector3[] vertices = new Vector3[count];
        Vector2[] uvs = new Vector2[count];
        for (int i = 0; i < count; ++i)
        {
            Vector2 p = positions[i];
            vertices[i] = new Vector3(p.x, p.y, 0f);
            uvs[i] = new Vector2(p.x, p.y);
        }

        Triangulator tr = new Triangulator(positions);
        int[] indices = tr.Triangulate();

        mesh.vertices = vertices;
        mesh.triangles = indices;
        mesh.uv = uvs;
        mf.mesh = mesh;
    }

    public void SetColor(Color32 color)
    {
        // Renderer.material gives this renderer its own material instance, so other renderers keep
        // their colour.
        GetComponent<Renderer>().material.color = color;
    }
}
