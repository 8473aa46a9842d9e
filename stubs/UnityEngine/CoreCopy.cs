// Stand-in for the engine's serialization as Instantiate and asset loading use it.
// Which fields are kept: for the game's types, public instance fields (not [NonSerialized], not readonly); for the
// engine stand-in's own types, every instance field not marked [NonSerialized]. Kept field types: numbers, bools,
// strings, enums, engine Objects (references), one-dimensional arrays and List<T> of kept types, structs,
// [Serializable] classes (by value), and UnityScript's Array (elements copied as they are).
// Instantiate copies a hierarchy with those fields; references to objects inside the copied hierarchy point to the copies.
#pragma warning disable SYSLIB0050   // Type.IsSerializable / FieldInfo.IsNotSerialized: the [Serializable] / [NonSerialized] marks
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class CoreCopy
    {
        /// <summary>
        /// TryCopy and FillValue stop going into [Serializable] values once nesting passes this
        /// depth, so deeper values keep their defaults; Unity's own serializer stops at ten levels.
        /// </summary>
        const int MaxDepth = 7;
        enum Kind { None, Plain, Ref, Array, List, LooseList, EngineStruct, Composite }

        static readonly Dictionary<Type, Kind> kinds = new Dictionary<Type, Kind>();
        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
        static readonly Assembly engine = typeof(Object).Assembly;
        static readonly HashSet<Type> coreTypes = new HashSet<Type> { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform), typeof(GameObject), typeof(object), typeof(ValueType) };

        static Kind KindOf(Type t)
        {
            if (kinds.TryGetValue(t, out var k)) return k;
            kinds[t] = Kind.None;   // guards recursion
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal)) k = Kind.Plain;
            else if (typeof(Object).IsAssignableFrom(t)) k = Kind.Ref;
            else if (t.IsArray) k = t.GetArrayRank() == 1 && KindOf(t.GetElementType()) != Kind.None ? Kind.Array : Kind.None;
            else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) k = KindOf(t.GetGenericArguments()[0]) != Kind.None ? Kind.List : Kind.None;
            else if (typeof(IList).IsAssignableFrom(t) && typeof(CollectionBase).IsAssignableFrom(t) && t.GetConstructor(Type.EmptyTypes) != null) k = Kind.LooseList;
            else if (t.IsValueType) k = t.Assembly == engine ? Kind.EngineStruct : (t.IsSerializable && !IsSystem(t) ? Kind.Composite : Kind.None);
            else if (t.IsClass && !t.IsAbstract && t.IsSerializable && !IsSystem(t) && !typeof(Delegate).IsAssignableFrom(t)) k = Kind.Composite;
            else k = Kind.None;
            return kinds[t] = k;
        }

        static bool IsSystem(Type t) => t.Assembly == typeof(object).Assembly || (t.Namespace != null && t.Namespace.StartsWith("System"));

        internal static FieldInfo[] Fields(Type t)
        {
            if (fieldCache.TryGetValue(t, out var fs)) return fs;
            var list = new List<FieldInfo>();
            for (var b = t; b != null && !coreTypes.Contains(b); b = b.BaseType)
                foreach (var f in b.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsNotSerialized) continue;
                    bool kept = b.Assembly == engine || f.IsPublic || f.GetCustomAttributes(false).Any(a => a.GetType().Name == "SerializeField");
                    if (kept && KindOf(f.FieldType) != Kind.None) list.Add(f);
                }
            return fieldCache[t] = list.ToArray();
        }

        // ---- Instantiate ----
        internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation, Transform parent)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<Object, Object>();
            if (original is GameObject go) return CloneHierarchy(go, position, rotation, parent, map);
            if (original is Component c)
            {
                CloneHierarchy(c.gameObject, position, rotation, parent, map);
                return map.TryGetValue(c, out var cc) ? cc : null;
            }
            var copy = original.ShallowClone();
            copy.name = original.name + "(Clone)";
            return copy;
        }

        static GameObject CloneHierarchy(GameObject src, Vector3? position, Quaternion? rotation, Transform parent, Dictionary<Object, Object> map)
        {
            var pairs = new List<(Component from, Component to)>();
            var made = new List<GameObject>();
            var root = CloneObject(src, null, map, pairs, made);
            foreach (var (from, to) in pairs)
                foreach (var f in Fields(from.GetType()))
                    if (TryCopy(f.GetValue(from), f.FieldType, map, 0, out var v)) f.SetValue(to, v);
            root.name = src.name + "(Clone)";
            var rt = root.tf;
            if (parent != null)
            {
                rt.parentTf = parent;
                parent.children.Add(rt);
            }
            else
            {
                rt.localPosition = src.tf.position;
                rt.localRotation = src.tf.rotation;
            }
            if (position.HasValue) rt.position = position.Value;
            if (rotation.HasValue) rt.rotation = rotation.Value;
            foreach (var g in made) Engine.Register(g, false);
            Engine.Refresh(root);
            return root;
        }

        static GameObject CloneObject(GameObject src, GameObject parent, Dictionary<Object, Object> map, List<(Component, Component)> pairs, List<GameObject> made)
        {
            var g = new GameObject(src.name, false);
            made.Add(g);
            g.tag = src.tag; g.layer = src.layer; g.isStatic = src.isStatic; g.activeSelfFlag = src.activeSelfFlag;
            map[src] = g; map[src.tf] = g.tf;
            g.tf.localPosition = src.tf.localPosition; g.tf.localRotation = src.tf.localRotation; g.tf.localScale = src.tf.localScale;
            foreach (var c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                var cc = (Component)Activator.CreateInstance(c.GetType(), true);
                cc.gameObject = g;
                g.components.Add(cc);
                if (c is Behaviour b) ((Behaviour)cc).enabledFlag = b.enabledFlag;
                map[c] = cc;
                pairs.Add((c, cc));
            }
            if (parent != null) { g.tf.parentTf = parent.tf; parent.tf.children.Add(g.tf); }
            foreach (var child in src.tf.children.ToArray())
                if (!child.destroyed) CloneObject(child.gameObject, g, map, pairs, made);
            return g;
        }

        // Copies one kept value; false when the target should keep what it has.
        static bool TryCopy(object v, Type declared, Dictionary<Object, Object> map, int depth, out object result)
        {
            result = null;
            switch (KindOf(declared))
            {
                case Kind.Plain:
                    result = v ?? (declared == typeof(string) ? "" : null);
                    return v != null || declared == typeof(string);
                case Kind.Ref:
                    result = v is Object o && map.TryGetValue(o, out var m) ? m : v;
                    return true;
                case Kind.EngineStruct:
                    result = v;
                    return v != null;
                case Kind.Array:
                {
                    var et = declared.GetElementType();
                    var a = v as System.Array;
                    var r = System.Array.CreateInstance(et, a?.Length ?? 0);
                    for (int i = 0; a != null && i < a.Length; i++)
                        if (TryCopy(a.GetValue(i), et, map, depth + 1, out var e)) r.SetValue(e, i);
                    result = r;
                    return true;
                }
                case Kind.List:
                {
                    var et = declared.GetGenericArguments()[0];
                    var r = (IList)Activator.CreateInstance(declared);
                    if (v is IList l)
                        foreach (var x in l) r.Add(TryCopy(x, et, map, depth + 1, out var e) ? e : null);
                    result = r;
                    return true;
                }
                case Kind.LooseList:
                {
                    if (!(v is IList l) || depth > MaxDepth) return false;
                    var r = (IList)Activator.CreateInstance(v.GetType());
                    foreach (var x in l)
                    {
                        object e = x;
                        if (x is Object xo && map.TryGetValue(xo, out var xm)) e = xm;
                        else if (x != null && KindOf(x.GetType()) == Kind.LooseList) TryCopy(x, x.GetType(), map, depth + 1, out e);
                        r.Add(e);
                    }
                    result = r;
                    return true;
                }
                case Kind.Composite:
                {
                    if (depth > MaxDepth) return false;
                    // The copy takes the value's own runtime type, so a derived object keeps its
                    // extra fields; Unity's plain serialization uses the declared type and drops
                    // those fields.
                    var t = v != null && declared.IsInstanceOfType(v) ? v.GetType() : declared;
                    var r = New(t);
                    if (r == null) return false;
                    if (v != null)
                        foreach (var f in Fields(t))
                            if (TryCopy(f.GetValue(v), f.FieldType, map, depth + 1, out var e)) f.SetValue(r, e);
                    result = r;
                    return true;
                }
            }
            return false;
        }

        internal static object New(Type t)
        {
            try { return Activator.CreateInstance(t, true); }
            catch { return null; }
        }

        // ---- placeholders ----
        internal static bool IsAsset(Type t) =>
            typeof(Object).IsAssignableFrom(t) && t != typeof(Object) && !typeof(GameObject).IsAssignableFrom(t)
            && !typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && t.Assembly == engine && t.GetConstructor(Type.EmptyTypes) != null;

        internal static Object Placeholder(Type t)
        {
            var o = (Object)Activator.CreateInstance(t);
            o.name = "placeholder";
            return o;
        }

        // Fills empty asset fields (and null elements of asset arrays) with placeholders; gives empty strings, arrays,
        // lists and [Serializable] objects for nulls, as the engine's serialization does. A GameObject: all its components.
        internal static void FillPlaceholders(object target)
        {
            if (target is GameObject go)
            {
                foreach (var c in go.components.ToArray()) FillPlaceholders(c);
                foreach (var child in go.tf.children.ToArray()) FillPlaceholders(child.gameObject);
                return;
            }
            if (target != null) Fill(target, 0);
        }

        static void Fill(object target, int depth)
        {
            foreach (var f in Fields(target.GetType()))
            {
                var v = f.GetValue(target);
                var nv = FillValue(v, f.FieldType, depth);
                if (!ReferenceEquals(nv, v) || f.FieldType.IsValueType) f.SetValue(target, nv);
            }
        }

        static object FillValue(object v, Type t, int depth)
        {
            switch (KindOf(t))
            {
                case Kind.Plain: return v ?? (t == typeof(string) ? "" : v);
                // An empty reference of an engine asset type gets a new object named placeholder
                // here, while Unity leaves such a field null.
                case Kind.Ref: return v == null && IsAsset(t) ? Placeholder(t) : v;
                case Kind.Array:
                {
                    var et = t.GetElementType();
                    var a = (System.Array)v ?? System.Array.CreateInstance(et, 0);
                    for (int i = 0; i < a.Length; i++)
                    {
                        var e = a.GetValue(i);
                        var ne = KindOf(et) == Kind.Ref ? (e == null && IsAsset(et) ? Placeholder(et) : e) : FillValue(e, et, depth + 1);
                        if (!ReferenceEquals(ne, e) || et.IsValueType) a.SetValue(ne, i);
                    }
                    return a;
                }
                case Kind.List:
                {
                    var et = t.GetGenericArguments()[0];
                    var l = (IList)v ?? (IList)Activator.CreateInstance(t);
                    for (int i = 0; i < l.Count; i++)
                    {
                        var e = l[i];
                        var ne = KindOf(et) == Kind.Ref ? (e == null && IsAsset(et) ? Placeholder(et) : e) : FillValue(e, et, depth + 1);
                        if (!ReferenceEquals(ne, e) || et.IsValueType) l[i] = ne;
                    }
                    return l;
                }
                case Kind.Composite:
                {
                    if (depth > MaxDepth) return v;
                    var o = v ?? New(t);
                    if (o != null) Fill(o, depth + 1);
                    return o;
                }
            }
            return v;
        }
    }
}
