/*
 * Fires each kind of projectile from fresh pools in a started battle and checks the damage to
 * wrecks, troops and props, the gold loot, the beast's stamina, and when each shot returns to its
 * pool. startBattle saves one beast in the first slot, reloads the world and disables that beast
 * and the stage changer, so only hand-fired shots act. pool builds a one-object pool per type
 * under the battle root, shot fills a ProjectileAttr with fixed damage settings, and fire pops a
 * shot, advances time and then requires no live players in the pool and no exception logged by the
 * engine.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Shots fired through the pools on the first stage: beast at x 0, wrecks at 20 (HP 100, def 1),
/// 30 (rock, HP 150, def 2) and 45 (boss), a ground troop at 12, a flying one at 16, props at 8
/// and 24, the lanes at y 0.
/// </summary>
public class ProjectileTests
{
    private const int BEAST_ID = 1000010;

    private static Beast startBattle()
    {
        TestGame.Start();
        UserProperty.BeastSlots[0] = UserProperty.AddBeast(BEAST_ID);
        // Saved before StartWorld so that the reload with freshSave false finds the slot.
        UserProperty.SaveData(true);
        TestGame.StartWorld(false);
        // The shots here are fired by hand: the beast keeps its place and the stage stays.
        Beast beast = GameHost.BattleBeastGenerator.GenerateBeasts[0];
        beast.enabled = false;
        GameHost.StageChanger.enabled = false;
        return beast;
    }

    /// <summary>
    /// Sorted by x, so index 0 is the wreck at 20, 1 the rock at 30 and 2 the boss at 45.
    /// </summary>
    private static Wreck[] wrecks()
    {
        return GameHost.Bind.Battle.GetComponentsInChildren<Wreck>().OrderBy(w => w.transform.position.x).ToArray();
    }

    private static int troops()
    {
        // The range -100 to 100 covers every position in the stage layout above.
        return GameHost.BattleTroopGenerator.FindTroopsInRange(-100, 100).Count;
    }

    private static Prob[] probs()
    {
        return GameHost.BattleProbGenerator.FindProbInRange(-100, 100);
    }

    private static ProjectilePool pool(eProjectileType type)
    {
        // A one-object pool for the type, named after it and parented to the battle root.
        return ProjectilePool.CreatePool(type, type.ToString(), GameHost.Bind.Battle.transform, 1, 1);
    }

    /// <summary>
    /// AffectAmount 11 minus the first wreck's defence of 1 leaves 10 per hit, hence its HP falling
    /// in steps of 10; against the rock's defence of 2 it leaves 9.
    /// </summary>
    private static ProjectileAttr shot(Component owner, Vector2 dir, Vector3 target, float force = 20f)
    {
        // A critical ratio of 1 keeps the damage fixed; the reward ratio makes every loot roll win.
        return new ProjectileAttr
        {
            Owner = owner.gameObject, FireDir = dir.normalized, TargetPosition = target, Force = force,
            LimitMagnitude = 0.5f, AffectRange = 4f, AffectAmount = 11f, CriRatio = 1f,
            AffectCount = 3, AffectPeriod = 0.5f, RewardChance = new RewardChance { Ratio = 100f }
        };
    }

    /// <summary>
    /// GetComponentsInChildren skips inactive objects, so this counts the shots still in flight.
    /// </summary>
    private static int live(ProjectilePool pool)
    {
        return pool.GetComponentsInChildren<ProjectilePlayer>().Length;
    }

    private static void fire(ProjectilePool pool, Vector2 from, ProjectileAttr attr, float seconds)
    {
        pool.PopObj(from, attr);
        Engine.Advance(seconds);
        Assert.Equal(0, live(pool));
        Assert.Null(Engine.LastException);
    }

    [Fact]
    public void StraightShotsHitTheWreckAtTheirTarget()
    {
        Beast beast = startBattle();
        Vector3 wreck = new Vector3(20, 0, 0);

        // The beast's own pool names its shots after the beast id, and the factory's prefab for
        // the long normal type has the type in its name.
        ProjectilePool beastPool = ProjectilePool.CreatePoolByBeastID(BEAST_ID, "Beast", beast.transform, 1, 1);
        ProjectilePlayer beastShot = beastPool.PopObj(Vector2.zero, shot(beast, Vector2.right, wreck));
        Assert.StartsWith("Beast_" + BEAST_ID, beastShot.name);
        Assert.Equal("ProjectilePlayer_Beast_Long_Normal", GameHost.ProjectileResFactory[eProjectileType.Beast_Long_Normal].ProjectilePrefab.name);
        Engine.Advance(1.5f);
        Assert.Equal(0, live(beastPool));
        // 100 - 10 = 90 HP, and the reward ratio makes the hit loot gold.
        Assert.Equal(90, wrecks()[0].Status.HP);
        Assert.True(UserProperty.Gold.Value > 0);

        // The flying shot clears the flying troop it passes and leaves the ground one.
        fire(pool(eProjectileType.Beast_Fly_Normal), new Vector2(0, 5), shot(beast, new Vector2(4, -1), wreck), 1.5f);
        Assert.Equal(80, wrecks()[0].Status.HP);
        Assert.Equal(1, troops());

        fire(pool(eProjectileType.Bullet), Vector2.zero, shot(beast, Vector2.right, wreck), 1.5f);
        Assert.Equal(70, wrecks()[0].Status.HP);

        // Thrown to x 31, the rock at 30 takes 11 - 2 = 9: 150 goes to 141.
        ProjectileAttr thrown = shot(beast, Vector2.right, new Vector3(31, 0, 0));
        thrown.LimitMagnitude = 0.1f;
        fire(pool(eProjectileType.ThrowSkill), Vector2.zero, thrown, 2f);
        Assert.Equal(141, wrecks()[1].Status.HP);

        // An owner that is no beast still hits; only the reward is left out.
        thrown = shot(wrecks()[0], Vector2.right, new Vector3(31, 0, 0));
        thrown.LimitMagnitude = 0.1f;
        fire(pool(eProjectileType.ThrowSkill), Vector2.zero, thrown, 2f);
        Assert.Equal(132, wrecks()[1].Status.HP);
    }

    [Fact]
    public void HomingShotsTurnToTheirTargetAndExplode()
    {
        Beast beast = startBattle();

        // Flies up, turns down to the target and explodes a period after landing.
        ProjectilePool missiles = pool(eProjectileType.HomingMissile);
        ProjectileAttr missile = shot(beast, Vector2.up, new Vector3(20, 0, 0));
        missile.AffectRange = 8f;
        missile.AffectPeriod = 1f;
        missiles.PopObj(new Vector2(0, 3), missile);
        // At 1.6 s the missile is still live and the wreck untouched; one period later it has
        // exploded for 10 and destroyed the second prop that FindProbInRange returns.
        Engine.Advance(1.6f);
        Assert.Equal(1, live(missiles));
        Assert.Equal(100, wrecks()[0].Status.HP);
        Engine.Advance(1f);
        Assert.Equal(0, live(missiles));
        Assert.Equal(90, wrecks()[0].Status.HP);
        Assert.True(probs()[1].IsDestroyed);

        // Aimed below the ground: the flying troop on its way goes, then the wreck in range is hit.
        fire(pool(eProjectileType.HomingGroundMissile), new Vector2(0, 3), shot(beast, Vector2.up, new Vector3(20, -1, 0)), 2f);
        Assert.Equal(80, wrecks()[0].Status.HP);
        Assert.Equal(1, troops());
    }

    [Fact]
    public void ParabolicShotsArcOntoTheWreck()
    {
        Beast beast = startBattle();
        Vector3 wreck = new Vector3(20, 0, 0);

        // The rock bursts the prop and the ground troop under its window on the way.
        fire(pool(eProjectileType.ThrowRock), new Vector2(0, 1), shot(beast, Vector2.one, wreck), 2f);
        Assert.Equal(90, wrecks()[0].Status.HP);
        Assert.True(probs()[0].IsDestroyed);
        Assert.Equal(1, troops());

        // The rock left only the flying troop; the cannon's arc takes that one too, so none
        // remain.
        fire(pool(eProjectileType.Cannon), new Vector2(0, 1), shot(beast, Vector2.one, wreck), 2f);
        Assert.Equal(80, wrecks()[0].Status.HP);
        Assert.Equal(0, troops());
    }

    [Fact]
    public void SweepsClearWhatTheyPass()
    {
        Beast beast = startBattle();
        // The wave takes both troops and the first prop found, leaves the second, and loots gold.
        fire(pool(eProjectileType.EnergyWave), Vector2.zero, shot(beast, Vector2.right, new Vector3(20, 0, 0)), 1.5f);
        Assert.Equal(90, wrecks()[0].Status.HP);
        Assert.Equal(0, troops());
        Assert.True(probs()[0].IsDestroyed);
        Assert.False(probs()[1].IsDestroyed);
        Assert.True(UserProperty.Gold.Value > 0);
        // With the rock wreck as owner the wave still hits for 10.
        fire(pool(eProjectileType.EnergyWave), Vector2.zero, shot(wrecks()[1], Vector2.right, new Vector3(20, 0, 0)), 1.5f);
        Assert.Equal(80, wrecks()[0].Status.HP);

        // Drop fire ignores the defence and loots nothing.
        beast = startBattle();
        fire(pool(eProjectileType.DropFire), Vector2.zero, shot(beast, Vector2.right, new Vector3(20, 0, 0)), 1.5f);
        Assert.Equal(89, wrecks()[0].Status.HP);
        Assert.Equal(0, troops());
        Assert.True(probs()[0].IsDestroyed);
        Assert.Equal(0, UserProperty.Gold.Value);
    }

    [Fact]
    public void StandingShotsActAtOnceAndWaitForTheirEffect()
    {
        Beast beast = startBattle();
        ProjectilePool slashes = pool(eProjectileType.Slash);
        slashes.PopObj(Vector2.zero, shot(beast, Vector2.right, new Vector3(20, 0, 0)));
        // The slash hits at once with no step, is still live at 0.5 s and has returned by 1.1 s.
        Assert.Equal(90, wrecks()[0].Status.HP);
        Assert.Equal(0, troops());
        Assert.True(probs()[0].IsDestroyed);
        Engine.Advance(0.5f);
        Assert.Equal(1, live(slashes));
        Engine.Advance(0.6f);
        Assert.Equal(0, live(slashes));

        fire(pool(eProjectileType.Buckshot), Vector2.zero, shot(beast, Vector2.right, new Vector3(20, 0, 0)), 1.1f);
        Assert.Equal(80, wrecks()[0].Status.HP);

        // The breath ticks three times on the beast's target, one period apart.
        ProjectilePool breaths = pool(eProjectileType.MechaKaijuBreath);
        breaths.PopObj(Vector2.zero, shot(beast, Vector2.right, Vector3.zero));
        Engine.Advance(1.2f);
        // Three ticks of 10 take 80 down to 50.
        Assert.Equal(50, wrecks()[0].Status.HP);
        Assert.Equal(1, live(breaths));
        Engine.Advance(0.5f);
        Assert.Equal(0, live(breaths));
    }

    [Fact]
    public void ThunderStrikesEachPeriodUntilTheFirstStrikeEnds()
    {
        Beast beast = startBattle();
        ProjectilePool thunders = pool(eProjectileType.ThunderRadiation);
        thunders.PopObj(Vector2.zero, shot(beast, Vector2.right, Vector3.zero));
        Engine.Advance(0.4f);
        // Nothing lands by 0.4 s; the first 10 lands by 0.6 s.
        Assert.Equal(100, wrecks()[0].Status.HP);
        Engine.Advance(0.2f);
        Assert.Equal(90, wrecks()[0].Status.HP);
        // Each step starts a strike of three ticks; the first strike's end stops the others.
        Engine.Advance(1.5f);
        // 90 - 40 = 50 more, five hits of 10, before the first strike ends and the thunder
        // returns.
        Assert.Equal(40, wrecks()[0].Status.HP);
        Assert.Equal(0, live(thunders));
    }

    [Fact]
    public void BossShotsDamageTheBeastTheyReach()
    {
        Beast beast = startBattle();
        Wreck boss = wrecks()[2];
        // Aims just above the beast.
        Vector3 target = beast.transform.position + new Vector3(0, 0.2f, 0);

        fire(pool(eProjectileType.BossHomingMissile), new Vector2(45, 5), shot(boss, Vector2.left, target), 4f);
        // The missile brings stamina to 99 and the boss shot takes 11 more, to 88.
        Assert.Equal(99, beast.Status.Stamina);

        fire(pool(eProjectileType.BossShot), new Vector2(45, 0.2f), shot(boss, Vector2.left, target), 3f);
        Assert.Equal(88, beast.Status.Stamina);
    }

    [Fact]
    public void AMissEndsTheActAndReturnsTheShot()
    {
        Beast beast = startBattle();

        // Thrown backwards, the rock lands where no wreck is.
        fire(pool(eProjectileType.ThrowRock), new Vector2(0, 1), shot(beast, new Vector2(-1, 1), new Vector3(-20, 0, 0)), 3f);
        Assert.Equal(100, wrecks()[0].Status.HP);

        ProjectilePool thunders = pool(eProjectileType.ThunderRadiation);
        ProjectileAttr strike = shot(beast, Vector2.right, Vector3.zero);
        strike.AffectCount = 1;
        // A count of one strikes once, for 10.
        fire(thunders, Vector2.zero, strike, 1.2f);
        Assert.Equal(90, wrecks()[0].Status.HP);

        // 1000 damage at each wreck's own position brings every wreck down.
        foreach (Wreck wreck in wrecks())
            GameHost.SendDamageToWreck(wreck, wreck.transform.position, 1000f, -1, true);

        // With every wreck down the same thunder's step misses, and that ends the act.
        strike = shot(beast, Vector2.right, Vector3.zero);
        strike.AffectCount = 1;
        fire(thunders, Vector2.zero, strike, 0.6f);
        // With nothing left to hit, the buckshot too returns to its pool within 0.1 s.
        fire(pool(eProjectileType.Buckshot), Vector2.zero, shot(beast, Vector2.right, new Vector3(20, 0, 0)), 0.1f);
    }

    [Fact]
    public void TheActFinishesOnceAndForcePushClearsEveryLiveShot()
    {
        Beast beast = startBattle();
        ProjectilePool bullets = pool(eProjectileType.Bullet);
        ProjectileAttr attr = shot(beast, Vector2.right, new Vector3(20, 0, 0));
        fire(bullets, Vector2.zero, attr, 1.5f);
        // A second finish after the shot has already returned does not push it again; if it did,
        // two pops could hand out the same object.
        attr.OnActFinish();
        Assert.NotSame(bullets.PopObj(Vector3.zero), bullets.PopObj(Vector3.zero));

        ProjectilePool slow = pool(eProjectileType.Bullet);
        // Three slow shots at force 1 are all still in flight after one step, so the pool has
        // grown to three objects.
        for (int i = 0; i < 3; i++)
            slow.PopObj(Vector2.zero, shot(beast, Vector2.right, new Vector3(20, 0, 0), 1f));
        Engine.Step();
        Assert.Equal(3, live(slow));
        // Forcing them back leaves none live; 25 s later the pool still has its three children,
        // and the wreck shows only the earlier bullet's hit at 90.
        slow.ForcePushWholeProjectile();
        Assert.Equal(0, live(slow));
        Engine.Advance(25f);
        Assert.Equal(3, slow.transform.childCount);
        Assert.Equal(90, wrecks()[0].Status.HP);
    }
}
