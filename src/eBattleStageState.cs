/// <summary>
/// A stage jump direction: forward or backward.
/// </summary>
public enum eBattleStageState
{
    JumpForward,
    JumpBackward,
}
