using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The bind of the title scene.
/// </summary>
public class Scene_Title : MonoBehaviour
{
    public Canvas UICanvas;
    public SetUIBoundsForNotch UIBounds;
    public Button StartButton;
    public GameObject CopyRight;
    public GameObject InitGO;
    public Image BlackMask;
    public Animator IntroAni;
}
