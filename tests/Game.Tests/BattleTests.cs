/*
 * Plays the battle on the simulated clock through GameHost: beasts advancing on wrecks, gold and
 * drops, stage progress, the stage selector, time attacks, damage rules, range and finder queries,
 * and the ending. All but the range test begin with startWorldAt, which starts the game, writes
 * the stage, best cleared stage, clear-all flag and a beast in slot 0 into UserProperty, saves,
 * and starts the world from that. wrecks() lists the battle's wrecks from left to right, and
 * clearAllWrecks kills them all in one frame. Changes to the invincibility affect and to a beast's
 * critical chance are undone in finally blocks.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BattleTests
{
    private const int BEAST_ID = 1000010;

    private static SubScene_Battle startWorldAt(long stage, long maxClearStage = 0, int clearAllStage = 0)
    {
        TestGame.Start();
        // These values are written and saved after TestGame.Start and before StartWorld(false), so
        // the world is set up from them.
        UserProperty.CurrentStage.Value = stage;
        UserProperty.MaxClearStage.Value = maxClearStage;
        UserProperty.ClearAllStage = clearAllStage;
        UserProperty.BeastSlots[0] = UserProperty.AddBeast(BEAST_ID);
        UserProperty.SaveData(true);
        TestGame.StartWorld(false);
        return GameHost.Bind.Battle;
    }

    private static Wreck[] wrecks()
    {
        // Sorted by x, index 0 is the leftmost wreck, the first one that a beast coming from the
        // left reaches.
        return GameHost.Bind.Battle.GetComponentsInChildren<Wreck>().OrderBy(w => w.transform.position.x).ToArray();
    }

    private static void clearAllWrecks()
    {
        foreach (Wreck wreck in wrecks())
            GameHost.SendDamageToWreck(wreck, Vector3.zero, 1e6f, -1, true);
        Engine.Step();
    }

    [Fact]
    public void LaneBeastsComeOnSmashTheWrecksForGoldAndTheStageMovesOn()
    {
        startWorldAt(1);
        UserProperty.BeastSlots[1] = UserProperty.AddBeast(BEAST_ID);
        // SetupStage runs again so the beast just put in slot 1 is generated too: index 0 fights,
        // and index 1 waits on standby.
        GameHost.SetupStage();
        Beast front = GameHost.BattleBeastGenerator.GenerateBeasts[0];
        Beast back = GameHost.BattleBeastGenerator.GenerateBeasts[1];
        Engine.Step();
        Wreck first = wrecks()[0];
        Assert.False(front.PlayStatus.IsStandBy);
        Assert.True(back.PlayStatus.IsStandBy);
        Assert.Null(GameHost.BattleBeastGenerator.Finder.FindBeastsInRange(-5f, -1f));

        // Eight seconds bring the front beast to a stop one attack range left of the first wreck,
        // compared in whole units, and release the second beast from standby.
        Engine.Advance(8f);
        Assert.Equal(first.transform.position.x - front.PlayStatus.AttackRange, front.transform.position.x, 0);
        Assert.False(back.PlayStatus.IsStandBy);
        Engine.Advance(12f);
        Assert.Equal(ePawnState.Battle_Death, first.CurrentState);
        Assert.Equal(0, first.Status.RemainGold);

        // Every wreck's whole gold is paid by the time it falls: 7000 on the first stage.
        Engine.Advance(80f);
        // By 100 s, stage 1 is cleared: the current stage moves to 2 and the best cleared to 1,
        // and restarting the world keeps stage 2.
        Assert.Equal(2, UserProperty.CurrentStage.Value);
        Assert.Equal(1, UserProperty.MaxClearStage.Value);
        Assert.True(UserProperty.Gold.Value >= 7000);
        Assert.True(first == null);
        Assert.Null(Engine.LastException);
        TestGame.StartWorld(false);
        Assert.Equal(2, UserProperty.CurrentStage.Value);
    }

    [Fact]
    public void AClearedStageMovesOnByOneAndATimeAttackReachingItsEndFinishes()
    {
        SubScene_Battle battle = startWorldAt(600, 700);
        clearAllWrecks();
        // Clearing 600 moves to 601 and leaves MaxClearStage at the higher 700, while clearing
        // 1199 raises it to 1199. Recording starts on 601 and stops on reaching 1200.
        Assert.Equal(601, UserProperty.CurrentStage.Value);
        Assert.Equal(700, UserProperty.MaxClearStage.Value);
        Assert.True(battle.TimeAttack.IsRecording);
        Assert.Equal(3, wrecks().Length);

        UserProperty.CurrentStage.Value = 1199;
        clearAllWrecks();
        Assert.Equal(1200, UserProperty.CurrentStage.Value);
        Assert.Equal(1199, UserProperty.MaxClearStage.Value);
        Assert.False(battle.TimeAttack.IsRecording);
        // The record shows once the start's splash has had its turn.
        Engine.Advance(2.1f);
        Assert.StartsWith("Stages 601 to 1200 cleared in", App.Instance.UI.Splash.text);
    }

    [Fact]
    public void ABeastOutOfStaminaWaitsInTheEscapeQueueUntilItHasRecovered()
    {
        startWorldAt(1);
        SubScene_Lobby lobby = GameHost.Bind.Lobby;
        Beast beast = GameHost.BattleBeastGenerator.GenerateBeasts[0];
        Wreck boss = wrecks().Single(w => w.AreYouBoss);
        boss.Status.Power = 60f;

        // The missile is launched from above the boss and comes down on the beast.
        boss.gameObject.SendMessage("FireMissile");
        Engine.Advance(5f);
        Assert.Equal(50f, beast.Status.Stamina);

        boss.gameObject.SendMessage("FireMainArmament1");
        Engine.Advance(3f);
        // Out of stamina, the beast's data joins the escape queue, it goes on standby so finders
        // skip it, and the lobby shows one escape element.
        Assert.Same(beast.Data, UserProperty.BeastEscQueue.Single());
        Assert.True(beast.PlayStatus.IsStandBy);
        Assert.Null(GameHost.BattleBeastGenerator.Finder.FindClosestBeast(float.MinValue, float.MaxValue));
        Assert.Equal("Show", lobby.LaneESCAnimation.ESCAnim.State);
        Assert.Single(lobby.LaneESCPool.GetComponentsInChildren<UILaneESCElement>());

        // Battle recovery is a tenth of its stamina a second.
        Engine.Advance(10.5f);
        // Ten seconds at a tenth a second refill the gauge from zero; the extra half second lets
        // the beast leave the queue and the lobby element go.
        Assert.Empty(UserProperty.BeastEscQueue);
        Assert.Equal(1f, beast.StaminaGauge.value);
        Assert.Equal("Hide", lobby.LaneESCAnimation.ESCAnim.State);
        Assert.Empty(lobby.LaneESCPool.GetComponentsInChildren<UILaneESCElement>());
        Assert.False(beast.PlayStatus.IsStandBy);
    }

    [Fact]
    public void StageSelectorShowsFromStage600AndItsJumpsSetTheStageUpAgain()
    {
        SubScene_Battle battle = startWorldAt(150);
        Assert.False(battle.StageSelector.gameObject.activeSelf);

        battle = startWorldAt(150, 600, 1);
        UIStageSelector selector = battle.StageSelector;
        Assert.True(selector.gameObject.activeSelf);
        Assert.True(selector.m_kRootForwardObject.activeSelf);
        Wreck before = wrecks()[0];

        // Jumps go by blocks of a hundred to a block's first stage: 150 lies in 101 to 200, so
        // forward gives 201, and backward from there gives 101. The stage changes on the click,
        // and the wrecks are replaced a frame later.
        Engine.Click(selector.m_kForwardButton.gameObject, Vector2.zero);
        Assert.Equal(201, UserProperty.CurrentStage.Value);
        Engine.Click(selector.m_kBackwardButton.gameObject, Vector2.zero);
        Assert.Equal(101, UserProperty.CurrentStage.Value);
        Engine.Step();
        Assert.True(before == null);
        Assert.Equal(3, wrecks().Length);

        UserProperty.ClearAllStage = 0;
        selector.CheckMovableStage();
        Assert.True(selector.gameObject.activeSelf);
        Assert.False(selector.m_kRootForwardObject.activeSelf);
    }

    [Fact]
    public void TimeAttackStartsOnItsStartStageAndAJumpAsksFirstThenBreaksIt()
    {
        SubScene_Battle battle = startWorldAt(501, 600, 1);
        UITimeAttack timeAttack = battle.TimeAttack;
        GameObject forward = battle.StageSelector.m_kForwardButton.gameObject;
        UIPopupWindow popup = App.Instance.UI.PopupWindow;

        Engine.Click(forward, Vector2.zero);
        // The jump lands on 601, the time attack's start stage, so recording begins; 65.5 s shows
        // as 01:05, in whole seconds.
        Assert.Equal(601, UserProperty.CurrentStage.Value);
        Assert.True(timeAttack.IsRecording);
        Assert.True(timeAttack.TimeAttackIconBtn.gameObject.activeSelf);
        Engine.Advance(65.5f);
        Assert.Equal("01:05", timeAttack.TimeAttackElapsedTime.text);

        // While recording, a jump first opens a popup: the middle button keeps the stage and the
        // run, while the right one jumps to 701, ends the run and shows the cancel splash.
        Engine.Click(forward, Vector2.zero);
        Engine.Advance(1f);
        Assert.True(popup.gameObject.activeSelf);
        Engine.Click(popup.MButton.gameObject, Vector2.zero);
        Engine.Advance(1f);
        Assert.Equal(601, UserProperty.CurrentStage.Value);
        Assert.True(timeAttack.IsRecording);

        Engine.Click(forward, Vector2.zero);
        Engine.Advance(1f);
        Engine.Click(popup.RButton.gameObject, Vector2.zero);
        Engine.Advance(0.5f);
        Assert.Equal(701, UserProperty.CurrentStage.Value);
        Assert.False(timeAttack.IsRecording);
        Assert.False(timeAttack.TimeAttackElapsedTime.gameObject.activeSelf);
        Assert.Equal("Time attack cancelled.", App.Instance.UI.Splash.text);
    }

    [Fact]
    public void TimeAttackReachingItsFinishStageShowsTheMinutes()
    {
        UITimeAttack ui = startWorldAt(1).TimeAttack;
        TimeAttack run = new TimeAttack1201To1600();
        run.Initialize();

        // 1200 lies before this run's range and starts nothing; 1201 starts it, and reaching 1600
        // after 90 s ends it as 1.50 min.
        run.CheckStage(1200, false, ui);
        Assert.False(ui.IsRecording);
        run.CheckStage(1201, false, ui);
        Engine.Advance(90f);
        run.CheckStage(1600, false, ui);

        Assert.False(ui.IsRecording);
        Assert.Equal("Stages 1201 to 1600 cleared in 1.50 min!", App.Instance.UI.Splash.text);
    }

    [Fact]
    public void SupportFireGaugeFollowsTheCoolTimeAndCallsBackAtItsEnd()
    {
        startWorldAt(1);
        GameObject gauge = new GameObject("SupportFire");
        Slider slider = gauge.AddComponent<Slider>();
        UISupportFireCoolTime coolTime = gauge.AddComponent<UISupportFireCoolTime>();
        coolTime.Fill = new GameObject("Fill").AddComponent<Image>();
        int finished = 0;
        coolTime.Initialize(eCoolTime.SupportFire, () => finished++);

        float seconds = GameHost.GameDB.GetCoolTime(eCoolTime.SupportFire);
        coolTime.StartCoolTime();
        // Half the cool time from GameDB fills the slider to about half; a little past the whole
        // of it, the slider is full and the callback has run once.
        Engine.Advance(seconds / 2f);
        Assert.InRange(slider.value, 0.4f, 0.6f);
        Assert.Equal(0, finished);

        Engine.Advance(seconds / 2f + 0.1f);
        Assert.Equal(1f, slider.value);
        Assert.Equal(1, finished);
    }

    [Fact]
    public void PropBurstsOnceIntoDebrisAndOnlyInRange()
    {
        startWorldAt(1);
        Prob[] probs = GameHost.BattleProbGenerator.FindProbInRange(float.MinValue, float.MaxValue);
        Assert.Equal(2, probs.Length);
        Prob near = probs[0];

        // A 2-unit range centred on the first prop bursts only that prop: its pivot hides and its
        // debris shows at sorting order -6, while the second prop is untouched.
        GameHost.BurstProbInRange(RangeCreator.GetRangeX(eRangePivot.Center, near.transform.position.x, 2f));
        Assert.True(near.IsDestroyed);
        Assert.False(near.PivotObj.activeSelf);
        Assert.True(near.DebrisObj.activeSelf);
        Assert.Equal(-6, near.DebrisObj.GetComponent<SpriteRenderer>().sortingOrder);
        Assert.False(probs[1].IsDestroyed);

        // With the clip cleared, a second Burst on the destroyed prop plays nothing, so a prop
        // bursts only once.
        App.Instance.Sound.Fx.Source.clip = null;
        near.Burst();
        Assert.Null(App.Instance.Sound.Fx.Source.clip);
    }

    [Fact]
    public void InvincibilityHoldsForEveryBeastAndLaterOnesUntilLiftedAndDefenceDividesDamage()
    {
        startWorldAt(1);
        Beast beast = GameHost.BattleBeastGenerator.GenerateBeasts[0];
        float stamina = beast.Status.Stamina;
        try
        {
            // Invincibility covers the beast already fielded and the one SetupStage generates
            // afterwards; the finally block lifts it even if an assert fails.
            InGameAffect.Instance.Invincibility();
            GameHost.SendDamageToBeast(beast, 10f, Vector3.zero);
            Assert.Equal(stamina, beast.Status.Stamina);

            GameHost.SetupStage();
            Beast later = GameHost.BattleBeastGenerator.GenerateBeasts[0];
            Assert.NotSame(beast, later);
            Assert.True(later.IsInvincible);
        }
        finally
        {
            InGameAffect.Instance.Invalidation();
        }
        // Once lifted, 10 damage takes 10 stamina and the gauge shows StaminaRate. At defence
        // level 4, 12 damage takes only 10 more, so that level divides damage by 1.2.
        Beast lifted = GameHost.BattleBeastGenerator.GenerateBeasts[0];
        GameHost.SendDamageToBeast(lifted, 10f, Vector3.zero);
        Assert.Equal(stamina - 10f, lifted.Status.Stamina);
        Assert.Equal(lifted.Status.StaminaRate, lifted.StaminaGauge.value);

        UserProperty.EquipLevel[eStat.Def].Value = 4;
        GameHost.SendDamageToBeast(lifted, 12f, Vector3.zero);
        Assert.Equal(stamina - 20f, lifted.Status.Stamina, 3);
    }

    [Fact]
    public void BossAnimationEventFiresAtTheClosestBeastAndOverlappingShotsBothLand()
    {
        startWorldAt(1);
        Wreck boss = wrecks().Single(w => w.AreYouBoss);
        Beast beast = GameHost.BattleBeastGenerator.GenerateBeasts[0];
        float stamina = beast.Status.Stamina;

        // Two shots fired 0.2 s apart are in flight together; after 5 s both have hit, taking
        // twice the boss's power, and none is left in the shot pool.
        boss.gameObject.SendMessage("FireMainArmament1");
        Transform pool = boss.transform.parent.Find("BossShotPool");
        Assert.Single(pool.GetComponentsInChildren<ProjectilePlayer>());
        Engine.Advance(0.2f);
        boss.gameObject.SendMessage("FireMainArmament1");
        Engine.Advance(5f);

        Assert.Equal(stamina - 2 * boss.Status.Power, beast.Status.Stamina);
        Assert.Empty(pool.GetComponentsInChildren<ProjectilePlayer>());
    }

    [Fact]
    public void WreckDamageTakesOffDefenceMultipliesCriticalsAndKillsAtZero()
    {
        startWorldAt(1);
        Wreck wreck = wrecks()[0];
        WreckStatus status = wreck.Status;
        status.HP = 50f;
        status.Def = 2f;

        // Def 2 on 50 HP: 10 deals 8, a critical multiplier of 3 deals 10 × 3 − 2 = 28, and -1
        // with true deals the full 10. That leaves 4 HP, so 1 deals 0 rather than a negative
        // amount, and 100 deals only the 4 that are left and kills the wreck.
        Assert.Equal(8f, GameHost.SendDamageToWreck(wreck, Vector3.zero, 10f));
        Assert.Equal(28f, GameHost.SendDamageToWreck(wreck, Vector3.zero, 10f, 3f));
        Assert.Equal(10f, GameHost.SendDamageToWreck(wreck, Vector3.zero, 10f, -1f, true));
        Assert.Equal(ePawnState.Battle_Idle, wreck.CurrentState);
        Assert.Equal(0f, GameHost.SendDamageToWreck(wreck, Vector3.zero, 1f));

        Assert.Equal(4f, GameHost.SendDamageToWreck(wreck, Vector3.zero, 100f));
        Assert.Equal(ePawnState.Battle_Death, wreck.CurrentState);
        Assert.False(wreck.gameObject.activeSelf);
        Assert.Equal(0f, GameHost.SendDamageToWreck(wreck, Vector3.zero, 100f));
        Assert.NotSame(wreck, GameHost.BattleBeastGenerator.GenerateBeasts[0].TargetWreck);
        Assert.False(GameHost.BattleWreckGenerator.IsAllDeath());
    }

    [Fact]
    public void CriticalChanceAndRewardsRollAgainstTheTables()
    {
        startWorldAt(1);
        Beast beast = GameHost.BattleBeastGenerator.GenerateBeasts[0];
        Wreck wreck = wrecks()[0];
        BeastDB row = GameHost.GameDB.BeastDic[BEAST_ID];
        float criChance = row.CriChance;
        try
        {
            row.CriChance = 0f;
            Assert.False(beast.hasCriticalChance);
            row.CriChance = 1f;
            Assert.True(beast.hasCriticalChance);
        }
        finally
        {
            row.CriChance = criChance;
        }

        // With every drop chance at 1, a default RewardChance drops candy, meat and DropGold times
        // GoldLootRate, while Ratio 0 drops nothing, as the unchanged candy count shows.
        var sure = new[] { eBattleStatus.WreckDropGoldChance, eBattleStatus.WreckDropCandyChance, eBattleStatus.WreckDropMeatChance };
        foreach (eBattleStatus type in sure)
            GameHost.GameDB.BattleStatusDic[type] = 1f;
        row.GoldLootChance = row.CandyLootChance = row.MeatLootChance = 1f;
        double gold = UserProperty.Gold.Value;
        long candy = UserProperty.Candy.Value;
        long meat = UserProperty.Meat.Value;

        GameHost.RequestReward(new RewardChance(), beast, wreck, 0f, Vector3.zero);
        Assert.Equal(gold, UserProperty.Gold.Value);

        // With no drop a hit still pays its damage's worth of the wreck's gold: 1000 for 100 HP.
        GameHost.RequestReward(new RewardChance { Ratio = 0f }, beast, wreck, 5f, Vector3.zero);
        Assert.Equal(gold + 50, UserProperty.Gold.Value);
        Assert.Equal(candy, UserProperty.Candy.Value);

        GameHost.RequestReward(new RewardChance(), beast, wreck, 0.01f, Vector3.zero);
        Assert.Equal(gold + 51 + wreck.Status.DropGold * beast.Status.GoldLootRate, UserProperty.Gold.Value, 3);
        Assert.Equal(candy + 1, UserProperty.Candy.Value);
        Assert.Equal(meat + 1, UserProperty.Meat.Value);

        // 1000 damage is far more than the wreck's 100 HP, yet a hit pays only the gold left, so
        // all the hits together come to exactly its 1000 and RemainGold ends at 0.
        GameHost.RequestReward(new RewardChance { Ratio = 0f }, beast, wreck, 1000f, Vector3.zero);
        Assert.Equal(gold + 1000 + wreck.Status.DropGold * beast.Status.GoldLootRate, UserProperty.Gold.Value, 3);
        Assert.Equal(0, wreck.Status.RemainGold);
    }

    [Fact]
    public void RangesLieOnThePivotsSideWithTheirMargin()
    {
        RangeXInfo left = RangeCreator.GetRangeX(eRangePivot.Left, 10f, 4f);
        RangeXInfo center = RangeCreator.GetRangeX(eRangePivot.Center, 10f, 4f);
        RangeXInfo right = RangeCreator.GetRangeX(eRangePivot.Right, 10f, 4f, new Margin(1f, 2f));

        // Left ends the range on the pivot (6 to 10), Center splits it around the pivot (8 to 12),
        // and Right starts there (10 to 14) before the margin moves the start 1 left and the end 2
        // right, giving 9 to 16.
        Assert.Equal((6f, 10f), (left.StartX, left.EndX));
        Assert.Equal((8f, 12f), (center.StartX, center.EndX));
        Assert.Equal((9f, 16f), (right.StartX, right.EndX));
    }

    [Fact]
    public void FindersKeepToTheRangeAndTheirOrder()
    {
        startWorldAt(1);
        Wreck[] all = wrecks();
        Beast beast = GameHost.BattleBeastGenerator.GenerateBeasts[0];
        float beastX = beast.transform.position.x;

        // FindWreckInRange gives the leftmost wreck in range: starting at all[0]'s x plus 1, that
        // is all[1].
        Assert.Same(all[0], GameHost.BattleWreckGenerator.FindWreckInRange(float.MinValue, float.MaxValue));
        Assert.Same(all[1], GameHost.BattleWreckGenerator.FindWreckInRange(all[0].transform.position.x + 1f, float.MaxValue));
        Assert.Same(all[0], beast.TargetWreck);
        Assert.Null(GameHost.BattleBeastGenerator.Finder.FindBeastsInRange(beastX + 1f, beastX + 2f));
        Assert.Same(beast, GameHost.BattleBeastGenerator.Finder.FindClosestBeast(float.MinValue, beastX));

        var troops = GameHost.BattleTroopGenerator.FindTroopsInRange(float.MinValue, float.MaxValue);
        Assert.Equal(troops.OrderBy(t => t.transform.position.x), troops);
        GameHost.BurstTroopInRange(RangeCreator.GetRangeX(eRangePivot.Right, beastX, 100f), true, false);
        var left = GameHost.BattleTroopGenerator.FindTroopsInRange(float.MinValue, float.MaxValue);
        Assert.True(left.Count > 0 && left.All(t => !t.IsGroundRole));
    }

    [Fact]
    public void ClearingTheLastStagePlaysTheEndingOverTheWorldAndReturnsToIt()
    {
        SubScene_Battle battle = startWorldAt(2000, 1999);
        System.IO.TextWriter console = System.Console.Out;
        System.IO.StringWriter output = new System.IO.StringWriter();
        System.Console.SetOut(output);
        try
        {
            clearAllWrecks();
            // Clearing stage 2000 starts the ending at time scale 0; 40 s later, the switch cut is
            // up and its BeastCreator can be clicked.
            Assert.Equal(0f, Time.timeScale);
            Engine.Advance(40f);
            EndingCut04 switchCut = Object.FindObjectOfType<EndingCut04>();
            Assert.True(switchCut.BeastCreator.enabled);
            Engine.Click(switchCut.BeastCreator.gameObject, Vector2.zero);

            Engine.Advance(12f);
            // The clear-all flag is set only once the mouse button is held after the last cut, and
            // one frame is enough; 4 s more return to the world.
            Assert.Equal(0, UserProperty.ClearAllStage);
            Input.SetMouseButton(0, true);
            Engine.Step();
            Assert.Equal(1, UserProperty.ClearAllStage);
            Engine.Advance(4f);
        }
        finally
        {
            System.Console.SetOut(console);
        }

        Assert.True(Object.FindObjectOfType<Ending>() == null);
        // The ending has gone, the same battle sits in the only Scene_World, the selector's
        // forward part shows now that the flag is set, and time runs again.
        Assert.Same(battle, Object.FindObjectsOfType<Scene_World>().Single().Battle);
        Assert.True(battle.StageSelector.m_kRootForwardObject.activeSelf);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal("01_BossDead BGM_02 02_SwitchOff 03_SwitchBeep 04_SwitchMove 05_SwitchCharging 06_SwitchChargingFinish 07_SwitchClick 08_RobotPunch BGM_05",
            string.Join(" ", output.ToString().Split('\n').Where(l => l.StartsWith("sound: Ending_"))).Replace("sound: Ending_", ""));
    }
}
