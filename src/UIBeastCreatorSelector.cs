using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The creator's switch for the summon upgrade: on, the creator may summon the upgrade's beast.
/// Its tutorial shows once the upgrade is bought, until the switch is used.
/// </summary>
public class UIBeastCreatorSelector : MonoBehaviour
{
    public Toggle Selector;
    public UIBeastCreatorSelectorTutorial Tutorial;

    public void Initialize()
    {
        Selector.isOn = UserProperty.ActiveCreatorUpgrade;
        Selector.onValueChanged.AddListener(isOn => UserProperty.ActiveCreatorUpgrade = isOn);

        Tutorial.SelectorT = Selector.transform;
        Tutorial.Popup.gameObject.SetActive(false);
        Tutorial.Circle.gameObject.SetActive(false);
        Tutorial.ShowTutorial();
    }
}
