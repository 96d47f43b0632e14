// Stand-in for the Unity engine's player loop: MonoBehaviour's life cycle (Awake, OnEnable, Start, Update),
// coroutines, Invoke, SendMessage by reflection, Time, and the frame loop that a host runs (FrameLoop).
// Time is the game's own clock: each frame advances it by FrameLoop.FrameTime, and Run keeps it from running
// ahead of real time; a frame first waits for the WWW requests in flight, as if the network answered within a frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Runs scripts' messages by reflection: Call looks a method up by name through
    /// FrameLoop.FindMethod, which caches its result, and starts a coroutine from any IEnumerator
    /// the method returns. FrameLoop.Step advances Time, then for the enabled behaviours it lists
    /// once per frame it calls Start, then Update, steps ready coroutines, fires due invocations
    /// and calls LateUpdate, running queued end-of-frame actions before and after. Placeholders
    /// fills null public reference fields from a prefab's parts and points a clone's references at
    /// the clone's own objects.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        internal List<Coroutine> coroutines = new List<Coroutine>();

        internal override Component CloneFor(GameObject go)
        {
            MonoBehaviour copy = (MonoBehaviour)base.CloneFor(go);
            copy.enabled = enabled;
            return copy;
        }

        internal void EnsureAwake()
        {
            if (awoken) return;
            awoken = true;
            Call("Awake");
        }

        /// <summary>Calls the named method (any access) with no argument or the one given; false when there is none.</summary>
        internal bool Call(string method, object arg = null)
        {
            MethodInfo m = FrameLoop.FindMethod(GetType(), method, arg);
            if (m == null) return false;
            object[] args = m.GetParameters().Length == 0 ? null : new object[] { arg };
            try
            {
                object result = m.Invoke(this, args);
                if (result is IEnumerator) StartCoroutine((IEnumerator)result);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
            return true;
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine c = new Coroutine(this, routine);
            coroutines.Add(c);
            c.Step();
            return c;
        }
        public Coroutine StartCoroutine(string method) { return StartCoroutine(method, null); }
        public Coroutine StartCoroutine(string method, object value)
        {
            MethodInfo m = FrameLoop.FindMethod(GetType(), method, value);
            object[] args = m.GetParameters().Length == 0 ? null : new object[] { value };
            return StartCoroutine((IEnumerator)m.Invoke(this, args));
        }
        public void StopCoroutine(string method)
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.MethodName == method) c.Stop();
            }
        }
        public void StopCoroutine(IEnumerator routine) { coroutines.Where(c => c.Routine == routine).ToList().ForEach(c => c.Stop()); }
        public void StopAllCoroutines() { coroutines.ToList().ForEach(c => c.Stop()); }

        public void Invoke(string method, float time) { FrameLoop.AddInvoke(this, method, time, -1f); }
        public void InvokeRepeating(string method, float time, float repeatRate) { FrameLoop.AddInvoke(this, method, time, repeatRate); }
        public void CancelInvoke() { FrameLoop.CancelInvoke(this, null); }
        public void CancelInvoke(string method) { FrameLoop.CancelInvoke(this, method); }
        public bool IsInvoking(string method) { return FrameLoop.IsInvoking(this, method); }
        public bool IsInvoking() { return FrameLoop.IsInvoking(this, null); }
    }

    public class YieldInstruction { }

    public class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForEndOfFrame : YieldInstruction { }

    public class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour Owner;
        internal readonly IEnumerator Routine;
        internal readonly string MethodName;
        private readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        private object waitingFor;
        private float resumeAt;
        internal bool Done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Owner = owner;
            Routine = routine;
            stack.Push(routine);
            string type = routine.GetType().Name;
            MethodName = type.StartsWith("<") ? type.Substring(1, type.IndexOf('>') - 1) : type;
        }

        internal void Stop()
        {
            Done = true;
            Owner.coroutines.Remove(this);
        }

        internal bool Ready()
        {
            if (waitingFor is WaitForSeconds) return Time.time >= resumeAt;
            if (waitingFor is WWW) return ((WWW)waitingFor).isDone;
            if (waitingFor is Coroutine) return ((Coroutine)waitingFor).Done;
            // Null and any other value not tested above, WaitForEndOfFrame included, count as
            // ready at once. So a coroutine started in Start or Update that yields null resumes in
            // that same frame's coroutine pass, where Unity waits for the next frame.
            // WaitForEndOfFrame resumes in a coroutine pass, not after rendering as in Unity.
            return true;
        }

        /// <summary>Runs the routine to its next yield.</summary>
        internal void Step()
        {
            waitingFor = null;
            while (!Done)
            {
                if (stack.Count == 0) { Stop(); return; }
                IEnumerator top = stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); Stop(); return; }
                if (!more) { stack.Pop(); continue; }
                object current = top.Current;
                if (current is IEnumerator) { stack.Push((IEnumerator)current); continue; }
                waitingFor = current;
                if (current is WaitForSeconds) resumeAt = Time.time + ((WaitForSeconds)current).seconds;
                return;
            }
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float timeScale = 1f;
    }

    /// <summary>The player loop that a host runs: one Step() a frame.</summary>
    public static class FrameLoop
    {
        public static float FrameTime = 1f / 30f;
        private class Invocation { public MonoBehaviour Target; public string Method; public float At; public float Repeat; public Action Action; }
        private static readonly List<Invocation> invocations = new List<Invocation>();
        private static readonly List<Action> endOfFrame = new List<Action>();
        private static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();
        private static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

        /// <summary>Runs frames until the given game time has passed, no faster than real time, as a player sees them
        /// (the game times some plays by the clock).</summary>
        public static void Run(float seconds)
        {
            float start = Time.time, end = Time.time + seconds;
            System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
            do
            {
                Step();
                int ahead = (int)((Time.time - start) * 1000 - clock.ElapsedMilliseconds);
                if (ahead > 0) System.Threading.Thread.Sleep(ahead);
            } while (Time.time < end);
        }

        public static void Step()
        {
            EndOfFrame();
            WWW.WaitForPending();
            // deltaTime is the fixed FrameTime scaled by timeScale, not the measured length of the
            // frame as in Unity, so game time here does not depend on how long a frame really
            // takes.
            Time.deltaTime = FrameTime * Time.timeScale;
            Time.time += Time.deltaTime;
            List<MonoBehaviour> live = GameObject.AllActive().SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(b => b.enabled).ToList();
            foreach (MonoBehaviour mb in live)
            {
                if (!mb.started && !mb.destroyed) { mb.started = true; mb.Call("Start"); }
            }
            foreach (MonoBehaviour mb in live)
            {
                if (!mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy) mb.Call("Update");
            }
            // Coroutines are stepped only for behaviours in this frame's list, which leaves out
            // disabled ones, so disabling a component pauses its coroutines; in Unity they keep
            // running while the component is disabled.
            foreach (MonoBehaviour mb in live)
            {
                foreach (Coroutine c in mb.coroutines.ToArray())
                {
                    if (!c.Done && c.Ready()) c.Step();
                }
            }
            foreach (Invocation inv in invocations.Where(i => i.At <= Time.time).ToList())
            {
                if (inv.Repeat >= 0) inv.At += Math.Max(inv.Repeat, FrameTime);
                else invocations.Remove(inv);
                if (inv.Action != null) inv.Action();
                else if (!inv.Target.destroyed) inv.Target.Call(inv.Method);
            }
            foreach (MonoBehaviour mb in live)
            {
                if (!mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy) mb.Call("LateUpdate");
            }
            EndOfFrame();
        }

        /// <summary>Carries out what waits for the end of the frame (Destroy): a host's command between frames ends with it too.</summary>
        private static void EndOfFrame()
        {
            while (endOfFrame.Count > 0)
            {
                Action action = endOfFrame[0];
                endOfFrame.RemoveAt(0);
                action();
            }
        }

        /// <summary>Runs an action after the given time; at once (end of frame) for 0.</summary>
        internal static void Later(float seconds, Action action)
        {
            if (seconds <= 0) { endOfFrame.Add(action); return; }
            invocations.Add(new Invocation { At = Time.time + seconds, Repeat = -1f, Action = action });
        }
        internal static void AddInvoke(MonoBehaviour target, string method, float time, float repeat)
        {
            invocations.Add(new Invocation { Target = target, Method = method, At = Time.time + time, Repeat = repeat });
        }
        internal static void CancelInvoke(MonoBehaviour target, string method)
        {
            invocations.RemoveAll(i => i.Target == (object)target && (method == null || i.Method == method));
        }
        internal static bool IsInvoking(MonoBehaviour target, string method)
        {
            return invocations.Any(i => i.Target == (object)target && (method == null || i.Method == method));
        }

        /// <summary>A loaded type by its simple name (Unity's way of naming scripts).</summary>
        public static Type FindType(string name)
        {
            Type t;
            if (types.TryGetValue(name, out t)) return t;
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (a.IsDynamic) continue;
                Type[] all;
                try { all = a.GetTypes(); } catch (ReflectionTypeLoadException e) { all = e.Types.Where(x => x != null).ToArray(); }
                t = all.FirstOrDefault(x => x.Name == name && typeof(Component).IsAssignableFrom(x));
                if (t != null) break;
            }
            types[name] = t;
            return t;
        }

        internal static MethodInfo FindMethod(Type type, string name, object arg)
        {
            string key = type.FullName + "." + name + (arg == null ? "" : "/" + arg.GetType().FullName);
            MethodInfo m;
            if (methods.TryGetValue(key, out m)) return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
            {
                foreach (MethodInfo c in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (c.Name != name) continue;
                    ParameterInfo[] ps = c.GetParameters();
                    if (ps.Length == 0 && (m == null)) m = c;
                    if (ps.Length == 1 && (arg == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(arg))) { m = c; break; }
                }
            }
            methods[key] = m;
            return m;
        }
    }

    /// <summary>What a prefab with no asset here would have held, made when asked (see DESIGN.md).</summary>
    internal static class Placeholders
    {
        /// <summary>Gives each null public field of a Unity object type the object of the field's name (or of the part that
        /// Prefabs.xml names for it) that the prefab holds
        /// (under the script's own object first), or one made inside the prefab's Anchor, where an NGUI prefab holds its
        /// widgets and panels side by side; the object gets the field's component.</summary>
        internal static void FillFields(Component c)
        {
            string assembly = c.GetType().Assembly.GetName().Name;
            if (assembly == "UnityEngine" || assembly == "NGUI") return;
            Transform root = c.transform;
            while (!root.gameObject.prefabRoot && root.parent != null) root = root.parent;
            HashSet<string> unset = root.gameObject.unsetFields;
            foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                if (f.GetValue(c) != null || f.IsInitOnly || (unset != null && unset.Contains(f.Name))) continue;
                Type t = f.FieldType;
                string name;
                if (root.gameObject.fieldParts == null || !root.gameObject.fieldParts.TryGetValue(f.Name, out name)) name = f.Name;
                if (t == typeof(GameObject)) f.SetValue(c, Child(c, name).gameObject);
                else if (t == typeof(Transform)) f.SetValue(c, Child(c, name));
                else if (typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && !t.IsInstanceOfType(c))
                {
                    Transform child = Child(c, name);
                    f.SetValue(c, child.gameObject.GetComponent(t));
                }
            }
        }
        private static Transform Child(Component c, string name)
        {
            Transform root = c.transform;
            while (!root.gameObject.prefabRoot && root.parent != null) root = root.parent;
            if (!root.gameObject.prefabRoot) return c.transform.Find(name);
            GameObject part = c.gameObject.Tree(true).Concat(root.gameObject.Tree(true)).FirstOrDefault(g => g.name == name && g != root.gameObject && g != c.gameObject);
            return part != null ? part.transform : root.Find("Anchor").Find(name);
        }

        /// <summary>Points a cloned component's references into the original tree at the clone's objects.</summary>
        internal static void Remap(Component c, Dictionary<Object, Object> map)
        {
            for (Type t = c.GetType(); t.Assembly != typeof(Object).Assembly; t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.FieldType.IsValueType || f.FieldType == typeof(string)) continue;
                    object v = f.GetValue(c);
                    Object o = v as Object;
                    Object mapped;
                    if (o is Object && map.TryGetValue(o, out mapped)) f.SetValue(c, mapped);
                    else if (v is Array && typeof(Object).IsAssignableFrom(f.FieldType.GetElementType()))
                    {
                        Array a = (Array)((Array)v).Clone();
                        for (int i = 0; i < a.Length; i++)
                        {
                            Object e = a.GetValue(i) as Object;
                            if (e is Object && map.TryGetValue(e, out mapped)) a.SetValue(mapped, i);
                        }
                        f.SetValue(c, a);
                    }
                    else if (v is IList && f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>))
                    {
                        f.SetValue(c, Activator.CreateInstance(f.FieldType, v));
                    }
                }
            }
        }
    }
}
