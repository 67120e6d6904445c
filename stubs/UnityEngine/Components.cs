// A stand-in for the Unity engine (not part of the game): the components, input, physics and services that the scripts call.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool useGravity = true;
    }

    public class Collider : Component
    {
        public bool isTrigger;
        internal virtual float extent => 0.5f;
    }

    public class BoxCollider : Collider
    {
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        internal override float extent => radius;
    }

    public class Material : Object
    {
        public Color color = Color.white;
        public Material(string name) { this.name = name; }
        public Material(Material source) { name = source.name; color = source.color; }
        public void SetColor(string propertyName, Color value) => color = value;
    }

    public class Renderer : Component
    {
        public Material[] sharedMaterials = new Material[0];
        bool ownMaterials;

        // The first read gives this renderer its own copies.
        public Material[] materials
        {
            get
            {
                if (!ownMaterials) sharedMaterials = sharedMaterials.Select(m => new Material(m)).ToArray();
                ownMaterials = true;
                return sharedMaterials;
            }
        }
    }

    public class Camera : Component
    {
        const float width = 800, height = 600;
        public float fieldOfView = 60;

        public static Camera main => Engine.Active<Camera>().FirstOrDefault(c => c.tag == "MainCamera");

        float Slope => MathF.Tan(fieldOfView * Mathf.Deg2Rad / 2);

        public Ray ScreenPointToRay(Vector3 pos) => new Ray(transform.position, transform.rotation *
            new Vector3((pos.x / width * 2 - 1) * Slope * width / height, (pos.y / height * 2 - 1) * Slope, 1));

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 l = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            return new Vector3((l.x / l.z / (Slope * width / height) + 1) / 2 * width, (l.y / l.z / Slope + 1) / 2 * height, l.z);
        }
    }

    public class Light : Component
    {
        public float shadowBias;
    }

    public class Animator : Component
    {
    }

    public class AudioSource : Component
    {
        public void Play() => Console.WriteLine("Sound played: " + gameObject.name);
    }

    public struct LayerMask
    {
        static readonly List<string> layers = new List<string> { "Default" };
        public int value;
        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };

        public static int NameToLayer(string layerName)
        {
            if (!layers.Contains(layerName)) layers.Add(layerName);
            return layers.IndexOf(layerName);
        }

        public static int GetMask(params string[] layerNames) => layerNames.Sum(n => 1 << NameToLayer(n));
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask) =>
            Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);

        // The nearest collider on a layer in the mask that the ray enters in front of its origin.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            direction = direction.normalized;
            foreach (Collider c in Engine.Active<Collider>().Where(c => (layerMask >> c.gameObject.layer & 1) != 0))
            {
                Vector3 o = c.transform.InverseTransformPoint(origin), d = c.transform.InverseTransformVector(direction);
                float near = float.NegativeInfinity, far = maxDistance, h = c.extent;
                for (int i = 0; i < 3; i++)
                {
                    if (MathF.Abs(d[i]) < 1e-9f)
                    {
                        if (MathF.Abs(o[i]) > h) far = -1;
                        continue;
                    }
                    float t1 = (-h - o[i]) / d[i], t2 = (h - o[i]) / d[i];
                    near = MathF.Max(near, MathF.Min(t1, t2));
                    far = MathF.Min(far, MathF.Max(t1, t2));
                }
                if (near >= 0 && near <= far)
                {
                    maxDistance = near;
                    hitInfo = new RaycastHit { point = origin + direction * near, distance = near, collider = c };
                }
            }
            return hitInfo.collider != null;
        }

        internal static void Reset() => touching.Clear();

        // Moves the bodies, then tells a trigger and a body with a Rigidbody when they start or stop overlapping.
        internal static void Step()
        {
            foreach (Rigidbody body in Engine.Active<Rigidbody>())
            {
                if (body.useGravity) body.velocity += gravity * Time.deltaTime;
                body.transform.position += body.velocity * Time.deltaTime;
            }
            List<(Collider c, Vector3 min, Vector3 max, bool body)> boxes = Engine.Active<Collider>().Select(c =>
            {
                float h = c.extent;
                Vector3[] corners = Enumerable.Range(0, 8).Select(i => c.transform.TransformPoint(
                    new Vector3((i & 1) == 0 ? -h : h, (i & 2) == 0 ? -h : h, (i & 4) == 0 ? -h : h))).ToArray();
                return (c, new Vector3(corners.Min(p => p.x), corners.Min(p => p.y), corners.Min(p => p.z)),
                    new Vector3(corners.Max(p => p.x), corners.Max(p => p.y), corners.Max(p => p.z)), c.GetComponent<Rigidbody>() != null);
            }).ToList();
            touching.RemoveWhere(p => !p.Item1.gameObject.activeInHierarchy || !p.Item2.gameObject.activeInHierarchy);
            for (int i = 0; i < boxes.Count; i++)
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    var (a, b) = (boxes[i], boxes[j]);
                    if (!(a.c.isTrigger || b.c.isTrigger) || !(a.body || b.body) || a.c.gameObject == b.c.gameObject) continue;
                    bool overlap = a.min.x <= b.max.x && b.min.x <= a.max.x && a.min.y <= b.max.y && b.min.y <= a.max.y && a.min.z <= b.max.z && b.min.z <= a.max.z;
                    string message = overlap && touching.Add((a.c, b.c)) ? "OnTriggerEnter" : !overlap && touching.Remove((a.c, b.c)) ? "OnTriggerExit" : null;
                    if (message == null) continue;
                    Engine.SendMessage(a.c.gameObject, message, b.c);
                    Engine.SendMessage(b.c.gameObject, message, a.c);
                }
        }
    }

    public enum KeyCode
    {
        None, Return, Escape, Space, A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow, DownArrow, RightArrow, LeftArrow, LeftShift, Mouse0, Mouse1, Mouse2
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        internal static Vector2 mouseDelta;
        public static Vector3 mousePosition;

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKey(string name) => GetKey(Key(name));
        public static bool GetKeyDown(string name) => GetKeyDown(Key(name));
        public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonUp(int button) => up.Contains(KeyCode.Mouse0 + button);

        public static float GetAxis(string axisName) => axisName switch
        {
            "Horizontal" => Pressed(KeyCode.D, KeyCode.RightArrow) - Pressed(KeyCode.A, KeyCode.LeftArrow),
            "Vertical" => Pressed(KeyCode.W, KeyCode.UpArrow) - Pressed(KeyCode.S, KeyCode.DownArrow),
            "Mouse X" => mouseDelta.x,
            "Mouse Y" => mouseDelta.y,
            _ => throw new ArgumentException("Input Axis " + axisName + " is not set up")
        };

        public static float GetAxisRaw(string axisName) => GetAxis(axisName);

        static float Pressed(KeyCode a, KeyCode b) => GetKey(a) || GetKey(b) ? 1 : 0;

        // Key names as the scripts write them ("escape", "left shift") or as KeyCode names.
        internal static KeyCode Key(string name) => Enum.Parse<KeyCode>(name.Replace(" ", ""), true);

        internal static void Hold(KeyCode key)
        {
            if (held.Add(key)) down.Add(key);
        }

        internal static void Release(KeyCode key)
        {
            if (held.Remove(key)) up.Add(key);
        }

        internal static void EndFrame()
        {
            down.Clear();
            up.Clear();
            mouseDelta = default;
        }
    }

    public enum CursorLockMode { None, Locked, Confined }

    public static class Cursor
    {
        public static CursorLockMode lockState;
    }

    public static class Time
    {
        public static int frameCount { get; internal set; }
        public static float deltaTime => 0.02f;
        public static float time => frameCount * deltaTime;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public static class Application
    {
        public static void Quit() => Engine.quit = true;
    }

    public static class RenderSettings
    {
        public static Material skybox;
    }

    public static class Gizmos
    {
        public static Color color;
        public static void DrawRay(Vector3 from, Vector3 direction) { }
    }

    // Kept in memory and written to a file on Save; "path" points it at another file.
    public static class PlayerPrefs
    {
        static string file = "PlayerPrefs.txt";
        static Dictionary<string, string> values;

        public static string path
        {
            get => file;
            set { file = value; values = null; }
        }

        static Dictionary<string, string> Values => values ??= File.Exists(file)
            ? File.ReadAllLines(file).Select(l => l.Split('=', 2)).ToDictionary(p => p[0], p => p[1])
            : new Dictionary<string, string>();

        public static void SetInt(string key, int value) => Values[key] = value.ToString();
        public static int GetInt(string key) => Values.TryGetValue(key, out string v) && int.TryParse(v, out int i) ? i : 0;
        public static void SetString(string key, string value) => Values[key] = value;
        public static string GetString(string key) => Values.TryGetValue(key, out string v) ? v : "";
        public static void Save() => File.WriteAllLines(file, Values.Select(p => p.Key + "=" + p.Value));
    }

    public class YieldInstruction
    {
        internal virtual bool keepWaiting => false;
    }

    public class WaitForSeconds : YieldInstruction
    {
        readonly float end;
        public WaitForSeconds(float seconds) { end = Time.time + seconds; }
        internal override bool keepWaiting => Time.time < end - 1e-4f;
    }

    public class WaitUntil : YieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
        internal override bool keepWaiting => !predicate();
    }
}
