/*
 * Each call destroys the non-ground troops in an x range centred on the projectile, then reports a
 * hit when the wreck generator finds a wreck in that same range. Troops with IsGroundRole are
 * skipped and stay in play.
 */
using UnityEngine;

public class ProjectileJudge_TargetWreckWithFlyTroop : ProjectileJudge
{
    #region Public Functions
    
    public override bool ExecuteJudge(ProjectileRes resInfo, ProjectileAttr attr)
    {
        var rangeX = getRangeXInfo(attr);
        destroyTroopInRange(attr, rangeX);
        
        var isWreckExist = isWreckInRange(rangeX);
        return isWreckExist;
    }

    #endregion


    #region Private Functions

    private RangeXInfo getRangeXInfo(ProjectileAttr attr)
    {
        var playerPos = attr.Player.transform.position;
        var rangeX = RangeCreator.GetRangeX(eRangePivot.Center, playerPos.x, attr.AffectRange);
        return rangeX;
    }
    
    private void destroyTroopInRange(ProjectileAttr attr, RangeXInfo rangeInfo)
    {
        // A null result is treated as no troops, so nothing is destroyed.
        var foundTroops = GameHost.BattleTroopGenerator.FindTroopsInRange(rangeInfo.StartX, rangeInfo.EndX);
        if (foundTroops != null)
        {
            for (int i = 0; i < foundTroops.Count; i++)
            {
                var troop = foundTroops[i];
                if (troop.IsGroundRole)
                { continue; }
                 
                GameHost.DestroyTroop(troop);
            }
        }
    }
    
    private bool isWreckInRange(RangeXInfo rangeInfo)
    {
        // Uses the same range as the troop clearing, so a hit and the clearing cover one span.
        if (GameHost.BattleWreckGenerator.IsWreckInRange(rangeInfo.StartX, rangeInfo.EndX) == true)
        { return true; }
        
        return false;
    }
    
    #endregion
}
