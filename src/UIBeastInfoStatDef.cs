/*
 * Defense row: the base is a fixed 50, the total is the beast's defense times that 50, and only
 * equipment is listed as a bonus. Research and invention keep their -1 targets and dashes; a
 * defense of 1.2 shows 60.0.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIBeastInfoStatDef : UIBeastInfoStatGroup
{

    public override void FindStats(int beastID)
    {
        base.FindStats(beastID);

        Digit[0].TxtForm = "{0:#.0}";
        Digit[1].TxtForm = "+{0:0.#}%";
        Digit[4].TxtForm = "{0:#.0}";

        valBasis = 50f;
        valEquip = DB.GetBeastEquipValue(beastID, eStat.Def) * 100f;

        valSum = DB.GetBeastDefense(beastID) * valBasis;
    }

    public override void ClearStat()
    {
        base.ClearStat();

        valBasis = 0f;
        valEquip = 0f;
        valSum = 0f;

        Basis.text = "0.0";
        Equip.text = "0%";
        Sum.text = "0.0";
    }

    void OnDisable()
    {
        ClearStat();
    }
}
