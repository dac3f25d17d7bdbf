/*
 * Holds a projectile's move, judge and perform behaviours together with its prefab, FX prefabs and
 * sound names, which subclasses fill in.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class ProjectileRes
{
    public ProjectileMove OnMove;
    public ProjectileJudge OnJudge;
    public ProjectilePerform OnPerform;
    public ProjectilePlayer ProjectilePrefab;
    public GameObject ActiveFXPrefab;
    public GameObject EndPerformFXPrefab;
    public List<string> SoundFileNames;

    public ProjectileRes()
    {
        this.OnMove = null;
        this.OnJudge = null;
        this.OnPerform = null;
        this.ActiveFXPrefab = null;
        this.ProjectilePrefab = null;
        this.EndPerformFXPrefab = null;
        this.SoundFileNames = null;
    }

    /// <summary>
    /// Copies references only, so the copy shares the same behaviour objects, prefabs and sound
    /// list as resInfo.
    /// </summary>
    public ProjectileRes(ProjectileRes resInfo)
    {
        this.OnMove = resInfo.OnMove;
        this.OnJudge = resInfo.OnJudge;
        this.OnPerform = resInfo.OnPerform;
        this.ActiveFXPrefab = resInfo.ActiveFXPrefab;
        this.ProjectilePrefab = resInfo.ProjectilePrefab;
        this.EndPerformFXPrefab = resInfo.EndPerformFXPrefab;
        this.SoundFileNames = resInfo.SoundFileNames;
    }

    public string RandomSoundFileName
    {
        get
        {
            if (SoundFileNames == null)
            {
                return string.Empty;
            }
            // Unity's integer Random.Range excludes the upper bound, so the index runs from 0 to
            // Count - 1, and a non-null list must therefore hold at least one name.
            var idx = Random.Range(0, SoundFileNames.Count);
            return SoundFileNames[idx];
        }
    }

    public virtual void ChangeProjectilePrefabByBeastId(int beastID)
    {
        return;
    }

    /// <summary>
    /// Requires OnMove, OnJudge and OnPerform all to be set.
    /// </summary>
    public void StopAllBehaviors()
    {
        OnMove.AllStop();
        OnJudge.AllStop();
        OnPerform.AllStop();
    }
}
