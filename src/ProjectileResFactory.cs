/*
 * Builds the table from projectile type to ProjectileRes once, in the constructor. Each res gets a
 * move, a judge and a perform component, and all of them are added to one empty object created
 * under parent. Types built through TypeRes take their prefab from ProjectilePlayerElements. Each
 * also gets a trail or no active effect, a hit, an explosion or no end effect, and one or more
 * sound names. Later lookups read this table directly, so any type not added here throws
 * KeyNotFoundException.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One ProjectileRes per eProjectileType; their move, judge and perform live on one object.
/// </summary>
public class ProjectileResFactory
{
    private Dictionary<eProjectileType, ProjectileRes> resDic = new Dictionary<eProjectileType, ProjectileRes>();
    /// <summary>
    /// Each add call attaches its move, judge and perform components to this one object.
    /// </summary>
    private GameObject behaviorHost;

    public ProjectileResFactory(Transform parent)
    {
        // The object sits at parent's local origin, so destroying parent also removes the
        // behaviours of every type.
        this.behaviorHost = GameObjectCreator.MakeEmptyGameObject("ProjectileResFactory", parent, Vector2.zero);

        ProjectilePlayerElements pre = App.Instance.ProjectilePlayerElements;
        FXElements fx = App.Instance.FXElements;
        // These three effect objects are shared: several types below pass the same trail, hit or
        // explosion.
        GameObject trail = fx.ProjectileTrail.gameObject;
        GameObject hit = fx.ProjectileHit.gameObject;
        GameObject explosion = fx.ProjectileExplosion.gameObject;

        // The beasts' normal shots carry no end effect: their hits show the wreck-damaged pools.
        add<ProjectileMove_StraightLine, ProjectileJudge_TargetPosition, ProjectilePerform_OneShotDamageAndWaitFXWithHitPool>(
            eProjectileType.Beast_Long_Normal, new ProjectileRes_Beast_Long());
        add<ProjectileMove_StraightLineAndRotation, ProjectileJudge_TargetWreckWithFlyTroop, ProjectilePerform_OneShotDamageAndWaitFXWithHitPool>(
            eProjectileType.Beast_Fly_Normal, new ProjectileRes_Beast_Fly());
        add<ProjectileMove_StraightLine, ProjectileJudge_TargetPosition, ProjectilePerform_OneShotDamage>(
            eProjectileType.Bullet, new TypeRes(pre.ProjectilePlayer_Bullet, null, hit, "Battle_shot_hit01"));
        // HomingMissile and HomingGroundMissile share the trail, the explosion and both missile
        // sounds, but use a different move, judge and perform.
        add<ProjectileMove_Homing, ProjectileJudge_TargetPositionY, ProjectilePerform_DelayOneShotDamageInRange>(
            eProjectileType.HomingMissile, new TypeRes(pre.ProjectilePlayer_HomingMissile, trail, explosion, "Battle_missile_exp01", "Battle_missile_exp02"));
        add<ProjectileMove_HomingAndGroundHit, ProjectileJudge_WreckOrGround, ProjectilePerform_OneShotDamageInRange>(
            eProjectileType.HomingGroundMissile, new TypeRes(pre.ProjectilePlayer_HomingGroundMissile, trail, explosion, "Battle_missile_exp01", "Battle_missile_exp02"));
        add<ProjectileMove_Parabolic, ProjectileJudge_TargetWreckWithGroundTroop, ProjectilePerform_OneShotDamageInRangeByThrowSkill>(
            eProjectileType.ThrowRock, new TypeRes(pre.ProjectilePlayer_ThrowRock, null, explosion, "Battle_throw_hit01"));
        add<ProjectileMove_StraightLineAndRotation, ProjectileJudge_TargetPositionX, ProjectilePerform_OneShotDamageByThrowSkill>(
            eProjectileType.ThrowSkill, new TypeRes(pre.ProjectilePlayer_ThrowSkill, null, hit, "Battle_throw_hit01"));
        add<ProjectileMove_RightSideMoveWithTroopJudge, ProjectileJudge_TargetWreckWithTroop, ProjectilePerform_OneShotDamageByEnergyWave>(
            eProjectileType.EnergyWave, new TypeRes(pre.ProjectilePlayer_EnergyWave, trail, hit, "Battle_energywave_hit01"));
        // Slash, Buckshot and MechaKaijuBreath share the ProjectileMove_NoMove class and differ
        // only in judge, perform and effects.
        add<ProjectileMove_NoMove, ProjectileJudge_AllWreckDeathState, ProjectilePerform_SlashNormal>(
            eProjectileType.Slash, new TypeRes(pre.ProjectilePlayer_Slash, trail, hit, "Battle_slash01", "Battle_slash02"));
        add<ProjectileMove_NoMove, ProjectileJudge_DirectTargetWreck, ProjectilePerform_BuckshotMissile>(
            eProjectileType.Buckshot, new TypeRes(pre.ProjectilePlayer_Buckshot, trail, explosion, "Battle_buckshot_exp01"));
        // MechaKaijuBreath and ThunderRadiation pass null for both effects, so their res has only
        // a prefab and one sound.
        add<ProjectileMove_NoMove, ProjectileJudge_DirectTargetWreck, ProjectilePerform_DotDamageByMechaKaijuBreath>(
            eProjectileType.MechaKaijuBreath, new TypeRes(pre.ProjectilePlayer_MechaKaijuBreath, null, null, "Battle_breath01"));
        add<ProjectileMove_StepMove, ProjectileJudge_StageClear, ProjectilePerform_DotDamageByThunderRadiation>(
            eProjectileType.ThunderRadiation, new TypeRes(pre.ProjectilePlayer_ThunderRadiation, null, null, "Battle_thunder01"));
        add<ProjectileMove_XCoord, ProjectileJudge_TargetPositionXWithTroop, ProjectilePerform_OneShotDamageInRangeByDropFire>(
            eProjectileType.DropFire, new TypeRes(pre.ProjectilePlayer_DropFire, null, explosion, "Battle_fire_exp01"));
        add<ProjectileMove_Parabolic, ProjectileJudge_WreckOrGround, ProjectilePerform_OneShotDamageAndWaitFX>(
            eProjectileType.Cannon, new TypeRes(pre.ProjectilePlayer_Cannon, trail, explosion, "Battle_cannon_exp01"));
        // BossHomingMissile and BossShot share ProjectilePerform_OneShotDamageToBeast, but they
        // judge hits with different classes.
        add<ProjectileMove_Homing, ProjectileJudge_CollisionBeast, ProjectilePerform_OneShotDamageToBeast>(
            eProjectileType.BossHomingMissile, new TypeRes(pre.ProjectilePlayer_BossHomingMissile, trail, explosion, "Battle_missile_exp01"));
        add<ProjectileMove_StraightLine, ProjectileJudge_InBeastCollider, ProjectilePerform_OneShotDamageToBeast>(
            eProjectileType.BossShot, new TypeRes(pre.ProjectilePlayer_BossShot, null, hit, "Battle_shot_hit01"));
    }

    public ProjectileRes this[eProjectileType type]
    {
        // Returns the shared instance, so any change made to it reaches every caller asking for
        // this type.
        get { return this.resDic[type]; }
    }

    /// <summary>
    /// A copy of the type's res that the beast's prefab and sounds may be set on.
    /// </summary>
    public ProjectileRes GetProjectileResByBeastID(eProjectileType type, int beastID)
    {
        return new ProjectileRes_Beast(this.resDic[type]);
    }

    private void add<TMove, TJudge, TPerform>(eProjectileType type, ProjectileRes res)
        where TMove : ProjectileMove where TJudge : ProjectileJudge where TPerform : ProjectilePerform
    {
        res.OnMove = this.behaviorHost.AddComponent<TMove>();
        res.OnJudge = this.behaviorHost.AddComponent<TJudge>();
        res.OnPerform = this.behaviorHost.AddComponent<TPerform>();
        // Dictionary.Add throws ArgumentException on a repeated key, so each eProjectileType may
        // be registered only once.
        this.resDic.Add(type, res);
    }

    private class TypeRes : ProjectileRes
    {
        /// <summary>
        /// activeFX and endFX may be null, and the types above pass null where they have no trail
        /// or end effect.
        /// </summary>
        public TypeRes(ProjectilePlayer prefab, GameObject activeFX, GameObject endFX, params string[] soundFileNames)
        {
            ProjectilePrefab = prefab;
            ActiveFXPrefab = activeFX;
            EndPerformFXPrefab = endFX;
            // The params array is copied into a new list, so each res owns its own sound list.
            SoundFileNames = new List<string>(soundFileNames);
        }
    }
}
