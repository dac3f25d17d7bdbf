using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The parts of the popup that UIController fills from a UIWindowInfo.
/// </summary>
public class UIPopupWindow : MonoBehaviour
{
    public RectTransform Frame;
    public Text Title;
    public Text Content;

    public Button LButton;
    public Text LButtonText;
    public Button MButton;
    public Text MButtonText;
    public Button RButton;
    public Text RButtonText;
}
