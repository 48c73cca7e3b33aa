// Stands in for the Unity engine: the camera, rendering, physics, audio and animation components,
// and the static input, time, cursor and application services.
namespace UnityEngine
{
    /// <summary>
    /// Orthographic, size 5, on a 1920x1080 screen: a world unit is 108 pixels.
    /// </summary>
    public class Camera : Behaviour
    {
        const float width = 1920, height = 1080, unit = height / 10;

        public static Camera main => FindObjectOfType<Camera>();

        public Vector3 ScreenToWorldPoint(Vector3 p) =>
            transform.position + new Vector3((p.x - width / 2) / unit, (p.y - height / 2) / unit, p.z);

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            var d = p - transform.position;
            return new Vector3(d.x * unit + width / 2, d.y * unit + height / 2, d.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 p) => ScreenToWorldPoint(new Vector3(p.x * width, p.y * height, p.z));
    }

    public class Renderer : Component
    {
        Material ownMaterial;
        internal bool visible;

        /// <summary>
        /// A sprite is a one-unit square, so the bounds are the transform's position and scale.
        /// </summary>
        public Bounds bounds => new Bounds(transform.position, transform.localScale);

        /// <summary>
        /// Each renderer gets its own copy, so a tint stays on this renderer.
        /// </summary>
        public Material material => ownMaterial ??= new Material();
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }

    public class Material : Object
    {
        public Color color = Color.white;

        public void SetColor(string name, Color value) => color = value;
    }

    public class Sprite : Object
    {
    }

    /// <summary>
    /// Its area is the transform's position and scale, like the sprite it covers.
    /// </summary>
    public class Collider2D : Behaviour
    {
        internal bool Contains(Vector2 point) =>
            System.Math.Abs(point.x - transform.position.x) <= transform.localScale.x / 2 &&
            System.Math.Abs(point.y - transform.position.y) <= transform.localScale.y / 2;
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;

        /// <summary>
        /// Advances while the source plays; set before Play, it is where playing starts.
        /// </summary>
        public float time;

        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            if (clip)
            {
                Engine.Print($"sound {clip.name} ({gameObject.name})");
            }
        }

        public void Stop()
        {
            isPlaying = false;
            time = 0;
        }
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    public class Animator : Behaviour
    {
        public void Play(string stateName) => Engine.Print($"anim {stateName} ({gameObject.name})");
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public enum KeyCode
    {
        R = 114
    }

    public static class Input
    {
        /// <summary>
        /// In screen pixels, through the scene's camera.
        /// </summary>
        public static Vector3 mousePosition => Camera.main.WorldToScreenPoint(Engine.mouse);

        /// <summary>
        /// True only in the frame the key went down.
        /// </summary>
        public static bool GetKeyDown(KeyCode key) => Engine.keyDown == key;
    }

    public static class Cursor
    {
        public static bool visible = true;
    }

    public static class Application
    {
        public static void Quit()
        {
            Engine.Print("quit");
            Engine.QuitRequested = true;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// Takes effect at the end of the frame.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex) => Engine.pendingScene = sceneBuildIndex;
    }
}

namespace UnityEngine.UI
{
    public class Slider : Behaviour
    {
        public float value;
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
    }

    public class Text : Behaviour
    {
        public string text;
    }
}
