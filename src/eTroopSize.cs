/// <summary>
/// Enum with no named members; default(eTroopSize) is zero.
/// </summary>
public enum eTroopSize
{
}
