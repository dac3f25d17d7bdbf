/*
 * Homes toward the target point with a steering weight that grows each frame and judges after
 * every step, but never calls OnActFinish itself. After the loop it always starts
 * ExtraExecutePerform, whether or not the judge hit. On a hit, ExecutePerform and
 * ExtraExecutePerform both run.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ProjectileMove_HomingAndGroundHit : ProjectileMove
{
    #region Public Functions

    public override IEnumerator ExecuteMove(ProjectileRes resInfo, ProjectileAttr attr)
    {
        var projectileTrans = attr.Player.transform;
        var homingTargetPos = attr.TargetPosition;
        var force = attr.Force;
        var beforePos = projectileTrans.position;
        var moveDir = attr.FireDir;
        // Starts at 0 and grows by deltaTime each frame, so steering toward the target strengthens
        // over the flight.
        var rotTraceSpeed = 0f;
        // Ends either on a judge hit or when the projectile reaches the target's y without one.
        while (projectileTrans.position.y > homingTargetPos.y)
        {
            yield return null;

            var candidDir = homingTargetPos - projectileTrans.position;
            moveDir = Vector3.Lerp(moveDir, candidDir, Time.deltaTime * rotTraceSpeed);
            
            Vector2 newPos = projectileTrans.position;
            newPos += moveDir.normalized * force * Time.deltaTime;
           
            projectileTrans.position = newPos;
            
            rotTraceSpeed += Time.deltaTime;
           
            var rotDir = projectileTrans.position - beforePos;
            rotDir.z = 0;
            projectileTrans.rotation = Quaternion.LookRotation(rotDir);
            
            beforePos = projectileTrans.position;
            
            if (resInfo.OnJudge.ExecuteJudge(resInfo, attr))
            {
                attr.Player.StartCoroutine(resInfo.OnPerform.ExecutePerform(resInfo, attr));
                didAttack = true;
                break;
            }
            
            didAttack = false;
        }
        
        // Started after a miss as well as after a hit.
        attr.Player.StartCoroutine(resInfo.OnPerform.ExtraExecutePerform(resInfo, attr));
    }

    #endregion
}
