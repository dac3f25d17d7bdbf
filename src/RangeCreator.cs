/// <summary>
/// Builds the stretch of lane an attack covers around an x.
/// </summary>
public static class RangeCreator
{
    /// <summary>
    /// The pivot names the side of x the range lies on: Right covers x to x + range (a shot from a
    /// beast towards its target), Left covers x - range to x, Center half a range each way.
    /// </summary>
    public static RangeXInfo GetRangeX(eRangePivot pivot, float x, float range, Margin margin = null)
    {
        RangeXInfo info;
        switch (pivot)
        {
            case eRangePivot.Left:
                info = new RangeXInfo(x - range, x);
                break;
            case eRangePivot.Right:
                info = new RangeXInfo(x, x + range);
                break;
            default:
                info = new RangeXInfo(x - range * 0.5f, x + range * 0.5f);
                break;
        }

        if (margin != null)
        {
            info.StartX -= margin.Left;
            info.EndX += margin.Right;
        }
        return info;
    }
}
