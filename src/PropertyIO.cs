/*
 * Keeps a long balance split across one entry per ePropertyCode value. Reading Value sums all the
 * entries, and assigning Value adjusts only FREE_GAME. TakeOut spends across entries in ascending
 * code order. Both assigning Value and TakeOut report the change through OnChange.
 */
using System;
using System.Collections.Generic;

public class PropertyIO {
    private Broadcaster<long>.MIC onChangeMIC
        = new Broadcaster<long>.MIC();
    public Dictionary<ePropertyCode, LongEnc> Property
        = new Dictionary<ePropertyCode, LongEnc>();

    private List<ePropertyCode> keyList
        = new List<ePropertyCode>();

    public PropertyIO() {
        foreach (ePropertyCode t in Enum.GetValues(typeof(ePropertyCode))) {
            Property.Add(t, new LongEnc());
            keyList.Add(t);
        }
        // Sorting by the enum's integer value fixes the order in which TakeOut drains the entries.
        keyList.Sort((k1, k2) => ((int)k1).CompareTo((int)k2));
    }

    public Broadcaster<long> OnChange {
        get { return onChangeMIC.Broadcaster; }
    }

    public long Value {
        get {
            long gold = 0;
            foreach (LongEnc prop in Property.Values) {
                gold += prop.Value;
            }

            return gold;
        }
        // Assigning moves only FREE_GAME, by the difference, so setting Value to 100 while other
        // sources hold 30 leaves a total of 100; listeners get the net change.
        set {
            long orgValue = Value;
            Property[ePropertyCode.FREE_GAME].Value += value - orgValue;
            onChangeMIC.Say(Value - orgValue);
        }
    }

    /// <summary>
    /// Negative amounts and amounts above the total return false with nothing changed. Otherwise
    /// entries are drained in order, skipping empty ones. For example, with 30 and 50 in the first
    /// two entries, taking 60 empties the first and leaves 20 in the second.
    /// </summary>
    public bool TakeOut(long _value) {
        if (_value < 0)
            return false;

        if (Value >= _value) {
            long spent = _value;
            for (int i = 0; i < keyList.Count; i++) {
                ePropertyCode key = keyList[i];

                if (Property[key].Value == 0)
                    continue;

                if (Property[key].Value >= _value) {
                    Property[key].Value -= _value;
                    _value = 0;
                }
                else {
                    long prev = Property[key].Value;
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

    public float GetRatio(float _value) {
        // Divides the total by the argument as floating point; an argument of 0 gives infinity, or
        // NaN when the total is also 0.
        return Convert.ToSingle(this.Value / _value);
    }
}
