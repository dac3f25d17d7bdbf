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



public class ProjectilePerform_BuckshotMissile : ProjectilePerform
{
    public override IEnumerator ExecutePerform(ProjectileRes resInfo, ProjectileAttr attr)
    {
        float projectilePosX = attr.Player.transform.position.x;
        float rangeDist = attr.TargetPosition.x - projectilePosX;
        float rangeStartX = attr.Player.transform.position.x;


        RangeXInfo rangeInfo = RangeCreator.GetRangeX(eRangePivot.Right, rangeStartX, rangeDist);

        // 일단 한 개면 될듯?
        GameHost.BurstProbInRange(rangeInfo, false, true);
        GameHost.BurstTroopInRange(rangeInfo);

        sendDamageToWreckInRange(attr, rangeInfo);


        // 사운드 실행
        StartCoroutine(playHitFXAndSFX(resInfo, attr));

        // 이펙트 끝나고 마무리
        yield return attr.Player.IsFXPlaying();
        attr.OnActFinish();
        attr.OnActFinish = () => { };
    }

    private IEnumerator playHitFXAndSFX(ProjectileRes resInfo, ProjectileAttr attr)
    {
        yield return new WaitForSeconds(0.1f);
        Vector3 fxPos = attr.TargetPosition;
        fxPos.y += 4;

        GameHost.PlayFX(resInfo.EndPerformFXPrefab, fxPos);

        playHitSFX(resInfo);
    }

    private void sendDamageToWreckInRange(ProjectileAttr attr, RangeXInfo rangeInfo)
    {
        BattleWreckGenerator wreckGenerator = GameHost.BattleWreckGenerator;

        float amount = attr.AffectAmount;

        Wreck targetWreck = wreckGenerator.FindWreckInRange(rangeInfo.StartX, rangeInfo.EndX);
        if (targetWreck != null)
        {
            Vector3 hitPos = attr.TargetPosition;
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
