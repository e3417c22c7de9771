// Stand-in for the Unity engine: the animator's bool parameters, and the timed states that the
// start gives it in place of an animator controller.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Component
    {
        Dictionary<string, bool> parameters = new Dictionary<string, bool>();
        List<State> states = new List<State>();

        class State
        {
            internal string parameter;
            internal float length;
            internal StateMachineBehaviour[] behaviours;
            internal float enteredAt = -1;
        }

        /// <summary>For the start: a state entered when the parameter turns true and left after
        /// length seconds, calling each behaviour's OnStateExit.</summary>
        public void AddState(string parameter, float length, params StateMachineBehaviour[] behaviours)
        {
            states.Add(new State { parameter = parameter, length = length, behaviours = behaviours });
        }

        public void SetBool(string name, bool value)
        {
            if (value && !GetBool(name)) {
                foreach (var s in states.FindAll(s => s.parameter == name))
                    s.enteredAt = Time.time;
            }
            parameters[name] = value;
        }

        public bool GetBool(string name)
        {
            return parameters.TryGetValue(name, out var value) && value;
        }

        internal void Step()
        {
            foreach (var s in states) {
                if (s.enteredAt >= 0 && Time.time - s.enteredAt >= s.length) {
                    s.enteredAt = -1;
                    foreach (var b in s.behaviours)
                        b.OnStateExit(this, new AnimatorStateInfo(), 0);
                }
            }
        }
    }

    public class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }
    }

    public struct AnimatorStateInfo
    {
    }
}
