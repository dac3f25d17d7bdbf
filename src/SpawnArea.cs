using UnityEngine;

/// <summary>
/// The stretch of the battle lane a stage's units are placed in, around its centre.
/// </summary>
public class SpawnArea : MonoBehaviour
{
    public float Center { get { return transform.position.x; } }
}
