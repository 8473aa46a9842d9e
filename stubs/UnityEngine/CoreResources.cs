// Stand-in for UnityEngine.Resources: Resources.Load reads assets from the game's Resources folder
// (Engine.ResourcesRoot, by default src/Resources). Loaded assets are cached; a missing path gives null.
//
// "PATH.json" holds a GameObject prefab in this plain JSON form:
//   { "name": "DB-ItemArrays", "tag": "Untagged", "layer": 0, "active": true,
//     "position": {"x":0,"y":0,"z":0}, "rotation": {"x":0,"y":0,"z":0}, "scale": {"x":1,"y":1,"z":1},  (local; rotation
//                                                                     in Euler degrees; all optional, like every key)
//     "components": [ { "type": "ItemArrays", "enabled": true, "fields": { "fieldName": value, ... } } ],
//     "children": [ ...objects of the same form... ] }
// A field value is read by the field's declared type:
//   number / bool / string      numbers, bools, strings; enums by number or by name ("Sword")
//   [ ... ]                     arrays (also [[..],[..]] for T[,]), List<T>, UnityScript's Array (elements by their
//                               JSON kind: whole numbers int, others float; strings; bools; objects as below)
//   { "x":.., "y":.. }          structs and [Serializable] classes by field name, recursively (Vector3 {"x","y","z"},
//                               Color {"r","g","b","a"}, Quaternion {"x","y","z","w"}); "$type": "TypeName" picks a
//                               subclass (or the element type in an UnityScript Array)
//   { GameObject form }         a GameObject, Transform or Component field: a prefab written inline (kept out of the
//                               scene until instantiated); a component field gets that component of the prefab
//   { "$ref": "child/path" }    a reference inside the same prefab, relative to its root ("" is the root), to the
//                               GameObject or to the field's component type on it
//   "some name"                 a GameObject / Component field: an empty prefab of that name (art-only prefabs);
//                               a TextAsset field: a TextAsset with that text; another asset field: a placeholder
//   null                        null
// Asset fields (Texture, Sprite, AudioClip, Material, Font, TextAsset, ...) left out, and null elements of asset
// arrays, get blank placeholders named "placeholder" (Engine.FillPlaceholders); left-out strings, arrays, lists and
// [Serializable] objects become empty ones, as the engine's serialization gives.
// "PATH.txt" (or .bytes, .xml, .csv) is a TextAsset.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public static class Resources
    {
        internal static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        internal static string DefaultRoot()
        {
            foreach (var start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
                for (var d = new DirectoryInfo(start); d != null; d = d.Parent)
                {
                    var p = Path.Combine(d.FullName, "src", "Resources");
                    if (Directory.Exists(p)) return p;
                }
            return Path.Combine(Directory.GetCurrentDirectory(), "src", "Resources");
        }

        public static Object Load(string path)
        {
            if (path == null) return null;
            if (cache.TryGetValue(path, out var o)) return o;
            o = null;
            var baseName = Path.Combine(Engine.ResourcesRoot ?? "", path);
            try
            {
                if (File.Exists(baseName + ".json")) o = CoreJson.LoadPrefab(File.ReadAllText(baseName + ".json"));
                else
                    foreach (var ext in new[] { ".txt", ".bytes", ".xml", ".csv" })
                        if (File.Exists(baseName + ext))
                        {
                            var bytes = File.ReadAllBytes(baseName + ext);
                            o = new TextAsset(System.Text.Encoding.UTF8.GetString(bytes)) { data = bytes, name = Path.GetFileName(path) };
                            break;
                        }
            }
            catch (Exception e) { Engine.LogException(e); o = null; }
            cache[path] = o;
            return o;
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            var o = Load(path);
            if (o is GameObject go && typeof(Component).IsAssignableFrom(systemTypeInstance)) return go.GetComponent(systemTypeInstance);
            return systemTypeInstance == null || systemTypeInstance.IsInstanceOfType(o) ? o : null;
        }

        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));

        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation { done = true };
    }

    internal static class CoreJson
    {
        sealed class Prefab { public GameObject root; public List<(Component c, JsonElement fields)> pending = new List<(Component, JsonElement)>(); }

        internal static GameObject LoadPrefab(string json)
        {
            using var doc = JsonDocument.Parse(json, new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip });
            return Build(doc.RootElement);
        }

        // Builds a prefab (kept out of the scene): the hierarchy and its components first, then the field values.
        static GameObject Build(JsonElement e)
        {
            var p = new Prefab();
            bool was = Engine.prefabMode;
            Engine.prefabMode = true;
            try { p.root = BuildObject(e, null, p); }
            finally { Engine.prefabMode = was; }
            foreach (var (c, fields) in p.pending)
                foreach (var prop in fields.EnumerateObject())
                    SetMember(c, prop.Name, prop.Value, p);
            CoreCopy.FillPlaceholders(p.root);
            return p.root;
        }

        static GameObject BuildObject(JsonElement e, GameObject parent, Prefab p)
        {
            var go = new GameObject(Str(e, "name") ?? "GameObject", false);
            if (e.TryGetProperty("tag", out var tag) && tag.ValueKind == JsonValueKind.String) go.tag = tag.GetString();
            if (e.TryGetProperty("layer", out var layer) && layer.ValueKind == JsonValueKind.Number) go.layer = layer.GetInt32();
            if (e.TryGetProperty("active", out var act) && act.ValueKind == JsonValueKind.False) go.activeSelfFlag = false;
            if (parent != null) { go.tf.parentTf = parent.tf; parent.tf.children.Add(go.tf); }
            if (e.TryGetProperty("position", out var pos)) go.tf.localPosition = (Vector3)Read(pos, typeof(Vector3), p);
            if (e.TryGetProperty("rotation", out var rot)) go.tf.localEulerAngles = (Vector3)Read(rot, typeof(Vector3), p);
            if (e.TryGetProperty("scale", out var scl)) go.tf.localScale = (Vector3)Read(scl, typeof(Vector3), p);
            if (e.TryGetProperty("components", out var comps) && comps.ValueKind == JsonValueKind.Array)
                foreach (var ce in comps.EnumerateArray())
                {
                    var typeName = Str(ce, "type");
                    var t = Engine.FindType(typeName);
                    if (t == null || !typeof(Component).IsAssignableFrom(t) || t.IsAbstract)
                    {
                        Engine.Log("Warning: Resources: no component type '" + typeName + "' (on '" + go.name + "')");
                        continue;
                    }
                    var c = t == typeof(Transform) ? go.tf : Engine.NewComponent(go, t);
                    if (c is Behaviour b && ce.TryGetProperty("enabled", out var en) && en.ValueKind == JsonValueKind.False) b.enabledFlag = false;
                    if (ce.TryGetProperty("fields", out var fields) && fields.ValueKind == JsonValueKind.Object) p.pending.Add((c, fields));
                }
            if (e.TryGetProperty("children", out var children) && children.ValueKind == JsonValueKind.Array)
                foreach (var ch in children.EnumerateArray()) BuildObject(ch, go, p);
            return go;
        }

        static string Str(JsonElement e, string name) =>
            e.ValueKind == JsonValueKind.Object && e.TryGetProperty(name, out var v) && v.ValueKind == JsonValueKind.String ? v.GetString() : null;

        const BindingFlags MemberFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        static void SetMember(object target, string name, JsonElement value, Prefab p)
        {
            var t = target.GetType();
            FieldInfo f = null;
            for (var b = t; b != null && f == null; b = b.BaseType) f = b.GetField(name, MemberFlags | BindingFlags.DeclaredOnly);
            if (f != null && !f.IsStatic) { f.SetValue(target, Read(value, f.FieldType, p)); return; }
            var prop = t.GetProperty(name, MemberFlags);
            if (prop != null && prop.CanWrite && prop.GetIndexParameters().Length == 0) { prop.SetValue(target, Read(value, prop.PropertyType, p)); return; }
            Engine.Log("Warning: Resources: " + t.Name + " has no field '" + name + "'");
        }

        static object Read(JsonElement e, Type t, Prefab p)
        {
            if (e.ValueKind == JsonValueKind.Null || e.ValueKind == JsonValueKind.Undefined) return t.IsValueType ? Activator.CreateInstance(t) : null;
            if (e.ValueKind == JsonValueKind.Object && e.TryGetProperty("$type", out var tn) && tn.ValueKind == JsonValueKind.String)
            {
                var st = Engine.FindType(tn.GetString());
                if (st != null && (t == typeof(object) || t.IsAssignableFrom(st))) t = st;
            }
            var nt = Nullable.GetUnderlyingType(t);
            if (nt != null) t = nt;

            if (t == typeof(string)) return e.ValueKind == JsonValueKind.String ? e.GetString() : e.GetRawText();
            if (t == typeof(bool)) return e.ValueKind == JsonValueKind.True || (e.ValueKind == JsonValueKind.Number && e.GetDouble() != 0);
            if (t.IsEnum)
                return e.ValueKind == JsonValueKind.String ? Enum.Parse(t, e.GetString(), true) : Enum.ToObject(t, e.GetInt64());
            if (t.IsPrimitive || t == typeof(decimal))
            {
                if (e.ValueKind == JsonValueKind.String) return Convert.ChangeType(e.GetString(), t, CultureInfo.InvariantCulture);
                if (t == typeof(char)) return (char)e.GetInt32();
                return Convert.ChangeType(e.GetDecimal(), t, CultureInfo.InvariantCulture);
            }
            if (typeof(Object).IsAssignableFrom(t)) return ReadObject(e, t, p);
            if (t.IsArray)
            {
                var et = t.GetElementType();
                if (e.ValueKind != JsonValueKind.Array) return null;
                var items = e.EnumerateArray().ToList();
                if (t.GetArrayRank() == 2)
                {
                    int n = items.Count, m = n == 0 ? 0 : items.Max(r => r.ValueKind == JsonValueKind.Array ? r.GetArrayLength() : 0);
                    var a2 = System.Array.CreateInstance(et, n, m);
                    for (int i = 0; i < n; i++)
                        if (items[i].ValueKind == JsonValueKind.Array)
                        {
                            int j = 0;
                            foreach (var x in items[i].EnumerateArray()) a2.SetValue(Read(x, et, p), i, j++);
                        }
                    return a2;
                }
                var a = System.Array.CreateInstance(et, items.Count);
                for (int i = 0; i < items.Count; i++) a.SetValue(Read(items[i], et, p), i);
                return a;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var et = t.GetGenericArguments()[0];
                var l = (IList)Activator.CreateInstance(t);
                if (e.ValueKind == JsonValueKind.Array) foreach (var x in e.EnumerateArray()) l.Add(Read(x, et, p));
                return l;
            }
            if (typeof(IList).IsAssignableFrom(t) && !t.IsInterface && !t.IsAbstract)
            {
                var l = (IList)Activator.CreateInstance(t);
                if (e.ValueKind == JsonValueKind.Array) foreach (var x in e.EnumerateArray()) l.Add(ReadLoose(x, t, p));
                return l;
            }
            if (t == typeof(object)) return ReadLoose(e, typeof(UnityScript.Lang.Array), p);
            if (e.ValueKind == JsonValueKind.Object)
            {
                var o = t.IsValueType ? Activator.CreateInstance(t) : CoreCopy.New(t);
                if (o == null) return null;
                foreach (var prop in e.EnumerateObject())
                    if (prop.Name != "$type") SetMember(o, prop.Name, prop.Value, p);
                return o;
            }
            Engine.Log("Warning: Resources: can't read " + e.ValueKind + " as " + t.Name);
            return t.IsValueType ? Activator.CreateInstance(t) : null;
        }

        // an element of a list without an element type (UnityScript's Array)
        static object ReadLoose(JsonElement e, Type listType, Prefab p)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Number:
                    var raw = e.GetRawText();
                    if (raw.IndexOfAny(new[] { '.', 'e', 'E' }) < 0 && e.TryGetInt32(out var i)) return i;
                    return e.GetSingle();
                case JsonValueKind.String: return e.GetString();
                case JsonValueKind.True: return true;
                case JsonValueKind.False: return false;
                case JsonValueKind.Array:
                    var l = (IList)Activator.CreateInstance(listType);
                    foreach (var x in e.EnumerateArray()) l.Add(ReadLoose(x, listType, p));
                    return l;
                case JsonValueKind.Object:
                    if (e.TryGetProperty("$type", out _)) return Read(e, typeof(object), p);
                    return ReadObject(e, typeof(GameObject), p);
            }
            return null;
        }

        static object ReadObject(JsonElement e, Type t, Prefab p)
        {
            if (e.ValueKind == JsonValueKind.String)
            {
                var s = e.GetString();
                if (t == typeof(TextAsset)) return new TextAsset(s) { name = "placeholder" };
                if (typeof(GameObject).IsAssignableFrom(t) || typeof(Component).IsAssignableFrom(t))
                {
                    GameObject empty;
                    bool was = Engine.prefabMode;
                    Engine.prefabMode = true;
                    try { empty = new GameObject(s, false); }
                    finally { Engine.prefabMode = was; }
                    return Pick(empty, t);
                }
                if (CoreCopy.IsAsset(t)) { var o = CoreCopy.Placeholder(t); o.name = s; return o; }
                return null;
            }
            if (e.ValueKind != JsonValueKind.Object) return null;
            if (e.TryGetProperty("$ref", out var r))
            {
                var path = r.ValueKind == JsonValueKind.String ? r.GetString() : "";
                var target = path.Trim('/').Length == 0 || path == "." ? p.root?.tf : p.root?.tf.Find(path);
                if (target == null) { Engine.Log("Warning: Resources: no '" + path + "' in prefab '" + p.root?.name + "'"); return null; }
                return Pick(target.gameObject, t);
            }
            if (typeof(GameObject).IsAssignableFrom(t) || typeof(Component).IsAssignableFrom(t) || t == typeof(Object))
                return Pick(Build(e), t);
            if (CoreCopy.IsAsset(t))
            {
                var o = CoreCopy.Placeholder(t);
                foreach (var prop in e.EnumerateObject())
                    if (prop.Name == "text" && o is TextAsset ta) ta.content = prop.Value.GetString() ?? "";
                    else if (prop.Name != "$type") SetMember(o, prop.Name, prop.Value, p);
                return o;
            }
            return null;
        }

        // the GameObject itself, or the component of the field's type on it (added when an empty prefab lacks it)
        static object Pick(GameObject go, Type t)
        {
            if (!typeof(Component).IsAssignableFrom(t)) return go;
            var c = go.GetComponent(t);
            if (c == null && !go.inScene && !t.IsAbstract && go.components.Count == 1) c = go.AddComponent(t);
            return c;
        }
    }
}
