#define USE_SHADOW

#if TEST_TEST && APP_DEVELOP

#define IS_USE_PROJECTILE
#define USE_SHADOW

#elif UNITY_EDITOR

#define IS_USE_PROJECTILE
#define USE_SHADOW

#elif UNITY_WEBPLAYER
#elif UNITY_WEBGL
#elif UNITY_WP8
#elif UNITY_WP8_1
#elif UNITY_IPHONE
#elif UNITY_IOS
#elif UNITY_ANDROID
#else

#define IS_USE_PROJECTILE

#endif

using System.Collections;
using System.Collections.Generic;
using UnityEngine;



public class ProjectilePerform_DelayOneShotDamageInRange : ProjectilePerform
{
    public override IEnumerator ExecutePerform(ProjectileRes resInfo, ProjectileAttr attr)
    {
        yield return new WaitForSeconds(attr.AffectPeriod);

        // 범위 정한다.
        RangeXInfo rangeInfo = RangeCreator.GetRangeX(eRangePivot.Center, attr.Player.transform.position.x, attr.AffectRange);


        // 터지는거 거시기하고
        playExplosionFX(resInfo, attr);


        // 범위에 맞는 모든 수콥과 적을 폭발시킨다.
        GameHost.BurstProbInRange(rangeInfo, false, true);
        GameHost.BurstTroopInRange(rangeInfo);


        // 범위에 맞는 파괴 가능 대상에게 대미지
        sendDamageToWreckInRange(attr, rangeInfo);


        // 이펙트 끝나고 마무리
        yield return attr.Player.IsFXPlaying();
        attr.OnActFinish();
        attr.OnActFinish = () => { };
    }

    private void playExplosionFX(ProjectileRes resInfo, ProjectileAttr attr)
    {
        Vector3 fxPos = attr.Player.transform.position;

        GameHost.PlayFX(resInfo.EndPerformFXPrefab, fxPos);
    }

    private void sendDamageToWreckInRange(ProjectileAttr attr, RangeXInfo rangeInfo)
    {
        BattleWreckGenerator wreckGenerator = GameHost.BattleWreckGenerator;

        float amount = attr.AffectAmount;

        Wreck targetWreck = wreckGenerator.FindWreckInRange(rangeInfo.StartX, rangeInfo.EndX);
        if (targetWreck != null)
        {
            Vector3 hitPos = targetWreck.transform.position;
            Beast beast = attr.Owner.GetComponent<Beast>();

            float criticalRatio = -1.0f;
            if (beast.hasCriticalChance)
            {
                criticalRatio = attr.CriRatio;
            }

            float damage = GameHost.SendDamageToWreck(targetWreck, hitPos, amount, criticalRatio, false);


            GameHost.RequestReward(attr.RewardChance, beast, targetWreck, damage, hitPos);
        }
    }
}
