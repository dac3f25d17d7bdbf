using System.Collections;
using UnityEngine;

/// <summary>
/// A guide shown for a while when a lobby part asks for it, e.g. while the creator is moved.
/// </summary>
public class UINoneTouchGuide : MonoBehaviour
{
    public enum Requestor
    {
        Creator,
    }

    public float ShowTime = 2f;

    void Awake()
    {
        gameObject.SetActive(false);
    }

    public void Show(Requestor requestor)
    {
        gameObject.SetActive(true);
        StopAllCoroutines();
        StartCoroutine(hide());
    }

    private IEnumerator hide()
    {
        yield return new WaitForSecondsRealtime(ShowTime);
        gameObject.SetActive(false);
    }
}
