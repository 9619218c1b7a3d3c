using UnityEngine;

/// <summary>
/// A terrain mesh from a height map, coloured from a painted texture.
/// </summary>
[RequireComponent(typeof(MeshFilter))]
public class LowPolyTerrain : MonoBehaviour
{
    public Texture2D heightMap;

    Texture2D paintedTexture;

    public void setPaintedTexture(Texture2D texture)
    {
        paintedTexture = texture;
    }

    /// <summary>
    /// A vertex for each height-map pixel, raised by its brightness and coloured from the painted
    /// texture at the same spot; two triangles a cell.
    /// </summary>
    public void CreateVisualMesh()
    {
        int width = heightMap.width;
        int height = heightMap.height;
        Vector3[] vertices = new Vector3[width * height];
        Color[] colors = new Color[width * height];
        for (int y = 0; y < height; y++)
        {
            for (int x = 0; x < width; x++)
            {
                vertices[y * width + x] = new Vector3(x, heightMap.GetPixel(x, y).grayscale, y);
                colors[y * width + x] = paintedTexture.GetPixel(x * paintedTexture.width / width, y * paintedTexture.height / height);
            }
        }

        int[] triangles = new int[(width - 1) * (height - 1) * 6];
        int t = 0;
        for (int y = 0; y < height - 1; y++)
        {
            for (int x = 0; x < width - 1; x++)
            {
                int corner = y * width + x;
                triangles[t++] = corner;
                triangles[t++] = corner + width;
                triangles[t++] = corner + 1;
                triangles[t++] = corner + 1;
                triangles[t++] = corner + width;
                triangles[t++] = corner + width + 1;
            }
        }

        GetComponent<MeshFilter>().mesh = new Mesh { vertices = vertices, colors = colors, triangles = triangles };
    }
}
