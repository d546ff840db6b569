// Stand-in for the Unity engine: sprites, particles, sound and animators keep their state and draw or play nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Sprite : Object
    {
        public Sprite() { name = "Sprite"; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public string sortingLayerName = "Default";
        public int sortingOrder;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying;
        [NonSerialized] float rate;
        [NonSerialized] MinMaxGradient color;

        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        /// <summary>
        /// Removes nothing, as no particles exist here; Unity's Clear deletes the system's live
        /// particles.
        /// </summary>
        public void Clear() { }

        public EmissionModule emission { get { return new EmissionModule { system = this }; } }
        public MainModule main { get { return new MainModule { system = this }; } }

        public struct EmissionModule
        {
            internal ParticleSystem system;
            public float rateOverTime { get { return system.rate; } set { system.rate = value; } }
        }

        public struct MainModule
        {
            internal ParticleSystem system;
            public MinMaxGradient startColor { get { return system.color; } set { system.color = value; } }
        }

        public struct MinMaxGradient
        {
            public Color colorMin, colorMax;
            public MinMaxGradient(Color min, Color max) { colorMin = min; colorMax = max; }
        }
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying;
        public float pitch = 1;
        public float volume = 1;

        public void Play()
        {
            if (enabled) isPlaying = true;
        }

        public void Stop() { isPlaying = false; }
    }

    public class Animator : Behaviour
    {
        public float speed = 1;
        public string state = "";
        public List<string> triggers = new List<string>();
        Dictionary<string, bool> bools = new Dictionary<string, bool>();
        Dictionary<string, float> floats = new Dictionary<string, float>();
        List<(string name, float length, string method)> events = new List<(string, float, string)>();

        /// <summary>Host only: a clip's event, as Unity's clips call them: when the trigger is set or the state played,
        /// <paramref name="method"/> is called on this object <paramref name="length"/> seconds later.</summary>
        public void AddEvent(string triggerOrState, float length, string method) { events.Add((triggerOrState, length, method)); }

        void Begin(string name)
        {
            foreach (var e in events)
                if (e.name == name) Engine.animationEvents.Add((this, Time.time + e.length, e.method));
        }

        public void SetTrigger(string name)
        {
            // Triggers only pile up in this list; in Unity a trigger is reset once a transition
            // consumes it.
            triggers.Add(name);
            Begin(name);
        }

        /// <summary>
        /// Layer and normalizedTime are ignored here; Unity starts the state at that normalized
        /// time on that layer.
        /// </summary>
        public void Play(string stateName, int layer = -1, float normalizedTime = 0)
        {
            state = stateName;
            Begin(stateName);
        }

        public void SetBool(string name, bool value) { bools[name] = value; }
        public bool GetBool(string name) { return bools.TryGetValue(name, out bool v) && v; }
        public void SetFloat(string name, float value) { floats[name] = value; }
    }
}
