/*
 * Base for one stat row of the beast info window, with five labels: base value, equipment,
 * research, invention and total. A caller runs FindStats, where subclasses fill the val fields and
 * formats, then ShowStats. Its coroutine copies those values into DigitInfo targets, counts each
 * label toward them for one unscaled second, and then snaps them. ClearStat resets the counters so
 * the next run starts from zero.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class UIBeastInfoStatGroup : MonoBehaviour
{

    public Text Basis;
    public Text Equip;
    public Text Research;
    public Text Invent;
    public Text Sum;

    //-----------------------------------------------------------------------
    //  Private variables declaration.
    //-----------------------------------------------------------------------
    protected float valBasis;
    protected float valEquip;
    protected float valResearch;
    protected float valInvent;
    protected float valSum;

    /// <summary>
    /// Indexes 0 to 4 follow Basis, Equip, Research, Invent and Sum, as bound in Awake.
    /// </summary>
    protected DigitInfo[] Digit = new DigitInfo[5];
     
    protected struct DigitInfo
    {
        public Text Text;
        public string TxtForm;
        public bool IsUnit;
        public float Target;
        public float Current;
    }


    protected static GameData DB
    {
        get { return GameHost.GameDB; }
    }

	/// <summary>
	/// Zeroing Current makes the next animation count up from zero. The dashes mark rows a subclass
	/// leaves unused, and each subclass then overwrites the texts of the rows it fills.
	/// </summary>
	public virtual void ClearStat()
	{
		for (int i = 0; i < Digit.Length; ++i)
		{
			Digit[i].Current = 0;
		}
        Equip.text = "<color=#555555>-</color>";
        Research.text   = "<color=#555555>-</color>";   
        Invent.text     = "<color=#555555>-</color>";   
    }
    public virtual void FindStats(int beastID)
    {
        // -1 marks an unused row: any value a subclass doesn't set stays negative, and SetText
        // skips it.
        valBasis = -1f;
        valEquip = -1f;
        valResearch = -1f;
        valInvent = -1f;
        valSum = -1f;
    }

    public void StopShowValueEvent()
    {
        StopAllCoroutines();
    }

    public virtual void ShowStats()
    {
        StartCoroutine(ShowValueEvent());
    }

    protected virtual void SetText(int i)
    {
        if (Digit[i].Target < 0f)
        {
            return;
        }

        // Unit rows go through the language's unit formatter, and other rows need a TxtForm.
        if (Digit[i].IsUnit == true)
        {
            string unitText = App.Instance.Lang.Unit(Digit[i].Current);
            Digit[i].Text.text = unitText;
        }
        else
        {
            Digit[i].Text.text = string.Format(Digit[i].TxtForm, Digit[i].Current);
        }
    }

    //-----------------------------------------------------------------------
    //  Private functions declaration.
    //-----------------------------------------------------------------------
    private IEnumerator ShowValueEvent()
    {
        Digit[0].Target = valBasis;
        Digit[1].Target = valEquip;
        Digit[2].Target = valResearch;
        Digit[3].Target = valInvent;
        Digit[4].Target = valSum;

        float changeSpeed = 7f;
        float timer = 0f;

        while (timer < 1f)
        {
            yield return null;

            for (int i = 0; i < Digit.Length; ++i)
            {
                // Lerp clamps its factor to 1, so a long frame lands on the target instead of
                // overshooting. At 60 fps the first step is 7/60, so a count from 0 toward 1000
                // reaches about 117.
                Digit[i].Current = Mathf.Lerp(Digit[i].Current, Digit[i].Target, Time.unscaledDeltaTime * changeSpeed);
                SetText(i);
            }

            changeSpeed += Time.unscaledDeltaTime * 8f;
            timer += Time.unscaledDeltaTime;
        }

        for (int i = 0; i < Digit.Length; ++i)
        {
            Digit[i].Current = Digit[i].Target;
            SetText(i);
        }
    }

    //-----------------------------------------------------------------------
    //  Overridden
    //-----------------------------------------------------------------------
    void Awake()
    {
        for (int i = 0; i < Digit.Length; ++i)
        {
            Digit[i] = new DigitInfo();
        }
        Digit[0].Text = Basis;
		Digit[1].Text = Equip;
		Digit[2].Text = Research;
		Digit[3].Text = Invent;
		Digit[4].Text = Sum;
    }
    void OnDisable()
    {
        StopAllCoroutines() ;
    }
}
