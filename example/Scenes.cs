// The scenes, built in code as Unity would load them: each object with its serialized fields set.
using System.Reflection;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;

public static class Scenes
{
    /// <summary>
    /// This mixer is shared by every load and never rebuilt, so values set on it survive a reload;
    /// Program.LowPass reads MyLowPass from it.
    /// </summary>
    public static readonly AudioMixer Mixer = new();
    /// <summary>
    /// The builders fill these in for Program.Seen; Level1 leaves FadeMask and EndPicture as they
    /// were.
    /// </summary>
    public static SpriteRenderer MotherSprite, FadeMask, EndPicture;

    public static void Register()
    {
        // LoadScene looks builders up by name, including LevelManager's reload of the active
        // scene, so both must be registered before any load.
        SceneManager.builders["Level1"] = Level1;
        SceneManager.builders["EndLevel"] = EndLevel;
    }

    public static void Level1()
    {
        // The ground spans x -10 to 110 with its top at y 0; walls 10 high at x -10 and x 60 fence
        // play between them.
        Box("Ground", 50, -0.5f, 120, 1);
        Box("Wall", -10, 5, 1, 10);
        Box("Wall", 60, 5, 1, 10);
        SawBlade(10);
        GameObject sawPrefab = SawBlade(0).AsPrefab();
        // Crossing x 5 spawns one saw at (10, 1.5), and crossing x 20 spawns two at x 30 and x 40;
        // each enemy uses the spawn location at its own index. _babyTime 5 replaces the default
        // 10.
        Set(new GameObject("LevelManager").AddComponent<LevelManager>(), "_babyTime", 5f, "_checkpoints", new[]
        {
            new checkpoint { location = 5, enemies = new[] { sawPrefab }, spawnLocations = new[] { new Vector3(10, 1.5f) } },
            new checkpoint { location = 20, enemies = new[] { sawPrefab, sawPrefab }, spawnLocations = new[] { new Vector3(30, 0.5f), new Vector3(40, 0.5f) } },
        });
        MainCamera(Mother().transform);
    }

    public static void EndLevel()
    {
        Box("Ground", 0, -0.5f, 40, 1);
        MainCamera(null);
        FadeMask = Place("Fade Mask", 0, 2).AddComponent<SpriteRenderer>();
        FadeMask.color = new Color(0, 0, 0, 1);
        new GameObject("LevelManager").AddComponent<LevelManager>();
        Rigidbody2D mother = Mother().GetComponent<Rigidbody2D>();
        GameObject end = Place("End", 4, 0.5f);
        end.AddComponent<BoxCollider2D>().isTrigger = true;
        EndPicture = end.AddComponent<SpriteRenderer>();
        EndPicture.enabled = false;
        Set(end.AddComponent<EndCutsceneManager>(), "_playerRb", mother, "_fadeMask", FadeMask);
    }

    static GameObject Mother()
    {
        // She sits at y 0.5 with a collider 1 high, so her feet rest on the ground's top at y 0.
        GameObject mother = Place("Mother", 0, 0.5f);
        mother.tag = "Player";
        mother.layer = LayerMask.NameToLayer("Player");
        mother.AddComponent<Rigidbody2D>();
        mother.AddComponent<BoxCollider2D>().size = new Vector2(0.8f, 1);
        mother.AddComponent<AudioSource>();
        PlayerContoller player = mother.AddComponent<PlayerContoller>();

        GameObject sprite = Place("Sprite", 0, 0, mother.transform);
        MotherSprite = sprite.AddComponent<SpriteRenderer>();

        // The sensor has no body of its own, so Collider2D.body finds the mother's: contacts
        // between her own colliders are skipped. As a trigger it is also left out of push-out and
        // BoxCast.
        GameObject sensor = Place("GroundSensor", 0, -0.5f, mother.transform);
        BoxCollider2D feet = sensor.AddComponent<BoxCollider2D>();
        feet.size = new Vector2(0.6f, 0.1f);
        feet.isTrigger = true;
        Set(sensor.AddComponent<GroundSensor>(), "_groundParticles", sensor.AddComponent<ParticleSystem>());

        Transform gunNull = Place("GunNull", 0, 0, mother.transform).transform;
        GameObject gun = Place("Gun", 0, 0, gunNull);
        gun.AddComponent<AudioSource>();
        gun.AddComponent<SpriteRenderer>();
        GameObject bullet = new GameObject("Bullet").AsPrefab();
        bullet.AddComponent<SpriteRenderer>();
        bullet.AddComponent<Rigidbody2D>().gravityScale = 0;
        Set(gun.AddComponent<BasicGunController>(), "_projectilePrefab", bullet, "_muzzlePrefab", new GameObject("Muzzle").AsPrefab(), "_playerSprite", MotherSprite);

        Transform babyNull = Place("BabyNull", -0.336f, 0, mother.transform).transform;
        GameObject baby = Place("Baby", 0, 0, babyNull);
        baby.tag = "baby";
        baby.layer = LayerMask.NameToLayer("Baby");
        // The baby has her own weightless body, so contacts between mother and baby are reported
        // unless the baby is on layer Baby2.
        baby.AddComponent<Rigidbody2D>().gravityScale = 0;
        baby.AddComponent<BoxCollider2D>().size = new Vector2(0.5f, 0.5f);
        baby.AddComponent<AudioSource>();
        Set(baby.AddComponent<BabyController>(), "_babyNull", babyNull, "_babyAnimator", baby.AddComponent<Animator>());

        Set(player, "mixer", Mixer, "LowPassTurnOnSpeed", 2f, "LowPassTurnOffSpeed", 2f, "LowPassMin", 500f, "LowPassMax", 22000f,
            "_spriteObject", sprite, "_gunNull", gunNull, "_babyNull", babyNull, "_landingAudio", new AudioClip(),
            "_playerAnimator", sprite.AddComponent<Animator>(), "_frictionlessMat", new PhysicsMaterial2D(), "_JumpEarlyTime", 0.2f);
        return mother;
    }

    static void MainCamera(Transform parent)
    {
        GameObject camera = Place("Main Camera", 0, 2, parent);
        camera.AddComponent<Camera>();
        camera.AddComponent<CamEffects>();
    }

    static GameObject SawBlade(float x)
    {
        // The saw is a trigger with no body: it never pushes anything, and it reports contacts
        // only with objects that have bodies.
        GameObject saw = Place("Saw", x, 0.5f);
        saw.tag = "damage";
        saw.AddComponent<BoxCollider2D>().isTrigger = true;
        saw.AddComponent<spinng>().spinSpeed = 5;
        return saw;
    }

    static void Box(string name, float x, float y, float width, float height) =>
        Place(name, x, y).AddComponent<BoxCollider2D>().size = new Vector2(width, height);

    /// <summary>
    /// Parent is set before localPosition, so x and y are relative to the parent; the other order
    /// would keep them as world coordinates, since the parent setter preserves world position.
    /// </summary>
    static GameObject Place(string name, float x, float y, Transform parent = null)
    {
        GameObject g = new(name);
        g.transform.parent = parent;
        g.transform.localPosition = new Vector3(x, y);
        return g;
    }

    // Sets serialized fields by name, private or not, as Unity's scene data does.
    static void Set(object target, params object[] fields)
    {
        // Fields come as name, value pairs; a name with no value after it throws
        // IndexOutOfRangeException.
        for (int i = 0; i < fields.Length; i += 2)
        {
            // A misspelt field name makes GetField return null and SetValue throw; a value of the
            // wrong type throws ArgumentException.
            target.GetType().GetField((string)fields[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, fields[i + 1]);
        }
    }
}
