/*
 * Runs up to AffectCount steps, waiting AffectPeriod before each. Every passing judge starts a
 * performance, and the first failing one stops the steps and runs OnActFinish once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ProjectileMove_StepMove : ProjectileMove
{
    #region Private Properties
    
    private bool hasNoStepMoveChance
    {
        get { return (didAttack == false); }
    }

    #endregion


    #region Public Functions

    public override IEnumerator ExecuteMove(ProjectileRes resInfo, ProjectileAttr attr)
    {
        var stepCount = attr.AffectCount;
        var curCount = 0;
        
        while (curCount < stepCount)
        {
            // With AffectCount 3 and AffectPeriod 0.5, judges run at 0.5, 1.0 and 1.5 s; a miss at
            // 1.0 s ends the run there.
            yield return new WaitForSeconds(attr.AffectPeriod);
            
            curCount++;

            if (resInfo.OnJudge.ExecuteJudge(resInfo, attr) == true)
            {
                didAttack = true;
                attr.Player.StartCoroutine(resInfo.OnPerform.ExecutePerform(resInfo, attr));
            }
            else
            {
                didAttack = false;
                break;
            }
        }
        
        // True only when the last judge failed, so when every step hits, OnActFinish is not called
        // here.
        if (hasNoStepMoveChance)
        {
            attr.OnActFinish();
            attr.OnActFinish = () => { };
        }
    }

    #endregion
}
