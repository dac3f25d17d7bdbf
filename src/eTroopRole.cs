/// <summary>
/// A troop role: on the ground or flying.
/// </summary>
public enum eTroopRole
{
    Ground,
    Fly,
}
