using UnityEngine;

/// <summary>
/// What the game asks of the device: network, screen shape and the consent the player gave.
/// </summary>
public static class PhoneInfo
{
    // Phones taller than 16:9 fit the canvas to their width, the others to their height.
    private const float referenceRatio = 16f / 9f;

    public static bool IsEnableNetwork
    {
        get { return Application.internetReachability != NetworkReachability.NotReachable; }
    }

    public static float ScreenRatio
    {
        get { return (float)Screen.height / Screen.width; }
    }

    public static float ScreenMatchValue
    {
        get { return ScreenRatio > referenceRatio ? 0f : 1f; }
    }

    public static bool IsEUAgreementAccepted
    {
        get { return PlayerPrefs.GetInt("EUAgreementAccepted", 0) == 1; }
        set { setFlag("EUAgreementAccepted", value); }
    }

    public static bool IsKRAgreementAccepted
    {
        get { return PlayerPrefs.GetInt("KRAgreementAccepted", 0) == 1; }
        set { setFlag("KRAgreementAccepted", value); }
    }

    private static void setFlag(string key, bool value)
    {
        PlayerPrefs.SetInt(key, value ? 1 : 0);
        PlayerPrefs.Save();
    }
}
