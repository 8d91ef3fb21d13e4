// Stand-in for the Unity engine (no Unity here): render/audio holders, Debug, KeyCode, PlayerPrefs and small settings.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        /// <summary>
        /// Always the screen's ratio, even with a targetTexture set, where Unity uses the ratio of
        /// the render target.
        /// </summary>
        public float aspect => (float)Screen.width / Screen.height;
        public RenderTexture targetTexture;

        // No renderer here: rendering draws nothing.
        public void Render() { }
    }

    public class Texture : Object
    {
        public Texture() { }
    }

    public class RenderTexture : Texture
    {
        /// <summary>
        /// The depth argument is dropped, unlike Unity, where a RenderTexture keeps it as its
        /// depth.
        /// </summary>
        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
        }

        public int width { get; set; }
        public int height { get; set; }
        public static RenderTexture active { get; set; }
    }

    public class Shader : Object
    {
        Shader() { }

        /// <summary>
        /// Always returns a new Shader, where Unity's Find returns null for a name it does not
        /// know.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        public Shader shader;
        public Texture mainTexture;

        public Material(Shader shader) { this.shader = shader; }
    }

    public class Mesh : Object
    {
        Vector3[] m_vertices = new Vector3[0];
        Vector2[] m_uv = new Vector2[0];
        int[] m_triangles = new int[0];
        Color[] m_colors = new Color[0];

        public Mesh() { }

        // As in Unity, getters hand out copies and setters store copies.
        public Vector3[] vertices { get => Copy(m_vertices); set => m_vertices = Copy(value); }
        public Vector2[] uv { get => Copy(m_uv); set => m_uv = Copy(value); }
        public int[] triangles { get => Copy(m_triangles); set => m_triangles = Copy(value); }
        public Color[] colors { get => Copy(m_colors); set => m_colors = Copy(value); }

        static T[] Copy<T>(T[] a) => a == null ? new T[0] : (T[])a.Clone();

        public void Clear()
        {
            m_vertices = new Vector3[0];
            m_uv = new Vector2[0];
            m_triangles = new int[0];
            m_colors = new Color[0];
        }

        // No renderer here: normals and bounds are never used.
    }

    public class MeshFilter : Component
    {
        Mesh m_mesh;

        public Mesh mesh
        {
            get { if (m_mesh == null) m_mesh = new Mesh(); return m_mesh; }
            set => m_mesh = value;
        }

    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material;
    }

    public class MeshRenderer : Renderer { }

    public class LineRenderer : Renderer
    {
        Vector3[] m_points = new Vector3[0];

        public int positionCount
        {
            get => m_points.Length;
            set => Array.Resize(ref m_points, Math.Max(0, value));
        }

        public void SetPosition(int index, Vector3 position) { m_points[index] = position; }
        public Vector3 GetPosition(int index) => m_points[index];
    }

    public class Sprite : Object
    {
        // Unity has no public constructor; host side: blank placeholder art.
        public Sprite(string name) { this.name = name; }
    }

    public class AudioClip : Object
    {
        public float length;

        // Unity has no public constructor; host side: silent placeholder clip.
        public AudioClip(string name) { this.name = name; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        [NonSerialized] bool m_playing;

        /// <summary>
        /// Stays true until Stop, even for a clip that does not loop, where Unity turns it false
        /// when the clip ends.
        /// </summary>
        public bool isPlaying => m_playing;

        // No audio output: Play only tracks whether a clip is playing.
        public void Play() { m_playing = clip != null; }
        public void Stop() { m_playing = false; }
        public void PlayOneShot(AudioClip clip, float volumeScale = 1f) { }
    }

    public static class ScreenCapture
    {
        public static void CaptureScreenshot(string filename, int superSize)
        {
            Debug.Log("screenshot " + filename + ": no renderer");
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.WriteLine(message); }

        // No renderer here: nothing to draw.
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
    }

    public enum KeyCode
    {
        /// <summary>
        /// These members number from 0 in this order, unlike Unity's KeyCode, where Space is 32 and
        /// A is 97.
        /// </summary>
        None, Space, Escape, Return, Backspace,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        UpArrow, DownArrow, LeftArrow, RightArrow, Mouse0
    }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    // Kept in memory for the run.
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static void SetInt(string key, int value) { values[key] = value; }
        public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static void SetString(string key, string value) { values[key] = value; }
        public static void DeleteAll() { values.Clear(); }
    }
}
