// Stands in for Unity's engine: the deserializer of prefab assets, here reading the <path>.prefab.json data files
// (a tree of GameObjects with components and their field values; see HELPERS.md for the format).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Newtonsoft.Json.Linq;

namespace UnityEngine.StandIn
{
    internal static class PrefabLoader
    {
        const BindingFlags cMembers = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<string, Type> sTypes = new Dictionary<string, Type>();

        sealed class Pending { public object Target; public JObject Fields; }

        sealed class Context
        {
            public string File;
            public GameObject Root;
            public List<Pending> Fields = new List<Pending>();
            public List<Component> Components = new List<Component>();
        }

        internal static GameObject Load(string file, string defaultName)
        {
            Context ctx = new Context { File = file };
            ctx.Root = Build(JObject.Parse(System.IO.File.ReadAllText(file)), defaultName, ctx);
            foreach (Pending p in ctx.Fields) SetFields(p.Target, p.Fields, ctx);
            foreach (Component c in ctx.Components) Cloner.FillNulls(c);
            return ctx.Root;
        }

        static void Error(Context ctx, string message) { Debug.LogError(Path.GetFileName(ctx.File) + ": " + message); }

        static GameObject Build(JObject j, string defaultName, Context ctx)
        {
            GameObject go = new GameObject((string)j["name"] ?? defaultName, true);
            if (j["active"] != null) go.mActiveSelf = (bool)j["active"];
            JToken layer = j["layer"];
            if (layer != null) go.layer = layer.Type == JTokenType.String ? LayerMask.NameToLayer((string)layer) : (int)layer;
            if (go.layer < 0) { Error(ctx, "unknown layer " + layer); go.layer = 0; }
            if (j["tag"] != null) go.tag = (string)j["tag"];
            Transform t = go.transform;
            if (j["position"] != null) t.localPosition = (Vector3)Convert(j["position"], typeof(Vector3), null, ctx);
            if (j["rotation"] != null) t.localRotation = (Quaternion)Convert(j["rotation"], typeof(Quaternion), null, ctx);
            if (j["scale"] != null) t.localScale = (Vector3)Convert(j["scale"], typeof(Vector3), null, ctx);

            List<Component> claimed = new List<Component>();
            foreach (JObject c in (JArray)j["components"] ?? new JArray())
            {
                string typeName = (string)c["type"];
                Type type = FindType(typeName);
                if (type == null) { Error(ctx, "no component type " + typeName); continue; }
                Component comp = null;
                foreach (Component have in go.mComponents)   // one added by RequireComponent, or the Transform
                    if (have.GetType() == type && !claimed.Contains(have)) { comp = have; break; }
                if (comp == null) comp = go.AddComponent(type);
                claimed.Add(comp);
                ctx.Components.Add(comp);
                if (c["enabled"] != null)
                {
                    PropertyInfo en = type.GetProperty("enabled");
                    if (en != null) en.SetValue(comp, (bool)c["enabled"], null);
                    else if (type.GetField("enabled") != null) type.GetField("enabled").SetValue(comp, (bool)c["enabled"]);
                }
                if (c["fields"] is JObject) ctx.Fields.Add(new Pending { Target = comp, Fields = (JObject)c["fields"] });
            }
            foreach (JObject child in (JArray)j["children"] ?? new JArray())
            {
                Transform ct = Build(child, "GameObject", ctx).transform;
                ct.mParent = go.transform;
                go.transform.mChildren.Add(ct);
            }
            return go;
        }

        /// <summary>
        /// Resolves a component type by full name, or else by the first short-name match across the
        /// loaded assemblies, and caches the answer, null included; Unity links a prefab's scripts
        /// by asset GUID, not by name.
        /// </summary>
        static Type FindType(string name)
        {
            Type found;
            if (sTypes.TryGetValue(name, out found)) return found;
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try { types = a.GetTypes(); }
                catch (ReflectionTypeLoadException e) { types = e.Types; }
                foreach (Type t in types)
                {
                    if (t == null || !typeof(Component).IsAssignableFrom(t)) continue;
                    if (t.FullName == name) { found = t; break; }
                    if (t.Name == name && found == null) found = t;
                }
                if (found != null && found.FullName == name) break;
            }
            return sTypes[name] = found;
        }

        /// <summary>
        /// Sets any instance field or writable property named by the JSON key, public or not,
        /// searching up the base types; Unity's serializer fills only serialized fields and never
        /// calls property setters.
        /// </summary>
        static void SetFields(object target, JObject fields, Context ctx)
        {
            Type type = target.GetType();
            foreach (KeyValuePair<string, JToken> kv in fields)
            {
                FieldInfo f = null;
                PropertyInfo p = null;
                for (Type t = type; t != null && f == null && p == null; t = t.BaseType)
                {
                    f = t.GetField(kv.Key, cMembers);
                    if (f == null) p = t.GetProperty(kv.Key, cMembers);
                    if (p != null && !p.CanWrite) p = null;
                }
                if (f == null && p == null) { Error(ctx, type.Name + " has no field " + kv.Key); continue; }
                try
                {
                    if (f != null) f.SetValue(target, Convert(kv.Value, f.FieldType, f.GetValue(target), ctx));
                    else p.SetValue(target, Convert(kv.Value, p.PropertyType, p.CanRead ? p.GetValue(target, null) : null, ctx), null);
                }
                catch (Exception e) { Error(ctx, type.Name + "." + kv.Key + ": " + e.Message); }
            }
        }

        static float F(JArray a, int i, float d) { return i < a.Count ? (float)a[i] : d; }

        static object Convert(JToken token, Type type, object existing, Context ctx)
        {
            if (token == null || token.Type == JTokenType.Null) return type.IsValueType ? Activator.CreateInstance(type) : null;
            JObject o = token as JObject;
            if (o != null && o["ref"] != null) return Ref((string)o["ref"], type, ctx);
            // Here an asset reference is a path handed to Resources.Load, whereas Unity stores
            // such references by GUID and file ID.
            if (o != null && o["asset"] != null) return Resources.Load((string)o["asset"], type);
            JArray a = token as JArray;
            if (a != null)
            {
                if (type == typeof(Vector2)) return new Vector2(F(a, 0, 0), F(a, 1, 0));
                if (type == typeof(Vector3)) return new Vector3(F(a, 0, 0), F(a, 1, 0), F(a, 2, 0));
                if (type == typeof(Vector4)) return new Vector4(F(a, 0, 0), F(a, 1, 0), F(a, 2, 0), F(a, 3, 0));
                if (type == typeof(Quaternion))
                    return a.Count == 4 ? new Quaternion(F(a, 0, 0), F(a, 1, 0), F(a, 2, 0), F(a, 3, 1)) : Quaternion.Euler(F(a, 0, 0), F(a, 1, 0), F(a, 2, 0));
                if (type == typeof(Color)) return new Color(F(a, 0, 0), F(a, 1, 0), F(a, 2, 0), F(a, 3, 1));
                if (type == typeof(Color32)) return new Color32((byte)F(a, 0, 0), (byte)F(a, 1, 0), (byte)F(a, 2, 0), (byte)F(a, 3, 255));
                if (type == typeof(Rect)) return new Rect(F(a, 0, 0), F(a, 1, 0), F(a, 2, 0), F(a, 3, 0));
                if (type.IsArray)
                {
                    Type et = type.GetElementType();
                    Array r = Array.CreateInstance(et, a.Count);
                    for (int i = 0; i < a.Count; i++) r.SetValue(Convert(a[i], et, null, ctx), i);
                    return r;
                }
                if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
                {
                    IList r = (IList)Activator.CreateInstance(type);
                    foreach (JToken e in a) r.Add(Convert(e, type.GetGenericArguments()[0], null, ctx));
                    return r;
                }
            }
            if (type.IsEnum)
                return token.Type == JTokenType.String ? Enum.Parse(type, (string)token) : Enum.ToObject(type, (long)token);
            JValue v = token as JValue;
            if (v != null)
            {
                if (type.IsPrimitive || type == typeof(string) || type == typeof(decimal) || type == typeof(object)) return v.ToObject(type);
                MethodInfo op = Implicit(type, v.Type);
                if (op != null) return op.Invoke(null, new[] { v.ToObject(op.GetParameters()[0].ParameterType) });
                throw new FormatException("cannot read " + v + " as " + type.Name);
            }
            if (o != null && !typeof(Object).IsAssignableFrom(type))
            {
                object target = existing ?? Cloner.New(type);
                SetFields(target, o, ctx);
                return target;
            }
            return token.ToObject(type);
        }

        // Obscured* values and the like: an implicit conversion from the plain JSON value.
        static MethodInfo Implicit(Type type, JTokenType jt)
        {
            Type[] order =
                jt == JTokenType.Integer ? new[] { typeof(int), typeof(long), typeof(float), typeof(double), typeof(short), typeof(byte), typeof(uint), typeof(ulong), typeof(decimal) } :
                jt == JTokenType.Float ? new[] { typeof(float), typeof(double), typeof(decimal) } :
                jt == JTokenType.Boolean ? new[] { typeof(bool) } :
                new[] { typeof(string) };
            foreach (Type pt in order)
                foreach (MethodInfo m in type.GetMethods(BindingFlags.Static | BindingFlags.Public))
                    if (m.Name == "op_Implicit" && m.ReturnType == type && m.GetParameters()[0].ParameterType == pt) return m;
            return null;
        }

        // {"ref": "Child/Sub"}: the object at that path from the asset root, as the field's type wants it.
        static object Ref(string path, Type type, Context ctx)
        {
            // Here object references are hierarchy paths below the loaded root, while Unity
            // serializes them as file IDs, so objects that share a path cannot be told apart here.
            Transform t = path.Length == 0 ? ctx.Root.transform : ctx.Root.transform.Find(path);
            if (t == null) { Error(ctx, "no object at " + path); return null; }
            if (type.IsAssignableFrom(typeof(GameObject))) return t.gameObject;
            if (type.IsInstanceOfType(t)) return t;
            Component c = t.gameObject.GetComponent(type);
            if (c == null) Error(ctx, "no " + type.Name + " on " + path);
            return c;
        }
    }
}
