/*
 * Drives the lobby scene with simulated pointer events, key presses and engine steps, then checks
 * what its windows, upgrade rows, auto summon and merge, hold-to-repeat buttons and tutorials show
 * and change in the player's state. Every test starts a fresh world through TestGame and reaches
 * lobby objects through the static Lobby accessor and GameHost. The tap, press and escape helpers
 * send their events at the object's screen position, taken from the lobby camera, and then step
 * the engine. Several tests count App.Instance.BackKeyExecute before a window opens and after it
 * closes, so opening one of these windows adds one back-key handler and each tested way of closing
 * it removes that handler.
 */
using System.Collections;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LobbyWindowTests
{
    /// <summary>
    /// Evaluated on every access rather than cached, so it follows the lobby of whichever world the
    /// current test started.
    /// </summary>
    static SubScene_Lobby Lobby { get { return GameHost.Bind.Lobby; } }

    /// <summary>
    /// Projects the component's world position through the lobby camera; every simulated pointer
    /// event in these tests is placed at this point.
    /// </summary>
    static Vector2 screen(Component c)
    {
        return App.Instance.LobbyCamera.WorldToScreenPoint(c.transform.position);
    }

    /// <summary>
    /// A short tap: down, up and click at one point, then one engine step so the frame after the
    /// click has run before the caller checks its effects.
    /// </summary>
    static void tap(Component c)
    {
        Engine.PointerDown(c.gameObject, screen(c));
        Engine.PointerUp(c.gameObject, screen(c));
        Engine.Click(c.gameObject, screen(c));
        Engine.Step();
    }

    // The consent is given, so the back key reaches the lobby.
    static void escape()
    {
        App.Instance.IsAgreedEU = true;
        // Stepping after the key press lets a frame run that can read the key before the caller
        // asserts.
        Input.PressKey(KeyCode.Escape);
        Engine.Step();
    }

    /// <summary>
    /// Finds the upgrade row whose child name equals the enum member's name, so renaming either one
    /// breaks the lookup; a missing child makes Find return null and the GetComponent call throw.
    /// </summary>
    static UILevelCreateItem item(eLobbyStatus type)
    {
        return Lobby.MainMenu.Creator.Page.transform.Find(type.ToString()).GetComponent<UILevelCreateItem>();
    }

    /// <summary>
    /// GetComponentsInChildren without the include-inactive flag skips inactive objects, so only
    /// active beasts under the ruler with a matching data id are counted.
    /// </summary>
    static int beastCount(int id)
    {
        return Lobby.Ruler.GetComponentsInChildren<BeastSpirit>().Count(s => s.SelfData.ID == id);
    }

    /// <summary>
    /// Puts a beast of the given id at the lobby centre offset, in the idle lobby state, directly
    /// through the lobby ruler.
    /// </summary>
    static BeastSpirit addBeast(int id)
    {
        return GameHost.LobbyRuler.AddNewBeastSpirit(id, GameHost.GameScreen.LobbyOffsetCenter, 1f, ePawnState.Lobby_Idle);
    }

    [Fact]
    public void HoldingAnAssignedLaneSlotShowsTheBeastInfoUntilClosed()
    {
        TestGame.StartWorld();
        UserProperty.BeastSlots[0] = UserProperty.AddBeast(1000010);
        UILaneBeastInfo slot = Lobby.LaneSlot0.BeastInfo;
        UIBeastInfoWindow window = Lobby.BeastInfo;
        int handlers = App.Instance.BackKeyExecute.Count;

        // 0.1 s into the press the hold gauge already shows; releasing after 0.3 s in all opens
        // the info window, which adds exactly one back-key handler.
        Engine.PointerDown(slot.gameObject, screen(slot));
        Engine.Advance(0.1f);
        Assert.True(slot.HoldGauge.gameObject.activeSelf);
        Engine.Advance(0.2f);
        Engine.PointerUp(slot.gameObject, screen(slot));
        Assert.True(window.gameObject.activeSelf);
        Assert.Equal(handlers + 1, App.Instance.BackKeyExecute.Count);

        // The stat texts start at 0 when the window opens (checked again below) and reach their
        // final values by 1.5 s, so they are only read after this wait.
        Engine.Advance(1.5f);
        GameData db = GameHost.GameDB;
        // Attack is compared with the game data's formatted power, so a table change keeps this
        // test valid; the other rows use literal values for beast 1000010.
        Assert.Equal(App.Instance.Lang.Unit(db.GetBeastRawPower(1000010)), window.Attack.Basis.text);
        Assert.Equal(App.Instance.Lang.Unit(db.GetBeastPower(1000010)), window.Attack.Sum.text);
        Assert.Equal("5%", window.CriChance.Basis.text);
        Assert.Equal("50.0", window.Def.Basis.text);
        Assert.Equal("30%", window.LootChance.Basis.text);
        Assert.Equal("100%", window.LootRatio.Basis.text);
        Assert.Equal("2", window.MoveSpeed.Basis.text);
        Assert.Equal("10%", window.Recovery.Basis.text);
        Assert.Equal("110", window.Stamina.Sum.text);

        // Escape closes the window and removes its handler, bringing the count back to the value
        // taken before it opened.
        escape();
        Assert.False(window.gameObject.activeSelf);
        Assert.Equal(handlers, App.Instance.BackKeyExecute.Count);

        // Calling ShowWindow directly resets the attack total to 0 rather than keeping the last
        // shown value; the close button then also removes the handler.
        window.ShowWindow(1000010, screen(slot));
        Assert.Equal("0", window.Attack.Sum.text);
        Engine.Advance(0.5f);
        tap(window.Close);
        Assert.False(window.gameObject.activeSelf);
        Assert.Equal(handlers, App.Instance.BackKeyExecute.Count);
    }

    [Fact]
    public void AStatGroupKeepsTheDashOfAnUnusedRow()
    {
        TestGame.StartWorld();
        UIBeastInfoWindow window = Lobby.BeastInfo;
        // Opens at the screen origin; the 1.5 s wait lets every row finish filling before the dash
        // texts are read.
        window.ShowWindow(1000010, Vector2.zero);
        Engine.Advance(1.5f);

        // Crit chance has no invention row, stamina has only base and total.
        Assert.Equal("<color=#555555>-</color>", window.CriChance.Invent.text);
        Assert.Equal("<color=#555555>-</color>", window.Stamina.Equip.text);
    }

    [Fact]
    public void AnUpgradeIsBoughtOnlyWithEnoughCandyAndReloadsWhatItChanges()
    {
        TestGame.StartWorld();
        UILevelCreateItem space = item(eLobbyStatus.Space);
        // With a fresh save the space upgrade costs 100 candy at level 0 and its button starts
        // disabled.
        Assert.Equal("100", space.Cost.text);
        Assert.False(space.LevelUp.enabled);

        // One tap buys one level, however much candy there is.
        UserProperty.Candy.Value = 10000;
        // The button turns enabled as soon as candy is set, with no engine step in between.
        Assert.True(space.LevelUp.enabled);
        tap(space.LevelUp);
        Engine.Advance(1f);
        // 10000 - 100 = 9900, so the tap bought exactly one level at the level-0 cost; the ruler's
        // beast count text is reloaded to end in /12 at level 1.
        Assert.Equal(9900, UserProperty.Candy.Value);
        Assert.Equal("1", space.Level.text);
        Assert.EndsWith("/12", GameHost.LobbyRuler.BeastCount.text);
    }

    [Fact]
    public void AnUpgradeAtItsMaxLevelShowsTheMask()
    {
        TestGame.StartWorld();
        // Level 4 is written directly as the top level; even with plenty of candy the mask shows
        // and the button stays off.
        UserProperty.LobbyFuncLevel[eLobbyStatus.Space].Value = 4;
        UserProperty.Candy.Value = 100000;
        UILevelCreateItem space = item(eLobbyStatus.Space);
        Assert.True(space.MaxLevelMask.activeSelf);
        Assert.False(space.LevelUp.enabled);

        // The model refuses a request past the top too: neither the level nor the candy moves.
        UserProperty.RequestCreateLevelUp(eLobbyStatus.Space);
        Assert.Equal(4, UserProperty.LobbyFuncLevel[eLobbyStatus.Space].Value);
        Assert.Equal(100000, UserProperty.Candy.Value);
    }

    [Fact]
    public void AutoSummonBoughtAtLevelOneSummonsByItself()
    {
        TestGame.StartWorld();
        UserProperty.Candy.Value = 500;
        UILevelCreateItem auto = item(eLobbyStatus.AutoCreate);
        // The description switches from one word id to another once the upgrade is bought.
        Assert.Equal(App.Instance.Lang.Word(50300046), auto.ItemDescript.GetComponent<Text>().text);
        tap(auto.LevelUp);
        Assert.Equal(App.Instance.Lang.Word(50300041), auto.ItemDescript.GetComponent<Text>().text);

        // No summon by 19 s and one by 21 s, so the first auto summon falls between them and
        // produces beast id 1000010.
        Engine.Advance(19f);
        Assert.Equal(0, beastCount(1000010));
        Engine.Advance(2f);
        Assert.Equal(1, beastCount(1000010));
    }

    [Fact]
    public void AutoUnionMergesOnePairOrEveryPairOfUnlockedBeasts()
    {
        TestGame.StartWorld();
        // Five unlocked beasts and a sixth, locked one, all of id 1000010.
        for (int i = 0; i < 5; i++)
        {
            addBeast(1000010);
        }
        addBeast(1000010).SelfData.IsLock = true;

        // One pass merges a single pair: 6 - 2 = 4 left of id 1000010, the locked one among them,
        // plus one 1000020.
        Lobby.AutoUnion.ExecuteAutoUnion(unionAll: false);
        Engine.Step();
        Assert.Equal(4, beastCount(1000010));
        Assert.Equal(1, beastCount(1000020));

        // The all-pairs pass merges the one pair among the three unlocked 1000010s, leaving one
        // unlocked and the locked one, and it does not merge the two 1000020s it ends with.
        Lobby.AutoUnion.ExecuteAutoUnion(unionAll: true);
        Engine.Step();
        Assert.Equal(2, beastCount(1000010));
        Assert.Equal(2, beastCount(1000020));
    }

    [Fact]
    public void OverclockSummonsAndMergesFasterForItsWorkTime()
    {
        TestGame.StartWorld();
        UILevelCreateItem overClock = item(eLobbyStatus.OverClock);
        // With a fresh save overclock cannot be bought; 100 candy is exactly its price, leaving 0.
        Assert.False(overClock.LevelUp.enabled);
        UserProperty.Candy.Value = 100;
        tap(overClock.LevelUp);
        Assert.Equal(0, UserProperty.Candy.Value);
        // Buying shows a splash by word id; by 29 s at least one merged 1000020 exists, and by 31
        // s the splash has switched to a second word id.
        Assert.Equal(App.Instance.Lang.Word(50300076), App.Instance.UI.Splash.text);

        Engine.Advance(29f);
        Assert.True(beastCount(1000020) >= 1);
        Engine.Advance(2f);
        Assert.Equal(App.Instance.Lang.Word(50300077), App.Instance.UI.Splash.text);

        // The creator charges at its own pace again, not once a second.
        UserProperty.CreatorStack.Value = 0;
        // Five seconds add no charge, so the creator's normal pace is slower than one charge per
        // five seconds.
        Engine.Advance(5f);
        Assert.Equal(0, UserProperty.CreatorStack.Value);
    }

    /// <summary>
    /// Counts clicks while the pointer is held for 15 frames plus the given number, copying the
    /// count before release, so clicks after the pointer goes up are not counted. Each call adds
    /// its own listener; it stays on the button but only increments that call's local counter.
    /// </summary>
    static int clicksWhileHeld(UIBeastLevelUPEventTrigger hold, int frames)
    {
        int clicks = 0;
        hold.LevelUPButton.onClick.AddListener(() => clicks++);
        Engine.PointerDown(hold.gameObject, screen(hold));
        // The repeat starts once the press has lasted the hold time, 15 frames.
        for (int i = 0; i < 15 + frames; i++)
        {
            Engine.Step();
        }
        int held = clicks;
        Engine.PointerUp(hold.gameObject, screen(hold));
        Engine.Advance(1f);
        return held;
    }

    [Fact]
    public void HoldingALevelUpButtonClicksItFasterOverTime()
    {
        TestGame.StartWorld();
        UserProperty.Candy.Value = 10000;
        UIBeastLevelUPEventTrigger accel = item(eLobbyStatus.Space).LevelUp.GetComponent<UIBeastLevelUPEventTrigger>();
        // Every 20 frames, then every 18: frames 1, 21, 39, 57 of the repeat.
        Assert.Equal(3, clicksWhileHeld(accel, 41));
        // Three clicks bought three levels at 100, 200 and 400 candy, the cost doubling each
        // level.
        Assert.Equal(3, UserProperty.LobbyFuncLevel[eLobbyStatus.Space].Value);
        Assert.Equal(10000 - 100 - 200 - 400, UserProperty.Candy.Value);

        // Opens the beast tab so its level-up rows exist in the ruler's item dictionary.
        tap(Lobby.MainMenu.Beast.Button);
        UIBeastLevelUPEventTrigger plain = GameHost.LobbyRuler.LevelBeast.ItemDic[1000010].LevelUp.GetComponent<UIBeastLevelUPEventTrigger>();
        // Every 2 frames, then every frame after 115 clicks; without gold the clicks buy nothing.
        plain.LevelUPButton.enabled = true;
        // Clicks on frames 1, 3, 5, 7 and 9 of 10 repeat frames give 5.
        Assert.Equal(5, clicksWhileHeld(plain, 10));
        // At one click every 2 frames the 115th click lands on frame 229, and the next 11 frames
        // click once each: 115 + 11 = 126, so the acceleration starts over with each new hold.
        Assert.Equal(115 + 11, clicksWhileHeld(plain, 229 + 11));
    }

    /// <summary>
    /// Unlike tap, time passes between pointer down and up before the click is sent.
    /// </summary>
    static void press(Component c, float seconds)
    {
        Engine.PointerDown(c.gameObject, screen(c));
        Engine.Advance(seconds);
        Engine.PointerUp(c.gameObject, screen(c));
        Engine.Click(c.gameObject, screen(c));
        Engine.Step();
    }

    [Fact]
    public void APressShorterThanTheHoldTimeBuysOneLevelAndOverclockOneAPress()
    {
        TestGame.StartWorld();
        UserProperty.Candy.Value = 10000;
        // 0.4 s stays under the hold time, so only the click buys, giving one level.
        press(item(eLobbyStatus.Space).LevelUp, 0.4f);
        Assert.Equal(1, UserProperty.LobbyFuncLevel[eLobbyStatus.Space].Value);

        // A 2 s press runs overclock just once: 10000 - 100 for space - 100 for overclock.
        press(item(eLobbyStatus.OverClock).LevelUp, 2f);
        Assert.Equal(1, UserProperty.OverClockExecuteCount.Value);
        Assert.Equal(10000 - 100 - 100, UserProperty.Candy.Value);
    }

    [Fact]
    public void ABeastLevelIsBoughtWithGoldRaisesItsPowerAndIsSaved()
    {
        TestGame.StartWorld();
        tap(Lobby.MainMenu.Beast.Button);
        UILevelBeastItem beast = GameHost.LobbyRuler.LevelBeast.ItemDic[1000010];
        float power = GameHost.GameDB.GetBeastPower(1000010);
        // Name, next-level text and cost come from the data for beast 1000010 at level 0.
        Assert.Equal("Beast No.1", beast.ItemName.GetComponent<Text>().text);
        Assert.Equal("+1 power", beast.Next.GetComponent<Text>().text);
        Assert.Equal("100", beast.Cost.text);

        // Without the gold the button is refused, in the disable colour.
        Assert.False(beast.LevelUp.enabled);
        Assert.Equal(GameHost.Bind.BaseDisableColor, beast.LevelUp.image.color);
        // 150 gold buys one level at 100 and leaves 50, below the next cost of 200, so the button
        // turns off again.
        UserProperty.Gold.Value = 150;
        Assert.True(beast.LevelUp.enabled);
        tap(beast.LevelUp);
        Assert.Equal(50, UserProperty.Gold.Value);
        Assert.Equal("1", beast.Level.text);
        Assert.Equal("200", beast.Cost.text);
        Assert.False(beast.LevelUp.enabled);
        // Power after one level is 1.1 times the level-0 power, compared to three decimal places.
        Assert.Equal(power * 1.1f, GameHost.GameDB.GetBeastPower(1000010), 3);

        // Restarting without a fresh save reloads level 1; writing level 5 directly then shows the
        // max mask even with ample gold.
        TestGame.StartWorld(freshSave: false);
        beast = GameHost.LobbyRuler.LevelBeast.ItemDic[1000010];
        Assert.Equal("1", beast.Level.text);
        UserProperty.BeastLevel[1000010] = 5;
        UserProperty.Gold.Value = 100000;
        Assert.True(beast.MaxLevelMask.activeSelf);
        Assert.False(beast.LevelUp.enabled);
    }

    [Fact]
    public void CreatorSelectorTutorialShowsAfterTheUpgradeUntilTheSwitchIsUsed()
    {
        TestGame.StartWorld();
        UIBeastCreatorSelector selector = Lobby.CreatorSelector;
        // With a fresh save the popup stays hidden until the creator upgrade is bought, and 300
        // candy is enough to buy it.
        Assert.False(selector.Tutorial.Popup.gameObject.activeSelf);

        UserProperty.Candy.Value = 300;
        tap(item(eLobbyStatus.CreatorUpgrade).LevelUp);
        Assert.True(selector.Tutorial.Popup.gameObject.activeSelf);

        // Tapping the switch turns the upgrade on; within 2 s popup and circle hide and the
        // tutorial is marked cleared.
        tap(selector.Selector);
        Assert.True(UserProperty.ActiveCreatorUpgrade);
        Engine.Advance(2f);
        Assert.False(selector.Tutorial.Popup.gameObject.activeSelf);
        Assert.False(selector.Tutorial.Circle.gameObject.activeSelf);
        Assert.True(UserProperty.IsClearedTutorialCreatorSelector);
    }

    [Fact]
    public void TutorialWindowsBlockBeastTouchAndCloseByButtonBackgroundOrEscape()
    {
        TestGame.StartWorld();
        UIHelpWindow help = Lobby.Tutorial.HelpWindow;
        bool faded = false;
        int handlers = App.Instance.BackKeyExecute.Count;

        // The callback fires when the fade-in ends, within 0.5 s, and beast touch stays off while
        // the window is up.
        help.ShowWindow(50300000, 50300001, () => faded = true);
        Assert.False(GameHost.LobbyRuler.IsBeastTouchEnable);
        Engine.Advance(0.5f);
        Assert.True(faded);
        Assert.Equal(App.Instance.Lang.Word(50300001), help.Content.GetComponent<Text>().text);
        // A background tap closes the window and turns touch back on; each of the three windows
        // below ends with the handler count where it started.
        tap(help.Background);
        Assert.False(help.gameObject.activeSelf);
        Assert.True(GameHost.LobbyRuler.IsBeastTouchEnable);
        Assert.Equal(handlers, App.Instance.BackKeyExecute.Count);

        help.ShowWindow(50300000, 50300001, () => { });
        Engine.Advance(0.5f);
        escape();
        Assert.False(help.gameObject.activeSelf);
        Assert.Equal(handlers, App.Instance.BackKeyExecute.Count);

        // This window reports its state through IsWindowOpen, and its okay button closes it and
        // turns touch back on.
        UIBeastLockTutorialWindow lockWindow = Lobby.Tutorial.LockWindow;
        lockWindow.ShowWindow();
        Engine.Advance(0.5f);
        Assert.True(lockWindow.IsWindowOpen);
        Assert.False(GameHost.LobbyRuler.IsBeastTouchEnable);
        tap(lockWindow.Okay);
        Assert.False(lockWindow.IsWindowOpen);
        Assert.True(GameHost.LobbyRuler.IsBeastTouchEnable);
        Assert.Equal(handlers, App.Instance.BackKeyExecute.Count);
    }

    [Fact]
    public void LockGaugeFillsWhileHeldStillAndFailsOnMoveOrRelease()
    {
        TestGame.StartWorld();
        UITutorialLockGauge gauge = Lobby.Tutorial.LockGauge;
        gauge.gameObject.SetActive(true);

        // Half a second of still holding puts the bar between 0.4 and 0.6 in the touch state.
        Engine.PointerDown(gauge.gameObject, screen(gauge));
        Engine.Advance(0.5f);
        Assert.Equal("DragGauge_Touch", gauge.SelfAnim.State);
        Assert.InRange(gauge.GaugeBar.value, 0.4f, 0.6f);

        // Dragging 500 screen units away fails the hold: the gauge fades out and the fail
        // animation plays.
        Engine.Drag(gauge.gameObject, screen(gauge) + new Vector2(500f, 0f));
        Engine.Step();
        Assert.Equal("DragGauge_FadeOut", gauge.SelfAnim.State);
        Assert.Equal("FadeOut", gauge.Fail.State);

        Engine.PointerUp(gauge.gameObject, screen(gauge));
        Engine.Step();
        // A fresh press after release enters the touch state again, and releasing early at 0.2 s
        // also fades the gauge out.
        Engine.PointerDown(gauge.gameObject, screen(gauge));
        Engine.Advance(0.2f);
        Assert.Equal("DragGauge_Touch", gauge.SelfAnim.State);
        Engine.PointerUp(gauge.gameObject, screen(gauge));
        Engine.Step();
        Assert.Equal("DragGauge_FadeOut", gauge.SelfAnim.State);
    }

    /// <summary>
    /// Logs which of the scenario's hooks ran, in order; Ready also calls the base class's
    /// BeforReturnToLobbyInit.
    /// </summary>
    class TestScenario : UIScenario
    {
        public string Log = "";

        public override void Ready()
        {
            Log += "ready ";
            BeforReturnToLobbyInit();
        }

        /// <summary>
        /// Yields once, so "done" is only appended on a later engine step.
        /// </summary>
        public override IEnumerator Film()
        {
            Log += "film ";
            yield return null;
            Log += "done";
        }
    }

    [Fact]
    public void PlayNextRunsTheRegisteredScenarioReadyThenFilm()
    {
        TestGame.StartWorld();
        // Only the registered instance gets played: PlayNext is called on a separate instance and
        // finds the episode by its title.
        TestScenario scenario = new TestScenario { EpisodeTitle = (eTutorial)2 };
        Lobby.Tutorial.Scenarios.Add(scenario);

        new TestScenario().PlayNext((eTutorial)2);
        // Playing stores the episode number as the saved tutorial and runs Ready, then Film up to
        // its first yield, within the same call.
        Assert.Equal(2, UserProperty.Tutorial);
        Assert.Equal("ready film ", scenario.Log);
        Assert.False(GameHost.LobbyRuler.LevelBeast.ItemDic[1000010].LevelUp.enabled);
        // One step resumes Film past its yield.
        Engine.Step();
        Assert.Equal("ready film done", scenario.Log);
    }
}
