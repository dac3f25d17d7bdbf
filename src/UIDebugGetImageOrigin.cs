/*
 * Fetches the Image component on this GameObject in Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIDebugGetImageOrigin : MonoBehaviour
{
    private void Start()
    {
        var image = this.GetComponent<Image>();
    }
}
