/*
 * Moves a projectile at constant velocity along FireDir toward the target point, turning it each
 * frame to face its travel direction. It stops when within LimitMagnitude or when the judge hits;
 * a miss runs OnActFinish once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ProjectileMove_StraightLineAndRotation : ProjectileMove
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
        var beforePos = projectilePos;
        var targetPos = attr.TargetPosition;
        // If the start is already within LimitMagnitude, the loop never runs and OnActFinish is
        // called at once.
        var distance = (projectilePos - targetPos).magnitude;
        
        // This local hides the inherited didAttack field.
        bool didAttack = false;
        while (distance > limitMagnitude)
        {
            yield return null;

            projectileTrans.position += moveForce * Time.deltaTime;
            distance = (projectileTrans.position - targetPos).magnitude;
            
            // Facing comes from this frame's displacement with z cleared; with constant velocity
            // it matches moveForce's direction in the x-y plane.
            var rotDir = projectileTrans.position - beforePos;
            rotDir.z = 0;
            projectileTrans.rotation = Quaternion.LookRotation(rotDir);
            
            // Stored after rotating so the next frame measures only its own step.
            beforePos = projectileTrans.position;
            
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
