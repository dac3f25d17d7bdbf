/*
 * Reports a hit while the Beast on the projectile's owner has a target wreck; the owner must carry
 * a Beast component.
 */
using UnityEngine;

public class ProjectileJudge_DirectTargetWreck : ProjectileJudge
{
    #region Public Functions

    public override bool ExecuteJudge(ProjectileRes resInfo, ProjectileAttr attr)
    {
        var beast = attr.Owner.GetComponent<Beast>();
        var target = beast.TargetWreck;
        if (target == null)
        { return false; }
        
        return true; 
    }

    #endregion
}
