// Stand-in for Unity's Resources and TextAsset: assets read from the Resources folder beside the program.
using System;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        private readonly string content;

        internal TextAsset(byte[] bytes)
        {
            using (StreamReader reader = new StreamReader(new MemoryStream(bytes), Encoding.UTF8, true))
            {
                content = reader.ReadToEnd();
            }
        }

        public string text
        {
            get { return content; }
        }
    }

    public static class Resources
    {
        private static readonly string[] textExtensions = { ".csv", ".json" };
        private static readonly string[] imageExtensions = { ".png" };

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        // Resources/<path>.png as a Texture2D, Resources/<path>.<text extension> as a TextAsset; null when there is none.
        public static Object Load(string path, Type systemTypeInstance)
        {
            if (systemTypeInstance.IsAssignableFrom(typeof(Texture2D)))
            {
                string file = Find(path, imageExtensions);
                if (file != null)
                {
                    Texture2D texture = new Texture2D(2, 2);
                    texture.LoadImage(File.ReadAllBytes(file));
                    texture.name = Path.GetFileNameWithoutExtension(file);
                    return texture;
                }
            }
            if (systemTypeInstance.IsAssignableFrom(typeof(TextAsset)))
            {
                string file = Find(path, textExtensions);
                if (file != null)
                {
                    TextAsset asset = new TextAsset(File.ReadAllBytes(file));
                    asset.name = Path.GetFileNameWithoutExtension(file);
                    return asset;
                }
            }
            return null;
        }

        // The file for the path with one of the extensions.
        private static string Find(string path, string[] extensions)
        {
            string root = Path.Combine(AppContext.BaseDirectory, "Resources");
            string wanted = path.Replace('\\', '/').Trim('/');
            foreach (string extension in extensions)
            {
                string file = Path.Combine(root, wanted + extension);
                if (File.Exists(file)) return file;
            }
            return null;
        }
    }
}
