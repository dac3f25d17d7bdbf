/// <summary>
/// A wreck or troop that died falls out of sight; finders skip it from then on.
/// </summary>
public class PawnStateBattle_Death : FSMState
{
    public PawnStateBattle_Death(Pawn _owner)
    {
        owner = _owner;
    }

    public override void Enter()
    {
        owner.gameObject.SetActive(false);
    }
}
