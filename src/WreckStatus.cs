/// <summary>
/// Holds one wreck's values: HP, Def, Power and MoveSpeed are plain properties, and HPRate divides
/// HP by MaxHP. The drop values and the prefab are looked up in GameHost.GameDB on each read.
/// DropGold multiplies CrackTotalGold by the gold drop ratio and rounds with Convert.ToInt64, so
/// 1000 times 0.15 gives 150.
/// </summary>
public class WreckStatus {
    public WreckStatus() {
    }

    public int ID { get; set; }
    public float MaxHP { get; set; }
    public float HP { get; set; }
    public float HPRate { get { return HP / MaxHP; } }
    public float Def { get; set; }

    public long DropGold {
        get {
            float ratio = GameHost.GameDB.BattleStatusDic[eBattleStatus.WreckDropGoldRatio];
            long drop = System.Convert.ToInt64(CrackTotalGold * ratio);
            return drop;
        }
    }
    public float DropChanceGold {
        get { return GameHost.GameDB.BattleStatusDic[eBattleStatus.WreckDropGoldChance]; }
    }
    public float DropChanceCandy {
        get { return GameHost.GameDB.BattleStatusDic[eBattleStatus.WreckDropCandyChance]; }
    }
    public float DropChanceMeat {
        get { return GameHost.GameDB.BattleStatusDic[eBattleStatus.WreckDropMeatChance]; }
    }

    public UnityEngine.GameObject Prefab {
        get { return GameHost.GameDB.FindWreckPrefabByID(ID); }
    }

    public long CrackTotalGold { get; set; }
    public long RemainGold { get; set; }
    public double GoldPerDamage { get; set; }

    public float Power { get; set; }
    public float MoveSpeed { get; set; }
}
