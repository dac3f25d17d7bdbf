/*
 * Builds one wreck per stage unit, filling its status from the unit's row, and keeps the wrecks in
 * a list that the range and death queries scan. Generate clears the list first, so the queries see
 * only the current stage's wrecks.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Puts a stage's wrecks on the battle lane and finds them for the shots.
/// </summary>
public class BattleWreckGenerator
{
    private List<Wreck> wrecks = new List<Wreck>();

    public void Generate(StageDB.Unit[] units, Transform parent)
    {
        wrecks.Clear();
        foreach (var unit in units)
        {
            var status = new WreckStatus();
            status.ID = unit.ID;
            status.MaxHP = unit.HP;
            status.HP = unit.HP;
            status.Def = unit.Def;
            status.CrackTotalGold = unit.Gold;
            status.RemainGold = unit.Gold;
            // Spreads the unit's gold over its HP: 500 gold on 1000 HP gives 0.5 gold per point of
            // damage.
            status.GoldPerDamage = (double)unit.Gold / unit.HP;
            status.Power = unit.Power;

            var spawnUnit = SpawnUnit.Create(unit, parent);
            var wreckObj = Object.Instantiate(status.Prefab, parent);
            wreckObj.name = status.Prefab.name;
            wreckObj.transform.position = spawnUnit.GetSpawnPosition(GameHost.Bind.Battle.SpawnArea);

            var wreck = wreckObj.AddComponent<Wreck>();
            wreck.Initialize(status, unit.IsBoss, unit.IsRock);
            if (unit.IsBoss)
                wreckObj.AddComponent<BossFireReceiver>();
            wrecks.Add(wreck);
        }
    }

    /// <summary>
    /// The living wreck in the range nearest the beasts, that is of lowest x; null when none.
    /// </summary>
    public Wreck FindWreckInRange(float startX, float endX)
    {
        Wreck found = null;
        foreach (var wreck in wrecks)
        {
            var x = wreck.transform.position.x;
            // The range is inclusive at both ends. Because the comparison is strict, the first
            // wreck in the list wins when two share an x.
            if (wreck.CurrentState != ePawnState.Battle_Death && startX <= x && x <= endX
                && (found == null || x < found.transform.position.x))
            {
                found = wreck;
            }
        }
        return found;
    }

    public bool IsWreckInRange(float startX, float endX)
    {
        return FindWreckInRange(startX, endX) != null;
    }

    public bool IsAllDeath()
    {
        // Checks HP only, so it can be true before the wrecks reach their death state. An empty
        // list gives true here and in IsAllDeathState.
        return wrecks.TrueForAll(wreck => wreck.Status.HP <= 0);
    }

    public bool IsAllDeathState()
    {
        return wrecks.TrueForAll(wreck => wreck.CurrentState == ePawnState.Battle_Death);
    }
}
