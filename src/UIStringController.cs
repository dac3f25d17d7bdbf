using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the word of its string id on its Text, with the text value or the number (in the word's
/// format) in place of {0}; without an id the value alone is shown.
/// </summary>
public class UIStringController : MonoBehaviour
{
    private int stringID;

    private Text text;
    private string textValue;
    private double value;
    private bool shortValue;

    public double Value
    {
        get { return this.value; }
        set
        {
            this.value = value;
            this.textValue = null;
            this.refresh();
        }
    }

    /// <summary>
    /// The number is shown with its unit letter (1.5K) instead of in full.
    /// </summary>
    public bool ShortValue
    {
        get { return this.shortValue; }
        set
        {
            this.shortValue = value;
            this.refresh();
        }
    }

    /// <summary>
    /// Finds the Text now rather than at the first change.
    /// </summary>
    public void ForceInitialize()
    {
        if (this.text != null)
            return;
        this.text = GetComponent<Text>();
        if (this.text == null)
            this.text = gameObject.AddComponent<Text>();
    }

    public void ChangeStringID(int id)
    {
        this.stringID = id;
        this.refresh();
    }

    public void SetTextValue(string value)
    {
        this.textValue = value;
        this.refresh();
    }

    private void refresh()
    {
        this.ForceInitialize();
        string word = this.stringID != 0 ? App.Instance.Lang.Word(this.stringID) : "{0:#,##0.##}";
        object shown = this.textValue;
        if (shown == null)
            shown = this.shortValue ? App.Instance.Lang.Unit((float)this.value) : (object)this.value;
        this.text.text = string.Format(word, shown);
    }
}
