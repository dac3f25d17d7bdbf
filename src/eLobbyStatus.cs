/// <summary>
/// A lobby upgrade; its level is kept in UserProperty.LobbyFuncLevel.
/// </summary>
public enum eLobbyStatus
{
    Space,
    CreatorTime,
    CreatorMaxCount,
    AutoCreate,
    AutoUnion,
    UnionUpgradeChance,
    CreatorUpgrade,
    OverClock,
}
