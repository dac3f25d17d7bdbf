/*
 * Holds one public static table of signed integer amounts that rise, level off, then go negative.
 */
using UnityEngine;

public static class LiveUpdateReward {
    /// <summary>
    /// The array is public and writable, so any caller can change its entries.
    /// </summary>
    public static int[] RefundProductAuto1220 = { 0, 30, 45, 60, 75, 90, 105, 120, 135, 150, 165, 170, 180, 190, 200, 210, 220, 230, 240, 250, 260, 270, 300, 300, 300, 300, 300, 300, 300, 300, 300, 300, 400, 500,450, 400, 350, 300, 250, 200, 150, 100, 150, 200, 0, -500, -1500, -2500, -3500};
}
