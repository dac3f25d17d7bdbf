/*
 * Hits when the projectile is within LimitMagnitude plus 0.5 of the target point; with a limit of
 * 1, any distance under 1.5 counts.
 */
using UnityEngine;

public class ProjectileJudge_TargetPosition : ProjectileJudge
{
    #region Public Functions

    public override bool ExecuteJudge(ProjectileRes resInfo, ProjectileAttr attr)
    {
        var playerPos = attr.Player.transform.position;
        var targetPos = attr.TargetPosition;
        float distance = (playerPos - targetPos).magnitude;
        var limit = attr.LimitMagnitude + 0.5f;
        if (distance < limit)
        { return true; }
        
        return false; 
    }

    #endregion
}
