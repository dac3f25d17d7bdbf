/// <summary>
/// A battle research bought with gold or with candy; its level is kept in UserProperty.BattleFuncLevel.
/// </summary>
public enum eBattleItem
{
    GoldPower,
    GoldCriChance,
    GoldCriRatio,
    GoldLootRatio,
    CandyPower,
    CandyCriChance,
    CandyCriRatio,
    CandyLootRatio,
    CandyRecoveryBattle,
}
