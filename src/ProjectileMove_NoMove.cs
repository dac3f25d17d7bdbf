/*
 * Judges once, as soon as it is started, without moving. A hit starts the performance; a miss runs
 * OnActFinish once and clears it. With no yield before yield break, everything happens on the
 * first MoveNext.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ProjectileMove_NoMove : ProjectileMove
{
    #region Public Functions
    
    public override IEnumerator ExecuteMove(ProjectileRes resInfo, ProjectileAttr attr)
    {
        didAttack = false;
        if (resInfo.OnJudge.ExecuteJudge(resInfo, attr) == true)
        {
            attr.Player.StartCoroutine(resInfo.OnPerform.ExecutePerform(resInfo, attr));
            didAttack = true;
        }
        
        if (didAttack == false)
        {
            attr.OnActFinish();
            attr.OnActFinish = () => { };
        }
        yield break;
    }
    
    #endregion
}
