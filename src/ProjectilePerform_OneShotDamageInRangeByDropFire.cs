using UnityEngine;
using System.Collections;

/// <summary>
/// Follows the same blast order as the in-range one-shot: explosion FX at the projectile, then prob
/// and troop bursts in AffectRange, then damage to one wreck in range, all in one step. The wreck
/// hit here never uses a critical ratio and never requests a reward. It is sent with a final flag
/// of true at a point raised 2.5 units above the wreck.
/// </summary>
public class ProjectilePerform_OneShotDamageInRangeByDropFire : ProjectilePerform
{
    public override IEnumerator ExecutePerform( ProjectileRes resInfo, ProjectileAttr attr )
    {
        RangeXInfo rangeInfo = RangeCreator.GetRangeX( eRangePivot.Center,
            attr.Player.transform.position.x, attr.AffectRange );

        // The FX and bursts run whether or not a wreck is found.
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
            Vector3 vecTargetWreckPos = targetWreck.transform.position;
            // Example: a wreck at y = 1 is damaged at y = 3.5, with x and z unchanged.
            vecTargetWreckPos.y += 2.5f;

            // The owner is never consulted, so there is no critical chance and no reward. This
            // call is the only one in these performs that passes true as the last argument.
            GameHost.SendDamageToWreck( targetWreck, vecTargetWreckPos, damageAmount, -1f, true );
        }
    }
}
