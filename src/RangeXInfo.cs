/// <summary>
/// A stretch of the battle lane, from StartX to EndX.
/// </summary>
public class RangeXInfo
{
    public float StartX;
    public float EndX;

    public RangeXInfo(float startX, float endX)
    {
        StartX = startX;
        EndX = endX;
    }
}
