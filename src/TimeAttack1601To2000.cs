/*
 * A TimeAttack variant whose Initialize sets the stage bounds 1601 and 2000 and the matching type
 * tag.
 */
using UnityEngine;
using UnityEngine.UI;

public class TimeAttack1601To2000 : TimeAttack
{
    const long CHECK_START_STAGE = 1601;
    const long CHECK_FINISH_STAGE = 2000;
    
    public TimeAttack1601To2000()
    {
    }

    override public void Initialize()
    {
        // Called before the assignments so these bounds replace any base values.
        base.Initialize();
        checkStartStage = CHECK_START_STAGE;
        checkFinishStage = CHECK_FINISH_STAGE;
        timeAttackType = eTimeAttackType.Stage_1601_2000;
    }
}
