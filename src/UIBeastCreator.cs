/*
 * Lets the player tap a lobby widget to spend a stored stack on summoning a beast, drag the widget
 * within bounds, and watch stacks refill over time. Initialize must run first. It caches the cap,
 * refill time, camera and base scale, starts the refill coroutine and sets the drag bounds. The
 * pointer handlers pass control through the shared phase field, which the coroutine also resets.
 * The coroutine reads the cached time and cap, which the reload and overclock methods replace.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UniRx;
using System.Collections;

public class UIBeastCreator : UIEventTrigger
{
    public enum Phase
    {
        TouchReady,
        TouchDown,
        Drag,
    }

    /// <summary>
    /// Backed by a static MIC, so every instance shares one broadcaster; listeners hear each summon
    /// through the Say call in SummonBeast, forced summons included.
    /// </summary>
    public static Broadcaster OnSummonBeast
    {
        get
        {
            return onSummonBeastMIC.Broadcaster;
        }
    }

    public Animator Animator;

    public Slider Gauge;
    public Text StackCount;
    public Text MaxCount;
    
    private int cachedMaxStack = 0;

    private float cachedCreateTime = 0f;

    private Camera lobbyCamera = null;

    private Vector2 firstTouchPos;
    private Vector2 dragStartPos;
    private Vector3 scale;

    private Phase phase = Phase.TouchReady;

    public float Radius { get; set; }
    public float PositionCorrectY { get; set; }

    public void Initialize()
    {
        ReloadBeastStackCountUI();
        cachedMaxStack = GameHost.GameDB.CreatorMaxStack;
        SetUITextValue(MaxCount, cachedMaxStack);
        cachedCreateTime = GameHost.GameDB.CreatorTime;
        
        //NOTE: Settings for Movable
        lobbyCamera = App.Instance.LobbyCamera;
        // The base scale is kept so SetLandState can undo the 1.1 enlargement applied by
        // SetMoveState.
        scale = this.transform.localScale;

        //NOTE: Settings for InBound
        Radius = 5.5f;
        PositionCorrectY = -1f;

        //NOTE: Update Auto-Creation
        Observable.FromMicroCoroutine(CreatorUpdate).Subscribe();

        InitializeDrag();

        var fence = GameHost.Bind.Lobby.LobbyFence;
        // With Radius 5.5, x stays 3.9875 inside the right lobby edge on either side, y max sits
        // 4.07 below the floor top and y min 3.19 above the fence; the drag clamp reads x min, x
        // max, y min and y max from this Vector4.
        float boundX = GameHost.GameScreen.LobbyOffsetRight - Radius * 0.725f;
        float limitYMax = GameHost.GameScreen.LobbyWorldOffsetFloorTop - Radius * 0.74f;
        float limitYMin = fence.z + Radius * 0.58f;
        DragLimit = new Vector4(-boundX, boundX, limitYMin, limitYMax);

        var resetPos = this.transform.position;
        resetPos.y = GameHost.Bind.Lobby.LobbyFence.z + 3.25f;
        this.transform.position = resetPos;

        GameHost.LobbyRuler.RequestBeastGetawayFromCreator();
    }

    public override void OnPointerDownDelegate(PointerEventData data)
    {
        // Presses are ignored while a beast is being clicked; phase stays TouchReady, so drags are
        // refused and the release only lands the widget.
        if (GameHost.LobbyRuler.IsOnClickBeast == true)
        {
            return;
        }

        firstTouchPos = data.position;
        phase = Phase.TouchDown;
    }

    public override void OnPointerUpDelegate(PointerEventData data)
    {
        if (phase == Phase.TouchDown)
        {
            var spawnPos = GameHost.Bind.Lobby.GetRandomPosInsideFence(3f);
            RequestSummon(spawnPos);
        }
        else
        {
            SetLandState();
        }

        phase = Phase.TouchReady;
    }

    public override void OnPointerBeginDragDelegate(PointerEventData data)
    {
        if (phase == Phase.TouchReady)
        {
            return;
        }

        dragStartPos = data.position;
        SetMoveState();
    }

    public override void OnPointerDragDelegate(PointerEventData data)
    {
        if (phase == Phase.TouchReady)
        {
            return;
        }

        // firstTouchPos eases toward dragStartPos by unscaledDeltaTime*10 each frame, so the gap
        // between press and drag start fades and the widget settles under the finger: at 60 fps
        // about 17% of the remaining gap closes per frame.
        firstTouchPos = Vector2.Lerp(firstTouchPos, dragStartPos, Time.unscaledDeltaTime * 10f);
        var offset = data.position - dragStartPos;
        var newScreenPoint = firstTouchPos + offset;
        var newWorldPoint = (Vector2)lobbyCamera.ScreenToWorldPoint(newScreenPoint);
        newWorldPoint.y = newWorldPoint.y < DragLimit.z ? DragLimit.z : newWorldPoint.y > DragLimit.w ? DragLimit.w : newWorldPoint.y;
        newWorldPoint.x = newWorldPoint.x < DragLimit.x ? DragLimit.x : newWorldPoint.x > DragLimit.y ? DragLimit.y : newWorldPoint.x;
        this.transform.position = newWorldPoint;
    }

    public void SetMoveState()
    {
        phase = Phase.Drag;
        this.transform.localScale *= 1.1f;

        GameHost.Bind.RequestNoTouchGuide(UINoneTouchGuide.Requestor.Creator);
    }

    public void SetLandState()
    {
        phase = Phase.TouchReady;
        this.transform.localScale = scale;

        GameHost.LobbyRuler.RequestBeastGetawayFromCreator();
    }

    public void RequestSummon(Vector2 spawnPos)
    {
        SummonBeast(spawnPos);

        Animator.SetTrigger("SummonBeast");

        // The int overload of Random.Range excludes its maximum, so one of three sound variants, 1
        // to 3, is picked.
        App.Instance.Sound.Fx.Play(eSFXType.UI, $"Lobby_BeastCreateEmpty{Random.Range(1, 4)}");
    }

    private static Broadcaster.MIC onSummonBeastMIC = new Broadcaster.MIC();

    /// <summary>
    /// Unless forced, a summon needs a stack above zero, and with showWarning it also needs an
    /// empty lobby room; otherwise splash messages appear and nothing is spent. With showWarning
    /// false the room check is skipped entirely. Forced summons skip both checks and leave the
    /// stack and summon count untouched.
    /// </summary>
    public void SummonBeast(Vector2 spawnPos, bool showWarning = true, bool forceSummon = false)
    {       
        if (!forceSummon)
        {
            if (UserProperty.CreatorStack.Value <= 0)
            {
                return;
            }

            if (showWarning)
            {
                if (!GameHost.GameDB.HasEmptyRoomLobby)
                {
                    App.Instance.UI.ShowSplash(App.Instance.Lang.Word(51300010));
                    if (UserProperty.LobbyFuncLevel[eLobbyStatus.Space].Value < 3)
                    {
                        App.Instance.UI.ShowSplash(App.Instance.Lang.Word(50609112));
                    }                    
                    return;
                }
            }

            UserProperty.CreatorStack.Value--;
            UserProperty.BeastSummonCount.Value++;
            ReloadBeastStackCountUI();
        }

        // The beast is created locked and hidden; the cage effect starts one unit below
        // BeastRenderLimitY at the same x and receives the beast and its target position.
        var beastSpirit = GameHost.LobbyRuler.RequestBeastSummon(spawnPos);
        beastSpirit.SelfData.IsLock = true;
        beastSpirit.gameObject.SetActive(false);

        var uncageSpot = spawnPos;
        uncageSpot.y = GameHost.Bind.Lobby.BeastRenderLimitY - 1f;
        var createFX = GameHost.BeastUncageFXPool.PopObj(uncageSpot);
        createFX.DropCage(beastSpirit, spawnPos);

        onSummonBeastMIC.Say();
    }

    public void ReloadMaxStackInfo()
    {
        cachedMaxStack = GameHost.GameDB.CreatorMaxStack;
        SetUITextValue(MaxCount, cachedMaxStack);
    }

    public void ReloadCreateTimeInfo()
    {
        cachedCreateTime = GameHost.GameDB.CreatorTime;
    }

    public void SetOverClockCreateTime()
    {
        cachedCreateTime = GameHost.GameDB.OverClockCreateTime;
    }

    /// <summary>
    /// The timer starts full, so the first pass grants a stack at once if the count is below the
    /// cap. Each later cycle fills the gauge over cachedCreateTime seconds of unscaled time and
    /// freezes while paused. The field is reread every frame, so an overclock or reload changes the
    /// cycle in progress. With 10 seconds the gauge rises about 0.0017 per frame at 60 fps.
    /// </summary>
    private IEnumerator CreatorUpdate()
    {
        var timer = cachedCreateTime;
        SetUISliderValue(Gauge, timer / cachedCreateTime);
        while (true)
        {
            while (timer < cachedCreateTime)
            {
                yield return null;
                timer += Time.unscaledDeltaTime;

                var proceed = timer / cachedCreateTime;
                SetUISliderValue(Gauge, proceed);

                while (App.Instance.IsPaused)
                {
                    yield return null;
                }
            }

            if (timer >= cachedCreateTime)
            {
                if (UserProperty.CreatorStack.Value < cachedMaxStack)
                {
                    UserProperty.AddBeastStack(1);
                    timer = 0f;
                    ReloadBeastStackCountUI();
                }
            }

            // At the cap the timer is held at zero, so refilling restarts from empty once a stack
            // is spent.
            while (UserProperty.CreatorStack.Value >= cachedMaxStack)
            {
                yield return null;
                timer = 0f;
            }

            while (App.Instance.IsPaused)
            {
                yield return null;
            }
            SetUISliderValue(Gauge, 0f);
            // When the primary button is not held, phase returns to TouchReady at the end of each
            // cycle.
            if (!Input.GetMouseButton(0))
            {
                phase = Phase.TouchReady;
            }
            yield return null;
        }
    }

    /// <summary>
    /// Unity passes false when the app resumes; stacks earned while away are credited and the count
    /// text is refreshed.
    /// </summary>
    void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus == false)
        {
            UserProperty.AddBeastStackForSleepTime();
            SetUITextValue(StackCount, UserProperty.CreatorStack.Value);
        }
    }

    private void ReloadBeastStackCountUI()
    {
        SetUITextValue(StackCount, UserProperty.CreatorStack.Value);
    }

    private void SetUITextValue(Text _target, int _value)
    {
        _target.text = _value.ToString();
    }

    private void SetUISliderValue(Slider _target, float _value)
    {
        _target.value = _value;
    }

    private void OnDrawGizmos()
    {
        var drawAt = this.transform.position;
        drawAt.y += PositionCorrectY;
        Gizmos.DrawWireSphere(drawAt, Radius);
    }

}
