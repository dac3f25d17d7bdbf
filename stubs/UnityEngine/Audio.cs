// Stand-in for the Unity engine's audio, Animator and ParticleSystem: each keeps its state and prints a line for what it would play.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        /// <summary>
        /// Every clip lasts one second here; Unity gives the loaded audio's length.
        /// </summary>
        public float length { get; internal set; } = 1;
    }

    public sealed class AudioSource : Behaviour
    {
        double playingUntil = double.NegativeInfinity;
        bool paused;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1;
        public float pitch { get; set; } = 1;
        public bool loop { get; set; }

        public bool isPlaying => !paused && (loop ? playingUntil > double.NegativeInfinity : Time.unscaledD < playingUntil);

        public void Play()
        {
            if (clip == null)
                return;
            Console.WriteLine("sound: " + clip.name);
            paused = false;
            playingUntil = loop ? double.PositiveInfinity : Time.unscaledD + clip.length / Math.Max(0.01f, Math.Abs(pitch));
        }

        public void Stop()
        {
            paused = false;
            playingUntil = double.NegativeInfinity;
        }

        public void Pause() => paused = true;
    }

    public sealed class Animator : Behaviour
    {
        [NonSerialized]
        Dictionary<string, object> parameters = new Dictionary<string, object>();

        public float speed { get; set; } = 1;

        // Stand-in only: the last state (or trigger, or bool set) asked for.
        public string State { get; private set; }

        void Ask(string state)
        {
            State = state;
            Console.WriteLine($"animator {name}: {state}");
        }

        /// <summary>
        /// Layer and normalizedTime are ignored; only the state name is recorded.
        /// </summary>
        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity) => Ask(stateName);
        public void SetTrigger(string name) => Ask(name);

        public void SetBool(string name, bool value)
        {
            parameters[name] = value;
            Ask($"{name}={(value ? "true" : "false")}");
        }
    }

    public sealed class ParticleSystem : Component
    {
        double startedAt = double.NegativeInfinity;
        bool stopped = true;
        float durationValue = 1;

        /// <summary>
        /// Turns false one second after Play here, while Unity's default system loops until
        /// stopped.
        /// </summary>
        public bool isPlaying => !stopped && Time.timeD < startedAt + durationValue;

        public void Play(bool withChildren = true)
        {
            Console.WriteLine("particle: " + name);
            stopped = false;
            startedAt = Time.timeD;
        }
    }
}
