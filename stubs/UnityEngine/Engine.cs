// Stand-in for the Unity engine: the frame loop, time, coroutines and input, run by the start and the tests, and
// the camera, sound and picture parts, which draw and play nothing: each keeps what it is given.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public static class Engine
{
    public static readonly List<GameObject> Scene = new();
    internal static readonly List<(double time, Object obj)> later = new();
    static readonly List<Routine> routines = new();
    internal static double time, realtime;
    static int frames;
    const double Eps = 1e-4;

    class Routine
    {
        public MonoBehaviour owner;
        public IEnumerator body;
        public double gameDue, realDue;
        public int frame;
    }

    // Runs one frame of 0.02 s with these keys held.
    public static void Frame(params KeyCode[] held)
    {
        Input.Hold(held);
        frames++;
        Time.deltaTime = 0.02f * Time.timeScale;
        time += Time.deltaTime;
        realtime += 0.02;
        List<MonoBehaviour> fresh = All<MonoBehaviour>().Where(b => !b.awoken).ToList();
        fresh.ForEach(b => { b.awoken = true; Call(b, "Awake"); });
        // Start runs here even on a disabled behaviour; Unity waits until it is enabled.
        fresh.ForEach(b => Call(b, "Start"));
        if (Time.timeScale > 0)
        {
            // Unity runs FixedUpdate on its own fixed timestep, zero or more times a frame; this
            // stub runs it once per frame while the time scale is above zero.
            All<MonoBehaviour>().ForEach(b => Call(b, "FixedUpdate", null, true));
            Physics2D.Step();
        }
        All<MonoBehaviour>().ForEach(b => Call(b, "Update", null, true));
        foreach (Routine r in routines.ToList())
        {
            if (r.owner.destroyed) routines.Remove(r);
            else if (r.frame < frames && time + Eps >= r.gameDue && realtime + Eps >= r.realDue && !Advance(r)) routines.Remove(r);
        }
        foreach (var l in later.Where(l => l.time <= time + Eps).ToList())
        {
            later.Remove(l);
            Object.Destroy(l.obj);
        }
    }

    internal static List<T> All<T>() => Scene.ToList().SelectMany(g => g.components).OfType<T>().ToList();

    internal static void Call(MonoBehaviour b, string name, object arg = null, bool update = false)
    {
        if (b.destroyed || (update && !b.enabled)) return;
        MethodInfo m = b.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        m?.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { arg });
    }

    internal static void Start(MonoBehaviour owner, IEnumerator body)
    {
        Routine r = new() { owner = owner, body = body };
        if (Advance(r)) routines.Add(r);
    }

    static bool Advance(Routine r)
    {
        if (!r.body.MoveNext()) return false;
        r.frame = frames;
        r.gameDue = r.body.Current is WaitForSeconds w ? time + w.seconds : 0;
        r.realDue = r.body.Current is WaitForSecondsRealtime rt ? realtime + rt.seconds : 0;
        return true;
    }
}

public static class Time
{
    public static float deltaTime, timeScale = 1;
    public static float time => (float)Engine.time;
}

public class WaitForSeconds
{
    public readonly float seconds;
    public WaitForSeconds(float seconds) => this.seconds = seconds;
}

public class WaitForSecondsRealtime
{
    public readonly float seconds;
    public WaitForSecondsRealtime(float seconds) => this.seconds = seconds;
}

public enum KeyCode
{
    A, B, D, W, Space, LeftArrow, RightArrow, Mouse0
}

public static class Input
{
    static HashSet<KeyCode> _held = new(), _was = new();
    public static Vector3 mousePosition { get; set; }

    internal static void Hold(KeyCode[] keys)
    {
        _was = _held;
        _held = new HashSet<KeyCode>(keys);
    }

    public static bool GetKey(KeyCode key) => _held.Contains(key);
    public static bool GetKeyDown(KeyCode key) => GetKey(key) && !_was.Contains(key);

    /// <summary>
    /// The axis name is ignored and the value jumps straight to -1, 0 or 1, where Unity smooths
    /// keyboard axes and throws on an unknown axis name.
    /// </summary>
    public static float GetAxis(string axisName) =>
        (GetKey(KeyCode.D) || GetKey(KeyCode.RightArrow) ? 1 : 0) - (GetKey(KeyCode.A) || GetKey(KeyCode.LeftArrow) ? 1 : 0);
}

public class Camera : Behaviour
{
    /// <summary>
    /// Any camera counts here; Unity returns the first enabled one tagged MainCamera.
    /// </summary>
    public static Camera main => FindObjectOfType<Camera>();

    // An orthographic view of 1920 x 1080 pixels, 5 world units from its centre to its top.
    public Vector3 ScreenToWorldPoint(Vector3 position) => transform.position + new Vector3(position.x - 960, position.y - 540) * (5f / 540);
}

public class AudioClip : Object { }

public class AudioSource : Behaviour
{
    public float pitch = 1;

    public void Play() { }
    public void Stop() { }
    public void PlayOneShot(AudioClip clip, float volumeScale = 1) { }
}

public class Animator : Behaviour
{
    readonly Dictionary<string, bool> _bools = new();

    public void SetBool(string name, bool value) => _bools[name] = value;
}

public class Material : Object
{
    public Color color = Color.white;
}

public class SpriteRenderer : Component
{
    public bool flipX, enabled = true;
    public Color color = Color.white;
    public Material material = new();
}

public class ParticleSystem : Component
{
    public void Play() { }
}

public struct LayerMask
{
    // Unity's built-in layers, then this game's own from 8 on.
    static readonly string[] _layers = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null, "Player", "Baby", "Baby2" };

    public static int NameToLayer(string layerName) => System.Array.IndexOf(_layers, layerName);
    public static int GetMask(params string[] layerNames) => layerNames.Select(NameToLayer).Where(l => l >= 0).Sum(l => 1 << l);
}
