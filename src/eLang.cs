/// <summary>
/// A language: English or Korean.
/// </summary>
public enum eLang
{
    English,
    Korean,
}
