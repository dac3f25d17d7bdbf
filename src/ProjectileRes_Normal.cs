/*
 * Two beast projectile resources, long and fly, each pick their own normal projectile prefab from
 * App.Instance.ProjectilePlayerElements and use no active or end FX.
 */
using System.Collections.Generic;

public class ProjectileRes_Beast_Long : ProjectileRes_Beast
{
    public ProjectileRes_Beast_Long()
    {
        FXElements                 fxElements   = App.Instance.FXElements;
        ProjectilePlayerElements   preElements  = App.Instance.ProjectilePlayerElements;

        ProjectilePrefab = preElements.ProjectilePlayer_Beast_Long_Normal;
        ActiveFXPrefab = null;
        EndPerformFXPrefab = null;
        // With a single-entry sound list, RandomSoundFileName always returns index 0. These
        // assignments run after the base constructors, so they override any values set there.
        SoundFileNames = new List<string>
        {
            string.Empty
        };
    }
}

public class ProjectileRes_Beast_Fly : ProjectileRes_Beast
{
    public ProjectileRes_Beast_Fly()
    {
        FXElements fxElements = App.Instance.FXElements;
        ProjectilePlayerElements preElements = App.Instance.ProjectilePlayerElements;

        ProjectilePrefab = preElements.ProjectilePlayer_Beast_Fly_Normal;
        ActiveFXPrefab = null;
        EndPerformFXPrefab = null;
        SoundFileNames = new List<string>
        {
            string.Empty
        };
    }
}
