// Stand-in for Unity's Animator: keeps parameters; a trigger enters the state of that name, running the state's
// StateMachineBehaviours and sending the animation events the scene gave it, and a state may go on to a next one
// after its length, as a clip's exit time would. Nothing is animated.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum AnimatorUpdateMode { Normal, AnimatePhysics, UnscaledTime }

    public struct AnimatorStateInfo
    {
        internal string name;
        public bool IsName(string stateName) => name == stateName;
    }

    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    public class Animator : Behaviour, IEngineTicked
    {
        class State
        {
            public string name, next;
            public float length;
            public List<StateMachineBehaviour> behaviours = new List<StateMachineBehaviour>();
            public List<(float time, string function, object argument)> events = new List<(float, string, object)>();
        }

        Dictionary<string, object> _parameters = new Dictionary<string, object>();
        Dictionary<string, State> _states = new Dictionary<string, State>();
        State _current;
        float _stateTime;
        int _nextEvent;

        public AnimatorUpdateMode updateMode { get; set; }
        public float speed { get; set; } = 1f;
        public string CurrentState => _current?.name;

        internal override void OnCloned()
        {
            _parameters = new Dictionary<string, object>(_parameters);
            _states = new Dictionary<string, State>(_states);
            // A copy starts in no state until a trigger enters one; in Unity an instantiated
            // Animator starts in its default state.
            _current = null;
        }

        /// <summary>Scene set-up: a state, how long it lasts and where it goes then, and its behaviours.</summary>
        public void AddState(string stateName, float length = 0, string next = null, params StateMachineBehaviour[] behaviours)
        {
            _states[stateName] = new State { name = stateName, length = length, next = next, behaviours = behaviours.ToList() };
        }

        /// <summary>Scene set-up: an animation event of a state, sent to this object's scripts at that time.</summary>
        public void AddEvent(string stateName, float time, string function, object argument = null)
        {
            _states[stateName].events.Add((time, function, argument));
            _states[stateName].events.Sort((a, b) => a.time.CompareTo(b.time));
        }

        public void SetTrigger(string name)
        {
            _parameters[name] = true;
            // A trigger whose name is a state enters that state at once, running its behaviours
            // inside this call, and the trigger stays set; in Unity the controller's transitions
            // consume the trigger on a later update.
            if (_states.TryGetValue(name, out var state)) Enter(state);
        }
        public void ResetTrigger(string name) => _parameters[name] = false;
        public void SetBool(string name, bool value) => _parameters[name] = value;
        public bool GetBool(string name) => _parameters.TryGetValue(name, out var v) && v is bool b && b;
        public void SetFloat(string name, float value) => _parameters[name] = value;
        public float GetFloat(string name) => _parameters.TryGetValue(name, out var v) && v is float f ? f : 0f;

        void Enter(State state)
        {
            if (_current != null)
                foreach (var b in _current.behaviours) Engine.Guard(this, () => b.OnStateExit(this, new AnimatorStateInfo { name = _current.name }, 0));
            _current = state;
            _stateTime = 0;
            _nextEvent = 0;
            foreach (var b in state.behaviours) Engine.Guard(this, () => b.OnStateEnter(this, new AnimatorStateInfo { name = state.name }, 0));
        }

        void IEngineTicked.EngineTick()
        {
            if (!enabled || _current == null) return;
            var state = _current;
            _stateTime += (updateMode == AnimatorUpdateMode.UnscaledTime ? Time.unscaledDeltaTime : Time.deltaTime) * speed;
            while (_current == state && _nextEvent < state.events.Count && state.events[_nextEvent].time <= _stateTime)
            {
                var e = state.events[_nextEvent++];
                gameObject.SendMessage(e.function, e.argument);
            }
            if (_current == state && state.next != null && state.length > 0 && _stateTime >= state.length && _states.TryGetValue(state.next, out var next))
                Enter(next);
        }
    }
}
