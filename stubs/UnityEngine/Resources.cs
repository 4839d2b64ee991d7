// Stand-in for Unity's UnityEngine.Resources and TextAsset (the engine is not rebuilt).
using System;
using System.IO;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        private readonly string _text;

        public TextAsset(string text)
        {
            _text = text;
        }

        public string text
        {
            get { return _text; }
        }

        public override string ToString()
        {
            return _text;
        }
    }

    /// <summary>GameObjects come from Engine.RegisterPrefab; TextAssets from the Resources folder beside the build.</summary>
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            if (typeof(T).IsAssignableFrom(typeof(GameObject)))
            {
                return Engine.LoadPrefab(path) as T;
            }
            if (typeof(T).IsAssignableFrom(typeof(TextAsset)))
            {
                return LoadText(path) as T;
            }
            // Any other asset type, such as a Texture2D or AudioClip, always gives null here,
            // while Unity loads it from a Resources folder.
            return null;
        }

        private static TextAsset LoadText(string path)
        {
            string full = Path.Combine(AppContext.BaseDirectory, "Resources", path.Replace('/', Path.DirectorySeparatorChar));
            string folder = Path.GetDirectoryName(full);
            if (!Directory.Exists(folder))
            {
                return null;
            }
            foreach (string file in Directory.GetFiles(folder, Path.GetFileName(full) + ".*"))
            {
                if (Path.GetFileNameWithoutExtension(file) == Path.GetFileName(full))
                {
                    TextAsset asset = new TextAsset(File.ReadAllText(file));
                    asset.name = Path.GetFileName(full);
                    return asset;
                }
            }
            return null;
        }
    }
}
