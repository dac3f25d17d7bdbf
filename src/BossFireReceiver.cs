using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sits on a boss wreck and fires at the closest beast when its animation's events
/// (BossGeneralAnimationEvent) reach it.
/// </summary>
[RequireComponent(typeof(BossGeneralAnimationEvent))]
public class BossFireReceiver : MonoBehaviour
{
    private const float SHOT_FORCE = 20f;
    // Wide enough to reach the biggest beast's centre (scale 12.5) from the edge of its body.
    private const float SHOT_AFFECT_RANGE = 14f;
    // The homing missile flies while above its target, so it starts over the boss.
    private const float MISSILE_LAUNCH_HEIGHT = 5f;

    private Dictionary<eProjectileType, ProjectilePool> pools = new Dictionary<eProjectileType, ProjectilePool>();

    void FirstFire()
    {
        fireMainArmament(0);
    }

    void SecondFire()
    {
        fireMainArmament(1);
    }

    void ThirdFire()
    {
        fireMainArmament(2);
    }

    void OnMissileLauncher()
    {
        var spawn = GetComponentInChildren<BossGeneralFireSpawn>();
        if (spawn == null || spawn.BindLauncherFireSpawns.Count == 0)
        {
            fire(eProjectileType.BossHomingMissile, transform.position + Vector3.up * MISSILE_LAUNCH_HEIGHT);
            return;
        }
        foreach (var point in spawn.BindLauncherFireSpawns)
            fire(eProjectileType.BossHomingMissile, point.position);
    }

    /// <summary>
    /// A boss without fire-spawn points (no art) fires from its own position.
    /// </summary>
    void fireMainArmament(int index)
    {
        var from = transform.position;
        var general = GetComponentInChildren<BossGeneralFireSpawn>();
        var spawn = GetComponentInChildren<BossFireSpawn>();
        if (general != null && index < general.BindMainArmamentsFireSpawns.Count)
            from = general.BindMainArmamentsFireSpawns[index].position;
        else if (spawn != null && index < spawn.BindFireSpawns.Count)
            from = spawn[index];

        fire(eProjectileType.BossShot, from);
    }

    void fire(eProjectileType type, Vector3 from)
    {
        var target = GameHost.BattleBeastGenerator.Finder.FindClosestBeast(float.MinValue, from.x);
        if (target == null)
            return;

        ProjectilePool pool;
        if (!pools.TryGetValue(type, out pool))
        {
            // The pools go with the stage the boss stands in.
            pool = ProjectilePool.CreatePool(type, type + "Pool", transform.parent, 1, 1);
            pools.Add(type, pool);
        }

        var attr = new ProjectileAttr();
        attr.Owner = gameObject;
        attr.TargetPosition = target.transform.position;
        attr.FireDir = (target.transform.position - from).normalized;
        attr.Force = SHOT_FORCE;
        attr.AffectRange = SHOT_AFFECT_RANGE;
        attr.AffectAmount = GetComponent<Wreck>().Status.Power;
        pool.PopObj(from, attr);
    }
}
