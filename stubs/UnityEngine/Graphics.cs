// Stand-in for the Unity engine: rendering, sound and film as plain data; the camera, screen and GUI.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Material : Object
    {
        public Color color = Color.white;
        public int renderQueue;
        Dictionary<string, int> ints = new Dictionary<string, int>();
        HashSet<string> keywords = new HashSet<string>();

        public void SetInt(string name, int value) { ints[name] = value; }
        public int GetInt(string name) { int value; ints.TryGetValue(name, out value); return value; }
        public void EnableKeyword(string keyword) { keywords.Add(keyword); }
        public void DisableKeyword(string keyword) { keywords.Remove(keyword); }
        public bool IsKeywordEnabled(string keyword) { return keywords.Contains(keyword); }

        public void CopyPropertiesFromMaterial(Material source)
        {
            color = source.color;
            renderQueue = source.renderQueue;
            ints = new Dictionary<string, int>(source.ints);
            keywords = new HashSet<string>(source.keywords);
        }
    }

    public class Renderer : Component
    {
        public Material sharedMaterial;
        bool ownMaterial;

        // The renderer's own copy, made on first read.
        public Material material
        {
            get
            {
                if (!ownMaterial)
                {
                    Material copy = new Material();
                    if (sharedMaterial != null) copy.CopyPropertiesFromMaterial(sharedMaterial);
                    sharedMaterial = copy;
                    ownMaterial = true;
                }
                return sharedMaterial;
            }
        }
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Sprite : Object { }

    public class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];
        public int[] triangles = new int[0];
        public void MarkDynamic() { }
        public void Optimize() { }
    }

    public class MeshFilter : Component
    {
        public Mesh mesh;
    }

    public class Texture : Object { }

    public enum TextureWrapMode { Repeat, Clamp }

    public class Texture2D : Texture
    {
        public TextureWrapMode wrapMode;
        /// <summary>
        /// Width and height are ignored, and SetPixel and Apply do nothing; Unity's Texture2D
        /// stores and uploads its pixels.
        /// </summary>
        public Texture2D(int width, int height) { }
        public void SetPixel(int x, int y, Color color) { }
        public void Apply() { }
    }

    public class Animator : Behaviour
    {
        public float speed = 1;
    }

    public class Light : Behaviour
    {
        public float intensity = 1;
    }

    public class TextMesh : Component
    {
        public string text = "";
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool mute;
        public bool isPlaying;
        /// <summary>
        /// isPlaying is set here and nothing clears it, while Unity's AudioSource stops playing
        /// when its clip ends.
        /// </summary>
        public void Play() { isPlaying = true; }
    }

    // Plays from Play until its duration, set by the host, has passed in game time.
    public class MovieTexture : Texture
    {
        public AudioClip audioClip;
        public float duration;
        float end = -1;

        public void Play() { end = Time.time + duration; }
        public bool isPlaying { get { return Time.time + 1e-4f < end; } }
    }

    public class Camera : Behaviour
    {
        // The first active object tagged MainCamera that has a Camera.
        public static Camera main
        {
            get { return GameObject.FindGameObjectsWithTag("MainCamera").Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null); }
        }

        // A top-down view, 40 pixels a unit, centred on the camera.
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(512 + (p.x - c.x) * 40, 384 + (p.z - c.z) * 40, c.y - p.y);
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Always 768 here; Unity gives the real window height.
        /// </summary>
        public static int height { get { return 768; } }
    }

    public struct Rect
    {
        /// <summary>
        /// Keeps none of its arguments, unlike Unity's Rect, which stores position and size.
        /// </summary>
        public Rect(float x, float y, float width, float height) { }
    }

    public class GUIStyleState
    {
        public Texture2D background;
        public Color textColor;
    }

    public class GUIStyle
    {
        public GUIStyleState normal = new GUIStyleState();
        public int fontSize;
    }

    public class GUIContent
    {
        public static GUIContent none = new GUIContent();
    }

    // Nothing is drawn: the texts of the last frame's boxes are kept for the host to show.
    public static class GUI
    {
        public static List<string> drawnTexts = new List<string>();

        public static void BeginGroup(Rect position, GUIContent content, GUIStyle style) { }
        public static void EndGroup() { }
        public static void Box(Rect position, GUIContent content, GUIStyle style) { }

        public static void Box(Rect position, string text, GUIStyle style)
        {
            if (text != "") drawnTexts.Add(text);
        }
    }
}

namespace UnityEngine.UI
{
    public class RawImage : Behaviour
    {
        public Texture texture;
    }
}

namespace UnityEngine.Rendering
{
    public enum BlendMode { One, SrcAlpha, OneMinusSrcAlpha }
}
