/*
 * Reports a hit only when the projectile's point lies inside the 2D collider bounds of a beast
 * from a centred x range around it; the range narrows the candidates and the bounds test decides.
 */
using UnityEngine;

public class ProjectileJudge_InBeastCollider : ProjectileJudge
{
    #region Public Functions

    public override bool ExecuteJudge(ProjectileRes resInfo, ProjectileAttr attr)
    {
        var playerPos = attr.Player.transform.position;
        var rangeX = RangeCreator.GetRangeX(eRangePivot.Center, playerPos.x, attr.AffectRange);
        var foundBeasts = GameHost.BattleBeastGenerator.Finder.FindBeastsInRange(rangeX.StartX, rangeX.EndX);
        
        if (foundBeasts != null)
        {
            foreach (var item in foundBeasts)
            {
                // Strict comparisons, so a point exactly on a bounds edge is outside; z is not
                // tested.
                if (item.Coll2D.bounds.min.x < playerPos.x
                 && playerPos.x < item.Coll2D.bounds.max.x
                 && item.Coll2D.bounds.min.y < playerPos.y
                 && playerPos.y < item.Coll2D.bounds.max.y
                )
                { return true; }
            }
        }
        return false; 
    }
    
    #endregion
}
