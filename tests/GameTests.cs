/*
 * Drives the game with the same Program.Load and Program.Play as the console start, each line a
 * frame count with held keys or a mouse move, then checks the mother, baby, bullets, saws, camera,
 * mixer and end screen through Engine.Scene and the game's statics. The helper properties are
 * re-read on every use, so after a respawn they return the new mother. Every test opens with Load,
 * which rebuilds its scene before the test's own lines are played.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// One test a job, through the start's scenes and keys.
public class GameTests
{
    static GameObject Mother => PlayerContoller.ActivePlayer;
    static Vector3 At => Mother.transform.position;
    static BabyController Baby => BabyController.Instance;
    static Vector2 Velocity => Mother.GetComponent<Rigidbody2D>().velocity;
    static PhysicsMaterial2D Material => Mother.GetComponent<BoxCollider2D>().sharedMaterial;
    /// <summary>
    /// Takes the newest object named Bullet; Last throws when there is none.
    /// </summary>
    static Rigidbody2D Bullet => Engine.Scene.Last(g => g.name == "Bullet").GetComponent<Rigidbody2D>();
    static int Count(string name) => Engine.Scene.Count(g => g.name == name);

    static void Load(string scene, params string[] lines)
    {
        // This already runs one frame, so every frame count in a test comes on top of it.
        Program.Load(scene);
        // x 1900 is 940 pixels right of the screen centre, about 8.7 world units right of the
        // camera, so tests start facing and aiming right.
        Play("mouse 1900 540");
        Play(lines);
    }

    static void Play(params string[] lines)
    {
        foreach (string line in lines) Program.Play(line);
    }

    [Fact]
    public void Run()
    {
        Load("Level1", "5 D");
        Assert.Equal(1, At.x, 3);
        Assert.False(Scenes.MotherSprite.flipX);
        Play("mouse 0 540", "100 A");
        Assert.True(Scenes.MotherSprite.flipX);
        Assert.Equal(-9.1f, At.x, 3);
        Assert.NotNull(Material);
        Play("1", "1 D");
        Assert.Null(Material);
    }

    [Fact]
    public void Jump()
    {
        Load("Level1", "1 Space", "9");
        Assert.True(At.y > 1.5f);
        Play("11");
        Assert.Equal(0.5f, At.y, 3);
        // pressed a moment before she lands: she jumps on landing; pressed long before: she doesn't
        Play("1 Space", "16", "1 Space", "12");
        Assert.InRange(At.y, 0.6f, 2); // a tap: a low jump
        Play("40", "1 Space", "4", "1 Space", "20");
        Assert.Equal(0.5f, At.y, 3);
    }

    [Fact]
    public void HitBySaw()
    {
        Load("Level1", "45 D");
        for (int i = 0; i < 10 && Time.timeScale > 0; i++) Play("1 D");
        Assert.Equal(0, Time.timeScale);
        // While the time scale is 0, deltaTime is 0, game time stands still and FixedUpdate and
        // physics are skipped, but real time still moves 0.02 s a frame.
        Play("3");
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(-10, Velocity.x, 3); // not hit again by the saw above it
        Assert.False(Baby._attachedToMom);
        Play("20");
        Assert.True(Program.LowPass() < 10000);
    }

    [Fact]
    public void LoseAndTakeBackTheBaby()
    {
        Load("Level1", "1 B");
        Assert.False(Baby._attachedToMom);
        Vector2 away = Baby.GetComponent<Rigidbody2D>().velocity;
        Play("1 B");
        Assert.Equal(away, Baby.GetComponent<Rigidbody2D>().velocity);
        Play("45 D", "20");
        float lowPass = Program.LowPass();
        // after the cool-down she runs to the baby, jumping when the baby is above her
        for (int i = 0; i < 200 && !Baby._attachedToMom; i++)
        {
            Vector3 baby = Baby.transform.position;
            // Space is added only on every other frame, so it is released in between and
            // GetKeyDown sees a new press each time.
            Play((baby.x > At.x ? "1 D" : "1 A") + (baby.y > At.y + 1 && i % 2 == 0 ? " Space" : ""));
        }
        Assert.True(Baby._attachedToMom);
        Play("10");
        Assert.True(Program.LowPass() > lowPass);
    }

    [Fact]
    public void Countdown()
    {
        Load("Level1", "10 Mouse0", "1 B");
        GameObject mother = Mother;
        Play("260");
        // After 260 frames the mother kept from before is gone and a different one is active.
        Assert.True(mother == null && Mother != null);
        Assert.Equal(30, LevelManager.Instance.ammoCount);
    }

    [Fact]
    public void Shooting()
    {
        Load("Level1", "1 Mouse0");
        Assert.Equal(1, Count("Bullet"));
        Assert.True(Bullet.velocity.x > 0);
        Assert.True(Camera.main.transform.localPosition.x < 0);
        Play("mouse 0 540", "50 Mouse0");
        Assert.Equal(11, Count("Bullet"));
        Assert.True(Bullet.velocity.x < 0);
        Play("mouse 1900 540", "200 Mouse0");
        Assert.Equal(0, LevelManager.Instance.ammoCount);
        // After 150 idle frames no bullet is left, and with no rounds 20 more frames of fire make
        // none.
        Play("150", "20 Mouse0");
        Assert.Equal(0, Count("Bullet"));
    }

    [Fact]
    public void CheckpointSpawnsItsSawOnce()
    {
        Load("Level1", "20 D");
        Assert.Equal(1, Count("Saw"));
        Play("6 D");
        Assert.Equal(10, Engine.Scene.Last(g => g.name == "Saw").transform.position.x);
        Play("10 A", "10 D");
        Assert.Equal(2, Count("Saw"));
    }

    [Fact]
    public void SawSpins()
    {
        Load("Level1", "10");
        Assert.Equal(55, Engine.Scene.First(g => g.name == "Saw").transform.rotation.eulerAngles.z);
    }

    [Fact]
    public void End()
    {
        Load("EndLevel", "50");
        Assert.Equal(1.5f, At.x, 3);
        Play("100");
        Assert.Equal(0, Velocity.x);
        Assert.False(Scenes.EndPicture.enabled);
        Play("250");
        Assert.True(Mother == null);
        Assert.True(Scenes.EndPicture.enabled);
        Play("72");
        Assert.True(Scenes.FadeMask.color.a > 0.5f);
        Play("10");
        Assert.Equal("Level1", SceneManager.GetActiveScene().name);
    }
}
