/*
 * Declares a fixed list of named event kinds, covering the title screen, tutorial steps, stages,
 * the shop, upgrades, buffs and ads, and a MonoBehaviour with no members of its own.
 */
using UnityEngine;

/// <summary>
/// Members take implicit int values from zero in declaration order, so GameTitle is 0 and ADLevelUp
/// is 45; inserting or reordering members shifts every later value.
/// </summary>
public enum eAdbricksType {
    GameTitle,
    GameServiceTryLogin,
    InGameMain,
    TutoZombieProduct,
    TutoZombieCombine,
    TutoZombieLevelUp,
    TutoProductResearch,
    EnterStage,
    LevelUp,
    FirstPurchaseTry,
    FirstPurchaseComplete,
    OpenShop,
    BuyItemInShop,
    CloseShop,
    DispatchUIOpen,
    ShowdownUIOpen,
    ZombieResearchUIOpen,
    ZombieResearchLevelUp,
    ZombieTraitChange,
    WaitingRoomUpgrade,
    DeadlyMachineSpeedUpgrade,
    DeadlyMachineCapacityUpgrade,
    AutoMergeRetraining,
    AutoAddProduction,
    DeadlyMachineGradeUpgrade,
    Jackpot,
    Overclock,
    AttackIncreaseFromGold,
    CriticalPerIncreaseFromGold,
    CriticalDamageIncreaseFromGold,
    AcquireGoldIncreaseFromGold,
    AutoLaunchTimeDecreasedFromCandy,
    AttackIncreaseFromCandy,
    CriticalPerIncreaseFromCandy,
    CriticalDamageIncreaseFromCandy,
    AcquiredGoldBonusCandy,
    InventionUIOpen,
    ZombieProduction,
    ZombieCombine,
    StageClear,
    ADGoldBuff,
    ADATKBuff,
    ADSpeedBuff,
    ADCandyBuff,
    ADInterstitial,
    ADLevelUp
}



public class AdbricksManager : MonoBehaviour {

}
