/// <summary>
/// A pivot for a range: Left, Center or Right.
/// </summary>
public enum eRangePivot
{
    Left,
    Center,
    Right,
}
