// Stand-in for the Unity engine: the serialized fields of scripts, as the engine fills, copies
// and reads them from content.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    internal static class Serialization
    {
        /// <summary>
        /// Nested serializable values stop at depth 7 here; Unity's serializer stops at 10.
        /// </summary>
        const int MAX_DEPTH = 7;
        static readonly Dictionary<Type, List<FieldInfo>> s_fields = new Dictionary<Type, List<FieldInfo>>();

        /// <summary>Public fields and [SerializeField] ones, not static, readonly or [NonSerialized].</summary>
        internal static List<FieldInfo> Fields(Type t)
        {
            if (!s_fields.TryGetValue(t, out List<FieldInfo> l))
            {
                l = new List<FieldInfo>();
                for (Type cur = t; cur != null && cur != typeof(Object) && cur != typeof(object); cur = cur.BaseType)
                {
                    foreach (FieldInfo f in cur.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        bool serialized = f.IsPublic || f.IsDefined(typeof(SerializeField), true);
                        // Compiler-generated fields are skipped, so an auto-property's backing
                        // field marked [field: SerializeField] is not serialized here, though
                        // Unity serializes it.
                        if (serialized && field_type_serialized(f.FieldType) && !f.IsInitOnly && !f.IsNotSerialized && !f.IsDefined(typeof(System.Runtime.CompilerServices.CompilerGeneratedAttribute), false))
                        {
                            l.Add(f);
                        }
                    }
                }
                s_fields[t] = l;
            }
            return l;
        }

        static bool field_type_serialized(Type t)
        {
            if (t.IsArray)
            {
                t = t.GetElementType();
            }
            else if (is_list(t))
            {
                t = t.GetGenericArguments()[0];
            }
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
                || (t.IsValueType && t.Assembly == typeof(Object).Assembly) || is_serializable_value(t);
        }

        static bool is_serializable_value(Type t)
        {
            return !t.IsAbstract && !t.IsInterface && !typeof(Object).IsAssignableFrom(t) && t.IsDefined(typeof(SerializableAttribute), false)
                && !t.IsGenericTypeDefinition && (t.IsValueType || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null);
        }

        static bool is_list(Type t) { return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>); }

        /// <summary>
        /// What the engine leaves in a new script's serialized fields: strings empty, arrays and
        /// lists empty, serializable classes made. With blank_refs, references to engine objects
        /// become blank objects of their declared type (a view made up for a screen), made under
        /// blank_parent when one is given.
        /// </summary>
        internal static void FillDefaults(object o, bool blank_refs, int depth = 0, Transform blank_parent = null)
        {
            foreach (FieldInfo f in Fields(o.GetType()))
            {
                object v = f.GetValue(o);
                Type ft = f.FieldType;
                if (v == null)
                {
                    v = default_value(ft, blank_refs, depth, blank_parent);
                    if (v != null)
                    {
                        f.SetValue(o, v);
                    }
                }
                else if (depth < MAX_DEPTH && !ft.IsPrimitive && !ft.IsEnum && is_serializable_value(ft))
                {
                    FillDefaults(v, blank_refs, depth + 1, blank_parent);
                    if (ft.IsValueType)
                    {
                        f.SetValue(o, v);
                    }
                }
            }
        }

        static object default_value(Type ft, bool blank_refs, int depth, Transform blank_parent)
        {
            if (ft == typeof(string))
            {
                return "";
            }
            if (ft.IsArray)
            {
                return Array.CreateInstance(ft.GetElementType(), 0);
            }
            if (is_list(ft))
            {
                return Activator.CreateInstance(ft);
            }
            if (typeof(Object).IsAssignableFrom(ft))
            {
                return blank_refs ? Content.Blank(ft, depth, blank_parent) : null;
            }
            if (depth < MAX_DEPTH && is_serializable_value(ft))
            {
                object v = Activator.CreateInstance(ft, true);
                FillDefaults(v, blank_refs, depth + 1, blank_parent);
                return v;
            }
            return null;
        }

        /// <summary>Copies the serialized state by value; references found in map go to their copies.</summary>
        internal static void CopySerialized(object src, object dst, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in Fields(src.GetType()))
            {
                f.SetValue(dst, copy_value(f.GetValue(src), map, 0));
            }
        }

        static object copy_value(object v, Dictionary<Object, Object> map, int depth)
        {
            if (v == null || v is string || v.GetType().IsPrimitive || v.GetType().IsEnum)
            {
                return v;
            }
            if (v is Object uo)
            {
                return map.TryGetValue(uo, out Object mapped) ? mapped : uo;
            }
            Type t = v.GetType();
            if (t.IsArray)
            {
                Array a = (Array)v;
                Array c = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; ++i)
                {
                    c.SetValue(copy_value(a.GetValue(i), map, depth), i);
                }
                return c;
            }
            if (is_list(t))
            {
                IList l = (IList)Activator.CreateInstance(t);
                foreach (object e in (IList)v)
                {
                    l.Add(copy_value(e, map, depth));
                }
                return l;
            }
            if (depth < MAX_DEPTH && is_serializable_value(t))
            {
                // The copy keeps the value's runtime class; Unity serializes a field by its
                // declared class, so a derived instance comes back as the base class.
                object c = Activator.CreateInstance(t, true);
                CopySerialized(v, c, map);
                return c;
            }
            return t.IsValueType ? v : null;
        }

        /// <summary>Sets the fields named in a content object; references are resource paths.</summary>
        internal static void Read(object target, JsonElement obj)
        {
            List<FieldInfo> fields = Fields(target.GetType());
            foreach (JsonProperty p in obj.EnumerateObject())
            {
                if (p.Name.StartsWith("$"))
                {
                    continue;
                }
                FieldInfo f = fields.Find(x => x.Name == p.Name);
                if (f == null)
                {
                    // An unknown name is logged as an error here; Unity drops data for fields it
                    // no longer has without a message.
                    Debug.LogError("[content] " + target.GetType().Name + " has no serialized field " + p.Name);
                    continue;
                }
                f.SetValue(target, read_value(p.Value, f.FieldType));
            }
        }

        static object read_value(JsonElement e, Type t)
        {
            if (e.ValueKind == JsonValueKind.Null)
            {
                return t.IsValueType ? Activator.CreateInstance(t) : null;
            }
            if (t == typeof(string))
            {
                return e.GetString();
            }
            if (t.IsEnum)
            {
                // Enums may be given by name here; Unity stores an enum field as its number.
                return e.ValueKind == JsonValueKind.String ? Enum.Parse(t, e.GetString()) : Enum.ToObject(t, e.GetInt64());
            }
            if (t == typeof(bool))
            {
                return e.GetBoolean();
            }
            if (t.IsPrimitive)
            {
                return Convert.ChangeType(e.GetDouble(), t);
            }
            if (typeof(Object).IsAssignableFrom(t))
            {
                // References are read as resource paths; Unity stores them as file and asset ids.
                return Content.LoadAsset(e.GetString(), t);
            }
            if (t.IsArray)
            {
                Type et = t.GetElementType();
                Array a = Array.CreateInstance(et, e.GetArrayLength());
                int i = 0;
                foreach (JsonElement x in e.EnumerateArray())
                {
                    a.SetValue(read_value(x, et), i++);
                }
                return a;
            }
            if (is_list(t))
            {
                IList l = (IList)Activator.CreateInstance(t);
                foreach (JsonElement x in e.EnumerateArray())
                {
                    l.Add(read_value(x, t.GetGenericArguments()[0]));
                }
                return l;
            }
            object v = Activator.CreateInstance(t, true);
            if (!t.IsValueType || t.IsDefined(typeof(SerializableAttribute), false))
            {
                FillDefaults(v, false);
                Read(v, e);
                return v;
            }
            // Engine structs (vectors, colours) read their public fields by name.
            foreach (JsonProperty p in e.EnumerateObject())
            {
                FieldInfo f = t.GetField(p.Name);
                f.SetValue(v, read_value(p.Value, f.FieldType));
            }
            return v;
        }
    }
}
