// Stand-in for the Unity engine's 2D physics.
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
    internal static void Step() { }

    public static RaycastHit2D BoxCast(Vector2 origin, Vector2 size, float angle, Vector2 direction, float distance, int layerMask) => default;
}
