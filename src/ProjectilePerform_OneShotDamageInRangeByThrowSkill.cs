/*
 * Resolves a thrown skill as one instant hit: it builds a horizontal range around the projectile's
 * current x from attr.AffectRange, bursts props and troops in that range, damages the first wreck
 * the wreck generator finds there, then fires the completion callback. All of this runs in the
 * coroutine's first step, which ends with yield break.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ProjectilePerform_OneShotDamageInRangeByThrowSkill : ProjectilePerform
{
    public override IEnumerator ExecutePerform(ProjectileRes resInfo, ProjectileAttr attr)
    {
        var rangeInfo = RangeCreator.GetRangeX(eRangePivot.Center, attr.Player.transform.position.x, attr.AffectRange);
        GameHost.BurstProbInRange(rangeInfo);
        GameHost.BurstTroopInRange(rangeInfo);
        sendDamageToWreckInRange(attr, resInfo, rangeInfo);

        // Calling OnActFinish and then replacing it with an empty lambda turns any later call into
        // a no-op, so completion is signalled only once.
        attr.OnActFinish();
        attr.OnActFinish = () => { };

        yield break;
    }

    private void playExplosionFX(ProjectileRes resInfo, ProjectileAttr attr, Vector3 fxPos)
    {
        GameHost.PlayFX(resInfo.EndPerformFXPrefab, fxPos);
    }

    private void sendDamageToWreckInRange(ProjectileAttr attr, ProjectileRes res, RangeXInfo rangeInfo)
    {
        var wreckGenerator = GameHost.BattleWreckGenerator;
        var damageAmount = attr.AffectAmount;
        var foundWreck = wreckGenerator.FindWreckInRange(rangeInfo.StartX, rangeInfo.EndX);
        if (foundWreck != null)
        {
            Vector3 hitPosition = foundWreck.transform.position;
            // The hit point sits 2 units left of the wreck and 2 units below the projectile; for
            // example, a wreck at x 10 and a projectile at y 5 give a hit point of (8, 3).
            hitPosition.x -= 2f;
            hitPosition.y = attr.Player.transform.position.y - 2f;
            if (attr.Owner != null)
            {
                var beast = attr.Owner.GetComponent<Beast>();
                // criRatio stays -1 unless the owning beast has critical chance, and RequestReward
                // receives the damage that SendDamageToWreck reports as actually dealt.
                var criRatio = -1f;
                if (beast.hasCriticalChance)
                {
                    criRatio = attr.CriRatio;
                }
                playExplosionFX(res, attr, hitPosition);
                var realSendDamage = GameHost.SendDamageToWreck(foundWreck, hitPosition, damageAmount, criRatio: criRatio);
                GameHost.RequestReward(attr.RewardChance, beast, foundWreck, realSendDamage, hitPosition);
            }
            else
            {
                playExplosionFX(res, attr, hitPosition);
                GameHost.SendDamageToWreck(foundWreck, hitPosition, damageAmount);
            }
        }
    }
}
