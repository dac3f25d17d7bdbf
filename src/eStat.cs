/// <summary>
/// A beast stat that equipment can raise.
/// </summary>
public enum eStat
{
    Power,
    Def,
    CriChance,
    CriRatio,
    LootChance,
    LootRatio,
    MoveSpeed,
    Recovery,
}
