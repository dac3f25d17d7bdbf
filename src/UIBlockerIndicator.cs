/*
 * Spins the Indicator in 30-degree steps while this object is enabled, through a per-frame UniRx
 * subscription created in OnEnable and disposed in OnDisable.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using UniRx.Triggers;

public class UIBlockerIndicator : MonoBehaviour
{
    public RectTransform Indicator;
    System.IDisposable canceler;

    void OnEnable()
    {
        this.Indicator.localRotation = Quaternion.Euler(Vector3.zero);

        float elapsed = 0f;
        canceler = this.UpdateAsObservable().Subscribe(_ =>
        {
            // Unscaled time keeps it spinning while the game is paused. A step happens once more
            // than 0.05 s has passed, so at most about 20 steps per second.
            elapsed += Time.unscaledDeltaTime;
            if (elapsed > 0.05f)
            {
                var rot = this.Indicator.localRotation;
                var euler = rot.eulerAngles;
                euler.z -= 30.0f;
                this.Indicator.localRotation = Quaternion.Euler(euler);
                elapsed = 0f;
            }
        });
    }

    void OnDisable()
    {
        // Disposing here stops each re-enable from adding another subscription.
        this.canceler.Dispose();
    }
}
