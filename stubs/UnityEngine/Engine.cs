// A plain stand-in of the Unity engine for running these scripts here: time, input, screen,
// camera, raycasts against sphere colliders, rendering state and small services. Draws nothing;
// not the engine.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>
        /// Every frame lasts exactly this long, and time is frameCount times it, so 60 frames make
        /// one second; in Unity deltaTime is a property that changes from frame to frame.
        /// </summary>
        public const float deltaTime = 1f / 60;
        public static int frameCount { get; internal set; }
        public static float time => frameCount * deltaTime;
    }

    public static class Input
    {
        static bool[] wanted = new bool[3], now = new bool[3], before = new bool[3];
        public static Vector3 mousePosition { get; set; }
        public static Gyroscope gyro { get; private set; } = new Gyroscope();

        /// <summary>
        /// The caller holds or releases a button; the next frame sees the change.
        /// </summary>
        public static void SetMouseButton(int button, bool held) => wanted[button] = held;
        public static bool GetMouseButton(int button) => now[button];
        public static bool GetMouseButtonDown(int button) => now[button] && !before[button];
        public static bool GetMouseButtonUp(int button) => !now[button] && before[button];

        internal static void Step()
        {
            before = now;
            now = (bool[])wanted.Clone();
        }

        internal static void Reset()
        {
            wanted = new bool[3];
            now = new bool[3];
            before = new bool[3];
            mousePosition = Vector3.zero;
            gyro = new Gyroscope();
        }
    }

    public class Gyroscope
    {
        public bool enabled;
        public float updateInterval;
        /// <summary>
        /// The attitude stays identity unless a caller assigns it, whatever enabled says; in Unity
        /// it is a read-only reading from the device.
        /// </summary>
        public Quaternion attitude = Quaternion.identity;
    }

    public static class Screen
    {
        public static int width { get; set; } = 1920;
        public static int height { get; set; } = 1080;
        public static float dpi { get; set; } = 96;
    }

    public static class SystemInfo
    {
        public static bool supportsGyroscope { get; set; }
    }

    public static class Application
    {
        public static bool isPlaying { get; set; } = true;
        public static bool runInBackground { get; set; }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live only in this dictionary, which StandIn.Clear empties; Unity keeps them
        /// between runs.
        /// </summary>
        internal static readonly Dictionary<string, int> values = new Dictionary<string, int>();
        public static int GetInt(string key, int defaultValue) => values.TryGetValue(key, out int v) ? v : defaultValue;
        public static void SetInt(string key, int value) => values[key] = value;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
    }

    public class YieldInstruction
    {
    }

    public class WaitForEndOfFrame : YieldInstruction
    {
    }

    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public struct Ray
    {
        public Vector3 origin, direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Collider collider;
        internal float distance;
    }

    /// <summary>
    /// A perspective view along its +Z; fieldOfView is vertical, in degrees.
    /// </summary>
    public class Camera : Behaviour
    {
        public float fieldOfView = 60;

        /// <summary>
        /// The first active Camera found counts as the main one; Unity picks an enabled camera
        /// tagged MainCamera and gives null when none is tagged.
        /// </summary>
        public static Camera main => Object.FindObjectOfType<Camera>();

        float tan => MathF.Tan(fieldOfView / 2 / Quaternion.Deg);
        float aspect => (float)Screen.width / Screen.height;

        public Ray ScreenPointToRay(Vector3 pos)
        {
            var local = new Vector3((pos.x / Screen.width * 2 - 1) * tan * aspect, (pos.y / Screen.height * 2 - 1) * tan, 1);
            return new Ray(transform.position, transform.rotation * local);
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            return new Vector3(p.x / (p.z * tan * aspect) / 2 + 0.5f, p.y / (p.z * tan) / 2 + 0.5f, p.z);
        }
    }

    public abstract class Collider : Component
    {
        internal abstract bool Hit(Ray ray, out RaycastHit hit);
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;

        /// <summary>
        /// A ray that starts inside the sphere does not hit it.
        /// </summary>
        internal override bool Hit(Ray ray, out RaycastHit hit)
        {
            Vector3 o = ray.origin - (transform.position + center);
            float b = Vector3.Dot(o, ray.direction), disc = b * b - Vector3.Dot(o, o) + radius * radius;
            float t = -b - MathF.Sqrt(Math.Max(disc, 0));
            hit = new RaycastHit { point = ray.origin + ray.direction * t, collider = this, distance = t };
            return disc >= 0 && t >= 0;
        }
    }

    public static class Physics
    {
        public static RaycastHit[] RaycastAll(Ray ray)
        {
            var hits = new List<RaycastHit>();
            foreach (var c in StandIn.ActiveComponents().OfType<Collider>())
            {
                if (c.Hit(ray, out RaycastHit hit)) hits.Add(hit);
            }
            // Hits come sorted nearest first; Unity's RaycastAll returns them in no set order.
            return hits.OrderBy(h => h.distance).ToArray();
        }
    }

    public class Texture : Object
    {
        public int width { get; }
        public int height { get; }

        internal Texture(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) : base(width, height)
        {
        }
    }

    public struct WebCamDevice
    {
        public string name { get; internal set; }
    }

    /// <summary>
    /// The feed of the one stand-in camera; it has no pixels.
    /// </summary>
    public class WebCamTexture : Texture
    {
        public static WebCamDevice[] devices => new[] { new WebCamDevice { name = "Stand-in camera" } };
        public bool isPlaying { get; private set; }

        public WebCamTexture() : base(640, 480)
        {
        }

        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class Material : Object
    {
        public Texture mainTexture;

        public Material()
        {
        }

        public Material(Material source) => mainTexture = source?.mainTexture;
    }

    public class Renderer : Component
    {
        public Material sharedMaterial;
        Material own;

        /// <summary>
        /// The renderer's own copy of its material, made on first use.
        /// </summary>
        public Material material => own ??= sharedMaterial = new Material(sharedMaterial);
    }

    public class MeshRenderer : Renderer
    {
    }

    public class Animator : Behaviour
    {
        /// <summary>
        /// The triggers set so far, in order, for the caller to read.
        /// </summary>
        public readonly List<string> triggers = new List<string>();

        public void SetTrigger(string name) => triggers.Add(name);
    }

    public class AudioSource : Behaviour
    {
        public bool playOnAwake = true;
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;
        public void Pause() => isPlaying = false;
    }
}
