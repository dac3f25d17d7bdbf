using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Puts a stage's troops on the battle lane and finds them for the shots.
/// </summary>
public class BattleTroopGenerator
{
    private List<Troop> troops = new List<Troop>();

    public void Generate(StageDB.Unit[] units, Transform parent)
    {
        troops.Clear();
        foreach (var unit in units)
        {
            var spawnUnit = SpawnUnit.Create(unit, parent);
            var prefab = Resources.Load<GameObject>(unit.Prefab);
            var troopObj = Object.Instantiate(prefab, parent);
            troopObj.name = prefab.name;
            troopObj.transform.position = spawnUnit.GetSpawnPosition(GameHost.Bind.Battle.SpawnArea);

            var troop = troopObj.AddComponent<Troop>();
            troop.Initialize(unit.Role);
            troops.Add(troop);
        }
    }

    /// <summary>
    /// The living troops in the range, by ascending x.
    /// </summary>
    public List<Troop> FindTroopsInRange(float startX, float endX)
    {
        return troops.Where(troop => troop.CurrentState != ePawnState.Battle_Death
                && startX <= troop.transform.position.x && troop.transform.position.x <= endX)
            .OrderBy(troop => troop.transform.position.x).ToList();
    }

    public void Remove(Troop troop)
    {
        troops.Remove(troop);
    }
}
