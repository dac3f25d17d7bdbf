/*
 * Steers a projectile down toward a target point, turning harder the longer it flies, and judges
 * after every step. The loop ends when it reaches the target's height or the judge passes; a hit
 * hands over to the performance, and otherwise OnActFinish runs once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ProjectileMove_Homing : ProjectileMove
{
    #region Public Functions

    public override IEnumerator ExecuteMove(ProjectileRes resInfo, ProjectileAttr attr)
    {
        var projectileTrans = attr.Player.transform;
        var homingTargetPos = attr.TargetPosition;
        var force = attr.Force;
        var beforePos = projectileTrans.position;
        var moveDir = attr.FireDir;
        // Starts at 0 so early steps follow FireDir; it grows by deltaTime per frame, so after
        // about 2 s at 60 fps the Lerp factor is about 2 × 0.0167 ≈ 0.033.
        var rotTraceSpeed = 0f;
        while (projectileTrans.position.y > homingTargetPos.y)
        {
            yield return null;

            var candidDir = homingTargetPos - projectileTrans.position;
            moveDir = Vector3.Lerp(moveDir, candidDir, Time.deltaTime * rotTraceSpeed);
            
            // Going through Vector2 drops z, so the position is written back with z 0.
            Vector2 newPos = projectileTrans.position;
            newPos += moveDir.normalized * force * Time.deltaTime;
           
            projectileTrans.position = newPos;
            
            rotTraceSpeed += Time.deltaTime;
           
            var rotDir = projectileTrans.position - beforePos;
            rotDir.z = 0;
            projectileTrans.rotation = Quaternion.LookRotation(rotDir);
            
            beforePos = projectileTrans.position;
            
            if (resInfo.OnJudge.ExecuteJudge(resInfo, attr) == true)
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
            // The empty callback keeps a second call from finishing the act again.
            attr.OnActFinish = () => { };
        }
    }
    
    #endregion
}
