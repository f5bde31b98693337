// Stand-in for the Unity engine: a plain scene, frame loop, coroutines and printed output, just
// enough for the scripts in src/ to run outside Unity. Nothing is rendered, heard or simulated.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            // Only a GameObject can be copied here, and each component is a shallow
            // MemberwiseClone; Unity accepts any Object and deep-copies serialized fields.
            var o = (GameObject)original;
            var g = new GameObject(o.name + "(Clone)");
            g.transform.position = position;
            foreach (var c in o.components) if (!(c is Transform)) g.components.Add(c.Copy(g));
            // Start runs right away, unlike Unity, which defers Start until just before the
            // clone's first Update.
            g.SendMessage("Awake");
            g.SendMessage("Start");
            return g;
        }

        public static void Destroy(Object obj, float t) => Engine.destroys.Add((obj as GameObject, Time.frame + Engine.Frames(t)));
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        public Transform transform;

        public GameObject(string name) { this.name = name; transform = AddComponent<Transform>(); Engine.Scene.Add(this); }
        public bool activeSelf { get; private set; } = true;
        /// <summary>
        /// No OnEnable or OnDisable is sent, unlike Unity, whose SetActive calls them on the
        /// object's scripts.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T AddComponent<T>() where T : Component, new() { var c = new T { gameObject = this }; components.Add(c); return c; }

        // Calls the named method, private or public, on every component, as Unity calls its messages.
        public void SendMessage(string message, object arg = null)
        {
            foreach (var c in components.ToArray())
            {
                var m = c.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (m != null) m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { arg });
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        internal Component Copy(GameObject g) { var c = (Component)MemberwiseClone(); c.gameObject = g; return c; }
    }

    public class Transform : Component { public Vector3 position; }
    public class Collider : Component { }
    public class Collision { public GameObject gameObject; }
    public class AudioClip : Object { }
    public class Sprite : Object { }
    public class WaitForEndOfFrame { }
    public class WaitForSeconds { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
    public struct Quaternion { public static Quaternion identity; }
    public enum ForceMode { VelocityChange }
    public enum KeyCode { None, Escape }

    public class MonoBehaviour : Component
    {
        /// <summary>
        /// Returns nothing, unlike Unity's StartCoroutine, which returns a Coroutine; as in Unity,
        /// the first step runs at once.
        /// </summary>
        public void StartCoroutine(IEnumerator routine) { var r = new Engine.Routine { owner = this, it = routine }; Engine.routines.Add(r); r.Run(); }
        public void StopAllCoroutines() => Engine.routines.RemoveAll(r => r.owner == this);
    }

    // The frame loop that the host drives: frames of 0.02 s of game time.
    public static class Engine
    {
        public static List<GameObject> Scene = new List<GameObject>();
        public static bool Quit;
        internal static List<Routine> routines = new List<Routine>();
        internal static List<(GameObject obj, long frame)> destroys = new List<(GameObject, long)>();

        internal class Routine
        {
            internal MonoBehaviour owner;
            internal IEnumerator it;
            internal long due;

            internal void Run()
            {
                if (!it.MoveNext()) { routines.Remove(this); return; }
                var w = it.Current as WaitForSeconds;
                due = Time.frame + (w == null ? 1 : Math.Max(1, Frames(w.seconds)));
            }
        }

        internal static long Frames(double seconds) => (long)Math.Round(seconds / 0.02);

        public static void Wait(double seconds) { for (long n = Frames(seconds); n > 0 && !Quit; n--) Frame(); }

        public static void Frame()
        {
            Time.frame++;
            foreach (var g in Scene.ToArray()) if (g.activeSelf) g.SendMessage("Update");
            foreach (var r in routines.ToArray()) if (r.due <= Time.frame && routines.Contains(r)) r.Run();
            foreach (var d in destroys.ToArray()) if (d.frame <= Time.frame) { destroys.Remove(d); Scene.Remove(d.obj); }
            Input.released = KeyCode.None;
        }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
        public Vector3 normalized { get { float m = magnitude; return m > 1e-5f ? this * (1 / m) : zero; } }
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float f) => new Vector3(a.x * f, a.y * f, a.z * f);
        public static Vector3 operator *(float f, Vector3 a) => a * f;
        public static bool operator ==(Vector3 a, Vector3 b) => (a - b).magnitude < 1e-5f;
        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
        public override string ToString() => string.Format("({0:F2}, {1:F2}, {2:F2})", x, y, z);
    }

    public static class Mathf
    {
        public const float Deg2Rad = (float)(Math.PI / 180);
        public static float Tan(float f) => (float)Math.Tan(f);
        public static float Sin(float f) => (float)Math.Sin(f);
        public static float Sqrt(float f) => (float)Math.Sqrt(f);
        public static float PingPong(float t, float length) { float r = t % (2 * length); return length - Math.Abs(r - length); }
    }

    public static class Physics { public static Vector3 gravity = new Vector3(0, -9.81f, 0); }
    public static class Time { internal static long frame; public static float time => (float)(frame * 0.02); }
    public static class Random { public static float Range(float min, float max) => min + (float)System.Random.Shared.NextDouble() * (max - min); }
    public static class Input { internal static KeyCode released; public static bool GetKeyUp(KeyCode key) => key == released; }
    public static class Debug { public static void Log(object message) => Console.WriteLine(message); }
    public static class AudioListener { public static float volume = 1; }

    public static class Application
    {
        public static void OpenURL(string url) => Debug.Log("open URL " + url);
        public static void Quit() => Engine.Quit = true;
    }

    public class AudioSource : Component
    {
        public void PlayOneShot(AudioClip clip, float volumeScale = 1) => Debug.Log(gameObject.name + " plays " + clip.name + " at volume " + volumeScale * AudioListener.volume);
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity;
        /// <summary>
        /// The velocity is never integrated and no gravity applies, so a body never moves; in
        /// Unity, physics moves it every step.
        /// </summary>
        public void AddForce(Vector3 force, ForceMode mode) => velocity += force;
    }

    public class ParticleSystem : Component { public void Play() => Debug.Log(gameObject.name + " plays"); }
}

namespace UnityEngine.UI
{
    public class Image : Component { public float fillAmount; public Sprite sprite; }
    public class Text : Component { public string text; }
}
