/// <summary>
/// Holds one double amount of a wallet source.
/// </summary>
public class DoubleEnc
{
    public double Value;
}
