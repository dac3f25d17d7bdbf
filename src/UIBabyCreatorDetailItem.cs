/*
 * Holds UI references for one detail row (level-up, max-level mask, timer and gauge, instant
 * create, unlock) plus a settable BabyID; it has no behaviour of its own.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 상세 정보 업데이트(강화) 
/// </summary>
public class UIBabyCreatorDetailItem : MonoBehaviour
{
    public Button LevelUpButton;
    public Text LevelUpCost;

    public int BabyID { get; set; }

    public Text LevelText;

    public GameObject MaxLevelMask;

    public Text RemainTime;
    public Slider ProcessGauge;
    public Button InstantCreateButton;
    public Text InstantCreateCost;

    public GameObject LockMask;

    public Text UnlockCost;
    public Button UnlockButton;
}
