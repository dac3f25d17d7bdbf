// Stand-in for the Unity engine's audio, Animator and ParticleSystem: each keeps its state and prints a line for what it would play.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        public float length { get; internal set; } = 1;
    }

    public static class AudioListener
    {
        public static float volume { get; set; } = 1;
        public static bool pause { get; set; }
    }

    public sealed class AudioSource : Behaviour
    {
        double playingUntil = double.NegativeInfinity;
        bool paused;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1;
        public float pitch { get; set; } = 1;
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool playOnAwake { get; set; } = true;

        public bool isPlaying => !paused && (loop ? playingUntil > double.NegativeInfinity : Time.unscaledD < playingUntil);

        public void Play()
        {
            if (clip == null)
                return;
            Console.WriteLine("sound: " + clip.name);
            paused = false;
            playingUntil = loop ? double.PositiveInfinity : Time.unscaledD + clip.length / Math.Max(0.01f, Math.Abs(pitch));
        }

        public void PlayDelayed(float delay) => Play();
        public void PlayOneShot(AudioClip oneShot, float volumeScale = 1)
        {
            if (oneShot != null)
                Console.WriteLine("sound: " + oneShot.name);
        }

        public void Stop()
        {
            paused = false;
            playingUntil = double.NegativeInfinity;
        }

        public void Pause() => paused = true;
        public void UnPause() => paused = false;
    }

    public class RuntimeAnimatorController : Object
    {
    }

    public sealed class Animator : Behaviour
    {
        [NonSerialized]
        Dictionary<string, object> parameters = new Dictionary<string, object>();

        public float speed { get; set; } = 1;
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }

        // Stand-in only: the last state (or trigger, or bool set) asked for.
        public string State { get; private set; }

        void Ask(string state)
        {
            State = state;
            Console.WriteLine($"animator {name}: {state}");
        }

        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity) => Ask(stateName);
        public void SetTrigger(string name) => Ask(name);
        public void ResetTrigger(string name)
        {
        }

        public void SetBool(string name, bool value)
        {
            parameters[name] = value;
            Ask($"{name}={(value ? "true" : "false")}");
        }

        public bool GetBool(string name) => parameters.TryGetValue(name, out var v) && v is bool b && b;
        public void SetInteger(string name, int value) => parameters[name] = value;
        public int GetInteger(string name) => parameters.TryGetValue(name, out var v) && v is int i ? i : 0;
        public void SetFloat(string name, float value) => parameters[name] = value;
        public float GetFloat(string name) => parameters.TryGetValue(name, out var v) && v is float f ? f : 0;
    }

    public sealed class ParticleSystem : Component
    {
        double startedAt = double.NegativeInfinity;
        bool stopped = true;
        float durationValue = 1;
        bool loopValue;

        public struct MainModule
        {
            readonly ParticleSystem system;

            internal MainModule(ParticleSystem system)
            {
                this.system = system;
            }

            public float duration
            {
                get { return system.durationValue; }
                set { system.durationValue = value; }
            }

            public bool loop
            {
                get { return system.loopValue; }
                set { system.loopValue = value; }
            }
        }

        public MainModule main => new MainModule(this);
        public float duration => durationValue;
        public bool isPlaying => !stopped && (loopValue || Time.timeD < startedAt + durationValue);
        public bool isStopped => !isPlaying;
        public bool IsAlive(bool withChildren = true) => isPlaying;

        public void Play(bool withChildren = true)
        {
            Console.WriteLine("particle: " + name);
            stopped = false;
            startedAt = Time.timeD;
        }

        public void Stop(bool withChildren = true) => stopped = true;
        public void Clear(bool withChildren = true)
        {
        }

        public void Pause(bool withChildren = true) => stopped = true;
    }
}
