/// <summary>
/// A battle-wide value of the battle status table.
/// </summary>
public enum eBattleStatus
{
    WreckDropGoldRatio,
    WreckDropGoldChance,
    WreckDropCandyChance,
    WreckDropMeatChance,
}
