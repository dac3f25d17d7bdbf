using System;
using UnityEngine;

/// <summary>
/// What one shot carries: who fired it, where to, and how hard; a fresh one per shot.
/// </summary>
public class ProjectileAttr
{
    public ProjectilePlayer Player;
    public GameObject Owner;
    public Vector3 TargetPosition;
    public Vector2 FireDir;
    public float Force;
    public float Spread;
    public float LimitMagnitude;
    public float AffectRange;
    public float AffectAmount;
    public int AffectCount;
    public float AffectPeriod;
    public float AffectDelay;
    public float CriRatio;
    public RewardChance RewardChance;
    public Action OnActFinish;
    public Action<ProjectilePlayer> OnProjectilePlayerDeath;
}
