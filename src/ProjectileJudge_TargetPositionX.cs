/*
 * Hits once the projectile's x reaches or passes the target x; a projectile left of the target
 * does not hit until it gets there, and y is ignored.
 */
using UnityEngine;

public class ProjectileJudge_TargetPositionX : ProjectileJudge
{
    #region Public Functions
    
    public override bool ExecuteJudge(ProjectileRes resInfo, ProjectileAttr attr)
    {
        var playerPosX = attr.Player.transform.position.x;
        var targetPosX = attr.TargetPosition.x;
        if (playerPosX >= targetPosX)
        { return true; }
        
        return false; 
    }

    #endregion
}
