/*
 * A TimeAttack variant whose Initialize sets the stage bounds 1201 and 1600 and the matching type
 * tag.
 */
using UnityEngine;
using UnityEngine.UI;

public class TimeAttack1201To1600 : TimeAttack
{
    const long CHECK_START_STAGE = 1201;
    const long CHECK_FINISH_STAGE = 1600;
    
    public TimeAttack1201To1600()
    {
    }

    override public void Initialize()
    {
        // Base setup runs first, so the values below override any it assigns.
        base.Initialize();
        checkStartStage = CHECK_START_STAGE;
        checkFinishStage = CHECK_FINISH_STAGE;
        timeAttackType = eTimeAttackType.Stage_1201_1600;
    }
}
