// Stand-in for the engine's built-in components and art assets (Unity engine): Camera, CanvasGroup,
// Canvas, Rigidbody2D, Rigidbody, colliders, renderers, sprites and textures, Animator and its
// StateMachineBehaviours, Animation, AudioSource, AudioListener, ParticleSystem and AssetBundle.
// Nothing is drawn, played, animated or simulated: each component holds the values the game sets
// and reports them back.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    #region Camera and canvas

    public class Camera : Behaviour
    {
        private const string MainCameraTag = "MainCamera";

        // The screen's own ratio until the game sets another.
        public float aspect { get; set; } = Screen.width / (float)Screen.height;

        public float depth { get; set; }

        public float orthographicSize { get; set; } = 5f;

        // The first enabled camera on an active object tagged "MainCamera".
        public static Camera main
        {
            get
            {
                foreach (Camera camera in FindObjectsOfType<Camera>())
                {
                    if (camera.gameObject.tag == MainCameraTag)
                    {
                        return camera;
                    }
                }
                return null;
            }
        }

        // An orthographic camera looking down the z axis: the screen's centre is the camera's position
        // and half the screen's height spans orthographicSize world units; z is the camera's z plus the given z.
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float halfWidth = Screen.width / 2f;
            float halfHeight = Screen.height / 2f;
            float unitsPerPixel = orthographicSize / halfHeight;
            Vector3 origin = transform.position;
            return new Vector3(
                origin.x + (position.x - halfWidth) * unitsPerPixel,
                origin.y + (position.y - halfHeight) * unitsPerPixel,
                origin.z + position.z);
        }

        // The inverse of ScreenToWorldPoint: z is the distance in front of the camera.
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            float halfWidth = Screen.width / 2f;
            float halfHeight = Screen.height / 2f;
            float pixelsPerUnit = halfHeight / orthographicSize;
            Vector3 origin = transform.position;
            return new Vector3(
                halfWidth + (position.x - origin.x) * pixelsPerUnit,
                halfHeight + (position.y - origin.y) * pixelsPerUnit,
                position.z - origin.z);
        }
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;

        public bool interactable { get; set; } = true;
    }

    public class Canvas : Behaviour
    {
        public int sortingLayerID { get; set; }
    }

    #endregion

    #region Physics

    public class Rigidbody2D : Component
    {
        // The body's place is its transform's position (z is kept).
        public Vector2 position
        {
            get { return transform.position; }
            set { transform.position = new Vector3(value.x, value.y, transform.position.z); }
        }

        public Vector2 velocity { get; set; }

        // One physics step: the body moves by its velocity. For the engine's fixed step; the game does not call it.
        internal void Simulate(float deltaTime)
        {
            if (velocity.x != 0f || velocity.y != 0f)
            {
                position = position + velocity * deltaTime;
            }
        }
    }

    public class Rigidbody : Component
    {
    }

    public class Collider : Component
    {
    }

    public class BoxCollider : Collider
    {
        public Vector3 size { get; set; } = Vector3.one;

        // World bounds: centred on the transform's position, the size scaled as the transform is.
        public Bounds bounds
        {
            get { return new Bounds(transform.position, Vector3.Scale(size, transform.lossyScale)); }
        }
    }

    public class Collider2D : Behaviour
    {
    }

    #endregion

    #region Renderers and art

    public class Renderer : Component
    {
        public int sortingLayerID { get; set; }

        public int sortingOrder { get; set; }
    }

    public class SpriteRenderer : Renderer
    {
        public Color color { get; set; } = Color.white;

        public Sprite sprite { get; set; }
    }

    public class Sprite : Object
    {
    }

    public class Texture : Object
    {
    }

    public class Texture2D : Texture
    {
    }

    #endregion

    #region Animator

    public class Animator : Behaviour
    {
        // The state machine behaviours of the animator's controller (serialized with the animator).
        public List<StateMachineBehaviour> behaviours = new List<StateMachineBehaviour>();

        // This animator's own copies of behaviours (as in Unity, each animator instance has its own
        // behaviour objects); readonly, so a clone of the animator starts without them and makes its own.
        private readonly List<StateMachineBehaviour> ownBehaviours = new List<StateMachineBehaviour>();

        // Parameter values by name hash: bool for SetBool and SetTrigger, int for SetInteger.
        internal readonly Dictionary<int, object> parameters = new Dictionary<int, object>();

        private AnimatorStateInfo currentState;

        public float speed { get; set; } = 1f;

        public bool isInitialized
        {
            get { return true; }
        }

        public int layerCount
        {
            get { return 1; }
        }

        // The behaviours that state callbacks go to: this animator's own copies of `behaviours`.
        internal List<StateMachineBehaviour> StateBehaviours
        {
            get
            {
                if (ownBehaviours.Count == 0 && behaviours != null)
                {
                    foreach (StateMachineBehaviour behaviour in behaviours)
                    {
                        if (IsAlive(behaviour))
                        {
                            ownBehaviours.Add(Instantiate(behaviour));
                        }
                    }
                }
                return ownBehaviours;
            }
        }

        // A stable hash of the name (CRC-32 of its UTF-8 bytes).
        public static int StringToHash(string name)
        {
            uint crc = 0xFFFFFFFFu;
            foreach (byte b in Encoding.UTF8.GetBytes(name ?? string.Empty))
            {
                crc ^= b;
                for (int bit = 0; bit < 8; bit++)
                {
                    crc = (crc & 1u) != 0 ? (crc >> 1) ^ 0xEDB88320u : crc >> 1;
                }
            }
            return unchecked((int)~crc);
        }

        public T GetBehaviour<T>() where T : StateMachineBehaviour
        {
            return StateBehaviours.OfType<T>().FirstOrDefault();
        }

        public void SetBool(string name, bool value)
        {
            SetBool(StringToHash(name), value);
        }

        public void SetBool(int id, bool value)
        {
            parameters[id] = value;
        }

        public void SetInteger(int id, int value)
        {
            parameters[id] = value;
        }

        public void SetTrigger(string name)
        {
            SetTrigger(StringToHash(name));
        }

        public void SetTrigger(int id)
        {
            parameters[id] = true;
        }

        public void Play(string stateName, int layer, float normalizedTime)
        {
            Play(StringToHash(stateName), layer, normalizedTime);
        }

        public void Play(int stateNameHash, int layer, float normalizedTime)
        {
            currentState = new AnimatorStateInfo(stateNameHash, normalizedTime);
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return currentState;
        }

        // Nothing is animated: the state stays where Play put it.
        public void Update(float deltaTime)
        {
        }

        public void Rebind()
        {
        }
    }

    public struct AnimatorStateInfo
    {
        internal AnimatorStateInfo(int fullPathHash, float normalizedTime)
        {
            this.fullPathHash = fullPathHash;
            this.normalizedTime = normalizedTime;
        }

        public int fullPathHash { get; }

        public float normalizedTime { get; }
    }

    public class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }

        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }

        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }
    }

    public class Animation : Behaviour
    {
        // Set by Play.
        internal bool playing;

        // A blank clip (length 0) until a prefab gives one: missing art is a blank placeholder.
        public AnimationClip clip { get; set; } = new AnimationClip();

        public bool Play()
        {
            playing = true;
            return true;
        }
    }

    public class AnimationClip : Object
    {
        public float length { get; internal set; }
    }

    #endregion

    #region Audio

    public class AudioSource : Behaviour
    {
        private bool playing;
        private float playStartTime;

        // The clip of the last PlayOneShot.
        internal AudioClip lastOneShot;

        public AudioClip clip { get; set; }

        public bool loop { get; set; }

        public float pitch { get; set; } = 1f;

        public bool playOnAwake { get; set; } = true;

        public float volume { get; set; } = 1f;

        // Between Play and Stop, while the clip lasts (in real time) or for ever when looping; never without a clip.
        public bool isPlaying
        {
            get { return playing && clip != null && (loop || Time.unscaledTime - playStartTime < clip.length); }
        }

        public void Play()
        {
            playing = true;
            playStartTime = Time.unscaledTime;
        }

        public void Stop()
        {
            playing = false;
        }

        public void PlayOneShot(AudioClip clip)
        {
            lastOneShot = clip;
        }
    }

    public class AudioClip : Object
    {
        public float length { get; internal set; }
    }

    public class AudioListener : Behaviour
    {
    }

    #endregion

    #region Particles

    public class ParticleSystem : Component
    {
        // The live particles (none are emitted: only SetParticles puts some here).
        private Particle[] particles = new Particle[0];

        // Between Play and Stop.
        internal bool playing;

        public bool loop { get; set; } = true;

        public int maxParticles { get; set; } = 1000;

        public float startRotation { get; set; }

        public void Play()
        {
            Play(true);
        }

        public void Play(bool withChildren)
        {
            foreach (ParticleSystem system in Systems(withChildren))
            {
                system.playing = true;
            }
        }

        public void Stop(bool withChildren)
        {
            foreach (ParticleSystem system in Systems(withChildren))
            {
                system.playing = false;
            }
        }

        private ParticleSystem[] Systems(bool withChildren)
        {
            return withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this };
        }

        // Copies the live particles into the array, as many as fit; returns how many were copied.
        public int GetParticles(Particle[] particles)
        {
            int count = Math.Min(this.particles.Length, particles.Length);
            Array.Copy(this.particles, particles, count);
            return count;
        }

        // The first size particles of the array become the live particles.
        public void SetParticles(Particle[] particles, int size)
        {
            int count = Math.Max(0, Math.Min(Math.Min(size, particles.Length), maxParticles));
            var kept = new Particle[count];
            Array.Copy(particles, kept, count);
            this.particles = kept;
        }

        public struct Particle
        {
            public float lifetime { get; set; }

            public Vector3 velocity { get; set; }
        }
    }

    #endregion

    #region Asset bundles

    public class AssetBundle : Object
    {
        private Object[] assets;

        internal AssetBundle(Object[] assets)
        {
            this.assets = assets ?? new Object[0];
        }

        public Object[] LoadAllAssets()
        {
            return assets;
        }

        // The bundle lets its assets go (loaded objects stay where the game keeps them).
        public void Unload(bool unloadAllLoadedObjects)
        {
            assets = new Object[0];
        }
    }

    #endregion
}
