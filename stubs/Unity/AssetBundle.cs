// Stand-in for Unity's AssetBundle, reading the placeholder text bundle (its format is told at the top of src/akaliassets).
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    public class AssetBundle : Object
    {
        private readonly List<Object> assets = new List<Object>();

        private AssetBundle()
        {
        }

        /// <summary>
        /// Reads the whole stream at once and disposes it along with the reader; Unity reads from
        /// the stream as it needs to, expects it to stay open for the bundle's lifetime and does
        /// not close it.
        /// </summary>
        public static AssetBundle LoadFromStream(Stream stream)
        {
            var bundle = new AssetBundle();
            string text;
            using (var reader = new StreamReader(stream, Encoding.UTF8))
            {
                text = reader.ReadToEnd();
            }
            // Each level of children: its latest object, so a deeper line hangs under the one above it.
            var levels = new List<Transform>();
            string[] lines = text.Replace("\r", "").Split('\n');
            for (int i = 0; i < lines.Length; i++)
            {
                string line = lines[i];
                string trimmed = line.Trim();
                if (trimmed.Length == 0 || trimmed.StartsWith("#"))
                {
                    continue;
                }
                int indent = line.Length - line.TrimStart(' ').Length;
                string head = trimmed;
                string[] componentNames = new string[0];
                int colon = trimmed.IndexOf(':');
                if (colon >= 0)
                {
                    head = trimmed.Substring(0, colon).Trim();
                    componentNames = trimmed.Substring(colon + 1).Split(',');
                }
                if (indent == 0)
                {
                    int space = head.IndexOf(' ');
                    if (space < 0)
                    {
                        // Malformed data throws here; Unity's LoadFromStream logs an error and
                        // returns null for data it cannot read.
                        throw new FormatException("Bundle line " + (i + 1) + ": expected '<Kind> <name>': " + line);
                    }
                    string kind = head.Substring(0, space);
                    string assetName = head.Substring(space + 1).Trim();
                    levels.Clear();
                    Object asset = MakeAsset(kind, assetName, i + 1);
                    if (asset is GameObject go)
                    {
                        levels.Add(go.transform);
                        AddComponents(go, componentNames, i + 1);
                    }
                    bundle.assets.Add(asset);
                }
                else
                {
                    int level = indent / 2;
                    if (indent % 2 != 0 || level > levels.Count || levels.Count == 0)
                    {
                        throw new FormatException("Bundle line " + (i + 1) + ": bad indentation: " + line);
                    }
                    var child = new GameObject(head);
                    child.transform.SetParentRaw(levels[level - 1]);
                    levels.RemoveRange(level, levels.Count - level);
                    levels.Add(child.transform);
                    AddComponents(child, componentNames, i + 1);
                }
            }
            return bundle;
        }

        static Object MakeAsset(string kind, string assetName, int lineNumber)
        {
            switch (kind)
            {
                case "Sprite":
                    Sprite sprite = Sprite.Create(new Texture2D(1, 1) { name = assetName }, new Rect(0f, 0f, 1f, 1f), new Vector2(0.5f, 0.5f));
                    sprite.name = assetName;
                    return sprite;
                case "Material":
                    return new Material { name = assetName };
                case "Texture2D":
                    return new Texture2D(1, 1) { name = assetName };
                case "GameObject":
                    return new GameObject(assetName) { isPrefab = true };
                default:
                    throw new FormatException("Bundle line " + lineNumber + ": unknown kind " + kind);
            }
        }

        static void AddComponents(GameObject go, string[] componentNames, int lineNumber)
        {
            foreach (string raw in componentNames)
            {
                string typeName = raw.Trim();
                if (typeName.Length == 0)
                {
                    continue;
                }
                Type type = FindComponentType(typeName);
                if (type == null)
                {
                    throw new FormatException("Bundle line " + lineNumber + ": no Component class named " + typeName);
                }
                Component c = go.AddComponent(type);
                if (c is Renderer renderer)
                {
                    // Each renderer gets a fresh blank material named after its object; a Unity
                    // bundle restores whatever material was saved with the prefab.
                    renderer.sharedMaterial = new Material { name = go.name };
                }
            }
        }

        static readonly Dictionary<string, Type> componentTypes = new Dictionary<string, Type>();

        static Type FindComponentType(string typeName)
        {
            if (componentTypes.TryGetValue(typeName, out Type found))
            {
                return found;
            }
            var assemblies = new List<Assembly> { typeof(Object).Assembly };
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (a != typeof(Object).Assembly)
                {
                    assemblies.Add(a);
                }
            }
            foreach (Assembly a in assemblies)
            {
                Type[] types;
                try
                {
                    types = a.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    types = e.Types;
                }
                foreach (Type t in types)
                {
                    if (t != null && t.Name == typeName && !t.IsAbstract && typeof(Component).IsAssignableFrom(t))
                    {
                        componentTypes[typeName] = t;
                        return t;
                    }
                }
            }
            return null;
        }

        public T LoadAsset<T>(string name) where T : Object
        {
            foreach (Object asset in assets)
            {
                if (asset is T t && asset.name == name && !asset.destroyed)
                {
                    return t;
                }
            }
            return null;
        }
    }
}
