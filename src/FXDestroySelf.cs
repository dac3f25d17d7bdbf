using UnityEngine;

/// <summary>
/// A one-shot effect copy: shows itself and is destroyed once Duration seconds have passed.
/// </summary>
public class FXDestroySelf : MonoBehaviour
{
    public float Duration = 1f;

    public void Play()
    {
        gameObject.SetActive(true);
        Destroy(gameObject, Duration);
    }
}
