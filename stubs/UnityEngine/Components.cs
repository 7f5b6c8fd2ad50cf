// Stand-in for the Unity engine: animator parameters, cameras, lights, renderers and materials,
// time and input, UI images and texts, and the networking types the scripts use. Nothing is drawn,
// no animation plays and there are no network peers.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    // A store of parameters: nothing plays.
    public class Animator : Behaviour
    {
        public bool applyRootMotion;
        Dictionary<string, object> parameters = new Dictionary<string, object>();
        public void SetBool(string name, bool value) => parameters[name] = value;
        public bool GetBool(string name) => parameters.TryGetValue(name, out object v) && v is bool b && b;
        public void SetFloat(string name, float value) => parameters[name] = value;
        public float GetFloat(string name) => parameters.TryGetValue(name, out object v) && v is float f ? f : 0;
    }

    public class Camera : Behaviour
    {
        public int cullingMask = -1;
        // The first enabled camera tagged "MainCamera".
        public static Camera main => Engine.Active.Where(g => g.tag == "MainCamera")
            .SelectMany(g => g.GetComponents<Camera>()).FirstOrDefault(c => c.enabled);
    }

    public class Light : Behaviour
    {
        public float intensity = 1;
    }

    public class Material
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        internal Material() { color = Color.white; }
        public Material(Material source) { colors = new Dictionary<string, Color>(source.colors); }
        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public void SetColor(string name, Color value) => colors[name] = value;
        public Color GetColor(string name) => colors.TryGetValue(name, out Color c) ? c : new Color(0, 0, 0, 0);
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        Material own;
        // Each renderer has a material of its own.
        public Material material { get => own ??= new Material(); set => own = value; }
    }
    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }
    public class SpriteRenderer : Renderer { }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public enum KeyCode
    {
        None = 0, Space = 32,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
        Mouse0 = 323, Mouse1 = 324, Mouse2 = 325
    }

    public static class Input
    {
        internal static HashSet<KeyCode> down = new HashSet<KeyCode>(), pressed = new HashSet<KeyCode>();
        internal static Dictionary<string, float> axes = new Dictionary<string, float>();

        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        // Unity's key names: "e", "space", "right", "mouse 0".
        public static bool GetKeyDown(string name) => down.Contains(KeyFromName(name));
        /// <summary>
        /// An axis with no value set gives 0 here, while Unity throws an ArgumentException for an
        /// axis that is not set up.
        /// </summary>
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0;

        static KeyCode KeyFromName(string name)
        {
            switch (name)
            {
                case "space": return KeyCode.Space;
                case "right": return KeyCode.RightArrow;
                case "left": return KeyCode.LeftArrow;
                case "up": return KeyCode.UpArrow;
                case "down": return KeyCode.DownArrow;
                case "mouse 0": return KeyCode.Mouse0;
                case "mouse 1": return KeyCode.Mouse1;
            }
            // Only the names above and single lowercase letters are known here, so other names
            // that Unity accepts, such as "mouse 2" or "left shift", throw.
            if (name.Length == 1 && name[0] >= 'a' && name[0] <= 'z') return (KeyCode)name[0];
            throw new ArgumentException($"Input Key named: {name} is unknown");
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Color color = Color.white;
    }

    public class Text : Behaviour
    {
        public string text = "";
    }
}

namespace UnityEngine.Networking
{
    public class NetworkBehaviour : MonoBehaviour { }

    /// <summary>
    /// Nothing reads this attribute here, so a SyncVar field is never sent to other peers as
    /// Unity's networking would send it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class SyncVarAttribute : Attribute { }

    // No peers: Spawn marks the object spawned and lists it.
    public static class NetworkServer
    {
        internal static readonly List<GameObject> spawned = new List<GameObject>();
        public static IReadOnlyList<GameObject> Spawned => spawned;
        public static void Spawn(GameObject obj) { if (!spawned.Contains(obj)) spawned.Add(obj); }
    }
}
