using UnityEngine;

/// <summary>
/// Marks the debris object of a prop, whose sprite Prob swaps when it bursts.
/// </summary>
[RequireComponent(typeof(SpriteRenderer))]
public class DebrisMarker : MonoBehaviour
{
}
