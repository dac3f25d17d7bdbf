/// <summary>
/// One state of a Pawn: entered and left by SetCurrentState, done every frame while current.
/// </summary>
public abstract class FSMState
{
    protected Pawn owner;

    public virtual void Enter()
    {
    }

    public virtual void Doing()
    {
    }

    public virtual void Exit()
    {
    }
}
