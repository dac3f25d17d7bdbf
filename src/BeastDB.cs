using System.Collections.Generic;

/// <summary>
/// A beast's row of the beast table: its raw stats before equipment, research and inventions.
/// </summary>
public class BeastDB
{
    public int ID;
    public eBeastRole Role;
    public float Power;
    public float MaxStamina;
    public float AfterAttack;
    public float CriChance;
    public float GoldLootChance;
    public float GoldLootRatio;
    public float MoveSpeed;
    public float MeatLootChance;
    public float CandyLootChance;
    public float BaseRecover;
    public eProjectileType ProjectileType;
    public string ProjectilePrefab;
    public List<string> ProjectileSounds = new List<string>();
}
