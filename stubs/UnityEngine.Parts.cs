// Stand-in for the Unity engine's parts, not the engine itself: camera, physics, renderers,
// textures, screen, settings and logging, with only the members that src/ calls. Nothing is drawn:
// renderers keep what they are given.
using System;
using System.Collections.Generic;
using System.Linq;
using StbImageSharp;

namespace UnityEngine
{
    public enum DepthTextureMode { None, Depth }

    /// <summary>An orthographic camera looking along +z from its position.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public float fieldOfView = 60;
        public DepthTextureMode depthTextureMode;

        /// <summary>
        /// Any Camera counts here, even a disabled one, and the first found is returned; Unity
        /// returns the first enabled camera tagged MainCamera, or null.
        /// </summary>
        public static Camera main => Object.FindObjectOfType<Camera>();

        float halfWidth => orthographicSize * Screen.width / Screen.height;

        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3((p.x - c.x) / (2 * halfWidth) + 0.5f, (p.y - c.y) / (2 * orthographicSize) + 0.5f, p.z - c.z);
        }

        public Ray ScreenPointToRay(Vector3 s)
        {
            Vector3 c = transform.position;
            return new Ray(new Vector3(c.x + (s.x / Screen.width - 0.5f) * 2 * halfWidth, c.y + (s.y / Screen.height - 0.5f) * 2 * orthographicSize, c.z), new Vector3(0, 0, 1));
        }
    }

    public record struct Ray(Vector3 origin, Vector3 direction);

    public struct RaycastHit
    {
        public Collider collider;
        public float distance;
    }

    public class Collider : Behaviour { }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        /// <summary>How far along the ray it enters the box, or null when it misses.</summary>
        internal float? hitDistance(Ray ray)
        {
            // The box follows only the transform's position; Unity would also rotate and scale it
            // with the transform.
            Vector3 low = transform.position + center - size * 0.5f, high = low + size;
            float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
            float[] lo = { low.x, low.y, low.z }, hi = { high.x, high.y, high.z };
            float near = 0, far = float.MaxValue;
            for (int i = 0; i < 3; i++)
            {
                if (d[i] == 0)
                {
                    if (o[i] < lo[i] || o[i] > hi[i]) { return null; }
                    continue;
                }
                float a = (lo[i] - o[i]) / d[i], b = (hi[i] - o[i]) / d[i];
                near = Math.Max(near, Math.Min(a, b));
                far = Math.Min(far, Math.Max(a, b));
            }
            return near <= far ? near : null;
        }
    }

    public static class Physics
    {
        /// <summary>Hits the nearest enabled box collider that the ray passes through.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hit)
        {
            hit = default;
            // Only box colliders are tested here, and a ray starting inside a box hits it at
            // distance 0, where Unity ignores that collider.
            foreach (BoxCollider box in Object.FindObjectsOfType<BoxCollider>().Where(b => b.enabled))
            {
                if (box.hitDistance(ray) is float distance && (hit.collider is null || distance < hit.distance))
                {
                    hit = new RaycastHit { collider = box, distance = distance };
                }
            }
            return hit.collider is not null;
        }
    }

    public class Material
    {
        public string name;
        public Color color = Color.white;
        public Material(string name) { this.name = name; }
        public Material(Material source) { name = source.name; color = source.color; }
    }

    public class Renderer : Behaviour
    {
        /// <summary>
        /// A plain field here: reading it gives the assigned Material itself, while Unity's getter
        /// first makes a copy for this renderer.
        /// </summary>
        public Material material;
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }

    public class LineRenderer : Renderer
    {
        Vector3[] positions = new Vector3[0];

        /// <summary>Keeps the positions that still fit.</summary>
        public int positionCount
        {
            get => positions.Length;
            set => Array.Resize(ref positions, value);
        }

        public void SetPositions(Vector3[] newPositions) => Array.Copy(newPositions, positions, Math.Min(newPositions.Length, positions.Length));
        public Vector3 GetPosition(int index) => positions[index];
    }

    public class TextMesh : Component
    {
        public string text;
    }

    public class Mesh
    {
        public Vector3[] vertices;
        public Color[] colors;
        public int[] triangles;
    }

    public class MeshFilter : Component
    {
        public Mesh mesh;
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1;
    }

    public class Canvas : Behaviour
    {
        public float scaleFactor = 1;
        /// <summary>Nothing is laid out here.</summary>
        public static void ForceUpdateCanvases() { }
    }

    public enum TextureFormat { ARGB32 }
    public enum FilterMode { Point, Bilinear }

    /// <summary>Pixel (0, 0) is the bottom left.</summary>
    public class Texture2D
    {
        Color[] pixels;
        public int width { get; private set; }
        public int height { get; private set; }
        public FilterMode filterMode = FilterMode.Bilinear;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
        }

        public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height) { }

        public void SetPixel(int x, int y, Color color) => pixels[y * width + x] = color;
        public Color GetPixel(int x, int y) => pixels[y * width + x];
        /// <summary>There is no graphics card to upload to.</summary>
        public void Apply() { }

        /// <summary>Decodes a PNG or JPEG and takes its size; false, and unchanged, when it can't.</summary>
        public bool LoadImage(byte[] data)
        {
            ImageResult image;
            try
            {
                image = ImageResult.FromMemory(data, ColorComponents.RedGreenBlueAlpha);
            }
            catch (Exception)
            {
                return false;
            }
            width = image.Width;
            height = image.Height;
            pixels = new Color[width * height];
            byte[] d = image.Data;
            for (int i = 0; i < pixels.Length; i++)
            {
                pixels[(height - 1 - i / width) * width + i % width] = new Color(d[4 * i] / 255f, d[4 * i + 1] / 255f, d[4 * i + 2] / 255f, d[4 * i + 3] / 255f);
            }
            return true;
        }
    }

    public class Sprite
    {
        public Texture2D texture;
        public Rect rect;
        /// <summary>
        /// The pivot is dropped here, while Unity keeps it on the sprite.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture, rect = rect };
    }

    public class TextAsset
    {
        public string text;
        public TextAsset(string text) { this.text = text; }
    }

    public record struct Resolution(int width, int height);

    public enum FullScreenMode { ExclusiveFullScreen, FullScreenWindow, MaximizedWindow, Windowed }

    /// <summary>The host sets the screen; SetResolution changes it.</summary>
    public static class Screen
    {
        public static int width = 1280, height = 720;
        public static Resolution[] resolutions = { };
        public static FullScreenMode fullScreenMode = FullScreenMode.FullScreenWindow;

        public static void SetResolution(int width, int height, FullScreenMode mode)
        {
            // Applied at once here; Unity switches the resolution only after the current frame has
            // finished.
            Screen.width = width;
            Screen.height = height;
            fullScreenMode = mode;
        }
    }

    public static class QualitySettings
    {
        static int level;
        public static int GetQualityLevel() => level;
        public static void SetQualityLevel(int index) => level = index;
    }

    /// <summary>There is no browser: an opened URL is printed and kept.</summary>
    public static class Application
    {
        public static List<string> openedURLs = new List<string>();

        public static void OpenURL(string url)
        {
            Console.WriteLine("open URL " + url);
            openedURLs.Add(url);
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type type;
        public RequireComponent(Type type) { this.type = type; }
    }
}
