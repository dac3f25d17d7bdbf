/*
 * Damages the closest beast within a range centred on the projectile, waits half a second, then
 * plays the end FX at the original position and signals completion once. If no beast is found, the
 * callback is neither called nor reset.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ProjectilePerform_OneShotDamageToBeast : ProjectilePerform
{
    public override IEnumerator ExecutePerform(ProjectileRes resInfo, ProjectileAttr attr)
    {
        Vector3 projectilePos = attr.Player.transform.position;
        var rangeInfo = RangeCreator.GetRangeX(eRangePivot.Center, projectilePos.x, attr.AffectRange);
        var foundBeast = GameHost.BattleBeastGenerator.Finder.FindClosestBeast(rangeInfo.StartX , rangeInfo.EndX);

        if (foundBeast != null)
        {
            GameHost.SendDamageToBeast(foundBeast, attr.AffectAmount, projectilePos);

            yield return new WaitForSeconds(0.5f);

            GameHost.PlayFX(resInfo.EndPerformFXPrefab, projectilePos);
            attr.OnActFinish();
            attr.OnActFinish = () => { };
        }

        yield break;
    }
}
