/*
 * Double-valued counterpart of PropertyIO with one entry per ePropertyCode value. Value sums the
 * entries, and assigning Value moves only FREE_GAME. TakeOut spends across entries in ascending
 * code order, and changes are reported through OnChange.
 */
using System;
using System.Collections.Generic;

public class PropertyIODouble {
    private Broadcaster<double>.MIC onChangeMIC
        = new Broadcaster<double>.MIC();
    public Dictionary<ePropertyCode, DoubleEnc> Property
        = new Dictionary<ePropertyCode, DoubleEnc>();

    private List<ePropertyCode> keyList
        = new List<ePropertyCode>();

    public PropertyIODouble() {
        foreach (ePropertyCode t in Enum.GetValues(typeof(ePropertyCode))) {
            Property.Add(t, new DoubleEnc());
            keyList.Add(t);
        }
        // This integer order of the enum is the order in which TakeOut empties entries.
        keyList.Sort((k1, k2) => ((int)k1).CompareTo((int)k2));
    }

    public Broadcaster<double> OnChange {
        get { return onChangeMIC.Broadcaster; }
    }

    public double Value {
        get {
            double gold = 0;
            foreach (DoubleEnc prop in Property.Values) {
                gold += prop.Value;
            }

            return gold;
        }
        // Only FREE_GAME moves, by the difference, so the total becomes the value; the other
        // sources stay the same, and listeners receive total after minus total before.
        set {
            double orgValue = Value;
            Property[ePropertyCode.FREE_GAME].Value += value - orgValue;
            onChangeMIC.Say(Value - orgValue);
        }
    }

    /// <summary>
    /// Negative or unaffordable amounts return false and change nothing. The remainder becomes
    /// exactly 0 only in the branch where one entry covers it, because subtracting a smaller entry
    /// leaves a positive rest, so the exact test stops the loop. For example, with 2.5 and 4.0
    /// held, taking 3.0 empties the first entry and leaves 3.5 in the second.
    /// </summary>
    public bool TakeOut(double _value) {
        if (_value < 0)
            return false;

        if (Value >= _value) {
            double spent = _value;
            for (int i = 0; i < keyList.Count; i++) {
                ePropertyCode key = keyList[i];

                if (Property[key].Value == 0.0)
                    continue;

                if (Property[key].Value >= _value) {
                    Property[key].Value -= _value;
                    _value = 0;
                }
                else {
                    double prev = Property[key].Value;
                    _value -= prev;
                    Property[key].Value = 0;
                }

                if (_value == 0)	// 모든 재화의 확인을 마쳤고 성공한 경우
                    break;
            }

            // Listeners get the amount spent, as a negative change.
            onChangeMIC.Say(-spent);
            return true;
        }

        return false;
    }

    /// <summary>
    /// Divides in double and converts to float, so large ratios lose precision; a zero argument
    /// gives infinity or NaN.
    /// </summary>
    public float GetRatio(double _value) {
        return Convert.ToSingle(this.Value / _value);
    }
}
