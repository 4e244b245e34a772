// Stand-in for UnityEngine's rendering, audio and animation components: Renderer, MeshFilter, Mesh, Material,
// Texture2D, Camera, Light, TextMesh, AudioSource, AudioClip, Animation, EllipsoidParticleEmitter and Resources.
// They hold their values and state (playing, shown text) and draw nothing.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Renderer : Component
    {
        private Material[] mats = { new Material((Shader)null) };
        [NonSerialized]
        private bool instanced;
        public bool enabled { get; set; } = true;
        public bool receiveShadows { get; set; } = true;
        public Bounds bounds => new Bounds(transform.position, transform.lossyScale);

        /// <summary>Reading material gives this renderer its own copy, as in Unity.</summary>
        public Material material
        {
            get
            {
                if (!instanced)
                {
                    mats[0] = new Material(mats[0]);
                    instanced = true;
                }
                return mats[0];
            }
            set { mats[0] = value; }
        }

        public Material sharedMaterial
        {
            get { return mats[0]; }
            set { mats[0] = value; }
        }

        public Material[] materials
        {
            get { return mats; }
            set { mats = value; }
        }

        public Material[] sharedMaterials
        {
            get { return mats; }
            set { mats = value; }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh { get; set; }
    }

    public class LineRenderer : Renderer
    {
    }

    public class MeshFilter : Component
    {
        public Mesh mesh { get; set; }
        public Mesh sharedMesh
        {
            get { return mesh; }
            set { mesh = value; }
        }
    }

    public class Mesh : Object
    {
        public Vector3[] vertices { get; set; } = new Vector3[0];
        public int[] triangles { get; set; } = new int[0];
        public Vector2[] uv { get; set; } = new Vector2[0];
        public Bounds bounds { get; set; } = new Bounds(Vector3.zero, Vector3.one);
        public void RecalculateNormals()
        {
        }

        public void RecalculateBounds()
        {
        }
    }

    public class Shader : Object
    {
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        private readonly Dictionary<string, object> properties = new Dictionary<string, object>();

        public Material(Shader shader)
        {
            this.shader = shader;
        }

        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            properties = new Dictionary<string, object>(source.properties);
        }

        public Shader shader { get; set; }

        public Color color
        {
            get { return GetColor("_Color"); }
            set { SetColor("_Color", value); }
        }

        public Texture mainTexture
        {
            get { return GetTexture("_MainTex"); }
            set { SetTexture("_MainTex", value); }
        }

        public void SetColor(string property, Color c) => properties[property] = c;
        public Color GetColor(string property) => properties.TryGetValue(property, out object c) ? (Color)c : Color.white;
        public void SetTexture(string property, Texture t) => properties[property] = t;
        public Texture GetTexture(string property) => properties.TryGetValue(property, out object t) ? (Texture)t : null;
        public void SetFloat(string property, float v) => properties[property] = v;
        public float GetFloat(string property) => properties.TryGetValue(property, out object v) ? (float)v : 0f;
    }

    public class Texture : Object
    {
        public virtual int width { get; set; } = 1;
        public virtual int height { get; set; } = 1;
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        public void SetPixel(int x, int y, Color c)
        {
        }

        public void Apply()
        {
        }
    }

    public class RenderTexture : Texture
    {
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; set; }
    }

    public enum CameraClearFlags
    {
        Skybox = 1,
        SolidColor = 2,
        Depth = 3,
        Nothing = 4
    }

    public class Camera : Behaviour
    {
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public float depth { get; set; }
        public int cullingMask { get; set; } = -1;
        public Color backgroundColor { get; set; }
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        public RenderTexture targetTexture { get; set; }
        public Rect rect { get; set; } = new Rect(0, 0, 1, 1);

        /// <summary>The enabled camera tagged MainCamera.</summary>
        public static Camera main =>
            Engine.AllSceneObjects().Where(g => g.CompareTag("MainCamera") && g.activeInHierarchy).Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);

        /// <summary>Screen point to world: a perspective ray through the screen point, or the orthographic plane point.</summary>
        public Ray ScreenPointToRay(Vector3 p)
        {
            if (orthographic)
            {
                return new Ray(ScreenToWorldPoint(p), transform.forward);
            }
            float tan = (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
            float nx = (p.x / Screen.width - 0.5f) * 2;
            float ny = (p.y / Screen.height - 0.5f) * 2;
            Vector3 dir = new Vector3(nx * tan * Screen.width / Screen.height, ny * tan, 1);
            return new Ray(transform.position, transform.TransformDirection(dir));
        }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float half = orthographic ? orthographicSize : p.z * (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
            float nx = (p.x / Screen.width - 0.5f) * 2;
            float ny = (p.y / Screen.height - 0.5f) * 2;
            return transform.TransformPoint(new Vector3(nx * half * Screen.width / Screen.height, ny * half, p.z));
        }

        public Vector3 WorldToViewportPoint(Vector3 w)
        {
            Vector3 s = WorldToScreenPoint(w);
            return new Vector3(s.x / Screen.width, s.y / Screen.height, s.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 w)
        {
            Vector3 l = transform.InverseTransformPoint(w);
            float half = orthographic ? orthographicSize : Math.Max(l.z, 1e-5f) * (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
            return new Vector3((l.x / (half * Screen.width / Screen.height) / 2 + 0.5f) * Screen.width, (l.y / half / 2 + 0.5f) * Screen.height, l.z);
        }
    }

    public enum LightType
    {
        Spot,
        Directional,
        Point
    }

    public class Light : Behaviour
    {
        public float intensity { get; set; } = 1f;
        public float range { get; set; } = 10f;
        public Color color { get; set; } = Color.white;
        public LightType type { get; set; } = LightType.Point;
    }

    public enum FontStyle
    {
        Normal,
        Bold,
        Italic,
        BoldAndItalic
    }

    public class Font : Object
    {
    }

    public class TextMesh : Component
    {
        public string text { get; set; } = "";
        public int fontSize { get; set; }
        public float characterSize { get; set; } = 1f;
        public Color color { get; set; } = Color.white;
        public FontStyle fontStyle { get; set; }
    }

    public class AudioClip : Object
    {
        public float length { get; set; } = 1f;
    }

    /// <summary>Plays by game time: isPlaying until the clip's length has passed (a looping source plays on).</summary>
    public class AudioSource : Behaviour
    {
        [NonSerialized]
        private float startedAt = -1;
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float spatialBlend { get; set; }
        public float minDistance { get; set; } = 1f;
        public float maxDistance { get; set; } = 500f;
        public float time { get; set; }

        public bool isPlaying => startedAt >= 0 && gameObject.activeInHierarchy && (loop || clip == null || Time.time - startedAt < clip.length / Math.Max(Math.Abs(pitch), 0.01f));

        public void Play()
        {
            startedAt = Time.time;
            if (clip != null)
            {
                Engine.Log("[audio] " + transform.Path + " plays " + clip.name);
            }
        }

        public void PlayOneShot(AudioClip c)
        {
            Engine.Log("[audio] " + transform.Path + " plays " + c?.name);
        }

        public void PlayOneShot(AudioClip c, float volumeScale) => PlayOneShot(c);
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) => Engine.Log("[audio] plays " + clip?.name + " at " + position);
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) => PlayClipAtPoint(clip, position);
        public void Stop() => startedAt = -1;
        public void Pause() => startedAt = -1;
    }

    public enum WrapMode
    {
        Default = 0,
        Once = 1,
        Loop = 2,
        PingPong = 4,
        ClampForever = 8
    }

    public enum PlayMode
    {
        StopSameLayer = 0,
        StopAll = 4
    }

    public class AnimationClip : Object
    {
        public float length { get; set; } = 1f;
    }

    public class AnimationState
    {
        public float speed { get; set; } = 1f;
        public float time { get; set; }
        public float length { get; set; } = 1f;
        public string name { get; set; }
    }

    /// <summary>Holds named clips; Play records the playing clip for its length of game time.</summary>
    public class Animation : Behaviour
    {
        private readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        [NonSerialized]
        private float startedAt = -1;
        public AnimationClip clip { get; set; }
        public WrapMode wrapMode { get; set; }
        public string Playing { get; private set; }

        public AnimationState this[string name]
        {
            get
            {
                if (!states.TryGetValue(name, out AnimationState s))
                {
                    s = new AnimationState { name = name };
                    states[name] = s;
                }
                return s;
            }
        }

        public bool isPlaying => startedAt >= 0 && Time.time - startedAt < (Playing == null ? 0 : this[Playing].length);

        public bool Play() => Play(clip?.name ?? "");

        public bool Play(string name)
        {
            Playing = name;
            startedAt = Time.time;
            return true;
        }

        public bool Play(string name, PlayMode mode) => Play(name);
        public void CrossFade(string name) => Play(name);
        public void Stop() => startedAt = -1;
        public bool IsPlaying(string name) => isPlaying && Playing == name;
    }

    public class ParticleEmitter : Component
    {
        public bool emit { get; set; } = true;
        public float minEmission { get; set; }
        public float maxEmission { get; set; }
        public Vector3 localVelocity { get; set; }
        public bool enabled { get; set; } = true;
    }

    public class EllipsoidParticleEmitter : ParticleEmitter
    {
    }

    public static class Resources
    {
        /// <summary>Every loaded object of the type, scene and assets alike, active or not.</summary>
        public static Object[] FindObjectsOfTypeAll(Type type) =>
            Engine.AllSceneObjects().Concat(AssetBundle.LoadedAssetObjects())
                .SelectMany(g => type.IsInstanceOfType(g) ? new Object[] { g } : g.components.Where(type.IsInstanceOfType).Cast<Object>()).ToArray();

        public static T[] FindObjectsOfTypeAll<T>() where T : Object => FindObjectsOfTypeAll(typeof(T)).Cast<T>().ToArray();
        public static T Load<T>(string path) where T : Object => null;
    }
}
