// Stand-in for UnityEngine.AssetBundle: a bundle here is the placeholder text format that Placeholder reads
// (objects with components, blank textures, clips); LoadAsset returns the named object or texture.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public class AssetBundle : Object
    {
        private static readonly List<AssetBundle> loaded = new List<AssetBundle>();
        private readonly Dictionary<string, Object> assets;

        private AssetBundle(Dictionary<string, Object> assets)
        {
            this.assets = assets;
        }

        public static AssetBundle CreateFromMemoryImmediate(byte[] binary)
        {
            AssetBundle b = new AssetBundle(Placeholder.ReadAssets(Encoding.UTF8.GetString(binary)));
            loaded.Add(b);
            return b;
        }

        internal static IEnumerable<GameObject> LoadedAssetObjects() => loaded.SelectMany(b => b.assets.Values.OfType<GameObject>().SelectMany(Engine.Tree));

        /// <summary>By name, with or without its extension (".prefab").</summary>
        public Object LoadAsset(string name)
        {
            if (destroyed)
            {
                throw new InvalidOperationException("the bundle was unloaded");
            }
            if (assets.TryGetValue(name, out Object o) || assets.TryGetValue(System.IO.Path.GetFileNameWithoutExtension(name), out o))
            {
                return o;
            }
            return null;
        }

        public T LoadAsset<T>(string name) where T : Object => LoadAsset(name) as T;

        public void Unload(bool unloadAllLoadedObjects)
        {
            loaded.Remove(this);
            destroyed = true;
        }
    }
}
