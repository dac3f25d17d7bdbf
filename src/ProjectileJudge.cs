/*
 * Base for projectile hit tests: ExecuteJudge returns true when the performance should start, and
 * coroutines started on the judge stop when it is disabled or destroyed.
 */
using UnityEngine;

public abstract class ProjectileJudge : MonoBehaviour
{
    public abstract bool ExecuteJudge(ProjectileRes resInfo, ProjectileAttr attr);

    #region Public Functions

    public void AllStop()
    {
        StopAllCoroutines();
    }

    #endregion


    #region MonoBehaviour Functions

    private void OnDisable()
    {
        AllStop();
    }

    private void OnDestroy()
    {
        AllStop();
    }

    #endregion
}
