// Stand-in for Unity's modules (UnityEngine): input, camera, physics, navigation, animation,
// audio, rendering data, PlayerPrefs, Application and Resources. Plain versions that keep the
// state the game scripts read back; nothing is drawn or heard.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public enum KeyCode { None, Space, Escape }
    public enum ForceMode { Force, Impulse }

    public static class Input
    {
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        public static bool GetKey(KeyCode key) { return down.Contains(key); }
        /// <summary>
        /// Unlike Unity, where GetKeyDown is true only in the frame the key went down, here it is
        /// the same as GetKey; since EndFrame clears the set, a press lasts one frame either way.
        /// </summary>
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        /// <summary>The host presses a key for the coming frame.</summary>
        public static void PressKey(KeyCode key) { down.Add(key); }
        internal static void EndFrame() { down.Clear(); }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
        public static Camera main
        {
            get
            {
                foreach (GameObject go in Engine.Live())
                {
                    Camera cam = go.tag == "MainCamera" ? go.GetComponent<Camera>() : null;
                    if (cam != null && cam.enabled) return cam;
                }
                return null;
            }
        }
        /// <summary>A pinhole projection onto a 1280 x 720 screen.</summary>
        public Vector3 WorldToScreenPoint(Vector3 point)
        {
            Vector3 l = Quaternion.Inverse(transform.rotation) * (point - transform.position);
            float f = 360f / Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2);
            return new Vector3(640 + l.x / l.z * f, 360 + l.y / l.z * f, l.z);
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float drag;
        public bool isKinematic, useGravity = true;
        /// <summary>
        /// The position is set at once; Unity moves the body there during the next physics step.
        /// </summary>
        public void MovePosition(Vector3 position) { transform.position = position; }
        /// <summary>
        /// The mode is ignored and the force is added straight to velocity, with no mass or time
        /// step; Unity scales Force by the time step and mass, and Impulse by mass.
        /// </summary>
        public void AddForce(Vector3 force, ForceMode mode) { velocity += force; }
    }

    /// <summary>Shapes are spheres (a capsule by its larger half-extent) and axis-aligned boxes.</summary>
    public abstract class Collider : Behaviour
    {
        public bool isTrigger;
        public Vector3 center;
        internal Vector3 Center { get { return transform.TransformPoint(center); } }
        internal abstract Vector3 Closest(Vector3 point);
        internal bool Contains(Vector3 point) { return Vector3.Distance(Closest(point), point) < 1e-4f; }
        internal bool Overlaps(Collider other)
        {
            BoxCollider a = this as BoxCollider, b = other as BoxCollider;
            if (a != null && b != null)
            {
                Vector3 d = a.Center - b.Center, e = a.Half + b.Half;
                return Math.Abs(d.x) <= e.x && Math.Abs(d.y) <= e.y && Math.Abs(d.z) <= e.z;
            }
            if (a != null) return other.Overlaps(this);
            Vector3 c = Center;
            return Vector3.Distance(other.Closest(c), c) <= Radius;
        }
        internal virtual float Radius { get { return 0; } }
        protected float Scale { get { Vector3 s = transform.lossyScale; return Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))); } }
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        internal override float Radius { get { return radius * Scale; } }
        internal override Vector3 Closest(Vector3 p)
        {
            Vector3 d = p - Center;
            return d.magnitude <= Radius ? p : Center + d / d.magnitude * Radius;
        }
    }

    public class CapsuleCollider : SphereCollider
    {
        public float height = 2;
        internal override float Radius { get { return Math.Max(radius, height / 2) * Scale; } }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        internal Vector3 Half { get { Vector3 s = Vector3.Scale(size, transform.lossyScale) / 2; return new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)); } }
        internal override Vector3 Closest(Vector3 p)
        {
            Vector3 c = Center, h = Half;
            return new Vector3(Mathf.Clamp(p.x, c.x - h.x, c.x + h.x), Mathf.Clamp(p.y, c.y - h.y, c.y + h.y), Mathf.Clamp(p.z, c.z - h.z, c.z + h.z));
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Collider collider;
        public float distance;
    }

    public static class Physics
    {
        static IEnumerable<Collider> All() { return Engine.Live().SelectMany(g => g.GetComponents<Collider>()).Where(c => c.enabled); }

        public static Collider[] OverlapSphere(Vector3 position, float radius)
        {
            return All().Where(c => Vector3.Distance(c.Closest(position), position) <= radius).ToArray();
        }

        public static bool Linecast(Vector3 start, Vector3 end) { RaycastHit hit; return Linecast(start, end, out hit); }

        /// <summary>A collider that holds the start point is not hit, as in Unity.</summary>
        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit();
            float length = Vector3.Distance(start, end), best = float.MaxValue;
            int steps = Math.Max(1, (int)(length / 0.05f));
            foreach (Collider c in All().Where(c => !c.Contains(start)))
                for (int i = 1; i <= steps; i++)
                {
                    Vector3 p = Vector3.Lerp(start, end, (float)i / steps);
                    if (!c.Contains(p)) continue;
                    if (i * length / steps < best) hitInfo = new RaycastHit { point = p, collider = c, distance = best = i * length / steps };
                    break;
                }
            return hitInfo.collider != null;
        }
    }

    /// <summary>Moves its object straight toward the destination at its speed while enabled.</summary>
    public class NavMeshAgent : MonoBehaviour
    {
        /// <summary>
        /// Nothing in this stub reads acceleration, and the agent moves at full speed at once;
        /// Unity's agent speeds up at this rate.
        /// </summary>
        public float speed = 3.5f, acceleration = 8;
        bool moving;
        Vector3 destination;
        public bool SetDestination(Vector3 target) { destination = target; moving = true; return true; }
        public void Stop() { moving = false; }
        void Update()
        {
            if (!moving) return;
            transform.position = Vector3.MoveTowards(transform.position, destination, speed * Time.deltaTime);
            if (transform.position == destination) moving = false;
        }
    }

    public class NavMeshObstacle : Behaviour { }

    public class NavMeshPath { public Vector3[] corners = new Vector3[0]; }

    public static class NavMesh
    {
        public const int AllAreas = -1;
        /// <summary>Every path is the straight line between the two points.</summary>
        public static bool CalculatePath(Vector3 source, Vector3 target, int areaMask, NavMeshPath path)
        {
            path.corners = new[] { source, target };
            return true;
        }
    }

    public class Animator : Behaviour
    {
        Dictionary<string, float> floats = new Dictionary<string, float>();
        public List<string> triggers = new List<string>();
        public void SetFloat(string name, float value) { floats[name] = value; }
        public float GetFloat(string name) { float v; return floats.TryGetValue(name, out v) ? v : 0; }
        public void SetTrigger(string name) { triggers.Add(name); }
        internal override void Cloned() { floats = new Dictionary<string, float>(floats); triggers = new List<string>(triggers); }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public class ParticleSystem : Component
    {
        public float startRotation;
        public bool isPlaying;
        public void Play() { isPlaying = true; }
    }

    public class Material : Object { public Color color = Color.white; }

    public class SkinnedMeshRenderer : Component
    {
        public Material material = new Material();
        internal override void Cloned() { material = new Material { color = material.color }; }
    }

    public class Sprite : Object { public Sprite(string name) { this.name = name; } }

    public class TextAsset : Object
    {
        public string text { get; private set; }
        public TextAsset(string text) { this.text = text; }
    }

    /// <summary>Kept in a JSON file (path), written by Save and DeleteAll, so progress survives a restart.</summary>
    public static class PlayerPrefs
    {
        public static string path = "PlayerPrefs.json";
        static Dictionary<string, string> data;
        static string loadedFrom;
        static Dictionary<string, string> Data
        {
            get
            {
                if (data == null || loadedFrom != path)
                {
                    loadedFrom = path;
                    data = File.Exists(path) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path)) : new Dictionary<string, string>();
                }
                return data;
            }
        }
        static string Get(string key) { string v; return Data.TryGetValue(key, out v) ? v : null; }
        static void Set(string key, string value) { Data[key] = value; }
        /// <summary>
        /// A key stored with SetString as text that is no number makes int.Parse throw here, and
        /// float.Parse in GetFloat likewise, where Unity's getters give the default value.
        /// </summary>
        public static int GetInt(string key, int defaultValue = 0) { string v = Get(key); return v == null ? defaultValue : int.Parse(v, CultureInfo.InvariantCulture); }
        public static void SetInt(string key, int value) { Set(key, value.ToString(CultureInfo.InvariantCulture)); }
        public static float GetFloat(string key, float defaultValue = 0) { string v = Get(key); return v == null ? defaultValue : float.Parse(v, CultureInfo.InvariantCulture); }
        public static void SetFloat(string key, float value) { Set(key, value.ToString("R", CultureInfo.InvariantCulture)); }
        public static string GetString(string key, string defaultValue = "") { return Get(key) ?? defaultValue; }
        public static void SetString(string key, string value) { Set(key, value); }
        public static bool HasKey(string key) { return Get(key) != null; }
        public static void DeleteKey(string key) { Data.Remove(key); }
        public static void DeleteAll() { Data.Clear(); Save(); }
        public static void Save() { File.WriteAllText(path, JsonSerializer.Serialize(Data)); }
    }

    public sealed class AsyncOperation { }

    public static class Application
    {
        public static string loadedLevelName = "";
        /// <summary>Quit and OpenURL are only recorded here, for the host to read.</summary>
        public static bool quitRequested;
        public static string openedURL;
        /// <summary>Engine.LoadTime of game time later, at the end of that frame, the scene the host registered under this name replaces the current one.</summary>
        public static AsyncOperation LoadLevelAsync(string name) { Engine.pendingScene = name; Engine.pendingDue = Time.time + Engine.LoadTime; return new AsyncOperation(); }
        public static void Quit() { quitRequested = true; }
        public static void OpenURL(string url) { openedURL = url; }
        internal static void Reset() { loadedLevelName = ""; quitRequested = false; openedURL = null; }
    }

    public static class Resources
    {
        /// <summary>A prefab the host registered, a text asset from the Resources folder, or else a
        /// blank placeholder named after the path, as missing art is.</summary>
        public static Object Load(string path) { return Engine.Load(path); }
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>Only the namespace is used by the scripts.</summary>
    public static class SceneManager { }
}
