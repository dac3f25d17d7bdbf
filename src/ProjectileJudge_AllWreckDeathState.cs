/*
 * Reports a hit while the wreck generator says not every wreck is in the death state, and false
 * once they all are.
 */
using UnityEngine;

public class ProjectileJudge_AllWreckDeathState : ProjectileJudge
{
    #region Public Functions

    public override bool ExecuteJudge(ProjectileRes resInfo, ProjectileAttr attr)
    {
        var a_bIsClear = GameHost.BattleWreckGenerator.IsAllDeathState();
        if (a_bIsClear == true)
        { return false; }
        
        return true;
    }
    
    #endregion
}
