using UnityEngine;

/// <summary>
/// The spot of one unit of a stage: its x from the spawn area's centre and its lane.
/// </summary>
public class SpawnUnit : MonoBehaviour
{
    public eLane OwnerLane;

    public static SpawnUnit Create(StageDB.Unit unit, Transform parent)
    {
        var spawnUnit = GameObjectCreator.MakeEmptyGameObject("SpawnUnit", parent, new Vector2(unit.X, 0f)).AddComponent<SpawnUnit>();
        spawnUnit.OwnerLane = unit.Lane;
        return spawnUnit;
    }

    /// <summary>
    /// Where a unit stands, by the rule Prob.InitializeTransform places a prop with.
    /// </summary>
    public Vector3 GetSpawnPosition(SpawnArea spawnArea)
    {
        return new Vector3(spawnArea.Center + transform.position.x, GameHost.BattleLaneHandler[OwnerLane].y, 0f);
    }
}
