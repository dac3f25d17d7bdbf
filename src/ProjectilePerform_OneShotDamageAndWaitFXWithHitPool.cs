/*
 * Works like the FX-waiting one-shot, but no explosion prefab is used. The hit effect is popped
 * from a pool chosen by wreck type, at the projectile's position. Damage and reward go to one
 * wreck found in range, and the hit sound plays even when no wreck is found. The coroutine yields
 * the result of IsFXPlaying before it calls OnActFinish.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ProjectilePerform_OneShotDamageAndWaitFXWithHitPool : ProjectilePerform
{
    public override IEnumerator ExecutePerform( ProjectileRes resInfo, ProjectileAttr attr )
    {
        RangeXInfo rangeInfo = RangeCreator.GetRangeX( eRangePivot.Center,
            attr.Player.transform.position.x, attr.AffectRange );

        sendDamageToWreckInRange( attr, rangeInfo );
        playHitSFX( resInfo );

        // The finish callback runs only after this yield resumes.
        yield return attr.Player.IsFXPlaying( );

        attr.OnActFinish( );
        attr.OnActFinish = ()=> {};

        yield break;
    }

    private void sendDamageToWreckInRange( ProjectileAttr attr, RangeXInfo rangeInfo )
    {
        BattleWreckGenerator battleWreckGenerator = GameHost.BattleWreckGenerator;
        float damageAmount = attr.AffectAmount;

        Wreck targetWreck = battleWreckGenerator.FindWreckInRange(
            rangeInfo.StartX, rangeInfo.EndX );
        if ( null != targetWreck )
        {
            // This is the projectile's position. It serves as the pooled effect spot, the damage
            // point and the reward point.
            Vector3 vecTargetWreckPos = attr.Player.transform.position;

            // 치명타
            Beast attackerBeast = attr.Owner.GetComponent<Beast>( );
            float a_fCriticalRatio = -1;
            if ( attackerBeast.hasCriticalChance == true )
            {
                a_fCriticalRatio = attr.CriRatio;
            }

            // Boss and plain wrecks both use the building pool, and only non-boss rock types use
            // the rock pool. The effect is popped before damage is sent.
            if ( targetWreck.AreYouBoss == true)
            {
                GameHost.WreckDamagedByBuildingTypePool.PopObj( vecTargetWreckPos );
            }
            else if ( targetWreck.AreYouRockType == true )
            {
                GameHost.WreckDamagedByRockTypePool.PopObj( vecTargetWreckPos );
            }
            else
            {
                GameHost.WreckDamagedByBuildingTypePool.PopObj( vecTargetWreckPos );
            }

            float a_fDamageAmount =
                GameHost.SendDamageToWreck( targetWreck, vecTargetWreckPos, damageAmount, a_fCriticalRatio, false );

            GameHost.RequestReward( attr.RewardChance, attackerBeast, targetWreck, a_fDamageAmount, vecTargetWreckPos );
        }
    }
}
