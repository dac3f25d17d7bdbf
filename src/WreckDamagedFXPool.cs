using UnityEngine;

/// <summary>
/// The hit effects shown on a damaged wreck; each goes back to the pool when it has played.
/// </summary>
public class WreckDamagedFXPool : PositionObjectPool<FXDeactiveSelf>
{
    public override FXDeactiveSelf PopObj(Vector2 spawnPos)
    {
        var fx = base.PopObj(spawnPos);
        fx.PlayRandomDelay(0f, 0f, () => PushObj(fx));
        return fx;
    }
}
