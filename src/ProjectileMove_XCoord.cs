/*
 * Moves a projectile at constant velocity until its x reaches 8 units past the target x or the
 * judge hits. A hit starts the performance; a miss runs OnActFinish once and clears it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ProjectileMove_XCoord : ProjectileMove
{
    #region Private Constants
    
    private const float DESTINATION_OFFSET_X = 8;

    #endregion
    
    #region Public Functions

    public override IEnumerator ExecuteMove(ProjectileRes resInfo, ProjectileAttr attr)
    {
        var projectileTrans = attr.Player.transform;
        
        var force = attr.Force;
        var moveDir = attr.FireDir;
        var moveForce = new Vector3(moveDir.x, moveDir.y, 0) * force;
        
        var projectilePos = projectileTrans.position;
        var targetPos = attr.TargetPosition;
        
        // Reads x from the transform on each pass; a target at x 12 keeps the shot moving until
        // its x is 20.
        while (projectileTrans.position.x < targetPos.x + DESTINATION_OFFSET_X)
        {
            // The step and the judge run before the yield, so the first move happens on the frame
            // the coroutine starts.
            projectileTrans.position += moveForce * Time.deltaTime;

            if (resInfo.OnJudge.ExecuteJudge(resInfo, attr) == true)
            {
                didAttack = true;
                attr.Player.StartCoroutine(resInfo.OnPerform.ExecutePerform(resInfo, attr));
                break;
            }
            
            didAttack = false;
            yield return null;
        }
        
        if (didAttack == false)
        {
            attr.OnActFinish();
            attr.OnActFinish = () => { };
        }
    }
    
    #endregion
}
