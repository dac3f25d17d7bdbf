using System.Collections;
using UnityEngine;

/// <summary>
/// One channel of the game's sound (effects or music) over its AudioSource; clips load by name.
/// </summary>
public class SoundChannel : MonoBehaviour
{
    public AudioSource Source;

    /// <summary>
    /// A muted channel starts no sound; what already plays goes on.
    /// </summary>
    public bool Mute { get; set; }

    public float Volumn
    {
        get { return this.Source.volume; }
        set { this.Source.volume = value; }
    }

    public void Play(eSFXType type, string clipName, float delay = 0, bool loop = false)
    {
        this.start(clipName, delay, loop);
    }

    public void Change(string clipName, float delay, bool loop)
    {
        this.Source.Stop();
        this.start(clipName, delay, loop);
    }

    /// <summary>
    /// Pauses at once, or after lowering the volume to nothing over duration seconds of real time.
    /// </summary>
    public void Pause(float duration = 0)
    {
        if (duration <= 0)
            this.Source.Pause();
        else
            StartCoroutine(this.fadeOutAndPause(duration));
    }

    private void start(string clipName, float delay, bool loop)
    {
        if (this.Mute)
            return;
        AudioClip clip = Resources.Load<AudioClip>(clipName);
        if (delay > 0)
            StartCoroutine(this.playAfter(clip, delay, loop));
        else
            this.play(clip, loop);
    }

    private IEnumerator playAfter(AudioClip clip, float delay, bool loop)
    {
        yield return new WaitForSeconds(delay);
        this.play(clip, loop);
    }

    private void play(AudioClip clip, bool loop)
    {
        this.Source.clip = clip;
        this.Source.loop = loop;
        this.Source.Play();
    }

    private IEnumerator fadeOutAndPause(float duration)
    {
        float volume = this.Source.volume;
        for (float elapsed = 0f; elapsed < duration; elapsed += Time.unscaledDeltaTime)
        {
            this.Source.volume = volume * (1f - elapsed / duration);
            yield return null;
        }
        this.Source.Pause();
        this.Source.volume = volume;
    }
}
