using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A lane-slot beast on the battle lane, with its stats and stamina gauge.
/// </summary>
public class Beast : MonoBehaviour
{
    public BoxCollider2D Coll2D;
    public Slider StaminaGauge;

    public BeastStatus Status { get; private set; }
    public bool IsInvincible { get; private set; }

    public void Initialize(BeastData data)
    {
        Status = new BeastStatus(data);
    }

    /// <summary>
    /// The nearest living wreck ahead of the beast, or null.
    /// </summary>
    public Wreck TargetWreck
    {
        get { return GameHost.BattleWreckGenerator.FindWreckInRange(transform.position.x, float.MaxValue); }
    }

    /// <summary>
    /// A new roll against the beast's critical chance on every read.
    /// </summary>
    public bool hasCriticalChance
    {
        get { return Random.value < Status.CriChance; }
    }

    public void Invincibility(bool isOn)
    {
        IsInvincible = isOn;
    }
}
