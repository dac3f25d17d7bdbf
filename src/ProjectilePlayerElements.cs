/*
 * Holds one projectile prefab for each projectile kind, set on this component in the editor.
 * ProjectileResFactory reads the fields from Bullet through BossShot and gives each one as the
 * prefab of the matching eProjectileType's res, together with that type's effects and sounds.
 * Several of these prefabs may be pooled and reused across many shots.
 */
using UnityEngine;

/// <summary>
/// The projectile prefabs, one per eProjectileType.
/// </summary>
public class ProjectilePlayerElements : MonoBehaviour
{
    public ProjectilePlayer ProjectilePlayer_Beast_Long_Normal;
    public ProjectilePlayer ProjectilePlayer_Beast_Fly_Normal;
    public ProjectilePlayer ProjectilePlayer_Bullet;
    public ProjectilePlayer ProjectilePlayer_HomingMissile;
    public ProjectilePlayer ProjectilePlayer_HomingGroundMissile;
    public ProjectilePlayer ProjectilePlayer_ThrowRock;
    public ProjectilePlayer ProjectilePlayer_ThrowSkill;
    public ProjectilePlayer ProjectilePlayer_EnergyWave;
    public ProjectilePlayer ProjectilePlayer_Slash;
    public ProjectilePlayer ProjectilePlayer_Buckshot;
    public ProjectilePlayer ProjectilePlayer_MechaKaijuBreath;
    public ProjectilePlayer ProjectilePlayer_ThunderRadiation;
    public ProjectilePlayer ProjectilePlayer_DropFire;
    public ProjectilePlayer ProjectilePlayer_Cannon;
    public ProjectilePlayer ProjectilePlayer_BossHomingMissile;
    public ProjectilePlayer ProjectilePlayer_BossShot;
}
