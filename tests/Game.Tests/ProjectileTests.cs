using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class ProjectileTests
{
    private const int BEAST_ID = 1000010;
    private readonly ITestOutputHelper output;
    public ProjectileTests(ITestOutputHelper output) { this.output = output; }

    private static Beast startBattle()
    {
        TestGame.Start();
        UserProperty.BeastSlots[0] = UserProperty.AddBeast(BEAST_ID);
        UserProperty.SaveData(true);
        TestGame.StartWorld(false);
        return GameHost.BattleBeastGenerator.GenerateBeasts[0];
    }

    private static Wreck[] wrecks()
    {
        return GameHost.Bind.Battle.GetComponentsInChildren<Wreck>().OrderBy(w => w.transform.position.x).ToArray();
    }

    private static ProjectileAttr shot(GameObject owner, Vector2 dir, Vector3 target, float force = 20f)
    {
        return new ProjectileAttr { Owner = owner, FireDir = dir.normalized, TargetPosition = target, Force = force,
            LimitMagnitude = 0.5f, AffectRange = 4f, AffectAmount = 11f, CriRatio = 1f, RewardChance = new RewardChance { Ratio = 100f } };
    }

    private static ProjectilePool pool(eProjectileType type)
    {
        return ProjectilePool.CreatePool(type, type.ToString(), GameHost.Bind.Battle.transform, 1, 1);
    }

    private static int live(ProjectilePool pool)
    {
        int count = 0;
        foreach (Transform child in pool.transform)
            if (child.gameObject.activeSelf) count++;
        return count;
    }

    private void dump(string tag, ProjectilePool p)
    {
        output.WriteLine(tag + ": live " + live(p) + " hp " + string.Join(",", wrecks().Select(w => w.Status.HP)) + " troops " + GameHost.BattleTroopGenerator.FindTroopsInRange(-100, 100).Count
            + " probs " + string.Join(",", GameHost.BattleProbGenerator.FindProbInRange(-100, 100).Select(pr => pr.IsDestroyed)) + " gold " + UserProperty.Gold.Value + " stamina " + GameHost.BattleBeastGenerator.GenerateBeasts[0].Status.Stamina + " exc " + Engine.LastException);
    }

    [Theory]
    [InlineData(eProjectileType.Beast_Long_Normal, 0, 0, 1, 0, 20, 0)]
    [InlineData(eProjectileType.Beast_Fly_Normal, 0, 5, 4, -1, 20, 0)]
    [InlineData(eProjectileType.ThrowSkill, 0, 0, 1, 0, 30, 0)]
    [InlineData(eProjectileType.HomingMissile, 0, 3, 0, 1, 20, 0)]
    [InlineData(eProjectileType.HomingGroundMissile, 0, 3, 0, 1, 20, -1)]
    [InlineData(eProjectileType.ThrowRock, 0, 1, 1, 1, 20, 0)]
    [InlineData(eProjectileType.Cannon, 0, 1, 1, 1, 20, 0)]
    [InlineData(eProjectileType.EnergyWave, 0, 0, 1, 0, 20, 0)]
    [InlineData(eProjectileType.DropFire, 0, 0, 1, 0, 20, 0)]
    [InlineData(eProjectileType.Slash, 0, 0, 1, 0, 20, 0)]
    [InlineData(eProjectileType.Buckshot, 0, 0, 1, 0, 20, 0)]
    [InlineData(eProjectileType.MechaKaijuBreath, 0, 0, 1, 0, 20, 0)]
    [InlineData(eProjectileType.ThunderRadiation, 0, 0, 1, 0, 20, 0)]
    public void Explore(eProjectileType type, float x, float y, float dx, float dy, float tx, float ty)
    {
        Beast beast = startBattle();
        var p = pool(type);
        var a = shot(beast.gameObject, new Vector2(dx, dy), new Vector3(tx, ty, 0));
        a.AffectCount = 3; a.AffectPeriod = 0.5f;
        var proj = p.PopObj(new Vector2(x, y), a);
        dump("t0", p);
        for (int i = 0; i < 12; i++) { Engine.Advance(0.25f); output.WriteLine("pos " + proj.transform.position); dump("t" + (i + 1) * 0.25f, p); }
    }

    [Fact]
    public void ExploreBoss()
    {
        Beast beast = startBattle();
        Wreck boss = wrecks()[2];
        foreach (var type in new[] { eProjectileType.BossHomingMissile, eProjectileType.BossShot })
        {
            var p = pool(type);
            var a = shot(boss.gameObject, new Vector2(-1, type == eProjectileType.BossShot ? 0 : 1), beast.transform.position + new Vector3(0, 0.2f, 0));
            var proj = p.PopObj(new Vector2(45, 0.2f), a);
            for (int i = 0; i < 12; i++) { Engine.Advance(0.25f); output.WriteLine("pos " + proj.transform.position); dump(type + " t" + (i + 1) * 0.25f, p); }
        }
    }
}
