/*
 * Keeps reporting a hit until the wreck generator's IsAllDeath check passes, then returns false.
 */
using UnityEngine;

public class ProjectileJudge_StageClear : ProjectileJudge
{
    #region Public Functions

    public override bool ExecuteJudge(ProjectileRes resInfo, ProjectileAttr attr)
    {
        var a_bIsClear = GameHost.BattleWreckGenerator.IsAllDeath();
        if (a_bIsClear == true)
        { return false; }
        
        return true;
    }
    
    #endregion
}
