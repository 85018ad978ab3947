// Stand-in for Unity: Animator driven by a controller table (host content) and audio without sound.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>Host content: trigger -> the state it enters and the animation-event methods that state sends.</summary>
    public class AnimatorController
    {
        public string initialState = "Idle";
        public readonly Dictionary<string, KeyValuePair<string, string[]>> transitions = new Dictionary<string, KeyValuePair<string, string[]>>();
        /// <summary>A state's clip length in seconds: its events are sent at the clip's end (none given: when it is entered).</summary>
        public readonly Dictionary<string, float> clipLengths = new Dictionary<string, float>();
        public AnimatorController On(string trigger, string state, params string[] events)
        {
            transitions[trigger] = new KeyValuePair<string, string[]>(state, events);
            return this;
        }
        public AnimatorController On(string trigger, string state, float clipLength, params string[] events)
        {
            clipLengths[state] = clipLength;
            return On(trigger, state, events);
        }
    }

    public struct AnimatorStateInfo
    {
        internal string state;
        public bool IsName(string name) { return state == name; }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, int> pending = new Dictionary<string, int>();
        AnimatorController table = new AnimatorController();
        string current;
        string[] due;
        float dueAt;

        public AnimatorController controller { get { return table; } set { table = value ?? new AnimatorController(); current = null; } }

        public void SetTrigger(string name) { if (!pending.ContainsKey(name)) pending[name] = Engine.FrameCount; }
        public void ResetTrigger(string name) { pending.Remove(name); }
        public bool IsInTransition(int layerIndex) { return false; }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo { state = current ?? table.initialState }; }

        /// <summary>Called by the frame loop: a trigger set in an earlier frame that has a transition enters its state and sends its
        /// events, at once or at the end of its clip if the state is still playing then.</summary>
        internal void Advance()
        {
            foreach (string trigger in pending.Where(p => p.Value < Engine.FrameCount).Select(p => p.Key).ToArray())
            {
                KeyValuePair<string, string[]> t;
                if (!table.transitions.TryGetValue(trigger, out t)) continue;
                pending.Remove(trigger);
                current = t.Key;
                float length;
                due = table.clipLengths.TryGetValue(current, out length) ? t.Value : null;
                dueAt = Time.time + length;
                if (due == null) Send(t.Value);
            }
            if (due != null && Time.time + 1e-4f >= dueAt) { string[] events = due; due = null; Send(events); }
        }

        void Send(string[] events)
        {
            foreach (string ev in events)
                if (gameObject.activeInHierarchy) gameObject.SendMessage(ev);
        }
    }

    public class AudioClip : Object { }

    public class AudioListener : Behaviour
    {
        public static bool pause { get; set; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public float volume { get; set; } = 1f;
        public bool playOnAwake { get; set; } = true;
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Pause() { isPlaying = false; }
        public void UnPause() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
    }
}
