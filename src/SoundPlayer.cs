using UnityEngine;

/// <summary>
/// The game's two sound channels, at the volumes the player chose.
/// </summary>
public class SoundPlayer : MonoBehaviour
{
    public SoundChannel Fx;
    public SoundChannel Bgm;

    public void Initialize()
    {
        this.Fx.Volumn = UserProperty.SFX;
        this.Bgm.Volumn = UserProperty.BGM;
    }
}
