// Stands in for the Unity engine, which can't be had here: the components, physics queries, assets
// and scene calls that the scripts in src/ use. There is no renderer and no sound device. It is
// not Unity.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider2D : Behaviour { }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 offset, size = new Vector2(1, 1);
        public bool isTrigger;

        /// <summary>Centre x, y and half width, height in the world, scaled by the transform.</summary>
        internal float[] Box()
        {
            var p = transform.position;
            var s = transform.localScale;
            return new[] { p.x + offset.x * s.x, p.y + offset.y * s.y, Math.Abs(size.x * s.x) / 2, Math.Abs(size.y * s.y) / 2 };
        }

        internal static float Gap(float[] a, float[] b)
        {
            float dx = Math.Max(Math.Abs(a[0] - b[0]) - a[2] - b[2], 0), dy = Math.Max(Math.Abs(a[1] - b[1]) - a[3] - b[3], 0);
            return (float)Math.Sqrt(dx * dx + dy * dy);
        }
    }

    public class Collision2D
    {
        readonly Collider2D other;
        internal Collision2D(Collider2D other) => this.other = other;
        public GameObject gameObject => other.gameObject;
        public Transform transform => other.transform;
    }

    public class Collision { }

    public class Rigidbody2D : Component { }

    public static class Physics2D
    {
        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask) => Host.Live<BoxCollider2D>().FirstOrDefault(c =>
            (layerMask >> c.gameObject.layer & 1) == 1 && BoxCollider2D.Gap(c.Box(), new[] { point.x, point.y, 0, 0 }) <= radius);
    }

    public class Animator : Component
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        public bool GetBool(string name) => parameters.TryGetValue(name, out var v) && (bool)v;
        public void SetBool(string name, bool value) => parameters[name] = value;
        public void SetFloat(string name, float value) => parameters[name] = value;
    }

    /// <summary>Plays until paused; there is no sound device, so its output is silence.</summary>
    public class AudioSource : Component
    {
        public bool mute;
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Pause() => isPlaying = false;
        public void GetOutputData(float[] samples, int channel) => Array.Clear(samples);
    }

    public class Camera : Component
    {
        public static Camera main => Host.Objects.Where(g => g.tag == "MainCamera" && g.activeInHierarchy)
            .Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null);
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public bool flipX;
        public Color color;
    }

    public class Sprite : Object
    {
        public Texture2D texture;
    }

    /// <summary>GetPixel reads what SetPixel writes; the screen shows it once Apply uploads it.</summary>
    public class Texture2D : Object
    {
        readonly Color[,] pixels;
        internal Color[,] shown;
        public Texture2D(int width, int height) => shown = (Color[,])(pixels = new Color[width, height]).Clone();
        public int width => pixels.GetLength(0);
        public int height => pixels.GetLength(1);
        public void SetPixel(int x, int y, Color color) => pixels[x, y] = color;
        public Color GetPixel(int x, int y) => pixels[x, y];
        public void Apply() => shown = (Color[,])pixels.Clone();
    }

    /// <summary>What the game's Resources folder holds, put there by the host.</summary>
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object => Host.resources.TryGetValue(path, out var o) ? o as T : null;
    }

    public static class Application
    {
        public static void Quit() => Host.Quit = true;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>At the frame's end the current scene's objects go and that build index's
        /// scene is built.</summary>
        public static void LoadSceneAsync(int sceneBuildIndex) => Host.load = sceneBuildIndex;
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }
}
