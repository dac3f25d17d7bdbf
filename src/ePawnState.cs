/// <summary>
/// A pawn state; Wreck uses Battle_Idle and Battle_Death on the battle lane.
/// </summary>
public enum ePawnState
{
    Battle_Idle,
    Battle_Death,
    Lobby_Spawn,
    Lobby_Idle,
    Lobby_Picked,
    Lobby_OutFence,
}
