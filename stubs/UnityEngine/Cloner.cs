// Stand-in for Unity's serializer as Object.Instantiate and AddComponent use it: deep clone of a
// hierarchy, serialized-field copy with references into the hierarchy pointed at the clones, and
// serialized strings, arrays, Lists and [Serializable] classes that are never null.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

// Unity's own serialization rule reads [Serializable] and [NonSerialized], marked obsolete in .NET.
#pragma warning disable SYSLIB0050

namespace UnityEngine
{
    internal static class Cloner
    {
        const int MaxDepth = 10;
        static readonly Assembly engine = typeof(Object).Assembly;
        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
        static readonly HashSet<Type> bookkeeping = new HashSet<Type>
        { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform), typeof(GameObject) };

        /// <summary>
        /// Clones the whole hierarchy of a GameObject or component and returns the clone of the
        /// original. The clone's scripts get Awake and OnEnable if it is active in the hierarchy.
        /// </summary>
        internal static Object Clone(Object original, Transform parent, Vector3? position, Quaternion? rotation)
        {
            if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject source = original as GameObject ?? (original as Component)?.go;
            List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
            GameObject root = Build(source, map, pairs);
            root.name = source.name + "(Clone)";
            Transform rt = root.transform, st = source.transform;
            if (parent) rt.SetParentRaw(parent);
            else
            {
                rt.localPosition = position ?? st.position;
                rt.localRotation = rotation ?? st.rotation;
            }
            foreach (KeyValuePair<Component, Component> p in pairs)
            {
                if (p.Key is Behaviour b) ((Behaviour)p.Value).enabledFlag = b.enabledFlag;
                CopyFields(p.Key, p.Value, map, 0);
            }
            foreach (KeyValuePair<Component, Component> p in pairs) FillNulls(p.Value);
            if (root.activeInHierarchy) Engine.Activate(root);
            return map[original];
        }

        // New objects for the GameObject and its children with fresh components; nothing is awoken yet.
        static GameObject Build(GameObject s, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            GameObject g = new GameObject(s.name) { layer = s.layer, isStatic = s.isStatic, tag = s.tag };
            g.activeFlag = s.activeFlag;
            Transform t = g.transform, st = s.transform;
            t.localPos = st.localPos;
            t.localRot = st.localRot;
            t.localScl = st.localScl;
            map[s] = g;
            map[st] = t;
            foreach (Component c in s.components)
            {
                if (c.destroyed || c is Transform) continue;
                Component copy = (Component)Create(c.GetType());
                Engine.Attach(g, copy);
                map[c] = copy;
                pairs.Add(new KeyValuePair<Component, Component>(c, copy));
            }
            foreach (Transform child in st.children)
                if (!child.go.destroyed) Build(child.go, map, pairs).transform.SetParentRaw(t);
            return g;
        }

        static object Create(Type t)
        {
            try { return Activator.CreateInstance(t, true); }
            catch (MissingMethodException) { return RuntimeHelpers.GetUninitializedObject(t); }
        }

        static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth)
        {
            foreach (FieldInfo f in Fields(src.GetType())) f.SetValue(dst, CopyValue(f.GetValue(src), map, depth));
        }

        // Engine objects are shared or remapped; collections and serializable classes are copied deeply.
        static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
        {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out Object clone) ? clone : o;
            Type t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string) return v;
            if (v is Array a)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), map, depth), i);
                return copy;
            }
            if (IsList(t))
            {
                IList copy = (IList)Activator.CreateInstance(t);
                foreach (object item in (IList)v) copy.Add(CopyValue(item, map, depth));
                return copy;
            }
            if (t.IsValueType && t.Assembly == engine) return v;
            if (depth >= MaxDepth) return null;
            object instance = Create(t);
            CopyFields(v, instance, map, depth + 1);
            return instance;
        }

        static bool IsList(Type t) { return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>); }

        /// <summary>
        /// The fields a clone copies. Script fields follow Unity's rule (public or [SerializeField], not
        /// static, const, readonly or [NonSerialized], of a serializable type); the stand-in's own
        /// component types copy all their state except [NonSerialized] fields.
        /// </summary>
        static FieldInfo[] Fields(Type type)
        {
            if (fieldCache.TryGetValue(type, out FieldInfo[] cached)) return cached;
            List<FieldInfo> list = new List<FieldInfo>();
            const BindingFlags flags = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            for (Type k = type; k != null && k != typeof(object); k = k.BaseType)
            {
                if (bookkeeping.Contains(k)) continue;
                foreach (FieldInfo f in k.GetFields(flags))
                {
                    if (f.IsInitOnly || f.IsLiteral || (f.Attributes & FieldAttributes.NotSerialized) != 0 || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    if (k.Assembly == engine || ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && Serializable(f.FieldType, 0)))
                        list.Add(f);
                }
            }
            return fieldCache[type] = list.ToArray();
        }

        static bool Serializable(Type t, int level)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray || IsList(t))
            {
                Type e = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                return level == 0 && (!t.IsArray || t.GetArrayRank() == 1) && Serializable(e, 1);
            }
            if (t.IsInterface || t.IsAbstract || t.IsPointer || typeof(Delegate).IsAssignableFrom(t)) return false;
            if (t.Assembly == engine) return t.IsValueType || (t.Attributes & TypeAttributes.Serializable) != 0;
            if (t.Assembly == typeof(object).Assembly) return false;
            return (t.Attributes & TypeAttributes.Serializable) != 0;
        }

        /// <summary>
        /// What Unity's serializer guarantees for script fields: a null string becomes "", a null array or
        /// List an empty one, a null [Serializable] class a new instance (filled likewise).
        /// </summary>
        internal static void FillNulls(object target) { FillNulls(target, 0); }

        static void FillNulls(object target, int depth)
        {
            foreach (FieldInfo f in Fields(target.GetType()))
            {
                if (f.DeclaringType.Assembly == engine) continue;
                Type t = f.FieldType;
                object v = f.GetValue(target);
                if (v == null)
                {
                    if (t == typeof(string)) v = "";
                    else if (t.IsArray) v = Array.CreateInstance(t.GetElementType(), 0);
                    else if (IsList(t)) v = Activator.CreateInstance(t);
                    else if (!typeof(Object).IsAssignableFrom(t) && depth < MaxDepth) { v = Create(t); FillNulls(v, depth + 1); }
                    else continue;
                    f.SetValue(target, v);
                }
                else if (!t.IsValueType && !(v is Object) && !(v is string) && !(v is IEnumerable) && depth < MaxDepth)
                    FillNulls(v, depth + 1);
            }
        }
    }
}
