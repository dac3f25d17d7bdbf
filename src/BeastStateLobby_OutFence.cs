/*
 * Walks a beast that was set down outside the lobby fence back inside. Enter clamps the beast's
 * position to a target one unit inside the fence and starts the walk animation. Doing steps toward
 * that target every frame and switches to the idle state once it arrives.
 */
using UnityEngine;

/// <summary>
/// A beast set down outside the fence walks back to the nearest spot inside it, then stands.
/// </summary>
public class BeastStateLobby_OutFence : FSMState
{
    BeastSpirit spirit;

    Vector2 target;

    float walkSpeed = 8f;

    public BeastStateLobby_OutFence(Pawn _owner)
    {
        owner = _owner;
        spirit = (BeastSpirit)_owner;
    }

    public override void Enter()
    {
        Vector4 fence = GameHost.Bind.Lobby.LobbyFence;
        Vector2 pos = spirit.transform.position;
        // The fence keeps its x bounds in x and y, and its y bounds in z and w. For example, x =
        // -12 with x bounds -10..10 gives a target x of -9, while a coordinate already inside is
        // kept.
        target = new Vector2(Mathf.Clamp(pos.x, fence.x + 1f, fence.y - 1f), Mathf.Clamp(pos.y, fence.z + 1f, fence.w - 1f));
        spirit.Animator.Play("Walk");
    }

    public override void Doing()
    {
        // Uses unscaled time, so the beast still walks while the game's time scale is slowed or
        // zero. MoveTowards lands exactly on the target once it is within one step, so the
        // equality check below is reached.
        Vector2 pos = Vector2.MoveTowards(spirit.transform.position, target, walkSpeed * Time.unscaledDeltaTime);
        spirit.transform.position = pos;
        if (pos == target)
        {
            spirit.SetCurrentState(ePawnState.Lobby_Idle);
        }
    }

    public override void Exit()
    {
    }
}
