/*
 * Deals a single hit to one wreck found within AffectRange around the projectile's x, then
 * finishes in the same step. The explosion FX and the damage use a point 2 units left of the
 * wreck's x, at the projectile's y and z. The critical ratio is used only when the owner Beast has
 * a critical chance; otherwise −1 is sent. If no wreck is found, nothing is played or damaged, but
 * OnActFinish still runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ProjectilePerform_OneShotDamage : ProjectilePerform
{
    public override IEnumerator ExecutePerform( ProjectileRes resInfo, ProjectileAttr attr )
    {
        RangeXInfo rangeInfo = RangeCreator.GetRangeX( eRangePivot.Center,
            attr.Player.transform.position.x, attr.AffectRange );

        sendDamageToWreckInRange( attr, resInfo, rangeInfo );

        attr.OnActFinish( );
        attr.OnActFinish = ()=> {};

        // The coroutine ends immediately, with no frames waited.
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
            // The owner is assumed to carry a Beast component, because attackerBeast is
            // dereferenced without a null check.
            float a_fCriticalRatio = -1;
            if ( attackerBeast.hasCriticalChance == true )
            {
                a_fCriticalRatio = attr.CriRatio;
            }

            Vector3 vecHitFxPos = attr.Player.transform.position;
            // Example: a wreck at x = 10 gives FX and hit position x = 8.
            vecHitFxPos.x = targetWreck.transform.position.x - 2;
            playExplosionFX( attr, resInfo, vecHitFxPos );
            playHitSFX( resInfo );

            float a_fDamageAmount =
                GameHost.SendDamageToWreck( targetWreck, vecHitFxPos, damageAmount, a_fCriticalRatio, false );

            GameHost.RequestReward( attr.RewardChance, attackerBeast, targetWreck, a_fDamageAmount, vecHitFxPos );
        }
    }
}
