/*
 * Flies a projectile along a gravity arc from FireDir, scaled by a randomly spread force. It
 * judges after each frame until a hit or until it falls to the ground lane's height; a miss runs
 * OnActFinish once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ProjectileMove_Parabolic : ProjectileMove
{
    #region Public Functions

    public override IEnumerator ExecuteMove(ProjectileRes resInfo, ProjectileAttr attr)
    {
        var projectileTrans = attr.Player.transform;
        var curProjectilePos = projectileTrans.position;

        var groundHeight = GameHost.BattleLaneHandler[eLane.Ground].y;
        var gravity = 9.8f;

        var spread = attr.Spread;
        // Random.value lies in [0, 1], so the offset spans −spread to +spread; with Force 10,
        // Spread 2 and value 0.75 the force is 10 + 0.25 × 2 × 2 = 11.
        var force = attr.Force + ((Random.value - 0.5f) * 2 * spread);

        var moveDir = attr.FireDir;
        var moveForce = new Vector3(moveDir.x, moveDir.y, 0) * force;

        while (curProjectilePos.y > groundHeight)
        {
            yield return null;

            // Gravity only changes vertical velocity, so horizontal speed stays constant for the
            // whole arc.
            moveForce.y -= gravity * Time.deltaTime;
            projectileTrans.position += moveForce * Time.deltaTime;
            curProjectilePos = projectileTrans.position;

            if (resInfo.OnJudge.ExecuteJudge(resInfo, attr))
            {
                attr.Player.StartCoroutine(resInfo.OnPerform.ExecutePerform(resInfo, attr));
                didAttack = true;
                break;
            }
            didAttack = false;
        }
        if (didAttack == false)
        {
            attr.OnActFinish();
            attr.OnActFinish = () => { };
        }
    }
    
    #endregion
}
