/*
 * Moves a projectile right at constant velocity until it passes 8 units beyond the target x or the
 * judge reports a hit. The troops and props between the owner and the target are gathered into
 * queues once, before the flight. The same queues go to the performance every frame so it can act
 * on them as the projectile advances. A hit starts ExecutePerform; a miss runs OnActFinish once
 * and then clears it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ProjectileMove_RightSideMoveWithTroopJudge : ProjectileMove
{
    #region Private Constants

    private const float DESTINATION_OFFSET_X = 8;

    #endregion


    #region Public Functions

    public override IEnumerator ExecuteMove(ProjectileRes kProjectileResource, ProjectileAttr kProjectileAttr)
    {
        var a_kProjectileJudge = kProjectileResource.OnJudge;
        var a_kProjectilePerform = kProjectileResource.OnPerform;
        
        var a_kProjectileTransform = kProjectileAttr.Player.transform;
        var a_fForce = kProjectileAttr.Force;
        var a_kTargetPosition = kProjectileAttr.TargetPosition;
        
        var a_vecMoveDir = kProjectileAttr.FireDir;
        var a_vecMoveForce = new Vector3(a_vecMoveDir.x, a_vecMoveDir.y, 0) * a_fForce;

        float a_fCurrentProjectilePositionX = a_kProjectileTransform.position.x;
        // With a target at x 20, the loop runs until the projectile's x reaches 28.
        float a_fDestinationX = a_kTargetPosition.x + DESTINATION_OFFSET_X;

        // Gathered once from the owner's position, so units that enter the span later are not in
        // the queues.
        var a_queueFoundTroop = FindTroopsInRange(kProjectileAttr);
        var a_queueFoundProb = FindProbsInRange(kProjectileAttr);

        while (a_fCurrentProjectilePositionX < a_fDestinationX)
        {
            // The first step happens before any yield, on the frame the coroutine starts; the x
            // used by the loop test is re-read only after the yield.
            a_kProjectileTransform.position += a_vecMoveForce * Time.deltaTime;

            // Props go before troops each frame, and both run before the judge, so the final
            // step's units are handled even on a hit.
            a_kProjectilePerform.ExtraExecutePerformToProb(kProjectileResource, kProjectileAttr, a_queueFoundProb);
            a_kProjectilePerform.ExtraExecutePerformToTroop(kProjectileResource, kProjectileAttr, a_queueFoundTroop);
            
            if (a_kProjectileJudge.ExecuteJudge(kProjectileResource, kProjectileAttr))
            {
                didAttack = true;
                kProjectileAttr.Player.StartCoroutine(a_kProjectilePerform.ExecutePerform(kProjectileResource, kProjectileAttr));
                break;
            }
            
            didAttack = false;
            yield return null;
            
            a_fCurrentProjectilePositionX = a_kProjectileTransform.position.x;
        }
        
        if (didAttack == false)
        {
            kProjectileAttr.OnActFinish();
            kProjectileAttr.OnActFinish = () => { };
        }
    }

    #endregion


    #region Private Functions

    private Queue<Troop> FindTroopsInRange(ProjectileAttr kProjectileAttr)
    {
        const eRangePivot ePivot = eRangePivot.Right;
        const Margin kMargin = null;
        
        var a_fStartX = kProjectileAttr.Owner.transform.position.x;
        var a_fTargetX = kProjectileAttr.TargetPosition.x;
        
        // The width is the signed distance from owner to target; owner at 2 and target at 20 give
        // 18, built with a Right pivot and no Margin.
        var a_fAffectRange = a_fTargetX - a_fStartX;
        var a_kRangeXInfo = RangeCreator.GetRangeX(ePivot, a_fStartX, a_fAffectRange, kMargin);

        var a_arrTroop = GameHost.BattleTroopGenerator.FindTroopsInRange(a_kRangeXInfo.StartX, a_kRangeXInfo.EndX);
        var a_queueTroop = new Queue<Troop>();
        
        // A null lookup yields an empty queue rather than null, so the performance always receives
        // a queue.
        if (a_arrTroop != null)
        {
            int length = a_arrTroop.Count;
            Troop troop = null;
            for (int i = 0; i < length; i++)
            {
                troop = a_arrTroop[i];
                a_queueTroop.Enqueue(troop);
            }
        }

        return a_queueTroop;
    }
    
    private Queue<Prob> FindProbsInRange(ProjectileAttr kProjectileAttr)
    {
        const eRangePivot ePivot = eRangePivot.Right;
        const Margin kMargin = null;
        
        var a_fStartX = kProjectileAttr.Owner.transform.position.x;
        var a_fTargetX = kProjectileAttr.TargetPosition.x;
        
        var a_fAffectRange = a_fTargetX - a_fStartX;
        var a_kRangeXInfo = RangeCreator.GetRangeX(ePivot, a_fStartX, a_fAffectRange, kMargin);

        var a_arrTroop = GameHost.BattleProbGenerator.FindProbInRange(a_kRangeXInfo.StartX, a_kRangeXInfo.EndX);
        var a_queueTroop = new Queue<Prob>();
        
        if (a_arrTroop != null)
        {
            // The prop lookup returns an array, hence Length here against Count for the troop
            // list.
            int length = a_arrTroop.Length;
            Prob troop = null;
            for (int i = 0; i < length; i++)
            {
                troop = a_arrTroop[i];
                a_queueTroop.Enqueue(troop);
            }
        }

        return a_queueTroop;
    }

    #endregion
}
