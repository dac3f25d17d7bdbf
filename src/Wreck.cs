/// <summary>
/// A structure on the battle lane that beasts smash; at zero HP it dies.
/// </summary>
public class Wreck : Pawn
{
    public WreckStatus Status { get; private set; }
    public bool AreYouBoss { get; private set; }
    public bool AreYouRockType { get; private set; }

    public void Initialize(WreckStatus status, bool isBoss, bool isRock)
    {
        Status = status;
        AreYouBoss = isBoss;
        AreYouRockType = isRock;
        AddState(ePawnState.Battle_Death, new PawnStateBattle_Death(this));
        SetCurrentState(ePawnState.Battle_Idle);
    }
}
