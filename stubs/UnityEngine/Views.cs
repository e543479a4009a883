// Stands in for the Unity engine: prefabs. Builds a view file (src/Resources/<name>.txt) into a GameObject tree, the
// plainest working form of a Unity prefab and its inspector wiring.
//
// Grammar:
//   file      := line*
//   line      := blank | '#' comment | indent object
//   indent    := two spaces per level; the first object line is the root, deeper lines are children of the line above
//   object    := ['!'] name [' | ' (ref | components)]      '!' : the object starts inactive; names may hold spaces and ()
//   ref       := '@' ViewName                                 a child built from another view file, renamed to this name
//   components:= component (';' component)*
//   component := TypeName                                     found by simple name among loaded assemblies (Component types)
//              | 'Text' ' ' text...                           the rest of the component is its text
//              | 'Button' ' ' MethodName                      onClick -> that public no-arg method on the nearest component
//                                                             having it (own object first, then parents), a persistent call
//              | TypeName (' ' field '=' value)*              int, float, bool, string, enum fields/properties;
//                                                             artArrayField=N makes N blank placeholders;
//                                                             objectField=Name binds it to the object of that name
// After the tree is built (every object has a RectTransform), each component's serialized fields (public or
// [SerializeField]) that are null are bound: GameObject/Transform/RectTransform/Component fields to the first object named
// like the field (own descendants breadth-first, then the whole view); arrays/Lists of those to the children of the object
// named like the field; Sprite/Texture/Texture2D/AudioClip fields to blank placeholders (arrays: empty unless N was given).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.UI;

namespace UnityEngine
{
    static class ViewBuilder
    {
        const BindingFlags Inst = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        internal static GameObject Build(string path)
        {
            var buttons = new List<(Button, string)>();
            var root = Parse(path, buttons, 0);
            foreach (var (b, method) in buttons)
            {
                var hit = Up(b.transform)
                    .SelectMany(t => t.m_GO.m_Comps).Select(c => (c, m: c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public, Type.EmptyTypes)))
                    .FirstOrDefault(x => x.m != null);
                if (hit.m == null) throw new FormatException($"view {path}: no component above '{b.name}' has a public method {method}()");
                b.onClick.AddPersistent(hit.c, hit.m);
            }
            Bind(root);
            return root;
        }

        static IEnumerable<Transform> Up(Transform t) { for (; t != null; t = t.m_Parent) yield return t; }

        static GameObject Parse(string path, List<(Button, string)> buttons, int nesting)
        {
            if (nesting > 16) throw new FormatException($"view {path}: views refer to each other in a loop");
            var file = Path.Combine(Resources.Root, path + ".txt");
            var levels = new List<GameObject>();
            GameObject root = null;
            int n = 0;
            foreach (var raw in File.ReadAllLines(file))
            {
                n++;
                var line = raw.TrimEnd();
                if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#")) continue;
                int depth = (line.Length - line.TrimStart(' ').Length) / 2;
                var text = line.Trim();
                bool inactive = text.StartsWith("!");
                if (inactive) text = text.Substring(1);
                int bar = text.IndexOf(" | ");
                string name = bar < 0 ? text : text.Substring(0, bar), spec = bar < 0 ? "" : text.Substring(bar + 3).Trim();
                GameObject go;
                if (spec.StartsWith("@")) { go = Parse(spec.Substring(1).Trim(), buttons, nesting + 1); go.m_Name = name; }
                else
                {
                    go = new GameObject(name, false, true);
                    foreach (var c in spec.Split(';').Select(s => s.Trim()).Where(s => s.Length > 0))
                        try { AddComponent(go, c, buttons); }
                        catch (Exception e) when (!(e is FormatException)) { throw new FormatException($"{file}:{n}: {e.Message}", e); }
                }
                if (inactive) go.m_ActiveSelf = false;
                if (depth == 0)
                {
                    if (root != null) throw new FormatException($"{file}:{n}: a view has one root");
                    root = go;
                }
                else
                {
                    if (depth > levels.Count) throw new FormatException($"{file}:{n}: indented too deep");
                    var p = levels[depth - 1].m_Transform;
                    go.m_Transform.m_Parent = p;
                    p.m_Children.Add(go.m_Transform);
                }
                levels.RemoveRange(depth, levels.Count - depth);
                levels.Add(go);
            }
            if (root == null) throw new FormatException($"{file}: empty view");
            return root;
        }

        static void AddComponent(GameObject go, string spec, List<(Button, string)> buttons)
        {
            int sp = spec.IndexOf(' ');
            string typeName = sp < 0 ? spec : spec.Substring(0, sp), rest = sp < 0 ? "" : spec.Substring(sp + 1).Trim();
            var c = go.AddComponent(FindType(typeName) ?? throw new FormatException($"unknown component type {typeName}"));
            if (c is Text t) { t.text = rest; return; }
            if (c is Button b && rest.Length > 0 && !rest.Contains('=')) { buttons.Add((b, rest)); return; }
            foreach (var word in rest.Split(' ', StringSplitOptions.RemoveEmptyEntries))
            {
                var kv = word.Split('=', 2);
                if (kv.Length != 2) throw new FormatException($"{typeName}: '{word}' is not field=value");
                SetMember(c, kv[0], kv[1]);
            }
        }

        static void SetMember(object target, string name, string value)
        {
            var f = target.GetType().GetField(name, Inst);
            var p = f == null ? target.GetType().GetProperty(name, Inst) : null;
            var type = f?.FieldType ?? p?.PropertyType ?? throw new FormatException($"{target.GetType().Name} has no member {name}");
            object v;
            var et = ElementType(type);
            if (f != null && Bindable(type)) { s_Refs.Add((target, f, value)); return; }
            if (et != null && Resources.IsArt(et))
                v = Collection(type, Enumerable.Range(0, int.Parse(value)).Select(i => Resources.Placeholder(Resources.ArtKind(et), name + i)));
            else if (type.IsEnum) v = Enum.Parse(type, value, true);
            else if (type == typeof(string)) v = value;
            else v = Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
            if (f != null) f.SetValue(target, v); else p.SetValue(target, v);
        }

        static Type ElementType(Type t) => t.IsArray ? t.GetElementType() : t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;

        static object Collection(Type type, IEnumerable<object> items)
        {
            var list = items.ToList();
            if (type.IsArray) { var a = Array.CreateInstance(type.GetElementType(), list.Count); for (int i = 0; i < list.Count; i++) a.SetValue(list[i], i); return a; }
            var l = (IList)Activator.CreateInstance(type);
            foreach (var x in list) l.Add(x);
            return l;
        }

        static readonly Dictionary<string, Type> s_Types = new Dictionary<string, Type>();
        static Type FindType(string name)
        {
            if (s_Types.TryGetValue(name, out var t) && t != null) return t;
            var asms = AppDomain.CurrentDomain.GetAssemblies().OrderBy(a => a == typeof(Object).Assembly ? 0 : 1);
            foreach (var a in asms)
            {
                Type[] types;
                try { types = a.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(x => x != null).ToArray(); }
                t = types.FirstOrDefault(x => x.Name == name && typeof(Component).IsAssignableFrom(x) && !x.IsAbstract && !x.IsGenericTypeDefinition);
                if (t != null) break;
            }
            return s_Types[name] = t;
        }

        static bool Bindable(Type t) => t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t);
        static object Resolve(GameObject g, Type t) => t == typeof(GameObject) ? g : t == typeof(Transform) ? g.m_Transform : (object)g.GetComponent(t);

        static List<GameObject> Breadth(GameObject from, bool self)
        {
            var r = new List<GameObject>();
            var q = new Queue<GameObject>(self ? new[] { from } : from.m_Transform.m_Children.Select(c => c.m_GO));
            while (q.Count > 0) { var g = q.Dequeue(); r.Add(g); foreach (var c in g.m_Transform.m_Children) q.Enqueue(c.m_GO); }
            return r;
        }

        static readonly List<(object c, FieldInfo f, string name)> s_Refs = new List<(object, FieldInfo, string)>();

        static void Bind(GameObject root)
        {
            var all = Breadth(root, true);
            foreach (var r in s_Refs) r.f.SetValue(r.c, all.Where(g => g.m_Name == r.name).Select(g => Resolve(g, r.f.FieldType)).FirstOrDefault());
            s_Refs.Clear();
            foreach (var c in all.SelectMany(g => g.m_Comps).ToList())
                for (var t = c.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType)
                    foreach (var f in t.GetFields(Inst | BindingFlags.DeclaredOnly))
                    {
                        if (f.IsNotSerialized || f.IsInitOnly || !(f.IsPublic || f.IsDefined(typeof(SerializeField)))) continue;
                        var ft = f.FieldType; var cur = f.GetValue(c); var et = ElementType(ft);
                        var named = Breadth(c.m_GO, false).Concat(all).Where(g => g.m_Name == f.Name);
                        if (Resources.IsArt(ft)) { if (cur == null) f.SetValue(c, Resources.Placeholder(Resources.ArtKind(ft), f.Name)); }
                        else if (Bindable(ft)) { if (!(cur is Object o && o)) f.SetValue(c, named.Select(g => Resolve(g, ft)).FirstOrDefault(x => x is Object o2 && o2)); }
                        else if (et != null && (Resources.IsArt(et) || Bindable(et)) && (cur == null || ((ICollection)cur).Count == 0))
                        {
                            var holder = Resources.IsArt(et) ? null : named.FirstOrDefault();
                            var items = holder == null ? Enumerable.Empty<object>() : holder.m_Transform.m_Children.Select(ch => Resolve(ch.m_GO, et)).Where(x => x is Object o3 && o3);
                            f.SetValue(c, Collection(ft, items));
                        }
                    }
        }
    }
}
