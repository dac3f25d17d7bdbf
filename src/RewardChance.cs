/// <summary>
/// What a shot's hits may loot: the drop chances of a hit are scaled by Ratio.
/// </summary>
public class RewardChance
{
    public float Ratio = 1f;
}
