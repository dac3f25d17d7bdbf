/*
 * Fires after an optional delay and does two things around the owning Beast. First it bursts
 * troops within AffectRange, centred on the Beast's x. Then it deals AffectCount damage ticks,
 * AffectPeriod seconds apart, to whatever wreck the Beast targets at each tick. If the target is
 * missing or dead, the remaining ticks are dropped, but their time is still waited out, so the run
 * always lasts AffectCount × AffectPeriod after the burst. OnActFinish is called once at the end
 * and then replaced with an empty delegate.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ProjectilePerform_DotDamageByThunderRadiation : ProjectilePerform
{
    public override IEnumerator ExecutePerform( ProjectileRes kProjectileResource, ProjectileAttr kProjectileAttr )
    {
        Beast a_kProjectileOwnerBeast = kProjectileAttr.Owner.GetComponent< Beast >( );
        float a_fAffectDelay = kProjectileAttr.AffectDelay;
        // A zero or negative AffectDelay skips the wait, so the burst happens on the first step of
        // the coroutine.
        if ( a_fAffectDelay > 0 )
        {
            yield return new WaitForSeconds( a_fAffectDelay );
        }

        BurstAroundTroops( kProjectileAttr, a_kProjectileOwnerBeast );

        // Yielding the nested IEnumerator makes the Unity coroutine run every tick, and any forced
        // wait, before OnActFinish is reached.
        yield return DotDamageToWreck( kProjectileAttr, a_kProjectileOwnerBeast );

        kProjectileAttr.OnActFinish( );
        // Swapping in a no-op means any later call to OnActFinish does nothing, so the callback
        // cannot fire twice.
        kProjectileAttr.OnActFinish = ()=> {};
    }

    private void BurstAroundTroops( ProjectileAttr kProjectileAttr, Beast kProjectileOwnerBeast )
    {
        // The range is centred on the owner Beast's x, not on the projectile's position.
        RangeXInfo a_kRangeInfo = RangeCreator.GetRangeX( eRangePivot.Center, kProjectileOwnerBeast.transform.position.x, kProjectileAttr.AffectRange );

        bool bIncludeTroop = true;
        bool bIncludePassiveTroop = true;

        GameHost.BurstTroopInRange( a_kRangeInfo, bIncludeTroop, bIncludePassiveTroop, true );
    }

    private IEnumerator DotDamageToWreck( ProjectileAttr kProjectileAttr, Beast kProjectileOwnerBeast )
    {
        Transform a_kProjectileTransform = kProjectileAttr.Player.transform;

        int a_nAffectCount = kProjectileAttr.AffectCount;
        float a_fAffectAmount = kProjectileAttr.AffectAmount;
        float a_fAffectPeriod = kProjectileAttr.AffectPeriod;
        float a_fProjectileCriticalRatio = kProjectileAttr.CriRatio;
        RewardChance a_kProjectileRewardChance = kProjectileAttr.RewardChance;

        Wreck a_kTargetWreck = null;
        bool a_bIsForceWait = false;
        float a_fCriticalRatio = -1;
        float a_fRemainAffectTime = 0;
        float a_fDamageAmount = 0;
        ePawnState a_eTargetWreckState = ePawnState.Battle_Idle;
        Vector3 a_vecHitPosition = Vector3.zero;

        for ( int nAffectIndex=0; nAffectIndex<a_nAffectCount; ++nAffectIndex )
        {
            // The target is read again from the owner on every tick, so the ticks follow the Beast
            // if it switches targets.
            a_kTargetWreck = kProjectileOwnerBeast.TargetWreck;
            if ( null == a_kTargetWreck )
            {
                a_bIsForceWait = true;
                // This covers the ticks that did not happen, including the current one. For
                // example, count 5, period 0.5 and a missing target at index 2 give (5 − 2) × 0.5
                // = 1.5 seconds of waiting.
                a_fRemainAffectTime = (a_nAffectCount - nAffectIndex) * a_fAffectPeriod;
                break;
            }

            a_eTargetWreckState = a_kTargetWreck.CurrentState;
            if ( ePawnState.Battle_Death == a_eTargetWreckState  )
            {
                a_bIsForceWait = true;
                a_fRemainAffectTime = (a_nAffectCount - nAffectIndex) * a_fAffectPeriod;
                break;
            }

            a_vecHitPosition = GetHitPosition( a_kTargetWreck, a_kProjectileTransform );

            // This is reset on every tick so that the value −1 is sent whenever the owner has no
            // critical chance at that moment.
            a_fCriticalRatio = -1;
            if ( kProjectileOwnerBeast.hasCriticalChance == true )
            {
                a_fCriticalRatio = a_fProjectileCriticalRatio;
            }

            PlayHitFX( a_kTargetWreck, a_vecHitPosition );

            a_fDamageAmount =
                GameHost.SendDamageToWreck( a_kTargetWreck, a_vecHitPosition,
                    a_fAffectAmount, a_fCriticalRatio, false );

            // The reward is based on the damage value returned by SendDamageToWreck, not on
            // AffectAmount.
            GameHost.RequestReward( a_kProjectileRewardChance, kProjectileOwnerBeast, a_kTargetWreck,
                a_fDamageAmount, a_vecHitPosition );

            // The wait also follows the last tick, which keeps the total length at count × period.
            yield return new WaitForSeconds( a_fAffectPeriod );
        }

        if ( a_bIsForceWait == true )
        {
            yield return new WaitForSeconds( a_fRemainAffectTime );
        }
    }

    /// <summary>
    /// Takes the wreck's x and z but the projectile's y, so hit effects appear at the projectile's
    /// height.
    /// </summary>
    private Vector3 GetHitPosition( Wreck kTargetWreck, Transform kProjectileTransform )
    {
        Vector3 a_vecHitPosition = kTargetWreck.transform.position;
        a_vecHitPosition.y = kProjectileTransform.position.y;
        return a_vecHitPosition;
    }

    /// <summary>
    /// Both boss wrecks and the default case use the building-type pool. Only non-boss rock-type
    /// wrecks use the rock pool.
    /// </summary>
    private void PlayHitFX( Wreck kTargetWreck, Vector3 vecHitFxPos )
    {
        if ( kTargetWreck.AreYouBoss == true)
        {
            GameHost.WreckDamagedByBuildingTypePool.PopObj( vecHitFxPos );
        }
        else if ( kTargetWreck.AreYouRockType == true )
        {
            GameHost.WreckDamagedByRockTypePool.PopObj( vecHitFxPos );
        }
        else
        {
            GameHost.WreckDamagedByBuildingTypePool.PopObj( vecHitFxPos );
        }
    }
}
