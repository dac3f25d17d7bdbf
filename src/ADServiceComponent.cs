/// <summary>
/// The answers of the ad service to the game.
/// </summary>
public class ADServiceComponent
{
    public enum eRewardVideoResult
    {
        REWARDED,
        CLOSED,
        NOT_LOADED,
    }
}
