using System.Collections;
using UnityEngine;

/// <summary>
/// The pooled projectile: runs its res's move and dies when the act finishes.
/// </summary>
public class ProjectilePlayer : MonoBehaviour
{
    private ProjectileRes resInfo;
    private ProjectileAttr attr;
    private ParticleSystem activeFX;

    public void Initialize(ProjectileRes resInfo, ProjectileAttr attr)
    {
        this.resInfo = resInfo;
        this.attr = attr;
        attr.Player = this;
        attr.OnActFinish = die;

        // A pooled player keeps its effect between shots.
        if (this.activeFX == null && resInfo.ActiveFXPrefab != null)
        {
            this.activeFX = Instantiate(resInfo.ActiveFXPrefab, this.transform).GetComponent<ParticleSystem>();
        }
        if (this.activeFX != null)
        {
            this.activeFX.Play();
        }
    }

    public void Play()
    {
        StartCoroutine(this.resInfo.OnMove.ExecuteMove(this.resInfo, this.attr));
    }

    public IEnumerator IsFXPlaying()
    {
        while (this.activeFX != null && this.activeFX.isPlaying)
        {
            yield return null;
        }
    }

    private void forceClear()
    {
        this.attr.OnActFinish = () => { };
        this.resInfo.StopAllBehaviors();
        die();
    }

    // The shot's move and performs run on this player, so going back to the pool stops them and
    // leaves the other shots of its type flying.
    private void die()
    {
        this.attr.OnProjectilePlayerDeath(this);
    }
}
