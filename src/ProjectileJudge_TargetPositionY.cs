/*
 * Hits once the projectile's y is at or below the target y, so a shot coming down from above
 * triggers on reaching that height; x is ignored.
 */
using UnityEngine;

public class ProjectileJudge_TargetPositionY : ProjectileJudge
{
    #region Public Functions
    
    public override bool ExecuteJudge(ProjectileRes resInfo, ProjectileAttr attr)
    {
        var playerPosY = attr.Player.transform.position.y;
        var targetPosY = attr.TargetPosition.y;
        if (playerPosY <= targetPosY)
        { return true; }
        
        return false; 
    }

    #endregion
}
