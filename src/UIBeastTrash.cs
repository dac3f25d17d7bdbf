/*
 * Trash slot in the lobby for deleting a dragged beast. While a beast is held, the pointer
 * entering grows the slot and shows the highlight effect, and leaving shrinks it again unless a
 * delete is pending. RequestDeleteBeast parks the beast, blocks beast touches and opens a
 * confirmation popup, and a beast locked before the request gets a second confirmation. Confirm
 * removes the beast and plays the delete effect, while cancel puts the beast back. Both restore
 * the slot, re-enable touches and clear the pending flag.
 */
using System.Collections;
using UnityEngine;

public class UIBeastTrash : UIEventTrigger
{
    public Transform BeastParent;

    public RectTransform TrashRect;

    public FXDeactiveSelf DeleteFXObj;

    public bool IsTouchEnter { get { return IsOverSlot; } }

    /// <summary>
    /// True from RequestDeleteBeast until confirm or cancel, so pointer exit doesn't shrink the
    /// slot while the popup is open.
    /// </summary>
    private bool requested = false;

    void Awake()
    {
        TouchOverFXObj.SetActive(false);
        DeleteFXObj.gameObject.SetActive(false);
    }

    public override void OnPointerEnterDelegate(UnityEngine.EventSystems.PointerEventData data)
    {
        if (GameHost.LobbyRuler.IsOnClickBeast == false)
        {
            return;
        }

        // Stopping first keeps a running RestoreSlot from fighting this coroutine over sizeDelta.
        StopAllCoroutines();
        StartCoroutine(ExtendSlot());

        // Set only after the held-beast check, so hovering with no beast held leaves it false.
        IsOverSlot = true;
        TouchOverFXObj.SetActive(true);

    }

    public override void OnPointerExitDelegate(UnityEngine.EventSystems.PointerEventData data)
    {
        IsOverSlot = false;

        if (requested == false)
        {
            TouchOverFXObj.SetActive(false);

            StopAllCoroutines();
            StartCoroutine(RestoreSlot());
        }
    }

    public void RequestDeleteBeast(BeastSpirit target)
    {
        requested = true;

        // The original lock is saved before it is forced on while the popup is open. Cancel writes
        // it back, and it decides whether a second confirmation is needed.
        bool isLocked = target.SelfData.IsLock;

        target.SelfData.IsLock = true;

        target.transform.position = BeastParent.position;

        GameHost.LobbyRuler.RequestBeastTouchDisable();

        ShowPopupDelBeast(target, isLocked);
    }

    //-----------------------------------------------------------------------
    //  Private functions declaration.
    //-----------------------------------------------------------------------
    private IEnumerator ExtendSlot()
    {
        Vector2 targetSize = new Vector2(68f, 68f);
        Vector2 slotSize = TrashRect.sizeDelta;

        // From the default 33 by 33 the gap starts near 49.5, and at 60 fps each frame closes a
        // quarter of it.
        float diff = (targetSize - slotSize).magnitude;

        while (diff > 0.02f)
        {
            slotSize = Vector2.Lerp(slotSize, targetSize, Time.unscaledDeltaTime * 15f);

            TrashRect.sizeDelta = slotSize;
            diff = (targetSize - slotSize).magnitude;
            yield return null;
        }

        // Lerp only approaches the target, so the loop stops within 0.02 and the size is then
        // snapped.
        TrashRect.sizeDelta = targetSize;
    }

    private IEnumerator RestoreSlot()
    {
        Vector2 defaultSize = new Vector2(33f, 33f);
        Vector2 slotSize = TrashRect.sizeDelta;

        float diff = (defaultSize - slotSize).magnitude;

        // Same approach toward 33 by 33, but with a faster factor, about two thirds of the gap per
        // frame at 60 fps, and a looser 0.05 stop.
        while (diff > 0.05f)
        {
            slotSize = Vector2.Lerp(slotSize, defaultSize, Time.unscaledDeltaTime * 40f);
            TrashRect.sizeDelta = slotSize;
            diff = (defaultSize - slotSize).magnitude;
            yield return null;
        }

        TrashRect.sizeDelta = defaultSize;
    }

    private void ShowPopupDelBeast(BeastSpirit target, bool isLocked)
    {
        UIWindowInfo delBeast = new UIWindowInfo();
        delBeast.Title = App.Instance.Lang.Word(93000000);
        delBeast.Content = App.Instance.Lang.Word(93000001);
        delBeast.UseMargin = false;
        delBeast.MBActive = false;
        delBeast.LBActive = true;
        delBeast.LBttnText = App.Instance.Lang.Word(93000002);
        delBeast.LBttnAction = () =>
        {
            if ( isLocked == true )
            {
                ShowPopupDelLockedBeast(target);
            }
            else
            {
                ExecuteDeleteBeast(target);
            }
        };

        delBeast.RBActive = true;
        delBeast.RBttnText = App.Instance.Lang.Word(13);
        delBeast.RBttnAction = () =>
        {
            CancelDeleteBeast(target, isLocked);
        };
        delBeast.WidthSize = 165;
        delBeast.HeightSize = 100;

        // The back key acts the same as the cancel button.
        delBeast.BackAction = () =>
        {
            delBeast.RBttnAction();
        };

        App.Instance.UI.ShowPopupWindow(delBeast);
    }

    private void ShowPopupDelLockedBeast( BeastSpirit target )
    {
        UIWindowInfo delBeast = new UIWindowInfo();
        delBeast.Title = App.Instance.Lang.Word(93000000);
        delBeast.Content = App.Instance.Lang.Word(93000011);
        delBeast.UseMargin = false;
        delBeast.MBActive = false;
        delBeast.LBActive = true;
        delBeast.LBttnText = App.Instance.Lang.Word(93000002);
        delBeast.LBttnAction = () =>
        {
            ExecuteDeleteBeast(target);
        };
        delBeast.RBActive = true;
        delBeast.RBttnText = App.Instance.Lang.Word(13);
        delBeast.RBttnAction = () =>
        {
            // Reaching this popup means the beast was locked, so cancel restores true.
            CancelDeleteBeast(target, true);
        };
        delBeast.WidthSize = 165;
        delBeast.HeightSize = 130;

        delBeast.BackAction = () =>
        {
            delBeast.RBttnAction();
        };

        App.Instance.UI.ShowPopupWindow(delBeast);
    }

    private void CancelDeleteBeast( BeastSpirit target , bool isLocked )
    {
        target.SelfData.IsLock = isLocked;
        target.DropOnLobby();

        StopAllCoroutines();
        StartCoroutine(RestoreSlot());

        GameHost.LobbyRuler.RequestBeastTouchEnable();

        requested = false;

        TouchOverFXObj.SetActive(false);
    }

    private void ExecuteDeleteBeast(BeastSpirit target)
    {
        GameHost.LobbyRuler.RemoveBeastBaby(target);

        StopAllCoroutines();
        StartCoroutine(RestoreSlot());

        DeleteFXObj.Play();

        GameHost.LobbyRuler.RequestBeastTouchEnable();

        requested = false;

        TouchOverFXObj.SetActive(false);

        App.Instance.UI.ShowSplash(App.Instance.Lang.Word(93000020));
    }
}
