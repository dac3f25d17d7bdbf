/*
 * Loads the JSON table asset once in the constructor and indexes its rows into dictionaries keyed
 * by ID, level index or enum type. It then answers stat, cost and level questions by combining
 * those rows with the player's levels read from UserProperty. Beast stats start from the beast's
 * row and add equipment, gold and gem research, and invention factors. Lobby functions read the
 * row at the player's current level, and their costs read the row one level higher. Most lookups
 * index directly, so a missing key or a level past a table throws.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's tables, read once from Resources.
/// </summary>
public class GameData
{
    // The crit damage a beast deals with no bonus, as the crit ratio window shows it.
    private const float BASE_CRI_RATIO = 1.1f;

    /// <summary>
    /// Keyed by each row's ID; a duplicate ID makes Add throw while the tables load.
    /// </summary>
    public Dictionary<int, BeastDB> BeastDic = new Dictionary<int, BeastDB>();
    /// <summary>
    /// Keyed by array index, so the first row is level 0, and the player's research level indexes
    /// it directly.
    /// </summary>
    public Dictionary<int, BattleFactorDB> BattleFactorDic = new Dictionary<int, BattleFactorDB>();
    /// <summary>
    /// The gem-bought counterpart of the gold research table, read at the matching Candy research
    /// level.
    /// </summary>
    public Dictionary<int, BattleFactorDB> BattleFactorGemDic = new Dictionary<int, BattleFactorDB>();
    /// <summary>
    /// Gold and gem crit chance research, also keyed by array index as the level.
    /// </summary>
    public Dictionary<int, CriChanceDB> CriChanceGoldDic = new Dictionary<int, CriChanceDB>();
    public Dictionary<int, CriChanceDB> CriChanceGemDic = new Dictionary<int, CriChanceDB>();
    /// <summary>
    /// One value per battle status type; a repeated type in the table throws on load.
    /// </summary>
    public Dictionary<eBattleStatus, float> BattleStatusDic = new Dictionary<eBattleStatus, float>();
    public Dictionary<string, ShopDB> ShopDic = new Dictionary<string, ShopDB>();
    /// <summary>
    /// Holds the loaded MutantRow objects, which extend MutantDB, keyed by their ID.
    /// </summary>
    public Dictionary<int, MutantDB> MutantChangeDic = new Dictionary<int, MutantDB>();

    /// <summary>
    /// Only the loaded prefab is kept per wreck ID; Resources.Load returns null for a path it
    /// cannot find.
    /// </summary>
    private Dictionary<int, WreckDB> wreckDic = new Dictionary<int, WreckDB>();
    /// <summary>
    /// Per invention type, maps each invention level to its factor.
    /// </summary>
    private Dictionary<eInvent, InventionDB> inventionDic = new Dictionary<eInvent, InventionDB>();
    private Dictionary<eCoolTime, float> coolTimeDic = new Dictionary<eCoolTime, float>();
    private Dictionary<eLobbyStatus, LobbyStringRow> lobbyStringDic = new Dictionary<eLobbyStatus, LobbyStringRow>();
    /// <summary>
    /// Kept whole for the tables that are read by level index rather than copied into dictionaries.
    /// </summary>
    private Table table;

    public GameData()
    {
        // JsonUtility fills the public fields of the row classes by name from the GameData text
        // asset.
        this.table = JsonUtility.FromJson<Table>(Resources.Load<TextAsset>("GameData").text);

        foreach (BeastDB row in this.table.Beasts)
            this.BeastDic.Add(row.ID, row);
        for (int level = 0; level < this.table.BattleFactor.Length; level++)
            this.BattleFactorDic.Add(level, this.table.BattleFactor[level]);
        for (int level = 0; level < this.table.BattleFactorGem.Length; level++)
            this.BattleFactorGemDic.Add(level, this.table.BattleFactorGem[level]);
        for (int level = 0; level < this.table.CriChanceGold.Length; level++)
            this.CriChanceGoldDic.Add(level, this.table.CriChanceGold[level]);
        for (int level = 0; level < this.table.CriChanceGem.Length; level++)
            this.CriChanceGemDic.Add(level, this.table.CriChanceGem[level]);
        foreach (BattleStatusRow row in this.table.BattleStatus)
            this.BattleStatusDic.Add(row.Type, row.Value);
        foreach (ShopRow row in this.table.Shop)
            this.ShopDic.Add(row.ID, row);
        foreach (MutantRow row in this.table.Mutants)
            this.MutantChangeDic.Add(row.ID, row);
        foreach (WreckRow row in this.table.Wrecks)
            this.wreckDic.Add(row.ID, new WreckDB { Prefab = Resources.Load<GameObject>(row.Prefab) });
        foreach (InventionRow row in this.table.Inventions)
        {
            InventionDB db = new InventionDB();
            // Factors[level] becomes the factor at that level; GetInventionValue indexes it with
            // the player's invent level.
            for (int level = 0; level < row.Factors.Length; level++)
                db.Value.Add(level, new InventionLvDB { Factor = row.Factors[level] });
            this.inventionDic.Add(row.Type, db);
        }
        foreach (CoolTimeRow row in this.table.CoolTimes)
            this.coolTimeDic.Add(row.Type, row.Seconds);
        foreach (LobbyStringRow row in this.table.LobbyStrings)
            this.lobbyStringDic.Add(row.Type, row);
    }

    // Bonuses are fractions added together: a power of 100 with +10% equipment and +5% research
    // is 115.
    public float GetBeastRawPower(int id) { return GetBeastRawPower(id, GetBeastLevel(id)); }
    /// <summary>
    /// Base power times the PowerRatio of the level row. For example, power 50 at a ratio of 1.2
    /// gives 60. The level must be below BeastLevels.Length.
    /// </summary>
    public float GetBeastRawPower(int id, int level) { return this.BeastDic[id].Power * this.table.BeastLevels[level].PowerRatio; }
    public float GetBeastRawMaxStamina(int id) { return this.BeastDic[id].MaxStamina; }
    public float GetBeastRawMoveSpeed(int id) { return this.BeastDic[id].MoveSpeed; }
    public float GetBeastRawGoldLootChance(int id) { return this.BeastDic[id].GoldLootChance; }
    public float GetBeastRawGoldLootRatio(int id) { return this.BeastDic[id].GoldLootRatio; }

    public float GetBeastPower(int id)
    {
        // Research is the gold table's AddPower at the GoldPower level plus the gem table's
        // AddPower at the CandyPower level.
        float research = this.BattleFactorDic[levelOf(eBattleItem.GoldPower)].AddPower + this.BattleFactorGemDic[levelOf(eBattleItem.CandyPower)].AddPower;
        return GetBeastRawPower(id) * (1f + GetBeastEquipValue(id, eStat.Power) + research + GetInventionValue(eInvent.AddAtk));
    }

    /// <summary>
    /// Max stamina takes no bonus, unlike power and move speed.
    /// </summary>
    public float GetBeastMaxStamina(int id) { return GetBeastRawMaxStamina(id); }

    // The defense window shows a fixed base scaled by this factor.
    public float GetBeastDefense(int id) { return 1f + GetBeastEquipValue(id, eStat.Def); }

    public float GetBeastAfterAttack(int id) { return this.BeastDic[id].AfterAttack; }

    public float GetBeastCriChance(int id)
    {
        float research = this.CriChanceGoldDic[levelOf(eBattleItem.GoldCriChance)].AddChance + this.CriChanceGemDic[levelOf(eBattleItem.CandyCriChance)].AddChance;
        // Terms are added, not multiplied. For example, a base of 0.05, equipment 0.02 and
        // research 0.03 give 0.10.
        return this.BeastDic[id].CriChance + GetBeastEquipValue(id, eStat.CriChance) + research;
    }

    public float GetBeastCriRatio(int id)
    {
        float research = this.BattleFactorDic[levelOf(eBattleItem.GoldCriRatio)].AddCriticalRatio + this.BattleFactorGemDic[levelOf(eBattleItem.CandyCriRatio)].AddCriticalRatio;
        // For example, with equipment 0.2, research 0.1 and no invention, the ratio is 1.1 + 0.3 =
        // 1.4.
        return BASE_CRI_RATIO + GetBeastEquipValue(id, eStat.CriRatio) + research + GetInventionValue(eInvent.AddCriRatio);
    }

    public float GetBeastGoldLootChance(int id)
    {
        // Loot chance has no research term, only the raw chance, equipment and the invention
        // factor.
        return GetBeastRawGoldLootChance(id) + GetBeastEquipValue(id, eStat.LootChance) + GetInventionValue(eInvent.WreckHitGoldChance);
    }

    public float GetBeastGoldLootRatio(int id)
    {
        float research = this.BattleFactorDic[levelOf(eBattleItem.GoldLootRatio)].AddGoldLootRatio + this.BattleFactorGemDic[levelOf(eBattleItem.CandyLootRatio)].AddGoldLootRatio;
        float ratio = GetBeastRawGoldLootRatio(id) + GetBeastEquipValue(id, eStat.LootRatio) + research + GetInventionValue(eInvent.WreckHitGoldRatio);
        // The ad buff multiplies the whole summed ratio, and only while IsActiveADGoldBuff is set.
        return this.IsActiveADGoldBuff ? ratio * this.ADGoldBuff : ratio;
    }

    /// <summary>
    /// Speed scales by equipment only. For example, speed 4 with +0.25 gives 5.
    /// </summary>
    public float GetBeastMoveSpeed(int id) { return GetBeastRawMoveSpeed(id) * (1f + GetBeastEquipValue(id, eStat.MoveSpeed)); }
    public float GetBeastMeatLootChance(int id) { return this.BeastDic[id].MeatLootChance; }
    public float GetBeastCandyLootChance(int id) { return this.BeastDic[id].CandyLootChance; }

    // The stamina a beast regains in battle: its recover rates applied to its max stamina.
    public float GetBeastBattleRecovery(int id)
    {
        // The rate sums the base recover, equipment, gem research and invention factor. For
        // example, max stamina 200 at a rate of 0.05 gives 10, which recoverEscapedBeasts in
        // GameHost applies per second.
        float rate = this.BeastDic[id].BaseRecover + GetBeastEquipValue(id, eStat.Recovery)
            + this.BattleFactorGemDic[levelOf(eBattleItem.CandyRecoveryBattle)].AddBattleRecovery + GetInventionValue(eInvent.AddStageRecovery);
        return GetBeastMaxStamina(id) * rate;
    }

    // Equipment is the player's: every beast wears the items found so far.
    public float GetBeastEquipValue(int id, eStat stat)
    {
        // The stat's equipment level times the shared EquipFactor. For example, level 4 with a
        // factor of 0.025 gives 0.1.
        return UserProperty.EquipLevel[stat].Value * this.table.Values.EquipFactor;
    }

    public float GetInventionValue(eInvent type)
    {
        // The player's invent level indexes the invention's factor list; a level past Factors
        // throws.
        return this.inventionDic[type].Value[UserProperty.InventLevel[type].Value].Factor;
    }

    public eProjectileType GetProjectileTypeByBeastID(int id) { return this.BeastDic[id].ProjectileType; }

    /// <summary>
    /// Read only by GetBeastGoldLootRatio within this class.
    /// </summary>
    public bool IsActiveADGoldBuff { get; set; }
    public float ADGoldBuff { get { return this.table.Values.ADGoldBuff; } }

    public GameObject FindWreckPrefabByID(int id) { return this.wreckDic[id].Prefab; }

    // A stage is set up by the last row starting at or before it.
    public StageDB FindStageDB(long stage)
    {
        // Defaults to the first row, so a stage below every FromStage still gets a setup. The loop
        // scans every row in array order; with rows starting at 1, 50 and 100, stage 75 gets the
        // row for 50. An empty Stages array throws here.
        StageDB found = this.table.Stages[0];
        foreach (StageDB row in this.table.Stages)
        {
            if (row.FromStage <= stage)
                found = row;
        }
        return found;
    }

    public float GetCoolTime(eCoolTime type) { return this.coolTimeDic[type]; }

    /// <summary>
    /// Each of these reads the table row at the player's current level for that lobby function.
    /// </summary>
    public int CreatorMaxStack { get { return this.table.CreatorTable[levelOf(eLobbyStatus.CreatorMaxCount)].StackCount; } }
    public float CreatorTime { get { return this.table.CreatorTable[levelOf(eLobbyStatus.CreatorTime)].ReduceTime; } }
    public int LobbySpace { get { return this.table.Space[levelOf(eLobbyStatus.Space)].MaxCount; } }
    /// <summary>
    /// For example, 9 owned beasts with a MaxCount of 10 leaves room.
    /// </summary>
    public bool HasEmptyRoomLobby { get { return UserProperty.Beasts.Count < LobbySpace; } }

    // With the upgrade switched on, the creator's level picks the beast it may summon instead of
    // the first one, at that level's chance.
    public int CreatorBeastID
    {
        get
        {
            CreatorUpgradeDB upgrade = this.table.CreatorUpgrade[levelOf(eLobbyStatus.CreatorUpgrade)];
            // Random.value lies in 0..1, so a chance of 0.3 picks the upgrade beast about 30% of
            // the time. Without the upgrade switched on, the result is always row 0's beast.
            if (UserProperty.ActiveCreatorUpgrade && UnityEngine.Random.value < upgrade.Chance)
                return upgrade.BeastID;
            return this.table.CreatorUpgrade[0].BeastID;
        }
    }

    /// <summary>
    /// Returns the row value at any given level, widened to double; unlisted types give 0.
    /// </summary>
    public double GetLobbyStatusRawValue(eLobbyStatus type, int level)
    {
        switch (type)
        {
            case eLobbyStatus.Space: return this.table.Space[level].MaxCount;
            case eLobbyStatus.CreatorTime: return this.table.CreatorTable[level].ReduceTime;
            case eLobbyStatus.CreatorMaxCount: return this.table.CreatorTable[level].StackCount;
            case eLobbyStatus.AutoCreate: return this.table.CreatorAuto[level].AutoCreateTime;
            case eLobbyStatus.AutoUnion: return this.table.CreatorAuto[level].AutoUnionTime;
            case eLobbyStatus.UnionUpgradeChance: return this.table.UnionUpgradeChance[level].UpgradeChance;
            case eLobbyStatus.CreatorUpgrade: return this.table.CreatorUpgrade[level].Chance;
        }
        return 0;
    }

    public bool IsLobbyStatusMaxLevel(eLobbyStatus type)
    {
        // The maximum level is the last row's index, so at or past it there is no next row to buy.
        return levelOf(type) >= getLobbyStatusMaxLevel(type);
    }

    // Each row holds the price of reaching its level.
    public long GetLobbyStatusLevelUpCost(eLobbyStatus type)
    {
        // For example, Space at level 2 costs Space[3].Cost. At the maximum level this indexes
        // past the table, so IsLobbyStatusMaxLevel is checked first.
        int next = levelOf(type) + 1;
        switch (type)
        {
            case eLobbyStatus.Space: return this.table.Space[next].Cost;
            // CreatorTime and CreatorMaxCount share the CreatorTable rows but each has its own
            // cost column and its own level.
            case eLobbyStatus.CreatorTime: return this.table.CreatorTable[next].ReduceTimeCost;
            case eLobbyStatus.CreatorMaxCount: return this.table.CreatorTable[next].StackCountCost;
            case eLobbyStatus.AutoCreate:
            // AutoCreate and AutoUnion share both the CreatorAuto rows and the Cost column.
            case eLobbyStatus.AutoUnion: return this.table.CreatorAuto[next].Cost;
            case eLobbyStatus.UnionUpgradeChance: return this.table.UnionUpgradeChance[next].Cost;
            case eLobbyStatus.CreatorUpgrade: return this.table.CreatorUpgrade[next].Cost;
        }
        return 0;
    }

    private int getLobbyStatusMaxLevel(eLobbyStatus type)
    {
        switch (type)
        {
            case eLobbyStatus.Space: return this.table.Space.Length - 1;
            case eLobbyStatus.CreatorTime:
            case eLobbyStatus.CreatorMaxCount: return this.table.CreatorTable.Length - 1;
            case eLobbyStatus.AutoCreate:
            case eLobbyStatus.AutoUnion: return this.table.CreatorAuto.Length - 1;
            case eLobbyStatus.UnionUpgradeChance: return this.table.UnionUpgradeChance.Length - 1;
            case eLobbyStatus.CreatorUpgrade: return this.table.CreatorUpgrade.Length - 1;
        }
        return 0;
    }

    /// <summary>
    /// These static helpers go through GameHost.GameDB, so that instance must already be set. They
    /// return string table IDs, not text.
    /// </summary>
    public static int GetStringIDLobbyFuncItemName(eLobbyStatus type) { return GameHost.GameDB.lobbyStringDic[type].Name; }
    public static int GetStringIDLobbyFuncDescript(eLobbyStatus type) { return GameHost.GameDB.lobbyStringDic[type].Descript; }
    public static int GetStringIDLobbyFuncNext(eLobbyStatus type) { return GameHost.GameDB.lobbyStringDic[type].Next; }
    public static int GetStringIDLobbyFuncValueName(eLobbyStatus type) { return GameHost.GameDB.lobbyStringDic[type].ValueName; }
    public static int GetStringIDLobbyFuncValueUnit(eLobbyStatus type) { return GameHost.GameDB.lobbyStringDic[type].ValueUnit; }

    public int OverClockCost { get { return this.table.Values.OverClockCost; } }
    public float OverClockCreateTime { get { return this.table.Values.OverClockCreateTime; } }
    public float OverClockAutoCreateTime { get { return this.table.Values.OverClockAutoCreateTime; } }
    public float OverClockAutoUnionTime { get { return this.table.Values.OverClockAutoUnionTime; } }
    /// <summary>
    /// The table stores the work time in seconds.
    /// </summary>
    public TimeSpan WorkTimeOverClock { get { return TimeSpan.FromSeconds(this.table.Values.OverClockWorkTime); } }

    public int EquipFindAllowAccountLevel { get { return this.table.Values.EquipFindAllowAccountLevel; } }

    // A beast never levelled up is at level 0; each row holds the price of reaching its level.
    public int GetBeastLevel(int id)
    {
        int level;
        // TryGetValue leaves level at 0 when the beast has no entry.
        UserProperty.BeastLevel.TryGetValue(id, out level);
        return level;
    }

    /// <summary>
    /// The maximum level is the last index of BeastLevels.
    /// </summary>
    public bool IsBeastMaxLevel(int id) { return GetBeastLevel(id) >= this.table.BeastLevels.Length - 1; }
    /// <summary>
    /// As with lobby costs, the price comes from the next level's row.
    /// </summary>
    public double GetBeastLevelUpCost(int id) { return this.table.BeastLevels[GetBeastLevel(id) + 1].Cost; }
    public int BeastLevelNextStringID { get { return this.table.Values.BeastLevelNext; } }

    /// <summary>
    /// These overloads read the player's levels; a type missing from UserProperty throws.
    /// </summary>
    private static int levelOf(eLobbyStatus type) { return UserProperty.LobbyFuncLevel[type].Value; }
    private static int levelOf(eBattleItem type) { return UserProperty.BattleFuncLevel[type].Value; }

    /// <summary>
    /// The field names must match the keys of the JSON asset for JsonUtility to fill them.
    /// </summary>
    private class Table
    {
        public ValueRow Values;
        public BeastDB[] Beasts;
        public MutantRow[] Mutants;
        public WreckRow[] Wrecks;
        public ShopRow[] Shop;
        public BattleStatusRow[] BattleStatus;
        public BattleFactorDB[] BattleFactor;
        public BattleFactorDB[] BattleFactorGem;
        public CriChanceDB[] CriChanceGold;
        public CriChanceDB[] CriChanceGem;
        public InventionRow[] Inventions;
        public CoolTimeRow[] CoolTimes;
        public LobbySpaceDB[] Space;
        public CreatorTableDB[] CreatorTable;
        public CreatorAutoDB[] CreatorAuto;
        public UpgradeChanceDB[] UnionUpgradeChance;
        public CreatorUpgradeDB[] CreatorUpgrade;
        public LobbyStringRow[] LobbyStrings;
        public StageDB[] Stages;
        public BeastLevelRow[] BeastLevels;
    }

    private class ValueRow
    {
        public float ADGoldBuff;
        public float EquipFactor;
        public int EquipFindAllowAccountLevel;
        public int OverClockCost;
        public float OverClockCreateTime;
        public float OverClockAutoCreateTime;
        public float OverClockAutoUnionTime;
        public float OverClockWorkTime;
        public int BeastLevelNext;
    }

    /// <summary>
    /// These rows extend the public DB types with the key field used to index them.
    /// </summary>
    private class MutantRow : MutantDB { public int ID; }
    private class WreckRow { public int ID; public string Prefab; }
    private class ShopRow : ShopDB { public string ID; }
    private class BattleStatusRow { public eBattleStatus Type; public float Value; }
    private class InventionRow { public eInvent Type; public float[] Factors; }
    private class CoolTimeRow { public eCoolTime Type; public float Seconds; }
    private class BeastLevelRow { public double Cost; public float PowerRatio; }
    private class LobbyStringRow { public eLobbyStatus Type; public int Name; public int Descript; public int Next; public int ValueName; public int ValueUnit; }
}
