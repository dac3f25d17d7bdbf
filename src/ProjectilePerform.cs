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



public abstract class ProjectilePerform : MonoBehaviour
{
    public abstract IEnumerator ExecutePerform(ProjectileRes resInfo, ProjectileAttr attr);

    public virtual IEnumerator ExtraExecutePerform(ProjectileRes resInfo, ProjectileAttr attr)
    {
        yield break;
    }

    public virtual void ExtraExecutePerformToTroop(ProjectileRes kProjectileResource,
                                                   ProjectileAttr kProjectileAttr,
                                                   Queue<Troop> queueFoundOrderedTroop)
    {
    }

    public virtual void ExtraExecutePerformToProb(ProjectileRes kProjectileResource,
                                                  ProjectileAttr kProjectileAttr,
                                                  Queue<Prob> queueFoundOrderedProb)
    {
    }

    protected void playHitSFX(ProjectileRes resInfo)
    {
        // HitSound 설정 안되어 있을 경우
        if (resInfo.SoundFileNames == null)
        {
            return;
        }

        // 재생할 sound 파일 없을 경우
        string soundFileName = resInfo.RandomSoundFileName;
        if (string.IsNullOrEmpty(soundFileName))
        {
            return;
        }

        GameHost.PlaySFX(eSFX_Priority.Normal, soundFileName);
    }

    /// <summary>
    /// 모든 작동 정지시키기
    /// </summary>
    public void AllStop()
    {
        StopAllCoroutines();
    }

    void OnDisable()
    {
        AllStop();
    }

    void OnDestroy()
    {
        AllStop();
    }
}
