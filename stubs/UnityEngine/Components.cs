// Stand-in for Unity's rendering, audio and animation components and assets. They do no real work: they keep
// what is set on them (Camera also maps screen points to the world with a plain linear mapping).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    // ---- assets ---------------------------------------------------------------------------------------------------

    public class Sprite : Object
    {
        public Sprite() { }
        public Sprite(string name) { objectName = name; }
    }

    public class Font : Object
    {
        public Font() { }
        public Font(string name) { objectName = name; }
    }

    public class Texture2D : Object
    {
        public int width;
        public int height;

        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        public Texture2D(string name) { objectName = name; }
        internal Texture2D() { }
    }

    public class AudioClip : Object
    {
        /// <summary>Seconds; a placeholder clip lasts 1 second.</summary>
        public float length { get; set; } = 1f;

        public AudioClip() { }
        public AudioClip(string name, float length = 1f) { objectName = name; this.length = length; }
    }

    // ---- components -----------------------------------------------------------------------------------------------

    /// <summary>Camera.main is the first active, enabled camera on an object tagged "MainCamera".</summary>
    public class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                foreach (GameObject go in EngineLoop.AllObjects())
                    if (go.tag == "MainCamera" && go.activeInHierarchy)
                    {
                        Camera c = go.GetComponent<Camera>();
                        if (c != null && c.enabled) return c;
                    }
                return null;
            }
        }

        /// <summary>Plain linear mapping, 100 screen pixels per world unit around the screen centre:
        /// world = position + right*(s.x - Screen.width/2)/100 + up*(s.y - Screen.height/2)/100 + forward*s.z.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 s)
        {
            Transform t = transform;
            return t.position + t.right * ((s.x - Screen.width / 2f) / 100f) + t.up * ((s.y - Screen.height / 2f) / 100f) + t.forward * s.z;
        }

        /// <summary>The inverse of ScreenToWorldPoint.</summary>
        public Vector3 WorldToScreenPoint(Vector3 w)
        {
            Transform t = transform;
            Vector3 d = w - t.position;
            return new Vector3(Vector3.Dot(d, t.right) * 100f + Screen.width / 2f, Vector3.Dot(d, t.up) * 100f + Screen.height / 2f, Vector3.Dot(d, t.forward));
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        public bool mute;
        public bool playOnAwake = true;
        [EngineState] bool playing;

        public bool isPlaying => playing;

        public void Play() => playing = clip != null;
        public void Pause() => playing = false;
        public void UnPause() => playing = clip != null;
        public void Stop() => playing = false;
        public void PlayOneShot(AudioClip c) { }
        public void PlayOneShot(AudioClip c, float volumeScale) { }

        /// <summary>Fire-and-forget: nothing is played and no object is made.</summary>
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) { }
    }

    /// <summary>Records the last state played and the parameter values set; nothing is animated.</summary>
    public class Animator : Behaviour
    {
        [EngineState] public string CurrentState;
        [EngineState] public readonly Dictionary<string, bool> Bools = new Dictionary<string, bool>();
        [EngineState] public readonly Dictionary<string, float> Floats = new Dictionary<string, float>();
        [EngineState] public readonly List<string> Triggers = new List<string>();
        public float speed = 1f;

        public void Play(string stateName) => CurrentState = stateName;
        public void Play(string stateName, int layer) => CurrentState = stateName;
        public void Play(string stateName, int layer, float normalizedTime) => CurrentState = stateName;
        public void SetBool(string name, bool value) => Bools[name] = value;
        public bool GetBool(string name) => Bools.TryGetValue(name, out bool v) && v;
        public void SetFloat(string name, float value) => Floats[name] = value;
        public float GetFloat(string name) => Floats.TryGetValue(name, out float v) ? v : 0f;
        public void SetTrigger(string name) => Triggers.Add(name);
        public void ResetTrigger(string name) => Triggers.RemoveAll(t => t == name);
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
    }
}
