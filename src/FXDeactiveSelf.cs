/*
 * Activates an effect object and optionally waits a random delay. It then keeps the object shown
 * for Duration real-time seconds, deactivates it and calls an optional finish callback.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// An effect object that shows itself for Duration seconds and then hides again.
/// </summary>
public class FXDeactiveSelf : MonoBehaviour
{
    public float Duration = 1f;

    public void Play()
    {
        PlayRandomDelay(0f, 0f, null);
    }

    public void PlayRandomDelay(float minDelay, float maxDelay, Action onFinish)
    {
        // Activated first, because Unity cannot start a coroutine on an inactive object.
        gameObject.SetActive(true);
        // A replay restarts the timing, so an earlier run cannot hide the object early.
        StopAllCoroutines();
        // With min equal to max, Range returns min, so Play starts with no delay.
        StartCoroutine(play(UnityEngine.Random.Range(minDelay, maxDelay), onFinish));
    }

    private IEnumerator play(float delay, Action onFinish)
    {
        if (delay > 0f)
        {
            // Realtime waits ignore Time.timeScale, so the effect times out even while the game is
            // paused.
            yield return new WaitForSecondsRealtime(delay);
        }
        yield return new WaitForSecondsRealtime(Duration);

        gameObject.SetActive(false);
        if (onFinish != null)
        {
            onFinish();
        }
    }
}
