/*
 * Moves a projectile at constant velocity along FireDir until it is within LimitMagnitude of the
 * target point or the judge reports a hit. A hit starts the performance; otherwise OnActFinish
 * runs once and is cleared.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ProjectileMove_StraightLine : ProjectileMove
{
    #region Public Functions

    public override IEnumerator ExecuteMove(ProjectileRes resInfo, ProjectileAttr attr)
    {
        var projectileTrans = attr.Player.transform;
       
        var force = attr.Force;
        var moveDir = attr.FireDir;
        var moveForce = new Vector3(moveDir.x, moveDir.y, 0) * force;
        
        var limitMagnitude = attr.LimitMagnitude;
        var projectilePos = projectileTrans.position;
        var targetPos = attr.TargetPosition;
        // Measured before the loop, so a projectile already within LimitMagnitude skips moving and
        // goes straight to OnActFinish.
        var distance = (projectilePos - targetPos).magnitude;
        
        // This local hides the inherited didAttack, so the shared field is left as it was.
        bool didAttack = false;
        while (distance > limitMagnitude)
        {
            // Yields first, so movement starts on the frame after the coroutine begins.
            yield return null;

            projectileTrans.position += moveForce * Time.deltaTime;
            distance = (projectileTrans.position - targetPos).magnitude;

            if (resInfo.OnJudge.ExecuteJudge(resInfo, attr) == true)
            {
                didAttack = true;
                attr.Player.StartCoroutine(resInfo.OnPerform.ExecutePerform(resInfo, attr));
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
