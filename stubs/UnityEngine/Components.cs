// Stand-in for UnityEngine's built-in components that only hold state here (no renderer, no audio
// device): Camera, Light, AudioSource, AudioClip, AudioListener, Animator, ParticleSystem, the
// renderers and their Material, and UnityEvent for the UI's buttons.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        [SerializeField]
        private float m_FieldOfView = 60f;

        public float fieldOfView { get => m_FieldOfView; set => m_FieldOfView = value; }

        /// <summary>
        /// The first enabled camera tagged MainCamera.
        /// </summary>
        public static Camera main =>
            EngineLoop.Objects.Where(o => o.activeInHierarchy && o.tag == "MainCamera")
                .Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
    }

    public class Light : Behaviour { }

    public class AudioClip : Object { }

    public static class AudioListener
    {
        public static float volume { get; set; } = 1f;
    }

    public class AudioSource : Behaviour
    {
        [SerializeField]
        private AudioClip m_Clip;
        [SerializeField]
        private float m_Volume = 1f;

        public AudioClip clip { get => m_Clip; set => m_Clip = value; }

        public float volume { get => m_Volume; set => m_Volume = Mathf.Clamp01(value); }

        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;

        public void Stop() => isPlaying = false;

        /// <summary>
        /// No audio device: the clip's name goes to the log.
        /// </summary>
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
        {
            Debug.LogFormat("AudioSource.PlayClipAtPoint: {0} at {1}", clip == null ? "null" : clip.name, position);
        }
    }

    public class Animator : Behaviour
    {
        internal readonly List<string> triggers = new List<string>();

        public void SetTrigger(string name) => triggers.Add(name);
    }

    public class ParticleSystem : Component
    {
        [SerializeField]
        internal float duration = 1f;

        float playedAt = float.MinValue;

        /// <summary>
        /// True from Play until its duration has passed or it is stopped.
        /// </summary>
        public bool isPlaying => Time.time < playedAt + duration;

        public void Play() => playedAt = Time.time;

        public void Stop() => playedAt = float.MinValue;

        public void Clear() { }
    }

    public class Material : Object
    {
        public Vector2 mainTextureOffset { get; set; }
    }

    public class Renderer : Component
    {
        [SerializeField]
        private bool m_Enabled = true;

        Material ownMaterial;

        public bool enabled { get => m_Enabled; set => m_Enabled = value; }

        /// <summary>
        /// This renderer's own material.
        /// </summary>
        public Material material => ownMaterial ?? (ownMaterial = new Material());
    }

    public class MeshRenderer : Renderer { }

    public class TrailRenderer : Renderer { }

    public class AsyncOperation
    {
        internal virtual bool isDone => true;
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => listeners.Add(call);

        public void RemoveListener(UnityAction call) => listeners.Remove(call);

        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray())
            {
                call();
            }
        }
    }
}
