/// <summary>
/// Identifies a cool time that UserProperty times from Time.time.
/// </summary>
public enum eCoolTime
{
    SupportFire,
}
