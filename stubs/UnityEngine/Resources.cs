// Stand-in for UnityEngine's Resources and AssetBundle. Nothing is packaged: Resources.Load gives a blank asset
// placeholder (a GameObject named after the path when a GameObject or Object is asked for, else a blank AudioClip,
// Texture2D or Material; an untyped load gives the type that Engine.ResourceTypes names), the same one for the same
// path; a bundle's main asset is a placeholder GameObject. Asset placeholders are not in the scene (no messages) until
// they are instantiated.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<(string, Type), Object> loaded = new Dictionary<(string, Type), Object>();

        public static Object Load(string path) => Load(path, Engine.ResourceTypes.TryGetValue(path, out Type type) ? type : typeof(Object));

        public static Object Load(string path, Type systemTypeInstance)
        {
            if (loaded.TryGetValue((path, systemTypeInstance), out Object found) && found != null) return found;
            Object asset;
            if (systemTypeInstance == typeof(Object) || systemTypeInstance == typeof(GameObject)) asset = Placeholders.Asset(path);
            else if (systemTypeInstance == typeof(AudioClip)) asset = new AudioClip();
            else if (typeof(Texture).IsAssignableFrom(systemTypeInstance)) asset = new Texture2D(2, 2);
            else if (systemTypeInstance == typeof(Material)) asset = new Material();
            else return null;
            asset.name = path;
            return loaded[(path, systemTypeInstance)] = asset;
        }

        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation { isDone = true, progress = 1 };

        internal static void Unload() => loaded.Clear();
    }

    public sealed class AssetBundle : Object
    {
        GameObject main;

        public Object mainAsset => main ??= Placeholders.Asset(name);

        public Object[] LoadAll() => new[] { mainAsset };
    }
}
