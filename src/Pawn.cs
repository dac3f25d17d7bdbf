using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A creature or thing run by states: the current one is done every frame.
/// </summary>
public abstract class Pawn : MonoBehaviour
{
    private Dictionary<ePawnState, FSMState> states = new Dictionary<ePawnState, FSMState>();
    private FSMState currentFSM;

    public ePawnState CurrentState { get; private set; }

    protected void AddState(ePawnState state, FSMState fsm)
    {
        states[state] = fsm;
    }

    /// <summary>
    /// A state with no FSMState added is only a mark: it is kept, nothing runs.
    /// </summary>
    public void SetCurrentState(ePawnState state)
    {
        if (currentFSM != null)
            currentFSM.Exit();

        CurrentState = state;
        states.TryGetValue(state, out currentFSM);

        if (currentFSM != null)
            currentFSM.Enter();
    }

    protected virtual void Update()
    {
        if (currentFSM != null)
            currentFSM.Doing();
    }
}
