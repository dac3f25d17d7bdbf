/*
 * Pools ProjectilePlayer objects under an empty GameObject and binds each pool to one
 * ProjectileRes. The static factories create the pool and pick the resource by projectile type or
 * by beast ID. They then call Initialize with that resource's prefab before InitializeRes stores
 * the resource. Later, PopObj with an attr uses the stored resource to initialize and play a
 * projectile, and the attr's death event returns it to the pool.
 */
using UnityEngine;
using System.Linq.Expressions;

public class ProjectilePool : PositionObjectPool<ProjectilePlayer>
{
    public static ProjectilePool CreatePool(eProjectileType type,string poolName, Transform poolParentTrans, short firstCnt, short allocCnt)
    {
        // generate object
        ProjectilePool newPool = generatePool(poolName, poolParentTrans);

        ProjectileRes resInfo = GameHost.ProjectileResFactory[type];

        newPool.Initialize(resInfo.ProjectilePrefab, firstCnt, allocCnt);
        newPool.InitializeRes(resInfo);

        return newPool;
    }

    public static ProjectilePool CreatePoolByBeastID(int beastID,string poolName, Transform poolParentTrans, short firstCnt, short allocCnt)
    {
        eProjectileType targetProjectileType = GameHost.GameDB.GetProjectileTypeByBeastID(beastID);
        // generate object
        ProjectilePool newPool = generatePool(poolName, poolParentTrans);

        ProjectileRes resTemplate =
            GameHost.ProjectileResFactory.GetProjectileResByBeastID(targetProjectileType, beastID);

        // For beast resources, the template's prefab and sound names are adjusted in place for
        // this beast ID before the prefab is read for pool initialization.
        if (resTemplate as ProjectileRes_Beast != null)
        {
            ((ProjectileRes_Beast) resTemplate).ChangeProjectilePrefabByBeastId(beastID);
            ((ProjectileRes_Beast) resTemplate).SetSoundFileNameByBeastID(beastID);
        }

        newPool.Initialize(resTemplate.ProjectilePrefab, firstCnt, allocCnt);
        newPool.InitializeRes(resTemplate);

        return newPool;
    }

    private static ProjectilePool generatePool(string poolName, Transform poolParentTrans)
    {
        GameObject newPoolObj = GameObjectCreator.MakeEmptyGameObject(poolName, poolParentTrans, Vector2.zero);
        var newPool = newPoolObj.AddComponent<ProjectilePool>();
        return newPool;
    }

    public ProjectileRes ProjectileRes { get; private set; }

    public void InitializeRes(ProjectileRes resInfo)
    {
        ProjectileRes = resInfo;
    }

    public ProjectilePlayer PopObj(Vector3 vecProjectileSpawnPosition)
    {
        // The Vector3 is cast to Vector2, which drops z, and this overload neither initializes nor
        // plays the projectile.
        ProjectilePlayer projectile = base.PopObj((Vector2)vecProjectileSpawnPosition);

        return projectile;
    }

    public ProjectilePlayer PopObj(Vector2 spawnPos, ProjectileAttr attr)
    {
        return PopObj(spawnPos, ProjectileRes, attr);
    }

    public ProjectilePlayer PopObj(Vector2 spawnPos, ProjectileRes res, ProjectileAttr attr)
    {
        ProjectilePlayer newProjectile = base.PopObj(spawnPos);

        // This subscription is what hands the projectile back through PushObj when it dies, and
        // Initialize runs before Play so the projectile starts with res and attr already set.
        attr.OnProjectilePlayerDeath += (projectile) => PushObj(projectile);

        newProjectile.Initialize(res, attr);
        newProjectile.Play();

        return newProjectile;
    }

    public void ForcePushWholeProjectile()
    {
        // Only active children are told to run forceClear, which Unity's SendMessage calls by
        // method name.
        for (int i = 0; i < this.transform.childCount; i++)
        {
            var projectile = this.transform.GetChild(i);
            if (projectile.gameObject.activeSelf)
            {
                projectile.SendMessage("forceClear");
            }
        }
    }

}
