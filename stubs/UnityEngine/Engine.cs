// Stand-in for the Unity engine: the player loop (frames, messages, coroutines, cloning, destroying, scenes).
// Engine is not Unity's: it is what the start (host/) and the tests drive.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace UnityEngine
{
    public class YieldInstruction { }

    public class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator root;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done, stopped;
        internal float resumeAt;
        internal int resumeFrame;
        internal Coroutine waitFor;
    }

    public static class Engine
    {
        public const float step = 0.02f;
        public static bool quit;
        public static string sceneName;
        public static readonly List<string> errors = new List<string>();
        public static int frame;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> routines = new List<Coroutine>();
        internal static readonly List<Object> toDestroy = new List<Object>();
        internal static readonly List<(Animator animator, float at, string method)> animationEvents = new List<(Animator, float, string)>();
        internal static bool building;
        internal static string pendingScene;
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        public static IEnumerable<GameObject> SceneObjects()
        {
            foreach (GameObject go in objects.ToArray())
                if (go && go.inScene) yield return go;
        }

        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds / step);
            for (int i = 0; i < frames && !quit; i++) Frame();
        }

        public static void Frame()
        {
            frame++;
            Input.BeginFrame();
            InputField.BeginFrame();
            foreach (MonoBehaviour mb in Live())
                if (!mb.started)
                {
                    mb.started = true;
                    Call(mb, "Start");
                }
            // FixedUpdate and the physics step run exactly once per Frame with a fixed 0.02-second
            // step, unlike Unity, which runs them zero or more times per frame to keep up with
            // elapsed time.
            Broadcast("FixedUpdate");
            Physics2D.Step(step);
            Broadcast("Update");
            foreach (Coroutine c in routines.ToArray()) Resume(c);
            foreach (var e in animationEvents.ToArray())
                if (e.at <= Time.time)
                {
                    animationEvents.Remove(e);
                    if (e.animator) e.animator.gameObject.SendMessage(e.method);
                }
            Broadcast("LateUpdate");
            EndFrame();
        }

        static List<MonoBehaviour> Live()
        {
            List<MonoBehaviour> live = new List<MonoBehaviour>();
            foreach (MonoBehaviour mb in behaviours)
                if (mb && mb.enabled && mb.gameObject.inScene && mb.gameObject.activeInHierarchy) live.Add(mb);
            return live;
        }

        static void Broadcast(string message)
        {
            foreach (MonoBehaviour mb in Live())
                if (mb.started && mb && mb.enabled && mb.gameObject.activeInHierarchy) Call(mb, message);
        }

        static MethodInfo Find(Type type, string name, int args)
        {
            if (methods.TryGetValue((type, name), out MethodInfo m)) return m;
            for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (MethodInfo candidate in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (candidate.Name == name && candidate.GetParameters().Length == args) m = candidate;
            methods[(type, name)] = m;
            return m;
        }

        internal static void Call(MonoBehaviour mb, string name, params object[] args)
        {
            MethodInfo m = Find(mb.GetType(), name, args.Length);
            if (m == null) return;
            try
            {
                if (m.Invoke(mb, args) is IEnumerator routine) mb.StartCoroutine(routine);
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException, mb.GetType().Name + "." + name);
            }
        }

        internal static void Report(Exception e, string where)
        {
            string at = e.StackTrace == null ? "" : e.StackTrace.Split('\n')[0].Trim();
            string line = e.GetType().Name + ": " + e.Message + " (" + where + ") " + at;
            errors.Add(line);
            Console.WriteLine(line);
        }

        internal static void Wake(MonoBehaviour mb)
        {
            if (!mb.awoken)
            {
                mb.awoken = true;
                Call(mb, "Awake");
            }
            if (mb && mb.enabled) Call(mb, "OnEnable");
        }

        internal static void Wake(GameObject go)
        {
            if (!go || !go.activeInHierarchy) return;
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour mb) Wake(mb);
            foreach (Transform child in go.transform) Wake(child.gameObject);
        }

        public static void Build(Action builder)
        {
            int first = behaviours.Count;
            building = true;
            try { builder(); }
            finally { building = false; }
            foreach (MonoBehaviour mb in behaviours.GetRange(first, behaviours.Count - first))
                if (mb && !mb.awoken && mb.gameObject.inScene && mb.gameObject.activeInHierarchy) Wake(mb);
        }

        public static void Load(string name)
        {
            foreach (GameObject go in SceneObjects()) Kill(go);
            Sweep();
            animationEvents.Clear();
            sceneName = name;
            Build(SceneManager.scenes[name]);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            Coroutine c = new Coroutine { owner = owner, root = routine };
            c.stack.Push(routine);
            routines.Add(c);
            Advance(c);
            return c;
        }

        static void Resume(Coroutine c)
        {
            if (c.done) return;
            if (c.waitFor != null && !c.waitFor.done) return;
            if (Time.time < c.resumeAt || frame < c.resumeFrame) return;
            c.waitFor = null;
            Advance(c);
        }

        static void Advance(Coroutine c)
        {
            while (true)
            {
                if (c.stopped || !c.owner || !c.owner.gameObject.activeInHierarchy)
                {
                    c.done = true;
                    return;
                }
                IEnumerator e = c.stack.Peek();
                bool more;
                try { more = e.MoveNext(); }
                catch (Exception ex)
                {
                    Report(ex, c.owner.GetType().Name + " coroutine");
                    c.done = true;
                    return;
                }
                if (!more)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0)
                    {
                        c.done = true;
                        return;
                    }
                    continue;
                }
                object y = e.Current;
                if (y is IEnumerator nested) c.stack.Push(nested);
                else if (y is Coroutine other && other.done) continue;
                else
                {
                    if (y is WaitForSeconds w) c.resumeAt = Time.time + w.seconds;
                    else if (y is Coroutine wait) c.waitFor = wait;
                    else c.resumeFrame = frame + 1;
                    return;
                }
            }
        }

        static void EndFrame()
        {
            foreach (Object o in toDestroy.ToArray())
            {
                if (o is GameObject go) Kill(go);
                else if (o is Component c && !(c is Transform) && c)
                {
                    c.destroyed = true;
                    c.gameObject.components.Remove(c);
                }
            }
            toDestroy.Clear();
            Sweep();
            Input.EndFrame();
            if (pendingScene != null)
            {
                string name = pendingScene;
                pendingScene = null;
                Load(name);
            }
        }

        static void Kill(GameObject go)
        {
            if (!go) return;
            foreach (Transform child in go.transform) Kill(child.gameObject);
            foreach (Component c in go.components) c.destroyed = true;
            go.destroyed = true;
            if (go.transform.parentTransform != null) go.transform.parentTransform.children.Remove(go.transform);
        }

        static void Sweep()
        {
            objects.RemoveAll(o => o.destroyed);
            components.RemoveAll(o => o.destroyed);
            behaviours.RemoveAll(o => o.destroyed);
            routines.RemoveAll(c => c.done || c.owner.destroyed);
        }

        internal static T Clone<T>(T original) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CopyTree(source, map);
            copy.name = source.name + "(Clone)";
            copy.transform.localPosition = source.transform.position;
            copy.transform.localRotation = source.transform.rotation;
            foreach (KeyValuePair<object, object> pair in map)
                if (pair.Key is Component c && !(c is Transform)) CopyFields(c, pair.Value, map);
            copy.sceneRoot = true;
            if (!building) Wake(copy);
            return (T)map[original];
        }

        static GameObject CopyTree(GameObject source, Dictionary<object, object> map)
        {
            GameObject copy = new GameObject(source.name, false);
            copy.tag = source.tag;
            if (!source.activeSelf) copy.SetActive(false);
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component c in source.components)
                if (!(c is Transform)) map[c] = copy.AddRaw(c.GetType());
            foreach (Transform child in source.transform)
            {
                GameObject childCopy = CopyTree(child.gameObject, map);
                childCopy.transform.parentTransform = copy.transform;
                copy.transform.children.Add(childCopy.transform);
            }
            return copy;
        }

        static void CopyFields(object source, object target, Dictionary<object, object> map)
        {
            // Every instance field, private ones included, is copied unless marked NonSerialized,
            // and dictionaries are copied too. Unity's Instantiate, by contrast, copies only
            // serialized fields and leaves the others at their initial values.
            for (Type t = source.GetType(); t != typeof(Object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsDefined(typeof(NonSerializedAttribute), false)) f.SetValue(target, Remap(f.GetValue(source), map));
        }

        static object Remap(object value, Dictionary<object, object> map)
        {
            if (value == null || value is string) return value;
            if (value is Object o) return map.TryGetValue(o, out object mapped) ? mapped : o;
            if (value is Array array)
            {
                Array copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) copy.Add(Remap(item, map));
                return copy;
            }
            if (value is IDictionary) return Activator.CreateInstance(value.GetType(), value);
            return value;
        }
    }
}
