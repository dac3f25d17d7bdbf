/*
 * Holds an upgrade chance and its cost as plain public fields.
 */
using UnityEngine;

public class UpgradeChanceDB
{
    public float UpgradeChance;
    public int Cost;
}
