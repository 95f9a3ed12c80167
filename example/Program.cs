// The start: does the Unity engine's part. Reads lines ("N KEY..." holds keys for N frames, "mouse X Y"),
// runs the frames and prints what the player would see.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    public static void Main(string[] args)
    {
        Load(args.Length > 0 ? args[0] : "Level1");
        for (string line; (line = Console.ReadLine()) != null;)
        {
            Play(line);
            Console.WriteLine(Seen());
        }
    }

    // Loads the scene and runs its first frame; the same seed each time makes a run repeatable.
    public static void Load(string scene)
    {
        UnityEngine.Random.InitState(1);
        Scenes.Register();
        SceneManager.LoadScene(scene);
        Engine.Frame();
    }

    public static void Play(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        if (words[0] == "mouse")
        {
            Input.mousePosition = new Vector3(float.Parse(words[1]), float.Parse(words[2]));
            return;
        }
        KeyCode[] keys = words.Skip(1).Select(Enum.Parse<KeyCode>).ToArray();
        for (int i = 0; i < int.Parse(words[0]); i++) Engine.Frame(keys);
    }

    public static float LowPass()
    {
        Scenes.Mixer.GetFloat("MyLowPass", out float value);
        return value;
    }

    public static string Seen()
    {
        static string P(Vector3 v) => $"({v.x:0.00}, {v.y:0.00})";
        GameObject mother = PlayerContoller.ActivePlayer;
        BabyController baby = BabyController.Instance;
        string seen = $"{SceneManager.GetActiveScene().name} t={Time.time:0.00}";
        seen += mother == null ? " mother gone" : $" mother {P(mother.transform.position)} v {P(mother.GetComponent<Rigidbody2D>().velocity)}"
            + $" flipX {Scenes.MotherSprite.flipX} scale {P(mother.transform.localScale)}";
        seen += baby == null ? "" : baby._attachedToMom ? " baby held" : $" baby floats at {P(baby.transform.position)}";
        seen += $" rounds {LevelManager.Instance.ammoCount} lowpass {LowPass():0} camera {P(Camera.main.transform.position)} objects {Engine.Scene.Count}";
        if (Scenes.FadeMask != null) seen += $" fade {Scenes.FadeMask.color.a:0.00} end {(Scenes.EndPicture.enabled ? "shown" : "hidden")}";
        return seen;
    }
}
