using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Moves the battle to another stage, by a jump or when every wreck is down, and runs the time
/// attacks on each change; while one records, the HUD clock follows it.
/// </summary>
public class BattleStageChanger : MonoBehaviour
{
    private List<TimeAttack> timeAttacks = new List<TimeAttack>
    {
        new TimeAttack601To1200(),
        new TimeAttack1201To1600(),
        new TimeAttack1601To2000(),
    };

    void Awake()
    {
        foreach (var timeAttack in timeAttacks)
            timeAttack.Initialize();
    }

    void Update()
    {
        foreach (var timeAttack in timeAttacks)
        {
            if (timeAttack.IsRecording)
                GameHost.Bind.Battle.TimeAttack.SetTimeAttackElapsedText(Time.unscaledTime, timeAttack.ElapsedSeconds);
        }
        if (GameHost.BattleWreckGenerator.IsAllDeathState())
            GameHost.ClearStage();
    }

    /// <summary>
    /// A cleared stage moves on without a jump, so a time attack reaching its finish stage ends.
    /// </summary>
    public void CheckStageClear(long stage)
    {
        foreach (var timeAttack in timeAttacks)
            timeAttack.CheckStage(stage, false, GameHost.Bind.Battle.TimeAttack);
    }

    public void CheckStageChange(eBattleStageState state)
    {
        var jumpType = state == eBattleStageState.JumpForward ? eStageJumpType.Forward : eStageJumpType.Backward;
        var stage = jumpType.GetTargetStageNumber();
        if (stage == UserProperty.CurrentStage.Value)
            return;

        UserProperty.CurrentStage.Value = stage;
        foreach (var timeAttack in timeAttacks)
            timeAttack.CheckStage(stage, true, GameHost.Bind.Battle.TimeAttack);
        GameHost.SetupStage();
    }
}
