/*
 * Performs a normal slash over the span from the projectile to its target. Props and troops in
 * that span burst, the first wreck found there takes damage with a possible critical ratio and a
 * reward request, and a delayed hit FX and sound start in a separate coroutine. Completion is
 * signalled once, after the coroutine yields on the player's FX state.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Random = UnityEngine.Random;

public class ProjectilePerform_SlashNormal : ProjectilePerform
{
    public override IEnumerator ExecutePerform(ProjectileRes resInfo, ProjectileAttr attr)
    {
        float projectilePosX = attr.Player.transform.position.x;
        // The span runs from the projectile's x toward the target; for example, a projectile at x
        // 2 and a target at x 9 give a distance of 7 with a Right pivot at 2.
        float rangeDist = (attr.TargetPosition.x) - projectilePosX;
        float rangeStartX = attr.Player.transform.position.x;

        var rangeInfo = RangeCreator.GetRangeX(eRangePivot.Right, rangeStartX, rangeDist);
        GameHost.BurstProbInRange(rangeInfo);
        GameHost.BurstTroopInRange(rangeInfo);
        sendDamageToWreckInRange(attr, rangeInfo);

        StartCoroutine(playHitFXAndSFX(resInfo, attr));

        yield return attr.Player.IsFXPlaying();

        attr.OnActFinish();
        attr.OnActFinish = () => { };
    }

    private IEnumerator playHitFXAndSFX(ProjectileRes resInfo, ProjectileAttr attr)
    {
        // The 0.1 second delay runs alongside ExecutePerform, which does not wait for it, and the
        // FX uses the same 4-unit lift as the damage hit position.
        yield return new WaitForSeconds(0.1f);
        var fxPos = attr.TargetPosition;
        fxPos.y += 4f;
        GameHost.PlayFX(resInfo.EndPerformFXPrefab, fxPos);
        playHitSFX(resInfo);
    }

    private void sendDamageToWreckInRange(ProjectileAttr attr, RangeXInfo rangeInfo)
    {
        var wreckGenerator = GameHost.BattleWreckGenerator;
        var damageAmount = attr.AffectAmount;
        var foundWreck = wreckGenerator.FindWreckInRange(rangeInfo.StartX, rangeInfo.EndX);
        if (foundWreck != null)
        {
            Vector3 hitPosition = attr.TargetPosition;
            hitPosition.y += 4f;
            var beast = attr.Owner.GetComponent<Beast>();
            var criRatio = -1f;
            if (beast.hasCriticalChance)
            {
                criRatio = attr.CriRatio;
            }

            var realSendDamage = GameHost.SendDamageToWreck(foundWreck, hitPosition, damageAmount, criRatio: criRatio);
            GameHost.RequestReward(attr.RewardChance, beast, foundWreck, realSendDamage, hitPosition);
        }
    }
}
