using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Asks whether to leave the game.
/// </summary>
public class UIGameExitWindow : MonoBehaviour
{
    public Button Yes;
    public Button No;
}
