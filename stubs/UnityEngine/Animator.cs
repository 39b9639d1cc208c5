// Stand-in for the Unity engine (not Unity's code): an animator with bool and float parameters and the
// states the host declares as the controller asset would. Nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        class State { public string name, onEnd, next; public int hash; public int? when; public float length; }

        readonly List<State> states = new List<State>();
        readonly Dictionary<int, float> values = new Dictionary<int, float>();
        State current;
        float time, blend;
        bool ended;

        public static int StringToHash(string name) => name.GetHashCode();

        // The host: a state of the controller. It is entered when the bool whenTrue turns true (the first
        // state at once); once it has run its length it sends onEnd to its object and goes on to next.
        public void AddState(string name, float length = 0, string onEnd = null, string next = null, string whenTrue = null)
        {
            states.Add(new State { name = name, hash = StringToHash(name), length = length, onEnd = onEnd, next = next, when = whenTrue == null ? null : StringToHash(whenTrue) });
            if (current == null) Enter(states[0], 0);
        }

        public float GetFloat(int id) => values.TryGetValue(id, out var v) ? v : 0;
        public void SetFloat(int id, float value) => values[id] = value;
        public bool GetBool(int id) => GetFloat(id) != 0;
        public bool GetBool(string name) => GetBool(StringToHash(name));
        public void SetBool(string name, bool value) => SetBool(StringToHash(name), value);

        public void SetBool(int id, bool value)
        {
            bool was = GetBool(id);
            values[id] = value ? 1 : 0;
            if (value && !was) Enter(states.Find(s => s.when == id), 0);
        }

        public void CrossFade(int stateNameHash, float transitionDuration) => Enter(states.Find(s => s.hash == stateNameHash), transitionDuration);
        public bool IsInTransition(int layerIndex) => time < blend;
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo(current?.name);

        void Enter(State s, float fade)
        {
            if (s == null) return;
            current = s;
            time = 0;
            blend = fade;
            ended = false;
            Engine.Log($"animator {name}: {s.name}");
        }

        internal void Tick()
        {
            if (current == null) return;
            time += Time.deltaTime;
            if (ended || current.length <= 0 || time < current.length - 1e-4f) return;
            ended = true;
            var s = current;
            if (s.onEnd != null) gameObject.SendMessage(s.onEnd);
            if (current == s && s.next != null) Enter(states.Find(n => n.name == s.next), 0);
        }
    }

    public struct AnimatorStateInfo
    {
        readonly string name;
        internal AnimatorStateInfo(string name) { this.name = name; }
        public bool IsName(string name) => name == this.name;
    }
}
