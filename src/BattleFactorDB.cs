/// <summary>
/// One level of the battle research tables: the fractions it adds to the beasts' stats.
/// </summary>
public class BattleFactorDB
{
    public float AddPower;
    public float AddCriticalRatio;
    public float AddGoldLootRatio;
    public float AddBattleRecovery;
}
