/*
 * Base for the coroutines that fly a projectile and call its judge and performance. The shared
 * didAttack flag records whether the last step started a performance, and subclasses read it to
 * decide whether to run OnActFinish.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public abstract class ProjectileMove : MonoBehaviour
{
    /// <summary>
    /// Set by each subclass loop and read after it to choose between the performance and
    /// OnActFinish.
    /// </summary>
    protected bool didAttack = false;
    
    #region Public Functions

    public abstract IEnumerator ExecuteMove(ProjectileRes resInfo, ProjectileAttr attr);
    
    public void AllStop()
    {
        StopAllCoroutines();
    }

    #endregion


    #region MonoBehaviour Functions

    /// <summary>
    /// Disabling or destroying the mover stops whatever it started itself.
    /// </summary>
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
