using UnityEngine;

/// <summary>
/// A beast held up by the hand or a lobby machine; it is lit while held.
/// </summary>
public class BeastStateLobby_Picked : FSMState
{
    BeastSpirit spirit;

    public BeastStateLobby_Picked(Pawn _owner)
    {
        owner = _owner;
        spirit = (BeastSpirit)_owner;
    }

    public override void Enter()
    {
        spirit.SetSpriteColor(Color.white);
        spirit.Animator.Play("Picked");
    }

    public override void Doing()
    {
    }

    public override void Exit()
    {
        spirit.SetSpriteColor(Color.gray);
    }
}
