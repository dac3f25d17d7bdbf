/*
 * A lobby slot that turns a dragged beast into its mutant. While a beast is held over it, the slot
 * grows. Dropping a beast on it locks the beast, parks it in the slot and opens the confirmation
 * window. Cancel puts back the beast's lock state and drops it in the lobby. Execute charges candy
 * and runs ChangeEvent, which swaps the beast for the locked mutant with ID one higher, saves, and
 * moves the cage down and back up. The changing flag blocks hovering and new requests from the
 * accepted drop until the change ends or is cancelled.
 */
using System.Collections;
using System.Collections.Generic;
using UniRx;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UIMutantMachine : UIEventTrigger
{
    public GameObject UIParent;
    public Button Help;

    public UIMatantMachineWindow Window;
    public Transform BeastParent;

    public RectTransform MachineRect;

    public GameObject CageParent;
    public Transform CageT;
    public Transform CageStartT;
    public Transform CageEndT;
    public FXDeactiveSelf ChangeFXObj;

    public GameObject Icon;
    public FXDeactiveSelf FirstShowFX;

    /// <summary>
    /// The slot's resting size. ExtendSlot grows it to 85x85 and RestoreSlot shrinks it back to
    /// this.
    /// </summary>
    private Vector2 defaultSize = new Vector2(62, 58);

    /// <summary>
    /// Set when a drop is accepted; cleared by CancelChangeBeast or at the end of ChangeEvent.
    /// </summary>
    private bool changing = false;

    public bool IsUsable
    {
        get
        {
            return UIParent.activeSelf;
        }
    }

    public bool IsTouchEnter
    {
        get
        {
            return IsOverSlot;
        }
    }

    private void Awake()
    {
        TouchOverFXObj.SetActive(false);
        ChangeFXObj.gameObject.SetActive(false);

        Help.onClick.AddListener(() =>
        {
            ShowHelpWindow();
        });

        CageT.position = CageStartT.position;

        CageParent.SetActive(false);
        MachineRect.sizeDelta = defaultSize;
    }

    private bool onExtending;
    private bool onRestoring;

    public void SetActive(bool active)
    {
        UIParent.SetActive(active);
    }

    public void ExecuteFXFirstShow()
    {
        FirstShowFX.PlayRandomDelay(0.05f, 0.05f, () =>
        {

        });
    }

    public override void OnPointerEnterDelegate(PointerEventData data)
    {
        if (changing)
        {
            return;
        }

        // The slot only reacts while a beast is being held. A bare pointer hovering returns early
        // and leaves IsOverSlot unchanged.
        if (GameHost.LobbyRuler.IsOnClickBeast)
        {
            // Stopping all coroutines first prevents a RestoreSlot that is still running from
            // fighting the new ExtendSlot over MachineRect.sizeDelta.
            StopAllCoroutines();
            StartCoroutine(ExtendSlot());
        }
        else
        {
            return;
        }

        IsOverSlot = true;
        TouchOverFXObj.SetActive(true);
        Icon.SetActive(false);
    }

    public override void OnPointerExitDelegate(PointerEventData data)
    {
        IsOverSlot = false;
        // During a change the slot stays expanded, because ChangeEvent is the one driving its
        // size.
        if (changing == false)
        {
            SetDefaultSlotState();
        }
    }

    private void SetDefaultSlotState()
    {
        TouchOverFXObj.SetActive(false);
        Icon.SetActive(true);
        StopAllCoroutines();
        StartCoroutine(RestoreSlot());
    }

    public void RequestChangeBeast(BeastSpirit target)
    {
        // Captures the lock state before it is forced on, so a cancel can put it back.
        bool isLocked = target.SelfData.IsLock;
        if (changing)
        {
            target.DropOnLobby();
            App.Instance.UI.ShowSplash(App.Instance.Lang.Word(50799998));
            return;
        }

        // An ID ending in 1 is treated as already mutated. For example, 1001 is refused, while
        // 1000 is accepted and later becomes 1001.
        bool isMutateID = target.SelfData.ID % 10 == 1;
        if (isMutateID)
        {
            CancelChangeBeast(target, isLocked);
            App.Instance.UI.ShowSplash(App.Instance.Lang.Word(60000011));
            return;
        }
        changing = true;

        IsOverSlot = false;

        target.SelfData.IsLock = true;
        target.transform.position = BeastParent.position;
        GameHost.LobbyRuler.RequestBeastTouchDisable();

        ShowPopupChangeBeast(target, isLocked);
    }

    private void ShowPopupChangeBeast(BeastSpirit target, bool isLocked)
    {
        // Show Popup
        int id = target.SelfData.ID;
        Window.ShowPopup(id, () =>
        {
            App.Instance.Sound.Fx.Play(eSFXType.UI, "Lobby_MenuClick");
            CancelChangeBeast(target, isLocked);
        },
        () =>
        {
            App.Instance.Sound.Fx.Play(eSFXType.UI, "Lobby_Yes");
            ExecuteChangeBeast(target);
        });
    }

    private void CancelChangeBeast(BeastSpirit target, bool isLocked)
    {
        target.SelfData.IsLock = isLocked;
        target.DisplayLockInfo();

        target.DropOnLobby();
        target.SetCurrentState(ePawnState.Lobby_OutFence);

        GameHost.LobbyRuler.RequestBeastTouchEnable();

        changing = false;

        SetDefaultSlotState();
    }

    private void ExecuteChangeBeast(BeastSpirit target)
    {
        int id = target.SelfData.ID;
        int cost = GameHost.GameDB.MutantChangeDic[id].Cost;

        // Candy is checked again just before it is taken; if it falls short, the method returns
        // without doing anything else.
        if (UserProperty.Candy.Value >= cost)
        {
            UserProperty.Candy.Value -= cost;
        }
        else
        {
            return;
        }
        // Touch comes back on before the animation, but changing stays true, so the slot ignores
        // hovers and drops until ChangeEvent finishes.
        GameHost.LobbyRuler.RequestBeastTouchEnable();
        StartCoroutine(ChangeEvent(target));
    }

    private IEnumerator ChangeEvent(BeastSpirit target)
    {
        // Yielding the nested coroutine waits for the slot to reach full size before the cage
        // appears.
        yield return ExtendSlot();
        CageParent.SetActive(true);
        
        int id = target.SelfData.ID;
        App.Instance.UI.ShowSplash(App.Instance.Lang.Word(60000005));
        yield return null;

        Icon.SetActive(true);
        target.DropOnLobby();

        TouchOverFXObj.SetActive(false);
        ChangeFXObj.gameObject.SetActive(true);
        yield return null;        
        ChangeFXObj.Play();
        yield return null;
        App.Instance.Sound.Fx.Play(eSFXType.UI, "Lobby_MutantMachine");

        // The original beast is removed before the mutant is added at the slot's position.
        GameHost.LobbyRuler.RemoveBeastBaby(target);

        Vector3 pos = BeastParent.position;
        // The mutant's ID is the original plus one, which matches the "% 10 == 1" check; for
        // example, 2030 becomes 2031.
        int mutantID = id + 1;
        BeastSpirit mutant = GameHost.LobbyRuler.AddNewBeastSpirit(mutantID, pos, 1f, ePawnState.Lobby_Picked);
        mutant.SelfData.IsLock = true;
        mutant.DisplayLockInfo();
        // Saved straight after the swap, before the cage animation runs.
        UserProperty.SaveData(true);

        // This wait uses scaled time, unlike the unscaled lerps and the realtime wait further
        // down.
        yield return new WaitForSeconds(4.5f);
        Icon.SetActive(false);
        App.Instance.UI.ShowSplash(App.Instance.Lang.Word(60000006));

        float dist = Vector2.Distance(CageT.position, CageEndT.position);
        // Each frame moves the cage a fraction (5 times the frame time) of the remaining distance,
        // and the loop stops once it is within 0.1 units. The mutant is pinned to the slot while
        // the cage moves.
        while (dist > 0.1f)
        {
            yield return null;
            CageT.position = Vector2.Lerp(CageT.position, CageEndT.position, Time.unscaledDeltaTime * 5f);
            mutant.transform.position = BeastParent.position;
            dist = Vector2.Distance(CageT.position, CageEndT.position);
        }
        GameHost.LobbyRuler.RequestAnnounceNewBeast(mutantID);
        GameHost.LobbyRuler.ShowMutantAlarm(mutantID);
        App.Instance.Analytics.SendBeastChangeToMutantEvent(mutantID);
        mutant.SetCurrentState(ePawnState.Lobby_OutFence);
        
        yield return new WaitForSecondsRealtime(1f);
        dist = Vector2.Distance(CageT.position, CageStartT.position);
        while (dist > 0.1f)
        {
            yield return null;
            CageT.position = Vector2.Lerp(CageT.position, CageStartT.position, Time.unscaledDeltaTime * 12f);
            dist = Vector2.Distance(CageT.position, CageStartT.position);
        }

        CageParent.SetActive(false);
        yield return RestoreSlot();

        Icon.SetActive(true);
        changing = false;
    }

    private void ShowHelpWindow()
    {
        if (GameHost.LobbyRuler.IsOnClickBeast)
        {
            return;
        }
        UIWindowInfo help = new UIWindowInfo()
        {
            Title = App.Instance.Lang.Word(60000000),
            Content = App.Instance.Lang.Word(60000012)
        };
        help.UseMargin = false;

        help.LBActive = false;
        help.MBActive = false;

        help.RBActive = true;
        help.RBttnText = App.Instance.Lang.Word(10);
        help.RBttnAction = () =>
        {
        };

        help.WidthSize = 165;
        help.HeightSize = 140;

        // The back key does the same as the right button.
        help.BackAction = () =>
        {
            help.RBttnAction();
        };

        App.Instance.UI.ShowPopupWindow(help);
    }

    private IEnumerator ExtendSlot()
    {
        Vector2 targetSize = new Vector2(85f, 85f);
        Vector2 slotSize = MachineRect.sizeDelta;

        // Lerps at 15 times the frame time until within 0.02 of 85x85, then snaps to the exact
        // size.
        float diff = (targetSize - slotSize).magnitude;
        while (diff > 0.02f)
        {
            slotSize = Vector2.Lerp(slotSize, targetSize, Time.unscaledDeltaTime * 15f);
            MachineRect.sizeDelta = slotSize;

            diff = (targetSize - slotSize).magnitude;

            yield return null;
        }

        MachineRect.sizeDelta = targetSize;
    }

    private IEnumerator RestoreSlot()
    {
        Vector2 slotSize = MachineRect.sizeDelta;

        float diff = (defaultSize - slotSize).magnitude;
        // Shrinks faster than ExtendSlot grows (40 against 15) with a looser 0.05 stop, then snaps
        // to defaultSize.
        while (diff > 0.05f)
        {
            slotSize = Vector2.Lerp(slotSize, defaultSize, Time.unscaledDeltaTime * 40f);
            MachineRect.sizeDelta = slotSize;

            diff = (defaultSize - slotSize).magnitude;

            yield return null;
        }

        MachineRect.sizeDelta = defaultSize;
    }
}
