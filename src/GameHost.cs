using System.Collections.Generic;
using UniRx;
using UniRx.Triggers;
using UnityEngine;

/// <summary>
/// The world's shared parts: the tables, the scene bind, the lobby ruler and the battle.
/// </summary>
public static class GameHost
{
    public static GameData GameDB;
    public static Scene_World Bind;
    public static LobbyRuler LobbyRuler;
    public static GameScreen GameScreen;
    public static BeastCagePool BeastUncageFXPool;
    public static ProjectileResFactory ProjectileResFactory;

    private const float FX_LIFETIME = 1f;
    // The last time attack ends here; clearing it plays the ending.
    private const long LAST_STAGE = 2000;

    public static BattleBeastGenerator BattleBeastGenerator = new BattleBeastGenerator();
    public static BattleWreckGenerator BattleWreckGenerator = new BattleWreckGenerator();
    public static BattleTroopGenerator BattleTroopGenerator = new BattleTroopGenerator();
    public static BattleProbGenerator BattleProbGenerator = new BattleProbGenerator();
    public static BattleStageChanger StageChanger;
    public static WreckDamagedFXPool WreckDamagedByBuildingTypePool;
    public static WreckDamagedFXPool WreckDamagedByRockTypePool;

    private static GameObject stageRoot;
    private static Dictionary<BeastData, UILaneESCElement> escIcons = new Dictionary<BeastData, UILaneESCElement>();

    public static BattleLaneHandler BattleLaneHandler { get { return Bind.Battle.LaneHandler; } }

    public static void InitializeBattle()
    {
        SubScene_Battle battle = Bind.Battle;
        WreckDamagedByBuildingTypePool = makeWreckDamagedFXPool("WreckDamagedByBuildingTypePool", battle.WreckDamagedByBuildingTypeFX);
        WreckDamagedByRockTypePool = makeWreckDamagedFXPool("WreckDamagedByRockTypePool", battle.WreckDamagedByRockTypeFX);
        StageChanger = battle.gameObject.AddComponent<BattleStageChanger>();

        // The selector shows and hides the forward button's parent; a scene without its layout has
        // the button straight under the selector, so it is put under its root first.
        UIStageSelector selector = battle.StageSelector;
        selector.m_kForwardButton.transform.SetParent(selector.m_kRootForwardObject.transform, false);
        selector.Initialize();

        escIcons.Clear();
        foreach (BeastData escaped in UserProperty.BeastEscQueue)
            escIcons.Add(escaped, Bind.Lobby.LaneESCPool.Pop(escaped.ID));
        battle.UpdateAsObservable().Subscribe(_ => recoverEscapedBeasts());
        SetupStage();
    }

    /// <summary>
    /// Every wreck of the stage is down: the stage counts as cleared and the next one is set up.
    /// </summary>
    public static void ClearStage()
    {
        long next = UserProperty.CurrentStage.Value + 1;
        UserProperty.MaxClearStage.Value = System.Math.Max(UserProperty.MaxClearStage.Value, next - 1);
        UserProperty.CurrentStage.Value = next;
        StageChanger.CheckStageClear(next);
        foreach (ProjectilePool pool in Bind.Battle.GetComponentsInChildren<ProjectilePool>())
            pool.ForcePushWholeProjectile();
        SetupStage();
        UserProperty.SaveData(true);
        if (next - 1 == LAST_STAGE)
            App.Instance.PlayEnding();
    }

    /// <summary>
    /// Sets the current stage up anew: the lane-slot beasts and the stage's wrecks, troops and props.
    /// </summary>
    public static void SetupStage()
    {
        SubScene_Battle battle = Bind.Battle;
        if (stageRoot != null)
            UnityEngine.Object.Destroy(stageRoot);
        stageRoot = GameObjectCreator.MakeEmptyGameObject("Stage", battle.transform, Vector2.zero);

        StageDB stage = GameDB.FindStageDB(UserProperty.CurrentStage.Value);
        BattleBeastGenerator.Generate(stageRoot.transform);
        BattleWreckGenerator.Generate(stage.Wrecks, stageRoot.transform);
        BattleTroopGenerator.Generate(stage.Troops, stageRoot.transform);
        BattleProbGenerator.Generate(stage.Probs, stageRoot.transform);
        battle.StageSelector.CheckMovableStage();
    }

    /// <summary>
    /// A critical hit multiplies the amount by criRatio (-1: none); the wreck's defence is taken off
    /// unless ignored. Returns the damage dealt, at most the HP the wreck had left.
    /// </summary>
    public static float SendDamageToWreck(Wreck wreck, Vector3 hitPos, float amount, float criRatio = -1, bool ignoreDef = false)
    {
        if (wreck.CurrentState == ePawnState.Battle_Death)
            return 0f;

        WreckStatus status = wreck.Status;
        float damage = criRatio >= 0 ? amount * criRatio : amount;
        if (!ignoreDef)
            damage = Mathf.Max(0f, damage - status.Def);
        damage = Mathf.Min(damage, status.HP);

        status.HP -= damage;
        if (status.HP <= 0)
            wreck.SetCurrentState(ePawnState.Battle_Death);
        return damage;
    }

    /// <summary>
    /// The beast's defence divides the amount; a beast out of stamina leaves its lane into the
    /// escape queue.
    /// </summary>
    public static void SendDamageToBeast(Beast beast, float amount, Vector3 hitPos)
    {
        if (beast.IsInvincible)
            return;

        beast.Status.Stamina = Mathf.Max(0f, beast.Status.Stamina - amount / beast.Status.Defense);
        if (beast.Status.Stamina > 0f)
            return;

        beast.StandBy();
        UserProperty.BeastEscQueue.Enqueue(beast.Data);
        escIcons.Add(beast.Data, Bind.Lobby.LaneESCPool.Pop(beast.Data.ID));
        if (UserProperty.BeastEscQueue.Count == 1)
            Bind.Lobby.LaneESCAnimation.ESCAnim.Play("Show");
    }

    /// <summary>
    /// A hit that dealt damage pays the wreck's GoldPerDamage for it, out of the gold the wreck has
    /// left, and rolls gold, candy and meat, each at the beast's loot chance times the wreck's drop
    /// chance times the shot's ratio; gold drops the wreck's DropGold times the beast's loot ratio,
    /// candy and meat one each.
    /// </summary>
    public static void RequestReward(RewardChance rewardChance, Beast beast, Wreck wreck, float damage, Vector3 hitPos)
    {
        if (damage <= 0)
            return;

        BeastStatus beastStatus = beast.Status;
        WreckStatus wreckStatus = wreck.Status;
        long gold = System.Math.Min(wreckStatus.RemainGold, (long)System.Math.Ceiling(damage * wreckStatus.GoldPerDamage));
        wreckStatus.RemainGold -= gold;
        UserProperty.Gold.Value += gold;
        float ratio = rewardChance.Ratio;
        if (UnityEngine.Random.value < beastStatus.GoldLootChance * wreckStatus.DropChanceGold * ratio)
            UserProperty.Gold.Value += wreckStatus.DropGold * beastStatus.GoldLootRate;
        if (UnityEngine.Random.value < beastStatus.CandyLootChance * wreckStatus.DropChanceCandy * ratio)
            UserProperty.Candy.Value += 1;
        if (UnityEngine.Random.value < beastStatus.MeatLootChance * wreckStatus.DropChanceMeat * ratio)
            UserProperty.Meat.Value += 1;
    }

    /// <summary>
    /// Props in the range burst into debris (isBurst), and are removed too when isDestroy.
    /// </summary>
    public static void BurstProbInRange(RangeXInfo range, bool isDestroy = false, bool isBurst = true)
    {
        foreach (Prob prob in BattleProbGenerator.FindProbInRange(range.StartX, range.EndX))
        {
            if (isBurst)
                prob.Burst();
            if (isDestroy)
            {
                BattleProbGenerator.Remove(prob);
                prob.DestroyObject();
            }
        }
    }

    /// <summary>
    /// The ground and/or flying troops in the range are removed (isDestroy) or die where they are.
    /// </summary>
    public static void BurstTroopInRange(RangeXInfo range, bool includeGround = true, bool includeFly = true, bool isDestroy = true)
    {
        foreach (Troop troop in BattleTroopGenerator.FindTroopsInRange(range.StartX, range.EndX))
        {
            if (troop.IsGroundRole ? !includeGround : !includeFly)
                continue;

            if (isDestroy)
                DestroyTroop(troop);
            else
                troop.SetCurrentState(ePawnState.Battle_Death);
        }
    }

    public static void DestroyTroop(Troop troop)
    {
        BattleTroopGenerator.Remove(troop);
        UnityEngine.Object.Destroy(troop.gameObject);
    }

    public static void PlayFX(GameObject fxPrefab, Vector3 pos)
    {
        GameObject fx = UnityEngine.Object.Instantiate(fxPrefab, pos, Quaternion.identity, Bind.Battle.transform);
        UnityEngine.Object.Destroy(fx, FX_LIFETIME);
    }

    public static void PlaySFX(eSFX_Priority priority, string fileName)
    {
        App.Instance.Sound.Fx.Play(eSFXType.UI, fileName);
    }

    public static void ReloadBattleBeastStamina()
    {
        foreach (Beast beast in BattleBeastGenerator.GenerateBeasts)
            beast.StaminaGauge.value = beast.Status.StaminaRate;
    }

    /// <summary>
    /// The escaped beasts regain stamina at their battle recovery per second; the first in the
    /// queue, full again, goes back to its lane.
    /// </summary>
    private static void recoverEscapedBeasts()
    {
        Queue<BeastData> queue = UserProperty.BeastEscQueue;
        foreach (BeastData data in queue)
            data.Stamina = Mathf.Min(GameDB.GetBeastMaxStamina(data.ID), data.Stamina + GameDB.GetBeastBattleRecovery(data.ID) * Time.deltaTime);
        if (queue.Count == 0 || queue.Peek().Stamina < GameDB.GetBeastMaxStamina(queue.Peek().ID))
            return;

        BeastData back = queue.Dequeue();
        Bind.Lobby.LaneESCPool.Push(escIcons[back]);
        escIcons.Remove(back);
        if (queue.Count == 0)
            Bind.Lobby.LaneESCAnimation.ESCAnim.Play("Hide");
    }

    private static WreckDamagedFXPool makeWreckDamagedFXPool(string name, FXDeactiveSelf fxPrefab)
    {
        WreckDamagedFXPool pool = GameObjectCreator.MakeEmptyGameObject(name, Bind.Battle.transform, Vector2.zero).AddComponent<WreckDamagedFXPool>();
        pool.Initialize(fxPrefab, 2, 2);
        return pool;
    }
}
