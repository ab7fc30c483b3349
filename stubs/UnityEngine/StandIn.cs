// Stand-in for Unity's player loop (Unity can't run here). The host calls RunFrame or Run to play
// the game and Reset between runs. Each frame: pending Starts, physics and contact messages,
// Update, due invokes and coroutines, LateUpdate, deferred destroys. An exception thrown by a
// script is logged as an error and the frame goes on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    /// <summary>
    /// Runs the scene's behaviours frame by frame with one physics pass of Time.deltaTime per
    /// frame. Unity instead steps physics at its own fixed rate, so one of its frames may hold
    /// several steps or none. This loop has no FixedUpdate step, though Unity calls FixedUpdate on
    /// every active behaviour.
    /// </summary>
    public static class StandIn
    {
        internal sealed class PendingInvoke
        {
            internal MonoBehaviour target;
            internal string name;
            internal double due;
            internal float rate;
            internal bool cancelled;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<PendingInvoke> invokes = new List<PendingInvoke>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        static Dictionary<(int, int), (CircleCollider2D, CircleCollider2D)> contacts = new Dictionary<(int, int), (CircleCollider2D, CircleCollider2D)>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        /// <summary>Errors logged by the scripts or the engine, for the host and tests.</summary>
        public static readonly List<string> Errors = new List<string>();

        /// <summary>What the service stand-ins were asked, one line each.</summary>
        public static readonly List<string> Records = new List<string>();

        internal static double time { get { return Time.frameCount * (double)Time.deltaTime; } }

        internal static void Record(string line)
        {
            Records.Add(line);
            Console.WriteLine(line);
        }

        /// <summary>All objects gone at once; time, input, logs and service records cleared.</summary>
        public static void Reset()
        {
            foreach (GameObject g in objects)
            {
                g.destroyed = true;
                foreach (Component c in g.components) c.destroyed = true;
            }
            objects.Clear();
            coroutines.Clear();
            invokes.Clear();
            destroyQueue.Clear();
            contacts.Clear();
            Errors.Clear();
            Records.Clear();
            Time.frameCount = 0;
            Input.Clear();
            Social.signedIn = false;
            Purchasing.UnityPurchasing.answersPaid = false;
        }

        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds / Time.deltaTime); i > 0; i--) RunFrame();
        }

        public static void RunFrame()
        {
            Time.frameCount++;
            // Unity leaves the order between objects open; here children come before their parents.
            List<MonoBehaviour> all = objects.Where(g => g.transform.parentT == null).ToList()
                .SelectMany(ChildrenFirst).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
            foreach (MonoBehaviour b in all)
            {
                if (!b.awoken || b.started || b.destroyed || !b.isActiveAndEnabled) continue;
                b.started = true;
                Call(b, "Start");
            }
            Physics();
            foreach (MonoBehaviour b in all) if (b.started && !b.destroyed && b.isActiveAndEnabled) Call(b, "Update");
            RunInvokes();
            RunCoroutines();
            foreach (MonoBehaviour b in all) if (b.started && !b.destroyed && b.isActiveAndEnabled) Call(b, "LateUpdate");
            while (destroyQueue.Count > 0)
            {
                List<Object> queue = destroyQueue.ToList();
                destroyQueue.Clear();
                foreach (Object o in queue) DestroyNow(o);
            }
        }

        /// <summary>
        /// Sends OnDisable to active behaviours but never OnDestroy. Unity calls OnDestroy on each
        /// destroyed behaviour whose object had been active.
        /// </summary>
        static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is Component c)
            {
                if (c.gameObject.activeInHierarchy) Deactivate(c);
                c.gameObject.components.Remove(c);
                c.destroyed = true;
                return;
            }
            var root = (GameObject)o;
            foreach (GameObject g in Subtree(root).ToList())
            {
                if (g.activeInHierarchy) foreach (Component comp in g.components.ToList()) Deactivate(comp);
                foreach (Component comp in g.components) comp.destroyed = true;
                g.destroyed = true;
                objects.Remove(g);
            }
            if (root.transform.parentT != null) root.transform.parentT.children.Remove(root.transform);
        }

        internal static IEnumerable<GameObject> Subtree(GameObject g)
        {
            yield return g;
            foreach (Transform c in g.transform.children.ToList())
                foreach (GameObject d in Subtree(c.gameObject)) yield return d;
        }

        static IEnumerable<GameObject> ChildrenFirst(GameObject g)
        {
            foreach (Transform c in g.transform.children.ToList())
                foreach (GameObject d in ChildrenFirst(c.gameObject)) yield return d;
            yield return g;
        }

        internal static string PathOf(GameObject g)
        {
            Transform p = g.transform.parentT;
            return p == null ? g.name : PathOf(p.gameObject) + "/" + g.name;
        }

        /// <summary>Applies a change of activity or parent, then wakes, enables or disables what it changed.</summary>
        internal static void ChangeActive(GameObject root, Action change)
        {
            List<GameObject> tree = Subtree(root).ToList();
            List<bool> was = tree.Select(g => g.activeInHierarchy).ToList();
            change();
            for (int i = 0; i < tree.Count; i++)
            {
                bool now = tree[i].activeInHierarchy;
                if (now == was[i]) continue;
                foreach (Component c in tree[i].components.ToList())
                {
                    if (now) Activate(c);
                    else Deactivate(c);
                }
            }
        }

        /// <summary>Awake the first time, then OnEnable, on an active object.</summary>
        internal static void Activate(Component c)
        {
            if (!c.gameObject.activeInHierarchy) return;
            if (!(c is MonoBehaviour b))
            {
                c.OnActivated();
                return;
            }
            if (!b.awoken)
            {
                b.awoken = true;
                Call(b, "Awake");
            }
            if (b.enabled && !b.enableSent && b.gameObject.activeInHierarchy)
            {
                b.enableSent = true;
                Call(b, "OnEnable");
            }
        }

        /// <summary>Deactivation stops the behaviour's coroutines and sends OnDisable.</summary>
        internal static void Deactivate(Component c)
        {
            if (!(c is MonoBehaviour b)) return;
            b.StopAllCoroutines();
            if (!b.enableSent) return;
            b.enableSent = false;
            Call(b, "OnDisable");
        }

        /// <summary>A method by name, whatever its access, also private ones of base classes.</summary>
        internal static MethodInfo Method(Type type, string name, int argCount)
        {
            if (methods.TryGetValue((type, name, argCount), out MethodInfo found)) return found;
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                found = t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == argCount);
            return methods[(type, name, argCount)] = found;
        }

        internal static object Call(MonoBehaviour b, string name, params object[] args)
        {
            MethodInfo m = Method(b.GetType(), name, args.Length);
            try
            {
                return m == null ? null : m.Invoke(b, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }

        internal static void Send(GameObject g, string message, object arg)
        {
            foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToList()) Call(b, message, arg);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.gameObject.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner, routine = routine, name = name };
            coroutines.Add(c);
            Step(c);
            return c;
        }

        /// <summary>Runs to the next yield: null waits a frame, WaitForSeconds the game time.</summary>
        static void Step(Coroutine c)
        {
            bool more;
            try
            {
                more = c.routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                more = false;
            }
            if (!more || c.stopped)
            {
                c.stopped = true;
                coroutines.Remove(c);
                return;
            }
            c.resumeFrame = Time.frameCount + 1;
            // Anything yielded besides WaitForSeconds waits exactly one frame here, including a
            // nested IEnumerator, a Coroutine or WaitForEndOfFrame, and a nested IEnumerator is
            // never run at all. Unity runs a nested routine and waits for it to finish, and it
            // resumes after WaitForEndOfFrame later in the same frame.
            c.resumeTime = c.routine.Current is WaitForSeconds w ? time + w.seconds : 0;
        }

        static void RunCoroutines()
        {
            foreach (Coroutine c in coroutines.ToList())
            {
                if (c.stopped || c.owner.destroyed) coroutines.Remove(c);
                else if (Time.frameCount >= c.resumeFrame && time >= c.resumeTime - 1e-6) Step(c);
            }
        }

        /// <summary>Invokes survive deactivation and end with the behaviour.</summary>
        static void RunInvokes()
        {
            foreach (PendingInvoke i in invokes.ToList())
            {
                if (i.cancelled || i.target.destroyed)
                {
                    invokes.Remove(i);
                    continue;
                }
                if (time < i.due - 1e-6) continue;
                if (i.rate > 0) i.due += i.rate;
                else invokes.Remove(i);
                if (Method(i.target.GetType(), i.name, 0) == null) Debug.LogError("Trying to Invoke method: " + i.name + " couldn't be called.");
                else Call(i.target, i.name);
            }
        }

        /// <summary>
        /// Moves every body, then compares the overlapping pairs of enabled circles on active objects,
        /// where at least one side has a non-kinematic Rigidbody2D, with the frame before.
        /// </summary>
        static void Physics()
        {
            List<GameObject> live = objects.Where(g => g.activeInHierarchy).ToList();
            foreach (Rigidbody2D rb in live.SelectMany(g => g.components.OfType<Rigidbody2D>()).ToList()) rb.Step(Time.deltaTime);
            List<CircleCollider2D> cols = live.SelectMany(g => g.components.OfType<CircleCollider2D>()).Where(c => c.enabled).ToList();
            var now = new Dictionary<(int, int), (CircleCollider2D, CircleCollider2D)>();
            for (int i = 0; i < cols.Count; i++)
                for (int j = i + 1; j < cols.Count; j++)
                {
                    CircleCollider2D a = cols[i], b = cols[j];
                    if (a.gameObject == b.gameObject || !a.onDynamicBody && !b.onDynamicBody) continue;
                    if (((Vector2)a.transform.position - (Vector2)b.transform.position).magnitude < a.worldRadius + b.worldRadius)
                        now[(a.id, b.id)] = (a, b);
                }
            Dictionary<(int, int), (CircleCollider2D, CircleCollider2D)> before = contacts;
            contacts = now;
            // Contacts get only enter messages, plus the trigger exits below. There is no
            // OnTriggerStay2D, OnCollisionStay2D or OnCollisionExit2D, all of which Unity sends
            // while a contact persists or when it ends.
            foreach (var pair in now.Where(p => !before.ContainsKey(p.Key)).ToList()) Enter(pair.Value.Item1, pair.Value.Item2);
            // A pair that ends by moving apart sends the exit; one that ends by a collider being
            // disabled, deactivated or destroyed does not.
            foreach (var pair in before.Where(p => !now.ContainsKey(p.Key)).ToList())
            {
                CircleCollider2D a = pair.Value.Item1, b = pair.Value.Item2;
                if (!(a.isTrigger || b.isTrigger) || !a || !b || !a.enabled || !b.enabled || !a.gameObject.activeInHierarchy || !b.gameObject.activeInHierarchy) continue;
                Send(a.gameObject, "OnTriggerExit2D", b);
                Send(b.gameObject, "OnTriggerExit2D", a);
            }
        }

        static void Enter(CircleCollider2D a, CircleCollider2D b)
        {
            if (a.isTrigger || b.isTrigger)
            {
                Send(a.gameObject, "OnTriggerEnter2D", b);
                Send(b.gameObject, "OnTriggerEnter2D", a);
                return;
            }
            Vector2 va = a.body == null ? Vector2.zero : a.body.velocity, vb = b.body == null ? Vector2.zero : b.body.velocity;
            Vector2 pa = a.transform.position, pb = b.transform.position;
            Vector2 point = pa + (pb - pa).normalized * a.worldRadius;
            Send(a.gameObject, "OnCollisionEnter2D", new Collision2D(b.gameObject, vb - va, point));
            Send(b.gameObject, "OnCollisionEnter2D", new Collision2D(a.gameObject, va - vb, point));
        }

        /// <summary>
        /// Deep-copies the object and its children with every component's state; references into the
        /// original's hierarchy, also inside lists and arrays, point to the copy's counterparts.
        /// </summary>
        internal static GameObject Instantiate(GameObject original, Vector3? position, Quaternion rotation)
        {
            var map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(original, null, map);
            foreach (var pair in map.Where(p => p.Key is Component).ToList()) CopyFields(pair.Key, pair.Value, map);
            copy.name = original.name + "(Clone)";
            if (position.HasValue)
            {
                copy.transform.position = position.Value;
                copy.transform.rotation = rotation;
            }
            foreach (GameObject g in Subtree(copy).ToList())
                foreach (Component c in g.components.ToList()) Activate(c);
            return copy;
        }

        static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var g = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
            g.activeSelfField = source.activeSelfField;
            g.tag = source.tag;
            g.transform.parentT = parent;
            if (parent != null) parent.children.Add(g.transform);
            map[source] = g;
            map[source.transform] = g.transform;
            foreach (Component c in source.components.Skip(1))
            {
                var copy = (Component)Activator.CreateInstance(c.GetType());
                g.Attach(copy);
                map[c] = copy;
            }
            foreach (Transform child in source.transform.children) CopyTree(child.gameObject, g.transform, map);
            return g;
        }

        /// <summary>Scripts' public fields and all the engine components' own settings.</summary>
        static void CopyFields(Object source, Object target, Dictionary<Object, Object> map)
        {
            for (Type t = source.GetType(); t != typeof(Component); t = t.BaseType)
            {
                bool engine = t.Assembly == typeof(Component).Assembly;
                // Scripts have only their public fields copied here. Unity's Instantiate also
                // copies private script fields marked with SerializeField.
                foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    if (!f.IsDefined(typeof(NonSerializedAttribute)) && !f.IsInitOnly && (engine || f.IsPublic)) f.SetValue(target, Clone(f.GetValue(source), map));
            }
        }

        static object Clone(object value, Dictionary<Object, Object> map)
        {
            if (value == null || value is string) return value;
            if (value is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
            Type t = value.GetType();
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(Clone(array.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && t.IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(t);
                foreach (object item in list) copy.Add(Clone(item, map));
                return copy;
            }
            if (t.IsPrimitive || t.IsEnum || !t.IsDefined(typeof(SerializableAttribute), false) || t.Assembly == typeof(Component).Assembly || t.Assembly == typeof(object).Assembly) return value;
            object result = RuntimeHelpers.GetUninitializedObject(t);
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public)) f.SetValue(result, Clone(f.GetValue(value), map));
            return result;
        }
    }
}
