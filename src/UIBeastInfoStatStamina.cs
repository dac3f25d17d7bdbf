using UnityEngine;
using UnityEngine.UI;

public class UIBeastInfoStatStamina : UIBeastInfoStatGroup
{

    public override void FindStats(int beastID)
    {
        base.FindStats(beastID);

        Digit[0].TxtForm = "{0:#}";
        Digit[4].TxtForm = "{0:#}";

        valBasis = DB.GetBeastRawMaxStamina(beastID);
        valSum = valBasis;
    }

    public override void ClearStat()
    {
        base.ClearStat();

        valBasis = 0f;
        valSum = 0f;

        Basis.text = "0";
        Sum.text = "0";
    }

    void OnDisable()
    {
        ClearStat();
    }
}
