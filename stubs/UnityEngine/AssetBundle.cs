// Stand-in of the Unity engine: AssetBundle. A bundle is a folder of files; a TextAsset is the text of the
// file named after the asset (any extension). The art is not here: every other asset comes back blank.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class AssetBundle : Object
    {
        readonly string folder;
        readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);

        AssetBundle(string folder) { this.folder = folder; name = Path.GetFileName(folder); }

        // A folder that is not there reads as a bundle of blank art (no text assets).
        public static AssetBundle LoadFromFile(string path) { return new AssetBundle(path); }


        // Null when a text asset has no file, as Unity gives null for an asset the bundle lacks.
        public Object LoadAsset(string name, Type type)
        {
            string key = name + "|" + type.FullName;
            if (loaded.TryGetValue(key, out Object asset)) return asset;
            if (type.IsAssignableFrom(typeof(TextAsset)))
            {
                string file = Directory.Exists(folder)
                    ? Directory.GetFiles(folder).FirstOrDefault(f => string.Equals(Path.GetFileNameWithoutExtension(f), name, StringComparison.OrdinalIgnoreCase))
                    : null;
                if (file == null) return null;
                asset = new TextAsset(File.ReadAllText(file));
            }
            else if (type == typeof(GameObject))
            {
                // A prefab: an object outside the scene, which Instantiate copies into it.
                var go = new GameObject(name, true, null) { isAsset = true };
                EngineLoop.objects.Remove(go);
                asset = go;
            }
            else asset = (Object)Activator.CreateInstance(type, true);
            asset.name = name;
            return loaded[key] = asset;
        }
    }
}
