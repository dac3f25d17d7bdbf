/*
 * Sweeps its targets by the projectile's x. Two hooks drain ordered queues of troops and probs,
 * taking entries from the front while their x lies behind the projectile. Troops taken this way
 * are set to Battle_Death and probs are burst. Each sweep stops at the first entry at or ahead of
 * the projectile. ExecutePerform separately deals one hit to a wreck in range, placed
 * HIT_POSITION_OFFSET_X left of it. That hit tolerates an owner without a Beast: no critical
 * chance and no reward are given then.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ProjectilePerform_OneShotDamageByEnergyWave : ProjectilePerform
{
    /// <summary>
    /// The hit point is shifted this many units toward smaller x from the wreck. Example: a wreck
    /// at x = 12 gives a hit at x = 10.
    /// </summary>
    private const float HIT_POSITION_OFFSET_X = 2;

    public override void ExtraExecutePerformToTroop( ProjectileRes kProjectileResource, ProjectileAttr kProjectileAttr,
            Queue<Troop> queueFoundOrderedTroop )
    {
        Troop a_kTroop = null;
        // The count is refreshed after each dequeue, so the loop ends when the queue empties or
        // when the front entry is not behind the projectile.
        int a_nTroopCount = queueFoundOrderedTroop.Count;
        float a_fProjectilePosX = kProjectileAttr.Player.transform.position.x;

        while ( 0 < a_nTroopCount )
        {
            // Only the front entry is checked. Entries behind a troop that is not yet passed are
            // left alone until a later call, so the sweep relies on the queue's order.
            a_kTroop = queueFoundOrderedTroop.Peek( );

            if ( a_kTroop.transform.position.x < a_fProjectilePosX )
            {
                queueFoundOrderedTroop.Dequeue( );

                // The state is set only if the troop is not already dead, so the death state is
                // never entered twice.
                if ( ePawnState.Battle_Death != a_kTroop.CurrentState )
                {
                    a_kTroop.SetCurrentState( ePawnState.Battle_Death );
                }

                a_nTroopCount = queueFoundOrderedTroop.Count;
            }
            else
            {
                break;
            }
        }
    }

    public override void ExtraExecutePerformToProb( ProjectileRes kProjectileResource, ProjectileAttr kProjectileAttr,
            Queue<Prob> queueFoundOrderedProb )
    {
        Prob a_kProb = null;
        int a_nProbCount = queueFoundOrderedProb.Count;
        float a_fProjectilePosX = kProjectileAttr.Player.transform.position.x;

        while ( 0 < a_nProbCount )
        {
            a_kProb = queueFoundOrderedProb.Peek( );

            if ( a_kProb.transform.position.x < a_fProjectilePosX )
            {
                queueFoundOrderedProb.Dequeue( );

                // Every dequeued prob is burst, with no state check.
                a_kProb.Burst( );

                a_nProbCount = queueFoundOrderedProb.Count;
            }
            else
            {
                break;
            }
        }
    }

    public override IEnumerator ExecutePerform( ProjectileRes kProjectileResource, ProjectileAttr kProjectileAttr )
    {
        RangeXInfo a_kRangeInfo = RangeCreator.GetRangeX( eRangePivot.Center, kProjectileAttr.Player.transform.position.x,
            kProjectileAttr.AffectRange );

        // 일정범위내에서 데미지 주기
        SendDamageToWreckInRange( kProjectileResource, kProjectileAttr, a_kRangeInfo );

        kProjectileAttr.OnActFinish( );
        kProjectileAttr.OnActFinish = ()=> {};

        yield break;
    }

    private void SendDamageToWreckInRange( ProjectileRes kProjectileResoruce, ProjectileAttr kProjectileAttr,
        RangeXInfo rangeInfo )
    {
        BattleWreckGenerator battleWreckGenerator = GameHost.BattleWreckGenerator;

        Wreck a_kTargetWreck = battleWreckGenerator.FindWreckInRange(
            rangeInfo.StartX, rangeInfo.EndX );

        if ( null != a_kTargetWreck )
        {
            Beast a_kProjectileOwnerBeast = kProjectileAttr.Owner.GetComponent< Beast >( );
            Transform a_kProjectileTransform = kProjectileAttr.Player.transform;
            Vector3 vecHitPosition = GetHitPosition( a_kProjectileTransform, a_kTargetWreck );

            float a_fDamageAmount = kProjectileAttr.AffectAmount;

            // 치명타
            float a_fCriticalRatio = -1;
            // A missing Beast component is tolerated. The critical ratio then stays −1.
            if ( null != a_kProjectileOwnerBeast && a_kProjectileOwnerBeast.hasCriticalChance == true )
            {
                a_fCriticalRatio = kProjectileAttr.CriRatio;
            }

            float a_fResultDamageAmount = 0;

            playExplosionFX( kProjectileResoruce, vecHitPosition );
            playHitSFX( kProjectileResoruce );

            a_fResultDamageAmount = GameHost.SendDamageToWreck( a_kTargetWreck, vecHitPosition,
                a_fDamageAmount, a_fCriticalRatio, false );

            // Damage is sent even without an owner Beast, but a reward is requested only when one
            // exists.
            if ( null != a_kProjectileOwnerBeast )
            {
                GameHost.RequestReward( kProjectileAttr.RewardChance, a_kProjectileOwnerBeast, a_kTargetWreck,
                                            a_fResultDamageAmount, vecHitPosition );
            }
        }
    }

    /// <summary>
    /// Keeps the projectile's y and z and takes the wreck's x minus the offset.
    /// </summary>
    private Vector3 GetHitPosition( Transform kProjectileTransform, Wreck kTargetWreck )
    {
        Vector3 a_vecHitPosition = kProjectileTransform.position;
        a_vecHitPosition.x = kTargetWreck.transform.position.x - HIT_POSITION_OFFSET_X;

        return a_vecHitPosition;
    }

    private void playExplosionFX( ProjectileRes kProjectileResource, Vector3 vecHitPosition )
    {
        GameHost.PlayFX( kProjectileResource.EndPerformFXPrefab, vecHitPosition );
    }
}
