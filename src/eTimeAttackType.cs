/// <summary>
/// A time attack type, named by the range of its stages.
/// </summary>
public enum eTimeAttackType
{
    Stage_601_1200,
    Stage_1201_1600,
    Stage_1601_2000,
}
