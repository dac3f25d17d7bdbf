/*
 * Base for ad formats: holds a load state that starts as UNKNOWN, the enum default, and reaches
 * the ADService through App.Instance.
 */
using UnityEngine;
using GoogleMobileAds.Api;
using UniRx;

public class ADServiceFormat
{
    protected LoadResult result;

    protected enum LoadResult
    {
        UNKNOWN,
        LOADED,
        FAIL
    }

    public bool Initialized { get; private set; }

    protected ADService ADs
    {
        get
        {
            return App.Instance.ADs;
        }
    }
}
