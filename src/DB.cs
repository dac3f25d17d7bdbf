/*
 * Plain data classes that hold rows of game configuration: rewards, costs, chances, timing values,
 * prefabs and localized words. None has behaviour except QuestValueDB, which parses its two fields
 * from strings. The classes that hold collections start with empty dictionaries or lists, so
 * entries can be added without a null check.
 */
using System.Collections.Generic;
using UnityEngine;

public class AccountDB
{
    public double EXP;
    public int CandyReward;
    public int MeatReward;
}

public class AutoAttackTimeDB
{
    public float ReduceRatio;
    public int GemCost;
}

public class BollardDB
{
    public GameObject Prefab;
}

public class BuildingStatusDB
{
    public float HPSeed;
    public double GoldSeed;
    public float LibKillRate;
}

public class ShopDB
{
    public eShopGoods Type;
    public int GoodsStringID;
    public int CandyCount;
    public double GoldCount;
    public int MeatCount;
    public int Time;
    public int BonusCount;
    public int Price;
}

public class CreatorAutoDB
{
    public float AutoUnionTime;
    public float AutoCreateTime;
    public int Cost;
}

public class CreatorTableDB
{
    public int StackCount;
    public int StackCountCost;
    public float ReduceTime;
    public int ReduceTimeCost;
}

public class CreatorUpgradeDB
{
    public int BeastID;
    public float Chance;
    public int Cost;
}

public class InventionDB
{
    /// <summary>
    /// Keyed by an integer, with one InventionLvDB per key; starts empty.
    /// </summary>
    public Dictionary<int, InventionLvDB> Value = new Dictionary<int, InventionLvDB>();
}

public class InventionLvDB
{
    public float Factor;
}

public class LobbySpaceDB
{
    public int MaxCount;
    public int Cost;
}

public class LocalizeDB
{
    /// <summary>
    /// One string per eLang; reading a language that was never added through the indexer throws
    /// KeyNotFoundException.
    /// </summary>
    public Dictionary<eLang, string> Word = new Dictionary<eLang, string>();
}

public class MapDB
{
    public eMapType Type;
    public GameObject Prefab;
}

public class MeatEggDB
{
    public long MeatAmount;
    public int Cost;
}

public class MeatGoldDB
{
    public int MeatAmount;
    public double Cost;
}

public class MutantDB
{
    public int Cost;
}

public class ProbDB
{
    public GameObject Prefab;
}

public class QuestDB
{
    public Dictionary<int, QuestValueDB> Value = new Dictionary<int, QuestValueDB>();
}

public class QuestValueDB
{
    public int Factor;
    public int Reward;

    public QuestValueDB(string factor, string reward)
    {
        // int.Parse throws on null, non-numeric or out-of-range text, so a malformed row fails
        // construction instead of yielding zero.
        Factor = int.Parse(factor);
        Reward = int.Parse(reward);
    }
}

public class CandyShopDB
{
    public int GoodsCount;
    public int GoodsBonusCount;
    public long GoldBonusCount;
}

public class SkillDB
{
    public eSkillType Type;
    public float Chance;
    public float Value;
}

public class TraitDB
{
    public int PickChance;
    /// <summary>
    /// Starts as an empty list rather than null.
    /// </summary>
    public List<float> LevelFactor = new List<float>();
}

public class TraitGemCostDB
{
    public int GemCost;
}
