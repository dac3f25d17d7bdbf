/// <summary>
/// The ad unit ids of the project (Google's published test units) and which formats are on.
/// </summary>
public class ADServiceProjectSetting
{
    public const string APP_ID = "ca-app-pub-3940256099942544~3347511713";
    public const string BANNER_ID = "ca-app-pub-3940256099942544/6300978111";
    public const string INTERSTITIAL_ID = "ca-app-pub-3940256099942544/1033173712";
    public const string REWARDVIDEO_ID = "ca-app-pub-3940256099942544/5224354917";

    public bool ENABLE_REWARDVIDEO = true;
}
