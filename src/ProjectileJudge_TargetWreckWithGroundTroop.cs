/*
 * Each call bursts the props and troops in an x range starting at the projectile with a left pivot
 * and a Margin, then reports a hit when a wreck lies in that range. The bursts come before the
 * wreck test, so units in range are hit on every step, the last one included.
 */
using UnityEngine;

public class ProjectileJudge_TargetWreckWithGroundTroop : ProjectileJudge
{
    #region Public Functions

    public override bool ExecuteJudge(ProjectileRes resInfo, ProjectileAttr attr)
    {
        var rangeX = getRangeXInfo(attr);
        
        GameHost.BurstProbInRange(rangeX, false, true);
        GameHost.BurstTroopInRange(rangeX, true, false, true);

        var isWreckExist = isWreckInRange(rangeX);
        return isWreckExist;
    }

    #endregion


    #region Private Functions

    private RangeXInfo getRangeXInfo(ProjectileAttr attr)
    {
        var playerPos = attr.Player.transform.position;
        var marginOption = new Margin(0, 2f);
        var rangeX = RangeCreator.GetRangeX(eRangePivot.Left, playerPos.x, attr.AffectRange, marginOption);
        return rangeX;
    }

    private bool isWreckInRange(RangeXInfo rangeInfo)
    {
        if (GameHost.BattleWreckGenerator.IsWreckInRange(rangeInfo.StartX, rangeInfo.EndX) == true)
        { return true; }

        return false;
    }

    #endregion
}
