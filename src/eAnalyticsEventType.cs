public enum eAnalyticsEventType
{
    /// <summary>
    /// Names an analytics event; its only member is Title_Page.
    /// </summary>
    Title_Page,
}
