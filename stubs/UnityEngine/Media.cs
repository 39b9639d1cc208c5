// Stand-in for the Unity engine (not Unity's code): sound, materials and UI keep their values; nothing is
// heard or drawn, and each sound played or stopped is logged.
namespace UnityEngine
{
    public class AudioClip : Object { }

    public class Material : Object { }

    public class Renderer : Component
    {
        public Material material;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;

        public void Play() => Engine.Log($"play {name}: {clip?.name}");
        public void Stop() => Engine.Log($"stop {name}");
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour { }
}
