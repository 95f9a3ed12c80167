// Stand-in for the Unity engine's 2D physics: moving bodies, axis-aligned boxes, contact messages, BoxCast.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

public class PhysicsMaterial2D : Object { }

public class Rigidbody2D : Component
{
    public Vector2 velocity;
    public float gravityScale = 1;
    public bool simulated = true;
}

public class Collider2D : Behaviour
{
    public bool isTrigger;
    public PhysicsMaterial2D sharedMaterial;

    // The body on this object or on the nearest parent.
    internal Rigidbody2D body => Body(transform);

    static Rigidbody2D Body(Transform t) => t == null ? null : t.GetComponent<Rigidbody2D>() ?? Body(t.parent);
}

public class BoxCollider2D : Collider2D
{
    public Vector2 size = new(1, 1);
}

public class Collision2D
{
    public GameObject gameObject;
}

public struct RaycastHit2D
{
    public Collider2D collider;
}

public static class Physics2D
{
    const float Eps = 1e-3f;
    static HashSet<(BoxCollider2D, BoxCollider2D)> _touching = new();

    internal static void Step()
    {
        float dt = Time.deltaTime;
        foreach (Rigidbody2D b in Engine.All<Rigidbody2D>().Where(b => b.simulated))
        {
            b.velocity += Vector2.up * (-9.81f * b.gravityScale * dt);
            b.transform.position += (Vector3)(b.velocity * dt);
        }

        List<BoxCollider2D> all = Colliders();
        // Bodies are pushed out of body-less colliders only, so two bodies pass through each
        // other, unlike in Unity.
        foreach (BoxCollider2D c in all.Where(c => !c.isTrigger && c.body != null))
        {
            foreach (BoxCollider2D wall in all.Where(w => !w.isTrigger && w.body == null))
            {
                Vector2 o = Overlap(c.transform.position, c.size, wall), d = c.transform.position - wall.transform.position;
                if (o.x <= 0 || o.y <= 0) continue;
                Vector2 v = c.body.velocity;
                c.body.transform.position += o.x < o.y ? new Vector3(d.x < 0 ? -o.x : o.x, 0) : new Vector3(0, d.y < 0 ? -o.y : o.y);
                c.body.velocity = o.x < o.y ? new Vector2(0, v.y) : new Vector2(v.x, 0);
            }
        }

        // Each ordered pair tells its first collider's object about the second.
        HashSet<(BoxCollider2D, BoxCollider2D)> touching = new();
        foreach (BoxCollider2D a in all)
        {
            foreach (BoxCollider2D b in all.Where(b => (a.body != null || b.body != null) && a.body != b.body && !Ignored(a, b)))
            {
                Vector2 o = Overlap(a.transform.position, a.size, b);
                if (o.x < -Eps || o.y < -Eps) continue;
                touching.Add((a, b));
                bool enter = !_touching.Contains((a, b));
                // Collisions send only Enter here; Unity also sends OnCollisionStay2D and
                // OnCollisionExit2D.
                if (a.isTrigger || b.isTrigger) a.SendMessage(enter ? "OnTriggerEnter2D" : "OnTriggerStay2D", b);
                else if (enter) a.SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = b.gameObject });
            }
        }
        foreach ((BoxCollider2D a, BoxCollider2D b) in _touching.Where(p => !touching.Contains(p) && (p.Item1.isTrigger || p.Item2.isTrigger)))
        {
            a.SendMessage("OnTriggerExit2D", b);
        }
        _touching = touching;
    }

    /// <summary>
    /// The angle is ignored, and the hit returned is the one whose collider centre is nearest, not
    /// the first along the sweep as in Unity.
    /// </summary>
    public static RaycastHit2D BoxCast(Vector2 origin, Vector2 size, float angle, Vector2 direction, float distance, int layerMask)
    {
        Vector2 way = direction.normalized * distance;
        Vector2 swept = size + new Vector2(Mathf.Abs(way.x), Mathf.Abs(way.y));
        return new RaycastHit2D
        {
            collider = Colliders()
                .Where(c => !c.isTrigger && (layerMask & 1 << c.gameObject.layer) != 0)
                .Where(c => Overlap(origin + way / 2, swept, c) is { x: > 0, y: > 0 })
                .OrderBy(c => ((Vector2)c.transform.position - origin).magnitude)
                .FirstOrDefault()
        };
    }

    // How far the box overlaps the collider on each axis (below 0: the gap).
    static Vector2 Overlap(Vector2 centre, Vector2 size, BoxCollider2D other)
    {
        // Transform scale and collider offset are ignored here; Unity scales the box by the
        // transform.
        Vector2 d = centre - (Vector2)other.transform.position;
        return (size + other.size) / 2 - new Vector2(Mathf.Abs(d.x), Mathf.Abs(d.y));
    }

    // This game's layer collision matrix, as its Unity project settings would hold it: the baby in her
    // cool-down (layer "Baby2") does not touch the mother.
    static bool Ignored(Collider2D a, Collider2D b) => (1 << a.gameObject.layer | 1 << b.gameObject.layer) == LayerMask.GetMask("Player", "Baby2");

    static List<BoxCollider2D> Colliders() => Engine.All<BoxCollider2D>().Where(c => c.body == null || c.body.simulated).ToList();
}
