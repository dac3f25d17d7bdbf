using UnityEngine;

/// <summary>
/// A type's res as one beast fires it: the beast's own prefab and sounds from the beast table.
/// </summary>
public class ProjectileRes_Beast : ProjectileRes
{
    public ProjectileRes_Beast()
    {
    }

    public ProjectileRes_Beast(ProjectileRes resInfo) : base(resInfo)
    {
    }

    public override void ChangeProjectilePrefabByBeastId(int beastID)
    {
        ProjectilePrefab = Resources.Load<ProjectilePlayer>(GameHost.GameDB.BeastDic[beastID].ProjectilePrefab);
    }

    public void SetSoundFileNameByBeastID(int beastID)
    {
        SoundFileNames = GameHost.GameDB.BeastDic[beastID].ProjectileSounds;
    }
}
