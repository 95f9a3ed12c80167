// Stand-in for the Unity engine: the audio mixer, which keeps its values, and the scenes, which the start builds in code.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> _values = new();

        public bool SetFloat(string name, float value)
        {
            _values[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value) => _values.TryGetValue(name, out value);
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        // What builds each scene, by its name: the start registers them.
        public static readonly Dictionary<string, System.Action> builders = new();
        static Scene _active;

        public static Scene GetActiveScene() => _active;

        public static void LoadScene(string sceneName)
        {
            Engine.Scene.ToList().ForEach(g => Object.Destroy(g));
            _active.name = sceneName;
            builders[sceneName]();
        }
    }
}
