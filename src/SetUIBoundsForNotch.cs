using UnityEngine;

/// <summary>
/// Keeps its UI inside the screen's safe area, away from a notch.
/// </summary>
public class SetUIBoundsForNotch : MonoBehaviour
{
    public void SetUISafeArea()
    {
        RectTransform rect = this.GetComponent<RectTransform>();
        if (rect == null)
            return;
        Rect safe = Screen.safeArea;
        rect.anchorMin = new Vector2(safe.xMin / Screen.width, safe.yMin / Screen.height);
        rect.anchorMax = new Vector2(safe.xMax / Screen.width, safe.yMax / Screen.height);
    }
}
