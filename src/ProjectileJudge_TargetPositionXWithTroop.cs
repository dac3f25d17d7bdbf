/*
 * Each call destroys every troop and bursts the props in an x range anchored at the projectile
 * with a left pivot, then reports a hit once the projectile's x reaches the target x. Because
 * movers call the judge every step, the clearing happens along the whole flight, not only on the
 * hit.
 */
using UnityEngine;

public class ProjectileJudge_TargetPositionXWithTroop : ProjectileJudge
{
    #region Public Functions
    
    public override bool ExecuteJudge(ProjectileRes resInfo, ProjectileAttr attr)
    { 
        var playerPosX = attr.Player.transform.position.x;
        var targetPosX = attr.TargetPosition.x;
        var rangeX = getRangeXInfo(attr);
        
        // Runs before the position test so the final step's range is cleared too.
        destroyTroopInRange(attr, rangeX);
        GameHost.BurstProbInRange(rangeX, false, true);
        
        if (playerPosX >= targetPosX)
        { return true; }
        
        return false; 
    }

    #endregion


    #region Private Functions

    private RangeXInfo getRangeXInfo(ProjectileAttr attr)
    {
        var playerPos = attr.Player.transform.position;
        var rangeX = RangeCreator.GetRangeX(eRangePivot.Left, playerPos.x, attr.AffectRange);
        return rangeX;
    }
    
    private void destroyTroopInRange(ProjectileAttr attr, RangeXInfo rangeInfo)
    {
        var foundTroops = GameHost.BattleTroopGenerator.FindTroopsInRange(rangeInfo.StartX, rangeInfo.EndX);
        if (foundTroops != null)
        {
            for (int i = 0; i < foundTroops.Count; i++)
            {
                var troop = foundTroops[i];
                GameHost.DestroyTroop(troop);
            }
        }
    }
    
    #endregion
}
