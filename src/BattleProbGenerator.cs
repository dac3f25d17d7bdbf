using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Puts a stage's props on the battle lane and finds them for the shots.
/// </summary>
public class BattleProbGenerator
{
    private List<Prob> probs = new List<Prob>();

    public void Generate(StageDB.Unit[] units, Transform parent)
    {
        probs.Clear();
        foreach (var unit in units)
        {
            var spawnUnit = SpawnUnit.Create(unit, parent);
            var prefab = Resources.Load<Prob>(unit.Prefab);
            var prob = Object.Instantiate(prefab, parent);
            prob.name = prefab.name;
            // A prop without its art has no debris marker yet: its debris object takes it.
            if (prob.GetComponentInChildren<DebrisMarker>(true) == null)
                prob.DebrisObj.AddComponent<DebrisMarker>();

            prob.Initialize();
            prob.InitializeTransform(spawnUnit, GameHost.Bind.Battle.SpawnArea);
            probs.Add(prob);
        }
    }

    /// <summary>
    /// The props in the range, burst or not, by ascending x.
    /// </summary>
    public Prob[] FindProbInRange(float startX, float endX)
    {
        return probs.Where(prob => startX <= prob.transform.position.x && prob.transform.position.x <= endX)
            .OrderBy(prob => prob.transform.position.x).ToArray();
    }

    public void Remove(Prob prob)
    {
        probs.Remove(prob);
    }
}
