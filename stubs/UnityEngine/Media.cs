// Stand-in for Unity's audio, cameras and renderers: they record their values (and which clips were played); nothing
// is heard or drawn. Clips, sprites and materials are blank placeholders the scene names.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public AudioClip(string name, float length = 1f) { this.name = name; this.length = length; }
        public float length { get; }
    }

    public class AudioSource : Behaviour
    {
        float _startedAt;
        bool _playing;
        /// <summary>Every clip played, as "object: clip", for the host to show.</summary>
        public static readonly List<string> PlayLog = new List<string>();
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool mute { get; set; }
        public bool loop { get; set; }
        public bool isPlaying => _playing && clip != null && (loop || Time.unscaledTime - _startedAt < clip.length);

        public void Play()
        {
            _playing = clip != null;
            _startedAt = Time.unscaledTime;
            if (clip != null) PlayLog.Add($"{name}: {clip.name}{(mute ? " (muted)" : "")}");
        }
        public void Stop() { _playing = false; }
    }

    public class AudioListener : Behaviour { }
    public class FlareLayer : Behaviour { }

    public class Camera : Behaviour
    {
        public static Camera main => Engine.Live<Camera>().FirstOrDefault(c => c.isActiveAndEnabled && c.CompareTag("MainCamera"));
    }

    public class Material : Object
    {
        public Material(string name) { this.name = name; }
        public Color color { get; set; } = Color.white;
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public Material sharedMaterial { get; set; }
        /// <summary>
        /// Returns the shared material itself here, so a change made through one renderer shows on
        /// every renderer that shares it; Unity's material getter gives the renderer its own copy.
        /// </summary>
        public Material material { get => sharedMaterial; set => sharedMaterial = value; }
    }

    public class MeshRenderer : Renderer { }

    public class TextMesh : Component
    {
        public string text { get; set; } = "";
    }

    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> _values = new Dictionary<string, float>();
        public AudioMixer(string name) { this.name = name; }
        /// <summary>
        /// Stores any name and always returns true here, whereas Unity returns false for a
        /// parameter the mixer does not expose.
        /// </summary>
        public bool SetFloat(string name, float value) { _values[name] = value; return true; }
        public bool GetFloat(string name, out float value) => _values.TryGetValue(name, out value);
    }
}
