/*
 * Wraps a BeastData to supply its battle stats, most read from GameHost.GameDB by the beast's ID
 * on every access. Stamina reads and writes pass through to the BeastData, so a write can reach
 * the battle reload there. MoveSpeed and AfterAttack are scaled by random assist rates. The
 * move-speed rate is rolled once at construction, and the after-attack rate is rolled again on
 * every AfterAttack read.
 */
using UnityEngine;

public class BeastStatus
{
    private float assistMoveSpeedRate;
    private const float assistMoveSpeedMaxRate = 0.1f;

    private float assistAfterAttackRate;
    private const float assistAfterAttackMaxRate = 0.35f;

    private BeastData beastData;

    public BeastStatus(BeastData _beastData)
    {
        beastData = _beastData;
        Stamina = beastData.Stamina;
        SetMoveSpeedCondition();
    }

    public int ID { get { return beastData.ID; } }
    public float Power { get { return GameHost.GameDB.GetBeastPower(ID); } }
    public float AniSpeed { get { return 1f; } }

    public float Stamina { get { return beastData.Stamina; } set { beastData.Stamina = value; } }
    /// <summary>
    /// Fraction of the database maximum, e.g. stamina 30 with max 120 gives 0.25.
    /// </summary>
    public float StaminaRate { get { return Stamina / MaxStamina; } }

    public float MaxStamina { get { return GameHost.GameDB.GetBeastMaxStamina(ID); } }

    public float Defense { get { return GameHost.GameDB.GetBeastDefense(ID); } }

    public float AfterAttack
    {
        get
        {
            // Rerolls the rate first, so two reads in a row can return different values.
            SetAfterAttackCondition();
            return GameHost.GameDB.GetBeastAfterAttack(ID) * (1f + assistAfterAttackRate);
        }
    }

    public float CriChance { get { return GameHost.GameDB.GetBeastCriChance(ID); } }
    public float CriRate { get { return GameHost.GameDB.GetBeastCriRatio(ID); } }

    public float GoldLootChance { get { return GameHost.GameDB.GetBeastGoldLootChance(ID); } }
    public float GoldLootRate { get { return GameHost.GameDB.GetBeastGoldLootRatio(ID); } }

    public float MoveSpeed { get { return GameHost.GameDB.GetBeastMoveSpeed(ID) * (1f + assistMoveSpeedRate); } }

    public float MeatLootChance { get { return GameHost.GameDB.GetBeastMeatLootChance(ID); } }

    public float CandyLootChance { get { return GameHost.GameDB.GetBeastCandyLootChance(ID); } }

    public eBeastRole Role
    {
        get
        {
            var db = GameHost.GameDB.BeastDic[ID];
            return db.Role;
        }
    }

    private int beastID { get { return beastData.ID; } }

    public void SetMoveSpeedCondition()
    {
        // Random.value lies in [0,1], so the rate spans -0.1 to +0.1; e.g. 0.75 gives 0.05, making
        // MoveSpeed the base times 1.05.
        assistMoveSpeedRate = (Random.value - 0.5f) * 2f * assistMoveSpeedMaxRate;
    }

    public void SetAfterAttackCondition()
    {
        assistAfterAttackRate = (Random.value - 0.5f) * 2f * assistAfterAttackMaxRate;
    }
}
