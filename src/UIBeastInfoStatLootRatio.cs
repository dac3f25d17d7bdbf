using UnityEngine;
using UnityEngine.UI;

public class UIBeastInfoStatLootRatio : UIBeastInfoStatGroup
{

    public override void FindStats(int beastID)
    {
        base.FindStats(beastID);

        Digit[0].TxtForm = "{0:0}%";
        Digit[1].TxtForm = "+{0:0.#}%";
        Digit[2].TxtForm = "+{0:0.#}%";
        Digit[3].TxtForm = "+{0:0.#}%";
        Digit[4].TxtForm = "{0:0.#}%";

        float adBuff = DB.IsActiveADGoldBuff == true ? DB.ADGoldBuff : 1;

        valBasis = DB.GetBeastRawGoldLootRatio(beastID) * 100f;
        valEquip = DB.GetBeastEquipValue(beastID, eStat.LootRatio) * 100f;
        valResearch = GetBattleResearchValue() * 100f;
        valInvent = DB.GetInventionValue(eInvent.WreckHitGoldRatio) * 100f;

        valSum = DB.GetBeastGoldLootRatio(beastID) / adBuff * 100f;
    }

    public override void ClearStat()
    {
        base.ClearStat();

        valBasis = 0f;
        valEquip = 0f;
        valResearch = 0f;
        valInvent = 0f;
        valSum = 0f;

        Basis.text = Equip.text = Research.text = Invent.text = Sum.text = "0%";
    }


    //-----------------------------------------------------------------------
    //  Private functions declaration.
    //-----------------------------------------------------------------------
    private float GetBattleResearchValue()
    {

        int goldLevel = UserProperty.BattleFuncLevel[eBattleItem.GoldLootRatio].Value;
        int gemLevel = UserProperty.BattleFuncLevel[eBattleItem.CandyLootRatio].Value;
        float goldVal = DB.BattleFactorDic[goldLevel].AddGoldLootRatio;
        float gemVal = DB.BattleFactorGemDic[gemLevel].AddGoldLootRatio;

        return goldVal + gemVal;
    }

    void OnDisable()
    {
        ClearStat();
    }
}
