using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Deals a single hit to one wreck within AffectRange of the projectile and finishes at once. The
/// FX and the damage use a point 2 units left of the wreck's x, at the projectile's height. If the
/// owner has no Beast component, the hit still lands with a critical ratio of −1, and no reward is
/// requested. With no wreck in range, only OnActFinish runs.
/// </summary>
public class ProjectilePerform_OneShotDamageByThrowSkill : ProjectilePerform
{
    public override IEnumerator ExecutePerform( ProjectileRes resInfo, ProjectileAttr attr )
    {
        RangeXInfo rangeInfo = RangeCreator.GetRangeX( eRangePivot.Center,
            attr.Player.transform.position.x, attr.AffectRange );

        sendDamageToWreckInRange( attr, resInfo, rangeInfo );

        attr.OnActFinish( );
        attr.OnActFinish = ()=> {};

        yield break;
    }

    private void playExplosionFX( ProjectileAttr attr, ProjectileRes resInfo, Vector3 fxPos )
    {
        GameHost.PlayFX( resInfo.EndPerformFXPrefab, fxPos );
    }

    private void sendDamageToWreckInRange( ProjectileAttr attr, ProjectileRes resInfo,
        RangeXInfo rangeInfo )
    {
        BattleWreckGenerator battleWreckGenerator = GameHost.BattleWreckGenerator;
        float damageAmount = attr.AffectAmount;

        Wreck targetWreck = battleWreckGenerator.FindWreckInRange(
            rangeInfo.StartX, rangeInfo.EndX );
        if ( null != targetWreck )
        {
            // 치명타
            Beast attackerBeast = attr.Owner.GetComponent<Beast>( );
            float a_fCriticalRatio = -1;
            // The null check allows owners without a Beast. In that case the critical ratio stays
            // −1.
            if ( null != attackerBeast && attackerBeast.hasCriticalChance == true )
            {
                a_fCriticalRatio = attr.CriRatio;
            }

            Vector3 vecHitFxPos = attr.Player.transform.position;
            // Example: a wreck at x = 7 gives the FX and damage position x = 5, with y and z taken
            // from the projectile.
            vecHitFxPos.x = targetWreck.transform.position.x - 2;
            playExplosionFX( attr, resInfo, vecHitFxPos );
            playHitSFX( resInfo );

            float a_fDamageAmount =
                GameHost.SendDamageToWreck( targetWreck, vecHitFxPos, damageAmount, a_fCriticalRatio, false );

            // A reward needs an attacker Beast, so when there is none the damage stands on its
            // own.
            if ( null != attackerBeast )
            {
                GameHost.RequestReward( attr.RewardChance, attackerBeast, targetWreck, a_fDamageAmount, vecHitFxPos );
            }
        }
    }
}
