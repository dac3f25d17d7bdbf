/*
 * Repeats LevelUPButton clicks at frame-based intervals while the button is held, in one of two
 * rhythms chosen by IsAccelType. The default rhythm clicks every two frames and switches to every
 * frame after 115 clicks; the other starts slowly and speeds up. IsButtonHold and LevelUPButton
 * come from the base class.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class UIBeastLevelUPEventTrigger : UILevelUPButtonEventTrigger
{
    public bool IsAccelType;

    public override IEnumerator OnHoldButton()
    {
        if (!this.IsAccelType)
        {
            int term = 2;
            // buffer starts at term, so the first click lands on the first frame after the hold
            // begins; after that a click comes every term frames.
            int buffer = term;

            int clickCount = 0;
            while (this.IsButtonHold)
            {
                yield return null;
                ++buffer;
                if (buffer < term)
                    continue;

                // A disabled button is skipped, but the skip still resets the buffer and counts
                // toward clickCount.
                if (LevelUPButton.enabled)
                    LevelUPButton.onClick.Invoke();

                buffer = 0;
                ++clickCount;
                if (clickCount >= 115)
                {
                    term = 1;
                    clickCount = 0;
                }
            }
        }
        else
        {
            // Example: clicks come every 20 frames, then every 18 after two clicks, 16 after two
            // more, and so on down to 2 and finally 1 frame, where Mathf.Max keeps it.
            int term = 20;
            int buffer = term;

            int clickCount = 0;
            while (this.IsButtonHold)
            {
                yield return null;
                ++buffer;
                if (buffer < term)
                    continue;

                if (LevelUPButton.enabled)
                    LevelUPButton.onClick.Invoke();

                buffer = 0;
                ++clickCount;
                if (clickCount >= 2)
                {
                    term = Mathf.Max(term - 2, 1);
                    clickCount = 0;
                }
            }
        }
    }
}
