using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class LevelManagerTests
{
    static LevelManager Level(float babyTime = 10, params checkpoint[] checkpoints)
    {
        SceneManager.builders["Test"] = () =>
        {
            LevelManager level = new GameObject("Level").AddComponent<LevelManager>();
            Set(level, "_babyTime", babyTime);
            Set(level, "_checkpoints", checkpoints);
        };
        SceneManager.LoadScene("Test");
        Engine.Frame();
        return LevelManager.Instance;
    }

    static void Set(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);

    static void Frames(int n)
    {
        for (int i = 0; i < n; i++) Engine.Frame();
    }

    [Fact]
    public void RoundsRunOut()
    {
        LevelManager level = Level();
        level.ammoCount = 2;
        Assert.True(level.QueryForAmmo());
        Assert.True(level.QueryForAmmo());
        Assert.False(level.QueryForAmmo());
        Assert.Equal(0, level.ammoCount);
    }

    [Fact]
    public void HitPauseEnds()
    {
        Level().HitPause(0.05f);
        Assert.Equal(0, Time.timeScale);
        Frames(3);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void CountdownStartsTheLevelAgainUnlessStopped()
    {
        LevelManager level = Level(0.5f);
        level.StartTimer();
        Frames(20);
        level.StopTimer();
        Frames(20);
        Assert.Same(level, LevelManager.Instance);
        level.StartTimer();
        Frames(30);
        Assert.NotSame(level, LevelManager.Instance);
    }

    [Fact]
    public void CheckpointSpawnsItsEnemiesOnce()
    {
        GameObject saw = new GameObject("Saw").AsPrefab();
        Level(10, new checkpoint { location = 5, enemies = new[] { saw }, spawnLocations = new[] { new Vector3(8, 0) } });
        PlayerContoller.ActivePlayer = new GameObject("Player");
        Frames(5);
        Assert.DoesNotContain(Engine.Scene, g => g.name == "Saw");
        PlayerContoller.ActivePlayer.transform.position = new Vector3(6, 0);
        Frames(5);
        Assert.Equal(8, Engine.Scene.Single(g => g.name == "Saw").transform.position.x);
    }
}
