/*
 * Critical damage row. Base and total rows show power as unit text, scaled by 1.1 for the base and
 * by the beast's critical ratio for the total. The equipment, research and invention bonuses show
 * as percentages.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIBeastInfoStatCriRatio : UIBeastInfoStatGroup
{

    public override void FindStats(int beastID)
    {
        base.FindStats(beastID);

        Digit[0].IsUnit = true;
        Digit[1].TxtForm = "+{0:0.#}%";
        Digit[2].TxtForm = "+{0:0.#}%";
        Digit[3].TxtForm = "+{0:0.#}%";
        Digit[4].IsUnit = true;

        // With power 200 and a critical ratio of 1.5, the base shows 220 and the total shows 300.
        valBasis = DB.GetBeastPower(beastID) * 1.1f;
        valEquip = DB.GetBeastEquipValue(beastID, eStat.CriRatio) * 100f;
        valResearch = GetBattleResearchValue() * 100f;
        valInvent = DB.GetInventionValue(eInvent.AddCriRatio) * 100f;

        valSum = DB.GetBeastPower(beastID) * DB.GetBeastCriRatio(beastID);
    }

    public override void ClearStat()
    {
        base.ClearStat();

        valBasis = 0f;
        valEquip = 0f;
        valResearch = 0f;
        valInvent = 0f;
        valSum = 0f;

		// Every row reads 0% here, even though base and total later switch to unit text.
		Basis.text = Equip.text = Research.text = Invent.text = Sum.text = "0%";
    }


    //-----------------------------------------------------------------------
    //  Private functions declaration.
    //-----------------------------------------------------------------------
    private float GetBattleResearchValue()
    {

        // The research bonus adds the AddCriticalRatio of the gold level and the gem level.
        int goldLevel = UserProperty.BattleFuncLevel[eBattleItem.GoldCriRatio].Value;
        int gemLevel = UserProperty.BattleFuncLevel[eBattleItem.CandyCriRatio].Value;
        float goldVal = DB.BattleFactorDic[goldLevel].AddCriticalRatio;
        float gemVal = DB.BattleFactorGemDic[gemLevel].AddCriticalRatio;

        return goldVal + gemVal;
    }

    void OnDisable()
    {
        ClearStat();
    }
}
