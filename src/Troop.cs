/// <summary>
/// An enemy soldier or craft on the lane; shots kill it on their way.
/// </summary>
public class Troop : Pawn
{
    public eTroopRole Role { get; private set; }

    public bool IsGroundRole { get { return Role == eTroopRole.Ground; } }

    public void Initialize(eTroopRole role)
    {
        Role = role;
        AddState(ePawnState.Battle_Death, new PawnStateBattle_Death(this));
        SetCurrentState(ePawnState.Battle_Idle);
    }
}
