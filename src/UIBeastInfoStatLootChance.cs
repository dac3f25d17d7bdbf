using UnityEngine;
using UnityEngine.UI;

public class UIBeastInfoStatLootChance : UIBeastInfoStatGroup
{

    public override void FindStats(int beastID)
    {
        base.FindStats(beastID);

        Digit[0].TxtForm = "{0:0.#}%";
        Digit[1].TxtForm = "+{0:0.#}%";
        Digit[3].TxtForm = "+{0:0.#}%";
        Digit[4].TxtForm = "{0:0.#}%";

        valBasis = DB.GetBeastRawGoldLootChance(beastID) * 100f;
        valEquip = DB.GetBeastEquipValue(beastID, eStat.LootChance) * 100f;

        valInvent = DB.GetInventionValue(eInvent.WreckHitGoldChance) * 100f;

        valSum = DB.GetBeastGoldLootChance(beastID) * 100f;
    }

    public override void ClearStat()
    {
        base.ClearStat();

        valBasis = 0f;
        valEquip = 0f;
        valInvent = 0f;
        valSum = 0f;

        Basis.text = "0";
		Equip.text = "0%";
		Invent.text = "0%";

        Sum.text = "0";
    }

    void OnDisable()
    {
        ClearStat();
    }
}
