/// <summary>
/// Sets each popped cage's OnFinish to PushObj, so finishing hands the cage back to this pool.
/// </summary>
public class BeastCagePool : PositionObjectPool<ItemBeastCage> {
    public override ItemBeastCage PopObj(UnityEngine.Vector2 spawnPos) {
        ItemBeastCage obj = base.PopObj(spawnPos);
        obj.OnFinish = PushObj;
        return obj;
    }
}
