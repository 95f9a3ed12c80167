// Stand-in for the Unity engine: camera, sound, pictures and layers. Nothing is drawn or heard:
// each part keeps what it is given.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

public class Camera : Behaviour
{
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
    public bool GetBool(string name) => _bools.GetValueOrDefault(name);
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
