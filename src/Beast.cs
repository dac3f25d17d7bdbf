using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A lane-slot beast on the battle lane, with its stats and stamina gauge: after its spawn delay it
/// walks up to its target wreck and fires its own shot at it every AfterAttack seconds.
/// </summary>
public class Beast : MonoBehaviour
{
    private const float SPAWN_DELAY_PER_SLOT = 1f;
    private const float ATTACK_RANGE = 8f;
    private const float SHOT_FORCE = 20f;
    private const float SHOT_LIMIT_MAGNITUDE = 0.5f;
    private const float SHOT_AFFECT_RANGE = 4f;

    public BoxCollider2D Coll2D;
    public Slider StaminaGauge;

    public BeastStatus Status { get; private set; }
    public BeastPlayStatus PlayStatus { get; private set; }
    public BeastData Data { get; private set; }
    public bool IsInvincible { get; private set; }

    private ProjectilePool pool;
    private Vector3 spawnPos;
    private float waitTime;

    public void Initialize(BeastData data, int laneIndex)
    {
        Data = data;
        Status = new BeastStatus(data);
        PlayStatus = new BeastPlayStatus();
        PlayStatus.CurStageLaneIndex = laneIndex;
        PlayStatus.SpawnDelay = laneIndex * SPAWN_DELAY_PER_SLOT;
        PlayStatus.AttackRange = ATTACK_RANGE;
        this.pool = ProjectilePool.CreatePoolByBeastID(data.ID, name + "Pool", transform.parent, 1, 1);
        this.spawnPos = transform.position;
        StandBy();
    }

    /// <summary>
    /// Off the lane, back at its spawn point, until the spawn delay has passed again; the finders
    /// skip it meanwhile.
    /// </summary>
    public void StandBy()
    {
        PlayStatus.IsStandBy = true;
        transform.position = this.spawnPos;
        this.waitTime = PlayStatus.SpawnDelay;
    }

    void Update()
    {
        // A beast in the escape queue stays off the lane until it is let go.
        if (UserProperty.BeastEscQueue.Contains(Data))
            return;

        this.waitTime -= Time.deltaTime;
        if (this.waitTime > 0f)
            return;
        PlayStatus.IsStandBy = false;

        Wreck target = TargetWreck;
        if (target == null)
            return;
        if (target.transform.position.x - transform.position.x > PlayStatus.AttackRange)
        {
            transform.position += Vector3.right * (Status.MoveSpeed * Time.deltaTime);
            return;
        }

        var attr = new ProjectileAttr();
        attr.Owner = gameObject;
        attr.TargetPosition = target.transform.position;
        attr.FireDir = (target.transform.position - transform.position).normalized;
        attr.Force = SHOT_FORCE;
        attr.LimitMagnitude = SHOT_LIMIT_MAGNITUDE;
        attr.AffectRange = SHOT_AFFECT_RANGE;
        attr.AffectAmount = Status.Power;
        attr.CriRatio = Status.CriRate;
        attr.RewardChance = new RewardChance();
        this.pool.PopObj(transform.position, attr);
        this.waitTime = Status.AfterAttack;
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
