/*
 * A TimeAttack variant whose Initialize sets the stage bounds 601 and 1200 and the matching type
 * tag.
 */
using UnityEngine;
using UnityEngine.UI;

public class TimeAttack601To1200 : TimeAttack
{
    const long CHECK_START_STAGE = 601;
    const long CHECK_FINISH_STAGE = 1200;
    
    public TimeAttack601To1200()
    {
    }

    override public void Initialize()
    {
        // Base setup must precede these lines or it could overwrite them.
        base.Initialize();
        checkStartStage = CHECK_START_STAGE;
        checkFinishStage = CHECK_FINISH_STAGE;
        timeAttackType = eTimeAttackType.Stage_601_1200;
    }
}
