// Stand-in for the Unity engine: objects, game objects, components and transforms, with Unity's
// == that makes a destroyed object equal null, component look-ups that include the object itself
// and skip inactive objects, and a transform hierarchy that keeps world poses.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    public enum PrimitiveType { Sphere, Capsule, Cylinder, Cube, Plane, Quad }
    public enum Space { World, Self }

    public class Object
    {
        string objectName = "";
        internal bool destroyed;

        public virtual string name { get => objectName; set => objectName = value; }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => o is Object other ? this == other : o == null && destroyed;
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => $"{name} ({GetType().FullName})";

        public static GameObject Instantiate(GameObject original) => Engine.Clone(original, null);
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation) =>
            Instantiate(original, position, rotation, null);
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation, Transform parent) =>
            Engine.Clone(original, parent, position, rotation);

        // As Unity: the object goes at the end of the frame.
        public static void Destroy(Object obj) { if (obj != null) Engine.destroyQueue.Add(obj); }
        public static void DestroyImmediate(Object obj) { if (obj != null) Engine.DestroyNow(obj); }
        /// <summary>
        /// The body is empty, so the object is not marked in any way here, while Unity keeps the
        /// object alive across scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        bool active = true;
        internal bool prefab;

        public Transform transform { get; }
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, new Type[0]) { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            transform.gameObject = this;
            this.components.Add(transform);
            Engine.objects.Add(this);
            foreach (Type t in components)
                if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        internal bool inScene => !prefab && !destroyed;

        public void SetActive(bool value)
        {
            active = value;
            if (activeInHierarchy) Engine.Awaken(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            // FixedJoint requires a Rigidbody, as Unity's RequireComponent does.
            if (typeof(FixedJoint).IsAssignableFrom(type) && GetComponent<Rigidbody>() == null) AddComponent(typeof(Rigidbody));
            Component c = Engine.Create(type);
            Engine.SerializerDefaults(c);
            c.gameObject = this;
            components.Add(c);
            if (inScene && activeInHierarchy) Engine.Awaken(this);
            return c;
        }

        internal IEnumerable<Component> Live => components.Where(c => !c.destroyed);

        public T GetComponent<T>() => GetComponents<T>().FirstOrDefault();
        public T[] GetComponents<T>() => Live.OfType<T>().ToArray();
        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();
        public T GetComponentInParent<T>() => GetComponentsInParent<T>().FirstOrDefault();

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var found = new List<T>();
            Collect(transform, found, includeInactive);
            return found.ToArray();
        }

        static void Collect<T>(Transform t, List<T> found, bool includeInactive)
        {
            if (!includeInactive && !t.gameObject.activeInHierarchy) return;
            found.AddRange(t.gameObject.GetComponents<T>());
            foreach (Transform child in t.children.ToArray()) Collect(child, found, includeInactive);
        }

        public T[] GetComponentsInParent<T>(bool includeInactive = false)
        {
            var found = new List<T>();
            for (Transform t = transform; t != null; t = t.parent)
                if (includeInactive || t.gameObject.activeInHierarchy) found.AddRange(t.gameObject.GetComponents<T>());
            return found.ToArray();
        }

        public static GameObject Find(string name) => Engine.Active.FirstOrDefault(g => g.name == name);
        public static GameObject FindGameObjectWithTag(string tag) => Engine.Active.FirstOrDefault(g => g.tag == tag);
        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.Active.Where(g => g.tag == tag).ToArray();

        /// <summary>
        /// Every primitive gets a BoxCollider and a MeshRenderer here; Unity gives spheres a
        /// SphereCollider, capsules a CapsuleCollider, and planes and quads a MeshCollider, and it
        /// also adds a MeshFilter.
        /// </summary>
        public static GameObject CreatePrimitive(PrimitiveType type)
        {
            var g = new GameObject(type.ToString());
            g.AddComponent<BoxCollider>();
            g.AddComponent<MeshRenderer>();
            return g;
        }

        // Calls the named method on every script of this object, as animation and UI events do.
        public void SendMessage(string methodName, object value = null)
        {
            foreach (MonoBehaviour m in GetComponents<MonoBehaviour>()) Engine.Send(m, methodName, value, true);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();
        public T[] GetComponentsInParent<T>(bool includeInactive = false) => gameObject.GetComponentsInParent<T>(includeInactive);
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// This is a plain field, so switching it on or off calls nothing; in Unity, setting
        /// enabled on a script runs its OnEnable or OnDisable.
        /// </summary>
        public bool enabled = true;
        public bool isActiveAndEnabled => enabled && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        /// <summary>
        /// Writes straight to the console, whereas Unity's print goes through Debug.Log into the
        /// Unity log.
        /// </summary>
        public static void print(object message) => Console.WriteLine(message);
    }

    public class Transform : Component
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        Quaternion localRot = Quaternion.identity;

        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get => localRot; set => localRot = value.Normalized(); }
        public Vector3 localScale { get; set; } = Vector3.one;

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.TransformPoint(localPosition);
            set => localPosition = parent == null ? value : parent.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }
        public Vector3 lossyScale => parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale);
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }

        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 right => rotation * Vector3.right;
        public Vector3 up { get => rotation * Vector3.up; set => rotation = Quaternion.FromToRotation(Vector3.up, value); }

        public Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 s = lossyScale, l = Quaternion.Inverse(rotation) * (p - position);
            return new Vector3(s.x == 0 ? 0 : l.x / s.x, s.y == 0 ? 0 : l.y / s.y, s.z == 0 ? 0 : l.z / s.z);
        }

        public Transform parent { get => parentTransform == null ? null : parentTransform; set => SetParent(value, true); }

        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            parentTransform?.children.Remove(this);
            parentTransform = p;
            p?.children.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                Vector3 ps = p == null ? Vector3.one : p.lossyScale;
                localScale = new Vector3(ps.x == 0 ? scale.x : scale.x / ps.x, ps.y == 0 ? scale.y : scale.y / ps.y, ps.z == 0 ? scale.z : scale.z / ps.z);
            }
        }

        // Local space by default, as Unity's Space.Self.
        public void Translate(Vector3 translation, Space relativeTo = Space.Self) =>
            position += relativeTo == Space.World ? translation : rotation * translation;

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }

        public void LookAt(Vector3 worldPosition) => LookAt(worldPosition, Vector3.up);
        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            if (worldPosition - position != Vector3.zero) rotation = Quaternion.LookRotation(worldPosition - position, worldUp);
        }
        public void LookAt(Transform target) => LookAt(target.position);
    }

    public sealed class RectTransform : Transform
    {
        public Vector2 anchoredPosition;
        public Vector2 anchorMin, anchorMax;
    }
}
