/*
 * Attack row of the beast info window. FindStats puts base power, the equipment, research and
 * invention bonuses, and final power into the base class's values, which ShowStats then animates.
 * ClearStat zeroes them.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIBeastInfoStatAttack : UIBeastInfoStatGroup
{

    public override void FindStats(int beastID)
    {
        base.FindStats(beastID);

        // Base and total rows show power as unit text, and the three bonus rows show signed
        // percentages with at most one decimal.
        Digit[0].IsUnit = true;
        Digit[1].TxtForm = "+{0:0.#}%";
        Digit[2].TxtForm = "+{0:0.#}%";
        Digit[3].TxtForm = "+{0:0.#}%";
        Digit[4].IsUnit = true;

        valBasis = DB.GetBeastRawPower (beastID);
        // Bonus sources come as fractions, so 0.25 becomes 25 for the "+25%" format.
        valEquip = DB.GetBeastEquipValue(beastID, eStat.Power) * 100f;
        valResearch = GetBattleResearchValue() * 100f;
        valInvent = DB.GetInventionValue(eInvent.AddAtk) * 100f;

        valSum = DB.GetBeastPower(beastID);

    }

    public override void ClearStat()
    {
        base.ClearStat();

        valBasis = 0f;
        valEquip = 0f;
        valResearch = 0f;
        valInvent = 0f;
        valSum = 0f;

        Basis.text = "0";
        Equip.text = "0%";
        Research.text = "0%";
        Invent.text = "0%";

        Sum.text = "0";
    }


    //-----------------------------------------------------------------------
    //  Private functions declaration.
    //-----------------------------------------------------------------------
    private float GetBattleResearchValue()
    {

        // The research bonus is the AddPower of the gold-bought level plus that of the gem-bought
        // level, and each level must be a key in its table.
        int goldLevel = UserProperty.BattleFuncLevel[eBattleItem.GoldPower].Value;
        int gemLevel = UserProperty.BattleFuncLevel[eBattleItem.CandyPower].Value;
        float goldVal = DB.BattleFactorDic[goldLevel].AddPower;
        float gemVal = DB.BattleFactorGemDic[gemLevel].AddPower;

        return goldVal + gemVal;
    }

    void OnDisable()
    {
        ClearStat();
    }
}
