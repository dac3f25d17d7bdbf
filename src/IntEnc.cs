/// <summary>
/// Holds one int counter or level of the player's state.
/// </summary>
public class IntEnc
{
    public int Value;
}
