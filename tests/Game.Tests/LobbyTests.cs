/*
 * Tests the lobby by sending pointer events to the screen positions of lobby objects and then
 * checking UserProperty, splash texts, popups and beast states. The helpers turn a world position
 * into a screen point through the lobby camera, send a down, up and click or a whole drag
 * sequence, and step the engine once. Every test starts its own world, and several restart with
 * freshSave false to show that what changed was also saved. Texts are compared with language words
 * looked up by id, not with fixed strings.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LobbyTests
{
    /// <summary>
    /// Read through GameHost.Bind on every use, so after a restart it points at the new lobby.
    /// </summary>
    static SubScene_Lobby Lobby { get { return GameHost.Bind.Lobby; } }

    static Vector2 screen(Component c)
    {
        // Screen points are used both as event positions and in the range checks against the 1080
        // by 1920 screen.
        return App.Instance.LobbyCamera.WorldToScreenPoint(c.transform.position);
    }

    static BeastSpirit[] spirits()
    {
        // Inactive spirits are counted too, so caged or slotted beasts still show up.
        return Lobby.Ruler.GetComponentsInChildren<BeastSpirit>(true);
    }

    static void tap(Component c)
    {
        Engine.PointerDown(c.gameObject, screen(c));
        Engine.PointerUp(c.gameObject, screen(c));
        // Down, up and click go to the same point in that order, followed by one engine step.
        Engine.Click(c.gameObject, screen(c));
        Engine.Step();
    }

    // Picks the beast up, carries it over the target and lets it go there.
    static void carry(BeastSpirit beast, Component target)
    {
        // Every drag event goes to the target's point, so the beast jumps straight there and is
        // let go on it.
        Vector2 to = screen(target);
        Engine.PointerDown(beast.gameObject, screen(beast));
        Engine.BeginDrag(beast.gameObject, to);
        Engine.Drag(beast.gameObject, to);
        Engine.EndDrag(beast.gameObject, to);
        Engine.PointerUp(beast.gameObject, to);
        Engine.Step();
    }

    static string splash()
    {
        Text text = App.Instance.UI.Splash;
        // Null while the splash is hidden, so a test can assert that nothing was said.
        return text.gameObject.activeSelf ? text.text : null;
    }

    static string word(int id)
    {
        return App.Instance.Lang.Word(id);
    }

    static BeastSpirit addBeast(int id)
    {
        // Adds a beast at the lobby's centre, at scale 1 and idle, without using a creator charge.
        return GameHost.LobbyRuler.AddNewBeastSpirit(id, GameHost.GameScreen.LobbyOffsetCenter, 1f, ePawnState.Lobby_Idle);
    }

    [Fact]
    public void CreatorFillsChargesAndATapSummonsABeastOutOfItsCage()
    {
        TestGame.StartWorld();
        UIBeastCreator creator = Lobby.BeastCreator;
        int max = GameHost.GameDB.CreatorMaxStack;

        // The first charge comes at once, the next after one creator time, never past the max.
        Assert.Equal("1", creator.StackCount.text);
        Assert.Equal(max.ToString(), creator.MaxCount.text);
        // Half a creator time fills about half the gauge, so 0.4 to 0.6 leaves room for frame
        // steps.
        Engine.Advance(GameHost.GameDB.CreatorTime * 0.5f);
        Assert.InRange(creator.Gauge.value, 0.4f, 0.6f);
        // The extra 0.1 seconds carry the time past the charge boundary.
        Engine.Advance(GameHost.GameDB.CreatorTime * 0.5f + 0.1f);
        Assert.Equal("2", creator.StackCount.text);
        // For example, with a max of 5 this waits seven creator times, which would pass 5 if the
        // stack were not capped.
        Engine.Advance(GameHost.GameDB.CreatorTime * (max + 2));
        Assert.Equal(max, UserProperty.CreatorStack.Value);

        // A tap uses one charge and counts one summon.
        tap(creator);
        Assert.Equal((max - 1).ToString(), creator.StackCount.text);
        Assert.Equal(1, UserProperty.BeastSummonCount.Value);
        BeastSpirit beast = spirits().Single();
        Assert.Equal(1000010, beast.SelfData.ID);
        // The new beast is locked and hidden while the cage plays.
        Assert.True(beast.SelfData.IsLock);
        Assert.False(beast.gameObject.activeSelf);
        Assert.Equal("SummonBeast", creator.Animator.State);

        // The cage lands, lets the beast out and goes back to its pool; the beast fades to grey.
        Engine.Advance(2f);
        Assert.True(beast.gameObject.activeSelf);
        Assert.False(beast.SelfData.IsLock);
        // The red channel near 0.5 stands for the grey the beast fades to.
        Assert.InRange(beast.Sprite.color.r, 0.45f, 0.55f);
        Assert.Equal(ePawnState.Lobby_Idle, beast.CurrentState);
        Assert.InRange(screen(beast).x, 0f, 1080f);
        Assert.InRange(screen(beast).y, 0f, 1920f);
        // No cage in the uncage pool may still be active.
        Assert.DoesNotContain(GameHost.BeastUncageFXPool.GetComponentsInChildren<ItemBeastCage>(true), c => c.gameObject.activeSelf);
        Assert.Single(UserProperty.Beasts);
        // Shows the beast count against LobbySpace.
        Assert.Equal("1/" + GameHost.GameDB.LobbySpace, Lobby.Ruler.BeastCount.text);
    }

    [Fact]
    public void SummonIsRefusedWithoutChargeAndInAFullLobby()
    {
        TestGame.StartWorld();
        UIBeastCreator creator = Lobby.BeastCreator;

        // No charge: nothing happens and nothing is said.
        UserProperty.CreatorStack.Value = 0;
        tap(creator);
        Assert.Empty(spirits());
        Assert.Null(splash());

        // Full lobby: a warning, and the Space hint while Space is below level 3; the charge stays.
        UserProperty.CreatorStack.Value = 1;
        // Fills the lobby until the game data reports no empty room.
        while (GameHost.GameDB.HasEmptyRoomLobby)
            addBeast(1000010);
        int count = spirits().Length;
        tap(creator);
        Assert.Equal(word(51300010), splash());
        Engine.Advance(2f);
        // Two seconds later the warning gives way to the Space hint.
        Assert.Equal(word(50609112), splash());
        Assert.Equal(1, UserProperty.CreatorStack.Value);
        Assert.Equal(count, spirits().Length);

        // At Space level 3 the hint is no longer shown, only the warning.
        UserProperty.LobbyFuncLevel[eLobbyStatus.Space].Value = 3;
        while (GameHost.GameDB.HasEmptyRoomLobby)
            addBeast(1000010);
        // Lets the earlier splash run out before the next tap.
        Engine.Advance(2f);
        tap(creator);
        Assert.Equal(word(51300010), splash());
        Engine.Advance(2f);
        Assert.Null(splash());
        Assert.Equal(1, UserProperty.CreatorStack.Value);
    }

    [Fact]
    public void CreatorDraggedStaysInsideItsBoundsAndLandsBackAtItsScale()
    {
        TestGame.StartWorld();
        UIBeastCreator creator = Lobby.BeastCreator;
        Vector3 scale = creator.transform.localScale;
        BeastSpirit underfoot = addBeast(1000010);
        // A beast is placed under the creator to check that it is pushed aside on landing.
        underfoot.transform.position = creator.transform.position;

        Engine.PointerDown(creator.gameObject, screen(creator));
        // The drag aims far off screen, so only the clamp decides where the creator ends.
        Engine.BeginDrag(creator.gameObject, new Vector2(5000f, 5000f));
        for (int i = 0; i < 30; i++)
        {
            Engine.Drag(creator.gameObject, new Vector2(5000f, 5000f));
            Engine.Step();
        }
        // While held, the creator is 1.1 times its scale and the touch guide shows.
        Assert.Equal(scale * 1.1f, creator.transform.localScale);
        Assert.True(GameHost.Bind.NoneTouchGuide.gameObject.activeSelf);
        // x is clamped to DragLimit.y and y to DragLimit.w, checked to three decimals.
        Assert.Equal(creator.DragLimit.y, creator.transform.position.x, 3);
        Assert.Equal(creator.DragLimit.w, creator.transform.position.y, 3);
        Engine.EndDrag(creator.gameObject, new Vector2(5000f, 5000f));
        Engine.PointerUp(creator.gameObject, new Vector2(5000f, 5000f));

        // Landing is no tap: no summon, the scale comes back and the beast under it stepped aside.
        Assert.Equal(scale, creator.transform.localScale);
        Assert.Single(spirits());
        // The creator's circle is centred PositionCorrectY above its position, and the beast must
        // end at least Radius from that centre.
        Vector2 center = creator.transform.position + Vector3.up * creator.PositionCorrectY;
        Assert.True(Vector2.Distance(center, underfoot.transform.position) >= creator.Radius);
    }

    [Fact]
    public void TrashDeletesACarriedBeastOrDropsItBack()
    {
        TestGame.StartWorld();
        UIBeastTrash trash = Lobby.BeastTrash;
        UIPopupWindow popup = App.Instance.UI.PopupWindow;

        BeastSpirit beast = addBeast(1000010);
        Engine.PointerDown(beast.gameObject, screen(beast));
        // No BeginDrag here; a plain drag over the trash is enough to light its touch-over effect.
        Engine.Drag(beast.gameObject, screen(trash.TrashRect));
        Assert.True(trash.TouchOverFXObj.activeSelf);
        Engine.PointerUp(beast.gameObject, screen(trash.TrashRect));
        // Letting go over the trash asks for confirmation.
        Assert.Equal(word(93000001), popup.Content.text);
        Engine.Advance(0.5f);
        // After half a second the trash rect is 68 by 68.
        Assert.Equal(new Vector2(68f, 68f), trash.TrashRect.sizeDelta);

        // Cancel gives back the lock it had and walks the beast back inside the fence.
        tap(popup.RButton);
        // The beast had no lock before, so none is given back.
        Assert.False(beast.SelfData.IsLock);
        Engine.Advance(3f);
        Assert.Equal(ePawnState.Lobby_Idle, beast.CurrentState);
        Assert.False(trash.TouchOverFXObj.activeSelf);

        // The left button confirms the delete; Unity's == makes the destroyed beast compare equal
        // to null.
        carry(beast, trash.TrashRect);
        tap(popup.LButton);
        Assert.True(beast == null);
        Assert.Empty(UserProperty.Beasts);
        Assert.Equal(word(93000020), splash());

        // A locked beast asks a second time.
        BeastSpirit locked = addBeast(1000010);
        locked.SelfData.IsLock = true;
        // Also placed in slot 0, so the delete must clear the slot as well.
        UserProperty.BeastSlots[0] = locked.SelfData;
        carry(locked, trash.TrashRect);
        tap(popup.LButton);
        // A locked beast gets a second confirmation before it is deleted.
        Assert.Equal(word(93000011), popup.Content.text);
        tap(popup.LButton);
        Assert.Empty(UserProperty.Beasts);
        Assert.Empty(UserProperty.BeastSlots);
    }

    [Fact]
    public void MutantMachineChangesABeastIntoItsMutantForCandy()
    {
        TestGame.StartWorld();
        UIMutantMachine machine = Lobby.MutantMachine;
        UIMatantMachineWindow window = machine.Window;
        // The cost of changing 1000010 is read from the game data.
        int cost = GameHost.GameDB.MutantChangeDic[1000010].Cost;

        // Without enough candy execute stays disabled; cancel drops the beast back.
        BeastSpirit beast = addBeast(1000010);
        carry(beast, machine.MachineRect);
        Engine.Advance(0.5f);
        Assert.True(window.gameObject.activeSelf);
        // Shown with thousand separators, for example 1500 as "1,500".
        Assert.Equal(cost.ToString("#,##0"), window.Cost.text);
        // A fresh world has less candy than the cost, which the mask and the disabled button
        // confirm.
        Assert.True(window.NoMoneyMask.activeSelf);
        Assert.False(window.ExecuteButton.enabled);
        tap(window.CancelButton);
        Assert.False(window.gameObject.activeSelf);
        Engine.Advance(3f);
        Assert.Equal(ePawnState.Lobby_Idle, beast.CurrentState);

        // Escape cancels as the button does.
        App.Instance.IsAgreedEU = true;
        carry(beast, machine.MachineRect);
        Engine.Advance(0.5f);
        Input.PressKey(KeyCode.Escape);
        Engine.Step();
        Assert.False(window.gameObject.activeSelf);
        Engine.Advance(3f);
        Assert.Equal(ePawnState.Lobby_Idle, beast.CurrentState);

        // Exactly the cost, so the change leaves zero candy.
        UserProperty.Candy.Value = cost;
        carry(beast, machine.MachineRect);
        Engine.Advance(0.5f);
        Assert.True(window.ExecuteButton.enabled);
        tap(window.ExecuteButton);
        Assert.Equal(0L, UserProperty.Candy.Value);

        // A second beast while the change runs is refused.
        BeastSpirit other = addBeast(1000020);
        carry(other, machine.MachineRect);
        Engine.Advance(2f);
        Assert.Equal(word(50799998), splash());

        // Once the change ends, the old beast is gone, its mutant 1000011 has taken its place and
        // is recorded in the beast book.
        Engine.Advance(10f);
        Assert.True(beast == null);
        Assert.Contains(UserProperty.Beasts, b => b.ID == 1000011);
        Assert.DoesNotContain(UserProperty.Beasts, b => b.ID == 1000010);
        Assert.Contains(1000011, UserProperty.BeastBook);

        // A mutant cannot mutate again.
        BeastSpirit mutant = spirits().Single(s => s.SelfData.ID == 1000011);
        carry(mutant, machine.MachineRect);
        // A mutant is refused at once with a splash, and the window does not open.
        Assert.Equal(word(60000011), splash());
        Assert.False(window.gameObject.activeSelf);

        tap(machine.Help);
        Assert.Equal(word(60000012), App.Instance.UI.PopupWindow.Content.text);

        TestGame.StartWorld(freshSave: false);
        // The mutant comes back locked after a restart.
        Assert.True(UserProperty.Beasts.Single(b => b.ID == 1000011).IsLock);
        Assert.Contains(1000011, UserProperty.BeastBook);
    }

    [Fact]
    public void ABeastCarriedIntoALaneSlotFightsAndTheOneBeforeComesBack()
    {
        TestGame.StartWorld();
        UIBeastLaneSlot slot = Lobby.LaneSlot1;
        // The three lane slots sit at three different screen points.
        Assert.Equal(3, new[] { Lobby.LaneSlot0, slot, Lobby.LaneSlot2 }.Select(s => screen(s)).Distinct().Count());
        BeastSpirit first = addBeast(1000010);
        BeastSpirit second = addBeast(1000020);

        carry(first, slot.SlotRect);
        // The slot holds the same data object, and the battle generator now has only that beast.
        Assert.Same(first.SelfData, UserProperty.BeastSlots[1]);
        Assert.False(first.gameObject.activeSelf);
        Assert.Same(App.Instance.BeastElements.GetLobbyBeastIconSprite(1000010), slot.Icon.sprite);
        Assert.Equal(1000010, GameHost.BattleBeastGenerator.GenerateBeasts.Single().Status.ID);

        // A second beast replaces the first, which comes back out and walks to an idle spot inside
        // the fence.
        carry(second, slot.SlotRect);
        Assert.Same(second.SelfData, UserProperty.BeastSlots[1]);
        Assert.Equal(1000020, GameHost.BattleBeastGenerator.GenerateBeasts.Single().Status.ID);
        Assert.True(first.gameObject.activeSelf);
        Engine.Advance(3f);
        Assert.Equal(ePawnState.Lobby_Idle, first.CurrentState);
        Assert.InRange(first.transform.position.y, Lobby.LobbyFence.z, Lobby.LobbyFence.w);

        // Saved standing beside the creator, whose set-up pushes it out of its circle.
        first.SelfData.SetGrid(1, Mathf.RoundToInt(Lobby.LobbyFence.z) + 1);
        UserProperty.SaveData(true);
        TestGame.StartWorld(freshSave: false);
        // The slot keeps the second beast, and the first is the only active spirit in the lobby.
        Assert.Equal(1000020, UserProperty.BeastSlots[1].ID);
        Assert.True(Lobby.LaneSlot1.Icon.gameObject.activeSelf);
        BeastSpirit back = spirits().Single(s => s.gameObject.activeSelf);
        Assert.Equal(1000010, back.SelfData.ID);
        Assert.InRange(screen(back).x, 0f, 1080f);
        Assert.InRange(screen(back).y, 0f, 1920f);
    }

    [Fact]
    public void ABeastLetGoOnItsTwinMergesButNotOnAnotherIdALockedOneOrTheTopGrade()
    {
        TestGame.StartWorld();
        // The highest id in the beast table stands for the top grade.
        int top = GameHost.GameDB.BeastDic.Keys.Max();
        BeastSpirit target = addBeast(1000010);
        target.transform.position = new Vector2(1f, 1f);
        target.SelfData.IsLock = true;
        BeastSpirit twin = addBeast(1000010);
        // Three failed merges: another id dropped on the target, the twin dropped on the locked
        // target, and a top-grade beast dropped on its twin. None merges, so all five beasts stay.
        carry(addBeast(1000020), target);
        carry(twin, target);
        BeastSpirit topTarget = addBeast(top);
        topTarget.transform.position = new Vector2(-1f, -1f);
        carry(addBeast(top), topTarget);
        Assert.Equal(5, UserProperty.Beasts.Count);

        target.SelfData.IsLock = false;
        twin.transform.position = Vector3.zero;
        // With the lock gone the twins merge into one 1000020: 5 beasts, minus two 1000010, plus
        // one new one, gives 4.
        carry(twin, target);
        Assert.DoesNotContain(UserProperty.Beasts, b => b.ID == 1000010);
        Assert.Equal(2, UserProperty.Beasts.Count(b => b.ID == 1000020));
        // The splash shows the word whose id is the new beast's id.
        Assert.Equal(word(1000020), splash());
        Assert.Equal("4/" + GameHost.GameDB.LobbySpace, Lobby.Ruler.BeastCount.text);

        TestGame.StartWorld(freshSave: false);
        Assert.Equal(4, UserProperty.Beasts.Count);
        // The new grade survives a restart and is in the beast book.
        Assert.Contains(1000020, UserProperty.BeastBook);
    }

    [Fact]
    public void APressHeldStillLocksOrUnlocksABeast()
    {
        TestGame.StartWorld();
        BeastSpirit beast = addBeast(1000010);
        // Holds the press for the given seconds after a sideways drag, then lets go at the
        // starting point.
        void press(float seconds, float moveX)
        {
            Vector2 at = screen(beast);
            Engine.PointerDown(beast.gameObject, at);
            Engine.Drag(beast.gameObject, at + new Vector2(moveX, 0f));
            Engine.Advance(seconds);
            Engine.PointerUp(beast.gameObject, at);
            Engine.Step();
        }

        // Too short, or moved past the threshold (115 px is 1.8 world units): no lock.
        press(0.5f, 0f);
        // Long enough, but moved past the threshold.
        press(1.2f, 115f);
        Assert.False(beast.SelfData.IsLock);
        press(1.2f, 0f);
        Assert.True(beast.SelfData.IsLock);
        Assert.True(beast.LockIcon.activeSelf);

        // The lock survives a restart, and the same long press takes it off again.
        TestGame.StartWorld(freshSave: false);
        beast = spirits().Single();
        Assert.True(beast.SelfData.IsLock);
        press(1.2f, 0f);
        Assert.False(beast.SelfData.IsLock);
        Assert.False(beast.LockIcon.activeSelf);
    }

    [Fact]
    public void EscapeQueueIconsAndSlotUnlockAndTheSlotsBeast()
    {
        TestGame.StartWorld();
        BeastData escaped = UserProperty.AddBeast(1000020);
        escaped.Stamina = 0f;
        // A beast with no stamina is both queued to escape and placed in slot 1 before saving.
        UserProperty.BeastEscQueue.Enqueue(escaped);
        UserProperty.BeastSlots[1] = escaped;
        UserProperty.SaveData(true);
        TestGame.StartWorld(freshSave: false);

        Assert.Equal("ShowIdle", Lobby.LaneESCAnimation.ESCAnim.State);
        // Only active icons count; the pool also holds inactive ones.
        UILaneESCElement[] icons = Lobby.LaneESCPool.GetComponentsInChildren<UILaneESCElement>(true).Where(e => e.gameObject.activeSelf).ToArray();
        Assert.Same(App.Instance.BeastElements.GetLobbyBeastIconSprite(1000020), icons.Single().Icon.sprite);

        Assert.True(Lobby.LaneSlot1.IsAssigned);
        Assert.False(Lobby.LaneSlot0.IsAssigned);
        Assert.True(Lobby.LaneSlot0.LockMask.activeSelf);
        // Calls UnlockAniFinished on the unlock animation's object directly instead of playing the
        // animation.
        Lobby.LaneSlot0.UnlockAni.gameObject.SendMessage("UnlockAniFinished");
        Assert.False(Lobby.LaneSlot0.LockMask.activeSelf);
    }
}
