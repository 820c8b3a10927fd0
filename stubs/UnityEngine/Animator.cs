// Stand-in for Unity's engine API: Animator (keeps its parameters and current state; entering a state calls the
// StateMachineBehaviours added to it; a state's clip sends its animation events), AnimatorStateInfo,
// StateMachineBehaviour, RuntimeAnimatorController, the legacy Animation/AnimationState/AnimationClip, and
// AnimationCurve/Keyframe. Nothing is animated.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{

    public class RuntimeAnimatorController : Object
    {
    }

    public class AnimatorOverrideController : RuntimeAnimatorController
    {
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
    }

    public struct AnimatorStateInfo
    {
        internal string stateName;
        internal float stateLength;
        internal float stateTime;
        internal bool stateLoop;
        public float length { get { return stateLength; } }
        public float normalizedTime { get { return stateLength > 0f ? stateTime / stateLength : 1f; } }
        /// <summary>
        /// Always 1 here, whatever the Animator's speed, where Unity reports the state's playback
        /// speed.
        /// </summary>
        public float speed { get { return 1f; } }
        public bool loop { get { return stateLoop; } }

        public bool IsName(string name)
        {
            return stateName != null && (name == stateName || name == "Base Layer." + stateName);
        }
    }

    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex, UnityEngine.Experimental.Director.AnimatorControllerPlayable controller) { }
        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex, UnityEngine.Experimental.Director.AnimatorControllerPlayable controller) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex, UnityEngine.Experimental.Director.AnimatorControllerPlayable controller) { }
    }

    public class Animator : Behaviour
    {
        class StateBehaviour
        {
            public StateMachineBehaviour behaviour;
            public string state;
        }

        class StateDef
        {
            public string name;
            public float length;
            public string next;
        }

        class ClipEvent
        {
            public string state;
            public float time;
            public string function;
        }

        class Transition
        {
            public string from;
            public string parameter;
            public string to;
        }

        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        readonly List<StateBehaviour> behaviours = new List<StateBehaviour>();
        readonly List<StateDef> states = new List<StateDef>();
        readonly List<Transition> transitions = new List<Transition>();
        readonly List<ClipEvent> clipEvents = new List<ClipEvent>();
        AnimatorStateInfo current;
        AnimatorStateInfo previous;

        public float speed { get; set; } = 1f;
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }

        // ---- parameters ----
        public void SetTrigger(string name) { parameters[name] = true; }
        /// <summary>
        /// An id is stored under its own "#" key, so it never reaches the parameter of the same
        /// name, whereas in Unity the id from Animator.StringToHash(name) and the name address one
        /// parameter.
        /// </summary>
        public void SetTrigger(int id) { parameters["#" + id] = true; }
        public void ResetTrigger(string name) { parameters[name] = false; }
        public void ResetTrigger(int id) { parameters["#" + id] = false; }
        public void SetBool(string name, bool value) { parameters[name] = value; boolParameters.Add(name); }
        public void SetBool(int id, bool value) { parameters["#" + id] = value; }
        public bool GetBool(string name) { return Get(name, false); }
        public bool GetBool(int id) { return Get("#" + id, false); }
        public void SetInteger(string name, int value) { parameters[name] = value; }
        public void SetInteger(int id, int value) { parameters["#" + id] = value; }
        public int GetInteger(string name) { return Get(name, 0); }
        public int GetInteger(int id) { return Get("#" + id, 0); }
        public void SetFloat(string name, float value) { parameters[name] = value; }
        public void SetFloat(int id, float value) { parameters["#" + id] = value; }
        /// <summary>
        /// Damping is ignored: the value is set at once, where Unity moves it toward the value over
        /// dampTime.
        /// </summary>
        public void SetFloat(string name, float value, float dampTime, float deltaTime) { parameters[name] = value; }
        public float GetFloat(string name) { return Get(name, 0f); }
        public float GetFloat(int id) { return Get("#" + id, 0f); }

        /// <summary>Stand-in: whether a trigger is set and not yet reset.</summary>
        public bool IsTriggerSet(string name) { return Get(name, false); }

        T Get<T>(string key, T fallback)
        {
            object v;
            return parameters.TryGetValue(key, out v) && v is T ? (T)v : fallback;
        }

        // ---- states ----
        public void Play(string stateName) { Play(stateName, -1, 0f); }
        public void Play(string stateName, int layer) { Play(stateName, layer, 0f); }
        /// <summary>
        /// The layer is ignored and the state is entered at once, callbacks included, so
        /// GetCurrentAnimatorStateInfo reports it straight away; Unity applies Play on the
        /// Animator's next update.
        /// </summary>
        public void Play(string stateName, int layer, float normalizedTime) { EnterState(stateName, -1f, normalizedTime); }
        public void Play(int stateNameHash) { Play(stateNameHash, -1, 0f); }
        public void Play(int stateNameHash, int layer) { Play(stateNameHash, layer, 0f); }
        /// <summary>
        /// A hash enters a state named "#" plus the hash, which never matches a state added by
        /// name, unlike Unity, where the hash of a name picks that state.
        /// </summary>
        public void Play(int stateNameHash, int layer, float normalizedTime) { EnterState("#" + stateNameHash, -1f, normalizedTime); }
        /// <summary>
        /// No blend: the duration is ignored and the state switches as with Play.
        /// </summary>
        public void CrossFade(string stateName, float transitionDuration) { Play(stateName); }
        public void CrossFade(string stateName, float transitionDuration, int layer) { Play(stateName, layer); }

        /// <summary>
        /// One layer only: the index is ignored.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return current; }

        public void Rebind()
        {
            parameters.Clear();
            current = new AnimatorStateInfo();
        }

        public void Update(float deltaTime) { Advance(deltaTime); }

        public T GetBehaviour<T>() where T : StateMachineBehaviour
        {
            return behaviours.Select(b => b.behaviour).OfType<T>().FirstOrDefault();
        }

        public T[] GetBehaviours<T>() where T : StateMachineBehaviour
        {
            return behaviours.Select(b => b.behaviour).OfType<T>().ToArray();
        }

        /// <summary>Stand-in (host/scene builders): adds a state behaviour, for one state or (state null) for all.</summary>
        public T AddStateBehaviour<T>(string stateName) where T : StateMachineBehaviour
        {
            var b = ScriptableObject.CreateInstance<T>();
            behaviours.Add(new StateBehaviour { behaviour = b, state = stateName });
            return b;
        }

        /// <summary>Stand-in (scene builders), the controller's data: a state lasting length seconds, after which
        /// nextState is entered (null: it stays). The first state added is the default one, entered when the Animator
        /// is enabled.</summary>
        public void AddState(string stateName, float length, string nextState)
        {
            states.Add(new StateDef { name = stateName, length = length, next = nextState });
        }

        /// <summary>Stand-in (scene builders), the controller's data: from fromState (null: any state), a set trigger
        /// or a true bool named parameter leads to toState; a trigger is used up by it.</summary>
        public void AddTransition(string fromState, string parameter, string toState)
        {
            transitions.Add(new Transition { from = fromState, parameter = parameter, to = toState });
        }

        /// <summary>Stand-in (scene builders), the controller's data: an animation event of the state's clip; when the state
        /// reaches time seconds, functionName is sent (SendMessage) to the Animator's object.</summary>
        public void AddAnimationEvent(string stateName, float time, string functionName)
        {
            clipEvents.Add(new ClipEvent { state = stateName, time = time, function = functionName });
        }

        /// <summary>Stand-in (host/tests): the current state exits and the named state is entered (length in seconds;
        /// negative: the length given by AddState, else 1).</summary>
        public void EnterState(string stateName, float length = -1f, float normalizedTime = 0f)
        {
            if (length < 0f)
            {
                var def = states.Find(d => d.name == stateName);
                length = def != null ? def.length : 1f;
            }
            if (current.stateName != null)
            {
                previous = current;
                foreach (var b in For(previous.stateName))
                {
                    b.OnStateExit(this, previous, 0);
                    b.OnStateExit(this, previous, 0, null);
                }
            }
            current = new AnimatorStateInfo { stateName = stateName, stateLength = length, stateTime = normalizedTime * length };
            foreach (var b in For(stateName))
            {
                b.OnStateEnter(this, current, 0);
                b.OnStateEnter(this, current, 0, null);
            }
        }

        IEnumerable<StateMachineBehaviour> For(string state)
        {
            return behaviours.Where(b => b.state == null || b.state == state).Select(b => b.behaviour).ToArray();
        }

        void OnEnable()
        {
            current = new AnimatorStateInfo();
            if (states.Count > 0) EnterState(states[0].name);
        }

        void OnDisable()
        {
            current = new AnimatorStateInfo();
        }

        void Update()
        {
            Advance(Time.deltaTime * speed);
        }

        // Follows the controller's data: a transition whose parameter is set, else the state's exit time.
        void FollowTransitions()
        {
            foreach (var t in transitions)
            {
                if (t.from != null && t.from != current.stateName) continue;
                object v;
                if (!parameters.TryGetValue(t.parameter, out v) || !(v is bool) || !(bool)v) continue;
                if (!IsBoolParameter(t.parameter)) parameters[t.parameter] = false;
                EnterState(t.to);
                return;
            }
            var def = current.stateName == null ? null : states.Find(d => d.name == current.stateName);
            if (def != null && def.next != null && current.stateTime >= def.length) EnterState(def.next);
        }

        readonly HashSet<string> boolParameters = new HashSet<string>();

        bool IsBoolParameter(string name) { return boolParameters.Contains(name); }

        // Each Animator has its own instances of its state behaviours, as in Unity.
        internal override void OnCloned(Component original, Dictionary<Object, Object> map)
        {
            states.AddRange(((Animator)original).states);
            transitions.AddRange(((Animator)original).transitions);
            clipEvents.AddRange(((Animator)original).clipEvents);
            foreach (var sb in ((Animator)original).behaviours)
            {
                var copy = ScriptableObject.CreateInstance(sb.behaviour.GetType());
                Cloning.CopyFields(sb.behaviour, copy, map);
                behaviours.Add(new StateBehaviour { behaviour = (StateMachineBehaviour)copy, state = sb.state });
            }
        }

        void Advance(float dt)
        {
            FollowTransitions();
            if (current.stateName == null) return;
            float from = current.stateTime;
            current.stateTime += dt;
            string state = current.stateName;
            foreach (var e in clipEvents.Where(e => e.state == state && e.time >= from && e.time < current.stateTime).ToArray())
            {
                gameObject.SendMessage(e.function);
            }
            foreach (var b in For(current.stateName))
            {
                b.OnStateUpdate(this, current, 0);
                b.OnStateUpdate(this, current, 0, null);
            }
        }
    }

    public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
    public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

    public sealed class AnimationClip : Object
    {
        public float length { get; set; } = 1f;
        public WrapMode wrapMode { get; set; }
        public bool legacy { get; set; }

        /// <summary>
        /// Does nothing here; Unity poses the object as the clip stands at that time.
        /// </summary>
        public void SampleAnimation(GameObject go, float time) { }
    }

    public sealed class AnimationState
    {
        public AnimationClip clip { get; internal set; }
        public string name { get; internal set; }
        public bool enabled { get; set; }
        public float time { get; set; }
        public float normalizedTime { get { return length > 0f ? time / length : 0f; } set { time = value * length; } }
        public float speed { get; set; } = 1f;
        public float length { get { return clip == null ? 0f : clip.length; } }
        public WrapMode wrapMode { get; set; }
    }

    public sealed class Animation : Behaviour, IEnumerable
    {
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

        public AnimationClip clip { get; set; }
        public WrapMode wrapMode { get; set; }

        public AnimationState this[string name]
        {
            get
            {
                AnimationState s;
                if (!states.TryGetValue(name, out s))
                {
                    // An unknown name makes a new state with a fresh clip here, where Unity's
                    // indexer gives null for a clip it does not hold.
                    s = new AnimationState { name = name, clip = new AnimationClip { name = name } };
                    states[name] = s;
                }
                return s;
            }
        }

        /// <summary>
        /// wrapMode is ignored: a state counts as playing only while its time is below its clip's
        /// length, even under Loop, where Unity keeps a looping clip playing.
        /// </summary>
        public bool isPlaying { get { return states.Values.Any(s => s.enabled && s.time < s.length); } }

        public bool IsPlaying(string name) { AnimationState s; return states.TryGetValue(name, out s) && s.enabled && s.time < s.length; }

        public bool Play() { return clip != null && Play(clip.name); }
        public bool Play(PlayMode mode) { return Play(); }
        /// <summary>
        /// Always true, and other playing states stay on, whereas Unity by default stops the states
        /// of the same layer and gives false when it has no clip of that name.
        /// </summary>
        public bool Play(string name) { var s = this[name]; s.enabled = true; s.time = 0f; return true; }
        public bool Play(string name, PlayMode mode) { return Play(name); }
        public void CrossFade(string name) { Play(name); }
        public void CrossFade(string name, float fadeLength) { Play(name); }
        public void Stop() { foreach (var s in states.Values) s.enabled = false; }
        public void Stop(string name) { this[name].enabled = false; }
        public void Rewind() { foreach (var s in states.Values) s.time = 0f; }
        public void Rewind(string name) { this[name].time = 0f; }
        public AnimationClip GetClip(string name) { return this[name].clip; }
        public IEnumerator GetEnumerator() { return states.Values.ToList().GetEnumerator(); }

        void Update()
        {
            foreach (var s in states.Values) if (s.enabled) s.time += Time.deltaTime * s.speed;
        }
    }

    [Serializable]
    public struct Keyframe
    {
        public float time, value, inTangent, outTangent;
        public Keyframe(float time, float value) { this.time = time; this.value = value; inTangent = 0f; outTangent = 0f; }
        public Keyframe(float time, float value, float inTangent, float outTangent)
        {
            this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent;
        }
    }

    [Serializable]
    public class AnimationCurve
    {
        public Keyframe[] keys;

        public AnimationCurve(params Keyframe[] keys) { this.keys = keys ?? new Keyframe[0]; }
        public AnimationCurve() : this(new Keyframe[0]) { }

        public int length { get { return keys.Length; } }
        public Keyframe this[int index] { get { return keys[index]; } }

        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            float t = (valueEnd - valueStart) / (timeEnd - timeStart);
            return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, t), new Keyframe(timeEnd, valueEnd, t, 0f));
        }

        // Hermite interpolation between the two keys around time (clamped outside the keys).
        public float Evaluate(float time)
        {
            if (keys.Length == 0) return 0f;
            if (time <= keys[0].time) return keys[0].value;
            if (time >= keys[keys.Length - 1].time) return keys[keys.Length - 1].value;
            int i = 0;
            while (keys[i + 1].time < time) i++;
            var a = keys[i];
            var b = keys[i + 1];
            float dt = b.time - a.time;
            float t = (time - a.time) / dt;
            float t2 = t * t, t3 = t2 * t;
            return (2f * t3 - 3f * t2 + 1f) * a.value + (t3 - 2f * t2 + t) * a.outTangent * dt
                + (-2f * t3 + 3f * t2) * b.value + (t3 - t2) * b.inTangent * dt;
        }
    }
}
