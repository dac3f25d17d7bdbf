/// <summary>
/// Extra width added to a range on its left and right ends.
/// </summary>
public class Margin
{
    public float Left;
    public float Right;

    public Margin(float left, float right)
    {
        Left = left;
        Right = right;
    }
}
