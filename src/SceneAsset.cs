using System;
using System.Collections;
using UnityEngine;
using UniRx;

/// <summary>
/// A scene loaded by name from Resources; Bind is its root component once the load observable completes.
/// </summary>
public class SceneAsset<T> where T : MonoBehaviour
{
    private string sceneName;

    public T Bind { get; private set; }

    public SceneAsset(string sceneName)
    {
        this.sceneName = sceneName;
    }

    public IObservable<Unit> GetLoadObservable()
    {
        return Observable.FromCoroutine(this.load);
    }

    public IObservable<Unit> GetUnloadObservable()
    {
        return Observable.FromCoroutine(this.unload);
    }

    IEnumerator load()
    {
        yield return null;
        this.Bind = UnityEngine.Object.Instantiate(Resources.Load<T>(this.sceneName));
        this.Bind.name = this.sceneName;
    }

    IEnumerator unload()
    {
        if (this.Bind != null)
            UnityEngine.Object.Destroy(this.Bind.gameObject);
        this.Bind = null;
        yield return null;
    }
}
