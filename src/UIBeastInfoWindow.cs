/*
 * Popup of a beast's stats next to its lobby slot. ShowWindow initializes on first use, points the
 * arrow at the slot, registers a back-key close, clears every stat row and fades the window in.
 * Once the fade emits, ShowStat fills and animates each row. Closing deactivates the window and
 * keeps Close disabled until the next fade finishes.
 */
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class UIBeastInfoWindow : MonoBehaviour
{
    public RectTransform Arrow;

    public Button Background;
    public Button Close;

    public UIBeastInfoStatGroup[] Stats;
    public UIBeastInfoStatAttack Attack;
    public UIBeastInfoStatCriChance CriChance;
    public UIBeastInfoStatCriRatio CriRatio;
    public UIBeastInfoStatDef Def;
    public UIBeastInfoStatLootChance LootChance;
    public UIBeastInfoStatLootRatio LootRatio;
    public UIBeastInfoStatMoveSpeed MoveSpeed;
    public UIBeastInfoStatRecovery Recovery;
    public UIBeastInfoStatStamina Stamina;

    private bool isInitialized = false;

    private const float distFromSlot = 1.55f;

    public void Initialize(Vector2 slotPos)
    {
        // Array order sets the order in which rows are refreshed, and every field needs a
        // reference or the loops throw.
        Stats = new UIBeastInfoStatGroup[] { Attack, CriChance, CriRatio, Def, LootChance, LootRatio, MoveSpeed, Recovery, Stamina };

        Close.onClick.AddListener(
            () =>
            {
                closeWindow();
				// Pops the back-key action pushed in ShowWindow so the stack stays balanced.
				App.Instance.BackKeyExecute.Pop();
            });

        Background.onClick.AddListener(
             () =>
             {
                 closeWindow();
				 App.Instance.BackKeyExecute.Pop();

             });


        Vector3 windowPos = transform.position;
        // The vertical position is set only once, from the slot given on the first call; later
        // calls move only the arrow's x.
        windowPos.y = slotPos.y - distFromSlot - PhoneInfo.ScreenRatio;
        transform.position = windowPos;

        Close.enabled = false;
        isInitialized = true;
    }

    public void ShowWindow(int beastID, Vector2 slotPos)
    {

        if ( isInitialized == false )
        {
            Initialize(slotPos);
        }

        Vector3 arrowPos = Arrow.transform.position;
        arrowPos.x = slotPos.x;
        Arrow.transform.position = arrowPos;

		App.Instance.BackKeyExecute.Push(() => closeWindow()) ;

        for (int i = 0; i < Stats.Length; ++i)
        {
            Stats[i].StopShowValueEvent();
            // Stopping and clearing first keeps the previous beast's numbers from showing during
            // the fade.
            Stats[i].ClearStat();
        }
        App.Instance.Sound.Fx.Play(eSFXType.UI, "Lobby_WindowOpen", loop: false);
		App.Instance.UI.FadeInWindow(this.gameObject, fadeSpeed: 16f, isUnscaleTime: true)
            .Subscribe(
				_ => 
				{
					ShowStat(beastID) ;
				}
			);
    }

    protected void ShowStat(int beastID)
    {
        Close.enabled = true;

        for (int i = 0; i < Stats.Length; ++i)
        {
            Stats[i].FindStats(beastID);
            Stats[i].ShowStats();
        }
    }

	protected void closeWindow()
    {
        gameObject.SetActive(false);
        App.Instance.Sound.Fx.Play(eSFXType.UI, "Lobby_MenuClick", loop: false);
        App.Instance.Sound.Fx.Play(eSFXType.UI, "Lobby_WindowClose", loop: false);
        Close.enabled = false;
    }
}
