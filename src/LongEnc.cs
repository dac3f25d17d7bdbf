/// <summary>
/// Holds one long amount of a wallet source.
/// </summary>
public class LongEnc
{
    public long Value;
}
