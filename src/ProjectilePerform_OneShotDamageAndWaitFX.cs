/*
 * Damages one wreck found within AffectRange of the projectile, plays the end FX and the hit sound
 * at the projectile's position, and then yields the result of attr.Player.IsFXPlaying() before
 * finishing. The damage position is the projectile's own position, not the wreck's. The explosion
 * and sound play even when no wreck is in range, and OnActFinish is called only after the yield
 * resumes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ProjectilePerform_OneShotDamageAndWaitFX : ProjectilePerform
{
    public override IEnumerator ExecutePerform( ProjectileRes resInfo, ProjectileAttr attr )
    {
        RangeXInfo rangeInfo = RangeCreator.GetRangeX( eRangePivot.Center,
            attr.Player.transform.position.x, attr.AffectRange );

        sendDamageToWreckInRange( attr, rangeInfo );
        playExplosionFX( resInfo, attr );
        playHitSFX( resInfo );

        // OnActFinish and the reset below wait until this yielded value lets the coroutine resume.
        yield return attr.Player.IsFXPlaying( );

        attr.OnActFinish( );
        attr.OnActFinish = ()=> {};

        yield break;
    }

    /// <summary>
    /// Unlike the offset hit positions in the other performs, the FX sits exactly at the
    /// projectile.
    /// </summary>
    private void playExplosionFX( ProjectileRes resInfo, ProjectileAttr attr )
    {
        Vector3 fxPos = attr.Player.transform.position;

        GameHost.PlayFX( resInfo.EndPerformFXPrefab, fxPos );
    }

    private void sendDamageToWreckInRange( ProjectileAttr attr, RangeXInfo rangeInfo )
    {
        BattleWreckGenerator battleWreckGenerator = GameHost.BattleWreckGenerator;
        float damageAmount = attr.AffectAmount;

        Wreck targetWreck = battleWreckGenerator.FindWreckInRange(
            rangeInfo.StartX, rangeInfo.EndX );
        if ( null != targetWreck )
        {
            // Despite its name, this holds the projectile's position. It is used both as the
            // damage point and as the reward point.
            Vector3 vecTargetWreckPos = attr.Player.transform.position;

            // 치명타
            Beast attackerBeast = attr.Owner.GetComponent<Beast>( );
            float a_fCriticalRatio = -1;
            if ( attackerBeast.hasCriticalChance == true )
            {
                a_fCriticalRatio = attr.CriRatio;
            }

            float a_fDamageAmount =
                GameHost.SendDamageToWreck( targetWreck, vecTargetWreckPos, damageAmount, a_fCriticalRatio, false );

            GameHost.RequestReward( attr.RewardChance, attackerBeast, targetWreck, a_fDamageAmount, vecTargetWreckPos );
        }
    }
}
