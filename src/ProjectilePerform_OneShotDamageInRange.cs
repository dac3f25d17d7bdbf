using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Performs a one-shot area blast. It plays the end FX at the projectile, bursts the probs and
/// troops in AffectRange around the projectile's x, and then damages one wreck found in that range.
/// Everything runs in a single step before OnActFinish. Damage is applied at the wreck's own
/// position. When attr.Owner is null, the wreck still takes damage with a critical ratio of −1, but
/// no reward is requested.
/// </summary>
public class ProjectilePerform_OneShotDamageInRange : ProjectilePerform
{
    public override IEnumerator ExecutePerform( ProjectileRes resInfo, ProjectileAttr attr )
    {
        RangeXInfo rangeInfo = RangeCreator.GetRangeX( eRangePivot.Center,
            attr.Player.transform.position.x, attr.AffectRange );

        // The FX and both bursts come before the wreck damage. They happen even if no wreck is in
        // range.
        playExplosionFX( resInfo, attr );

        GameHost.BurstProbInRange( rangeInfo, false, true );
        GameHost.BurstTroopInRange( rangeInfo, true, true, true );

        sendDamageToWreckInRange( attr, rangeInfo );

        attr.OnActFinish( );
        attr.OnActFinish = ()=> {};

        yield break;
    }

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
            // Here the hit point is the wreck's own transform position, with no offset and not the
            // projectile's height.
            Vector3 vecTargetWreckPos = targetWreck.transform.position;

            // attack에 대한 호출의 경우 시전자가 null 이 설정될 지 모르니 체크함.
            if ( null != attr.Owner )
            {
                Beast attackerBeast = attr.Owner.GetComponent< Beast >( );

                // 치명타
                float a_fCriticalRatio = -1;
                // When an owner exists, it is expected to carry a Beast, because the component is
                // used without a null check.
                if ( attackerBeast.hasCriticalChance == true )
                {
                    a_fCriticalRatio = attr.CriRatio;
                }

                float a_fDamageAmount =
                    GameHost.SendDamageToWreck( targetWreck, vecTargetWreckPos, damageAmount, a_fCriticalRatio, false );

                GameHost.RequestReward( attr.RewardChance, attackerBeast, targetWreck, a_fDamageAmount, vecTargetWreckPos );
            }
            else
            {
                // With no owner, the critical ratio is fixed at −1 and no reward is requested,
                // since there is no Beast to receive it.
                GameHost.SendDamageToWreck( targetWreck, vecTargetWreckPos, damageAmount, -1f, false );
            }
        }
    }
}
