// Stand-in for the engine (UnityEngine): Resources.Load over a folder of files, and the loader of views (prefabs as plain XML).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        static readonly HashSet<string> loading = new HashSet<string>();

        // path + ".*" under Engine.ResourcesPath; null when there is no such file.
        public static Object Load(string path)
        {
            string key = Path.Combine(Engine.ResourcesPath, path);
            if (cache.TryGetValue(key, out var cached)) return cached;
            string dir = Path.GetDirectoryName(key), name = Path.GetFileName(key);
            if (!Directory.Exists(dir)) return null;
            Object result = null;
            foreach (var file in Directory.GetFiles(dir, name + ".*").Where(f => Path.GetFileNameWithoutExtension(f) == name))
            {
                switch (Path.GetExtension(file).ToLowerInvariant())
                {
                    case ".prefab":
                        if (!loading.Add(key)) throw new InvalidDataException(file + ": the view includes itself");
                        try { result = View.Load(file, name); }
                        finally { loading.Remove(key); }
                        break;
                    case ".xml": case ".txt": case ".json":
                        result = new TextAsset { name = name, text = File.ReadAllText(file) };
                        break;
                    case ".wav": case ".ogg": case ".mp3":
                        // Only the name is set and the file's contents are never read, whereas
                        // Unity loads the audio data into the clip.
                        result = new AudioClip { name = name };
                        break;
                    case ".png": case ".jpg":
                        // Here too the image file is not read, whereas Unity loads its pixels into
                        // the texture.
                        result = new Texture { name = name };
                        break;
                    default:
                        // A file with any other extension is skipped and the next match is tried,
                        // while Unity also loads other asset types from a Resources folder.
                        continue;
                }
                break;
            }
            if (result != null) cache[key] = result;
            return result;
        }
    }

    // <GameObject name active position scale view> elements nest; any other element is a component
    // whose attributes set its fields or properties. References are paths from the view's root.
    static class View
    {
        const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

        internal static GameObject Load(string file, string name)
        {
            var fixups = new List<Action<GameObject>>();
            var element = XDocument.Load(file).Root;
            if (element.Name.LocalName != "GameObject") throw Error(file, "the root element must be <GameObject>");
            var root = Build(element, null, name, file, fixups);
            foreach (var fix in fixups) fix(root);
            return root;
        }

        static GameObject Build(XElement e, Transform parent, string name, string file, List<Action<GameObject>> fixups)
        {
            string view = (string)e.Attribute("view");
            GameObject g;
            if (view != null)
            {
                var source = Resources.Load(view) as GameObject ?? throw Error(file, "no view '" + view + "'");
                g = Engine.Copy(source, parent, true);
            }
            else g = new GameObject(name, parent, true);

            foreach (var a in e.Attributes())
            {
                switch (a.Name.LocalName)
                {
                    case "view": break;
                    case "name": g.name = a.Value; break;
                    case "active": g.active = bool.Parse(a.Value); break;
                    case "position": g.transform.localPosition = (Vector3)Parse(typeof(Vector3), a.Value); break;
                    case "scale": g.transform.localScale = (Vector3)Parse(typeof(Vector3), a.Value); break;
                    default: throw Error(file, "unknown attribute '" + a.Name + "' on GameObject '" + g.name + "'");
                }
            }

            foreach (var child in e.Elements())
            {
                string tag = child.Name.LocalName;
                if (tag == "GameObject") { Build(child, g.transform, "GameObject", file, fixups); continue; }
                var type = FindType(tag) ?? throw Error(file, "unknown component <" + tag + ">");
                // On a view="..." copy, a component of a type it already has gets the attributes.
                var c = (view != null ? g.GetComponent(type) : null) ?? g.AddComponent(type);
                foreach (var a in child.Attributes()) Set(c, a.Name.LocalName, a.Value, file, fixups);
            }
            return g;
        }

        static Type FindType(string name)
        {
            if (types.TryGetValue(name, out var t)) return t;
            t = AppDomain.CurrentDomain.GetAssemblies().SelectMany(Types)
                .FirstOrDefault(x => x.Name == name && typeof(Component).IsAssignableFrom(x));
            if (t != null) types[name] = t;
            return t;
        }

        static IEnumerable<Type> Types(Assembly a)
        {
            try { return a.GetTypes(); }
            catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null); }
        }

        static void Set(Component c, string member, string value, string file, List<Action<GameObject>> fixups)
        {
            string where = c.GetType().Name + "." + member + " on '" + c.name + "'";
            Type type;
            Action<object> set;
            FieldInfo field = null;
            for (var t = c.GetType(); t != null && field == null; t = t.BaseType)
                field = t.GetField(member, Members | BindingFlags.DeclaredOnly);
            if (field != null)
            {
                if (field.DeclaringType.Assembly != typeof(Engine).Assembly && !Engine.Serialized(field))
                    throw Error(file, where + " is neither public nor [SerializeField] (Instantiate would not copy it)");
                type = field.FieldType;
                set = v => field.SetValue(c, v);
            }
            else
            {
                var property = c.GetType().GetProperty(member, Members);
                if (property == null || !property.CanWrite) throw Error(file, "no field or settable property " + where);
                type = property.PropertyType;
                set = v => property.SetValue(c, v);
            }
            var element = type.IsArray ? type.GetElementType() : type;
            try
            {
                if (element == typeof(GameObject) || typeof(Component).IsAssignableFrom(element))
                    fixups.Add(root => set(Resolve(root, type, value, file)));
                else set(Parse(type, value));
            }
            catch (Exception e) when (!(e is InvalidDataException)) { throw Error(file, "bad value '" + value + "' for " + where); }
        }

        static object Parse(Type type, string s)
        {
            if (type == typeof(string)) return s;
            if (type.IsEnum) return Enum.Parse(type, s);
            if (type.IsArray)
            {
                var parts = s.Split(';');
                var array = Array.CreateInstance(type.GetElementType(), parts.Length);
                for (int i = 0; i < parts.Length; i++) array.SetValue(Parse(type.GetElementType(), parts[i].Trim()), i);
                return array;
            }
            if (type == typeof(Vector3) || type == typeof(Vector2))
            {
                var n = s.Split(',').Select(x => float.Parse(x, CultureInfo.InvariantCulture)).ToArray();
                if (n.Length != (type == typeof(Vector3) ? 3 : 2)) throw new FormatException();
                return type == typeof(Vector3) ? new Vector3(n[0], n[1], n[2]) : (object)new Vector2(n[0], n[1]);
            }
            return Convert.ChangeType(s, type, CultureInfo.InvariantCulture);
        }

        // "." is the root, "a/b" a descendant; for a component type, that object's component.
        static object Resolve(GameObject root, Type type, string path, string file)
        {
            if (type.IsArray)
            {
                var parts = path.Split(';');
                var array = Array.CreateInstance(type.GetElementType(), parts.Length);
                for (int i = 0; i < parts.Length; i++) array.SetValue(Resolve(root, type.GetElementType(), parts[i].Trim(), file), i);
                return array;
            }
            var t = path == "." ? root.transform : root.transform.Find(path);
            if (t == null) throw Error(file, "no object at path '" + path + "'");
            if (type == typeof(GameObject)) return t.gameObject;
            return t.gameObject.GetComponent(type) ?? throw Error(file, "no " + type.Name + " on '" + path + "'");
        }

        static Exception Error(string file, string message) => new InvalidDataException(file + ": " + message);
    }
}
