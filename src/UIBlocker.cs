/*
 * Full-screen blocker toggled by ShowBlocker and HideBlocker, with an optional spinning indicator;
 * IsActive mirrors the last call rather than reading the GameObject's state.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIBlocker : MonoBehaviour
{
    private bool isActive;
    public bool IsActive { get { return isActive; } }
    public UIBlockerIndicator Indicator;

    public void ShowBlocker(bool useIndicator)
    {
        Indicator.gameObject.SetActive(useIndicator ? true : false);
        this.gameObject.SetActive(true);
        this.isActive = true;
    }

    public void HideBlocker()
    {
        this.isActive = false;
        this.gameObject.SetActive(false);
    }
}
