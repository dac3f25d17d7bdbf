/*
 * Maps a jump direction to the nearest listed skip stage ahead of or behind the current stage read
 * from UserProperty.CurrentStage, falling back to the current stage when no listed stage lies that
 * way.
 */
using System.Collections.Generic;

public static class StageSkipData
{
    /// <summary>
    /// Must stay in ascending order, because the forward search returns the first entry above the
    /// stage and the backward search returns the last entry below it.
    /// </summary>
    private static List<int> skipStages = new List<int>
    {
        1, 101, 201, 301, 401, 501, 601, 701, 801, 901, 1001, 1101, 1201, 1301, 1401, 1501, 1601, 1701, 1801, 1901
    };

    public static long GetTargetStageNumber(this eStageJumpType type)
    {
        int curStage = (int)UserProperty.CurrentStage.Value;
        int newStage = 0;

        switch (type)
        {
            case eStageJumpType.Forward:
                newStage = findForwardSkipStageNumber(curStage);
                break;
            case eStageJumpType.Backward:
                newStage = findBackwardSkipStageNumber(curStage);
                break;
        }

        // Zero means no match, for example forward from 1901 or backward from 1, so the player
        // stays on the current stage.
        if (newStage == 0)
        {
            newStage = curStage;
        }

        return newStage;
    }

    private static int findForwardSkipStageNumber(int curStage)
    {
        int tmpSkipStage = 0;
        int count = skipStages.Count;
        int newStage = 0;

        for (int i = 0; i < count; i++)
        {
            tmpSkipStage = skipStages[i];
            if (curStage < tmpSkipStage)
            {
                newStage = tmpSkipStage;
                break;
            }
        }

        return newStage;
    }

    private static int findBackwardSkipStageNumber(int curStage)
    {
        int tmpSkipStage = 0;
        int lastIndex = skipStages.Count - 1;
        int newStage = 0;

        for (int i = lastIndex; i >= 0; i--)
        {
            tmpSkipStage = skipStages[i];
            if (curStage > tmpSkipStage)
            {
                newStage = tmpSkipStage;
                break;
            }
        }

        return newStage;
    }
}
