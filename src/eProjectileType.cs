/// <summary>
/// One per ProjectileRes of GameHost.ProjectileResFactory.
/// </summary>
public enum eProjectileType
{
    /// <summary>
    /// Members are numbered from 0 in the order listed, so an insertion renumbers every member
    /// after it.
    /// </summary>
    Beast_Long_Normal,
    Beast_Fly_Normal,
    Bullet,
    HomingMissile,
    HomingGroundMissile,
    ThrowRock,
    ThrowSkill,
    EnergyWave,
    Slash,
    Buckshot,
    MechaKaijuBreath,
    ThunderRadiation,
    DropFire,
    Cannon,
    BossHomingMissile,
    BossShot,
}
