/*
 * Only compares x: a hit once the projectile's x reaches the target x, with no troop or wreck
 * checks.
 */
using UnityEngine;

public class ProjectileJudge_TargetWreckWithTroop : ProjectileJudge
{
    #region Public Functions

    public override bool ExecuteJudge(ProjectileRes resInfo, ProjectileAttr attr)
    {
        float playerPosX = attr.Player.transform.position.x;
        float targetPosX = attr.TargetPosition.x;

        if (playerPosX >= targetPosX)
        { return true; }

        return false;
    }

    #endregion
}
