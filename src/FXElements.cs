using UnityEngine;

/// <summary>
/// The shared effect assets.
/// </summary>
public class FXElements : MonoBehaviour
{
    // A burst prop picks one of these, so a scene without art keeps one empty slot.
    public Sprite[] ProbDebris = new Sprite[1];
    public FXDestroySelf OverClockFX;
    public ParticleSystem ProjectileTrail;
    public ParticleSystem ProjectileHit;
    public ParticleSystem ProjectileExplosion;
}
