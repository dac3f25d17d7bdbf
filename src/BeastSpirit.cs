using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// An owned beast standing in the lobby. Pressed it is picked up and follows the pointer; let go
/// it goes to the trash, the mutant machine or the lane slot under it, merges with a beast of its
/// id under it, or goes back onto the lobby floor. A press held still locks or unlocks it.
/// </summary>
public class BeastSpirit : Pawn, IPointerDownHandler, IDragHandler, IPointerUpHandler
{
    // World distance a press may move and still count as held still.
    public const float LockDragThreshold = 0.5f;
    // Seconds a still press takes to lock or unlock: the tutorial's lock gauge fills in one.
    public const float LockHoldTime = 1f;

    public Animator Animator;
    public SpriteRenderer Sprite;
    public GameObject LockIcon;

    private bool picked = false;
    private bool carried = false;
    private Vector2 pressPos;

    public BeastData SelfData { get; private set; }

    public void Initialize(BeastData data, ePawnState state)
    {
        SelfData = data;
        AddState(ePawnState.Lobby_Spawn, new BeastStateLobby_Spawn(this));
        AddState(ePawnState.Lobby_Idle, new BeastStateLobby_Idle(this));
        AddState(ePawnState.Lobby_Picked, new BeastStateLobby_Picked(this));
        AddState(ePawnState.Lobby_OutFence, new BeastStateLobby_OutFence(this));
        DisplayLockInfo();
        SetCurrentState(state);
    }

    public void SetLobbyGrid()
    {
        SelfData.SetGrid(Mathf.RoundToInt(this.transform.position.x), Mathf.RoundToInt(this.transform.position.y));
    }

    public void SetSpriteColor(Color color)
    {
        Sprite.color = color;
    }

    public void DisplayLockInfo()
    {
        LockIcon.SetActive(SelfData.IsLock);
    }

    public void DropOnLobby()
    {
        SetCurrentState(ePawnState.Lobby_OutFence);
    }

    public void OnPointerDown(PointerEventData data)
    {
        LobbyRuler ruler = GameHost.LobbyRuler;
        if (!ruler.IsBeastTouchEnable || ruler.IsOnClickBeast)
        {
            return;
        }

        picked = true;
        ruler.IsOnClickBeast = true;
        SetCurrentState(ePawnState.Lobby_Picked);

        carried = false;
        pressPos = App.Instance.LobbyCamera.ScreenToWorldPoint(data.position);
        StopAllCoroutines();
        StartCoroutine(holdToLock());
    }

    public void OnDrag(PointerEventData data)
    {
        if (!picked)
        {
            return;
        }

        Vector2 pointerPos = App.Instance.LobbyCamera.ScreenToWorldPoint(data.position);
        this.transform.position = pointerPos;
        carried |= Vector2.Distance(pressPos, pointerPos) >= LockDragThreshold;

        SubScene_Lobby lobby = GameHost.Bind.Lobby;
        hover(lobby.BeastTrash, isOver(lobby.BeastTrash.TrashRect, data.position), data);
        hover(lobby.MutantMachine, isOver(lobby.MutantMachine.MachineRect, data.position), data);
    }

    public void OnPointerUp(PointerEventData data)
    {
        if (!picked)
        {
            return;
        }

        picked = false;
        GameHost.LobbyRuler.IsOnClickBeast = false;

        // A busy machine does not light up under the beast but still answers the drop.
        SubScene_Lobby lobby = GameHost.Bind.Lobby;
        UIBeastLaneSlot laneSlot = System.Array.Find(new[] { lobby.LaneSlot0, lobby.LaneSlot1, lobby.LaneSlot2 }, slot => isOver(slot.SlotRect, data.position));
        // A press held still locks; only a carried beast merges.
        BeastSpirit pair = carried ? GameHost.LobbyRuler.FindUnionPair(this) : null;
        if (isOver(lobby.BeastTrash.TrashRect, data.position))
        {
            lobby.BeastTrash.RequestDeleteBeast(this);
        }
        else if (lobby.MutantMachine.IsUsable && isOver(lobby.MutantMachine.MachineRect, data.position))
        {
            lobby.MutantMachine.RequestChangeBeast(this);
        }
        else if (laneSlot != null)
        {
            laneSlot.AssignBeast(this);
        }
        else if (pair != null)
        {
            GameHost.LobbyRuler.UnionBeasts(pair, this);
        }
        else
        {
            DropOnLobby();
        }

        // A lifted touch leaves whatever it was over.
        hover(lobby.BeastTrash, false, data);
        hover(lobby.MutantMachine, false, data);
    }

    // Gives up once the press is let go or moves past LockDragThreshold.
    private IEnumerator holdToLock()
    {
        float held = 0f;
        while (held < LockHoldTime)
        {
            yield return null;
            if (picked == false || carried)
            {
                yield break;
            }
            held += Time.unscaledDeltaTime;
        }

        SelfData.IsLock = !SelfData.IsLock;
        DisplayLockInfo();
        UserProperty.SaveData(true);
    }

    // The drop targets learn from the carried beast when the pointer comes over their slot on
    // screen and when it leaves.
    private static void hover(UIEventTrigger target, bool over, PointerEventData data)
    {
        if (over && !target.IsOverSlot)
        {
            target.OnPointerEnter(data);
        }
        else if (!over && target.IsOverSlot)
        {
            target.OnPointerExit(data);
        }
    }

    private static bool isOver(RectTransform slot, Vector2 screenPos)
    {
        Vector2 center = App.Instance.LobbyCamera.WorldToScreenPoint(slot.position);
        Vector2 half = slot.sizeDelta * 0.5f;
        return Mathf.Abs(screenPos.x - center.x) <= half.x && Mathf.Abs(screenPos.y - center.y) <= half.y;
    }
}
