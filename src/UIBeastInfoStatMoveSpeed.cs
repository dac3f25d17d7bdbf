using UnityEngine;
using UnityEngine.UI;

public class UIBeastInfoStatMoveSpeed : UIBeastInfoStatGroup
{
    public override void FindStats(int beastID)
    {
        base.FindStats(beastID);

        Digit[0].TxtForm = "{0:0.#}";
        Digit[1].TxtForm = "+{0:0.#}%";
        Digit[4].TxtForm = "{0:0.#}";

        valBasis = DB.GetBeastRawMoveSpeed(beastID);
        valEquip = DB.GetBeastEquipValue(beastID, eStat.MoveSpeed) * 100f;
		
        valSum = DB.GetBeastMoveSpeed(beastID);
    }

    public override void ClearStat()
    {
        base.ClearStat();

        valBasis = 0f;
        valEquip = 0f;
        valSum = 0f;

        Basis.text = "0";
        Equip.text = "0%";
        Sum.text = "0";
    }

    //-----------------------------------------------------------------------
    //  Overridden
    //-----------------------------------------------------------------------
    void OnDisable()
    {
        ClearStat();
    }
}
