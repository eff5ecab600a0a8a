// Stand-in for UnityEngine.Animator: parameters, the name of the current state, and animation events as
// data the scene adds (no clips are played).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        [Serializable]
        internal class StateEvent
        {
            public string state, parameter, function;
            public float delay;
        }

        [SerializeField] List<StateEvent> events = new List<StateEvent>();
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        readonly List<KeyValuePair<string, float>> pending = new List<KeyValuePair<string, float>>();

        public float speed { get; set; } = 1;

        // stand-in API: the state it is in (the last trigger set or state played).
        public string CurrentState { get; private set; } = "";

        // stand-in API: when `parameter` is set true or triggered while in `state`, `function` is sent
        // to this GameObject `delay` seconds (scaled, times speed) later.
        public void AddEvent(string state, string parameter, float delay, string function) =>
            events.Add(new StateEvent { state = state, parameter = parameter, delay = delay, function = function });

        public void SetBool(string name, bool value)
        {
            bools[name] = value;
            if (value) Raise(name);
        }

        public void SetTrigger(string name)
        {
            bools[name] = true;
            Raise(name);
            CurrentState = name;
        }

        public void ResetTrigger(string name) => bools[name] = false;
        public void SetFloat(string name, float value) => floats[name] = value;
        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity) => CurrentState = stateName;

        void Raise(string parameter)
        {
            foreach (var e in events)
                if (e.state == CurrentState && e.parameter == parameter)
                    pending.Add(new KeyValuePair<string, float>(e.function, e.delay));
        }

        void Update()
        {
            var due = new List<string>();
            for (int i = pending.Count - 1; i >= 0; i--)
            {
                float left = pending[i].Value - Time.deltaTime * speed;
                if (left > 0) pending[i] = new KeyValuePair<string, float>(pending[i].Key, left);
                else { due.Insert(0, pending[i].Key); pending.RemoveAt(i); }
            }
            foreach (var f in due) SendMessage(f);
        }
    }
}
