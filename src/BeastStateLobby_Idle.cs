using UnityEngine;

/// <summary>
/// A beast standing in the lobby; its spot is kept in its data.
/// </summary>
public class BeastStateLobby_Idle : FSMState
{
    BeastSpirit spirit;

    public BeastStateLobby_Idle(Pawn _owner)
    {
        owner = _owner;
        spirit = (BeastSpirit)_owner;
    }

    public override void Enter()
    {
        spirit.SetLobbyGrid();
        spirit.SetSpriteColor(Color.gray);
        spirit.Animator.Play("Idle");
    }

    public override void Doing()
    {
    }

    public override void Exit()
    {
    }
}
