/*
 * Confirmation popup for changing a beast into its mutant. It shows the beast's icon and name, the
 * candy cost, and a mask when the player cannot afford it. Cancel, Execute and the back key each
 * close the window and then call the callback the caller supplied. Both buttons stay disabled
 * until the fade-in ends.
 */
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class UIMatantMachineWindow : MonoBehaviour
{
    public Image BeastIcon;
    public UIStringController TargetName; // 60000001 - 생명체명
    public Text Cost;

    public Button CancelButton;
    public Button ExecuteButton;

    public GameObject NoMoneyMask;

    private bool isInitialized;

    private void Initialize()
    {
        // The label string is set once; each ShowPopup then fills in the beast's name through
        // SetTextValue.
        TargetName.ChangeStringID(60000001);

        CancelButton.enabled = false;
        ExecuteButton.enabled = false;

        isInitialized = true;
    }

    public void ShowPopup(int id, System.Action onCancel, System.Action onExecute)
    {
        if (isInitialized == false)
        {
            Initialize();
        }
        BeastIcon.sprite = App.Instance.BeastElements.GetLobbyBeastIconSprite(id);
        string name = App.Instance.Lang.Word(id);
        TargetName.SetTextValue(name);
        // The cost comes from the same MutantChangeDic entry that the caller reads again when it
        // charges the candy.
        int cost = GameHost.GameDB.MutantChangeDic[id].Cost;
        Cost.text = string.Format("{0:#,##0}", cost);
        NoMoneyMask.SetActive(UserProperty.Candy.Value < cost);

        // Clearing the listeners on every show stops the callbacks from an earlier popup firing
        // along with the new ones.
        CancelButton.onClick.RemoveAllListeners();
        ExecuteButton.onClick.RemoveAllListeners();

        CancelButton.onClick.AddListener(() =>
        {
            // Each button pops the back-key handler pushed below before closing; the back-key
            // handler itself does not pop.
            App.Instance.BackKeyExecute.Pop();
            closeWindow();
            onCancel();
        });
        ExecuteButton.onClick.AddListener(() =>
        {
            App.Instance.BackKeyExecute.Pop();
            closeWindow();
            onExecute();
        });

        App.Instance.BackKeyExecute.Push(() =>
        {
            closeWindow();
            onCancel();
        });

        App.Instance.Sound.Fx.Play(eSFXType.UI, "Lobby_WindowOpen");
        App.Instance.UI.FadeInWindow(gameObject).Subscribe(_ =>
        {
            CancelButton.enabled = true;
            // Execute is enabled only if candy covers the cost at the moment the fade ends.
            ExecuteButton.enabled = UserProperty.Candy.Value >= cost;
        });
    }

    private void closeWindow()
    {
        CancelButton.enabled = false;
        ExecuteButton.enabled = false;
        gameObject.SetActive(false);
        App.Instance.Sound.Fx.Play(eSFXType.UI, "Lobby_WindowClose");
    }


}
