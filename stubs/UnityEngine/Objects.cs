// Stand-in for Unity's object model (Unity can't run here): Object, GameObject, Component,
// Behaviour, MonoBehaviour, Transform and RectTransform, with the hierarchy, activation,
// lookups, coroutines and invokes the scripts rest on. The player loop is in StandIn.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        static int lastId;
        [NonSerialized] internal readonly int id = ++lastId;
        [NonSerialized] internal bool destroyed;

        public string name { get; set; }

        // A destroyed object compares equal to null and is false, as in Unity.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull == bNull : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !(o is null) && !o.destroyed; }
        public override bool Equals(object o) { return ReferenceEquals(this, o); }
        public override int GetHashCode() { return id; }

        /// <summary>Deferred to the end of the frame.</summary>
        public static void Destroy(Object o)
        {
            if (o) StandIn.destroyQueue.Add(o);
        }

        public static Object Instantiate(Object original)
        {
            // Only a GameObject may be passed here: a component or other Object fails the cast and
            // throws, whereas Unity clones a component's whole object and returns the copy of that
            // component.
            return StandIn.Instantiate((GameObject)original, null, Quaternion.identity);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return StandIn.Instantiate((GameObject)original, position, rotation);
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return FindObjectsOfType<T>().FirstOrDefault();
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return StandIn.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfField = true;

        public string tag { get; set; } = "Untagged";
        public Transform transform { get; private set; }
        public GameObject gameObject { get { return this; } }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            Attach(transform);
            StandIn.objects.Add(this);
            foreach (Type t in components.Where(t => t != typeof(RectTransform))) AddComponent(t);
        }

        public bool activeSelf { get { return activeSelfField; } }

        public bool activeInHierarchy
        {
            get { return activeSelfField && !destroyed && (transform.parentT == null || transform.parentT.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (value != activeSelfField) StandIn.ChangeActive(this, () => activeSelfField = value);
        }

        internal void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        /// <summary>On an active object the new component wakes at once.</summary>
        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type);
            Attach(c);
            if (activeInHierarchy) StandIn.Activate(c);
            return c;
        }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
        public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parentT)
            {
                if (!t.gameObject.activeInHierarchy) continue;
                T c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default(T);
        }

        public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>().FirstOrDefault(); }

        /// <summary>Self first, then depth first, skipping inactive objects.</summary>
        public T[] GetComponentsInChildren<T>()
        {
            return StandIn.Subtree(this).Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
        }

        /// <summary>Active objects only; a path without a leading slash matches the end of an object's path.</summary>
        public static GameObject Find(string path)
        {
            bool full = path.StartsWith("/");
            string p = full ? path.Substring(1) : path;
            return StandIn.objects.Where(g => g.activeInHierarchy).FirstOrDefault(g =>
            {
                string own = StandIn.PathOf(g);
                return own == p || !full && own.EndsWith("/" + p);
            });
        }
    }

    public class Component : Object
    {
        [NonSerialized] GameObject owner;

        public GameObject gameObject { get { return owner; } internal set { owner = value; } }
        public Transform transform { get { return owner.transform; } }
        public string tag { get { return owner.tag; } set { owner.tag = value; } }

        public T GetComponent<T>() { return owner.GetComponent<T>(); }
        public T[] GetComponents<T>() { return owner.GetComponents<T>(); }
        public T GetComponentInParent<T>() { return owner.GetComponentInParent<T>(); }
        public T GetComponentInChildren<T>() { return owner.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return owner.GetComponentsInChildren<T>(); }

        /// <summary>Engine components' own reaction to becoming active (play on awake).</summary>
        internal virtual void OnActivated() { }
    }

    public class Behaviour : Component
    {
        bool enabledField = true;

        public bool enabled
        {
            get { return enabledField; }
            set
            {
                if (value == enabledField) return;
                enabledField = value;
                if (gameObject != null && gameObject.activeInHierarchy)
                {
                    if (value) StandIn.Activate(this);
                    else StandIn.Deactivate(this);
                }
            }
        }

        public bool isActiveAndEnabled { get { return enabledField && gameObject.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken, enableSent, started;

        public Coroutine StartCoroutine(IEnumerator routine) { return StandIn.StartCoroutine(this, routine, null); }

        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }

        /// <summary>Runs the named method, whatever its access, up to its first yield.</summary>
        public Coroutine StartCoroutine(string methodName, object value)
        {
            object[] args = value == null ? new object[0] : new[] { value };
            if (StandIn.Method(GetType(), methodName, args.Length) == null)
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            return StandIn.StartCoroutine(this, (IEnumerator)StandIn.Call(this, methodName, args), methodName);
        }

        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine c in StandIn.coroutines.Where(c => ReferenceEquals(c.owner, this) && c.name == methodName)) c.stopped = true;
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine c in StandIn.coroutines.Where(c => ReferenceEquals(c.owner, this))) c.stopped = true;
        }

        public void Invoke(string methodName, float time) { InvokeRepeating(methodName, time, 0); }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            StandIn.invokes.Add(new StandIn.PendingInvoke { target = this, name = methodName, due = StandIn.time + time, rate = repeatRate });
        }

        public void CancelInvoke()
        {
            foreach (StandIn.PendingInvoke i in StandIn.invokes.Where(i => ReferenceEquals(i.target, this))) i.cancelled = true;
        }
    }

    public class Transform : Component
    {
        Vector3 localPositionField;
        Quaternion localRotationField = Quaternion.identity;
        Vector3 localScaleField = Vector3.one;
        [NonSerialized] internal Transform parentT;
        [NonSerialized] internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get { return localPositionField; } set { localPositionField = value; } }
        public Quaternion localRotation { get { return localRotationField; } set { localRotationField = value.Normalized(); } }
        public Vector3 localScale { get { return localScaleField; } set { localScaleField = value; } }
        public Vector3 lossyScale { get { return parentT == null ? localScale : Vector3.Scale(parentT.lossyScale, localScale); } }

        public Vector3 position
        {
            get { return parentT == null ? localPosition : parentT.TransformPoint(localPosition); }
            set { localPosition = parentT == null ? value : parentT.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parentT == null ? localRotation : parentT.rotation * localRotation; }
            set { localRotation = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value.Normalized(); }
        }

        public Vector3 up { get { return rotation * Vector3.up; } }

        internal Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }

        internal Vector3 InverseTransformPoint(Vector3 p)
        {
            return Vector3.Scale(Quaternion.Inverse(rotation) * (p - position), Vector3.Inverse(lossyScale));
        }

        public Transform parent { get { return parentT; } set { SetParent(value, true); } }

        public void SetParent(Transform p) { SetParent(p, true); }

        /// <summary>Keeps the world position, rotation and scale unless told not to.</summary>
        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            StandIn.ChangeActive(gameObject, () =>
            {
                if (parentT != null) parentT.children.Remove(this);
                parentT = p;
                if (p != null) p.children.Add(this);
                if (!worldPositionStays) return;
                position = pos;
                rotation = rot;
                localScale = p == null ? scale : Vector3.Scale(scale, Vector3.Inverse(p.lossyScale));
            });
        }

        public int childCount { get { return children.Count; } }
        /// <summary>
        /// An index outside the children throws the list's ArgumentOutOfRangeException in this
        /// stub, whereas Unity throws a UnityException for a child out of bounds.
        /// </summary>
        public Transform GetChild(int index) { return children[index]; }

        /// <summary>A path of child names, relative to this transform, inactive children included.</summary>
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                t = t.children.FirstOrDefault(c => c.gameObject.name == part);
                if (t == null) return null;
            }
            return t;
        }

        public Transform FindChild(string path) { return Find(path); }

        /// <summary>Moves along the transform's own axes, as Unity's default.</summary>
        public void Translate(Vector3 translation) { position += rotation * translation; }

        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            localRotation = localRotation * Quaternion.Euler(xAngle, yAngle, zAngle);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; }
        /// <summary>
        /// offsetMin and offsetMax are plain values in this stub, tied to nothing else; in Unity
        /// they come from the anchors, anchored position and sizeDelta, and setting them changes
        /// those.
        /// </summary>
        public Vector2 offsetMin { get; set; }
        public Vector2 offsetMax { get; set; }

        /// <summary>
        /// The rect is always sizeDelta centred on the origin, whatever the anchors and pivot; in
        /// Unity its size equals sizeDelta only when the anchors meet at one point, and its
        /// position follows the pivot.
        /// </summary>
        public Rect rect { get { return new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y); } }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string name;
        internal bool stopped;
        internal int resumeFrame;
        internal double resumeTime;
    }
}
