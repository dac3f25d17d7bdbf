/*
 * Holds the text fields and select buttons for comparing server and local save figures side by
 * side; it has no behavior of its own.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIWindowForCloud : MonoBehaviour
{
    public Text ServerInfo;

    public Text ServerStage;
    public Text ServerLevel;
    public Text ServerMeat;
    public Text ServerGold;
    public Text ServerCandy;

    public Button SelectServer;

    [Space(10.0f)]
    public Text LocalStage;
    public Text LocalLevel;
    public Text LocalMeat;
    public Text LocalGold;
    public Text LocalCandy;

    public Button SelectLocal;
}
