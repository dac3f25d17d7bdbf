/*
 * Checks the player's state held in UserProperty and the values GameData derives from it: the
 * multi-source candy and gold counters, saving and reloading through PlayerPrefs and the cloud
 * string, creator charges earned while away, lobby upgrade costs, cool times, beast and wreck
 * stats, beast scaling, stage jumps and two data-table parsers. Most tests start from a fresh save
 * with TestGame.Start, change state, then call Start or StartWorld with freshSave false, so
 * whatever was saved before that call decides what the reload sees.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class PlayerStateTests
{
    /// <summary>
    /// Evaluated on each access, so it returns the data of the game the current test started.
    /// </summary>
    static GameData DB { get { return GameHost.GameDB; } }

    [Fact]
    public void CandySpendsItsSourcesInCodeOrderAndTellsTheNetChange()
    {
        TestGame.Start();
        PropertyIO candy = UserProperty.Candy;
        List<long> changes = new List<long>();
        candy.OnChange.Subscribe(changes.Add);

        // A direct write to a source raises no OnChange, so the list starts with the 30 added
        // next; that makes 80 in all, and setting the total to 100 reports +20.
        candy.Property[ePropertyCode.PAID].Value = 50;
        candy.Value += 30;
        candy.Value = 100;

        Assert.Equal(new List<long> { 30, 20 }, changes);
        Assert.Equal(100, candy.Value);
        // 100 of 200 is 0.5.
        Assert.Equal(0.5f, candy.GetRatio(200));

        // Taking 70 spends the free-game part first, all 50 of it, then 20 of the 50 paid, leaving
        // 30 paid.
        Assert.True(candy.TakeOut(70));
        Assert.Equal(-70, changes[2]);
        Assert.Equal(0, candy.Property[ePropertyCode.FREE_GAME].Value);
        Assert.Equal(30, candy.Property[ePropertyCode.PAID].Value);
    }

    [Fact]
    public void TakeOutFailsWithoutChangeOnANegativeAmountOrMoreThanTheTotal()
    {
        TestGame.Start();
        // Gold accepts fractions. A negative amount or one above the total returns false and
        // changes nothing; taking exactly the whole total succeeds and reports the negative
        // change.
        UserProperty.Gold.Value = 10.5;
        UserProperty.Candy.Value = 10;

        Assert.False(UserProperty.Gold.TakeOut(-1));
        Assert.False(UserProperty.Gold.TakeOut(10.6));
        Assert.False(UserProperty.Candy.TakeOut(-1));
        Assert.False(UserProperty.Candy.TakeOut(11));
        Assert.Equal(10.5, UserProperty.Gold.Value);
        Assert.Equal(10, UserProperty.Candy.Value);

        double spent = 0;
        UserProperty.Gold.OnChange.Subscribe(change => spent = change);
        Assert.True(UserProperty.Gold.TakeOut(10.5));
        Assert.Equal(0, UserProperty.Gold.Value);
        Assert.Equal(-10.5, spent);
    }

    [Fact]
    public void WhatIsPlayedIsThereAfterThePlayerLeavesAndStartsAgain()
    {
        TestGame.StartWorld();
        UserProperty.Candy.Property[ePropertyCode.PAID].Value = 7;
        UserProperty.Gold.Value = 1234.5;
        UserProperty.LobbyFuncLevel[eLobbyStatus.Space].Value = 2;
        UserProperty.CurrentStage.Value = 150;
        BeastData beast = UserProperty.AddBeast(1000020);
        // Grid position (3, -2); only GridY is checked after the reload.
        beast.SetGrid(3, -2);
        UserProperty.BeastSlots[1] = beast;
        UserProperty.PurchasedPackages.Add("com.wbw.pack.onetime.first");
        UserProperty.Tutorial = 2000;

        // The app goes to the background as it ends.
        Application.Quit();
        // Reloads what was saved on quit, without a fresh save.
        TestGame.Start(freshSave: false);

        Assert.Equal(7, UserProperty.Candy.Property[ePropertyCode.PAID].Value);
        Assert.Equal(1234.5, UserProperty.Gold.Value);
        Assert.Equal(2, UserProperty.LobbyFuncLevel[eLobbyStatus.Space].Value);
        Assert.Equal(150, UserProperty.CurrentStage.Value);
        BeastData loaded = Assert.Single(UserProperty.Beasts);
        Assert.Equal(1000020, loaded.ID);
        Assert.Equal(-2, loaded.GridY);
        // After loading, the slot holds the same object as the beast list, and that beast is
        // flagged as a battle member.
        Assert.Same(loaded, UserProperty.BeastSlots[1]);
        Assert.True(loaded.IsBattleMember);
        Assert.Contains("com.wbw.pack.onetime.first", UserProperty.PurchasedPackages);
        Assert.Equal(2000, UserProperty.Tutorial);
        // A beast added after the reload does not reuse the loaded beast's serial.
        Assert.NotEqual(loaded.Serial, UserProperty.AddBeast(1000010).Serial);
    }

    [Fact]
    public void TheCloudStringRestoresTheStateItWasWrittenFrom()
    {
        App app = TestGame.Start();
        UserProperty.Candy.Value = 500;
        UserProperty.AddBeast(1000011);
        // The cloud string is taken while candy is 500 and there is one beast.
        string meta = UserProperty.GetSaveDataMetaForCloud();
        UserProperty.SaveData(true);

        // With the game paused and saving disabled, SaveData leaves the stored string unchanged
        // although the state changed.
        app.RequestPauseGame();
        UserProperty.SetDisableSave();
        string saved = PlayerPrefs.GetString("UserProperty");
        UserProperty.Candy.Value = 3;
        UserProperty.Beasts.Clear();
        UserProperty.SaveData(true);
        Assert.Equal(saved, PlayerPrefs.GetString("UserProperty"));

        // Loading the cloud string restores candy and beasts, unpauses the game and turns saving
        // back on, as the reload with 9 candy shows.
        UserProperty.LoadUserPropertyFromCloud(meta);

        Assert.Equal(500, UserProperty.Candy.Value);
        Assert.Equal(1000011, Assert.Single(UserProperty.Beasts).ID);
        Assert.False(app.IsPaused);
        UserProperty.Candy.Value = 9;
        UserProperty.SaveData(true);
        TestGame.Start(freshSave: false);
        Assert.Equal(9, UserProperty.Candy.Value);
    }

    [Fact]
    public void CancellingTheCloudDownloadSavesAndRunsAgain()
    {
        App app = TestGame.Start();
        app.RequestPauseGame();
        UserProperty.SetDisableSave();
        // Cancelling the download also unpauses and turns saving back on: the 4 candy survives a
        // reload.
        UserProperty.OnCancelCloudDownload();

        UserProperty.Candy.Value = 4;
        UserProperty.SaveData(true);
        Assert.False(app.IsPaused);
        TestGame.Start(freshSave: false);
        Assert.Equal(4, UserProperty.Candy.Value);
    }

    [Fact]
    public void CreatorChargesStopAtTheMaxAndAccrueWhileAway()
    {
        TestGame.Start();
        int max = DB.CreatorMaxStack;
        UserProperty.AddBeastStack(2);
        // Charges clamp at the maximum: 2 plus max gives max.
        Assert.Equal(2, UserProperty.CreatorStack.Value);
        UserProperty.AddBeastStack(max);
        Assert.Equal(max, UserProperty.CreatorStack.Value);

        UserProperty.CreatorStack.Value = 0;
        UserProperty.SaveData(true);
        // The save was made three creator times and a bit ago.
        long ticks = DateTime.UtcNow.AddSeconds(-DB.CreatorTime * 3.5).Ticks;
        string saved = PlayerPrefs.GetString("UserProperty");
        // Swaps the saved LastSaveTime value, from just after the key up to the next comma or
        // closing brace, for the earlier tick count.
        string stamp = "\"LastSaveTime\":";
        int at = saved.IndexOf(stamp) + stamp.Length;
        int end = saved.IndexOfAny(new[] { ',', '}' }, at);
        PlayerPrefs.SetString("UserProperty", saved.Substring(0, at) + ticks + saved.Substring(end));
        TestGame.Start(freshSave: false);
        // 3.5 creator times away, yet a reload without the world still shows 0.
        Assert.Equal(0, UserProperty.CreatorStack.Value);

        // The creator is told the app runs as the world loads; its first pass adds one more.
        TestGame.StartWorld(freshSave: false);
        // 3 whole creator times from the 3.5 away, plus the first pass, make 4.
        Assert.Equal(4, UserProperty.CreatorStack.Value);
    }

    [Fact]
    public void ALobbyLevelUpCostsCandyUpToTheLastLevel()
    {
        TestGame.Start();
        eLobbyStatus space = eLobbyStatus.Space;
        long cost = DB.GetLobbyStatusLevelUpCost(space);
        // One candy short of the level-0 cost, so the request changes nothing.
        UserProperty.Candy.Value = cost - 1;
        UserProperty.RequestCreateLevelUp(space);
        Assert.Equal(0, UserProperty.LobbyFuncLevel[space].Value);

        UserProperty.Candy.Value = 1000000;
        UserProperty.RequestCreateLevelUp(space);
        Assert.Equal(1, UserProperty.LobbyFuncLevel[space].Value);
        Assert.Equal(1000000 - cost, UserProperty.Candy.Value);
        // Level 1's raw value is above level 0's.
        Assert.True(DB.GetLobbyStatusRawValue(space, 1) > DB.GetLobbyStatusRawValue(space, 0));

        // The loop ends only if the candy covers every level up to the top, since a refused
        // request leaves the level where it is; one more request after that moves neither level
        // nor candy.
        while (DB.IsLobbyStatusMaxLevel(space) == false)
            UserProperty.RequestCreateLevelUp(space);
        long left = UserProperty.Candy.Value;
        int top = UserProperty.LobbyFuncLevel[space].Value;
        UserProperty.RequestCreateLevelUp(space);
        Assert.Equal(top, UserProperty.LobbyFuncLevel[space].Value);
        Assert.Equal(left, UserProperty.Candy.Value);
    }

    [Fact]
    public void ACoolTimeRisesToOneInGameTimeAndIsKeptUnlessRestarted()
    {
        TestGame.Start();
        eCoolTime type = eCoolTime.SupportFire;
        float length = DB.GetCoolTime(type);
        Assert.False(UserProperty.IsUnderCoolTime(type));

        // Starting with true puts the rate near 0; half the length later, a call with false keeps
        // the running cool time, so the rate is about 0.5.
        UserProperty.SetStartCoolTime(type, true);
        Assert.True(UserProperty.GetRemainCoolTimeRate(type) < 0.01f);
        Engine.Advance(length / 2);
        UserProperty.SetStartCoolTime(type, false);
        Assert.InRange(UserProperty.GetRemainCoolTimeRate(type), 0.45f, 0.55f);
        Assert.True(UserProperty.IsUnderCoolTime(type));

        // Another half plus 0.1 s of game time ends it, and the rate then reads exactly 1.
        Engine.Advance(length / 2 + 0.1f);
        Assert.False(UserProperty.IsUnderCoolTime(type));
        Assert.Equal(1f, UserProperty.GetRemainCoolTimeRate(type));
    }

    [Fact]
    public void ABeastsStatsAddItsEquipmentResearchInventionsAndTheAdBuff()
    {
        TestGame.Start();
        int id = 1000010;
        float raw = DB.GetBeastRawPower(id);
        // With no upgrades the derived power equals the raw power.
        Assert.Equal(raw, DB.GetBeastPower(id));

        UserProperty.BattleFuncLevel[eBattleItem.GoldPower].Value = 1;
        UserProperty.BattleFuncLevel[eBattleItem.CandyPower].Value = 1;
        UserProperty.InventLevel[eInvent.AddAtk].Value = 1;
        UserProperty.EquipLevel[eStat.Power].Value = 2;
        // Power = raw × (1 + the sum of these four fractions), compared to three decimal places.
        float bonus = DB.BattleFactorDic[1].AddPower + DB.BattleFactorGemDic[1].AddPower
            + DB.GetInventionValue(eInvent.AddAtk) + DB.GetBeastEquipValue(id, eStat.Power);
        Assert.True(bonus > 0);
        Assert.Equal(raw * (1 + bonus), DB.GetBeastPower(id), 3);

        float ratio = DB.GetBeastGoldLootRatio(id);
        DB.IsActiveADGoldBuff = true;
        // The ad buff multiplies the gold loot ratio by ADGoldBuff.
        Assert.Equal(ratio * DB.ADGoldBuff, DB.GetBeastGoldLootRatio(id), 3);
    }

    [Fact]
    public void BeastStatusVariesMoveSpeedOnceAndAfterAttackOnEachRead()
    {
        TestGame.Start();
        BeastData data = UserProperty.AddBeast(1000030);
        BeastStatus status = new BeastStatus(data);

        float speed = DB.GetBeastMoveSpeed(data.ID);
        // Move speed is rolled once within ±10% and then returns the same value; after-attack is
        // rolled on each read within ±35%, so 20 reads give more than one value.
        Assert.InRange(status.MoveSpeed, speed * 0.9f, speed * 1.1f);
        Assert.Equal(status.MoveSpeed, status.MoveSpeed);

        float after = DB.GetBeastAfterAttack(data.ID);
        HashSet<float> reads = new HashSet<float>();
        for (int i = 0; i < 20; i++)
        {
            float read = status.AfterAttack;
            Assert.InRange(read, after * 0.65f, after * 1.35f);
            reads.Add(read);
        }
        Assert.True(reads.Count > 1);

        status.Stamina = 12f;
        // Stamina writes through to the beast data, and the rate divides it by the data's max
        // stamina.
        Assert.Equal(12f, data.Stamina);
        Assert.Equal(12f / DB.GetBeastMaxStamina(data.ID), status.StaminaRate);
    }

    [Fact]
    public void WreckStatusDropsFromTheBattleStatusTable()
    {
        TestGame.Start();
        WreckStatus wreck = new WreckStatus { MaxHP = 200, HP = 50, CrackTotalGold = 1000 };

        // 50 of 200 HP is 0.25; the dropped gold is 1000 times the table ratio, rounded to a whole
        // number by Convert.ToInt64.
        Assert.Equal(0.25f, wreck.HPRate);
        float ratio = DB.BattleStatusDic[eBattleStatus.WreckDropGoldRatio];
        Assert.Equal(Convert.ToInt64(1000 * ratio), wreck.DropGold);
        Assert.Equal(DB.BattleStatusDic[eBattleStatus.WreckDropCandyChance], wreck.DropChanceCandy);
    }

    [Fact]
    public void BattleBeastScalerSizesByIdAndShrinksTheGaugeToMatch()
    {
        // Built without a game; each check reads the x of the vector returned for an id with the
        // default role.
        BattleBeastScaler scaler = new BattleBeastScaler();

        Assert.Equal(6f, scaler.FindBeastScale(1000031, default(eBeastRole)).x, 3);
        Assert.Equal(9.9f, scaler.FindBeastScale(1000121, default(eBeastRole)).x, 3);
        Assert.Equal(10f, scaler.FindBeastScale(1000020, default(eBeastRole)).x, 3);
        Assert.Equal(0.1875f, scaler.FindBeastGaugeScale(1000040, default(eBeastRole)).x, 4);
    }

    [Theory]
    [InlineData(eStageJumpType.Forward, 101, 201)]
    [InlineData(eStageJumpType.Backward, 150, 101)]
    [InlineData(eStageJumpType.Backward, 101, 1)]
    [InlineData(eStageJumpType.Forward, 1950, 1950)]
    [InlineData(eStageJumpType.Backward, 1, 1)]
    public void StageJumpsGoToTheNextCheckpointOrStay(eStageJumpType type, long stage, long target)
    {
        // The cases put checkpoints 100 stages apart from 1: forward from 101 gives 201, backward
        // from 150 gives 101 and from 101 gives 1, while forward from 1950 and backward from 1
        // stay put.
        TestGame.Start();
        UserProperty.CurrentStage.Value = stage;

        Assert.Equal(target, type.GetTargetStageNumber());
    }

    [Fact]
    public void TroopDBCopiesItsCoverageAndQuestValuesParseOrThrow()
    {
        TroopPredefinedData source = new TroopPredefinedData { OntTimeShootCount = 3 };
        source.CoverageRegion.Add(default(eMapType));
        TroopDB troop = new TroopDB(source, null);
        // Adding to the source after construction leaves the DB's list at one item, so the
        // constructor copies the list.
        source.CoverageRegion.Add(default(eMapType));

        Assert.Single(troop.CoverageRegion);
        Assert.Equal(3, troop.OneTimeShootCount);

        // Both values are parsed from strings, negatives included; an empty string throws
        // FormatException and a value too large for the parsed type throws OverflowException.
        QuestValueDB quest = new QuestValueDB("12", "-3");
        Assert.Equal(12, quest.Factor);
        Assert.Equal(-3, quest.Reward);
        Assert.Throws<FormatException>(() => new QuestValueDB("", "1"));
        Assert.Throws<OverflowException>(() => new QuestValueDB("1", "99999999999"));
    }
}
