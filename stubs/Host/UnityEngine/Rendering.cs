// Stand-in for UnityEngine's rendering, audio and animation components: Renderer, MeshFilter, Mesh, Material,
// Texture2D, Camera, TextMesh, AudioSource, AudioClip, Animation, EllipsoidParticleEmitter and Resources.
// They hold their values (the shown text, the clip last played) and draw nothing; playing a clip prints it.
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
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
    }

    public class MeshFilter : Component
    {
        public Mesh mesh { get; set; }
    }

    public class Mesh : Object
    {
    }

    public class Shader : Object
    {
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
    }

    public class Camera : Behaviour
    {
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public float fieldOfView { get; set; } = 60f;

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

    public enum FontStyle
    {
        Normal,
        Bold
    }

    public class TextMesh : Component
    {
        public string text { get; set; } = "";
    }

    public class AudioClip : Object
    {
        public float length { get; set; } = 1f;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }

        public void Play()
        {
            if (clip != null)
            {
                Engine.Log("[audio] " + transform.Path + " plays " + clip.name);
            }
        }

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) => Engine.Log("[audio] plays " + clip?.name + " at " + position);
        public void Stop()
        {
        }
    }

    public enum PlayMode
    {
        StopAll = 4
    }

    /// <summary>Play records the playing clip.</summary>
    public class Animation : Behaviour
    {
        public string Playing { get; private set; }

        public bool Play(string name)
        {
            Playing = name;
            return true;
        }

        public bool Play(string name, PlayMode mode) => Play(name);
    }

    public class ParticleEmitter : Component
    {
        public float maxEmission { get; set; }
        public Vector3 localVelocity { get; set; }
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
    }
}
