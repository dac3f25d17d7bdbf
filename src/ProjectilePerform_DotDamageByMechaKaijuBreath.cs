using System.Collections;
using UnityEngine;



public class ProjectilePerform_DotDamageByMechaKaijuBreath : ProjectilePerform
{
    public override IEnumerator ExecutePerform(ProjectileRes kProjectileResource,
                                               ProjectileAttr kProjectileAttr)
    {
        // A zero or negative AffectDelay skips the wait entirely, so the first tick lands in the
        // same frame the perform starts.
        float a_fAffectDelay = kProjectileAttr.AffectDelay;
        if (a_fAffectDelay > 0) // 딜레이 하지 말라는 스펙으로 인해서 예외처리
        {
            yield return new WaitForSeconds(a_fAffectDelay);
        }

        yield return DotDamageToWreck(kProjectileAttr);

        // Swapping in an empty callback after calling it keeps a later call from finishing the act
        // twice.
        kProjectileAttr.OnActFinish();
        kProjectileAttr.OnActFinish = () => { };
    }

    /// <summary>
    /// The owner's current TargetWreck is re-read on every tick, so damage follows a target change
    /// mid-breath and stops once there is no target or it is dead.
    /// </summary>
    private IEnumerator DotDamageToWreck(ProjectileAttr kProjectileAttr)
    {
        Beast       a_kProjectileOwnerBeast = kProjectileAttr.Owner.GetComponent<Beast>();

        int         a_nAffectCount          = kProjectileAttr.AffectCount;          // 데미지에 영향을 미치는 패킷의 횟수를 정합니다.

        float       a_fProjectileAffectAmount = kProjectileAttr.AffectAmount;       // 영향을 미치게 할 데미지를 정합니다.
        float       a_fProjectileAffectPeriod = kProjectileAttr.AffectPeriod;       // 영향을 미치게 할 주기 간격을 정합니다.
        float       a_fProjectileCriticalRatio = kProjectileAttr.CriRatio;

        Transform   a_kProjectileTransfrom  = kProjectileAttr.Player.transform;
        RewardChance a_kProjectileRewardChance = kProjectileAttr.RewardChance;

        Wreck       a_kTargetWreck          = null;
        float       a_fCriticalRatio        = -1.0f; // -1 이면 크리티컬 없음

        float       a_fDamageAmount         = 0.0f;  // 데미지 양

        ePawnState  a_eCurrentWreckState    = ePawnState.Battle_Idle;

        Vector3     a_vecHitPosition        = Vector3.zero;

        // An AffectCount of zero or less deals no damage but still reaches OnActFinish.
        for (int nAffectIndex = 0; nAffectIndex < a_nAffectCount; ++nAffectIndex)
        {
            // 건물이 파괴가 가능한지 체크한다.
            // LoopApproachWreckChoose 써서 Approach 될 수 없다하지만.... Dot Damage 주면서 파괴될 수도 있는거잖아.... 
            a_kTargetWreck = a_kProjectileOwnerBeast.TargetWreck;
            if (a_kTargetWreck == null)
            {
                yield break;
            }

            a_eCurrentWreckState = a_kTargetWreck.CurrentState;
            if (a_eCurrentWreckState == ePawnState.Battle_Death)
            {
                yield break;
            }

            // Each tick's hit point climbs the structure, e.g. ticks 0, 1, 2 hit 1.2, 2.4 and 3.6
            // above its position.
            a_vecHitPosition = GetHitPosition(a_kTargetWreck, nAffectIndex);
            
            // Reset every tick so a change in the owner's hasCriticalChance takes effect on the
            // next tick; -1 means no critical.
            a_fCriticalRatio = -1.0f;

            if (a_kProjectileOwnerBeast.hasCriticalChance)
            {
                a_fCriticalRatio = a_fProjectileCriticalRatio;
            }

            // 대미지 입을때마다 effect hit FX 출력 (히트 FX 출력 코드 공용 합침)
            PlayHitFX(a_kTargetWreck, a_vecHitPosition);

            // 건물이 파괴가 가능하므로 대미지 적용 => 실시간 대미지 효과(건물 파괴)
            a_fDamageAmount = GameHost.SendDamageToWreck(a_kTargetWreck, a_vecHitPosition,
                                                               a_fProjectileAffectAmount, a_fCriticalRatio, false);


            GameHost.RequestReward(a_kProjectileRewardChance, a_kProjectileOwnerBeast, a_kTargetWreck, a_fDamageAmount, a_vecHitPosition);

            // The wait also follows the last tick, so the act finishes one AffectPeriod after the
            // final hit.
            yield return new WaitForSeconds(a_fProjectileAffectPeriod);
        }
    }

    // 아래에서 위로 하나씩 쪼여보는것도 받아들일만한 연출이라 추가...
    private Vector3 GetHitPosition(Wreck kTargetWreck, int nAffectIndex)
    {
        Vector3 a_vecHitPosition = kTargetWreck.transform.position;
        a_vecHitPosition.y += (nAffectIndex + 1) * 1.2f;
        return a_vecHitPosition;
    }

    private void PlayHitFX(Wreck kTargetWreck, Vector3 vecHitFxPos)
    {
        // Bosses always use the building-type hit effect, whatever their rock flag.
        if (kTargetWreck.AreYouBoss)
        {
            GameHost.WreckDamagedByBuildingTypePool.PopObj(vecHitFxPos);
        }
        else
        {
            // Piece 도 있었는데 지금 현재는 지원 안 하니 걍 Rock Type 과 같도록..
            if (kTargetWreck.AreYouRockType)
            {
                GameHost.WreckDamagedByRockTypePool.PopObj(vecHitFxPos);
            }
            else
            {
                GameHost.WreckDamagedByBuildingTypePool.PopObj(vecHitFxPos);
            }
        }
    }
}
