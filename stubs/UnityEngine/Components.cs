// Stand-in for Unity's rendering, audio and animation components and assets. They do no real work: they keep
// what is set on them (Camera also maps screen points to the world with a plain linear mapping).
using System.Collections.Generic;

namespace UnityEngine
{
    // ---- assets ---------------------------------------------------------------------------------------------------

    public class Sprite : Object { }

    public class Font : Object { }

    public class Texture2D : Object { }

    public class AudioClip : Object
    {
        /// <summary>Seconds; a placeholder clip lasts 1 second.</summary>
        public float length => 1f;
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
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;

        public void Play() { }
        public void Pause() { }
        public void Stop() { }

        /// <summary>Fire-and-forget: nothing is played and no object is made.</summary>
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) { }
    }

    /// <summary>Records the last state played and the parameter values set; nothing is animated.</summary>
    public class Animator : Behaviour
    {
        [EngineState] public string CurrentState;
        [EngineState] public readonly Dictionary<string, bool> Bools = new Dictionary<string, bool>();
        [EngineState] public readonly Dictionary<string, float> Floats = new Dictionary<string, float>();
        [EngineState] public readonly List<string> Triggers = new List<string>();

        public void Play(string stateName) => CurrentState = stateName;
        public void SetBool(string name, bool value) => Bools[name] = value;
        public void SetFloat(string name, float value) => Floats[name] = value;
        public void SetTrigger(string name) => Triggers.Add(name);
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
    }

    public class TextMesh : Component
    {
        public string text = "";
    }
}
