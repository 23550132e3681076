// Stand-in for the engine's built-in components and art assets (Unity engine): Camera, CanvasGroup,
// Canvas, Rigidbody2D, Rigidbody, colliders, renderers, sprites and textures, Animator and its
// StateMachineBehaviours, Animation, AudioSource, AudioListener, ParticleSystem and AssetBundle.
// Nothing is drawn or played: each component holds the values the game sets and reports them back.
// Only what the game's logic waits on runs: an Animator's states (entered and left by its parameters
// and lengths, calling their StateMachineBehaviours), Rigidbody2D bodies moving by their velocity and
// trigger contacts between Collider2D boxes (Engine.cs steps them).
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

    // A 2D box: its size centred on the transform's position, scaled by the transform's scale (z ignored).
    // The engine's fixed step sends OnTriggerEnter2D / Stay / Exit between overlapping ones (Engine.cs).
    public class Collider2D : Behaviour
    {
        public Vector2 size { get; set; } = Vector2.one;

        public bool isTrigger { get; set; }

        internal bool Overlaps(Collider2D other)
        {
            Vector3 a = transform.position;
            Vector3 b = other.transform.position;
            Vector3 scaleA = transform.lossyScale;
            Vector3 scaleB = other.transform.lossyScale;
            float halfWidths = (Math.Abs(size.x * scaleA.x) + Math.Abs(other.size.x * scaleB.x)) / 2f;
            float halfHeights = (Math.Abs(size.y * scaleA.y) + Math.Abs(other.size.y * scaleB.y)) / 2f;
            return Math.Abs(a.x - b.x) < halfWidths && Math.Abs(a.y - b.y) < halfHeights;
        }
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
        private const string BaseLayer = "Base Layer.";
        private const float TimeTolerance = 1e-4f;

        // The states of the animator's controller (serialized with the animator; the form is at the top of PrefabReader.cs).
        public List<AnimatorState> states = new List<AnimatorState>();

        // Parameter values by name hash: bool for SetBool and SetTrigger, int for SetInteger.
        internal readonly Dictionary<int, object> parameters = new Dictionary<int, object>();

        // This animator instance's own state: readonly, so a clone of the animator starts without it
        // (in no state, with its own new behaviour instances).
        private readonly Playback playback = new Playback();

        public float speed { get; set; } = 1f;

        public bool isInitialized
        {
            get { return true; }
        }

        public int layerCount
        {
            get { return 1; }
        }

        // The current state's name, or null (for the player's `show`).
        internal string StateName
        {
            get { return playback.current?.name; }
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

        // The animator's first instance of T (states in order, each state's behaviours in order).
        public T GetBehaviour<T>() where T : StateMachineBehaviour
        {
            return Behaviours().SelectMany(entry => entry.Value).OfType<T>().FirstOrDefault();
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

        // The state whose name hash (or "Base Layer.<name>" hash) it is is entered at the next step,
        // normalizedTime through its length; an unknown hash does nothing.
        public void Play(int stateNameHash, int layer, float normalizedTime)
        {
            AnimatorState state = states.FirstOrDefault(s => StringToHash(s.name) == stateNameHash || StringToHash(BaseLayer + s.name) == stateNameHash);
            if (state != null)
            {
                playback.played = state;
                playback.playedTime = normalizedTime;
            }
        }

        // fullPathHash is the hash of "Base Layer.<name>" (0 in no state).
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return playback.current != null ? Info(playback.current) : default(AnimatorStateInfo);
        }

        public void Update(float deltaTime)
        {
            Advance(deltaTime * speed);
        }

        // Back to no state, the parameters cleared.
        public void Rebind()
        {
            Drop();
        }

        // One step of the states by deltaTime (already times speed); the engine's frame calls it, after
        // the scripts' Update, for each enabled animator on an active object. A played or triggered
        // state is entered (the current one left first); else a bool state whose bool is false or a
        // timed state whose time is up is left, or the current state is updated; in no state, the
        // first state whose bool is true is entered.
        internal void Advance(float deltaTime)
        {
            int drops = playback.drops;
            AnimatorState next = playback.played;
            float startTime = next != null ? playback.playedTime * next.length : 0f;
            playback.played = null;
            if (next == null)
            {
                next = states.FirstOrDefault(s => !string.IsNullOrEmpty(s.trigger) && IsSet(s.trigger));
                if (next != null)
                {
                    parameters.Remove(StringToHash(next.trigger));
                }
            }
            AnimatorState current = playback.current;
            if (next != null)
            {
                Leave();
                if (drops == playback.drops)
                {
                    Enter(next, startTime);
                }
                return;
            }
            if (current != null)
            {
                playback.time += deltaTime;
                bool boolOff = !string.IsNullOrEmpty(current.@bool) && !IsSet(current.@bool);
                // (a hair's tolerance: a length of n frames ends on the n-th frame despite float sums)
                bool timeUp = current.length > 0f && playback.time >= current.length - TimeTolerance;
                if (boolOff || timeUp)
                {
                    Leave();
                }
                else
                {
                    Call(current, (behaviour, info) => behaviour.OnStateUpdate(this, info, 0));
                    return;
                }
            }
            if (playback.current == null && drops == playback.drops)
            {
                AnimatorState byBool = states.FirstOrDefault(s => !string.IsNullOrEmpty(s.@bool) && IsSet(s.@bool));
                if (byBool != null)
                {
                    Enter(byBool, 0f);
                }
            }
        }

        // Disabled (the animator or its object): no state, without callbacks, and no parameters.
        internal void Drop()
        {
            playback.current = null;
            playback.played = null;
            playback.time = 0f;
            playback.drops++;
            parameters.Clear();
        }

        // Destroyed: the behaviour instances go with it (returned so the engine forgets them).
        internal List<StateMachineBehaviour> Release()
        {
            Drop();
            List<StateMachineBehaviour> instances = playback.behaviours.Values.SelectMany(list => list).ToList();
            playback.behaviours.Clear();
            return instances;
        }

        private bool IsSet(string parameter)
        {
            object value;
            return parameters.TryGetValue(StringToHash(parameter), out value) && value is bool on && on;
        }

        private AnimatorStateInfo Info(AnimatorState state)
        {
            float normalizedTime = state.length > 0f ? playback.time / state.length : 0f;
            return new AnimatorStateInfo(StringToHash(BaseLayer + state.name), normalizedTime);
        }

        private void Enter(AnimatorState state, float time)
        {
            playback.current = state;
            playback.time = time;
            Call(state, (behaviour, info) => behaviour.OnStateEnter(this, info, 0));
        }

        private void Leave()
        {
            AnimatorState state = playback.current;
            if (state == null)
            {
                return;
            }
            AnimatorStateInfo info = Info(state);
            playback.current = null;
            Call(state, info, (behaviour, stateInfo) => behaviour.OnStateExit(this, stateInfo, 0));
        }

        private void Call(AnimatorState state, Action<StateMachineBehaviour, AnimatorStateInfo> callback)
        {
            Call(state, Info(state), callback);
        }

        private void Call(AnimatorState state, AnimatorStateInfo info, Action<StateMachineBehaviour, AnimatorStateInfo> callback)
        {
            List<StateMachineBehaviour> instances;
            if (!Behaviours().TryGetValue(state, out instances))
            {
                return;
            }
            foreach (StateMachineBehaviour behaviour in instances.ToList())
            {
                try
                {
                    callback(behaviour, info);
                }
                catch (Exception e)
                {
                    Engine.LogException(e);
                }
            }
        }

        // The behaviours by state: this animator's own instances, made when first needed (again if
        // the engine's Reset has destroyed them), as ScriptableObject.CreateInstance makes them.
        private Dictionary<AnimatorState, List<StateMachineBehaviour>> Behaviours()
        {
            Dictionary<AnimatorState, List<StateMachineBehaviour>> byState = playback.behaviours;
            if (byState.Count == states.Count && byState.Values.All(list => list.All(IsAlive)))
            {
                return byState;
            }
            byState.Clear();
            foreach (AnimatorState state in states)
            {
                var instances = new List<StateMachineBehaviour>();
                foreach (string className in state.behaviours ?? new List<string>())
                {
                    Type type = PrefabReader.FindType(className);
                    if (type == null || !typeof(StateMachineBehaviour).IsAssignableFrom(type) || type.IsAbstract)
                    {
                        Debug.LogError("[Animator] " + name + ": no StateMachineBehaviour type " + className);
                        continue;
                    }
                    var instance = (StateMachineBehaviour)Activator.CreateInstance(type, true);
                    Engine.ScriptableObjectCreated(instance);
                    instances.Add(instance);
                }
                byState[state] = instances;
            }
            return byState;
        }

        private sealed class Playback
        {
            public AnimatorState current;
            public float time;
            public AnimatorState played;
            public float playedTime;
            public int drops;
            public readonly Dictionary<AnimatorState, List<StateMachineBehaviour>> behaviours = new Dictionary<AnimatorState, List<StateMachineBehaviour>>();
        }
    }

    // A state of an Animator's controller: entered by its trigger, or while its bool is true; a
    // length in seconds ends it by itself (0: it does not end); its StateMachineBehaviours by class name.
    [Serializable]
    public class AnimatorState
    {
        public string name;
        public string trigger;
        public string @bool;
        public float length;
        public List<string> behaviours = new List<string>();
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
