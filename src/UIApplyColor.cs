/*
 * Sets the Target image's colour to ApplyColor each time ChangeColor is called.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIApplyColor : MonoBehaviour {

    public Image Target;
    public Color ApplyColor;

    public void ChangeColor()
    {
        this.Target.color = this.ApplyColor;
    }
}
