// Stands in for the Unity engine: components and settings that only hold their values (Renderer,
// Material, SpriteRenderer, Camera, AudioSource, RenderSettings, UI Text), the inspector
// attributes, and the UnityEngine.EventSystems and UnityEngine.Rendering namespaces.
using System;

namespace UnityEngine
{
    public class Material : Object
    {
        public Color color = Color.white;
        public Texture mainTexture;

        internal Material Copy() { return (Material)MemberwiseClone(); }
    }

    /// Each renderer has its own material, also in a clone.
    public class Renderer : Component
    {
        Material own = new Material();

        public Material material { get { return own; } set { own = value; } }

        internal override void Cloned() { own = own?.Copy(); }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }

    public class Camera : Behaviour
    {
        public int eventMask = -1;
        public Color backgroundColor = new Color(0, 0, 0, 1);
        public float fieldOfView = 60f;
    }

    /// Holds its play state; nothing is heard.
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float time;
        public float volume = 1f;
        public float pitch = 1f;
        bool playing, paused;

        public bool isPlaying { get { return playing; } }

        public void Play()
        {
            playing = true;
            paused = false;
            Debug.Log("AudioSource " + name + ": play " + (clip is null ? "no clip" : clip.name) + " at " + time);
        }

        public void Pause() { paused |= playing; playing = false; }
        public void UnPause() { playing |= paused; paused = false; }

        public void Stop()
        {
            if (playing || paused) Debug.Log("AudioSource " + name + ": stop");
            playing = paused = false;
        }
    }

    public static class RenderSettings
    {
        public static Color fogColor { get; set; }
    }

    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    public class SpaceAttribute : Attribute { }
    public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    public class HideInInspector : Attribute { }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
        public Color color = Color.white;
    }
}

namespace UnityEngine.EventSystems
{
    internal static class Placeholder { }
}

namespace UnityEngine.Rendering
{
    internal static class Placeholder { }
}
