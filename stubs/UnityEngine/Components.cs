// A plain stand-in for the Unity engine: built-in components and assets. They keep their state
// only: nothing is rendered, played or simulated. Font gives computed fixed-pitch metrics.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [Flags]
    public enum RigidbodyConstraints { None = 0, FreezePosition = 14 }

    /// <summary>Keeps its fields; physics is not simulated (the host delivers collisions by SendMessage).</summary>
    public class Rigidbody : Component
    {
        public bool useGravity = true;
        public RigidbodyConstraints constraints;

        public Vector3 position { get { return transform.position; } set { transform.position = value; } }
    }

    public class Collider : Component { }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
    }

    /// <summary>What the host hands to OnCollisionEnter: the object that was hit.</summary>
    public class Collision
    {
        public Collision(GameObject other) { gameObject = other; }

        public GameObject gameObject { get; }
    }

    public class Renderer : Component
    {
        public string sortingLayerName = "Default";
        public int sortingLayerID;
        public int sortingOrder;
        [NonSerialized] Material[] materialsValue = new Material[1];
        [NonSerialized] Material ownInstance;

        public Material sharedMaterial { get { return materialsValue[0]; } set { materialsValue[0] = value; } }

        /// <summary>Reading it gives this renderer its own copy of a shared material, as Unity does.</summary>
        public Material material
        {
            get
            {
                if (materialsValue[0] != null && !ReferenceEquals(materialsValue[0], ownInstance))
                {
                    ownInstance = materialsValue[0] = new Material(materialsValue[0]) { name = materialsValue[0].name + " (Instance)" };
                }
                return materialsValue[0];
            }
            set { materialsValue[0] = value; }
        }

        /// <summary>
        /// Gives a copy of the array but not copies of the materials in it, so an element can still
        /// be a shared material; in Unity, reading materials gives the renderer its own instance of
        /// each shared one.
        /// </summary>
        public Material[] materials { get { return (Material[])materialsValue.Clone(); } set { materialsValue = (Material[])value.Clone(); } }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class MeshRenderer : Renderer { }

    public class ParticleSystemRenderer : Renderer { }

    [RequireComponent(typeof(ParticleSystemRenderer))]
    public class ParticleSystem : Component { }

    public class MeshFilter : Component
    {
        public Mesh mesh;
    }

    public class Light : Behaviour { }

    public class Camera : Behaviour { }

    /// <summary>Keeps its state: clip, loop, volume and whether it plays.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1f;
        public Audio.AudioMixerGroup outputAudioMixerGroup;
        [NonSerialized] public AudioClip lastOneShot;
        [NonSerialized] bool playing;

        /// <summary>
        /// Once Play has run, this stays true while a clip is set and the component is active and
        /// enabled, because no sound is played; in Unity it turns false when a non-looping clip
        /// ends.
        /// </summary>
        public bool isPlaying { get { return playing && clip != null && isActiveAndEnabled; } }

        public void Play() { playing = true; }

        /// <summary>
        /// Only records the clip and ignores volumeScale; Unity plays the clip once with its volume
        /// scaled by volumeScale.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale = 1f) { lastOneShot = clip; }
    }

    public static class AudioListener
    {
        public static float volume = 1f;
    }

    public class CanvasRenderer : Component
    {
        float alpha = 1f;
        [NonSerialized] Mesh mesh;

        public void SetAlpha(float alpha) { this.alpha = alpha; }

        public float GetAlpha() { return alpha; }

        public void SetMesh(Mesh mesh) { this.mesh = mesh; }

        /// <summary>The mesh last set by its graphic (the stand-in keeps it readable).</summary>
        public Mesh GetMesh() { return mesh; }
    }

    public class CanvasGroup : Component
    {
        float alphaValue = 1f;
        public bool interactable = true;

        public float alpha { get { return alphaValue; } set { alphaValue = Mathf.Clamp01(value); } }
    }

    public class Texture : Object { }

    public class Texture2D : Texture { }

    public class Sprite : Object { }

    public class Shader : Object
    {
        /// <summary>Shaders are not compiled here: any name gives a shader of that name.</summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    /// <summary>Assets the host has put under a Resources path.</summary>
    public static class Resources
    {
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        public static T Load<T>(string path) where T : Object { return assets.TryGetValue(path, out var asset) ? asset as T : null; }

        internal static void Add(string path, Object asset) { assets[path] = asset; }

        internal static void Clear() { assets.Clear(); }
    }

    public class AudioClip : Object { }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }

        public string text { get; }
    }

    public class Material : Object
    {
        public Shader shader;
        public Texture mainTexture;
        public Color color = Color.white;

        public Material(Shader shader) { this.shader = shader; }

        public Material(Material source)
        {
            shader = source.shader;
            mainTexture = source.mainTexture;
            color = source.color;
            name = source.name;
        }
    }

    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }

    public struct CharacterInfo
    {
        public int advance { get; set; }
        public int minX { get; set; }
        public int maxX { get; set; }
        public int minY { get; set; }
        public int maxY { get; set; }
        public Vector2 uvBottomLeft { get; set; }
        public Vector2 uvBottomRight { get; set; }
        public Vector2 uvTopLeft { get; set; }
        public Vector2 uvTopRight { get; set; }
    }

    /// <summary>A fixed-pitch font: every printable character advances 0.6 em and spans 0.8 em above and 0.2 em below the baseline.</summary>
    public class Font : Object
    {
        public int fontSize = 16;
        public Material material;

        public Font() : this("Stand-in Font") { }

        public Font(string name)
        {
            this.name = name;
            material = new Material((Shader)null) { name = name + " Material", mainTexture = new Texture2D { name = name + " Texture" } };
        }

        /// <summary>
        /// Does nothing here; Unity renders the requested characters into the font texture.
        /// </summary>
        public void RequestCharactersInTexture(string characters, int size = 0, FontStyle style = FontStyle.Normal) { }

        /// <summary>
        /// Returns true for any character that is not a control character, whether or not it was
        /// requested, and ignores style; Unity returns false for a character not yet in the font
        /// texture. At size 16 a letter gets advance 9 (16·6/10 rounded down), minY −3 and maxY 12.
        /// </summary>
        public bool GetCharacterInfo(char ch, out CharacterInfo info, int size = 0, FontStyle style = FontStyle.Normal)
        {
            info = new CharacterInfo();
            if (char.IsControl(ch)) return false;
            size = size > 0 ? size : fontSize;
            int advance = Math.Max(1, size * 6 / 10);
            bool ink = !char.IsWhiteSpace(ch);
            float u = (ch % 16) / 16f, v = (ch / 16 % 16) / 16f, cell = 1 / 16f;
            info = new CharacterInfo
            {
                advance = advance,
                minX = 0,
                maxX = ink ? advance : 0,
                minY = ink ? -size / 5 : 0,
                maxY = ink ? size * 4 / 5 : 0,
                uvBottomLeft = new Vector2(u, v),
                uvBottomRight = new Vector2(u + cell, v),
                uvTopLeft = new Vector2(u, v + cell),
                uvTopRight = new Vector2(u + cell, v + cell),
            };
            return true;
        }
    }

    public class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];
        public Color32[] colors32 = new Color32[0];
        public Vector2[] uv = new Vector2[0];
        readonly List<int[]> submeshes = new List<int[]> { new int[0] };

        public int subMeshCount
        {
            get { return submeshes.Count; }
            set
            {
                while (submeshes.Count < value) submeshes.Add(new int[0]);
                if (value < submeshes.Count) submeshes.RemoveRange(value, submeshes.Count - value);
            }
        }

        public void SetTriangles(int[] triangles, int submesh)
        {
            foreach (var index in triangles)
            {
                if (index < 0 || index >= vertices.Length) throw new ArgumentException("Mesh.SetTriangles: index out of bounds");
            }
            submeshes[submesh] = (int[])triangles.Clone();
        }

        public void Clear()
        {
            vertices = new Vector3[0];
            colors32 = new Color32[0];
            uv = new Vector2[0];
            subMeshCount = 1;
            submeshes[0] = new int[0];
        }
    }
}
