using UnityEngine;

/// <summary>
/// The lanes of the battle: the ground units stand on and the bottom edge below it.
/// </summary>
public class BattleLaneHandler : MonoBehaviour
{
    public Transform Ground;
    public Transform Bottom;

    public Vector3 this[eLane lane]
    {
        get { return lane == eLane.Ground ? Ground.position : Bottom.position; }
    }
}
