using UnityEngine;

/// <summary>
/// The bind of the world scene: the lobby above, the battle lane below.
/// </summary>
public class Scene_World : MonoBehaviour
{
    public SubScene_Lobby Lobby;
    public SubScene_Battle Battle;
    public UINoneTouchGuide NoneTouchGuide;

    // Level-up buttons: enabled in the colour of what they spend, grey while unaffordable.
    public Color BaseEnableColorGold = new Color(1f, 0.8f, 0.2f);
    public Color BaseEnableColorCandy = new Color(1f, 0.45f, 0.75f);
    public Color BaseDisableColor = Color.gray;

    public void RequestNoTouchGuide(UINoneTouchGuide.Requestor requestor)
    {
        NoneTouchGuide.Show(requestor);
    }
}
