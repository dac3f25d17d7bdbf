/*
 * Reports a hit when the beast finder returns a non-null result for an x range built around the
 * projectile's x with a centre pivot and AffectRange.
 */
using UnityEngine;

public class ProjectileJudge_CollisionBeast : ProjectileJudge
{
    #region Public Functions

    public override bool ExecuteJudge(ProjectileRes resInfo, ProjectileAttr attr)
    {
        var playerPos = attr.Player.transform.position;
        var rangeX = RangeCreator.GetRangeX(eRangePivot.Center, playerPos.x, attr.AffectRange);
        var foundBeasts = GameHost.BattleBeastGenerator.Finder.FindBeastsInRange(rangeX.StartX, rangeX.EndX);
        if (foundBeasts != null)
        { return true; }
        
        return false; 
    }

    #endregion
}
