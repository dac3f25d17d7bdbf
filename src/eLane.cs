/// <summary>
/// A lane: Ground or Bottom.
/// </summary>
public enum eLane
{
    Ground,
    Bottom,
}
