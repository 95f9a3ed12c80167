// Stand-in for the Unity engine: objects, components and the scene.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

public class Object
{
    public string name;
    internal bool destroyed;

    public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || (a is null ? b.destroyed : b is null && a.destroyed);
    public static bool operator !=(Object a, Object b) => !(a == b);

    public static void Destroy(Object obj, float t = 0)
    {
        // A zero delay destroys the object at once here; Unity waits until the end of the frame.
        if (t > 0) Engine.later.Add((Engine.time + t, obj));
        else obj.Kill();
    }

    internal virtual void Kill() => destroyed = true;

    internal Object Clone() => (Object)MemberwiseClone();

    public static T FindObjectOfType<T>() where T : Object => Engine.All<T>().FirstOrDefault();

    public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
    {
        GameObject copy = original.Copy();
        copy.transform.position = position;
        copy.transform.rotation = rotation;
        return copy;
    }
}

public class GameObject : Object
{
    public string tag = "Untagged";
    public int layer;
    public readonly Transform transform;
    internal readonly List<Component> components = new();

    public GameObject(string name)
    {
        this.name = name;
        transform = AddComponent<Transform>();
        Engine.Scene.Add(this);
    }

    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    public T AddComponent<T>() where T : Component, new()
    {
        // Awake is not run here, unlike Unity, which calls it inside AddComponent.
        T c = new() { gameObject = this };
        components.Add(c);
        return c;
    }

    // Keeps this object and its children out of the scene, as an asset for Instantiate to copy.
    public GameObject AsPrefab()
    {
        Engine.Scene.Remove(this);
        transform.children.ForEach(c => c.gameObject.AsPrefab());
        return this;
    }

    internal GameObject Copy()
    {
        GameObject copy = new(name) { tag = tag, layer = layer };
        foreach (Component c in components.Where(c => c is not Transform))
        {
            // This is a shallow copy: references into the original's hierarchy still point there,
            // while Unity redirects them to the copies.
            Component k = (Component)c.Clone();
            k.gameObject = copy;
            copy.components.Add(k);
        }
        copy.transform.localScale = transform.localScale;
        foreach (Transform child in transform.children)
        {
            Transform t = child.gameObject.Copy().transform;
            t.parent = copy.transform;
            t.localPosition = child.localPosition;
        }
        return copy;
    }

    internal override void Kill()
    {
        base.Kill();
        Engine.Scene.Remove(this);
        transform.children.ToList().ForEach(c => c.gameObject.Kill());
        components.ToList().ForEach(c => c.Kill());
    }
}

public class Component : Object
{
    public GameObject gameObject;
    public Transform transform => gameObject.transform;
    public string tag => gameObject.tag;

    public T GetComponent<T>() => gameObject.GetComponent<T>();

    public void SendMessage(string methodName, object value)
    {
        foreach (MonoBehaviour b in gameObject.components.OfType<MonoBehaviour>().ToList()) Engine.Call(b, methodName, value);
    }

    internal override void Kill()
    {
        base.Kill();
        gameObject.components.Remove(this);
    }
}

public class Behaviour : Component
{
    public bool enabled = true;
}

public class MonoBehaviour : Behaviour
{
    internal bool awoken;

    public void StartCoroutine(IEnumerator routine) => Engine.Start(this, routine);

    public void InvokeRepeating(string methodName, float time, float repeatRate) => StartCoroutine(Repeat(methodName, time, repeatRate));

    IEnumerator Repeat(string methodName, float time, float repeatRate)
    {
        yield return new WaitForSeconds(time);
        while (true)
        {
            Engine.Call(this, methodName);
            yield return new WaitForSeconds(repeatRate);
        }
    }
}

public class Transform : Component
{
    Transform _parent;
    internal readonly List<Transform> children = new();
    public Vector3 localPosition;
    public Vector3 localScale = Vector3.one;
    public Quaternion rotation = Quaternion.identity;

    public Vector3 position
    {
        // Adds parent positions only; Unity also applies the parents' rotation and scale.
        get => _parent == null ? localPosition : _parent.position + localPosition;
        set => localPosition = _parent == null ? value : value - _parent.position;
    }

    public Transform parent
    {
        get => _parent;
        set
        {
            Vector3 p = position;
            _parent?.children.Remove(this);
            _parent = value;
            _parent?.children.Add(this);
            position = p;
        }
    }

    public Transform root => _parent == null ? this : _parent.root;

    public void Rotate(Vector3 eulers) => rotation.eulerAngles += eulers;
}

public class SerializeField : Attribute { }

public class RequireComponent : Attribute
{
    /// <summary>
    /// The type is ignored here; Unity adds the required component along with this one.
    /// </summary>
    public RequireComponent(Type type) { }
}
