using UnityEngine;
using UnityEngine.UI;

public class UIBeastInfoStatRecovery : UIBeastInfoStatGroup
{

    public override void FindStats(int beastID)
    {
        base.FindStats(beastID);

        Digit[0].TxtForm = "{0:0.#}%";
        Digit[1].TxtForm = "+{0:0.#}%";
        Digit[2].TxtForm = "+{0:0.#}%";
        Digit[3].TxtForm = "+{0:0.#}%";
        Digit[4].TxtForm = "{0:0}";

        valBasis = DB.BeastDic[beastID].BaseRecover * 100f;
        valEquip = DB.GetBeastEquipValue(beastID, eStat.Recovery) * 100f;
        valResearch = GetBattleResearchValue() * 100f;
        valInvent = DB.GetInventionValue(eInvent.AddStageRecovery) * 100f;
        valSum = DB.GetBeastBattleRecovery(beastID);
    }

    public override void ClearStat()
    {
        base.ClearStat();

        valBasis = 0f;
        valEquip = 0f;
        valResearch = 0f;
        valInvent = 0f;
        valSum = 0f;

        Basis.text = Equip.text = Research.text = Invent.text = "0%";

        Sum.text = "0";
    }


    //-----------------------------------------------------------------------
    //  Private functions declaration.
    //-----------------------------------------------------------------------
    private float GetBattleResearchValue()
    {
        int gemLevel = UserProperty.BattleFuncLevel[eBattleItem.CandyRecoveryBattle].Value;
        float gemVal = DB.BattleFactorGemDic[gemLevel].AddBattleRecovery;

        return gemVal;
    }

    void OnDisable()
    {
        ClearStat();
    }
}
