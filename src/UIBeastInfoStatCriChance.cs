/*
 * Critical chance row: the base chance from the beast table, the equipment and research bonuses,
 * and the final chance, all turned into percentages for the base class to animate.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIBeastInfoStatCriChance : UIBeastInfoStatGroup
{

    public override void FindStats(int beastID)
    {
        base.FindStats(beastID);

        // The Invent row is left unset, so its target stays at -1 from the base FindStats and it
        // keeps the dash that ClearStat shows.
        Digit[0].TxtForm = "{0:0.#}%";
        Digit[1].TxtForm = "+{0:0.#}%";
        Digit[2].TxtForm = "+{0:0.#}%";
        Digit[4].TxtForm = "{0:0.#}%";

        valBasis = DB.BeastDic[beastID].CriChance * 100f;
        valEquip = DB.GetBeastEquipValue(beastID, eStat.CriChance) * 100f;
        valResearch = GetBattleResearchValue() * 100f;

        valSum = DB.GetBeastCriChance(beastID) * 100f;
    }

    public override void ClearStat()
    {
        base.ClearStat();

        valBasis = 0f;
        valEquip = 0f;
        valResearch = 0f;
        valSum = 0f;

        Basis.text = Equip.text = Research.text = Sum.text = "0%";
    }


    //-----------------------------------------------------------------------
    //  Private functions declaration.
    //-----------------------------------------------------------------------
    private float GetBattleResearchValue()
    {

        // Sums the AddChance of the gold and gem research levels, so 0.02 plus 0.03 gives 0.05,
        // shown as +5%.
        int goldLevel = UserProperty.BattleFuncLevel[eBattleItem.GoldCriChance].Value;
        int gemLevel = UserProperty.BattleFuncLevel[eBattleItem.CandyCriChance].Value;
        float goldVal = DB.CriChanceGoldDic[goldLevel].AddChance;
        float gemVal = DB.CriChanceGemDic[gemLevel].AddChance;

        return goldVal + gemVal;
    }


    void OnDisable()
    {
        ClearStat();
    }
}
