/*
 * Each call destroys the non-ground troops in an x range centred on the projectile. It then
 * reports a hit if a wreck lies in that range or the projectile has dropped below the bottom
 * lane's height. The wreck test runs first, but either condition alone is enough to end the
 * flight.
 */
using UnityEngine;

public class ProjectileJudge_WreckOrGround : ProjectileJudge
{
    #region Public Functions
    
    public override bool ExecuteJudge(ProjectileRes resInfo, ProjectileAttr attr)
    {
        var rangeX = getRangeXInfo(attr);
        
        destroyFlyTroopInRange(attr, rangeX);
        
        if (isWreckInRange(rangeX) == true)
        { return true; }
        
        if (isGround(attr, rangeX) == true)
        { return true; }
        
        return false;
    }

    #endregion


    #region Private Functions

    private RangeXInfo getRangeXInfo(ProjectileAttr attr)
    {
        var playerPos = attr.Player.transform.position;
        var rangeX = RangeCreator.GetRangeX(eRangePivot.Center, playerPos.x, attr.AffectRange);
        return rangeX;
    }
    
    private void destroyFlyTroopInRange(ProjectileAttr attr, RangeXInfo rangeInfo)
    {
        // A null lookup means no troops; ground troops are skipped so only the flying ones are
        // destroyed.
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
        if (GameHost.BattleWreckGenerator.IsWreckInRange(rangeInfo.StartX, rangeInfo.EndX) == true)
        { return true; }
        
        return false;
    }
    
    private bool isGround(ProjectileAttr attr, RangeXInfo rangeInfo)
    {
        // Strictly below the bottom lane's y counts as ground, so a projectile exactly at that
        // height does not.
        var playerPos = attr.Player.transform.position.y;
        var groundPosY = GameHost.BattleLaneHandler[eLane.Bottom].y;
        if (playerPos < groundPosY)
        { return true; }
        
        return false;
    }

    #endregion
}
