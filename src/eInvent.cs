/// <summary>
/// An invention; its level picks its factor from the invention table.
/// </summary>
public enum eInvent
{
    AddAtk,
    AddCriRatio,
    AddStageRecovery,
    WreckHitGoldChance,
    WreckHitGoldRatio,
}
