using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The loading screen's progress bar; at 1 the curtain is done and hides.
/// </summary>
public class LoadingCurtain : MonoBehaviour
{
    public Slider Gauge;

    public float Process
    {
        get { return this.Gauge.value; }
        set
        {
            this.Gauge.value = value;
            this.gameObject.SetActive(value < 1.0f);
        }
    }
}
