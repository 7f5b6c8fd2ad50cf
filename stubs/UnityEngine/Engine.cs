// Stand-in for the Unity engine: the engine's own loop, which Unity runs and a scene triggers.
// Engine is stand-in-only: it runs one frame (starts, the fixed 0.02 s physics steps that are due,
// each with FixedUpdate and its contacts, Update, LateUpdate, end-of-frame destroys), presses keys
// and sets axes for the next frame, makes a prefab, copies objects as Instantiate does, sends
// messages by name and empties the scene.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Networking;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        const float FixedStep = 0.02f;
        static float unstepped;
        const BindingFlags AnyInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        /// <summary>Exceptions thrown by scripts' messages: Unity logs them and goes on.</summary>
        public static readonly List<Exception> Errors = new List<Exception>();

        internal static IEnumerable<GameObject> Active => objects.Where(g => g.inScene && g.activeInHierarchy).ToArray();
        internal static IEnumerable<Collider> Colliders => Active.SelectMany(g => g.GetComponents<Collider>()).Where(c => c.enabled).ToArray();

        public static void Press(KeyCode key) => Input.pressed.Add(key);
        public static void SetAxis(string axisName, float value) => Input.axes[axisName] = value;

        /// <summary>Takes the object and its children out of the scene, as an asset that Instantiate copies.</summary>
        public static GameObject MakePrefab(GameObject g)
        {
            g.prefab = true;
            foreach (Transform child in g.transform.children) MakePrefab(child.gameObject);
            return g;
        }

        public static void Reset()
        {
            objects.Clear();
            destroyQueue.Clear();
            touching.Clear();
            Errors.Clear();
            Input.down.Clear();
            Input.pressed.Clear();
            Input.axes.Clear();
            NetworkServer.spawned.Clear();
            Time.deltaTime = unstepped = 0;
        }

        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Input.down = Input.pressed;
            Input.pressed = new HashSet<KeyCode>();
            MonoBehaviour[] waiting;
            while ((waiting = Scripts().Where(m => !m.started).ToArray()).Length > 0)
                foreach (MonoBehaviour m in waiting)
                {
                    m.started = true;
                    Send(m, "Start");
                }
            // As Unity: physics runs in fixed steps, as many as the time since the last one holds.
            for (unstepped += deltaTime; unstepped >= FixedStep * 0.999f; unstepped -= FixedStep)
            {
                // Unity caps the time one frame may feed to physics with Time.maximumDeltaTime, a
                // third of a second by default, but here every due step runs, so one long frame
                // runs all of them.
                Time.deltaTime = FixedStep;
                Broadcast("FixedUpdate");
                Step(FixedStep);
            }
            Time.deltaTime = deltaTime;
            Broadcast("Update");
            Broadcast("LateUpdate");
            while (destroyQueue.Count > 0)
            {
                Object[] queued = destroyQueue.ToArray();
                destroyQueue.Clear();
                foreach (Object o in queued) DestroyNow(o);
            }
        }

        static void Broadcast(string message)
        {
            foreach (MonoBehaviour m in Scripts())
                if (m.started && m.isActiveAndEnabled) Send(m, message);
        }

        static MonoBehaviour[] Scripts() => Active.SelectMany(g => g.GetComponents<MonoBehaviour>()).Where(m => m.enabled).ToArray();

        internal static Component Create(Type type) => (Component)Activator.CreateInstance(type, true);

        // As the editor's serializer: a script's public lists start empty and its public strings "".
        internal static void SerializerDefaults(Component c)
        {
            if (!(c is MonoBehaviour)) return;
            foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                if (f.GetValue(c) != null) continue;
                if (f.FieldType == typeof(string)) f.SetValue(c, "");
                else if (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>))
                    f.SetValue(c, Activator.CreateInstance(f.FieldType));
            }
        }

        internal static void Awaken(GameObject g)
        {
            foreach (MonoBehaviour m in g.GetComponentsInChildren<MonoBehaviour>())
                if (!m.awoken && m.gameObject.inScene)
                {
                    m.awoken = true;
                    Send(m, "Awake");
                }
        }

        // Finds a message by name on the class or its bases, whatever its access, with or
        // without its one parameter.
        internal static void Send(MonoBehaviour m, string name, object arg = null, bool rethrow = false)
        {
            if (!methods.TryGetValue((m.GetType(), name), out MethodInfo method))
            {
                for (Type t = m.GetType(); t != null && method == null; t = t.BaseType)
                    method = t.GetMethods(AnyInstance).FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
                methods[(m.GetType(), name)] = method;
            }
            if (method == null) return;
            try
            {
                method.Invoke(m, method.GetParameters().Length == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                if (rethrow) throw e.InnerException;
                Errors.Add(e.InnerException);
                Console.Error.WriteLine($"{e.InnerException.GetType().Name} in {m.GetType().Name}.{name}: {e.InnerException.Message}");
            }
        }

        internal static void DestroyNow(Object o)
        {
            // Destroying a Transform does nothing here and logs no message, while Unity refuses it
            // with a logged error.
            if (o.destroyed) return;
            if (o is GameObject g)
            {
                foreach (Transform child in g.transform.children.ToArray()) DestroyNow(child.gameObject);
                foreach (Component c in g.components) c.destroyed = true;
                g.transform.parent?.children.Remove(g.transform);
                g.destroyed = true;
                objects.Remove(g);
            }
            else if (o is Component c && !(c is Transform))
            {
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
        }

        // Instantiate: copies what Unity serializes, with references into the copied hierarchy
        // pointed at the copies; Awake runs on the copy.
        internal static GameObject Clone(GameObject original, Transform parent, Vector3? position = null, Quaternion? rotation = null)
        {
            var map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(original, map);
            copy.name = original.name + "(Clone)";
            copy.transform.localPosition = original.transform.position;
            copy.transform.localRotation = original.transform.rotation;
            if (parent != null) copy.transform.SetParent(parent);
            if (position.HasValue) copy.transform.position = position.Value;
            if (rotation.HasValue) copy.transform.rotation = rotation.Value;
            foreach (var pair in map)
                if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
            if (copy.activeInHierarchy) Awaken(copy);
            return copy;
        }

        static GameObject CopyTree(GameObject g, Dictionary<Object, Object> map)
        {
            var copy = g.transform is RectTransform ? new GameObject(g.name, typeof(RectTransform)) : new GameObject(g.name);
            copy.tag = g.tag;
            copy.layer = g.layer;
            if (!g.activeSelf) copy.SetActive(false);
            map[g] = copy;
            map[g.transform] = copy.transform;
            copy.transform.localPosition = g.transform.localPosition;
            copy.transform.localRotation = g.transform.localRotation;
            copy.transform.localScale = g.transform.localScale;
            if (g.transform is RectTransform r && copy.transform is RectTransform cr)
            {
                cr.anchoredPosition = r.anchoredPosition;
                cr.anchorMin = r.anchorMin;
                cr.anchorMax = r.anchorMax;
            }
            foreach (Component c in g.Live.Where(c => !(c is Transform)).ToArray())
            {
                Component cc = Create(c.GetType());
                cc.gameObject = copy;
                copy.components.Add(cc);
                map[c] = cc;
            }
            foreach (Transform child in g.transform.children.ToArray())
                CopyTree(child.gameObject, map).transform.SetParent(copy.transform, false);
            return copy;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            bool engine = from.GetType().Assembly == typeof(Engine).Assembly;
            for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(AnyInstance))
                {
                    bool serialized = engine && t != typeof(MonoBehaviour) || t == typeof(Behaviour)
                        || (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.Attributes.HasFlag(FieldAttributes.NotSerialized) && !typeof(IDictionary).IsAssignableFrom(f.FieldType);
                    if (serialized && !f.IsInitOnly) f.SetValue(to, Map(f.GetValue(from), map));
                }
        }

        static object Map(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case Object o: return map.TryGetValue(o, out Object copy) ? copy : o;
                case Material m: return new Material(m);
                case Array a:
                    Array array = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) array.SetValue(Map(a.GetValue(i), map), i);
                    return array;
                case IList l:
                    var list = (IList)Activator.CreateInstance(l.GetType());
                    foreach (object item in l) list.Add(Map(item, map));
                    return list;
                case IDictionary d:
                    var dict = (IDictionary)Activator.CreateInstance(d.GetType());
                    foreach (DictionaryEntry e in d) dict[e.Key] = e.Value;
                    return dict;
                default: return value;
            }
        }

        // One physics step: forces, joint groups moving as one, contacts, push-out.
        static void Step(float dt)
        {
            Rigidbody[] bodies = Active.SelectMany(g => g.GetComponents<Rigidbody>()).ToArray();
            var before = bodies.ToDictionary(b => b, b => b.velocity);
            foreach (Rigidbody b in bodies)
            {
                if (!b.isKinematic)
                    b.velocity += b.acceleration * dt + b.velocityChange + (b.useGravity ? Physics.gravity * dt : Vector3.zero);
                b.acceleration = b.velocityChange = Vector3.zero;
            }

            // Bodies joined by fixed joints move as one; a kinematic or frozen body, or a joint to
            // the world, holds its group.
            var root = bodies.ToDictionary(b => b, b => b);
            Rigidbody Find(Rigidbody b) => root[b] == b ? b : root[b] = Find(root[b]);
            var anchored = new HashSet<Rigidbody>();
            foreach (FixedJoint j in Active.SelectMany(g => g.GetComponents<FixedJoint>()))
            {
                Rigidbody a = j.GetComponent<Rigidbody>();
                if (a == null || !root.ContainsKey(a)) continue;
                if (j.connectedBody == null) anchored.Add(a);
                else if (root.ContainsKey(j.connectedBody)) root[Find(a)] = Find(j.connectedBody);
            }
            var groups = bodies.GroupBy(Find).Select(g => g.ToArray()).ToArray();
            var moving = new List<Rigidbody[]>();
            foreach (Rigidbody[] group in groups)
            {
                if (group.Any(b => b.isKinematic || b.frozen || anchored.Contains(b)))
                {
                    foreach (Rigidbody b in group) if (!b.isKinematic) b.velocity = Vector3.zero;
                    continue;
                }
                Vector3 momentum = Vector3.zero;
                float mass = 0;
                foreach (Rigidbody b in group) { momentum += b.velocity * b.mass; mass += b.mass; }
                foreach (Rigidbody b in group) b.velocity = momentum / mass;
                moving.Add(group);
            }
            // The step moves positions only and never sets a rotation, while Unity's bodies also
            // turn when they are hit off-centre.
            var start = bodies.ToDictionary(b => b, b => b.transform.position);
            foreach (Rigidbody b in moving.SelectMany(g => g).OrderBy(Depth))
                b.transform.position = start[b] + b.velocity * dt;

            Contacts(before);
            Collider[] solid = Colliders.Where(c => !c.isTrigger).ToArray();
            foreach (Rigidbody[] group in moving) PushOut(group, moving, solid);
        }

        static int Depth(Component c)
        {
            int d = 0;
            for (Transform t = c.transform.parent; t != null; t = t.parent) d++;
            return d;
        }

        /// <summary>
        /// Unity tests colliders by their actual shapes, but this test compares only the two Bounds
        /// boxes axis by axis, so a sphere or a rotated box touches wherever its box does. The push
        /// runs along the axis with the least overlap.
        /// </summary>
        static bool Overlap(Collider a, Collider b, float margin, out Vector3 push, out Vector3 point)
        {
            var (amin, amax) = a.Bounds;
            var (bmin, bmax) = b.Bounds;
            push = point = Vector3.zero;
            float best = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                float o = Math.Min(amax[i], bmax[i]) - Math.Max(amin[i], bmin[i]);
                if (o <= -margin) return false;
                point[i] = (Math.Min(amax[i], bmax[i]) + Math.Max(amin[i], bmin[i])) / 2;
                if (o < best)
                {
                    best = o;
                    push = Vector3.zero;
                    push[i] = a.Center[i] >= b.Center[i] ? o : -o;
                }
            }
            return true;
        }

        // Colliders that start to touch send OnCollisionEnter or OnTriggerEnter, and triggers
        // that part send OnTriggerExit, to both objects.
        static void Contacts(Dictionary<Rigidbody, Vector3> before)
        {
            Collider[] all = Colliders.ToArray();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < all.Length; i++)
                for (int k = i + 1; k < all.Length; k++)
                {
                    Collider a = all[i], b = all[k];
                    Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                    bool trigger = a.isTrigger || b.isTrigger;
                    if (ra == rb || (trigger ? ra == null && rb == null : !(ra != null && !ra.isKinematic || rb != null && !rb.isKinematic))) continue;
                    if (!Overlap(a, b, 0.01f, out Vector3 push, out Vector3 point)) continue;
                    now.Add((a, b));
                    // A pair that was already touching in the last step sends nothing more,
                    // because unlike Unity no OnCollisionStay, OnTriggerStay or OnCollisionExit is
                    // ever sent.
                    if (touching.Contains((a, b))) continue;
                    if (trigger)
                    {
                        Deliver(a, "OnTriggerEnter", b);
                        Deliver(b, "OnTriggerEnter", a);
                        continue;
                    }
                    Vector3 va = ra != null && before.ContainsKey(ra) ? before[ra] : Vector3.zero;
                    Vector3 vb = rb != null && before.ContainsKey(rb) ? before[rb] : Vector3.zero;
                    Vector3 n = push.normalized;
                    Deliver(a, "OnCollisionEnter", HitBy(b, point, n, va - vb));
                    Deliver(b, "OnCollisionEnter", HitBy(a, point, -n, vb - va));
                }
            // A pair that parts because a collider was disabled or its object deactivated still
            // gets OnTriggerExit here, while Unity sends no exit when a collider is deactivated
            // inside a trigger.
            foreach (var (a, b) in touching.Where(p => !now.Contains(p)).ToArray())
                if ((a.isTrigger || b.isTrigger) && !a.destroyed && !b.destroyed)
                {
                    Deliver(a, "OnTriggerExit", b);
                    Deliver(b, "OnTriggerExit", a);
                }
            touching.Clear();
            touching.UnionWith(now);
        }

        static Collision HitBy(Collider other, Vector3 point, Vector3 normal, Vector3 relativeVelocity)
        {
            Rigidbody body = other.attachedRigidbody;
            return new Collision
            {
                collider = other, rigidbody = body, gameObject = body != null ? body.gameObject : other.gameObject,
                contacts = new[] { new ContactPoint { point = point, normal = normal } }, relativeVelocity = relativeVelocity
            };
        }

        static void Deliver(Collider to, string message, object arg)
        {
            if (to.destroyed || to.gameObject.destroyed) return;
            var targets = new List<GameObject> { to.gameObject };
            Rigidbody body = to.attachedRigidbody;
            if (body != null && body.gameObject != to.gameObject) targets.Add(body.gameObject);
            foreach (GameObject g in targets)
                foreach (MonoBehaviour m in g.GetComponents<MonoBehaviour>()) Send(m, message, arg);
        }

        // A moving body does not pass through a solid collider: its group is pushed out the
        // shortest way, loses its velocity into that surface and slows along it by friction.
        static void PushOut(Rigidbody[] group, List<Rigidbody[]> moving, Collider[] solid)
        {
            var own = new HashSet<Rigidbody>(group);
            foreach (Collider a in solid.Where(c => own.Contains(c.attachedRigidbody)).ToArray())
                foreach (Collider b in solid.Where(c => !own.Contains(c.attachedRigidbody)).ToArray())
                {
                    if (a.destroyed || b.destroyed || !Overlap(a, b, 0, out Vector3 push, out _)) continue;
                    Rigidbody other = b.attachedRigidbody;
                    if (other != null && moving.Any(g => g.Contains(other))) push /= 2;
                    var start = group.ToDictionary(r => r, r => r.transform.position);
                    foreach (Rigidbody r in group.OrderBy(Depth)) r.transform.position = start[r] + push;
                    Vector3 n = push.normalized;
                    foreach (Rigidbody r in group)
                    {
                        float vn = Vector3.Dot(r.velocity, n);
                        if (vn >= 0) continue;
                        // Unity's default material has friction 0.6: the slide slows by 0.6 of the speed lost.
                        Vector3 along = r.velocity - n * vn;
                        r.velocity = along * Math.Max(0, 1 + 0.6f * vn / Math.Max(along.magnitude, 1e-6f));
                    }
                }
        }
    }
}
